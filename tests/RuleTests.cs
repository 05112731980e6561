/*
 * Exercises three rules below the window. The first is how per-type file counters add up in
 * in-memory storage across runs. The second is that a subfolder rule with no include folder before
 * it gets no parent and does not hang. The third is how optimise report XML becomes the live
 * report's tables. The counter test follows the call order of a run: StartNewRun, then
 * AddToCounters and FinishedScanningADirectory per directory, then LogCounters, after which
 * CustomCounters.LastCounters holds the totals the assertions read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NXServer;
using ReportViewer;
using SharedCS;
using SharedCS.BaseCounters;
using SharedCS.Scanner.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rules of the storage and the report filters that the run and the reports rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void FileCountersOfATypeFirstSeenAfterAnotherTypeInARunAreKept()
        {
            CustomCounters counters = new CustomCounters();
            // The same store is passed as both arguments of the coordinator.
            IStorageCandidateFileAccessor store = new StorageFactory().CreateStorage(StorageFactory.StorageType.InMemoryDB, counters);
            DataStorageCoordinator storage = new DataStorageCoordinator(store, store);
            string nonCandidate = FileCounterGroups.Groups.NonCandidate.ToString();

            storage.StartNewRun(new NowProvider());
            storage.AddToCounters(Counter(nonCandidate, 1, 10));
            storage.FinishedScanningADirectory();
            // Only this second run is expected in the totals: NonCandidate gets 3 + 1 = 4 files
            // and 30 + 5 = 35 bytes, while the first run's 1 file and 10 bytes are left out, even
            // though Other is seen first.
            storage.StartNewRun(new NowProvider());
            storage.AddToCounters(Counter("Other", 2, 20));
            storage.FinishedScanningADirectory();
            storage.AddToCounters(Counter(nonCandidate, 3, 30));
            storage.FinishedScanningADirectory();
            storage.AddToCounters(Counter(nonCandidate, 1, 5));
            storage.FinishedScanningADirectory();

            storage.LogCounters();
            Assert.Equal(4UL, counters.LastCounters[nonCandidate].TotalFileCount);
            Assert.Equal(35UL, counters.LastCounters[nonCandidate].TotalFileSize);
        }

        [Fact]
        public async Task ASubFolderRuleWithNoRootBeforeItHasNoParentFolder()
        {
            List<Location> locs = new List<Location>
            {
                new Location(@"\tmp\a\x", null, null, Location.RuleType.ExclSubfolderRule),
                new Location(@"\tmp\a\y", null, null, Location.RuleType.ExclSubfolderRule),
            };
            // Run on the thread pool and raced against a 10-second delay, so a call that never
            // returns fails the test instead of blocking it.
            Task<Location> parent = Task.Run(() => LocationUtils.GetParentFolderForSubFolderRule(locs[1], locs));
            Assert.Same(parent, await Task.WhenAny(parent, Task.Delay(10000)));
            Assert.Null(await parent);
        }

        /// <summary>
        /// Builds the one-entry map that AddToCounters takes, keyed by the counter's own name.
        /// </summary>
        private static Dictionary<string, IFileCounters> Counter(string name, ulong files, ulong size)
        {
            FileCounters counter = new FileCounters(name);
            counter.UpdateFileCount(files);
            counter.UpdateFileSize(size);
            return new Dictionary<string, IFileCounters> { { name, counter } };
        }

        [Fact]
        public void TheLiveReportKeepsTheLast30DaysApartAndSumsWhatEachTypeReclaimed()
        {
            // Dates are relative to today and written invariantly as yyyy-MM-dd, so the split is
            // the same on any day and in any culture.
            string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            // The entry 29 days back lies inside the last thirty days and the one 30 days back
            // lies outside; both still count toward the per-type reclaimed totals.
            string xml = "<Optimize><Daily>"
                + "<DateEntry><Date>" + Day(29) + "</Date><ReclaimedJPG>100</ReclaimedJPG><ReclaimedTotal>100</ReclaimedTotal></DateEntry>"
                + "<DateEntry><Date>" + Day(30) + "</Date><ReclaimedJPG>50.5</ReclaimedJPG><ReclaimedPDF>7</ReclaimedPDF><ReclaimedTotal>57.5</ReclaimedTotal></DateEntry>"
                + "</Daily></Optimize>";
            DataSet report = new DataSet();
            report.ReadXml(ReportXmlTools.ProcessOptimizeReportXml(new StringReader(xml)));

            // Child rows with a null LastThirtyDaily_Id are not tied to the last-thirty table, so
            // only the 29-day date should remain.
            Assert.Equal(new[] { Day(29) }, report.Tables["LastThirtyDaily"].ChildRelations[0].ChildTable.Rows.Cast<DataRow>()
                .Where(row => row["LastThirtyDaily_Id"] != DBNull.Value).Select(row => row["Date"].ToString()));
            Dictionary<string, string> reclaimed = report.Tables["ReclaimedBreakDown"].Rows.Cast<DataRow>()
                .ToDictionary(row => row["ReclaimedBreakDownFileType"].ToString(), row => row["ReclaimedSize"].ToString());
            // Per type: JPG is 100 + 50.5 = 150.5 and PDF is only 7; the values are compared as
            // strings.
            Assert.Equal(new Dictionary<string, string> { { "JPG", "150.5" }, { "PDF", "7" } }, reclaimed);
            // Wrapping the same XML in an outer element still yields the summed size in the
            // processed text.
            Assert.Contains("<ReclaimedSize>150.5</ReclaimedSize>", ReportXmlTools.ProcessOptimizeReportXml(new StringReader("<Report>" + xml + "</Report>")).ReadToEnd());
        }
    }
}
