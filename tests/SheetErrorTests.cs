using System;
using System.Linq;
using Xunit;

namespace K6PMThermalViewer.Tests
{
    public class SheetErrorTests
    {
        private static FormMain open(string[] labels, object[] times, Func<int, int, int, double> pixel)
        {
            return Viewer.Open(Viewer.Workbook("K6PM_test", labels, times, pixel, (s, t) => 25.0));
        }

        [Fact]
        public void NoSensorLabelLeavesTheListEmpty()
        {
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
                Assert.Equal(Enumerable.Repeat("1", 16), Viewer.Rows(form).Select(r => r[0]));
            }
        }

        [Fact]
        public void UnparsedTimeEndsTheRows()
        {
            // Row 5 holds no time; the hot row after it must not be read.
            object[] times = { Viewer.Times[0], Viewer.Times[1], "no time", Viewer.Times[2] };
            using (FormMain form = open(new[] { "Sensor No.1", "Sensor No.2" }, times, (s, t, p) => t == 3 ? 50 : 20 + t))
            {
                Assert.Equal(Properties.Resources.ErrTimeStampInv + " (Row5)", Viewer.Error(form));
                var sensor2 = Viewer.Rows(form).Where(r => r[0] == "2").ToList();
                Assert.Equal(16, sensor2.Count);
                Assert.All(sensor2, r => Assert.Equal(new[] { "21.0", Viewer.Times[1].ToString() }, new[] { r[2], r[4] }));
            }
        }
    }
}
