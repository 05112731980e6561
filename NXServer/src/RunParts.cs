using System;
using System.Collections.Generic;
using System.IO;
using SharedCS;
using SharedCS.BaseCounters;
using SharedCS.FileTypes;
using SharedCS.NETSystemWrappers;
using SharedCS.RegistrationEntry.Model;
using SharedCS.Scanner;
using SharedCS.Scanner.Model;
using SharedCS.Settings;
using Valmeria.AlsaRa;

namespace NXServer
{
    /// <summary>
    /// Chooses the candidates of a run: a file is taken when the file types profile of its
    /// location selects its extension, allows it when read-only, and its age is within the
    /// profile's date limits.
    /// </summary>
    public class CustomFileFilter : ICustomFileFilter
    {
        private readonly RunProfiles _profiles;

        public CustomFileFilter(RunProfiles profiles)
        {
            _profiles = profiles;
        }

        public long FilterStatus(INXFileInfo fileInfo)
        {
            Location loc = _profiles.LocationOf(fileInfo.FullName);
            string extension = fileInfo.Extension.TrimStart('.').ToLower();
            bool selected = loc != null && _profiles.WithFileTypes(loc, fileTypes =>
                fileTypes.SelectedFileExtensions.Exists(ext => ext._extension == extension)
                && (fileTypes.IncludeReadOnlyFiles || (File.GetAttributes(fileInfo.FullName) & FileAttributes.ReadOnly) == 0)
                && IsWithinDateLimits(File.GetLastWriteTime(fileInfo.FullName), fileTypes.ImgOptOlderThan, fileTypes.ImgOptNewerThan));
            return (long)(selected ? FileCounterGroups.Groups.FilterSuccess : FileCounterGroups.Groups.NonCandidate);
        }

        /// <summary>
        /// A limit of 0 days means no limit in that direction.
        /// </summary>
        private static bool IsWithinDateLimits(DateTime modified, int olderThanDays, int newerThanDays)
        {
            double ageInDays = (DateTime.Now - modified).TotalDays;
            return (olderThanDays == 0 || ageInDays >= olderThanDays) && (newerThanDays == 0 || ageInDays <= newerThanDays);
        }
    }

    /// <summary>
    /// Names of the optimiser results that the run records: 0 for success, otherwise the engine's
    /// status or one of the program's own values.
    /// </summary>
    public class CustomCounters : ICustomCounters
    {
        /// <summary>
        /// Recorded when a read-only file was optimised but its read-only attribute could not be
        /// put back; outside the engine's status range.
        /// </summary>
        public const long ReadOnlyRestoreFailed = 3001;

        private static readonly NXStatus[] ExpectedFailures =
        {
            NXStatus.nxstatusAlreadyOptimized, NXStatus.nxstatusCannotReduce, NXStatus.nxstatusUnsupportedFileFormat,
            NXStatus.nxstatusJPEGTooSmall, NXStatus.nxstatusUserCancelled, NXStatus.nxstatusFileNotFound
        };

        /// <summary>
        /// The counters of the latest run, as the storage last reported them.
        /// </summary>
        public Dictionary<string, IFileCounters> LastCounters { get; private set; } = new Dictionary<string, IFileCounters>();

        public bool IsExpectedFailure(long state)
        {
            return Array.IndexOf(ExpectedFailures, (NXStatus)state) >= 0;
        }

        /// <summary>
        /// An engine status gives its name, the internal one with the "nxstatus" prefix; a filter
        /// group value gives the group's name.
        /// </summary>
        public string GetName(long filteredStatus, bool mapValue, bool getInternalName)
        {
            if (filteredStatus == ReadOnlyRestoreFailed)
            {
                return "ReadOnlyRestoreFailed";
            }
            if (Enum.IsDefined(typeof(NXStatus), (int)filteredStatus))
            {
                string name = ((NXStatus)filteredStatus).ToString();
                return getInternalName ? name : name.Substring("nxstatus".Length);
            }
            return FileCounterGroups.GetDisplayName(filteredStatus);
        }

        public void LogCounters(Dictionary<string, IFileCounters> counters, bool useLogDebug, bool useSeparators)
        {
            LastCounters = counters;
            foreach (IFileCounters counter in counters.Values)
            {
                string line = string.Format("{0}: {1} files, {2} bytes", counter.Name, counter.TotalFileCount, counter.TotalFileSize);
                if (useLogDebug)
                    NXLogger.LogDebug(line);
                else
                    NXLogger.LogInfo(line);
            }
        }

