using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using SharedCS.Properties;

namespace SharedCS
{
    /// <summary>
    /// Opens a help page in the default browser.
    /// </summary>
    public class HelpDocProvider
    {
        public void ShowHelp(string helpUrl)
        {
            try
            {
                Process.Start(helpUrl);
            }
            catch (Win32Exception ex)
            {
                NXLogger.LogException(ex, false, "Failed to open help", helpUrl);
                MessageBox.Show(Resources.BrowserNeedsToBeInstalled);
            }
            catch (Exception ex)
            {
                NXLogger.LogException(ex, false, "Failed to open help", helpUrl);
                MessageBox.Show(Resources.ProblemLaunchingBrowser);
            }
        }
    }
}
