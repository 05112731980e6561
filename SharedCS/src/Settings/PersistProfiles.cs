using System.IO;                            // For File IO
using System.Xml.Serialization;             // For xml
using System.Collections.Generic;

namespace SharedCS.Settings
{
    /// <summary>
    /// Holds a list of profiles.
    /// </summary>
    /// <typeparam name="T">Item to be stored</typeparam>
    public class PersistProfiles< T > {
        /// <summary>
        /// Public field of type List, as XmlSerializer serializes public fields.
        /// </summary>
        public List< T >        Profiles;

        public PersistProfiles( List< T > profs ) {
            Profiles = profs;
        }
    }
}
