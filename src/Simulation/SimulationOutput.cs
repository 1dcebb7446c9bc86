using System;
using System.Linq;
using System.Data;
using dotnetCHARTING.WinForms;
using System.Windows.Forms;
using SDSWorkshop.Control;


namespace SDSWorkshop.Simulation
{
    /**
     * A class which contains access methods to pull the results from the simulation and 
     * graph them out using the charting tool.
     *
     * This class will pump the content from the simulation model to the UI.
     */
    public class SimulationOutput
    {
        //Reference for class
        private Simulator sim;

        /**
         * Constructor for the classm build over the simulation object.
         *
         * @param sim A simulation object containing acces methods from the results
         * of the simulation.
         */
        public SimulationOutput(Simulator sim)
        {
            this.sim = sim;
        }

        /**
         * Getter to return the results for the retailer.
         *
         * @return The results data table for the retailer.
         */
        public DataTable GetRetailerResults()
        {
            return sim.DTableSimR;
        }//end method

        /**
         * Getter to return the results for the wholsaler.
         *
         * @return The results data table for the wholesaler.
         */
        public DataTable GetWholesalerResults()
        {
            return sim.DTableSimW;
        }//end method

        /**
         * Prints one column of the customer demand table that the retailer faces, one line a row.
         *
         * @param s The column to print, "Time" or "Amount".
         */
        public void PrintRetailerVariable(string s)
        {
            foreach (System.Data.DataRow rw in GlobalObjects.instance().GetCustomerDemandRef().DTableCustDemand.Rows)
            {
                Console.WriteLine("Retailer Variable Test>" + rw[s]);
            }
        }

        /**
         * This method is used to demonstrate the direct access by application.
         *
         * It calls a method in the global object to provided the nessecary data
         * members for the chart based on the order input by customer demand.
         *
         * @return A reference to the series collection provided for charting.
         */
        public SeriesCollection TestGraph()
        {

            SeriesCollection myCollective = new SeriesCollection();
            Series demandSeries = new Series();
            demandSeries.Name = "Retailer";
            foreach (System.Data.DataRow rw in GlobalObjects.instance().GetCustomerDemandRef().DTableCustDemand.Rows)
            {
                Element point = new Element();
                point.XValue = Convert.ToDouble(rw["Time"]);
                point.YValue = (double)rw["Amount"];
                demandSeries.Elements.Add(point);
            }
            myCollective.Add(demandSeries);

            Series testDemandSeries = new Series();
            testDemandSeries.Name = "Wholesaler";
            foreach (System.Data.DataRow rw in GlobalObjects.instance().GetCustomerDemandRef().DTableCustDemandTest.Rows)
            {
                Element point = new Element();
                point.XValue = Convert.ToDouble(rw["Time"]);
                point.YValue = (double)rw["Amount"];
                testDemandSeries.Elements.Add(point);
            }
            myCollective.Add(testDemandSeries);
            //Set the colors for a series by accessing its DefaultElement's color attribute:
            myCollective[0].DefaultElement.Color = System.Drawing.Color.FromArgb(49, 255, 49);
            myCollective[1].DefaultElement.Color = System.Drawing.Color.FromArgb(255, 255, 0);


            return myCollective;


        }

        /**
         * Grabs data for a simulation model which makes use of both retailer and wholesaler.
         *
         * This method provides the visualisation feature for the application as data is sorted 
         * and layered for graphing on an X Y plot drawn through the dot net charting tool. 
         *
         * A case to create a collection of series containing the range of information from the exiting
         * supporting data tables to a series collection
         *
         * @param var Variable over which to search the data tables for matching results.
         *
         * @return A reference to the series collection containing the data for the chart.
         */
        public SeriesCollection GetModelData(string var)
        {
            // var must name a column present in both DTableSimR and DTableSimW and holding
            // doubles. An unknown name makes the DataRow indexer throw ArgumentException. Data is
            // read from the simulator held by GlobalObjects, not from the one given to this
            // class's constructor.
            SeriesCollection myCollective = new SeriesCollection();
            Series retailerSeries = new Series();
            retailerSeries.Name = "Retailer";
            foreach (System.Data.DataRow rw in GlobalObjects.instance().GetSimulatorRef().DTableSimR.Rows)
            {
                Element point = new Element();
                point.XValue = Convert.ToDouble(rw["Time"]);
                point.YValue = (double)rw[var];
                retailerSeries.Elements.Add(point);
            }
            myCollective.Add(retailerSeries);

            Series wholesalerSeries = new Series();
            wholesalerSeries.Name = "Wholesaler";
            foreach (System.Data.DataRow rw in GlobalObjects.instance().GetSimulatorRef().DTableSimW.Rows)
            {
                Element point = new Element();
                point.XValue = Convert.ToDouble(rw["Time"]);
                point.YValue = (double)rw[var];
                wholesalerSeries.Elements.Add(point);
            }
            myCollective.Add(wholesalerSeries);
            //Set the colors for a series by accessing its DefaultElement's color attribute:
            myCollective[0].DefaultElement.Color = System.Drawing.Color.FromArgb(49, 255, 49);
            myCollective[1].DefaultElement.Color = System.Drawing.Color.FromArgb(255, 255, 0);
            
            return myCollective;
        }//End method

        /**
         * This method sifts through the results of the simulation and collects the required data
         * for a phase portrait in relation to the retailer.
         *
         * It is used as exemplar of how to use the output class to produce updates to the graphing
         * methods user interface.
         *
         * @return The reference to the series object containing the data for a phase portrait.
         */
        public SeriesCollection GetRetailerPhaseData()
        {
            // A phase portrait drops time. X is "Stock" and Y is "Net Flow", and points keep the
            // table's row order, so the line joins consecutive rows. An empty results table gives
            // a series with no elements.
            SeriesCollection myCollective = new SeriesCollection();
            Series retailerSeries = new Series();
            retailerSeries.Name = "Retailer";
            foreach (System.Data.DataRow rw in GlobalObjects.instance().GetSimulatorRef().DTableSimR.Rows)
            {
                Element point = new Element();
                point.XValue = Convert.ToDouble(rw["Stock"]);
                point.YValue = (double)rw["Net Flow"];
                retailerSeries.Elements.Add(point);
            }
            myCollective.Add(retailerSeries);
            return myCollective;
        }

        /**
         * This method sifts through the results of the simulation and collects the required data
         * for a phase portrait in relation to the wholesaler.
         *
         * It is used as exemplar of how to use the output class to produce updates to the graphing
         * methods user interface.
         *
         * @return The reference to the series object containing the data for a phase portrait.
         */
        public SeriesCollection GetWholesalerPhaseData()
        {
            // Uses the same two columns as the retailer portrait but from the wholesaler table.
            // There is one series and no colour is set, so the chart's default applies.
            SeriesCollection myCollective = new SeriesCollection();
            Series wholesalerSeries = new Series();
            wholesalerSeries.Name = "Wholesaler";
            foreach (System.Data.DataRow rw in GlobalObjects.instance().GetSimulatorRef().DTableSimW.Rows)
            {
                Element point = new Element();
                point.XValue = Convert.ToDouble(rw["Stock"]);
                point.YValue = (double)rw["Net Flow"];
                wholesalerSeries.Elements.Add(point);
            }
            myCollective.Add(wholesalerSeries);
            return myCollective;
        }
    }
}
