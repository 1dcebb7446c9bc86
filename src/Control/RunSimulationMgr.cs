namespace SDSWorkshop.Control
{
	using System;

	using dotnetCHARTING.WinForms;
	using SDSWorkshop.Simulation;
	using SDSWorkshop.Optimisation;
	using SDSWorkshop;
	using SDSWorkshop.GUI;



	/// <summary>
	///  Reads the parameters from the main form and runs the simulation.
	/// </summary>
	public class RunSimulationMgr
	{
		///<summary>
		/// Constructor
		///</summary>
		public RunSimulationMgr()
		{
			// This function gets the paramters from the GUI and updates the model
			// this is also responsible for updating the sets of initstates
			UpdateAllParameters();
			// This function updates the simulation inputs with the intit states 
			// that have just been udpated by the above function.
			GlobalObjects.instance().GetSimulationInputRef().PopulateSimulationModel();
			// Run follows PopulateSimulationModel, so it uses the values just read from the form.
			GlobalObjects.instance().GetSimulatorRef().Run();
		}

		/// <summary>
		/// All six values are parsed before any is stored, so a non-numeric box throws
		/// FormatException and leaves InitStates unchanged. The supply line policies are set last.
		/// </summary>
		public void UpdateAllParameters()
		{
			MainForm myForm = (MainForm)GlobalObjects.instance().GetMainForm();

			double ECDR = Convert.ToDouble(myForm.textBoxECDR.Text);
			double SATR = Convert.ToDouble(myForm.textBoxSATR.Text);
			double SLATR = Convert.ToDouble(myForm.textBoxSLATR.Text);
			double ECDW = Convert.ToDouble(myForm.textBoxECDW.Text);
			double SATW = Convert.ToDouble(myForm.textBoxSATW.Text);
			double SLATW = Convert.ToDouble(myForm.textBoxSLATW.Text);
			SDSWorkshop.Simulation.InitStates initStates = GlobalObjects.instance().GetInitStatesRef();
			initStates.ResetRetailerParams(ECDR, SATR, SLATR);
			initStates.ResetWholesalerParams(ECDW, SATW, SLATW);


			bool ssPolicyRetailer = myForm.SimRetPolicyUseSLineRadioB.Checked;
			bool ssPolicyWholesaler = myForm.SimWhoPolicyUseSLineRadioB.Checked;
			initStates.UpdateSupplyLinePolicies(ssPolicyRetailer, ssPolicyWholesaler);
		}
	}
}
