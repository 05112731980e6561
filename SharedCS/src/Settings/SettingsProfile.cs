/*
 * Binds a list of settings model properties to a profile name, either storing a clone of each
 * given property or, when rebuilt from a SettingsPersistencyProfile, storing the given list as is.
 */
using System.Collections.Generic;
using static SharedCS.Settings.SettingsModel;

namespace SharedCS.Settings
{
    public class SettingsProfile : BaseProfile
    {
        List<IAbstractSettingsModelProperty> _settings;

        public SettingsProfile(string profileName, List<IAbstractSettingsModelProperty> settings)
            : base(profileName)
        {
            // A null settings list throws in the foreach below, and an empty one gives an empty
            // profile.
            _settings = new List<IAbstractSettingsModelProperty>();
            foreach (IAbstractSettingsModelProperty p in settings)
            {
                _settings.Add(p.Clone());
            }
        }

        /// <summary>
        /// Building the id throws if UniqueIdStr is null or not in Guid format.
        /// </summary>
        public SettingsProfile(SettingsPersistencyProfile persistProf, List<IAbstractSettingsModelProperty> props) :
            base(new ProfileNameIdPair(persistProf.ProfileName, new UniqueProfileID(persistProf.UniqueIdStr)))
        {
            _settings = props;
            // A null props list marks the profile as failed to load.
            _errorLoadingProfile = _settings == null;
        }

        public List<IAbstractSettingsModelProperty> Settings { get => _settings; set => _settings = value; }
    }
}
