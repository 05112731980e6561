// Stand-in for the DevExpress library (DevExpress.XtraLayout, DevExpress.XtraLayout.Utils), written
// from the project's calls, not from the library. LayoutControl is a Panel that places each item's
// control in the item's designer rectangle, stretching one row and one column to fill the panel.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }

    /// <summary>Layout padding; note the constructor order left, right, top, bottom.</summary>
    public struct Padding
    {
        public Padding(int all) : this(all, all, all, all) { }
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int Width => Left + Right;
        public int Height => Top + Bottom;
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public class BaseLayoutItem : Component, ISupportInitialize
    {
        internal LayoutControl Owner;
        LayoutVisibility _visibility;
        public string Name { get; set; }
        public string Text { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public int Width { get => Size.Width; set => Size = new Size(value, Size.Height); }
        public int Height { get => Size.Height; set => Size = new Size(Size.Width, value); }
        public Utils.Padding Padding { get; set; } = new Utils.Padding(2);
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; } = true;
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public bool AllowHotTrack { get; set; } = true;

        /// <summary>Never hides the item's control too; the layout is redone.</summary>
        public LayoutVisibility Visibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                if (this is LayoutControlItem li && li.Control != null) li.Control.Visible = value != LayoutVisibility.Never;
                Owner?.PerformLayout();
            }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlItemImageOptions { public ContentAlignment Alignment { get; set; } }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
        public ContentAlignment ControlAlignment { get; set; }
        /// <summary>False keeps the control's own size at the item's top-left.</summary>
        public bool FillControlToClientArea { get; set; } = true;
        public LayoutControlItemImageOptions ImageOptions { get; } = new LayoutControlItemImageOptions();
    }

    public class EmptySpaceItem : LayoutControlItem
    {
        public EmptySpaceItem() { TextVisible = false; }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup() { Padding = new Utils.Padding(10); }
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; } = DefaultBoolean.Default;
        public bool GroupBordersVisible { get; set; } = true;
    }

    public class OptionsCustomizationForm { public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; } }
    public class OptionsView { public bool UseDefaultDragAndDropRendering { get; set; } }

    public class LayoutControl : Panel, ISupportInitialize
    {
        readonly List<(string text, Rectangle r)> _captions = new List<(string, Rectangle)>();

        public LayoutControl() { Dock = DockStyle.Fill; }
        public LayoutControlGroup Root { get; set; }
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public OptionsView OptionsView { get; } = new OptionsView();
        public void BeginInit() { }
        public void EndInit() { PerformLayout(); }

        /// <summary>Controls of one line's height (buttons, single-line boxes, combos, checks) keep it.</summary>
        static bool OneLine(Control c) => c is ButtonBase || c is ComboBox || (c is TextBoxBase t && !t.Multiline);

        static void Collect(LayoutControlGroup g, Point offset, List<(LayoutControlItem it, Rectangle r)> list, LayoutControl owner)
        {
            foreach (BaseLayoutItem b in g.Items)
            {
                b.Owner = owner;
                if (b.Visibility == LayoutVisibility.Never) continue;
                var r = new Rectangle(b.Location + (Size)offset, b.Size);
                if (b is LayoutControlGroup sub) Collect(sub, r.Location, list, owner);
                else if (b is LayoutControlItem li) list.Add((li, r));
            }
        }

        /// <summary>
        /// The size an item that spans exactly one segment pins that segment to, or -1: equal
        /// min and max sizes; a one-line control's designer height; a one-line label's text height.
        /// </summary>
        static int Pin(LayoutControlItem it, bool horz, int design)
        {
            int max = horz ? it.MaxSize.Width : it.MaxSize.Height, min = horz ? it.MinSize.Width : it.MinSize.Height;
            if (max > 0) return min == max ? max : Math.Max(design, min);
            if (horz) return -1;
            if (OneLine(it.Control)) return design;
            if (it.Control is XtraEditors.LabelControl l && l.Appearance.TextOptions.WordWrap != WordWrap.Wrap) return TextRenderer.MeasureText(l.Text.Length > 0 ? l.Text : "Ag", l.Font).Height + l.Padding.Vertical + it.Padding.Height;
            return -1;
        }

        /// <summary>
        /// New positions of the designer edges along one axis: pinned segments take their pinned
        /// size; one other segment (under an empty-space item if any, else the largest) takes up the
        /// difference to the available length, but not below its items' minimum size.
        /// </summary>
        static int[] Stretch(List<(LayoutControlItem it, Rectangle r)> items, bool horz, int length)
        {
            int[] e = items.SelectMany(x => horz ? new[] { x.r.Left, x.r.Right } : new[] { x.r.Top, x.r.Bottom }).Distinct().OrderBy(v => v).ToArray();
            int n = e.Length - 1;
            if (n < 1) return e;
            int[] size = new int[n], floor = new int[n];
            bool[] pinned = new bool[n], empty = new bool[n];
            for (int i = 0; i < n; i++)
            {
                int design = e[i + 1] - e[i], pin = -1;
                foreach (var (it, r) in items)
                {
                    int a = horz ? r.Left : r.Top, b = horz ? r.Right : r.Bottom;
                    if (a > e[i] || b < e[i + 1]) continue;
                    if (it is EmptySpaceItem) empty[i] = true;
                    if (a != e[i] || b != e[i + 1]) continue;
                    pin = Math.Max(pin, Pin(it, horz, design));
                    floor[i] = Math.Max(floor[i], horz ? it.MinSize.Width : it.MinSize.Height);
                }
                pinned[i] = pin >= 0;
                size[i] = pinned[i] ? pin : design;
            }
            int pick = -1;
            for (int pass = 0; pass < 2 && pick < 0; pass++)
                for (int i = 0; i < n; i++)
                    if (!pinned[i] && (pass == 1 || empty[i]) && (pick < 0 || size[i] > size[pick])) pick = i;
            if (pick < 0) pick = n - 1;
            size[pick] = Math.Max(floor[pick], size[pick] + length - size.Sum());
            int[] pos = new int[n + 1];
            for (int i = 0; i < n; i++) pos[i + 1] = pos[i] + size[i];
            return pos;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            _captions.Clear();
            if (Root == null) return;
            var items = new List<(LayoutControlItem it, Rectangle r)>();
            Collect(Root, Point.Empty, items, this);
            var p = Root.Padding;
            var area = new Rectangle(p.Left, p.Top, ClientSize.Width - p.Width, ClientSize.Height - p.Height);
            if (items.All(x => x.r.Size.IsEmpty))
            {
                // No designer sizes: stack the items top to bottom.
                int y = area.Top;
                for (int i = 0; i < items.Count; i++)
                {
                    int h = items[i].it.Control?.Height ?? 20;
                    items[i] = (items[i].it, new Rectangle(0, y - area.Top, area.Width, h + items[i].it.Padding.Height));
                    y += items[i].r.Height;
                }
            }
            else
            {
                int[] ex = items.SelectMany(x => new[] { x.r.Left, x.r.Right }).Distinct().OrderBy(v => v).ToArray();
                int[] ey = items.SelectMany(x => new[] { x.r.Top, x.r.Bottom }).Distinct().OrderBy(v => v).ToArray();
                int[] nx = Stretch(items, true, area.Width), ny = Stretch(items, false, area.Height);
                for (int i = 0; i < items.Count; i++)
                {
                    var r = items[i].r;
                    int l = nx[Array.IndexOf(ex, r.Left)], t = ny[Array.IndexOf(ey, r.Top)];
                    items[i] = (items[i].it, Rectangle.FromLTRB(l, t, nx[Array.IndexOf(ex, r.Right)], ny[Array.IndexOf(ey, r.Bottom)]));
                }
            }
            foreach (var (it, r0) in items)
            {
                var pad = it.Padding;
                var r = new Rectangle(area.Left + r0.Left + pad.Left, area.Top + r0.Top + pad.Top, Math.Max(0, r0.Width - pad.Width), Math.Max(0, r0.Height - pad.Height));
                if (it is EmptySpaceItem || it.Control == null) continue;
                if (it.TextVisible && !string.IsNullOrEmpty(it.Text))
                {
                    int w = it.TextSize.Width > 0 ? it.TextSize.Width : TextRenderer.MeasureText(it.Text, Font).Width + 4;
                    _captions.Add((it.Text, new Rectangle(r.Left, r.Top, w, r.Height)));
                    r = new Rectangle(r.Left + w, r.Top, Math.Max(0, r.Width - w), r.Height);
                }
                if (it.Control.Parent != this) Controls.Add(it.Control);
                if (OneLine(it.Control))
                    it.Control.Bounds = new Rectangle(r.Left, r.Top, r.Width, Math.Min(r.Height, Math.Max(it.Control.PreferredSize.Height, 20)));
                else if (it.FillControlToClientArea)
                    it.Control.Bounds = r;
                else
                    it.Control.Bounds = new Rectangle(r.Location, new Size(Math.Min(r.Width, it.Control.Width), Math.Min(r.Height, it.Control.Height)));
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var (text, r) in _captions)
                TextRenderer.DrawText(e.Graphics, text, Font, r, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }
}
