/*
 * The main window, built in its constructor from three tab pages. Buttons either show one of the
 * second windows registered in GlobalObjects, or start a job by constructing a manager object from
 * SDSWorkshop.Control. Some buttons do both, with the manager built first so the window opens
 * already filled. The form keeps no results of its own. After an optimiser run it asks
 * GlobalObjects for the Pareto front to decide whether exploring is allowed. User errors are
 * reported through the replaceable ShowMessage, never a thrown exception, but only for the
 * FormatException cases caught here.
 */
namespace SDSWorkshop.GUI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using dotnetCHARTING.WinForms;
	using SDSWorkshop.Control;



	/// <summary>
	///  The main window: a simulation input panel, a results panel and an optimiser panel.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Shows a message to the user; a test may put its own in place of the message box.
		/// </summary>
		public static Action<string> ShowMessage = text => MessageBox.Show(text, "SDS Workshop");

		/// <summary>
		/// Holds the three pages, in the order they are added in the constructor.
		/// </summary>
		private TabControl Tabs = new TabControl { Dock = DockStyle.Fill };
		private TabPage InputPage = new TabPage("Simulation Input");
		private TabPage ResultsPage = new TabPage("Results");
		private TabPage OptimiserPage = new TabPage("Optimiser");

		// Simulation input panel
		public Chart SimCustDemandChart = new Chart { Location = new Point(10, 10), Size = new Size(560, 520) };
		/// <summary>
		/// Each adjustment time starts at 1. If reading this text during a run throws a
		/// FormatException, RunSimulation catches it and shows it as a message.
		/// </summary>
		public TextBox textBoxECDR = new TextBox { Text = "1" };
		public TextBox textBoxSATR = new TextBox { Text = "1" };
		public TextBox textBoxSLATR = new TextBox { Text = "1" };
		public TextBox textBoxECDW = new TextBox { Text = "1" };
		public TextBox textBoxSATW = new TextBox { Text = "1" };
		public TextBox textBoxSLATW = new TextBox { Text = "1" };
		/// <summary>
		/// Each stage's pair of radio buttons is placed in that stage's own GroupBox by AddStage.
		/// Radio buttons in one container exclude each other, so checking a retailer option clears
		/// only the other retailer option.
		/// </summary>
		public RadioButton SimRetPolicyUseSLineRadioB = new RadioButton { Text = "Use supply line", Checked = true, AutoSize = true };
		public RadioButton SimRetPolicyIgnoreSLineRadioB = new RadioButton { Text = "Ignore supply line", AutoSize = true };
		public RadioButton SimWhoPolicyUseSLineRadioB = new RadioButton { Text = "Use supply line", Checked = true, AutoSize = true };
		public RadioButton SimWhoPolicyIgnoreSLineRadioB = new RadioButton { Text = "Ignore supply line", AutoSize = true };
		/// <summary>
		/// Set in the constructor by FormLayout.AddButton, which also wires the click handler.
		/// </summary>
		public Button CustomerDemandButton;
		public Button RetailerSetupButton;
		public Button WholesalerSetupButton;
		public Button RunSimulationButton;

		// Results panel
		public ComboBox SimComboBoxType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 10), Width = 110 };
		/// <summary>
		/// Filled from the type chosen in SimComboBoxType, and emptied whenever that type changes.
		/// </summary>
		public ComboBox SimComboBoxVar = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(130, 10), Width = 170 };
		public Chart SimResultsWholesalerChart = new Chart { Location = new Point(10, 45), Size = new Size(860, 490) };
		public Button FullScreenButton;
		public Button RetailerResultsButton;
		public Button WholesalerResultsButton;

		// Optimiser panel
		public Chart ChartDemandOpt = new Chart { Location = new Point(10, 10), Size = new Size(420, 520) };
		public Chart ChartSolutionSet = new Chart { Location = new Point(440, 10), Size = new Size(430, 330) };
		/// <summary>
		/// Crossover and mutation are percentages, for example 80 and 10. RunOptimiser passes them
		/// on unscaled, as 80 and not 0.8.
		/// </summary>
		public TextBox OPT_TextBox_POP = new TextBox { Text = "20" };
		public TextBox OPT_TextBox_GEN = new TextBox { Text = "20" };
		public TextBox OPT_TextBox_CROSS = new TextBox { Text = "80" };
		public TextBox OPT_TextBox_MUT = new TextBox { Text = "10" };
		/// <summary>
		/// Hidden until an optimiser run starts.
		/// </summary>
		public ProgressBar OptProgressBar1 = new ProgressBar { Location = new Point(440, 510), Width = 430, Visible = false };
		public Button RetailerRangesButton;
		public Button WholesalerRangesButton;
		public Button RunOptimiserButton;
		public Button ExploreButton;

		public MainForm()
		{
			Text = "System Dynamics Supply Chain Workshop";
			ClientSize = new Size(890, 570);
			Tabs.TabPages.AddRange(new TabPage[] { InputPage, ResultsPage, OptimiserPage });
			Controls.Add(Tabs);

			InputPage.Controls.Add(SimCustDemandChart);
			CustomerDemandButton = FormLayout.AddButton(InputPage, "Customer Demand...", 590, 10, (s, e) => ShowForm(GlobalObjects.instance().GetCustDemandForm()));
			RetailerSetupButton = FormLayout.AddButton(InputPage, "Retailer Initial States...", 590, 40, (s, e) => ShowForm(GlobalObjects.instance().GetRetailerSetupForm()));
			WholesalerSetupButton = FormLayout.AddButton(InputPage, "Wholesaler Initial States...", 590, 70, (s, e) => ShowForm(GlobalObjects.instance().GetWholesalerSetupForm()));
			// The groups are 170 high. The retailer group at y 110 ends at 280, clear of the
			// wholesaler group at 290. That group ends at 460, above the Run Simulation button at
			// 480.
			AddStage("Retailer", 110, "ECD adjustment time", textBoxECDR, textBoxSATR, textBoxSLATR, SimRetPolicyUseSLineRadioB, SimRetPolicyIgnoreSLineRadioB);
			AddStage("Wholesaler", 290, "ERD adjustment time", textBoxECDW, textBoxSATW, textBoxSLATW, SimWhoPolicyUseSLineRadioB, SimWhoPolicyIgnoreSLineRadioB);
			RunSimulationButton = FormLayout.AddButton(InputPage, "Run Simulation", 590, 480, RunSimulation);

			ResultsPage.Controls.Add(SimComboBoxType);
			ResultsPage.Controls.Add(SimComboBoxVar);
			ResultsPage.Controls.Add(SimResultsWholesalerChart);
			// A new type clears the variable list, so the next SelectedIndexChanged on the
			// variable list is the user's own pick.
			SimComboBoxType.SelectedIndexChanged += (s, e) => FillVariables();
			SimComboBoxVar.SelectedIndexChanged += (s, e) => DrawVariable(false);
			FullScreenButton = FormLayout.AddButton(ResultsPage, "Full Screen", 320, 9, ShowFullScreen);
			// The manager runs before the form is shown, so the grid holds the latest results when
			// it opens.
			RetailerResultsButton = FormLayout.AddButton(ResultsPage, "Retailer Results", 500, 9, (s, e) => { new ViewRetailerResultsMgr(); ShowForm(GlobalObjects.instance().GetRetailerResultsForm()); });
			WholesalerResultsButton = FormLayout.AddButton(ResultsPage, "Wholesaler Results", 680, 9, (s, e) => { new ViewWholesalerResultsMgr(); ShowForm(GlobalObjects.instance().GetWholesalerResultsForm()); });

			OptimiserPage.Controls.Add(ChartDemandOpt);
			OptimiserPage.Controls.Add(ChartSolutionSet);
			OptimiserPage.Controls.Add(OptProgressBar1);
			FormLayout.AddRow(OptimiserPage, 440, 350, "Population", OPT_TextBox_POP);
			FormLayout.AddRow(OptimiserPage, 440, 380, "Generations", OPT_TextBox_GEN);
			FormLayout.AddRow(OptimiserPage, 440, 410, "Crossover (%)", OPT_TextBox_CROSS);
			FormLayout.AddRow(OptimiserPage, 440, 440, "Mutation (%)", OPT_TextBox_MUT);
			RetailerRangesButton = FormLayout.AddButton(OptimiserPage, "Retailer Ranges...", 700, 350, (s, e) => ShowForm(GlobalObjects.instance().GetRetailerParamsForm()));
			WholesalerRangesButton = FormLayout.AddButton(OptimiserPage, "Wholesaler Ranges...", 700, 380, (s, e) => ShowForm(GlobalObjects.instance().GetWholesalerParamsForm()));
			RunOptimiserButton = FormLayout.AddButton(OptimiserPage, "Run Optimiser", 700, 410, RunOptimiser);
			ExploreButton = FormLayout.AddButton(OptimiserPage, "Explore Pareto Front...", 700, 440, (s, e) => { new ExploreParetoMgr(); ShowForm(GlobalObjects.instance().GetParetoForm()); });
			// There is no front to explore until a run has made one.
			ExploreButton.Enabled = false;
		}

		/// <summary>
		/// A group of one stage's three adjustment times and its supply line policy.
		/// </summary>
		private void AddStage(string stage, int y, string demandCaption, TextBox demand, TextBox sat, TextBox slat, RadioButton use, RadioButton ignore)
		{
			GroupBox group = new GroupBox { Text = stage, Location = new Point(590, y), Size = new Size(280, 170) };
			FormLayout.AddRow(group, 10, 20, demandCaption, demand);
			FormLayout.AddRow(group, 10, 50, "Stock adj. time (SAT)", sat);
			FormLayout.AddRow(group, 10, 80, "Supply line adj. (SLAT)", slat);
			use.Location = new Point(10, 112);
			ignore.Location = new Point(10, 137);
			group.Controls.Add(use);
			group.Controls.Add(ignore);
			InputPage.Controls.Add(group);
		}

		/// <summary>
		/// Show opens the form without blocking. Activate brings it forward when it is already open
		/// behind the main window.
		/// </summary>
		private static void ShowForm(Form form)
		{
			form.Show();
			form.Activate();
		}

		private void RunSimulation(object sender, EventArgs e)
		{
			// Only a FormatException is caught here. Any other exception from the run passes on to
			// the caller.
			try
			{
				new RunSimulationMgr();
			}
			catch (FormatException ex)
			{
				ShowMessage("Each adjustment time must be a number. " + ex.Message);
				// Returning here skips redrawing, so the chart keeps the previous results.
				return;
			}
			// The chosen variable is drawn again from the new results.
			DrawVariable(false);
		}

		/// <summary>
		/// Lists the variables of the chosen type; the list starts with none chosen.
		/// </summary>
		private void FillVariables()
		{
			// Clearing also drops the selected item. DrawVariable then does nothing until the user
			// picks a variable from the new list.
			SimComboBoxVar.Items.Clear();
			SimComboBoxVar.Items.AddRange(GlobalObjects.instance().GetInitStatesRef().GetComboVars(SimComboBoxType.Text));
		}

		private void DrawVariable(bool fullScreen)
		{
			// Null when the list has just been refilled or nothing has been picked yet.
			if (SimComboBoxVar.SelectedItem == null)
				return;
			string v = SimComboBoxVar.SelectedItem.ToString();
			// Only the exact, case-sensitive text "Phase" selects the phase chart managers. Every
			// other type uses the plain chart managers.
			if (SimComboBoxType.Text.Equals("Phase"))
			{
				if (fullScreen)
					new DisplayFullScreenPhaseChartMgr(v);
				else
					new DisplayPhaseChartMgr(v);
			}
			else if (fullScreen)
				new DisplayFullScreenChartMgr(v);
			else
				new DisplayChartMgr(v);
		}

		private void ShowFullScreen(object sender, EventArgs e)
		{
			// Returning before drawing means an empty full-screen window is never shown.
			if (SimComboBoxVar.SelectedItem == null)
				return;
			DrawVariable(true);
			ShowForm(GlobalObjects.instance().GetFullScreenChartForm());
		}

		private void RunOptimiser(object sender, EventArgs e)
		{
			try
			{
				// Both settings are converted before the progress bar appears. Text that is not a
				// number therefore throws before the bar is shown, and no run starts.
				double crossOver = Convert.ToDouble(OPT_TextBox_CROSS.Text);
				double mutation = Convert.ToDouble(OPT_TextBox_MUT.Text);
				OptProgressBar1.Value = 0;
				OptProgressBar1.Visible = true;
				// Paints the bar at once, not at the next paint message.
				OptProgressBar1.Refresh();
				new RunOptimiserMgr(crossOver, mutation);
			}
			catch (FormatException ex)
			{
				// Hides the bar that may have been shown just before the run failed.
				OptProgressBar1.Visible = false;
				ShowMessage("Each optimiser setting and range must be a number. " + ex.Message);
			}
			// Runs after both success and failure, so the button follows whatever front
			// GlobalObjects now holds. For example, zero front solutions disable it.
			ExploreButton.Enabled = GlobalObjects.instance().GetOptimiserOutputRef().GetParetoFrontSolutions().Length > 0;
		}
	}
}
