/*
 * Functions that inspect a registration key: product version and code, validity, expiry and expiry
 * date, and buy and information links for a major version.
 */
namespace SharedCS.Registration
{
    public interface IRegistrationVerifier
    {
        int ProductVersionForKeyDelegate(string key);
        int ProductCodeForKeyDelegate(string key);

        bool IsValidDelegate(string key);
        bool IsExpiredDelegate(string key);

        string ExpiryDateDelegate(string key);

        string GetBuyNowUrlDelegate(string key, int verMajor);
        string GetMoreInfoUrlDelegate(string key, int verMajor);
    }
}
