// The host's part for FenreNo, standing in for the mail client: reads contacts from a text file,
// makes them contacts and a selection, and calls LabelWriterAddin.Default's print or dialog call.
//   FenreNoExample.exe PrintContact|PrintSelectedContacts|ShowPrintContactDlg|ShowPrintSelectedContactsDlg FILE
// FILE holds blocks of "Property: value" lines (ContactItem's property names, \n for a line
// break), one block per contact, blocks separated by a blank line. The contact calls take the first.
using System;
using System.IO;
using System.Reflection;
using FenreNo;
using Microsoft.Office.Interop.Outlook;

namespace FenreNoExample
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            Selection selection = ReadContacts(args[1]);
            ContactItem contact = selection.Count > 0 ? (ContactItem)selection[0] : null;
            LabelWriterAddin addin = LabelWriterAddin.Default;
            switch (args[0])
            {
                case "PrintContact": addin.PrintContact(contact); break;
                case "PrintSelectedContacts": addin.PrintSelectedContacts(selection); break;
                case "ShowPrintContactDlg": addin.ShowPrintContactDlg(contact, 100, 100, 640, 400); break;
                case "ShowPrintSelectedContactsDlg": addin.ShowPrintSelectedContactsDlg(selection, 100, 100, 640, 400); break;
                default: Console.Error.WriteLine("unknown call: " + args[0]); return 2;
            }
            return 0;
        }

        static Selection ReadContacts(string path)
        {
            Selection selection = new Selection();
            ContactItem contact = null;
            foreach (string line in File.ReadAllLines(path))
            {
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    contact = null;
                    continue;
                }
                if (contact == null)
                {
                    selection.Add(contact = new ContactItem());
                }
                PropertyInfo property = typeof(ContactItem).GetProperty(line.Substring(0, colon).Trim());
                string value = line.Substring(colon + 1).Trim().Replace("\\n", "\n");
                property.SetValue(contact, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, value) : value);
            }
            return selection;
        }
    }
}
