/*
 * Supplies the licence file path and dialog title for the licence dialog.
 */
namespace SharedCS.LicenceDialog
{
    public interface ILicenceProvider
    {
        string LicencePath { get; }
        string DialogTitle { get; }
    }
}
