/*
 * Binds the wholesaler results table from the shared simulation output to the grid on the
 * wholesaler results form, with no printing step.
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
	///  Shows the wholesaler simulation results in the results grid.
	/// </summary>
	public class ViewWholesalerResultsMgr
	{
		///<summary>
		/// Constructor
		///</summary>
		public ViewWholesalerResultsMgr()
		{
			WholesalerResultsForm myParent = (WholesalerResultsForm)GlobalObjects.instance().GetWholesalerResultsForm();
			System.Windows.Forms.DataGrid dataGrid = myParent.dataGrid1;
			DataTable myDataTable = GlobalObjects.instance().GetSimulationOutputRef().GetWholesalerResults();
			// Binding through DefaultView means the grid follows the view's sort and filter, not
			// the raw row order.
			dataGrid.DataSource = myDataTable.DefaultView;
			dataGrid.Refresh();
		}	
	}
}
