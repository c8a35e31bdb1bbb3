/*
 * Opens the viewer on malformed or very small sheets and checks what the error label says and
 * which rows still reach the list. The cases are a missing sensor label, a sensor number out of
 * range, missing time and pixel labels, a single data row, an empty pixel cell, and a time that
 * does not parse.
 */
using System;
using System.Linq;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace K6PMThermalViewer.Tests
{
    public class SheetErrorTests
    {
        /// <summary>
        /// Every internal temperature here is 25.0, so only the labels, times and pixels vary
        /// between tests.
        /// </summary>
        private static FormMain open(string[] labels, object[] times, Func<int, int, int, double> pixel)
        {
            return Viewer.Open(Viewer.Workbook("K6PM_test", labels, times, pixel, (s, t) => 25.0));
        }

        [Fact]
        public void NoSensorLabelLeavesTheListEmpty()
        {
            // A viewer opened before on a labelled sheet must not leave its sensors behind.
            Viewer.Open(Viewer.TwoSensors()).Dispose();
            using (FormMain form = open(new[] { "Probe 1" }, Viewer.Times, Viewer.HotSpots))
            {
                Assert.Equal(Properties.Resources.ErrSensLabelNF, Viewer.Error(form));
                Assert.Empty(Viewer.Rows(form));
            }
        }

        [Fact]
        public void SensorNumberOutOfRangeIsLeftOut()
        {
            using (FormMain form = open(new[] { "Sensor No.1", "Sensor No.32" }, Viewer.Times, Viewer.HotSpots))
            {
                Assert.Equal(Properties.Resources.ErrSensNumInv, Viewer.Error(form));
                // Only sensor 1's 16 segments are expected, each with Sensor text 1.
                Assert.Equal(Enumerable.Repeat("1", 16), Viewer.Rows(form).Select(r => r[0]));
            }
        }

        [Fact]
        public void NoTimeOrPixelLabelReadsTheRowsFromRow7()
        {
            // Rows 3 to 6 are left empty: the times stand from A7 and the pixels from C7.
            object[] times = { null, null, null, null, Viewer.Times[0], Viewer.Times[1], Viewer.Times[2] };
            // The pixel function shifts HotSpots down four rows, so sheet rows 7 to 9 carry its
            // three rows and rows 3 to 6 hold zeros.
            var app = Viewer.Workbook("K6PM_test", new[] { "Sensor No.1", "Sensor No.2" }, times,
                (s, t, p) => t < 4 ? 0 : Viewer.HotSpots(s, t - 4, p), (s, t) => 25.0);
            Excel.Worksheet ws = (Excel.Worksheet)app.ActiveSheet;
            ws.Cells[2, 1].Value = null;
            ws.Cells[2, 3].Value = null;
            using (FormMain form = Viewer.Open(app))
            {
                Assert.Equal(Properties.Resources.ErrPixelLabelNF, Viewer.Error(form));
                var rows = Viewer.Rows(form);
                Assert.Equal(32, rows.Count);
                // Sheet row 8 is HotSpots row 1, so sensor 1 peaks at 40 in pixel 332. That pixel
                // is in segment 332 / 256 × 4 + 332 % 32 / 8 = 5, which the list shows 1-based as
                // 6.
                Assert.Contains(rows, r => r[0] == "1" && r[1] == "6" && r[2] == "40.0" && r[4] == Viewer.Times[1].ToString());
                Assert.Contains(rows, r => r[0] == "2" && r[1] == "11" && r[2] == "45.0" && r[4] == Viewer.Times[2].ToString());
            }
        }

        [Fact]
        public void OneRowSheetIsRead()
        {
            // Below a lone time Ctrl+Down reaches the sheet's end, so empty time cells are read.
            using (FormMain form = open(new[] { "Sensor No.1" }, new[] { Viewer.Times[1] }, (s, t, p) => Viewer.HotSpots(s, 1, p)))
            {
                // The lone row uses HotSpots row 1, so segment 6 should still peak at 40.
                Assert.Contains(Viewer.Rows(form), r => r[1] == "6" && r[2] == "40.0" && r[4] == Viewer.Times[1].ToString());
            }
        }

        [Fact]
        public void EmptyPixelCellSaysSoAndTheOtherSensorsAreRead()
        {
            var app = Viewer.TwoSensors();
            ((Excel.Worksheet)app.ActiveSheet).Cells[3, 3].Value = null;
            using (FormMain form = Viewer.Open(app))
            {
                // C3 is sensor 1's pixel 0 in the first row; sensor 2's peak is expected to come
                // through anyway.
                Assert.Equal(Properties.Resources.ErrPixelTempLF, Viewer.Error(form));
                Assert.Contains(Viewer.Rows(form), r => r[0] == "2" && r[1] == "11" && r[2] == "45.0");
            }
        }

        [Fact]
        public void UnparsedTimeEndsTheRows()
        {
            // Row 5 holds no time; the hot row after it must not be read.
            object[] times = { Viewer.Times[0], Viewer.Times[1], "no time", Viewer.Times[2] };
            // Pixels are 20 plus the row index, except 50 in the last row, which comes after the
            // bad time.
            using (FormMain form = open(new[] { "Sensor No.1", "Sensor No.2" }, times, (s, t, p) => t == 3 ? 50 : 20 + t))
            {
                Assert.Equal(Properties.Resources.ErrTimeStampInv + " (Row5)", Viewer.Error(form));
                var rows = Viewer.Rows(form);
                Assert.Equal(32, rows.Count);
                // Rows 3 and 4 hold 20 and 21, so every segment's peak should be 21.0 at Times[1];
                // the 50 must never show.
                Assert.All(rows, r => Assert.Equal(new[] { "21.0", Viewer.Times[1].ToString() }, new[] { r[2], r[4] }));
            }
        }
    }
}
