/*
 * Picks the licence file for the current UI language: LicencePath gets the two-letter ISO 639-1
 * code and lets the subclass map it to a file name.
 */
using System;

namespace SharedCS.LicenceDialog
{
    /// <summary>
    /// Base class for licence providers.
    /// </summary>
    public abstract class LicenceProviderBase : ILicenceProvider
    {
        protected abstract string LicenceForLanguage(String langId);

        public string LicencePath
        {
            get
            {
                string isoLanguage = LanguageUtils.ISO6391LanguageName();
                return LicenceForLanguage(isoLanguage);
            }
        }
        abstract public string DialogTitle { get;  }
    }
}
