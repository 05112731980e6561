using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using SharedCS;
using SharedCS.Report.MVPs.Model;
using SharedCS.Report.XML;
using SharedCS.Scanner.Model;

namespace NXServer
{
    /// <summary>
    /// The results of the latest run as the database holds them, read for the reports.
    /// </summary>
    internal class RunResults
    {
        public class FileResult
        {
            public string Path;
            public ulong SizeBefore;
            public ulong SizeAfter;
            public long FilteredState;
            public long OptStatus;
            public bool Processed;
            public string EndDate;

            /// <summary>
            /// A file counts as optimised only if it was a candidate (filtered state 1) and was
            /// processed, and ended either with status 0 or with a failed read-only restore.
            /// </summary>
            public bool Optimized { get { return FilteredState == 1 && Processed && (OptStatus == 0 || OptStatus == CustomCounters.ReadOnlyRestoreFailed); } }

            /// <summary>
            /// The extension in capitals without its dot, or empty.
            /// </summary>
            public string Type { get { return System.IO.Path.GetExtension(Path.Replace('\\', '/')).TrimStart('.').ToUpperInvariant(); } }
        }

        public ulong RunId;
        public DateTime Start;
        public DateTime End;
        public long Status;
        public ulong NonCandidateSize;
        public List<FileResult> Files = new List<FileResult>();
        public List<string> RootFolders = new List<string>();
        public List<string> InaccessibleFolders = new List<string>();

        /// <summary>
        /// If the Jobs table is empty, this returns a run with ID 0, default times and empty lists.
        /// The lock is held across all the queries on the shared connection.
        /// </summary>
        public static RunResults ReadLatest(DBConnection db)
        {
            RunResults run = new RunResults();
            lock (db.LockObj)
            {
                using (SQLiteCommand cmd = db.Connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT id, start_datetime, end_datetime, job_status FROM Jobs ORDER BY id DESC LIMIT 1";
                    using (SQLiteDataReader rdr = cmd.ExecuteReader())
                    {
                        if (!rdr.Read())
                        {
                            return run;
                        }
                        run.RunId = Convert.ToUInt64(rdr["id"]);
                        run.Start = ParseTime(Convert.ToString(rdr["start_datetime"]));
                        run.End = ParseTime(Convert.ToString(rdr["end_datetime"]));
                        run.Status = Convert.ToInt64(rdr["job_status"]);
                    }
                    // The run ID is known only after the first query. The one parameter then
                    // serves every later query on this command.
                    cmd.Parameters.AddWithValue("@run_id", run.RunId);

                    cmd.CommandText = @"SELECT path, size_before, after_size, filtered_state, opt_status, process_status, file_end_datetime
                        FROM CandidateFileVector INNER JOIN Paths ON CandidateFileVector.path_id = Paths.id WHERE run_id = @run_id";
                    using (SQLiteDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            run.Files.Add(new FileResult
                            {
                                Path = Convert.ToString(rdr["path"]),
                                SizeBefore = Convert.ToUInt64(rdr["size_before"]),
                                SizeAfter = Convert.ToUInt64(rdr["after_size"]),
                                FilteredState = Convert.ToInt64(rdr["filtered_state"]),
                                OptStatus = Convert.ToInt64(rdr["opt_status"]),
                                Processed = Convert.ToInt64(rdr["process_status"]) == (long)ProcessState.Processed,
                                EndDate = ParseTime(Convert.ToString(rdr["file_end_datetime"])).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                            });
                        }
                    }

                    // COALESCE turns an empty sum into 0, so Convert never sees DBNull.
                    cmd.CommandText = @"SELECT COALESCE(SUM(total_file_size), 0) FROM FileCounter INNER JOIN FileCounterType ON FileCounterType.id = FileCounter.type_id
                        WHERE run_id = @run_id AND type = @type";
                    cmd.Parameters.AddWithValue("@type", SharedCS.BaseCounters.FileCounterGroups.Groups.NonCandidate.ToString());
                    run.NonCandidateSize = Convert.ToUInt64(cmd.ExecuteScalar());

                    cmd.CommandText = @"SELECT PATH FROM SelectedRootFolders INNER JOIN Jobs_SelectedRootFolders
                        ON SelectedRootFolders.id = Jobs_SelectedRootFolders.selected_folder_id WHERE run_id = @run_id";
                    ReadStrings(cmd, run.RootFolders);
                    cmd.CommandText = "SELECT path FROM JobHandledErrors WHERE run_id = @run_id";
                    ReadStrings(cmd, run.InaccessibleFolders);
                }
            }
            return run;
        }

        /// <summary>
        /// Appends the first column of every row.
        /// </summary>
        private static void ReadStrings(SQLiteCommand cmd, List<string> into)
        {
            using (SQLiteDataReader rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                {
                    into.Add(Convert.ToString(rdr[0]));
                }
            }
        }

