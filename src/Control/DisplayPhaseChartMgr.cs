/*
 * Draws the same phase plot as the full screen version, but on the main form's results chart,
 * which the time charts also use, so each draw replaces the other.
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
	///  Draws the phase plot of the retailer or wholesaler on the main form.
	/// </summary>
	public class DisplayPhaseChartMgr
	{
		///<summary>
		/// Constructor
		///</summary>
		public DisplayPhaseChartMgr(string v)
		{
			MainForm myParent = (MainForm)GlobalObjects.instance().GetMainForm();
			Chart chart = myParent.SimResultsWholesalerChart;
			chart.Application = GlobalObjects.instance().GetKey();
			// Clearing removes any earlier time or phase series from this shared chart.
			chart.SeriesCollection.Clear();

			chart.Type = ChartType.ScatterLine;
			chart.ChartArea.LegendBox.Visible = false;
			chart.Title = v + " Phase Plot";
			chart.ChartArea.XAxis.Label.Text = "Inventory (Level)";
			chart.ChartArea.YAxis.Label.Text = "Net Flow";
			
			SeriesCollection SC;
			// Only the exact string "Retailer" selects retailer data; every other value draws the
			// wholesaler.
			if (v.Equals("Retailer"))
			{
				SC = GlobalObjects.instance().GetSimulationOutputRef().GetRetailerPhaseData();
			}
			else
			{
				SC = GlobalObjects.instance().GetSimulationOutputRef().GetWholesalerPhaseData();		
			}
			chart.SeriesCollection.Add(SC);
			myParent.Refresh();
		}
	}
}
