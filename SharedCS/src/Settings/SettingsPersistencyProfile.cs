/*
 * Holds a profile's name, its id as text and its settings as string key/value pairs.
 */
using System.Collections.Generic;

namespace SharedCS.Settings
{
    public class SettingsPersistencyProfile
    {
        public string ProfileName;        
        public string UniqueIdStr;
        public List<KeyValuePair<string, string>> SettingsProps;

        /// <summary>
        /// Keeps the passed list itself and accepts null for every argument.
        /// </summary>
        public SettingsPersistencyProfile(string profName, string uniqueIdStr, List<KeyValuePair<string, string>> props)
        {
            ProfileName = profName;
            UniqueIdStr = uniqueIdStr;
            SettingsProps = props;
        }
    }
}
