/*
 * Turns Outlook contacts into label text and hands it to a DymoAddinUI component, which prints it
 * directly or shows it in a modal dialog. The constructor creates and initializes the component
 * and subscribes to its events, which supply the selectable field names, the default data formats
 * and help IDs, and re-render text when the format changes. Text flows from a contact or selection
 * through AddContactData, which clears old entries, then GetFormattedContactData, which walks the
 * active format's elements, then GetFieldValue, which maps a field name to a ContactItem property,
 * and finally into AddAddressEntry. CurrentContact and CurrentSelection are set only while a
 * dialog is open, so a format change made in that dialog re-renders the same items.
 */
using System;
using System.Windows.Forms;
using DymoAddinUI;
using Outlook = Microsoft.Office.Interop.Outlook;
using FenreNo.Properties;

namespace FenreNo
{
    /// <summary>
    /// Holds one label component plus the items shown in its dialog. Any number of instances can be
    /// built through the public constructor, each with its own component, but Default hands out one
    /// shared instance.
    /// </summary>
    class LabelWriterAddin
    {
        /// <summary>
        /// Each constant is used three ways: as the name offered to the UI in OnGetAvailableFields,
        /// as an element name in the default formats, and as a switch key in GetFieldValue. A
        /// format element whose ElementData matches none of these strings exactly (the match is
        /// case-sensitive) renders as empty text.
        /// </summary>
        private const string ctAssistantNameField = "Assistant's Name";
        private const string ctAssistantPhoneField = "Assistant's Phone";
        private const string ctBillingInformationField = "Billing Information";
        private const string ctBusinessAddressField = "Business Address";
        private const string ctBusinessAddressCityField = "Business Address City";
        private const string ctBusinessAddressCountryField = "Business Address Country";
        private const string ctBusinessAddressPOBoxField = "Business Address PO Box";
        private const string ctBusinessAddressPostalCodeField = "Business Address Postal Code";
        private const string ctBusinessAddressStateField = "Business Address State";
        private const string ctBusinessAddressStreetField = "Business Address Street";
        private const string ctBusinessFaxField = "Business Fax";
        private const string ctBusinessHomePageField = "Business Home Page";
        private const string ctBusinessPhoneField = "Business Phone";
        private const string ctBusinessPhone2Field = "Business Phone 2";
        private const string ctChildrenField = "Children";
        private const string ctCompanyField = "Company";
        private const string ctCompanyMainPhoneField = "Company Main Phone";
        private const string ctDepartmentField = "Department";
        /// <summary>
        /// Field names such as "E-mail" are only keys. The visible "E-mail 1: " prefixes in the
        /// rolodex formats are separate literal elements, so renaming this constant does not change
        /// what the label shows.
        /// </summary>
        private const string ctEmailField = "E-mail";
        private const string ctEmail2Field = "E-mail 2";
        private const string ctEmail3Field = "E-mail 3";
        private const string ctFileAsField = "File As";
        private const string ctFirstNameField = "First Name";
        private const string ctFTPSiteField = "FTP Site";
        private const string ctFullNameField = "Full Name";
        /// <summary>
        /// Unlike the other constants, this one has no single ContactItem property behind it.
        /// GetFieldValue computes its value in GetContactAndSpouseName from Spouse, FullName,
        /// FirstName and LastName.
        /// </summary>
        private const string ctFullNameAndSpouseField = "Full Name and Spouse";
        /// <summary>
        /// Resolved through the Gender enumeration's ToString. The value is therefore never empty,
        /// and any line that contains this field is always printed.
        /// </summary>
        private const string ctGenderField = "Gender";
        private const string ctHomeAddressField = "Home Address";
        private const string ctHomeAddressCityField = "Home Address City";
        private const string ctHomeAddressCountryField = "Home Address Country";
        private const string ctHomeAddressPOBoxField = "Home Address PO Box";
        private const string ctHomeAddressPostalCodeField = "Home Address Postal Code";
        private const string ctHomeAddressStateField = "Home Address State";
        private const string ctHomeAddressStreetField = "Home Address Street";
        private const string ctHomeFaxField = "Home Fax";
        private const string ctHomePhoneField = "Home Phone";
        private const string ctHomePhone2Field = "Home Phone 2";
        private const string ctIMAddressField = "IM Address";
        private const string ctInitialsField = "Initials";
        private const string ctJobTitleField = "Job Title";
        private const string ctLastNameField = "Last Name";
        private const string ctMailingAddressField = "Mailing Address";
        private const string ctMailingCityField = "Mailing City";
        private const string ctMailingCountryField = "Mailing Country";
        private const string ctMailingPOBoxField = "Mailing PO Box";
        private const string ctMailingPostalCodeField = "Mailing Postal Code";
        private const string ctMailingStateField = "Mailing State";
        private const string ctMailingStreetAddressField = "Mailing Street Address";
        private const string ctManagerNameField = "Manager's Name";
        private const string ctMiddleNameField = "Middle Name";
        private const string ctMobilePhoneField = "Mobile Phone";
        private const string ctNicknameField = "Nickname";
        private const string ctOtherAddressField = "Other Address";
        private const string ctOtherAddressCityField = "Other Address City";
        private const string ctOtherAddressCountryField = "Other Address Country";
        private const string ctOtherAddressPOBoxField = "Other Address PO Box";
        private const string ctOtherAddressPostalCodeField = "Other Address Postal Code";
        private const string ctOtherAddressStateField = "Other Address State";
        private const string ctOtherAddressStreetField = "Other Address Street";
        private const string ctOtherFaxField = "Other Fax";
        private const string ctOtherPhoneField = "Other Phone";
        private const string ctPagerField = "Pager";
        private const string ctPersonalHomePageField = "Personal Home Page";
        private const string ctPrimaryPhoneField = "Primary Phone";
        private const string ctProfessionField = "Profession";
        private const string ctSpouseField = "Spouse";
        private const string ctSubjectField = "Subject";
        private const string ctSuffixField = "Suffix";
        private const string ctTelexField = "Telex";
        private const string ctTitleField = "Title";
        private const string ctTTYPhoneField = "TTY Phone";
        private const string ctWebPageField = "Web Page";

