using System;

namespace K6PMThermalViewer.Data
{
    public static class myDataFormat
    {
        // One entry per sensor: the rows as read from the sheet, [row, 0] or [row, pixel].
        public struct CellTemp
        {
            public int iSensNum_;
            public DateTime[,] dtTimeStamp_;
            public double[,] dPixelTemp_;
            public double[,] dInterTemp_;
        }

        // One entry per sensor: the peak of each of the 16 segments, [row, segment].
        public struct SegTemp
        {
            public int iSensNum_;
            public DateTime[] dtTimeStamp_;
            public double[,] dSegTemp_;
            public double[] dInterTemp_;
        }

        // One entry per sensor and segment: its peak over all rows, as listed in lvMain.
        public struct ListData
        {
            public int iSensNum_;
            public int iSegNum_;
            public DateTime dtTimeStamp_;
            public double dMaxTemp_;
            public double dMaxAmbientTempGap_;
            public int iIndexOnData_;
        }

        public static CellTemp[] stCellTemp;
        public static SegTemp[] stSegTemp;
        public static ListData[] stListData;
    }
}
