namespace SharedCS.Configuration
{
	public interface IConfigWrapper
	{
		void   WriteValue(string key, string value);
		/// <summary>
		/// Returns false when the key is absent.
		/// </summary>
		bool ReadValue(string key, out string value);

        // - Returns true if value is found, false if not found and the default val is used.
        bool ReadIntValue(string key, out int outVal, int defaultVal);
	}
}