        /// <summary>
        /// Signature of OnConfigChanged, which forwards the component's non-null configuration
        /// objects to outside listeners.
        /// </summary>
        public delegate void ConfigChangedEvent(DymoAddinUIConfiguration config);

        /// <summary>
        /// Built during type initialization, before Default first returns. The constructor runs
        /// once for this instance and creates and initializes its component at that point.
        /// </summary>
        private static LabelWriterAddin _default = new LabelWriterAddin();

        private DymoAddinUI.DymoAddinUI _dymoAddin;
        private Outlook.ContactItem _currentContact;
        private Outlook.Selection _currentSelection;

        /// <summary>
        /// Every caller that goes through Default shares one component, so they share its address
        /// entries, its configuration and its event subscriptions.
        /// </summary>
        public static LabelWriterAddin Default
        {
            get
            {
                return _default;
            }
        }

        /// <summary>
        /// Gives callers direct access to the component. Entries added by AddContactData stay in it
        /// until the next AddContactData call clears them.
        /// </summary>
        public DymoAddinUI.DymoAddinUI DymoAddin
        {
            get
            {
                return _dymoAddin;
            }
        }

        /// <summary>
        /// Fills the init settings before Initialize because they are passed to it. The handlers
        /// are then attached, and they are what the component calls back for field lists, default
        /// formats, format and configuration changes, and help.
        /// </summary>
        public LabelWriterAddin()
        {
            _dymoAddin = new DymoAddinUI.DymoAddinUI();
            DymoAddinUIInitParams initParams = new DymoAddinUIInitParams();

            // Data formats are switched on here. AddContactData and the two format event handlers
            // work on the component's Configuration.DataFormat and DataFormatList.
            initParams.useDataFormats = true;
            initParams.showPasteBtn = false;
            initParams.allowQuickPrintConfig = true;
            initParams.showNoPrinterError = false;

            // Passes the host name "Outlook" and the localized add-in name from resources. The
            // same resource string is later used as the caption of the information message boxes.
            _dymoAddin.Initialize(
                "Outlook", Resources.IDS_ADDIN_NAME,
                initParams);

            // Each subscription is a separate delegate bound to this instance. The component keeps
            // a reference to this object for as long as the handlers stay attached.
            _dymoAddin.OnGetAvailableFields += new GetAvailableFieldsEventHandler(_dymoAddin_OnGetAvailableFields);
            _dymoAddin.OnGetDefaultDataFormats += new GetDefaultDataFormatsEventHandler(_dymoAddin_OnGetDefaultDataFormats);
            _dymoAddin.OnConfigurationDataFormatChanged += new ConfigDataFormatChangedEventHandler(_dymoAddin_OnConfigurationDataFormatChanged);
            _dymoAddin.OnConfigurationChanged += new ConfigChangedEventHandler(_dymoAddin_OnConfigurationChanged);
            _dymoAddin.OnAddinUIHelp += new DymoAddinUI.AddinUIHelpEventHandler(_dymoAddin_OnAddinUIHelp);
        }

        /// <summary>
        /// Maps the UI page that asked for help to a numeric help context ID. The out parameter
        /// must be assigned on every path, and the default branch guarantees that by reusing the
        /// label selection page's ID for any page not listed.
        /// </summary>
        void _dymoAddin_OnAddinUIHelp(AddinUIHelpEventSource helpEventSource, out int helpContextID)
        {
            switch (helpEventSource)
            {
                case AddinUIHelpEventSource.stLabelSelPage:
                    helpContextID = 1024;
                    break;
                case AddinUIHelpEventSource.stLabelOptionsPage:
                    helpContextID = 1035;
                    break;
                case AddinUIHelpEventSource.stAddinOptionsPage:
                    helpContextID = 1037;
                    break;
                case AddinUIHelpEventSource.stAddinDataFormatEditorPage:
                    helpContextID = 1036;
                    break;
                default:
                    helpContextID = 1024;
                    break;
            }
        }

        /// <summary>
        /// Forwards configuration changes to OnConfigChanged subscribers. A null configuration, or
        /// an event with no subscribers, results in no call at all.
        /// </summary>
        void _dymoAddin_OnConfigurationChanged(DymoAddinUIConfiguration config)
        {
            if (config != null)
            {
                if (OnConfigChanged != null)
                {
                    OnConfigChanged(config);
                }
            }
        }

        /// <summary>
        /// Non-null only while ShowPrintContactDlg's modal dialog is running. The format-changed
        /// handler reads it to decide what to re-render.
        /// </summary>
        public Outlook.ContactItem CurrentContact
        {
            get { return _currentContact; }
            set { _currentContact = value; }
        }

