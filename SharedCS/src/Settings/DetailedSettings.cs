/*
 * Runs the detailed settings dialog by moving values between a view (ISettingsDlg) and a model
 * (ISettings). The constructor builds a table that pairs each view property name with a model
 * property name and a setting type. Reflection then uses that table to copy every value from the
 * model to the view, and to set the view's enable-state properties from the model's IsEnabled
 * answers. OnChangeSettings is the entry point: it loads a profile into the model, fills the view
 * and shows it, and the per-control handlers then copy single edits back into the model. A shared
 * flag keeps those handlers silent while the view is being filled, and OnOKButtonClicked passes
 * the view's profile name to the model to save.
 */
using System.Collections.Generic;

namespace SharedCS.Settings {
    /// <summary>
    /// Holds no setting values of its own. The model keeps the values and the view shows them; this
    /// class moves values between the two and keeps the view's enable states and quality limits in
    /// step with the model.
    /// </summary>
    public class DetailedSettings {
        //******************************************************************************
        // **************  Private
        //******************************************************************************
        private readonly List<PropertyControlElem>  _propertyControlMapping;
        /// <summary>
        /// Target of every reflected write and the source each handler reads its edited value from.
        /// </summary>
        private readonly ISettingsDlg               _iSettingsDlgView;
        /// <summary>
        /// Holds the loaded profile's values and answers IsEnabled, HasConstraint and IsUniqueName
        /// queries.
        /// </summary>
        private readonly ISettings                  _iSettingsModel;
        /// <summary>
        /// True only while UpdateControlValues is writing model values into the view. Every handler
        /// checks it through ProcessNotifications and does nothing while it is set, so change
        /// events raised by those writes are not copied back into the model halfway through a load.
        /// </summary>
        private bool                                _ignoreNotifications;

        /// <summary>
        /// Pairs a view value property with an optional view enable-state property, the matching
        /// model property, and the setting type passed to the model's IsEnabled. Names are resolved
        /// by reflection each time they are used, so a misspelled name is skipped without any
        /// error.
        /// </summary>
        private class PropertyControlElem {
            public readonly string              _viewProperty;
            /// <summary>
            /// An empty string means the model never drives this control's enabled state. The value
            /// must not be null, because its Length is read without a null check.
            /// </summary>
            public readonly string              _viewEnableStateProp;
            public readonly string              _modelProperty;
            /// <summary>
            /// Used only for the IsEnabled query; value copying goes purely by the two property
            /// names.
            /// </summary>
            public readonly ExternalSettingType _type;

            public PropertyControlElem( string viewProp, string viewEnableStateProp, string modelProp, ExternalSettingType extType ) {
                _viewProperty        = viewProp;
                _viewEnableStateProp = viewEnableStateProp;
                _modelProperty       = modelProp;
                _type                = extType;
            }
        };

        // ***** Display  ******************************************************************************
        private void UpdateControlEnableStates() {
            // For each entry that has an enable-state name, asks the model whether that setting
            // type is enabled and assigns the resulting bool to the named view property. Entries
            // without a name keep whatever enabled state the view already has. Only the model is
            // read, so handlers call this right after storing a value that other controls depend
            // on, such as a resize checkbox.
            foreach( PropertyControlElem elem in _propertyControlMapping) {
                // An empty name (Length 0) skips the entry; no IsEnabled query is made for it.
                if( 0 < elem._viewEnableStateProp.Length ) {
                    bool      enable  = _iSettingsModel.IsEnabled( elem._type );
                    // The lookup uses the view's runtime type, so the property must be public on
                    // the concrete view class. If it is absent, GetProperty returns null and the
                    // entry is skipped.
                    var       prop    = _iSettingsDlgView.GetType().GetProperty( elem._viewEnableStateProp );

                    // The bool is boxed for SetValue, so the view property must accept a bool or
                    // the call throws.
                    if( null != prop ) { prop.SetValue( _iSettingsDlgView, enable ); }
                }
            }
        }

