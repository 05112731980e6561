using DevExpress.XtraReports.UI;

namespace ReportViewer
{
    /// <summary>
    /// The live report of optimize runs; its data source is the DataSet of the filtered Optimize XML.
    /// </summary>
    public class OptimizeReport : XtraReport
    {
    }
}
