// Stand-in for the DevExpress library (DevExpress.XtraReports(.UI), XtraCharts, XtraPrinting(.Preview),
// XtraBars), written from the project's calls, not from the library. Report classes only hold what the
// report designers set; XtraReport.ShowPreviewDialog shows a form with one grid per table of the
// report's data source, so the user sees the report's data.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;

namespace DevExpress.XtraReports
{
    /// <summary>
    /// Report classes here only hold the values set on them: CreateDocument builds nothing, and
    /// ShowPreviewDialog fills a form with one tabbed grid per table of the data source. In
    /// DevExpress, CreateDocument builds the report's pages and the preview dialog shows those
    /// pages.
    /// </summary>
    public interface IReport { object DataSource { get; set; } }
}

namespace DevExpress.XtraReports.UI
{
    public class XRControl : Component
    {
        public string Name { get; set; }
        public virtual string Text { get; set; }
        public bool Visible { get; set; } = true;
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public string StyleName { get; set; }
        public List<XRControl> Controls { get; } = new List<XRControl>();
    }

    public class XRLabel : XRControl { }
    public class XRPictureBox : XRControl { public Image Image { get; set; } }
    public class XRTableCell : XRLabel { public double Weight { get; set; } = 1; }
    public class XRTableRow : XRControl { public List<XRTableCell> Cells { get; } = new List<XRTableCell>(); }
    public class XRTable : XRControl { public List<XRTableRow> Rows { get; } = new List<XRTableRow>(); }
    public class XRChart : XRControl { public List<Series> Series { get; } = new List<Series>(); }
    public class XRSubreport : XRControl { public XtraReport ReportSource { get; set; } }

    public class XRControlStyle : Component
    {
        public string Name { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }

    public class CalculatedField : Component
    {
        public string Name { get; set; }
        public string DataMember { get; set; }
        public string Expression { get; set; }
    }

    public class FormattingRuleFormatting { public DefaultBoolean Visible { get; set; } = DefaultBoolean.Default; }

    public class FormattingRule : Component
    {
        public string Name { get; set; }
        public string DataMember { get; set; }
        public string Condition { get; set; }
        public FormattingRuleFormatting Formatting { get; } = new FormattingRuleFormatting();
    }

    public class Band : XRControl { public float HeightF { get; set; } }
    public class DetailBand : Band { }
    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class PageHeaderBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }
    public class GroupHeaderBand : Band { }
    public class GroupFooterBand : Band { }

    public class XtraReportBase : Band
    {
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public List<Band> Bands { get; } = new List<Band>();
    }

    public class DetailReportBand : XtraReportBase { }

    public class XtraReport : XtraReportBase, IReport, ISupportInitialize
    {
        internal ReportPrintTool PrintTool;
        public string DisplayName { get; set; }
        public ExportOptions ExportOptions { get; } = new ExportOptions();
        public List<CalculatedField> CalculatedFields { get; } = new List<CalculatedField>();
        public List<FormattingRule> FormattingRuleSheet { get; } = new List<FormattingRule>();
        public List<XRControlStyle> StyleSheet { get; } = new List<XRControlStyle>();
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Nothing to lay out: the preview shows the data source's tables.</summary>
        public void CreateDocument() { }

        /// <summary>
        /// Shows, modally, the preview form of the last ReportPrintTool made for this report (or a new
        /// one), filled with one grid per table of DataSource.
        /// </summary>
        public void ShowPreviewDialog()
        {
            var form = PrintTool?.PreviewForm ?? new PrintPreviewFormEx();
            form.Fill(this);
            form.ShowDialog();
        }
    }

    public class ReportPrintTool : IDisposable
    {
        public ReportPrintTool(XtraReport report)
        {
            Report = report;
            report.PrintTool = this;
        }
        public XtraReport Report { get; }
        public PrintPreviewFormEx PreviewForm { get; } = new PrintPreviewFormEx();
        public PrintingSystemBase PrintingSystem => PreviewForm.PrintingSystem;
        public void Dispose() => PreviewForm.Dispose();
    }
}

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// Only six chart view types exist here, while XtraCharts also has others such as Point and
    /// Spline.
    /// </summary>
    public enum ViewType { Bar, StackedBar, Line, Area, Pie, Doughnut }

    public class Series
    {
        public Series() { }
        public Series(string name, ViewType view) { Name = name; View = view; }
        public string Name { get; set; }
        public ViewType View { get; set; }
        public string ArgumentDataMember { get; set; }
        public List<string> ValueDataMembers { get; } = new List<string>();
    }
}

