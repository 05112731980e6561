/*
 * Drives whole runs from the main window over generated folders. It checks the files on disk, the
 * counters shown, the button states and the storage's count of unprocessed candidates. Start
 * begins a run and Pause, Resume and Stop act on it, while ProgramUnderTest.WaitForRunMessage
 * waits for the message that ends each step. Twenty large photos give enough candidates for Pause
 * or Stop to act before the run is done. The first test sets up locations in one window, disposes
 * it, and opens a new one over the same database.
 */
using System.IO;
using System.Linq;
using NXServer;
using Xunit;

namespace Tests
{
    public class RunTests
    {
        /// <summary>
        /// A folder as a user might have it: two large photos and a small one in one subfolder,
        /// a picture of another type and a text file in another.
        /// </summary>
        private static string Documents(int largePhotos = 2)
        {
            string root = TestFiles.NewFolder();
            string photos = Directory.CreateDirectory(Path.Combine(root, "photos")).FullName;
            string other = Directory.CreateDirectory(Path.Combine(root, "other")).FullName;
            string first = TestFiles.Jpeg(photos, "large0.jpg");
            // Copies of the first JPEG make every large photo the same size, which the size checks
            // rely on.
            for (int i = 1; i < largePhotos; i++)
                File.Copy(first, Path.Combine(photos, "large" + i + ".jpg"));
            // At 400 by 300 this photo is counted as JPEGTooSmall rather than optimised.
            TestFiles.Jpeg(photos, "small.jpg", 400, 300);
            // The first test expects the PNG to count as UnsupportedFileFormat and the text file
            // as NonCandidate.
            TestFiles.Png(other, "chart.png");
            TestFiles.Text(other, "notes.txt");
            return root;
        }

        /// <summary>
        /// Starts a run and presses the button once the scan has found files to optimise.
        /// </summary>
        private static void StartAndPress(MainForm main, string button)
        {
            Dialogs.Press(main, "Start");
            // Polls until GetProgress()[1] is above zero, so the run has candidates when the
            // button acts.
            Dialogs.WaitFor(() => main.Storage.GetProgress()[1] > 0);
            Dialogs.Press(main, button);
        }

        [Fact]
        public void StartOptimisesTheLargeJpegsInPlaceCountsTheRestAndGoesOnPastAMissingFolder()
        {
            string root = Documents();
            // Added as a location and deleted before the second window opens, so it shows as
            // Missing.
            string missing = TestFiles.NewFolder();
            string inactive = TestFiles.NewFolder();
            // Read before the run, to prove afterwards that a deactivated location is left byte
            // for byte as it was.
            byte[] inactivePhoto = File.ReadAllBytes(TestFiles.Jpeg(inactive, "photo.jpg"));
            long before = new FileInfo(Path.Combine(root, "photos", "large0.jpg")).Length;
            byte[] png = File.ReadAllBytes(Path.Combine(root, "other", "chart.png"));
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                ProgramUnderTest.AddFolder(main, root);
                ProgramUnderTest.AddFolder(main, missing);
                ProgramUnderTest.AddFolder(main, inactive);
                // The inactive folder's row is found by its Windows path, which each row starts
                // with.
                ProgramUnderTest.Select(main, ProgramUnderTest.Rows(main).ToList().FindIndex(row => row.StartsWith(TestFiles.Win(inactive))));
                Dialogs.Press(main, "Deactivate");
            }
            // Deleted only after the first window is disposed.
            Directory.Delete(missing);

            using (MainForm main = new MainForm())
            {
                main.Show();
                // A plain new MainForm keeps the database, so the three locations come back and
                // exactly one is Missing.
                Assert.Single(ProgramUnderTest.Rows(main), row => row.EndsWith(",Missing"));
                Assert.Contains("Run completed", ProgramUnderTest.Press(main, "Start"));

                Assert.True(new FileInfo(Path.Combine(root, "photos", "large0.jpg")).Length < before);
                Assert.True(new FileInfo(Path.Combine(root, "photos", "large1.jpg")).Length < before);
                Assert.Equal(png, File.ReadAllBytes(Path.Combine(root, "other", "chart.png")));
                Assert.Equal(inactivePhoto, File.ReadAllBytes(Path.Combine(inactive, "photo.jpg")));
                string counters = Dialogs.Texts(main);
                // Commas are stripped and one is put back after "files". For two photos of 1500000
                // bytes, the expected text is "Optimized: 2 files, 3000", since 3000000 / 1000 =
                // 3000.
                Assert.Contains("Optimized: 2 files, " + before * 2 / 1000, counters.Replace(",", "").Replace(" files ", " files, "));
                Assert.Contains("UnsupportedFileFormat: 1", counters);
                Assert.Contains("JPEGTooSmall: 1", counters);
                Assert.Contains("NonCandidate: 1", counters);
                // The caption is back to Start once the run completes.
                Assert.Equal("Start", Dialogs.Button(main, "Start").Text);
            }
        }

        [Fact]
        public void PauseStopsTheRunWhereItIsAndResumeFinishesIt()
        {
            string root = Documents(20);
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                ProgramUnderTest.AddFolder(main, root);
                // The run stops with candidates still unprocessed.
                Assert.Contains("Run paused", ProgramUnderTest.WaitForRunMessage(main, () => StartAndPress(main, "Pause")));
                Assert.True(Dialogs.Button(main, "Resume").Enabled);
                Assert.True(main.Storage.GetCandidateFileUnproccessedCount() > 0);

                // Resume finishes the same run: no candidates are left and all 20 large photos are
                // optimised.
                Assert.Contains("Run completed", ProgramUnderTest.Press(main, "Resume"));
                Assert.Equal(0, main.Storage.GetCandidateFileUnproccessedCount());
                Assert.Contains("Optimized: 20 files", Dialogs.Texts(main));
            }
        }

        [Fact]
        public void StopWhilePausedEndsTheRunAndWritesItsReport()
        {
            string root = Documents(20);
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                ProgramUnderTest.AddFolder(main, root);
                ProgramUnderTest.WaitForRunMessage(main, () => StartAndPress(main, "Pause"));
                // Stop while paused is a plain press; no run message is awaited.
                Dialogs.Press(main, "Stop");
                Assert.True(Dialogs.Button(main, "Start").Enabled);
                Assert.Equal(0, main.Storage.GetCandidateFileUnproccessedCount());
                // The single report file, written by the stopped run, carries the aborted status.
                Assert.Contains("StatusAborted", File.ReadAllText(Directory.GetFiles(DetailedScanReports.Folder).Single()));
            }
        }

        [Fact]
        public void StopEndsTheRunAndItsUnprocessedFilesStayAsTheyWere()
        {
            string root = Documents(20);
            byte[] original = File.ReadAllBytes(Path.Combine(root, "photos", "large0.jpg"));
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                ProgramUnderTest.AddFolder(main, root);
                // Stop, pressed as soon as candidates exist, ends the run before every photo is
                // done.
                Assert.Contains("Run aborted", ProgramUnderTest.WaitForRunMessage(main, () => StartAndPress(main, "Stop")));
                Assert.Equal("Start", Dialogs.Button(main, "Start").Text);
                Assert.Equal(0, main.Storage.GetCandidateFileUnproccessedCount());
                // Byte-for-byte comparison with the original counts the photos the run never
                // reached; at least one must be left.
                int unchanged = Directory.GetFiles(Path.Combine(root, "photos"), "large*.jpg").Count(f => File.ReadAllBytes(f).SequenceEqual(original));
                Assert.True(unchanged > 0);
            }
        }
    }
}
