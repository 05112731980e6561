/*
 * Builds the licence dialog, its model and its presenter from the injected providers and wires
 * them together. Checkbox changes go from the view to the presenter, and the presenter's first-run
 * verdict goes to the model, which stores agreement in config or exits the application.
 */
using SharedCS.Configuration;
using SharedCS.LicenceDialog.Model;

namespace SharedCS.LicenceDialog
{
    public class LicenceDialogMVP
    {
        #region Class Props
        
        private Presenter.Licence _licencePresenter;

        private LicenceDialog _licenceDlg;
        private LicenceModel _model;

        #endregion

        #region Class Methods

        public LicenceDialogMVP(ILicenceProvider iLicenceProvider, IResourceAccessor iResourceAccessor, IConfigWrapper iConfigWrapper)
        {
            this._licenceDlg = new LicenceDialog(iResourceAccessor);
            this._model = new LicenceModel(iLicenceProvider, iConfigWrapper);
            this._licencePresenter = new Presenter.Licence(_licenceDlg, _model, iResourceAccessor);

            // Without this subscription the button caption would not switch between continue and
            // exit text as the box is ticked.
            _licenceDlg.UserAgreedLicence += _licencePresenter.OnUserChangesLicence;
            _licencePresenter.FirstRunLicenceAgreed += _model.OnFirstRunLicenceAgreed;

        }     
        
        /// <summary>
        /// Display the licence.
        /// </summary>
        public void OnShowLicence() 
        {
            this._licencePresenter.OnLicence();
        }

        /// <summary>
        /// Opens the dialog only when no agreement is stored in config; otherwise it returns at
        /// once.
        /// </summary>
        public void OnGetConfirmedLicenceAgreement() 
        {
            this._licencePresenter.OnGetConfirmedLicenceAgreement();
        }
        #endregion
    }
}
