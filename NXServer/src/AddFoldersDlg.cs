/*
 * A dialog that takes folder paths, typed or pasted one a line, and hands them to a presenter.
 * Every text change raises FoldersChanged, and the presenter answers through OKEnabled. OK raises
 * OkClicked before closing, so its handler can still read GetFolders.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SharedCS;
using SharedCS.Locations.View;

namespace NXServer
{
    /// <summary>
    /// Takes several folders at once, one a line, as typed or pasted.
    /// </summary>
    public class AddFoldersDlg : NXForm, IAddMultipleLocations
    {
        public event Action FoldersChanged;
        public event Action OkClicked;

        private readonly TextBox _folders = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, AcceptsReturn = true };
        private readonly SimpleButton _okButton = new SimpleButton { Text = "OK" };

        public AddFoldersDlg(IResourceAccessor resourceAccessor) : base(resourceAccessor)
        {
            Text = "Add Folders";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(480, 300);
            Label help = new Label { Text = "Enter the folders to add, one on each line:", Dock = DockStyle.Top };
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 40 };
            SimpleButton cancelButton = new SimpleButton { Text = "Cancel" };
            cancelButton.Click += (s, e) => Close();
            // OkClicked runs before Close, while the text box still holds the entries; Cancel
            // closes without raising anything.
            _okButton.Click += (s, e) => { OkClicked?.Invoke(); Close(); };
            _folders.TextChanged += (s, e) => FoldersChanged?.Invoke();
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(_okButton);
            Controls.Add(_folders);
            Controls.Add(help);
            Controls.Add(buttons);
        }

        public void ShowView() { ShowDialog(); }

        public bool OKEnabled { set { _okButton.Enabled = value; } }

        /// <summary>
        /// Splits on '\n' alone, so a line typed as C:\a and ended with Enter comes back as
        /// "C:\a\r", and a blank line comes back as an empty string; the pieces reach the caller
        /// unchanged.
        /// </summary>
        public string[] GetFolders() { return _folders.Text.Split('\n'); }
    }
}
