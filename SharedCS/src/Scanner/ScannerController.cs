using System.Collections.Generic;
using SharedCS.Scanner.Model;
using SharedCS.NETSystemWrappers;
using System;

namespace SharedCS.Scanner
{
    class ScannerController : IScanController, IScannerControllerCallback
    {
        /* Private fields */

        //
        /// <summary>
        /// Used to communicate with storage layer - needed by scan controller to determine
        /// that scan has no work outstanding.
        /// </summary>
        private IDataStorageCoordinator _dataStorageCoordinator;

        //
        /// <summary>
        /// Stores meta data too, at coordinator level.
        /// </summary>
        private IJobDataAccessor _jobDataAccessor;

        //
        /// <summary>
        /// Tracks number of subdirectories that still need to be processed - starts with top
        /// directory - typically C:\
        /// </summary>
        private IDirectoryStack _dirStack;

        //
        /// <summary>
        /// List of files that need to processed and which the scanner will keep updated as it
        /// processes a directory tree.
        /// </summary>
        private ICandidateFileList _fileCandidateList;

        //
        /// <summary>
        /// Callback object - used to report back to presenter rather than passing the logic
        /// that is still in flux in terms of plugging it into the wider application.
        /// Reporting directory information or newly found file paths.
        /// </summary>
        private IPresenter _scanPresenter;

        //
        /// <summary>
        /// List of excluded locations.
        /// </summary>
        private List<PersistedLocation> _excludedLocationsCache = null;
        
        /* Constructors */

        //
        /// <summary>
        /// Initializes a new instance of the ScannerController class, having a position
        /// in the directory tree memory, and holding file list memory.
        /// </summary>
        /// <param name="dataStorageCoordinator">Data storage coordinator providing access to stored data.</param>
        /// <param name="jobDataAccessor">Data storage metya data access, job specific.</param>
        /// <param name="directoryStack">Directory stack defining where we are in the directory tree.</param>
        /// <param name="candidateFileList">List of files for processing.</param>
        /// <param name="presenter">Callback reference, allowing access to presenter, providing
        /// callback for reporting directory tree search progress and found file list.</param>
        public ScannerController(
            IDataStorageCoordinator dataStorageCoordinator,
            IJobDataAccessor jobDataAccessor,
            IDirectoryStack directoryStack,
            ICandidateFileList candidateFileList, 
            Presenter presenter)
        {
            // Store reference to data storage coordinator assigned persistence of 
            // state data.
            _dataStorageCoordinator = dataStorageCoordinator;
            _jobDataAccessor = jobDataAccessor;

            // Store reference to the directory stack, the queue being used to run the app
            // as a depth first search tree algorithm.
            _dirStack = directoryStack;
            
            // Store reference to the list of candidate files to be processed
            // by the app.
            _fileCandidateList = candidateFileList;
        
            // Store reference to the scan presenter - which if callback method signatures
            // where less complex, it would correctly be listed as an argument of type IPresenter,
            // as it is the IPresenterCallback methods that are to be used.
            _scanPresenter = presenter;
        }

        /* Public methods */

