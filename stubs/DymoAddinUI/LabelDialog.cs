// Stand-in for the label UI's print dialog: lists the address entries and offers the data-format
// choice, the Quick Print option, Help and Print.
using System;
using System.Windows.Forms;

namespace DymoAddinUI
{
    class LabelDialog : Form
    {
        private readonly DymoAddinUI _addinUI;
        private readonly ListBox _entries = new ListBox { Name = "entries", Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly ComboBox _dataFormat = new ComboBox { Name = "dataFormat", DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
        private readonly CheckBox _quickPrint = new CheckBox { Name = "quickPrint", Text = "Quick Print", AutoSize = true };
        private readonly Button _help = new Button { Name = "help", Text = "Help" };
        private readonly Button _print = new Button { Name = "print", Text = "Print" };
        private readonly Button _close = new Button { Name = "close", Text = "Close", DialogResult = DialogResult.Cancel };

        public LabelDialog(DymoAddinUI addinUI, bool allowMultiple)
        {
            _addinUI = addinUI;
            DymoAddinUIConfiguration config = addinUI.Configuration;
            Text = addinUI.AddinName;
            _entries.SelectionMode = allowMultiple ? SelectionMode.MultiExtended : SelectionMode.One;

            _dataFormat.Visible = addinUI.InitParams.useDataFormats;
            foreach (IDataFormat dataFormat in config.DataFormatList.Formats)
            {
                _dataFormat.Items.Add(dataFormat.FormatName);
            }
            _dataFormat.SelectedIndex = config.DataFormatList.Formats.IndexOf(config.DataFormat);
            _dataFormat.SelectedIndexChanged += DataFormat_SelectedIndexChanged;

            _quickPrint.Visible = addinUI.InitParams.allowQuickPrintConfig;
            _quickPrint.Checked = config.EnableQuickPrint;
            _quickPrint.CheckedChanged += (s, e) => _addinUI.ChangeQuickPrint(_quickPrint.Checked);

            // The pages of the data-format dialog share the label selection page's help.
            _help.Click += (s, e) => _addinUI.ShowHelp(addinUI.InitParams.useDataFormats
                ? AddinUIHelpEventSource.stLabelSelPage : AddinUIHelpEventSource.MainDialog);
            _print.Click += Print_Click;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { _dataFormat, _quickPrint, _help, _print, _close });
            Controls.Add(_entries);
            Controls.Add(buttons);
            AcceptButton = _print;
            CancelButton = _close;
            FillEntries();
        }

        private void FillEntries()
        {
            _entries.Items.Clear();
            foreach (string entry in _addinUI.Entries)
            {
                _entries.Items.Add(string.Join(", ", entry.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)));
            }
            for (int i = 0; i < _entries.Items.Count; i++)
            {
                _entries.SetSelected(i, i == 0 || _entries.SelectionMode != SelectionMode.One);
            }
        }

        private void DataFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            _addinUI.ChangeDataFormat(_addinUI.Configuration.DataFormatList.Formats[_dataFormat.SelectedIndex]);
            FillEntries();
        }

        private void Print_Click(object sender, EventArgs e)
        {
            foreach (int index in _entries.SelectedIndices)
            {
                _addinUI.Print(new[] { _addinUI.Entries[index] }, 1);
            }
            DialogResult = DialogResult.OK;
        }
    }
}
