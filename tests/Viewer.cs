using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using K6PMThermalViewer;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace K6PMThermalViewer.Tests
{
    // Opens FormMain as the add-in does, on sheets built through the Excel stand-in.
    static class Viewer
    {
        public static readonly object[] Times = { new DateTime(2026, 12, 1, 10, 0, 0), new DateTime(2026, 12, 1, 10, 0, 10), new DateTime(2026, 12, 1, 10, 0, 20) };

        // Sensor 1 is hot (40) in segment 6 at row 1, sensor 2 (45) in segment 11 at row 2.
        public static double HotSpots(int s, int t, int p)
        {
            return (s == 0 && t == 1 && p == 332) ? 40 : (s == 1 && t == 2 && p == 658) ? 45 : 20;
        }

        // Labels from B1, "Time" in A2, "Pixel 0" in C2, then a row a time: each sensor's 1024
        // pixels and its internal temperature, 1026 columns a sensor.
        public static Excel.Application Workbook(string sheetName, string[] labels, object[] times,
            Func<int, int, int, double> pixel, Func<int, int, object> interTemp)
        {
            Excel.Application app = new Excel.Application();
            Excel.Worksheet ws = app.Worksheets.Add();
            ws.Name = sheetName;
            for (int i = 0; i < labels.Length; i++)
            {
                ws.Cells[1, 2 + i].Value = labels[i];
            }
            ws.Cells[2, 1].Value = "Time";
            ws.Cells[2, 3].Value = "Pixel 0";
            for (int t = 0; t < times.Length; t++)
            {
                ws.Cells[3 + t, 1].Value = times[t];
                for (int s = 0; s < labels.Length; s++)
                {
                    object[,] block = new object[1, 1025];
                    for (int p = 0; p < 1024; p++)
                    {
                        block[0, p] = pixel(s, t, p);
                    }
                    block[0, 1024] = interTemp(s, t);
                    ws.Range[ws.Cells[3 + t, 3 + s * 1026], ws.Cells[3 + t, 1027 + s * 1026]].Value = block;
                }
            }
            app.ActiveSheet = ws;
            return app;
        }

        public static Excel.Application TwoSensors()
        {
            return Workbook("K6PM_test", new[] { "Sensor No.1", "Sensor No.2" }, Times, HotSpots, (s, t) => 25.0 + s);
        }

        public static FormMain Open(Excel.Application app)
        {
            // The selected sensor outlives a form: each test starts as a freshly loaded add-in.
            FormMain.iSelectedSens = 0;
            return new ThisAddIn(app).btThermalViewerClick();
        }

        public static ListView List(FormMain form)
        {
            return (ListView)form.Controls["lvMain"];
        }

        public static string Error(FormMain form)
        {
            return form.Controls["labError"].Text;
        }

        // Each row's Sensor, Segment, MaxTemp, AmbientTempGap and Time texts, in the list's order.
        public static List<string[]> Rows(FormMain form)
        {
            return List(form).Items.Cast<ListViewItem>()
                .Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text).ToArray()).ToList();
        }

        public static void ClickHeader(FormMain form, int column)
        {
            typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(List(form), new object[] { new ColumnClickEventArgs(column) });
        }

        public static void Click(FormMain form, string button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }
    }
}
