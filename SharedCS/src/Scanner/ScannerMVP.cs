using System.Collections.Generic;
using SharedCS.Scanner.Model;
using SharedCS.BaseCounters;
using SharedCS.Scanner.View;
using SharedCS.Locations.Model;
using SharedCS.RegistrationEntry.Model;

namespace SharedCS.Scanner
{
    public class ScannerMVP
    {
        /* Private fields */
        //
        /// <summary>
        /// Mediator (middleman) to the scanner model. 
        /// </summary>
        private Presenter _scannerPres;
		//
		/// <summary>
		/// Friend access to directory stack, used for unit testing.
		/// </summary>
		private DirectoryStack _dirStack;
        //
        /// <summary>
        /// Friend access to data storage for unit testing, so that state data
        /// can be accessed after a run.
        /// </summary>
        private DataStorageCoordinator _dataStorageCoordinator;
		//
		/// <summary>
		/// Friend access to job meta data storage for unit testing, so that job data can be accessed.
		/// </summary>
		private IJobDataAccessor _jobDataAccessor;

        /* Constructors */
        //
        /// <summary>
        /// Initializes an instance of ScannerMVP, setting up the Presenter chain of responsibility using
        /// depedency injection - appropriate constructors on chain.
        /// </summary>
        /// <param name="dataStorageCoordinator">Intermdiate between model and presenter, who holds state.</param>
		/// <param name="jobDataAccessor">Data Storage access to meta data.</param>
		/// <param name="view">Scanner view providing window where background work is initiated.</param>
		/// <param name="statusView">Status view - progress and time taken.</param>
		/// <param name="locsModel">Model that provides access to the locations used to initialise the list of root directories.</param>
		/// <param name="fileFilter">User defined file filter object.</param>
		/// <param name="customCounters">Used by the user defined filtering logic.. tracks /.</param>
		/// <param name="optimiserProcess">Used to plugin file processed logic that is being developed at pace without constraint.</param>
		/// <param name="service">Not clear... suspicion is it contains methods to tell application to exit without interacting with GUI, so for 
		/// programmatic control.</param>
		/// <param name="runAsAService">Running as a service, rather than foreground (interactive) app.</param>
		/// <param name="regProduct">Provides registration data and status.</param>
        public ScannerMVP( DataStorageCoordinator dataStorageCoordinator, 
                           IJobDataAccessor jobDataAccessor,
                           IScanner view,
                           IStatusView statusView,
                           ILocations locsModel,
                           ICustomFileFilter fileFilter,
                           ICustomCounters customCounters,
                           ICustomApplicationProcess optimiserProcess, 
                           IService service,
                           bool runAsAService,
                           IRegisterProduct regProduct,
                           IReportGenerator reportGenerator )
        {
            _dataStorageCoordinator = dataStorageCoordinator;
			_jobDataAccessor = jobDataAccessor;
            // The stack and candidate list share the coordinator instance and the counters
            // dictionary with the presenter.
            DirectoryFilter directoryFilter = new DirectoryFilter();
            _dirStack = new DirectoryStack( _dataStorageCoordinator, directoryFilter);

            Dictionary<string, IFileCounters> fileCounters = new Dictionary<string, IFileCounters>();

            // The coordinator is passed twice, filling two separate parameters.
            CandidateFileList filesCandidateForProcessing = new CandidateFileList( fileFilter, customCounters, 
                _dataStorageCoordinator,  _dataStorageCoordinator, fileCounters);

	        _scannerPres = new Presenter(
                locsModel, 
                _dataStorageCoordinator, 
                jobDataAccessor,
                _dirStack,
                view,
                statusView,
                filesCandidateForProcessing, 
                fileCounters,
                customCounters,
                optimiserProcess,
                service,
                runAsAService,
                regProduct,
                reportGenerator);
        }

		//
		/// <summary>
		/// For unit tests, get access to (presenter/logic layer) at top of ScannerMVP stack.
		/// </summary>
        public Presenter Presenter
        {
            get {
                return _scannerPres;
            }
        }

		//
		/// <summary>
		/// For unit tests, gain access to storage at (model layer) at top of ScannerMVP stack.
		/// </summary>
        public DataStorageCoordinator DataStorageCoordinator
        {
            get {
                return _dataStorageCoordinator;
            }
        }

		//
		/// <summary>
		/// For unit tests, gain access to job meta data, specifically total bytes counter.
		/// </summary>
		public IJobDataAccessor JobDataAccessor
		{
			get
			{
				return _jobDataAccessor;
			}
		}

		//
		/// <summary>
		/// Expose just part of the externally visible logic (presenter and directory stack) to allow unit tests without going full blown
		/// using background workers (multithreaded non-deterministic issues).
		/// </summary>
		/// <param name="rootLocations">List of locations, representing start of depth first search - root locations.</param>
        public void InitialiseDirectories( List<Location> rootLocations)
        {
            _dirStack.InitialiseDirectories( rootLocations);
        }
    }
}
