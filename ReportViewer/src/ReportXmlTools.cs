using System.IO;

namespace ReportViewer
{
    /// <summary>
    /// Runs a report's XML through the filters its report kind needs, so the DataSet read from the
    /// result holds the derived tables and localised names.
    /// </summary>
    public static class ReportXmlTools
    {
        /// <summary>
        /// DetailedScan reports (evaluation and single pass) only need their LocalisableString keys
        /// replaced; they carry Before, After and Reclaimed themselves.
        /// </summary>
        public static TextReader ProcessEvaluationReportXml(TextReader reader)
        {
            return new XmlStringLocaliser(typeof(DetailedScanReportStrings)).ProcessXml(reader);
        }

        /// <summary>
        /// Optimize reports get a LastThirtyDaily list and a ReclaimedBreakDown per file type.
        /// </summary>
        public static TextReader ProcessOptimizeReportXml(TextReader reader)
        {
            TextReader last30Days = new XmlFilterOptimizedReportLast30Days().ProcessXml(reader);
            return new XmlFilterOptimizedReportReclaimedBreakDown().ProcessXml(last30Days);
        }

        /// <summary>
        /// Quick scan reports get the SupportedFiles totals first, because that filter looks for the
        /// DataOverviewSupportedFiles key that the localiser then replaces.
        /// </summary>
        public static TextReader ProcessQuickScanReportXml(TextReader reader)
        {
            TextReader supportedFiles = new XmlFilterSupportedFiles().ProcessXml(reader);
            return new XmlStringLocaliser(typeof(DetailedScanReportStrings)).ProcessXml(supportedFiles);
        }
    }
}
