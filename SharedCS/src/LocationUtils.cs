using System;
using System.Collections.Generic;
using System.IO;
using DotNetJunctionPoints;
using SharedCS.Properties;

namespace SharedCS
{
    // Invariants:
    //
    // 	- There always is single Root Location and it is first
    //  in the list. Therefore all Root Included locations are wrt. the Root location
    // 	- All locations under Includes are Includes
    // 	- All locations under Excludes are Excludes
    //
    // 	Use GetMatchedLocationIfAlreadyInList(l, locs) to check if a location is a child location to an existing location
    //

    public static class LocationUtils
    {
        /// <summary>
        /// Classifies a path as a plain directory, a junction point or something else.
        /// </summary>
        public enum PathType
        {
            Directory = 0,
            JunctionPoint = 1,
            Other = 2
        };

        /// <summary>
        /// Looks for the rule that already covers loc and returns it in matchedLoc, or null when
        /// loc should be added. Sorts the list in place as a side effect, and always returns true.
        /// </summary>
        public static bool GetMatchedLocationIfAlreadyInList(Location             loc, 
                                                             List<Location> locations, 
                                                             out Location matchedLoc)
        {
            locations.Sort();
            matchedLoc = null;
            bool isExclRule = (loc.FolderType == Location.RuleType.ExclSubfolderRule);
            var hasExistingPathParent = false;
            var isNewPathRoot = false;

            // Reversed so Find meets the deepest matching non-root rule first; the list is
            // reversed back afterwards so it stays in sorted order.
            locations.Reverse();
            matchedLoc = locations.Find(itLoc => (itLoc.FolderType != Location.RuleType.RootFolderPath) &&
                BasicPathUtils.PathAIsChildOfOrSameAsPathB(loc.Path, itLoc.Path));
            locations.Reverse();

            // if this is going to be an included path, it doesn't matter
            // if it is inside an excluded path (don't check exclude's profile for a
            // mismatch because the user can always see the exclude path in the folder
            // window

            if (loc.FolderType == Location.RuleType.RootFolderPath)
            {
                // A new root never inherits exclude semantics, so the root-profile check below is
                // not skipped.
                isNewPathRoot = true;
                isExclRule = false;
            }
            else if (matchedLoc != null)
            {
                if (matchedLoc.FolderType == Location.RuleType.InclSubfolderRule &&
                    loc.FolderType == Location.RuleType.InclSubfolderRule)
                {
                    // if paths are equal, ok. Don't add.
                    if (BasicPathUtils.PathAEqualsPathB(matchedLoc.Path, loc.Path))
                        isNewPathRoot = true;
                }
                else if(matchedLoc.FolderType == Location.RuleType.InclSubfolderRule &&
                    loc.FolderType == Location.RuleType.ExclSubfolderRule)
                {
                    // An exclude inside an include is allowed; unless the paths are equal, the
                    // match is cleared so the exclude gets added.
                    hasExistingPathParent = true;
                    isNewPathRoot = true;
                }
                else
                    return true;

                if (!BasicPathUtils.PathAEqualsPathB(matchedLoc.Path, loc.Path) &&
                    hasExistingPathParent)
                {
                    matchedLoc = null;
                }
            }

            // the matched location is compared to loc to determine if there's
            // a mismatch in profiles. e.g. if a user adds a new include path
            // under an existing path, but with different profile, we check that
            // new path against the existing one and if the profile don't match
            // null is returned.
            if (matchedLoc != null)
            {
                // A differing profile under an existing include makes the new include a rule of
                // its own.
                if (!isNewPathRoot && LocationProfilesMismatch(matchedLoc, loc))
                {
                    matchedLoc = null;
                }
            }
            else
            {
                // if the loc is not null we just need to check for a profile match 
                // with respect to <loc's parent folder>. e.g. if we are adding a path
                // A\B\C and the A has a different profile to C then we should return
                // false. If C is an exclude path we don't check the profile since the user
                // can see the exclude path in the folder window and they can't adjust
                // a profile associated with them
                if (!isExclRule)
                {
                    // When no sub-rule covers loc, the enclosing root decides, and a different
                    // profile means loc is added.
                    matchedLoc = locations.Find(itLoc => (itLoc.FolderType == Location.RuleType.RootFolderPath) &&
                        BasicPathUtils.PathAIsChildOfOrSameAsPathB(loc.Path, itLoc.Path));

                    if (matchedLoc != null && !isNewPathRoot)
                    {
                        if (LocationProfilesMismatch(matchedLoc, loc))
                            matchedLoc = null;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// For the root containing loc, finds the longest leading path shared by every sub-rule
        /// under it. Returns "" when the root has no sub-rules.
        /// </summary>
        public static String GetCommonParentPathOfSubFolderRules(Location loc, List<Location> locations)
        {
            locations.Sort();
            int indx = 0;
            Location parentLoc = null;

            for(; indx < locations.Count; indx++)
            {
                if (BasicPathUtils.PathAIsChildOfOrSameAsPathB(loc.Path, locations[indx].Path))
                {
                    // Relies on sorted order: the sub-rules of a root follow it directly until the
                    // next root.
                    if (indx + 1 < locations.Count && locations[indx + 1].FolderType != Location.RuleType.RootFolderPath)
                    {
                        parentLoc = locations[++indx];
                        break;
                    }
                }
            }

            if (parentLoc != null)
            {
                var maxPossCommonPathSubEls = new List<Location>();
                
                while(indx < locations.Count && locations[indx].FolderType != Location.RuleType.RootFolderPath)
                {
                    maxPossCommonPathSubEls.Add(locations[indx++]);
                }

                var parentLocSplitPath = parentLoc.Path.Split('\\');
                var commonPath = "";
                var soFarPath = "";
                var matchFailed = false;

                foreach(var curParentPathSubEl in parentLocSplitPath)
                {
                    // Adds one segment at a time with a trailing backslash; the loop stops at the
                    // first prefix that some sub-rule does not sit under.
                    soFarPath += curParentPathSubEl + '\\';
                    foreach(var subLoc in maxPossCommonPathSubEls)
                    {
                        if(! BasicPathUtils.PathAIsChildOfOrSameAsPathB(subLoc.Path, soFarPath))
                        {
                            matchFailed = true;
                            break;
                        }
                    }

                    if(matchFailed)
                        break;
                    commonPath = soFarPath;
                }
                commonPath = BasicPathUtils.RemoveTrailingBackslash(commonPath);
                var existingLoc = locations.Find(l => (l.FolderType != Location.RuleType.RootFolderPath) &&
                                                            BasicPathUtils.PathAEqualsPathB(commonPath, l.Path));
                // if the common path already exists then use the path up to the
                // common path (excluding) as the new path

                commonPath = (existingLoc == null) ? commonPath : commonPath.Substring(0, commonPath.LastIndexOf("\\"));
                return commonPath;
            }

            return "";
        }

        /// <summary>
        /// True only when loc is a root and an exclude rule under it appears after it in list
        /// order.
        /// </summary>
        public static bool RootFolderPathContainsExcludeRules(Location loc, List<Location> locations)
        {
            var excludeExists = false;

            if (loc.FolderType == Location.RuleType.RootFolderPath)
            {
                var lineUnderWatch = false;
                foreach (Location itLoc in locations)
                {
                    if (BasicPathUtils.PathAEqualsPathB(loc.Path, itLoc.Path))
                    {
                        lineUnderWatch = true;
                    }

                    if (lineUnderWatch && BasicPathUtils.PathAIsChildOfPathB(itLoc.Path, loc.Path) &&
                        itLoc.FolderType == Location.RuleType.ExclSubfolderRule)
                    {
                        excludeExists = true;
                        break;
                    }
                }
            }

            return excludeExists;
        }

        // we enforce a wellformedness into the list of locations (see class description)
        public static void EnsureWellFormed(List<Location> locs)
        {
            // Sorted first, so SetIncludePathRuleTypes sees each parent before its children.
            locs.Sort();
            SetIncludePathRuleTypes(locs);
            var subLocs = new List<Location>();
            // we iterate according the order of subLocs, in order to exploit the "natural" sorting property of locs
            var rootLocs = new List<Location>();

            // Roots are re-added before sub-rules, so every sub-rule is matched against the
            // complete set of roots.
            locs.RemoveAll(loc => {
                if (loc.FolderType != Location.RuleType.RootFolderPath) { subLocs.Add(loc); return true; }
                return false;
            });

            locs.RemoveAll(loc => {
                if (loc.FolderType == Location.RuleType.RootFolderPath) { rootLocs.Add(loc); return true; }
                return false;
            });

            foreach (var rootLoc in rootLocs)
            {
                Location matchedLoc = null;
                GetMatchedLocationIfAlreadyInList(rootLoc, locs, out matchedLoc);
                // A root or sub-rule already covered with matching profiles is dropped as a
                // duplicate.
                if (matchedLoc == null) locs.Add(rootLoc);
            }

            foreach (var subLoc in subLocs)
            {
                Location matchedLoc = null;
                GetMatchedLocationIfAlreadyInList(subLoc, locs, out matchedLoc);
                if (matchedLoc == null) locs.Add(subLoc);
            }

            locs.Sort();
        }

        /// <summary>
        /// Walks back from loc's place in the list to the nearest root before it, and returns that
        /// root only if loc lies under it. Returns null when loc is not in the list.
        /// </summary>
        public static Location GetParentFolderForSubFolderRule(Location loc, List<Location> locs)
        {
            if (loc.FolderType == Location.RuleType.RootFolderPath)
                return loc;

            for (var indx = 0; indx < locs.Count; indx++)
            {
                if (loc.Equals(locs[indx]))
                {
                    if (--indx == -1)
                        return null;

                    while (true)
                    {
                        if (locs[indx].FolderType == Location.RuleType.RootFolderPath)
                        {
                            if (BasicPathUtils.PathAIsChildOfPathB(loc.Path, locs[indx].Path))
                                return locs[indx];
                            else
                                return null;
                        }
                        indx--;

                        if (indx < 0)
                            return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when either profile kind differs. A null ID matches only another null, and non-null
        /// IDs are compared with Equals.
        /// </summary>
        public static bool LocationProfilesMismatch(Location loc1, Location loc2)
        {
            // one is null, the other isn't
            if ((loc1.SettingsProfID == null && loc2.SettingsProfID != null) ||
                (loc1.FiletypesProfID == null && loc2.FiletypesProfID != null) ||
                (loc2.SettingsProfID == null && loc1.SettingsProfID != null) ||
                (loc2.FiletypesProfID == null && loc1.FiletypesProfID != null))
            {
                return true;
            }

            // one kind of profile is null on both, the other kind differs
            if ((loc1.SettingsProfID == null && loc2.SettingsProfID == null &&
                   loc1.FiletypesProfID != null && loc2.FiletypesProfID != null &&
                  !(loc1.FiletypesProfID.Equals(loc2.FiletypesProfID))) ||
                (loc1.FiletypesProfID == null && loc2.FiletypesProfID == null &&
                  loc1.SettingsProfID != null && loc2.SettingsProfID != null &&
                 !(loc1.SettingsProfID.Equals(loc2.SettingsProfID))))
            {
                return true;
            }

            // we could have settingsProfiles mismatch with both profiles non null
            if ((loc1.SettingsProfID != null && loc2.SettingsProfID != null &&
                   loc1.FiletypesProfID != null && loc2.FiletypesProfID != null &&
                  !(loc1.SettingsProfID.Equals(loc2.SettingsProfID))) || 
                (loc1.FiletypesProfID != null && loc2.FiletypesProfID != null &&
                  loc1.SettingsProfID != null && loc2.SettingsProfID != null &&
                 !(loc1.FiletypesProfID.Equals(loc2.FiletypesProfID))))
            {
                return true;
            }

            return false;
        }

        public static void SplitList<T>(List<T> origList, Predicate<T> match, out List<T> matchedList, out List<T> nonMatchedList)
        {
            matchedList = new List<T>();
            nonMatchedList = new List<T>();

            foreach (var it in origList)
            {
                if (match(it))
                    matchedList.Add(it);
                else
                    nonMatchedList.Add(it);
            }
        }

        /// <summary>
        /// Returns the path converted by EnsureUNCpath and sets warningText when the path contains
        /// a junction or is not a directory. The junction check is skipped when the access check
        /// says to stop.
        /// </summary>
        public static String CheckPath(String path, out string warningText, IResourceAccessor resourcesAccessor)
        {
            // ref bug 2305; sometimes on Win8 I'm getting irritating System.IO.IOExceptions in an endless
            // "cannot access AppData" loop after adding a path e.g. "c:\users" (of all things!). So, we'll
            // just do a check beforehand on any access denied folders before doing the ContainsReparsePoint()
            // check which triggers this "cannot access AppData" staff. Another option would have been to
            // suppress the catching of these access denied exceptions in ContainsReparsePoint() but I decided
            // against this since I do not know the consequences of doing that - maybe it triggers the
            // added reparse point causing us to lose data from any added paths.

            warningText = String.Empty;
            bool isJunction = false;
            bool accessDenied = false;

            BasicPathUtils.IsFolderAccessDenied(path, out accessDenied);
            if (!accessDenied)
            {
                isJunction = ContainsReparsePoint(path);
            }

            path = BasicPathUtils.EnsureUNCpath(path);

            if (isJunction) warningText = resourcesAccessor.ReparsePointSelectedWarning;
            else if (!Directory.Exists(path)) warningText = Resources.NotFileSystemDirWarningString;

            return path;
        }

        public static bool ContainsReparsePoint(String path)
        {
            // Checks each prefix of the path ("C:\", "C:\A\", ...), so a junction anywhere along
            // the path counts.
            var pathSplit = path.Split('\\');
            var prefixPath = "";

            foreach (var segment in pathSplit)
            {
                prefixPath += segment + '\\';
                if (JunctionPoint.Exists(prefixPath))
                    return true;
            }

            return false;
        }

        // TranslateJunctionPointsInPath() replaces any junction point in the path
        // with an actual path to which it junctions.
        public static String TranslateJunctionPointsInPath(String path)
        {
            try
            {
                var numConversions = 0;
                var convNecess = false;
                var accessDenied = false;
                BasicPathUtils.IsFolderAccessDenied(path, out accessDenied);
                if (!accessDenied)
                {
                    convNecess = ContainsReparsePoint(path);
                }


                // At most 256 passes, so a cycle of junctions ends with an IOException instead of
                // looping forever.
                while ((numConversions < 256) && convNecess)
                {
                    path = TranslateSingleJunctionPointInPath(path);
                    numConversions++;
                    convNecess = ContainsReparsePoint(path);
                }

                if (numConversions == 256)
                    throw new IOException("Conversion of path junction point is failing.");
            }
            catch (Exception e)
            {
                throw e;
            }

            return path;
        }

        // TranslateSingleJunctionPointInPath() traverses a path from back to front to find targets of 
        // junction points and then modifies the path accordingly
        private static String TranslateSingleJunctionPointInPath(String path)
        {
            // The trailing backslash makes the first trim remove nothing but that backslash, so
            // the full path itself is tested as a junction too.
            var curPath = BasicPathUtils.AddTrailingBackslash(path);
            var isJunctionFound = false;

            while (isJunctionFound == false)
            {
                // find last "\", if any remove, check if it exists, and continue
                var indxLastBackslash = curPath.LastIndexOf('\\');
                if (indxLastBackslash < 0) return path;

                curPath = curPath.Substring(0, indxLastBackslash);
                var bottomMostJunction = "";
                // Follows chained junctions to the final target, while remembering the deepest
                // original junction so the rest of the path can be re-appended.
                while (JunctionPoint.Exists(curPath))
                {
                    if (isJunctionFound == false) bottomMostJunction = curPath;
                    isJunctionFound = true;
                    curPath = JunctionPoint.GetTarget(curPath);
                }

                if (isJunctionFound)
                {
                    // the curPath points where bottomMostJunction points, so all we need is to
                    // add the remaining path.
                    curPath += path.Substring(bottomMostJunction.Length,
                                              path.Length - bottomMostJunction.Length);
                }
            }

            return curPath;
        }

        /// <summary>
        /// Expects a sorted list. A non-exclude path under the current root becomes an include; any
        /// other path becomes a new root. Exclude rules are never changed.
        /// </summary>
        public static void SetIncludePathRuleTypes(List<Location> locs)
        {
            var curParentPath = "";
            foreach (var loc in locs)
            {
                if (loc.FolderType != Location.RuleType.ExclSubfolderRule)
                {
                    if (BasicPathUtils.PathAIsChildOfPathB(loc.Path, curParentPath))
                    {
                        loc.FolderType = Location.RuleType.InclSubfolderRule;
                    }
                    else
                    {
                        loc.FolderType = Location.RuleType.RootFolderPath;
                        curParentPath = loc.Path;
                    }
                }
            }
        }
    }
}