        /// <summary>
        /// Expects the universal sortable form ("yyyy-MM-dd HH:mm:ssZ") and returns local time. Any
        /// other text, including the empty string that a NULL column becomes, makes ParseExact
        /// throw.
        /// </summary>
        private static DateTime ParseTime(string universal)
        {
            return DateTime.ParseExact(universal, "u", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal).ToLocalTime();
        }

        public IEnumerable<FileResult> Optimized { get { return Files.Where(f => f.Optimized); } }
    }

    /// <summary>
    /// Writes the report of a run that has ended into the reports folder beside the program, as a
    /// single pass (scan and optimise) DetailedScan report.
    /// </summary>
    public class ReportGenerator : IReportGenerator
    {
        private readonly DBConnection _db;

        public ReportGenerator(DBConnection db)
        {
            _db = db;
        }

        public void Generate()
        {
            RunResults run = RunResults.ReadLatest(_db);
            Directory.CreateDirectory(DetailedScanReports.Folder);
            // The name carries the end time and run ID, for example sp_yyyyMMdd_HHmmss_42.xml.
            // GenerateUserFriendlyReportNames splits on '_' and expects these four parts.
            string name = string.Format(CultureInfo.InvariantCulture, "sp_{0:yyyyMMdd_HHmmss}_{1}.xml", run.End, run.RunId);
            File.WriteAllText(Path.Combine(DetailedScanReports.Folder, name), ToXml(run));
        }

        internal static string ToXml(RunResults run)
        {
            StringBuilder xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("DetailedScan");
                new Schema().ToXML(writer);

                // Materialised once because the count, the totals and the per-type breakdown all
                // use it.
                List<RunResults.FileResult> optimized = run.Optimized.ToList();
                ulong before = Sum(optimized, f => f.SizeBefore);
                ulong after = Sum(optimized, f => f.SizeAfter);
                // Any status other than completed or aborted is reported as an error.
                string status = run.Status == (long)SharedCS.Scanner.JobStatus.RunCompleted ? "StatusCompleted"
                    : run.Status == (long)SharedCS.Scanner.JobStatus.RunAborted ? "StatusAborted" : "StatusError";
                new Misc(status, optimized.Count.ToString(CultureInfo.InvariantCulture), AssemblyProperties.GetVersion()).ToXML(writer);
                new Time(run.Start, run.End).ToXML(writer);

                // Candidates are files with filtered state 1, whether or not they were optimised.
                // Everything else, plus the size of the non-candidate counter, is reported as
                // unsupported.
                List<RunResults.FileResult> candidates = run.Files.Where(f => f.FilteredState == 1).ToList();
                new DataOverview("DataOverviewSupportedFiles", Text(Sum(candidates, f => f.SizeBefore))).ToXML(writer);
                new DataOverview("DataOverviewUnsupportedFiles", Text(run.NonCandidateSize + Sum(run.Files.Except(candidates), f => f.SizeBefore))).ToXML(writer);
                new Before("BeforeName", Text(before)).ToXML(writer);
                new After("AfterName", Text(after)).ToXML(writer);
                new Reclaimed("ReclaimedName", Text(before - after)).ToXML(writer);
                // Files without an extension are grouped under an empty type here.
                foreach (IGrouping<string, RunResults.FileResult> type in optimized.GroupBy(f => f.Type))
                {
                    ulong typeBefore = Sum(type, f => f.SizeBefore);
                    ulong typeAfter = Sum(type, f => f.SizeAfter);
                    new OptimizableBreakDown(type.Key, Text(typeBefore), Text(typeAfter), Text(typeBefore - typeAfter)).ToXML(writer);
                }

                SkippedFilesUnsupported unsupported = new SkippedFilesUnsupported();
                // Only candidates that failed with an unsupported-format status are listed. A
                // missing extension is reported as FileTypeNoExtension.
                foreach (IGrouping<string, RunResults.FileResult> type in candidates.Where(f => f.OptStatus == (long)Valmeria.AlsaRa.NXStatus.nxstatusUnsupportedFileFormat).GroupBy(f => f.Type))
                {
                    unsupported.AddUnsupportedFile(type.Key.Length == 0 ? "FileTypeNoExtension" : type.Key, Text(Sum(type, f => f.SizeBefore)), type.Count().ToString(CultureInfo.InvariantCulture));
                }
                unsupported.ToXML(writer);

                IncludeFolders included = new IncludeFolders();
                run.RootFolders.ForEach(included.AddFolderPath);
                included.ToXML(writer);
                InaccessibleFolders inaccessible = new InaccessibleFolders();
                run.InaccessibleFolders.ForEach(inaccessible.AddFolderPath);
                inaccessible.ToXML(writer);
                writer.WriteEndElement();
            }
            // The writer has been disposed by this point, so everything has been flushed into the
            // builder.
            return xml.ToString();
        }

        /// <summary>
        /// Enumerable.Sum has no ulong overload. The sum is 0 for no files.
        /// </summary>
        internal static ulong Sum(IEnumerable<RunResults.FileResult> files, Func<RunResults.FileResult, ulong> size)
        {
            ulong total = 0;
            foreach (RunResults.FileResult file in files)
            {
                total += size(file);
            }
            return total;
        }

        /// <summary>
        /// Invariant culture keeps the digits in the XML independent of the current culture.
        /// </summary>
        internal static string Text(ulong value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The saved reports in the reports folder beside the program, and the live report of the run
    /// in progress, read from the database.
    /// </summary>
    public class DetailedScanReports : IDetailedScanReports
    {
        private readonly DBConnection _db;

        public static string Folder
        {
            // Resolved beside the assembly, not the working directory.
            get { return Path.Combine(Path.GetDirectoryName(typeof(DetailedScanReports).Assembly.Location), "Reports"); }
        }

        public DetailedScanReports(DBConnection db)
        {
            _db = db;
        }

        public ReportType ReportType { get { return ReportType.DetailedScanEvaluation; } }

        public List<string> GetReportsList()
        {
            if (!Directory.Exists(Folder))
            {
                return new List<string>();
            }
            // Names of the form sp_yyyyMMdd_HHmmss_run sort newest first.
            return Directory.GetFiles(Folder, "*.xml").Select(Path.GetFileName).OrderByDescending(name => name).ToList();
        }

        /// <summary>
        /// Display names, with the time each run ended and its number, mapped to the report file
        /// names (sp_yyyyMMdd_HHmmss_run.xml).
        /// </summary>
        public Dictionary<string, string> GenerateUserFriendlyReportNames(List<string> names)
        {
            Dictionary<string, string> friendly = new Dictionary<string, string>();
            foreach (string name in names)
            {
                // For example, "sp_yyyyMMdd_HHmmss_42" splits into four parts, and the middle two
                // join into one timestamp. Any name that doesn't fit is shown as it is.
                string[] parts = Path.GetFileNameWithoutExtension(name).Split('_');
                DateTime ended;
                string display = parts.Length == 4 && DateTime.TryParseExact(parts[1] + parts[2], "yyyyMMddHHmmss",
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out ended)
                    ? string.Format(CultureInfo.InvariantCulture, "Optimization report {0:yyyy-MM-dd HH:mm:ss} (run {1})", ended, parts[3]) : name;
                // If two names produce the same display text, the later name replaces the earlier.
                friendly[display] = name;
            }
            return friendly;
        }

        public string GetReportXML(string filename)
        {
            return File.ReadAllText(Path.Combine(Folder, filename));
        }

        /// <summary>
        /// The files optimised so far in the latest run: what each day reclaimed, by file type.
        /// </summary>
        public TextReader GetOptimizeLiveReportXML()
        {
            RunResults run = RunResults.ReadLatest(_db);
            StringBuilder xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml))
            {
                writer.WriteStartElement("Optimize");
                writer.WriteStartElement("Daily");
                // Days are the local end dates that ReadLatest stored as yyyy-MM-dd.
                foreach (IGrouping<string, RunResults.FileResult> day in run.Optimized.GroupBy(f => f.EndDate))
                {
                    writer.WriteStartElement("DateEntry");
                    writer.WriteElementString("Date", day.Key);
                    foreach (IGrouping<string, RunResults.FileResult> type in day.GroupBy(f => f.Type))
                    {
                        // Element names keep only the letters of the type. "MP4" becomes
                        // ReclaimedMP, so "MP3" and "MP4" write two separate ReclaimedMP elements.
                        // A type with no letters becomes ReclaimedOther.
                        string letters = new string(type.Key.Where(char.IsLetter).ToArray());
                        writer.WriteElementString("Reclaimed" + (letters.Length == 0 ? "Other" : letters), ReportGenerator.Text(ReportGenerator.Sum(type, f => f.SizeBefore - f.SizeAfter)));
                    }
                    writer.WriteElementString("ReclaimedTotal", ReportGenerator.Text(ReportGenerator.Sum(day, f => f.SizeBefore - f.SizeAfter)));
                    writer.WriteEndElement();
                }
                // Writes an explicit end tag, so a run with no optimised files still gives
                // <Daily></Daily>.
                writer.WriteFullEndElement();
                writer.WriteEndElement();
            }
            return new StringReader(xml.ToString());
        }

        public void DeleteReports(List<string> reportsToDelete)
        {
            foreach (string name in reportsToDelete)
            {
                // Deleting a name that is no longer there does not throw.
                File.Delete(Path.Combine(Folder, name));
            }
        }
    }
}
