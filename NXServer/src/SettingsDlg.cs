using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SharedCS;
using SharedCS.Settings;

namespace NXServer
{
    /// <summary>
    /// The settings profile dialog: one tab per document type plus hidden content, the profile
    /// name, OK and Cancel. The presenter (DetailedSettings) reads and writes the public
    /// properties, by reflection too, so their names must stay as in ISettingsDlg. Values set
    /// through the properties raise no events; only changes made by the user do.
    /// </summary>
    public class SettingsDlg : ProfileEditDlg, ISettingsDlg
    {
        public event SettingsViewEventTypes.SettingsDlgCancelledHandler SettingsDlgCancelled;
        public event SettingsViewEventTypes.SettingsOKButtonClickedHandler OKButtonClicked;
        public event SettingsViewEventTypes.SettingsDlgProfileNameChangedHandler SettingsDlgProfileNameChanged;
        public event SettingsViewEventTypes.SettingsEventNotification PowerPointResizeImagesCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification WordResizeImagesCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification ExcelResizeImagesCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification PDFResizeImagesCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification JPEGResizeImagesCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification PowerPointImageSizeChanged;
        public event SettingsViewEventTypes.SettingsEventNotification WordImageSizeChanged;
        public event SettingsViewEventTypes.SettingsEventNotification ExcelImageSizeChanged;
        public event SettingsViewEventTypes.SettingsEventNotification PDFImageSizeChanged;
        public event SettingsViewEventTypes.SettingsEventNotification JPEGImageSizeChanged;
        public event SettingsViewEventTypes.SettingsEventNotification PowerPointJPEGQualityChanged;
        public event SettingsViewEventTypes.SettingsEventNotification WordJPEGQualityChanged;
        public event SettingsViewEventTypes.SettingsEventNotification ExcelJPEGQualityChanged;
        public event SettingsViewEventTypes.SettingsEventNotification PDFJPEGQualityChanged;
        public event SettingsViewEventTypes.SettingsEventNotification JPEGJPEGQualityChanged;
        public event SettingsViewEventTypes.SettingsEventNotification PowerPointAllowQuantCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification WordAllowQuantCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification ExcelAllowQuantCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification PowerPointAllowJPEGCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification WordAllowJPEGCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification ExcelAllowJPEGCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification PDFAllowJPEGCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification PDFSubsetFontsCheckboxClicked;
        public event SettingsViewEventTypes.SettingsEventNotification PowerPointSlideMastersChanged;
        public event SettingsViewEventTypes.SettingsEventNotification HidContPowerPointDiscardCroppedChanged;
        public event SettingsViewEventTypes.SettingsEventNotification HidContWordDiscardCroppedChanged;
        public event SettingsViewEventTypes.SettingsEventNotification HidContExcelDiscardCroppedChanged;
        public event SettingsViewEventTypes.SettingsEventNotification HidContPowerPointFlattenEmbeddedChanged;
        public event SettingsViewEventTypes.SettingsEventNotification HidContWordFlattenEmbeddedChanged;
        public event SettingsViewEventTypes.SettingsEventNotification HidContExcelFlattenEmbeddedChanged;
        public event SettingsViewEventTypes.SettingsEventNotification HidContWordRemove2007CompatibilityChanged;
        public event SettingsViewEventTypes.SettingsEventNotification HidContExcelCleanExcessCellFormattingChanged;
        public event SettingsViewEventTypes.SettingsEventNotification HidContPDFDeletePrivateDataChanged;
        public event SettingsViewEventTypes.SettingsEventNotification HidContJPEGRemoveEXIFChanged;
        /// <summary>
        /// Part of the interface, but neither the interface nor the model has a value for it and no
        /// presenter handler exists, so the dialog has no control for it and never raises it.
        /// </summary>
        public event SettingsViewEventTypes.SettingsEventNotification JPEGSkipSmallerFilesChanged { add { } remove { } }

        private readonly LabelControl _jpegWarning = new LabelControl { Name = "JPEGWarning", AutoSize = true, Visible = false,
            Text = "Resized JPEG files replace the originals at the smaller size." };
        private readonly CheckEdit _pptResize, _wordResize, _excelResize, _pdfResize, _jpegResize;
        private readonly ComboBoxEdit _pptSize, _wordSize, _excelSize, _pdfSize, _jpegSize;
        private readonly NumericUpDown _pptQuality, _wordQuality, _excelQuality, _pdfQuality, _jpegQuality;
        private readonly CheckEdit _pptQuant, _wordQuant, _excelQuant, _pptToJpeg, _wordToJpeg, _excelToJpeg, _pdfToJpeg, _pdfSubsetFonts, _pptSlideMasters;
        private readonly CheckEdit _pptCropped, _wordCropped, _excelCropped, _pptFlatten, _wordFlatten, _excelFlatten;
        private readonly CheckEdit _word2007, _excelCellFormatting, _pdfPrivateData, _jpegExif;

