/*
 * Declares a report model contract: list report names, map a list of names to a string-to-string
 * dictionary, fetch a report's XML by filename or through a TextReader, and delete named reports.
 */
namespace SharedCS.Report.MVPs.Model
{
	public interface IDetailedScanReports
	{
		ReportType ReportType { get; }

		System.Collections.Generic.List<string> GetReportsList();

		System.Collections.Generic.Dictionary<string, string> GenerateUserFriendlyReportNames(System.Collections.Generic.List<string> names);

		string GetReportXML(string filename);

		System.IO.TextReader GetOptimizeLiveReportXML();

		void DeleteReports(System.Collections.Generic.List<string> reportsToDelete);
	}

	public enum ReportType
	{
		DetailedScanEvaluation,
		QuickScanUtility,
		ExchangeScan,
	}
}
