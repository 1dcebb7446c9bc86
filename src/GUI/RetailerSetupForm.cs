namespace SDSWorkshop.GUI
{
	using System.Drawing;
	using System.Windows.Forms;



	/// <summary>
	///  Edits the retailer's initial states; the next run uses them.
	/// </summary>
	public class RetailerSetupForm : Form
	{
		public DataGrid SimRetailerInitStateDataGrid = new DataGrid { Dock = DockStyle.Fill, PreferredColumnWidth = 160 };

		public RetailerSetupForm()
		{
			Text = "Retailer Initial States";
			ClientSize = new Size(420, 260);
			Controls.Add(SimRetailerInitStateDataGrid);
		}
	}
}
