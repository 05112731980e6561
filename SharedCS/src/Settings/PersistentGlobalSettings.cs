/*
 * Moves the global image-optimisation and hidden-content options between a live settings model and
 * a persisted values object, one property at a time. OnUpdatePersistedSettings writes model values
 * into the store, and OnLoadPersistedSettings writes stored values back into the model. Both
 * methods copy the same 31 properties, and neither checks ranges, so whatever one side holds lands
 * on the other unchanged. The constructor stores both references without checks, so a null model
 * or store makes the first assignment in either method throw NullReferenceException.
 */
using System.Data.SQLite;
using Newtonsoft.Json;

namespace SharedCS.Settings
{
    public class PersistentGlobalSettings
    {
        /// <summary>
        /// Live settings; read by the update path and overwritten by the load path.
        /// </summary>
        private ISettings _settingsModel = null;
        /// <summary>
        /// Store side; written by the update path and read by the load path.
        /// </summary>
        private ISettingsValuesMutable _persistedSettings = null;

        public PersistentGlobalSettings(ISettings settingsModel, ISettingsValuesMutable persistedSettings)
        {
            _settingsModel = settingsModel;
            _persistedSettings = persistedSettings;
        }

        /// <summary>
        /// Writes the properties in the order listed; if any setter throws, the store is left
        /// partly updated, with the earlier properties already carrying model values and the rest
        /// still holding old ones.
        /// </summary>
        public void OnUpdatePersistedSettings()
        {
            _persistedSettings.HidContJPEGRemoveEXIF = _settingsModel.HidContJPEGRemoveEXIF;
            _persistedSettings.HidContPowerPointDiscardCropped = _settingsModel.HidContPowerPointDiscardCropped;
            _persistedSettings.HidContWordDiscardCropped = _settingsModel.HidContWordDiscardCropped;
            _persistedSettings.HidContExcelDiscardCropped = _settingsModel.HidContExcelDiscardCropped;
            _persistedSettings.HidContPowerPointFlattenEmbedded = _settingsModel.HidContPowerPointFlattenEmbedded;
            _persistedSettings.HidContWordFlattenEmbedded = _settingsModel.HidContWordFlattenEmbedded;
            _persistedSettings.HidContExcelFlattenEmbedded = _settingsModel.HidContExcelFlattenEmbedded;
            _persistedSettings.HidContPDFDeletePrivateData = _settingsModel.HidContPDFDeletePrivateData;
            // Quality, resize flag and size are copied as separate values, so a resize flag of
            // false still carries its size across unchanged, for example 2.
            _persistedSettings.ImgOptJPEGJPEGQuality = _settingsModel.ImgOptJPEGJPEGQuality;
            _persistedSettings.ImgOptPowerPointJPEGQuality = _settingsModel.ImgOptPowerPointJPEGQuality;
            _persistedSettings.ImgOptWordJPEGQuality = _settingsModel.ImgOptWordJPEGQuality;
            _persistedSettings.ImgOptExcelJPEGQuality = _settingsModel.ImgOptExcelJPEGQuality;
            _persistedSettings.ImgOptPowerPointResize = _settingsModel.ImgOptPowerPointResize;
            _persistedSettings.ImgOptWordResize = _settingsModel.ImgOptWordResize;
            _persistedSettings.ImgOptExcelResize = _settingsModel.ImgOptExcelResize;
            // The plain JPEG resize flag and size travel together here just as the PowerPoint,
            // Word and Excel pairs above do.
            _persistedSettings.ImgOptJPEGResize = _settingsModel.ImgOptJPEGResize;
            _persistedSettings.ImgOptJPEGSize = _settingsModel.ImgOptJPEGSize;
            _persistedSettings.ImgOptPowerPointSize = _settingsModel.ImgOptPowerPointSize;
            _persistedSettings.ImgOptWordSize = _settingsModel.ImgOptWordSize;
            _persistedSettings.ImgOptExcelSize = _settingsModel.ImgOptExcelSize;
            _persistedSettings.ImgOptPowerPointAllowQuant = _settingsModel.ImgOptPowerPointAllowQuant;
            _persistedSettings.ImgOptWordAllowQuant = _settingsModel.ImgOptWordAllowQuant;
            _persistedSettings.ImgOptExcelAllowQuant = _settingsModel.ImgOptExcelAllowQuant;
            _persistedSettings.ImgOptPowerPointAllowJPEG = _settingsModel.ImgOptPowerPointAllowJPEG;
            _persistedSettings.ImgOptWordAllowJPEG = _settingsModel.ImgOptWordAllowJPEG;
            _persistedSettings.ImgOptExcelAllowJPEG = _settingsModel.ImgOptExcelAllowJPEG;
            // The PDF group ends the list; subset fonts is the last property written.
            _persistedSettings.ImgOptPDFAllowJPEG = _settingsModel.ImgOptPDFAllowJPEG;
            _persistedSettings.ImgOptPDFJPEGQuality = _settingsModel.ImgOptPDFJPEGQuality;
            _persistedSettings.ImgOptPDFResize = _settingsModel.ImgOptPDFResize;
            _persistedSettings.ImgOptPDFSize = _settingsModel.ImgOptPDFSize;
            _persistedSettings.ImgOptPDFSubsetFonts = _settingsModel.ImgOptPDFSubsetFonts;
        }

