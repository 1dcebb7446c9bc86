namespace SDSWorkshop.Control
{
	using System.Windows.Forms;
	
	using dotnetCHARTING.WinForms;
	using SDSWorkshop.Optimisation;
	using SDSWorkshop.Simulation;
	using SDSWorkshop.GUI;
	
	/// <summary>
	///	GlobalObjects (singleton class) provides access to global references 
	///	(forms, simulation and optimisation objects) that are available to other classes in
	///	the workshop application.
	///	It provides the equivalent of global variables in more conventional 
	///	programming languages.
	/// </summary>
	public class GlobalObjects
	{
		// The static methods below provide a single instance of
		// GlobalObjects which is then shared by all objects that use
		// them.
		public static GlobalObjects instance()
		{
			// The first call builds every simulation and optimisation object; later calls return
			// that same instance.
			if( TheRef == null )
				TheRef = new GlobalObjects();
			return TheRef;
		}

		private static GlobalObjects TheRef = null;	// singleton instance

		// Licence key for the charting controls and references to the forms
		// of the application.
		private string key = "YOUR_DOTNETCHARTING_LICENSE_KEY";
		private CustomerDemand CustD;
		/// <summary>
		/// Each form is null until registered through its Add method; every Get returns null before
		/// that, and the managers cast the result without checking.
		/// </summary>
		private Form MainForm;
		private Form CustDemandForm;
		private Form RetailerSetupForm;
		private Form WholesalerSetupForm;
		private Form RetailerParamsForm;
		private Form WholesalerParamsForm;
		private Form RetailerResultsForm;
		private Form WholesalerResultsForm;
		private Form FullForm;
		private Form ExploreParetoForm;
		// References to the various Simulator objects
		private InitStates InitStatesRef;
		private SimulationInput simInput;
		private SimulationOutput simOutput;
		private Simulator simulator;
		// References to the various Optimise objects
		private Optimiser CurrentOpt;
		private OptimiserOutput OptOutput;



		/// <summary>
		/// Creation order matters: the optimiser, simulation input and simulation output all wrap
		/// the one Simulator, and OptOutput wraps the optimiser created just before it.
		/// </summary>
		private GlobalObjects()		// prevents external instantiation
		{
			CustD = new CustomerDemand();
			simulator = new Simulator(40, 4);
			CurrentOpt = new Optimiser(simulator);
			InitStatesRef = new InitStates();
			simInput = new SimulationInput( InitStatesRef, simulator );
			simOutput = new SimulationOutput( simulator );
			OptOutput = new OptimiserOutput(CurrentOpt);
		}
		/// <summary>
		/// Chart managers assign this to chart.Application before drawing.
		/// </summary>
		public string GetKey()
		{
			return key;
		}
		public void SetCurrentOptimiser(Optimiser o)
		{
			CurrentOpt = o;
		}

		public Optimiser GetCurrentOptimiser()
		{
			return CurrentOpt;
		}

		public SimulationInput GetSimulationInputRef()
		{
			return simInput;
		}
		public OptimiserOutput GetOptimiserOutputRef()
		{
			return OptOutput;
		}
		public Simulator GetSimulatorRef()
		{
			return simulator;
		}
		public SimulationOutput GetSimulationOutputRef()
		{
			return simOutput;
		}
		public CustomerDemand GetCustomerDemandRef()
		{
			return CustD;
		}
		/// <summary>
		/// Forms are stored as Form; callers cast to the concrete type, so registering a different
		/// form type makes that cast throw InvalidCastException.
		/// </summary>
		public void AddMainForm(Form mf)
		{
			MainForm = mf;
		}
		public Form GetMainForm()
		{
			return MainForm;
		}

		public void AddExploreParetoForm(Form pf)
		{
			ExploreParetoForm = pf;
		}
		public Form GetParetoForm()
		{
			return ExploreParetoForm;
		}

		public void AddFullScreenChartForm(Form fsf)
		{
			FullForm = fsf;
		}
		public Form GetFullScreenChartForm()
		{
			return FullForm;
		}

		public void AddRetailerSetupForm(Form rf)
		{
			RetailerSetupForm = rf;
		}
		public Form GetRetailerSetupForm()
		{
			return RetailerSetupForm;
		}

		public void AddRetailerResultsForm(Form rf)
		{
			RetailerResultsForm = rf;
		}
		public Form GetRetailerResultsForm()
		{
			return RetailerResultsForm;
		}

		public void AddWholesalerResultsForm(Form rf)
		{
			WholesalerResultsForm = rf;
		}
		public Form GetWholesalerResultsForm()
		{
			return WholesalerResultsForm;
		}
		public void AddWholesalerSetupForm(Form wf)
		{
			WholesalerSetupForm = wf;
		}
		public Form GetWholesalerSetupForm()
		{
			return WholesalerSetupForm;
		}
		public void AddCustDemandForm(Form cdf)
		{
			CustDemandForm = cdf;
		}
		public Form GetCustDemandForm()
		{
			return CustDemandForm;
		}
		public InitStates GetInitStatesRef()
		{
			return InitStatesRef;
		}
		public void AddRetailerParamsForm(Form rpf)
		{
			RetailerParamsForm = rpf;
		}
		public Form GetRetailerParamsForm()
		{
			return RetailerParamsForm;
		}
		public void AddWholesalerParamsForm(Form wpf)
		{
			WholesalerParamsForm = wpf;
		}
		public Form GetWholesalerParamsForm()
		{
			return WholesalerParamsForm;
		}
	}
}
