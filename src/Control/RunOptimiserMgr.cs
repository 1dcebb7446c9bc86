/*
 * Runs an optimisation from the settings on the main form and the two parameter forms, then charts
 * every solution it tested. The constructor does the whole job in order. It pushes the current
 * policies and initial states into the simulator, reads the run settings and six parameter ranges,
 * and hands them to the shared optimiser. It then hides the progress bar and redraws the solution
 * set chart once Solve returns.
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
	///  Reads the optimiser settings and parameter ranges and runs the optimisation.
	/// </summary>
	public class RunOptimiserMgr
	{
		/// <summary>
		/// These are the run settings read in the constructor; the two probabilities are kept as
		/// fractions, not percentages.
		/// </summary>
		private Optimiser opt;
		private int populationSize;
		private int numberGens;
		private double crossOverProb;
		private double mutationProb;

		public RunOptimiserMgr(double crossOver, double mutation)
		{
			// This must come first so the shared simulator holds the policies chosen on the main
			// form before the optimiser runs.
			SetupSimulation();
			MainForm mainForm = (MainForm)GlobalObjects.instance().GetMainForm();
			WholesalerParamsForm wholesalerParams = (WholesalerParamsForm)GlobalObjects.instance().GetWholesalerParamsForm();
			RetailerParamsForm retailerParams = (RetailerParamsForm)GlobalObjects.instance().GetRetailerParamsForm();
			populationSize  = Convert.ToInt32(mainForm.OPT_TextBox_POP.Text);
			numberGens = Convert.ToInt32(mainForm.OPT_TextBox_GEN.Text);
			// The text boxes hold percentages, so "80" becomes 0.8; non-numeric text makes Convert
			// throw before anything is solved.
			crossOverProb = Convert.ToDouble(mainForm.OPT_TextBox_CROSS.Text)/100;
			mutationProb = Convert.ToDouble(mainForm.OPT_TextBox_MUT.Text)/100;
		
			double[] min = new double[6];
			double[] max = new double[6];

			// Indices 0 to 2 hold the retailer ranges and 3 to 5 the wholesaler ranges, in the
			// same order the Pareto form shows a solution's parameters.
			min[0] = Convert.ToDouble(retailerParams.TB_ECD_MIN_RET.Text );
			min[1] = Convert.ToDouble(retailerParams.TB_SAT_MIN_RET.Text );
			min[2] = Convert.ToDouble(retailerParams.TB_SLAT_MIN_RET.Text );
			min[3] = Convert.ToDouble(wholesalerParams.TB_ERD_MIN_WHO.Text );
			min[4] = Convert.ToDouble(wholesalerParams.TB_SAT_MIN_WHO.Text );
			min[5] = Convert.ToDouble(wholesalerParams.TB_SLAT_MIN_WHO.Text );

			max[0] = Convert.ToDouble(retailerParams.TB_ECD_MAX_RET.Text );
			max[1] = Convert.ToDouble(retailerParams.TB_SAT_MAX_RET.Text );
			max[2] = Convert.ToDouble(retailerParams.TB_SLAT_MAX_RET.Text );
			max[3] = Convert.ToDouble(wholesalerParams.TB_ERD_MAX_WHO.Text );
			max[4] = Convert.ToDouble(wholesalerParams.TB_SAT_MAX_WHO.Text );
			max[5] = Convert.ToDouble(wholesalerParams.TB_SLAT_MAX_WHO.Text );


			opt = GlobalObjects.instance().GetCurrentOptimiser();
			// The 6 matches the length of min and max, and this manager is passed to the optimiser
			// together with the run settings.
			opt.SetupRunData(2, 6, min, max, populationSize, numberGens, crossOverProb, mutationProb, true, this);
			opt.Solve();
			// This runs only after Solve returns, so the bar is hidden and the chart redrawn once
			// the run is over.
			ClearProgressBar();
			UpdateCharts();
		}

		/// <summary>
		/// This method updates the relevant param sets in the simulator before running the Optimisation
		/// </summary>
		public void SetupSimulation()
		{
			MainForm mainForm = (MainForm)GlobalObjects.instance().GetMainForm();
			SDSWorkshop.Simulation.InitStates initStates = GlobalObjects.instance().GetInitStatesRef();
			bool ssPolicyRetailer = mainForm.SimRetPolicyUseSLineRadioB.Checked;
			bool ssPolicyWholesaler = mainForm.SimWhoPolicyUseSLineRadioB.Checked;
			initStates.UpdateSupplyLinePolicies(ssPolicyRetailer, ssPolicyWholesaler);
			// The policies are updated before the model is populated so the simulator receives
			// them.
			GlobalObjects.instance().GetSimulationInputRef().PopulateSimulationModel();
		}

		//this method enables us to update all the various results from the optimisaion run.
		public void UpdateCharts()
		{
			UpdateSolutionSet();
		}

		// This method updates the set of various solutions tested during the entire optimisation
		public void UpdateSolutionSet()
		{
			MainForm myForm = (MainForm)GlobalObjects.instance().GetMainForm();
			Chart chart = myForm.ChartSolutionSet;
			// The chart is cleared first so solutions from an earlier run do not stay on it.
			chart.SeriesCollection.Clear();
			chart.Type = ChartType.ScatterLine;
			chart.ChartArea.LegendBox.Visible = false;
			chart.Title = "Full Solution Set";
			chart.ChartArea.XAxis.Label.Text = "Retailer";
			chart.ChartArea.YAxis.Label.Text = "Wholesaler";

			OptimiserOutput opt = GlobalObjects.instance().GetOptimiserOutputRef();
			SeriesCollection SC = opt.GetFullSolutionSet();
			chart.SeriesCollection.Add(SC);
			myForm.Refresh();
		}

		/// <summary>
		/// Sets the progress bar to the value given.
		/// </summary>
		public void UpdateProgressBar(int i)
		{
			MainForm myForm = (MainForm)GlobalObjects.instance().GetMainForm();
			// i must lie between the bar's Minimum and Maximum, or the ProgressBar rejects it.
			myForm.OptProgressBar1.Value = i;
		}

		public void ClearProgressBar()
		{
			MainForm myForm = (MainForm)GlobalObjects.instance().GetMainForm();
			// This only hides the bar; its Value is left as it was.
			myForm.OptProgressBar1.Visible = false;
		}
	}
}
