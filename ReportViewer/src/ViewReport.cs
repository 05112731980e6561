/*
 * Opens print previews for several scan and optimisation reports built from XML. Each public Open
 * method creates a report object, sends the incoming XML through a ReportXmlTools step, loads the
 * result into a DataSet that becomes the report's data source, and passes a ReportPrintTool to
 * ReportCommon, which locks down the preview toolbar and hides a fixed set of commands. Any
 * exception during that sequence shows a message box and the preview is skipped. The preview
 * itself is opened outside the try block. detailedReportVersion picks the detailed layout for
 * OpenEvaluationReportView by looking for tags in the raw XML.
 */
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using SharedCS.Report;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ReportViewer
{
    public class ViewReport : IViewReport
    {
        /// <summary>
        /// Handler that ReportCommon attaches to the preview form. It runs on every visibility
        /// change and turns off quick customisation and the drag borders of the bars at indexes 0
        /// and 2, so the bar manager must hold at least three bars when it fires.
        /// </summary>
        private static void PreviewFormEx_VisibleChanged(object sender, EventArgs e)
        {
            ((PrintPreviewFormEx)sender).PrintBarManager.AllowQuickCustomization = false;
            ((PrintPreviewFormEx)sender).PrintBarManager.Bars[2].OptionsBar.DrawDragBorder = false;
            ((PrintPreviewFormEx)sender).PrintBarManager.Bars[0].OptionsBar.DrawDragBorder = false;
        }

        public void OpenOptimizeLiveReportView(TextReader xmlReader)
        {
            OptimizeReport report = new OptimizeReport();
            // Turned off before the preview opens, so exporting from the preview does not first
            // show the export options dialog.
            report.ExportOptions.PrintPreview.ShowOptionsBeforeExport = false;
            DataSet dataSet = new DataSet();
            // Stays true unless the catch runs. It gates the preview call, which sits outside the
            // try, so an exception from the dialog itself is not turned into the failure message.
            bool isReportGenerationOk = true;

            try
            {
                TextReader reader = ReportXmlTools.ProcessOptimizeReportXml(xmlReader);
                // DataSet.ReadXml reads the rewritten text from ReportXmlTools, not the caller's
                // reader.
                dataSet.ReadXml(reader);
                report.DataSource = dataSet;

                ReportPrintTool printTool = new ReportPrintTool(report);
                ReportCommon(printTool);
            }
            catch
            {
                // Catches every exception type, from XML rewriting through print tool setup, and
                // shows one fixed resource message without the exception's details.
                XtraMessageBox.Show(Properties.Resources.UIOptimizedReportFailure);
                isReportGenerationOk = false;
            }

            if (isReportGenerationOk)
            {
                report.ShowPreviewDialog();
            }
        }

        public void OpenSinglePassReportView(TextReader xmlReader)
        {
            DetailedScanV2 report = new DetailedScanV2();
            report.ExportOptions.PrintPreview.ShowOptionsBeforeExport = false;
            // IsSinglePassReport is static, so it is shared by all DetailedScanV2 instances. This
            // method sets it to true, OpenEvaluationReportView sets it to false for Version_2, and
            // whichever ran last decides its value.
            DetailedScanV2.IsSinglePassReport = true;
            // The same title is used as the display name and as the PDF document title.
            report.DisplayName = Properties.Resources.SinglePassReportTitle;
            report.ExportOptions.Pdf.DocumentOptions.Title = Properties.Resources.SinglePassReportTitle;

            DataSet dataSet = new DataSet();
            bool isReportGenerationOk = true;

            try
            {
                TextReader reader = ReportXmlTools.ProcessEvaluationReportXml(xmlReader);

                dataSet.ReadXml(reader);
                report.DataSource = dataSet;

                ReportPrintTool printTool = new ReportPrintTool(report);
                ReportCommon(printTool);
            }
            catch
            {
                XtraMessageBox.Show(Properties.Resources.UIEvaluationReportFailure);
                isReportGenerationOk = false;
            }

            if (isReportGenerationOk)
            {
                report.ShowPreviewDialog();
            }
        }

        public void OpenEvaluationReportView(TextReader xmlReader, DetailedScanReportVersion enumReportVersion)
        {
            // report stays null when the version is neither Version_1 nor Version_2, for example
            // Version_Unknown from detailedReportVersion.
            XtraReport report = null;
            if (enumReportVersion == DetailedScanReportVersion.Version_1)
            {
                report = new DetailedScan();
            }
            else if (DetailedScanReportVersion.Version_2 == enumReportVersion)
            {
                report = new DetailedScanV2();
                DetailedScanV2.IsSinglePassReport = false;
            }

            DataSet dataSet = new DataSet();

            bool isReportGenerationOk = true;
            try
            {
                TextReader reader = ReportXmlTools.ProcessEvaluationReportXml(xmlReader);
                dataSet.ReadXml(reader);
                // The version check is repeated so that each cast matches the type created above.
                if (enumReportVersion == DetailedScanReportVersion.Version_1)
                {
                    ((DetailedScan)report).DataSource = dataSet;
                }
                else if (DetailedScanReportVersion.Version_2 == enumReportVersion)
                {
                    ((DetailedScanV2)report).DataSource = dataSet;
                }
                ReportPrintTool printTool = new ReportPrintTool(report);
                ReportCommon(printTool);
                report.ExportOptions.PrintPreview.ShowOptionsBeforeExport = false;
            }
            catch
            {
                XtraMessageBox.Show(Properties.Resources.UIEvaluationReportFailure);
                isReportGenerationOk = false;
            }

            if (isReportGenerationOk)
            {
                report.ShowPreviewDialog();
            }
        }


        public void OpenQuickScanReportView(TextReader xmlReader)
        {
            QuickScanReport report = new QuickScanReport();
            report.ExportOptions.PrintPreview.ShowOptionsBeforeExport = false;
            DataSet dataSet = new DataSet();

            bool isReportGenerationOk = true;
            try
            {
                TextReader reader = ReportXmlTools.ProcessQuickScanReportXml(xmlReader);
                dataSet.ReadXml(reader);
                report.DataSource = dataSet;

                ReportPrintTool printTool = new ReportPrintTool(report);
                ReportCommon(printTool);
            }
            catch (Exception exception)
            {
                // Unlike the other Open methods, this one shows a literal message followed by the
                // exception's Message.
                XtraMessageBox.Show("Failed to generate quick scan report: " + exception.Message);
                isReportGenerationOk = false;
            }

            if (isReportGenerationOk)
            {
                // Show the report's preview. 
                report.ShowPreviewDialog();
            }
        }

        // Return True if the Arial Unicode MS font is installed on the system otherwise return False.
        private bool allowPDFExport()
        {
            string fontFamilyName = "Arial Unicode MS";
            float emSize = 12;
            using (Font testFont = new Font(fontFamilyName, emSize, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                // When the family is not installed, System.Drawing substitutes another family, so
                // Name differs from the requested name and this returns false. The using block
                // disposes the test font in both cases.
                return testFont.Name == fontFamilyName;
            }
        }

        /// <summary>
        /// Uses a plain substring test on the raw XML, and the first test that matches wins. Text
        /// holding both tags yields Version_1, and text with neither tag yields Version_Unknown.
        /// For example, text containing only &lt;DetailedScan2&gt; fails the first test, because
        /// the name is followed by 2 rather than &gt;, and returns Version_2.
        /// </summary>
        public DetailedScanReportVersion detailedReportVersion(string xml)
        {
            DetailedScanReportVersion reportVersion = DetailedScanReportVersion.Version_Unknown;
            if (xml.Contains("<DetailedScan>"))
            {
                reportVersion = DetailedScanReportVersion.Version_1;
            }
            else if (xml.Contains("<DetailedScan2>"))
            {
                reportVersion = DetailedScanReportVersion.Version_2;
            }
            return reportVersion;
        }

        /// <summary>
        /// Shared setup for every Open method, called after the data source is set: it hooks the
        /// preview form's toolbar handler and hides commands on the print tool's printing system.
        /// </summary>
        private void ReportCommon(ReportPrintTool pt)
        {
            // Attached before the form is shown, so the bar changes take effect when it first
            // becomes visible.
            pt.PreviewForm.VisibleChanged += PreviewFormEx_VisibleChanged;
            PrintingSystemBase pSystem = pt.PrintingSystem;

            // Commands hidden in every report preview, given by their numeric values.
            PrintingSystemCommand[] hiddenActions = new PrintingSystemCommand[]
            {
            (PrintingSystemCommand)26,
            (PrintingSystemCommand)4,
            (PrintingSystemCommand)24,
            (PrintingSystemCommand)22,
            (PrintingSystemCommand)23,
            (PrintingSystemCommand)60,
            (PrintingSystemCommand)7,
            (PrintingSystemCommand)65,
            (PrintingSystemCommand)59,
            (PrintingSystemCommand)58,
            (PrintingSystemCommand)32,
            (PrintingSystemCommand)38,
            (PrintingSystemCommand)33,
            (PrintingSystemCommand)34,
            (PrintingSystemCommand)35,
            (PrintingSystemCommand)39,
            (PrintingSystemCommand)32,
            (PrintingSystemCommand)31,
            (PrintingSystemCommand)43,
            (PrintingSystemCommand)44,
            (PrintingSystemCommand)42,
            (PrintingSystemCommand)45,
            (PrintingSystemCommand)46,
            (PrintingSystemCommand)49,
            (PrintingSystemCommand)64,
            (PrintingSystemCommand)10,
            (PrintingSystemCommand)8,
            (PrintingSystemCommand)71,
            (PrintingSystemCommand)18,
            (PrintingSystemCommand)21,
            (PrintingSystemCommand)16,
            (PrintingSystemCommand)17,
            (PrintingSystemCommand)13,
            (PrintingSystemCommand)11,
            (PrintingSystemCommand)12
            };

            foreach (PrintingSystemCommand command in hiddenActions)
            {
                // A command that is already at CommandVisibility.None is left as it is, so only
                // visible commands are changed.
                if (pSystem.GetCommandVisibility(command) != CommandVisibility.None)
                {
                    pSystem.SetCommandVisibility(command, CommandVisibility.None);
                }
            }

            // Two more commands are hidden only when allowPDFExport reports that its font is
            // missing.
            if (!allowPDFExport())
            {
                pSystem.SetCommandVisibility((PrintingSystemCommand)30, CommandVisibility.None);
                pSystem.SetCommandVisibility((PrintingSystemCommand)41, CommandVisibility.None);
            }
        }
    }
}
