/*
 * Shows the parameters of the Pareto solution selected in the explore form's combobox, repeating
 * the steps of ExploreParetoMgr.PopulateParameters, so the two should be kept in step.
 */
namespace SDSWorkshop.Control
{
	using System;

	using dotnetCHARTING.WinForms;
	using SDSWorkshop.Simulation;
	using SDSWorkshop.Optimisation;
	using SDSWorkshop;
	using SDSWorkshop.GUI;



	/// <summary>
	///  Shows the parameters of the Pareto solution selected in the combobox.
	/// </summary>
	public class UpdateOptParamsMgr
	{
		///<summary>
		/// Constructor
		///</summary>
		public UpdateOptParamsMgr()
		{
			ExploreParetoForm myForm = (ExploreParetoForm)GlobalObjects.instance().GetParetoForm();
			// An item must be selected, because its display string is the key used to look up the
			// solution.
			object selection = myForm.comboBox1.SelectedItem;
			// Get reference to optimise output
			OptimiserOutput opt = GlobalObjects.instance().GetOptimiserOutputRef();
			double[] values = opt.GetSolutionParameterValues(selection.ToString());
			// values needs at least eight entries: six parameters, then the two values shown in
			// TB_TCOST_R and TB_TCOST_W.
			myForm.TB_ECD_AT_R.Text = Convert.ToString(values[0]);
			myForm.TB_SAT_R.Text = Convert.ToString(values[1]);
			myForm.TB_SLAT_R.Text = Convert.ToString(values[2]);
			myForm.TB_ERD_AT_W.Text = Convert.ToString(values[3]);
			myForm.TB_SAT_W.Text = Convert.ToString(values[4]);
			myForm.TB_SLAT_W.Text = Convert.ToString(values[5]);
			myForm.TB_TCOST_R.Text = Convert.ToString(values[6]);
			myForm.TB_TCOST_W.Text = Convert.ToString(values[7]);
		}
	}
}
