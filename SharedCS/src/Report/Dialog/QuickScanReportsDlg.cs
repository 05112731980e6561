/*
 * Shows a modal dialog that lists reports as a flat, multi-select DevExpress tree list and turns
 * button clicks, selection changes and double-clicks on rows into events for a listener to handle.
 * LoadReportsList builds one row per dictionary entry, showing the key and keeping the value in
 * the node's Tag. GetSelectedReports and the double-click event both hand back those Tag values,
 * never the shown names. The caller decides the button states and whether the no-reports label is
 * shown, since the dialog changes neither itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;

namespace SharedCS.Report.Dialog
{
    public class QuickScanReportsDlg : NXForm, SharedCS.Report.MVPs.View.IManageReports
    {
        #region delegates
        public delegate void ReportsDlgEventHandler();
        public delegate void OpenDoubleClickedReportHandler(string reportFileName);
        public event ReportsDlgEventHandler OpenSelectedReport;
        public event ReportsDlgEventHandler DeleteSelectedReports;
        public event OpenDoubleClickedReportHandler OpenDoubleClickedReport;
        public event ReportsDlgEventHandler SelectionChanged;
        #endregion

        public QuickScanReportsDlg(IResourceAccessor iResourceAccessor) : base(iResourceAccessor)
        {
            // Must run before any other member is used, because it creates every control the other
            // methods touch.
            InitializeComponent();
        }
        /// <summary>
        /// Every report becomes a top-level node, because the parent node stays null; the key is
        /// shown and the value is kept in Tag.
        /// </summary>
        public void LoadReportsList(Dictionary<String, String> reports)
        {
            // The no-reports label is hidden on each load, and the caller shows it again through
            // SetNoReportsLabelToVisible.
            noReportsLabel.Visible = false;
            treeListReports.ClearNodes();
            DevExpress.XtraTreeList.Nodes.TreeListNode parentNode = null;
            
            int index = 0;
            foreach (var report in reports)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode currentNode = treeListReports.AppendNode(new object[] { report.Key }, parentNode);
                currentNode.Tag = report.Value;
                index++;
            }
        }

        /// <summary>
        /// Modal: this call blocks until the dialog closes.
        /// </summary>
        public void ShowReportsView()
        {
            this.ShowDialog();
        }

        public void ShowReportsMissingWarning()
        {
            // _resourceAccessor is not declared in this class, so it comes from NXForm, which
            // receives the accessor passed to this constructor.
            DevExpress.XtraEditors.XtraMessageBox.Show(_resourceAccessor.ReportsDlgOutOfDateWarning, _resourceAccessor.InformationTitleText);
        }
        /// <summary>
        /// Write-only, and it sets only the text; the label stays hidden until
        /// SetNoReportsLabelToVisible is called, and each LoadReportsList hides it again.
        /// </summary>
        public String NoReportsLabel
        {
            set { noReportsLabel.Text = value; }
        }
        public void SetNoReportsLabelToVisible()
        {
           noReportsLabel.Visible = true;
        }

        /// <summary>
        /// Returns the Tag values of the selected nodes, which are the dictionary values from
        /// LoadReportsList, not the names shown; nodes with no Tag are skipped.
        /// </summary>
        public List<String> GetSelectedReports()
        {
            // MultiSelect is turned on in InitializeComponent, so this can hold several nodes;
            // with nothing selected the returned list is empty.
            var selectedNodes = treeListReports.Selection;
            var result = new List<string>();
            foreach (TreeListNode node in selectedNodes) 
            {
                if (node.Tag != null )
                result.Add(node.Tag.ToString());
            }
            return result;
        }
        public  void EnableOpenReportControl(bool state)
        {
            // Nothing in this dialog calls this or its remove counterpart, so a listener, for
            // example on SelectionChanged, must keep the buttons in step with the selection.
            simpleButtonOpen.Enabled = state;
        }
        public void EnableRemoveReportControl(bool state)
        {
            simpleButtonRemove.Enabled = state;
        }
        public void ShowReportError()
        {
            return;
        }

        private void simpleButtonOpen_Click(object sender, EventArgs e)
        {
            // The event is null when no listener has subscribed, and invoking it then would throw,
            // so the check comes first.
            if (OpenSelectedReport != null)
            {
                OpenSelectedReport.Invoke();
            }
        }

        private void simpleButtonRemove_Click(object sender, EventArgs e)
        {
            if (DeleteSelectedReports != null)
            {
                DeleteSelectedReports.Invoke();
            }
        }

        private void treeListReports_SelectionChanged(object sender, EventArgs e)
        {
            SelectionChanged?.Invoke();
        }

        /// <summary>
        /// Fires only when the double-click lands on a node; clicks on empty space are ignored.
        /// </summary>
        private void treeListReports_DoubleClick(object sender, EventArgs e)
        {
            // The sender is the tree list, because only treeListReports has this handler attached;
            // the screen mouse position is turned into client coordinates before the hit test.
            DevExpress.XtraTreeList.TreeListHitInfo myTreeInfo = (sender as DevExpress.XtraTreeList.TreeList).CalcHitInfo((sender as DevExpress.XtraTreeList.TreeList).PointToClient(Control.MousePosition));
            if (myTreeInfo.Node != null)
            {
                TreeListNode node = myTreeInfo.Node;
                    if (OpenDoubleClickedReport != null)
                {
                    // Expects every node to have a Tag, since ToString is called on it without a
                    // null check.
                    OpenDoubleClickedReport.Invoke(node.Tag.ToString());
                }
            }
        }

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
            // Nothing in the shown code assigns components, so this check keeps Dispose from
            // touching a null container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickScanReportsDlg));
            this.noReportsLabel = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonOpen = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonRemove = new DevExpress.XtraEditors.SimpleButton();
            this.treeListReports = new DevExpress.XtraTreeList.TreeList();
            this.reportsColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.treeListReports)).BeginInit();
            this.SuspendLayout();
            // 
            // noReportsLabel
            // 
            resources.ApplyResources(this.noReportsLabel, "noReportsLabel");
            this.noReportsLabel.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("noReportsLabel.Appearance.BackColor")));
            this.noReportsLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.noReportsLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.noReportsLabel.Name = "noReportsLabel";
            // 
            // simpleButtonClose
            // 
            resources.ApplyResources(this.simpleButtonClose, "simpleButtonClose");
            this.simpleButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonClose.Name = "simpleButtonClose";
            // 
            // simpleButtonOpen
            // 
            resources.ApplyResources(this.simpleButtonOpen, "simpleButtonOpen");
            this.simpleButtonOpen.AutoWidthInLayoutControl = true;
            this.simpleButtonOpen.Name = "simpleButtonOpen";
            this.simpleButtonOpen.Click += new System.EventHandler(this.simpleButtonOpen_Click);
            // 
            // simpleButtonRemove
            // 
            resources.ApplyResources(this.simpleButtonRemove, "simpleButtonRemove");
            this.simpleButtonRemove.AutoWidthInLayoutControl = true;
            this.simpleButtonRemove.Name = "simpleButtonRemove";
            this.simpleButtonRemove.Click += new System.EventHandler(this.simpleButtonRemove_Click);
            // 
            // treeListReports
            // 
            resources.ApplyResources(this.treeListReports, "treeListReports");
            this.treeListReports.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.reportsColumn});
            this.treeListReports.CustomizationFormBounds = new System.Drawing.Rectangle(339, 324, 216, 178);
            this.treeListReports.Name = "treeListReports";
            this.treeListReports.OptionsBehavior.AllowExpandOnDblClick = false;
            this.treeListReports.OptionsSelection.MultiSelect = true;
            this.treeListReports.OptionsSelection.UseIndicatorForSelection = true;
            this.treeListReports.OptionsView.ShowColumns = false;
            this.treeListReports.OptionsView.ShowHorzLines = false;
            this.treeListReports.OptionsView.ShowIndicator = false;
            this.treeListReports.OptionsView.ShowRoot = false;
            this.treeListReports.OptionsView.ShowVertLines = false;
            this.treeListReports.DoubleClick += new System.EventHandler(this.treeListReports_DoubleClick);
            this.treeListReports.SelectionChanged += new System.EventHandler(this.treeListReports_SelectionChanged);
            // 
            // reportsColumn
            // 
            resources.ApplyResources(this.reportsColumn, "reportsColumn");
            this.reportsColumn.FieldName = "Profile";
            this.reportsColumn.Name = "reportsColumn";
            this.reportsColumn.OptionsColumn.AllowEdit = false;
            this.reportsColumn.OptionsColumn.AllowFocus = false;
            this.reportsColumn.OptionsColumn.AllowMove = false;
            this.reportsColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.reportsColumn.OptionsColumn.AllowSize = false;
            this.reportsColumn.OptionsColumn.ReadOnly = true;
            // 
            // QuickScanReportsDlg
            // 
            this.AcceptButton = this.simpleButtonClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonClose;
            this.Controls.Add(this.simpleButtonRemove);
            this.Controls.Add(this.simpleButtonOpen);
            this.Controls.Add(this.noReportsLabel);
            this.Controls.Add(this.simpleButtonClose);
            this.Controls.Add(this.treeListReports);
            this.Name = "QuickScanReportsDlg";
            ((System.ComponentModel.ISupportInitialize)(this.treeListReports)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.LabelControl noReportsLabel;
        /// <summary>
        /// Has no click handler: its DialogResult of Cancel closes the modal dialog, and as both
        /// AcceptButton and CancelButton it makes Enter and Escape close it too.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOpen;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRemove;
        /// <summary>
        /// Column headers and the root are hidden, so the tree reads as a plain list, and
        /// double-clicking a row does not expand it.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeListReports;
        private DevExpress.XtraTreeList.Columns.TreeListColumn reportsColumn;
    }
}
