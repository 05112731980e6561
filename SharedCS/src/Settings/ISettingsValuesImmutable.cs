/*
 * Declares read access to every option: resize flags, int sizes and JPEG qualities, quantisation
 * and JPEG-allow flags per format, PDF font subsetting, hidden-content cleanup flags,
 * JPEGMinPixelSize and a slide-master flag.
 */
namespace SharedCS.Settings
{
	public interface ISettingsValuesImmutable
	{
		bool ImgOptPowerPointResize { get; }

		bool ImgOptWordResize { get; }

		bool ImgOptExcelResize { get; }

		/// <summary>
		/// Sizes, qualities and JPEGMinPixelSize are ints; all other values here are bools.
		/// </summary>
		int ImgOptPowerPointSize { get; }

		int ImgOptWordSize { get; }

		int ImgOptExcelSize { get; }

		int ImgOptPowerPointJPEGQuality { get; }

		int ImgOptWordJPEGQuality { get; }

		int ImgOptExcelJPEGQuality { get; }

		bool ImgOptPowerPointAllowQuant { get; }

		bool ImgOptWordAllowQuant { get; }

		bool ImgOptExcelAllowQuant { get; }

		bool ImgOptPowerPointAllowJPEG { get; }

		bool ImgOptWordAllowJPEG { get; }

		bool ImgOptExcelAllowJPEG { get; }

		bool ImgOptPDFAllowJPEG { get; }

		bool ImgOptPDFResize { get; }

		int ImgOptPDFSize { get; }

		bool ImgOptPDFSubsetFonts { get; }

		bool ImgOptJPEGResize { get; set; }

		int ImgOptJPEGSize { get; }

		int ImgOptPDFJPEGQuality { get; }

		int ImgOptJPEGJPEGQuality { get; }

		bool HidContPowerPointDiscardCropped { get; }

		bool HidContWordDiscardCropped { get; }

		bool HidContExcelDiscardCropped { get; }

		bool HidContPowerPointFlattenEmbedded { get; }

		bool HidContWordFlattenEmbedded { get; }

		bool HidContExcelFlattenEmbedded { get; }

		bool HidContPDFDeletePrivateData { get; }

		bool HidContJPEGRemoveEXIF { get; }

		/// <summary>
		/// The only member without a same-named ExternalSettingType value, so the enum-keyed checks
		/// in ISettings cannot refer to it.
		/// </summary>
		int JPEGMinPixelSize { get; }

		bool ImgOptPowerPointIncludeSlideMasters { get; }

		bool HidContWordRemove2007Compatibility { get; }
		bool HidContExcelCleanExcessCellFormatting { get;  }
	} // End interface ISettingsValuesImmutable
}