        /// <summary>
        /// Same lifetime rule as CurrentContact, set by ShowPrintSelectedContactsDlg. It is checked
        /// only when CurrentContact is null.
        /// </summary>
        public Outlook.Selection CurrentSelection
        {
            get { return _currentSelection; }
            set { _currentSelection = value; }
        }

        /// <summary>
        /// Builds a couple's name line in one of three cases, each joined with the localized
        /// IDS_AND word. With FirstName "Jo", LastName "Roe" and Spouse "Sam", and IDS_AND "and",
        /// the result is "Jo and Sam Roe". With Spouse "Sam Poe" the result is FullName + " and Sam
        /// Poe".
        /// </summary>
        private string GetContactAndSpouseName(Outlook.ContactItem contact)
        {
            // Get the spouse/partner name
            string strSpouse = contact.Spouse;
            // With no spouse, this field behaves exactly like the Full Name field.
            if (string.IsNullOrEmpty(strSpouse))
            {
                // If there is no spouse assigned, return the full name
                strSpouse = contact.FullName;
            }
            else if (strSpouse.IndexOf(' ') < 0)
            {
                // if no lastName in spouse name, add the last name from the contact
                strSpouse = contact.FirstName
                    + " " + Resources.IDS_AND + " "
                    + strSpouse + " " + contact.LastName;
            }
            else
            {
                // A spouse value that contains a space is used as given, after the contact's full
                // name.
                strSpouse = contact.FullName
                    + " " + Resources.IDS_AND + " "
                    + strSpouse;
            }

            return strSpouse;
        }

