/*
 * Dialog for choosing several folders at once, returned as an array.
 */
namespace SharedCS.Locations.View
{
    public interface IAddMultipleLocations
    {
        void    ShowView();

        bool    OKEnabled { set; }

        string[]     GetFolders();
    }
}
