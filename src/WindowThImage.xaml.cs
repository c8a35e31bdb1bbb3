/*
 * Opens a window for one sensor at one time. It finds that frame in the shared
 * myDataFormat.stCellTemp by sensor number and by the text of the row's timestamp. It then paints
 * that row's 1024 pixel temperatures as a 32 × 32 bitmap, with the colours stretched between the
 * frame's own coldest and hottest pixel.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using K6PMThermalViewer.Data;

namespace K6PMThermalViewer
{
    public partial class WindowThImage : Window
    {
        // Shows the 32 × 32 pixel temperatures of one sensor at one time, coloured from that
        // frame's coldest (blue) to its hottest (red).
        public WindowThImage(int iSensNum, string sTimeStamp)
        {
            InitializeComponent();
            Title = "Sensor No." + iSensNum + "  " + sTimeStamp;

            // Times are matched as DateTime.ToString text, so the first match wins; if none
            // matches, the image is never set.
            foreach (myDataFormat.CellTemp cellTemp in myDataFormat.stCellTemp)
            {
                if (cellTemp.iSensNum_ != iSensNum)
                {
                    continue;
                }
                for (int t = 0; t < cellTemp.dtTimeStamp_.GetLength(0); t++)
                {
                    if (cellTemp.dtTimeStamp_[t, 0].ToString() == sTimeStamp)
                    {
                        imgThermal.Source = makeThermalImage(cellTemp.dPixelTemp_, t);
                        return;
                    }
                }
            }
        }
        private BitmapSource makeThermalImage(double[,] dPixelTemp, int t)
        {
            double _min = dPixelTemp[t, 0];
            double _max = dPixelTemp[t, 0];
            for (int p = 0; p < 1024; p++)
            {
                _min = Math.Min(_min, dPixelTemp[t, p]);
                _max = Math.Max(_max, dPixelTemp[t, p]);
            }

            // 32 pixels a row, as calcSegmentTemp reads them.
            int[] _bgr = new int[1024];
            for (int p = 0; p < 1024; p++)
            {
                // A flat frame gets ratio 0 everywhere and so shows all blue. With min 20, max 40
                // and pixel 30, the ratio is 0.5, giving red 127, green 255 and blue 128.
                double _ratio = (_max > _min) ? (dPixelTemp[t, p] - _min) / (_max - _min) : 0;
                int _red = (int)(255 * _ratio);
                int _green = (int)(255 * (1 - Math.Abs(2 * _ratio - 1)));
                int _blue = 255 - _red;
                // Bgr32 keeps red in bits 16 to 23 and blue in the low byte, and the stride is 32
                // pixels × 4 bytes.
                _bgr[p] = (_red << 16) | (_green << 8) | _blue;
            }
            return BitmapSource.Create(32, 32, 96, 96, PixelFormats.Bgr32, null, _bgr, 32 * 4);
        }
    }
}
