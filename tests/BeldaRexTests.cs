/*
 * Exercises the Word label add-in end to end: Open builds a Word window and document from marked
 * text, starts the add-in and loads the ribbon, and each test then clicks ribbon buttons and
 * checks printed labels, dialog contents, message texts and the document text. Printed captures
 * the labels written to standard output, Modal.Run handles the dialogs and message boxes a click
 * opens, and Reach calls private members by name. In the marked text, [ ] and | never appear in
 * the resulting document text, #table … #end lays out rows of tab-separated cells, and rows
 * starting with > are the ones quick print uses.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BeldaRex;
using DymoAddinUI;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace Tests
{
    public class BeldaRexTests
    {
        /// <summary>
        /// The caret sits in the body, below the three-line address block at the top.
        /// </summary>
        const string Letter = "Jane Doe\n12 Main St\nSpringfield, IL 62701\n\nDear Jane,\nthe labels are |enclosed.\n";

        /// <summary>The host's part: opens the document, starts the add-in and loads Ribbon1.</summary>
        static Ribbon1 Open(string markedText, out Microsoft.Office.Interop.Word.Application word)
        {
            // PrintLabelListsEveryTableCellAtTheWindowsPlace expects the dialog at these values
            // times 4/3: 75, 30, 600 and 450 become 100, 40, 800 and 600.
            word = new Microsoft.Office.Interop.Word.Application { Left = 75, Top = 30, Width = 600, Height = 450 };
            word.Documents.Add(markedText);
            new ThisAddIn().Startup(word);
            var ribbon = new Ribbon1();
            ribbon.PerformLoad();
            return ribbon;
        }

        static string Printed(Action action)
        {
            // Labels reach standard output as '--- label ---' followed by the address lines; the
            // finally restores the console even when the action throws.
            TextWriter stdout = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try { action(); }
            finally { Console.SetOut(stdout); }
            return printed.ToString();
        }

        /// <summary>
        /// Nested controls are searched too; Single throws unless exactly one control has the name,
        /// and the cast throws if it is not a T.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void RibbonLoadShowsButtonsAsLabelUIAndRegionSay()
        {
            // The thread's culture is restored in finally so whatever runs next on this thread
            // sees the original culture again.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                foreach (string name in new[] { "en-US", "de-DE" })
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
                    // Clearing cached data makes culture-dependent region information be looked up
                    // afresh for the culture just set.
                    Thread.CurrentThread.CurrentCulture.ClearCachedData();
                    Ribbon1 loaded = Open("text", out _);
                    // The address fixer button shows only under en-US, and the quick print button
                    // starts hidden in both cultures.
                    Assert.Equal(name == "en-US", loaded.AddressFixerBtn.Visible);
                    Assert.False(loaded.QuickPrintBtn.Visible);
                    Assert.Equal("Quick Print", loaded.QuickPrintBtn.Label);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                culture.ClearCachedData();
            }

            Ribbon1 ribbon = Open(Letter, out _);
            bool shown = false;
            // Checking quickPrint in the open dialog must show the ribbon's quick print button at
            // once, while the dialog is still up; unchecking it hides the button again.
            Modal.Run(() => ribbon.PrintLabelBtn.PerformClick(), form =>
            {
                Find<CheckBox>(form, "quickPrint").Checked = true;
                shown = ribbon.QuickPrintBtn.Visible;
                Find<CheckBox>(form, "quickPrint").Checked = false;
                form.Close();
            });
            Assert.True(shown);
            Assert.False(ribbon.QuickPrintBtn.Visible);
        }

        [Fact]
        public void PrintLabelListsEveryTableCellAtTheWindowsPlace()
        {
            // The caret is in the first table, yet both tables' cells are listed; the blank and
            // caret cells give no entry, and the backslash-n inside the first cell becomes ', ' in
            // the list.
            Ribbon1 ribbon = Open("Addresses\n#table\nA Lee\\n1 Oak St\t \n|\tB Roe\n#end\nmore\n#table\nC Poe\t\n#end\n", out _);
            Rectangle bounds = Rectangle.Empty;
            string[] entries = null;
            Modal.Run(() => ribbon.PrintLabelBtn.PerformClick(), form =>
            {
                bounds = form.Bounds;
                entries = Find<ListBox>(form, "entries").Items.Cast<string>().ToArray();
                form.Close();
            });
            Assert.Equal(new Rectangle(100, 40, 800, 600), bounds);
            Assert.Equal(new[] { "A Lee, 1 Oak St", "B Roe", "C Poe" }, entries);
        }

        [Fact]
        public void EnvelopeAddressLeavesTheDocumentAsItWas()
        {
            Ribbon1 ribbon = Open(Letter, out var word);
            Document doc = word.ActiveDocument;
            string text = doc.Content.Text;

            // With only the caret in the body, quick print takes the three address lines at the
            // top; the later asserts require the same text, a document still marked saved and
            // screen updating on.
            Assert.Equal("--- label ---\nJane Doe\n12 Main St\nSpringfield, IL 62701\n", Printed(() => ribbon.QuickPrintBtn.PerformClick()));
            Assert.Equal(text, doc.Content.Text);
            Assert.True(doc.Saved);
            Assert.True(word.ScreenUpdating);
        }

        [Fact]
        public void QuickPrintPrintsOneLabelPerAddressOrSaysNoneFound()
        {
            Ribbon1 ribbon = Open("To: [Al Poe\n3 Elm Rd]\n", out _);
            Assert.Equal("--- label ---\nAl Poe\n3 Elm Rd\n", Printed(() => ribbon.QuickPrintBtn.PerformClick()));

            // Only the two rows starting with > print, one label per non-empty cell, so A, B and
            // the empty cells give nothing.
            ribbon = Open("#table\nA 1 St\tB 2 St\n>C 3 St\t\n>\tD 4 St\n#end\n", out _);
            Assert.Equal("--- label ---\nC 3 St\n--- label ---\nD 4 St\n", Printed(() => ribbon.QuickPrintBtn.PerformClick()));

            ribbon = Open("Hello |there\n", out _);
            Modal shown = null;
            // With no address nothing is printed, and the single message box text is recorded
            // instead.
            Assert.Equal("", Printed(() => shown = Modal.Run(() => ribbon.QuickPrintBtn.PerformClick())));
            Assert.Equal(new[] { "No valid address found to Print." }, shown.Messages);
        }

        [Fact]
        public void AddressFixerWritesTheFixedAddressInPlace()
        {
            // Only the bracketed lines change: the inner double space collapses and 'St' becomes
            // 'Street', while leading and trailing spaces and the text around the selection stay.
            Ribbon1 ribbon = Open("To:\n[  Jane Doe\n12  Main St  \n]Hi\n", out var word);
            ribbon.AddressFixerBtn.PerformClick();
            Assert.Equal("To:\n  Jane Doe\n12 Main Street  \nHi\n", word.ActiveDocument.Content.Text);

            ribbon = Open("To: |Jane\n", out _);
            Modal shown = Modal.Run(() => ribbon.AddressFixerBtn.PerformClick());
            Assert.Equal(new[] { "Selected text does not contain a valid address. Please select another address." }, shown.Messages);
        }

        [Fact]
        public void DialogHelpShowsTheMainDialogsHelpId()
        {
            Ribbon1 ribbon = Open(Letter, out _);
            // The click is queued with BeginInvoke so it runs after the timer tick that delivered
            // the form has returned; a later tick then records the help message box it opens.
            Modal shown = Modal.Run(() => ribbon.PrintLabelBtn.PerformClick(), form => form.BeginInvoke((Action)(() =>
            {
                Find<Button>(form, "help").PerformClick();
                form.Close();
            })));
            Assert.Equal(new[] { "Help topic 1022" }, shown.Messages);
        }

        [Fact]
        public void HelpIdsMapEachDialogAndFallBackToTheMainDialog()
        {
            Ribbon1 ribbon = Open("", out _);
            // The handler is private and writes its second parameter back, so it is invoked by
            // reflection and the id is read from args[1] afterwards.
            MethodInfo help = typeof(Ribbon1).GetMethod("AddinUI_OnAddinUIHelp", BindingFlags.NonPublic | BindingFlags.Instance);
            var sources = new[] { AddinUIHelpEventSource.MainDialog, AddinUIHelpEventSource.SettingsDlg, AddinUIHelpEventSource.BarcodeDlg,
                AddinUIHelpEventSource.AddressFixerDlg, AddinUIHelpEventSource.stAddinOptionsPage };
            // stAddinOptionsPage has no id of its own here and falls back to the main dialog's
            // 1022.
            Assert.Equal(new[] { 1022, 1039, 1037, 1036, 1022 }, sources.Select(source =>
            {
                var args = new object[] { source, 0 };
                help.Invoke(ribbon, args);
                return (int)args[1];
            }));
        }

        [Fact]
        public void FormatAddressTextKeepsTheWhitespace()
        {
            Ribbon1 ribbon = Open("", out _);
            // Leading whitespace and a trailing line break of the old text are kept around the new
            // text, while a trailing \a is not carried over, so '\r\nA\a' with 'B' gives '\r\nB'.
            Assert.Equal(" \t12 Main Street\r\n", Reach.Call(ribbon, "FormatAddressText", " \t12 Main St\r\n", "12 Main Street"));
            Assert.Equal("\r\nB", Reach.Call(ribbon, "FormatAddressText", "\r\nA\a", "B"));
        }

        [Fact]
        public void SetAddressWalksAndSkipsCellsAsAddAddressDoes()
        {
            // Entries come out in cell order a 1, b 2, c 3, d 4, skipping blank and empty cells;
            // once uppercased and written back, each lands in the cell it came from and the blank
            // cell keeps its space.
            Ribbon1 ribbon = Open("#table\na 1\t \tb 2\n\tc 3\t|\n#end\n#table\nd 4\n#end\n", out var word);
            Assert.True((bool)Reach.Call(ribbon, "AddAddressFromDocument", false));
            var addinUI = Reach.Field<DymoAddinUI.DymoAddinUI>(ribbon, "_dymoAddin");
            string[] entries = Enumerable.Range(0, addinUI.GetAddressEntryCount()).Select(addinUI.GetAddressEntry).ToArray();
            addinUI.ClearAllAddressEntries();
            foreach (string entry in entries)
                addinUI.AddAddressEntry(entry.ToUpper());

            Reach.Call(ribbon, "UpdateAddressInDocument");
            Assert.Equal("#table\nA 1\t \tB 2\n\tC 3\t\n#end\n#table\nD 4\n#end\n", word.ActiveDocument.Content.Text);
        }
    }
}
