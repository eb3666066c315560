/*
 * Code behind a Word ribbon whose three buttons send address text from the active document to a
 * lazily created DymoAddinUI object. Each button handler runs its action inside a LanguageSelector
 * scope. The address fixer reads the selected text, has the add-in correct the list, and writes
 * the results back. The two print buttons gather addresses from the selection, from tables or from
 * Word's envelope feature, then print the list or open the label dialog. Reading and writing share
 * the add-in's address list: the AddAddress overloads append entries, and the SetAddress overloads
 * consume them in order through a shared ref index, so both must walk the document in the same
 * order.
 */
using System;
using DymoAddinUI;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Ribbon;
using System.Windows.Forms;

namespace BeldaRex
{
    public partial class Ribbon1
    {
        /// <summary>
        /// Backing field for AddinUI; it stays null until that property is first read, which
        /// creates and wires the object once.
        /// </summary>
        private DymoAddinUI.DymoAddinUI _dymoAddin = null;

        /// <summary>
        /// Keeps the quick print button's visibility in step with the add-in's configuration after
        /// it changes; a null configuration leaves the button as it is.
        /// </summary>
        private void AddinUI_OnConfigurationChanged(DymoAddinUIConfiguration config)
        {
            if (config != null)
            {
                QuickPrintBtn.Visible = config.EnableQuickPrint;
            }
        }

        /// <summary>
        /// Maps the dialog that asked for help to a help context number. Any source not listed
        /// falls back to the same number as the main dialog, so the out parameter is assigned on
        /// every path.
        /// </summary>
        private void AddinUI_OnAddinUIHelp(DymoAddinUI.AddinUIHelpEventSource helpEventSource, out int helpContextID)
        {
            switch (helpEventSource)
            {
                case AddinUIHelpEventSource.MainDialog:
                    helpContextID = 1022;
                    break;
                case AddinUIHelpEventSource.SettingsDlg:
                    helpContextID = 1039;
                    break;
                case AddinUIHelpEventSource.BarcodeDlg:
                    helpContextID = 1037;
                    break;
                case AddinUIHelpEventSource.AddressFixerDlg:
                    helpContextID = 1036;
                    break;
                default:
                    helpContextID = 1022;
                    break;
            }
        }

        /// <summary>
        /// Lazy single instance: the first get creates, initializes and subscribes both handlers,
        /// and later gets return the same object, so the handlers are attached only once.
        /// </summary>
        private DymoAddinUI.DymoAddinUI AddinUI
        {
            get
            {
                if (_dymoAddin == null)
                {
                    // instantiate main addin UI
                    _dymoAddin = new DymoAddinUI.DymoAddinUI();

                    // The parameters are a value-type local, so all four fields must be assigned
                    // before the struct can be passed to Initialize.
                    DymoAddinUIInitParams initParams;
                    initParams.useDataFormats = false;
                    initParams.showPasteBtn = false;
                    initParams.allowQuickPrintConfig = true;
                    initParams.showNoPrinterError = false;

                    _dymoAddin.Initialize("DymoWordAddin", Properties.Resources.IDS_ADDIN_NAME, initParams);
                    _dymoAddin.OnConfigurationChanged += new ConfigChangedEventHandler(AddinUI_OnConfigurationChanged);
                    _dymoAddin.OnAddinUIHelp += new AddinUIHelpEventHandler(AddinUI_OnAddinUIHelp);
                }

                return _dymoAddin;
            }
        }

        /// <summary>
        /// On load, quick print visibility comes from the current configuration, and this first
        /// access also creates the add-in UI. The address fixer button is shown only in the US
        /// market region.
        /// </summary>
        private void Ribbon1_Load(object sender, RibbonUIEventArgs e)
        {
            QuickPrintBtn.Visible = AddinUI.Configuration.EnableQuickPrint;
            AddressFixerBtn.Visible = LocalizationSupport.IsUSMarketRegion;
        }

        /// <summary>
        /// Lowest-level add: trims the text and adds it only if something is left, so
        /// whitespace-only cells or selections produce no entry. The argument must not be null,
        /// because Trim is called on it directly.
        /// </summary>
        private void AddAddress(string str)
        {
            string s = str.Trim();
            if (!String.IsNullOrEmpty(s) && AddinUI != null)
            {
                AddinUI.AddAddressEntry(s);
            }
        }

