/*
 * Runs a two-stage retailer and wholesaler supply-chain simulation by Euler integration and
 * records every step in two DataTables. The constructor sizes every per-cycle array to length ×
 * timeStep cycles and builds the table columns. The Setup methods must then fill demand, policies,
 * parameters and the cycle-0 levels. Run computes delays, auxiliaries and rates for cycle 0, then
 * for each later cycle integrates the levels from the previous cycle's rates, recomputes the rates
 * and appends one row to each table. Callers read the results from the public tables or from the
 * two total-cost getters.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace SDSWorkshop.Simulation
{
    /// <summary>
    /// Holds all simulation state in parallel arrays indexed by cycle number, so every method
    /// addresses one cycle through the shared Sim_CurrentCycle.
    /// </summary>
    public class Simulator
    {

        /// <summary>
        /// Sim_Duration counts whole time units, Sim_NumberCycles counts integration steps, and
        /// Sim_DeltaTime is the length of one step in time units.
        /// </summary>
        private int Sim_Duration;
        private int Sim_CurrentCycle;
        private int Sim_NumberCycles;
        private int Sim_TimeStep;
        private double Sim_DeltaTime;

        /// <summary>
        /// Each public DataSet wraps exactly one results table, filled with one row per cycle
        /// during Run.
        /// </summary>
        public DataSet DSetSimR;
        public DataSet DSetSimW;

        public DataTable DTableSimR;
        public DataTable DTableSimW;


        /// <summary>
        /// Level arrays: SetupRetailerState and SetupWholesalerState set index 0, and
        /// CalculateLevels integrates every later index from the previous cycle.
        /// </summary>
        private double[] Lev_ExpectedCustomerDemand;
        private double[] Lev_RetailerOrderQueue;
        private double[] Lev_RetailerStock;
        private double[] Lev_RetailerSupplyLine;
        private double[] Lev_RetailerTotalCostPayoff;
        private double[] Lev_ExpectedRetailerDemand;
        private double[] Lev_WholesalerOrderQueue;
        private double[] Lev_WholesalerStock;
        private double[] Lev_WholesalerTotalCostPayoff;
        private double[] Lev_WholesalerSupplyLine;

        /// <summary>
        /// Rate arrays hold flows per time unit for each cycle. Rate_RA moves retailer supply line
        /// into retailer stock, Rate_CO drains retailer stock, Rate_RO drains wholesaler stock into
        /// the retailer supply line, and Rate_WA and Rate_WO do the same on the wholesaler side.
        /// </summary>
        private double[] Rate_CO;
        private double[] Rate_RA;
        private double[] Rate_RO;
        private double[] Rate_WA;
        private double[] Rate_WO;
        private double[] Rate_CustomerDemand;
        private double[] Rate_CustomerOrdersFulfilled;
        private double[] Rate_RetailerDemand;
        private double[] Rate_RetailerDemandFulfilled;
        private double[] Rate_ChangeECD;
        private double[] Rate_ChangeERD;
        private double[] Rate_ChangeRTC;
        private double[] Rate_ChangeWTC;

        /// <summary>
        /// Auxiliary arrays are recomputed for each cycle from that cycle's levels and are not
        /// integrated.
        /// </summary>
        private double[] Aux_DesiredRSL;
        private double[] Aux_DesiredWSL;
        private double[] Aux_ECDError;
        private double[] Aux_ERDError;
        private double[] Aux_RetailerAdjustment;
        private double[] Aux_RetailerCost;
        private double[] Aux_RetailerNetInventory;
        private double[] Aux_RetailerOrders;
        private double[] Aux_RetailerSLAdjustment;
        private double[] Aux_WholesalerAdjustment;
        private double[] Aux_WholesalerCost;
        private double[] Aux_WholesalerNetInventory;
        private double[] Aux_WholesalerOrders;
        private double[] Aux_WholesalerSLAdjustment;

        /// <summary>
        /// Scalar settings come from the Setup methods and stay fixed for the whole run. The delays
        /// are in time units, not cycles.
        /// </summary>
        private double Aux_RetailerCarryingCost;
        private double Aux_RetailerStockoutCost;
        private double Aux_WholesalerCarryingCost;
        private double Aux_WholesalerStockoutCost;
        private double Aux_RSLDelay;
        private double Aux_WSLDelay;
        private Boolean Aux_RetailerUseSupplyLine;
        private Boolean Aux_WholesalerUseSupplyLine;
        private double Aux_RetailerTargetStock;
        private double Aux_WholesalerTargetStock;

        /// <summary>
        /// Adjustment times are divisors in CalculateAuxiliaries and CalculateRates. In double
        /// arithmetic a zero gives Infinity or NaN rather than an exception.
        /// </summary>
        private double Opt_ECDAdjTime;
        private double Opt_RetailerSAT;
        private double Opt_RetailerSLAT;
        private double Opt_ERDAdjTime;
        private double Opt_WholesalerSAT;
        private double Opt_WholesalerSLAT;

        /// <summary>
        /// Arrival flow used for each cycle before the first real shipment has travelled through
        /// its delay.
        /// </summary>
        private double Del_WSLDelayInit;
        private double Del_RSLDelayInit;


        /// <summary>
        /// Example: length 10 and timeStep 4 give 40 cycles and a step of 0.25. A timeStep of 0
        /// makes the arrays empty, and Run then fails on its first index.
        /// </summary>
        public Simulator(int length, int timeStep)
        {
            DSetSimR = new DataSet("RetailerDataset");
            DSetSimW = new DataSet("WhoelsalerDataset");

            DTableSimR = new DataTable("RetailerResults");
            DTableSimW = new DataTable("WholesalerResults");

            DSetSimR.Tables.Add(DTableSimR);
            DSetSimW.Tables.Add(DTableSimW);

            // Columns must exist before SaveModelStateR and SaveModelStateW write values into rows
            // by column name.
            CreateDatatableColumnsR();
            CreateDatatableColumnsW();
            

            Sim_Duration = length;
            Sim_NumberCycles = length * timeStep;
            Sim_TimeStep = timeStep;
            // Converting to double avoids integer division, which would make 1/4 equal to 0 and
            // freeze every level.
            Sim_DeltaTime = 1 / Convert.ToDouble(timeStep);

            Lev_ExpectedCustomerDemand = new double[Sim_NumberCycles];
            Lev_ExpectedRetailerDemand = new double[Sim_NumberCycles];
            Lev_RetailerOrderQueue = new double[Sim_NumberCycles];
            Lev_RetailerStock = new double[Sim_NumberCycles];
            Lev_RetailerSupplyLine = new double[Sim_NumberCycles];
            Lev_RetailerTotalCostPayoff = new double[Sim_NumberCycles];
            Lev_WholesalerOrderQueue = new double[Sim_NumberCycles];
            Lev_WholesalerStock = new double[Sim_NumberCycles];
            Lev_WholesalerTotalCostPayoff = new double[Sim_NumberCycles];
            Lev_WholesalerSupplyLine = new double[Sim_NumberCycles];

            Rate_CO = new double[Sim_NumberCycles];
            Rate_RA = new double[Sim_NumberCycles];
            Rate_RO = new double[Sim_NumberCycles];
            Rate_WA = new double[Sim_NumberCycles];
            Rate_WO = new double[Sim_NumberCycles];
            Rate_CustomerDemand = new double[Sim_NumberCycles];
            Rate_CustomerOrdersFulfilled = new double[Sim_NumberCycles];
            Rate_RetailerDemand = new double[Sim_NumberCycles];
            Rate_RetailerDemandFulfilled = new double[Sim_NumberCycles];
            Rate_ChangeECD = new double[Sim_NumberCycles];
            Rate_ChangeERD = new double[Sim_NumberCycles];
            Rate_ChangeRTC = new double[Sim_NumberCycles];
            Rate_ChangeWTC = new double[Sim_NumberCycles];

            Aux_DesiredRSL = new double[Sim_NumberCycles];
            Aux_DesiredWSL = new double[Sim_NumberCycles];
            Aux_ECDError = new double[Sim_NumberCycles];
            Aux_ERDError = new double[Sim_NumberCycles];
            Aux_RetailerAdjustment = new double[Sim_NumberCycles];
            Aux_RetailerCost = new double[Sim_NumberCycles];
            Aux_RetailerNetInventory = new double[Sim_NumberCycles];
            Aux_RetailerOrders = new double[Sim_NumberCycles];
            Aux_RetailerSLAdjustment = new double[Sim_NumberCycles];
            Aux_WholesalerAdjustment = new double[Sim_NumberCycles];
            Aux_WholesalerCost = new double[Sim_NumberCycles];
            Aux_WholesalerNetInventory = new double[Sim_NumberCycles];
            Aux_WholesalerOrders = new double[Sim_NumberCycles];
            Aux_WholesalerSLAdjustment = new double[Sim_NumberCycles];


        }

        /// <summary>
        /// Column names must match the string indexers in SaveModelStateR exactly. Writing to an
        /// unknown name throws ArgumentException, so a rename has to be made in both places.
        /// </summary>
        public void CreateDatatableColumnsR()
        {
            DataColumn col;
            col = new DataColumn("Time", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Order Queue", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Stock", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Supply Line", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Total Cost", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Expected Demand", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Carrying Cost", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Stockout Cost", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Delivery Delay", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Initial Delay Amount", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Queue Inflows", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Queue Outflows", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Supply Line Inflows", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Supply Line Outflows", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Stock Inflows", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Stock Outflows", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("ECD AT", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("SAT", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("SLAT", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Orders", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("ECD Error", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Net Inventory", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
            col = new DataColumn("Net Flow", System.Type.GetType("System.Double"));
            DTableSimR.Columns.Add(col);
        }

        /// <summary>
        /// Mirrors the retailer layout but adds ChangeWTC and ERDError in place of ECD Error. Its
        /// "ECD AT" column receives the wholesaler's demand adjustment time.
        /// </summary>
        public void CreateDatatableColumnsW()
        {
            DataColumn col;
            col = new DataColumn("Time", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Order Queue", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Stock", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Supply Line", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Total Cost", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Expected Demand", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Carrying Cost", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Stockout Cost", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Delivery Delay", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Initial Delay Amount", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Queue Inflows", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Queue Outflows", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Supply Line Inflows", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Supply Line Outflows", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Stock Inflows", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Stock Outflows", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("ECD AT", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("SAT", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("SLAT", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Orders", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("ChangeWTC", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Net Inventory", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("ERDError", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
            col = new DataColumn("Net Flow", System.Type.GetType("System.Double"));
            DTableSimW.Columns.Add(col);
        }

        /// <summary>
        /// Snapshots the current cycle after its rates are computed. Scalar settings are repeated
        /// unchanged in every row.
        /// </summary>
        public void SaveModelStateR()
        {


            int n = Sim_CurrentCycle;
            DataRow dr = DTableSimR.NewRow();

            dr["Time"] = GetCurrentTime(n);
            dr["Order Queue"] = Lev_RetailerOrderQueue[n];
            dr["Stock"] = Lev_RetailerStock[n];
            dr["Supply Line"] = Lev_RetailerSupplyLine[n];
            dr["Total Cost"] = Lev_RetailerTotalCostPayoff[n];
            dr["Expected Demand"] = Lev_ExpectedCustomerDemand[n];
            dr["Carrying Cost"] = Aux_RetailerCarryingCost;
            dr["Stockout Cost"] = Aux_RetailerStockoutCost;
            dr["Delivery Delay"] = Aux_RSLDelay;
            dr["Initial Delay Amount"] = Del_RSLDelayInit;
            dr["Queue Inflows"] = Rate_CustomerDemand[n];
            dr["Queue Outflows"] = Rate_CustomerOrdersFulfilled[n];
            dr["Supply Line Inflows"] = Rate_RO[n];
            // Supply line outflow and stock inflow are the same flow, so both columns take
            // Rate_RA.
            dr["Supply Line Outflows"] = Rate_RA[n];
            dr["Stock Inflows"] = Rate_RA[n];
            dr["Stock Outflows"] = Rate_CO[n];
            dr["ECD AT"] = Opt_ECDAdjTime;
            dr["SAT"] = Opt_RetailerSAT;
            dr["SLAT"] = Opt_RetailerSLAT;
            dr["Orders"] = Aux_RetailerOrders[n];
            dr["Net Inventory"] = Aux_RetailerNetInventory[n];
            dr["ECD Error"] = Aux_ECDError[n];
            // Net Flow is the retailer stock's rate of change, the same difference CalculateLevels
            // multiplies by the step.
            dr["Net Flow"] = (Rate_RA[n] - Rate_CO[n]);

            DTableSimR.Rows.Add(dr);

        }



        /// <summary>
        /// Wholesaler counterpart of SaveModelStateR, reading the same cycle index.
        /// </summary>
        public void SaveModelStateW()
        {

            int n = Sim_CurrentCycle;
            DataRow dr = DTableSimW.NewRow();

            dr["Time"] = GetCurrentTime(n);
            dr["Order Queue"] = Lev_WholesalerOrderQueue[n];
            dr["Stock"] = Lev_WholesalerStock[n];
            dr["Supply Line"] = Lev_WholesalerSupplyLine[n];
            dr["Total Cost"] = Lev_WholesalerTotalCostPayoff[n];
            dr["Expected Demand"] = Lev_ExpectedRetailerDemand[n];
            dr["Carrying Cost"] = Aux_WholesalerCarryingCost;
            dr["Stockout Cost"] = Aux_WholesalerStockoutCost;
            dr["Delivery Delay"] = Aux_WSLDelay;
            dr["Initial Delay Amount"] = Del_WSLDelayInit;
            dr["Queue Inflows"] = Rate_RetailerDemand[n];
            dr["Queue Outflows"] = Rate_RetailerDemandFulfilled[n];
            dr["Supply Line Inflows"] = Rate_WO[n];
            dr["Supply Line Outflows"] = Rate_WA[n];
            dr["Stock Inflows"] = Rate_WA[n];
            // The wholesaler's stock outflow is Rate_RO, the same shipment that enters the
            // retailer supply line.
            dr["Stock Outflows"] = Rate_RO[n];
            dr["ECD AT"] = Opt_ERDAdjTime;
            dr["SAT"] = Opt_WholesalerSAT;
            dr["SLAT"] = Opt_WholesalerSLAT;
            dr["Orders"] = Aux_WholesalerOrders[n];
            dr["ChangeWTC"] = Rate_ChangeWTC[n];
            dr["Net Inventory"] = Aux_WholesalerNetInventory[n];
            dr["ERDError"] = Aux_ERDError[n];
            dr["Net Flow"] = (Rate_WA[n] - Rate_RO[n]);

            DTableSimW.Rows.Add(dr);

        }

        /// <summary>
        /// Clear drops rows but keeps columns, so Run can be called again without rebuilding the
        /// tables.
        /// </summary>
        public void ResetDataTables()
        {
            DTableSimR.Clear();
            DTableSimW.Clear();
        }

        /// <summary>
        /// Writes exactly one row to each table for the current cycle, retailer first.
        /// </summary>
        public void UpdateModelState()
        {
            SaveModelStateR();
            SaveModelStateW();
        }

        //---- Utility Functions ----

        private double GetCurrentTime(int cycleNumber)
        {
            // Converts a cycle index to simulated time. For example, cycle 6 with timeStep 4 gives
            // 1.5.
            return (Convert.ToDouble(cycleNumber) / Convert.ToDouble(Sim_TimeStep));
        }

        private double min(double n1, double n2)
        {
            return Math.Min(n1, n2);
        }

        private double max(double n1, double n2)
        {
            return Math.Max(n1, n2);

        }

        // Setup Functions

        public void SetupCustomerDemand(double[] demand)
        {
            // Spreads each per-time-unit demand over that unit's cycles. With timeStep 4 and
            // demand {5, 8}, cycles 0–3 get 5 and cycles 4–7 get 8. The array needs at least
            // Sim_Duration entries, and any extra entries are ignored.
            for (int i = 0; i < Sim_Duration; i++)
            {
                for (int j = i * Sim_TimeStep; j < ((i * Sim_TimeStep) + Sim_TimeStep); j++)
                {
                    Rate_CustomerDemand[j] = demand[i];
                }
            }

        }

        /// <summary>
        /// The flags decide whether each order formula in CalculateAuxiliaries adds the supply-line
        /// adjustment term.
        /// </summary>
        public void SetupPolicies(Boolean retailer, Boolean wholesaler)
        {
            Aux_RetailerUseSupplyLine = retailer;
            Aux_WholesalerUseSupplyLine = wholesaler;
        }

        /// <summary>
        /// Sets only index 0 of each level. The total-cost level is not set here and starts at the
        /// array default of 0.
        /// </summary>
        public void SetupRetailerState(double TargetStock, double ECDemand, double OrderQueue, double Stock, double SupplyLine, double CarryingCost, double StockOutCost, double DeliveryDelay, double InitDelayAmount)
        {
            Aux_RetailerTargetStock = TargetStock;
            Lev_ExpectedCustomerDemand[0] = ECDemand;
            Lev_RetailerOrderQueue[0] = OrderQueue;
            Lev_RetailerStock[0] = Stock;
            Lev_RetailerSupplyLine[0] = SupplyLine;
            Aux_RetailerCarryingCost = CarryingCost;
            Aux_RetailerStockoutCost = StockOutCost;
            Aux_RSLDelay = DeliveryDelay;
            Del_RSLDelayInit = InitDelayAmount;

        }

        /// <summary>
        /// Wholesaler counterpart of SetupRetailerState, with the same index-0-only rule.
        /// </summary>
        public void SetupWholesalerState(double TargetStock, double ERDemand, double OrderQueue, double Stock, double SupplyLine, double CarryingCost, double StockOutCost, double DeliveryDelay, double InitDelayAmount)
        {
            Aux_WholesalerTargetStock = TargetStock;
            Lev_ExpectedRetailerDemand[0] = ERDemand;
            Lev_WholesalerOrderQueue[0] = OrderQueue;
            Lev_WholesalerStock[0] = Stock;
            Lev_WholesalerSupplyLine[0] = SupplyLine;
            Aux_WholesalerCarryingCost = CarryingCost;
            Aux_WholesalerStockoutCost = StockOutCost;
            Aux_WSLDelay = DeliveryDelay;
            Del_WSLDelayInit = InitDelayAmount;

        }

        /// <summary>
        /// SAT and SLAT divide the stock and supply-line gaps, and ECDAT divides the demand
        /// forecast error.
        /// </summary>
        public void SetupRetailerParams(double ECDAT, double SAT, double SLAT)
        {
            Opt_ECDAdjTime = ECDAT;
            Opt_RetailerSAT = SAT;
            Opt_RetailerSLAT = SLAT;
        }

        public void SetupWholesalerParams(double ERDAT, double SAT, double SLAT)
        {
            Opt_ERDAdjTime = ERDAT;
            Opt_WholesalerSAT = SAT;
            Opt_WholesalerSLAT = SLAT;
        }

        /// <summary>
        /// Reads the last cycle's accumulated cost and is meaningful only after Run. Because each
        /// level uses the previous cycle's rate, this total includes cost rates up to the
        /// second-to-last cycle.
        /// </summary>
        public double GetRetailerTotalCost()
        {
            return Lev_RetailerTotalCostPayoff[Sim_NumberCycles - 1];
        }

        public double GetWholesalerTotalCost()
        {
            return Lev_WholesalerTotalCostPayoff[Sim_NumberCycles - 1];
        }

        // ---- Equations -----

        private void CalculateFixedDelays()
        {
            // Delays are rounded to whole time units by Convert.ToInt32 before scaling to cycles.
            // For example, delay 2 with timeStep 4 becomes 8 cycles.
            int n = Sim_CurrentCycle;
            int RSLdelay = Convert.ToInt32(Aux_RSLDelay) * Sim_TimeStep;
            int WSLdelay = Convert.ToInt32(Aux_WSLDelay) * Sim_TimeStep;

            // Cycles earlier than the delay have no shipment old enough to arrive, so they use the
            // initial delay amount. With an 8-cycle delay, cycles 0–7 get the initial amount and
            // cycle 10 gets Rate_RO[2].
            if ((n - RSLdelay) < 0)
            {
                Rate_RA[n] = Del_RSLDelayInit;
            }
            else
            {
                Rate_RA[n] = Rate_RO[(n - RSLdelay)];
            }

            // Same pipeline rule for the wholesaler, fed by Rate_WO from earlier cycles.
            if ((n - WSLdelay) < 0)
            {
                Rate_WA[n] = Del_WSLDelayInit;
            }
            else
            {
                Rate_WA[n] = Rate_WO[(n - WSLdelay)];
            }

        }

        private void CalculateAuxiliaries()
        {
            int n = Sim_CurrentCycle;

            // Desired supply line is expected demand multiplied by the delay in time units. For
            // example, demand 10 and delay 2 give 20 in transit.
            Aux_DesiredRSL[n] = Lev_ExpectedCustomerDemand[n] * Aux_RSLDelay;
            Aux_DesiredWSL[n] = Lev_ExpectedRetailerDemand[n] * Aux_WSLDelay;
            Aux_ECDError[n] = Rate_CustomerDemand[n] - Lev_ExpectedCustomerDemand[n];

            //////Retailer Calcs

            Aux_RetailerNetInventory[n] = Lev_RetailerStock[n] - Lev_RetailerOrderQueue[n];
            // Closes the gap to target stock over SAT time units. For example, target 100, stock
            // 80 and SAT 4 give 5 per time unit.
            Aux_RetailerAdjustment[n] = (Aux_RetailerTargetStock - Lev_RetailerStock[n]) / Opt_RetailerSAT;
            // Closes the gap between desired and actual supply line over SLAT time units, and is
            // used only when the supply-line policy flag is on.
            Aux_RetailerSLAdjustment[n] = (Aux_DesiredRSL[n] - Lev_RetailerSupplyLine[n]) / Opt_RetailerSLAT;


            // Negative net inventory means backlog exceeds stock and is charged at stockout cost
            // on its magnitude. Zero or positive is charged at carrying cost. For example, stock
            // 20 and queue 30 cost 10 × stockout cost.
            if (Aux_RetailerNetInventory[n] < 0)
            {
                Aux_RetailerCost[n] = Math.Abs(Aux_RetailerNetInventory[n]) * Aux_RetailerStockoutCost;
            }
            else
            {
                Aux_RetailerCost[n] = Aux_RetailerNetInventory[n] * Aux_RetailerCarryingCost;
            }

            // Orders are expected demand plus the corrections. They may be negative here and are
            // clamped only where they become flows.
            if (Aux_RetailerUseSupplyLine)
            {
                Aux_RetailerOrders[n] = Lev_ExpectedCustomerDemand[n] + Aux_RetailerAdjustment[n] + Aux_RetailerSLAdjustment[n];
            }
            else
            {
                Aux_RetailerOrders[n] = Lev_ExpectedCustomerDemand[n] + Aux_RetailerAdjustment[n];
            }

            ///////Wholesaler Calcs

            Aux_WholesalerNetInventory[n] = Lev_WholesalerStock[n] - Lev_WholesalerOrderQueue[n];
            Aux_WholesalerAdjustment[n] = (Aux_WholesalerTargetStock - Lev_WholesalerStock[n]) / Opt_WholesalerSAT;
            Aux_WholesalerSLAdjustment[n] = (Aux_DesiredWSL[n] - Lev_WholesalerSupplyLine[n]) / Opt_WholesalerSLAT;

            // Same cost rule for the wholesaler.
            if (Aux_WholesalerNetInventory[n] < 0)
            {
                Aux_WholesalerCost[n] = Math.Abs(Aux_WholesalerNetInventory[n]) * Aux_WholesalerStockoutCost;
            }
            else
            {
                Aux_WholesalerCost[n] = Aux_WholesalerNetInventory[n] * Aux_WholesalerCarryingCost;
            }

            if (Aux_WholesalerUseSupplyLine)
            {
                Aux_WholesalerOrders[n] = Lev_ExpectedRetailerDemand[n] + Aux_WholesalerAdjustment[n] + Aux_WholesalerSLAdjustment[n];
            }
            else
            {
                Aux_WholesalerOrders[n] = Lev_ExpectedRetailerDemand[n] + Aux_WholesalerAdjustment[n];
            }


            // Retailer orders become the wholesaler's incoming demand only after clamping at zero.
            // The forecast error then uses the clamped value, not the raw orders.
            Rate_RetailerDemand[n] = max(0, Aux_RetailerOrders[n]);
            Aux_ERDError[n] = Rate_RetailerDemand[n] - Lev_ExpectedRetailerDemand[n];

        }


        /// <summary>
        /// Must run after CalculateAuxiliaries for the same cycle, because it reads that cycle's
        /// errors, costs and orders.
        /// </summary>
        private void CalculateRates()
        {
            int n = Sim_CurrentCycle;
            // Moves expected demand toward actual demand by a fraction of the error. For example,
            // error 10 and adjustment time 5 give 2 per time unit, which is 0.5 per cycle at a
            // step of 0.25.
            Rate_ChangeECD[n] = Aux_ECDError[n] / Opt_ECDAdjTime;
            Rate_ChangeERD[n] = Aux_ERDError[n] / Opt_ERDAdjTime;
            Rate_ChangeRTC[n] = Aux_RetailerCost[n];
            Rate_ChangeWTC[n] = Aux_WholesalerCost[n];

            // Fulfilment is the smaller of the backlog and the stock on hand, so neither can be
            // shipped beyond what exists at this cycle.
            Rate_CustomerOrdersFulfilled[n] = min(Lev_RetailerOrderQueue[n], Lev_RetailerStock[n]);
            // Rate_CO and Rate_RO alias the fulfilment rates so the stock and supply-line
            // equations can refer to them as flows.
            Rate_CO[n] = Rate_CustomerOrdersFulfilled[n];
            Rate_RetailerDemandFulfilled[n] = min(Lev_WholesalerOrderQueue[n], Lev_WholesalerStock[n]);
            Rate_RO[n] = Rate_RetailerDemandFulfilled[n];
            // Clamped wholesaler orders enter the wholesaler supply line and come back as Rate_WA
            // after the wholesaler delay.
            Rate_WO[n] = max(0, Aux_WholesalerOrders[n]);

        }

        /// <summary>
        /// Fixed delays read only shipments from earlier cycles, then auxiliaries feed the rates.
        /// Reordering the last two would make the rates read stale or zero values.
        /// </summary>
        private void CalculateRatesandAuxs()
        {
            CalculateFixedDelays();
            CalculateAuxiliaries();
            CalculateRates();
        }




        /// <summary>
        /// Euler step: each level at cycle n is the level at n−1 plus that cycle's net rate times
        /// the step. For example, stock 50, arrivals 10 and shipments 12 at a step of 0.25 give
        /// 49.5. The step requires n ≥ 1.
        /// </summary>
        private void CalculateLevels()
        {
            int n = Sim_CurrentCycle;

            Lev_ExpectedCustomerDemand[n] = Lev_ExpectedCustomerDemand[n - 1] + Rate_ChangeECD[n - 1] * Sim_DeltaTime;
            Lev_ExpectedRetailerDemand[n] = Lev_ExpectedRetailerDemand[n - 1] + Rate_ChangeERD[n - 1] * Sim_DeltaTime;
            Lev_RetailerOrderQueue[n] = Lev_RetailerOrderQueue[n - 1] + (Rate_CustomerDemand[n - 1] - Rate_CustomerOrdersFulfilled[n - 1]) * Sim_DeltaTime;
            Lev_RetailerStock[n] = Lev_RetailerStock[n - 1] + (Rate_RA[n - 1] - Rate_CO[n - 1]) * Sim_DeltaTime;
            Lev_RetailerSupplyLine[n] = Lev_RetailerSupplyLine[n - 1] + (Rate_RO[n - 1] - Rate_RA[n - 1]) * Sim_DeltaTime;
            Lev_RetailerTotalCostPayoff[n] = Lev_RetailerTotalCostPayoff[n - 1] + Rate_ChangeRTC[n - 1] * Sim_DeltaTime;
            Lev_WholesalerOrderQueue[n] = Lev_WholesalerOrderQueue[n - 1] + (Rate_RetailerDemand[n - 1] - Rate_RetailerDemandFulfilled[n - 1]) * Sim_DeltaTime;
            Lev_WholesalerStock[n] = Lev_WholesalerStock[n - 1] + (Rate_WA[n - 1] - Rate_RO[n - 1]) * Sim_DeltaTime;
            Lev_WholesalerTotalCostPayoff[n] = Lev_WholesalerTotalCostPayoff[n - 1] + Rate_ChangeWTC[n - 1] * Sim_DeltaTime;
            Lev_WholesalerSupplyLine[n] = Lev_WholesalerSupplyLine[n - 1] + (Rate_WO[n - 1] - Rate_WA[n - 1]) * Sim_DeltaTime;


        }


        /// <summary>
        /// Cycle 0 has no previous cycle, so it skips integration and uses the levels from Setup.
        /// Every later cycle integrates first and then recomputes rates, leaving exactly
        /// Sim_NumberCycles rows in each table.
        /// </summary>
        public void Run()
        {
            Sim_CurrentCycle = 0;

            // Clearing first prevents a repeated Run from appending to the previous run's rows.
            // The arrays need no reset because each index is rewritten before it is read.
            ResetDataTables();

            CalculateRatesandAuxs();
            UpdateModelState();

            Sim_CurrentCycle++;

            while (Sim_CurrentCycle < Sim_NumberCycles)
            {
                CalculateLevels();
                CalculateRatesandAuxs();
                UpdateModelState();
                Sim_CurrentCycle++;

            }
        }
    }


}
