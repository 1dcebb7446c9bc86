namespace SDSWorkshop.GUI
{
	using System.Drawing;
	using System.Windows.Forms;



	/// <summary>
	///  Shows the retailer's simulation results, one row a cycle.
	/// </summary>
	public class RetailerResultsForm : Form
	{
		public DataGrid dataGrid1 = new DataGrid { Dock = DockStyle.Fill };

		public RetailerResultsForm()
		{
			Text = "Retailer Results";
			ClientSize = new Size(860, 500);
			Controls.Add(dataGrid1);
		}
	}
}