        public long UserCancelledValue()
        {
            return (long)NXStatus.nxstatusUserCancelled;
        }

        public long ReadOnlyRestoreFailedValue()
        {
            return ReadOnlyRestoreFailed;
        }
    }

    /// <summary>
    /// The file processing loop of a run: takes each candidate as the scanner announces it, sets the
    /// settings profile of its location on the engine, optimises the file in place and records the
    /// result, until the scan is done or the run is paused or stopped.
    /// </summary>
    public class OptimiserProcess : ICustomApplicationProcess
    {
        private readonly RunProfiles _profiles;
        private IPresenter _presenter;
        private IDataStorageCoordinator _storage;
        private ICustomCounters _counters;

        public OptimiserProcess(RunProfiles profiles)
        {
            _profiles = profiles;
        }

        public void Init(IPresenter presenter, IDataStorageCoordinator dataStorageCoordinator, IJobDataAccessor jobDataAccessor,
                         ICustomCounters customCounters, IRegisterProduct regProduct)
        {
            _presenter = presenter;
            _storage = dataStorageCoordinator;
            _counters = customCounters;
        }

        public void DoCustomProcess()
        {
            using (new OptimizerLibrary(OptimizerLibrary.NXSDK_VER_MAJOR, OptimizerLibrary.NXSDK_VER_MINOR))
            using (Optimizer optimizer = new Optimizer())
            {
                while (WaitForCandidate())
                {
                    CandidateFile candidate = _storage.GetNextCandidateFile();
                    // The scanner announces one more candidate than it found once it has finished;
                    // a count left from an earlier run that was stopped finds no file either.
                    if (candidate.IsNull)
                    {
                        if (IsRunDone())
                            break;
                    }
                    else if (!Process(optimizer, candidate))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// False when the run is paused or stopped, or when nothing is left to wait for: a resumed
        /// run whose scan had already finished gets no closing announcement.
        /// </summary>
        private bool WaitForCandidate()
        {
            while (!_presenter.AppSemaphore.WaitOne(200))
            {
                if (_presenter.IsAppCancellationPending() || IsRunDone())
                {
                    return false;
                }
            }
            return !_presenter.IsAppCancellationPending();
        }

        private bool IsRunDone()
        {
            return _storage.IsScanFinished(false) && _storage.GetCandidateFileUnproccessedCount() == 0;
        }

        /// <summary>
        /// False when the run was paused or stopped; a file cut short goes back to unprocessed, so
        /// that a resumed run takes it again.
        /// </summary>
        private bool Process(Optimizer optimizer, CandidateFile candidate)
        {
            NowProvider now = new NowProvider();
            _storage.SetCandidateFileProcessState(candidate.ID, (ulong)ProcessState.Processing, now);
            Location loc = _profiles.LocationOf(candidate.Path);
            if (loc != null)
            {
                _profiles.WithSettings(loc, settings => Apply(settings, optimizer));
            }

            long result;
            bool readOnly = (File.GetAttributes(candidate.Path) & FileAttributes.ReadOnly) != 0;
            try
            {
                if (readOnly)
                {
                    File.SetAttributes(candidate.Path, File.GetAttributes(candidate.Path) & ~FileAttributes.ReadOnly);
                }
                NXStatus status = optimizer.OptimizeAndReplaceEx(candidate.Path, null, _presenter.IsAppCancellationPending);
                result = status == NXStatus.nxstatusOk ? 0 : (long)status;
            }
            catch (AlsaRaException ex)
            {
                NXLogger.LogException(ex, false, "Optimisation failed", candidate.Path);
                result = (long)NXStatus.nxstatusErrorOccurred;
            }
            if (readOnly && !RestoreReadOnly(candidate.Path) && result == 0)
            {
                result = _counters.ReadOnlyRestoreFailedValue();
            }

            if (result == _counters.UserCancelledValue())
            {
                _storage.SetCandidateFileProcessState(candidate.ID, (ulong)ProcessState.Unprocessed, now);
                return false;
            }
            ulong afterSize = result == 0 || result == _counters.ReadOnlyRestoreFailedValue()
                ? (ulong)new FileInfo(candidate.Path).Length : candidate.OriginalFileSize;
            _storage.SetCandidateFileProcessedResult(candidate.ID, (ulong)result, afterSize, now);
            return !_presenter.IsAppCancellationPending();
        }

        private static bool RestoreReadOnly(string path)
        {
            try
            {
                File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.ReadOnly);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Qualities run from 1 to 9 in the profiles and become tenths on the engine's 100 scale;
        /// sizes are indexes into the preset screen sizes.
        /// </summary>
        private static void Apply(ISettingsValuesImmutable settings, Optimizer optimizer)
        {
            optimizer.AllowResizingJPEG = settings.ImgOptJPEGResize;
            optimizer.LongestDimensionJPEG = settings.ImgOptJPEGResize ? LongestSide(settings.ImgOptJPEGSize) : 0;
            optimizer.JPEGQualityJPEG = settings.ImgOptJPEGJPEGQuality * 10;
            optimizer.AllowRemoveMetadataJPEG = settings.HidContJPEGRemoveEXIF;
            optimizer.MinPixelSizeJPEG = settings.JPEGMinPixelSize;

            optimizer.AllowResizingPowerPoint = settings.ImgOptPowerPointResize;
            optimizer.TargetScreenWidthPowerPoint = ImageDimensions.GetImageWidthFromIndex(settings.ImgOptPowerPointSize);
            optimizer.TargetScreenHeightPowerPoint = ImageDimensions.GetImageHeightFromIndex(settings.ImgOptPowerPointSize);
            optimizer.JPEGQualityPowerPoint = settings.ImgOptPowerPointJPEGQuality * 10;
            optimizer.AllowQuantizationPowerPoint = settings.ImgOptPowerPointAllowQuant;
            optimizer.AllowJPEGConversionPowerPoint = settings.ImgOptPowerPointAllowJPEG;
            optimizer.AllowPowerPointSlideMasters = settings.ImgOptPowerPointIncludeSlideMasters;
            optimizer.AllowCroppingPowerPoint = settings.HidContPowerPointDiscardCropped;
            optimizer.AllowRemoveEmbeddedChartDataPowerPoint = settings.HidContPowerPointFlattenEmbedded;

            optimizer.AllowResizingWord = settings.ImgOptWordResize;
            optimizer.JPEGQualityWord = settings.ImgOptWordJPEGQuality * 10;
            optimizer.AllowQuantizationWord = settings.ImgOptWordAllowQuant;
            optimizer.AllowJPEGConversionWord = settings.ImgOptWordAllowJPEG;
            optimizer.AllowCroppingWord = settings.HidContWordDiscardCropped;
            optimizer.AllowRemoveEmbeddedChartDataWord = settings.HidContWordFlattenEmbedded;
            optimizer.AllowRemove2007CompatibilityWord = settings.HidContWordRemove2007Compatibility;

            optimizer.AllowResizingExcel = settings.ImgOptExcelResize;
            optimizer.JPEGQualityExcel = settings.ImgOptExcelJPEGQuality * 10;
            optimizer.AllowQuantizationExcel = settings.ImgOptExcelAllowQuant;
            optimizer.AllowJPEGConversionExcel = settings.ImgOptExcelAllowJPEG;
            optimizer.AllowCroppingExcel = settings.HidContExcelDiscardCropped;
            optimizer.AllowCleanExcessCellFormattingExcel = settings.HidContExcelCleanExcessCellFormatting;

            optimizer.AllowResizingPDF = settings.ImgOptPDFResize;
            optimizer.JPEGQualityPDF = settings.ImgOptPDFJPEGQuality * 10;
            optimizer.AllowJPEGConversionPDF = settings.ImgOptPDFAllowJPEG;
            optimizer.SubsetEmbeddedFontsPDF = settings.ImgOptPDFSubsetFonts;
            optimizer.AllowRemoveHiddenContentPDF = settings.HidContPDFDeletePrivateData;
        }

        private static int LongestSide(int sizeIndex)
        {
            return Math.Max(ImageDimensions.GetImageWidthFromIndex(sizeIndex), ImageDimensions.GetImageHeightFromIndex(sizeIndex));
        }
    }
}
