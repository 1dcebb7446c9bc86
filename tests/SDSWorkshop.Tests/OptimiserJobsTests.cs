/*
 * Exercises the optimiser through the main window, clicking its buttons and reading its public
 * controls and GlobalObjects. It then checks the genetic search's ranking, roulette wheel,
 * crossover, mutation, constraints and solution lookup on a small Optimiser. The window tests
 * begin with Workshop.Start. The rules tests write private arrays with Workshop.SetField and read
 * them back with Workshop.Field, so they depend on those field names.
 */
using System;
using System.IO;
using System.Linq;
using SDSWorkshop.Control;
using SDSWorkshop.GUI;
using SDSWorkshop.Optimisation;
using SDSWorkshop.Simulation;
using Xunit;

namespace SDSWorkshop.Tests
{
    /// <summary>
    /// The optimiser jobs of the main window, clicked through as a user would.
    /// </summary>
    public class OptimiserJobsTests
    {
        private static MainForm StartSmallRun()
        {
            MainForm main = Workshop.Start();
            // A population of 6 over 3 generations keeps each run short. It is also the source of
            // the 18 points expected below.
            main.OPT_TextBox_POP.Text = "6";
            main.OPT_TextBox_GEN.Text = "3";
            return main;
        }

        [Fact]
        public void RangeButtonsShowTheParameterForms()
        {
            MainForm main = Workshop.Start();
            Workshop.Click(main.RetailerRangesButton);
            Workshop.Click(main.WholesalerRangesButton);
            Assert.True(Workshop.Objects.GetRetailerParamsForm().Visible);
            Assert.True(Workshop.Objects.GetWholesalerParamsForm().Visible);
        }

        [Fact]
        public void RunDrawsTheFullSolutionSetAndReportsAWrongEntry()
        {
            MainForm main = StartSmallRun();
            // The button stays disabled until a run has produced a front.
            Assert.False(main.ExploreButton.Enabled);

            Workshop.Click(main.RunOptimiserButton);
            // 6 solutions in each of 3 generations give the 18 points. Single also requires the
            // chart to hold exactly one series.
            Assert.Equal(18, main.ChartSolutionSet.SeriesCollection.Single().Elements.Count());
            Assert.False(main.OptProgressBar1.Visible);
            Assert.True(main.ExploreButton.Enabled);
            Assert.Empty(Workshop.Messages);

            ((WholesalerParamsForm)Workshop.Objects.GetWholesalerParamsForm()).TB_SAT_MAX_WHO.Text = "";
            Workshop.Click(main.RunOptimiserButton);
            // An empty range cannot be converted to a number. The run reports exactly one message
            // instead of throwing.
            Assert.Single(Workshop.Messages);
        }