        public SettingsDlg(IResourceAccessor accessor) : base(accessor, "Settings profile", new Size(480, 460))
        {

            FlowLayoutPanel name = NameRow(() => SettingsDlgProfileNameChanged?.Invoke(_profileName.Text));

            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            FlowLayoutPanel p = Page(tabs, "PowerPoint");
            _pptResize = AddCheck(p, "ImgOptPowerPointResize", "Resize images", () => PowerPointResizeImagesCheckboxClicked?.Invoke());
            _pptSize = AddSize(p, "ImgOptPowerPointSize", () => PowerPointImageSizeChanged?.Invoke());
            _pptQuality = AddQuality(p, "ImgOptPowerPointJPEGQuality", () => PowerPointJPEGQualityChanged?.Invoke());
            _pptQuant = AddCheck(p, "ImgOptPowerPointAllowQuant", "Reduce image colours (quantise)", () => PowerPointAllowQuantCheckboxClicked?.Invoke());
            _pptToJpeg = AddCheck(p, "ImgOptPowerPointAllowJPEG", "Convert images to JPEG", () => PowerPointAllowJPEGCheckboxClicked?.Invoke());
            _pptSlideMasters = AddCheck(p, "ImgOptPowerPointIncludeSlideMasters", "Include slide masters", () => PowerPointSlideMastersChanged?.Invoke());

            p = Page(tabs, "Word");
            _wordResize = AddCheck(p, "ImgOptWordResize", "Resize images", () => WordResizeImagesCheckboxClicked?.Invoke());
            _wordSize = AddSize(p, "ImgOptWordSize", () => WordImageSizeChanged?.Invoke());
            _wordQuality = AddQuality(p, "ImgOptWordJPEGQuality", () => WordJPEGQualityChanged?.Invoke());
            _wordQuant = AddCheck(p, "ImgOptWordAllowQuant", "Reduce image colours (quantise)", () => WordAllowQuantCheckboxClicked?.Invoke());
            _wordToJpeg = AddCheck(p, "ImgOptWordAllowJPEG", "Convert images to JPEG", () => WordAllowJPEGCheckboxClicked?.Invoke());

            p = Page(tabs, "Excel");
            _excelResize = AddCheck(p, "ImgOptExcelResize", "Resize images", () => ExcelResizeImagesCheckboxClicked?.Invoke());
            _excelSize = AddSize(p, "ImgOptExcelSize", () => ExcelImageSizeChanged?.Invoke());
            _excelQuality = AddQuality(p, "ImgOptExcelJPEGQuality", () => ExcelJPEGQualityChanged?.Invoke());
            _excelQuant = AddCheck(p, "ImgOptExcelAllowQuant", "Reduce image colours (quantise)", () => ExcelAllowQuantCheckboxClicked?.Invoke());
            _excelToJpeg = AddCheck(p, "ImgOptExcelAllowJPEG", "Convert images to JPEG", () => ExcelAllowJPEGCheckboxClicked?.Invoke());

            p = Page(tabs, "PDF");
            _pdfResize = AddCheck(p, "ImgOptPDFResize", "Resize images", () => PDFResizeImagesCheckboxClicked?.Invoke());
            _pdfSize = AddSize(p, "ImgOptPDFSize", () => PDFImageSizeChanged?.Invoke());
            _pdfQuality = AddQuality(p, "ImgOptPDFJPEGQuality", () => PDFJPEGQualityChanged?.Invoke());
            _pdfToJpeg = AddCheck(p, "ImgOptPDFAllowJPEG", "Convert images to JPEG", () => PDFAllowJPEGCheckboxClicked?.Invoke());
            _pdfSubsetFonts = AddCheck(p, "ImgOptPDFSubsetFonts", "Subset embedded fonts", () => PDFSubsetFontsCheckboxClicked?.Invoke());

            p = Page(tabs, "JPEG");
            _jpegResize = AddCheck(p, "ImgOptJPEGResize", "Resize images", () => JPEGResizeImagesCheckboxClicked?.Invoke());
            _jpegSize = AddSize(p, "ImgOptJPEGSize", () => JPEGImageSizeChanged?.Invoke());
            _jpegQuality = AddQuality(p, "ImgOptJPEGJPEGQuality", () => JPEGJPEGQualityChanged?.Invoke());
            p.Controls.Add(_jpegWarning);
            if (accessor != null) _jpegWarning.ForeColor = accessor.WarningTextColour;

            p = Page(tabs, "Hidden content");
            Heading(p, "PowerPoint");
            _pptCropped = AddCheck(p, "HidContPowerPointDiscardCropped", "Discard cropped image areas", () => HidContPowerPointDiscardCroppedChanged?.Invoke());
            _pptFlatten = AddCheck(p, "HidContPowerPointFlattenEmbedded", "Flatten embedded objects", () => HidContPowerPointFlattenEmbeddedChanged?.Invoke());
            Heading(p, "Word");
            _wordCropped = AddCheck(p, "HidContWordDiscardCropped", "Discard cropped image areas", () => HidContWordDiscardCroppedChanged?.Invoke());
            _wordFlatten = AddCheck(p, "HidContWordFlattenEmbedded", "Flatten embedded objects", () => HidContWordFlattenEmbeddedChanged?.Invoke());
            _word2007 = AddCheck(p, "HidContWordRemove2007Compatibility", "Remove Word 2007 compatibility data", () => HidContWordRemove2007CompatibilityChanged?.Invoke());
            Heading(p, "Excel");
            _excelCropped = AddCheck(p, "HidContExcelDiscardCropped", "Discard cropped image areas", () => HidContExcelDiscardCroppedChanged?.Invoke());
            _excelFlatten = AddCheck(p, "HidContExcelFlattenEmbedded", "Flatten embedded objects", () => HidContExcelFlattenEmbeddedChanged?.Invoke());
            _excelCellFormatting = AddCheck(p, "HidContExcelCleanExcessCellFormatting", "Clean excess cell formatting", () => HidContExcelCleanExcessCellFormattingChanged?.Invoke());
            Heading(p, "PDF and JPEG");
            _pdfPrivateData = AddCheck(p, "HidContPDFDeletePrivateData", "PDF: delete private data", () => HidContPDFDeletePrivateDataChanged?.Invoke());
            _jpegExif = AddCheck(p, "HidContJPEGRemoveEXIF", "JPEG: remove EXIF data", () => HidContJPEGRemoveEXIFChanged?.Invoke());
            p.AutoScroll = true;

            FlowLayoutPanel buttons = OkCancelRow(() => OKButtonClicked?.Invoke(ProfileName));

            Controls.Add(tabs);
            Controls.Add(name);
            Controls.Add(buttons);
        }

