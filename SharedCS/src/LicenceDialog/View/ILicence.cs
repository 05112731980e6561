/*
 * Licence dialog view: shows title and text, toggles agreement checkbox, sets OK caption.
 */
using SharedCS.LicenceDialog.Presenter;

namespace SharedCS.LicenceDialog.View
{
	public interface ILicence
	{
        void ShowLicenceView(string windowTitle, string licenceText);
        bool AgreementCheckboxVisible { set; }
        bool AgreementCheckboxChecked { get; }
        string OKButtonText { set; }
	}
}
