/*
 * Declares the managed entry points into the native nxcapi.dll library, which the rest of the
 * assembly calls through this internal class. A library-wide pair of calls starts and stops the
 * engine. A create/release pair manages one optimizer instance. Every other call takes that
 * instance as an NXOptSafeHandle and either reads or changes one setting, runs an optimization on
 * a file, or reports on the last file processed. Each call returns an NXErr value instead of
 * throwing, so callers must check the result themselves.
 */
using System;
using System.Security;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

namespace Valmeria.AlsaRa
{
    /// <summary>
    /// Holds only extern declarations and no managed logic. Each signature must match its native
    /// export in name, parameter order and parameter size. A mismatch is not caught at compile
    /// time; it only shows up as a failed or corrupted call at run time.
    /// </summary>
    internal static class NativeMethods
    {
		/// <summary>
		/// Library-wide start-up call that takes a product version number and a maxOptimizers
		/// count. It is not tied to any handle.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptInitializeInternal(int nProductVersion, int maxOptimizers);

		/// <summary>
		/// Library-wide counterpart of NXOptInitializeInternal. It takes no handle, so it acts on
		/// the library as a whole rather than on one optimizer.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptTerminate();

		/// <summary>
		/// The marshaler wraps the native pointer written to the out parameter in a new
		/// NXOptSafeHandle. The instance's lifetime is therefore tracked by that SafeHandle from
		/// the moment this call returns.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptCreate(out NXOptSafeHandle rawHandle);

		/// <summary>
		/// Takes the raw IntPtr by out rather than the safe handle, so the native side can
		/// overwrite the caller's copy. The reliability contract declares that a failure here will
		/// not corrupt state. Code running in a constrained execution region, such as a SafeHandle
		/// release routine, requires that guarantee from what it calls.
		/// </summary>
		[DllImport("nxcapi.dll")]
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
		internal static extern NXErr NXOptRelease(out IntPtr rawHandle);

		/// <summary>
		/// Both paths are marshaled as UTF-16 strings. nxStatus is passed by reference, so the
		/// native side can read and update the caller's struct. Passing the SafeHandle makes the
		/// marshaler hold a reference on it for the whole call, so another thread disposing it
		/// cannot free the native instance mid-call.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptOptimize(
			NXOptSafeHandle rawHandle,
			[MarshalAs(UnmanagedType.LPWStr)] string inputFile,
			[MarshalAs(UnmanagedType.LPWStr)] string outputFile,
			ref NXStatus nxStatus
		);

