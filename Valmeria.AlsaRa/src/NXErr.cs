namespace Valmeria.AlsaRa
{
    /// <summary>
    /// Describes error/warning conditions returned by optimization library functions.
    /// </summary>
    public enum NXErr
    {
        /// <summary>
        /// Values are matched against native return codes, so existing numbers must not change.
        /// </summary>
        nxerrNoError = 0,
        /// The name the wrapper compares results with; the same value as nxerrNoError.
        nxerrOk = nxerrNoError,
        /// Internal error. Optimization may have already been started.
        nxerrAlreadyInitialized = 1,
        /// <summary>
        /// Codes 7 to 9, 14, 16 to 19, 1010, 1013 and 1016 to 1018 are not defined, so a native
        /// return of one of these values will not match any name here.
        /// </summary>
        nxerrNotInitialized = 2,
        /// This error occurs when the initialization call fails.
        nxerrFailedToInitialize = 3,
        nxerrBadHandle = 4,
        nxerrBadMemoryAllocation = 5,
        nxerrInvalidParameter = 6,
        /// Not enough free disk space to perform optimization.
        nxerrOutOfDiskSpace = 10,
        /// The Major version number requested by the caller does not match the library.
        nxerrSDKIncompatible = 11,
        /// The Minor version number requested by the caller is newer than the library.  Occurs
        /// only when the major numbers match.
        nxerrSDKTooOld = 12,
        nxerrIncompatibleComponents = 13,
        /// Unexpected exceptions are masked by returning this error code.
        nxerrUnexpectedException = 15,
        nxerrMoreData = 20,
        nxerrPropertyNotReady = 21,
        /// <summary>
        /// Codes from 1001 come from communication between the library and the optimizer processes.
        /// </summary>
        nxerrFailedToGeneratePipeName = 1001,
        nxerrFailedToCleanupPipe = 1002,
        nxerrFailedToSendMessageToOpt = 1003,
        nxerrFailedToReadMessageFromOpt = 1004,
        nxerrFailedToFindFreeOpt = 1005,
        nxerrFailedToStartOpt = 1006,
        nxerrFailedToTerminateOpt = 1007,
        nxerrFailedToCloseOptHandle = 1008,
        nxerrOptProcessTableIndexOutOfBounds = 1009,
        nxerrOptPipeReadingFilenameFailed = 1011,
        nxerrOptPipeReadingSettingsFailed = 1012,
        nxerrOptPipeReadingVersionProtocolFailed = 1014,
        nxerrFailedToDeleteOptFile = 1015,
        nxerrFailedToCopyString = 1019,
        nxerrFailedToSendProgressMsgRspToOpt = 1020,
        nxerrFailedToReadProgressMsgFromOpt = 1021,
        nxerrOptPipeReadingProgressMsgRspFailed = 1022,
        nxerrOptPipeWritingProgressMsgFailed = 1023,
        nxerrFailedToCreateTempFile = 1024
    }
}