        /// <summary>
        /// Copies each mapped model property into its view property by name, boxed as object so
        /// that bool, int and other property types share one path. Enable states are not touched,
        /// which is why OnChangeSettings calls UpdateControlEnableStates right after this.
        /// </summary>
        private void UpdateControlValues() {
            // Turn off notifications because we're setting the values from the model
            _ignoreNotifications = true;

            // Entries with an empty view name or an empty model name are skipped.
            foreach( PropertyControlElem elem in _propertyControlMapping) {
                if( 0 < elem._viewProperty.Length  &&  0 < elem._modelProperty.Length ) {
                    // Looked up on the model's runtime type, just as the view side below is looked
                    // up on the view's.
                    var  modelProp  = _iSettingsModel.GetType().GetProperty( elem._modelProperty );
                    var  viewProp   = _iSettingsDlgView.GetType().GetProperty( elem._viewProperty );

                    // A property missing on either side skips only that entry; the remaining
                    // entries are still copied.
                    if( null != modelProp  &&  null != viewProp ) {
                        // The value is passed through unchanged, so the two properties must have
                        // compatible types; for example, an int quality in the model goes into an
                        // int quality property on the view.
                        var  val = modelProp.GetValue( _iSettingsModel, null );
                        viewProp.SetValue( _iSettingsDlgView, val );
                    }
                }
            }

            // Turn notifications back on
            _ignoreNotifications = false;
        }

        // ***** Constraints  ******************************************************************************
        private void SetUpConstraints() {
            // Pushes the model's allowed range for each of the five JPEG quality settings into the
            // view's matching Min and Max properties. A setting the model reports no constraint
            // for leaves the view's limits as they were. The zero starting values are never used,
            // because HasConstraint must assign both out parameters on every call.
            int   min = 0;
            int   max = 0;

            // For example, if the model reports 10 and 100 for this type, the view's minimum
            // becomes 10 and its maximum 100.
            if( _iSettingsModel.HasConstraint( ExternalSettingType.ImgOptPowerPointJPEGQuality, out min, out max) ) {
                _iSettingsDlgView.ImgOptPowerPointJPEGQualityMin = min;
                _iSettingsDlgView.ImgOptPowerPointJPEGQualityMax = max;
            }
            if( _iSettingsModel.HasConstraint( ExternalSettingType.ImgOptWordJPEGQuality,       out min, out max) ) {
                _iSettingsDlgView.ImgOptWordJPEGQualityMin       = min;
                _iSettingsDlgView.ImgOptWordJPEGQualityMax       = max;
            }
            if( _iSettingsModel.HasConstraint( ExternalSettingType.ImgOptExcelJPEGQuality,      out min, out max) ) {
                _iSettingsDlgView.ImgOptExcelJPEGQualityMin      = min;
                _iSettingsDlgView.ImgOptExcelJPEGQualityMax      = max;
            }
            if( _iSettingsModel.HasConstraint( ExternalSettingType.ImgOptPDFJPEGQuality,        out min, out max) ) {
                _iSettingsDlgView.ImgOptPDFJPEGQualityMin        = min;
                _iSettingsDlgView.ImgOptPDFJPEGQualityMax        = max;
            }
            if( _iSettingsModel.HasConstraint( ExternalSettingType.ImgOptJPEGJPEGQuality,       out min, out max) ) {
                _iSettingsDlgView.ImgOptJPEGJPEGQualityMin       = min;
                _iSettingsDlgView.ImgOptJPEGJPEGQualityMax       = max;
            }
        }

        // ***** Utility  ******************************************************************************
        private bool  ProcessNotifications() { return ! _ignoreNotifications; }

        /// <summary>
        /// Each of these three sets its crop-discard option on the view when HidContToRemove finds
        /// none of the eight hidden-content options selected, which leaves at least one selected.
        /// Only the view is written here; the model is updated only if the view raises the matching
        /// change event and the handler runs.
        /// </summary>
        private void  CheckHidContPowerPointDiscardCroppedIfNoSelection() { if( ! HidContToRemove() ) { _iSettingsDlgView.HidContPowerPointDiscardCropped = true; } }
        private void  CheckHidContWordDiscardCroppedIfNoSelection       () { if( ! HidContToRemove() ) { _iSettingsDlgView.HidContWordDiscardCropped       = true; } }
        private void  CheckHidContExcelDiscardCroppedIfNoSelection      () { if( ! HidContToRemove() ) { _iSettingsDlgView.HidContExcelDiscardCropped      = true; } }

