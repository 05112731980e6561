// Stand-in for the DevExpress library (DevExpress.Utils, DevExpress.LookAndFeel), written from the
// project's calls, not from the library: only the members the project uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// Appearance settings reach a control here only through ApplyTo, which copies the font, fore
    /// colour and back colour but not alignment, word wrap or image. Look-and-feel and skin values
    /// are stored without restyling anything, while DevExpress repaints its controls in the chosen
    /// skin.
    /// </summary>
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum DefaultBoolean { True, False, Default }

    public class TextOptions
    {
        internal Action Changed;
        HorzAlignment _h; VertAlignment _v; WordWrap _w;
        public HorzAlignment HAlignment { get => _h; set { _h = value; Changed?.Invoke(); } }
        public VertAlignment VAlignment { get => _v; set { _v = value; Changed?.Invoke(); } }
        public WordWrap WordWrap { get => _w; set { _w = value; Changed?.Invoke(); } }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseImageAlign { get; set; }
        public bool UseTextOptions { get; set; }
    }

    /// <summary>Font, colours, image and text options; the owning control applies them on each change.</summary>
    public class AppearanceObject
    {
        internal Action Changed;
        Font _font; Color _fore, _back; ImageList _list; int _index = -1; ContentAlignment _align;

        public AppearanceObject() { TextOptions.Changed = Fire; }

        void Fire() => Changed?.Invoke();
        public Font Font { get => _font; set { _font = value; Options.UseFont = true; Fire(); } }
        public Color ForeColor { get => _fore; set { _fore = value; Options.UseForeColor = true; Fire(); } }
        public Color BackColor { get => _back; set { _back = value; Options.UseBackColor = true; Fire(); } }
        public ContentAlignment ImageAlign { get => _align; set { _align = value; Fire(); } }
        public ImageList ImageList { get => _list; set { _list = value; Fire(); } }
        public int ImageIndex { get => _index; set { _index = value; Fire(); } }
        public TextOptions TextOptions { get; } = new TextOptions();
        public AppearanceOptions Options { get; } = new AppearanceOptions();

        internal Image Image =>
            _list != null && _index >= 0 && _index < _list.Images.Count ? _list.Images[_index] : null;

        /// <summary>Puts the set font and colours on a Windows Forms control.</summary>
        internal void ApplyTo(Control c)
        {
            if (_font != null) c.Font = _font;
            if (!_fore.IsEmpty) c.ForeColor = _fore;
            if (!_back.IsEmpty)
            {
                try { c.BackColor = _back; }
                catch (ArgumentException) { } // transparent colour refused by some controls
            }
            c.Invalidate();
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    public class UserLookAndFeel
    {
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public string SkinName { get; set; }
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>Drawing helpers over a Graphics, as handed to owner-draw handlers.</summary>
    public class GraphicsCache
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
        public void FillRectangle(Brush brush, Rectangle rect) => Graphics.FillRectangle(brush, rect);
        public void DrawString(string text, Font font, Brush brush, Rectangle rect) => Graphics.DrawString(text, font, brush, rect);
    }
}
