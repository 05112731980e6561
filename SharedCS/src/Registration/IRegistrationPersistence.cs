/*
 * Saves and reads a registration key and company, each returning a success flag.
 */
namespace SharedCS.Registration
{
    public interface IRegistrationPersistence
    {
        bool SaveRegistration(string strKey, string strCompany);

        bool ReadRegistration(out string strKey, out string strCompany);
    }
}