        /// <summary>
        /// True when any of the eight hidden-content checkboxes on the view is set. It reads the
        /// view, not the model. The Word compatibility and Excel cell-formatting cleanup options
        /// are not counted.
        /// </summary>
        private bool  HidContToRemove() {
            return _iSettingsDlgView.HidContPowerPointFlattenEmbedded || _iSettingsDlgView.HidContWordFlattenEmbedded || _iSettingsDlgView.HidContExcelFlattenEmbedded    ||
                   _iSettingsDlgView.HidContPowerPointDiscardCropped  || _iSettingsDlgView.HidContWordDiscardCropped  || _iSettingsDlgView.HidContExcelDiscardCropped   ||
                   _iSettingsDlgView.HidContPDFDeletePrivateData      || _iSettingsDlgView.HidContJPEGRemoveEXIF;
        }

        //******************************************************************************
        // **************  Public
        //******************************************************************************
        public  DetailedSettings( ISettingsDlg iSettingsDlgView, ISettings iSettingsModel ) {
            // Stores both collaborators, builds the mapping table, then gives the view its size
            // option lists and JPEG quality ranges. No setting values are copied here, so
            // OnChangeSettings must run before the view shows meaningful data.
            _iSettingsDlgView = iSettingsDlgView;
            _iSettingsModel   = iSettingsModel;

            // Every entry below uses one identifier for the view property, the model property and
            // the setting type. The reflection code needs those names to match real public
            // properties on both runtime types.
            _propertyControlMapping = new List<PropertyControlElem>();

            // Image Optimization  ******************************************************************************
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptPowerPointResize",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptPowerPointResize",
                                           extType:          ExternalSettingType.ImgOptPowerPointResize ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptWordResize",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptWordResize",
                                           extType:          ExternalSettingType.ImgOptWordResize ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptExcelResize",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptExcelResize",
                                           extType:          ExternalSettingType.ImgOptExcelResize ) );

