/*
 * Declares counter helpers that test and name long status values, log a string-keyed counter
 * dictionary, and return the status values for a user cancel and a failed read-only restore.
 */
using System.Collections.Generic;
using SharedCS.BaseCounters;

namespace SharedCS.Scanner
{
	public interface ICustomCounters
	{
		bool IsExpectedFailure(long state);

		string GetName(long filteredStatus, bool mapValue, bool getInternalName);

		void LogCounters(Dictionary<string, IFileCounters> counters, bool useLogDebug, bool useSeparators);

		long UserCancelledValue();

		long ReadOnlyRestoreFailedValue();

	} // End interface ICustomCounters.
}
