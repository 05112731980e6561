/*
 * Pairs a registration name with its code as two settable strings.
 */
namespace SharedCS.RegistrationEntry
{
    public class RegistrationDetails
    {
        public string Name
        {
            get;
            set;
        }

        public string Code
        {
            get;
            set;
        }
    }
}
