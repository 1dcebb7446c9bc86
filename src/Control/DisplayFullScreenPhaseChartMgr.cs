/*
 * Draws a phase plot of the retailer or the wholesaler on the full screen chart form, with
 * inventory level on the x axis and net flow on the y axis, using data from the shared simulation
 * output.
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
	///  Draws the phase plot of the retailer or wholesaler on the full screen chart form.
	/// </summary>
	public class DisplayFullScreenPhaseChartMgr
	{
		///<summary>
		/// Constructor
		///</summary>
		public DisplayFullScreenPhaseChartMgr(string v)
		{
			FullScreenChartForm myParent = (FullScreenChartForm)GlobalObjects.instance().GetFullScreenChartForm();
			Chart chart = myParent.chart1;
			chart.SeriesCollection.Clear();
			chart.Application = GlobalObjects.instance().GetKey();

			chart.Type = ChartType.ScatterLine;
			chart.ChartArea.LegendBox.Visible = false;
			// For example, v of "Wholesaler" gives the title "Wholesaler Phase Plot".
			chart.Title = v + " Phase Plot";
			chart.ChartArea.XAxis.Label.Text = "Inventory (Level)";
			chart.ChartArea.YAxis.Label.Text = "Net Flow";
			
			SeriesCollection SC;
			// This is an exact, case-sensitive match, so any other string, "retailer" included,
			// falls through to the wholesaler data; v must not be null.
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
