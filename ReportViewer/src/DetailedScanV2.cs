using System;
using DevExpress.XtraReports.UI;

namespace ReportViewer
{
    /// <summary>
    /// The second version of the detailed scan report, also shown as the single pass report.
    /// </summary>
    public class DetailedScanV2 : XtraReport
    {
        /// <summary>
        /// Shared by every instance; the viewer sets it before each use.
        /// </summary>
        public static bool IsSinglePassReport;

        public new Object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {
                base.DataSource = value;
            }
        }
    }
}
