/*
 * Declares a viewer that shows a named report from a model in a view.
 */
using SharedCS.Report.MVPs.Model;

namespace SharedCS.Report.MVPs.Presenter
{
	public interface IReportViewer
	{
		void ShowReport(IDetailedScanReports model, string reportName, IViewReport iViewReport);

		bool CanViewReport(string report);
	}
}