namespace DevExpress.XtraPrinting
{
    /// <summary>
    /// Only None is named here, while DevExpress names each preview command; any other command
    /// exists only as a cast number.
    /// </summary>
    public enum PrintingSystemCommand { None = 0 } // the project passes numeric command codes
    public enum CommandVisibility { None = 0, Menu = 1, Toolbar = 2, All = 3 }

    public class PrintingSystemBase : Component
    {
        readonly Dictionary<PrintingSystemCommand, CommandVisibility> _visibility = new Dictionary<PrintingSystemCommand, CommandVisibility>();
        public CommandVisibility GetCommandVisibility(PrintingSystemCommand command) =>
            _visibility.TryGetValue(command, out var v) ? v : CommandVisibility.All;
        /// <summary>
        /// This only records the value, so no toolbar or menu item changes, while DevExpress hides
        /// or shows the command in the preview's bars and menus.
        /// </summary>
        public void SetCommandVisibility(PrintingSystemCommand command, CommandVisibility visibility) => _visibility[command] = visibility;
    }

    public class PrintingSystem : PrintingSystemBase { }

    public class PrintPreviewExportOptions { public bool ShowOptionsBeforeExport { get; set; } = true; }
    public class PdfDocumentOptions { public string Title { get; set; } }
    public class PdfExportOptions { public PdfDocumentOptions DocumentOptions { get; } = new PdfDocumentOptions(); }

    public class ExportOptions
    {
        public PrintPreviewExportOptions PrintPreview { get; } = new PrintPreviewExportOptions();
        public PdfExportOptions Pdf { get; } = new PdfExportOptions();
    }
}

namespace DevExpress.XtraPrinting.Preview
{
    public class PrintBarManager : BarManager { }

    /// <summary>The preview window: a tab with a read-only grid for each table of the report's data.</summary>
    public class PrintPreviewFormEx : Form
    {
        public PrintPreviewFormEx()
        {
            Size = new Size(900, 650);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
        }

        public PrintBarManager PrintBarManager { get; } = new PrintBarManager();
        public PrintingSystem PrintingSystem { get; } = new PrintingSystem();

        internal void Fill(XtraReports.UI.XtraReport report)
        {
            Text = report.DisplayName ?? report.Name ?? report.GetType().Name;
            foreach (Control c in Controls.Cast<Control>().ToList()) c.Dispose();
            Controls.Clear();
            IEnumerable<DataTable> tables =
                report.DataSource is DataSet ds ? ds.Tables.Cast<DataTable>() :
                report.DataSource is DataTable dt ? new[] { dt } : new DataTable[0];
            var tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (DataTable table in tables)
            {
                var page = new TabPage(table.TableName);
                page.Controls.Add(new DataGridView
                {
                    Dock = DockStyle.Fill, DataSource = table, ReadOnly = true,
                    AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                    AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells,
                });
                tabs.TabPages.Add(page);
            }
            if (tabs.TabPages.Count > 0) Controls.Add(tabs);
            else Controls.Add(new Label { Dock = DockStyle.Fill, Text = "The report has no data.", TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}

namespace DevExpress.XtraBars
{
    public class BarOptions { public bool DrawDragBorder { get; set; } = true; }

    public class Bar
    {
        public Bar(string name) { BarName = name; }
        public string BarName { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
    }

    public class Bars : List<Bar> { }

    /// <summary>Holds the three bars of a print preview: tools, menu and status.</summary>
    public class BarManager : Component
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public Bars Bars { get; } = new Bars { new Bar("Toolbar"), new Bar("Main Menu"), new Bar("Status Bar") };
    }
}
