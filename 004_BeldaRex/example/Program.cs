// The host's part for 004_BeldaRex (an example, not the product): usage
//   BeldaRexExample.exe DOCUMENT.txt PrintLabelBtn|QuickPrintBtn|AddressFixerBtn
// DOCUMENT.txt is a document in the marked form the word processor stand-in reads (see stubs/Office/Word.cs).
using System;
using System.IO;
using System.Linq;
using BeldaRex;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Ribbon;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var word = new Application();
        word.Documents.Add(File.ReadAllText(args[0]));
        new ThisAddIn().Startup(word);
        var ribbon = new Ribbon1();
        ribbon.PerformLoad();
        ribbon.Tabs.SelectMany(t => t.Groups).SelectMany(g => g.Items).OfType<RibbonButton>().Single(b => b.Name == args[1]).PerformClick();
        Console.Write(word.ActiveDocument.Content.Text);
    }
}
