namespace SharedCS.Settings
{
    /// <summary>
    /// Common part of the settings and file types profiles: the name and id pair, and whether the
    /// profile failed to load from its stored form.
    /// </summary>
    public abstract class BaseProfile : IBaseProfile
    {
        protected bool _errorLoadingProfile;

        protected BaseProfile(string profileName)
        {
            NameAndId = new ProfileNameIdPair(profileName);
        }

        protected BaseProfile(ProfileNameIdPair nameAndId)
        {
            NameAndId = nameAndId;
        }

        public ProfileNameIdPair NameAndId { get; set; }

        public bool ErrorLoadingProfile
        {
            get { return _errorLoadingProfile; }
        }
    }
}
