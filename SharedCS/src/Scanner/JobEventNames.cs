namespace SharedCS.Scanner
{
    /// <summary>
    /// Member names are stored as text via ToString, so renaming a member changes the recorded job
    /// event names.
    /// </summary>
    public class JobEventNames
    {
        /// <summary>
        /// Job event name enum, used to define valid job
        /// event names
        /// </summary>
        public enum JobEventName
        {
            Pause = 1,
            Resume,
            Stop
        }
    }
}
