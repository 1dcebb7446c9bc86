namespace SDSWorkshop.Control
{
	using System;
	using System.Data;

	using dotnetCHARTING.WinForms;
	using SDSWorkshop.Simulation;
	using SDSWorkshop.Optimisation;
	using SDSWorkshop;
	using SDSWorkshop.GUI;



	/// <summary>
	///  Fills the grids, charts and combo boxes of the forms at start up.
	/// </summary>
	public class InitialiseModelMgr
	{
		///<summary>
		/// Constructor
		///</summary>
		public InitialiseModelMgr()
		{
			// Every form used below must already be registered in GlobalObjects.
			InitCustomerDemand(); 
			InitOptimiserCustomerDemand(); 
			InitRetailerGrids();
			InitWholesalerGrids();
			InitChartCombos();
		}
		

		/// <summary>
		/// this method puts the customer demand profile into the dataGrid
		/// and creates a chart from the same.
		/// </summary>
		public void InitCustomerDemand()
		{	
			// get the datagrid1 on the CustomerDemandForm
			CustomerDemandForm myCustDemandForm = (CustomerDemandForm)GlobalObjects.instance().GetCustDemandForm();
			System.Windows.Forms.DataGrid dataGrid = myCustDemandForm.CustDemandDataGrid;
			// load a data set into it
			CustomerDemand CustD = GlobalObjects.instance().GetCustomerDemandRef();
			DataTable myDataTable = CustD.GetDataTable();
			// Binding the DefaultView means the grid always shows the demand table's current rows.
			dataGrid.DataSource = myDataTable.DefaultView;
			dataGrid.Refresh();
			// draw the chart on simulation input panel
			MainForm myParent = (MainForm)GlobalObjects.instance().GetMainForm();
			Chart chart = myParent.SimCustDemandChart;
			chart.Application = GlobalObjects.instance().GetKey();
			chart.Type = ChartType.ScatterLine;
			chart.ChartArea.LegendBox.Visible = false;
			chart.Title = "Customer Demand";
			chart.ChartArea.XAxis.Label.Text = "Time (weeks)";
			chart.ChartArea.YAxis.Label.Text = "Qty";
			
			SeriesCollection SC = GlobalObjects.instance().GetCustomerDemandRef().GetCustomerDemand();
			// The series are not cleared first, so each call adds another demand series; this runs
			// once at start up.
			chart.SeriesCollection.Add(SC);
			myParent.Refresh();
		}

		// Draws the customer demand chart on the optimiser panel
		public void InitOptimiserCustomerDemand()
		{
			MainForm mainForm = (MainForm)GlobalObjects.instance().GetMainForm();
			// Same demand series as the simulation panel chart, drawn on the optimiser panel; it
			// is not cleared either.
			Chart chart = mainForm.ChartDemandOpt;
			chart.Type = ChartType.ScatterLine;
			chart.Application = GlobalObjects.instance().GetKey();
			chart.ChartArea.LegendBox.Visible = false;
			chart.Title = "Customer Demand";
			chart.ChartArea.XAxis.Label.Text = "Time (weeks)";
			chart.ChartArea.YAxis.Label.Text = "Qty";
			
			SeriesCollection SC = GlobalObjects.instance().GetCustomerDemandRef().GetCustomerDemand();
			chart.SeriesCollection.Add(SC);
			mainForm.Refresh();
		}

		/// <summary>
		/// this method initiliases the retailer init state grid
		/// </summary>
		public void InitRetailerGrids()
		{	
			RetailerSetupForm retailerSetupForm = (RetailerSetupForm)GlobalObjects.instance().GetRetailerSetupForm();
			System.Windows.Forms.DataGrid dataGrid = retailerSetupForm.SimRetailerInitStateDataGrid;
			DataTable myDataTable = GlobalObjects.instance().GetInitStatesRef().DTableInitVarsR;
			// Binding the DefaultView of the InitStates table means edits in the grid go straight
			// into DTableInitVarsR.
			dataGrid.DataSource = myDataTable.DefaultView;
			dataGrid.Refresh();
		}

		/// <summary>
		/// this method initiliases the Wholesaler init state grid
		/// </summary>
		public void InitWholesalerGrids()
		{	
			WholesalerSetupForm wholesalerSetupForm = (WholesalerSetupForm)GlobalObjects.instance().GetWholesalerSetupForm();
			System.Windows.Forms.DataGrid dataGrid = wholesalerSetupForm.SimWholesalerInitStateDataGrid;
			DataTable myDataTable = GlobalObjects.instance().GetInitStatesRef().DTableInitVarsW;
			// Edits in this grid go straight into DTableInitVarsW.
			dataGrid.DataSource = myDataTable.DefaultView;
			dataGrid.Refresh();
		}

		/// <summary>
		/// this method intialises the combo box on the results panel
		/// </summary>
		public void InitChartCombos()
		{
			
			MainForm myParent = (MainForm)GlobalObjects.instance().GetMainForm();
			// Items are appended, not replaced, so this runs once. ModelVarTypes must not be
			// empty; setting Text to the first type also selects it.
			myParent.SimComboBoxType.Items.AddRange(GlobalObjects.instance().GetInitStatesRef().ModelVarTypes);
			myParent.SimComboBoxType.Text = GlobalObjects.instance().GetInitStatesRef().ModelVarTypes[0];
		}
		
		/// <summary>
		/// this method puts a test graph into the test chart control.
		/// </summary>
		public void InitChartTest()
		{
			MainForm myParent = (MainForm)GlobalObjects.instance().GetMainForm();
			// This is the shared results chart, so the time or phase chart it shows is replaced.
			Chart chart = myParent.SimResultsWholesalerChart;
			chart.SeriesCollection.Clear();
			chart.Type = ChartType.ScatterLine;
			chart.ChartArea.LegendBox.Visible = false;
			chart.Title = "Test";
			chart.ChartArea.XAxis.Label.Text = "Time (weeks)";
			chart.ChartArea.YAxis.Label.Text = "Qty";
			
			SeriesCollection SC = GlobalObjects.instance().GetSimulationOutputRef().TestGraph();	
			chart.SeriesCollection.Add(SC);
			myParent.Refresh();
		}	
	}
}
