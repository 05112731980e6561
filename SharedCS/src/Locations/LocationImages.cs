/*
 * Holds two helpers for the locations UI. LocationImages keeps the icons for exclude-path and
 * include-subrule rows in active and inactive forms. LocationsStateNotificationDelegate lets one
 * component broadcast selection-state changes to any number of listeners. Each Notify method
 * raises its matching event only when a handler is subscribed, so calling it with no listeners
 * does nothing.
 */
using SharedCS.Properties;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace SharedCS.Locations
{
    public class LocationImages
    {
        /// <summary>
        /// The order of this list must match the ImageIndex values, so that an enum value cast to
        /// int picks the right image.
        /// </summary>
        List<System.Drawing.Image> images = null;

        /// <summary>
        /// None is -1 and so indexes no image. The others count up from 0 in list order; for
        /// example, IncludeSubrule is 2 and maps to Resources.Incl_subrule.
        /// </summary>
        public enum ImageIndex
        {   None = -1, 
            ExcludePath,
            ExcludePathInactive, 
            IncludeSubrule, 
            IncludeSubruleInactive
        }

        /// <summary>
        /// Each call returns a read-only wrapper over the same list, so callers can read the images
        /// but not add or replace them.
        /// </summary>
        public ReadOnlyCollection<Image> Images { get { return images.AsReadOnly();  } }
        public LocationImages()
        {
            images = new List<Image>{
                Resources.Excl_path,
                Resources.Excl_path_inactive,
                Resources.Incl_subrule,
                Resources.Incl_subrule_inactive };
        }
    }

    public class LocationsStateNotificationDelegate
    {
        /// <summary>
        /// Shared signature for the two events that carry a count.
        /// </summary>
        public delegate void IntegerChangeNotification(int numSelections);
        public event IntegerChangeNotification LocationSelectionSizeChanged;
        public event IntegerChangeNotification TotalNumberIncludedLocationsChanged;
        /// <summary>
        /// Shared signature for the five events that carry a yes/no state.
        /// </summary>
        public delegate void BoolChangeNotification(bool setting);
        public event BoolChangeNotification SinglePathIsSelectedWhichExistsOnTheFileSystem;
        public event BoolChangeNotification SinglePathIsSelectedWhichIsRootPathWithSubfolders;
        public event BoolChangeNotification ActiveRootLocationsSelected;
        public event BoolChangeNotification InactiveRootLocationsSelected;
        public event BoolChangeNotification AllRootLocationsInactive;
        /// <summary>
        /// signals to the listeners that the selection size has changed
        /// </summary>
        public void NotifySelectionSizeChange(int selSizeChange)
        {
            // The null check prevents a NullReferenceException when nobody has subscribed.
            if( LocationSelectionSizeChanged != null )
                this.LocationSelectionSizeChanged(selSizeChange);
            return;
        }
        /// <summary>
        /// Passes the count on unchanged; callers work out the value, since this class keeps no
        /// state of its own.
        /// </summary>
        public void NotifyNumIncludedLocationsChanged(int numIncludedLocations)
        {
            if( TotalNumberIncludedLocationsChanged != null )
                this.TotalNumberIncludedLocationsChanged(numIncludedLocations);
            return;
        }
        public void NotifyThatASinglePathIsSelectedWhichExistsOnTheFileSystem( bool singleSelectionExists )
        {
            if( SinglePathIsSelectedWhichExistsOnTheFileSystem != null )
                this.SinglePathIsSelectedWhichExistsOnTheFileSystem(singleSelectionExists);
            return;
        }
        public void NotifyThatASinglePathIsSelectedWhichIsRootPathWithSubfolders(bool isRootWithSubfolders) 
        {
            if( SinglePathIsSelectedWhichIsRootPathWithSubfolders != null)
                this.SinglePathIsSelectedWhichIsRootPathWithSubfolders(isRootWithSubfolders);
            return;
        }
        /// <summary>
        /// Unlike the other notifiers, this one wraps the call in braces, but it behaves the same
        /// way.
        /// </summary>
        public void NotifyThatActiveRootLocationsAreSelected(bool areActiveRootLocations)
        {
            if (ActiveRootLocationsSelected != null)
            { this.ActiveRootLocationsSelected(areActiveRootLocations); }
            return;
        }
        public void NotifyThatInactiveRootLocationsAreSelected(bool areInactiveRootLocations)
        {
            if (InactiveRootLocationsSelected != null)
                this.InactiveRootLocationsSelected(areInactiveRootLocations);
            return;
        }
        public void NotifyThatAllRootLocationsAreInactive(bool allRootLocationsInactive)
        {
            if( AllRootLocationsInactive != null )
                this.AllRootLocationsInactive(allRootLocationsInactive);
            return;
        }
    }
}
