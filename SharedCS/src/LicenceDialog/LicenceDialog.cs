/*
 * Shows licence RTF text read-only in a modal window, with an optional agree checkbox whose
 * changes are passed to subscribers of UserAgreedLicence. Callers set the checkbox visibility and
 * button caption before ShowLicenceView, which blocks until the form closes;
 * AgreementCheckboxChecked then gives the final answer.
 */
using System;
using System.Windows.Forms;

using SharedCS.LicenceDialog.View;

namespace SharedCS.LicenceDialog
{
    public partial class LicenceDialog : NXForm, ILicence
    {

        #region Events

        public delegate void UserAgreedLicenceDelegate(bool agreedLicence);
        public event UserAgreedLicenceDelegate UserAgreedLicence;

        #endregion


        #region Constructors / Destructors


        public LicenceDialog(IResourceAccessor iResourceAccessor) : base(iResourceAccessor)
        {
            InitializeComponent();
        }


        #endregion




        #region Functions

        public void ShowLicenceView(string dialogTitle, string licenceText)
        {
            licenceRichEditControl.RtfText = licenceText;
            this.Text = dialogTitle;
            // ShowDialog blocks until the form closes; the close button's DialogResult is Cancel,
            // so clicking it ends the modal loop even apart from the Click handler.
            this.ShowDialog();
            return;
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
            return;
        }

        #endregion

        #region Properties
        public bool AgreementCheckboxVisible
        {
            set { this.checkEditAgreeLicence.Visible = value; }
        }

        public string OKButtonText
        {
            set { closeButton.Text = value; }
        }
        #endregion

        private void checkEditAgreeLicence_CheckedChanged(object sender, EventArgs e)
        {
            // Raised on every toggle, not only on close, so listeners can change the button
            // caption while the dialog is open.
            if( UserAgreedLicence != null )
                UserAgreedLicence(this.checkEditAgreeLicence.Checked);
            return;
        }
        public bool AgreementCheckboxChecked { get { return this.checkEditAgreeLicence.Checked;  } }
    }
}
