/*
 * Shows a message dialog built on a DevExpress layout control, which callers drive through two
 * interfaces. A caller fills it with Configure, which sets the texts and image, hides buttons 2
 * and 3 when their captions are empty, and maps Enter and Escape to buttons. When the form loads,
 * it measures itself through CustomTaskDialogFormFormatter, which reads the layout items and
 * controls exposed by the accessor properties, and then sets its start position. A button click
 * raises ButtonPressedEvent, then CommandButtonPressedEvent, then closes the form. The help link
 * only raises HelpLinkPressedEvent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;

namespace SharedCS
{
    /// <summary>
    /// Message dialog with a heading, body text, an optional help link, an icon and up to three
    /// buttons. Button 1 is always shown; buttons 2 and 3 appear only when they are given text.
    /// Pressing any button reports it and then closes the form.
    /// </summary>
    public class CustomTaskDialogForm : XtraForm, ICustomTaskDialogController, ICustomTaskDialogForm
    {
        /// <summary>
        /// Signature of ButtonPressedEvent. Unlike the CustomTaskDialog.CommandButtonPressed
        /// delegate used by CommandButtonPressedEvent, it also passes the dialog, so a handler can
        /// call back into it.
        /// </summary>
        public delegate void CommandButtonPressed(CustomTaskDialogForm dialog, CustomTaskDialog.ButtonEnum button);
        /// <summary>
        /// Raised with no arguments when the help label is clicked; the dialog stays open.
        /// </summary>
        public event HelpLinkPressed HelpLinkPressedEvent;
        public delegate void HelpLinkPressed();
        /// <summary>
        /// A public delegate field rather than an event, so outside code can also assign or invoke
        /// it directly. Handlers added through SetCommandButtonHandler end up here and receive only
        /// the pressed button.
        /// </summary>
        public CustomTaskDialog.CommandButtonPressed CommandButtonPressedEvent;
        /// <summary>
        /// Raised before CommandButtonPressedEvent on every button click.
        /// </summary>
        public event CommandButtonPressed ButtonPressedEvent;

        private IContainer components;
        private LayoutControl layoutControl1;
        private LayoutControlGroup layoutControlGroup1;
        private SimpleButton simpleButton3;
        private SimpleButton simpleButton2;
        private LayoutControlItem layoutControlItem2;
        private LayoutControlItem layoutControlItem3;
        private EmptySpaceItem emptySpaceItem2;
        private LabelControl labelControlContent;
        private LayoutControlItem layoutControlItem4;
        private LabelControl labelControlHeader;
        private LayoutControlItem layoutControlHeader;
        private SimpleButton simpleButton1;
        private LayoutControlItem layoutControlItem1;
        private PictureEdit iconPictureEdit;
        private LayoutControlItem layoutIcon;
        private LabelControl helpLinkClickableLabel;
        private LayoutControlItem layoutControlItem8;
        private EmptySpaceItem emptySpaceItem4;
        private EmptySpaceItem emptySpaceItem5;

        public CustomTaskDialogForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Root group holding all ten layout items. The accessors below hand the designer-created
        /// items and controls to whatever formats the dialog, so it can measure and resize them.
        /// </summary>
        public LayoutControlGroup DialogLayoutControlGroup
        {
            get { return layoutControlGroup1; }
        }

        /// <summary>
        /// Icon column, 34 px wide, pinned by the MinSize and MaxSize widths. It spans y 0 to 118,
        /// beside the header, content and help link.
        /// </summary>
        public LayoutControlItem IconLayoutControl
        {
            get { return layoutIcon; }
        }

        public PictureEdit IconControl
        {
            get { return iconPictureEdit; }
        }

        /// <summary>
        /// The header row is fixed at 27 px high by its MinSize and MaxSize heights, and the label
        /// wraps its text.
        /// </summary>
        public LayoutControlItem HeaderLayoutControl
        {
            get { return layoutControlHeader; }
        }

        public LabelControl HeaderTextControl
        {
            get { return labelControlHeader; }
        }

        /// <summary>
        /// Content sits between the header and the help link: y 27 plus height 64 ends at 91, where
        /// the help link starts.
        /// </summary>
        public LayoutControlItem ContentLayoutControl
        {
            get { return layoutControlItem4; }
        }

        public LabelControl ContentTextControl
        {
            get { return labelControlContent; }
        }

        /// <summary>
        /// The help link row runs from y 91 to 118, where the button row begins. Its MinSize width
        /// is 255.
        /// </summary>
        public LayoutControlItem HelpLinkLayoutControl
        {
            get { return layoutControlItem8; }
        }

        public LabelControl HelpLinkTextControl
        {
            get { return helpLinkClickableLabel; }
        }

        /// <summary>
        /// Button 1 is the rightmost button, from x 230 to 305, with the same 75 by 29 size as
        /// buttons 2 and 3.
        /// </summary>
        public LayoutControlItem Button1LayoutControl
        {
            get { return layoutControlItem1; }
        }

        public SimpleButton Button1Control
        {
            get { return simpleButton1; }
        }

        public LayoutControlItem Button2LayoutControl
        {
            get { return layoutControlItem2; }
        }

        public SimpleButton Button2Control
        {
            get { return simpleButton2; }
        }

        public LayoutControlItem Button3LayoutControl
        {
            get { return layoutControlItem3; }
        }

        public SimpleButton Button3Control
        {
            get { return simpleButton3; }
        }

        /// <summary>
        /// Gap of 6 px between button 3 (x 68, width 75, ends at 143) and button 2, which starts at
        /// 149.
        /// </summary>
        public LayoutControlItem Button3Spacer
        {
            get { return emptySpaceItem4; }
        }

        /// <summary>
        /// Gap of 6 px between button 2 (x 149, ends at 224) and button 1, which starts at 230.
        /// </summary>
        public LayoutControlItem Button2Spacer
        {
            get { return emptySpaceItem5; }
        }

        /// <summary>
        /// Exposed through the interface so the layout formatter can resize the form without
        /// depending on this class.
        /// </summary>
        Size ICustomTaskDialogForm.ClientSize
        {
            get { return ClientSize; }
            set { ClientSize = value; }
        }

        Point ICustomTaskDialogForm.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        /// <summary>
        /// Recomputes the layout from the current texts, then picks how to centre the form.
        /// </summary>
        public void UpdateSizing()
        {
            // A new formatter is created for each call.
            var updater = new CustomTaskDialogFormFormatter();
            updater.UpdateLayout(this);
            MakeCentral();
        }

        /// <summary>
        /// StartPosition is read only when the form is first shown, so this takes effect only if it
        /// runs before that, as it does from Load. A modal dialog centres on its owner; otherwise
        /// it centres on the screen.
        /// </summary>
        public void MakeCentral()
        {
            // Modal is true when the form was opened with ShowDialog.
            if (Modal)
                StartPosition = FormStartPosition.CenterParent;
            else
                StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Sizing waits for Load so that the texts set by Configure are already in place.
        /// </summary>
        private void MessageBox_Load(object sender, EventArgs e)
        {
            UpdateSizing();
        }

        /// <summary>
        /// Call this before the dialog is shown. Buttons hidden here are never shown again by this
        /// class.
        /// </summary>
        public void Configure(CustomTaskDialogConfig config)
        {
            if (config.parent != null)
            {
                // Without a parent the form keeps the icon from its resources.
                Icon = config.parent.Icon;
            }
            Text = config.titleString;
            labelControlHeader.Text = config.headerString;
            labelControlContent.Text = config.contentString;
            // The help link text is set as given; this method does not hide its row when the text
            // is empty.
            helpLinkClickableLabel.Text = config.helpTextString;
            simpleButton1.Text = config.button1String;
            // The caption is stored even when the check below then hides the button.
            simpleButton2.Text = config.button2String;
            // A null or empty caption hides both the button and its layout item. Setting
            // LayoutVisibility.Never makes the layout control reclaim the space instead of leaving
            // a gap.
            if (config.button2String == null || config.button2String.Length == 0)
            {
                simpleButton2.Hide();
                layoutControlItem2.Visibility = LayoutVisibility.Never;
            }
            simpleButton3.Text = config.button3String;
            // Same rule as button 2. Button 1 has no such check, so it stays visible even with an
            // empty caption.
            if (config.button3String == null || config.button3String.Length == 0)
            {
                simpleButton3.Hide();
                layoutControlItem3.Visibility = LayoutVisibility.Never;
            }
            iconPictureEdit.Image = config.icon;
            // Any value other than Button2 or Button3 makes button 1 the Enter button. If that
            // value names a hidden button, Enter still points at it.
            switch (config.acceptButton)
            {
                case CustomTaskDialog.ButtonEnum.Button2:
                    AcceptButton = simpleButton2;
                    break;
                case CustomTaskDialog.ButtonEnum.Button3:
                    AcceptButton = simpleButton3;
                    break;
                default:
                    AcceptButton = simpleButton1;
                    break;
            }
            // Falls back to button 1 in the same way, so Escape always triggers one of the three
            // buttons.
            switch (config.cancelButton)
            {
                case CustomTaskDialog.ButtonEnum.Button2:
                    CancelButton = simpleButton2;
                    break;
                case CustomTaskDialog.ButtonEnum.Button3:
                    CancelButton = simpleButton3;
                    break;
                default:
                    CancelButton = simpleButton1;
                    break;
            }
        }

        /// <summary>
        /// Values other than the three buttons are ignored. Changing a caption does not rerun the
        /// sizing.
        /// </summary>
        public void UpdateButtonText(CustomTaskDialog.ButtonEnum button, string text)
        {
            switch (button)
            {
                // A non-empty caption here does not bring back a button that Configure hid.
                case CustomTaskDialog.ButtonEnum.Button1:
                    simpleButton1.Text = text;
                    break;
                case CustomTaskDialog.ButtonEnum.Button2:
                    simpleButton2.Text = text;
                    break;
                case CustomTaskDialog.ButtonEnum.Button3:
                    simpleButton3.Text = text;
                    break;
            }
        }

        /// <summary>
        /// Like UpdateButtonText, this ignores values other than the three buttons and does not
        /// change visibility.
        /// </summary>
        public void UpdateButtonEnableState(CustomTaskDialog.ButtonEnum button, bool enabled)
        {
            switch (button)
            {
                case CustomTaskDialog.ButtonEnum.Button1:
                    simpleButton1.Enabled = enabled;
                    break;
                case CustomTaskDialog.ButtonEnum.Button2:
                    simpleButton2.Enabled = enabled;
                    break;
                case CustomTaskDialog.ButtonEnum.Button3:
                    simpleButton3.Enabled = enabled;
                    break;
            }
        }

        /// <summary>
        /// Replaces the image set by Configure; the layout is not recomputed.
        /// </summary>
        public void SetIcon(System.Drawing.Bitmap icon)
        {
            iconPictureEdit.Image = icon;
        }

        /// <summary>
        /// Sets the cursor for the whole form; the help label keeps its own hand cursor set in
        /// InitializeComponent.
        /// </summary>
        public void SetCursor(Cursor cursor)
        {
            Cursor = cursor;
        }

        /// <summary>
        /// Closes without raising ButtonPressedEvent or CommandButtonPressedEvent, unlike a button
        /// press.
        /// </summary>
        public void CloseDialog()
        {
            Close();
        }

        /// <summary>
        /// These setters change text only. The layout is recomputed only when UpdateSizing runs,
        /// which Load does once.
        /// </summary>
        public void UpdateTitleText(string text)
        {
            Text = text;
        }

        public void UpdateHeadingText(string text)
        {
            labelControlHeader.Text = text;
        }

        public void UpdateContentText(string text)
        {
            labelControlContent.Text = text;
        }

        /// <summary>
        /// The handler is added to the public delegate field, so registering the same handler twice
        /// makes it run twice per press.
        /// </summary>
        public void SetCommandButtonHandler(CustomTaskDialog.CommandButtonPressed handler)
        {
            CommandButtonPressedEvent += handler;
        }

        public void RemoveCommandButtonHandler(CustomTaskDialog.CommandButtonPressed handler)
        {
            // Removes one registration of the handler; removing a handler that was never added
            // leaves the delegate unchanged.
            CommandButtonPressedEvent -= handler;
        }

        private void simpleButton3_Click(object sender, EventArgs e)
        {
            // ButtonPressedEvent runs first, then CommandButtonPressedEvent, and only then Close.
            // Both handlers therefore see the form still open and can update it before it goes.
            if (ButtonPressedEvent != null)
                ButtonPressedEvent(this, CustomTaskDialog.ButtonEnum.Button3);
            // This delegate gets only the button, not the dialog.
            if (CommandButtonPressedEvent != null)
                CommandButtonPressedEvent(CustomTaskDialog.ButtonEnum.Button3);
            // Every button closes the dialog, whatever its handlers did.
            Close();
        }

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            // Same order as button 3: both notifications, then Close.
            if (ButtonPressedEvent != null)
                ButtonPressedEvent(this, CustomTaskDialog.ButtonEnum.Button2);
            if (CommandButtonPressedEvent != null)
                CommandButtonPressedEvent(CustomTaskDialog.ButtonEnum.Button2);
            Close();
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            if (ButtonPressedEvent != null)
                ButtonPressedEvent(this, CustomTaskDialog.ButtonEnum.Button1);
            if (CommandButtonPressedEvent != null)
                CommandButtonPressedEvent(CustomTaskDialog.ButtonEnum.Button1);
            Close();
        }

        /// <summary>
        /// Does nothing when no handler is attached, and it never closes the dialog.
        /// </summary>
        private void helpLinkClickableLabel_Click(object sender, EventArgs e)
        {
            if (HelpLinkPressedEvent != null)
                HelpLinkPressedEvent();
        }

        /// <summary>
        /// Releases the container if one exists, then lets the base form dispose its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and the layout. Each component is put into initialization mode and
        /// layout is suspended; the form's resources supply texts and sizes; then everything is
        /// ended and resumed as one batch. Each button and the help label are wired to their click
        /// handlers, and Load to MessageBox_Load. The form has no control box, so the title bar has
        /// no close button, and Escape reaches the dialog through CancelButton. The button row at y
        /// 118 runs left to right: empty space from 0 to 68, button 3, a spacer, button 2, a
        /// spacer, then button 1.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CustomTaskDialogForm));
            layoutControl1 = new LayoutControl();
            helpLinkClickableLabel = new LabelControl();
            simpleButton1 = new SimpleButton();
            labelControlHeader = new LabelControl();
            labelControlContent = new LabelControl();
            simpleButton3 = new SimpleButton();
            simpleButton2 = new SimpleButton();
            iconPictureEdit = new PictureEdit();
            layoutControlGroup1 = new LayoutControlGroup();
            layoutControlItem2 = new LayoutControlItem();
            layoutControlItem3 = new LayoutControlItem();
            emptySpaceItem2 = new EmptySpaceItem();
            layoutControlItem4 = new LayoutControlItem();
            layoutControlHeader = new LayoutControlItem();
            layoutControlItem1 = new LayoutControlItem();
            layoutControlItem8 = new LayoutControlItem();
            emptySpaceItem4 = new EmptySpaceItem();
            emptySpaceItem5 = new EmptySpaceItem();
            layoutIcon = new LayoutControlItem();
            ((ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((ISupportInitialize)iconPictureEdit.Properties).BeginInit();
            ((ISupportInitialize)layoutControlGroup1).BeginInit();
            ((ISupportInitialize)layoutControlItem2).BeginInit();
            ((ISupportInitialize)layoutControlItem3).BeginInit();
            ((ISupportInitialize)emptySpaceItem2).BeginInit();
            ((ISupportInitialize)layoutControlItem4).BeginInit();
            ((ISupportInitialize)layoutControlHeader).BeginInit();
            ((ISupportInitialize)layoutControlItem1).BeginInit();
            ((ISupportInitialize)layoutControlItem8).BeginInit();
            ((ISupportInitialize)emptySpaceItem4).BeginInit();
            ((ISupportInitialize)emptySpaceItem5).BeginInit();
            ((ISupportInitialize)layoutIcon).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(helpLinkClickableLabel);
            layoutControl1.Controls.Add(simpleButton1);
            layoutControl1.Controls.Add(labelControlHeader);
            layoutControl1.Controls.Add(labelControlContent);
            layoutControl1.Controls.Add(simpleButton3);
            layoutControl1.Controls.Add(simpleButton2);
            layoutControl1.Controls.Add(iconPictureEdit);
            resources.ApplyResources(layoutControl1, "layoutControl1");
            layoutControl1.Name = "layoutControl1";
            layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(254, 724, 250, 350);
            layoutControl1.OptionsView.UseDefaultDragAndDropRendering = false;
            layoutControl1.Root = layoutControlGroup1;
            // 
            // helpLinkClickableLabel
            // 
            helpLinkClickableLabel.Appearance.Font = (Font)resources.GetObject("helpLinkClickableLabel.Appearance.Font");
            helpLinkClickableLabel.Appearance.ForeColor = Color.FromArgb(31, 71, 163);
            helpLinkClickableLabel.Appearance.Options.UseFont = true;
            helpLinkClickableLabel.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(helpLinkClickableLabel, "helpLinkClickableLabel");
            helpLinkClickableLabel.Cursor = Cursors.Hand;
            helpLinkClickableLabel.Name = "helpLinkClickableLabel";
            helpLinkClickableLabel.StyleController = layoutControl1;
            helpLinkClickableLabel.Click += helpLinkClickableLabel_Click;
            // 
            // simpleButton1
            // 
            simpleButton1.AutoWidthInLayoutControl = true;
            resources.ApplyResources(simpleButton1, "simpleButton1");
            simpleButton1.Name = "simpleButton1";
            simpleButton1.StyleController = layoutControl1;
            simpleButton1.Click += simpleButton1_Click;
            // 
            // labelControlHeader
            // 
            labelControlHeader.Appearance.Font = (Font)resources.GetObject("labelControlHeader.Appearance.Font");
            labelControlHeader.Appearance.Options.UseFont = true;
            labelControlHeader.Appearance.Options.UseTextOptions = true;
            labelControlHeader.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(labelControlHeader, "labelControlHeader");
            labelControlHeader.Name = "labelControlHeader";
            labelControlHeader.StyleController = layoutControl1;
            // 
            // labelControlContent
            // 
            labelControlContent.Appearance.Options.UseTextOptions = true;
            labelControlContent.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            labelControlContent.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(labelControlContent, "labelControlContent");
            labelControlContent.Name = "labelControlContent";
            labelControlContent.StyleController = layoutControl1;
            // 
            // simpleButton3
            // 
            simpleButton3.AutoWidthInLayoutControl = true;
            resources.ApplyResources(simpleButton3, "simpleButton3");
            simpleButton3.Name = "simpleButton3";
            simpleButton3.StyleController = layoutControl1;
            simpleButton3.Click += simpleButton3_Click;
            // 
            // simpleButton2
            // 
            simpleButton2.AutoWidthInLayoutControl = true;
            resources.ApplyResources(simpleButton2, "simpleButton2");
            simpleButton2.Name = "simpleButton2";
            simpleButton2.StyleController = layoutControl1;
            simpleButton2.Click += simpleButton2_Click;
            // 
            // iconPictureEdit
            // 
            resources.ApplyResources(iconPictureEdit, "iconPictureEdit");
            iconPictureEdit.Name = "iconPictureEdit";
            iconPictureEdit.Properties.Appearance.BackColor = Color.Transparent;
            iconPictureEdit.Properties.Appearance.Options.UseBackColor = true;
            iconPictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            iconPictureEdit.Properties.PictureAlignment = ContentAlignment.TopCenter;
            iconPictureEdit.StyleController = layoutControl1;
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new BaseLayoutItem[]
            {
                layoutControlItem2,
                layoutControlItem3,
                emptySpaceItem2,
                layoutControlItem4,
                layoutControlHeader,
                layoutControlItem1,
                layoutControlItem8,
                emptySpaceItem4,
                emptySpaceItem5,
                layoutIcon
            });
            layoutControlGroup1.Name = "layoutControlGroup1";
            layoutControlGroup1.Size = new Size(325, 167);
            layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = simpleButton2;
            layoutControlItem2.ControlAlignment = ContentAlignment.TopRight;
            layoutControlItem2.Location = new Point(149, 118);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 5, 2);
            layoutControlItem2.Size = new Size(75, 29);
            layoutControlItem2.TextSize = new Size(0, 0);
            layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = simpleButton3;
            layoutControlItem3.ControlAlignment = ContentAlignment.TopRight;
            layoutControlItem3.Location = new Point(68, 118);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 5, 2);
            layoutControlItem3.Size = new Size(75, 29);
            layoutControlItem3.TextSize = new Size(0, 0);
            layoutControlItem3.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new Point(0, 118);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new Size(68, 29);
            emptySpaceItem2.TextSize = new Size(0, 0);
            // 
            // layoutControlItem4
            // 
            layoutControlItem4.Control = labelControlContent;
            layoutControlItem4.Location = new Point(34, 27);
            layoutControlItem4.MinSize = new Size(67, 17);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new Size(271, 64);
            layoutControlItem4.SizeConstraintsType = SizeConstraintsType.Custom;
            layoutControlItem4.TextSize = new Size(0, 0);
            layoutControlItem4.TextVisible = false;
            // 
            // layoutControlHeader
            // 
            layoutControlHeader.Control = labelControlHeader;
            layoutControlHeader.Location = new Point(34, 0);
            layoutControlHeader.MaxSize = new Size(0, 27);
            layoutControlHeader.MinSize = new Size(14, 27);
            layoutControlHeader.Name = "layoutControlHeader";
            layoutControlHeader.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 0, 2);
            layoutControlHeader.Size = new Size(271, 27);
            layoutControlHeader.SizeConstraintsType = SizeConstraintsType.Custom;
            layoutControlHeader.TextSize = new Size(0, 0);
            layoutControlHeader.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = simpleButton1;
            layoutControlItem1.ControlAlignment = ContentAlignment.TopRight;
            layoutControlItem1.Location = new Point(230, 118);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 5, 2);
            layoutControlItem1.Size = new Size(75, 29);
            layoutControlItem1.TextSize = new Size(0, 0);
            layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem8
            // 
            layoutControlItem8.Control = helpLinkClickableLabel;
            layoutControlItem8.Location = new Point(34, 91);
            layoutControlItem8.MinSize = new Size(255, 27);
            layoutControlItem8.Name = "layoutControlItem8";
            layoutControlItem8.Size = new Size(271, 27);
            layoutControlItem8.SizeConstraintsType = SizeConstraintsType.Custom;
            layoutControlItem8.TextSize = new Size(0, 0);
            layoutControlItem8.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            emptySpaceItem4.AllowHotTrack = false;
            emptySpaceItem4.Location = new Point(143, 118);
            emptySpaceItem4.MaxSize = new Size(6, 26);
            emptySpaceItem4.MinSize = new Size(6, 26);
            emptySpaceItem4.Name = "emptySpaceItem4";
            emptySpaceItem4.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 2, 2);
            emptySpaceItem4.Size = new Size(6, 29);
            emptySpaceItem4.SizeConstraintsType = SizeConstraintsType.Custom;
            emptySpaceItem4.TextSize = new Size(0, 0);
            // 
            // emptySpaceItem5
            // 
            emptySpaceItem5.AllowHotTrack = false;
            emptySpaceItem5.Location = new Point(224, 118);
            emptySpaceItem5.MaxSize = new Size(6, 26);
            emptySpaceItem5.MinSize = new Size(6, 26);
            emptySpaceItem5.Name = "emptySpaceItem5";
            emptySpaceItem5.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 2, 2);
            emptySpaceItem5.Size = new Size(6, 29);
            emptySpaceItem5.SizeConstraintsType = SizeConstraintsType.Custom;
            emptySpaceItem5.TextSize = new Size(0, 0);
            // 
            // layoutIcon
            // 
            layoutIcon.Control = iconPictureEdit;
            layoutIcon.FillControlToClientArea = false;
            layoutIcon.ImageOptions.Alignment = ContentAlignment.TopLeft;
            layoutIcon.Location = new Point(0, 0);
            layoutIcon.MaxSize = new Size(34, 0);
            layoutIcon.MinSize = new Size(34, 24);
            layoutIcon.Name = "layoutIcon";
            layoutIcon.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 2, 2);
            layoutIcon.Size = new Size(34, 118);
            layoutIcon.SizeConstraintsType = SizeConstraintsType.Custom;
            layoutIcon.TextSize = new Size(0, 0);
            layoutIcon.TextVisible = false;
            // 
            // CustomTaskDialogForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(layoutControl1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "CustomTaskDialogForm";
            SizeGripStyle = SizeGripStyle.Hide;
            Load += MessageBox_Load;
            ((ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)iconPictureEdit.Properties).EndInit();
            ((ISupportInitialize)layoutControlGroup1).EndInit();
            ((ISupportInitialize)layoutControlItem2).EndInit();
            ((ISupportInitialize)layoutControlItem3).EndInit();
            ((ISupportInitialize)emptySpaceItem2).EndInit();
            ((ISupportInitialize)layoutControlItem4).EndInit();
            ((ISupportInitialize)layoutControlHeader).EndInit();
            ((ISupportInitialize)layoutControlItem1).EndInit();
            ((ISupportInitialize)layoutControlItem8).EndInit();
            ((ISupportInitialize)emptySpaceItem4).EndInit();
            ((ISupportInitialize)emptySpaceItem5).EndInit();
            ((ISupportInitialize)layoutIcon).EndInit();
            ResumeLayout(false);
        }
    }
}
