using System.Globalization;

namespace SharedCS
{
    public static class LanguageUtils
    {
        /// <summary>
        /// The two-letter ISO 639-1 code of the UI language, or an empty string for English, which
        /// uses no language prefix.
        /// </summary>
        public static string ISO6391LanguageName()
        {
            string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return (lang == "en" || lang == "iv") ? string.Empty : lang;
        }

        /// <summary>
        /// Puts the UI language in place of the "www" host prefix of a URL given by the back end;
        /// English and a null URL are returned unchanged.
        /// </summary>
        public static string LocaliseUrlFromBackEnd(string url)
        {
            string lang = ISO6391LanguageName();
            if (url == null || lang.Length == 0)
            {
                return url;
            }
            return url.Replace("://www.", "://" + lang + ".");
        }
    }
}
