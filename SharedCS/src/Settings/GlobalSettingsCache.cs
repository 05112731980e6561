/*
 * Holds one in-memory set of global image-optimisation and hidden-content options with a fixed
 * default for each. It implements both the mutable and the immutable settings interfaces, so one
 * instance can be passed wherever either interface is expected, including as the store that
 * PersistentGlobalSettings copies to and from.
 */
namespace SharedCS.Settings
{
    public class GlobalSettingsCache : ISettingsValuesMutable, ISettingsValuesImmutable
    {
        /// <summary>
        /// JPEG resizing defaults to off, unlike the PowerPoint, Word, Excel and PDF resize flags,
        /// which default to on.
        /// </summary>
        public bool ImgOptJPEGResize { get; set; } = false;

        /// <summary>
        /// EXIF removal defaults to off, while every other HidCont flag here defaults to on.
        /// </summary>
        public bool HidContJPEGRemoveEXIF { get; set; } = false;

        public bool ImgOptPowerPointResize { get; set; } = true;
        public bool ImgOptWordResize { get; set; } = true;
        public bool ImgOptExcelResize { get; set; } = true;

        public int ImgOptPowerPointSize { get; set; } = 2;
        public int ImgOptWordSize { get; set; } = 2;
        public int ImgOptExcelSize { get; set; } = 2;

        public int ImgOptPowerPointJPEGQuality { get; set; } = 7;
        public int ImgOptWordJPEGQuality { get; set; } = 7;
        public int ImgOptExcelJPEGQuality { get; set; } = 7;

        public bool ImgOptPowerPointAllowQuant { get; set; } = true;
        public bool ImgOptWordAllowQuant { get; set; } = true;
        public bool ImgOptExcelAllowQuant { get; set; } = true;

        public bool ImgOptPowerPointAllowJPEG { get; set; } = true;
        public bool ImgOptWordAllowJPEG { get; set; } = true;
        public bool ImgOptExcelAllowJPEG { get; set; } = true;
        public bool ImgOptPDFAllowJPEG { get; set; } = true;

        public bool ImgOptPDFResize { get; set; } = true;

        public int ImgOptPDFSize { get; set; } = 2;

        public bool ImgOptPDFSubsetFonts { get; set; } = true;

        public int ImgOptPDFJPEGQuality { get; set; } = 7;

        public int ImgOptJPEGSize { get; set; } = 2;

        /// <summary>
        /// JPEG quality defaults to 8, one step above the 7 used for PowerPoint, Word, Excel and
        /// PDF.
        /// </summary>
        public int ImgOptJPEGJPEGQuality { get; set; } = 8;

        /// <summary>
        /// PersistentGlobalSettings copies this flag in neither direction, so it keeps this default
        /// unless something else sets it.
        /// </summary>
        public bool ImgOptPowerPointIncludeSlideMasters { get; set; } = true;

        public bool HidContPowerPointDiscardCropped { get; set; } = true;
        public bool HidContWordDiscardCropped { get; set; } = true;
        public bool HidContExcelDiscardCropped { get; set; } = true;

        public bool HidContPowerPointFlattenEmbedded { get; set; } = true;
        public bool HidContWordFlattenEmbedded { get; set; } = true;
        public bool HidContExcelFlattenEmbedded { get; set; } = true;

        public bool HidContPDFDeletePrivateData { get; set; } = true;

        /// <summary>
        /// Like IncludeSlideMasters, these two flags are absent from both copy lists in
        /// PersistentGlobalSettings.
        /// </summary>
        public bool HidContWordRemove2007Compatibility { get; set; } = true;
        public bool HidContExcelCleanExcessCellFormatting { get; set; } = true;

        /// <summary>
        /// Also never copied by PersistentGlobalSettings, so a loaded model does not receive this
        /// value from the store.
        /// </summary>
        public int JPEGMinPixelSize { get; set; } = 1000000;
    }
}
