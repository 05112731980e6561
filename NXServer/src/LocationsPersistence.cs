using System.Collections.Generic;
using SharedCS;
using SharedCS.Scanner.Model;

namespace NXServer
{
    /// <summary>
    /// Keeps the locations in the program's database: whole, with their profiles and active state,
    /// as structured messages in the Settings table, and as the included (active) and excluded
    /// folder lists that the scanner and the job records read.
    /// </summary>
    public class LocationsPersistence : IPersistLocations
    {
        private const string IncludedLocationsKey = "IncludedLocations";
        private const string ExcludedLocationsKey = "ExcludedLocations";
        private readonly IDataStorageCoordinator _storage;

        public LocationsPersistence(IDataStorageCoordinator storage)
        {
            _storage = storage;
        }

        public void GetIncludedLocations(IStructuredMessage settingsData)
        {
            settingsData.FromString(_storage.GetSetting(IncludedLocationsKey));
        }

        public void GetExcludedLocations(IStructuredMessage settingsData)
        {
            settingsData.FromString(_storage.GetSetting(ExcludedLocationsKey));
        }

        /// <summary>
        /// Folders stored only as paths come back as active root folders without profiles.
        /// </summary>
        public List<Location> GetIncludedLocations()
        {
            return ToLocations(_storage.RootIncludedLocations, Location.RuleType.RootFolderPath);
        }

        public List<Location> GetExcludedLocations()
        {
            return ToLocations(_storage.ExcludedLocations, Location.RuleType.ExclSubfolderRule);
        }

        public void SetIncludedLocations(List<PersistedLocation> locs)
        {
            _storage.SetSetting(IncludedLocationsKey, new StructuredMessage<PersistLocations>(new PersistLocations(locs)).GenerateMessage(IncludedLocationsKey));
            _storage.RootIncludedLocations = locs.FindAll(loc => loc.IsActive);
        }

        public void SetExcludedLocations(List<PersistedLocation> locs)
        {
            _storage.SetSetting(ExcludedLocationsKey, new StructuredMessage<PersistLocations>(new PersistLocations(locs)).GenerateMessage(ExcludedLocationsKey));
            _storage.ExcludedLocations = locs;
        }

        private static List<Location> ToLocations(List<PersistedLocation> persisted, Location.RuleType ruleType)
        {
            List<Location> locations = new List<Location>();
            foreach (PersistedLocation loc in persisted)
            {
                locations.Add(new Location(loc.Path, null, null, ruleType, true));
            }
            return locations;
        }
    }
}