            // Size entries carry an enable-state name, so whether their controls are enabled comes
            // from the model's IsEnabled. The resize handlers recompute this after each click.
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptPowerPointSize",
                                           viewEnableStateProp: "ImgOptPowerPointSizeEnableState",
                                           modelProp:        "ImgOptPowerPointSize",
                                           extType:          ExternalSettingType.ImgOptPowerPointSize ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptWordSize",
                                           viewEnableStateProp: "ImgOptWordSizeEnableState",
                                           modelProp:        "ImgOptWordSize",
                                           extType:          ExternalSettingType.ImgOptWordSize ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptExcelSize",
                                           viewEnableStateProp: "ImgOptExcelSizeEnableState",
                                           modelProp:        "ImgOptExcelSize",
                                           extType:          ExternalSettingType.ImgOptExcelSize ) );

            // Quality entries have no enable-state name; their allowed ranges come from
            // SetUpConstraints instead.
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptPowerPointJPEGQuality",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptPowerPointJPEGQuality",
                                           extType:          ExternalSettingType.ImgOptPowerPointJPEGQuality ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptWordJPEGQuality",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptWordJPEGQuality",
                                           extType:          ExternalSettingType.ImgOptWordJPEGQuality ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptExcelJPEGQuality",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptExcelJPEGQuality",
                                           extType:          ExternalSettingType.ImgOptExcelJPEGQuality ) );

            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptPowerPointAllowQuant",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptPowerPointAllowQuant",
                                           extType:          ExternalSettingType.ImgOptPowerPointAllowQuant ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptWordAllowQuant",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptWordAllowQuant",
                                           extType:          ExternalSettingType.ImgOptWordAllowQuant ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptExcelAllowQuant",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptExcelAllowQuant",
                                           extType:          ExternalSettingType.ImgOptExcelAllowQuant ) );

            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptPowerPointAllowJPEG",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptPowerPointAllowJPEG",
                                           extType:          ExternalSettingType.ImgOptPowerPointAllowJPEG ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptWordAllowJPEG",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptWordAllowJPEG",
                                           extType:          ExternalSettingType.ImgOptWordAllowJPEG ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptExcelAllowJPEG",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptExcelAllowJPEG",
                                           extType:          ExternalSettingType.ImgOptExcelAllowJPEG ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptPDFAllowJPEG",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptPDFAllowJPEG",
                                           extType:          ExternalSettingType.ImgOptPDFAllowJPEG ) );

            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptPDFResize",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptPDFResize",
                                           extType:          ExternalSettingType.ImgOptPDFResize ) );

            // Like the other size entries, the PDF size control's enabled state follows the model
            // and is refreshed by OnPDFResizeImagesCheckboxClicked.
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:            "ImgOptPDFSize",
                                           viewEnableStateProp: "ImgOptPDFSizeEnableState",
                                           modelProp:           "ImgOptPDFSize",
                                           extType:             ExternalSettingType.ImgOptPDFSize ) );

            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptPDFJPEGQuality",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptPDFJPEGQuality",
                                           extType:          ExternalSettingType.ImgOptPDFJPEGQuality ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptPDFSubsetFonts",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptPDFSubsetFonts",
                                           extType:          ExternalSettingType.ImgOptPDFSubsetFonts ) );

            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptJPEGResize",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptJPEGResize",
                                           extType:          ExternalSettingType.ImgOptJPEGResize ) );

            // Its enabled state is refreshed by OnJPEGResizeImagesCheckboxClicked, which also sets
            // the JPEG warning.
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:            "ImgOptJPEGSize",
                                           viewEnableStateProp: "ImgOptJPEGSizeEnableState",
                                           modelProp:           "ImgOptJPEGSize",
                                           extType:             ExternalSettingType.ImgOptJPEGSize ) );

            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "ImgOptJPEGJPEGQuality",
                                           viewEnableStateProp: "",
                                           modelProp:        "ImgOptJPEGJPEGQuality",
                                           extType:          ExternalSettingType.ImgOptJPEGJPEGQuality ) );

            // This option has an enable-state property, and its own handler also refreshes all
            // enable states after a change.
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:            "ImgOptPowerPointIncludeSlideMasters",
                                           viewEnableStateProp: "ImgOptPowerPointIncludeSlideMastersEnableState",
                                           modelProp:           "ImgOptPowerPointIncludeSlideMasters",
                                           extType:             ExternalSettingType.ImgOptPowerPointIncludeSlideMasters ) );

            // HiddenContent  ******************************************************************************
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:            "HidContPowerPointDiscardCropped",
                                           viewEnableStateProp: "HidContPowerPointDiscardCroppedEnableState",
                                           modelProp:           "HidContPowerPointDiscardCropped",
                                           extType:             ExternalSettingType.HidContPowerPointDiscardCropped ) );
            // All eight hidden-content options that HidContToRemove checks carry enable-state
            // names, so the model can disable any of them. The last two entries in the table carry
            // none.
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:            "HidContWordDiscardCropped",
                                           viewEnableStateProp: "HidContWordDiscardCroppedEnableState",
                                           modelProp:           "HidContWordDiscardCropped",
                                           extType:             ExternalSettingType.HidContWordDiscardCropped ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:            "HidContExcelDiscardCropped",
                                           viewEnableStateProp: "HidContExcelDiscardCroppedEnableState",
                                           modelProp:           "HidContExcelDiscardCropped",
                                           extType:             ExternalSettingType.HidContExcelDiscardCropped ) );

            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:            "HidContPowerPointFlattenEmbedded",
                                           viewEnableStateProp: "HidContPowerPointFlattenEmbeddedEnableState",
                                           modelProp:           "HidContPowerPointFlattenEmbedded",
                                           extType:             ExternalSettingType.HidContPowerPointFlattenEmbedded ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:            "HidContWordFlattenEmbedded",
                                           viewEnableStateProp: "HidContWordFlattenEmbeddedEnableState",
                                           modelProp:           "HidContWordFlattenEmbedded",
                                           extType:             ExternalSettingType.HidContWordFlattenEmbedded ) );
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:            "HidContExcelFlattenEmbedded",
                                           viewEnableStateProp: "HidContExcelFlattenEmbeddedEnableState",
                                           modelProp:           "HidContExcelFlattenEmbedded",
                                           extType:             ExternalSettingType.HidContExcelFlattenEmbedded ) );

            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:            "HidContPDFDeletePrivateData",
                                           viewEnableStateProp: "HidContPDFDeletePrivateDataEnableState",
                                           modelProp:           "HidContPDFDeletePrivateData",
                                           extType:             ExternalSettingType.HidContPDFDeletePrivateData ) );

            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:            "HidContJPEGRemoveEXIF",
                                           viewEnableStateProp: "HidContJPEGRemoveEXIFEnableState",
                                           modelProp:           "HidContJPEGRemoveEXIF",
                                           extType:             ExternalSettingType.HidContJPEGRemoveEXIF ) );

            // No enable-state name and not counted by HidContToRemove; this value is only copied
            // between model and view.
            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "HidContWordRemove2007Compatibility",
                                           viewEnableStateProp: "",
                                           modelProp:        "HidContWordRemove2007Compatibility",
                                           extType:          ExternalSettingType.HidContWordRemove2007Compatibility ) );

            _propertyControlMapping.Add(
                new PropertyControlElem(   viewProp:         "HidContExcelCleanExcessCellFormatting",
                                           viewEnableStateProp: "",
                                           modelProp:        "HidContExcelCleanExcessCellFormatting",
                                           extType:          ExternalSettingType.HidContExcelCleanExcessCellFormatting ) );

            // Initialize view  ******************************************************************************
            _iSettingsDlgView.ImgOptMSOSizeStrings = _iSettingsModel.ImgOptMSOSizeStrings;
            // Both size option lists are taken from the model once, here; OnChangeSettings does
            // not refresh them.
            _iSettingsDlgView.ImgOptPDFSizeStrings = _iSettingsModel.ImgOptPDFSizeStrings;

            // Ranges are also read only once, at construction. A later profile change refreshes
            // values and enable states but not these limits.
            SetUpConstraints();
            // Handlers respond to view events from the moment construction finishes.
            _ignoreNotifications = false;
        }


        // ***** Notifications  ******************************************************************************
        public void OnChangeSettings( string profileName ) {
            // Populate all of our settings from the specified setting profile or default if there is no profile by the specified name
            if( false == _iSettingsModel.RestoreProfileValues( profileName ) ) {
                // A failed load is only reported. The steps below still run and push whatever
                // values the model currently holds into the view.
                System.Windows.Forms.MessageBox.Show( "Failed to load profile values" );
            }

            // Order matters. Values are copied first with handlers muted, then enable states are
            // set from the model, then the name is checked.
            UpdateControlValues();
            UpdateControlEnableStates();
            // Enables OK only for a non-empty name that the model reports as unique. The JPEG
            // resize handler that follows runs with notifications enabled: it writes the
            // just-loaded checkbox value back into the model and sets the warning to match.
            OnSettingsViewProfileNameChanged( profileName );

            // This is mostly for our warning visibility, but hey, it pays to be complete...
            OnJPEGResizeImagesCheckboxClicked();

            // This replaces the OkEnabled value stored by the name check above, so right after a
            // profile change OK depends only on the name being non-empty.
            _iSettingsDlgView.OkEnabled   = profileName != string.Empty;

            // OnOKButtonClicked later saves under this view property.
            _iSettingsDlgView.ProfileName = profileName;

            // The view is shown last, after values, enable states, OK and name are all set.
            _iSettingsDlgView.ShowSettingsView( profileName );
        }

        // ***** OK Button Click  ******************************************************************************
        public void OnOKButtonClicked( string profileName ) {
            // Saves the model's current values under whatever name the view's ProfileName holds
            // when OK is pressed.
            _iSettingsModel.UpdateOrAddProfile( _iSettingsDlgView.ProfileName );
        }

        public void OnSettingsViewProfileNameChanged( string name ) {
            // The name must not be null, because Length is read first. An empty name is rejected
            // without asking the model, so IsUniqueName never receives it.
            bool validName = name.Length > 0 && _iSettingsModel.IsUniqueName(name);
            _iSettingsDlgView.OkEnabled = validName;
        }

        // ***** Image Optimization  ******************************************************************************
        public void OnPowerPointResizeImagesCheckboxClicked() {
            // Every handler below follows one pattern: it returns at once while
            // UpdateControlValues is filling the view, and otherwise copies one view property into
            // the model property of the same name.
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptPowerPointResize = _iSettingsDlgView.ImgOptPowerPointResize;
                // The resize choice controls whether the size control is usable, so enable states
                // are recomputed from the model right after it changes.
                UpdateControlEnableStates();
            }
        }

        public void OnWordResizeImagesCheckboxClicked() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptWordResize = _iSettingsDlgView.ImgOptWordResize;
                UpdateControlEnableStates();
            }
        }

        public void OnExcelResizeImagesCheckboxClicked() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptExcelResize = _iSettingsDlgView.ImgOptExcelResize;
                UpdateControlEnableStates();
            }
        }

        /// <summary>
        /// Size, quality, quantization and JPEG handlers only store their value and leave enable
        /// states alone.
        /// </summary>
        public void OnPowerPointImageSizeChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptPowerPointSize = _iSettingsDlgView.ImgOptPowerPointSize;
            }
        }

        public void OnWordImageSizeChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptWordSize = _iSettingsDlgView.ImgOptWordSize;
            }
        }

        public void OnExcelImageSizeChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptExcelSize = _iSettingsDlgView.ImgOptExcelSize;
            }
        }

        public void OnPowerPointJPEGQualityChanged() {
            if( ProcessNotifications() ) {
                // The view's Min and Max set by SetUpConstraints bound this value; the handler
                // stores it without further checking.
                _iSettingsModel.ImgOptPowerPointJPEGQuality = _iSettingsDlgView.ImgOptPowerPointJPEGQuality;
            }
        }

        public void OnWordJPEGQualityChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptWordJPEGQuality = _iSettingsDlgView.ImgOptWordJPEGQuality;
            }
        }

        public void OnExcelJPEGQualityChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptExcelJPEGQuality = _iSettingsDlgView.ImgOptExcelJPEGQuality;
            }
        }

        public void OnPowerPointSlideMastersChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptPowerPointIncludeSlideMasters = _iSettingsDlgView.ImgOptPowerPointIncludeSlideMasters;
                // As with the resize checkboxes, all enable states are refreshed after this
                // change.
                UpdateControlEnableStates();
            }
        }

        public void OnPowerPointAllowQuantCheckboxClicked() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptPowerPointAllowQuant = _iSettingsDlgView.ImgOptPowerPointAllowQuant;
            }
        }

        public void OnWordAllowQuantCheckboxClicked() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptWordAllowQuant = _iSettingsDlgView.ImgOptWordAllowQuant;
            }
        }

        public void OnExcelAllowQuantCheckboxClicked() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptExcelAllowQuant = _iSettingsDlgView.ImgOptExcelAllowQuant;
            }
        }

        public void OnPowerPointAllowJPEGCheckboxClicked() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptPowerPointAllowJPEG = _iSettingsDlgView.ImgOptPowerPointAllowJPEG;
            }
        }

        public void OnWordAllowJPEGCheckboxClicked() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptWordAllowJPEG = _iSettingsDlgView.ImgOptWordAllowJPEG;
            }
        }

        public void OnExcelAllowJPEGCheckboxClicked() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptExcelAllowJPEG = _iSettingsDlgView.ImgOptExcelAllowJPEG;
            }
        }

        public void OnPDFAllowJPEGCheckboxClicked() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptPDFAllowJPEG = _iSettingsDlgView.ImgOptPDFAllowJPEG;
            }
        }

        public void OnPDFResizeImagesCheckboxClicked() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptPDFResize = _iSettingsDlgView.ImgOptPDFResize;
                // PDF resize refreshes enable states just as the other resize checkboxes do.
                UpdateControlEnableStates();
            }
        }
        
        public void OnPDFImageSizeChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptPDFSize = _iSettingsDlgView.ImgOptPDFSize;
            }
        }

        public void OnPDFJPEGQualityChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptPDFJPEGQuality = _iSettingsDlgView.ImgOptPDFJPEGQuality;
            }
        }

        public void OnPDFSubsetFontsChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptPDFSubsetFonts = _iSettingsDlgView.ImgOptPDFSubsetFonts;
            }
        }

        public void OnJPEGResizeImagesCheckboxClicked() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptJPEGResize = _iSettingsDlgView.ImgOptJPEGResize;
                UpdateControlEnableStates();
                // The warning follows the model value just stored, which equals the view's
                // checkbox. OnChangeSettings also calls this handler to set the warning after a
                // load; while notifications are muted, none of this runs.
                _iSettingsDlgView.SetJPEGWarningVisibility( _iSettingsModel.ImgOptJPEGResize );
            }
        }

        public void OnJPEGImageSizeChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptJPEGSize = _iSettingsDlgView.ImgOptJPEGSize;
            }
        }

        public void OnJPEGJPEGQualityChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.ImgOptJPEGJPEGQuality = _iSettingsDlgView.ImgOptJPEGJPEGQuality;
            }
        }

        // ***** Hidden Content  ******************************************************************************
        public void OnHidContPowerPointDiscardCroppedChanged() {
            if( ProcessNotifications() ) {
                // Hidden-content handlers copy their value and nothing else; unlike the resize
                // handlers, they do not refresh enable states.
                _iSettingsModel.HidContPowerPointDiscardCropped = _iSettingsDlgView.HidContPowerPointDiscardCropped;
            }
        }

        public void OnHidContWordDiscardCroppedChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.HidContWordDiscardCropped = _iSettingsDlgView.HidContWordDiscardCropped;
            }
        }

        public void OnHidContExcelDiscardCroppedChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.HidContExcelDiscardCropped = _iSettingsDlgView.HidContExcelDiscardCropped;
            }
        }

        public void OnHidContPowerPointFlattenEmbeddedChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.HidContPowerPointFlattenEmbedded = _iSettingsDlgView.HidContPowerPointFlattenEmbedded;
            }
        }

        public void OnHidContWordFlattenEmbeddedChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.HidContWordFlattenEmbedded = _iSettingsDlgView.HidContWordFlattenEmbedded;
            }
        }

        public void OnHidContExcelFlattenEmbeddedChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.HidContExcelFlattenEmbedded = _iSettingsDlgView.HidContExcelFlattenEmbedded;
            }
        }

        public void OnHidContJPEGRemoveEXIFChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.HidContJPEGRemoveEXIF = _iSettingsDlgView.HidContJPEGRemoveEXIF;
            }
        }

        public void OnHidContPDFDeletePrivateDataChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.HidContPDFDeletePrivateData = _iSettingsDlgView.HidContPDFDeletePrivateData;
            }
        }

        public void OnHidContWordRemove2007CompatibilityChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.HidContWordRemove2007Compatibility = _iSettingsDlgView.HidContWordRemove2007Compatibility;
            }
        }

        /// <summary>
        /// Last handler. A new setting needs both a mapping entry in the constructor and a handler
        /// like this one, or view edits never reach the model.
        /// </summary>
        public void OnHidContExcelCleanExcessCellFormattingChanged() {
            if( ProcessNotifications() ) {
                _iSettingsModel.HidContExcelCleanExcessCellFormatting = _iSettingsDlgView.HidContExcelCleanExcessCellFormatting;
            }
        }
    }
}
