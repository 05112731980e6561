/*
 * Presenter for the main locations list. OnLocationsChanged rebuilds the view from the model's
 * CachedLocations, adding each entry as a root, include rule or exclude rule together with its
 * profile names and whether its folder exists. OnLocationsSelectionChanged turns the view's
 * selected indices into state notifications for other controls. The remove and activate commands
 * pass the selected indices straight to the model, so they rely on the view's rows keeping the
 * same order as CachedLocations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SharedCS.FileTypes;

namespace SharedCS.Locations.Presenter
{
    public class Locations
    {
        View.ILocations _iLocView;
        Model.ILocations _iLocModel;
        LocationsStateNotificationDelegate _notificationDelegate;
        public List<Location> LocationsList { get { return _iLocModel.CachedLocations; } }

        public Locations(View.ILocations iLocView, Model.ILocations iLocModel)
        {
            _iLocView = iLocView;
            _iLocModel = iLocModel;
            _notificationDelegate = new LocationsStateNotificationDelegate();
        }

        public void OnLocationsChanged()
        {
            List<Location> locations = _iLocModel.CachedLocations;
            // Starts true and is cleared by the first active root, so an empty list, or one with
            // no active root, reports all roots as inactive.
            bool rootLocationsAreInactive = true;
            List<LocationDisplayable> locationsToDisplay = new List<LocationDisplayable>();

            foreach (Location loc in locations)
            {
                // Each refresh makes one PathExists call and two profile-name lookups for every
                // location.
                bool exists = _iLocModel.PathExists(loc.Path);

                LocationDisplayable locToDisplay = new LocationDisplayable(loc, _iLocModel.GetSettingsProfileNameFromId(loc.SettingsProfID), _iLocModel.GetFileTypesProfileNameFromId(loc.FiletypesProfID), exists);
                locationsToDisplay.Add(locToDisplay);

                if (loc.FolderType == Location.RuleType.RootFolderPath && loc.IsActive)
                {
                    rootLocationsAreInactive = false;
                }
            }

            _iLocView.PrepareToLoadLocations();

            // With no locations, only the empty label is shown and the loop below adds nothing.
            if (locationsToDisplay.Count == 0)
            {
                _iLocView.SetEmptyLocationsLabelToVisible();
            }

            foreach (LocationDisplayable loc in locationsToDisplay)
            {
                // Entries with IsIncludedPath are added as include rules or roots depending on
                // folder type; all other entries are shown as exclude rules.
                if (loc.Location.IsIncludedPath)
                {
                    if (loc.Location.FolderType == Location.RuleType.InclSubfolderRule)
                    {
                        _iLocView.AddInclSubfolderRuleToView(loc);
                    }
                    else
                    {
                        _iLocView.AddRootNodeLocationToView(loc);
                    }
                }
                else
                {
                    _iLocView.AddExclSubfolderRuleToView(loc);
                }
            }

            _iLocView.FinishLoadingLocations();
            _notificationDelegate.NotifyThatAllRootLocationsAreInactive(rootLocationsAreInactive);
        }

        public void OnLocationSelected(string path)
        {
            _iLocModel.CurrentLocationSelection = path;
            OnLocationsSelectionChanged();
        }

        public void OnRemoveSelectedLocations()
        {
            List<int> locationsSelectedIndices = _iLocView.GetLocationsListSelectedIndices();
            if (0 < locationsSelectedIndices.Count)
            {
                _iLocModel.RemoveSelectedLocations(locationsSelectedIndices);
            }
        }

        public void OnSetActiveStatusSelectedLocations(bool active)
        {
            List<int> locationsSelectedIndices = _iLocView.GetLocationsListSelectedIndices();
            if (0 < locationsSelectedIndices.Count)
            {
                _iLocModel.SetActiveStatusSelectedLocations(locationsSelectedIndices, active);
            }
        }

        public LocationsStateNotificationDelegate StateNotifications
        {
            get { return _notificationDelegate; }
        }

        public void OnLocationsSelectionChanged()
        {
            List<int> indices = _iLocView.GetLocationsListSelectedIndices();
            List<Location> locations = _iLocModel.CachedLocations;

            _notificationDelegate.NotifySelectionSizeChange(indices.Count);
            // Passes the count of all cached locations, exclude rules included.
            _notificationDelegate.NotifyNumIncludedLocationsChanged(locations.Count);

            // Folder existence and the subfolder check are reported only for a single selection;
            // any other count reports false for both.
            if (indices.Count == 1)
            {
                if (_iLocModel.PathExists(_iLocModel.CachedLocations[indices[0]].Path))
                {
                    _notificationDelegate.NotifyThatASinglePathIsSelectedWhichExistsOnTheFileSystem(true);
                }
                else
                {
                    _notificationDelegate.NotifyThatASinglePathIsSelectedWhichExistsOnTheFileSystem(false);
                }

                Location loc = locations[indices[0]];
                if (loc.FolderType == Location.RuleType.RootFolderPath && _iLocModel.PathHasAtLeastOneSubfolder(loc.Path))
                {
                    _notificationDelegate.NotifyThatASinglePathIsSelectedWhichIsRootPathWithSubfolders(true);
                }
                else
                {
                    _notificationDelegate.NotifyThatASinglePathIsSelectedWhichIsRootPathWithSubfolders(false);
                }
            }
            else
            {
                _notificationDelegate.NotifyThatASinglePathIsSelectedWhichExistsOnTheFileSystem(false);
                _notificationDelegate.NotifyThatASinglePathIsSelectedWhichIsRootPathWithSubfolders(false);
            }

            bool atLeastOneActiveRootLocIsSelected = false;
            bool atLeastOneInactiveRootLocIsSelected = false;

            // All() is true for an empty selection, but Any() then gives false, so an empty
            // selection makes both flags false. A selection that holds any non-root entry also
            // gives false for both. For example, selecting one active and one inactive root gives
            // true for both.
            if (indices.All(i => locations[i].FolderType == Location.RuleType.RootFolderPath))
            {
                atLeastOneActiveRootLocIsSelected = indices.Any(i => locations[i].IsActive);
                atLeastOneInactiveRootLocIsSelected = indices.Any(i => !locations[i].IsActive);
            }
            _notificationDelegate.NotifyThatActiveRootLocationsAreSelected(atLeastOneActiveRootLocIsSelected);
            _notificationDelegate.NotifyThatInactiveRootLocationsAreSelected(atLeastOneInactiveRootLocIsSelected);
        }
    }
}