        [Fact]
        public void TheFrontCanBeExploredSolutionBySolution()
        {
            MainForm main = StartSmallRun();
            Workshop.Click(main.RunOptimiserButton);
            OptimiserOutput output = Workshop.Objects.GetOptimiserOutputRef();
            string[] solutions = output.GetParetoFrontSolutions();

            Workshop.Click(main.ExploreButton);
            ExploreParetoForm form = (ExploreParetoForm)Workshop.Objects.GetParetoForm();
            Assert.True(form.Visible);
            Assert.Equal(solutions.Length, form.chart1.SeriesCollection.Single().Elements.Count());
            Assert.Equal(solutions, form.comboBox1.Items.Cast<string>());
            // The first solution is shown before any choice, and value 6 of a solution is the
            // retailer cost.
            Assert.Equal(Convert.ToString(output.GetSolutionParameterValues(solutions[0])[6]), form.TB_TCOST_R.Text);

            // The user's choice of the last solution.
            form.comboBox1.SelectedIndex = solutions.Length - 1;
            // Setting SelectedIndex from code does not raise SelectionChangeCommitted. Calling the
            // protected raiser by reflection stands in for the user's click.
            typeof(System.Windows.Forms.ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(form.comboBox1, new object[] { EventArgs.Empty });
            double[] chosen = output.GetSolutionParameterValues(solutions.Last());
            // Values 0 and 7 are the retailer's ECD AT and the wholesaler cost, in the column
            // order checked in SolutionValuesAreFoundByNameOrAreZero.
            Assert.Equal(Convert.ToString(chosen[0]), form.TB_ECD_AT_R.Text);
            Assert.Equal(Convert.ToString(chosen[7]), form.TB_TCOST_W.Text);

            // Exploring a new run refills the list without a choice of the user's.
            Workshop.Click(main.RunOptimiserButton);
            Workshop.Click(main.ExploreButton);
            // The form was fetched before the second run. This checks that the same registered
            // instance is refilled with the new front.
            Assert.Equal(output.GetParetoFrontSolutions(), form.comboBox1.Items.Cast<string>());
        }

        [Fact]
        public void RunWritesEveryEvaluatedSolutionWhenTheSettingIsTrue()
        {
            string file = Path.GetFullPath("AllOptimiserResults.xml");
            // Deleting a file that does not exist does not throw. Any file loaded below must
            // therefore come from this run.
            File.Delete(file);
            string config = Path.GetFullPath("OutputAllResults.config");
            // Every value="false" in the application config becomes value="true" in the copy.
            File.WriteAllText(config, File.ReadAllText("SDSWorkshop.exe.config").Replace("value=\"false\"", "value=\"true\""));
            // A configuration file is read per AppDomain. A new domain is needed to run with the
            // altered copy.
            AppDomain domain = AppDomain.CreateDomain("OutputAllResults", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                domain.DoCallBack(RunOptimiserOnce);
                // A population of 4 over 3 generations gives 12 archived solutions.
                Assert.Equal(12, System.Xml.Linq.XDocument.Load(file).Root.Elements("SolutionArchive").Count());
            }
            finally
            {
                // Runs even when the assertion fails, so the next run finds neither the output nor
                // the copied config.
                AppDomain.Unload(domain);
                File.Delete(file);
                File.Delete(config);
            }
        }

        /// <summary>
        /// Runs inside the new domain. Static fields are per AppDomain, so none of this domain's
        /// GlobalObjects state is seen there. The simulation model is populated before the solve.
        /// </summary>
        private static void RunOptimiserOnce()
        {
            GlobalObjects.instance().GetSimulationInputRef().PopulateSimulationModel();
            Optimiser opt = GlobalObjects.instance().GetCurrentOptimiser();
            double[] min = Enumerable.Repeat(1.0, 6).ToArray();
            double[] max = Enumerable.Repeat(10.0, 6).ToArray();
            opt.SetupRunData(2, 6, min, max, 4, 3, 0.8, 0.1, false, null);
            opt.Solve();
        }
    }

    /// <summary>
    /// The rules of the genetic search that the optimiser jobs rest on.
    /// </summary>
    public class OptimiserRulesTests
    {
        /// <summary>
        /// Gene 0 has far narrower limits than the others. A value drawn from another gene's limits
        /// would therefore fall outside its range.
        /// </summary>
        private static readonly double[] Lower = { 1, 50, 50, 50, 50, 50 };
        private static readonly double[] Upper = { 2, 60, 60, 60, 60, 60 };

        private static Optimiser Setup(int populationSize)
        {
            Optimiser opt = new Optimiser(new Simulator(40, 4));
            opt.SetupRunData(2, 6, Lower, Upper, populationSize, 1, 0.8, 0.1, false, null);
            return opt;
        }

        [Fact]
        public void RankingPeelsFrontsAndTheRouletteWheelFollowsTheRanks()
        {
            Optimiser opt = Setup(6);
            // Solution 5 ties solution 0 on the first cost, so neither dominates the other.
            Workshop.SetField(opt, "payoff", new double[,] { { 1, 5 }, { 5, 1 }, { 2, 6 }, { 6, 2 }, { 7, 7 }, { 1, 6 } });
            opt.RankAllSolutions();
            // Solutions 0, 1 and 5 form the first front and take the population size, 6. With
            // those removed, 2 and 3 dominate nothing between them and take 6 minus 3 = 3.
            // Solution 4 is left and takes 3 minus 2 = 1.
            Assert.Equal(new[] { 6, 6, 3, 3, 1, 6 }, Workshop.Field<int[]>(opt, "ranking"));
            Assert.Equal(new[] { false, false, true, true, true, false }, Workshop.Field<bool[]>(opt, "isDominatedGlobal"));

            opt.CalculateSelectionProbabilities();
            double[] lower = Workshop.Field<double[]>(opt, "rouletteWheelLower");
            double[] upper = Workshop.Field<double[]>(opt, "rouletteWheelUpper");
            // The ranks sum to 25. Each solution's slice of the wheel is its rank over 25, laid
            // end to end in index order: 0 to 6, 6 to 12, and so on up to 19 to 25.
            Assert.Equal(new[] { 0, 6, 12, 15, 18, 19 }, lower.Select(l => (int)Math.Round(l * 25)));
            Assert.Equal(new[] { 6, 12, 15, 18, 19, 25 }, upper.Select(u => (int)Math.Round(u * 25)));
            Assert.All(Enumerable.Range(0, 50), i => Assert.InRange(opt.SpinWheel(), 0, 5));
        }

