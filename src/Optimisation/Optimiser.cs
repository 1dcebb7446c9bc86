/*
 * Runs a genetic algorithm that searches a six-value retailer/wholesaler parameter space for
 * trade-offs between two simulated costs, and records every generation plus the final
 * non-dominated set in DataTables. Solve drives each generation in order. It evaluates each
 * solution with the shared Simulator, ranks the population into dominance fronts, turns the ranks
 * into roulette-wheel probabilities, and fills a mating pool by spinning the wheel. It then
 * applies crossover, mutation and limit checks, logs the generation, and copies the pool back over
 * the population. SetupRunData must be called before Solve, because it allocates every per-run
 * array that these steps share.
 */
using System;
using System.Text;
using SDSWorkshop.Simulation;
using SDSWorkshop.Control;
using System.Data;
using System.Configuration;

namespace SDSWorkshop.Optimisation
{
    public class Optimiser
    {
        /// <summary>
        /// Shared simulator: each evaluation pushes one solution's genes into it before calling
        /// Run, so evaluations must not overlap.
        /// </summary>
        private Simulator simulation;
        private Random random;

        private int numberObjectives;
        /// <summary>
        /// One row per solution and one column per gene; SetupSimulationParameters and the tables
        /// treat genes 0–2 as retailer values and 3–5 as wholesaler values.
        /// </summary>
        private double[,] population;
        /// <summary>
        /// The next generation under construction; it only replaces the population in
        /// UpdatePopulation.
        /// </summary>
        private double[,] matingPool;
        /// <summary>
        /// Column 0 holds the retailer cost and column 1 the wholesaler cost; ranking compares only
        /// these two columns.
        /// </summary>
        private double[,] payoff;
        private double[] probSelection;
        /// <summary>
        /// Higher is better: the first front gets populationSize and later fronts get smaller
        /// numbers.
        /// </summary>
        private int[] ranking;

        private int chromoSize;
        private int populationSize;
        private int numberGenerations;
        private int numberParams;

        private double[] lowerLimits;
        private double[] upperLimits;

        /// <summary>
        /// Bounds of each solution's slice of [0, 1), rebuilt from probSelection every generation.
        /// </summary>
        private double[] rouletteWheelLower;
        private double[] rouletteWheelUpper;

        private double crossoverProbability;
        private double mutationProbability;

        private bool[] doCrossover;
        /// <summary>
        /// Set only for solutions that were actually paired and crossed, which can differ from
        /// doCrossover when an odd count is trimmed.
        /// </summary>
        private bool[] crossoverStatus;
        private bool[] isDominated;
        /// <summary>
        /// False only for solutions in the first front, which are the ones ArchiveParetoFront
        /// writes out.
        /// </summary>
        private bool[] isDominatedGlobal;
        private bool[] isRanked;

        private int genNumber;
        private int numberCrossovers;
        /// <summary>
        /// Running count shared by RankAllSolutions, GetUnrankedSolutions and RankSolutions; it
        /// sizes the unranked index array and sets the next rank.
        /// </summary>
        private int numberRanked;

        private DataSet dataSet;
        public DataTable dataTableSol;

        private DataSet dataSetPF;
        public DataTable dataTableSolPF;

        private double payoff1Reference;
        private double payoff2Reference;

        private bool notify;
        private RunOptimiserMgr oMgr;

        /// <summary>
        /// The two result tables are built once here; Solve clears them instead of replacing them,
        /// so references that callers hold through dataTableSol and dataTableSolPF stay valid
        /// across runs.
        /// </summary>
        public Optimiser(Simulator sim)
        {
            simulation = sim;
            random = new Random();

            CreateFullDataset();
            CreateParetoDataset();
        }

