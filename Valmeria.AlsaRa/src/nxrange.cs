namespace Valmeria.AlsaRa
{
    /// <summary>
    /// Half-open ranges for NXErr values: each START is inclusive and END exclusive. For example,
    /// 1000 is internal, not general.
    /// </summary>
    static class nxrange
    {
            //range for "general" error codes
            public const int GENERAL_ERRORS_START = 0;
            public const int GENERAL_ERRORS_END = 1000;

            //range for "internal" error codes
            public const int INTERNAL_ERRORS_START = 1000;
            public const int INTERNAL_ERRORS_END = 2000;

            //range for status codes
            public const int STATUS_CODES_START = 2000;
            /// <summary>
            /// 2000 through 2999 are status codes, not failures, so they should not all be treated
            /// as errors.
            /// </summary>
            public const int STATUS_CODES_END = 3000;

            //range for reserved error codes
            public const int RESERVED_START = 3000;
            public const int RESERVED_END = 4000;
        
    }
}
