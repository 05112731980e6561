/*
 * Formats a DateTime as its long date and long time strings in the current culture, joined by a
 * comma, with an optional suffix.
 */
using System;

namespace SharedCS
{
    public class DateTimeDisplayFormatter
    {
        public static String FormattedDateTime(DateTime dt)
        {
            return FormattedDateTime(dt, String.Empty);
        }

        public static String FormattedDateTime(DateTime dt, String suffix)
        {
            return dt.ToLongDateString() + ", " + dt.ToLongTimeString() + suffix;
        }
    }
}
