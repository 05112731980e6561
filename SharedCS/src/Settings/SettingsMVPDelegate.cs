/*
 * Forwards the events of a settings dialog view to a DetailedSettings presenter for the length of
 * one OnChangeSettings call. The presenter is built lazily from the view and model given to the
 * constructor, and is then kept for the life of the instance. Each OnChangeSettings call
 * subscribes the presenter's handlers to the view, passes the profile name to the presenter, and
 * then removes the same handlers, so setup and teardown run as a pair around the presenter call.
 * The view's cancel event is routed through this class and raised again as its own
 * SettingsDlgCancelled event, so callers can react to a cancel without knowing the presenter. With
 * a null view every step is skipped and the class does nothing.
 */
using System.Windows.Forms;

namespace SharedCS.Settings
{
    /// <summary>
    /// Connects the dialog's events to its presenter only while OnChangeSettings runs, then
    /// disconnects them so the next call starts clean.
    /// </summary>
    public class SettingsMVPDelegate 
    { 
        /// <summary>
        /// Set only in the constructor, and read once, when the presenter is first built and
        /// receives it.
        /// </summary>
        private SettingsModel _model;
        private IResourceAccessor _accessor;

        /// <summary>
        /// No argument is checked. A null view makes every later call a no-op, while a null model
        /// is passed on to the presenter as it is.
        /// </summary>
        public SettingsMVPDelegate(ISettingsDlg settingsDlgView, SettingsModel model, IResourceAccessor accessor)
        {
            _settingsDlg = settingsDlgView; 
            _model = model;
            _accessor = accessor; 
        }

        /// <summary>
        /// Parameterless, matching OnSettingsDlgCancelled. It is declared here so that subscribers
        /// to this class need not refer to SettingsViewEventTypes.
        /// </summary>
        public delegate void SettingsDlgCancelledHandler();
                
        /// <summary>
        /// Raised only from OnSettingsDlgCancelled. The view can reach that method only between the
        /// subscribe and unsubscribe steps inside OnChangeSettings.
        /// </summary>
        public event SettingsDlgCancelledHandler SettingsDlgCancelled;
        /// <summary>
        /// Built once per instance, over this instance's view and model.
        /// </summary>
        DetailedSettings _settingsDlgPresenter = null;        
        /// <summary>
        /// When this is null, InitialiseSettingsDialog, DeinitialiseSettingsDialog and the
        /// presenter call in OnChangeSettings all skip their work, because the presenter is then
        /// never built.
        /// </summary>
        private ISettingsDlg _settingsDlg = null;

