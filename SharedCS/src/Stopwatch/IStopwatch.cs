namespace SharedCS.Stopwatch
{
	/// <summary>
	/// View showing the elapsed time text.
	/// </summary>
	public interface IStopwatch
	{
		string StopwatchDisplay { set; }
	} // End interface IStopwatch.

	/// <summary>
	/// Continue and Pause resume and stop without a reset; Start begins again from zero or from the
	/// given seconds.
	/// </summary>
	public interface IStopwatchModel
	{
		void Start();

		/// <summary>
		/// The offset in seconds lets the display go on from time already spent, e.g. 90 shows as
		/// one and a half minutes elapsed.
		/// </summary>
		void Start(long secondsOffset);

		void Continue();

		void Pause();

		string ElapsedTime { get; }
	} // End interface IStopwatchModel.
}
