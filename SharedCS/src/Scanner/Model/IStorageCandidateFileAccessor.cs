namespace SharedCS.Scanner.Model
{
    /// <summary>
    /// A store that is also the candidate file accessor of the data storage coordinator.
    /// </summary>
    public interface IStorageCandidateFileAccessor : IStorage, ICandidateFileAccessor
    {
    }
}
