using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using SharedCS.Scanner.Model;
using SharedCS.BaseCounters;
using SharedCS.Scanner.View;
using SharedCS.Locations.Model;
using System.Windows.Forms;
using SharedCS.RegistrationEntry.Model;
using SharedCS.RegistrationEntry;

namespace SharedCS.Scanner
{
    public class Presenter : IPresenter, IPresenterCallback
    {
        /* Private fields */

        //
        /// <summary>
        /// This part of the application is a queue of participants that want to takr 
        /// the next unprocessed file. Used to prevent Main thread from getting too far
        /// ahead of the separate app thread which does the file processing.
        /// </summary>
        private Semaphore _appSemaphore = new Semaphore(0, Int32.MaxValue);

        //
        /// <summary>
        /// Used to talk to the locations data model.
        /// </summary>
        private ILocations _locsModel;

        //
        /// <summary>
        /// Used to talk to storage coordinator.
        /// This object is passed around this way
        /// for the sake of clarity.
        /// </summary>
        private IDataStorageCoordinator _dataStorageCoordinator;

        //
        /// <summary>
        /// Use to talk to job data model.
        /// </summary>
        private IJobDataAccessor _jobDataAccessor;

        /// <summary>
        /// Use to keep track of the next directory to scan.
        /// </summary>
        private IDirectoryStack _dirStack;

        //
        /// <summary>
        /// The main scanner view, told to perform GUI specific
        /// operations.
        /// </summary>
        private IScanner _view;

        //
        /// <summary>
        /// Status view (bar) status of the scan.
        /// </summary>
        private IStatusView _statusView;

        //
        /// <summary>
        /// List of new files found during scanning of the directory tree
        /// and ready to be processed by filetype specific logic.
        /// </summary>
        private ICandidateFileList _candidateFileList;

        //
        /// <summary>
        /// Map of file extension/type to counters.
        /// </summary>
        private Dictionary<string, IFileCounters> _fileCounters;

        /// <summary>
        /// Total bytes counter representing large number of files.
        /// </summary>
        private ICustomCounters _customCounters;

        /// <summary>
        /// Used by the main thread... to tell Main Thread (UI thread) how many things 
        /// have been processed, excluding sub-directories.
        /// </summary>
        private ICustomApplicationProcess _optimiserProcess;
        private IService _service;

        /// <summary>
        /// Set by OnAborted and OnStart pause respectively; both finished handlers read them to
        /// choose between abort, pause and completion.
        /// </summary>
        private bool _aborting;
        private bool _pausing;
        private bool _runAsService;
        /// <summary>
        /// Set only by OnStopService and cleared by OnStart; decides whether an app worker exit
        /// counts as a completed run.
        /// </summary>
        private bool _userStoppedService;
        private IRegisterProduct _regProductModel;

        private IReportGenerator _reportGenerator;

        //
        /// <summary>
        /// Initialises an instance of type Presenter.
        /// </summary>
        /// <param name="candiateFileList">List of candidates for process (files to be processed).</param>
        public Presenter(
            ILocations locsModel,
            IDataStorageCoordinator dataStorageCoordinator,
            IJobDataAccessor jobDataAccessor,
            IDirectoryStack directoryStack,
            IScanner view,
            IStatusView statusView,
            ICandidateFileList candiateFileList,
            Dictionary<string, IFileCounters> fileCounters,
            ICustomCounters customCounters,
            ICustomApplicationProcess optimiserProcess,
            IService service,
            bool runAsService,
            IRegisterProduct regProductModel,
            IReportGenerator reportGenerator)
        {
            _locsModel = locsModel;
            _dataStorageCoordinator = dataStorageCoordinator;
            _jobDataAccessor = jobDataAccessor;
            _dirStack = directoryStack;
            _view = view;
            _statusView = statusView;
            _candidateFileList = candiateFileList;
            _fileCounters = fileCounters;
            _customCounters = customCounters;
            _optimiserProcess = optimiserProcess;
            _service = service;
            _runAsService = runAsService;
            _regProductModel = regProductModel;
            _reportGenerator = reportGenerator;
        }


        public void SetLocations(List<Location> locs)
        {
            _locsModel.SetLocations(locs);
        }


