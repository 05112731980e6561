/*
 * Opens report views from a TextReader. detailedReportVersion reads an XML string and returns the
 * version value that OpenEvaluationReportView takes alongside its reader.
 */
using System.IO;

namespace SharedCS.Report
{
    public interface IViewReport
    {
        DetailedScanReportVersion   detailedReportVersion(string strXML);
        void                        OpenEvaluationReportView(TextReader textReader, DetailedScanReportVersion enumReportVersion);
        void                        OpenSinglePassReportView(TextReader textReader);
        void                        OpenQuickScanReportView(TextReader textReader);
        void                        OpenOptimizeLiveReportView(TextReader textReader);
    }
}
