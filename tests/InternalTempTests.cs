/*
 * Checks that each listed row's ambient gap is its peak less the same sensor's internal
 * temperature in the peak's row, with the comma text expected to read as 25.35.
 */
using System;
using Xunit;

namespace K6PMThermalViewer.Tests
{
    public class InternalTempTests
    {
        [Fact]
        public void GapIsPeakLessTheSensorsOwnInternalTemp()
        {
            // Sensor 1's hot row holds its internal temperature as text with a comma.
            object[,] interTemps = { { 25.5, "25,35", 25.5 }, { 30.0, 30.0, 31.5 } };
            double[,] interValues = { { 25.5, 25.35, 25.5 }, { 30.0, 30.0, 31.5 } };
            var app = Viewer.Workbook("K6PM_test", new[] { "Sensor No.1", "Sensor No.2" }, Viewer.Times,
                Viewer.HotSpots, (s, t) => interTemps[s, t]);
            using (FormMain form = Viewer.Open(app))
            {
                var rows = Viewer.Rows(form);
                Assert.Equal(32, rows.Count);
                foreach (string[] r in rows)
                {
                    // The Time text picks the row: sensor 1's segment 6 peaks at 40 in row 1, so
                    // its gap should be 40 − 25.35 = 14.65, within 0.1.
                    int t = Array.FindIndex(Viewer.Times, time => time.ToString() == r[4]);
                    double expected = double.Parse(r[2]) - interValues[int.Parse(r[0]) - 1, t];
                    Assert.True(Math.Abs(double.Parse(r[3]) - expected) <= 0.1, string.Join(" ", r));
                }
            }
        }
    }
}
