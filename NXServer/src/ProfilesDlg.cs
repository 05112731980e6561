using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SharedCS;
using SharedCS.Settings;

namespace NXServer
{
    /// <summary>
    /// Lists the default and the saved profiles of one kind, with buttons to make a new profile,
    /// edit (and so rename) one, view the default one, and delete a saved one.
    /// </summary>
    public class ProfilesDlg : NXForm
    {
        /// <summary>
        /// Supplies the saved profile names; the default profile is never among them and is added
        /// in front by Reload.
        /// </summary>
        private readonly IProfileChooser _profiles;
        private readonly ProfileNameIdPair _defaultProfile;
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill };
        private readonly SimpleButton _deleteButton = new SimpleButton { Text = "Delete" };

        public ProfilesDlg(IResourceAccessor resourceAccessor, string title, IProfileChooser profiles, ProfileNameIdPair defaultProfile,
                           Action<string> edit, Action<string> delete) : base(resourceAccessor)
        {
            _profiles = profiles;
            _defaultProfile = defaultProfile;
            Text = title;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(420, 300);

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40 };
            SimpleButton newButton = new SimpleButton { Text = "New..." };
            SimpleButton editButton = new SimpleButton { Text = "Edit..." };
            SimpleButton closeButton = new SimpleButton { Text = "Close" };
            // New passes an empty name to the edit callback. The list is rebuilt after the
            // callback returns, so any profile saved there shows up.
            newButton.Click += (s, e) => { edit(string.Empty); Reload(); };
            editButton.Click += (s, e) => { if (Selected != null) { edit(Selected.Name); Reload(); } };
            _deleteButton.Click += (s, e) => { if (Selected != null && Selected.ID != null) { delete(Selected.ID.ToString()); Reload(); } };
            closeButton.Click += (s, e) => Close();
            // A double-click goes through the Edit button, so it gets the same null check.
            _list.DoubleClick += (s, e) => editButton.PerformClick();
            // Only entries with an ID can be deleted, so the button stays disabled for entries
            // that have none.
            _list.SelectedIndexChanged += (s, e) => _deleteButton.Enabled = Selected != null && Selected.ID != null;
            buttons.Controls.AddRange(new Control[] { newButton, editButton, _deleteButton, closeButton });

            Controls.Add(_list);
            Controls.Add(buttons);
            Reload();
        }

        private ProfileNameIdPair Selected { get { return _list.SelectedItem as ProfileNameIdPair; } }

        private void Reload()
        {
            List<ProfileNameIdPair> names = _profiles.ProfileNames;
            // The default profile always sits at index 0, above the saved ones.
            names.Insert(0, _defaultProfile);
            _list.DataSource = names;
            // This is checked again here because rebinding changes the selection and the button
            // must match the new one.
            _deleteButton.Enabled = Selected != null && Selected.ID != null;
        }
    }
}
