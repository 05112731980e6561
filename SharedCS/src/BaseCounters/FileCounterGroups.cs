/*
 * Maps a numeric file state to the name of its matching Groups member, for display.
 */
namespace SharedCS.BaseCounters
{
    public class FileCounterGroups
    {
         public enum Groups : long
        {
            NotFiltered = 0,
            FilterSuccess = 1,
            Candidate = 2,
            NonCandidate = 3,
            AlreadyOptimisedByNXP = 4,
            AccessDenied = 5,
            DeletedMovedRenamed = 6,
            CorruptedFile = 7,
            UnexpectedException = 8,
            CannotReduceFurther = 9,
            MaxAllowed = 100,
        };

        public static string GetDisplayName(long state)
        {
            // A value up to 100 with no named member, such as 42 or -1, still passes the check and
            // prints as its number ("42"); any value above 100 gives an empty string.
            return state <= (long)Groups.MaxAllowed ? ((Groups)state).ToString() : "";
        }
    }
}