        /// <summary>
        /// Treats a missing about record, an unregistered product or an expired licence as invalid.
        /// </summary>
        private bool IsLicenceValid()
        {
            AboutDetails about;
            _regProductModel.GetAboutDetails(out about, false);
            // About can be null if database error... so perform null checks.
            if (about == null ||
                about.RegistrationStatus == RegStatus.REGSTATUS_INVALID ||
                !about.IsRegistered ||
                about.IsRegistered && about.IsExpired)
            {
                string logMessage = "Service not started as not registered or licence has expired.";

                // Only log app messages if running as service.
                if (_runAsService)
                {
                    NXLogger.LogInfo(logMessage);
                }

                // Log this service event as the user may not be aware that the
                // service is not scanning if this is a service only issue.

                NXEventLogger.LogDetectFatal(logMessage);

                return false;
            }

            return true;
        }

        //
        /// <summary>
        /// Called by GUI click handler for start scan button.
        /// </summary>
        public void OnStart()
        {
            NXLogger.LogTrace("Entering: OnStart()");

            // A service does not scan while the product is unregistered or its licence expired.
            if (_runAsService && !IsLicenceValid())
            {
                return;
            }

            // Flags are reset on every press, including a pause press; the pause branch below sets
            // _pausing again.
            _aborting = false;
            _pausing = false;
            _userStoppedService = false;

            // Before first run, or new run, tell candidate file list that new run
            // has been started and which file extensions to be selected for candidate list.
            FileExtFilter filter = new FileExtFilter(_dataStorageCoordinator.SelectedFileExtensions);
            _candidateFileList.SetFilter(filter);

            // if scanner and application backgroundworkers are not busy -- and also
            // test for completed scan - it must be a new run... start the background
            // worker for scanner and for worker for file processing application.
            if (
                    !_view.IsBackgroundWorkerScanBusy() &&
                    !_view.IsBackgroundWorkerAppBusy() &&
                    _dataStorageCoordinator.IsScanFinished(false) &&
                    0 == _dataStorageCoordinator.GetCandidateFileUnproccessedCount()
                )
            {
				NowProvider now = new NowProvider();
				_dataStorageCoordinator.StartNewRun(now);

                if (!_runAsService)
                {
                    // start 1 second timer, to update UI with position of application
                    // in processing the job
                    _statusView.SetTimerTickHandler(OnTimer);
                    _statusView.StartTimer();

                    // dtermine visiblity of progress bar based on number of directories to test
                    _statusView.SetStatusVisible(true);

                    _statusView.SetStartButtonText("Pause");
                }

                List<Location> rootLocations = _locsModel.GetLocations(); 
                // Roots must be on the stack before the scan worker starts, as DoScan takes its
                // first directory straight away.
                _dirStack.InitialiseDirectories(rootLocations);

                _view.SetBackgroundWorkerOnStartHandler(OnStartScanBackgroundWorker);
                _view.SetBackgroundWorkerOnFinishedHandler(OnFinishedScanBackgroundWorker);
                _view.SetBackgroundWorkerScanCancellation(true);
                _view.RunBackgroundWorkerASync();

                // now start background worker for file processing app - processing files
                // found by scanning directory tree.
                _view.SetBackgroundWorkerAppOnStartHandler(OnStartAppBackgroundWorker);
                _view.SetBackgroundWorkerAppOnFinishedHandler(OnFinishedAppBackgroundWorker);
                _view.SetBackgroundWorkerAppCancellation(true);
                _view.RunBackgroundWorkerAppASync();
            }

            else if (
                        !_view.IsBackgroundWorkerScanBusy() && 
                        !_view.IsBackgroundWorkerAppBusy() &&
                        (!_dataStorageCoordinator.IsScanFinished(false) || 0 < _dataStorageCoordinator.GetCandidateFileUnproccessedCount())
                    )
            {
				NowProvider now = new NowProvider();
				_jobDataAccessor.SetJobEvent(JobEventNames.JobEventName.Resume.ToString(), now);

                if (!_runAsService)
                {
                    _statusView.SetStartButtonText("Pause");
                }

                // Files queued before the pause each need one semaphore count again, because
                // ResetSemaphore replaced the semaphore with a count of zero.
                long numberNotProcessed = _dataStorageCoordinator.GetCandidateFileUnproccessedCount();
                if (0 < numberNotProcessed)
                {
                   // The cast to int overflows for counts above Int32.MaxValue, and Release also
                   // throws if the total would pass that maximum.
                   long semPrevCount = AppSemaphore.Release( (int)numberNotProcessed);
					NXLogger.LogDebug($"Bumping Semaphore by {numberNotProcessed}, previous count {semPrevCount}");
                }

                // The scan worker restarts only if scanning was not finished; otherwise only the
                // file processing worker is needed.
                if (!_dataStorageCoordinator.IsScanFinished(false))
                {
                    _view.SetBackgroundWorkerOnStartHandler(OnStartScanBackgroundWorker);
                    _view.SetBackgroundWorkerOnFinishedHandler(OnFinishedScanBackgroundWorker);
                    _view.SetBackgroundWorkerScanCancellation(true);
                    _view.RunBackgroundWorkerASync();

                    _view.SetBackgroundWorkerAppOnStartHandler(OnStartAppBackgroundWorker);
                    _view.SetBackgroundWorkerAppOnFinishedHandler(OnFinishedAppBackgroundWorker);
                    _view.SetBackgroundWorkerAppCancellation(true);
                    _view.RunBackgroundWorkerAppASync();
                }
                else if (_dataStorageCoordinator.IsScanFinished(false) && 0 < _dataStorageCoordinator.GetCandidateFileUnproccessedCount())
                {
                    _view.SetBackgroundWorkerAppOnStartHandler(OnStartAppBackgroundWorker);
                    _view.SetBackgroundWorkerAppOnFinishedHandler(OnFinishedAppBackgroundWorker);
                    _view.SetBackgroundWorkerAppCancellation(true);
                    _view.RunBackgroundWorkerAppASync();
                }

                if (!_runAsService)
                {
                    // start 1 second timer, to update UI with position of application
                    // in processing the job
                    _statusView.SetTimerTickHandler(OnTimer);
                    _statusView.StartTimer();

                    // dtermine visiblity of progress bar based on number of directories to test
                    _statusView.SetStatusVisible(true);
                }
            }

            else if (_view.IsBackgroundWorkerScanBusy() || _view.IsBackgroundWorkerAppBusy())
            {
				NowProvider now = new NowProvider();
				_jobDataAccessor.SetJobEvent(JobEventNames.JobEventName.Pause.ToString(), now);

                // Both finished handlers see this flag and report a pause rather than a
                // completion.
                _pausing = true;

                if (_view.IsBackgroundWorkerScanBusy())
                    _view.StopBackgroundWorkerScan();

                if (_view.IsBackgroundWorkerAppBusy())
                    _view.StopBackgroundWorkerApp();

                NXLogger.LogInfo("Pause Button pressed...");
            }
        }

