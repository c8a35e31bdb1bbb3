/*
 * Orders ListViewItem rows by the text of one subitem column, parsed as a string, int, DateTime or
 * double. When Column is set to the value it already holds, an ascending or descending Order is
 * flipped, so assigning the clicked column on every click toggles the direction. If per-column
 * modes are supplied, each comparison uses them in place of Mode.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace K6PMThermalViewer
{
    class ListViewItemComparer : IComparer
    {
        public enum ComparerMode
        {
            String,
            Integer,
            DateTime,
            Double
        }

        ComparerMode[] _columnModes;

        public int Column
        {
            get
            {
                return _column;
            }
            set
            {
                // A repeated column reverses the direction, while None stays None; a new column
                // keeps the current Order.
                if (_column == value)
                {
                    if (Order == SortOrder.Ascending)
                        Order = SortOrder.Descending;
                    else if (Order == SortOrder.Descending)
                        Order = SortOrder.Ascending;
                }
                _column = value;
            }
        }
        private int _column;

        public SortOrder Order { get; set; }

        public ComparerMode Mode { get; set; }

        public ComparerMode[] ColumnModes
        {
            set { _columnModes = value; }
        }

        public ListViewItemComparer(int col, SortOrder ord, ComparerMode cmod)
        {
            // Column is set before Order, while Order still holds its default None, so the toggle
            // above has no effect here.
            Column = col;
            Order = ord;
            Mode = cmod;
        }
        public ListViewItemComparer()
        {
            Column = 0;
            Order = SortOrder.Ascending;
            Mode = ComparerMode.Double;
        }

        public int Compare(object x, object y)
        {
            // With None, every pair compares equal, so no ordering is imposed.
            if (Order == SortOrder.None)
                return 0;

            int compareResult = 0;
            var listviewX = (ListViewItem)x;
            var listviewY = (ListViewItem)y;

            // The column's entry overwrites Mode, which keeps that value afterwards; columns past
            // the array's end use whatever Mode already holds.
            if (_columnModes != null && _columnModes.Length > Column)
                Mode = _columnModes[Column];

            switch (Mode)
            {
                case ComparerMode.String:
                    compareResult = string.Compare(listviewX.SubItems[Column].Text,
                        listviewY.SubItems[Column].Text);
                    break;
                case ComparerMode.Integer:
                    // Text that is not a number makes Parse throw instead of returning a result.
                    compareResult = int.Parse(listviewX.SubItems[Column].Text).
                        CompareTo(int.Parse(listviewY.SubItems[Column].Text));
                    break;
                case ComparerMode.DateTime:
                    compareResult = DateTime.Compare(
                        DateTime.Parse(listviewX.SubItems[Column].Text),
                        DateTime.Parse(listviewY.SubItems[Column].Text));
                    break;
                case ComparerMode.Double:
                    compareResult = double.Parse(listviewX.SubItems[Column].Text).
                        CompareTo(double.Parse(listviewY.SubItems[Column].Text));
                    break;
            }

            // Negation reverses the result: a negative value (x before y) becomes positive.
            if (Order == SortOrder.Descending)
            {
                compareResult = -compareResult;
            }

            return compareResult;
        }
    }
}
