/*
 * Registration entry dialog view: show and close, title and top text, warning with URL, hyperlink
 * and information visibility.
 */
namespace SharedCS.RegistrationEntry.View
{
    public interface IEnterRegistration
    {
        void ShowEnterRegistrationView();
        void CloseDialog();
        void UpdateWarning(string msg, string url);
        void SetTitleText(string text);
        void SetTopText(string text);

        void SetHyperlinkVisibility(bool isVisible);
        void SetHyperlinkText(string text);
        void SetInformationTextVisibility(bool isVisible);
    }
}
