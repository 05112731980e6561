/*
 * Model contract for scan locations. It caches the list, tracks the current selection and the
 * parent include of the current subfolder rule, and adds, edits, removes and activates locations.
 * Each location is tied to a settings profile and a file-types profile by UniqueProfileID. Removal
 * and activation take indices of selected entries, and several checks return results through out
 * parameters.
 */
using System.Collections.Generic;
using SharedCS.Settings;

namespace SharedCS.Locations.Model
{
    public interface ILocations
    {
        List<Location> CachedLocations { get; }
        string CurrentLocationSelection { get; set; }
        string ParentInclOfCurrentSubRule { get; set; }

        void AddSinglePath(string path, UniqueProfileID settingsProfID, UniqueProfileID filetypesProfID, Location.RuleType ruleType);
        void AddMultipleIncludePaths(List<string> paths);
        void EditLocation(string existingPath, string newPath, UniqueProfileID settingsProfID, UniqueProfileID filetypesProfID, Location.RuleType type);

        string CheckPath(string path, out string warning, IResourceAccessor resourcesAccessor);

        void RemoveSelectedLocations(List<int> selIndices);

        void SetActiveStatusSelectedLocations(List<int> selIndices, bool active);

        bool PathExists(string path);
        bool PathHasAtLeastOneSubfolder(string path);

        string GetSettingsProfileNameFromId(UniqueProfileID profId);
        string GetFileTypesProfileNameFromId(UniqueProfileID profId);

        /// <summary>
        /// Splits locations into the included and excluded PersistedLocation lists, the same list
        /// type IPersistLocations.SetIncludedLocations and SetExcludedLocations accept.
        /// </summary>
        void GetLocationsForPersistency(out List<PersistedLocation> inclLocs, out List<PersistedLocation> exclLocs);

        void ReplaceLocationProfileAssociation(SharedCS.Settings.ProfileNameIdPair oldProfile, SharedCS.Settings.ProfileNameIdPair newProfile);

        void IsFolderAccessDenied(string path, out bool isAccessDenied);

        void ContainsReparsePoint(string selPath, out bool containsReparsePoint);

        List<Location> GetLocations();
        void SetLocations(List<Location> locs);
    }
}
