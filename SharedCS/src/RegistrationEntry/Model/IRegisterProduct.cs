/*
 * Registration model: submit name and code, or read status, optionally from cache.
 */
namespace SharedCS.RegistrationEntry.Model
{
    public interface IRegisterProduct
    {
        AboutDetails RegisterProduct(string name, string code);
        bool GetAboutDetails(out AboutDetails aboutDetails, bool useCachedData);
    }
}
