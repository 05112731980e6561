/*
 * Wraps one native optimizer object held in an NXOptSafeHandle: the constructor creates it, and
 * each optimize call and each property passes the handle to a NativeMethods function. Every NXErr
 * other than nxerrOk is raised as an AlsaRaException carrying that code. Properties go through
 * typed helpers that take the native getter or setter as a delegate, so a new property only needs
 * the helper whose delegate signature matches the native function. The Ex methods store the
 * caller's progress and cancel callbacks in fields and give the native layer cdecl delegates bound
 * to private forwarders, which read those fields whenever the native side calls back.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Valmeria.AlsaRa
{
    public class Optimizer : IDisposable
    {
        #region Fields

        /// <summary>
        /// Native booleans travel as ints. The setters write these two values, and on read only
        /// nxTrue counts as true.
        /// </summary>
        private const int nxTrue = 1;
        private const int nxFalse = 0;

        /// <summary>
        /// The signature the native layer calls back with progress counts. Cdecl must match the
        /// native caller's convention. The data pointer is the value given to the native call,
        /// which is IntPtr.Zero in both Ex methods here.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void NXProgressCallback(uint total, uint done, IntPtr data);

        /// <summary>
        /// The native cancel query: the forwarder answers 1 to request cancellation and 0
        /// otherwise.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int NXCancelCallback(IntPtr data);

        /// <summary>
        /// The managed callback shapes offered to callers; they drop the user-data pointer that the
        /// native signatures carry.
        /// </summary>
        public delegate void ProgressCallback(uint total, uint done);
        public delegate bool CancelCallback();

        /// <summary>
        /// The callbacks most recently given to an Ex method. They stay set across calls and are
        /// replaced only when a later call passes a non-null callback.
        /// </summary>
        private ProgressCallback _progressCallback;
        private CancelCallback _cancelCallback;

        /// <summary>
        /// Filled by NXOptCreate in the constructor; every native call in this class receives this
        /// handle.
        /// </summary>
        private NXOptSafeHandle _handle;
        /// <summary>
        /// Makes Dispose idempotent: a second call finds this flag set and does nothing.
        /// </summary>
        private bool _disposed = false;
        #endregion

        public Optimizer()
        {
            // Both the returned code and IsInvalid are checked, so a zero handle reported with
            // nxerrOk also throws, and that exception carries nxerrOk as its code.
            NXErr nxErr = NativeMethods.NXOptCreate(out _handle);

            if (nxErr != NXErr.nxerrOk ||
                _handle.IsInvalid)
            {
                throw new AlsaRaException(nxErr);
            }
        }

        /// <summary>
        /// Only marks the object disposed, because Dispose(false) skips the handle. The native
        /// handle is released by the SafeHandle's own finalization.
        /// </summary>
        ~Optimizer()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        public void Dispose()
        {
            // Public implementation of Dispose pattern callable by consumers
            Dispose(true);
            // Once the handle has been disposed explicitly, the finalizer pass has nothing left to
            // do, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The handle is disposed only on the explicit path. On the finalizer path the SafeHandle
        /// may already have been finalized, so it is not touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // A handle that is already closed, or that never became valid, is left alone.
                    if (_handle != null &&
                        !_handle.IsInvalid)
                    {
                        // free managed resources
                        _handle.Dispose();
                    }
                }

                _disposed = true;
            }
        }

        #region Methods
        /// <summary>
        /// Runs the optimizer from inputFilename to outputFilename synchronously. Two results are
        /// kept apart: NXErr says whether the call itself worked and is thrown on failure, while
        /// NXStatus is the outcome the native side writes through ref status, and that is what this
        /// method returns.
        /// </summary>
        public NXStatus Optimize(string inputFilename, string outputFilename)
        {
            // Starts at the zero value; the native side writes the real status through the ref
            // parameter.
            NXStatus status = 0;
            NXErr nxErr = NativeMethods.NXOptOptimize(_handle,
                                                      inputFilename,
                                                      outputFilename,
                                                      ref status);

            if (nxErr != NXErr.nxerrOk)
            {
                throw new AlsaRaException(nxErr);
            }

            return status;
        }

        /// <summary>
        /// Works like Optimize but takes optional callbacks. Either callback may be null, and a
        /// null one is passed to the native call as a null delegate.
        /// </summary>
        public NXStatus OptimizeEx(string inputFilename,
                                   string outputFilename,
                                   ProgressCallback progressCallback,
                                   CancelCallback cancelCallback)
        {
            NXStatus status = 0;
            NXProgressCallback nxProgressCallback = null;
            NXCancelCallback nxCancelCallback = null;

            // The managed callback is stored first because the native layer reaches it only
            // through progressCallbackHelper, which reads this field.
            if (progressCallback != null)
            {
                _progressCallback = progressCallback;
                // The delegate is bound to this instance, so native callbacks reach the delegates
                // stored on this Optimizer.
                nxProgressCallback = new NXProgressCallback(progressCallbackHelper);
            }

            if (cancelCallback != null)
            {
                _cancelCallback = cancelCallback;
                nxCancelCallback = new NXCancelCallback(cancelCallbackHelper);
            }

            // The trailing IntPtr.Zero is the data pointer that comes back to the helpers, which
            // ignore it.
            NXErr nxErr = NativeMethods.NXOptOptimizeEx(_handle,
                                                        inputFilename,
                                                        outputFilename,
                                                        ref status,
                                                        nxProgressCallback,
                                                        nxCancelCallback,
                                                        IntPtr.Zero);
            if (nxErr != NXErr.nxerrOk)
            {
                throw new AlsaRaException(nxErr);
            }

            return status;
        }

        /// <summary>
        /// Takes one path instead of an input and output pair; the status and error handling are
        /// the same as in Optimize.
        /// </summary>
        public NXStatus OptimizeAndReplace(string file)
        {
            NXStatus status = 0;
            NXErr nxErr = NativeMethods.NXOptOptimizeAndReplace(_handle,
                                                                file,
                                                                ref status);

            if (nxErr != NXErr.nxerrOk)
            {
                throw new AlsaRaException(nxErr);
            }

            return status;
        }

        /// <summary>
        /// Sets up its callbacks the same way as OptimizeEx; only the native entry point and the
        /// single path differ.
        /// </summary>
        public NXStatus OptimizeAndReplaceEx(string file,
                                             ProgressCallback progressCallback,
                                             CancelCallback cancelCallback)
        {
            NXStatus status = 0;
            NXProgressCallback nxProgressCallback = null;
            NXCancelCallback nxCancelCallback = null;

            if (progressCallback != null)
            {
                _progressCallback = progressCallback;
                nxProgressCallback = new NXProgressCallback(progressCallbackHelper);
            }

            if (cancelCallback != null)
            {
                _cancelCallback = cancelCallback;
                nxCancelCallback = new NXCancelCallback(cancelCallbackHelper);
            }

            NXErr nxErr = NativeMethods.NXOptOptimizeAndReplaceEx(_handle,
                                                                  file,
                                                                  ref status,
                                                                  nxProgressCallback,
                                                                  nxCancelCallback,
                                                                  IntPtr.Zero);
            if (nxErr != NXErr.nxerrOk)
            {
                throw new AlsaRaException(nxErr);
            }

            return status;
        }

        /// <summary>
        /// Forwards native progress counts to the stored delegate; when none is stored, the call
        /// does nothing.
        /// </summary>
        private void progressCallbackHelper(uint total, uint done, IntPtr data)
        {
            if (_progressCallback != null)
            {
                _progressCallback(total, done);
            }
        }

        /// <summary>
        /// Turns the caller's bool into the native int: true gives 1 and false gives 0. When no
        /// delegate is stored it also returns 0, the same answer as false.
        /// </summary>
        private int cancelCallbackHelper(IntPtr data)
        {
            if (_cancelCallback != null)
            {
                if (!_cancelCallback())
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }

            return 0;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Every get and set calls the native layer. Nothing is cached here, so each read returns
        /// the native object's current value, and a failing code throws on either access.
        /// </summary>
        public bool BlockOnBusy
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetBlockOnBusy); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetBlockOnBusy, value); }
        }

        public bool MSOfficeOnly
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetMSOfficeOnly); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetMSOfficeOnly, value); }
        }

        public bool AllowCroppingPowerPoint
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowCroppingPowerPoint); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowCroppingPowerPoint, value); }
        }

        public bool AllowCroppingWord
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowCroppingWord); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowCroppingWord, value); }
        }

        public bool AllowCroppingExcel
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowCroppingExcel); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowCroppingExcel, value); }
        }

        public bool AllowResizingPowerPoint
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowResizingPowerPoint); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowResizingPowerPoint, value); }
        }

        public bool AllowResizingWord
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowResizingWord); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowResizingWord, value); }
        }

        public bool AllowResizingExcel
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowResizingExcel); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowResizingExcel, value); }
        }

        /// <summary>
        /// Integer settings are passed to the native layer unchanged. No range is checked here, so
        /// a value the native setter rejects comes back as an AlsaRaException carrying its code.
        /// </summary>
        public int DotsPerInchWord
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetDotsPerInchWord); }
            set { NXSetIntProperty(NativeMethods.NXOptSetDotsPerInchWord, value); }
        }

        public int DotsPerInchExcel
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetDotsPerInchExcel); }
            set { NXSetIntProperty(NativeMethods.NXOptSetDotsPerInchExcel, value); }
        }

        public bool AllowRemoveHiddenContentPowerPoint
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowRemoveHiddenContentPowerPoint); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowRemoveHiddenContentPowerPoint, value); }
        }

        public bool AllowRemoveHiddenContentWord
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowRemoveHiddenContentWord); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowRemoveHiddenContentWord, value); }
        }

        public bool AllowRemoveHiddenContentExcel
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowRemoveHiddenContentExcel); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowRemoveHiddenContentExcel, value); }
        }

        public bool AllowJPEGConversionPowerPoint
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowJPEGConversionPowerPoint); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowJPEGConversionPowerPoint, value); }
        }

        public bool AllowJPEGConversionWord
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowJPEGConversionWord); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowJPEGConversionWord, value); }
        }

        public bool AllowJPEGConversionExcel
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowJPEGConversionExcel); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowJPEGConversionExcel, value); }
        }

        public int JPEGQualityPowerPoint
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetJPEGQualityPowerPoint); }
            set { NXSetIntProperty(NativeMethods.NXOptSetJPEGQualityPowerPoint, value); }
        }

        public int JPEGQualityWord
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetJPEGQualityWord); }
            set { NXSetIntProperty(NativeMethods.NXOptSetJPEGQualityWord, value); }
        }

        public int JPEGQualityExcel
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetJPEGQualityExcel); }
            set { NXSetIntProperty(NativeMethods.NXOptSetJPEGQualityExcel, value); }
        }

        public int TargetScreenHeightPowerPoint
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetTargetScreenHeightPowerPoint); }
            set { NXSetIntProperty(NativeMethods.NXOptSetTargetScreenHeightPowerPoint, value); }
        }

        public int TargetScreenWidthPowerPoint
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetTargetScreenWidthPowerPoint); }
            set { NXSetIntProperty(NativeMethods.NXOptSetTargetScreenWidthPowerPoint, value); }
        }

        public bool AllowResizingJPEG
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowResizingJPEG); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowResizingJPEG, value); }
        }

        public int MinPixelSizeJPEG
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetMinPixelSizeJPEG); }
            set { NXSetIntProperty(NativeMethods.NXOptSetMinPixelSizeJPEG, value); }
        }

        public int JPEGQualityJPEG
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetJPEGQualityJPEG); }
            set { NXSetIntProperty(NativeMethods.NXOptSetJPEGQualityJPEG, value); }
        }

        public bool AllowRemoveMetadataJPEG
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowRemoveMetadataJPEG); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowRemoveMetadataJPEG, value); }
        }

        public int LongestDimensionJPEG
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetLongestDimensionJPEG); }
            set { NXSetIntProperty(NativeMethods.NXOptSetLongestDimensionJPEG, value); }
        }

        public bool AllowResizingPDF
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowResizingPDF); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowResizingPDF, value); }
        }

        public bool AllowJPEGConversionPDF
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowJPEGConversionPDF); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowJPEGConversionPDF, value); }
        }

        public bool AllowASCIIToBinaryPDF
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowASCIIToBinaryPDF); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowASCIIToBinaryPDF, value); }
        }

        public bool AllowRemoveHiddenContentPDF
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowRemoveHiddenContentPDF); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowRemoveHiddenContentPDF, value); }
        }

        public int DotsPerInchPDF
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetDotsPerInchPDF); }
            set { NXSetIntProperty(NativeMethods.NXOptSetDotsPerInchPDF, value); }
        }

        public int JPEGQualityPDF
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetJPEGQualityPDF); }
            set { NXSetIntProperty(NativeMethods.NXOptSetJPEGQualityPDF, value); }
        }

        public bool SubsetEmbeddedFontsPDF
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetSubsetEmbeddedFontsPDF); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetSubsetEmbeddedFontsPDF, value); }
        }

        /// <summary>
        /// A string setting is written in a single call but read through the size-then-fill
        /// exchange in NXGetStringProperty.
        /// </summary>
        public string ArchiveEntryExtensionFilter
        {
            get { return NXGetStringProperty(NativeMethods.NXOptGetArchiveEntryExtensionFilter); }
            set { NXSetStringProperty(NativeMethods.NXOptSetArchiveEntryExtensionFilter, value); }
        }

        /// <summary>
        /// Read-only: only a getter is wired, so assigning to it does not compile.
        /// </summary>
        public string SupportedExtensions
        {
            get { return NXGetStringProperty(NativeMethods.NXOptGetSupportedExtensions); }
        }

        /// <summary>
        /// A read-only flag that, like every other property, is fetched from the native object on
        /// each read.
        /// </summary>
        public bool LastFileHadHiddenContent
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetLastFileHadHiddenContent); }
        }

        public bool LastFileHiddenContentRemoved
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetLastFileHiddenContentRemoved); }
        }

        public int MinReduction
        {
            get { return NXGetIntProperty(NativeMethods.NXOptGetMinReduction); }
            set { NXSetIntProperty(NativeMethods.NXOptSetMinReduction, value); }
        }

        public bool AllowPowerPointSlideMasters
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowPowerPointSlideMasters); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowPowerPointSlideMasters, value); }
        }

        public bool AllowCleanExcessCellFormattingExcel
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowCleanExcessCellFormattingExcel); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowCleanExcessCellFormattingExcel, value); }
        }

        public bool AllowRemove2007CompatibilityWord
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowRemove2007CompatibilityWord); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowRemove2007CompatibilityWord, value); }
        }

        public bool AllowRemoveEmbeddedChartDataPowerPoint
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowRemoveEmbeddedChartDataPowerPoint); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowRemoveEmbeddedChartDataPowerPoint, value); }
        }

        public bool AllowRemoveEmbeddedChartDataWord
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowRemoveEmbeddedChartDataWord); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowRemoveEmbeddedChartDataWord, value); }
        }

        public bool AllowQuantizationPowerPoint
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowQuantizationPowerPoint); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowQuantizationPowerPoint, value); }
        }

        public bool AllowQuantizationWord
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowQuantizationWord); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowQuantizationWord, value); }
        }

        public bool AllowQuantizationExcel
        {
            get { return NXGetBoolProperty(NativeMethods.NXOptGetAllowQuantizationExcel); }
            set { NXSetBoolProperty(NativeMethods.NXOptSetAllowQuantizationExcel, value); }
        }

        /// <summary>
        /// Read-only; returns the NXFileType value that the native getter writes.
        /// </summary>
        public NXFileType LastFileType
        {
            get { return NXGetFileTypeProperty(NativeMethods.NXOptGetLastFileType); }
        }

        #endregion
        #region Helpers

        /// <summary>
        /// Returns true for any code other than nxerrOk.
        /// </summary>
        private bool Failure(NXErr nxErr)
        {
            if (nxErr == NXErr.nxerrOk)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each native boolean getter must match this signature so that NativeMethods functions can
        /// be passed as method groups.
        /// </summary>
        internal delegate NXErr BoolGetProperty(NXOptSafeHandle rawHandle, out int boolProperty);

        /// <summary>
        /// Reads one native boolean. The getter fills an int, a non-ok code throws, and the int is
        /// then compared with nxTrue.
        /// </summary>
        private bool NXGetBoolProperty(BoolGetProperty func)
        {
            int nativeBoolProp = nxFalse;

            NXErr nxErr = func(_handle, out nativeBoolProp);

            if (nxErr != NXErr.nxerrOk)
            {
                throw new AlsaRaException(nxErr);
            }

            // Avoid asafe wrapper failure because int values other than 0 or 1 can be returned from the native layer
            if (nxTrue != nativeBoolProp)
            {
                // For example, a native value of 2 or -1 becomes false here, the same as 0.
                return false;
            }

            return true;

        }

        internal delegate NXErr IntGetProperty(NXOptSafeHandle rawHandle, out int intProperty);

        /// <summary>
        /// The integer counterpart of NXGetBoolProperty; it returns the value exactly as the native
        /// layer wrote it.
        /// </summary>
        private int NXGetIntProperty(IntGetProperty func)
        {
            int intProp = 0;

            NXErr nxErr = func(_handle, out intProp);

            if (nxErr != NXErr.nxerrOk)
            {
                throw new AlsaRaException(nxErr);
            }

            return intProp;

        }

        /// <summary>
        /// Native string getters take a caller buffer and its size by reference, so they can report
        /// how much room they need.
        /// </summary>
        internal delegate NXErr StringGetProperty(NXOptSafeHandle rawHandle,StringBuilder buffer, ref int bufferSize);

        /// <summary>
        /// Reads a native string in two steps: a sizing call with a null buffer, then fill calls
        /// with a buffer of the size the native side reported.
        /// </summary>
        private string NXGetStringProperty(StringGetProperty func)
        {
            StringBuilder strprop = new StringBuilder();
            int strSize = 0;

            // With no buffer, the native side is expected to answer nxerrMoreData and put the
            // needed size in strSize. Any other code from this call is thrown.
            NXErr nxErr = func(_handle, null, ref strSize);

            if (NXErr.nxerrMoreData != nxErr)
            {
                throw new AlsaRaException(nxErr);
            }

            // Repeats while the native side still asks for more room, growing the buffer to each
            // newly reported size. For example, sizing reports 40, the capacity becomes 40, and a
            // fill call returning nxerrOk ends the loop.
            while (NXErr.nxerrMoreData == nxErr)
            {
                strprop.Capacity = strSize;
                nxErr = func(_handle, strprop, ref strSize);
            }

            // The code that ended the loop is thrown unless it is nxerrOk.
            if (nxErr != NXErr.nxerrOk)
            {
                throw new AlsaRaException(nxErr);
            }

            return strprop.ToString();

        }

        internal delegate NXErr BoolSetProperty(NXOptSafeHandle rawHandle, int boolProperty);

        /// <summary>
        /// Maps true to nxTrue and false to nxFalse before calling the native setter.
        /// </summary>
        private void NXSetBoolProperty(BoolSetProperty func, bool boolProperty)
        {
            NXErr nxErr = func(_handle, (boolProperty) ? nxTrue : nxFalse);
            
            if (nxErr != NXErr.nxerrOk)
            {
                throw new AlsaRaException(nxErr);
            }

        }

        internal delegate NXErr IntSetProperty(NXOptSafeHandle rawHandle, int intProperty);

        /// <summary>
        /// Passes the int unchanged and throws on any code other than nxerrOk.
        /// </summary>
        private void NXSetIntProperty(IntSetProperty func, int intProperty)
        {
            NXErr nxErr = func(_handle, intProperty);
            
            if (nxErr != NXErr.nxerrOk)
            {
                throw new AlsaRaException(nxErr);
            }
        }

        internal delegate NXErr StringSetProperty(NXOptSafeHandle rawHandle, string strProperty);

        /// <summary>
        /// The string is passed to the native setter unchanged, including null.
        /// </summary>
        private void NXSetStringProperty(StringSetProperty func, string strProperty)
        {
            NXErr nxErr = func(_handle, strProperty);

            if (nxErr != NXErr.nxerrOk)
            {
                throw new AlsaRaException(nxErr);
            }

        }

        internal delegate NXErr FileTypeGetProperty(NXOptSafeHandle rawHandle, out NXFileType fileTypeProperty);

        /// <summary>
        /// Returns the value the native getter wrote through the out parameter; nxftNotSupported is
        /// only the local's starting value.
        /// </summary>
        private NXFileType NXGetFileTypeProperty(FileTypeGetProperty func)
        {
            NXFileType fileTypeProp = NXFileType.nxftNotSupported;

            NXErr nxErr = func(_handle, out fileTypeProp);

            if (nxErr != NXErr.nxerrOk)
            {
                throw new AlsaRaException(nxErr);
            }

            return fileTypeProp;

        }

        #endregion
    }
}
