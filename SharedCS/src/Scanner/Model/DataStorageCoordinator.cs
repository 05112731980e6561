/*
 * Buffers what the scan of one directory produces (child directories, scanned files and per-group
 * counters) and passes the batch to the IStorage in FinishedScanningADirectory, which then empties
 * the buffers. The expected cycle is GetNextDirectory, then the Push/Add calls for that directory,
 * then FinishedScanningADirectory. InMemoryStorage, for one, treats the top of its own stack as
 * the directory just scanned and pops it on each Update. Option properties and settings pass
 * straight through to the IStorage. Candidate file queries go to the ICandidateFileAccessor
 * instead.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using SharedCS.BaseCounters;
using SharedCS.FileTypes;
using SharedCS.NETSystemWrappers;

namespace SharedCS.Scanner.Model {
    public class DataStorageCoordinator : IDataStorageCoordinator {
        private Stack<string> _dirStack;
        private List<ScannedFileStatus> _candidateFileList;
        private Dictionary<string, IFileCounters> _fileCounters;
        private IStorage _iStorage;
        private ICandidateFileAccessor _iCandidateAccessor;

        public List<PersistedLocation> RootIncludedLocations {
            get { return _iStorage.RootIncludedLocations; }
            set { _iStorage.RootIncludedLocations = value; }
        }
        public List<PersistedLocation> ExcludedLocations {
            get { return _iStorage.ExcludedLocations; }
            set { _iStorage.ExcludedLocations = value; }
        }
        public List<ExtensionType> SelectedFileExtensions {
            get { return _iStorage.SelectedFileExtensions; }
            set { _iStorage.SelectedFileExtensions = value; }
        }
        public bool IncludeReadOnlyFiles {
            get { return _iStorage.IncludeReadOnlyFiles; }
            set { _iStorage.IncludeReadOnlyFiles = value; }
        }
        public bool IncludeFilesInZip {
            get { return _iStorage.IncludeFilesInZip; }
            set { _iStorage.IncludeFilesInZip = value; }
        }
        public int ImgOptOlderThan {
            get { return _iStorage.ImgOptOlderThan; }
            set { _iStorage.ImgOptOlderThan = value; }
        }
        public int ImgOptNewerThan {
            get { return _iStorage.ImgOptNewerThan; }
            set { _iStorage.ImgOptNewerThan = value; }
        }

        public DataStorageCoordinator(IStorage storage, ICandidateFileAccessor accessor) { 
            _iStorage = storage;
            _iCandidateAccessor = accessor;
            _dirStack = new Stack<string>();
            _candidateFileList = new List<ScannedFileStatus>();
            ResetFileCounters();
        }

        /// <summary>
        /// Seeds storage with the root directories. The paths are pushed, then the stack is
        /// reversed so dirs[0] ends on top, and it goes to Update with an empty candidate list and
        /// fresh counters. Example: dirs A, B, C are pushed with C on top, and the reversal leaves
        /// A on top of the stack handed to Update.
        /// </summary>
        public void InitialiseDirectories(List<Location> dirs) {
            if (null != _dirStack) { _dirStack.Clear(); }
            if (null != _candidateFileList) { _candidateFileList.Clear(); }
            foreach (Location dir in dirs) {
                _dirStack.Push(dir.Path);
                NXLogger.LogDebug(String.Format("Pushed {0}", dir.Path));
            }
            Stack<string> stack = new Stack<string>();
            for (int cnt = _dirStack.Count; 0 < cnt; cnt--) {
                stack.Push(_dirStack.Pop());
            }
            _dirStack = stack;

            ResetFileCounters();

            _iStorage.Update(_dirStack, _candidateFileList, _fileCounters);

            // Cleared after Update so the roots are not sent again with the first directory's
            // batch.
            _dirStack.Clear();
        }

        /// <summary>
        /// Swaps in a new dictionary rather than clearing the old one, so a dictionary already
        /// handed elsewhere keeps its contents.
        /// </summary>
        private void ResetFileCounters() {
            _fileCounters = new Dictionary<string, IFileCounters>();
        }

        public string GetNextDirectory() {
            return _iStorage.GetNextDirectory();
        }

        /// <summary>
        /// Pushes in reverse list order so listDirectoryInfo[0] ends on top; for example, X, Y
        /// pushes Y then X. Nothing is pushed while _dirStack is null.
        /// </summary>
        public void PushToDirectoryStack(List<INXDirectoryInfo> listDirectoryInfo) {
            if (null != _dirStack) {
                for (int i = listDirectoryInfo.Count - 1; 0 <= i; i--) {
                    _dirStack.Push(listDirectoryInfo[i].FullName);
                    NXLogger.LogDebug(String.Format("Pushed {0}", listDirectoryInfo[i].FullName));
                }
            }
        }
        /// <summary>
        /// Entries are only buffered here; they reach storage with the next
        /// FinishedScanningADirectory.
        /// </summary>
        public void AddToCandidateFileList(List<ScannedFileStatus> listScannedFileStatus) {
            if (null != _candidateFileList) {
                for (int i = 0; i < listScannedFileStatus.Count; i++) {
                    _candidateFileList.Add(listScannedFileStatus[i]);
                    NXLogger.LogDebug(String.Format("Added {0}", listScannedFileStatus[i].NXFileInfo.FullName));
                }
            }
        }
        /// <summary>
        /// Merges a batch by group name. A FileCounters is created for a name not seen since the
        /// last reset, and the entry's total count and size are then passed to it. Nothing is
        /// merged while _fileCounters is null.
        /// </summary>
        public void AddToCounters(Dictionary<string, IFileCounters> counters) {
            foreach (KeyValuePair<string, IFileCounters> entry in counters) {
                if (null != _fileCounters && !_fileCounters.Keys.Contains(entry.Key)) {
                    // grouping not found, first insert so add new
                    _fileCounters[entry.Key] = new FileCounters(entry.Key);
                }
                if (null != _fileCounters && _fileCounters.Keys.Contains(entry.Key)) {
                    // grouping found so update the count and the size values
                    _fileCounters[entry.Key].UpdateFileCount(entry.Value.TotalFileCount);
                    _fileCounters[entry.Key].UpdateFileSize(entry.Value.TotalFileSize);
                }
            }
        }

        public bool IsScanFinished(bool useCache) {
            return _iStorage.IsScanFinished(useCache);
        }

        public bool AreAllCandidateFilesProcessed() {
            return _iStorage.AreAllCandidateFilesProcessed();
        }

        public void ScanFinished() {
            LogDataCount();
            LogCounters();
        }
        /// <summary>
        /// Drops the buffered batch as well as everything held by the storage.
        /// </summary>
        public void Clear() {
            ClearCoordinatorData();
            _iStorage.Clear();
            NXLogger.LogDebug("Persisted data cleared");
            LogDataCount();
        }

        public void DumpCandidatesToCsv() {
            _iStorage.DumpCandidatesToCsv();
        }
        public void DumpCountersToCSV() {
            _iStorage.DumpCountersToCSV();
        }
        public void DumpFileCounterTypesToCSV() {
            _iStorage.DumpFileCounterTypesToCSV();
        }

        private void LogDataCount() {
        }
        public void LogCounters(bool useLogDebug = true, bool useSeparators = false) {
            _iStorage.LogCounters(useLogDebug, useSeparators);
        }

        /// <summary>
        /// Sends the buffered batch to storage and returns the candidate file count that Update
        /// reports. It then clears the buffers so the next directory starts empty.
        /// </summary>
        public ulong FinishedScanningADirectory() {
            ulong candidateFileCount = _iStorage.Update(_dirStack, _candidateFileList, _fileCounters);
            ClearCoordinatorData();
            NXLogger.LogDebug("Data storage updated");
            return candidateFileCount;
        }

        private void ClearCoordinatorData() {
            if (null != _dirStack) { _dirStack.Clear(); }
            if (null != _candidateFileList) { _candidateFileList.Clear(); }
            ResetFileCounters();
        }

        /// <summary>
        /// Candidate file access goes to the accessor rather than to the IStorage; InMemoryStorage
        /// implements both interfaces.
        /// </summary>
        public CandidateFile GetNextCandidateFile() {
            return _iCandidateAccessor.GetNextCandidateFile();
        }

        public void SetCandidateFileProcessState(ulong id, ulong state, INowProvider nowProviderStartDateTime) {
            _iCandidateAccessor.SetCandidateFileProcessState(id, state, nowProviderStartDateTime);
        }

        public void SetCandidateFileProcessedResult(ulong id, ulong opt_status, ulong after_size, INowProvider nowProviderEndDateTime) {
            _iCandidateAccessor.SetCandidateFileProcessedResult(id, opt_status, after_size, nowProviderEndDateTime);
        }

        public long GetCandidateFileUnproccessedCount() {
            return _iCandidateAccessor.GetCandidateFileUnproccessedCount();
        }

        public bool DidRunFinishMidRun() {
            return _iCandidateAccessor.DidRunFinishMidRun();
        }
        public bool FatalExceptionThrown() {
            return _iCandidateAccessor.FatalExceptionThrown();
        }

        public List<ulong> GetProgress() {
            return _iCandidateAccessor.GetProgress();
        }
        public void StartNewRun(INowProvider nowProviderStartDatetime) {
            _iStorage.StartNewRun(nowProviderStartDatetime);
        }
        
        public List<InMemoryCandidateFile> GetCandidateFileResults() {
            return _iCandidateAccessor.GetCandidateFileResults();
        }

        public string GetSetting(string key) {
            return _iStorage.GetSetting(key);
        }
        public void SetSetting(string key, string value) {
            _iStorage.SetSetting(key, value);
        }
    }
}