        /// <summary>
        /// Looks up one contact property by its display field name. Unknown or misspelled names
        /// match no case and return "". A property that returns null passes null through; the
        /// caller treats null and "" alike, so either one produces no visible text.
        /// </summary>
        private string GetFieldValue(Outlook.ContactItem contact, string fieldName)
        {
            // Starting at "" ensures that a name matching no case yields empty text rather than
            // null.
            string result = "";

            switch (fieldName)
            {
                case ctAssistantNameField:
                    result = contact.AssistantName;
                    break;
                case ctAssistantPhoneField:
                    result = contact.AssistantTelephoneNumber;
                    break;
                case ctBillingInformationField:
                    result = contact.BillingInformation;
                    break;
                case ctBusinessAddressField:
                    result = contact.BusinessAddress;
                    break;
                case ctBusinessAddressCityField:
                    result = contact.BusinessAddressCity;
                    break;
                case ctBusinessAddressCountryField:
                    result = contact.BusinessAddressCountry;
                    break;
                case ctBusinessAddressPOBoxField:
                    result = contact.BusinessAddressPostOfficeBox;
                    break;
                case ctBusinessAddressPostalCodeField:
                    result = contact.BusinessAddressPostalCode;
                    break;
                case ctBusinessAddressStateField:
                    result = contact.BusinessAddressState;
                    break;
                case ctBusinessAddressStreetField:
                    result = contact.BusinessAddressStreet;
                    break;
                case ctBusinessFaxField:
                    result = contact.BusinessFaxNumber;
                    break;
                case ctBusinessHomePageField:
                    result = contact.BusinessHomePage;
                    break;
                case ctBusinessPhoneField:
                    result = contact.BusinessTelephoneNumber;
                    break;
                case ctBusinessPhone2Field:
                    result = contact.Business2TelephoneNumber;
                    break;
                case ctChildrenField:
                    result = contact.Children;
                    break;
                case ctCompanyField:
                    result = contact.CompanyName;
                    break;
                case ctCompanyMainPhoneField:
                    result = contact.CompanyMainTelephoneNumber;
                    break;
                case ctDepartmentField:
                    result = contact.Department;
                    break;
                case ctEmailField:
                    result = contact.Email1Address;
                    break;
                case ctEmail2Field:
                    result = contact.Email2Address;
                    break;
                case ctEmail3Field:
                    result = contact.Email3Address;
                    break;
                case ctFileAsField:
                    result = contact.FileAs;
                    break;
                case ctFirstNameField:
                    result = contact.FirstName;
                    break;
                case ctFTPSiteField:
                    result = contact.FTPSite;
                    break;
                case ctFullNameField:
                    result = contact.FullName;
                    break;
                case ctGenderField:
                    // The enumeration's member name is used as the text, so it is not localized
                    // and never empty, unlike the string properties.
                    result = contact.Gender.ToString();
                    break;
                case ctHomeAddressField:
                    result = contact.HomeAddress;
                    break;
                case ctHomeAddressCityField:
                    result = contact.HomeAddressCity;
                    break;
                case ctHomeAddressCountryField:
                    result = contact.HomeAddressCountry;
                    break;
                case ctHomeAddressPOBoxField:
                    result = contact.HomeAddressPostOfficeBox;
                    break;
                case ctHomeAddressPostalCodeField:
                    result = contact.HomeAddressPostalCode;
                    break;
                case ctHomeAddressStateField:
                    result = contact.HomeAddressState;
                    break;
                case ctHomeAddressStreetField:
                    result = contact.HomeAddressStreet;
                    break;
                case ctHomeFaxField:
                    result = contact.HomeFaxNumber;
                    break;
                case ctHomePhoneField:
                    result = contact.HomeTelephoneNumber;
                    break;
                case ctHomePhone2Field:
                    result = contact.Home2TelephoneNumber;
                    break;
                case ctIMAddressField:
                    result = contact.IMAddress;
                    break;
                case ctInitialsField:
                    result = contact.Initials;
                    break;
                case ctJobTitleField:
                    result = contact.JobTitle;
                    break;
                case ctLastNameField:
                    result = contact.LastName;
                    break;
                case ctMailingAddressField:
                    result = contact.MailingAddress;
                    break;
                case ctMailingCityField:
                    result = contact.MailingAddressCity;
                    break;
                case ctMailingCountryField:
                    result = contact.MailingAddressCountry;
                    break;
                case ctMailingPOBoxField:
                    result = contact.MailingAddressPostOfficeBox;
                    break;
                case ctMailingStateField:
                    result = contact.MailingAddressState;
                    break;
                case ctMailingStreetAddressField:
                    result = contact.MailingAddressStreet;
                    break;
                case ctMailingPostalCodeField:
                    result = contact.MailingAddressPostalCode;
                    break;
                case ctManagerNameField:
                    result = contact.ManagerName;
                    break;
                case ctMiddleNameField:
                    result = contact.MiddleName;
                    break;
                case ctMobilePhoneField:
                    result = contact.MobileTelephoneNumber;
                    break;
                case ctNicknameField:
                    result = contact.NickName;
                    break;
                case ctOtherAddressField:
                    result = contact.OtherAddress;
                    break;
                case ctOtherAddressCityField:
                    result = contact.OtherAddressCity;
                    break;
                case ctOtherAddressCountryField:
                    result = contact.OtherAddressCountry;
                    break;
                case ctOtherAddressPOBoxField:
                    result = contact.OtherAddressPostOfficeBox;
                    break;
                case ctOtherAddressPostalCodeField:
                    result = contact.OtherAddressPostalCode;
                    break;
                case ctOtherAddressStateField:
                    result = contact.OtherAddressState;
                    break;
                case ctOtherAddressStreetField:
                    result = contact.OtherAddressStreet;
                    break;
                case ctOtherFaxField:
                    result = contact.OtherFaxNumber;
                    break;
                case ctOtherPhoneField:
                    result = contact.OtherTelephoneNumber;
                    break;
                case ctPagerField:
                    result = contact.PagerNumber;
                    break;
                case ctPersonalHomePageField:
                    result = contact.PersonalHomePage;
                    break;
                case ctPrimaryPhoneField:
                    result = contact.PrimaryTelephoneNumber;
                    break;
                case ctProfessionField:
                    result = contact.Profession;
                    break;
                case ctSpouseField:
                    result = contact.Spouse;
                    break;
                case ctSubjectField:
                    result = contact.Subject;
                    break;
                case ctSuffixField:
                    result = contact.Suffix;
                    break;
                case ctTelexField:
                    result = contact.TelexNumber;
                    break;
                case ctTitleField:
                    result = contact.Title;
                    break;
                case ctTTYPhoneField:
                    result = contact.TTYTDDTelephoneNumber;
                    break;
                case ctWebPageField:
                    result = contact.WebPage;
                    break;
                // The only computed case. Case order in a string switch doesn't affect matching,
                // so placing it last changes nothing.
                case ctFullNameAndSpouseField:
                    result = GetContactAndSpouseName(contact);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Renders a contact through a format's element list, line by line. A line is kept only if
        /// at least one field in it produced non-empty text, so literals alone never make a line
        /// appear. For [Literal "E-mail 2: ", Field E-mail 2, NewLine, Literal "IM: ", Field IM
        /// Address], an empty second address and an IM address of "x" give "IM: x". A null format
        /// gives "".
        /// </summary>
        private string GetFormattedContactData(IDataFormat dataFormat, Outlook.ContactItem contact)
        {
            string result = "";
            
            if (dataFormat != null)
            {
                // True until a field in the current line yields text. It decides whether the
                // accumulated phrase, literals included, is written out or dropped.
                bool isFormatEmpty = true;
                string strPhrase = "";
                string strValue  = "";

                IFormatElementList formatElements = dataFormat.Format;
                // Elements are read by index up to Count. Null elements are skipped, and element
                // types other than the three handled below fall through the switch with no effect.
                for (int ii = 0; ii < formatElements.Count; ii++)
                {
                    IFormatElement element = formatElements.GetFormatElement(ii);
                    if (element != null)
                    {
                        switch (element.ElementType)
                        {
                            case FormatElementType.etFieldName:
                                // ElementData of a field element holds the field name, which
                                // GetFieldValue resolves against the constants above.
                                strValue = GetFieldValue(contact, element.ElementData);
                                // Appending a null string leaves strPhrase unchanged, so a null
                                // property value adds nothing and does not throw.
                                strPhrase += strValue;
                                if (!string.IsNullOrEmpty(strValue))
                                {
                                    isFormatEmpty = false;
                                }
                                break;
                            case FormatElementType.etNewLine:
                                // A NewLine element ends the line. The phrase is emitted with "\n"
                                // only if it held field text; otherwise it is discarded, so empty
                                // address blocks leave no blank line.
                                if (!isFormatEmpty)
                                {
                                    result += strPhrase;
                                    result += "\n";
                                }
                                // Reset on every NewLine, whether or not the line was kept, so
                                // literals from a dropped line never carry into the next one.
                                strPhrase = "";
                                isFormatEmpty = true;
                                break;
                            case FormatElementType.etStringLiteral:
                                // A literal is appended to the phrase, but it is only printed if a
                                // field on the same line turns out to be non-empty, whether that
                                // field comes before or after the literal.
                                strPhrase += element.ElementData;
                                break;
                        }
                    }
                }
                // The last line has no NewLine after it, so it is flushed here without a trailing
                // "\n". If that last line is empty, the result keeps the "\n" from the last kept
                // line. For example, a rolodex contact with only name, company and address filled
                // gives "Name\nCompany\nAddress\n".
                if (!isFormatEmpty)
                {
                    result += strPhrase;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Replaces the component's entries with at most one entry for this contact. It returns
        /// true only if that contact produced non-empty text. A null contact still clears the
        /// entries and returns false.
        /// </summary>
        private bool AddContactData(Outlook.ContactItem contact)
        {
            // Clearing first means that entries from an earlier contact or selection never mix
            // into this label list, even when nothing new is added.
            _dymoAddin.ClearAllAddressEntries();
            if (contact != null)
            {
                string strData = "";
                // Uses the format currently chosen in the component's configuration. If that
                // format is null, strData stays "" and no entry is added.
                IDataFormat dataFormat = _dymoAddin.Configuration.DataFormat;
                if (dataFormat != null)
                {
                    strData = GetFormattedContactData(dataFormat, contact);
                }
                if (!string.IsNullOrEmpty(strData))
                {
                    _dymoAddin.AddAddressEntry(strData);
                }
            }

            // Since the list was cleared above, the count here is either 0 or 1.
            return (_dymoAddin.GetAddressEntryCount() > 0);
        }

        /// <summary>
        /// Same contract as the contact overload, but it adds one entry per contact item in the
        /// selection that produces non-empty text. The result is true if at least one entry was
        /// added.
        /// </summary>
        private bool AddContactData(Outlook.Selection selection)
        {
            _dymoAddin.ClearAllAddressEntries();
            // A null or empty selection still leaves the entry list cleared and returns false.
            if ((selection != null) && (selection.Count > 0))
            {
                string strData = "";
                IDataFormat dataFormat = _dymoAddin.Configuration.DataFormat;
                // Items that are not contacts, such as distribution lists, are skipped.
                foreach (object item in selection)
                {
                    // The cast yields null rather than throwing for non-contact items, which is
                    // what lets the loop skip them.
                    Outlook.ContactItem contact = item as Outlook.ContactItem;
                    if (contact == null)
                    {
                        continue;
                    }
                    // strData is declared outside the loop. With a non-null format it is
                    // reassigned for each contact, so text from one contact is never reused for
                    // the next. With a null format it stays "" for every item.
                    if (dataFormat != null)
                    {
                        strData = GetFormattedContactData(dataFormat, contact);
                    }
                    if (!string.IsNullOrEmpty(strData))
                    {
                        _dymoAddin.AddAddressEntry(strData);
                    }
                }
            }

            // Counts entries from all contacts added above. A selection holding only non-contact
            // items returns false.
            return (_dymoAddin.GetAddressEntryCount() > 0);
        }

        /// <summary>
        /// Re-renders entries when the user picks another data format while a dialog is open.
        /// CurrentContact wins over CurrentSelection. When neither is set, the existing entries are
        /// left untouched, and the boolean result of AddContactData is ignored.
        /// </summary>
        void _dymoAddin_OnConfigurationDataFormatChanged(DymoAddinUIConfiguration config)
        {
            if (config != null)
            {
                if (CurrentContact != null)
                {
                    AddContactData(CurrentContact);
                }
                else if (CurrentSelection != null)
                {
                    AddContactData(CurrentSelection);
                }
            }
        }

        /// <summary>
        /// Appends a field reference to the format's element list. The order of the Add* calls is
        /// the order of the label's content.
        /// </summary>
        private void AddFieldNameElement(IDataFormat format, string fieldName)
        {
            FormatElement element = new FormatElement();
            element.ElementType = FormatElementType.etFieldName;
            element.ElementData = fieldName;
            format.Format.AddFormatElement(element);
        }

        /// <summary>
        /// Appends fixed text. GetFormattedContactData prints it only on lines where some field has
        /// a value.
        /// </summary>
        private void AddStringLiteralElement(IDataFormat format, string strLiteral)
        {
            FormatElement element = new FormatElement();
            element.ElementType = FormatElementType.etStringLiteral;
            element.ElementData = strLiteral;
            format.Format.AddFormatElement(element);
        }

        /// <summary>
        /// Appends a line break element that carries no ElementData. It is what divides a format
        /// into the independently kept or dropped lines.
        /// </summary>
        private void AddNewlineElement(IDataFormat format)
        {
            FormatElement element = new FormatElement();
            element.ElementType = FormatElementType.etNewLine;
            format.Format.AddFormatElement(element);
        }

        /// <summary>
        /// Adds the built-in formats to the configuration's DataFormatList: mailing, business,
        /// business with title, assistant, company, home, home with spouse, three name badges and
        /// two rolodex cards. The format names and localized labels are read from resources inside
        /// the LanguageSelector block.
        /// </summary>
        void _dymoAddin_OnGetDefaultDataFormats(DymoAddinUIConfiguration config)
        {
            DataFormat dataFormat;

            // The using block disposes the selector when the method leaves, including when an
            // exception occurs while formats are built.
            using (LanguageSelector langSel = new LanguageSelector())
            {
                // With a null configuration no format is built, but the selector is still created
                // and disposed.
                if (config != null)
                {
                    // The following are bilingual capable
                    dataFormat = new DataFormat();
                    dataFormat.FormatName = Resources.IDS_DF_CONTACT_MAILING_ADDR;
                    AddFieldNameElement(dataFormat, ctFullNameField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctCompanyField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctMailingAddressField);
                    config.DataFormatList.AddDataFormat(dataFormat);

                    dataFormat = new DataFormat();
                    dataFormat.FormatName = Resources.IDS_DF_BUSINESS_ADDR;
                    AddFieldNameElement(dataFormat, ctFullNameField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctCompanyField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctBusinessAddressField);
                    config.DataFormatList.AddDataFormat(dataFormat);

                    dataFormat = new DataFormat();
                    dataFormat.FormatName = Resources.IDS_DF_BUSINESS_W_TITLE_ADDR;
                    AddFieldNameElement(dataFormat, ctFullNameField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctJobTitleField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctCompanyField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctBusinessAddressField);
                    config.DataFormatList.AddDataFormat(dataFormat);

                    dataFormat = new DataFormat();
                    dataFormat.FormatName = Resources.IDS_DF_ASSISTANT_ADDR;
                    AddFieldNameElement(dataFormat, ctAssistantNameField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctCompanyField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctBusinessAddressField);
                    config.DataFormatList.AddDataFormat(dataFormat);

                    dataFormat = new DataFormat();
                    dataFormat.FormatName = Resources.IDS_DF_COMPANY_ADDR;
                    AddFieldNameElement(dataFormat, ctCompanyField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctBusinessAddressField);
                    config.DataFormatList.AddDataFormat(dataFormat);

                    dataFormat = new DataFormat();
                    dataFormat.FormatName = Resources.IDS_DF_HOME_ADDR;
                    AddFieldNameElement(dataFormat, ctFullNameField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctHomeAddressField);
                    config.DataFormatList.AddDataFormat(dataFormat);

                    dataFormat = new DataFormat();
                    dataFormat.FormatName = Resources.IDS_DF_HOME_W_SPOUSE_ADDR;
                    // Uses the computed couple name as the first line. For a contact with no
                    // spouse this format prints the same text as the home address format.
                    AddFieldNameElement(dataFormat, ctFullNameAndSpouseField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctHomeAddressField);
                    config.DataFormatList.AddDataFormat(dataFormat);

                    dataFormat = new DataFormat();
                    dataFormat.FormatName = Resources.IDS_DF_NAMEBADGE_W_COMPANY;
                    AddFieldNameElement(dataFormat, ctFullNameField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctCompanyField);
                    config.DataFormatList.AddDataFormat(dataFormat);

                    dataFormat = new DataFormat();
                    dataFormat.FormatName = Resources.IDS_DF_NAMEBADGE_W_TITLE;
                    AddFieldNameElement(dataFormat, ctFullNameField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctJobTitleField);
                    config.DataFormatList.AddDataFormat(dataFormat);

                    dataFormat = new DataFormat();
                    dataFormat.FormatName = Resources.IDS_DF_NAMEBADGE_W_TITLE_AND_COMPANY;
                    AddFieldNameElement(dataFormat, ctFullNameField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctJobTitleField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctCompanyField);
                    config.DataFormatList.AddDataFormat(dataFormat);

                    dataFormat = new DataFormat();
                    dataFormat.FormatName = Resources.IDS_DF_ROLODEX_BUSINESS;
                    AddFieldNameElement(dataFormat, ctFullNameField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctCompanyField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctBusinessAddressField);
                    AddNewlineElement(dataFormat);
                    // This prefix and the other "E-mail" and "IM" prefixes are fixed text. The
                    // phone and fax prefixes take their label from resources. Each prefix sits on
                    // its own line with its field, so a missing address removes the whole line,
                    // prefix included.
                    AddStringLiteralElement(dataFormat, "E-mail 1: ");
                    AddFieldNameElement(dataFormat, ctEmailField);
                    AddNewlineElement(dataFormat);
                    AddStringLiteralElement(dataFormat, "E-mail 2: ");
                    AddFieldNameElement(dataFormat, ctEmail2Field);
                    AddNewlineElement(dataFormat);
                    AddStringLiteralElement(dataFormat, "E-mail 3: ");
                    AddFieldNameElement(dataFormat, ctEmail3Field);
                    AddNewlineElement(dataFormat);
                    // The resource label plus ": " forms the prefix. If the business phone is
                    // empty, this line is dropped like the e-mail lines.
                    AddStringLiteralElement(dataFormat, Resources.IDS_BUSINESS_PHONE + ": ");
                    AddFieldNameElement(dataFormat, ctBusinessPhoneField);
                    AddNewlineElement(dataFormat);
                    AddStringLiteralElement(dataFormat, Resources.IDS_BUSINESS_FAX + ": ");
                    AddFieldNameElement(dataFormat, ctBusinessFaxField);
                    AddNewlineElement(dataFormat);
                    AddStringLiteralElement(dataFormat, Resources.IDS_MOBILE_PHONE + ": ");
                    AddFieldNameElement(dataFormat, ctMobilePhoneField);
                    AddNewlineElement(dataFormat);
                    // The closing field has no prefix and no NewLine after it. It becomes the
                    // final line, written without a trailing "\n" when non-empty.
                    AddFieldNameElement(dataFormat, ctBusinessHomePageField);
                    config.DataFormatList.AddDataFormat(dataFormat);

                    dataFormat = new DataFormat();
                    dataFormat.FormatName = Resources.IDS_DF_ROLODEX_HOME;
                    AddFieldNameElement(dataFormat, ctFullNameField);
                    AddNewlineElement(dataFormat);
                    AddFieldNameElement(dataFormat, ctHomeAddressField);
                    AddNewlineElement(dataFormat);
                    AddStringLiteralElement(dataFormat, "E-mail 1: ");
                    AddFieldNameElement(dataFormat, ctEmailField);
                    AddNewlineElement(dataFormat);
                    AddStringLiteralElement(dataFormat, "E-mail 2: ");
                    AddFieldNameElement(dataFormat, ctEmail2Field);
                    AddNewlineElement(dataFormat);
                    AddStringLiteralElement(dataFormat, "E-mail 3: ");
                    AddFieldNameElement(dataFormat, ctEmail3Field);
                    AddNewlineElement(dataFormat);
                    AddStringLiteralElement(dataFormat, Resources.IDS_HOME_PHONE + ": ");
                    AddFieldNameElement(dataFormat, ctHomePhoneField);
                    AddNewlineElement(dataFormat);
                    AddStringLiteralElement(dataFormat, Resources.IDS_HOME_FAX + ": ");
                    AddFieldNameElement(dataFormat, ctHomeFaxField);
                    AddNewlineElement(dataFormat);
                    AddStringLiteralElement(dataFormat, Resources.IDS_MOBILE_PHONE + ": ");
                    AddFieldNameElement(dataFormat, ctMobilePhoneField);
                    AddNewlineElement(dataFormat);
                    // Last line of the home card. When the IM address is empty, the text ends
                    // after the mobile phone line's "\n", or after the last line that had any
                    // value.
                    AddStringLiteralElement(dataFormat, "IM: ");
                    AddFieldNameElement(dataFormat, ctIMAddressField);
                    config.DataFormatList.AddDataFormat(dataFormat);
                }
            }
        }

        /// <summary>
        /// Supplies the field names the user may place in a custom format. A new field needs a
        /// constant, a case in GetFieldValue and a registration here; without the GetFieldValue
        /// case, a registered name always renders empty.
        /// </summary>
        void _dymoAddin_OnGetAvailableFields(DymoAddinUIConfiguration config)
        {
            if (config != null)
            {
                // Nothing is registered when the configuration is null.
                config.AddDataFormatFieldName(ctAssistantNameField);
                config.AddDataFormatFieldName(ctAssistantPhoneField);
                config.AddDataFormatFieldName(ctBillingInformationField);
                config.AddDataFormatFieldName(ctBusinessAddressField);
                config.AddDataFormatFieldName(ctBusinessAddressCityField);
                config.AddDataFormatFieldName(ctBusinessAddressCountryField);
                config.AddDataFormatFieldName(ctBusinessAddressPOBoxField);
                config.AddDataFormatFieldName(ctBusinessAddressPostalCodeField);
                config.AddDataFormatFieldName(ctBusinessAddressStateField);
                config.AddDataFormatFieldName(ctBusinessAddressStreetField);
                config.AddDataFormatFieldName(ctBusinessFaxField);
                config.AddDataFormatFieldName(ctBusinessHomePageField);
                config.AddDataFormatFieldName(ctBusinessPhoneField);
                config.AddDataFormatFieldName(ctBusinessPhone2Field);
                config.AddDataFormatFieldName(ctChildrenField);
                config.AddDataFormatFieldName(ctCompanyField);
                config.AddDataFormatFieldName(ctCompanyMainPhoneField);
                config.AddDataFormatFieldName(ctDepartmentField);
                config.AddDataFormatFieldName(ctEmailField);
                config.AddDataFormatFieldName(ctEmail2Field);
                config.AddDataFormatFieldName(ctEmail3Field);
                config.AddDataFormatFieldName(ctFileAsField);
                config.AddDataFormatFieldName(ctFirstNameField);
                config.AddDataFormatFieldName(ctFTPSiteField);
                config.AddDataFormatFieldName(ctFullNameField);
                config.AddDataFormatFieldName(ctGenderField);
                config.AddDataFormatFieldName(ctHomeAddressField);
                config.AddDataFormatFieldName(ctHomeAddressCityField);
                config.AddDataFormatFieldName(ctHomeAddressCountryField);
                config.AddDataFormatFieldName(ctHomeAddressPOBoxField);
                config.AddDataFormatFieldName(ctHomeAddressPostalCodeField);
                config.AddDataFormatFieldName(ctHomeAddressStateField);
                config.AddDataFormatFieldName(ctHomeAddressStreetField);
                config.AddDataFormatFieldName(ctHomeFaxField);
                config.AddDataFormatFieldName(ctHomePhoneField);
                config.AddDataFormatFieldName(ctHomePhone2Field);
                config.AddDataFormatFieldName(ctIMAddressField);
                config.AddDataFormatFieldName(ctInitialsField);
                config.AddDataFormatFieldName(ctJobTitleField);
                config.AddDataFormatFieldName(ctLastNameField);
                config.AddDataFormatFieldName(ctMailingAddressField);
                config.AddDataFormatFieldName(ctMailingCityField);
                config.AddDataFormatFieldName(ctMailingCountryField);
                config.AddDataFormatFieldName(ctMailingPOBoxField);
                config.AddDataFormatFieldName(ctMailingStateField);
                config.AddDataFormatFieldName(ctMailingStreetAddressField);
                config.AddDataFormatFieldName(ctMailingPostalCodeField);
                config.AddDataFormatFieldName(ctManagerNameField);
                config.AddDataFormatFieldName(ctMiddleNameField);
                config.AddDataFormatFieldName(ctMobilePhoneField);
                config.AddDataFormatFieldName(ctNicknameField);
                config.AddDataFormatFieldName(ctOtherAddressField);
                config.AddDataFormatFieldName(ctOtherAddressCityField);
                config.AddDataFormatFieldName(ctOtherAddressCountryField);
                config.AddDataFormatFieldName(ctOtherAddressPOBoxField);
                config.AddDataFormatFieldName(ctOtherAddressPostalCodeField);
                config.AddDataFormatFieldName(ctOtherAddressStateField);
                config.AddDataFormatFieldName(ctOtherAddressStreetField);
                config.AddDataFormatFieldName(ctOtherFaxField);
                config.AddDataFormatFieldName(ctOtherPhoneField);
                config.AddDataFormatFieldName(ctPagerField);
                config.AddDataFormatFieldName(ctPersonalHomePageField);
                config.AddDataFormatFieldName(ctPrimaryPhoneField);
                config.AddDataFormatFieldName(ctProfessionField);
                config.AddDataFormatFieldName(ctSpouseField);
                config.AddDataFormatFieldName(ctSubjectField);
                config.AddDataFormatFieldName(ctSuffixField);
                config.AddDataFormatFieldName(ctTelexField);
                config.AddDataFormatFieldName(ctTitleField);
                config.AddDataFormatFieldName(ctTTYPhoneField);
                config.AddDataFormatFieldName(ctWebPageField);
                // The computed couple name is offered like any other field, so custom formats can
                // use it as well as the built-in home-with-spouse format.
                config.AddDataFormatFieldName(ctFullNameAndSpouseField);
            }
        }

        /// <summary>
        /// Prints the contact using the current format, without opening the dialog. It reports
        /// through a message box when the contact is null or all its lines came out empty.
        /// </summary>
        public void PrintContact(Outlook.ContactItem contact)
        {
            if (AddContactData(contact))
            {
                // Passes 1 to the component's print call. The entry built above stays in the
                // component after printing.
                _dymoAddin.PrintAddressList(1);
            }
            else
            {
                // An information box only: nothing is printed, and the entry list is left cleared.
                MessageBox.Show(Resources.IDS_ERR_NOCONTACTINFO, Resources.IDS_ADDIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Prints every contact item in the selection that renders non-empty text. When none does,
        /// for example when the selection holds only non-contact items, a "no selection" message is
        /// shown.
        /// </summary>
        public void PrintSelectedContacts(Outlook.Selection selection)
        {
            if (AddContactData(selection))
            {
                _dymoAddin.PrintAddressList(1);
            }
            else
            {
                MessageBox.Show(Resources.IDS_ERR_NOSELECTION, Resources.IDS_ADDIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Opens the modal label dialog for one contact. Unlike PrintContact, the dialog opens even
        /// when no entry could be built, because the result of AddContactData is not checked.
        /// </summary>
        public void ShowPrintContactDlg(Outlook.ContactItem contact, int parentWndX, int parentWndY, int parentWndWidth, int parentWndHeight)
        {
            // Set before the dialog opens so that a format change made inside the modal dialog is
            // re-rendered for this contact by the format-changed handler.
            CurrentContact = contact;
            try
            {
                AddContactData(contact);
                // The first argument permits multiple labels. The parent window's position and
                // size are passed through unchanged.
                _dymoAddin.ShowModal(
                    true,       // allow multiple labels
                    parentWndX,
                    parentWndY,
                    parentWndWidth,
                    parentWndHeight);
            }
            finally
            {
                // Cleared in finally, so a later format change can't re-render this contact even
                // if ShowModal throws. While it is set, it would also take precedence over any
                // CurrentSelection.
                CurrentContact = null;
            }
        }

        /// <summary>
        /// Selection counterpart of ShowPrintContactDlg. It loads one entry per contact item and
        /// opens the dialog whether or not any entry was added.
        /// </summary>
        public void ShowPrintSelectedContactsDlg(Outlook.Selection selection, int parentWndX, int parentWndY, int parentWndWidth, int parentWndHeight)
        {
            // Read by the format-changed handler only while CurrentContact is null, which holds
            // during this call unless a contact dialog is open at the same time.
            CurrentSelection = selection;
            try
            {
                AddContactData(selection);
                _dymoAddin.ShowModal(
                    true,       // allow multiple labels
                    parentWndX,
                    parentWndY,
                    parentWndWidth,
                    parentWndHeight);
            }
            finally
            {
                // Cleared in finally for the same reason as CurrentContact, so later format
                // changes leave the selection alone.
                CurrentSelection = null;
            }
        }

        /// <summary>
        /// Raised only from _dymoAddin_OnConfigurationChanged, and only with a non-null
        /// configuration.
        /// </summary>
        public event ConfigChangedEvent OnConfigChanged;

    }
}
