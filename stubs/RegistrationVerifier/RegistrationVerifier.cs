// Stand-in for the registration key verifier library, which can't be had here. It refuses every
// key, so the program stays unregistered: no key is made for the product.
using SharedCS.Registration;

namespace RegistrationKeys
{
    public class RegistrationVerifier : IRegistrationVerifier
    {
        public int ProductVersionForKeyDelegate(string key) { return 0; }

        public int ProductCodeForKeyDelegate(string key) { return -1; }

        public bool IsValidDelegate(string key) { return false; }

        public bool IsExpiredDelegate(string key) { return true; }

        public string ExpiryDateDelegate(string key) { return string.Empty; }

        public string GetBuyNowUrlDelegate(string key, int verMajor) { return string.Empty; }

        public string GetMoreInfoUrlDelegate(string key, int verMajor) { return string.Empty; }
    }
}
