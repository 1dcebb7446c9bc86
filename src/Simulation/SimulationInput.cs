using System.Linq;
using System.Data;
using SDSWorkshop.Control;

namespace SDSWorkshop.Simulation
{
    /**
     * A simple class to pump the values contained in the initial states from the user interface
     * to the simulation mathematical model.
     *
     * This class will populate the simulation model and can be changed at will.
     */
    public class SimulationInput
    {
        //Reference for class
        InitStates states;
        Simulator model;

        /**
         * Constructor for the simulation input tool.
         *
         * @param s A initial states object.
         * @param sim A simulator object containing the model.
         */
        public SimulationInput(InitStates s, Simulator sim)
        {
            //Set refs
            states = s;
            model = sim;
        }//End Constructor

        /**
         * Calls to poulate method for all simulations.
         */
        public void PopulateSimulationModel()
        {
            // Each step copies the current table values into the model. Edits made in InitStates
            // or the demand table afterwards do not reach the model until this runs again.
            PopulateCustomerDemand();
            PopulatePolicies();
            PopulateRetailerParams();
            PopulateWholesalerParams();
            PopulateRetailerState();
            PopulateWholesalerState();
        }//End method

        /**
         * This method calls custom demand and loads the values into an array to be populated.
         */
        public void PopulateCustomerDemand()
        {
            // Demand is fixed at 40 periods. More than 40 rows throws IndexOutOfRangeException,
            // and fewer rows leave the remaining entries at 0.0. Each "Amount" must already be a
            // double, or the cast throws InvalidCastException.
            double[] inputArray = new double[40];
            int counter = 0;
            foreach (System.Data.DataRow rw in GlobalObjects.instance().GetCustomerDemandRef().GetDataTable().Rows)
            {
                inputArray[counter] = (double)rw["Amount"];
                counter++;
            }
            model.SetupCustomerDemand(inputArray);
        }//End Method

        /**
         * Populate method for the retailer, reads each initial state row
         * into the model.
         */
        public void PopulateRetailerState()
        {
            // Rows are taken by position in the order Target Stock, Expected Customer Demand,
            // Order Queue, Stock, Supply Line, Carrying Cost, Stockout Cost, Delivery Delay,
            // Initial Delay Amount. Fewer than nine rows throws, and a DBNull value makes the cast
            // fail.
            DataRow r1 = states.DTableInitVarsR.Rows[0];
            DataRow r2 = states.DTableInitVarsR.Rows[1];
            DataRow r3 = states.DTableInitVarsR.Rows[2];
            DataRow r4 = states.DTableInitVarsR.Rows[3];
            DataRow r5 = states.DTableInitVarsR.Rows[4];
            DataRow r6 = states.DTableInitVarsR.Rows[5];
            DataRow r7 = states.DTableInitVarsR.Rows[6];
            DataRow r8 = states.DTableInitVarsR.Rows[7];
            DataRow r9 = states.DTableInitVarsR.Rows[8];

            model.SetupRetailerState((double)r1["Value"],
                (double)r2["Value"], (double)r3["Value"], (double)r4["Value"],
                (double)r5["Value"], (double)r6["Value"], (double)r7["Value"],
                (double)r8["Value"], (double)r9["Value"]);
        }

        /**
         * Calls the populate method for the retailer parameters.
         *
         * Used to override the default model values with alternatives.
         */
        public void PopulateRetailerParams()
        {
            // Positional order is ECDAT, SAT, SLAT, as laid down by SetupRetailerParams.
            DataRow r1 = states.DTableInitParamsR.Rows[0];
            DataRow r2 = states.DTableInitParamsR.Rows[1];
            DataRow r3 = states.DTableInitParamsR.Rows[2];

            model.SetupRetailerParams((double)r1["Value"], (double)r2["Value"], (double)r3["Value"]);
        }
        
        /**
         * Populate method for the wholesaler, reads each initial state row
         * into the model.
         */
        public void PopulateWholesalerState()
        {
            // Uses the same nine-row positional layout as the retailer state.
            DataRow r1 = states.DTableInitVarsW.Rows[0];
            DataRow r2 = states.DTableInitVarsW.Rows[1];
            DataRow r3 = states.DTableInitVarsW.Rows[2];
            DataRow r4 = states.DTableInitVarsW.Rows[3];
            DataRow r5 = states.DTableInitVarsW.Rows[4];
            DataRow r6 = states.DTableInitVarsW.Rows[5];
            DataRow r7 = states.DTableInitVarsW.Rows[6];
            DataRow r8 = states.DTableInitVarsW.Rows[7];
            DataRow r9 = states.DTableInitVarsW.Rows[8];

            model.SetupWholesalerState((double)r1["Value"],
                (double)r2["Value"], (double)r3["Value"], (double)r4["Value"],
                (double)r5["Value"], (double)r6["Value"], (double)r7["Value"],
                (double)r8["Value"], (double)r9["Value"]);
        }

        /**
         * Calls the populate method for the Wholesaler parameters.
         *
         * Used to override the default model values with alternatives.
         */
        public void PopulateWholesalerParams()
        {
            // Positional order is ERDAT, SAT, SLAT, as laid down by SetupWholesalerParams.
            DataRow r1 = states.DTableInitParamsW.Rows[0];
            DataRow r2 = states.DTableInitParamsW.Rows[1];
            DataRow r3 = states.DTableInitParamsW.Rows[2];

            model.SetupWholesalerParams((double)r1["Value"], (double)r2["Value"], (double)r3["Value"]);
        }
        
        /**
         * Calls the inital states method for setting supply line policies.
         */
        public void PopulatePolicies()
        {
            model.SetupPolicies(states.UseSupplyLineRetailer, states.UseSupplyLineWholesaler);
        }
    }
}