        private static FlowLayoutPanel Page(TabControl tabs, string text)
        {
            TabPage page = new TabPage(text);
            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, Dock = DockStyle.Fill, Padding = new Padding(8) };
            page.Controls.Add(panel);
            tabs.TabPages.Add(page);
            return panel;
        }

        private static void Heading(FlowLayoutPanel panel, string text)
        {
            LabelControl label = new LabelControl { Text = text, AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
            label.Font = new Font(label.Font, FontStyle.Bold);
            panel.Controls.Add(label);
        }

        private CheckEdit AddCheck(FlowLayoutPanel panel, string name, string text, Action raise)
        {
            CheckEdit check = new CheckEdit { Name = name, Text = text, AutoSize = true };
            check.CheckedChanged += (s, e) => { if (!_quiet) raise(); };
            panel.Controls.Add(check);
            return check;
        }

        private ComboBoxEdit AddSize(FlowLayoutPanel panel, string name, Action raise)
        {
            ComboBoxEdit combo = new ComboBoxEdit { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
            combo.SelectedIndexChanged += (s, e) => { if (!_quiet) raise(); };
            panel.Controls.Add(Row("Largest image size:", combo));
            return combo;
        }

        /// <summary>The range until the presenter sets the model's: 1 (smallest file) to 9 (best image).</summary>
        private NumericUpDown AddQuality(FlowLayoutPanel panel, string name, Action raise)
        {
            NumericUpDown spin = new NumericUpDown { Name = name, Minimum = 1, Maximum = 9, Value = 7, Width = 60 };
            spin.ValueChanged += (s, e) => { if (!_quiet) raise(); };
            panel.Controls.Add(Row("JPEG quality:", spin));
            return spin;
        }

        private static FlowLayoutPanel Row(string text, Control control)
        {
            FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, Margin = new Padding(16, 0, 0, 0) };
            row.Controls.Add(new LabelControl { Text = text, AutoSize = true, Width = 130, Padding = new Padding(0, 4, 0, 0) });
            row.Controls.Add(control);
            return row;
        }

        private void SetChecked(CheckBox check, bool value) { Quietly(() => check.Checked = value); }

        private void SetIndex(ComboBox combo, int index) { Quietly(() => combo.SelectedIndex = index >= 0 && index < combo.Items.Count ? index : -1); }

        private void SetItems(ComboBox combo, List<string> items)
        {
            Quietly(() =>
            {
                int index = combo.SelectedIndex;
                combo.Items.Clear();
                if (items != null) combo.Items.AddRange(items.ToArray());
                combo.SelectedIndex = index < combo.Items.Count ? index : -1;
            });
        }

        public void ShowSettingsView(string profileName) { ShowForProfile(); }

        protected override void OnCancelled() { SettingsDlgCancelled?.Invoke(); }

        public void SetJPEGWarningVisibility(bool state) { _jpegWarning.Visible = state; }


        public List<string> ImgOptMSOSizeStrings { set { SetItems(_pptSize, value); SetItems(_wordSize, value); SetItems(_excelSize, value); } }
        /// <summary>The JPEG sizes share the PDF list (the model gives JPEG no list of its own).</summary>
        public List<string> ImgOptPDFSizeStrings { set { SetItems(_pdfSize, value); SetItems(_jpegSize, value); } }

        public bool ImgOptPowerPointResize { get { return _pptResize.Checked; } set { SetChecked(_pptResize, value); } }
        public bool ImgOptWordResize { get { return _wordResize.Checked; } set { SetChecked(_wordResize, value); } }
        public bool ImgOptExcelResize { get { return _excelResize.Checked; } set { SetChecked(_excelResize, value); } }
        public bool ImgOptPDFResize { get { return _pdfResize.Checked; } set { SetChecked(_pdfResize, value); } }
        public bool ImgOptJPEGResize { get { return _jpegResize.Checked; } set { SetChecked(_jpegResize, value); } }

        public int ImgOptPowerPointSize { get { return _pptSize.SelectedIndex; } set { SetIndex(_pptSize, value); } }
        public int ImgOptWordSize { get { return _wordSize.SelectedIndex; } set { SetIndex(_wordSize, value); } }
        public int ImgOptExcelSize { get { return _excelSize.SelectedIndex; } set { SetIndex(_excelSize, value); } }
        public int ImgOptPDFSize { get { return _pdfSize.SelectedIndex; } set { SetIndex(_pdfSize, value); } }
        public int ImgOptJPEGSize { get { return _jpegSize.SelectedIndex; } set { SetIndex(_jpegSize, value); } }

        public bool ImgOptPowerPointSizeEnableState { set { _pptSize.Enabled = value; } }
        public bool ImgOptWordSizeEnableState { set { _wordSize.Enabled = value; } }
        public bool ImgOptExcelSizeEnableState { set { _excelSize.Enabled = value; } }
        public bool ImgOptPDFSizeEnableState { set { _pdfSize.Enabled = value; } }
        public bool ImgOptJPEGSizeEnableState { set { _jpegSize.Enabled = value; } }

        public int ImgOptPowerPointJPEGQuality { get { return (int)_pptQuality.Value; } set { SetValue(_pptQuality, value); } }
        public int ImgOptWordJPEGQuality { get { return (int)_wordQuality.Value; } set { SetValue(_wordQuality, value); } }
        public int ImgOptExcelJPEGQuality { get { return (int)_excelQuality.Value; } set { SetValue(_excelQuality, value); } }
        public int ImgOptPDFJPEGQuality { get { return (int)_pdfQuality.Value; } set { SetValue(_pdfQuality, value); } }
        public int ImgOptJPEGJPEGQuality { get { return (int)_jpegQuality.Value; } set { SetValue(_jpegQuality, value); } }

        public int ImgOptPowerPointJPEGQualityMin { set { SetMinimum(_pptQuality, value); } }
        public int ImgOptPowerPointJPEGQualityMax { set { SetMaximum(_pptQuality, value); } }
        public int ImgOptWordJPEGQualityMin { set { SetMinimum(_wordQuality, value); } }
        public int ImgOptWordJPEGQualityMax { set { SetMaximum(_wordQuality, value); } }
        public int ImgOptExcelJPEGQualityMin { set { SetMinimum(_excelQuality, value); } }
        public int ImgOptExcelJPEGQualityMax { set { SetMaximum(_excelQuality, value); } }
        public int ImgOptPDFJPEGQualityMin { set { SetMinimum(_pdfQuality, value); } }
        public int ImgOptPDFJPEGQualityMax { set { SetMaximum(_pdfQuality, value); } }
        public int ImgOptJPEGJPEGQualityMin { set { SetMinimum(_jpegQuality, value); } }
        public int ImgOptJPEGJPEGQualityMax { set { SetMaximum(_jpegQuality, value); } }

        public bool ImgOptPowerPointAllowQuant { get { return _pptQuant.Checked; } set { SetChecked(_pptQuant, value); } }
        public bool ImgOptWordAllowQuant { get { return _wordQuant.Checked; } set { SetChecked(_wordQuant, value); } }
        public bool ImgOptExcelAllowQuant { get { return _excelQuant.Checked; } set { SetChecked(_excelQuant, value); } }
        public bool ImgOptPowerPointAllowJPEG { get { return _pptToJpeg.Checked; } set { SetChecked(_pptToJpeg, value); } }
        public bool ImgOptWordAllowJPEG { get { return _wordToJpeg.Checked; } set { SetChecked(_wordToJpeg, value); } }
        public bool ImgOptExcelAllowJPEG { get { return _excelToJpeg.Checked; } set { SetChecked(_excelToJpeg, value); } }
        public bool ImgOptPDFAllowJPEG { get { return _pdfToJpeg.Checked; } set { SetChecked(_pdfToJpeg, value); } }
        public bool ImgOptPDFSubsetFonts { get { return _pdfSubsetFonts.Checked; } set { SetChecked(_pdfSubsetFonts, value); } }
        public bool ImgOptPowerPointIncludeSlideMasters { get { return _pptSlideMasters.Checked; } set { SetChecked(_pptSlideMasters, value); } }
        /// <summary>Not in ISettingsDlg, but named in the presenter's table, which sets it by reflection.</summary>
        public bool ImgOptPowerPointIncludeSlideMastersEnableState { set { _pptSlideMasters.Enabled = value; } }

        public bool HidContPowerPointDiscardCropped { get { return _pptCropped.Checked; } set { SetChecked(_pptCropped, value); } }
        public bool HidContWordDiscardCropped { get { return _wordCropped.Checked; } set { SetChecked(_wordCropped, value); } }
        public bool HidContExcelDiscardCropped { get { return _excelCropped.Checked; } set { SetChecked(_excelCropped, value); } }
        public bool HidContPowerPointFlattenEmbedded { get { return _pptFlatten.Checked; } set { SetChecked(_pptFlatten, value); } }
        public bool HidContWordFlattenEmbedded { get { return _wordFlatten.Checked; } set { SetChecked(_wordFlatten, value); } }
        public bool HidContExcelFlattenEmbedded { get { return _excelFlatten.Checked; } set { SetChecked(_excelFlatten, value); } }
        public bool HidContWordRemove2007Compatibility { get { return _word2007.Checked; } set { SetChecked(_word2007, value); } }
        public bool HidContExcelCleanExcessCellFormatting { get { return _excelCellFormatting.Checked; } set { SetChecked(_excelCellFormatting, value); } }
        public bool HidContPDFDeletePrivateData { get { return _pdfPrivateData.Checked; } set { SetChecked(_pdfPrivateData, value); } }
        public bool HidContJPEGRemoveEXIF { get { return _jpegExif.Checked; } set { SetChecked(_jpegExif, value); } }

        public bool HidContPowerPointDiscardCroppedEnableState { set { _pptCropped.Enabled = value; } }
        public bool HidContWordDiscardCroppedEnableState { set { _wordCropped.Enabled = value; } }
        public bool HidContExcelDiscardCroppedEnableState { set { _excelCropped.Enabled = value; } }
        public bool HidContPowerPointFlattenEmbeddedEnableState { set { _pptFlatten.Enabled = value; } }
        public bool HidContWordFlattenEmbeddedEnableState { set { _wordFlatten.Enabled = value; } }
        public bool HidContExcelFlattenEmbeddedEnableState { set { _excelFlatten.Enabled = value; } }
        public bool HidContPDFDeletePrivateDataEnableState { set { _pdfPrivateData.Enabled = value; } }
        public bool HidContJPEGRemoveEXIFEnableState { set { _jpegExif.Enabled = value; } }
    }
}
