namespace SDSWorkshop.GUI
{
	using System.Drawing;
	using System.Windows.Forms;

	using SDSWorkshop.Control;



	/// <summary>
	///  Edits the customer demand table; its button redraws the demand chart.
	/// </summary>
	public class CustomerDemandForm : Form
	{
		public DataGrid CustDemandDataGrid = new DataGrid { Dock = DockStyle.Fill };
		public Button UpdateChartButton = new Button { Text = "Update Demand Chart", Dock = DockStyle.Bottom };

		public CustomerDemandForm()
		{
			Text = "Customer Demand";
			ClientSize = new Size(300, 500);
			Controls.Add(CustDemandDataGrid);
			Controls.Add(UpdateChartButton);
			UpdateChartButton.Click += (s, e) =>
			{
				// An amount still being typed in the grid goes into the table first.
				BindingContext[CustDemandDataGrid.DataSource].EndCurrentEdit();
				new ModifyCustomerDemandMgr();
			};
		}
	}
}
