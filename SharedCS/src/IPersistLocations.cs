/*
 * Writes included and excluded scan locations into a structured message, returns them as lists,
 * and accepts persisted lists back.
 */
using System.Collections.Generic;

namespace SharedCS
{
   
    public interface IPersistLocations
    {
        void    GetIncludedLocations(IStructuredMessage settingsData);

        void    GetExcludedLocations(IStructuredMessage settingsData);

        List<Location> GetIncludedLocations();

        List<Location> GetExcludedLocations();

        void SetIncludedLocations(List<PersistedLocation> locs);

        void SetExcludedLocations(List<PersistedLocation> locs);
    }
}
