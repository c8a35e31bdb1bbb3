/*
 * Checks the time-series button. It is expected to write each sensor's segment peaks and internal
 * temperature, one row per time, to a sheet named SegTemp(byThermalViewer) placed right after the
 * data sheet. It should chart the selected sensor's block there and reuse that sheet on later
 * clicks and in later viewers.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace K6PMThermalViewer.Tests
{
    public class TimeSeriesTests
    {
        [Fact]
        public void WritesTheSheetAfterTheDataAndChartsTheSelectedSensor()
        {
            Excel.Application app = Viewer.TwoSensors();
            // The extra sheet sits second, so the segment sheet must be inserted directly after
            // the data sheet rather than at the end.
            app.Worksheets.Add(After: app.Worksheets[1]);
            using (FormMain form = Viewer.Open(app))
            {
                Viewer.List(form).Items.Cast<ListViewItem>().First(item => item.Text == "2").Selected = true;
                Viewer.Click(form, "btTimeSeries");
                Excel.Worksheet ws = app.Worksheets[2];
                Assert.Equal("SegTemp(byThermalViewer)", ws.Name);
                Assert.Equal(new[] { "K6PM_test", "SegTemp(byThermalViewer)", "Sheet2" }, Enumerable.Range(1, 3).Select(i => app.Worksheets[i].Name));
                Assert.Equal("_K6PM SegmentTemp (by Thermal Viewer)", ws.Cells[1, 1].Value);
                // Each sensor takes 18 columns (time, 16 segments, internal temperature), so
                // sensor 2 starts at column 19, which is S.
                Assert.Equal("_Sensor_No.2", ws.Cells[5, 19].Value);
                Assert.Equal("_Sensor2CurrentTemp[Internal]", ws.Cells[6, 36].Value);
                Assert.Equal(Viewer.Times[2].ToString(), ws.Cells[9, 19].Value);
                // Column 30 is S plus 11, which is sensor 2's segment 11; row 9 is the third time,
                // where that segment peaks at 45.
                Assert.Equal(45.0, ws.Cells[9, 30].Value);
                Assert.Equal(26.0, ws.Cells[9, 36].Value);
                // Sensor 1's block starts at column 1, so column 7 is its segment 6, and row 8 is
                // the second time.
                Assert.Equal(40.0, ws.Cells[8, 7].Value);
                Excel.Chart chart = ws.ChartObjects().Single().Chart;
                Assert.Equal(Excel.XlChartType.xlLineMarkers, chart.ChartType);
                // S6 to AJ9 covers sensor 2's header row and its three time rows across all 18
                // columns.
                Assert.Equal("$S$6:$AJ$9", chart.SourceData.Address);

                // A second click should add a chart but no sheet.
                Viewer.Click(form, "btTimeSeries");
                Assert.Equal(3, app.Worksheets.Count);
                Assert.Equal(2, ws.ChartObjects().Count);
            }
        }

        [Fact]
        public void ReopenedViewerReusesTheSegmentSheet()
        {
            Excel.Application app = Viewer.TwoSensors();
            using (FormMain form = Viewer.Open(app))
            {
                Viewer.Click(form, "btTimeSeries");
            }
            using (FormMain form = Viewer.Open(app))
            {
                Viewer.List(form).Items[0].Selected = true;
                Viewer.Click(form, "btTimeSeries");
                // The first viewer had no row selected and so drew no chart. A single chart on the
                // second sheet therefore shows the later viewer wrote into the same sheet.
                Assert.Equal(2, app.Worksheets.Count);
                Assert.Single(((Excel.Worksheet)app.Worksheets[2]).ChartObjects());
                Assert.Equal("", Viewer.Error(form));
            }
        }

        [Fact]
        public void WithNoRowSelectedWritesDataButNoChart()
        {
            Excel.Application app = Viewer.TwoSensors();
            using (FormMain form = Viewer.Open(app))
            {
                Viewer.Click(form, "btTimeSeries");
                Excel.Worksheet ws = app.Worksheets[2];
                Assert.Equal(Viewer.Times[0].ToString(), ws.Cells[7, 1].Value);
                Assert.Empty(ws.ChartObjects());
                Assert.Equal(Properties.Resources.ErrListDataNS, Viewer.Error(form));
            }
        }

        [Fact]
        public void WithNoK6PMSheetAddsNoSheet()
        {
            // A sheet whose name lacks K6PM is expected to get no segment sheet.
            Excel.Application app = Viewer.Workbook("Data", new[] { "Sensor No.1" }, Viewer.Times, Viewer.HotSpots, (s, t) => 25.0);
            using (FormMain form = Viewer.Open(app))
            {
                Viewer.List(form).Items[0].Selected = true;
                Viewer.Click(form, "btTimeSeries");
                Assert.Equal(1, app.Worksheets.Count);
            }
        }
    }
}