        /// <summary>
        /// Inverse of the update path over exactly the same 31 properties. Properties that
        /// GlobalSettingsCache defines but this list omits, such as IncludeSlideMasters,
        /// Remove2007Compatibility, CleanExcessCellFormatting and JPEGMinPixelSize, are never
        /// assigned here, so the model keeps whatever values it already had for them.
        /// </summary>
        public void OnLoadPersistedSettings()
        {
            // With a freshly built GlobalSettingsCache as the store, this sets false, since EXIF
            // removal is the one HidCont option whose default is off.
            _settingsModel.HidContJPEGRemoveEXIF = _persistedSettings.HidContJPEGRemoveEXIF;
            _settingsModel.HidContPowerPointDiscardCropped = _persistedSettings.HidContPowerPointDiscardCropped;
            _settingsModel.HidContWordDiscardCropped = _persistedSettings.HidContWordDiscardCropped;
            _settingsModel.HidContExcelDiscardCropped = _persistedSettings.HidContExcelDiscardCropped;
            _settingsModel.HidContPowerPointFlattenEmbedded = _persistedSettings.HidContPowerPointFlattenEmbedded ;
            _settingsModel.HidContWordFlattenEmbedded = _persistedSettings.HidContWordFlattenEmbedded;
            _settingsModel.HidContExcelFlattenEmbedded = _persistedSettings.HidContExcelFlattenEmbedded;
            _settingsModel.HidContPDFDeletePrivateData = _persistedSettings.HidContPDFDeletePrivateData;
            // With a fresh GlobalSettingsCache store, this line sets 8, while the PowerPoint, Word
            // and Excel quality lines below each set 7.
            _settingsModel.ImgOptJPEGJPEGQuality = _persistedSettings.ImgOptJPEGJPEGQuality;
            _settingsModel.ImgOptPowerPointJPEGQuality = _persistedSettings.ImgOptPowerPointJPEGQuality;
            _settingsModel.ImgOptWordJPEGQuality = _persistedSettings.ImgOptWordJPEGQuality;
            _settingsModel.ImgOptExcelJPEGQuality = _persistedSettings.ImgOptExcelJPEGQuality;
            _settingsModel.ImgOptPowerPointResize = _persistedSettings.ImgOptPowerPointResize;
            _settingsModel.ImgOptWordResize = _persistedSettings.ImgOptWordResize;
            _settingsModel.ImgOptExcelResize = _persistedSettings.ImgOptExcelResize;
            // From a fresh GlobalSettingsCache store, JPEG resize arrives as false while the
            // Office resize flags arrive as true.
            _settingsModel.ImgOptJPEGResize = _persistedSettings.ImgOptJPEGResize;
            _settingsModel.ImgOptJPEGSize = _persistedSettings.ImgOptJPEGSize;
            _settingsModel.ImgOptPowerPointSize = _persistedSettings.ImgOptPowerPointSize;
            _settingsModel.ImgOptWordSize = _persistedSettings.ImgOptWordSize;
            _settingsModel.ImgOptExcelSize = _persistedSettings.ImgOptExcelSize;
            _settingsModel.ImgOptPowerPointAllowQuant = _persistedSettings.ImgOptPowerPointAllowQuant;
            _settingsModel.ImgOptWordAllowQuant = _persistedSettings.ImgOptWordAllowQuant;
            _settingsModel.ImgOptExcelAllowQuant = _persistedSettings.ImgOptExcelAllowQuant;
            _settingsModel.ImgOptPowerPointAllowJPEG = _persistedSettings.ImgOptPowerPointAllowJPEG;
            _settingsModel.ImgOptWordAllowJPEG = _persistedSettings.ImgOptWordAllowJPEG;
            _settingsModel.ImgOptExcelAllowJPEG = _persistedSettings.ImgOptExcelAllowJPEG;
            _settingsModel.ImgOptPDFAllowJPEG = _persistedSettings.ImgOptPDFAllowJPEG;
            _settingsModel.ImgOptPDFJPEGQuality = _persistedSettings.ImgOptPDFJPEGQuality;
            _settingsModel.ImgOptPDFResize = _persistedSettings.ImgOptPDFResize;
            _settingsModel.ImgOptPDFSize = _persistedSettings.ImgOptPDFSize;
            // As in the update path, an exception partway through leaves the model holding a mix
            // of stored values and its own earlier ones.
            _settingsModel.ImgOptPDFSubsetFonts = _persistedSettings.ImgOptPDFSubsetFonts;
        }
    }
}
