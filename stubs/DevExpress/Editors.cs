// Stand-in for the DevExpress library (DevExpress.XtraEditors and its Controls / Repository
// namespaces, DevExpress.XtraRichEdit), written from the project's calls, not from the library.
// Each editor derives from the nearest Windows Forms control, so dialogs open and work.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }
    public enum LabelLineOrientation { Default, Horizontal, Vertical }

    public class XtraForm : Form
    {
        Size? _clientSize;

        public XtraForm() { Appearance.Changed = () => Appearance.ApplyTo(this); }

        // Mono keeps Size, not ClientSize, when the designer sets FormBorderStyle or ControlBox
        // after ClientSize; the client size last set is put back when the window is made.
        protected override void SetClientSizeCore(int x, int y) { base.SetClientSizeCore(x, y); _clientSize = new Size(x, y); }
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (_clientSize is Size s && ClientSize != s) ClientSize = s;
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class XtraUserControl : UserControl
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public class SimpleButton : Button
    {
        public bool AutoWidthInLayoutControl { get; set; }
        public object StyleController { get; set; }
    }

    /// <summary>A label that draws its image beside the text, wraps and aligns as its Appearance says, and can draw a divider line.</summary>
    public class LabelControl : Label
    {
        public LabelControl() { Appearance.Changed = () => Appearance.ApplyTo(this); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ImageAlignToText ImageAlignToText { get; set; }
        public LabelLineOrientation LineOrientation { get; set; }
        public bool LineVisible { get; set; }
        public object StyleController { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
            Image img = Appearance.Image;
            if (img != null)
            {
                string a = ImageAlignToText.ToString();
                int y = a.EndsWith("Top") ? r.Top : a.EndsWith("Bottom") ? r.Bottom - img.Height : r.Top + (r.Height - img.Height) / 2;
                e.Graphics.DrawImage(img, r.Left, y, img.Width, img.Height);
                r.X += img.Width + 4; r.Width -= img.Width + 4;
            }
            // Drawn with GDI+ typographic layout, as the task dialog's formatter measures it.
            TextOptions o = Appearance.TextOptions;
            using (var f = new StringFormat(StringFormat.GenericTypographic))
            using (var brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            {
                f.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip | (o.WordWrap == WordWrap.Wrap ? 0 : StringFormatFlags.NoWrap);
                f.Alignment = o.HAlignment == HorzAlignment.Center ? StringAlignment.Center : o.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
                f.LineAlignment = o.VAlignment == VertAlignment.Center ? StringAlignment.Center : o.VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Near;
                e.Graphics.DrawString(Text, Font, brush, r, f);
            }
            if (LineVisible)
            {
                int w = TextRenderer.MeasureText(Text, Font).Width, mid = r.Top + Font.Height / 2;
                if (LineOrientation == LabelLineOrientation.Vertical)
                    e.Graphics.DrawLine(SystemPens.ControlDark, r.Left + r.Width / 2, r.Top, r.Left + r.Width / 2, r.Bottom);
                else if (r.Left + w + 4 < r.Right)
                    e.Graphics.DrawLine(SystemPens.ControlDark, r.Left + w + 4, mid, r.Right, mid);
            }
        }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new RepositoryItemTextEdit(this); }
        public RepositoryItemTextEdit Properties { get; }
        public object EditValue { get => Text; set => Text = value?.ToString() ?? ""; }
        public event EventHandler EditValueChanged;
        public object StyleController { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }

    /// <summary>A check box; check edits with the same RadioGroupIndex (0 or more) in one parent act as radio buttons.</summary>
    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); }
        public RepositoryItemCheckEdit Properties { get; }
        public object EditValue { get => Checked; set => Checked = value is bool b && b; }

        protected override void OnClick(EventArgs e)
        {
            if (Properties.RadioGroupIndex >= 0) Checked = true;
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
                foreach (Control c in Parent.Controls)
                    if (c != this && c is CheckEdit other && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex)
                        other.Checked = false;
            base.OnCheckedChanged(e);
        }
    }

    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(Graphics g, Rectangle bounds, object item, int index, DrawItemState state, AppearanceObject appearance)
        { Graphics = g; Bounds = bounds; Item = item; Index = index; State = state; Appearance = appearance; }
        public Graphics Graphics { get; }
        public DevExpress.Utils.Drawing.GraphicsCache Cache => new DevExpress.Utils.Drawing.GraphicsCache(Graphics);
        public Rectangle Bounds { get; }
        public object Item { get; }
        public int Index { get; }
        public DrawItemState State { get; }
        public AppearanceObject Appearance { get; }
        /// <summary>Set by a handler that drew the item itself; otherwise the item text is drawn.</summary>
        public bool Handled { get; set; }
    }

    public class ComboBoxEdit : ComboBox
    {
        ListBoxDrawItemEventHandler _drawItem;

        public ComboBoxEdit() { Properties = new RepositoryItemComboBox(this); }
        public RepositoryItemComboBox Properties { get; }
        public object StyleController { get; set; }

        /// <summary>The selected item, or the typed text, or null when empty.</summary>
        public object EditValue
        {
            get => SelectedItem ?? (Text.Length > 0 ? Text : null);
            set
            {
                int i = value == null ? -1 : Items.IndexOf(value);
                if (i >= 0) SelectedIndex = i;
                else { SelectedIndex = -1; if (DropDownStyle != ComboBoxStyle.DropDownList) Text = value?.ToString() ?? ""; }
            }
        }

        /// <summary>Attaching a handler makes the combo owner-drawn.</summary>
        public new event ListBoxDrawItemEventHandler DrawItem
        {
            add { _drawItem += value; DrawMode = DrawMode.OwnerDrawFixed; }
            remove { _drawItem -= value; if (_drawItem == null) DrawMode = DrawMode.Normal; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            object item = e.Index >= 0 && e.Index < Items.Count ? Items[e.Index] : null;
            bool sel = (e.State & DrawItemState.Selected) != 0;
            var app = new AppearanceObject { Font = e.Font ?? Font, ForeColor = sel ? SystemColors.HighlightText : ForeColor, BackColor = sel ? SystemColors.Highlight : BackColor };
            var args = new ListBoxDrawItemEventArgs(e.Graphics, e.Bounds, item, e.Index, e.State, app);
            _drawItem?.Invoke(this, args);
            if (args.Handled) return;
            using (var b = new SolidBrush(app.BackColor)) e.Graphics.FillRectangle(b, e.Bounds);
            TextRenderer.DrawText(e.Graphics, item == null ? "" : GetItemText(item), app.Font, e.Bounds, app.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            e.DrawFocusRectangle();
        }
    }

    public class PictureEdit : PictureBox
    {
        public PictureEdit() { Properties = new RepositoryItemPictureEdit(this); }
        public RepositoryItemPictureEdit Properties { get; }
        public object EditValue { get => Image; set => Image = value as Image; }
        public object StyleController { get; set; }
    }

    /// <summary>A link label; clicking the link raises OpenLink with the edit value.</summary>
    public class HyperLinkEdit : LinkLabel
    {
        public HyperLinkEdit() { Properties = new RepositoryItemHyperLinkEdit(this); }
        public RepositoryItemHyperLinkEdit Properties { get; }
        public object EditValue { get => Text; set => Text = value?.ToString() ?? ""; }
        public event OpenLinkEventHandler OpenLink;

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            OpenLink?.Invoke(this, new OpenLinkEventArgs(EditValue));
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public BorderStyles BorderStyle { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ListBoxControl : ListBox { }

    /// <summary>Forwards to System.Windows.Forms.MessageBox.</summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Ellipsis, Delete, Undo, Redo, Combo, DropDown, Search, Clear }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum CheckStyles { Standard, Radio, UserDefined }

    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);

    public class OpenLinkEventArgs : EventArgs
    {
        public OpenLinkEventArgs(object link) { EditValue = link; }
        public object EditValue { get; set; }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings object behind an editor's Properties.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        protected readonly Control Owner;
        public RepositoryItem(Control owner) { Owner = owner; Appearance.Changed = () => Appearance.ApplyTo(Owner); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get; set; }
        public bool AutoHeight { get; set; } = true;
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public RepositoryItemTextEdit(TextBox owner) : base(owner) { }
        TextBox Box => (TextBox)Owner;
        public bool UseSystemPasswordChar { get => Box.UseSystemPasswordChar; set => Box.UseSystemPasswordChar = value; }
        public char PasswordChar { get => Box.PasswordChar; set => Box.PasswordChar = value; }
        public int MaxLength { get => Box.MaxLength; set => Box.MaxLength = value; }
        public bool ReadOnly { get => Box.ReadOnly; set => Box.ReadOnly = value; }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        public RepositoryItemComboBox(ComboBox owner) : base(owner) { }
        /// <summary>The combo's own item list.</summary>
        public ComboBox.ObjectCollection Items => ((ComboBox)Owner).Items;
        public System.Collections.Generic.List<EditorButton> Buttons { get; } = new System.Collections.Generic.List<EditorButton>();
        TextEditStyles _style;
        public TextEditStyles TextEditStyle
        {
            get => _style;
            set { _style = value; ((ComboBox)Owner).DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public RepositoryItemCheckEdit(CheckBox owner) : base(owner) { }
        public string Caption { get => Owner.Text; set => Owner.Text = value; }
        public CheckStyles CheckStyle { get; set; }
        int _group = -1;
        /// <summary>0 or more puts the check edit in a radio group: a click checks it and never unchecks it.</summary>
        public int RadioGroupIndex { get => _group; set { _group = value; ((CheckBox)Owner).AutoCheck = value < 0; } }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public RepositoryItemPictureEdit(PictureBox owner) : base(owner) { }
        public ContentAlignment PictureAlignment { get; set; }
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItem
    {
        public RepositoryItemHyperLinkEdit(LinkLabel owner) : base(owner) { }
    }
}

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType { PrintLayout, Draft, Simple }
    public enum DocumentLayoutUnit { Document, Twip, Pixel }
    public enum RichEditScrollbarVisibility { Auto, Visible, Hidden }

    public class RichEditScrollbarOptions { public RichEditScrollbarVisibility Visibility { get; set; } }
    public class RichEditControlOptions { public RichEditScrollbarOptions HorizontalScrollbar { get; } = new RichEditScrollbarOptions(); }
    public class SimpleView { public Padding Padding { get; set; } }
    public class RichEditViews { public SimpleView SimpleView { get; } = new SimpleView(); }

    public class RichEditControl : RichTextBox
    {
        public RichEditViewType ActiveViewType { get; set; }
        public DocumentLayoutUnit LayoutUnit { get; set; }
        public RichEditControlOptions Options { get; } = new RichEditControlOptions();
        public RichEditViews Views { get; } = new RichEditViews();
        public bool ShowCaretInReadOnly { get; set; }

        /// <summary>RTF text; anything that does not parse as RTF is shown as plain text.</summary>
        public string RtfText
        {
            get => Rtf;
            set
            {
                if (value != null && value.TrimStart().StartsWith(@"{\rtf"))
                    try { Rtf = value; return; } catch (ArgumentException) { }
                Text = value ?? "";
            }
        }
    }
}
