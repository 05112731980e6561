/*
 * Redeclares every member of ISettingsValuesImmutable with a setter, so code holding this
 * interface can read and write each option.
 */
namespace SharedCS.Settings
{
	/// <summary>
	/// Each member needs new because it hides a base member of the same name and type; a class with
	/// one public get-set property satisfies both, while explicit implementations could give the
	/// two members different behaviour.
	/// </summary>
	public interface ISettingsValuesMutable : ISettingsValuesImmutable
	{
		new bool ImgOptPowerPointResize { get; set; }

		new bool ImgOptWordResize { get; set; }

		new bool ImgOptExcelResize { get; set; }

		/// <summary>
		/// Reads through this interface resolve to the new member, reads through the base interface
		/// to the hidden one.
		/// </summary>
		new int ImgOptPowerPointSize { get; set; }

		new int ImgOptWordSize { get; set; }

		new int ImgOptExcelSize { get; set; }

		new int ImgOptPowerPointJPEGQuality { get; set; }

		new int ImgOptWordJPEGQuality { get; set; }

		new int ImgOptExcelJPEGQuality { get; set; }

		new bool ImgOptPowerPointAllowQuant { get; set; }

		new bool ImgOptWordAllowQuant { get; set; }

		new bool ImgOptExcelAllowQuant { get; set; }

		new bool ImgOptPowerPointAllowJPEG { get; set; }

		new bool ImgOptWordAllowJPEG { get; set; }

		new bool ImgOptExcelAllowJPEG { get; set; }

		new bool ImgOptPDFAllowJPEG { get; set; }

		new bool ImgOptPDFResize { get; set; }

		new int ImgOptPDFSize { get; set; }

		new bool ImgOptPDFSubsetFonts { get; set; }

		new bool ImgOptJPEGResize { get; set; }

		new int ImgOptJPEGSize { get; set; }

		new int ImgOptPDFJPEGQuality { get; set; }

		new int ImgOptJPEGJPEGQuality { get; set; }

		new bool HidContPowerPointDiscardCropped { get; set; }

		new bool HidContWordDiscardCropped { get; set; }

		new bool HidContExcelDiscardCropped { get; set; }

		new bool HidContPowerPointFlattenEmbedded { get; set; }

		new bool HidContWordFlattenEmbedded { get; set; }

		new bool HidContExcelFlattenEmbedded { get; set; }

		new bool HidContPDFDeletePrivateData { get; set; }

		new bool HidContJPEGRemoveEXIF { get; set; }

		/// <summary>
		/// Writable like the rest, but it has no ExternalSettingType value, so IsEnabled and
		/// HasConstraint cannot be called for it.
		/// </summary>
		new int JPEGMinPixelSize { get; set; }

		new bool ImgOptPowerPointIncludeSlideMasters { get; set; }

		new bool HidContWordRemove2007Compatibility { get; set; }
		new bool HidContExcelCleanExcessCellFormatting { get; set; }
	} // End interface ISettingsValuesMutable
}
