// Stand-in for the mail client's object model (Outlook part): a contact with the properties the
// add-in reads, all settable, and a selection of items.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlGender
    {
        olUnspecified = 0,
        olFemale = 1,
        olMale = 2
    }

    public class ContactItem
    {
        public OlGender Gender { get; set; }
        public string AssistantName { get; set; }
        public string AssistantTelephoneNumber { get; set; }
        public string BillingInformation { get; set; }
        public string Business2TelephoneNumber { get; set; }
        /// <summary>
        /// This is a plain property here, independent of the BusinessAddress* parts. In Outlook it
        /// is the whole address composed from those parts, and setting it parses the text back into
        /// them. HomeAddress, OtherAddress and MailingAddress behave the same way in Outlook.
        /// </summary>
        public string BusinessAddress { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string BusinessAddressPostOfficeBox { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string BusinessFaxNumber { get; set; }
        public string BusinessHomePage { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Children { get; set; }
        public string CompanyMainTelephoneNumber { get; set; }
        public string CompanyName { get; set; }
        public string Department { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }
        public string FTPSite { get; set; }
        public string FileAs { get; set; }
        public string FirstName { get; set; }
        /// <summary>
        /// This is independent of FirstName, MiddleName, LastName and Suffix here, whereas Outlook
        /// composes FullName from those parts and splits a FullName that is set into them.
        /// </summary>
        public string FullName { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string HomeAddress { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressCountry { get; set; }
        public string HomeAddressPostOfficeBox { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressStreet { get; set; }
        public string HomeFaxNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string IMAddress { get; set; }
        public string Initials { get; set; }
        public string JobTitle { get; set; }
        public string LastName { get; set; }
        public string MailingAddress { get; set; }
        public string MailingAddressCity { get; set; }
        public string MailingAddressCountry { get; set; }
        public string MailingAddressPostOfficeBox { get; set; }
        public string MailingAddressPostalCode { get; set; }
        public string MailingAddressState { get; set; }
        public string MailingAddressStreet { get; set; }
        public string ManagerName { get; set; }
        public string MiddleName { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string NickName { get; set; }
        public string OtherAddress { get; set; }
        public string OtherAddressCity { get; set; }
        public string OtherAddressCountry { get; set; }
        public string OtherAddressPostOfficeBox { get; set; }
        public string OtherAddressPostalCode { get; set; }
        public string OtherAddressState { get; set; }
        public string OtherAddressStreet { get; set; }
        public string OtherFaxNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string PagerNumber { get; set; }
        public string PersonalHomePage { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string Profession { get; set; }
        public string Spouse { get; set; }
        public string Subject { get; set; }
        public string Suffix { get; set; }
        public string TTYTDDTelephoneNumber { get; set; }
        public string TelexNumber { get; set; }
        public string Title { get; set; }
        public string WebPage { get; set; }
    }

    /// <summary>The selected items, in selection order.</summary>
    public class Selection : List<object>
    {
    }
}
