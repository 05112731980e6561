/*
 * Defines the settings dialog: events raised as options change, get-set option properties whose
 * names and types recur in ISettingsValuesMutable, write-only enable states, JPEG quality bounds
 * and size-choice lists, and show, OK, profile-name and warning members. A second interface
 * describes a settings profile picker.
 */
using System.Collections.Generic;

namespace SharedCS.Settings
{
	public interface ISettingsDlg
	{
		/// <summary>
		/// Cancel and OK each have their own delegate type, as does the profile-name change further
		/// down; every option event shares SettingsEventNotification.
		/// </summary>
		event SettingsViewEventTypes.SettingsDlgCancelledHandler SettingsDlgCancelled;
		event SettingsViewEventTypes.SettingsOKButtonClickedHandler OKButtonClicked;

		/// <summary>
		/// Resize checkbox events exist for all five formats: PowerPoint here, Word and Excel
		/// below, then PDF and JPEG.
		/// </summary>
		event SettingsViewEventTypes.SettingsEventNotification PowerPointResizeImagesCheckboxClicked;

		event SettingsViewEventTypes.SettingsEventNotification PowerPointImageSizeChanged;
		event SettingsViewEventTypes.SettingsEventNotification WordImageSizeChanged;
		event SettingsViewEventTypes.SettingsEventNotification ExcelImageSizeChanged;

		event SettingsViewEventTypes.SettingsEventNotification PowerPointJPEGQualityChanged;
		event SettingsViewEventTypes.SettingsEventNotification WordJPEGQualityChanged;
		event SettingsViewEventTypes.SettingsEventNotification ExcelJPEGQualityChanged;

		event SettingsViewEventTypes.SettingsEventNotification HidContPowerPointDiscardCroppedChanged;
		event SettingsViewEventTypes.SettingsEventNotification HidContWordDiscardCroppedChanged;
		event SettingsViewEventTypes.SettingsEventNotification HidContExcelDiscardCroppedChanged;

		event SettingsViewEventTypes.SettingsEventNotification HidContPowerPointFlattenEmbeddedChanged;
		event SettingsViewEventTypes.SettingsEventNotification HidContWordFlattenEmbeddedChanged;
		event SettingsViewEventTypes.SettingsEventNotification HidContExcelFlattenEmbeddedChanged;

		event SettingsViewEventTypes.SettingsEventNotification WordResizeImagesCheckboxClicked;
		event SettingsViewEventTypes.SettingsEventNotification ExcelResizeImagesCheckboxClicked;
		event SettingsViewEventTypes.SettingsEventNotification PowerPointAllowQuantCheckboxClicked;
		event SettingsViewEventTypes.SettingsEventNotification WordAllowQuantCheckboxClicked;
		event SettingsViewEventTypes.SettingsEventNotification ExcelAllowQuantCheckboxClicked;
		event SettingsViewEventTypes.SettingsEventNotification PowerPointAllowJPEGCheckboxClicked;
		event SettingsViewEventTypes.SettingsEventNotification WordAllowJPEGCheckboxClicked;
		event SettingsViewEventTypes.SettingsEventNotification ExcelAllowJPEGCheckboxClicked;
		event SettingsViewEventTypes.SettingsEventNotification PDFAllowJPEGCheckboxClicked;
		event SettingsViewEventTypes.SettingsEventNotification PDFResizeImagesCheckboxClicked;
		event SettingsViewEventTypes.SettingsEventNotification PDFJPEGQualityChanged;
		event SettingsViewEventTypes.SettingsEventNotification PDFImageSizeChanged;
		event SettingsViewEventTypes.SettingsEventNotification PDFSubsetFontsCheckboxClicked;

		event SettingsViewEventTypes.SettingsEventNotification JPEGResizeImagesCheckboxClicked;
		event SettingsViewEventTypes.SettingsEventNotification JPEGImageSizeChanged;
		event SettingsViewEventTypes.SettingsEventNotification JPEGJPEGQualityChanged;
		event SettingsViewEventTypes.SettingsEventNotification JPEGSkipSmallerFilesChanged;

		event SettingsViewEventTypes.SettingsEventNotification HidContPDFDeletePrivateDataChanged;
		event SettingsViewEventTypes.SettingsEventNotification HidContJPEGRemoveEXIFChanged;

		event SettingsViewEventTypes.SettingsDlgProfileNameChangedHandler SettingsDlgProfileNameChanged;
		event SettingsViewEventTypes.SettingsEventNotification PowerPointSlideMastersChanged;
		event SettingsViewEventTypes.SettingsEventNotification HidContWordRemove2007CompatibilityChanged;
		event SettingsViewEventTypes.SettingsEventNotification HidContExcelCleanExcessCellFormattingChanged;

		void ShowSettingsView(string profileName);

		/// <summary>
		/// Write-only, like every enable-state, min, max and size-string property, so the dialog
		/// receives these values but cannot report them back through this interface.
		/// </summary>
		bool OkEnabled { set; }

