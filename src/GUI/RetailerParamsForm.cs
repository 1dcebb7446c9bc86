namespace SDSWorkshop.GUI
{
	using System.Windows.Forms;



	/// <summary>
	///  The retailer ranges that the optimiser searches: a minimum and a maximum for each parameter.
	/// </summary>
	public class RetailerParamsForm : Form
	{
		public TextBox TB_ECD_MIN_RET = new TextBox { Text = "1" };
		public TextBox TB_SAT_MIN_RET = new TextBox { Text = "1" };
		public TextBox TB_SLAT_MIN_RET = new TextBox { Text = "1" };
		public TextBox TB_ECD_MAX_RET = new TextBox { Text = "10" };
		public TextBox TB_SAT_MAX_RET = new TextBox { Text = "10" };
		public TextBox TB_SLAT_MAX_RET = new TextBox { Text = "10" };

		public RetailerParamsForm()
		{
			FormLayout.AddRanges(this, "Retailer Parameter Ranges", "ECD adjustment time",
				TB_ECD_MIN_RET, TB_ECD_MAX_RET, TB_SAT_MIN_RET, TB_SAT_MAX_RET, TB_SLAT_MIN_RET, TB_SLAT_MAX_RET);
		}
	}
}
