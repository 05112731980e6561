namespace SharedCS.LicenceDialog {
    partial class LicenceDialog {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenceDialog));
            this.licenceRichEditControl = new DevExpress.XtraRichEdit.RichEditControl();
            this.closeButton = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditAgreeLicence = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAgreeLicence.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // licenceRichEditControl
            // 
            this.licenceRichEditControl.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            resources.ApplyResources(this.licenceRichEditControl, "licenceRichEditControl");
            this.licenceRichEditControl.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            this.licenceRichEditControl.Name = "licenceRichEditControl";
            this.licenceRichEditControl.Options.HorizontalScrollbar.Visibility = DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
            this.licenceRichEditControl.ReadOnly = true;
            this.licenceRichEditControl.ShowCaretInReadOnly = false;
            this.licenceRichEditControl.Views.SimpleView.Padding = new System.Windows.Forms.Padding(15, 4, 15, 0);
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Name = "closeButton";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // checkEditAgreeLicence
            // 
            resources.ApplyResources(this.checkEditAgreeLicence, "checkEditAgreeLicence");
            this.checkEditAgreeLicence.Name = "checkEditAgreeLicence";
            this.checkEditAgreeLicence.Properties.Caption = resources.GetString("checkEditAgreeLicence.Properties.Caption");
            this.checkEditAgreeLicence.CheckedChanged += new System.EventHandler(this.checkEditAgreeLicence_CheckedChanged);
            // 
            // LicenceDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkEditAgreeLicence);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.licenceRichEditControl);
            this.Name = "LicenceDialog";
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAgreeLicence.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraRichEdit.RichEditControl licenceRichEditControl;
        private DevExpress.XtraEditors.SimpleButton closeButton;
        private DevExpress.XtraEditors.CheckEdit checkEditAgreeLicence;
    }
}
