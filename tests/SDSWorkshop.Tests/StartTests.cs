/*
 * Checks what the main window shows right after startup: the demand drawn on both demand charts,
 * and the three variable types with Level chosen. Also checks that closing a second window only
 * hides it, so the next click shows the same object again.
 */
using System.Linq;
using System.Windows.Forms;
using SDSWorkshop.GUI;
using Xunit;

namespace SDSWorkshop.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartDrawsTheDemandAndListsTheVariableTypes()
        {
            MainForm main = Workshop.Start();

            foreach (dotnetCHARTING.WinForms.Chart chart in new[] { main.SimCustDemandChart, main.ChartDemandOpt })
            {
                var demand = chart.SeriesCollection[0].Elements;
                Assert.Equal(40, demand.Count());
                // The startup demand steps from 100 to 200 between index 4 and index 5, and both
                // charts show that step.
                Assert.Equal(100, demand.ElementAt(4).YValue);
                Assert.Equal(200, demand.ElementAt(5).YValue);
            }
            Assert.Equal(new[] { "Level", "Rate", "Phase" }, main.SimComboBoxType.Items.Cast<string>());
            Assert.Equal("Level", main.SimComboBoxType.Text);
        }

        [Fact]
        public void ASecondWindowClosedByTheUserIsHiddenAndOpensAgain()
        {
            MainForm main = Workshop.Start();
            Workshop.Click(main.CustomerDemandButton);
            Form demandForm = Workshop.Objects.GetCustDemandForm();
            Assert.True(demandForm.Visible);

            // Close hides the form and does not dispose it, which lets the button show the same
            // instance again.
            demandForm.Close();
            Assert.False(demandForm.Visible);
            Assert.False(demandForm.IsDisposed);

            Workshop.Click(main.CustomerDemandButton);
            Assert.True(demandForm.Visible);
        }
    }
}
