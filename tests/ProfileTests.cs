/*
 * The tests create settings and file-types profiles through each profile list dialog and assign
 * them to folders in the add-folder dialog. They then run Start and compare copies of one photo.
 * Each Dialogs.Answer call lists its dialogs in the order they appear: the profile list, the edit
 * dialog opened from it, then the list again. Rows read back from the grid show which profile each
 * location holds.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using NXServer;
using SharedCS.Locations.View;
using Xunit;

namespace Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// The OK button starts disabled and is expected to enable once a name is typed. The list
        /// reappears after the profile dialog closes and is closed as the third step.
        /// </summary>
        private static void NewProfile(MainForm main, string profiles, string name, System.Action<Form> edit)
        {
            Dialogs.Answer(() => Dialogs.Press(main, profiles),
                list => Dialogs.PressLater(list, "New..."),
                dialog =>
                {
                    Assert.False(Dialogs.Button(dialog, "OK").Enabled);
                    Dialogs.Find<TextBox>(dialog, t => t.Name == "ProfileName").Text = name;
                    edit(dialog);
                    Dialogs.PressLater(dialog, "OK");
                },
                list => Dialogs.PressLater(list, "Close"));
        }

        /// <summary>
        /// A null settings or file-types name leaves that combo as the dialog opened it, which the
        /// rows show as the built-in profile.
        /// </summary>
        private static void AddFolder(MainForm main, string folder, string settings, string fileTypes)
        {
            Dialogs.Answer(() => Dialogs.Press(main, "Add folder..."), dlg =>
            {
                ((AddFolderDlg)dlg).SelectFolderPath(TestFiles.Win(folder));
                Choose(Dialogs.Find<ComboBoxEdit>(dlg, c => c.Name == "settingsCombo"), settings);
                Choose(Dialogs.Find<ComboBoxEdit>(dlg, c => c.Name == "filesToIncludeCombo"), fileTypes);
                Dialogs.PressLater(dlg, "Save");
            });
        }

        private static void Choose(ComboBox combo, string name)
        {
            // If no item matches, FindIndex gives -1, which clears the combo's selection.
            if (name != null)
                combo.SelectedIndex = combo.Items.Cast<object>().ToList().FindIndex(item => item.ToString() == name);
        }

        /// <summary>
        /// Every folder gets a byte copy of the same photo, so the sizes after a run compare only
        /// the profiles used.
        /// </summary>
        private static string[] Folders(params string[] names)
        {
            string root = TestFiles.NewFolder();
            string[] folders = names.Select(name => Directory.CreateDirectory(Path.Combine(root, name)).FullName).ToArray();
            string photo = TestFiles.Jpeg(folders[0], "photo.jpg");
            foreach (string folder in folders.Skip(1))
                File.Copy(photo, Path.Combine(folder, "photo.jpg"));
            return folders;
        }

        private static long PhotoSize(string folder)
        {
            return new FileInfo(Path.Combine(folder, "photo.jpg")).Length;
        }

        [Fact]
        public void ASettingsProfileMadeInItsDialogIsKeptChosenForALocationAndSetsTheQuality()
        {
            string[] folders = Folders("defaults", "small");
            long original = PhotoSize(folders[0]);
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                NewProfile(main, "Settings profiles...", "Small", dialog =>
                    Dialogs.Find<NumericUpDown>(dialog, n => n.Name == "ImgOptJPEGJPEGQuality").Value = 2);
            }

            // A second form built with the plain constructor must still list the "Small" profile
            // made by the first.
            using (MainForm main = new MainForm())
            {
                main.Show();
                Dialogs.Answer(() => Dialogs.Press(main, "Settings profiles..."),
                    list =>
                    {
                        Assert.Contains("Small", Dialogs.Find<ListBox>(list).Items.Cast<object>().Select(item => item.ToString()));
                        Dialogs.PressLater(list, "Edit...");
                    },
                    defaults =>
                    {
                        Assert.Equal("Built-In: Defaults", Dialogs.Find<TextBox>(defaults, t => t.Name == "ProfileName").Text);
                        // The built-in profile shows JPEG quality 8, against the 2 set for Small.
                        Assert.Equal(8, Dialogs.Find<NumericUpDown>(defaults, n => n.Name == "ImgOptJPEGJPEGQuality").Value);
                        Dialogs.PressLater(defaults, "Cancel");
                    },
                    list => Dialogs.PressLater(list, "Close"));
                AddFolder(main, folders[0], null, null);
                AddFolder(main, folders[1], "Small", null);
                Assert.Contains(ProgramUnderTest.Rows(main), row => row.Contains(",Small,"));
                // ProgramUnderTest.Press returns text that is expected to report the run as
                // completed.
                Assert.Contains("Run completed", ProgramUnderTest.Press(main, "Start"));
            }
            Assert.True(PhotoSize(folders[0]) < original);
            // The photo under Small (quality 2) must end smaller than the one under the defaults
            // (quality 8).
            Assert.True(PhotoSize(folders[1]) < PhotoSize(folders[0]));
        }

        [Fact]
        public void AFileTypesProfileWithoutJpegLeavesTheJpegsOfItsLocationAlone()
        {
            string[] folders = Folders("defaults", "nojpeg");
            // Kept to prove the JPEG under the "No JPEG" profile is left byte for byte as it was.
            byte[] original = File.ReadAllBytes(Path.Combine(folders[1], "photo.jpg"));
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                NewProfile(main, "File types profiles...", "No JPEG", dialog =>
                    Dialogs.Find<TreeView>(dialog).Nodes.Cast<TreeNode>().Single(node => node.Text.StartsWith("JPEG")).Checked = false);
                AddFolder(main, folders[0], null, null);
                AddFolder(main, folders[1], null, "No JPEG");
                Assert.Contains(ProgramUnderTest.Rows(main), row => row.EndsWith(",No JPEG,"));
                Assert.Contains("Run completed", ProgramUnderTest.Press(main, "Start"));
                // Of the two photos, only the one under the default file types is optimized.
                Assert.Contains("Optimized: 1 files", Dialogs.Texts(main));
            }
            Assert.True(PhotoSize(folders[0]) < original.Length);
            Assert.Equal(original, File.ReadAllBytes(Path.Combine(folders[1], "photo.jpg")));
        }

        [Fact]
        public void ARenamedProfileStaysWithItsLocationsAndADeletedOneGivesWayToTheDefaults()
        {
            string[] folders = Folders("small");
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                NewProfile(main, "Settings profiles...", "Small", dialog => { });
                AddFolder(main, folders[0], "Small", null);
                Dialogs.Answer(() => Dialogs.Press(main, "Settings profiles..."),
                    list =>
                    {
                        // Index 1 is "Small". The assertion after Delete expects a single item
                        // left, the built-in profile.
                        Dialogs.Find<ListBox>(list).SelectedIndex = 1;
                        Dialogs.PressLater(list, "Edit...");
                    },
                    dialog =>
                    {
                        Dialogs.Find<TextBox>(dialog, t => t.Name == "ProfileName").Text = "Tiny";
                        Dialogs.PressLater(dialog, "OK");
                    },
                    list => Dialogs.PressLater(list, "Close"));
                // Renaming the profile to "Tiny" is expected to change the name shown on the
                // location's row too.
                Assert.Contains(",Tiny,", ProgramUnderTest.Rows(main).Single());

                Dialogs.Answer(() => Dialogs.Press(main, "Settings profiles..."), list =>
                {
                    Dialogs.Find<ListBox>(list).SelectedIndex = 1;
                    // Press, not PressLater, because Delete keeps the list open and the count is
                    // checked before Close.
                    Dialogs.Press(list, "Delete");
                    Assert.Single(Dialogs.Find<ListBox>(list).Items);
                    Dialogs.PressLater(list, "Close");
                });
                // With its profile deleted, the location falls back to the built-in defaults.
                Assert.Contains(",Built-In: Defaults,", ProgramUnderTest.Rows(main).Single());
            }
        }
    }
}
