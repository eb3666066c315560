/*
 * Tests the Outlook contact label add-in through its single shared LabelWriterAddin.Default
 * instance: contacts are built in memory and passed to the print methods or dialogs, and each test
 * checks the label text written to standard output, the recorded message boxes or the rendered
 * fields. Because the instance and its configuration outlive each test, the constructor, run
 * before every test, resets the data format, and tests that change other settings undo them in
 * finally. Render and FieldValue reach the private formatting methods by name through Reach.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DymoAddinUI;
using FenreNo;
using FenreNo.Properties;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace Tests
{
    public class FenreNoTests
    {
        const string Label = "--- label ---\n";
        static readonly LabelWriterAddin Addin = LabelWriterAddin.Default;
        static DymoAddinUIConfiguration Config { get { return Addin.DymoAddin.Configuration; } }

        public FenreNoTests()
        {
            // Format 0 is the contact mailing address layout that every expected label here
            // assumes unless a test picks another.
            Config.DataFormat = Config.DataFormatList.Formats[0];
        }

        /// <summary>
        /// Ann has a job title and company, Carl only a name and mailing address, which is why the
        /// badge format gives Carl his name alone.
        /// </summary>
        static ContactItem Ann()
        {
            return new ContactItem
            {
                FullName = "Ann Lee", FirstName = "Ann", LastName = "Lee", JobTitle = "Buyer",
                CompanyName = "Northwind", MailingAddress = "12 Main Street\nSpringfield"
            };
        }

        static ContactItem Carl()
        {
            return new ContactItem { FullName = "Carl Berg", MailingAddress = "4 Oak Road" };
        }

        static Selection Select(params ContactItem[] contacts)
        {
            Selection selection = new Selection();
            selection.AddRange(contacts);
            return selection;
        }

        /// <summary>Runs the action with modal windows handled and standard output captured.</summary>
        static string Printed(Action action, out Modal shown, Action<Form> onForm = null)
        {
            // The console is restored in finally, and shown comes from Modal.Run, so both the
            // printed text and the message box texts return to the test.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { shown = Modal.Run(action, onForm); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        static string Render(IDataFormat format, ContactItem contact)
        {
            // Reach.Call picks the overload from the arguments' runtime types, so neither format
            // nor contact may be null.
            return (string)Reach.Call(Addin, "GetFormattedContactData", format, contact);
        }

        static string FieldValue(ContactItem contact, string field)
        {
            return (string)Reach.Call(Addin, "GetFieldValue", contact, field);
        }

        [Fact]
        public void PrintContactPrintsOneLabelOrSaysThereIsNoContactInfo()
        {
            Modal shown;
            // Format 0 leaves out the job title: Ann's label is name, company and the two mailing
            // lines.
            Assert.Equal(Label + "Ann Lee\nNorthwind\n12 Main Street\nSpringfield\n", Printed(() => Addin.PrintContact(Ann()), out shown));
            Assert.Empty(shown.Messages);

            // A contact with only a job title has nothing to print in this format, so no label
            // appears and the no-contact-info message is shown.
            Assert.Equal("", Printed(() => Addin.PrintContact(new ContactItem { JobTitle = "Buyer" }), out shown));
            Assert.Equal(new[] { Resources.IDS_ERR_NOCONTACTINFO }, shown.Messages);
        }

        [Fact]
        public void PrintSelectedContactsPrintsEachContactThatRendersOrSaysNoSelection()
        {
            Modal shown;
            // The contact with just an e-mail address gives neither a label nor a message, while
            // the two others each print one.
            string printed = Printed(() => Addin.PrintSelectedContacts(Select(Ann(), new ContactItem { Email1Address = "a@b.c" }, Carl())), out shown);
            Assert.Equal(Label + "Ann Lee\nNorthwind\n12 Main Street\nSpringfield\n" + Label + "Carl Berg\n4 Oak Road\n", printed);
            Assert.Empty(shown.Messages);

            Selection withList = Select(Ann());
            // An item that is not a contact, placed first, is skipped and Ann still prints.
            withList.Insert(0, new object());
            Assert.Equal(Label + "Ann Lee\nNorthwind\n12 Main Street\nSpringfield\n", Printed(() => Addin.PrintSelectedContacts(withList), out shown));

            Assert.Equal("", Printed(() => Addin.PrintSelectedContacts(new Selection()), out shown));
            Assert.Equal(new[] { Resources.IDS_ERR_NOSELECTION }, shown.Messages);
        }

        [Fact]
        public void PrintDialogRebuildsTheEntriesInTheChosenFormatAndPrintsThem()
        {
            string[] before = null, after = null;
            // Nothing here closes the form, so the test relies on the print click ending the
            // dialog; entries are read before and after the format change to show they are rebuilt
            // at once.
            Action<Form> chooseBadgeAndPrint = form =>
            {
                ListBox entries = Find<ListBox>(form, "entries");
                before = entries.Items.Cast<string>().ToArray();
                ComboBox format = Find<ComboBox>(form, "dataFormat");
                // The combo box lists format names, so the badge format is found by its resource
                // text.
                format.SelectedIndex = format.Items.IndexOf(Resources.IDS_DF_NAMEBADGE_W_TITLE);
                after = entries.Items.Cast<string>().ToArray();
                Find<Button>(form, "print").PerformClick();
            };
            Modal shown;

            string printed = Printed(() => Addin.ShowPrintContactDlg(Ann(), 10, 20, 600, 300), out shown, chooseBadgeAndPrint);
            Assert.Equal(new[] { "Ann Lee, Northwind, 12 Main Street, Springfield" }, before);
            Assert.Equal(new[] { "Ann Lee, Buyer" }, after);
            Assert.Equal(Label + "Ann Lee\nBuyer\n", printed);
            // Once the dialog returns, the add-in holds no current contact, and after the second
            // dialog no current selection.
            Assert.Null(Addin.CurrentContact);

            // Restores the first format so the second dialog opens with the mailing layout its
            // before list expects.
            Config.DataFormat = Config.DataFormatList.Formats[0];
            printed = Printed(() => Addin.ShowPrintSelectedContactsDlg(Select(Ann(), Carl()), 10, 20, 600, 300), out shown, chooseBadgeAndPrint);
            Assert.Equal(new[] { "Ann Lee, Northwind, 12 Main Street, Springfield", "Carl Berg, 4 Oak Road" }, before);
            Assert.Equal(new[] { "Ann Lee, Buyer", "Carl Berg" }, after);
            Assert.Equal(Label + "Ann Lee\nBuyer\n" + Label + "Carl Berg\n\n", printed);
            Assert.Null(Addin.CurrentSelection);
        }

        [Fact]
        public void LabelUIGetsTheTwelveFormatsAndEveryFieldItCanRender()
        {
            Assert.Equal(12, Config.DataFormatList.Formats.Count);
            Assert.Equal(Resources.IDS_DF_CONTACT_MAILING_ADDR, Config.DataFormatList.Formats[0].FormatName);
            Assert.Equal(Resources.IDS_DF_ROLODEX_HOME, Config.DataFormatList.Formats[11].FormatName);

            // The field names are the add-in's private const strings; they must equal the
            // configuration's field list as a collection, order aside.
            string[] fields = typeof(LabelWriterAddin).GetFields(BindingFlags.NonPublic | BindingFlags.Static)
                .Where(f => f.IsLiteral).Select(f => (string)f.GetValue(null)).ToArray();
            Assert.Equal(fields.OrderBy(f => f), Config.FieldNames.OrderBy(f => f));

            // Every string property of ContactItem is set to its own name, so a field that maps to
            // some property renders non-empty and one that maps to none fails with its name as the
            // message.
            ContactItem full = new ContactItem();
            foreach (PropertyInfo property in typeof(ContactItem).GetProperties().Where(p => p.PropertyType == typeof(string)))
                property.SetValue(full, property.Name);
            Assert.All(fields, field => Assert.False(string.IsNullOrEmpty(FieldValue(full, field)), field));
        }

        [Fact]
        public void DialogForwardsConfigurationChangesAndShowsThePagesHelpId()
        {
            DymoAddinUIConfiguration changed = null;
            LabelWriterAddin.ConfigChangedEvent onChanged = config => changed = config;
            // The handler is removed and quick print turned off in finally because the shared
            // add-in would keep both for later tests.
            Addin.OnConfigChanged += onChanged;
            try
            {
                Modal shown;
                Printed(() => Addin.ShowPrintContactDlg(Ann(), 10, 20, 600, 300), out shown, form =>
                {
                    // Checking quickPrint must raise OnConfigChanged with the same, already
                    // updated configuration object; the help click is queued with BeginInvoke so
                    // it runs after this tick.
                    Find<CheckBox>(form, "quickPrint").Checked = true;
                    form.BeginInvoke((Action)(() => { Find<Button>(form, "help").PerformClick(); form.Close(); }));
                });
                Assert.Same(Config, changed);
                Assert.True(changed.EnableQuickPrint);
                Assert.Equal(new[] { "Help topic 1024" }, shown.Messages);
            }
            finally
            {
                Addin.OnConfigChanged -= onChanged;
                Config.EnableQuickPrint = false;
            }
        }

        [Fact]
        public void ALineWithoutFieldValuesIsDroppedWithItsLiteralsAndUnknownFieldsRenderEmpty()
        {
            ContactItem contact = new ContactItem { FullName = "Ann Lee", Email2Address = "ann@lee.org", BusinessHomePage = "lee.org" };
            // Format 10's lines with no filled field vanish along with their literal text, so only
            // the name, e-mail 2 and home page lines remain.
            Assert.Equal("Ann Lee\nE-mail 2: ann@lee.org\nlee.org", Render(Config.DataFormatList.Formats[10], contact));

            DataFormat unknown = new DataFormat();
            unknown.Format.AddFormatElement(new FormatElement { ElementType = FormatElementType.etStringLiteral, ElementData = "Name: " });
            // 'Full name' is not a known field name as spelled, so it renders empty and its whole
            // line, 'Name: ' included, is dropped, giving ''.
            unknown.Format.AddFormatElement(new FormatElement { ElementType = FormatElementType.etFieldName, ElementData = "Full name" });
            Assert.Equal("", Render(unknown, contact));
        }

        [Fact]
        public void FullNameAndSpouseFollowsTheThreeBranches()
        {
            ContactItem contact = Ann();
            // No spouse gives the full name; a one-word spouse goes before the shared last name; a
            // two-word spouse is appended after the full name.
            Assert.Equal("Ann Lee", FieldValue(contact, "Full Name and Spouse"));
            contact.Spouse = "Tom";
            Assert.Equal("Ann and Tom Lee", FieldValue(contact, "Full Name and Spouse"));
            contact.Spouse = "Tom Berg";
            Assert.Equal("Ann Lee and Tom Berg", FieldValue(contact, "Full Name and Spouse"));
        }

        [Fact]
        public void HelpIdsFollowTheLabelUIPage()
        {
            // Unlike the Word add-in's map, stAddinOptionsPage gives 1037 here, and MainDialog
            // shares the label selection page's 1024.
            var expected = new[]
            {
                Tuple.Create(AddinUIHelpEventSource.stLabelSelPage, 1024),
                Tuple.Create(AddinUIHelpEventSource.stLabelOptionsPage, 1035),
                Tuple.Create(AddinUIHelpEventSource.stAddinOptionsPage, 1037),
                Tuple.Create(AddinUIHelpEventSource.stAddinDataFormatEditorPage, 1036),
                Tuple.Create(AddinUIHelpEventSource.MainDialog, 1024),
            };
            foreach (var page in expected)
                Assert.Equal(new[] { "Help topic " + page.Item2 }, Modal.Run(() => Addin.DymoAddin.ShowHelp(page.Item1)).Messages);
        }
    }
}