		/// <summary>
		/// Same as NXOptOptimize, plus progress and cancel delegates. The marshaler keeps the
		/// delegates alive only until this call returns. If native code kept the function pointers
		/// longer, the caller would have to keep the delegate objects reachable. data is an opaque
		/// pointer handed to native code unchanged.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptOptimizeEx(
			NXOptSafeHandle rawHandle,
			[MarshalAs(UnmanagedType.LPWStr)] string inputFile,
			[MarshalAs(UnmanagedType.LPWStr)] string outputFile,
			ref NXStatus nxStatus,
			Optimizer.NXProgressCallback progressCallback,
			Optimizer.NXCancelCallback cancelCallback,
            IntPtr data
		);

		/// <summary>
		/// Takes a single path in place of separate input and output paths, with the same status
		/// struct passed by reference.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptOptimizeAndReplace(
			NXOptSafeHandle rawHandle,
			[MarshalAs(UnmanagedType.LPWStr)] string file,
			ref NXStatus nxStatus
		);

		/// <summary>
		/// Single-path variant that takes the same progress and cancel delegates and the same
		/// opaque data pointer as NXOptOptimizeEx.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptOptimizeAndReplaceEx(
			NXOptSafeHandle rawHandle,
			[MarshalAs(UnmanagedType.LPWStr)] string file,
			ref NXStatus nxStatus,
			Optimizer.NXProgressCallback progressCallback,
			Optimizer.NXCancelCallback cancelCallback,
            IntPtr data
		);

		/// <summary>
		/// Like every setting below, the value travels as an int. The matching getter writes it
		/// through an out parameter, and success is reported only through the returned NXErr.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetBlockOnBusy(
			NXOptSafeHandle rawHandle,
			int blockOnBusy
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetBlockOnBusy(
			NXOptSafeHandle rawHandle,
			out int blockOnBusy
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetMSOfficeOnly(
			NXOptSafeHandle rawHandle,
			int msOfficeOnly
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetMSOfficeOnly(
			NXOptSafeHandle rawHandle,
			out int msOfficeOnly
		);

		/// <summary>
		/// Cropping is configured separately per Office format. This PowerPoint pair is followed by
		/// Word and Excel pairs of the same shape.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowCroppingPowerPoint(
			NXOptSafeHandle rawHandle,
			int allowPowerPointCropping
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowCroppingPowerPoint(
			NXOptSafeHandle rawHandle,
			out int allowPowerPointCropping
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowCroppingWord(
			NXOptSafeHandle rawHandle,
			int allowWordCropping
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowCroppingWord(
			NXOptSafeHandle rawHandle,
			out int allowWordCropping
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowCroppingExcel(
			NXOptSafeHandle rawHandle,
			int allowExcelCropping
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowCroppingExcel(
			NXOptSafeHandle rawHandle,
			out int allowExcelCropping
		);

		/// <summary>
		/// Resizing follows the same per-format split as cropping, in PowerPoint, Word, Excel
		/// order.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowResizingPowerPoint(
			NXOptSafeHandle rawHandle,
			int allowResizingPowerPoint
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowResizingPowerPoint(
			NXOptSafeHandle rawHandle,
			out int allowResizingPowerPoint
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowResizingWord(
			NXOptSafeHandle rawHandle,
			int allowResizingWord
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowResizingWord(
			NXOptSafeHandle rawHandle,
			out int allowResizingWord
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowResizingExcel(
			NXOptSafeHandle rawHandle,
			int allowResizingExcel
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowResizingExcel(
			NXOptSafeHandle rawHandle,
			out int allowResizingExcel
		);

		/// <summary>
		/// Dots-per-inch pairs are declared only for Word and Excel. PowerPoint has none here, but
		/// it has target screen height and width pairs further down.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetDotsPerInchWord(
			NXOptSafeHandle rawHandle,
			int dotsPerInchWord
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetDotsPerInchWord(
			NXOptSafeHandle rawHandle,
			out int dotsPerInchWord
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetDotsPerInchExcel(
			NXOptSafeHandle rawHandle,
			int dotsPerInchExcel
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetDotsPerInchExcel(
			NXOptSafeHandle rawHandle,
			out int dotsPerInchExcel
		);

		/// <summary>
		/// Hidden-content pairs exist per Office format, and a PDF pair appears later.
		/// NXOptGetLastFileHadHiddenContent and NXOptGetLastFileHiddenContentRemoved report on the
		/// most recent file.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowRemoveHiddenContentPowerPoint(
			NXOptSafeHandle rawHandle,
			int allowRemoveHiddenContentPowerPoint
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowRemoveHiddenContentPowerPoint(
			NXOptSafeHandle rawHandle,
			out int allowRemoveHiddenContentPowerPoint
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowRemoveHiddenContentWord(
			NXOptSafeHandle rawHandle,
			int allowRemoveHiddenContentWord
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowRemoveHiddenContentWord(
			NXOptSafeHandle rawHandle,
			out int allowRemoveHiddenContentWord
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowRemoveHiddenContentExcel(
			NXOptSafeHandle rawHandle,
			int allowRemoveHiddenContentExcel
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowRemoveHiddenContentExcel(
			NXOptSafeHandle rawHandle,
			out int allowRemoveHiddenContentExcel
		);

		/// <summary>
		/// Each format's JPEG conversion pair has a JPEG quality pair for the same format further
		/// down.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowJPEGConversionPowerPoint(
			NXOptSafeHandle rawHandle,
			int allowJPEGConversionPowerPoint
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowJPEGConversionPowerPoint(
			NXOptSafeHandle rawHandle,
			out int allowJPEGConversionPowerPoint
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowJPEGConversionWord(
			NXOptSafeHandle rawHandle,
			int allowJPEGConversionWord
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowJPEGConversionWord(
			NXOptSafeHandle rawHandle,
			out int allowJPEGConversionWord
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowJPEGConversionExcel(
			NXOptSafeHandle rawHandle,
			int allowJPEGConversionExcel
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowJPEGConversionExcel(
			NXOptSafeHandle rawHandle,
			out int allowJPEGConversionExcel
		);

		/// <summary>
		/// No range is checked on this side, so any int the caller passes reaches the native
		/// library unchanged.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetJPEGQualityPowerPoint(
			NXOptSafeHandle rawHandle,
			int jpegQualityPowerPoint
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetJPEGQualityPowerPoint(
			NXOptSafeHandle rawHandle,
			out int jpegQualityPowerPoint
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetJPEGQualityWord(
			NXOptSafeHandle rawHandle,
			int jpegQualityWord
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetJPEGQualityWord(
			NXOptSafeHandle rawHandle,
			out int jpegQualityWord
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetJPEGQualityExcel(
			NXOptSafeHandle rawHandle,
			int jpegQualityExcel
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetJPEGQualityExcel(
			NXOptSafeHandle rawHandle,
			out int jpegQualityExcel
		);

		/// <summary>
		/// PowerPoint's target screen size is split into separate height and width pairs. Setting
		/// both takes two calls, each with its own NXErr result.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetTargetScreenHeightPowerPoint(
			NXOptSafeHandle rawHandle,
			int targetHeight
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetTargetScreenHeightPowerPoint(
			NXOptSafeHandle rawHandle,
			out int targetHeight
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetTargetScreenWidthPowerPoint(
			NXOptSafeHandle rawHandle,
			int targetWidth
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetTargetScreenWidthPowerPoint(
			NXOptSafeHandle rawHandle,
			out int targetWidth
		);

		/// <summary>
		/// Settings for standalone JPEG files form their own group: resizing, minimum pixel size,
		/// quality, metadata removal and longest dimension. This group is separate from the
		/// per-format JPEG conversion options.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowResizingJPEG(
			NXOptSafeHandle rawHandle,
			int allowResizingJPEG
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowResizingJPEG(
			NXOptSafeHandle rawHandle,
			out int allowResizingJPEG
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetMinPixelSizeJPEG(
			NXOptSafeHandle rawHandle,
			int minPixelSizeJPEG
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetMinPixelSizeJPEG(
			NXOptSafeHandle rawHandle,
			out int minPixelSizeJPEG
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetJPEGQualityJPEG(
			NXOptSafeHandle rawHandle,
			int jpegQualityJPEG
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetJPEGQualityJPEG(
			NXOptSafeHandle rawHandle,
			out int jpegQualityJPEG
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowRemoveMetadataJPEG(
			NXOptSafeHandle rawHandle,
			int allowRemoveMetadataJPEG
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowRemoveMetadataJPEG(
			NXOptSafeHandle rawHandle,
			out int allowRemoveMetadataJPEG
		);

		/// <summary>
		/// The getter's out parameter is named differently from the setter's. The marshaler goes by
		/// position and type, not by name.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetLongestDimensionJPEG(
			NXOptSafeHandle rawHandle,
			int longestDimensionJPEG
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetLongestDimensionJPEG(
			NXOptSafeHandle rawHandle,
			out int NXOptGetLongestDimensionJPEG
		);

		/// <summary>
		/// PDF group: resizing, JPEG conversion, ASCII-to-binary, hidden content, dots per inch,
		/// JPEG quality and font subsetting, each an int Set/Get pair on the same handle.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowResizingPDF(
			NXOptSafeHandle rawHandle,
			int allowResizingPDF
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowResizingPDF(
			NXOptSafeHandle rawHandle,
			out int allowResizingPDF
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowJPEGConversionPDF(
			NXOptSafeHandle rawHandle,
			int allowJPEGConversionPDF
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowJPEGConversionPDF(
			NXOptSafeHandle rawHandle,
			out int allowJPEGConversionPDF
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowASCIIToBinaryPDF(
			NXOptSafeHandle rawHandle,
			int allowASCIIToBinaryPDF
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowASCIIToBinaryPDF(
			NXOptSafeHandle rawHandle,
			out int allowASCIIToBinaryPDF
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowRemoveHiddenContentPDF(
			NXOptSafeHandle rawHandle,
			int allowRemoveHiddenContentPDF
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowRemoveHiddenContentPDF(
			NXOptSafeHandle rawHandle,
			out int allowRemoveHiddenContentPDF
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetDotsPerInchPDF(
			NXOptSafeHandle rawHandle,
			int dotsPerInchPDF
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetDotsPerInchPDF(
			NXOptSafeHandle rawHandle,
			out int dotsPerInchPDF
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetJPEGQualityPDF(
			NXOptSafeHandle rawHandle,
			int jpegQualityPDF
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetJPEGQualityPDF(
			NXOptSafeHandle rawHandle,
			out int jpegQualityPDF
		);

		/// <summary>
		/// Like ASCII-to-binary, font subsetting has no Office counterpart in this list.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetSubsetEmbeddedFontsPDF(
			NXOptSafeHandle rawHandle,
			int subsetEmbeddedFonts
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetSubsetEmbeddedFontsPDF(
			NXOptSafeHandle rawHandle,
			out int subsetEmbeddedFonts
		);

		/// <summary>
		/// The filter is sent as UTF-16 through an explicit MarshalAs, so this declaration needs no
		/// CharSet.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetArchiveEntryExtensionFilter(
			NXOptSafeHandle rawHandle,
			[MarshalAs(UnmanagedType.LPWStr)] string extensionString
		);

		/// <summary>
		/// CharSet.Unicode is required here because a StringBuilder without MarshalAs is otherwise
		/// marshaled as ANSI, the DllImport default. The caller sizes the StringBuilder. bufferSize
		/// is passed by reference, so the native side can read that capacity and write a value
		/// back.
		/// </summary>
		[DllImport("nxcapi.dll", CharSet = CharSet.Unicode)]
		internal static extern NXErr NXOptGetArchiveEntryExtensionFilter(
			NXOptSafeHandle rawHandle,
			StringBuilder buffer,
			ref int bufferSize
		);

		/// <summary>
		/// Uses the same buffer-and-size pattern as NXOptGetArchiveEntryExtensionFilter, also as
		/// UTF-16.
		/// </summary>
		[DllImport("nxcapi.dll", CharSet = CharSet.Unicode)]
		internal static extern NXErr NXOptGetSupportedExtensions(
			NXOptSafeHandle rawHandle,
			StringBuilder buffer,
			ref int bufferSize
		);

		/// <summary>
		/// Read-only report on the most recent file; no matching setter is declared.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetLastFileHadHiddenContent(
			NXOptSafeHandle rawHandle,
			out int lastFilehadHiddenContent
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetLastFileHiddenContentRemoved(
			NXOptSafeHandle rawHandle,
			out int lastFileHiddenContentRemoved
		);

		/// <summary>
		/// Writes the detected type of the most recent file as an NXFileType. That enum's
		/// underlying size must match the native value.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetLastFileType(
			NXOptSafeHandle rawHandle,
			out NXFileType fileType
		);

		/// <summary>
		/// Minimum reduction, held as an int Set/Get pair like the others.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetMinReduction(
			NXOptSafeHandle rawHandle,
			int minReduction
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetMinReduction(
			NXOptSafeHandle rawHandle,
			out int minReduction
		);

		/// <summary>
		/// PowerPoint-only setting; no Word or Excel pair is declared for it.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowPowerPointSlideMasters(
			NXOptSafeHandle rawHandle,
			int allowSlideMasters
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowPowerPointSlideMasters(
			NXOptSafeHandle rawHandle,
			out int allowSlideMasters
		);

		/// <summary>
		/// Quantization follows the per-format order used elsewhere: PowerPoint, Word, then Excel.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowQuantizationPowerPoint(
			NXOptSafeHandle rawHandle,
			int allowQuantization
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowQuantizationPowerPoint(
			NXOptSafeHandle rawHandle,
			out int allowQuantization
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowQuantizationWord(
			NXOptSafeHandle rawHandle,
			int allowQuantization
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowQuantizationWord(
			NXOptSafeHandle rawHandle,
			out int allowQuantization
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowQuantizationExcel(
			NXOptSafeHandle rawHandle,
			int allowQuantization
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowQuantizationExcel(
			NXOptSafeHandle rawHandle,
			out int allowQuantization
		);

		/// <summary>
		/// Excel-only setting.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowCleanExcessCellFormattingExcel(
			NXOptSafeHandle rawHandle,
			int allowClean
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowCleanExcessCellFormattingExcel(
			NXOptSafeHandle rawHandle,
			out int allowClean
		);

		/// <summary>
		/// Word-only setting. DllImport binds by this method name, so it must match the native
		/// export's spelling exactly.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowRemove2007CompatibilityWord(
			NXOptSafeHandle rawHandle,
			int allowRemove
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowRemove2007CompatibilityWord(
			NXOptSafeHandle rawHandle,
			out int allowRemove
		);

		/// <summary>
		/// Embedded chart data pairs exist for PowerPoint and Word only; no Excel pair is declared.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowRemoveEmbeddedChartDataPowerPoint(
		NXOptSafeHandle rawHandle,
		int allowRemove
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowRemoveEmbeddedChartDataPowerPoint(
			NXOptSafeHandle rawHandle,
			out int allowRemove
		);

		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptSetAllowRemoveEmbeddedChartDataWord(
		NXOptSafeHandle rawHandle,
		int allowRemove
		);

		/// <summary>
		/// Getter matching the Word setter above, returning the value through an out int like every
		/// other getter.
		/// </summary>
		[DllImport("nxcapi.dll")]
		internal static extern NXErr NXOptGetAllowRemoveEmbeddedChartDataWord(
			NXOptSafeHandle rawHandle,
			out int allowRemove
		);
	}
}