        /// <summary>
        /// Worked example: a cell range whose text is "Name\r\a" becomes "Name\r\n" here, and the
        /// Trim in the string overload reduces it to "Name".
        /// </summary>
        private void AddAddress(Range range)
        {
            if (range != null)
            {
                // make sure we convert any embedded \a into \n
                string s = range.Text.Replace('\a', '\n');
                AddAddress(s);
            }
        }

        /// <summary>
        /// Each cell becomes its own entry, in the order the collection enumerates the cells.
        /// </summary>
        private void AddAddress(Cells cells)
        {
            if (cells != null)
            {
                foreach (Cell cell in cells)
                {
                    if (cell != null)
                    {
                        AddAddress(cell.Range);
                    }
                }
            }
        }

        /// <summary>
        /// Uses 1-based row and column indices, as Word's Cell(r, c) expects, and goes row by row.
        /// A 2x3 table therefore yields up to six entries in the order (1,1), (1,2), (1,3), (2,1),
        /// (2,2), (2,3).
        /// </summary>
        private void AddAddress(Table table)
        {
            if (table != null)
            {
                Rows rows = table.Rows;
                Columns columns = table.Columns;

                if (rows != null && columns != null)
                {
                    int nRows = rows.Count;
                    int nCols = columns.Count;

                    for (int r = 1; r <= nRows; r++)
                    {
                        for (int c = 1; c <= nCols; c++)
                        {
                            Cell cell = table.Cell(r, c);
                            if (cell != null)
                            {
                                AddAddress(cell.Range);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tables are added one after another, so entries from several tables are concatenated in
        /// collection order.
        /// </summary>
        private void AddAddress(Tables tables)
        {
            if (tables != null)
            {
                foreach (Table table in tables)
                {
                    AddAddress(table);
                }
            }
        }

        /// <summary>
        /// Gets the address that Word's envelope feature finds in the active document. It inserts
        /// an envelope into the document, reads the envelope's Address range, then undoes the
        /// insertion and restores the Saved flag. Returns an empty string when no envelope or
        /// address range comes back.
        /// </summary>
        private string EnvelopeWizard()
        {
            string retVal = "";
            object oTrue = true;
            object oFalse = false;
            object oMissing = System.Type.Missing;
            // Captured before the insert so that the insertion and the undo do not leave the
            // document marked as changed.
            bool prevSaved = ThisAddIn.HostApplication.ActiveDocument.Saved;

            // we want to hide this from the user
            ThisAddIn.HostApplication.ScreenUpdating = false;

            Microsoft.Office.Interop.Word.Envelope envelope = ThisAddIn.HostApplication.ActiveDocument.Envelope;
            // COM interop takes every optional argument by ref, so Type.Missing fills each one
            // left at Word's default. The first true asks Word to extract the address from the
            // document.
            if (envelope != null)
            {
                // this will only insert the address into the document
                // and not insert as a mailing Envelope
                envelope.Insert
                    (
                ref oTrue,
                ref oMissing,
                ref oMissing,
                ref oFalse,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing,
                ref oMissing
                    );

                // After the insert, this range holds the address Word placed on the envelope. Any
                // paragraph marks around it are trimmed later by AddAddress, but only at the ends.
                Range r = envelope.Address;
                if (r != null)
                {
                    retVal = r.Text;
                }
            }
            // don't leave the newly created envelope to 
            // cause confusion.

            ThisAddIn.HostApplication.ActiveDocument.Undo(ref oMissing);

            // restore the original doc.
            ThisAddIn.HostApplication.ScreenUpdating = true;
            // Set after the undo, because the undo itself changes the document's state.
            ThisAddIn.HostApplication.ActiveDocument.Saved = prevSaved;

            return retVal;
        }

        /// <summary>
        /// Fills the add-in's list from the active document according to the kind of selection, and
        /// reports whether at least one entry was collected. The list is cleared first, so entries
        /// never carry over between clicks. With no open document it returns false after clearing.
        /// </summary>
        private bool AddAddressFromDocument(bool useEnvelopeWizard)
        {
            if (AddinUI != null)
            {
                AddinUI.ClearAllAddressEntries();
            }
            else
            {
                return false;
            }

            if (ThisAddIn.HostApplication.Documents.Count == 0)
            {
                return false;
            }

            // additional check, ActiveWindow can be null sometimes
            Window activeWindow = ThisAddIn.HostApplication.ActiveWindow;
            if (activeWindow != null)
            {
                Document doc = ThisAddIn.HostApplication.ActiveDocument;
                Selection selection = activeWindow.Selection;

                if (selection != null)
                {
                    switch (selection.Type)
                    {
                        // IP insertion
                        case WdSelectionType.wdSelectionIP:
                            {
                                // wdWithInTable comes back as an object, and only a boxed true is
                                // treated as being inside a table.
                                object isInTable = selection.get_Information(WdInformation.wdWithInTable);
                                if (isInTable is bool && (bool)isInTable)
                                {
                                    // look at the entire table
                                    if (doc != null)
                                    {
                                        // A bare cursor inside a table makes every table in the
                                        // document be read, not just the one that holds the
                                        // cursor.
                                        AddAddress(doc.Tables);
                                    }
                                    else
                                    {
                                        // no doc, use selection range
                                        AddAddress(selection.Tables);
                                    }
                                }
                                else
                                {
                                    // outside of a table, try EnvelopeWizard
                                    if (useEnvelopeWizard)
                                    {
                                        // An empty envelope result adds nothing, because
                                        // AddAddress skips blank text.
                                        AddAddress(EnvelopeWizard());
                                    }
                                }
                                break;
                            }
                        // text insertion
                        case WdSelectionType.wdSelectionNormal:
                            {
                                // A normal selection that contains a table goes through the
                                // envelope feature when that is allowed. Otherwise the whole
                                // selected text becomes one entry, even across several lines.
                                if (useEnvelopeWizard && selection.Tables.Count > 0)
                                {
                                    // if user is smart enough to select a table
                                    // we will try envelope wizard instead
                                    AddAddress(EnvelopeWizard());
                                }
                                else
                                {
                                    AddAddress(selection.Text);
                                }
                                break;
                            }
                        // columns
                        case WdSelectionType.wdSelectionColumn:
                        // rows
                        case WdSelectionType.wdSelectionRow:
                            {
                                // For row and column selections, each selected cell is added as a
                                // separate entry.
                                object isInTable = selection.get_Information(WdInformation.wdWithInTable);
                                if (isInTable != null)
                                {
                                    AddAddress(selection.Cells);
                                }
                                break;
                            }
                        default:
                            break;
                    }
                }
            }

            // The result depends only on the list count, so a selection kind this switch ignores
            // reports false.
            return AddinUI.GetAddressEntryCount() > 0;
        }

        /// <summary>
        /// Like AddAddressFromDocument, but only a normal text selection is accepted, and it
        /// becomes a single entry. A bare cursor or any other selection kind leaves the list empty
        /// and returns false.
        /// </summary>
        private bool AddSelectionTextFromDocument()
        {
            if (AddinUI != null)
            {
                AddinUI.ClearAllAddressEntries();
            }
            else
            {
                return false;
            }

            if (ThisAddIn.HostApplication.Documents.Count == 0)
            {
                return false;
            }

            Window activeWindow = ThisAddIn.HostApplication.ActiveWindow;
            if (activeWindow != null)
            {
                Selection selection = activeWindow.Selection;
                if (selection != null)
                {
                    switch (selection.Type)
                    {
                        // text insertion
                        case WdSelectionType.wdSelectionNormal:
                            AddAddress(selection.Text);
                            break;
                        case WdSelectionType.wdSelectionIP:
                            break;

                        default:
                            break;
                    }
                }
            }

            return AddinUI.GetAddressEntryCount() > 0;
        }

        /// <summary>
        /// Keeps the old text's leading and trailing whitespace around the new text, so the layout
        /// around the replacement survives. Example: oldText "\r  12 Main St \r" with newText "12
        /// MAIN ST" gives "\r  12 MAIN ST \r". If oldText is all whitespace, both loops take every
        /// character, so the result is newText wrapped in two copies of it.
        /// </summary>
        private string FormatAddressText(string oldText, string newText)
        {
            // Only spaces, tabs, carriage returns and line feeds count as whitespace. A trailing
            // \a cell marker therefore stops the suffix scan at once, and the suffix is empty.
            string whitespace = " \t\r\n\r";
            string prefix = "";
            string suffix = "";

            // find where the text actually starts and assign it to newText
            for (int i = 0; i < oldText.Length; i++)
            {
                if (whitespace.IndexOf(oldText[i]) < 0)
                {
                    break;
                }
                else
                {
                    prefix += oldText[i];
                }
            }

            // find where text ends and tack it to the suffix
            for (int i = oldText.Length - 1; i >= 0; i--)
            {
                if (whitespace.IndexOf(oldText[i]) < 0)
                {
                    break;
                }
                else
                {
                    suffix = oldText[i] + suffix;
                }
            }

            return prefix + newText + suffix;
        }

        /// <summary>
        /// Writes the next entry over a non-blank selection and advances the shared index. A blank
        /// selection consumes no entry, matching AddAddress, which also skips blank text.
        /// </summary>
        private void SetAddress(Selection selection, ref int addressEntryIndex)
        {
            if (AddinUI != null && selection != null)
            {
                // make sure we convert any embedded \a into \n
                string s = selection.Text.Replace('\a', '\n');

                if (!String.IsNullOrEmpty(s.Trim()))
                {
                    // The raw selection text, not the converted copy, supplies the whitespace that
                    // is kept.
                    selection.Text = FormatAddressText(selection.Text, AddinUI.GetAddressEntry(addressEntryIndex++));
                }
            }
        }

        /// <summary>
        /// Same rule for a range: the index advances only when an entry is written, which keeps the
        /// write order in step with the order entries were read.
        /// </summary>
        private void SetAddress(Range range, ref int addressEntryIndex)
        {
            if (AddinUI != null && range != null)
            {
                // make sure we convert any embedded \a into \n
                string s = range.Text.Replace('\a', '\n');

                if (!String.IsNullOrEmpty(s.Trim()))
                {
                    range.Text = FormatAddressText(range.Text, AddinUI.GetAddressEntry(addressEntryIndex++));
                }
            }
        }

        /// <summary>
        /// Each cell's range takes the next entry, in the order the cells are enumerated.
        /// </summary>
        private void SetAddress(Cells cells, ref int addressEntryIndex)
        {
            if (cells != null)
            {
                foreach (Cell cell in cells)
                {
                    SetAddress(cell.Range, ref addressEntryIndex);
                }
            }
        }

        /// <summary>
        /// Walks each row's cells instead of indexing by row and column as the reading side does.
        /// For a regular grid both give left to right, top to bottom, so entry n goes back to the
        /// cell it came from.
        /// </summary>
        private void SetAddress(Table table, ref int addressEntryIndex)
        {
            if (table != null)
            {
                Rows rows = table.Rows;
                Columns columns = table.Columns;

                if (rows != null && columns != null)
                {
                    // set the address moving from left to right, top to bottom
                    foreach (Row row in rows)
                    {
                        SetAddress(row.Cells, ref addressEntryIndex);
                    }
                }
            }
        }

        /// <summary>
        /// One index runs across all tables, so the second table continues where the first one
        /// stopped.
        /// </summary>
        private void SetAddress(Tables tables, ref int addressEntryIndex)
        {
            if (tables != null)
            {
                foreach (Table table in tables)
                {
                    SetAddress(table, ref addressEntryIndex);
                }
            }
        }

        /// <summary>
        /// Writes the list back into the document along the same selection shapes used when
        /// reading. Returns early when the list is empty or no document is open.
        /// </summary>
        private void UpdateAddressInDocument()
        {
            if (AddinUI != null)
            {
                if (AddinUI.GetAddressEntryCount() == 0 ||
                    ThisAddIn.HostApplication.Documents.Count == 0)
                {
                    return;
                }
            }

            int addressEntryIndex = 0;
            Window activeWindow = ThisAddIn.HostApplication.ActiveWindow;
            if (activeWindow != null)
            {
                Document doc = ThisAddIn.HostApplication.ActiveDocument;
                // The selection here comes from the application, while the reading side takes it
                // from the active window.
                Selection selection = ThisAddIn.HostApplication.Selection;

                if (selection != null)
                {
                    switch (selection.Type)
                    {
                        // IP insertion
                        case WdSelectionType.wdSelectionIP:
                            {
                                object isInTable = selection.get_Information(WdInformation.wdWithInTable);
                                if (isInTable is bool && (bool)isInTable)
                                {
                                    // look at the entire table
                                    if (doc != null)
                                    {
                                        // Same whole-document scope as when collecting, so the
                                        // index order lines up with the entries gathered from a
                                        // cursor in a table.
                                        SetAddress(doc.Tables, ref addressEntryIndex);
                                    }
                                    else
                                    {
                                        // no doc, use selection range
                                        SetAddress(selection.Tables, ref addressEntryIndex);
                                    }
                                }

                                break;
                            }
                        // text insertion
                        case WdSelectionType.wdSelectionNormal:
                            {
                                // A normal selection receives only the first entry, since the
                                // reading side stored it as one entry.
                                SetAddress(selection, ref addressEntryIndex);
                                break;
                            }
                        //  added in the following case
                        //  so that this also works in Outlook 2007 at which wdSelectionBlock
                        //  will be the result.
                        case WdSelectionType.wdSelectionBlock:
                        // columns
                        case WdSelectionType.wdSelectionColumn:
                        // rows
                        case WdSelectionType.wdSelectionRow:
                            {
                                // Block, column and row selections all write cell by cell through
                                // the selection's Cells.
                                object isInTable = selection.get_Information(WdInformation.wdWithInTable);
                                if (isInTable != null)
                                {
                                    SetAddress(selection.Cells, ref addressEntryIndex);
                                }

                                break;
                            }
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Address fixer flow: collect the selected text, let the add-in correct the list, and
        /// write back only when AddressFixAddressList returns true. With no usable selection a
        /// message is shown instead.
        /// </summary>
        private void AddressFixDocument()
        {
            if (AddinUI != null)
            {
                if (AddSelectionTextFromDocument())
                {
                    if (AddinUI.AddressFixAddressList())
                    {
                        UpdateAddressInDocument();
                    }
                }
                else
                {
                    MessageBox.Show(
                        Properties.Resources.IDS_AF_NOSELECTION_CAPTION,
                        Properties.Resources.IDS_ADDIN_NAME,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Collects addresses with envelope detection allowed, then calls PrintAddressList with the
        /// argument 1.
        /// </summary>
        private void QuickPrint()
        {
            // return value is an indication to whether an address list
            // is present or not during QuickPrint. Without being able to
            // find an address list to print, and insufficient QuickPrint config
            // parameters we would be throwing exceptions without anything to
            // use for address info ;)
            // A false result stops here with a message, so PrintAddressList is never reached from
            // this method with an empty list.
            if (AddAddressFromDocument(true))
            {
                if (AddinUI != null)
                {
                    AddinUI.PrintAddressList(1);
                }
            }
            else
            {
                MessageBox.Show(
                    Properties.Resources.IDS_ERR_NOADDRFOUND,
                    Properties.Resources.IDS_ADDIN_NAME,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The collect result is ignored, so the dialog opens even when the list is empty.
        /// </summary>
        private void ShowPrintUI()
        {
            AddAddressFromDocument(true);

            // Word reports window position and size in points; multiplying by 96/72 converts them
            // to pixels at 96 DPI. With integer arithmetic the multiply comes first, so a width of
            // 720 points gives 960 pixels, and 100 points gives 133 after truncation.
            if (AddinUI != null)
            {
                //  more robust left, top, width and height
                //  property gathering. WORD will return points for left,top, width and height

                AddinUI.ShowModal(true,
                                  ThisAddIn.HostApplication.Left * 96 / 72,
                                  ThisAddIn.HostApplication.Top * 96 / 72,
                                  ThisAddIn.HostApplication.Width * 96 / 72,
                                  ThisAddIn.HostApplication.Height * 96 / 72);
            }
        }

        /// <summary>
        /// Each handler runs its action inside a LanguageSelector using block, so the selector is
        /// disposed when the action returns or throws.
        /// </summary>
        private void AddressFixerBtn_Click(object sender, RibbonControlEventArgs e)
        {
            using (new DymoAddinUI.LanguageSelector()) AddressFixDocument();
        }

        private void QuickPrintBtn_Click(object sender, RibbonControlEventArgs e)
        {
            using (new DymoAddinUI.LanguageSelector()) QuickPrint();
        }

        private void PrintLabelBtn_Click(object sender, RibbonControlEventArgs e)
        {
            using (new DymoAddinUI.LanguageSelector()) ShowPrintUI();
        }
    }
}
