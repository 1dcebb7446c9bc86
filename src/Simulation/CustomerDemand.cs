/*
 * Keeps customer demand as Time/Amount rows in a DataSet that also holds an empty test table of
 * the same shape. The constructor builds both tables and fills the demand table. The data is then
 * exposed as the DataSet, the demand table, a chart series, and a console dump for inspection.
 */
using System;
using System.Data;
using dotnetCHARTING.WinForms;

namespace SDSWorkshop.Simulation
{
    /// <summary>
    /// Fixed demand over periods 0–39: 100 units for periods 0–4, then a step to 200 from period 5
    /// on. Both tables share one DataSet, and the test table is filled only through AddTestRow.
    /// </summary>
    public class CustomerDemand
    {
        private DataSet DSetCustDemand;
        public DataTable DTableCustDemand;
        public DataTable DTableCustDemandTest;

        public CustomerDemand()
        {
            DSetCustDemand = new DataSet("Customer Demand Data Set");
            DTableCustDemand = new DataTable("Demand");
            DTableCustDemandTest = new DataTable("DemandTest");
            DSetCustDemand.Tables.Add(DTableCustDemand);
            DSetCustDemand.Tables.Add(DTableCustDemandTest);

            DataColumn dCol = new DataColumn("Time", Type.GetType("System.Int32"));
            DTableCustDemand.Columns.Add(dCol);

            dCol = new DataColumn("Amount", Type.GetType("System.Double"));
            DTableCustDemand.Columns.Add(dCol);

            dCol = new DataColumn("Time", Type.GetType("System.Int32"));
            DTableCustDemandTest.Columns.Add(dCol);

            dCol = new DataColumn("Amount", Type.GetType("System.Double"));
            DTableCustDemandTest.Columns.Add(dCol);

            AddRow(0, 100);
            AddRow(1, 100);
            AddRow(2, 100);
            AddRow(3, 100);
            AddRow(4, 100);
            AddRow(5, 200);
            AddRow(6, 200);
            AddRow(7, 200);
            AddRow(8, 200);
            AddRow(9, 200);
            AddRow(10, 200);
            AddRow(11, 200);
            AddRow(12, 200);
            AddRow(13, 200);
            AddRow(14, 200);
            AddRow(15, 200);
            AddRow(16, 200);
            AddRow(17, 200);
            AddRow(18, 200);
            AddRow(19, 200);
            AddRow(20, 200);
            AddRow(21, 200);
            AddRow(22, 200);
            AddRow(23, 200);
            AddRow(24, 200);
            AddRow(25, 200);
            AddRow(26, 200);
            AddRow(27, 200);
            AddRow(28, 200);
            AddRow(29, 200);
            AddRow(30, 200);
            AddRow(31, 200);
            AddRow(32, 200);
            AddRow(33, 200);
            AddRow(34, 200);
            AddRow(35, 200);
            AddRow(36, 200);
            AddRow(37, 200);
            AddRow(38, 200);
            AddRow(39, 200);
        }

        /// <summary>
        /// Appends rows without checking for an existing Time, so repeating a period adds a second
        /// row for it.
        /// </summary>
        public void AddRow(int time, double amount)
        {
            DataRow row = DTableCustDemand.NewRow();
            row["Time"] = time;
            row["Amount"] = amount;
            DTableCustDemand.Rows.Add(row);
        }

        public void AddTestRow(int time, double amount)
        {
            DataRow row = DTableCustDemandTest.NewRow();
            row["Time"] = time;
            row["Amount"] = amount;
            DTableCustDemandTest.Rows.Add(row);
        }

        /// <summary>
        /// Returns both tables together, including the test table.
        /// </summary>
        public DataSet GetDataSet()
        {
            return DSetCustDemand;
        }

        public DataTable GetDataTable()
        {
            return DTableCustDemand;
        }
        /// <summary>
        /// For each row, prints one "NewTest&gt;" line with time and amount, then one "Test&gt;"
        /// line per column value.
        /// </summary>
        public void TestIteration()
        {
            foreach (DataRow row in DTableCustDemand.Rows)
            {
                Console.WriteLine("NewTest>" + row["Time"] + "\t" + row["Amount"]);
                foreach (DataColumn col in DTableCustDemand.Columns)
                {
                    Console.WriteLine("Test>" + row[col]);
                }
            }
        }

        /// <summary>
        /// Time is plotted on X and amount on Y, in the table's row order.
        /// </summary>
        public dotnetCHARTING.WinForms.SeriesCollection GetCustomerDemand()
        {
            SeriesCollection sColl = new SeriesCollection();
            Series sOne = new Series();
            sOne.Name = "Customer Demand";

            foreach (DataRow row in DTableCustDemand.Rows)
            {
                Element e = new Element();
                e.XValue = Convert.ToDouble(row["Time"]);
                e.YValue = (double)row["Amount"];
                sOne.Elements.Add(e);
            }

            sColl.Add(sOne);

            return sColl;
        }
 

    }
}
