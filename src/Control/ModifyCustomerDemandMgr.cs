namespace SDSWorkshop.Control
{
	using dotnetCHARTING.WinForms;
	using SDSWorkshop.Simulation;
	using SDSWorkshop.Optimisation;
	using SDSWorkshop;
	using SDSWorkshop.GUI;



	/// <summary>
	///  Redraws the customer demand chart after the demand has changed.
	/// </summary>
	public class ModifyCustomerDemandMgr
	{
		///<summary>
		/// Constructor
		///</summary>
		public ModifyCustomerDemandMgr()
		{
			// first get reference to the chart
			MainForm myForm = (MainForm)GlobalObjects.instance().GetMainForm();
			// Only the series are replaced; the title, type and axis labels set by
			// InitialiseModelMgr are kept.
			Chart chart = myForm.SimCustDemandChart;
			//  second you must clear the exsiting graph
			chart.SeriesCollection.Clear();
			//  third pull in the new customer demand and draw the chart
			SeriesCollection SC = GlobalObjects.instance().GetCustomerDemandRef().GetCustomerDemand();
			// GetCustomerDemand is called after clearing, so the chart shows only the current
			// demand.
			chart.SeriesCollection.Add(SC);
			myForm.Refresh();
		}
	}
}
