/*
 * Checks the way in to the program. Declining the licence, or leaving the About box unregistered,
 * makes Program.PassesLicenceAndRegistration return false. The registration entry refuses an empty
 * field and an unaccepted key, and the main window opens with every job button. MemoryConfig keeps
 * configuration in a dictionary so the gate's writes can be read back.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using NXServer;
using SharedCS.Configuration;
using SharedCS.Properties;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        private class MemoryConfig : IConfigWrapper
        {
            /// <summary>
            /// Filled only by WriteValue; ReadIntValue never reads it and always returns false with
            /// the default.
            /// </summary>
            public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
            public void WriteValue(string key, string value) { Values[key] = value; }
            public bool ReadValue(string key, out string value) { return Values.TryGetValue(key, out value); }
            public bool ReadIntValue(string key, out int outVal, int defaultVal) { outVal = defaultVal; return false; }
        }

        [Fact]
        public void DecliningTheLicenceOrStayingUnregisteredEndsTheStart()
        {
            MemoryConfig config = new MemoryConfig();
            bool passed = true;
            // passed starts true, so a false after the call shows that the gate refused.
            Dialogs.Answer(() => passed = Program.PassesLicenceAndRegistration(new ResourceAccessor(), config),
                licence => Dialogs.PressLater(licence, "Exit"));
            Assert.False(passed);
            // Exiting at the licence writes nothing to the configuration.
            Assert.Empty(config.Values);

            Dialogs.Answer(() => passed = Program.PassesLicenceAndRegistration(new ResourceAccessor(), config),
                licence =>
                {
                    // Ticking the box before Continue records EvaluationAgreed, which stays set
                    // even though the About box exit still ends the start.
                    Dialogs.Find<CheckBox>(licence).Checked = true;
                    Dialogs.PressLater(licence, "Continue");
                },
                about =>
                {
                    Assert.Contains("Not registered", Dialogs.Texts(about));
                    Dialogs.PressLater(about, "Exit");
                });
            Assert.False(passed);
            Assert.Equal("true", config.Values["EvaluationAgreed"]);
        }

        [Fact]
        public void AboutShowsTheVersionAndRegistrationRefusesAnEmptyFieldAndAnyKey()
        {
            AboutAndRegistration registration = new AboutAndRegistration(new ResourceAccessor());
            string warnings = null;
            Dialogs.Answer(() => registration.About.OnAbout(),
                about =>
                {
                    Assert.Contains("Version 6.0.0", Dialogs.Texts(about));
                    Dialogs.PressLater(about, "Enter registration...");
                },
                entry =>
                {
                    // Pressed with both fields empty, giving the empty-field warning.
                    Dialogs.Press(entry, "Register");
                    warnings = Dialogs.Texts(entry);
                    // The two boxes are told apart as the first found and the first that is not
                    // it.
                    TextBox[] fields = { Dialogs.Find<TextBox>(entry), Dialogs.Find<TextBox>(entry, t => t != Dialogs.Find<TextBox>(entry)) };
                    fields[0].Text = "Test Company";
                    fields[1].Text = "ABCD-1234-EFGH";
                    // A key that is not accepted gives the invalid-registration warning; after
                    // Cancel the program stays unregistered.
                    Dialogs.Press(entry, "Register");
                    warnings += Dialogs.Texts(entry);
                    Dialogs.PressLater(entry, "Cancel");
                },
                about => Dialogs.PressLater(about, "OK"));
            Assert.Contains(EnterRegistrationDlg.EmptyFieldWarning, warnings);
            Assert.Contains(Resources.RegistrationInvalid, warnings);
            Assert.False(registration.IsRegistered());
        }

        [Fact]
        public void TheMainWindowOpensWithAButtonForEachJob()
        {
            using (MainForm main = ProgramUnderTest.NewMainForm())
            {
                main.Show();
                foreach (string caption in new[] { "Start", "Stop", "Add folder...", "Add folders...", "Add subfolder rule...", "Remove",
                    "Activate", "Deactivate", "Settings profiles...", "File types profiles...", "Reports...", "Live report",
                    "Service account...", "About" })
                {
                    Assert.NotNull(Dialogs.Button(main, caption));
                }
                // A fresh database holds no locations.
                Assert.Contains("There are no locations yet", Dialogs.Texts(main));
            }
        }
    }
}
