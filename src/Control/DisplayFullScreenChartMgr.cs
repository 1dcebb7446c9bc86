namespace SDSWorkshop.Control
{
	using System;

	using dotnetCHARTING.WinForms;
	using SDSWorkshop.Simulation;
	using SDSWorkshop.Optimisation;
	using SDSWorkshop;
	using SDSWorkshop.GUI;



	/// <summary>
	///  Draws the time chart of a model variable on the full screen chart form.
	/// </summary>
	public class DisplayFullScreenChartMgr
	{
		///<summary>
		/// Constructor
		///</summary>
		public DisplayFullScreenChartMgr(string v)
		{
			// Drawing happens at construction. The full screen form must already be registered in
			// GlobalObjects, or the cast gives null and reading chart1 throws.
			FullScreenChartForm myParent = (FullScreenChartForm)GlobalObjects.instance().GetFullScreenChartForm();
			Chart chart = myParent.chart1;
			chart.Application = GlobalObjects.instance().GetKey();
			chart.SeriesCollection.Clear();
			chart.Type = ChartType.ScatterLine;
			// The legend stays visible on the full screen view, unlike the main form chart.
			chart.ChartArea.LegendBox.Visible = true;
			chart.Title = v;
			chart.ChartArea.XAxis.Label.Text = "Time (weeks)";
			chart.ChartArea.YAxis.Label.Text = "Qty";
			
			SeriesCollection SC = GlobalObjects.instance().GetSimulationOutputRef().GetModelData(v);
			chart.SeriesCollection.Add(SC);
			myParent.Refresh();
		}
	}
}
