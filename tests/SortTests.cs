/*
 * Checks that clicking a list header sorts by that column's value and that a second click reverses
 * the order. The sheet has one sensor whose 16 segment peaks all differ.
 */
using System;
using System.Linq;
using Xunit;

namespace K6PMThermalViewer.Tests
{
    public class SortTests
    {
        [Fact]
        public void HeaderClicksSortByValueAndReverse()
        {
            // Segment sg peaks at 5 + 2.5 × sg in row sg % 3; the times cross a new year, so their
            // text order is not their date order.
            object[] times = { new DateTime(2026, 12, 1), new DateTime(2027, 1, 15), new DateTime(2026, 11, 20) };
            // A pixel's segment is p / 256 × 4 + p % 32 / 8, which gives 8 × 8 blocks on the
            // 32-wide grid. For example, pixel 332 is in segment 5, which peaks at 17.5 in row 2.
            var app = Viewer.Workbook("K6PM_test", new[] { "Sensor No.1" }, times,
                (s, t, p) => (p / 256 * 4 + p % 32 / 8) % 3 == t ? 5 + 2.5 * (p / 256 * 4 + p % 32 / 8) : 0, (s, t) => 25.0);
            using (FormMain form = Viewer.Open(app))
            {
                var peaks = Enumerable.Range(0, 16).Select(sg => 5 + 2.5 * sg).ToList();
                Viewer.ClickHeader(form, 2);
                Assert.Equal(peaks, Viewer.Rows(form).Select(r => double.Parse(r[2])));
                Viewer.ClickHeader(form, 2);
                Assert.Equal(peaks.AsEnumerable().Reverse(), Viewer.Rows(form).Select(r => double.Parse(r[2])));
                Viewer.ClickHeader(form, 4);
                // The dates are parsed back from the text, so the descending check holds whatever
                // order the text itself would sort in.
                var dates = Viewer.Rows(form).Select(r => DateTime.Parse(r[4])).ToList();
                Assert.Equal(dates.OrderByDescending(d => d), dates);
            }
        }
    }
}