        //
        /// <summary>
        /// Called on directory tree search/scan background thread to report back to us the
        /// results from directory scanning.
        /// </summary>
        /// <param name="sender">Standard param to OnStartScanBackongroundWorker call, unused in this context (background scanner
        /// has no need for sender/caller details.</param>
        /// <param name="e">Standard param to OnStartScanBackongroundWorker call, unused in this context (background scanner
        /// has no need for event data details.</param>
		public void OnStartScanBackgroundWorker( object sender, DoWorkEventArgs e)
        {
            NXLogger.LogTrace("Entering: OnStartScanBackgroundWorker(...)");

            ScannerController scanController = new ScannerController( 
                            _dataStorageCoordinator, 
                            _jobDataAccessor, 
                            _dirStack, 
                            _candidateFileList, 
                            this);

            scanController.DoScan();
        }

        //
        /// <summary>
        /// This scan controller in effect finished on its own, therefore clear the scanner
        /// busy state.
        /// </summary>
        /// <param name="sender">Standard param to OnFinishedScanBackongroundWorker call, unused in this context (background scanner
        /// has no need for sender/caller details.</param>
        /// <param name="e">Standard param to OnFinishedScanBackongroundWorker call, unused in this context (background scanner
        /// has no need for event data details.</param>
        public void OnFinishedScanBackgroundWorker(Object sender, RunWorkerCompletedEventArgs e)
        {
            NXLogger.LogTrace("Entering: OnFinishedScanBackgroundWorker(...)");

            if (e.Error != null)
                throw new ApplicationException("Scan background worker unhandled exception.", e.Error);

            // In service mode abort and pause take the completion branch instead, since these
            // flags are checked only when not running as a service.
            if (!_runAsService && ( _aborting || _pausing ))
            {
                NXLogger.LogInfo( $"Scan aborted");

				// Bump semaphore so that file processing finishes (count==1 is the minumum
				// because adding one more file than there are files processed
				// will result in the file processing background worker exiting.
				int numDummyFileAdditions = 1;
				int semPrevCount = AppSemaphore.Release(numDummyFileAdditions);
				NXLogger.LogDebug($"Bumping Semaphore by {numDummyFileAdditions}, previous count {semPrevCount}");

                // dont do post processing cleanup if app background worker still busy - wait until
                // its finished.
                if (!_view.IsBackgroundWorkerAppBusy())
                {
                    if( _aborting )
                    {

                        _statusView.SetStartButtonText("Start");

						NowProvider now = new NowProvider();
						// Ending status 2 is written for an aborted run; the completed path writes
						// 1.
						_jobDataAccessor.EndRun(now, (ulong)JobStatus.RunAborted);
                        _reportGenerator.Generate();
                        ClearData();

                        if (!_runAsService)
						{
							MessageBox.Show("Run aborted: From OnFinishedScanBackgroundWorker");
						}
                    }
                    else if( _pausing )
                    {
                        _statusView.SetStartButtonText("Resume");
                        NXLogger.LogDebug("Report: ");
                        _dataStorageCoordinator.LogCounters(true);

                        // Discards leftover counts, including the extra count released above, so a
                        // resume starts from zero and re-releases one per unprocessed file.
                        ResetSemaphore();

                        if (!_runAsService)
						{
							MessageBox.Show("Run paused: From OnFinishedScanBackgroundWorker");
						}
                    }

                    if (!_runAsService)
                    {
                        // stop 1 second timer, to update processed progress bar of 
                        // application file processing the job
                        _statusView.StopTimer();
                        _statusView.UnsetTimerTickHandler(OnTimer);

                        _statusView.SetStatusVisible(false);
                    }
                }
            }
            else if (!_dataStorageCoordinator.IsScanFinished(false) && !_runAsService)
            {
                MessageBox.Show("Stopped scanning", "Video");
            }
            else
            {
                NXLogger.LogDebug( $"Finished scanning");

				// Bump semaphore so that file processing finishes (count==1 is the minumum
				// because adding one more file than there are files processed 
				// will result in the file processing background worker exiting).
				int numDummyFileAdditions = 1;
				// The extra count lets the file processing worker exit after it has consumed the
				// counts for the real files.
				int semPrevCount = AppSemaphore.Release( numDummyFileAdditions);
				NXLogger.LogDebug($"Bumping Semaphore by {numDummyFileAdditions}, previous count {semPrevCount}");
            }

            _view.UnSetBackgroundWorkerOnStartHandler(OnStartScanBackgroundWorker);
            _view.UnSetBackgroundWorkerOnFinishedHandler(OnFinishedScanBackgroundWorker);
        }

