using System.Collections.Generic;
using Newtonsoft.Json;
using SharedCS.FileTypes;
using SharedCS.Scanner.Model;
using SharedCS.Settings;

namespace NXServer
{
    /// <summary>
    /// Keeps the settings and file types profiles, in the models' own persistency form, as JSON in
    /// the Settings table of the program's database.
    /// </summary>
    public static class ProfilesStore
    {
        private const string SettingsProfilesKey = "SettingsProfiles";
        private const string FileTypesProfilesKey = "FileTypesProfiles";

        public static void Save(IStorageSettings storage, SettingsModel model)
        {
            storage.SetSetting(SettingsProfilesKey, JsonConvert.SerializeObject(model.GetSettingsProfilesForPersistency()));
        }

        public static void Save(IStorageSettings storage, FileTypesModel model)
        {
            storage.SetSetting(FileTypesProfilesKey, JsonConvert.SerializeObject(model.GetFileTypesProfilesForPersistency()));
        }

        /// <summary>
        /// Replaces the model's profiles with the stored ones; none are stored before the first
        /// profile is saved.
        /// </summary>
        public static void Load(IStorageSettings storage, SettingsModel model)
        {
            model.RestoreFromPersistency(Read<SettingsPersistencyProfile>(storage, SettingsProfilesKey));
        }

        public static void Load(IStorageSettings storage, FileTypesModel model)
        {
            model.RestoreFromPersistency(Read<FileTypesPersistencyProfile>(storage, FileTypesProfilesKey));
        }

        private static List<T> Read<T>(IStorageSettings storage, string key)
        {
            string json = storage.GetSetting(key);
            return json.Length == 0 ? new List<T>() : JsonConvert.DeserializeObject<PersistProfiles<T>>(json).Profiles;
        }

        /// <summary>
        /// The name of the profile with the given id, or the default profile's name when no profile
        /// has it (a location without a profile uses the defaults).
        /// </summary>
        public static string ProfileName(IProfilesAccessor profiles, UniqueProfileID id)
        {
            foreach (IBaseProfile profile in profiles.GetProfiles())
            {
                if (id != null && id.Equals(profile.NameAndId.ID))
                {
                    return profile.NameAndId.Name;
                }
            }
            return profiles.GetDefaultName();
        }
    }
}
