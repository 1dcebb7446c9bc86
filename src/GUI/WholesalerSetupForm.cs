namespace SDSWorkshop.GUI
{
	using System.Drawing;
	using System.Windows.Forms;



	/// <summary>
	///  Edits the wholesaler's initial states; the next run uses them.
	/// </summary>
	public class WholesalerSetupForm : Form
	{
		public DataGrid SimWholesalerInitStateDataGrid = new DataGrid { Dock = DockStyle.Fill, PreferredColumnWidth = 160 };

		public WholesalerSetupForm()
		{
			Text = "Wholesaler Initial States";
			ClientSize = new Size(420, 260);
			Controls.Add(SimWholesalerInitStateDataGrid);
		}
	}
}