        //
        /// <summary>
        /// Called by GUI click handler for stop scan button.
        /// </summary>
        public void OnAborted( bool isScanWorkerBusy, bool isAppWorkerBusy )
        {
            NXLogger.LogTrace("Entering: OnAborted(...)");

            NXLogger.LogInfo("Run canceled");

            NowProvider now = new NowProvider();
            _jobDataAccessor.SetJobEvent(JobEventNames.JobEventName.Stop.ToString(), now);

            _aborting = true;
            NXLogger.LogInfo("Aborting");

            // With a busy worker, cleanup is left to its finished handler, which sees _aborting;
            // otherwise (a paused run) the run is ended and reported here at once, as the finished
            // handlers do for an abort.
            if ( isScanWorkerBusy || isAppWorkerBusy )
            {
                _view.StopBackgroundWorkerScan();
                _view.StopBackgroundWorkerApp();
            }
            else
            {
                _jobDataAccessor.EndRun(now, (ulong)JobStatus.RunAborted);
                _reportGenerator.Generate();
                ClearData();
                _statusView.SetStartButtonText("Start");
            }
        }
        
        //
        /// <summary>
        /// Called on scanner background thread to determine whethe to continue searching
        /// directory tree, or whether the scan has been cancelled.
        /// </summary>
        /// <returns>True if continue scanning; false if scanning has been cancelled.</returns>
        public bool IsScanCancellationPending()
        {
            return _view.IsBackgroundWorkerScanCancellationPending();
        }

        //
        /// <summary>
        /// Called from ScannerController to report back number of directories
        /// processed.
        /// </summary>
        public ulong finishedScanningADirectory()
        {
            // The count returned here is used as the number of semaphore releases for the
            // directory just scanned.
            return _dataStorageCoordinator.FinishedScanningADirectory();
        }

