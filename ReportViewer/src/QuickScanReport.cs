using DevExpress.XtraReports.UI;

namespace ReportViewer
{
    /// <summary>
    /// The quick scan report; its data source is the DataSet of the filtered quick scan XML.
    /// </summary>
    public class QuickScanReport : XtraReport
    {
    }
}
