namespace SharedCS.FileTypes
{
    /// <summary>
    /// A class with event definitions for the file types view.
    /// </summary>
    public class FileTypesViewEventTypes
    {
        /// <summary>
        /// An event handler for cancel of the file types view.
        /// </summary>
        public delegate void FileTypesDialogCancelledHandler();

        /// <summary>
        /// An event handler for a general button event.
        /// </summary>
        public delegate void ButtonHandler();

        /// <summary>
        /// An event handler for checkbox checked / unchecked.
        /// </summary>
        /// <param name="isChecked"></param>
        public delegate void FileTypesEventNotification(ExtensionType type, bool isChecked);

        /// <summary>
        /// An event handler for user checking / unchecking whether to include read-only files.
        /// </summary>
        public delegate void FileTypesIncludeFilesChangedHandler();

        /// <summary>
        /// An event handler for selected profile name changed.
        /// </summary>
        public delegate void FileTypesDlgProfileNameChangedHandler();

        /// <summary>
        /// An event handler for limit selected file types by date.
        /// </summary>
        public delegate void FileTypesLimitFilesByDateChangedHandler();

        /// <summary>
        /// Used for both the older-than and newer-than handlers in the view.
        /// </summary>
        public delegate void FileTypesImageOlderThanChangedHandler();
    }
}