        /// <summary>
        /// Clears storage and the per type counters that live outside storage, so a following run
        /// starts from zero.
        /// </summary>
        private void ClearData()
        {
            _dataStorageCoordinator.Clear();

            // clear counters on a per filetype basis that are held outside storage logic
            foreach (KeyValuePair<string, IFileCounters> fileTypeCounters in _fileCounters)
            {
                fileTypeCounters.Value.Clear();
            }
        }

        //
        /// <summary>
        /// Called by file processor background worker when background worker is busy
        /// processing candidate file list.
        /// </summary>
        /// <returns></returns>
        public bool IsAppCancellationPending()
        {
            return _view.IsBackgroundWorkerAppCancellationPending();
        }

        //
        /// <summary>
        /// Called by GUI click handler for start scan button.
        /// </summary>
		public void OnStartAppBackgroundWorker(Object sender, DoWorkEventArgs e)
        {
            NXLogger.LogTrace("Entering: OnStartAppBackgroundWorker(...)");

            // Tell WinFile CustomProcessor that user has pressed start, so create WinFile ExtFileSystemManager
            _optimiserProcess.Init(this, _dataStorageCoordinator, _jobDataAccessor, _customCounters, _regProductModel);

            _optimiserProcess.DoCustomProcess();
        }

        //
        /// <summary>
        /// This scan controller in effect finished on its own, therefore clear the scanner
        /// busy state.
        /// </summary>
        public void OnFinishedAppBackgroundWorker(Object sender, RunWorkerCompletedEventArgs e)
        {
            NXLogger.LogTrace("Entering: OnFinishedAppBackgroundWorker(...)");

            if (e.Error != null)
            {
                throw new ApplicationException("Application background work unhandled exception.", e.Error);
            }

            bool isExitServiceType = false;

            // In service mode this always takes the else branch, so a service exit ends the run
            // and may stop the service.
            if (!_runAsService && ( _aborting || _pausing ))
            {
                if (!_view.IsBackgroundWorkerScanBusy())
                {
                    if (_aborting)
                    {
						_statusView.SetStartButtonText("Start");

						NowProvider now = new NowProvider();

						_jobDataAccessor.EndRun(now, (ulong)JobStatus.RunAborted);
                        _reportGenerator.Generate();
						ClearData();

						if (!_runAsService)
						{
							MessageBox.Show("Run aborted: From OnFinishedAppBackgroundWorker");
						}
					}
					else if (_pausing)
					{
						_statusView.SetStartButtonText("Resume");
						NXLogger.LogDebug("Report: ");
						_dataStorageCoordinator.LogCounters(true);

						ResetSemaphore();

						if (!_runAsService)
						{
							MessageBox.Show("Run paused: From OnFinishedAppBackgroundWorker");
						}
					}

                    if (!_runAsService)
                    {
                        // stop 1 second timer, to update processed progress bar of 
                        // application file processing the job
                        _statusView.StopTimer();
                        _statusView.UnsetTimerTickHandler(OnTimer);

                        _statusView.SetStatusVisible(false);
                    }
                }
            }
            else
            {
                // Determine whether need to tell client to exit... ord equally
                // determine whether this state was due to a stop by the user.
                NXLogger.LogDebug( $"_userStoppedService is: {_userStoppedService}");
                isExitServiceType = true;

                // A run counts as complete unless the user stopped the service before scanning
                // finished or the run ended mid-run.
                bool isCompletedRun= false;
                // Determine whether this application file processing background worker is
                // quitting because of a complete run or not.
                if (!_userStoppedService)
                {
                    isCompletedRun = true;
                }
                else if ( _userStoppedService && !_dataStorageCoordinator.DidRunFinishMidRun() 
                    && _dataStorageCoordinator.IsScanFinished(false) )
                {
                     isCompletedRun = true;
                }

                if (isCompletedRun)
                {
					// The file processing queue is empty and scan has finished (maybe due to an abort by the
					// user but signaled by semaphores through the
					// various parts of the application, including within this Application.cs file.

					// Log post-processing status and counters and any post processing
					// status updates such as runtime of the job and status of the
					// job (completed, pause, or abort, or error truncated (errors in registry too long)?

					NowProvider now = new NowProvider();

					// Obvious really, but force the job to be complete in database.
					_jobDataAccessor.EndRun(now, (ulong)JobStatus.RunCompleted);

                    // User feeback... generate simple report.
                    _reportGenerator.Generate();

					// Tell counters to clear down after counter data has been accessed and finalised (total bytes)
					ClearData();
				}

                if (!_runAsService)
                {
                    _statusView.SetStartButtonText("Start");

                    MessageBox.Show("Run completed:");

                    // stop 1 second timer, to update processed progress bar of 
                    // application file processing the job
                    _statusView.StopTimer();
                    _statusView.UnsetTimerTickHandler(OnTimer);

                    _statusView.SetStatusVisible(false);
                }
            }

            _view.UnSetBackgroundWorkerAppOnStartHandler(OnStartAppBackgroundWorker);
            _view.UnSetBackgroundWorkerAppOnFinishedHandler(OnFinishedAppBackgroundWorker);

            // exit the service if requested
            if (isExitServiceType && _runAsService && null != _service)
                _service.Stop();

            // The licence is checked every time the worker finishes, whatever the outcome.
            if (!IsLicenceValid())
            {
                _view.ShowAboutDlg();
            }
        }

