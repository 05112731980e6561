/*
 * Declares scan-completion types: a status enum whose first value is 0 and whose others follow as
 * 1 to 3, two summary-text properties, and an interface that returns and resets that status and
 * adds or removes state-notifier delegates.
 */
namespace SharedCS.ScanCompletion
{
	public enum DetailedScanCompleteStatus
	{
		SCAN_INCOMPLETE = 0,
		SCAN_COMPLETE,
		SCAN_ALL_LOCATIONS_INACCESSIBLE,
		SCAN_NO_FILES_FOUND
	} // End enum DetailedScanCompleteStatus.

	public interface IScanCounts
	{
		string SummaryMessageText { get; }

		string SummaryMessageSinglePassText { get; }

	} // End interface IScanCounts.

	public interface  IScanFinaliser
	{
		DetailedScanCompleteStatus DetailedScanCompleteFlag();

		void ResetDetailedScanCompleteFlag();

		void AddStateNotifierDelegate(SharedEvents.StateNotifierDelegate stateNotifier);

		void RemoveStateNotifierDelegate(SharedEvents.StateNotifierDelegate stateNotifier);
	} // End interface IScanFinaliser.
}