		bool ImgOptPowerPointResize { get; set; }
		bool ImgOptWordResize { get; set; }
		bool ImgOptExcelResize { get; set; }

		/// <summary>
		/// Enable states exist for the five size controls and the eight hidden-content options for
		/// Office, PDF and JPEG, but not for the quality, quantisation, JPEG-allow, slide-master,
		/// Word compatibility or Excel cell-formatting options.
		/// </summary>
		bool ImgOptPowerPointSizeEnableState { set; }
		bool ImgOptWordSizeEnableState { set; }
		bool ImgOptExcelSizeEnableState { set; }

		/// <summary>
		/// Sizes are ints, while the available choices arrive as string lists through the
		/// write-only size-string properties.
		/// </summary>
		int ImgOptPowerPointSize { get; set; }
		int ImgOptWordSize { get; set; }
		int ImgOptExcelSize { get; set; }

		/// <summary>
		/// One list feeds all three Office size controls; PDF has its own list below, and ISettings
		/// offers both lists under the same names with getters.
		/// </summary>
		List<string> ImgOptMSOSizeStrings { set; }

		int ImgOptPowerPointJPEGQuality { get; set; }
		int ImgOptWordJPEGQuality { get; set; }
		int ImgOptExcelJPEGQuality { get; set; }

		bool ImgOptPowerPointAllowQuant { get; set; }
		bool ImgOptWordAllowQuant { get; set; }
		bool ImgOptExcelAllowQuant { get; set; }

		bool ImgOptPowerPointAllowJPEG { get; set; }
		bool ImgOptWordAllowJPEG { get; set; }
		bool ImgOptExcelAllowJPEG { get; set; }
		bool ImgOptPDFAllowJPEG { get; set; }

		bool ImgOptPDFResize { get; set; }

		List<string> ImgOptPDFSizeStrings { set; }

		bool ImgOptPDFSizeEnableState { set; }

		int ImgOptPDFSize { get; set; }

		bool ImgOptJPEGResize { get; set; }

		int ImgOptPDFJPEGQuality { get; set; }
		bool ImgOptPDFSubsetFonts { get; set; }

		int ImgOptJPEGSize { get; set; }

		bool ImgOptJPEGSizeEnableState { set; }

		int ImgOptJPEGJPEGQuality { get; set; }

		bool HidContPowerPointDiscardCropped { get; set; }
		bool HidContWordDiscardCropped { get; set; }
		bool HidContExcelDiscardCropped { get; set; }

		bool HidContPowerPointDiscardCroppedEnableState { set; }
		bool HidContWordDiscardCroppedEnableState { set; }
		bool HidContExcelDiscardCroppedEnableState { set; }

		bool HidContPowerPointFlattenEmbedded { get; set; }
		bool HidContWordFlattenEmbedded { get; set; }
		bool HidContExcelFlattenEmbedded { get; set; }

		bool HidContPowerPointFlattenEmbeddedEnableState { set; }
		bool HidContWordFlattenEmbeddedEnableState { set; }
		bool HidContExcelFlattenEmbeddedEnableState { set; }

		bool HidContWordRemove2007Compatibility { get; set; }
		bool HidContExcelCleanExcessCellFormatting { get; set; }

		bool HidContPDFDeletePrivateData { get; set; }
		bool HidContPDFDeletePrivateDataEnableState { set; }

		bool HidContJPEGRemoveEXIF { get; set; }
		bool HidContJPEGRemoveEXIFEnableState { set; }

		/// <summary>
		/// Min and max pairs exist for each of the five JPEG quality values;
		/// ISettings.HasConstraint yields int bounds of the same shape through its out parameters.
		/// </summary>
		int ImgOptPowerPointJPEGQualityMin { set; }
		int ImgOptPowerPointJPEGQualityMax { set; }

		int ImgOptWordJPEGQualityMin { set; }
		int ImgOptWordJPEGQualityMax { set; }

		int ImgOptExcelJPEGQualityMin { set; }
		int ImgOptExcelJPEGQualityMax { set; }

		int ImgOptPDFJPEGQualityMin { set; }
		int ImgOptPDFJPEGQualityMax { set; }

		int ImgOptJPEGJPEGQualityMin { set; }
		int ImgOptJPEGJPEGQualityMax { set; }

		bool ImgOptPowerPointIncludeSlideMasters { get; set; }

		string ProfileName { get; set; }

		/// <summary>
		/// Takes a bool; nothing here reports whether the warning is showing.
		/// </summary>
		void SetJPEGWarningVisibility(bool state);
	}

	/// <summary>
	/// Describes a settings profile picker: a write-only option list, edit-button state and text,
	/// and a selection readable and settable either as an index or as a name-id pair.
	/// </summary>
	public interface ISettingsProfileChooser
	{
		List<ProfileNameIdPair> SettingsProfileOptions { set; }

		bool SettingsProfileEditBtnState { set; }

		string SettingsProfileEditBtnText { set; }

		int SettingsSelProfile { get; set; }

		ProfileNameIdPair SettingsSelProfileNameIdPair { get; set; }
	}
}
