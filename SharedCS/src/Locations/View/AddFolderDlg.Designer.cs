namespace SharedCS.Locations.View
{
    partial class AddFolderDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddFolderDlg));
            this.saveLocationButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelLocationButton = new DevExpress.XtraEditors.SimpleButton();
            this.addLocationFolderView = new LogicNP.FolderViewControl.FolderView();
            this.warningLabel = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.settingsCombo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.settingsEditButton = new DevExpress.XtraEditors.SimpleButton();
            this.fileTypesEditButton = new DevExpress.XtraEditors.SimpleButton();
            this.filesToIncludeCombo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.optimizationSettingsLabel = new DevExpress.XtraEditors.LabelControl();
            this.filesToIncludeLabel = new DevExpress.XtraEditors.LabelControl();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.settingsCombo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filesToIncludeCombo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // saveLocationButton
            // 
            resources.ApplyResources(this.saveLocationButton, "saveLocationButton");
            this.saveLocationButton.Name = "saveLocationButton";
            this.saveLocationButton.Click += new System.EventHandler(this.saveLocationButton_Click);
            // 
            // cancelLocationButton
            // 
            resources.ApplyResources(this.cancelLocationButton, "cancelLocationButton");
            this.cancelLocationButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelLocationButton.Name = "cancelLocationButton";
            this.cancelLocationButton.Click += new System.EventHandler(this.cancelLocationButton_Click);
            // 
            // addLocationFolderView
            // 
            resources.ApplyResources(this.addLocationFolderView, "addLocationFolderView");
            this.addLocationFolderView.Name = "addLocationFolderView";
            this.addLocationFolderView.AfterSelect += new LogicNP.FolderViewControl.AfterSelectHandler(this.addLocationFolderView_AfterSelect);
            this.addLocationFolderView.BeforeShellCommandExecute += new LogicNP.FolderViewControl.BeforeShellCommandExecuteHandler(this.addLocationFolderView_BeforeShellCommandExecute);
            this.addLocationFolderView.FolderViewDragStart += new LogicNP.FolderViewControl.FolderViewDragStartEventHandler(this.addLocationFolderView_FolderViewDragStart);
            this.addLocationFolderView.FolderViewDragOver += new LogicNP.FolderViewControl.FolderViewDragOverEventHandler(this.addLocationFolderView_FolderViewDragOver);
            this.addLocationFolderView.FolderViewDragDrop += new LogicNP.FolderViewControl.FolderViewDragDropEventHandler(this.addLocationFolderView_FolderViewDragDrop);
            this.addLocationFolderView.PopupContextMenu += new LogicNP.FolderViewControl.PopupContextMenuEventHandler(this.addLocationFolderView_PopupContextMenu);
            // 
            // warningLabel
            // 
            resources.ApplyResources(this.warningLabel, "warningLabel");
            this.warningLabel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.warningLabel.Appearance.Options.UseImageAlign = true;
            this.warningLabel.Appearance.Options.UseTextOptions = true;
            this.warningLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.warningLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.warningLabel.Name = "warningLabel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.settingsCombo, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.settingsEditButton, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.fileTypesEditButton, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.filesToIncludeCombo, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.optimizationSettingsLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.filesToIncludeLabel, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // settingsCombo
            // 
            resources.ApplyResources(this.settingsCombo, "settingsCombo");
            this.settingsCombo.Name = "settingsCombo";
            this.settingsCombo.Properties.AutoHeight = ((bool)(resources.GetObject("settingsCombo.Properties.AutoHeight")));
            this.settingsCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("settingsCombo.Properties.Buttons"))))});
            this.settingsCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.settingsCombo.SelectedIndexChanged += new System.EventHandler(this.optimizationSettingsCombo_SelectedIndexChanged);
            this.settingsCombo.DrawItem += OnDrawComboBoxItem;
            // 
            // settingsEditButton
            // 
            resources.ApplyResources(this.settingsEditButton, "settingsEditButton");
            this.settingsEditButton.Name = "settingsEditButton";
            this.settingsEditButton.Click += new System.EventHandler(this.settingsEditButton_Click);
            // 
            // fileTypesEditButton
            // 
            resources.ApplyResources(this.fileTypesEditButton, "fileTypesEditButton");
            this.fileTypesEditButton.Name = "fileTypesEditButton";
            this.fileTypesEditButton.Click += new System.EventHandler(this.fileTypesEditButton_Click);
            // 
            // filesToIncludeCombo
            // 
            resources.ApplyResources(this.filesToIncludeCombo, "filesToIncludeCombo");
            this.filesToIncludeCombo.Name = "filesToIncludeCombo";
            this.filesToIncludeCombo.Properties.AutoHeight = ((bool)(resources.GetObject("filesToIncludeCombo.Properties.AutoHeight")));
            this.filesToIncludeCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("filesToIncludeCombo.Properties.Buttons"))))});
            this.filesToIncludeCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.filesToIncludeCombo.SelectedIndexChanged += new System.EventHandler(this.filesToIncludeCombo_SelectedIndexChanged);
            this.filesToIncludeCombo.DrawItem += OnDrawComboBoxItem;
            // 
            // optimizationSettingsLabel
            // 
            resources.ApplyResources(this.optimizationSettingsLabel, "optimizationSettingsLabel");
            this.optimizationSettingsLabel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("optimizationSettingsLabel.Appearance.Font")));
            this.optimizationSettingsLabel.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optimizationSettingsLabel.Appearance.Options.UseFont = true;
            this.optimizationSettingsLabel.Appearance.Options.UseForeColor = true;
            this.optimizationSettingsLabel.Name = "optimizationSettingsLabel";
            // 
            // filesToIncludeLabel
            // 
            resources.ApplyResources(this.filesToIncludeLabel, "filesToIncludeLabel");
            this.filesToIncludeLabel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("filesToIncludeLabel.Appearance.Font")));
            this.filesToIncludeLabel.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.filesToIncludeLabel.Appearance.Options.UseFont = true;
            this.filesToIncludeLabel.Appearance.Options.UseForeColor = true;
            this.filesToIncludeLabel.Appearance.Options.UseTextOptions = true;
            this.filesToIncludeLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.filesToIncludeLabel.Name = "filesToIncludeLabel";
            // 
            // groupControl2
            // 
            this.groupControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.groupControl2.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl2.Name = "groupControl2";
            // 
            // comboBoxEdit1
            // 
            resources.ApplyResources(this.comboBoxEdit1, "comboBoxEdit1");
            this.comboBoxEdit1.Name = "comboBoxEdit1";
            this.comboBoxEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit1.Properties.Buttons"))))});
            this.comboBoxEdit1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // AddFolderDlg
            // 
            this.AcceptButton = this.saveLocationButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelLocationButton;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.addLocationFolderView);
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.saveLocationButton);
            this.Controls.Add(this.cancelLocationButton);
            this.Name = "AddFolderDlg";
            this.Load += new System.EventHandler(this.AddFolderDlg_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.settingsCombo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filesToIncludeCombo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton saveLocationButton;
        private DevExpress.XtraEditors.SimpleButton cancelLocationButton;
        private LogicNP.FolderViewControl.FolderView addLocationFolderView;
        private DevExpress.XtraEditors.LabelControl warningLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.LabelControl filesToIncludeLabel;
        private DevExpress.XtraEditors.LabelControl optimizationSettingsLabel;
        private DevExpress.XtraEditors.ComboBoxEdit filesToIncludeCombo;
        private DevExpress.XtraEditors.ComboBoxEdit settingsCombo;
        private DevExpress.XtraEditors.SimpleButton fileTypesEditButton;
        private DevExpress.XtraEditors.SimpleButton settingsEditButton;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;
    }
}
