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

        public static void Load(IStorageSettings storage, SettingsModel model)
        {
            string json = storage.GetSetting(SettingsProfilesKey);
            if (json.Length > 0)
            {
                model.RestoreFromPersistency(JsonConvert.DeserializeObject<PersistProfiles<SettingsPersistencyProfile>>(json).Profiles);
            }
        }

        public static void Load(IStorageSettings storage, FileTypesModel model)
        {
            string json = storage.GetSetting(FileTypesProfilesKey);
            if (json.Length > 0)
            {
                model.RestoreFromPersistency(JsonConvert.DeserializeObject<PersistProfiles<FileTypesPersistencyProfile>>(json).Profiles);
            }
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
