/*
 * Drives the program's main window through Workshop.Start and Workshop.Click, then reads results
 * from the simulator, init-state and demand objects reached through the shared GlobalObjects.
 * Every test therefore begins with Workshop.Start, which resets those objects. SimulationJobsTests
 * edits demand, initial states, adjustment times and policies in the second windows and the main
 * window, clicks Run, and checks the result tables, charts and console output.
 * SimulationRulesTests builds a Simulator directly with fixed inputs, checks order, cost and delay
 * arithmetic, and checks the parameter and combo lookups of InitStates.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using SDSWorkshop.GUI;
using SDSWorkshop.Simulation;
using Xunit;

namespace SDSWorkshop.Tests
{
    /// <summary>
    /// The simulation jobs of the main window, clicked through as a user would.
    /// </summary>
    public class SimulationJobsTests
    {
        /// <summary>
        /// Looked up anew on each access rather than cached, because each Workshop.Start resets the
        /// GlobalObjects that hold the simulator.
        /// </summary>
        private static DataTable RetailerResults
        {
            get { return Workshop.Objects.GetSimulatorRef().DTableSimR; }
        }

        [Fact]
        public void EditedDemandIsDrawnAndUsedByTheNextRun()
        {
            MainForm main = Workshop.Start();
            Workshop.Click(main.CustomerDemandButton);
            CustomerDemandForm form = (CustomerDemandForm)Workshop.Objects.GetCustDemandForm();
            DataView demand = (DataView)form.CustDemandDataGrid.DataSource;
            // The demand table starts with 40 rows, matching the 40 demand values the rules tests
            // feed a Simulator.
            Assert.Equal(40, demand.Count);

            // Setting the value through the DataView changes the table but not the chart; the
            // chart only shows the new value after UpdateChartButton is clicked.
            demand[10]["Amount"] = 300.0;
            form.UpdateChartButton.PerformClick();
            Assert.Equal(300, main.SimCustDemandChart.SeriesCollection.Single().Elements.ElementAt(10).YValue);

            Workshop.Click(main.RunSimulationButton);
            // Results have four rows per week (160 rows for 40 weeks), so the edited demand at
            // index 10 shows up as queue inflow at row 10 × 4 = 40.
            Assert.Equal(300.0, RetailerResults.Rows[40]["Queue Inflows"]);
        }

        [Fact]
        public void EditedInitialStatesAreUsedByTheNextRun()
        {
            MainForm main = Workshop.Start();
            Workshop.Click(main.RetailerSetupButton);
            Workshop.Click(main.WholesalerSetupButton);
            RetailerSetupForm retailer = (RetailerSetupForm)Workshop.Objects.GetRetailerSetupForm();
            WholesalerSetupForm wholesaler = (WholesalerSetupForm)Workshop.Objects.GetWholesalerSetupForm();
            // Both setup windows must be open, so that their grids have DataViews to edit.
            Assert.True(retailer.Visible && wholesaler.Visible);

            ((DataView)retailer.SimRetailerInitStateDataGrid.DataSource)[3]["Value"] = 250.0;
            ((DataView)wholesaler.SimWholesalerInitStateDataGrid.DataSource)[3]["Value"] = 350.0;
            Workshop.Click(main.RunSimulationButton);

            // The fourth init-state row (index 3) of each setup table becomes the starting Stock
            // in row 0 of that side's results.
            Assert.Equal(250.0, RetailerResults.Rows[0]["Stock"]);
            Assert.Equal(350.0, Workshop.Objects.GetSimulatorRef().DTableSimW.Rows[0]["Stock"]);
        }

        [Fact]
        public void RunReadsTheAdjustmentTimesAndPoliciesAndReportsAWrongEntry()
        {
            MainForm main = Workshop.Start();
            // Both policies start on using the supply line, so only the retailer's choice changes
            // here.
            Assert.True(main.SimRetPolicyUseSLineRadioB.Checked && main.SimWhoPolicyUseSLineRadioB.Checked);
            // The retailer's SAT box is read on Run and appears in the SAT column of row 0 as 2.0.
            main.textBoxSATR.Text = "2";
            main.SimRetPolicyIgnoreSLineRadioB.Checked = true;

            Workshop.Click(main.RunSimulationButton);
            // 40 weeks at four cycles a week give 160 rows.
            Assert.Equal(160, RetailerResults.Rows.Count);
            Assert.Equal(2.0, RetailerResults.Rows[0]["SAT"]);
            Assert.False(Workshop.Objects.GetInitStatesRef().UseSupplyLineRetailer);
            Assert.True(Workshop.Objects.GetInitStatesRef().UseSupplyLineWholesaler);
            // Messages collects every call to MainForm.ShowMessage, which Workshop.Start
            // redirects, so an empty list means Run reported no error.
            Assert.Empty(Workshop.Messages);

            // Text that is not a number in the wholesaler's box makes Run report exactly one
            // message.
            main.textBoxSLATW.Text = "one";
            Workshop.Click(main.RunSimulationButton);
            Assert.Single(Workshop.Messages);
        }

        [Fact]
        public void ChosenVariableIsDrawnOnTheResultsChart()
        {
            MainForm main = Workshop.Start();
            Workshop.Click(main.RunSimulationButton);

            main.SimComboBoxType.SelectedItem = "Rate";
            // Choosing the type refills the variable combo with the matching list from InitStates.
            Assert.Equal(Workshop.Objects.GetInitStatesRef().ModelRateVars, main.SimComboBoxVar.Items.Cast<string>());
            main.SimComboBoxVar.SelectedItem = "Stock Inflows";
            Assert.Equal("Stock Inflows", main.SimResultsWholesalerChart.Title);
            // A rate variable is drawn as two series, each with one point per cycle.
            Assert.Equal(new[] { 160, 160 }, main.SimResultsWholesalerChart.SeriesCollection.Select(s => s.Elements.Count()));

            main.SimComboBoxType.SelectedItem = "Phase";
            main.SimComboBoxVar.SelectedItem = "Wholesaler";
            Assert.Equal("Wholesaler Phase Plot", main.SimResultsWholesalerChart.Title);
            // A phase plot is drawn as one series of 160 points.
            Assert.Equal(160, main.SimResultsWholesalerChart.SeriesCollection.Single().Elements.Count());

            main.SimComboBoxType.SelectedItem = "Level";
            // Changing the type clears the variable choice but leaves the last chart as it was
            // drawn.
            Assert.Null(main.SimComboBoxVar.SelectedItem);
            Assert.Equal("Wholesaler Phase Plot", main.SimResultsWholesalerChart.Title);
        }

        [Fact]
        public void FullScreenDrawsTheSameChoice()
        {
            MainForm main = Workshop.Start();
            Workshop.Click(main.RunSimulationButton);
            // The type combo is still at its startup value, Level.
            main.SimComboBoxVar.SelectedItem = "Total Cost";

            Workshop.Click(main.FullScreenButton);
            FullScreenChartForm form = (FullScreenChartForm)Workshop.Objects.GetFullScreenChartForm();
            Assert.True(form.Visible);
            Assert.Equal("Total Cost", form.chart1.Title);
            Assert.Equal(2, form.chart1.SeriesCollection.Count);

            main.SimComboBoxType.SelectedItem = "Phase";
            main.SimComboBoxVar.SelectedItem = "Retailer";
            // A second click reuses the same full-screen form and redraws it with the current
            // choice.
            Workshop.Click(main.FullScreenButton);
            Assert.Equal("Retailer Phase Plot", form.chart1.Title);
        }

        [Fact]
        public void ResultsTablesShowEveryCycle()
        {
            MainForm main = Workshop.Start();
            Workshop.Click(main.RunSimulationButton);

            Workshop.Click(main.RetailerResultsButton);
            Workshop.Click(main.WholesalerResultsButton);
            RetailerResultsForm retailer = (RetailerResultsForm)Workshop.Objects.GetRetailerResultsForm();
            WholesalerResultsForm wholesaler = (WholesalerResultsForm)Workshop.Objects.GetWholesalerResultsForm();
            Assert.True(retailer.Visible && wholesaler.Visible);
            // Each results grid shows every one of the 160 cycles.
            Assert.Equal(160, ((DataView)retailer.dataGrid1.DataSource).Count);
            Assert.Equal(160, ((DataView)wholesaler.dataGrid1.DataSource).Count);
        }

        [Fact]
        public void RetailerResultsPrintTheDemandTimesAndAmounts()
        {
            MainForm main = Workshop.Start();
            // Changes the last demand row (index 39) directly in the table before the run, so its
            // amount can be told apart in the printout.
            Workshop.Objects.GetCustomerDemandRef().DTableCustDemand.Rows[39]["Amount"] = 250.0;
            Workshop.Click(main.RunSimulationButton);
            // Console output is redirected to capture what the results window prints; the finally
            // block restores the real writer even if the click throws.
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                Workshop.Click(main.RetailerResultsButton);
            }
            finally
            {
                Console.SetOut(console);
            }

            // RemoveEmptyEntries drops blank lines, so only printed entries are counted.
            string[] lines = printed.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // 80 lines: the first 40 end with the times 0 to 39, and the next 40 end with the
            // amounts, 100 by default and 250 for the edited last row.
            Assert.Equal(80, lines.Length);
            Assert.EndsWith(">0", lines[0]);
            Assert.EndsWith(">39", lines[39]);
            Assert.EndsWith(">100", lines[40]);
            Assert.EndsWith(">250", lines[79]);
        }
    }

    /// <summary>
    /// The rules of the model that the simulation jobs rest on.
    /// </summary>
    public class SimulationRulesTests
    {
        /// <summary>
        /// Uses 40 demand values of 100, the same policy for both sides and all parameters set to
        /// 1, and varies only the retailer's stock, supply line and initial delay amount; the
        /// wholesaler's state is always the same.
        /// </summary>
        private static DataTable Run(bool useSupplyLine, double stock, double supplyLine, double initialDelayAmount)
        {
            Simulator sim = new Simulator(40, 4);
            sim.SetupCustomerDemand(Enumerable.Repeat(100.0, 40).ToArray());
            sim.SetupPolicies(useSupplyLine, useSupplyLine);
            sim.SetupRetailerParams(1, 1, 1);
            sim.SetupWholesalerParams(1, 1, 1);
            sim.SetupRetailerState(400, 100, 100, stock, supplyLine, 0.5, 2, 3, initialDelayAmount);
            sim.SetupWholesalerState(400, 100, 100, 400, 300, 0.5, 2, 3, 100);
            sim.Run();
            return sim.DTableSimR;
        }

        [Fact]
        public void SupplyLinePolicyAddsTheSupplyLineGapToOrders()
        {
            // Desired supply line is 100 x 3 = 300; holding 200 leaves a gap of 100.
            Assert.Equal(200.0, Run(true, 400, 200, 100).Rows[0]["Orders"]);
            // Without the supply-line policy the same 100 gap is ignored, so orders only replace
            // the demand of 100.
            Assert.Equal(100.0, Run(false, 400, 200, 100).Rows[0]["Orders"]);
        }

        [Fact]
        public void ABacklogCostsStockoutAndSurplusCostsCarrying()
        {
            // Stock 400 against a queue of 100: 300 x 0.5 a week, over a quarter-week step.
            Assert.Equal(37.5, Run(true, 400, 300, 100).Rows[1]["Total Cost"]);
            // Stock 50 against a queue of 100: 50 x 2 a week.
            Assert.Equal(25.0, Run(true, 50, 300, 100).Rows[1]["Total Cost"]);
        }

        [Fact]
        public void ArrivalsAreTheInitialAmountUntilOneDeliveryDelayHasPassed()
        {
            DataTable results = Run(true, 400, 300, 77);
            // A delay of 3 weeks is 12 cycles.
            Assert.All(Enumerable.Range(0, 12), n => Assert.Equal(77.0, results.Rows[n]["Stock Inflows"]));
            // From cycle 12 on, stock inflows equal the supply-line inflows of 12 cycles earlier,
            // so row 12 repeats row 0.
            Assert.Equal(results.Rows[0]["Supply Line Inflows"], results.Rows[12]["Stock Inflows"]);
            Assert.Equal(results.Rows[1]["Supply Line Inflows"], results.Rows[13]["Stock Inflows"]);
        }

        [Fact]
        public void ParametersAreResetByName()
        {
            // ResetRetailerParams writes to rows by their Variable name, not by position: after
            // renaming, row 0 (SLAT) gets the third argument, 4, and row 2 (ECDAT) gets the first,
            // 2.
            InitStates states = new InitStates();
            states.DTableInitParamsR.Rows[0]["Variable"] = "SLAT";
            states.DTableInitParamsR.Rows[2]["Variable"] = "ECDAT";
            states.ResetRetailerParams(2, 3, 4);
            Assert.Equal(new object[] { 4.0, 3.0, 2.0 }, states.DTableInitParamsR.Rows.Cast<DataRow>().Select(r => r["Value"]));

            // A row whose name matches nothing keeps its old value, 1.0, while the other two rows
            // are still set.
            states.DTableInitParamsW.Rows[1]["Variable"] = "Unknown";
            states.ResetWholesalerParams(5, 6, 7);
            Assert.Equal(new object[] { 5.0, 1.0, 7.0 }, states.DTableInitParamsW.Rows.Cast<DataRow>().Select(r => r["Value"]));
        }

        [Fact]
        public void ComboVarsWithNoMatchSayNoMatchFound()
        {
            InitStates states = new InitStates();
            // A known type returns the stored array itself, not a copy; "level" in lower case does
            // not match "Level", so the lookup is case-sensitive.
            Assert.Same(states.PhaseVars, states.GetComboVars("Phase"));
            Assert.Equal(new[] { "No Match Found" }, states.GetComboVars("level"));
        }
    }
}
