/*
 * A window that shows a chart of the Pareto front next to a solution list and eight read-only
 * boxes. The boxes hold the chosen solution's three retailer times, three wholesaler times and two
 * costs. The form fills none of these itself: other code sets its public controls. A user's pick
 * in the list constructs an UpdateOptParamsMgr.
 */
namespace SDSWorkshop.GUI
{
	using System.Drawing;
	using System.Windows.Forms;

	using dotnetCHARTING.WinForms;
	using SDSWorkshop.Control;



	/// <summary>
	///  Shows the final Pareto front and the parameters and costs of the chosen solution.
	/// </summary>
	public class ExploreParetoForm : Form
	{
		public Chart chart1 = new Chart { Location = new Point(10, 10), Size = new Size(560, 420) };
		public ComboBox comboBox1 = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		public TextBox TB_ECD_AT_R = new TextBox { ReadOnly = true };
		public TextBox TB_SAT_R = new TextBox { ReadOnly = true };
		public TextBox TB_SLAT_R = new TextBox { ReadOnly = true };
		public TextBox TB_ERD_AT_W = new TextBox { ReadOnly = true };
		public TextBox TB_SAT_W = new TextBox { ReadOnly = true };
		public TextBox TB_SLAT_W = new TextBox { ReadOnly = true };
		public TextBox TB_TCOST_R = new TextBox { ReadOnly = true };
		public TextBox TB_TCOST_W = new TextBox { ReadOnly = true };

		public ExploreParetoForm()
		{
			Text = "Explore the Pareto Front";
			ClientSize = new Size(840, 440);
			Controls.Add(chart1);
			// The rows start at x 590, just right of the chart, which ends at 570. AddRow sets
			// every control it places to width 80, so the wider combo box width has to be set
			// after this call.
			FormLayout.AddRow(this, 590, 10, "Solution", comboBox1);
			comboBox1.Width = 100;
			FormLayout.AddRow(this, 590, 50, "Retailer ECD AT", TB_ECD_AT_R);
			FormLayout.AddRow(this, 590, 80, "Retailer SAT", TB_SAT_R);
			FormLayout.AddRow(this, 590, 110, "Retailer SLAT", TB_SLAT_R);
			FormLayout.AddRow(this, 590, 140, "Wholesaler ERD AT", TB_ERD_AT_W);
			FormLayout.AddRow(this, 590, 170, "Wholesaler SAT", TB_SAT_W);
			FormLayout.AddRow(this, 590, 200, "Wholesaler SLAT", TB_SLAT_W);
			FormLayout.AddRow(this, 590, 240, "Retailer cost", TB_TCOST_R);
			FormLayout.AddRow(this, 590, 270, "Wholesaler cost", TB_TCOST_W);
			// Fires on the user's choice only, not when ExploreParetoMgr refills the list.
			comboBox1.SelectionChangeCommitted += (s, e) => new UpdateOptParamsMgr();
		}
	}
}