        //
        /// <summary>
        /// Perform a complete scan, from start point to finish.
        /// </summary>
        public void DoScan()
        {
            bool isCancelled = false;

            // The exclusion cache is reloaded on every scan, so exclusions changed between runs
            // apply on resume.
            _excludedLocationsCache = null;

            string dirPath = _dirStack.GetNextDirectory();
            NXLogger.LogDebug($"GetNextDirectory return value: {(null != dirPath? dirPath : "<null>")}");

            // A null or empty path from the stack ends the scan.
            while( _scanPresenter.ContinueScanning() && !string.IsNullOrEmpty( dirPath) )
            {
                // Each directory gets its own scanner, which reports back through this
                // controller's callback methods.
                DirectoryScanner scanner = new DirectoryScanner(this);
                long semPrevCount = 0;
                NXLogger.LogDebug($"Scanning directory: {dirPath}");

                UInt64 numCandidateFilesAdded = scanner.ScanDirectory( dirPath);

                if( 0 < numCandidateFilesAdded )
                {
                    // One release per candidate file added; the cast overflows for counts
                    // above Int32.MaxValue.
                    semPrevCount = _scanPresenter.AppSemaphore.Release( (int)numCandidateFilesAdded);
                    NXLogger.LogDebug($"Bumping Semaphore by {numCandidateFilesAdded}, previous count {semPrevCount}");
                }

                // Cancellation is checked only after a directory has been fully reported, so no
                // directory is left half recorded.
                if ( _scanPresenter.IsScanCancellationPending() )
                {
                    isCancelled = true;
                    break;
                }

                dirPath = _dirStack.GetNextDirectory();
                NXLogger.LogDebug($"GetNextDirectory return value: {(null != dirPath? dirPath : "<null>")}");
            }

            // Called on cancellation too, so storage marks the scan finished even when stopped
            // early.
            _dataStorageCoordinator.ScanFinished();

            NXLogger.LogInfo((isCancelled ? "Scanning stopped" : "Finished Scanning"));
        }

//
        /// <summary>
        /// Remove any directories specified as excluded from processing.
        /// </summary>
        /// <param name="listDirectoryInfo">List of TELLETRA directory info objects to paruse to filter
        /// out any of the excluded directories.</param>
        /// <returns>Return list of non-excluded directories.</returns>
        private List<INXDirectoryInfo> RemoveExcludedDirectories( List<INXDirectoryInfo> listDirectoryInfo)
        {
            List<INXDirectoryInfo> filteredDirectories = new List<INXDirectoryInfo>();

            // cache delayed to be taken... to allow unit tests to be able
            // to substitute a mock version of IDataStorageCoordinatorObject.
            if (null == _excludedLocationsCache)
            {
                // Loaded on first use rather than in the constructor, so a test can supply a mock
                // coordinator after construction.
                _excludedLocationsCache = _dataStorageCoordinator.ExcludedLocations;
            }

            foreach (INXDirectoryInfo dirInfo in listDirectoryInfo)
            {
                string path = dirInfo.FullName;
                // An exact string match on the full path: case or trailing separator differences
                // stop a directory being excluded, and only the listed directory is dropped, not a
                // path beneath it.
                PersistedLocation excludedLoc = _excludedLocationsCache.Find( excludedPath => excludedPath.Path == path );
                if ( null == excludedLoc )
                {
                    filteredDirectories.Add(dirInfo);
                }
                else
                {
                    NXLogger.LogInfo($"Excluding directory {excludedLoc.Path}");
                }
            }

            return filteredDirectories;
        }

        /* IScannerControllerCallback implemention */
        //
        /// <summary>
        /// Called from scanner logic to report newly found sub-directories contained in
        /// a given directory in the directory tree.
        /// </summary>
        /// <param name="listDirectoryInfo">List of newly found sub-directories.</param>
        public void foundDirectories(List<INXDirectoryInfo> listDirectoryInfo)
        {
            if( null != listDirectoryInfo)
            {
                listDirectoryInfo = RemoveExcludedDirectories(listDirectoryInfo);

                // Empty lists are not pushed, which saves a call into storage.
                if( 0 < listDirectoryInfo.Count)
                {
                    _dirStack.PushToDirectoryStack(listDirectoryInfo);
                }
            }
        }

        //
        /// <summary>
        /// Called from scanner logic to report newly found files contained in
        /// a given directory in the directory tree.
        /// </summary>
        /// <param name="listFileInfo">List of newly found files.</param>
        public void foundFiles(List<INXFileInfo> listFileInfo)
        {
            if( null != listFileInfo)
            {
                _fileCandidateList.AddToCandidateFileList(listFileInfo);
            }
        }

        public void foundInAccessibleFolder(string path, int win32_error_code)
        {
            string error_message = null;
            // Win32 error 5 is access denied; any other code is recorded as its number.
            if ( (int)SharedCS.Win32FindFiles.Native.ERROR_CODE.ERROR_ACCESS_DENIED ==  win32_error_code)
            {
                error_message = "Inaccessible directory: Access is denied";
            }
            else
            {
                error_message = $"Inaccessible directory: Error code {win32_error_code}";
            }

            _jobDataAccessor.SetJobHandledError( path, error_message);
        }

        //
        /// <summary>
        /// Called from the directory scanner logic to report back to the presenter
        /// the number of directories processed (which could be retunred directly from
        /// the call to ScanDirectory
        /// </summary>
        public UInt64 finishedScanningADirectory()
        {
            NXLogger.LogDebug("Finished scanning a directory");
            return _scanPresenter.finishedScanningADirectory();
        }
    }
}
