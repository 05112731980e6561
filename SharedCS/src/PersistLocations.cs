/*
 * Wraps a list of PersistedLocation records in one object; the given list is stored as is, not
 * copied.
 */
using System.Collections.Generic;

namespace SharedCS
{
    public class PersistLocations
    {
        public List<PersistedLocation> Locations;
        public PersistLocations(List<PersistedLocation> locs)
        {
            Locations = locs;
        }
    }
}
