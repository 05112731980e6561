/*
 * Formats counter values for display: rounds to two decimals using banker's rounding, and renders
 * two-decimal, digit-grouped text in the invariant culture.
 */
using System;

namespace SharedCS.Counters
{
    public class DisplayCountersHelper
    {
        public static double RoundTo2Decimals(double value)
        {
            return Math.Round(value, 2, MidpointRounding.ToEven);
        }

        public static string ConvertDoubleToString(double value)
        {
            return value.ToString("N2", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