        /// <summary>
        /// Subscribes one handler per view event: the cancel event goes to this class and all the
        /// rest go to the presenter. It must be followed by DeinitialiseSettingsDialog before it
        /// runs again, as OnChangeSettings does.
        /// </summary>
        private void InitialiseSettingsDialog()
        {
            // Without a view there is nothing to present, so no presenter is built.
            if (_settingsDlg == null)
                return;

            // The presenter is reused on later calls rather than rebuilt. Removal in
            // DeinitialiseSettingsDialog matches delegates by target object as well as by method,
            // so putting in a new presenter between the two calls would leave the old presenter's
            // handlers attached.
            if (_settingsDlgPresenter == null)
                _settingsDlgPresenter = new DetailedSettings(_settingsDlg, _model);

            // Only the cancel event goes through this class, so it can be raised again to this
            // class's own subscribers; every other event goes straight to the presenter.
            _settingsDlg.SettingsDlgCancelled += new SettingsViewEventTypes.SettingsDlgCancelledHandler(OnSettingsDlgCancelled);
            // Each += adds another subscription, so calling this twice without
            // DeinitialiseSettingsDialog in between would make every handler fire twice.
            _settingsDlg.OKButtonClicked += new SettingsViewEventTypes.SettingsOKButtonClickedHandler(_settingsDlgPresenter.OnOKButtonClicked);
            
            // The image events follow a fixed pattern per format, and DeinitialiseSettingsDialog
            // lists them in the same order. Keep both lists in step when adding a setting, so that
            // they can be compared line by line.
            _settingsDlg.PowerPointResizeImagesCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPowerPointResizeImagesCheckboxClicked);
            _settingsDlg.WordResizeImagesCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnWordResizeImagesCheckboxClicked);
            _settingsDlg.ExcelResizeImagesCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnExcelResizeImagesCheckboxClicked);            
            _settingsDlg.PowerPointImageSizeChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPowerPointImageSizeChanged);            
            _settingsDlg.WordImageSizeChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnWordImageSizeChanged);            
            _settingsDlg.ExcelImageSizeChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnExcelImageSizeChanged);                        
            _settingsDlg.PowerPointJPEGQualityChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPowerPointJPEGQualityChanged);            
            _settingsDlg.WordJPEGQualityChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnWordJPEGQualityChanged);            
            _settingsDlg.ExcelJPEGQualityChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnExcelJPEGQualityChanged);            
            // Slide masters exist only as a PowerPoint event, so this line has no Word or Excel
            // counterpart.
            _settingsDlg.PowerPointSlideMastersChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPowerPointSlideMastersChanged);                        
            _settingsDlg.PowerPointAllowQuantCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPowerPointAllowQuantCheckboxClicked);            
            _settingsDlg.WordAllowQuantCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnWordAllowQuantCheckboxClicked);            
            _settingsDlg.ExcelAllowQuantCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnExcelAllowQuantCheckboxClicked);                        
            _settingsDlg.PowerPointAllowJPEGCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPowerPointAllowJPEGCheckboxClicked);            
            _settingsDlg.WordAllowJPEGCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnWordAllowJPEGCheckboxClicked);            
            _settingsDlg.ExcelAllowJPEGCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnExcelAllowJPEGCheckboxClicked);                        
            // For PDF, only allow-JPEG, resize, image size, JPEG quality and font subsetting are
            // wired here. There is no allow-quantisation event for PDF.
            _settingsDlg.PDFAllowJPEGCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPDFAllowJPEGCheckboxClicked);            
            _settingsDlg.PDFResizeImagesCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPDFResizeImagesCheckboxClicked);            
            _settingsDlg.PDFImageSizeChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPDFImageSizeChanged);            
            _settingsDlg.PDFJPEGQualityChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPDFJPEGQualityChanged);            
            // The event name ends in CheckboxClicked, but the handler is OnPDFSubsetFontsChanged.
            // The matching removal must name this exact handler, or the subscription stays.
            _settingsDlg.PDFSubsetFontsCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPDFSubsetFontsChanged);                        
            // The JPEG format wires only resize, image size and quality. It has no allow-JPEG or
            // allow-quantisation event.
            _settingsDlg.JPEGResizeImagesCheckboxClicked += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnJPEGResizeImagesCheckboxClicked);            
            _settingsDlg.JPEGImageSizeChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnJPEGImageSizeChanged);            
            _settingsDlg.JPEGJPEGQualityChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnJPEGJPEGQualityChanged);                                         
            // Each HidCont event goes to the presenter handler of the same name with an On prefix.
            // Unlike the image events above, not every format has every one of these options.
            _settingsDlg.HidContPowerPointDiscardCroppedChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContPowerPointDiscardCroppedChanged);            
            _settingsDlg.HidContWordDiscardCroppedChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContWordDiscardCroppedChanged);            
            _settingsDlg.HidContExcelDiscardCroppedChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContExcelDiscardCroppedChanged);                                    
            _settingsDlg.HidContPowerPointFlattenEmbeddedChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContPowerPointFlattenEmbeddedChanged);            
            _settingsDlg.HidContWordFlattenEmbeddedChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContWordFlattenEmbeddedChanged);            
            _settingsDlg.HidContExcelFlattenEmbeddedChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContExcelFlattenEmbeddedChanged);                        
            _settingsDlg.HidContJPEGRemoveEXIFChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContJPEGRemoveEXIFChanged);                        
            _settingsDlg.HidContPDFDeletePrivateDataChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContPDFDeletePrivateDataChanged);                        
            _settingsDlg.HidContWordRemove2007CompatibilityChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContWordRemove2007CompatibilityChanged);                        
            _settingsDlg.HidContExcelCleanExcessCellFormattingChanged += new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContExcelCleanExcessCellFormattingChanged);                        
            // Unlike the other presenter events, the profile name event uses its own delegate
            // type, SettingsDlgProfileNameChangedHandler. Delegate equality also compares types,
            // so its removal must build that same type.
            _settingsDlg.SettingsDlgProfileNameChanged += new SettingsViewEventTypes.SettingsDlgProfileNameChangedHandler(_settingsDlgPresenter.OnSettingsViewProfileNameChanged);                        
        }

        /// <summary>
        /// Must list exactly the same events and handlers as InitialiseSettingsDialog. Any event
        /// left out here stays subscribed after the call and adds up on the next call.
        /// </summary>
        private void DeinitialiseSettingsDialog()
        {
            // Relies on InitialiseSettingsDialog having already run for the same non-null view,
            // which built the presenter. Every removal below reads _settingsDlgPresenter to build
            // its delegate.
            if (_settingsDlg == null)
                return;
            // A newly built delegate removes the earlier one because delegates compare equal when
            // their target and method match.
            _settingsDlg.SettingsDlgCancelled -= new SettingsViewEventTypes.SettingsDlgCancelledHandler(OnSettingsDlgCancelled);
            // Each removal builds a delegate of the same type, over the same target and method, as
            // the matching subscription. Changing the type or method in only one of the two
            // methods breaks the match.
            _settingsDlg.OKButtonClicked -= new SettingsViewEventTypes.SettingsOKButtonClickedHandler(_settingsDlgPresenter.OnOKButtonClicked);
            
            _settingsDlg.PowerPointResizeImagesCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPowerPointResizeImagesCheckboxClicked);
            _settingsDlg.WordResizeImagesCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnWordResizeImagesCheckboxClicked);
            _settingsDlg.ExcelResizeImagesCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnExcelResizeImagesCheckboxClicked);            
            _settingsDlg.PowerPointImageSizeChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPowerPointImageSizeChanged);            
            _settingsDlg.WordImageSizeChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnWordImageSizeChanged);            
            _settingsDlg.ExcelImageSizeChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnExcelImageSizeChanged);                        
            _settingsDlg.PowerPointJPEGQualityChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPowerPointJPEGQualityChanged);            
            _settingsDlg.WordJPEGQualityChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnWordJPEGQualityChanged);            
            _settingsDlg.ExcelJPEGQualityChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnExcelJPEGQualityChanged);            
            _settingsDlg.PowerPointSlideMastersChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPowerPointSlideMastersChanged);                        
            _settingsDlg.PowerPointAllowQuantCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPowerPointAllowQuantCheckboxClicked);            
            _settingsDlg.WordAllowQuantCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnWordAllowQuantCheckboxClicked);            
            _settingsDlg.ExcelAllowQuantCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnExcelAllowQuantCheckboxClicked);                        
            _settingsDlg.PowerPointAllowJPEGCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPowerPointAllowJPEGCheckboxClicked);            
            _settingsDlg.WordAllowJPEGCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnWordAllowJPEGCheckboxClicked);            
            _settingsDlg.ExcelAllowJPEGCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnExcelAllowJPEGCheckboxClicked);                        
            _settingsDlg.PDFAllowJPEGCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPDFAllowJPEGCheckboxClicked);            
            _settingsDlg.PDFResizeImagesCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPDFResizeImagesCheckboxClicked);            
            _settingsDlg.PDFImageSizeChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPDFImageSizeChanged);            
            _settingsDlg.PDFJPEGQualityChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPDFJPEGQualityChanged);            
            _settingsDlg.PDFSubsetFontsCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnPDFSubsetFontsChanged);                        
            _settingsDlg.JPEGResizeImagesCheckboxClicked -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnJPEGResizeImagesCheckboxClicked);            
            _settingsDlg.JPEGImageSizeChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnJPEGImageSizeChanged);            
            _settingsDlg.JPEGJPEGQualityChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnJPEGJPEGQualityChanged);                                         
            _settingsDlg.HidContPowerPointDiscardCroppedChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContPowerPointDiscardCroppedChanged);            
            _settingsDlg.HidContWordDiscardCroppedChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContWordDiscardCroppedChanged);            
            _settingsDlg.HidContExcelDiscardCroppedChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContExcelDiscardCroppedChanged);                                    
            _settingsDlg.HidContPowerPointFlattenEmbeddedChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContPowerPointFlattenEmbeddedChanged);            
            _settingsDlg.HidContWordFlattenEmbeddedChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContWordFlattenEmbeddedChanged);            
            _settingsDlg.HidContExcelFlattenEmbeddedChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContExcelFlattenEmbeddedChanged);                        
            _settingsDlg.HidContJPEGRemoveEXIFChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContJPEGRemoveEXIFChanged);                        
            _settingsDlg.HidContPDFDeletePrivateDataChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContPDFDeletePrivateDataChanged);                        
            _settingsDlg.HidContWordRemove2007CompatibilityChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContWordRemove2007CompatibilityChanged);                        
            _settingsDlg.HidContExcelCleanExcessCellFormattingChanged -= new SettingsViewEventTypes.SettingsEventNotification(_settingsDlgPresenter.OnHidContExcelCleanExcessCellFormattingChanged);                        
            _settingsDlg.SettingsDlgProfileNameChanged -= new SettingsViewEventTypes.SettingsDlgProfileNameChangedHandler(_settingsDlgPresenter.OnSettingsViewProfileNameChanged);                        
        }

        /// <summary>
        /// Does nothing when no one has subscribed to SettingsDlgCancelled.
        /// </summary>
        private void OnSettingsDlgCancelled()
        {
            // A field-like event with no subscribers is null, and invoking it would throw a
            // NullReferenceException, so this test is required.
            if (SettingsDlgCancelled != null)            
                SettingsDlgCancelled();            
        }
       
        /// <summary>
        /// Subscribes, runs the presenter, then unsubscribes. Events the dialog raises after this
        /// returns reach no handler here.
        /// </summary>
        public void OnChangeSettings(string profileName)
        {            
            // Subscribing first makes the presenter's handlers and the cancel forwarding live
            // during the presenter call below, so events the view raises inside that call reach
            // them.
            InitialiseSettingsDialog();
            // This is null only when the view is null, because InitialiseSettingsDialog builds the
            // presenter on its first run for any non-null view.
            if (_settingsDlgPresenter != null)
                _settingsDlgPresenter.OnChangeSettings(profileName);
            // Removes each subscription made above. A second OnChangeSettings call then subscribes
            // each handler once, not twice.
            DeinitialiseSettingsDialog();
        }
    }
}
