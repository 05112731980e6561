using System;
using System.Collections.Generic;
using SharedCS;
using SharedCS.FileTypes;
using SharedCS.Scanner.Model;
using SharedCS.Settings;
using LocationsModel = SharedCS.Locations.Model.ILocations;

namespace NXServer
{
    /// <summary>
    /// What a run needs to know about the locations and their profiles, read afresh from storage
    /// when a run starts: which include location a file lies in, and the file types and settings
    /// profiles that location uses. The scan and the optimiser ask from their own threads, so each
    /// kind of profile has its own model and lock.
    /// </summary>
    public class RunProfiles
    {
        private readonly LocationsModel _locations;
        private readonly IDataStorageCoordinator _storage;
        private readonly FileTypesModel _fileTypes = new FileTypesModel();
        private readonly SettingsModel _settings = new SettingsModel();
        private List<Location> _includedLocations = new List<Location>();

        public RunProfiles(LocationsModel locations, IDataStorageCoordinator storage)
        {
            _locations = locations;
            _storage = storage;
        }

        /// <summary>
        /// Reads the locations and profiles for a new or resumed run, and gives the scanner's
        /// extension filter every extension that one of the active locations' profiles selects.
        /// </summary>
        public void Prepare()
        {
            List<Location> included = _locations.GetLocations().FindAll(loc => loc.IsIncludedPath && loc.IsActive);
            List<ExtensionType> extensions = new List<ExtensionType>();
            lock (_fileTypes)
            {
                ProfilesStore.Load(_storage, _fileTypes);
                _includedLocations = included;
                foreach (Location loc in included)
                {
                    _fileTypes.RestoreProfileValues(ProfilesStore.ProfileName(_fileTypes, loc.FiletypesProfID));
                    extensions.AddRange(_fileTypes.SelectedFileExtensions.FindAll(ext => !extensions.Contains(ext)));
                }
            }
            lock (_settings)
            {
                ProfilesStore.Load(_storage, _settings);
            }
            _storage.SelectedFileExtensions = extensions;
        }

        /// <summary>
        /// The innermost active include location that holds the path, or null.
        /// </summary>
        public Location LocationOf(string path)
        {
            Location found = null;
            foreach (Location loc in _includedLocations)
            {
                if (BasicPathUtils.PathAIsChildOfOrSameAsPathB(path, loc.Path) && (found == null || loc.Path.Length > found.Path.Length))
                {
                    found = loc;
                }
            }
            return found;
        }

        public T WithFileTypes<T>(Location loc, Func<IFileTypesValuesImmutable, T> read)
        {
            lock (_fileTypes)
            {
                _fileTypes.RestoreProfileValues(ProfilesStore.ProfileName(_fileTypes, loc.FiletypesProfID));
                return read(_fileTypes);
            }
        }

        public void WithSettings(Location loc, Action<ISettingsValuesImmutable> read)
        {
            lock (_settings)
            {
                _settings.RestoreProfileValues(ProfilesStore.ProfileName(_settings, loc.SettingsProfID));
                read(_settings);
            }
        }
    }
}
