/*
 * Shows a name and key entry form and passes the trimmed pair to the presenter through
 * RegisterClicked. Register does not close the form: the presenter calls CloseDialog or
 * UpdateWarning as it sees fit. Cancel raises CancelClicked and closes at once. The title, top
 * text, help link and information text are all set from outside.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SharedCS;
using SharedCS.RegistrationEntry.View;

namespace NXServer
{
    /// <summary>
    /// The registration entry dialog: a name and a key, sent to the presenter on Register. An empty
    /// field is refused here and never reaches the presenter.
    /// </summary>
    public class EnterRegistrationDlg : NXForm, IEnterRegistration
    {
        public delegate void RegisterClickedHandler(string name, string code);
        public event RegisterClickedHandler RegisterClicked;
        public event Action CancelClicked;

        public const string EmptyFieldWarning = "Please enter both your name and your registration key.";

        private readonly Label _topLabel = new Label();
        private readonly Label _informationLabel = new Label();
        private readonly LinkLabel _helpLink = new LinkLabel();
        private readonly TextEdit _nameEdit = new TextEdit();
        private readonly TextEdit _codeEdit = new TextEdit();
        private readonly Label _warningLabel = new Label();
        private readonly SimpleButton _registerButton = new SimpleButton();

        public EnterRegistrationDlg(IResourceAccessor resourceAccessor) : base(resourceAccessor)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(440, 320);

            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Fill, Padding = new Padding(12), WrapContents = false };
            _informationLabel.Text = "The key is in the e-mail you received when you bought the product.";
            _warningLabel.ForeColor = resourceAccessor.WarningTextColour;
            // The three labels get a fixed size of 410 by 40 with AutoSize off, so long text wraps
            // onto a second line instead of widening the panel.
            foreach (Label label in new Label[] { _topLabel, _informationLabel, _warningLabel })
            {
                label.AutoSize = false;
                label.Size = new System.Drawing.Size(410, 40);
            }
            _nameEdit.Width = _codeEdit.Width = 410;
            _helpLink.AutoSize = true;
            // The link's own text is what HelpDocProvider is asked to show, so SetHyperlinkText
            // sets both the caption and the target.
            _helpLink.LinkClicked += (s, e) => new HelpDocProvider().ShowHelp(_helpLink.Text);
            panel.Controls.AddRange(new Control[] { _topLabel, new LabelControl { Text = "Name:", AutoSize = true }, _nameEdit,
                new LabelControl { Text = "Registration key:", AutoSize = true }, _codeEdit, _informationLabel, _helpLink, _warningLabel });

            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 40 };
            // As the form's CancelButton this also answers Escape, which goes through the same
            // Click handler and so raises CancelClicked too.
            SimpleButton cancelButton = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancelButton.Click += (s, e) => { CancelClicked?.Invoke(); Close(); };
            _registerButton.Text = "Register";
            _registerButton.Click += OnRegisterClick;
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(_registerButton);
            // Enter in either field clicks Register.
            AcceptButton = _registerButton;
            CancelButton = cancelButton;

            Controls.Add(panel);
            Controls.Add(buttons);
        }

        private void OnRegisterClick(object sender, EventArgs e)
        {
            // Trimming first means a field holding only spaces counts as empty, and "  Ann  " is
            // sent as "Ann".
            string name = _nameEdit.Text.Trim();
            string code = _codeEdit.Text.Trim();
            if (name.Length == 0 || code.Length == 0)
            {
                // The warning is shown here and the handler returns, so the presenter never gets
                // an empty name or key.
                UpdateWarning(EmptyFieldWarning, string.Empty);
                return;
            }
            RegisterClicked?.Invoke(name, code);
        }

        public void ShowEnterRegistrationView() { ShowDialog(); }

        public void CloseDialog() { Close(); }

        public void UpdateWarning(string msg, string url) { _warningLabel.Text = msg; }

        public void SetTitleText(string text) { Text = text; }

        public void SetTopText(string text) { _topLabel.Text = text; }

        public void SetHyperlinkVisibility(bool isVisible) { _helpLink.Visible = isVisible; }

        public void SetHyperlinkText(string text) { _helpLink.Text = text; }

        public void SetInformationTextVisibility(bool isVisible) { _informationLabel.Visible = isVisible; }
    }
}