        /// <summary>
        /// Must run before Solve, since it allocates every population-sized array. The chromosome
        /// length equals numParams, so lLimits and uLimits need at least that many entries. Calling
        /// it again discards the previous run's arrays.
        /// </summary>
        public void SetupRunData(int numObjectives,
                                  int numParams,
                                  double[] lLimits,
                                  double[] uLimits,
                                  int popSize,
                                  int numGenerations,
                                  double crossOverProb,
                                  double mutationProb,
                                  bool notify,
                                  RunOptimiserMgr oMan)
        {
            numberObjectives = numObjectives;
            crossoverProbability = crossOverProb;
            mutationProbability = mutationProb;
            numberParams = numParams;
            chromoSize = numParams;
            populationSize = popSize;
            numberGenerations = numGenerations;
            this.notify = notify;
            this.oMgr = oMan;

            population = new double[populationSize, chromoSize];
            matingPool = new double[populationSize, chromoSize];
            payoff = new double[populationSize, numberObjectives];
            probSelection = new double[populationSize];
            doCrossover = new bool[populationSize];
            crossoverStatus = new bool[populationSize];
            isDominated = new bool[populationSize];
            isDominatedGlobal = new bool[populationSize];
            isRanked = new bool[populationSize];
            ranking = new int[populationSize];
            rouletteWheelLower = new double[populationSize];
            rouletteWheelUpper = new double[populationSize];

            lowerLimits = new double[numParams];
            upperLimits = new double[numParams];

            for (int i = 0; i < numParams; i++)
            {
                lowerLimits[i] = lLimits[i];
                upperLimits[i] = uLimits[i];
            }
        }

        /// <summary>
        /// Each row is one solution in one generation. Gene, ranking, dominance, cost and
        /// selection-probability columns are filled by UpdateDataSet.
        /// </summary>
        public void CreateFullDataset()
        {
            dataSet = new DataSet("Optimser Results");
            dataTableSol = new DataTable("SolutionArchive");
            dataSet.Tables.Add(dataTableSol);

            DataColumn dCol = new DataColumn("Generation", Type.GetType("System.Int32"));
            dataTableSol.Columns.Add(dCol);

            dCol = new DataColumn("SolutionNum", Type.GetType("System.Int32"));
            dataTableSol.Columns.Add(dCol);
            
            dCol = new DataColumn("Solution", Type.GetType("System.String"));
            dataTableSol.Columns.Add(dCol);

            dCol = new DataColumn("ECD AT", Type.GetType("System.Double"));
            dataTableSol.Columns.Add(dCol);

            dCol = new DataColumn("Retailer SAT", Type.GetType("System.Double"));
            dataTableSol.Columns.Add(dCol);

            dCol = new DataColumn("Retailer SLAT", Type.GetType("System.Double"));
            dataTableSol.Columns.Add(dCol);

            dCol = new DataColumn("ERD AT", Type.GetType("System.Double"));
            dataTableSol.Columns.Add(dCol);

            dCol = new DataColumn("Wholesaler SAT", Type.GetType("System.Double"));
            dataTableSol.Columns.Add(dCol);

            dCol = new DataColumn("Wholesaler SLAT", Type.GetType("System.Double"));
            dataTableSol.Columns.Add(dCol);

            dCol = new DataColumn("Ranking", Type.GetType("System.Int32"));
            dataTableSol.Columns.Add(dCol);

            dCol = new DataColumn("IsDominated", Type.GetType("System.Boolean"));
            dataTableSol.Columns.Add(dCol);

            dCol = new DataColumn("Retailer Cost", Type.GetType("System.Double"));
            dataTableSol.Columns.Add(dCol);

            dCol = new DataColumn("Wholesaler Cost", Type.GetType("System.Double"));
            dataTableSol.Columns.Add(dCol);

            dCol = new DataColumn("Prob Sel", Type.GetType("System.Double"));
            dataTableSol.Columns.Add(dCol);

        }

        /// <summary>
        /// Holds only the non-dominated solutions of the final generation; Solution stores the
        /// population index.
        /// </summary>
        public void CreateParetoDataset()
        {
            dataSetPF = new DataSet("The Pareto Front");
            dataTableSolPF = new DataTable("Pareto Front");
            dataSetPF.Tables.Add(dataTableSolPF);
            

            DataColumn dCol = new DataColumn("Solution", Type.GetType("System.Int32"));
            dataTableSolPF.Columns.Add(dCol);

            dCol = new DataColumn("ECD AT", Type.GetType("System.Double"));
            dataTableSolPF.Columns.Add(dCol);

            dCol = new DataColumn("ERD AT", Type.GetType("System.Double"));
            dataTableSolPF.Columns.Add(dCol);

            dCol = new DataColumn("Retailer SAT", Type.GetType("System.Double"));
            dataTableSolPF.Columns.Add(dCol);

            dCol = new DataColumn("Retailer SLAT", Type.GetType("System.Double"));
            dataTableSolPF.Columns.Add(dCol);

            dCol = new DataColumn("Wholesaler SAT", Type.GetType("System.Double"));
            dataTableSolPF.Columns.Add(dCol);

            dCol = new DataColumn("Wholesaler SLAT", Type.GetType("System.Double"));
            dataTableSolPF.Columns.Add(dCol);

            dCol = new DataColumn("Retailer Cost", Type.GetType("System.Double"));
            dataTableSolPF.Columns.Add(dCol);

            dCol = new DataColumn("Wholesaler Cost", Type.GetType("System.Double"));
            dataTableSolPF.Columns.Add(dCol);
        }

