/*
 * Per-product registration facts: accepted version, which product codes are valid, and the licence
 * registry key.
 */
using SharedCS.RegistrationEntry;

namespace SharedCS.Registration
{
    public interface IProductRegistrationInformationProvider
    {
        int ValidProductVersion { get; }

        bool IsValidProductCode(SharedCS.RegistrationEntry.ProductCode pc);

        string LicenceRegistryKey { get; }
    }
}
