/*
 * Pairs a Location with display names for its two profiles and an existence flag. ToString shows
 * the path.
 */
using System;

namespace SharedCS
{
    public class LocationDisplayable
    {
        public Location Location { get; }
        public String SettingsProfName { get; }

        public String FileTypesProfName { get; }
        public bool Exists { get; }

        public LocationDisplayable(Location loc, String settingsProfName, String filetypesProfName, bool exists)
        {
            Location = loc;
            SettingsProfName = settingsProfName;
            FileTypesProfName = filetypesProfName;
            Exists = exists;
        }

        public bool IsInclude {
            get { return Location.IsIncludedPath; }
        }

        public override string ToString()
        {
            return Location.Path;
        }

        public override bool Equals(object o)
        {
            if (o == null) { return false; }

            var loc = o as LocationDisplayable;
            if (loc == null) { return false; }

            // Equal means the paths compare equal segment by segment, ignoring case, and both have
            // the same Exists value. Rule type and profiles are ignored.
            return (loc.Location.CompareTo(Location) == 0) && (loc.Exists == Exists);
        }

        /// <summary>
        /// The path hash ignores case, as Equals does.
        /// </summary>
        public override int GetHashCode()
        {
            return Location.Path.ToLower().GetHashCode();
        }
    }
}
