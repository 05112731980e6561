/*
 * Declares the scan storage contracts: a coordinator built from seven narrower interfaces, a
 * candidate-file accessor, a job-data recorder and a processing-state enum. Candidate files are
 * taken one at a time and updated by ulong id, either with a state and start time or with a result
 * status, after-size and end time, each time coming from an INowProvider.
 */
using System.Collections.Generic;
using SharedCS.BaseCounters;
using SharedCS.NETSystemWrappers;
using SharedCS.FileTypes;

namespace SharedCS.Scanner.Model
{
	/// <summary>
	/// Repeats every IStorageFileAccessor member and adds GetCandidateFileResults, but does not
	/// inherit that interface, so neither type converts to the other.
	/// </summary>
	public interface ICandidateFileAccessor
	{
		CandidateFile GetNextCandidateFile();

		void SetCandidateFileProcessState(ulong id, ulong state, INowProvider nowProviderStartDateTime);

		void SetCandidateFileProcessedResult(ulong id, ulong opt_status, ulong after_size, INowProvider nowProviderEndDateTime);

		long GetCandidateFileUnproccessedCount();

		bool DidRunFinishMidRun();

		bool FatalExceptionThrown();

		List<InMemoryCandidateFile> GetCandidateFileResults();

		List<ulong> GetProgress();
	}

	/// <summary>
	/// Because it inherits seven interfaces, one implementing object answers file, directory,
	/// counter, candidate-file, file-type and settings calls.
	/// </summary>
	public interface IDataStorageCoordinator : IStorageFileData, IStorageDirectoryData, IStorageCountersData, IStorageFileAccessor, IFileTypesValuesMutable, IFileTypesValuesImmutable, IStorageSettings
	{
		void Clear();

		/// <summary>
		/// Default values are taken from the declaring type at the call site, so LogCounters()
		/// through this interface passes true and false.
		/// </summary>
		void LogCounters(bool useLogDebug = true, bool useSeparators = false);

        /// <summary>
        /// Same name and ulong return as finishedScanningADirectory in IPresenter and
        /// IScannerControllerCallback, apart from the capital F.
        /// </summary>
        ulong FinishedScanningADirectory();

		void DumpCandidatesToCsv();

		void DumpFileCounterTypesToCSV();

		void DumpCountersToCSV();

		void StartNewRun(INowProvider nowProviderStartDatetime);
	}

	public interface IJobDataAccessor
	{
		void EndRun(INowProvider nowProviderEndDatetime, ulong job_status);

		void SetJobEvent(string event_name, INowProvider nowProviderEventDatetime);

		bool IsJobEventNamesSetup();

		void SetUpJobEventNames();

		void SetJobUnhandledError(INowProvider npErrorDateTime, string error_description);

		void SetJobHandledError(string path, string error_description);
    }

	/// <summary>
	/// Values are 0, 1 and 2 in declared order; SetCandidateFileProcessState takes its state as a
	/// ulong rather than as this enum.
	/// </summary>
	public enum ProcessState
	{
		Unprocessed,
		Processing,
		Processed
	}

	/// <summary>
	/// Takes ScannedFileStatus items, whereas ICandidateFileList has a method of the same name
	/// taking INXFileInfo items.
	/// </summary>
	public interface IStorageFileData
	{
		void AddToCandidateFileList(List<ScannedFileStatus> listScannedFileStatus);
	}

	public interface IStorageDirectoryData
	{
		List<PersistedLocation> RootIncludedLocations
		{
			set;
			get;
		}

		List<PersistedLocation> ExcludedLocations
		{
			set;
			get;
		}

		/// <summary>
		/// InitialiseDirectories, GetNextDirectory, PushToDirectoryStack and ScanFinished have the
		/// same signatures as in IDirectoryStack, which this interface does not inherit.
		/// </summary>
		void InitialiseDirectories(List<Location> dirs);

		bool IsScanFinished(bool useCache);

		bool AreAllCandidateFilesProcessed();

		string GetNextDirectory();

		void PushToDirectoryStack(List<INXDirectoryInfo> listDirectoryInfo);

		void ScanFinished();
	}

	public interface IStorageCountersData
	{
		void AddToCounters(Dictionary<string, IFileCounters> counters);
	}

	public interface IStorageFileAccessor
	{
		CandidateFile GetNextCandidateFile();

		void SetCandidateFileProcessState(ulong id, ulong state, INowProvider nowProviderStartDateTime);

		void SetCandidateFileProcessedResult(ulong id, ulong opt_status, ulong after_size, INowProvider nowProviderEndDateTime);

		long GetCandidateFileUnproccessedCount();

		bool DidRunFinishMidRun();

		bool FatalExceptionThrown();

		List<ulong> GetProgress();
	}

	public interface IStorageSettings
	{
		string GetSetting(string key);

		void SetSetting(string key, string value);
	}
}
