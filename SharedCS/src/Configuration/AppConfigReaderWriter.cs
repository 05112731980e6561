/*
 * Reads and writes string and integer settings in the appSettings section of the running
 * executable's configuration file through System.Configuration. WriteValue adds or overwrites a
 * key, saves the file and refreshes the cached section. ReadValue opens the configuration afresh
 * on each call, and ReadIntValue builds on ReadValue, falling back to a caller-supplied default.
 */
using System;
using System.Configuration;

namespace SharedCS.Configuration
{
    public class AppConfigReaderWriter : IConfigWrapper
    {
        public void WriteValue(string key, string value)
        {
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            KeyValueConfigurationCollection settings = config.AppSettings.Settings;

            if (settings[key] == null)
            {
                settings.Add(key, value);
            }
            else
            {
                settings[key].Value = value;
            }

            // Modified mode writes only the settings that changed.
            config.Save(ConfigurationSaveMode.Modified);

            // Without the refresh, later reads through ConfigurationManager.AppSettings would
            // still see the cached value from before the save.
            ConfigurationManager.RefreshSection(config.AppSettings.SectionInformation.Name);
        }

        public bool ReadValue(string key, out string value)
        {
            // On a missing key the caller gets an empty string and false.
            value = string.Empty;
            KeyValueConfigurationCollection settings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;
            if (settings[key] != null)
            {
                value = settings[key].Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The return value tells whether the key exists, not whether it parsed: "abc" logs the
        /// exception and gives defaultVal with true, while a missing key gives defaultVal with
        /// false.
        /// </summary>
        public bool ReadIntValue(string key, out int outVal, int defaultVal)
        {
            try
            {
                string val = "";
                if (ReadValue(key, out val))
                {
                    try
                    {
                        outVal = int.Parse(val);
                    }
                    catch (Exception ex)
                    {
                        NXLogger.LogException(ex, false, string.Empty, string.Empty);
                        outVal = defaultVal;
                    }
                    
                    return true;
                }
            }
            catch (Exception)
            {
            }
          
            // Also reached when ReadValue throws, for example on a failure to open the
            // configuration; that exception is swallowed without logging.
            outVal = defaultVal;
            return false;
        }
    }
}
