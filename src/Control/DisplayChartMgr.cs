/*
 * Draws a model variable's time series on the main form's results chart when the manager is
 * constructed, replacing whatever series that chart showed before.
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
	///  Draws the time chart of a model variable on the main form.
	/// </summary>
	public class DisplayChartMgr
	{
		///<summary>
		/// Constructor
		///</summary>
		public DisplayChartMgr(string variable)
		{
			DisplayChart(variable);
		}

		public void DisplayChart(string v)
		{
			MainForm myParent = (MainForm)GlobalObjects.instance().GetMainForm();

			Chart chart = myParent.SimResultsWholesalerChart;
			chart.Application = GlobalObjects.instance().GetKey();
			// The chart is cleared first so the new variable's series replaces the previous one
			// instead of being added beside it.
			chart.SeriesCollection.Clear();
			chart.Type = ChartType.ScatterLine;
			chart.ChartArea.LegendBox.Visible = false;
			chart.Title = v;
			chart.ChartArea.XAxis.Label.Text = "Time (weeks)";
			chart.ChartArea.YAxis.Label.Text = "Qty";
			
			// The variable name v is passed unchanged as the key for the simulation output's model
			// data.
			SeriesCollection SC = GlobalObjects.instance().GetSimulationOutputRef().GetModelData(v);
			chart.SeriesCollection.Add(SC);
			myParent.Refresh();
		}
	}
}
