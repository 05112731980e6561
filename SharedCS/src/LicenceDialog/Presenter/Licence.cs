/*
 * Sits between the licence view and model and runs two flows. One is a plain display with a close
 * caption. The other is a first-run check that shows the checkbox, blocks on the modal view, then
 * reports the checkbox state through FirstRunLicenceAgreed. While the dialog is open,
 * OnUserChangesLicence switches the button caption.
 */
namespace SharedCS.LicenceDialog.Presenter
{
    class Licence
    {

        #region Events

        public delegate void FirstRunLicenceAgreedDelegate(bool agreed);
        public event FirstRunLicenceAgreedDelegate FirstRunLicenceAgreed;

        #endregion

        #region Class Props
        View.ILicence _iLicenceView;
        Model.ILicence _iLicenceModel;
        IResourceAccessor _iResourceAccessor;

        #endregion

        #region Class Methods

        public Licence(View.ILicence view, Model.ILicence model, IResourceAccessor iResourceAccessor)
        {
            this._iLicenceView = view;
            this._iLicenceModel = model;
            this._iResourceAccessor = iResourceAccessor;

            // Hidden by default so the view starts in plain display mode.
            this._iLicenceView.AgreementCheckboxVisible = false;
        }
        #endregion


        #region OnHandlers

        public void OnLicence()
        {
            this._iLicenceView.AgreementCheckboxVisible = false;
            this._iLicenceView.OKButtonText = _iResourceAccessor.LicenceDialogClose;
            this._iLicenceView.ShowLicenceView(_iLicenceModel.LicenceWindowTitle, _iLicenceModel.LicenceRTFText);
            return; 
        }

        public void OnGetConfirmedLicenceAgreement()
        {

            //If this is the first run, the user must agree to the licence
            if(this._iLicenceModel.FirstRunLicenceAgreed) {
                // Agreement already stored in config skips the dialog, and FirstRunLicenceAgreed
                // is not raised.
                return;
            }

            this._iLicenceView.AgreementCheckboxVisible = true;
            this._iLicenceView.OKButtonText = this._iResourceAccessor.LicenceDialogExit;
            this._iLicenceView.ShowLicenceView(_iLicenceModel.LicenceWindowTitle, _iLicenceModel.LicenceRTFText);
            // Reached only after the modal view closes, so the checkbox state read here is the
            // user's final choice; with no subscriber nothing is recorded.
            if (this.FirstRunLicenceAgreed != null) {
                this.FirstRunLicenceAgreed(this._iLicenceView.AgreementCheckboxChecked);
            }
            return;
        }

        /// <param name="agreeChecked">Whether the user has checked the "agree" checkbox</param>
        public void OnUserChangesLicence(bool agreeChecked)
        {
            // Ticked gives the continue caption, unticked the exit caption, matching what happens
            // on close: an unticked box makes the model exit the application.
            this._iLicenceView.OKButtonText = agreeChecked ? this._iResourceAccessor.LicenceDialogContinue : this._iResourceAccessor.LicenceDialogExit;
            return;
        }
        #endregion




    }
}
