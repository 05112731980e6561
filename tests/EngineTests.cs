/*
 * Each test opens an OptimizerLibrary at the SDK's own major and minor version before it creates
 * the Optimizer, then checks the returned NXStatus values and the files on disk afterwards. The
 * last two tests check two things: which version numbers the library constructor refuses, and
 * which assembly's version and culture an AlsaRaException reports.
 */
using System;
using System.Globalization;
using System.IO;
using Valmeria.AlsaRa;
using Xunit;

namespace Tests
{
    public class EngineTests
    {
        [Fact]
        public void OptimizeAndReplaceShrinksAJpegAndLeavesOtherFilesAlone()
        {
            string folder = TestFiles.NewFolder();
            string jpeg = TestFiles.Jpeg(folder, "photo.jpg");
            string text = TestFiles.Text(folder, "notes.txt");
            // Saved so the check after the run can require the optimized file to be less than half
            // this size.
            long before = new FileInfo(jpeg).Length;

            // The usings are nested, so the Optimizer is disposed before the library scope that
            // was opened ahead of it.
            using (new OptimizerLibrary(OptimizerLibrary.NXSDK_VER_MAJOR, OptimizerLibrary.NXSDK_VER_MINOR))
            using (Optimizer optimizer = new Optimizer())
            {
                optimizer.JPEGQualityJPEG = 40;
                // The width assertion below expects the photo's longest side to be its width,
                // scaled down to exactly 800.
                optimizer.LongestDimensionJPEG = 800;
                // Set by the progress callback, which gets (total, done); it must end above zero
                // to show that progress was reported.
                uint lastDone = 0;

                // The last argument is the cancel callback; returning false lets the run finish.
                Assert.Equal(NXStatus.nxstatusOk, optimizer.OptimizeAndReplaceEx(TestFiles.Win(jpeg), (total, done) => lastDone = done, () => false));
                Assert.Equal(NXFileType.nxftJPEG, optimizer.LastFileType);
                Assert.True(lastDone > 0);
                // The text file gets UnsupportedFileFormat, and its contents are checked unchanged
                // at the end.
                Assert.Equal(NXStatus.nxstatusUnsupportedFileFormat, optimizer.OptimizeAndReplace(TestFiles.Win(text)));
            }

            // Integer halving, e.g. a 90001-byte original must shrink below 45000 bytes.
            Assert.True(new FileInfo(jpeg).Length < before / 2);
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(jpeg))
            {
                Assert.Equal(800, image.Width);
            }
            Assert.Equal("plain text, not an image", File.ReadAllText(text));
        }

        [Fact]
        public void CancelLeavesTheFileAndAnAlreadySmallFileCannotBeReduced()
        {
            string folder = TestFiles.NewFolder();
            string jpeg = TestFiles.Jpeg(folder, "photo.jpg", 400, 300);
            byte[] original = File.ReadAllBytes(jpeg);

            using (new OptimizerLibrary(OptimizerLibrary.NXSDK_VER_MAJOR, OptimizerLibrary.NXSDK_VER_MINOR))
            using (Optimizer optimizer = new Optimizer())
            {
                // The cancel callback returns true at once, so the run stops with UserCancelled. A
                // null progress callback is accepted, and the file must be byte-identical
                // afterwards.
                Assert.Equal(NXStatus.nxstatusUserCancelled, optimizer.OptimizeAndReplaceEx(TestFiles.Win(jpeg), null, () => true));
                Assert.Equal(original, File.ReadAllBytes(jpeg));

                // At quality 100 the small 400x300 image cannot come out smaller, so CannotReduce
                // is expected and the bytes stay as they were.
                optimizer.JPEGQualityJPEG = 100;
                Assert.Equal(NXStatus.nxstatusCannotReduce, optimizer.OptimizeAndReplace(TestFiles.Win(jpeg)));
                Assert.Equal(original, File.ReadAllBytes(jpeg));
                Assert.Equal(".jpg;.jpeg", optimizer.SupportedExtensions);
            }
        }

        [Fact]
        public void LibraryRefusesAnotherProtocolVersion()
        {
            // Two refused versions give different errors, told apart by NXError: 5.0 gives
            // SDKIncompatible and 6.1 gives SDKTooOld.
            AlsaRaException incompatible = Assert.Throws<AlsaRaException>(() => new OptimizerLibrary(5, 0));
            Assert.Equal(NXErr.nxerrSDKIncompatible, incompatible.NXError);
            AlsaRaException tooOld = Assert.Throws<AlsaRaException>(() => new OptimizerLibrary(6, 1));
            Assert.Equal(NXErr.nxerrSDKTooOld, tooOld.NXError);
        }

        [Fact]
        public void ExceptionDetailsNameTheVersionAndCultureOfTheTypeThatFailed()
        {
            // The thrower is a class in this test assembly, so the reported version is this
            // assembly's version and the culture is "neutral".
            AlsaRaException thrown = Assert.Throws<AlsaRaException>(() => VersionCheck.Fail());
            Assert.Equal(typeof(VersionCheck).Assembly.GetName().Version.ToString(), thrown.ApplicationVersion);
            Assert.Equal("neutral", thrown.ApplicationCulture);

            CultureNotFoundException inner = Assert.Throws<CultureNotFoundException>(() => new CultureInfo("no-such-culture-x"));
            // Wrapped with an inner exception thrown inside CultureInfo, the details report the
            // version of CultureInfo's assembly instead of the test's.
            AlsaRaException wrapped = new AlsaRaException(NXErr.nxerrUnexpectedException, "culture", inner);
            Assert.Equal("neutral", wrapped.ApplicationCulture);
            Assert.Equal(typeof(CultureInfo).Assembly.GetName().Version.ToString(), wrapped.ApplicationVersion);
        }

        private static class VersionCheck
        {
            public static void Fail() { throw new AlsaRaException(NXErr.nxerrUnexpectedException); }
        }
    }
}
