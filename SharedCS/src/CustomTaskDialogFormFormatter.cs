/*
 * Sizes a custom task dialog form so that its header text, content text, optional help link and up
 * to three buttons fit. UpdateLayout measures each text on a Graphics from its own control. The
 * widest of the header, help link, button row and a minimum width becomes the dialog width. If the
 * header alone pushes the dialog plus icon column past the maximum, the header is wrapped to fit
 * and its height is measured again. Content is then wrapped to the final width, and the form is
 * resized and shifted. Last, the header and button sizes are fixed and the Graphics objects are
 * disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using System.Drawing.Text;

namespace SharedCS
{
    class CustomTaskDialogFormFormatter
    {
        /// <summary>
        /// Lower bound for each button's width, and also the floor for its MaximumSize.
        /// </summary>
        private readonly int MIN_BUTTON_WIDTH = 75;
        /// <summary>
        /// The minimum applies to the text area alone, without the icon column.
        /// </summary>
        private readonly int MIN_DIALOG_WIDTH = 300;
        private readonly int MAX_DIALOG_WIDTH = 448;
        /// <summary>
        /// Added on both sides of a button's text. For example, text 40 px wide gives 10+40+10=60,
        /// which is then raised to MIN_BUTTON_WIDTH.
        /// </summary>
        private readonly int BUTTON_PADDING = 10;

        /// <summary>
        /// Returns the height of the label's text when it wraps at widthConstraint, rounded up to
        /// whole pixels. It measures one character range covering the whole text. The label's
        /// margins are not included, so callers add them. Callers only call this for non-empty
        /// text.
        /// </summary>
        private int textBlockHeightWithoutMargins(int widthConstraint, Graphics graphics,
            DevExpress.XtraEditors.LabelControl label)
        {
            StringFormat format = new StringFormat(StringFormat.GenericTypographic);
            // The height of int.MaxValue puts no vertical limit on the text, so only the width
            // forces line wrapping.
            RectangleF rect = new RectangleF(
                0f, 0f, widthConstraint, int.MaxValue);
            CharacterRange[] ranges = { new CharacterRange(0, label.Text.Length) };
            Region[] regions = new Region[1];
            format.SetMeasurableCharacterRanges(ranges);
            format.FormatFlags =
                StringFormatFlags.MeasureTrailingSpaces |
                StringFormatFlags.NoClip;
            regions = graphics.MeasureCharacterRanges(label.Text, label.Font, rect, format);
            rect = regions[0].GetBounds(graphics);
            regions[0].Dispose();
            format.Dispose();
            // For example, a measured height of 37.2 returns 38.
            return (int)Math.Ceiling(rect.Height);
        }
        /// <summary>
        /// New heights are applied as differences from the current heights of the layout items.
        /// This keeps the form's other rows, such as the buttons, at their present size.
        /// </summary>
        public void UpdateLayout(ICustomTaskDialogForm form)
        {
            var headerGraphics = form.HeaderTextControl.CreateGraphics();
            headerGraphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            var contentGraphics = form.ContentTextControl.CreateGraphics();
            var button1Graphics = form.Button1Control.CreateGraphics();
            var button2Graphics = form.Button2Control.CreateGraphics();
            var button3Graphics = form.Button3Control.CreateGraphics();
            var helpLinkGraphics = form.HelpLinkTextControl.CreateGraphics();

            // With an unbounded size, each width is the text's natural width, and lines break only
            // at explicit newlines.
            var maxAvailableSize = new Size(int.MaxValue, int.MaxValue);
            TextFormatFlags textFlags = TextFormatFlags.ExternalLeading | TextFormatFlags.NoClipping |
                TextFormatFlags.WordBreak | TextFormatFlags.PreserveGraphicsClipping
                | TextFormatFlags.LeftAndRightPadding;
            var headerTextSize = TextRenderer.MeasureText(
                headerGraphics,
                form.HeaderTextControl.Text,
                form.HeaderTextControl.Font, maxAvailableSize, textFlags);
            var helpLinkTextSize = TextRenderer.MeasureText(
                helpLinkGraphics,
                form.HelpLinkTextControl.Text,
                form.HelpLinkTextControl.Font, maxAvailableSize, textFlags);

            var button1TextSize = TextRenderer.MeasureText(
                button1Graphics,
                form.Button1Control.Text,
                form.Button1Control.Font, maxAvailableSize, textFlags);
            var button2TextSize = TextRenderer.MeasureText(
                button2Graphics,
                form.Button2Control.Text,
                form.Button2Control.Font, maxAvailableSize, textFlags);
            var button3TextSize = TextRenderer.MeasureText(
                button3Graphics,
                form.Button3Control.Text,
                form.Button3Control.Font, maxAvailableSize, textFlags);

            // Horizontal padding around the header text, from both the label and its layout item.
            var headerFieldWidth = form.HeaderTextControl.Padding.Left +
                form.HeaderTextControl.Padding.Right +
                form.HeaderLayoutControl.Padding.Left + form.HeaderLayoutControl.Padding.Right;
            var textWidth = headerTextSize.Width + headerFieldWidth;

            var helpLinkWidth = 0;
            // An empty help link measures zero wide, so its layout item is hidden and adds no
            // width.
            if (helpLinkTextSize.Width > 0)
            {
                form.HelpLinkLayoutControl.Visibility = LayoutVisibility.Always;
                helpLinkWidth =
                    helpLinkTextSize.Width + form.HelpLinkTextControl.Padding.Left +
                    form.HelpLinkTextControl.Padding.Right + form.HelpLinkLayoutControl.Padding.Left +
                    form.HelpLinkLayoutControl.Padding.Right;
            }
            else form.HelpLinkLayoutControl.Visibility = LayoutVisibility.Never;

            // Button1 always counts. Buttons 2 and 3 count as 0 when their text is empty, and
            // their spacer is dropped with them.
            var button1Width = Math.Max(BUTTON_PADDING + button1TextSize.Width + BUTTON_PADDING, MIN_BUTTON_WIDTH);
            var button2Width = form.Button2Control.Text.Length > 0 ? Math.Max(BUTTON_PADDING + button2TextSize.Width + BUTTON_PADDING, MIN_BUTTON_WIDTH) : 0;
            var button3Width = form.Button3Control.Text.Length > 0 ? Math.Max(BUTTON_PADDING + button3TextSize.Width + BUTTON_PADDING, MIN_BUTTON_WIDTH) : 0;
            var button3SpacerWidth = button3Width > 0 ? form.Button3Spacer.Width : 0;
            var button2SpacerWidth = button2Width > 0 ? form.Button2Spacer.Width : 0;
            // For example, buttons 75, 90 and 75 wide with spacers of 6 give 75+6+90+6+75=252.
            var buttonTotalWidth = button3Width + button3SpacerWidth + button2Width + button2SpacerWidth + button1Width;

            var dialogWidth = textWidth;
            dialogWidth = Math.Max(dialogWidth, helpLinkWidth);
            dialogWidth = Math.Max(dialogWidth, buttonTotalWidth);
            // For example, header 250, no help link and buttons 252 give max(250, 0, 252, 300) =
            // 300.
            dialogWidth = Math.Max(dialogWidth, MIN_DIALOG_WIDTH);

            var iconWidth = form.DialogLayoutControlGroup.Padding.Left +
                form.DialogLayoutControlGroup.Padding.Right + form.IconLayoutControl.Width;

            // Only the header is ever wrapped, and only when it is the widest element. For
            // example, with textWidth 500, iconWidth 60 and headerFieldWidth 10, the header wraps
            // to 448-60-10=378 wide, so textWidth becomes 388.
            if (dialogWidth == textWidth && textWidth + iconWidth > MAX_DIALOG_WIDTH)
            {
                var compressedWidth = MAX_DIALOG_WIDTH - iconWidth - headerFieldWidth;
                var compressedHeight = (0 < form.HeaderTextControl.Text.Length) ?
                    textBlockHeightWithoutMargins(compressedWidth, headerGraphics, form.HeaderTextControl)
                    : 0;
                // The header margins are added here because textBlockHeightWithoutMargins leaves
                // them out.
                headerTextSize = new Size(compressedWidth,
                compressedHeight +
                form.HeaderTextControl.Margin.Top + form.HeaderTextControl.Margin.Bottom);
                // The dialog width then equals the compressed header width, or the button row or
                // help link width where either is wider, so neither is clipped.
                textWidth = headerTextSize.Width + headerFieldWidth;
                dialogWidth = Math.Max(textWidth, Math.Max(helpLinkWidth, buttonTotalWidth));
            }

            var textHeight = headerTextSize.Height +
                form.HeaderTextControl.Padding.Top +
                form.HeaderTextControl.Padding.Bottom +
                form.HeaderLayoutControl.Padding.Top + form.HeaderLayoutControl.Padding.Bottom;


            var helpLinkHeight = helpLinkTextSize.Height +
                form.HelpLinkTextControl.Padding.Top +
                form.HelpLinkTextControl.Padding.Bottom +
                form.HelpLinkLayoutControl.Padding.Top + form.HelpLinkLayoutControl.Padding.Bottom;

            var contentPadding = form.ContentTextControl.Padding.Left +
                form.ContentTextControl.Padding.Right + form.ContentLayoutControl.Padding.Left +
                form.ContentLayoutControl.Padding.Right;

            // Content wraps to the final dialog width minus its own padding, so content never
            // widens the dialog.
            var contentWidth = dialogWidth - contentPadding;
            // Empty content adds no text height, but its margins and paddings still count.
            var contentHeight = ((0 < form.ContentTextControl.Text.Length) ?
                textBlockHeightWithoutMargins(contentWidth, contentGraphics, form.ContentTextControl) : 0) +
                form.ContentTextControl.Margin.Top + form.ContentTextControl.Margin.Bottom +
                form.ContentTextControl.Padding.Top + form.ContentTextControl.Padding.Bottom +
                form.ContentLayoutControl.Padding.Top + form.ContentLayoutControl.Padding.Bottom;

            var formWidth = dialogWidth + iconWidth;
            // This is positive when the form grows wider than its current client area.
            var xShift = formWidth - form.ClientSize.Width;

            // The new height is the old client height, minus the old heights of the header,
            // content and (if visible) help link items, plus their new heights. For example, with
            // an old height of 200 and items of 40 and 30, the rest is 130; new heights of 50 and
            // 60 give 240.
            if (form.HelpLinkLayoutControl.Visibility == LayoutVisibility.Always)
                form.ClientSize = new Size(formWidth,
                    (form.ClientSize.Height - (form.ContentLayoutControl.Height + form.HeaderLayoutControl.Height + form.HelpLinkLayoutControl.Height))
                    + contentHeight + textHeight + helpLinkHeight);
            else
                form.ClientSize = new Size(formWidth,
                    (form.ClientSize.Height - (form.ContentLayoutControl.Height + form.HeaderLayoutControl.Height))
                    + contentHeight + textHeight);
            // The form moves left by half its growth so it stays about where it was. A growth of
            // 51 moves it 25 pixels, and a narrower form is not moved.
            if (xShift > 0)
                form.Location = new Point(form.Location.X - (int)(xShift * 0.5), form.Location.Y);


            // Setting MinSize and MaxSize to the same value fixes the header item at exactly the
            // computed size.
            form.HeaderLayoutControl.MinSize = new Size(textWidth, textHeight);
            form.HeaderLayoutControl.MaxSize = new Size(textWidth, textHeight);

            // For a button with text, MinimumSize and MaximumSize are both set to its computed
            // width. With empty text, the minimum becomes 0 and the maximum MIN_BUTTON_WIDTH.
            if(form.Button2Control.Visible)
            {
                form.Button2Control.MinimumSize = new Size(button2Width, form.Button2Control.MinimumSize.Height);
                form.Button2Control.MaximumSize = new Size(Math.Max(button2Width, MIN_BUTTON_WIDTH), form.Button2Control.MaximumSize.Height);
            }
            if(form.Button3Control.Visible)
            {
                form.Button3Control.MinimumSize = new Size(button3Width, form.Button3Control.MinimumSize.Height);
                form.Button3Control.MaximumSize = new Size(Math.Max(button3Width, MIN_BUTTON_WIDTH), form.Button3Control.MaximumSize.Height);
            }

            form.Button1Control.MinimumSize = new Size(button1Width, form.Button1Control.MinimumSize.Height);
            form.Button1Control.MaximumSize = new Size(Math.Max(button1Width, MIN_BUTTON_WIDTH), form.Button1Control.MaximumSize.Height);

            headerGraphics.Dispose();
            contentGraphics.Dispose();
            button1Graphics.Dispose();
            button2Graphics.Dispose();
            button3Graphics.Dispose();
            helpLinkGraphics.Dispose();
        }

    }
}
