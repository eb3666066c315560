// Stand-in for the label UI library: keeps the configuration, the data formats and the address
// entries, prints labels to standard output (printer stand-in), normalises addresses (address-fixer
// stand-in) and shows a plain print dialog (LabelDialog.cs). Only the members the parts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace DymoAddinUI
{
    public struct DymoAddinUIInitParams
    {
        public bool useDataFormats;
        public bool showPasteBtn;
        public bool allowQuickPrintConfig;
        public bool showNoPrinterError;
    }

    public enum AddinUIHelpEventSource
    {
        MainDialog,
        SettingsDlg,
        BarcodeDlg,
        AddressFixerDlg,
        stLabelSelPage,
        stLabelOptionsPage,
        stAddinOptionsPage,
        stAddinDataFormatEditorPage
    }

    public enum FormatElementType
    {
        etFieldName,
        etNewLine,
        etStringLiteral
    }

    public interface IFormatElement
    {
        FormatElementType ElementType { get; }
        string ElementData { get; }
    }

    public class FormatElement : IFormatElement
    {
        public FormatElementType ElementType { get; set; }
        public string ElementData { get; set; }
    }

    public interface IFormatElementList
    {
        int Count { get; }
        IFormatElement GetFormatElement(int index);
        void AddFormatElement(IFormatElement element);
    }

    class FormatElementList : List<IFormatElement>, IFormatElementList
    {
        public IFormatElement GetFormatElement(int index) { return this[index]; }
        public void AddFormatElement(IFormatElement element) { Add(element); }
    }

    public interface IDataFormat
    {
        string FormatName { get; }
        IFormatElementList Format { get; }
    }

    public class DataFormat : IDataFormat
    {
        private readonly FormatElementList _format = new FormatElementList();
        public string FormatName { get; set; }
        public IFormatElementList Format { get { return _format; } }
    }

    public class DataFormatList
    {
        internal readonly List<IDataFormat> Formats = new List<IDataFormat>();
        public void AddDataFormat(IDataFormat dataFormat) { Formats.Add(dataFormat); }
    }

    public class DymoAddinUIConfiguration
    {
        private readonly DataFormatList _dataFormatList = new DataFormatList();
        /// <summary>The field names the format editor offers.</summary>
        internal readonly List<string> FieldNames = new List<string>();
        public IDataFormat DataFormat { get; set; }
        public DataFormatList DataFormatList { get { return _dataFormatList; } }
        public bool EnableQuickPrint { get; set; }
        public void AddDataFormatFieldName(string fieldName) { FieldNames.Add(fieldName); }
    }

    public delegate void GetAvailableFieldsEventHandler(DymoAddinUIConfiguration config);
    public delegate void GetDefaultDataFormatsEventHandler(DymoAddinUIConfiguration config);
    public delegate void ConfigDataFormatChangedEventHandler(DymoAddinUIConfiguration config);
    public delegate void ConfigChangedEventHandler(DymoAddinUIConfiguration config);
    public delegate void AddinUIHelpEventHandler(AddinUIHelpEventSource helpEventSource, out int helpContextID);

    public class DymoAddinUI
    {
        private static readonly Dictionary<string, string> StreetTypes = new Dictionary<string, string>
        {
            { "St", "Street" }, { "Ave", "Avenue" }, { "Rd", "Road" }, { "Blvd", "Boulevard" }, { "Dr", "Drive" }, { "Ln", "Lane" }
        };

        internal readonly List<string> Entries = new List<string>();
        internal DymoAddinUIInitParams InitParams;
        internal string AddinName;
        private DymoAddinUIConfiguration _configuration;
        private bool _configurationFilled;

        public event GetAvailableFieldsEventHandler OnGetAvailableFields;
        public event GetDefaultDataFormatsEventHandler OnGetDefaultDataFormats;
        public event ConfigDataFormatChangedEventHandler OnConfigurationDataFormatChanged;
        public event ConfigChangedEventHandler OnConfigurationChanged;
        public event AddinUIHelpEventHandler OnAddinUIHelp;

        public void Initialize(string appName, string addinName, DymoAddinUIInitParams initParams)
        {
            AddinName = addinName;
            InitParams = initParams;
            _configuration = new DymoAddinUIConfiguration();
            _configurationFilled = !initParams.useDataFormats;
        }

        /// <summary>
        /// The host subscribes to the format and field events after Initialize, so with data formats
        /// they are raised when the configuration is first needed; the first format becomes current.
        /// </summary>
        public DymoAddinUIConfiguration Configuration
        {
            get
            {
                if (!_configurationFilled)
                {
                    _configurationFilled = true;
                    OnGetDefaultDataFormats?.Invoke(_configuration);
                    if (_configuration.DataFormatList.Formats.Count > 0)
                    {
                        _configuration.DataFormat = _configuration.DataFormatList.Formats[0];
                    }
                    OnGetAvailableFields?.Invoke(_configuration);
                }
                return _configuration;
            }
        }

        public void AddAddressEntry(string address) { Entries.Add(address); }
        public void ClearAllAddressEntries() { Entries.Clear(); }
        public int GetAddressEntryCount() { return Entries.Count; }
        public string GetAddressEntry(int index) { return Entries[index]; }

        /// <summary>
        /// Address-fixer stand-in: collapses runs of spaces and tabs, trims the lines and spells out
        /// a street type abbreviated at the end of a line or before a comma. True when an entry changed.
        /// </summary>
        public bool AddressFixAddressList()
        {
            bool changed = false;
            for (int i = 0; i < Entries.Count; i++)
            {
                string s = Regex.Replace(Entries[i], "[ \t]+", " ");
                s = Regex.Replace(s, " ?(\r\n|\r|\n) ?", "$1").Trim(' ');
                s = Regex.Replace(s, @"\b(St|Ave|Rd|Blvd|Dr|Ln)\.?(?=,|\r|\n|$)", m => StreetTypes[m.Groups[1].Value]);
                changed |= s != Entries[i];
                Entries[i] = s;
            }
            return changed;
        }

        /// <summary>Printer stand-in: writes each label's text to standard output, once per copy.</summary>
        public void PrintAddressList(int copies)
        {
            Print(Entries, copies);
        }

        internal void Print(IEnumerable<string> labels, int copies)
        {
            foreach (string label in labels)
            {
                for (int copy = 0; copy < copies; copy++)
                {
                    Console.WriteLine("--- label ---");
                    Console.WriteLine(label.Replace("\r\n", "\n").Replace('\r', '\n'));
                }
            }
        }

        public void ShowModal(bool allowMultiple, int x, int y, int width, int height)
        {
            using (LabelDialog dialog = new LabelDialog(this, allowMultiple))
            {
                dialog.StartPosition = FormStartPosition.Manual;
                dialog.SetBounds(x, y, width, height);
                dialog.ShowDialog();
            }
        }

        internal void ChangeDataFormat(IDataFormat dataFormat)
        {
            Configuration.DataFormat = dataFormat;
            OnConfigurationDataFormatChanged?.Invoke(Configuration);
        }

        internal void ChangeQuickPrint(bool enable)
        {
            Configuration.EnableQuickPrint = enable;
            OnConfigurationChanged?.Invoke(Configuration);
        }

        internal void ShowHelp(AddinUIHelpEventSource helpEventSource)
        {
            int helpContextID = 0;
            OnAddinUIHelp?.Invoke(helpEventSource, out helpContextID);
            MessageBox.Show("Help topic " + helpContextID, AddinName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>Sets the thread's UI culture to the label UI's language (the installed UI culture) and restores it.</summary>
    public class LanguageSelector : IDisposable
    {
        private readonly CultureInfo _previous = Thread.CurrentThread.CurrentUICulture;

        public LanguageSelector() { Thread.CurrentThread.CurrentUICulture = CultureInfo.InstalledUICulture; }

        public void Dispose() { Thread.CurrentThread.CurrentUICulture = _previous; }
    }

    public static class LocalizationSupport
    {
        public static bool IsUSMarketRegion
        {
            get { return RegionInfo.CurrentRegion.TwoLetterISORegionName == "US"; }
        }
    }
}
