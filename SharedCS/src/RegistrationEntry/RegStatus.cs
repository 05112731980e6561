namespace SharedCS.RegistrationEntry
{

    /// <summary>
    /// Values are fixed. START and END bound the range 0 to 5.
    /// </summary>
    public enum RegStatus
    {
        REGSTATUS_START = 0,

        /// <summary>
        /// Shares the value 0 with START.
        /// </summary>
        REGSTATUS_INVALID = REGSTATUS_START,
        REGSTATUS_PAST_VERSION = 1,
        REGSTATUS_OTHER = 2,
        REGSTATUS_VALID = 3,
        REGSTATUS_FUTURE_VERSION = 4,
        REGSTATUS_EXPIRED = 5,

        /// <summary>
        /// Update END when adding a status after EXPIRED.
        /// </summary>
        REGSTATUS_END = REGSTATUS_EXPIRED // End listed explicitily to prevent an issue with someone inserting new codes above!
    }
}
