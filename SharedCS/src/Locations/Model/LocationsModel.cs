/*
 * Keeps the in-memory list of scan locations (included roots, include subfolder rules and exclude
 * subfolder rules) in step with an IPersistLocations store. GetLocations loads the stored included
 * and excluded entries, trying the structured form first and the plain lists as a fallback, then
 * normalises them with LocationUtils.EnsureWellFormed and sorts them. The editing methods change
 * _locations, write both lists back through PersistLocations and raise LocationsChanged so
 * presenters can redraw. Profile IDs are saved as strings and mapped back to UniqueProfileID
 * objects through the settings and file-types profile accessors. RemoveRootFolder assumes that, in
 * the sorted list, a root's child entries come straight after it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.IO;
using SharedCS.Locations.View;
using SharedCS.Settings;
using SharedCS.FileTypes;
using SharedCS.Win32FindFiles;

namespace SharedCS.Locations.Model
{
    public class LocationsModel : ILocations
    {
        public delegate void LocationsChangedHandler();
        /// <summary>
        /// Raised with no arguments after saved edits and by InitialiseLocations. SetLocations and
        /// the Restore methods do not raise it.
        /// </summary>
        public event LocationsChangedHandler LocationsChanged;
        IPersistLocations _iPersistLocs;

        /// <summary>
        /// Returns the live list object itself, so callers see later in-place edits.
        /// RestoreIncludedFromPersistency and SetLocations swap in a different list, and after that
        /// an earlier reference no longer follows the model.
        /// </summary>
        public List<Location> CachedLocations { get { return _locations; } }
        List<Location> _locations = new List<Location>();

        /// <summary>
        /// This and ParentInclOfCurrentSubRule below are plain storage that callers set and read.
        /// No method of this class reads either of them.
        /// </summary>
        string _currentLocationSelection;
        public string CurrentLocationSelection
        {
            set { _currentLocationSelection = value; }
            get { return _currentLocationSelection; }
        }

        string _parentInclOfCurrentSubRule;
        public string ParentInclOfCurrentSubRule
        {
            set { _parentInclOfCurrentSubRule = value; }
            get { return _parentInclOfCurrentSubRule; }
        }

        IProfilesAccessor _iSettingsProfAccessor;
        IProfilesAccessor _iFileTypesProfAccessor;
        IRunManager _iRunManager;

        public LocationsModel(IPersistLocations iPersistLocs, IProfilesAccessor iSettingsProfAccessor, IProfilesAccessor iFileTypesProfAccessor, IRunManager iRunManager)
        {
            _iPersistLocs = iPersistLocs;
            _iSettingsProfAccessor = iSettingsProfAccessor;
            _iFileTypesProfAccessor = iFileTypesProfAccessor;
            _iRunManager = iRunManager;
        }

        /// <summary>
        /// Linear search that returns the name of the first non-null profile whose ID equals
        /// profId, or null when none does. The callers turn null into a default name.
        /// </summary>
        string ConvertProfIDToName(UniqueProfileID profId, ReadOnlyCollection<IBaseProfile> profs)
        {
            foreach (IBaseProfile prof in profs)
            {
                if (prof != null && prof.NameAndId.ID != null && prof.NameAndId.ID == profId)
                {
                    return prof.NameAndId.Name;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a stored ID string back to an ID object. It first matches the string against the
        /// ToString form of each known profile's ID. If that fails and the accessor recognises the
        /// string as an extra built-in profile, it builds a new UniqueProfileID from the string.
        /// Otherwise it returns null, which is how the "default" marker comes back unless some
        /// profile's ID prints as "default".
        /// </summary>
        UniqueProfileID ConvertProfIDStrToUniqueProfId(string idStr, ReadOnlyCollection<IBaseProfile> profs, IProfilesAccessor profilesAccessor)
        {
            if (null != profs)
            {
                foreach (IBaseProfile prof in profs)
                {
                    if (null != prof && prof.NameAndId.ID != null && prof.NameAndId.ID.ToString() == idStr)
                    {
                        return prof.NameAndId.ID;
                    }
                }
            }

            if (null != profilesAccessor)
            {
                if (profilesAccessor.IsExtraBuiltInProfile(idStr))
                {
                    return new UniqueProfileID(idStr, true);
                }
            }

            return null;
        }

        /// <summary>
        /// Reloads _locations from the store and returns that same list object, which is also what
        /// CachedLocations exposes.
        /// </summary>
        public List<Location> GetLocations()
        {
            StructuredMessage<PersistLocations> incl = new StructuredMessage<PersistLocations>();
            _iPersistLocs.GetIncludedLocations(incl);

            StructuredMessage<PersistLocations> excl = new StructuredMessage<PersistLocations>();
            _iPersistLocs.GetExcludedLocations(excl);

            // Included entries must be restored first. RestoreIncludedFromPersistency starts a new
            // list, while RestoreExcludedFromPersistency only appends to whatever list is current.
            if (incl.GetData() != null)
            {
                RestoreIncludedFromPersistency(incl.GetData().Locations);
            }

            if (excl.GetData() != null)
            {
                RestoreExcludedFromPersistency(excl.GetData().Locations);
            }

            // Fallback for when neither structured read returns data. The plain included list
            // replaces _locations when it is not null, and the plain excluded list is then
            // appended.
            if (incl.GetData() == null && excl.GetData() == null)
            {
                List<Location> persLocs = _iPersistLocs.GetIncludedLocations();

                if (persLocs != null)
                {
                    _locations = persLocs;
                }

                List<Location> persLocsExcluded = _iPersistLocs.GetExcludedLocations();

                if (persLocsExcluded != null)
                {
                    _locations.AddRange(persLocsExcluded);
                }
            }

            // Normalising comes before sorting, so the returned list is in the sorted order that
            // index-based removal and the view's row indices rely on.
            LocationUtils.EnsureWellFormed(_locations);
            _locations.Sort();

            return _locations;
        }


        /// <summary>
        /// Wraps one path as an active location and sends it through AddLocations. That applies
        /// duplicate and parent/child handling, saving and the change event.
        /// </summary>
        public void AddSinglePath(string path, UniqueProfileID settingsProfID, UniqueProfileID filetypesProfID, Location.RuleType ruleType)
        {
            path = BasicPathUtils.RemoveTrailingBackslash(path);

            Location loc = new Location(path, settingsProfID, filetypesProfID, ruleType, true);
            List<Location> locs = new List<Location>();
            locs.Add(loc);
            AddLocations(locs);
        }

        public void EditLocation(string existingPath, string newPath, UniqueProfileID settingsProfID, UniqueProfileID filetypesProfID, Location.RuleType type)
        {
            // Matches with string ==, which is an exact, case-sensitive comparison. If nothing
            // matches, the list is still normalised, saved and announced.
            Location locToEdit = _locations.Find(delegate(Location loc) { return loc.Path == existingPath; });

            if (locToEdit != null)
            {
                // The edited entry keeps its position, because the list is not re-sorted here.
                locToEdit.Path = newPath;
                locToEdit.SettingsProfID = settingsProfID;
                locToEdit.FiletypesProfID = filetypesProfID;
                locToEdit.FolderType = type;
            }

            LocationUtils.EnsureWellFormed(_locations);
            PersistLocations();
            NotifyLocationsChangedEvent();

        }

        public void AddMultipleIncludePaths(List<string> paths)
        {
            List<Location> newLocs = new List<Location>();

            // Only trailing line breaks are trimmed, so "C:\Data\r\n" becomes "C:\Data" while
            // spaces are kept.
            char[] removeChars = new char[] { '\n', '\r' };
            foreach (string p in paths)
            {
                string path = p.TrimEnd(removeChars);
                path = BasicPathUtils.RemoveTrailingBackslash(path);

                // Lines that end up empty are skipped. The rest become active roots with null
                // profiles, which GetLocationsForPersistency saves as "default".
                if (path.Length > 0)
                {
                    path = BasicPathUtils.EnsureUNCpath(path);
                    Location loc = new Location(path, null, null, Location.RuleType.RootFolderPath, true);
                    newLocs.Add(loc);
                }
            }

            AddLocations(newLocs);
        }

        void AddLocations(List<Location> locs)
        {
            // Null or empty input returns without saving or raising the event.
            if (locs == null || 0 == locs.Count)
            {
                return;
            }

            foreach (Location loc in locs)
            {
                // There are 3 cases:
                // CASE 1: User selects a folder that exists in the table as an exact match
                //         - Do nothing (do not add and do not remove)
                // CASE 2: User selects a parent of a path that exists in the table
                //         - Add the parent AND remove the child from the table
                // CASE 3: User selects a folder that does not exist in the table and is not a parent of a path in the table
                //         - Add 
                try
                {
                    // An ArgumentException thrown while matching or removing skips only this
                    // location, and the loop goes on with the rest.
                    Location matchedLoc;
                    LocationUtils.GetMatchedLocationIfAlreadyInList(loc, _locations, out matchedLoc);

                    // A location is added only when it has no existing match, after RemoveSubPaths
                    // has dropped the entries it now covers. A match leaves the list unchanged for
                    // that item.
                    if (null == matchedLoc)
                    {
                        RemoveSubPaths(loc);
                        _locations.Add(loc);
                    }
                }
                catch (ArgumentException) { }
            }

            // Sorting and normalising run once after all additions. Saving and notifying then
            // happen even if every item was skipped.
            _locations.Sort();

            LocationUtils.EnsureWellFormed(_locations);

            PersistLocations();

            NotifyLocationsChangedEvent();
        }

        /// <summary>
        /// Splits _locations by IsIncludedPath. Included entries keep their path, profile ID
        /// strings and active flag; "default" is written when an ID is null or prints as an empty
        /// string. Excluded entries keep only the path, with empty profile strings and the active
        /// flag forced to true. The rule type itself is not passed to PersistedLocation.
        /// </summary>
        public void GetLocationsForPersistency(out List<PersistedLocation> inclPersistLocs, out List<PersistedLocation> exclPersistLocs)
        {
            List<Location> inclLocs;
            List<Location> exclLocs;
            LocationUtils.SplitList(_locations, delegate (Location loc) { return loc.IsIncludedPath; }, out inclLocs, out exclLocs);

            inclPersistLocs = new List<PersistedLocation>();
            foreach (Location loc in inclLocs)
            {
                string settingsProfIdStr = (null != loc.SettingsProfID && "" != loc.SettingsProfID.ToString()) ? loc.SettingsProfID.ToString() : "default";
                string filetypesProfIdStr = (null != loc.FiletypesProfID && "" != loc.FiletypesProfID.ToString()) ? loc.FiletypesProfID.ToString() : "default";
                inclPersistLocs.Add(new PersistedLocation(loc.Path, settingsProfIdStr, filetypesProfIdStr, loc.IsActive));
            }

            exclPersistLocs = new List<PersistedLocation>();
            foreach (Location loc in exclLocs)
            {
                exclPersistLocs.Add(new PersistedLocation(loc.Path, "", "", true));
            }
        }

        /// <summary>
        /// Writes both lists to the store. If a run manager exists and is registered, it then calls
        /// ResetCurrentRunWithAbort, so each saved change to locations resets the current run.
        /// </summary>
        public void PersistLocations()
        {
            List<PersistedLocation> inclPersistLocs;
            List<PersistedLocation> exclPersistLocs;
            GetLocationsForPersistency(out inclPersistLocs, out exclPersistLocs);
            _iPersistLocs.SetIncludedLocations(inclPersistLocs);
            _iPersistLocs.SetExcludedLocations(exclPersistLocs);
            if (_iRunManager != null && _iRunManager.IsRegistered())
            {
                _iRunManager.ResetCurrentRunWithAbort();
            }
        }

        /// <summary>
        /// Removes each entry whose path is a child of newLoc's path when at least one of these
        /// holds: both are excluded with matching profiles; the existing entry is an include rule
        /// and the new one an exclude rule; the existing entry is an included non-rule entry, the
        /// new one is included, and their profiles match; or both are include rules with matching
        /// profiles. Other children stay, such as an exclude rule under a new included root.
        /// </summary>
        void RemoveSubPaths(Location newLoc)
        {
            _locations.RemoveAll(delegate (Location loc)
            {
                if (!((loc.IsIncludedPath || newLoc.IsIncludedPath || LocationUtils.LocationProfilesMismatch(loc, newLoc))
                    && !(loc.FolderType == Location.RuleType.InclSubfolderRule && newLoc.FolderType == Location.RuleType.ExclSubfolderRule)
                    && (!loc.IsIncludedPath || loc.FolderType == Location.RuleType.InclSubfolderRule || !newLoc.IsIncludedPath || LocationUtils.LocationProfilesMismatch(loc, newLoc))
                    && !(loc.FolderType == Location.RuleType.InclSubfolderRule && newLoc.FolderType == Location.RuleType.InclSubfolderRule && !LocationUtils.LocationProfilesMismatch(loc, newLoc))
                    )
                    && BasicPathUtils.PathAIsChildOfPathB(loc.Path, newLoc.Path))
                {
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Removes the root at indexToRemove together with the unbroken run of following entries
        /// whose paths are its children. For example, if entries 1 and 2 are children of root 0 and
        /// entry 3 is not, the scan stops at 3, lastIndexToBeRemoved becomes 2, and indices 2, 1
        /// and 0 are removed in that order.
        /// </summary>
        void RemoveRootFolder(int indexToRemove)
        {
            // A bad index or the wrong rule type throws a plain Exception before anything is
            // removed.
            if (indexToRemove < 0 || indexToRemove >= _locations.Count)
            {
                throw new Exception(string.Format("Error removing root folder.  Index to remove is '{0}', locations.Count is '{1}'",
                    indexToRemove.ToString(), _locations.Count.ToString()));
            }

            Location loc = _locations[indexToRemove];

            if (loc.FolderType != Location.RuleType.RootFolderPath)
            {
                throw new Exception("Error removing root folder.  The type of the path being removed is not a RootFolderPath.");
            }

            int lastIndexToBeRemoved = indexToRemove + 1;
            for (; lastIndexToBeRemoved < _locations.Count; lastIndexToBeRemoved++)
            {
                if (!BasicPathUtils.PathAIsChildOfPathB(_locations[lastIndexToBeRemoved].Path, loc.Path))
                {
                    break;
                }
            }

            lastIndexToBeRemoved--;

            // Removing from the highest index down keeps the lower indices valid.
            for (int i = lastIndexToBeRemoved; i > indexToRemove; i--)
            {
                _locations.RemoveAt(i);
            }

            _locations.RemoveAt(indexToRemove);
        }

        /// <summary>
        /// Removes only this one rule. An out-of-range index or a different rule type throws before
        /// any change is made.
        /// </summary>
        void RemoveExcludeSubFolderRule(int indexToRemove)
        {
            if (indexToRemove < 0 || indexToRemove >= _locations.Count)
            {
                throw new Exception(string.Format("Error removing root folder.  Index to remove is '{0}', locations.Count is '{1}'",
                    indexToRemove.ToString(), _locations.Count.ToString()));
            }

            Location loc = _locations[indexToRemove];

            if (loc.FolderType != Location.RuleType.ExclSubfolderRule)
            {
                throw new Exception("Error removing exclude  subfolder.  The type of the path being removed is not ExclSubfolderRule.");
            }

            _locations.RemoveAt(indexToRemove);
        }

        /// <summary>
        /// Runs the same checks as RemoveExcludeSubFolderRule, but the list is normalised again
        /// after the removal.
        /// </summary>
        void RemoveIncludeSubFolderRule(int indexToRemove)
        {
            if (indexToRemove < 0 || indexToRemove >= _locations.Count)
            {
                throw new Exception(string.Format("Error removing root folder.  Index to remove is '{0}', locations.Count is '{1}'",
                    indexToRemove.ToString(), _locations.Count.ToString()));
            }

            Location loc = _locations[indexToRemove];

            if (loc.FolderType != Location.RuleType.InclSubfolderRule)
            {
                throw new Exception("Error removing exclude subfolder.  The type of the path being removed is not InclSubfolderRule.");
            }

            _locations.RemoveAt(indexToRemove);

            LocationUtils.EnsureWellFormed(_locations);
        }
    
        /// <summary>
        /// Sorts and reverses the caller's list in place, then removes entries by rule type from
        /// the highest index down. Removing a root also removes its following child entries. Those
        /// sit at higher indices and have already been visited, so the lower indices still to come
        /// stay valid.
        /// </summary>
        public void RemoveSelectedLocations(List<int> selIndices)
        {
            if (0 == selIndices.Count)
            {
                return;
            }

            // Remove in reverse order so that the indices remain valid throughout
            try
            {
                selIndices.Sort();
                selIndices.Reverse(); 

                foreach (int index in selIndices)
                {
                    Location locToBeRemoved = _locations[index]; // will throw an ArgumentOutOfRangeException if index is invalid
                    if (Location.RuleType.RootFolderPath == locToBeRemoved.FolderType)
                    {
                        RemoveRootFolder(index); // will throw an ArgumentOutOfRangeException exception or Exception if something is wrong
                    }
                    else if (Location.RuleType.ExclSubfolderRule == locToBeRemoved.FolderType)
                    {
                        RemoveExcludeSubFolderRule(index); // will throw an ArgumentOutOfRangeException exception or Exception if something is wrong
                    }
                    else if (Location.RuleType.InclSubfolderRule == locToBeRemoved.FolderType)
                    {
                        RemoveIncludeSubFolderRule(index); // will throw an ArgumentOutOfRangeException exception or Exception if something is wrong
                    }
                }
            }
            catch (System.ArgumentOutOfRangeException)
            {
                throw;
            }
            catch (System.ArgumentException)
            {
                throw;
            }

            // Reached only when every removal succeeded. If any exception propagates, the earlier
            // removals stay in memory but are neither saved nor announced.
            PersistLocations();

            NotifyLocationsChangedEvent();
        }

        public void SetActiveStatusSelectedLocations(List<int> selIndices, bool active)
        {
            if (0 == selIndices.Count)
            {
                return;
            }

            foreach (int index in selIndices)
            {
                // Indices go straight into _locations. An index out of range throws before
                // anything is saved, and flags already changed stay changed in memory.
                _locations[index].IsActive = active;
            }

            PersistLocations();

            NotifyLocationsChangedEvent();
        }

        public bool PathExists(string path)
        {
            // This is an existence check only, and Directory.Exists also returns false when a path
            // cannot be accessed.
            return Directory.Exists(path);
        }

        /// <summary>
        /// Lists path\* with the Win32 find API and stops at the first directory entry other than
        /// "." and "..". If the first find fails, for example for a missing or inaccessible path,
        /// the method returns false and has no handle to close.
        /// </summary>
        public bool PathHasAtLeastOneSubfolder(string path)
        {
            bool foundAtLeastOneSubfolder = false;

            Native.WIN32_FIND_DATAW data;
            IntPtr findHandle = IntPtr.Zero;
            findHandle = Native.FindFirstFileW(path + "\\*", out data);
            bool firstFindWasOK = findHandle != Native.INVALID_HANDLE_VALUE;

            if (firstFindWasOK)
            {
                do
                {
                    bool isDirectory = (data.dwFileAttributes & FileAttributes.Directory) != 0;

                    if (isDirectory && data.cFileName != "." && data.cFileName != "..")
                    {
                        foundAtLeastOneSubfolder = true;
                        break;
                    }
                } while (Native.FindNextFile(findHandle, out data));

                Native.FindClose(findHandle);
            }

            return foundAtLeastOneSubfolder;
        }

        public string CheckPath(string path, out string warning, IResourceAccessor resourcesAccessor)
        {
            return LocationUtils.CheckPath(path, out warning, resourcesAccessor);
        }

        /// <summary>
        /// Returns an empty string when there is no settings accessor. Otherwise it returns the
        /// matching profile's name, or the accessor's default name when no profile matches or the
        /// match has an empty name.
        /// </summary>
        public string GetSettingsProfileNameFromId(UniqueProfileID profId)
        {
            string name = "";

            if (null != _iSettingsProfAccessor)
            {
                ReadOnlyCollection<IBaseProfile> profs = _iSettingsProfAccessor.GetProfiles();
                string foundName = ConvertProfIDToName(profId, profs);
                if (!string.IsNullOrEmpty(foundName))
                {
                    name = foundName;
                }
                else
                {
                    name = _iSettingsProfAccessor.GetDefaultName();
                }
            }

            return name;
        }

        /// <summary>
        /// Does the same lookup as for settings, plus one more step. An ID not found among the
        /// profiles is tried as an extra built-in profile before falling back to the default name.
        /// </summary>
        public string GetFileTypesProfileNameFromId(UniqueProfileID profId)
        {
            string name = "";

            if (null != _iFileTypesProfAccessor)
            {
                ReadOnlyCollection<IBaseProfile> profs = _iFileTypesProfAccessor.GetProfiles();
                string foundName = ConvertProfIDToName(profId, profs);

                if (string.IsNullOrEmpty(foundName))
                {
                    foundName = _iFileTypesProfAccessor.GetExtraBuiltInProfileName(profId);
                }

                if (!string.IsNullOrEmpty(foundName))
                {
                    name = foundName;
                }
                else
                {
                    name = _iFileTypesProfAccessor.GetDefaultName();
                }
            }

            return name;
        }

        /// <summary>
        /// Replaces _locations with a new list holding one RootFolderPath entry per stored item,
        /// keeping each stored active flag. Profile lists are fetched once up front, and unknown ID
        /// strings become null. Null input leaves _locations untouched.
        /// </summary>
        public void RestoreIncludedFromPersistency(List<PersistedLocation> persistLocs)
        {
            if (null == persistLocs)
            {
                return;
            }

            ReadOnlyCollection<IBaseProfile> settingsProfs = null;
            ReadOnlyCollection<IBaseProfile> filetypesProfs = null;

            if (null != _iSettingsProfAccessor)
            {
                settingsProfs = _iSettingsProfAccessor.GetProfiles();
            }

            if (null != _iFileTypesProfAccessor)
            {
                filetypesProfs = _iFileTypesProfAccessor.GetProfiles();
            }

            _locations = new List<Location>();

            foreach (PersistedLocation ploc in persistLocs)
            {
                UniqueProfileID settingsProfID = ConvertProfIDStrToUniqueProfId(ploc.SettingsProfIdStr, settingsProfs, _iSettingsProfAccessor);
                UniqueProfileID filetypesProfID = ConvertProfIDStrToUniqueProfId(ploc.FiletypesProfIdStr, filetypesProfs, _iFileTypesProfAccessor);
                _locations.Add(new Location(ploc.Path, settingsProfID, filetypesProfID, Location.RuleType.RootFolderPath, ploc.IsActive));
            }

            LocationUtils.EnsureWellFormed(_locations);
        }

        /// <summary>
        /// Appends, rather than replaces, one active ExclSubfolderRule with no profiles per stored
        /// path. Nothing is normalised or sorted here; GetLocations does that afterwards.
        /// </summary>
        public void RestoreExcludedFromPersistency(List<PersistedLocation> persistLocs)
        {
            if (null == persistLocs)
            {
                return;
            }

            foreach (PersistedLocation ploc in persistLocs)
            {
                _locations.Add(new Location(ploc.Path, null, null, Location.RuleType.ExclSubfolderRule, true));
            }
        }

        #region Implementation of ILocationsModel

        public void NotifyLocationsChangedEvent()
        {
            // The null check covers the case with no subscribers.
            if (null != LocationsChanged)
            {
                LocationsChanged();
            }
        }

        /// <summary>
        /// Points every location that used oldProfile's ID at newProfile's ID. The file-types ID is
        /// checked first, and when it matches, the settings ID of that same location is not
        /// checked. A null old profile or ID, or an empty list, returns without saving; otherwise
        /// the list is saved and announced even if nothing matched.
        /// </summary>
        public void ReplaceLocationProfileAssociation(ProfileNameIdPair oldProfile, ProfileNameIdPair newProfile)
        {
            if (null == oldProfile || null == oldProfile.ID || _locations.Count == 0)
            {
                return;
            }

            foreach (Location loc in _locations)
            {
                if (null != loc.FiletypesProfID && loc.FiletypesProfID == oldProfile.ID)
                {
                    loc.FiletypesProfID = newProfile.ID;
                }
                else if (null != loc.SettingsProfID && loc.SettingsProfID == oldProfile.ID)
                {
                    loc.SettingsProfID = newProfile.ID;
                }
            }

            LocationUtils.EnsureWellFormed(_locations);
            PersistLocations();
            NotifyLocationsChangedEvent();
        }

        public void IsFolderAccessDenied(string path, out bool isAccessDenied)
        {
            // Reports false for a folder that does not exist. Only existing folders are passed to
            // BasicPathUtils.IsFolderAccessDenied.
            isAccessDenied = false;

            if (Directory.Exists(path))
            {
                BasicPathUtils.IsFolderAccessDenied(path, out isAccessDenied);
            }
        }

        public void ContainsReparsePoint(string selPath, out bool containsReparsePoint)
        {
            containsReparsePoint = LocationUtils.ContainsReparsePoint(selPath);
        }

        /// <summary>
        /// Loads from the store and raises LocationsChanged directly without saving anything.
        /// </summary>
        public void InitialiseLocations()
        {
            GetLocations();

            if (null != LocationsChanged)
            {
                LocationsChanged();
            }
        }

        /// <summary>
        /// Takes the caller's list object itself as _locations and writes it to the store. Unlike
        /// PersistLocations it does not touch the run manager, and it does not normalise, sort or
        /// raise LocationsChanged.
        /// </summary>
        public void SetLocations(List<Location> locs)
        {
            _locations = locs;
            List<PersistedLocation> inclPersistLocs;
            List<PersistedLocation> exclPersistLocs;
            GetLocationsForPersistency(out inclPersistLocs, out exclPersistLocs);
            _iPersistLocs.SetIncludedLocations(inclPersistLocs);
            _iPersistLocs.SetExcludedLocations(exclPersistLocs);
        }

        #endregion
    }
}