        /// <summary>
        /// Brackets each gene in order; genes 12.5 and 3 give "[12.5][3]".
        /// </summary>
        public string ConvSolutionToStr(int sol)
        {
            StringBuilder str = new StringBuilder();
            
            for(int i=0; i<chromoSize; i++)
            {
                str.Append("[" + population[sol, i] + "]");
            }

            return str.ToString();
        }

        /// <summary>
        /// Appends populationSize rows per call, so a full run leaves populationSize ×
        /// numberGenerations rows. It reads genes 0–5, so it expects at least six parameters.
        /// </summary>
        public void UpdateDataSet()
        {
            DataRow row = null;

            for (int i = 0; i < populationSize; i++)
            {
                row = dataTableSol.NewRow();
                row["Generation"] = genNumber;
                row["SolutionNum"] = i;
                row["Solution"] = ConvSolutionToStr(i);
                row["ECD AT"] = population[i, 0];
                row["Retailer SAT"] = population[i, 1];
                row["Retailer SLAT"] = population[i, 2];
                row["ERD AT"] = population[i, 3];
                row["Wholesaler SAT"] = population[i, 4];
                row["Wholesaler SLAT"] = population[i, 5];
                row["Ranking"] = ranking[i];
                row["IsDominated"] = isDominatedGlobal[i];
                row["Retailer Cost"] = payoff[i, 0];
                row["Wholesaler Cost"] = payoff[i, 1];
                row["Prob Sel"] = probSelection[i];
                dataTableSol.Rows.Add(row);
            }
        }

        /// <summary>
        /// Called on the last generation before UpdatePopulation, so the stored genes match the
        /// costs and ranks computed for them.
        /// </summary>
        public void ArchiveParetoFront()
        {
            

            DataRow row;

            for (int i = 0; i < populationSize; i++)
            {
                if(isDominatedGlobal[i] == false)
                {

                    row = dataTableSolPF.NewRow();
                    row["Solution"] = i;
                    row["ECD AT"] = population[i, 0];
                    row["Retailer SAT"] = population[i, 1];
                    row["Retailer SLAT"] = population[i, 2];
                    row["ERD AT"] = population[i, 3];
                    row["Wholesaler SAT"] = population[i, 4];
                    row["Wholesaler SLAT"] = population[i, 5];
                    row["Retailer Cost"] = payoff[i, 0];
                    row["Wholesaler Cost"] = payoff[i, 1];
                    dataTableSolPF.Rows.Add(row);
                }
                
            }
            
        }

       

        /// <summary>
        /// Gives every gene a fresh two-decimal value within its parameter's limits.
        /// </summary>
        private void RandomisePopulation()
        {
            int param;
            for (int sol = 0; sol < populationSize; sol++)
            {
                for (int chromo = 0; chromo < chromoSize; chromo++)
                {
                    param = chromo % numberParams;
                    population[sol, chromo] = GetRandomNumber(lowerLimits[param], upperLimits[param]);
                }
            }
        }

        /// <summary>
        /// Gives (lower − upper)·r + upper, which lies between the limits. Example: lower = 10,
        /// upper = 20, r = 0.25 gives 17.5, then rounded to two decimals.
        /// </summary>
        private double GetRandomNumber(double lower, double upper)
        {
            double randomNumber = ((lower - upper) * random.NextDouble() + upper);
            return Math.Round(randomNumber, 2);
        }

        /// <summary>
        /// Random.Next excludes its upper bound, hence the +1: (0, 5) can return any of 0 to 5.
        /// </summary>
        private int GetRandomNumber(int lower, int upper)
        {
            return random.Next(lower, upper + 1);
        }

