/*
 * Drives the main window through two runs over one folder of two identical JPEGs, then checks the
 * reports those runs leave behind. It reads them through the Reports dialog, its preview and the
 * live report. The handlers passed to Dialogs.Answer answer, in turn, the windows that the action
 * brings up, and each ends by closing its window or pressing a button. A second test writes a
 * report that breaks off inside its elements and expects the viewer's failure message instead of a
 * preview.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NXServer;
using Xunit;

namespace Tests
{
    public class ReportsTests
    {
        /// <summary>
        /// The value of a column in the first row of a table that the report preview shows.
        /// </summary>
        private static string Shown(Form preview, string table, string column)
        {
            // Picks the tab whose caption is the table name; Single throws if the preview has no
            // such tab or more than one, which fails the test.
            TabPage page = Dialogs.Find<TabControl>(preview).TabPages.Cast<TabPage>().Single(p => p.Text == table);
            // The grid on that tab is bound to a DataTable, so the value is read from that source
            // rather than from the cells; only the first row of each table is ever checked.
            return ((DataTable)Dialogs.Find<DataGridView>(page).DataSource).Rows[0][column].ToString();
        }

        private static TreeView ReportsList(Form dialog)
        {
            return Dialogs.Find<TreeView>(dialog);
        }

        [Fact]
        public void EachRunWritesAReportThatIsListedOpenedAndDeleted()
        {
            string folder = TestFiles.NewFolder();
            // Two copies of one JPEG give two files of equal size, so every report total below is
            // twice one file's figure.
            long before = new FileInfo(TestFiles.Jpeg(folder, "a.jpg")).Length;
            File.Copy(Path.Combine(folder, "a.jpg"), Path.Combine(folder, "b.jpg"));
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                ProgramUnderTest.AddFolder(main, folder);
                ProgramUnderTest.Press(main, "Start");
                long after = new FileInfo(Path.Combine(folder, "a.jpg")).Length;
                // afterSecondRun is what the second run left of a.jpg; the live report check
                // further down compares against what that run removed from both copies.
                ProgramUnderTest.Press(main, "Start");
                long afterSecondRun = new FileInfo(Path.Combine(folder, "a.jpg")).Length;
                // One report file per run.
                Assert.Equal(2, Directory.GetFiles(DetailedScanReports.Folder).Length);

                Dialogs.Answer(() => Dialogs.Press(main, "Reports..."),
                    reports =>
                    {
                        Assert.Equal(2, ReportsList(reports).Nodes.Count);
                        // The expected sizes, twice before and twice after, are those of the first
                        // run, so the report at Nodes[1] is taken to be that run's.
                        ReportsList(reports).SelectedNode = ReportsList(reports).Nodes[1];
                        // PressLater is used where the press opens or closes a window; Press is
                        // used where it only changes the dialog, as with Delete below.
                        Dialogs.PressLater(reports, "View");
                    },
                    preview =>
                    {
                        Assert.Equal("Completed", Shown(preview, "Misc", "Status"));
                        Assert.Equal("2", Shown(preview, "Misc", "NumberOptimizableFiles"));
                        Assert.Equal((2 * before).ToString(), Shown(preview, "Before", "BeforeSize"));
                        Assert.Equal((2 * after).ToString(), Shown(preview, "After", "AfterSize"));
                        Assert.Equal("JPG", Shown(preview, "OptimizableBreakDown", "OptimizableBreakDownFileType"));
                        preview.Close();
                    },
                    reports =>
                    {
                        // Deleting the node at index 0 also removes its file, which the folder
                        // check after the dialog confirms.
                        ReportsList(reports).SelectedNode = ReportsList(reports).Nodes[0];
                        Dialogs.Press(reports, "Delete");
                        Assert.Equal(1, ReportsList(reports).Nodes.Count);
                        Dialogs.PressLater(reports, "Close");
                    });
                Assert.Single(Directory.GetFiles(DetailedScanReports.Folder));

                Dialogs.Answer(() => Dialogs.Press(main, "Live report"), preview =>
                {
                    Assert.Equal("JPG", Shown(preview, "ReclaimedBreakDown", "ReclaimedBreakDownFileType"));
                    Assert.Equal((2 * (after - afterSecondRun)).ToString(), Shown(preview, "ReclaimedBreakDown", "ReclaimedSize"));
                    preview.Close();
                });
            }
        }

        [Fact]
        public void ADamagedReportGivesTheViewersFailureMessage()
        {
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                // Made by hand because NewMainForm removed the folder and no run has written a
                // report yet.
                Directory.CreateDirectory(DetailedScanReports.Folder);
                // The content stops inside unclosed elements, so it is not well-formed XML.
                File.WriteAllText(Path.Combine(DetailedScanReports.Folder, "sp_20261201_101010_1.xml"), "<DetailedScan><Misc><Status>");
                string message = null;
                Dialogs.Answer(() => Dialogs.Press(main, "Reports..."),
                    reports =>
                    {
                        ReportsList(reports).SelectedNode = ReportsList(reports).Nodes[0];
                        Dialogs.PressLater(reports, "View");
                    },
                    box =>
                    {
                        message = Dialogs.MessageText(box);
                        box.Close();
                    },
                    reports => Dialogs.PressLater(reports, "Close"));
                Assert.Equal("The evaluation report could not be generated.", message);
            }
        }
    }
}
