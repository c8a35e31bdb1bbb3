// Stand-in for Excel and the add-in runtime, which can't be had here: it does Excel's part and no
// more. It opens the CSV file named on its command line as a sheet, loads the add-in, presses its
// button, runs the message loop until the viewer is closed, then prints what the add-in added.
using System;
using System.Globalization;
using System.IO;
using K6PMThermalViewer;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Excel.Application app = new Excel.Application();
            Excel.Worksheet ws = app.Worksheets.Add();
            ws.Name = Path.GetFileNameWithoutExtension(args[0]);
            int row = 1;
            foreach (string line in File.ReadLines(args[0]))
            {
                string[] fields = line.Split(',');
                for (int c = 0; c < fields.Length; c++)
                {
                    if (fields[c].Length > 0)
                    {
                        ws.Cells[row, c + 1].Value = parseField(fields[c]);
                    }
                }
                row++;
            }
            app.ActiveSheet = ws;

            FormMain formMain = new ThisAddIn(app).btThermalViewerClick();
            System.Windows.Forms.Application.Run(formMain);

            for (int i = 1; i <= app.Worksheets.Count; i++)
            {
                Excel.Worksheet added = app.Worksheets[i];
                if (added == ws)
                {
                    continue;
                }
                Console.WriteLine("Sheet " + added.Name);
                foreach (string line in printedRows(added))
                {
                    Console.WriteLine(line);
                }
                foreach (Excel.ChartObject chartObject in added.ChartObjects())
                {
                    Console.WriteLine("Chart " + chartObject.Chart.ChartType + " " + chartObject.Chart.SourceData.Address);
                }
            }
        }

        private static object parseField(string field)
        {
            if (double.TryParse(field, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
            {
                return number;
            }
            if (DateTime.TryParse(field, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                return date;
            }
            return field;
        }

        // The sheet's used range as CSV lines.
        private static System.Collections.Generic.IEnumerable<string> printedRows(Excel.Worksheet ws)
        {
            object[,] cells = (object[,])ws.UsedRange.Value;
            for (int r = 1; r <= cells.GetLength(0); r++)
            {
                string[] fields = new string[cells.GetLength(1)];
                for (int c = 1; c <= fields.Length; c++)
                {
                    fields[c - 1] = Convert.ToString(cells[r, c], CultureInfo.InvariantCulture);
                }
                yield return string.Join(",", fields);
            }
        }
    }
}
