namespace SharedCS.Counters
{
	public interface IEstimatedReduction
	{
		// - Pass in a SupportedFileType.Type enum and you get back something
		// from 0-99.
		int GetPercentageReduction(SupportedFileType.Type fileType);
	}
}
