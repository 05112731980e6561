/*
 * Detailed scan report format versions, plus an unknown value.
 */
using SharedCS.BaseCounters;
using SharedCS.Counters;

namespace SharedCS.Report
{
    public enum DetailedScanReportVersion
    {
        Version_1,
        Version_2,
        Version_Unknown,
    }
}
