/*
 * View contract the about presenter drives: show or refresh registration details, link and version
 * text.
 */
namespace SharedCS.About.View
{
    public interface IAbout
	{
		void ShowAboutView(RegistrationEntry.AboutDetails regData, string valmeriaHomeUrl, string version);
        void UpdateView(RegistrationEntry.AboutDetails regData, string valmeriaHomeUrl, string version);

        string OKButtonText { get; set; } 
	}
}
