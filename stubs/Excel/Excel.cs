// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel), which can't be had here.
// It holds only the types and members that FormMain and the host example call, and works on
// cells kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFindLookIn { xlValues = -4163 }
    public enum XlLookAt { xlPart = 2 }
    public enum XlSearchOrder { xlByRows = 1 }
    public enum XlSearchDirection { xlNext = 1 }
    public enum XlDirection { xlDown = -4121 }
    public enum XlRowCol { xlColumns = 2 }
    public enum XlChartType { xlLineMarkers = 65 }

    public class Application
    {
        public Sheets Worksheets { get; } = new Sheets();
        public object ActiveSheet { get; set; }
    }

    public class Sheets
    {
        private readonly List<Worksheet> _sheets = new List<Worksheet>();

        public int Count => _sheets.Count;

        public Worksheet this[int Index] => _sheets[Index - 1];

        // Inserts a new sheet right after the one given, or first when none is given.
        public Worksheet Add(object After = null)
        {
            Worksheet ws = new Worksheet { Name = "Sheet" + (_sheets.Count + 1), sheets = _sheets };
            _sheets.Insert(After == null ? 0 : _sheets.IndexOf((Worksheet)After) + 1, ws);
            return ws;
        }
    }

    public class Worksheet
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;
        internal readonly Dictionary<(int Row, int Column), object> values = new Dictionary<(int Row, int Column), object>();
        private readonly ChartObjects _chartObjects = new ChartObjects();
        internal List<Worksheet> sheets = new List<Worksheet>();
        private string _name;

        // As Excel, a name that another sheet of the workbook holds, case ignored, is refused.
        public string Name
        {
            get { return _name; }
            set
            {
                if (sheets.Any(ws => ws != this && string.Equals(ws.Name, value, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new COMException("That name is already taken.", unchecked((int)0x800A03EC));
                }
                _name = value;
            }
        }

        public Range Cells => new Range(this, 1, 1, MaxRows, MaxColumns);

        // From the first to the last row and column that hold a value.
        public Range UsedRange => new Range(this, values.Keys.Min(k => k.Row), values.Keys.Min(k => k.Column),
            values.Keys.Max(k => k.Row), values.Keys.Max(k => k.Column));

        // Range["A1"], or Range[cell1, cell2] spanning two corner cells.
        public ParameterizedProperty Range => new ParameterizedProperty((cell1, cell2) =>
        {
            if (cell2 == null)
            {
                string address = (string)cell1;
                int i = 0;
                int column = 0;
                for (; i < address.Length && char.IsLetter(address[i]); i++)
                {
                    column = column * 26 + char.ToUpperInvariant(address[i]) - 'A' + 1;
                }
                int row = int.Parse(address.Substring(i));
                return new Range(this, row, column, row, column);
            }
            Range first = (Range)cell1;
            Range last = (Range)cell2;
            return new Range(this, first.Row, first.Column, last.Row, last.Column);
        });

        public ChartObjects ChartObjects() => _chartObjects;
    }

    // A COM property that takes arguments, such as Worksheet.Range[...] or Range.Offset[...],
    // read through C#'s indexer syntax.
    public class ParameterizedProperty
    {
        private readonly Func<object, object, Range> _get;

        internal ParameterizedProperty(Func<object, object, Range> get)
        {
            _get = get;
        }

        public Range this[object Arg1, object Arg2 = null] => _get(Arg1, Arg2);
    }

    public class Range
    {
        private readonly Worksheet _sheet;
        private readonly int _lastRow;
        private readonly int _lastColumn;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            // As Excel, a cell outside the sheet is an error.
            if (row < 1 || column < 1 || lastRow > Worksheet.MaxRows || lastColumn > Worksheet.MaxColumns)
            {
                throw new COMException("Exception from HRESULT: 0x800A03EC", unchecked((int)0x800A03EC));
            }
            _sheet = sheet;
            Row = row;
            Column = column;
            _lastRow = lastRow;
            _lastColumn = lastColumn;
        }

        public int Row { get; }

        public int Column { get; }

        public string Address => cellAddress(Row, Column) + (isOneCell ? "" : ":" + cellAddress(_lastRow, _lastColumn));

        // The cell at [row, column], counted from 1 at this range's first cell.
        public dynamic this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = Row + Convert.ToInt32(RowIndex) - 1;
                int column = Column + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(_sheet, row, column, row, column);
            }
        }

        public ParameterizedProperty Offset => new ParameterizedProperty((rows, columns) =>
            new Range(_sheet, Row + Convert.ToInt32(rows), Column + Convert.ToInt32(columns),
                _lastRow + Convert.ToInt32(rows), _lastColumn + Convert.ToInt32(columns)));

        public object Value
        {
            get { return read(false); }
            set { write(value); }
        }

        // COM's late binding ignores case, so callers may write value as well as Value.
        public object value
        {
            get { return Value; }
            set { Value = value; }
        }

        // As Value, with dates as serial numbers.
        public object Value2
        {
            get { return read(true); }
            set { write(value); }
        }

        // Ctrl+Down: to the last filled cell of a filled block, else to the next filled cell,
        // else to the sheet's last row.
        public Range End(XlDirection Direction)
        {
            int row = Row;
            if (isFilled(row, Column) && isFilled(row + 1, Column))
            {
                while (isFilled(row + 1, Column))
                {
                    row++;
                }
            }
            else
            {
                row = _sheet.values.Keys.Where(k => k.Column == Column && k.Row > row)
                    .Select(k => k.Row).DefaultIfEmpty(Worksheet.MaxRows).Min();
            }
            return new Range(_sheet, row, Column, row, Column);
        }

        // Searches by rows from the cell after After, wrapping round, for a part of a cell's text.
        public Range Find(object What, object After, XlFindLookIn LookIn, XlLookAt LookAt, XlSearchOrder SearchOrder,
            XlSearchDirection SearchDirection, bool MatchCase, bool MatchByte, bool SearchFormat)
        {
            Range after = (Range)After;
            StringComparison comparison = MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            List<(int Row, int Column)> found = _sheet.values
                .Where(kv => kv.Key.Row >= Row && kv.Key.Row <= _lastRow && kv.Key.Column >= Column && kv.Key.Column <= _lastColumn
                    && Convert.ToString(kv.Value, CultureInfo.InvariantCulture).IndexOf(What.ToString(), comparison) >= 0)
                .Select(kv => kv.Key).OrderBy(k => k.Row).ThenBy(k => k.Column).ToList();
            if (found.Count == 0)
            {
                return null;
            }
            (int Row, int Column) cell = found.FirstOrDefault(k => k.Row > after.Row || (k.Row == after.Row && k.Column > after.Column));
            if (cell.Row == 0)
            {
                cell = found[0];
            }
            return new Range(_sheet, cell.Row, cell.Column, cell.Row, cell.Column);
        }

        // Nothing in this stand-in reads the selection.
        public void Select()
        {
        }

        private bool isOneCell => Row == _lastRow && Column == _lastColumn;

        private bool isFilled(int row, int column) => _sheet.values.ContainsKey((row, column));

        private object cellValue(int row, int column, bool serialDates)
        {
            _sheet.values.TryGetValue((row, column), out object cell);
            return (serialDates && cell is DateTime date) ? date.ToOADate() : cell;
        }

        // One cell's value, or a 1-based [rows, columns] array for several cells.
        private object read(bool serialDates)
        {
            if (isOneCell)
            {
                return cellValue(Row, Column, serialDates);
            }
            Array cells = Array.CreateInstance(typeof(object), new[] { _lastRow - Row + 1, _lastColumn - Column + 1 }, new[] { 1, 1 });
            for (int r = Row; r <= _lastRow; r++)
            {
                for (int c = Column; c <= _lastColumn; c++)
                {
                    cells.SetValue(cellValue(r, c, serialDates), r - Row + 1, c - Column + 1);
                }
            }
            return cells;
        }

        // A 2-D array fills the range cell by cell; any other value goes into every cell.
        private void write(object newValue)
        {
            Array cells = newValue as Array;
            for (int r = Row; r <= _lastRow; r++)
            {
                for (int c = Column; c <= _lastColumn; c++)
                {
                    object cell = (cells != null && cells.Rank == 2)
                        ? cells.GetValue(r - Row + cells.GetLowerBound(0), c - Column + cells.GetLowerBound(1))
                        : newValue;
                    if (cell == null)
                    {
                        _sheet.values.Remove((r, c));
                    }
                    else
                    {
                        _sheet.values[(r, c)] = cell;
                    }
                }
            }
        }

        private static string cellAddress(int row, int column)
        {
            string letters = "";
            for (; column > 0; column = (column - 1) / 26)
            {
                letters = (char)('A' + (column - 1) % 26) + letters;
            }
            return "$" + letters + "$" + row;
        }
    }

    public class ChartObjects : List<ChartObject>
    {
        public ChartObject Add(double Left, double Top, double Width, double Height)
        {
            ChartObject chartObject = new ChartObject();
            Add(chartObject);
            return chartObject;
        }
    }

    public class ChartObject
    {
        public Chart Chart { get; } = new Chart();
    }

    public class Chart
    {
        public XlChartType ChartType { get; set; }

        public Range SourceData { get; private set; }

        public XlRowCol PlotBy { get; private set; }

        public void SetSourceData(Range Source, XlRowCol PlotBy)
        {
            SourceData = Source;
            this.PlotBy = PlotBy;
        }
    }
}
