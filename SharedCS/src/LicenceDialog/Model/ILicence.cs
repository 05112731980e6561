namespace SharedCS.LicenceDialog.Model
{
    /// <summary>
    /// The licence model holds the RTF text and the first-run agreement state.
    /// </summary>
    public interface ILicence
    {
        /// <summary>
        /// Form text is in Microsoft RTF format
        /// </summary>
        string        LicenceRTFText { get; }

        /// <summary>
        /// True once the licence has been accepted on first run.
        /// </summary>
        bool          FirstRunLicenceAgreed { get; }

        string            LicenceWindowTitle { get; }
    }
}
