/*
 * These tests drive the main window through ProgramUnderTest and answer its modal dialogs with
 * Dialogs.Answer to add folders, subfolder rules, deactivations and removals. They then read the
 * location grid as comma-joined rows. A form built with NewMainForm does the edits, and the
 * restart test then builds a second form with the plain constructor to see what the first one left
 * behind.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NXServer;
using SharedCS.Locations.View;
using SharedCS.Properties;
using Xunit;

namespace Tests
{
    public class LocationsTests
    {
        [Fact]
        public void FoldersAndRulesAddedRemovedAndDeactivatedAreKeptAcrossARestart()
        {
            // Three sibling folders, plus a "drafts" folder under a that the exclude rule points
            // at.
            string root = TestFiles.NewFolder();
            string a = Directory.CreateDirectory(Path.Combine(root, "a")).FullName;
            Directory.CreateDirectory(Path.Combine(a, "drafts"));
            string b = Directory.CreateDirectory(Path.Combine(root, "b")).FullName;
            string c = Directory.CreateDirectory(Path.Combine(root, "c")).FullName;

            // The plain constructor at 589 loads what this form stored, which is what "kept across
            // a restart" means here.
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                ProgramUnderTest.AddFolder(main, a);
                Dialogs.Answer(() => Dialogs.Press(main, "Add folders..."), dlg =>
                {
                    // The dialog's text box takes several paths, one per CRLF-separated line.
                    Dialogs.Find<TextBox>(dlg).Text = TestFiles.Win(b) + "\r\n" + TestFiles.Win(c);
                    Dialogs.PressLater(dlg, "OK");
                });
                // Row 0 is folder a, so the subfolder rule is added under it.
                ProgramUnderTest.Select(main, 0);
                Dialogs.Answer(() => Dialogs.Press(main, "Add subfolder rule..."), dlg =>
                {
                    ((IAddSubFolderRule)dlg).SelectFolderPath(TestFiles.Win(Path.Combine(a, "drafts")));
                    Dialogs.PressLater(dlg, "Save");
                });
                // Rows are now a, a\drafts, b and c, so index 2 deactivates b and index 3 removes
                // c.
                ProgramUnderTest.Select(main, 2);
                Dialogs.Press(main, "Deactivate");
                ProgramUnderTest.Select(main, 3);
                Dialogs.Press(main, "Remove");
            }

            using (MainForm main = new MainForm())
            {
                // Fields are path, kind, active, settings profile and file-types profile, then an
                // empty last field. The rule row has no profiles, and c is gone.
                Assert.Equal(new[]
                {
                    TestFiles.Win(a) + ",Folder,Yes,Built-In: Defaults,Built-In: All Docs, Mail, Images and Media,",
                    TestFiles.Win(Path.Combine(a, "drafts")) + ",Exclude subfolder,Yes,,,",
                    TestFiles.Win(b) + ",Folder,No,Built-In: Defaults,Built-In: All Docs, Mail, Images and Media,",
                }, ProgramUnderTest.Rows(main));
            }
        }

        [Fact]
        public void AnEntryOfOneQuoteLeavesTheOtherFoldersToAdd()
        {
            string b = TestFiles.NewFolder();
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                Dialogs.Answer(() => Dialogs.Press(main, "Add folders..."), dlg =>
                {
                    // The first line is a single quote. It must be passed over without stopping
                    // the folder on the next line from being added.
                    Dialogs.Find<TextBox>(dlg).Text = "\"\r\n" + TestFiles.Win(b);
                    Dialogs.PressLater(dlg, "OK");
                });
                Assert.Contains(ProgramUnderTest.Rows(main), row => row.StartsWith(TestFiles.Win(b) + ",Folder,"));
            }
        }

        [Fact]
        public void AFolderAlreadyAddedOrExcludedIsRefusedWithTheWarning()
        {
            string a = TestFiles.NewFolder();
            string drafts = Directory.CreateDirectory(Path.Combine(a, "drafts")).FullName;
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                ProgramUnderTest.AddFolder(main, a);
                // The extra step runs inside the second add-folder dialog: it expects the
                // duplicate warning and a disabled Save.
                ProgramUnderTest.AddFolder(main, a, dlg =>
                {
                    Assert.Contains(Resources.LocationAlreadyAddedWarningString, Dialogs.Texts(dlg));
                    Assert.False(Dialogs.Button(dlg, "Save").Enabled);
                });

                // Attempt 0 saves the exclusion of drafts. Attempt 1 must be refused with the
                // already-excluded text and a disabled Save, so it cancels.
                for (int attempt = 0; attempt < 2; attempt++)
                {
                    ProgramUnderTest.Select(main, 0);
                    Dialogs.Answer(() => Dialogs.Press(main, "Add subfolder rule..."), dlg =>
                    {
                        ((IAddSubFolderRule)dlg).SelectFolderPath(TestFiles.Win(drafts));
                        if (attempt == 1)
                        {
                            Assert.Contains(Resources.LocationAlreadyExcluded, Dialogs.Texts(dlg));
                            Assert.False(Dialogs.Button(dlg, "Save").Enabled);
                        }
                        Dialogs.PressLater(dlg, attempt == 0 ? "Save" : "Cancel");
                    });
                }
                // Only folder a and its single exclusion remain.
                Assert.Equal(2, ProgramUnderTest.Rows(main).Length);
            }
        }
    }
}
