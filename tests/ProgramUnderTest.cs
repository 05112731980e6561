using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NXServer;
using SharedCS.Locations.View;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program behind its start gate, as the tests begin it: the main window made by its own
    /// constructor, over the database and reports folder beside the program.
    /// </summary>
    public static class ProgramUnderTest
    {
        public static string Folder { get { return Path.GetDirectoryName(typeof(MainForm).Assembly.Location); } }

        /// <summary>
        /// A main window as on a first start: no database and no reports yet.
        /// </summary>
        public static MainForm NewMainForm()
        {
            File.Delete(Path.Combine(Folder, "NXPScannerOptimizer.db"));
            if (Directory.Exists(DetailedScanReports.Folder))
            {
                Directory.Delete(DetailedScanReports.Folder, true);
            }
            return new MainForm();
        }

        public static string[] Rows(MainForm main)
        {
            return Dialogs.Find<ListView>(main).Items.Cast<ListViewItem>()
                .Select(item => string.Join(",", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text))).ToArray();
        }

        public static void Select(MainForm main, int row)
        {
            ListView list = Dialogs.Find<ListView>(main);
            list.SelectedIndices.Clear();
            list.Items[row].Selected = true;
        }

        public static void AddFolder(MainForm main, string folder, System.Action<Form> check = null)
        {
            Dialogs.Answer(() => Dialogs.Press(main, "Add folder..."), dlg =>
            {
                ((AddFolderDlg)dlg).SelectFolderPath(TestFiles.Win(folder));
                if (check != null)
                    check(dlg);
                Dialogs.PressLater(dlg, check == null ? "Save" : "Cancel");
            });
        }

        /// <summary>
        /// Does what starts, pauses, resumes or stops a run and waits for the presenter's message
        /// at the end of it, which it returns. The About box that follows, as the product is not
        /// registered, is closed.
        /// </summary>
        public static string WaitForRunMessage(MainForm main, Action act)
        {
            string message = null;
            Dialogs.Answer(() =>
            {
                act();
                Dialogs.WaitFor(() => message != null);
            }, box =>
            {
                message = Dialogs.MessageText(box);
                box.Close();
            }, about => Dialogs.PressLater(about, "OK"));
            return message;
        }

        public static string Press(MainForm main, string button)
        {
            return WaitForRunMessage(main, () => Dialogs.Press(main, button));
        }
    }
}
