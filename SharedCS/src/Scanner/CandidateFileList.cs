/*
 * Sorts a batch of scanned file entries into candidates and non-candidates and hands the results
 * to storage. CandidateFile is a read-only record of an id, a path and an original size.
 * CandidateFileList accepts a file only if it passes the filter given to SetFilter, and the custom
 * filter may then give it a status. Rejected files only add their size to the NonCandidate
 * counter. Each non-empty batch ends by storing the candidates and the counters and starting a
 * fresh counter dictionary.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;


using SharedCS.BaseCounters;
using SharedCS.Scanner.Model;
using SharedCS.NETSystemWrappers;

namespace SharedCS.Scanner {
    public class CandidateFile {
        private ulong _id;
        private string _path;
        private ulong _before_file_size;

        public CandidateFile() {
            _id = 0;
            _path = null;
            _before_file_size = 0;
        }

        public CandidateFile(ulong id, string path) {
            _id = id;
            _path = path;
            _before_file_size = 0;
        }

        public CandidateFile(ulong id, string path, ulong orig_file_size) {
            _id = id;
            _path = path;
            _before_file_size = orig_file_size;
        }

        public ulong ID {
            get {
                return _id;
            }
        }

        public string Path {
            get {
                return _path;
            }
        }

        /// <summary>
        /// True for an instance from the parameterless constructor, and for any instance whose
        /// three values are all zero or null, e.g. new CandidateFile(0, null).
        /// </summary>
        public bool IsNull {
            get {
                return ((ID == 0) && (Path == null) && (OriginalFileSize == 0));
            }
        }

        public ulong OriginalFileSize {
            get {
                return _before_file_size;
            }
        }
    }

    public class CandidateFileList : ICandidateFileList {
        private IFileFilter _fileExtFilter;
        private ICustomFileFilter _customFileFilter;
        private ICustomCounters _customCounters;

        private IStorageFileData _storageFileData;
        private IStorageCountersData _storageCountersData;

        /// <summary>
        /// May be null, in which case no sizes are counted. It is replaced by an empty dictionary
        /// after each batch, so counts never carry over.
        /// </summary>
        private Dictionary<string, IFileCounters> _fileCounters;

        public CandidateFileList(ICustomFileFilter customFilter, ICustomCounters customCounters,
            IStorageFileData storageFileData, IStorageCountersData storageCountersData, Dictionary<string, IFileCounters> fileCounters) {
            _fileExtFilter = null;
            _customFileFilter = customFilter;
            _customCounters = customCounters;
            _storageFileData = storageFileData;
            _storageCountersData = storageCountersData;
            _fileCounters = fileCounters;
        }

        /// <summary>
        /// Creates a group's counter on first use so the indexer below can add to it.
        /// </summary>
        private void AddCounterIfNotExist(string type) {
            if (this._fileCounters != null) {
                if (!_fileCounters.Keys.Contains(type)) {
                    _fileCounters[type] = new FileCounters(type);
                }
            }
        }

        public void AddToCandidateFileList(List<INXFileInfo> listFileInfo) {

            // An empty batch returns before storage is called, so counters are neither flushed nor
            // reset.
            if (listFileInfo.Count == 0)
                return;

            List<ScannedFileStatus> lstScannedFileStatus = new List<ScannedFileStatus>();
            
            foreach (INXFileInfo fileInfo in listFileInfo) {
                // Kept when there is no custom filter.
                long statusCode = (long)FileCounterGroups.Groups.FilterSuccess; //cleared.

                // Until SetFilter is called, every file fails this test and is counted as
                // NonCandidate.
                if ((_fileExtFilter != null) && (_fileExtFilter.UseFile(fileInfo))) {

                    if (_customFileFilter != null) {
                        statusCode = _customFileFilter.FilterStatus(fileInfo);
                    }

                    ScannedFileStatus scannedFileStatus = new ScannedFileStatus(fileInfo, statusCode);
                    lstScannedFileStatus.Add(scannedFileStatus);

                    NXLogger.LogDebug(string.Format("Custom file fileter returned status: {0} for file: {1}", statusCode, fileInfo.FullName));
                } else {
                    AddCounterIfNotExist(FileCounterGroups.Groups.NonCandidate.ToString());
                    if (this._fileCounters != null) {
                        _fileCounters[FileCounterGroups.Groups.NonCandidate.ToString()].AddFileSize(fileInfo.FileSize);
                    }

                    NXLogger.LogDebug(string.Format("UseFile failed for: {0}", fileInfo.FullName));
                }
            }

            // Only candidates go to storage; non-candidates reach it only as sizes through the
            // counters.
            _storageFileData.AddToCandidateFileList(lstScannedFileStatus);

            _storageCountersData.AddToCounters(_fileCounters);
            _fileCounters = new Dictionary<string, IFileCounters>();
        }

        public void SetFilter(IFileFilter filter) {
            _fileExtFilter = filter;
        }
    }
}
