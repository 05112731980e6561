/*
 * Lets callers abort and reset the current run and check registration.
 */
namespace SharedCS
{
    public interface IRunManager
    {
        void ResetCurrentRunWithAbort();
        bool IsRegistered();
    }
}
