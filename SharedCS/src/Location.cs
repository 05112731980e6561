/*
 * Location describes a folder rule: a path, a rule type (root, included subfolder or excluded
 * subfolder), two profile references and an active flag. CompareTo orders paths segment by
 * segment, ignoring case, so a parent sorts directly before its children. Equals is stricter: it
 * needs the exact same path text, the same rule type, the very same profile objects and the same
 * active flag. GetHashCode uses only the path, which matches Equals.
 */
using System;

namespace SharedCS
{
    public class Location : IComparable
    {
        public enum RuleType
        {
            RootFolderPath = 0,
            InclSubfolderRule = 1,
            ExclSubfolderRule = 2
        };

        private string _path;
        private RuleType _folderType;
        private Settings.UniqueProfileID _settingsProfID;
        private Settings.UniqueProfileID _filetypesProfID;

        public string Path {
            get { return _path;}
            set { _path = value; }
        }

        public bool IsIncludedPath
        {
            // Root folders and included subfolders both count as included; only ExclSubfolderRule
            // does not.
            get { return _folderType == RuleType.RootFolderPath || _folderType == RuleType.InclSubfolderRule; }
        }

        public bool IsActive { get; set; }

        public RuleType FolderType {
            get { return _folderType; }
            set { _folderType = value; }
        }

        public Settings.UniqueProfileID SettingsProfID {
            get { return _settingsProfID;}
            set { _settingsProfID = value; }
        }

        public Settings.UniqueProfileID FiletypesProfID {
            get { return _filetypesProfID;}
            set { _filetypesProfID = value; }
        }

        public Location(string path, Settings.UniqueProfileID settingsProfID,
                            Settings.UniqueProfileID filetypesProfID,
                            RuleType folderType, bool isActive = true)
        {
            _path = path;
            _folderType = folderType;
            _settingsProfID = settingsProfID;
            _filetypesProfID = filetypesProfID;
            IsActive = isActive;
        }

        /// <summary>
        /// Compares the backslash-separated segments in order, ignoring case. For example, "C:\A"
        /// against "c:\a\B" matches two segments, then this path runs out first, giving -1. "C:\B"
        /// against "C:\A\Z" is decided at the second segment, where "b" is after "a", giving a
        /// positive result. Null sorts first.
        /// </summary>
        public int CompareTo(object obj)
        {
            if(obj == null) {return 1; }

            Location other = obj as Location;
            if(other != null)
            {
                var compThisSplitPath = _path.Split('\\');
                var compOtherSplitPath = other.Path.Split('\\');

                int indx = 0;
                for(; indx < compThisSplitPath.Length && indx < compOtherSplitPath.Length; indx++)
                {
                    if(compThisSplitPath[indx].ToLower() != compOtherSplitPath[indx].ToLower())
                        return compThisSplitPath[indx].ToLower().CompareTo(compOtherSplitPath[indx].ToLower());
                }
                var thisIndxFinished = (indx == compThisSplitPath.Length);
                var otherIndxFinished = (indx == compOtherSplitPath.Length);
                if(thisIndxFinished && otherIndxFinished)
                    return 0;
                if(thisIndxFinished && !otherIndxFinished)
                    return -1;
                if(!thisIndxFinished && otherIndxFinished)
                    return 1;
            }
            // Reached only for a non-null object that is not a Location, since every Location case
            // returns above.
            throw new ArgumentException("Object is not a Location type!");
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
            var loc = o as Location;
            if (loc == null) { return false; }

            // The profile IDs are compared by reference, so equal-valued but separate profile
            // objects make two Locations unequal. The path comparison is case-sensitive, unlike
            // CompareTo.
            return loc.Path == _path && loc._folderType == _folderType 
                && ReferenceEquals(loc._settingsProfID, _settingsProfID) 
                && ReferenceEquals(loc._filetypesProfID, _filetypesProfID)
                && loc.IsActive == IsActive;
        }

        public override int GetHashCode()
        {
            return _path.GetHashCode();
        }

        /// <summary>
        /// This ignores rule type, profiles and active flag, and leaves the path comparison to
        /// BasicPathUtils. The this == loc test compares references.
        /// </summary>
        public bool PathEquals(Location loc)
        {
            if (loc == null) { return false; }
            else if (this == loc) { return true; }

            return BasicPathUtils.PathAEqualsPathB(Path, loc.Path);
        }
    }
}
