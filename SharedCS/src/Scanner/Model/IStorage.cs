/*
 * Declares a storage contract: settable location lists, a DBConnection, a combined Update, and
 * directory, completion, logging, CSV dump, run and settings calls whose names also appear on
 * IDataStorageCoordinator.
 */
using System.Collections.Generic;
using SharedCS.BaseCounters;
using SharedCS.NETSystemWrappers;
using SharedCS.FileTypes;

namespace SharedCS.Scanner.Model
{
	public interface IStorage : IFileTypesValuesMutable, IFileTypesValuesImmutable
	{
		List<PersistedLocation> RootIncludedLocations
		{
			get;
			set;
		}

		List<PersistedLocation> ExcludedLocations
		{
			get;
			set;
		}

		DBConnection DBConnection
		{
			get;
		}

		/// <summary>
		/// Takes a string stack, scanned file statuses and counters in one call and returns a
		/// ulong; the coordinator interface instead has separate add methods for the last two.
		/// </summary>
		ulong Update(Stack<string> stack, List<ScannedFileStatus> candidateFileList, Dictionary<string, IFileCounters> counters);

		string GetNextDirectory();

		bool IsScanFinished(bool useCache);

		bool AreAllCandidateFilesProcessed();

		void LogCounters(bool useLogDebug = true, bool useSeparators = false);

		void DumpCandidatesToCsv();

		void DumpFileCounterTypesToCSV();

		void DumpCountersToCSV();

		void StartNewRun(INowProvider nowProviderStartDatetime);

		string GetSetting(string key);

		void SetSetting(string key, string value);

		void Clear();
	} // End interface IStorage.
}
