/*
 * Locations list view: adds root locations and include or exclude subfolder rules between prepare
 * and finish calls, and reports selected indices.
 */
using System.Collections.Generic;
using SharedCS.Settings;

namespace SharedCS.Locations.View
{
    public interface ILocations
    {
        void PrepareToLoadLocations();
        void FinishLoadingLocations();

        void AddRootNodeLocationToView(LocationDisplayable locDisp);
        void AddInclSubfolderRuleToView(LocationDisplayable locDisp);
        void AddExclSubfolderRuleToView(LocationDisplayable locDisp);

        List<int> GetLocationsListSelectedIndices();
        void SetEmptyLocationsLabelToVisible();
    }
}
