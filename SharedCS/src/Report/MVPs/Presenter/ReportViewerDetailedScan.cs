/*
 * Shows a detailed scan report by fetching its XML from the model, asking the view which format
 * version it is, then handing the view a reader over that same XML.
 */
using System;
using System.Linq;
using System.IO;

using SharedCS.Report.MVPs.Model;
using NLog;

namespace SharedCS.Report.MVPs.Presenter
{
    public class ReportViewerDetailedScan : IReportViewer
    {
        public void ShowReport(IDetailedScanReports model, string reportName, IViewReport iViewReport)
        {
            string strXML = model.GetReportXML(reportName);
            DetailedScanReportVersion version = iViewReport.detailedReportVersion(strXML);

            StringReader reader = new StringReader(strXML);
            iViewReport.OpenEvaluationReportView(reader, version);

        }

        public bool CanViewReport(string report)
        {
            // Case-sensitive substring test, so "scan_ds" and "options" pass but "DS" fails; a
            // null name throws.
            return report.Contains("ds") || report.Contains("opt");
        }
    }
}
