/*
 * Binds the retailer results table from the shared simulation output to the grid on the retailer
 * results form, then asks the output to print the Time and Amount retailer variables.
 */
namespace SDSWorkshop.Control
{
	using System.Data;

	using dotnetCHARTING.WinForms;
	using SDSWorkshop.Simulation;
	using SDSWorkshop.Optimisation;
	using SDSWorkshop;
	using SDSWorkshop.GUI;



	/// <summary>
	///  Shows the retailer simulation results in the results grid.
	/// </summary>
	public class ViewRetailerResultsMgr
	{
		///<summary>
		/// Constructor
		///</summary>
		public ViewRetailerResultsMgr()
		{
			RetailerResultsForm myParent = (RetailerResultsForm)GlobalObjects.instance().GetRetailerResultsForm();
			System.Windows.Forms.DataGrid dataGrid = myParent.dataGrid1;
			DataTable myDataTable = GlobalObjects.instance().GetSimulationOutputRef().GetRetailerResults();
			// Binding through DefaultView means the grid follows the view's sort and filter, not
			// the raw row order.
			dataGrid.DataSource = myDataTable.DefaultView;
			dataGrid.Refresh();

			GlobalObjects.instance().GetSimulationOutputRef().PrintRetailerVariable("Time");
			GlobalObjects.instance().GetSimulationOutputRef().PrintRetailerVariable("Amount");
		}	
	}
}
