/*
 * Lists outcome codes for optimizing one file, numbered from 2001 upward so they never overlap the
 * 0 to 1024 range used by NXErr.
 */
namespace Valmeria.AlsaRa
{
    // Describes the outcome of optimizing a single file.
    // Values other than nxstatusOk are not necessarily errors.

    public enum NXStatus
    {
        /// <summary>
        /// Ok is 2001 rather than zero, so a default NXStatus value of 0 matches no named member.
        /// </summary>
        nxstatusOk = 2001,
        nxstatusErrorOccurred = 2002,
        nxstatusUnsupportedFileFormat = 2003,
        nxstatusOptBusy = 2004,
        nxstatusFileInUse = 2005,
        nxstatusAlreadyOptimized = 2006,
        nxstatusCannotReduce = 2007,
        /// <summary>
        /// Numbering skips 2008 here and 2013 to 2018 before nxstatusUnsupportedPDFSubset, so an
        /// integer cast into those gaps gives an unnamed value.
        /// </summary>
        nxstatusOfficeFastSavedDoc = 2009,
        nxstatusInvalidFormat = 2010,
        nxstatusJPEGTooSmall = 2011,
        nxstatusFileVersionTooOld = 2012,
        nxstatusUnsupportedPDFSubset = 2019,
        nxstatusNotSavedByMSOffice = 2020,
        nxstatusFileVersionTooNew = 2021,
        nxstatusDigitallySigned = 2022,
        nxstatusEncryptedOrPassword = 2023,
        nxstatusFileNotFound = 2024,
        nxstatusOptCrashed = 2025,
        nxstatusTaggingFailed = 2026,
        nxstatusPDFFailure = 2027,
        nxstatusFailedToCopyInputFile = 2028,
        nxstatusCannotCreateOutputFile = 2029,
        nxstatusOutputFileExists = 2030,
        nxstatusOptimizerFailure = 2031,
        nxstatusUserCancelled = 2032,
        nxstatusUnsupportedTIFFFile = 2033,
        nxstatusUnsupportedTIFFTags = 2034,
        nxstatusCannotLockFile = 2035,
        nxstatusCannotReplaceFile = 2036
    }
}
