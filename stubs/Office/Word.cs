// Stand-in for the word processor's object model (Microsoft.Office.Interop.Word): only the members
// 004_BeldaRex calls, as plain classes over a document's text blocks, tables and selection.
// Documents.Add reads a document from marked text: table rows between the lines "#table" and
// "#end", cells separated by tabs ("\n" in a cell is a line break), a row line starting with ">" is
// a selected row; [ and ] mark a selected text, | an insertion point (one mark per document).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSelectionType { wdNoSelection, wdSelectionIP, wdSelectionNormal, wdSelectionColumn, wdSelectionRow, wdSelectionBlock }

    public enum WdInformation { wdWithInTable }

    public class Application
    {
        public Documents Documents { get; } = new Documents();
        /// <summary>
        /// With no document added this gives null, unlike Word, which raises an error when
        /// ActiveDocument is read while no document is open.
        /// </summary>
        public Document ActiveDocument => Documents.LastOrDefault();
        public Window ActiveWindow => ActiveDocument == null ? null : new Window { Selection = ActiveDocument.Selection };
        public Selection Selection => ActiveWindow?.Selection;
        public bool ScreenUpdating { get; set; } = true;
        // The main window's place, in points.
        public int Left { get; set; } = 36;
        public int Top { get; set; } = 36;
        public int Width { get; set; } = 540;
        public int Height { get; set; } = 360;
    }

    public class Documents : ReadOnlyCollection<Document>
    {
        internal Documents() : base(new List<Document>()) { }

        /// <summary>
        /// This takes the document's marked text, unlike Word's Documents.Add, whose first argument
        /// names a template to base the new document on.
        /// </summary>
        public Document Add(string markedText)
        {
            var doc = new Document(markedText);
            Items.Add(doc);
            return doc;
        }
    }

    public class Window
    {
        public Selection Selection { get; internal set; }
    }

    public class Range
    {
        readonly Func<string> get;
        readonly Action<string> set;

        internal Range(Func<string> get, Action<string> set)
        {
            this.get = get;
            this.set = set;
        }

        /// <summary>
        /// Setting Text on a range made without a setter, as Content is, throws
        /// NullReferenceException here, while in Word it replaces the range's text.
        /// </summary>
        public string Text { get => get(); set => set(value); }
    }

    public class Document
    {
        internal readonly List<object> Parts = new List<object>(); // text blocks (Cell) and tables
        readonly Stack<Action> undo = new Stack<Action>();
        internal Cell EnvelopeAddress;

        internal Document(string markedText)
        {
            Selection = new Selection();
            var text = new StringBuilder();
            Table table = null;
            foreach (string line in markedText.Replace("\r\n", "\n").TrimEnd('\n').Split('\n'))
            {
                if (line == "#table")
                {
                    if (text.Length > 0)
                        Parts.Add(Block(text.ToString(), null));
                    text.Clear();
                    Parts.Add(table = new Table());
                }
                else if (line == "#end")
                    table = null;
                else if (table == null)
                    text.Append(line).Append('\n');
                else
                {
                    var row = new Row();
                    foreach (string cell in line.TrimStart('>').Split('\t'))
                        row.List.Add(Block(cell.Replace("\\n", "\n"), table));
                    table.List.Add(row);
                    if (line.StartsWith(">"))
                    {
                        if (Selection.RowTable == null)
                            Selection.FirstRow = table.List.Count;
                        Selection.RowTable = table;
                        Selection.LastRow = table.List.Count;
                    }
                }
            }
            if (text.Length > 0)
                Parts.Add(Block(text.ToString(), null));
            foreach (Table t in Parts.OfType<Table>())
                foreach (Row row in t.List)
                    while (row.List.Count < t.List.Max(r => r.List.Count))
                        row.List.Add(new Cell(this, t, ""));
            if (Selection.Block == null && Selection.RowTable == null)
                Selection.Block = Parts.OfType<Cell>().FirstOrDefault() ?? Tables.FirstOrDefault()?.Cell(1, 1);
            Saved = true;
        }

        Cell Block(string marked, Table table)
        {
            var cell = new Cell(this, table, marked.Replace("[", "").Replace("]", "").Replace("|", ""));
            int open = marked.IndexOf('['), close = marked.IndexOf(']'), ip = marked.IndexOf('|');
            if (open >= 0 && close > open)
                Selection.Select(cell, open, close - 1);
            else if (ip >= 0)
                Selection.Select(cell, ip, ip);
            return cell;
        }

        public Selection Selection { get; }
        public bool Saved { get; set; }
        public Tables Tables => new Tables(Parts.OfType<Table>().ToList());
        public Envelope Envelope => new Envelope(this);

        /// <summary>The whole text in the marked form without marks.</summary>
        public Range Content => new Range(() => string.Concat(Parts.Select(p => p is Cell c ? c.Value :
            "#table\n" + string.Concat(((Table)p).List.Select(r => string.Join("\t", r.List.Select(x => x.Value.Replace("\n", "\\n"))) + "\n")) + "#end\n")), null);

        internal void Change(Action redo, Action undo)
        {
            redo();
            this.undo.Push(undo);
            Saved = false;
        }

        public bool Undo(ref object times)
        {
            int n = times is int i ? i : 1;
            for (int k = 0; k < n; k++)
            {
                if (undo.Count == 0)
                    return false;
                undo.Pop()();
                Saved = false;
            }
            return true;
        }
    }

    public class Envelope
    {
        readonly Document doc;

        internal Envelope(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>The address of the envelope last inserted into the document.</summary>
        public Range Address => doc.EnvelopeAddress?.Range;

        /// <summary>
        /// Inserts an envelope at the document's start holding the address: the given one, or with
        /// extractAddress true the selected text, else the document's first block of two or more lines
        /// with a digit in it. The other arguments are accepted and not used.
        /// </summary>
        public void Insert(ref object extractAddress, ref object address, ref object a3, ref object a4, ref object a5, ref object a6,
            ref object a7, ref object a8, ref object a9, ref object a10, ref object a11, ref object a12, ref object a13,
            ref object a14, ref object a15, ref object a16, ref object a17, ref object a18, ref object a19, ref object a20,
            ref object a21, ref object a22, ref object a23, ref object a24, ref object a25, ref object a26, ref object a27,
            ref object a28)
        {
            string text = address as string ?? "";
            if (extractAddress is true)
            {
                text = doc.Selection.Type == WdSelectionType.wdSelectionNormal ? doc.Selection.Text :
                    doc.Parts.OfType<Cell>().SelectMany(c => Regex.Split(c.Value, @"\n[ \t]*\n")).Select(s => s.Trim())
                        .FirstOrDefault(s => s.Contains("\n") && s.Any(char.IsDigit)) ?? "";
            }
            var cell = new Cell(doc, null, text + "\n");
            doc.Change(() => doc.Parts.Insert(0, cell), () => doc.Parts.Remove(cell));
            doc.EnvelopeAddress = cell;
        }
    }

    public class Selection
    {
        internal Cell Block;
        internal int Start, End, FirstRow, LastRow;
        internal Table RowTable;

        internal void Select(Cell block, int start, int end)
        {
            Block = block;
            Start = start;
            End = end;
        }

        Table Table => RowTable ?? Block?.Table;

        public WdSelectionType Type => RowTable != null ? WdSelectionType.wdSelectionRow :
            Block == null ? WdSelectionType.wdNoSelection : Start == End ? WdSelectionType.wdSelectionIP : WdSelectionType.wdSelectionNormal;

        public string Text
        {
            // Each cell of a selected row ends with "\a" alone here, while in Word a cell's text
            // ends with "\r\a".
            get => RowTable != null ? string.Concat(Cells.Select(c => c.Value + "\a")) : Block?.Value.Substring(Start, End - Start) ?? "";
            set
            {
                string old = Block.Value;
                Block.Range.Text = old.Substring(0, Start) + value + old.Substring(End);
                End = Start + value.Length;
            }
        }

        public Tables Tables => new Tables(Table == null ? new List<Table>() : new List<Table> { Table });

        public Cells Cells => new Cells(RowTable != null ? RowTable.List.Skip(FirstRow - 1).Take(LastRow - FirstRow + 1).SelectMany(r => r.List).ToList() :
            Table != null ? new List<Cell> { Block } : new List<Cell>());

        public object get_Information(WdInformation type) => Table != null;
    }

    /// <summary>
    /// Tables, Rows and Cells are indexed from zero like a List, unlike Word's collections, whose
    /// first item has index 1.
    /// </summary>
    public class Tables : ReadOnlyCollection<Table>
    {
        internal Tables(IList<Table> list) : base(list) { }
    }

    public class Table
    {
        internal readonly List<Row> List = new List<Row>();
        public Rows Rows => new Rows(List);
        public Columns Columns => new Columns { Count = List.Count == 0 ? 0 : List[0].List.Count };
        public Cell Cell(int row, int column) => List[row - 1].List[column - 1];
    }

    public class Rows : ReadOnlyCollection<Row>
    {
        internal Rows(IList<Row> list) : base(list) { }
    }

    public class Row
    {
        internal readonly List<Cell> List = new List<Cell>();
        public Cells Cells => new Cells(List);
    }

    public class Columns
    {
        public int Count { get; internal set; }
    }

    public class Cells : ReadOnlyCollection<Cell>
    {
        internal Cells(IList<Cell> list) : base(list) { }
    }

    /// <summary>A table cell; the document's text blocks are held the same way, outside any table.</summary>
    public class Cell
    {
        readonly Document doc;
        internal readonly Table Table;
        internal string Value;

        internal Cell(Document doc, Table table, string value)
        {
            this.doc = doc;
            Table = table;
            Value = value;
        }

        public Range Range => new Range(() => Value, text =>
        {
            string old = Value;
            doc.Change(() => Value = text, () => Value = old);
        });
    }
}
