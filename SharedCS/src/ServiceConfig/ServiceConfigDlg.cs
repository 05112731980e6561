/*
 * Lets the user choose whether the service runs as LocalSystem or as a named account with a
 * password, and hands the choice on by raising SaveServiceConfig; it changes no service itself.
 * The presenter drives the form through the IServiceConfig members: the setters fill the fields,
 * ShowWarning reports a failed save, WaitCursor marks blocking work, and Close ends the modal
 * loop. Every text edit and every option switch runs ValidateState. ValidateState either shows a
 * warning and disables Save, or hides the warning and enables Save. LocalSystemAccount should be
 * set before ShowServiceConfigView, because that method reads the option to choose the password
 * placeholder.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SharedCS.ServiceConfig.View;

namespace SharedCS.ServiceConfig {
    /// <summary>
    /// Summary description for ServiceConfigDlg.
    /// </summary>
    public class ServiceConfigDlg : SharedCS.NXForm, IServiceConfig {

        /// <summary>
        /// Set only at construction and read only by the help link handler.
        /// </summary>
        private string _strHelpUrl;

        #region Event definitions

        // save service configuration event
        public delegate void SaveServiceConfigHandler(string userName, string password);
        /// <summary>
        /// Carries either the literal "LocalSystem" with an empty password, or the raw contents of
        /// the user name and password boxes. No value is trimmed or checked again here.
        /// </summary>
        public event SaveServiceConfigHandler SaveServiceConfig;

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created and wired to their handlers in InitializeComponent, so they are null until the
        /// constructor has called it.
        /// </summary>
        private SimpleButton saveConfigButton;
        private SimpleButton cancelConfigButton;
        private CheckEdit checkLocalSystem;
        private CheckEdit checkThisAccount;
        private TextEdit userNameTextEdit;
        private TextEdit passwordTextEdit;
        private TextEdit confirmPasswordTextEdit;
        private LabelControl confirmPasswordLabel;
        private LabelControl passwordLabel;
        private LabelControl warningLabel;
        private LabelControl logOnAsDivider;
        private HyperLinkEdit hyperLinkEdit1;
        private LabelControl labelControl1;

        /// <summary>
        /// InitializeComponent must run before the lines below, which reach into warningLabel. The
        /// warning colour comes from the resource accessor given to the base form.
        /// </summary>
        public ServiceConfigDlg(IResourceAccessor accessor, string strHelpUrl) : base(accessor) {
            InitializeComponent();

            // Holds the single alert icon at index 0, which the warning label draws at its top
            // left beside the text.
            System.Windows.Forms.ImageList imagelist40x40 = new System.Windows.Forms.ImageList();
            imagelist40x40.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            imagelist40x40.Images.Add(SharedCS.Properties.Resources.alert);

            this.warningLabel.Appearance.ImageList = imagelist40x40;
            this.warningLabel.Appearance.ImageIndex = 0;

            this.warningLabel.Appearance.ForeColor = _resourceAccessor.WarningTextColour;

            _strHelpUrl = strHelpUrl;
        }

        #region IServiceConfig Members

        public void ShowServiceConfigView() {
            // When an account is in use, both password boxes get the same fixed placeholder so the
            // match check passes. The real password is never loaded, so saving without retyping
            // passes this text on as the password.
            this.Password = checkLocalSystem.Checked ? "" : "xxxxxxxxxxxxxxxx";

            // Modal: this returns only once the dialog closes, either by Cancel or by the
            // presenter calling Close after a successful save.
            this.ShowDialog();
        }

        /// <summary>
        /// Write-only. Save reads the text box directly, so whatever the user types after this is
        /// set wins.
        /// </summary>
        public string UserName {
            set {
                this.userNameTextEdit.Text = value;
            }
        }

        /// <summary>
        /// Each assignment raises EditValueChanged and so ValidateState. After the second
        /// assignment both boxes are equal, so validation ends without the mismatch warning.
        /// </summary>
        public string Password {
            set {
                this.passwordTextEdit.Text = value;
                this.confirmPasswordTextEdit.Text = value;
            }
        }

        /// <summary>
        /// Both check edits share RadioGroupIndex 0, so checking one unchecks the other; false
        /// selects the account option.
        /// </summary>
        public bool LocalSystemAccount {
            // Checking either box changes checkLocalSystem through the radio group, which raises
            // checkLocalSystem_CheckedChanged when the value actually changes, and so enables or
            // disables the account fields.
            set {
                if(value)
                    checkLocalSystem.Checked = true;
                else
                    checkThisAccount.Checked = true;
            }
        }

        /// <summary>
        /// Cursor.Current applies to the whole application, not just this form.
        /// </summary>
        public bool WaitCursor {
            set {
                if(value)
                    Cursor.Current = Cursors.WaitCursor;
                else
                    Cursor.Current = Cursors.Default;

                // Pumps pending messages so the cursor change is shown before the caller goes on
                // with blocking work on the UI thread.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Values not listed here leave the dialog unchanged.
        /// </summary>
        public void ShowWarning(ServiceConfigWarning warning) {
            // The account tried, as Save sends it.
            string userName = checkLocalSystem.Checked ? "LocalSystem" : userNameTextEdit.Text;
            // The access-denied-for-current-user text names both the tried account and the Windows
            // user running the dialog. The service-account text names only the tried account. The
            // other two messages are fixed texts.
            switch(warning) {
                case ServiceConfigWarning.AccessDeniedCurrentUser:
                    ShowWarning(string.Format(SharedCS.Properties.Resources.ServiceConfigWarningAccessDeniedCurrentUser, userName, Environment.UserName));
                    break;
                case ServiceConfigWarning.AccessDeniedServiceAccount:
                    ShowWarning(string.Format(SharedCS.Properties.Resources.ServiceConfigWarningAccessDeniedServiceAccount, userName));
                    break;
                case ServiceConfigWarning.InvalidAccount:
                    ShowWarning(SharedCS.Properties.Resources.ServiceConfigWarningInvalidAccount);
                    break;
                case ServiceConfigWarning.LogonFailure:
                    ShowWarning(SharedCS.Properties.Resources.ServiceConfigWarningLogonFailure);
                    break;
            }
        }

        /// <summary>
        /// Explicit implementation so the presenter can close the form through the interface
        /// without clashing with Form.Close.
        /// </summary>
        void IServiceConfig.Close() {
            // Closing the form makes the pending ShowDialog call in ShowServiceConfigView return.
            base.Close();
        }

        #endregion IServiceConfig Members

        //
        // UI events
        //
        private void cancelConfigButton_Click(object sender, System.EventArgs e) {
            // The button is also the form's CancelButton and carries DialogResult.Cancel, so
            // pressing Esc closes the dialog too.
            this.Close();
        }

        /// <summary>
        /// LocalSystem always sends the literal account name with an empty password and ignores the
        /// text boxes. With no handler attached, Save does nothing and the dialog stays open.
        /// </summary>
        private void saveConfigButton_Click(object sender, System.EventArgs e) {
            // The presenter may answer through ShowWarning during this call, which leaves Save
            // disabled until the next edit.
            if(this.SaveServiceConfig != null) {
                if(checkLocalSystem.Checked)
                    this.SaveServiceConfig("LocalSystem", "");
                else
                    this.SaveServiceConfig(userNameTextEdit.Text, passwordTextEdit.Text);
            }
        }

        /// <summary>
        /// Raised both by clicking either option and by the LocalSystemAccount setter.
        /// </summary>
        private void checkLocalSystem_CheckedChanged(object sender, System.EventArgs e) {
            // The account fields are editable only when This account is chosen. Revalidate because
            // the rules below apply only in that mode.
            userNameTextEdit.Enabled = passwordLabel.Enabled = confirmPasswordLabel.Enabled = passwordTextEdit.Enabled = confirmPasswordTextEdit.Enabled =
                !checkLocalSystem.Checked;

            ValidateState();
        }

        private void textChanged(object sender, System.EventArgs e) {
            ValidateState();
        }

        private void HideWarning() {
            this.warningLabel.Visible = false;
            this.saveConfigButton.Enabled = true;
        }

        /// <summary>
        /// A shown warning keeps Save disabled until the next ValidateState call clears it, so a
        /// warning from the presenter lasts until the user edits a field or switches option.
        /// </summary>
        private void ShowWarning(string message) {
            this.warningLabel.Text = message;
            this.warningLabel.Visible = true;
            this.saveConfigButton.Enabled = false;
        }

        /// <summary>
        /// A password mismatch is reported before an empty user name. An empty password is accepted
        /// as long as both boxes match.
        /// </summary>
        private void ValidateState() {
            // With LocalSystem checked, the dialog always reaches HideWarning, whatever text the
            // disabled boxes still hold.
            if(!checkLocalSystem.Checked && passwordTextEdit.Text != confirmPasswordTextEdit.Text)
                ShowWarning(SharedCS.Properties.Resources.PasswordsDoNotMatch);
            else if(!checkLocalSystem.Checked && userNameTextEdit.Text == "") {
                ShowWarning(string.Format(SharedCS.Properties.Resources.ServiceConfigWarningInvalidUserName, userNameTextEdit.Text));
            } else {
                HideWarning();
            }
        }
        /// <summary>
        /// A new help provider is created on each click.
        /// </summary>
        private void hyperLinkEdit1_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
            // A null or empty help address makes the link do nothing.
            if (_strHelpUrl != null && _strHelpUrl.Length > 0) {
                HelpDocProvider hp = new HelpDocProvider();
                hp.ShowHelp(_strHelpUrl);

            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Disposes only the designer container; the controls themselves are released by the
            // base form.
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceConfigDlg));
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.confirmPasswordLabel = new DevExpress.XtraEditors.LabelControl();
            this.passwordLabel = new DevExpress.XtraEditors.LabelControl();
            this.confirmPasswordTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.passwordTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.userNameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.checkThisAccount = new DevExpress.XtraEditors.CheckEdit();
            this.checkLocalSystem = new DevExpress.XtraEditors.CheckEdit();
            this.saveConfigButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelConfigButton = new DevExpress.XtraEditors.SimpleButton();
            this.warningLabel = new DevExpress.XtraEditors.LabelControl();
            this.logOnAsDivider = new DevExpress.XtraEditors.LabelControl();
            this.hyperLinkEdit1 = new DevExpress.XtraEditors.HyperLinkEdit();
            ((System.ComponentModel.ISupportInitialize)(this.confirmPasswordTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.passwordTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkThisAccount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLocalSystem.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelControl1.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftTop;
            this.labelControl1.LineOrientation = DevExpress.XtraEditors.LabelLineOrientation.Vertical;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // confirmPasswordLabel
            // 
            resources.ApplyResources(this.confirmPasswordLabel, "confirmPasswordLabel");
            this.confirmPasswordLabel.Name = "confirmPasswordLabel";
            // 
            // passwordLabel
            // 
            resources.ApplyResources(this.passwordLabel, "passwordLabel");
            this.passwordLabel.Name = "passwordLabel";
            // 
            // confirmPasswordTextEdit
            // 
            resources.ApplyResources(this.confirmPasswordTextEdit, "confirmPasswordTextEdit");
            this.confirmPasswordTextEdit.Name = "confirmPasswordTextEdit";
            this.confirmPasswordTextEdit.Properties.UseSystemPasswordChar = true;
            this.confirmPasswordTextEdit.EditValueChanged += new System.EventHandler(this.textChanged);
            // 
            // passwordTextEdit
            // 
            resources.ApplyResources(this.passwordTextEdit, "passwordTextEdit");
            this.passwordTextEdit.Name = "passwordTextEdit";
            this.passwordTextEdit.Properties.UseSystemPasswordChar = true;
            this.passwordTextEdit.EditValueChanged += new System.EventHandler(this.textChanged);
            // 
            // userNameTextEdit
            // 
            resources.ApplyResources(this.userNameTextEdit, "userNameTextEdit");
            this.userNameTextEdit.Name = "userNameTextEdit";
            this.userNameTextEdit.EditValueChanged += new System.EventHandler(this.textChanged);
            // 
            // checkThisAccount
            // 
            resources.ApplyResources(this.checkThisAccount, "checkThisAccount");
            this.checkThisAccount.Name = "checkThisAccount";
            this.checkThisAccount.Properties.Caption = resources.GetString("checkThisAccount.Properties.Caption");
            this.checkThisAccount.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.checkThisAccount.Properties.RadioGroupIndex = 0;
            this.checkThisAccount.TabStop = false;
            // 
            // checkLocalSystem
            // 
            resources.ApplyResources(this.checkLocalSystem, "checkLocalSystem");
            this.checkLocalSystem.Name = "checkLocalSystem";
            this.checkLocalSystem.Properties.Caption = resources.GetString("checkLocalSystem.Properties.Caption");
            this.checkLocalSystem.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.checkLocalSystem.Properties.RadioGroupIndex = 0;
            this.checkLocalSystem.CheckedChanged += new System.EventHandler(this.checkLocalSystem_CheckedChanged);
            // 
            // saveConfigButton
            // 
            resources.ApplyResources(this.saveConfigButton, "saveConfigButton");
            this.saveConfigButton.Name = "saveConfigButton";
            this.saveConfigButton.Click += new System.EventHandler(this.saveConfigButton_Click);
            // 
            // cancelConfigButton
            // 
            resources.ApplyResources(this.cancelConfigButton, "cancelConfigButton");
            this.cancelConfigButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelConfigButton.Name = "cancelConfigButton";
            this.cancelConfigButton.Click += new System.EventHandler(this.cancelConfigButton_Click);
            // 
            // warningLabel
            // 
            this.warningLabel.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.warningLabel.Appearance.Options.UseImageAlign = true;
            this.warningLabel.Appearance.Options.UseTextOptions = true;
            this.warningLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.warningLabel, "warningLabel");
            this.warningLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftTop;
            this.warningLabel.Name = "warningLabel";
            // 
            // logOnAsDivider
            // 
            resources.ApplyResources(this.logOnAsDivider, "logOnAsDivider");
            this.logOnAsDivider.LineVisible = true;
            this.logOnAsDivider.Name = "logOnAsDivider";
            // 
            // hyperLinkEdit1
            // 
            resources.ApplyResources(this.hyperLinkEdit1, "hyperLinkEdit1");
            this.hyperLinkEdit1.Name = "hyperLinkEdit1";
            this.hyperLinkEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.hyperLinkEdit1.Properties.Appearance.Options.UseBackColor = true;
            this.hyperLinkEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hyperLinkEdit1.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.hyperLinkEdit1_OpenLink);
            // 
            // ServiceConfigDlg
            // 
            this.AcceptButton = this.saveConfigButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelConfigButton;
            this.Controls.Add(this.hyperLinkEdit1);
            this.Controls.Add(this.logOnAsDivider);
            this.Controls.Add(this.confirmPasswordLabel);
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.saveConfigButton);
            this.Controls.Add(this.confirmPasswordTextEdit);
            this.Controls.Add(this.cancelConfigButton);
            this.Controls.Add(this.passwordTextEdit);
            this.Controls.Add(this.userNameTextEdit);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.checkThisAccount);
            this.Controls.Add(this.checkLocalSystem);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServiceConfigDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.confirmPasswordTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.passwordTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkThisAccount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLocalSystem.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
