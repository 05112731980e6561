/*
 * Keeps all scan state in memory: a stack of directories still to scan, a list of every scanned
 * file with its filter and process state, merged per-group counters and a key/value settings
 * table. Update takes each directory's batch from the coordinator, replaces the scanned parent
 * directory with its children, and appends the files. The processing side then walks the list
 * through GetNextCandidateFile and the two Set methods, using list indexes as ids. Zip, image-age
 * and database options are fixed and ignore writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Globalization;

using SharedCS.BaseCounters;
using SharedCS.FileTypes;

namespace SharedCS.Scanner.Model {
    public class InMemoryStorage : IStorageCandidateFileAccessor, ICandidateFileAccessor {
        private Stack<string> _dirStack;
        private List<InMemoryCandidateFile> _candidateFileList;
        private Dictionary<string, IFileCounters> _allFileCounters;
        private ICustomCounters _customCounters;

        private List<PersistedLocation> _rootIncludedLocations;
        public List<PersistedLocation> RootIncludedLocations {
            get { return _rootIncludedLocations; }
            set { _rootIncludedLocations = value; }
        }

        private List<PersistedLocation> _excludedLocations;
        public List<PersistedLocation> ExcludedLocations {
            get { return _excludedLocations; }
            set { _excludedLocations = value; }
        }

        private List<ExtensionType> _selectedExtensions;
        public List<ExtensionType> SelectedFileExtensions {
            get { return _selectedExtensions; }
            set { _selectedExtensions = value; }
        }
        private bool _includeReadOnlyFiles;

        public bool IncludeReadOnlyFiles {
            get { return _includeReadOnlyFiles; }
            set { _includeReadOnlyFiles = value; }
        }

        /// <summary>
        /// Fixed to false, zero and null; the setters discard the value.
        /// </summary>
        public bool IncludeFilesInZip { get { return false; } set { } }

        public int ImgOptOlderThan { get { return 0; } set { } }

        public int ImgOptNewerThan { get { return 0; } set { } }

        public DBConnection DBConnection { get { return null; } }

        private Dictionary<string, string> _settings;

        public InMemoryStorage(ICustomCounters customCounters) {
            _customCounters = customCounters;
            _selectedExtensions = new List<ExtensionType>();
            _includeReadOnlyFiles = false;
            _settings = new Dictionary<string, string>();
        }

        /// <summary>
        /// Order matters: the candidate list is created before UpdateFileCounters, whose
        /// LogCounters calls read it. The returned value counts only the files in this batch whose
        /// status is FilterSuccess.
        /// </summary>
        public ulong Update(Stack<string> stack, List<ScannedFileStatus> candidateFileList, Dictionary<string, IFileCounters> counters) {
            UpdateDirectoryStack(stack);
            ulong candidateFileCount = UpdateCandidateFileList(candidateFileList);
            UpdateFileCounters(counters);
            return candidateFileCount;
        }

        private ulong UpdateCandidateFileList(List<ScannedFileStatus> candidateFileList) {
            if (null == _candidateFileList) { _candidateFileList = new List<InMemoryCandidateFile>(); }
            ulong candidateFileCount = 0;
            List<InMemoryCandidateFile> actualList = new List<InMemoryCandidateFile>();
            foreach (ScannedFileStatus file in candidateFileList) {
                // Only FilterSuccess files add to the returned count, but every file in the batch
                // is stored.
                if ((long)FileCounterGroups.Groups.FilterSuccess == file.Status) {
                    candidateFileCount++;
                }
                // Statuses numerically above FilterSuccess are stored as already Processed, so
                // GetNextCandidateFile and the unprocessed count skip them; FilterSuccess and
                // lower stay Unprocessed. Both times start at a zero date written in the same
                // shape as the "u" format used later by the Set methods.
                InMemoryCandidateFile icf = new InMemoryCandidateFile {
                    SizeBefore = file.NXFileInfo.FileSize,
                    Path = file.NXFileInfo.FullName,
                    FilteredState = (ulong)file.Status,
                    ProcessStatus = (ulong)((long)FileCounterGroups.Groups.FilterSuccess < file.Status ? ProcessState.Processed : ProcessState.Unprocessed),
                    AppStatus = 0,
                    SizeAfter = 0,
                    FileStartDatetime = "0001-01-01 00:00:00Z",
                    FileEndDatetime = "0001-01-01 00:00:00Z"
                };
                actualList.Add(icf);
            }

            NXLogger.LogDebug(string.Format("InMemoryStorage candidate files count before update: {0}", _candidateFileList.Count));
            // Appended, never replaced, so entries from earlier directories keep their list index
            // and therefore their id.
            _candidateFileList.AddRange(actualList);
            NXLogger.LogDebug(string.Format("InMemoryStorage candidate files count after update: {0}", _candidateFileList.Count));
            return candidateFileCount;
        }

        private void ResetFileCounters() {
            _allFileCounters = new Dictionary<string, IFileCounters>();
        }

        private void UpdateFileCounters(Dictionary<string, IFileCounters> counters) {
            // Created here if missing, before LogCounters runs, because LogCounters reads
            // _allFileCounters.
            if (null == _allFileCounters) { ResetFileCounters(); }

            NXLogger.LogDebug("InMemoryStorage counters before update...");
            LogCounters();

            // Same merge as the coordinator's AddToCounters: a FileCounters for each new group
            // name, then the batch totals passed to it.
            foreach (KeyValuePair<string, IFileCounters> entry in counters) {
                if (null != _allFileCounters && !_allFileCounters.Keys.Contains(entry.Key)) {
                    // grouping not found, first insert so add new
                    _allFileCounters[entry.Key] = new FileCounters(entry.Key);
                }
                if (null != _allFileCounters && _allFileCounters.Keys.Contains(entry.Key)) {
                    // grouping found so update the count and the size values
                    _allFileCounters[entry.Key].UpdateFileCount(entry.Value.TotalFileCount);
                    _allFileCounters[entry.Key].UpdateFileSize(entry.Value.TotalFileSize);
                }
            }

            NXLogger.LogDebug("InMemoryStorage counters after update...");
            LogCounters();
        }

        /// <summary>
        /// The top entry is taken to be the directory just scanned, the one GetNextDirectory
        /// peeked, and it is popped before its children go on. The incoming stack is emptied into
        /// tempStack, which reverses it. Enumerating tempStack from its top and pushing reverses it
        /// again, so the incoming top ends on top here. Example: incoming X over Y becomes
        /// tempStack Y over X; pushing Y then X leaves X on top. The caller's stack is left empty.
        /// </summary>
        public void UpdateDirectoryStack(Stack<string> stack) {
            // remove parent dir
            if (null == _dirStack) { _dirStack = new Stack<string>(); }
            if (0 != _dirStack.Count) { _dirStack.Pop(); }
            // queue child dirs
            Stack<string> tempStack = new Stack<string>();
            for (int cnt = stack.Count; 0 < cnt; cnt--) {
                tempStack.Push(stack.Pop());
            }
            stack = tempStack;
            foreach (string dir in stack) {
                _dirStack.Push(dir);
            }
        }
        /// <summary>
        /// Rebuilds a report from the candidate list on every call instead of reading stored
        /// totals. Candidate covers every stored entry, and each nonzero AppStatus gets a group
        /// named by the custom counters. The Optimized pair covers processed FilterSuccess entries
        /// with AppStatus 0, and NonCandidate is copied from the merged counters or set to zero. It
        /// needs _candidateFileList and _allFileCounters to exist, which Update ensures.
        /// </summary>
        public void LogCounters(bool useLogDebug = true, bool useSeparators = false) {
            Dictionary<string, IFileCounters> counters = new Dictionary<string, IFileCounters>();
            // calculate file counts
            ulong candidateCnt = (ulong)_candidateFileList.Count();
            // Sizes are summed as long and cast back to ulong.
            ulong candidateTotalSize = (ulong)_candidateFileList.Sum(x => (long)x.SizeBefore);
            string candidateName = FileCounterGroups.Groups.Candidate.ToString();
            counters[candidateName] = new FileCounters(candidateName);
            counters[candidateName].UpdateFileCount(candidateCnt);
            counters[candidateName].UpdateFileSize(candidateTotalSize);
            // calc subcounters
            var appStatuses = _candidateFileList.Select(x => x.AppStatus).Distinct();
            Dictionary<long, string> appStatusNames = new Dictionary<long, string>();
            // With no custom counters no names are looked up, so no per-status groups are
            // reported.
            foreach (ulong appStatus in appStatuses) {
                if (null != _customCounters) { 
                    appStatusNames[(long)appStatus] = _customCounters.GetName((long)appStatus, false, false); }
            }
            foreach (KeyValuePair<long, string> entry in appStatusNames) {
                // AppStatus 0 covers both successes and files not yet processed, so it is left out
                // here; the Optimized counters below count its processed candidates.
                if (entry.Key != 0) {
                    List<InMemoryCandidateFile> optResults =
                        _candidateFileList.Where(x => (long)x.AppStatus == entry.Key).ToList();
                    ulong count = (ulong)optResults.Count();
                    ulong totalSize = (ulong)optResults.Sum(x => (long)x.SizeBefore);
                    counters[entry.Value] = new FileCounters(entry.Value);
                    counters[entry.Value].UpdateFileCount(count);
                    counters[entry.Value].UpdateFileSize(totalSize);
                }
            }
            // calc files successfully processed
            List<InMemoryCandidateFile> succeeded = _candidateFileList.Where(x => (ulong)FileCounterGroups.Groups.FilterSuccess == x.FilteredState && (ulong)ProcessState.Processed == x.ProcessStatus && x.AppStatus == 0).ToList();
            // The before and after groups share the same count; only their sizes differ. Example:
            // two such files of 100 and 50 bytes shrunk to 80 and 30 give a count of 2, a before
            // size of 150 and an after size of 110.
            ulong optAfterCnt = (ulong)succeeded.Count();
            ulong optBeforeSize = (ulong)succeeded.Sum(x => (long)x.SizeBefore);
            ulong optAfterSize = (ulong)succeeded.Sum(x => (long)x.SizeAfter);
            counters["OptimizedAfterCounts"] = new FileCounters("OptimizedAfterCounts");
            counters["OptimizedAfterCounts"].UpdateFileCount(optAfterCnt);
            counters["OptimizedAfterCounts"].UpdateFileSize(optAfterSize);
            counters["OptimizedBeforeCounts"] = new FileCounters("OptimizedBeforeCounts");
            counters["OptimizedBeforeCounts"].UpdateFileCount(optAfterCnt);
            counters["OptimizedBeforeCounts"].UpdateFileSize(optBeforeSize);
            // calc non-candidates
            string nonCandidateName = FileCounterGroups.Groups.NonCandidate.ToString();
            // NonCandidate cannot be derived from the list, so it comes from the merged counters.
            // It reads zero until a batch carrying that group arrives.
            if (_allFileCounters.ContainsKey(nonCandidateName)) {
                IFileCounters nonCandidateCounter = _allFileCounters[nonCandidateName];
                ulong nonCandidateSize = nonCandidateCounter.TotalFileSize;
                ulong nonCandidateCount = nonCandidateCounter.TotalFileCount;
                counters[nonCandidateName] = new FileCounters(nonCandidateName);
                counters[nonCandidateName].UpdateFileCount(nonCandidateCount);
                counters[nonCandidateName].UpdateFileSize(nonCandidateSize);
            } else {
                counters[nonCandidateName] = new FileCounters(nonCandidateName);
                counters[nonCandidateName].UpdateFileCount(0);
                counters[nonCandidateName].UpdateFileSize(0);
            }
            
            if (null != _customCounters && 0 < counters.Count) {
                _customCounters.LogCounters(counters, useLogDebug, useSeparators);
            }
        }
        /// <summary>
        /// Peeks without popping, so the directory stays on top until the next Update pops it as
        /// the scanned parent. Returns null when nothing is left.
        /// </summary>
        public string GetNextDirectory() {
            if (null != _dirStack && 0 < _dirStack.Count) {
                string dir = _dirStack.Peek();
                NXLogger.LogDebug($"Peeked {dir}");
                return dir;
            }
            return null;
        }

        /// <summary>
        /// useCache is not read; the scan counts as finished once the stack is empty or was never
        /// created.
        /// </summary>
        public bool IsScanFinished(bool useCache) {
            bool finishedScan = (null != _dirStack) ? 0 == _dirStack.Count : true;
            NXLogger.LogDebug($"IsScanFinished: {finishedScan}");
            return finishedScan;
        }
        
        /// <summary>
        /// True when no entry is left in a state other than Processed.
        /// </summary>
        public bool AreAllCandidateFilesProcessed() {
            return !DidRunFinishMidRun();
        }

        public void Clear() {
            ResetFileCounters();
            if (null != _candidateFileList) { _candidateFileList.Clear(); }
            if (null != _dirStack) { _dirStack.Clear(); }
        }

        /// <summary>
        /// Writes Candidates.csv beside the executing assembly, replacing any existing file. The
        /// opt_status column holds a name from GetOptStatusName rather than the number.
        /// </summary>
        public void DumpCandidatesToCsv() {
            string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string outputFilePath = Path.Combine(assemblyFolder, "Candidates.csv");
            StreamWriter sw = new StreamWriter(outputFilePath);
            using (sw) {
                sw.WriteLine("id,file_size,path,filtered_state,process_status,opt_status,after_size,start_datetime,end_datetime");
                if (null != _candidateFileList) {
                    for (int i = 0; i < _candidateFileList.Count; i++) {
                        InMemoryCandidateFile icf = _candidateFileList[i];
                        // The id written is the list index, which matches the id given out by
                        // GetNextCandidateFile. Paths are quoted, as they may hold commas.
                        ulong id = (ulong)i;
                        ulong sizebefore = icf.SizeBefore;
                        string path = "\"" + icf.Path.Replace("\"", "\"\"") + "\"";
                        ulong filteredstate = icf.FilteredState;
                        ulong processstatus = icf.ProcessStatus;
                        ulong appstatus = icf.AppStatus;
                        string optstatus = GetOptStatusName(processstatus, appstatus);
                        ulong sizeafter = icf.SizeAfter;
                        string filestartdatetime = icf.FileStartDatetime;
                        string fileendatetime = icf.FileEndDatetime;
                        sw.WriteLine(id + "," + sizebefore + "," + path + "," + filteredstate + "," + processstatus + "," + optstatus + "," + sizeafter + "," + 
                            filestartdatetime + "," + fileendatetime);
                    }
                }
            }
        }

        public void DumpCountersToCSV() {
        }

        public void DumpFileCounterTypesToCSV() {}

        /// <summary>
        /// Searches from index 0 for the first entry not Processed, so ids are list indexes. When
        /// none is left it returns id 0 with a null path, so the path, not the id, separates an
        /// empty result from the entry at index 0.
        /// </summary>
        public CandidateFile GetNextCandidateFile() {
            string nextCandidateFilePath = null;
            ulong nextCandidateFileId = 0;
            ulong nextCandidateFileSizeBefore = 0;
            if (null != _candidateFileList) { // next unprocessed candidate file
                for (int i = 0; i < _candidateFileList.Count; i++) {
                    if ((ulong)ProcessState.Processed != _candidateFileList[i].ProcessStatus) {
                        nextCandidateFileId = (ulong)i;
                        nextCandidateFilePath = _candidateFileList[i].Path;
                        nextCandidateFileSizeBefore = _candidateFileList[i].SizeBefore;
                        break; // must break out after first candidate found!
                    }
                }
            }
            return new CandidateFile(nextCandidateFileId, nextCandidateFilePath, nextCandidateFileSizeBefore);
        }

        /// <summary>
        /// id is a list index, and one outside the list makes the indexer throw. The provider is
        /// dereferenced without a null check, unlike in SetCandidateFileProcessedResult. The "u"
        /// format gives the same yyyy-MM-dd HH:mm:ssZ shape as the default times.
        /// </summary>
        public void SetCandidateFileProcessState(ulong id, ulong state, INowProvider nowProviderStartDateTime) {
            if (null != _candidateFileList) {
                InMemoryCandidateFile icf = _candidateFileList[(int)id];
                icf.ProcessStatus = state;
                DateTime now = nowProviderStartDateTime.Now;
                now = now.ToUniversalTime();
                icf.FileStartDatetime = now.ToString("u", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Marks the entry Processed whatever its earlier state, so it drops out of
        /// GetNextCandidateFile. A null provider leaves the end time at its default.
        /// </summary>
        public void SetCandidateFileProcessedResult(ulong id, ulong opt_status, ulong after_size, INowProvider nowProviderEndDateTime) {
            if (null != _candidateFileList) {
                InMemoryCandidateFile icf = _candidateFileList[(int)id];
                icf.AppStatus = opt_status;
                icf.SizeAfter = after_size;
                icf.ProcessStatus = (ulong)ProcessState.Processed;
                if (null != nowProviderEndDateTime) {
                    DateTime now = nowProviderEndDateTime.Now;
                    now = now.ToUniversalTime();
                    icf.FileEndDatetime = now.ToString("u", CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Counts every entry not Processed. Filtered-out files were stored as Processed, so only
        /// entries with FilterSuccess or lower statuses can count.
        /// </summary>
        public long GetCandidateFileUnproccessedCount() {
            long cnt = 0;
            if (null == _candidateFileList) { return cnt; }
            foreach (InMemoryCandidateFile icf in _candidateFileList) {
                if ((ulong)ProcessState.Processed != icf.ProcessStatus) {
                    cnt++;
                }
            }
            return cnt;
        }

        public bool DidRunFinishMidRun() {
            return 0 < GetCandidateFileUnproccessedCount();
        }

        public bool FatalExceptionThrown() {
            return false;
        }
        /// <summary>
        /// Returns [processed, total] for FilterSuccess entries only. Example: three such entries
        /// with one Processed give [1, 3].
        /// </summary>
        public List<ulong> GetProgress() {
            List<ulong> results = new List<ulong>();
            ulong numFilteredTotal = 0;
            ulong numFilteredProcessed = 0;
            if (null != _candidateFileList) {
                foreach (InMemoryCandidateFile icf in _candidateFileList) {
                    if ((ulong)FileCounterGroups.Groups.FilterSuccess == icf.FilteredState) { // candidate
                        numFilteredTotal++;
                    }
                    if ((ulong)FileCounterGroups.Groups.FilterSuccess == icf.FilteredState && (ulong)ProcessState.Processed == icf.ProcessStatus) {
                        numFilteredProcessed++;
                    }
                }
            }
            results.Add(numFilteredProcessed);
            results.Add(numFilteredTotal);
            return results;
        }

        public void StartNewRun(INowProvider nowProviderStartDatetime) {
        }

        /// <summary>
        /// On a processed entry, AppStatus 0 reads as Success and any other value is named by the
        /// custom counters. Unprocessed entries read NotProcessed whatever their AppStatus.
        /// </summary>
        private string GetOptStatusName(ulong process_status, ulong opt_status) {
            string optStatusName = null;
            if ((ulong)ProcessState.Processed == process_status) {
                if (0 == opt_status) {
                    optStatusName = "Success";
                } else {
                    optStatusName = _customCounters.GetName((long)opt_status, false, false);
                }
            } else {
                optStatusName = "NotProcessed";
            }
            return optStatusName;
        }
        
        /// <summary>
        /// Returns the live list, not a copy, so changes made by the caller change this storage. It
        /// is null before the first Update.
        /// </summary>
        public List<InMemoryCandidateFile> GetCandidateFileResults() {
            return _candidateFileList;
        }

        /// <summary>
        /// A missing key makes the Dictionary indexer throw KeyNotFoundException rather than return
        /// null.
        /// </summary>
        public string GetSetting(string key) {
            return _settings[key];
        }
        /// <summary>
        /// Overwrites any existing value for the key.
        /// </summary>
        public void SetSetting(string key, string value) {
            _settings[key] = value;
        }
    }
}
