/*
 * Declares the report-list view: it loads a string-keyed dictionary, returns the selected names,
 * toggles the open and remove controls, and shows an error or a missing-reports warning.
 */
namespace SharedCS.Report.MVPs.View
{
	public interface IManageReports
	{
		void LoadReportsList(System.Collections.Generic.Dictionary<string, string> reports);

		void ShowReportsView();

		void SetNoReportsLabelToVisible();

		System.Collections.Generic.List<string> GetSelectedReports();

		void EnableOpenReportControl(bool state);

		void EnableRemoveReportControl(bool state);

		void ShowReportError();

		void ShowReportsMissingWarning();
	}
}