        /// <summary>
        /// Stacks the probabilities end to end; probabilities 0.4, 0.4 and 0.2 give the slices [0,
        /// 0.4), [0.4, 0.8) and [0.8, 1.0).
        /// </summary>
        public void SetupRouletteWheel()
        {
            rouletteWheelLower[0] = 0;
            rouletteWheelUpper[0] = probSelection[0];

            for (int i = 1; i < populationSize; i++)
            {
                rouletteWheelLower[i] = rouletteWheelUpper[i - 1];
                rouletteWheelUpper[i] = probSelection[i] + rouletteWheelLower[i];
            }
        }

        public int SpinWheel()
        {
            // Spins the wheel and chooses a solution based on its selection probability
            double selectionNumber = random.NextDouble();
            for (int i = 0; i < populationSize; i++)
            {
                // Slices are half-open, so a draw equal to a boundary belongs to the later
                // solution. If no slice contains the draw, the method returns −1.
                if (selectionNumber >= rouletteWheelLower[i] && selectionNumber < rouletteWheelUpper[i])
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Clears the crossover flags and the pool before Solve refills it for a new generation.
        /// </summary>
        public void InitialiseMatingPool()
        {
            for (int pop = 0; pop < populationSize; pop++)
            {
                doCrossover[pop] = false;
                crossoverStatus[pop] = false;

                for (int chromo = 0; chromo < chromoSize; chromo++)
                {
                    matingPool[pop, chromo] = 0;
                }
            }
        }

        public int GetNumberForCrossover()
        {
            int num = 0;

            for (int sol = 0; sol < populationSize; sol++)
            {
                if (doCrossover[sol])
                    num++;
            }
            return num;
        }

        public void CrossoverPair(int refOne, int refTwo)
        {
            // Uses single point crossover
            int crossoverPoint = GetRandomNumber(0, chromoSize-1);

            double[] tmp1 = new double[chromoSize];
            double[] tmp2 = new double[chromoSize];

            for (int i = 0; i < crossoverPoint; i++)             
            {
                tmp1[i] = matingPool[refOne, i];
                tmp2[i] = matingPool[refTwo, i];
            }

            // Perform crossover
            for (int i = crossoverPoint; i < chromoSize; i++)
            {
                tmp1[i] = matingPool[refTwo, i];
                tmp2[i] = matingPool[refOne, i];
            }

            // Update mating pool
            for (int i = 0; i < chromoSize; i++)
            {
                matingPool[refOne, i] = tmp1[i];
                matingPool[refTwo, i] = tmp2[i];
            }
        }

        /// <summary>
        /// Pairs the flagged solutions in index order, first with second, third with fourth, and so
        /// on.
        /// </summary>
        public void CrossoverMatingPool()
        {
            int numCrossoverSols = GetNumberForCrossover();
            int[] crossoverSols = new int[numCrossoverSols];

            int sol = 0;
            int count = 0;
            while (sol < populationSize)
            {
                if (doCrossover[sol])
                {
                    crossoverSols[count] = sol;
                    count++;
                }
                sol++;
            }

            // Flagged solutions 1, 3 and 4 give the pair (1, 3); solution 4 is left uncrossed.
            if ((numCrossoverSols % 2) != 0)    // No odd numbers, rounds down to nearest even number
                numCrossoverSols--;

            numberCrossovers = numCrossoverSols;

            // Perform crossover
            for (int i = 0; i < numCrossoverSols; i += 2)
            {
                crossoverStatus[crossoverSols[i]] = true;
                crossoverStatus[crossoverSols[i + 1]] = true;

                CrossoverPair(crossoverSols[i], crossoverSols[i + 1]);
            }

        }

        /// <summary>
        /// Replaces one randomly chosen gene with a value drawn within that gene's own limits.
        /// </summary>
        public void MutateChromosome(int sol)
        {
            int chromo = GetRandomNumber(0, chromoSize-1);
            
            matingPool[sol, chromo] = GetRandomNumber(lowerLimits[chromo], upperLimits[chromo]);
        }

        /// <summary>
        /// Each solution independently has a mutationProbability chance of one gene being redrawn.
        /// </summary>
        public void MutateMatingPool()
        {

            for (int sol = 0; sol < populationSize; sol++)
            {
                if (random.NextDouble() < mutationProbability)
                    MutateChromosome(sol);
            }
        }

        /// <summary>
        /// Overwrites the whole population with the mating pool, which ends the generation.
        /// </summary>
        public void UpdatePopulation()
        {
            for (int sol = 0; sol < populationSize; sol++)
            {
                for (int chromo = 0; chromo < chromoSize; chromo++)
                {
                    population[sol, chromo] = matingPool[sol, chromo];
                }
            }
        }

        /// <summary>
        /// Must precede each simulation.Run, because the simulator keeps the values that were last
        /// set.
        /// </summary>
        public void SetupSimulationParameters(int i)
        {
            simulation.SetupRetailerParams(population[i, 0], population[i, 1], population[i, 2]);
            simulation.SetupWholesalerParams(population[i, 3], population[i, 4], population[i, 5]);
        }

        /// <summary>
        /// Runs the simulator once per solution and keeps the raw costs as well as their sums.
        /// </summary>
        public void CalculatePayoffReferences()
        {
            double sum1 = 0;
            double sum2 = 0;

            for (int i = 0; i < populationSize; i++)
            {
                SetupSimulationParameters(i);
                simulation.Run();
                payoff[i, 0] = simulation.GetRetailerTotalCost();

                sum1 = sum1 + payoff[i, 0];

                payoff[i, 1] = simulation.GetWholesalerTotalCost();

                sum2 = sum2 + payoff[i, 1];
            }

            // the mean costs, which CalculatePayoffsNormalised divides by
            payoff1Reference = sum1 / populationSize;
            payoff2Reference = sum2 / populationSize;
        }

        /// <summary>
        /// Costs are rounded to whole units before ranking, so near-equal costs tie and do not
        /// dominate each other.
        /// </summary>
        public void CalculatePayoffs()
        {
            for (int i = 0; i < populationSize; i++)
            {
                SetupSimulationParameters(i);
                simulation.Run();

                payoff[i, 0] = Math.Round(simulation.GetRetailerTotalCost(), 0);
                payoff[i, 1] = Math.Round(simulation.GetWholesalerTotalCost(), 0);
            }
        }

        /// <summary>
        /// Relies on the means set by CalculatePayoffReferences: a mean of 2000 and a cost of 1500
        /// gives 0.75.
        /// </summary>
        public void CalculatePayoffsNormalised()
        {

            for (int i = 0; i < populationSize; i++)
            {
                SetupSimulationParameters(i);

                simulation.Run();

                payoff[i, 0] = simulation.GetRetailerTotalCost() / payoff1Reference;
                payoff[i, 1] = simulation.GetWholesalerTotalCost() / payoff2Reference;
            }
        }

        public int[] GetUnrankedSolutions()
        {
            // Its length is the number still unranked, so it is filled exactly by the loop below.
            int[] index = new int[populationSize - numberRanked];
            int num = 0;
            for (int sol = 0; sol < populationSize; sol++)
            {
                if (isRanked[sol] == false)
                {
                    index[num] = sol;
                    num++;
                }
            }
            return index;
        }

        public void RankSolutions(int rank, int [] index)
        {
            for (int i = 0; i < index.Length; i++)
            {
                isDominated[index[i]] = false;
            }

            for (int i = 0; i < index.Length; i++)
            {
                for (int j = 0; j < index.Length; j++)
                {
                    // Strict dominance on both costs: a solution better on only one cost, or tied
                    // on either, does not dominate. Any finite set therefore has at least one
                    // undominated member, so each call ranks at least one solution.
                    if ((payoff[index[j], 0] < payoff[index[i], 0]) && (payoff[index[j], 1] < payoff[index[i], 1]))
                    {
                        isDominated[index[i]] = true;
                        break;
                    }
                }
            }

            // Every undominated solution in this set gets the same rank and leaves the unranked
            // pool.
            for (int i = 0; i < index.Length; i++)
            {
                if (isDominated[index[i]] == false)
                {
                    numberRanked++;  // Increment the number of solutions which have been ranked
                    isRanked[index[i]] = true;
                    ranking[index[i]] = rank;
                }
            }
        }

        public void RankAllSolutions()
        {
            numberRanked = 0;
            for(int i=0; i<populationSize;i++)
            {
                isRanked[i] = false;
                isDominated[i] = true;
                isDominatedGlobal[i] = true;
            }
            int[] index;

            // Fronts get descending ranks. With four solutions, front {a, b} gets 4, then {c} gets
            // 4 − 2 = 2, then {d} gets 4 − 3 = 1.
            int rank = populationSize - numberRanked;
            while (numberRanked < populationSize)
            {
                index = GetUnrankedSolutions();
                RankSolutions(rank, index);
                rank = populationSize - numberRanked;
            }

            // Only the first front has ranking equal to populationSize.
            for (int i = 0; i < populationSize; i++)
            {
                if (ranking[i] == populationSize)
                {
                    isDominatedGlobal[i] = false;
                }
            }
        }

        /// <summary>
        /// Probability is proportional to rank. Ranks 4, 4, 2 and 1 sum to 11, giving 4/11, 4/11,
        /// 2/11 and 1/11.
        /// </summary>
        public void CalculateSelectionProbabilities()
        {
            double sum = 0;
            for (int sol = 0; sol < populationSize; sol++)
            {
                sum = sum + ranking[sol];
            }
            for (int sol = 0; sol < populationSize; sol++)
            {
                probSelection[sol] = ranking[sol] / sum;
            }
            SetupRouletteWheel();
        }

        /// <summary>
        /// Any gene outside its limits is replaced by a fresh random value within them, not clamped
        /// to the limit.
        /// </summary>
        public void ApplyParameterConstraints()
        {
            for (int sol = 0; sol < populationSize; sol++)
            {
                for (int chromo = 0; chromo < chromoSize; chromo++)
                {
                    if ((matingPool[sol, chromo] < lowerLimits[chromo]) || (matingPool[sol, chromo] > upperLimits[chromo]))
                    {
                        matingPool[sol, chromo] = GetRandomNumber(lowerLimits[chromo], upperLimits[chromo]);
                    }
                }
            }
        }
        /// <summary>
        /// Starts a run from a random population. The references are computed once before the loop,
        /// and each generation is re-evaluated with rounded costs.
        /// </summary>
        public void Solve()
        {
            dataTableSol.Clear();
            dataTableSolPF.Clear();
            RandomisePopulation();
            CalculatePayoffReferences();

            genNumber = 0;
            while (genNumber < numberGenerations)
            {
                if (notify)
                {
                    // Integer percentage: generation 3 of 10 reports 30, and the last generation
                    // reports 90.
                    int progvalue = (genNumber * 100) / numberGenerations;
                    oMgr.UpdateProgressBar(progvalue);
                }

                CalculatePayoffs();
                RankAllSolutions();
                CalculateSelectionProbabilities();
                InitialiseMatingPool();

                for (int sol = 0; sol < populationSize; sol++)
                {
                    // The chosen parent's genes are copied into this pool slot, so one parent can
                    // fill several slots.
                    int roulette = SpinWheel();

                    for (int chromo = 0; chromo < chromoSize; chromo++)
                    {
                        matingPool[sol, chromo] = population[roulette, chromo];
                    }

                    // Only flags the slot here; CrossoverMatingPool does the pairing after the
                    // whole pool is filled.
                    if (random.NextDouble() < crossoverProbability)
                        doCrossover[sol] = true;
                }

                CrossoverMatingPool();
                MutateMatingPool();
                ApplyParameterConstraints();

                // Logs the population that was just evaluated, not the mating pool, so each row's
                // genes match its costs and rank.
                UpdateDataSet();

                if (genNumber == (numberGenerations - 1))
                {
                    ArchiveParetoFront();
                }

                UpdatePopulation();

                

                genNumber++;
            }
            // A missing key gives null, which Convert.ToBoolean turns into false, so the XML file
            // is written only when the setting is true.
            bool writeAllResults = Convert.ToBoolean(ConfigurationSettings.AppSettings["OutputAllResults"]);
            if (writeAllResults)
            {
                dataSet.WriteXml("AllOptimiserResults.xml");
            }
        }

        /// <summary>
        /// Pads single digits with a leading zero: 7 gives "07" and 12 gives "12".
        /// </summary>
        private string FormatTwoDigits(int num)
        {
            StringBuilder str = new StringBuilder();
            if (num < 10)
            {
                str.Append("0");
            }
            str.Append(num);
            return str.ToString(); 
        }

    }
}
