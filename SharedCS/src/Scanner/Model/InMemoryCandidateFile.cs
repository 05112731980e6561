/*
 * Holds one scanned file's record in memory: sizes before and after, path, filter and process
 * states, result status, and start and end times as text.
 */
namespace SharedCS.Scanner.Model {
    public class InMemoryCandidateFile {
        public ulong SizeBefore { get; set; }
        public string Path { get; set; }
        public ulong FilteredState { get; set; }
        public ulong ProcessStatus { get; set; }
        public ulong AppStatus { get; set; }
        public ulong SizeAfter { get; set; }
        public string FileStartDatetime { get; set; }
        public string FileEndDatetime { get; set; }

        public InMemoryCandidateFile() {}
    }
}
