/*
 * Turns the Optimiser's result tables into chart series and lookups for display, reading its
 * public tables directly. Pareto points and solution labels both use "Solution n", where n is the
 * population index. GetSolutionParameterValues takes one of those labels and returns that
 * solution's genes and costs.
 */
using System;
using System.Data;
using dotnetCHARTING.WinForms;

namespace SDSWorkshop.Optimisation
{
    public class OptimiserOutput
    {
        private Optimiser opt;
        public OptimiserOutput(Optimiser opt)
        {
            this.opt = opt;
        }

        /// <summary>
        /// Retailer cost is plotted on X and wholesaler cost on Y, and each point's tooltip carries
        /// the solution label.
        /// </summary>
        public SeriesCollection GetFinalParetoFront()
        {
            SeriesCollection sColl = new SeriesCollection();
            Series sOne = new Series();
            sOne.Name = "Retailer";

            foreach (DataRow row in opt.dataTableSolPF.Rows)
            {
                Element e = new Element();
                e.Hotspot.ToolTip = "Solution " + row["Solution"];
                e.XValue = Convert.ToDouble(row["Retailer Cost"]);
                e.YValue = (double)row["Wholesaler Cost"];
                sOne.Elements.Add(e);
            }
            sColl.Add(sOne);
            return sColl;
        }

        /// <summary>
        /// Labels follow the order of the Pareto table's rows.
        /// </summary>
        public string[] GetParetoFrontSolutions()
        {
            string[] solutions = new string[opt.dataTableSolPF.Rows.Count];

            int j = 0;
            foreach (DataRow row in opt.dataTableSolPF.Rows)
            {
                string val = "Solution " + row["Solution"];
                solutions[j] =  val;
                j++;
            }

            return solutions;
        }

        /// <summary>
        /// Returns genes 0–5 followed by the retailer and wholesaler costs. The first matching row
        /// wins, and an unknown label leaves all eight values at zero.
        /// </summary>
        public double[] GetSolutionParameterValues(string solution)
        {
            double[] data = new double[8];

            foreach (DataRow row in opt.dataTableSolPF.Rows)
            {
                string val = "Solution " + row["Solution"];

                if (solution.Equals(val))
                {
                    data[0] = (double)row["ECD AT"];
                    data[1] = (double)row["Retailer SAT"];
                    data[2] = (double)row["Retailer SLAT"];
                    data[3] = (double)row["ERD AT"];
                    data[4] = (double)row["Wholesaler SAT"];
                    data[5] = (double)row["Wholesaler SLAT"];
                    data[6] = (double)row["Retailer Cost"];
                    data[7] = (double)row["Wholesaler Cost"];
                    break;
               }
            }

            return data;
        }
        /// <summary>
        /// Plots every logged row from every generation, so the same solution index can appear once
        /// per generation.
        /// </summary>
        public SeriesCollection GetFullSolutionSet()
        {
            SeriesCollection sColl = new SeriesCollection();
            Series sOne = new Series();
            sOne.Name = "Retailer";

            foreach (DataRow row in opt.dataTableSol.Rows)
            {
                Element e = new Element();
                e.XValue = Convert.ToDouble(row["Retailer Cost"]);
                e.YValue = (double)row["Wholesaler Cost"];
                sOne.Elements.Add(e);
            }

            sColl.Add(sOne);

            return sColl;
        }
    }
}
