using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace SDSWorkshop.Simulation
{
    /**
     * Class which contains and manages the initial states for both retailers and 
     * wholesalers and the input of data and parameter for both.
     *
     * Can handle all user input and organise and initial states are used.
     */
    public class InitStates
    {
        //DataSets containing all the information for a system using both wholesaler and retailer
        public DataSet DSetInitStates;

        //Tables containing values set for simulation --> changed bu user in edit menu
        public DataTable DTableInitVarsR;
        /// <summary>
        /// Every table here has two columns, "Variable" (string) and "Value" (double). Rows are
        /// read by position when the model is loaded and by name when reset, so both row order and
        /// row names must stay fixed.
        /// </summary>
        public DataTable DTableInitParamsR;
        public DataTable DTableInitVarsW;
        public DataTable DTableInitParamsW;

        //Lists of all select able values for drop downs
        public string[] ModelVarTypes = { "Level", "Rate", "Phase" };
        /// <summary>
        /// GetComboVars returns these arrays themselves, not copies, so an edit made to a returned
        /// array also changes the list held here.
        /// </summary>
        public string[] ModelLevelVars = { "Net Inventory", "Order Queue", "Expected Demand", "Stock", "Supply Line", "Total Cost" };
        public string[] ModelRateVars = { "Queue Inflows", "Queue Outflows", "Supply Line Inflows", "Supply Line Outflows", "Stock Inflows", "Stock Outflows" };
        public string[] PhaseVars = { "Retailer", "Wholesaler" };

        //Fields to store the users choice on policies
        public bool UseSupplyLineRetailer;
        public bool UseSupplyLineWholesaler;

        /**
         * Constructor for class which automatically sets up the data for the simulation to 
         * default values.
         *
         * The supplu line policy will need to be set to be on at all times at first.
         */
        public InitStates()
        {
            // Both supply line policies start switched on and change only through
            // UpdateSupplyLinePolicies.
            this.UseSupplyLineRetailer = true;
            this.UseSupplyLineWholesaler = true;

            //Setup DataTable and add Col names 
            DSetInitStates = new DataSet("Init States");
            DTableInitVarsR = new DataTable("RetailerVars");
            DTableInitParamsR = new DataTable("RetailerParams");
            DTableInitVarsW = new DataTable("WholesalerVars");
            DTableInitParamsW = new DataTable("WholesalerParams");
            // Tables go into the dataset empty; the Setup calls below give each one its columns
            // and rows.
            DSetInitStates.Tables.Add(DTableInitVarsR);
            DSetInitStates.Tables.Add(DTableInitVarsW);
            DSetInitStates.Tables.Add(DTableInitParamsR);
            DSetInitStates.Tables.Add(DTableInitParamsW);

            //Initalise Inital States
            SetupRetailerVars();
            SetupWholesalerVars();
            SetupWholesalerParams();
            SetupRetailerParams();
        }

        /**
         * This method is to be called from the dialog window when the user chooses
         * to change the supply line policies.
         *
         * The two values in the dialog will be pumped in here and into the fields.
         *
         * @param retailer The retailers supply line policy.
         * @param wholesaler The Wholesalers supply line policy.
         */
        public void UpdateSupplyLinePolicies(bool retailer, bool wholesaler)
        {
            // Only stores the flags; they reach the model the next time
            // SimulationInput.PopulatePolicies runs.
            UseSupplyLineRetailer = retailer;
            UseSupplyLineWholesaler = wholesaler;
        }

        //Methods to setup the variables and values of all initial states
        
        /**
         * This method populates the DataTable and sets up the initial
         * states for the simulation. 9 Label/value pairs must be added, no
         * more or less.
         */
        public void SetupRetailerVars()
        {
            //Define the columns of the table
            DataColumn dcol;
            // The column is typed Double, so integer literals assigned below (100, 400) are stored
            // as double. That is what lets SimulationInput unbox them with a plain (double) cast.
            dcol = new DataColumn("Variable", System.Type.GetType("System.String"));
            DTableInitVarsR.Columns.Add(dcol);
            dcol = new DataColumn("Value", System.Type.GetType("System.Double"));
            DTableInitVarsR.Columns.Add(dcol);

            //Target Stock
            DataRow rw = DTableInitVarsR.NewRow();
            rw["Variable"] = "Target Stock";
            rw["Value"] = 400.0;
            DTableInitVarsR.Rows.Add(rw);

            //Expected Customer Demand
            rw = DTableInitVarsR.NewRow();
            rw["Variable"] = "Expected Customer Demand";
            rw["Value"] = 100;
            DTableInitVarsR.Rows.Add(rw);

            //Order Queue
            rw = DTableInitVarsR.NewRow();
            rw["Variable"] = "Order Queue";
            rw["Value"] = 100;
            DTableInitVarsR.Rows.Add(rw);

            //Stock
            rw = DTableInitVarsR.NewRow();
            rw["Variable"] = "Stock";
            rw["Value"] = 400;
            DTableInitVarsR.Rows.Add(rw);

            //Supply Line
            rw = DTableInitVarsR.NewRow();
            rw["Variable"] = "Supply Line";
            rw["Value"] = 300;
            DTableInitVarsR.Rows.Add(rw);

            //Carrying Cost
            rw = DTableInitVarsR.NewRow();
            rw["Variable"] = "Carrying Cost";
            rw["Value"] = 0.5;
            DTableInitVarsR.Rows.Add(rw);

            //Stockout Cost
            rw = DTableInitVarsR.NewRow();
            rw["Variable"] = "Stockout Cost";
            rw["Value"] = 2;
            DTableInitVarsR.Rows.Add(rw);

            //Delivery Delay
            rw = DTableInitVarsR.NewRow();
            rw["Variable"] = "Delivery Delay";
            rw["Value"] = 3;
            DTableInitVarsR.Rows.Add(rw);

            //AmountOfItemsDelayed
            rw = DTableInitVarsR.NewRow();
            rw["Variable"] = "Initial Delay Amount";
            rw["Value"] = 100;
            DTableInitVarsR.Rows.Add(rw);
        }//End Method

        /**
         * This method populates the DataTable and sets up the initial
         * states for the simulation. 9 Label/value pairs must be added, no
         * more or less.
         */
        public void SetupWholesalerVars()
        {
            //Define the columns of the table
            DataColumn dcol;
            // The same nine rows in the same order as the retailer table, because
            // PopulateWholesalerState reads them by position too. The wholesaler starts from
            // identical defaults.
            dcol =  new DataColumn("Variable", System.Type.GetType("System.String"));
            DTableInitVarsW.Columns.Add(dcol);
            dcol = new DataColumn("Value", System.Type.GetType("System.Double"));
            DTableInitVarsW.Columns.Add(dcol);

            //Target Stock
            DataRow rw = DTableInitVarsW.NewRow();
            rw["Variable"] = "Target Stock";
            rw["Value"] = 400.0;
            DTableInitVarsW.Rows.Add(rw);

            //Expected Customer Demand
            rw = DTableInitVarsW.NewRow();
            rw["Variable"] = "Expected Customer Demand";
            rw["Value"] = 100;
            DTableInitVarsW.Rows.Add(rw);

            //Order Queue
            rw = DTableInitVarsW.NewRow();
            rw["Variable"] = "Order Queue";
            rw["Value"] = 100;
            DTableInitVarsW.Rows.Add(rw);

            //Stock
            rw = DTableInitVarsW.NewRow();
            rw["Variable"] = "Stock";
            rw["Value"] = 400;
            DTableInitVarsW.Rows.Add(rw);

            //Supply Line
            rw = DTableInitVarsW.NewRow();
            rw["Variable"] = "Supply Line";
            rw["Value"] = 300;
            DTableInitVarsW.Rows.Add(rw);

            //Carrying Cost
            rw = DTableInitVarsW.NewRow();
            rw["Variable"] = "Carrying Cost";
            rw["Value"] = 0.5;
            DTableInitVarsW.Rows.Add(rw);

            //Stockout Cost
            rw = DTableInitVarsW.NewRow();
            rw["Variable"] = "Stockout Cost";
            rw["Value"] = 2;
            DTableInitVarsW.Rows.Add(rw);

            //Delivery Delay
            rw = DTableInitVarsW.NewRow();
            rw["Variable"] = "Delivery Delay";
            rw["Value"] = 3;
            DTableInitVarsW.Rows.Add(rw);

            //AmountOfItemsDelayed
            rw = DTableInitVarsW.NewRow();
            rw["Variable"] = "Initial Delay Amount";
            rw["Value"] = 100;
            DTableInitVarsW.Rows.Add(rw);
        }//End Method

        /**
         * Used by the simulation input dialog to get the correct drop down.
         *
         * Variables are pretty static for the internal model, they need to be written at this
         * level.
         *
         * @param s A string to compare and return a match.
         *
         * @return The string value containing the drop down list, else an error message.
         */
        public string[] GetComboVars(string s)
        {
            // Returned when nothing matches, instead of null, so callers always get an array they
            // can bind to a drop down. Matching is exact and case-sensitive, and a null argument
            // throws NullReferenceException.
            string[] returnString = {"No Match Found"};
            if (s.Equals("Level"))
            {
                return ModelLevelVars;
            }
            else if (s.Equals("Rate"))
            {
                return ModelRateVars;
            }
            else if (s.Equals("Phase"))
            {
                return PhaseVars;
            }

            return returnString;
        }//End Method

        //Test Methods

        /**
         * Prints the initial values for the retailer.
         */
        public void ViewRetailerStates()
        {
            // Writes each cell on its own line, name and then value, so nine rows produce eighteen
            // lines.
            foreach (System.Data.DataRow rw in DTableInitVarsR.Rows)
            {
                foreach (System.Data.DataColumn col in DTableInitVarsR.Columns)
                {
                    Console.WriteLine("Retailer State Test>" + rw[col]);
                }
            }
        }//End Method

        /**
         * Prints the initial values for the wholesaler.
         */
        public void ViewWholesalerStates()
        {
            foreach (System.Data.DataRow rw in DTableInitVarsW.Rows)
            {
                foreach (System.Data.DataColumn col in DTableInitVarsW.Columns)
                {
                    Console.WriteLine("Wholesaler State Test>" + rw[col]);
                }
            }
        }//End Method

        /**
         * Prints the supply line policy and parameters for the wholesaler.
         */
        public void ViewWholesalerParams()
        {
            Console.WriteLine("Wholesaler Supply line policy [" + UseSupplyLineWholesaler + "]");
            foreach (System.Data.DataRow rw in DTableInitParamsW.Rows)
            {
                foreach (System.Data.DataColumn col in DTableInitParamsW.Columns)
                {
                    Console.WriteLine("Wholesaler Params Test>" + rw[col]);
                }
            }
        }//End Method

        /**
         * Prints the supply line policy and parameters for the retailer.
         */
        public void ViewRetailerParams()
        {
            Console.WriteLine("Retailer Supply line policy [" + UseSupplyLineRetailer + "]");
            foreach (System.Data.DataRow rw in DTableInitParamsR.Rows)
            {
                foreach (System.Data.DataColumn col in DTableInitParamsR.Columns)
                {
                    Console.WriteLine("Retailer Params Test>" + rw[col]);
                }
            }
        }//End Method

        /**
         * Used to setup the wholesaler parameters for the constructor.
         */
        public void SetupWholesalerParams()
        {
            //Define the columns of the table
            DataColumn dcol;
            dcol = new DataColumn("Variable", System.Type.GetType("System.String"));
            DTableInitParamsW.Columns.Add(dcol);
            dcol = new DataColumn("Value", System.Type.GetType("System.Double"));
            DTableInitParamsW.Columns.Add(dcol);

            // Order ERDAT, SAT, SLAT must match the argument order of SetupWholesalerParams, since
            // PopulateWholesalerParams reads Rows[0..2] by position. The first name is ERDAT here
            // but ECDAT for the retailer, and the reset methods look for those exact names.
            DataRow rw = DTableInitParamsW.NewRow();
            rw["Variable"] = "ERDAT";
            rw["Value"] = 1.0;
            DTableInitParamsW.Rows.Add(rw);

            rw = DTableInitParamsW.NewRow();
            rw["Variable"] = "SAT";
            rw["Value"] = 1.0;
            DTableInitParamsW.Rows.Add(rw);

            rw = DTableInitParamsW.NewRow();
            rw["Variable"] = "SLAT";
            rw["Value"] = 1.0;
            DTableInitParamsW.Rows.Add(rw);
        }

        /**
         * Used to setup the retailer parameters for the constructor.
         */
        public void SetupRetailerParams()
        {
            //Define the columns of the table
            DataColumn dcol;
            dcol = new DataColumn("Variable", System.Type.GetType("System.String"));
            DTableInitParamsR.Columns.Add(dcol);
            dcol = new DataColumn("Value", System.Type.GetType("System.Double"));
            DTableInitParamsR.Columns.Add(dcol);

            // Order ECDAT, SAT, SLAT must match the argument order of SetupRetailerParams, which
            // PopulateRetailerParams feeds by position.
            DataRow rw = DTableInitParamsR.NewRow();
            rw["Variable"] = "ECDAT";
            rw["Value"] = 1.0;
            DTableInitParamsR.Rows.Add(rw);

            rw = DTableInitParamsR.NewRow();
            rw["Variable"] = "SAT";
            rw["Value"] = 1.0;
            DTableInitParamsR.Rows.Add(rw);

            rw = DTableInitParamsR.NewRow();
            rw["Variable"] = "SLAT";
            rw["Value"] = 1.0;
            DTableInitParamsR.Rows.Add(rw);
        }

        /**
         * Resets the retailer parameters from the input dialog.
         *
         * @param ECDAT Expect Customer Demand adjustment time.
         * @param SAT Stock adjustment time.
         * @param SLAT Supply Line Adjustment time.
         */
        public void ResetRetailerParams(double ECDAT, double SAT, double SLAT)
        {
            // Rows are matched by name, so row order does not matter here. A row whose name
            // matches none of the three is left unchanged, and a missing name is skipped without
            // error. Equals on the boxed cell compares string content.
            foreach (System.Data.DataRow rw in DTableInitParamsR.Rows)
            {
                if (rw["Variable"].Equals("ECDAT"))
                {
                    rw["Value"] = ECDAT;
                }
                else if (rw["Variable"].Equals("SAT"))
                {
                    rw["Value"] = SAT;
                }
                else if (rw["Variable"].Equals("SLAT"))
                {
                    rw["Value"] = SLAT;
                }
            }
        }//End ResetRetailerParams

        /**
         * Resets the wholesaler parameters from the input dialog.
         *
         * @param ERDAT Expect Retail Delivery Adjustment Time.
         * @param SAT Stock Adjustment Time.
         * @param SLAT Supply Line Adjustment Time.
         */
        public void ResetWholesalerParams(double ERDAT, double SAT, double SLAT)
        {
            // Works like the retailer reset, but the first parameter is matched as "ERDAT". Values
            // are stored without a range check, so a zero or negative time reaches the model as
            // given.
            foreach (System.Data.DataRow rw in DTableInitParamsW.Rows)
            {
                if (rw["Variable"].Equals("ERDAT"))
                {
                    rw["Value"] = ERDAT;
                }
                else if (rw["Variable"].Equals("SAT"))
                {
                    rw["Value"] = SAT;
                }
                else if (rw["Variable"].Equals("SLAT"))
                {
                    rw["Value"] = SLAT;
                }
            }
        }//End ResetWholesalerParams
    }
}
