/*
 * Stores a location's path, its two profile IDs as strings and its active flag in public fields.
 * Equals needs the exact same runtime type and compares all four fields, with case-sensitive
 * string equality. GetHashCode uses only Path, which fits, since Equals requires equal paths.
 */
using System;

namespace SharedCS
{
    public class PersistedLocation 
    {
        public String Path;
        public String SettingsProfIdStr;
        public String FiletypesProfIdStr;
        public bool IsActive;

        /// <summary>
        /// Defaults give empty strings and an active location, so no string field starts out null.
        /// </summary>
        public PersistedLocation()
        {
            Path = "";
            SettingsProfIdStr = "";
            FiletypesProfIdStr = "";
            IsActive = true;
        }

        public PersistedLocation(String path, String settingsProfId, 
                                 String filetypesProfId, bool isActive = true)
        {
            Path = path;
            SettingsProfIdStr = settingsProfId;
            FiletypesProfIdStr = filetypesProfId;
            IsActive = isActive;
        }

        public override bool Equals(object o) 
        {
            if (o == null || GetType() != o.GetType()) 
            {
                return false;
            }
            if (ReferenceEquals (this, o)) 
            {
                return true;
            }
            var loc = o as PersistedLocation;
            if (loc == null) { return false; }

            return loc.Path == Path && loc.SettingsProfIdStr == SettingsProfIdStr 
                      && loc.FiletypesProfIdStr == FiletypesProfIdStr && loc.IsActive == IsActive;
        }

        public override int GetHashCode ()
        {
            return Path.GetHashCode ();
        }
    }
}
