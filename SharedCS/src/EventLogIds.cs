/*
 * Numeric event log IDs; NXEventLogger uses the two fatal ones.
 */
namespace SharedCS
{
    public class EventLogIds
    {
        public  enum Ids : int
        {
            FatalErrorDetected = 3000,
            FatalErrorStop = 3001,
            ErrorDetected = 3002
        }
    }
}
