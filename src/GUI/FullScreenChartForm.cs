namespace SDSWorkshop.GUI
{
	using System.Drawing;
	using System.Windows.Forms;

	using dotnetCHARTING.WinForms;



	/// <summary>
	///  Shows one results chart over the whole screen.
	/// </summary>
	public class FullScreenChartForm : Form
	{
		public Chart chart1 = new Chart { Dock = DockStyle.Fill };

		public FullScreenChartForm()
		{
			Text = "Results Chart";
			ClientSize = new Size(900, 600);
			WindowState = FormWindowState.Maximized;
			Controls.Add(chart1);
		}
	}
}
