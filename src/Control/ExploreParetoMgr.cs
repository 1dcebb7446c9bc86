namespace SDSWorkshop.Control
{
	using System;

	using dotnetCHARTING.WinForms;
	using SDSWorkshop.Simulation;
	using SDSWorkshop.Optimisation;
	using SDSWorkshop;
	using SDSWorkshop.GUI;



	/// <summary>
	///  Shows the final Pareto front and the parameters of the selected solution.
	/// </summary>
	public class ExploreParetoMgr
	{
		///<summary>
		/// Constructor
		///</summary>
		public ExploreParetoMgr()
		{
			ExploreParetoForm myForm = (ExploreParetoForm)GlobalObjects.instance().GetParetoForm();
			Chart chart = myForm.chart1;
			chart.Application = GlobalObjects.instance().GetKey();
			chart.SeriesCollection.Clear();
			chart.Type = ChartType.ScatterLine;
			chart.ChartArea.LegendBox.Visible = false;
			chart.Title = "Pareto Optimal Front";
			chart.ChartArea.XAxis.Label.Text = "Retailer";
			chart.ChartArea.YAxis.Label.Text = "Wholesaler";
			
			OptimiserOutput opt = GlobalObjects.instance().GetOptimiserOutputRef();

			SeriesCollection SC = opt.GetFinalParetoFront();
			chart.SeriesCollection.Add(SC);
			// The combo box must be filled before PopulateParameters, which reads its selected
			// item.
			PopulateComboBox();
			PopulateParameters();
			myForm.Refresh();
		}

		public void PopulateComboBox()
		{
			// Get reference to front form
			ExploreParetoForm myForm = (ExploreParetoForm)GlobalObjects.instance().GetParetoForm();

			// Get reference to optimise output
			OptimiserOutput opt = GlobalObjects.instance().GetOptimiserOutputRef();

			// Retrieve array of solution names for the combobox
			string[] solutions = opt.GetParetoFrontSolutions();
		
			myForm.comboBox1.Items.Clear();
			// Populate the combobox with the string values
			myForm.comboBox1.Items.AddRange(solutions);
			// Needs at least one solution, or solutions[0] throws. Setting Text to the first name
			// also selects that item, which PopulateParameters then reads.
			myForm.comboBox1.Text = solutions[0];
		}

		/// <summary>
		/// Fills the text boxes from the selected solution: values 0-2 are retailer parameters, 3-5
		/// wholesaler parameters, 6 and 7 the retailer and wholesaler total costs.
		/// </summary>
		public void PopulateParameters()
		{
			// Get reference to front form
			ExploreParetoForm myForm = (ExploreParetoForm)GlobalObjects.instance().GetParetoForm();
			object selection = myForm.comboBox1.SelectedItem;
			// Get reference to optimise output
			OptimiserOutput opt = GlobalObjects.instance().GetOptimiserOutputRef();
			// With no selection SelectedItem is null and ToString throws.
			double[] values = opt.GetSolutionParameterValues(selection.ToString());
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
