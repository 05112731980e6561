using System.ServiceProcess;
using SharedCS;
using SharedCS.FileTypes;
using SharedCS.Locations.Model;
using SharedCS.Scanner;
using SharedCS.Scanner.Model;
using SharedCS.Scanner.View;
using SharedCS.Settings;

namespace NXServer
{
    /// <summary>
    /// The program run as a Windows service: on start it builds the same parts as the main window,
    /// without a window, and starts a run of the active locations; the scanner's licence check
    /// decides whether it scans.
    /// </summary>
    public class ScannerService : ServiceBase, IService
    {
        public const string Name = "AlsaRaFileServer";

        private BackgroundWorkers _workers;
        private ScannerMVP _scanner;

        public ScannerService()
        {
            ServiceName = Name;
        }

        public IScanner Workers { get { return _workers; } }

        protected override void OnStart(string[] args)
        {
            NXLogger.LogInfo("Service starting");
            AboutAndRegistration about = new AboutAndRegistration(new ResourceAccessor());
            CustomCounters counters = new CustomCounters();
            IStorageCandidateFileAccessor store = new StorageFactory().CreateStorage(StorageFactory.StorageType.DB, counters);
            DataStorageCoordinator storage = new DataStorageCoordinator(store, store);
            JobDataAccessor jobs = new JobDataAccessor(store.DBConnection, counters);
            if (!jobs.IsJobEventNamesSetup())
            {
                jobs.SetUpJobEventNames();
            }

            SettingsModel settings = new SettingsModel();
            FileTypesModel fileTypes = new FileTypesModel();
            ProfilesStore.Load(storage, settings);
            ProfilesStore.Load(storage, fileTypes);
            LocationsModel locations = new LocationsModel(new LocationsPersistence(storage), settings, fileTypes, null);
            RunProfiles runProfiles = new RunProfiles(locations, storage);

            // There is no window: the status view is not used when running as a service, and the
            // About box is not shown.
            _workers = new BackgroundWorkers(() => { });
            _scanner = new ScannerMVP(storage, jobs, _workers, null, locations, new CustomFileFilter(runProfiles), counters,
                                      new OptimiserProcess(runProfiles), this, true, about.Registration, new ReportGenerator(store.DBConnection));

            runProfiles.Prepare();
            _scanner.Presenter.OnStart();
        }

        protected override void OnStop()
        {
            _scanner.Presenter.OnStopService();
            NXLogger.LogInfo("Service stopped");
        }
    }
}
