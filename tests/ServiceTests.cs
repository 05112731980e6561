/*
 * Runs ScannerService through its non-public OnStart and OnStop by reflection. Left unregistered,
 * it must scan nothing and add exactly one refusal to the program's log. A MainForm stores the
 * test folder as a location before the start and removes it afterwards. A second test drives the
 * service account dialog through its field checks and the warning shown when saving is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using DevExpress.XtraEditors;
using NXServer;
using SharedCS.Properties;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program run as a service, and the service account dialog of the main window.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// The log line written when the service refuses to start; its occurrences are counted
        /// before and after.
        /// </summary>
        private const string Refusal = "Service not started as not registered or licence has expired.";

        [Fact]
        public void ServiceStartDoesNotScanUnregistered()
        {
            string folder = TestFiles.NewFolder();
            string photo = TestFiles.Jpeg(folder, "photo.jpg");
            byte[] before = File.ReadAllBytes(photo);
            using (MainForm form = new MainForm())
            {
                // The location is added through the model, and the form is disposed with the
                // location left stored.
                form.LocationsModel.AddMultipleIncludePaths(new List<string> { TestFiles.Win(folder) });
            }
            string log = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "logs", "NXServer.log");
            // Counted before the start, since the log may already hold refusals.
            int refusals = Count(log, Refusal);

            // As mono-service starts and stops it.
            ScannerService service = new ScannerService();
            Call(service, "OnStart", new object[] { new string[0] });
            // Neither worker is busy right after OnStart.
            Assert.False(service.Workers.IsBackgroundWorkerScanBusy() || service.Workers.IsBackgroundWorkerAppBusy());
            // The wait gives a scan that did start time to change the photo before OnStop.
            Thread.Sleep(1000);
            Call(service, "OnStop");

            Assert.Equal(before, File.ReadAllBytes(photo));
            Assert.Equal(refusals + 1, Count(log, Refusal));

            using (MainForm form = new MainForm())
            {
                // Removed by the index of the row holding the folder's Windows path.
                form.LocationsModel.RemoveSelectedLocations(new List<int> { form.LocationsModel.CachedLocations.FindIndex(l => l.Path == TestFiles.Win(folder)) });
            }
        }

        [Fact]
        public void ServiceAccountDialogChecksItsFieldsAndMapsTheRefusal()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Dialogs.Answer(() => Dialogs.Press(form, "Service account..."), dlg =>
                {
                    TextEdit user = Dialogs.Find<TextEdit>(dlg, t => t.Name == "userNameTextEdit");
                    TextEdit password = Dialogs.Find<TextEdit>(dlg, t => t.Name == "passwordTextEdit");
                    TextEdit confirm = Dialogs.Find<TextEdit>(dlg, t => t.Name == "confirmPasswordTextEdit");
                    LabelControl warning = Dialogs.Find<LabelControl>(dlg, l => l.Name == "warningLabel");
                    SimpleButton save = Dialogs.Find<SimpleButton>(dlg, b => b.Name == "saveConfigButton");
                    // The user field starts with the current user's name.
                    Assert.Equal(Environment.UserName, user.Text);

                    // Each text change updates the warning and the save button at once.
                    user.Text = "";
                    Assert.Equal(string.Format(Resources.ServiceConfigWarningInvalidUserName, ""), warning.Text);
                    Assert.False(save.Enabled);

                    user.Text = "bob";
                    password.Text = "secret";
                    confirm.Text = "secreT";
                    Assert.Equal(Resources.PasswordsDoNotMatch, warning.Text);
                    Assert.False(save.Enabled);

                    confirm.Text = "secret";
                    // Matching passwords hide the warning; the refused save then shows the
                    // access-denied warning naming the chosen account and the current user.
                    Assert.False(warning.Visible);
                    save.PerformClick();
                    Assert.True(warning.Visible);
                    Assert.Equal(string.Format(Resources.ServiceConfigWarningAccessDeniedCurrentUser, "bob", Environment.UserName), warning.Text);

                    // With LocalSystem ticked, the same warning names LocalSystem instead.
                    Dialogs.Find<CheckEdit>(dlg, c => c.Name == "checkLocalSystem").Checked = true;
                    save.PerformClick();
                    Assert.Equal(string.Format(Resources.ServiceConfigWarningAccessDeniedCurrentUser, "LocalSystem", Environment.UserName), warning.Text);
                    dlg.Close();
                });
            }
        }

        private static void Call(ScannerService service, string method, object[] args = null)
        {
            // Looks up a non-public instance method; args stays null for a method without
            // parameters.
            typeof(ScannerService).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, args);
        }

        private static int Count(string log, string message)
        {
            // A missing log counts as zero refusals.
            if (!File.Exists(log))
            {
                return 0;
            }
            // FileShare.ReadWrite lets the log be read while the program may still hold it open
            // for writing.
            using (StreamReader reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // Regex.Escape makes the message match literally, dot included.
                return Regex.Matches(reader.ReadToEnd(), Regex.Escape(message)).Count;
            }
        }
    }
}
