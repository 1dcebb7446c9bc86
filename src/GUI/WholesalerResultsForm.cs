namespace SDSWorkshop.GUI
{
	using System.Drawing;
	using System.Windows.Forms;



	/// <summary>
	///  Shows the wholesaler's simulation results, one row a cycle.
	/// </summary>
	public class WholesalerResultsForm : Form
	{
		public DataGrid dataGrid1 = new DataGrid { Dock = DockStyle.Fill };

		public WholesalerResultsForm()
		{
			Text = "Wholesaler Results";
			ClientSize = new Size(860, 500);
			Controls.Add(dataGrid1);
		}
	}
}