        [Fact]
        public void CrossoverSwapsTheTailsFromOnePoint()
        {
            Optimiser opt = Setup(2);
            double[,] pool = Workshop.Field<double[,]>(opt, "matingPool");
            // Twenty runs let the random crossover point land on several positions.
            for (int run = 0; run < 20; run++)
            {
                for (int i = 0; i < 6; i++)
                {
                    pool[0, i] = i;
                    pool[1, i] = 10 + i;
                }
                opt.CrossoverPair(0, 1);
                // Row 1 holds 10 + i, which never equals i. The first changed gene of row 0
                // therefore marks the crossover point exactly, and 6 means nothing was swapped.
                int point = Enumerable.Range(0, 7).First(i => i == 6 || pool[0, i] != i);
                for (int i = 0; i < 6; i++)
                {
                    Assert.Equal(i < point ? i : 10 + i, pool[0, i]);
                    Assert.Equal(i < point ? 10 + i : i, pool[1, i]);
                }
            }
        }

        [Fact]
        public void MutationDrawsWithinTheMutatedGenesOwnLimits()
        {
            Optimiser opt = Setup(1);
            double[,] pool = Workshop.Field<double[,]>(opt, "matingPool");
            for (int i = 0; i < 6; i++)
                pool[0, i] = (Lower[i] + Upper[i]) / 2;
            for (int run = 0; run < 60; run++)
            {
                opt.MutateChromosome(0);
                for (int i = 0; i < 6; i++)
                    Assert.InRange(pool[0, i], Lower[i], Upper[i]);
            }
        }

        [Fact]
        public void ConstraintsRedrawOnlyGenesOutsideTheirLimits()
        {
            Optimiser opt = Setup(1);
            double[,] pool = Workshop.Field<double[,]>(opt, "matingPool");
            // Genes 0, 2 and 5 lie outside their limits: 0 is below 1, 100 is above 60 and 49.99
            // is below 50. Genes 1, 3 and 4 lie inside, 3 and 4 exactly on a bound.
            double[] genes = { 0, 55, 100, 50, 60, 49.99 };
            for (int i = 0; i < 6; i++)
                pool[0, i] = genes[i];
            opt.ApplyParameterConstraints();
            for (int i = 0; i < 6; i++)
                Assert.InRange(pool[0, i], Lower[i], Upper[i]);
            // The genes inside their limits keep their exact values, so both bounds count as
            // inside.
            Assert.Equal(new[] { 55.0, 50, 60 }, new[] { pool[0, 1], pool[0, 3], pool[0, 4] });
        }

        [Fact]
        public void SolutionValuesAreFoundByNameOrAreZero()
        {
            Optimiser opt = Setup(1);
            System.Data.DataRow row = opt.dataTableSolPF.NewRow();
            row["Solution"] = 3;
            row["ECD AT"] = 1.0;
            row["Retailer SAT"] = 2.0;
            row["Retailer SLAT"] = 3.0;
            row["ERD AT"] = 4.0;
            row["Wholesaler SAT"] = 5.0;
            row["Wholesaler SLAT"] = 6.0;
            row["Retailer Cost"] = 700.0;
            row["Wholesaler Cost"] = 800.0;
            opt.dataTableSolPF.Rows.Add(row);
            OptimiserOutput output = new OptimiserOutput(opt);

            Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6, 700, 800 }, output.GetSolutionParameterValues("Solution 3"));
            // "Solution 30" must not match the row of solution 3. A name with no row gives eight
            // zeros.
            Assert.Equal(new double[8], output.GetSolutionParameterValues("Solution 30"));
        }
    }
}
