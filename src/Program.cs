namespace SDSWorkshop
{
	using System;
	using System.Windows.Forms;

	using SDSWorkshop.Control;
	using SDSWorkshop.GUI;



	/// <summary>
	///  Starts the workshop: creates and registers the forms, fills them and runs the main window.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(Start());
		}

		/// <summary>
		/// Registers the main window and the nine other forms in GlobalObjects, then fills them
		/// through InitialiseModelMgr, which needs every form registered.
		/// </summary>
		public static MainForm Start()
		{
			GlobalObjects objects = GlobalObjects.instance();
			MainForm mainForm = new MainForm();
			objects.AddMainForm(mainForm);
			objects.AddCustDemandForm(HideOnClose(new CustomerDemandForm()));
			objects.AddRetailerSetupForm(HideOnClose(new RetailerSetupForm()));
			objects.AddWholesalerSetupForm(HideOnClose(new WholesalerSetupForm()));
			objects.AddRetailerParamsForm(HideOnClose(new RetailerParamsForm()));
			objects.AddWholesalerParamsForm(HideOnClose(new WholesalerParamsForm()));
			objects.AddRetailerResultsForm(HideOnClose(new RetailerResultsForm()));
			objects.AddWholesalerResultsForm(HideOnClose(new WholesalerResultsForm()));
			objects.AddFullScreenChartForm(HideOnClose(new FullScreenChartForm()));
			objects.AddExploreParetoForm(HideOnClose(new ExploreParetoForm()));
			new InitialiseModelMgr();
			return mainForm;
		}

		/// <summary>
		/// A second window that the user closes is hidden, not disposed, so that it opens again.
		/// </summary>
		private static Form HideOnClose(Form form)
		{
			form.FormClosing += (sender, e) =>
			{
				if (e.CloseReason == CloseReason.UserClosing)
				{
					e.Cancel = true;
					form.Hide();
				}
			};
			return form;
		}
	}
}
