namespace SDSWorkshop.GUI
{
	using System.Windows.Forms;



	/// <summary>
	///  The wholesaler ranges that the optimiser searches: a minimum and a maximum for each parameter.
	/// </summary>
	public class WholesalerParamsForm : Form
	{
		public TextBox TB_ERD_MIN_WHO = new TextBox { Text = "1" };
		public TextBox TB_SAT_MIN_WHO = new TextBox { Text = "1" };
		public TextBox TB_SLAT_MIN_WHO = new TextBox { Text = "1" };
		public TextBox TB_ERD_MAX_WHO = new TextBox { Text = "10" };
		public TextBox TB_SAT_MAX_WHO = new TextBox { Text = "10" };
		public TextBox TB_SLAT_MAX_WHO = new TextBox { Text = "10" };

		public WholesalerParamsForm()
		{
			FormLayout.AddRanges(this, "Wholesaler Parameter Ranges", "ERD adjustment time",
				TB_ERD_MIN_WHO, TB_ERD_MAX_WHO, TB_SAT_MIN_WHO, TB_SAT_MAX_WHO, TB_SLAT_MIN_WHO, TB_SLAT_MAX_WHO);
		}
	}
}
