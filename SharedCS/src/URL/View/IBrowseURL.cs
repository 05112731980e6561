namespace SharedCS.URL.View
{
	public interface IBrowseURL
	{
		void ShowURL(string url); 
	} // End interface IBrowseURL.
}