        //
        /// <summary>
        /// Called from Application.cs service control methods to signal
        /// that pause event is to be managed and give client the opportunity
        /// to request a pause event.
        /// </summary>
        public void OnStopService()
        {
            _userStoppedService = true;
            if (_view.IsBackgroundWorkerScanBusy())
                _view.StopBackgroundWorkerScan();

            if (_view.IsBackgroundWorkerAppBusy())
                _view.StopBackgroundWorkerApp();

            NXLogger.LogDebug("OnStopService called");
        }

        //
        /// <summary>
        /// Gets a queue of participants that want to take the next candidate file to be processed.
        /// This queue is used to manage the producer/consumer problem where the directory scanner may
        /// be able to test more files resisdent in memory plugging into the memory limit than the app
        /// backgroundworker can process in a given time... 
        /// </summary>
        public Semaphore AppSemaphore
        {
            get { return _appSemaphore; }
        }

        public void ResetSemaphore()
        {
            // Re-instantiate to avoid semaphore count incorrect count; the old one's handle is released.
            _appSemaphore.Dispose();
            _appSemaphore = new Semaphore(0, Int32.MaxValue);
        }

        /// <summary>
        /// 1 second timer tick method, used to update progresss bar GUI to reflect number
        /// of files processed, whilst main thread is processing files.
        /// </summary>
        /// <param name="sender">Source of 1 second timer's event.</param>
        /// <param name="e">Standard C# event arguments</param>
        public void OnTimer(object sender, System.EventArgs e)
        {
            OnTimer();
        }

        /// <summary>
        /// Updates the status text with the number of files processed.
        /// </summary>
        private void OnTimer()
        {
            // Make timer method threadsafe
            object lockThis = new object();
            if (Monitor.TryEnter(lockThis))
            {
                try
                {
                    // Number of files processed as unit 1 upwards and total number of files to process.
                    List<UInt64> progressInfo = _dataStorageCoordinator.GetProgress();
                    // GetProgress must return at least two values, processed first and total
                    // second, or indexing throws.
                    UInt64 numFilesProcessed = progressInfo.ToArray()[0];
                    UInt64 numTotalFilesToProcess = progressInfo.ToArray()[1];

                    string strNumProcessed = null;
                    if (0 == numTotalFilesToProcess)
                    {
                        strNumProcessed = "No files found";
                    }
                    else if (numFilesProcessed < numTotalFilesToProcess)
                    {
                        // Shown as one-based: with 3 of 10 processed the text reads "Processing
                        // file 4 of 10".
                        strNumProcessed = $"Processing file {numFilesProcessed + 1} of {numTotalFilesToProcess}";
                    }
                    else if (numFilesProcessed == numTotalFilesToProcess)
                    {
                        strNumProcessed = $"Processing file {numFilesProcessed} of {numTotalFilesToProcess}";
                    }

                    // If processed exceeds total none of the branches match, and null is passed as
                    // the text.
                    _statusView.SetStatusText(strNumProcessed);
                }
                finally
                {
                    // Ensure that the lock is released.
                    Monitor.Exit(lockThis);
                }
            }
	    }

		//
		/// <summary>
		/// Determine whether to continue scanning.
		/// </summary>
		/// <returns>True if continue scanning or false if stop scanning.</returns>
		public bool ContinueScanning()
        {
            // Always true, so scanning stops only on cancellation or an empty stack.
            return true;
        }
    }
}
