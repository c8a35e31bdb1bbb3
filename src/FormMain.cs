/*
 * Reads a thermal sensor log from the active Excel worksheet, reduces each sensor's 1024 pixel
 * temperatures per row to 16 segment maxima, and lists each segment's peak in a sortable list
 * view. FormMain_Load runs the steps in a fixed order: each fills fields or myDataFormat arrays
 * that the next one indexes by sensor position. Selecting a row stores a sensor number and
 * timestamp in static fields. The Thermal Image button passes them to a WPF window. The Time
 * Series button adds or reuses an output sheet, writes segment temperatures once, then charts the
 * selected sensor. Failures are shown in labError instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.Globalization;
using System.Text.RegularExpressions;
using K6PMThermalViewer.Data;

namespace K6PMThermalViewer
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Anchor cells located by the readers; getTargetDataFromSheet offsets from rTimeStamp and
        /// rPresentPoint to find every value it reads.
        /// </summary>
        Excel.Range rSensNum = null;
        Excel.Range rTimeStamp = null;
        Excel.Range rCellHeader = null;
        Excel.Range rPresentPoint = null;

        /// <summary>
        /// Static, so it outlives a form instance. A sensor's position in this list is its index
        /// into every myDataFormat array and picks its 18-column block on the output sheet.
        /// </summary>
        public static List<int> iSensNumList = new List<int>();
        /// <summary>
        /// Count of data rows below the time label. It is capped at 10000 and can be lowered when a
        /// timestamp fails to parse.
        /// </summary>
        public int iNumOfTimeStamp = 0;

        /// <summary>
        /// Each sensor header cell holds this text followed by the number, e.g. "Sensor No.3"
        /// yields sensor 3.
        /// </summary>
        public string sSensLabel = "Sensor No.";
        public string sNewWsName;
        /// <summary>
        /// bAddSheetDone and bSetSegTempDone keep the Time Series button from adding or filling the
        /// output sheet twice. iSegWsIndex is the 1-based index used to fetch that sheet again.
        /// </summary>
        public bool bAddSheetDone = false;
        public bool bSetSegTempDone = false;
        public int iSegWsIndex;

        public static int iSelectedSens = 0; // Sensor Number of listviewSelectedItem
        private ListViewItemComparer listViewItemSorter;
        /// <summary>
        /// Set together with iSelectedSens from the selected list row, in the text format shown in
        /// the Time column.
        /// </summary>
        public static DateTime dtSelectedTimeStamp;

        public FormMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The readers must run in this order, since each sets fields the later steps need. Every
        /// later step does nothing when no sensor or no row was found. Closing the loading form
        /// relies on FormLoading.insFormLoading having been created before this form loads.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            Excel.Worksheet mActiveWorksheet = Globals.ThisAddIn.Application.ActiveSheet as Excel.Worksheet;
            mActiveWorksheet.Range["A1"].Select();
            // Cleared so only messages from this load show. Later steps overwrite it, so only the
            // last error remains visible.
            labError.Text = "";

            getSensorNumberListFromSheet(mActiveWorksheet);
            getNumOfTimeStamp(mActiveWorksheet);
            getCellHeaderRangeFromSheet(mActiveWorksheet);
            getTargetDataFromSheet(mActiveWorksheet);
            calcSegmentTemp();
            makeMainListData();

            setMainList();

            FormLoading.insFormLoading.Close();
        }
        private void getSensorNumberListFromSheet(Excel.Worksheet ws)
        {
            // The static list is cleared first so a reopened form does not keep old sensors, even
            // on a sheet without the label.
            iSensNumList.Clear();
            // Searching after A1 row by row with xlPart returns the first cell whose value
            // contains the label anywhere, and A1 itself is checked last.
            rSensNum = ws.Cells.Find(sSensLabel, ws.Cells[1, 1], Excel.XlFindLookIn.xlValues, Excel.XlLookAt.xlPart, Excel.XlSearchOrder.xlByRows, Excel.XlSearchDirection.xlNext, false, false, false);
            if (rSensNum == null)
            {
                labError.Text = Properties.Resources.ErrSensLabelNF;
                return;
            }

            //--- auto detect column size of Sensor Number
            int columnIndex = 0;
            string _cellText = "";
            string _val = "";
            // Walks right along the label row and stops at the first empty cell.
            while (ws.Cells[rSensNum.Row, rSensNum.Column + columnIndex].value != null)
            {
                _cellText = ws.Cells[rSensNum.Row, rSensNum.Column + columnIndex].value;
                // Cells without the label are skipped, but the walk still continues to the next
                // column.
                if (_cellText.IndexOf(sSensLabel) >= 0)
                {
                    // Takes the text after the label, e.g. "Sensor No.12" gives "12".
                    _val = _cellText.Substring(sSensLabel.Length, _cellText.Length - sSensLabel.Length);
                    // Numbers 1 to 31 are accepted, the same range the buttons check for
                    // iSelectedSens.
                    if (Convert.ToInt32(_val) >= 1 && Convert.ToInt32(_val) <= 31)
                    {
                        iSensNumList.Add(Convert.ToInt32(_val));
                    }
                    else
                    {
                        labError.Text = Properties.Resources.ErrSensNumInv;
                    }
                }
                columnIndex++;
            }
        }
        private void getNumOfTimeStamp(Excel.Worksheet ws)
        {
            rTimeStamp = ws.Cells.Find("Time", ws.Cells[1, 1], Excel.XlFindLookIn.xlValues, Excel.XlLookAt.xlPart, Excel.XlSearchOrder.xlByRows, Excel.XlSearchDirection.xlNext, false, false, false);
            // Either way the count is the last row of the filled block below the label minus the
            // label row. For example, a label in row 6 with data through row 106 gives 100.
            try
            {
                if (rTimeStamp == null)
                {
                    // time value col not fonud : default A7 downward, read as if "Time" stood in A6
                    rTimeStamp = ws.Cells[6, 1];
                    // End(xlDown) from A7 jumps to the last filled cell of the block, and
                    // subtracting 6 counts rows 7 through that cell.
                    iNumOfTimeStamp = ws.Cells[7, 1].End(Excel.XlDirection.xlDown).Row - 6;
                    labError.Text = Properties.Resources.ErrTimeLabelNF;
                }
                else
                {
                    // timestamp exist, shift "downward" until blank cell found
                    iNumOfTimeStamp = ws.Cells[rTimeStamp.Row + 1, rTimeStamp.Column].End(Excel.XlDirection.xlDown).Row - rTimeStamp.Row;
                }
            }
            catch (Exception ex)
            {
                // Only logged, so iNumOfTimeStamp keeps its earlier value, which is 0 on a first
                // load.
                Console.WriteLine(ex.Message);
            }

            // overflow protection
            if (iNumOfTimeStamp > 10000)
            {
                // The cap bounds each sensor's pixel array at 10000 × 1024 doubles.
                iNumOfTimeStamp = 10000;
                labError.Text = "Warning : Too Much Data";
            }
        }
        private void getCellHeaderRangeFromSheet(Excel.Worksheet ws)
        {
            // Marks the first pixel column of the first sensor. Pixel data starts one row below
            // it.
            string _anchor = "Pixel 0";
            rCellHeader = ws.Cells.Find(_anchor, ws.Cells[1, 1], Excel.XlFindLookIn.xlValues, Excel.XlLookAt.xlPart, Excel.XlSearchOrder.xlByRows, Excel.XlSearchDirection.xlNext, false, false, false);

            if (rCellHeader == null)
            {
                // The fallback C7 pairs with the default time column A, whose data also starts in
                // row 7.
                rPresentPoint = ws.Cells[7, 3];
                labError.Text = Properties.Resources.ErrPixelLabelNF;
            }
            else
            {
                rPresentPoint = ws.Cells[rCellHeader.Row + 1, rCellHeader.Column];
            }
        }
        private void getTargetDataFromSheet(Excel.Worksheet ws)
        {
            // With no sensors or no rows, the myDataFormat arrays are left as they were.
            if (iSensNumList.Count > 0 && iNumOfTimeStamp > 0)
            {
                //---- initial Array with Sensor Num and Num of Timestamp
                myDataFormat.stCellTemp = new myDataFormat.CellTemp[iSensNumList.Count];
                for (int s = 0; s < iSensNumList.Count; s++)
                {
                    myDataFormat.stCellTemp[s] = new myDataFormat.CellTemp
                    {
                        iSensNum_ = iSensNumList[s],
                        dtTimeStamp_ = new DateTime[iNumOfTimeStamp, 1],
                        dPixelTemp_ = new double[iNumOfTimeStamp, 1024],
                        dInterTemp_ = new double[iNumOfTimeStamp, 1]
                    };

                    // All sensors read the same single time column, so they share timestamps. A
                    // cell that fails to parse ends the loop and sets iNumOfTimeStamp to the rows
                    // parsed so far, which then holds for this sensor and all later ones.
                    for (int t = 0; t < iNumOfTimeStamp; t++)
                    {
                        //---- get Time Stamp of each Sensor for each Row
                        dynamic objTimeStamp = rTimeStamp.Offset[t + 1, 0].Value;
                        DateTime tmTimeStamp = new DateTime();
                        // An empty cell gives null through ?., so TryParse fails and the loop ends
                        // there.
                        if (DateTime.TryParse(objTimeStamp?.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out tmTimeStamp))
                        {
                            myDataFormat.stCellTemp[s].dtTimeStamp_[t, 0] = tmTimeStamp;
                        }
                        else
                        {
                            labError.Text = Properties.Resources.ErrTimeStampInv
                                + " (Row" + (rTimeStamp.Row + 1 + t).ToString() + ")";
                            iNumOfTimeStamp = t;
                            break;
                        }
                    }
                    //---- Pixel Temperature
                    try
                    {
                        // Each sensor takes 1026 columns: 1024 pixels plus two more. With
                        // rPresentPoint at C7, sensor index 1 reads columns 1029 to 2052. Rows
                        // start at the pixel header row, so they match timestamps only when the
                        // pixel and time labels share a row.
                        dynamic objPxArr = ws.Range[ws.Cells[rPresentPoint.Row, rPresentPoint.Column + (s * 1026)], ws.Cells[rPresentPoint.Row + iNumOfTimeStamp - 1, rPresentPoint.Column + 1024 - 1 + (s * 1026)]].Value2;
                        // Value2 of a multi-cell range is a 1-based [rows, columns] array. It is
                        // used only when its size matches the rows in use, which an unparsed time
                        // may have cut below the allocated pixel array; otherwise the pixels stay 0.
                        if (objPxArr != null && objPxArr.Length == iNumOfTimeStamp * 1024)
                        {
                            for (int t = 0; t < iNumOfTimeStamp; t++)
                            {
                                for (int p = 0; p < 1024; p++)
                                {
                                    string _tmp = objPxArr[1 + t, 1 + p].ToString(CultureInfo.InvariantCulture);
                                    // On success the out argument writes the value directly into
                                    // dPixelTemp_.
                                    if (Double.TryParse(_tmp, NumberStyles.Number, CultureInfo.InvariantCulture, out myDataFormat.stCellTemp[s].dPixelTemp_[t, p]))
                                    {
                                        // Pixel Temperature Value property : NumberDecimalDigits=2
                                        Match _match = Regex.Match(_tmp, "[,]");
                                        // NumberStyles.Number reads a comma as a group separator,
                                        // so "25,37" parses as 2537. Dividing by 10 to the number
                                        // of digits after the comma restores it: length 5, comma
                                        // at index 2, exponent 2, giving 25.37.
                                        if (_match.Success)
                                        {
                                            myDataFormat.stCellTemp[s].dPixelTemp_[t, p] /= Math.Pow(10, (_tmp.Length - _match.Index - 1));
                                        }
                                    }
                                    else
                                    {
                                        // An unparsable pixel becomes 0, which the segment maximum
                                        // treats as a real reading.
                                        myDataFormat.stCellTemp[s].dPixelTemp_[t, p] = 0;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        labError.Text = Properties.Resources.ErrPixelTempLF;
                        // Stops reading this sensor; the remaining sensors are still allocated and
                        // read, as the later steps use every sensor in the list.
                        continue;
                    }
                    //---- Internal Temperature
                    try
                    {
                        // The internal temperature sits right after the pixels. With time in
                        // column A, rTimeStamp.Offset[t + 1, 1026 + s * 1026] is column 1027 for
                        // sensor 0, and pixels end at column 1026 when they start in C.
                        for (int t = 0; t < iNumOfTimeStamp; t++)
                        {
                            dynamic objTempVal = rTimeStamp.Offset[t + 1, 1026 + (s * 1026)].Value; // Number of Vertex = 1024+2(Gap⇒(Temp+date))
                            if (objTempVal == null)
                            {
                                // An empty cell is stored as 0.
                                myDataFormat.stCellTemp[s].dInterTemp_[t, 0] = 0;
                            }
                            else
                            {
                                string _tmp = objTempVal.ToString(CultureInfo.InvariantCulture);
                                if (Double.TryParse(_tmp, NumberStyles.Number, CultureInfo.InvariantCulture, out myDataFormat.stCellTemp[s].dInterTemp_[t, 0]))
                                {
                                    // Internal Temperature Value property : NumberDecimalDigits=2
                                    Match _match = Regex.Match(_tmp, "[,]"); // only a decimal comma, as for the pixels
                                    if (_match.Success)
                                        myDataFormat.stCellTemp[s].dInterTemp_[t, 0] /= Math.Pow(10, (_tmp.Length - _match.Index - 1));
                                }
                                else
                                {
                                    myDataFormat.stCellTemp[s].dInterTemp_[t, 0] = 0;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        labError.Text = Properties.Resources.ErrInternalTempLF;
                        // Leaves the sensor loop, so no later sensor in the list is read.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// The 1024 pixels are indexed as a 32-wide grid, index = row * 32 + column. Each of the 16
        /// segments is an 8 × 8 block, numbered left to right, top to bottom. For sg 5, the start
        /// is 256 + 8 = 264, which is row 8, column 8. With i up to 7 adding 224, the last run
        /// starts at 488, row 15.
        /// </summary>
        private void calcSegmentTemp()
        {
            if (iSensNumList.Count > 0 && iNumOfTimeStamp > 0)
            {
                // initialize FormLoading pbLoading maximum and step
                FormLoading.insFormLoading.pbLoading.Minimum = 0;
                // One step is taken per segment value, e.g. 2 sensors × 100 rows × 16 = 3200
                // steps.
                FormLoading.insFormLoading.pbLoading.Maximum = iSensNumList.Count * iNumOfTimeStamp * 16;
                FormLoading.insFormLoading.pbLoading.Step = 1;

                myDataFormat.stSegTemp = new myDataFormat.SegTemp[iSensNumList.Count];
                for (int s = 0; s < iSensNumList.Count; s++)
                {
                    myDataFormat.stSegTemp[s] = new myDataFormat.SegTemp
                    {
                        iSensNum_ = iSensNumList[s],
                        dtTimeStamp_ = new DateTime[iNumOfTimeStamp],
                        dSegTemp_ = new double[iNumOfTimeStamp, 16],
                        dInterTemp_ = new double[iNumOfTimeStamp]
                    };

                    for (int t = 0; t < iNumOfTimeStamp; t++)
                    {
                        // Copies the time and internal temperature so stSegTemp alone holds
                        // everything the list and the output sheet need.
                        myDataFormat.stSegTemp[s].dtTimeStamp_[t] = myDataFormat.stCellTemp[s].dtTimeStamp_[t, 0];
                        myDataFormat.stSegTemp[s].dInterTemp_[t] = myDataFormat.stCellTemp[s].dInterTemp_[t, 0];
                        for (int sg = 0; sg < 16; sg++)
                        {
                            // Starts below normal readings so the first run's maximum replaces it.
                            // Each run is one 8-pixel grid row, so _lenR is 1: rows of dPixelTemp_
                            // are times, not grid rows.
                            double _tmp = -100; // initial Temperature for max()
                            if (sg >= 0 && sg < 4)
                            {
                                for (int i = 0; i < 8; i++)
                                {
                                    double _max = getMaxFrom2DimArray(myDataFormat.stCellTemp[s].dPixelTemp_, t, sg * 8 + i * 32, 1, 8);
                                    if (_max > _tmp)
                                    {
                                        _tmp = _max;
                                    }
                                }
                            }
                            if (sg >= 4 && sg < 8)
                            {
                                for (int i = 0; i < 8; i++)
                                {
                                    double _max = getMaxFrom2DimArray(myDataFormat.stCellTemp[s].dPixelTemp_, t, 256 + (sg - 4) * 8 + i * 32, 1, 8);
                                    if (_max > _tmp)
                                    {
                                        _tmp = _max;
                                    }
                                }
                            }
                            if (sg >= 8 && sg < 12)
                            {
                                for (int i = 0; i < 8; i++)
                                {
                                    double _max = getMaxFrom2DimArray(myDataFormat.stCellTemp[s].dPixelTemp_, t, 512 + (sg - 8) * 8 + i * 32, 1, 8);
                                    if (_max > _tmp)
                                    {
                                        _tmp = _max;
                                    }
                                }
                            }
                            if (sg >= 12 && sg < 16)
                            {
                                for (int i = 0; i < 8; i++)
                                {
                                    double _max = getMaxFrom2DimArray(myDataFormat.stCellTemp[s].dPixelTemp_, t, 768 + (sg - 12) * 8 + i * 32, 1, 8);
                                    if (_max > _tmp)
                                    {
                                        _tmp = _max;
                                    }
                                }
                            }
                            // Each segment value is written before its progress step, so the bar
                            // reaches Maximum only when every sensor, row and segment is done.
                            myDataFormat.stSegTemp[s].dSegTemp_[t, sg] = _tmp;
                            FormLoading.insFormLoading.pbLoading.PerformStep();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// For each sensor and segment, finds the row with the highest segment temperature. The
        /// strict &gt; keeps the earliest row on ties. Because the search starts from 0, index 0 is
        /// reported when no value is above 0.
        /// </summary>
        private void makeMainListData()
        {
            if (iSensNumList.Count > 0 && iNumOfTimeStamp > 0)
            {
                myDataFormat.stListData = new myDataFormat.ListData[iSensNumList.Count * 16];
                for (int s = 0; s < iSensNumList.Count; s++)
                {
                    for (int i = 0; i < 16; i++)
                    {
                        double _tmpTemp = 0;
                        int _tmpIndex = 0;
                        for (int t = 0; t < iNumOfTimeStamp; t++)
                        {
                            double _tmp = myDataFormat.stSegTemp[s].dSegTemp_[t, i];
                            if (_tmp > _tmpTemp)
                            {
                                _tmpTemp = _tmp;
                                _tmpIndex = t;
                            }
                        }
                        // The gap is the segment maximum minus the internal temperature at that
                        // row. The int cast truncates toward zero to two decimals, e.g. 31.456 −
                        // 25.0 = 6.456 gives 645, then 6.45.
                        int _tmpGap = (int)(100 * (myDataFormat.stSegTemp[s].dSegTemp_[_tmpIndex, i] - myDataFormat.stSegTemp[s].dInterTemp_[_tmpIndex]));
                        // Entries run sensor by sensor, 16 per sensor, with 1-based segment
                        // numbers.
                        myDataFormat.stListData[(s * 16) + (i)] = new myDataFormat.ListData
                        {
                            iSensNum_ = iSensNumList[s],
                            iSegNum_ = i + 1,
                            dtTimeStamp_ = myDataFormat.stSegTemp[s].dtTimeStamp_[_tmpIndex],
                            dMaxTemp_ = myDataFormat.stSegTemp[s].dSegTemp_[_tmpIndex, i],
                            dMaxAmbientTempGap_ = _tmpGap / 100.0,
                            iIndexOnData_ = _tmpIndex
                        };
                    }
                }
            }
        }
        /// <summary>
        /// Each item's texts must be readable by the comparer modes set below. The Time text uses
        /// the current culture's default DateTime format, which lvMain_SelectedIndexChanged parses
        /// back.
        /// </summary>
        private void setMainList()
        {
            if (iSensNumList.Count > 0 && iNumOfTimeStamp > 0)
            {
                lvMain.View = View.Details;
                // Attached only when there is data, so an empty list ignores header clicks.
                lvMain.ColumnClick += lvMain_ColumnClick;

                for (int i = 0; i < iSensNumList.Count * 16; i++)
                {
                    lvMain.Items.Add(new ListViewItem(new string[]{  myDataFormat.stListData[i].iSensNum_.ToString()
                                                                                        , myDataFormat.stListData[i].iSegNum_.ToString()
                                                                                        , myDataFormat.stListData[i].dMaxTemp_.ToString("F1")
                                                                                        , myDataFormat.stListData[i].dMaxAmbientTempGap_.ToString("F1")
                                                                                        , myDataFormat.stListData[i].dtTimeStamp_.ToString() }));
                }
                lvMain.Columns.Add("Sensor", 100, HorizontalAlignment.Left);
                lvMain.Columns.Add("Segment", 100, HorizontalAlignment.Left);
                lvMain.Columns.Add("MaxTemp", 100, HorizontalAlignment.Left);
                lvMain.Columns.Add("AmbientTempGap", 100, HorizontalAlignment.Left);
                lvMain.Columns.Add("Time", 100, HorizontalAlignment.Left);

                listViewItemSorter = new ListViewItemComparer();
                // One mode per column, in the same order as the columns added above.
                listViewItemSorter.ColumnModes = new ListViewItemComparer.ComparerMode[] {
                                                                                        ListViewItemComparer.ComparerMode.Integer
                                                                                        ,ListViewItemComparer.ComparerMode.Integer
                                                                                        ,ListViewItemComparer.ComparerMode.Double
                                                                                        ,ListViewItemComparer.ComparerMode.Double
                                                                                        ,ListViewItemComparer.ComparerMode.DateTime };

                lvMain.ListViewItemSorter = listViewItemSorter;
                lvMain.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
                lvMain.FullRowSelect = true;

            }
        }
        private void lvMain_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Setting Column before Sort makes the comparer use the clicked column's mode.
            listViewItemSorter.Column = e.Column;
            lvMain.Sort();
        }
        private void lvMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvMain.SelectedItems.Count > 0)
            {
                try
                {
                    ListViewItem lviSelectedItem = lvMain.SelectedItems[0];
                    // Item Text is the Sensor column and SubItems[4] the Time column. A parse
                    // failure keeps the previous selection.
                    iSelectedSens = int.Parse(lviSelectedItem.Text);
                    dtSelectedTimeStamp = DateTime.Parse(lviSelectedItem.SubItems[4].Text);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }
        /// <summary>
        /// Shared by both buttons and dispatched on button Text, so it relies on the texts set in
        /// InitializeComponent.
        /// </summary>
        private void btnOflvMain_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            try
            {
                switch (btn.Text)
                {
                    case "Thermal Image":
                        btThermalImageClick();
                        break;
                    case "Time Series":
                        btTimeSeriesClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        private void btThermalImageClick()
        {
            // iSelectedSens is 0 until a row is selected. Being static, it can hold a value from
            // an earlier form.
            if (iSelectedSens >= 1 && iSelectedSens <= 31)
            {
                try
                {
                    // Clears only the "not selected" message, leaving any other error in place.
                    if (labError.Text.Equals(Properties.Resources.ErrListDataNS))
                    {
                        labError.Text = "";
                    }
                    WindowThImage windowThImage = new WindowThImage(iSelectedSens, dtSelectedTimeStamp.ToString());
                    // Lets a WPF window shown modelessly from a WinForms form receive keyboard
                    // input.
                    System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(windowThImage);
                    windowThImage.Show();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            if (iSelectedSens == 0)
            {
                labError.Text = Properties.Resources.ErrListDataNS;
            }
        }
        /// <summary>
        /// Each step runs only when the previous one succeeded. The flags stop the sheet being
        /// added or filled twice, but the chart step adds a new chart on every click.
        /// </summary>
        private void btTimeSeriesClick()
        {
            if (bAddSheetDone == false)
            {
                addWorksheetForSegTemp();
            }
            if (bAddSheetDone && sNewWsName != null)
            {
                setSegTempToSheet();
            }
            if (bSetSegTempDone == true)
            {
                setChartToSheet();
            }
        }
        /// <summary>
        /// Worksheet indexes are 1-based, hence i + 1. The new sheet goes after the first sheet
        /// whose name contains "K6PM_". If there is none, nothing is added and bAddSheetDone stays
        /// false.
        /// </summary>
        private void addWorksheetForSegTemp()
        {
            try
            {
                Excel.Application app = Globals.ThisAddIn.Application;

                int _wsCount = app.Worksheets.Count;
                List<string> _nameList = new List<string>();
                for (int i = 0; i < _wsCount; i++)
                {
                    _nameList.Add(app.Worksheets[i + 1].Name.ToString());
                }
                int j = 0;
                foreach (string item in _nameList)
                {
                    ++j;
                    if (item.IndexOf("K6PM_") >= 0)
                    {
                        // Excel refuses a second sheet of the same name, so the sheet that an
                        // earlier viewer added is reused.
                        sNewWsName = "SegTemp(byThermalViewer)";
                        // IndexOf returns -1 when the name is absent, so iSegWsIndex becomes 0.
                        iSegWsIndex = _nameList.IndexOf(sNewWsName) + 1;
                        if (iSegWsIndex > 0)
                        {
                            bAddSheetDone = true;
                            break;
                        }
                        // add Sheet
                        dynamic _targetSheet = app.Worksheets[j];
                        app.Worksheets.Add(After: _targetSheet);
                        // name the added Sheet
                        // Add(After:) inserts directly after index j, so the new sheet is at j +
                        // 1.
                        app.Worksheets[j + 1].Name = sNewWsName;

                        bAddSheetDone = true;
                        iSegWsIndex = j + 1;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                labError.Text = "Error : Sheet Add Failed";
            }

        }

        private void setSegTempToSheet()
        {
            // The stored index is checked by name because sheets can be added or moved after it
            // was recorded.
            Excel.Worksheet ws = Globals.ThisAddIn.Application.Worksheets[iSegWsIndex] as Excel.Worksheet;
            if (ws.Name != sNewWsName)
            {
                labError.Text = "Error : " + sNewWsName + " Not Found";
                return;
            }

            if (bSetSegTempDone == true)
            {
                return;
            }
            try
            {
                //---- Set Header String
                ws.Cells[1, 1].value = "_K6PM SegmentTemp (by Thermal Viewer)";
                // Each sensor gets 18 columns from 1 + i * 18: time, 16 segments, then internal
                // temperature. Headers are in row 6 and data starts at row 7. Sensor index 1 uses
                // column 19 for time, 20–35 for segments and 36 for internal.
                for (int i = 0; i < iSensNumList.Count; i++)
                {
                    ws.Cells[5, (1 + (i * 18))].value = "_Sensor_No." + myDataFormat.stSegTemp[i].iSensNum_;
                    ws.Cells[6, (1 + (i * 18))].value = "_Time";
                    for (int j = 0; j < 16; j++)
                    {
                        ws.Cells[6, (2 + j + (i * 18))].value = "_Sensor" + myDataFormat.stSegTemp[i].iSensNum_ + "CurrentTemp[" + (j + 1) + "]";
                        if (j == 15)
                        {
                            // Written after the last segment header, at column 18 + i * 18.
                            ws.Cells[6, (2 + j + 1 + (i * 18))].value = "_Sensor" + myDataFormat.stSegTemp[i].iSensNum_ + "CurrentTemp[Internal]";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                labError.Text = "Error : SegTemp Set Failure";
                return;
            }
            //---- Set Time
            string[,] _strArr = new string[iNumOfTimeStamp, 1];
            // Assigning a 2-D array to Range.Value writes the whole column at once. The array's
            // iNumOfTimeStamp × 1 shape matches the range, and it is reused for each sensor.
            for (int i = 0; i < iSensNumList.Count; i++)
            {
                for (int j = 0; j < iNumOfTimeStamp; j++)
                {
                    _strArr[j, 0] = myDataFormat.stSegTemp[i].dtTimeStamp_[j].ToString();
                }
                ws.Range[ws.Cells[7, 1 + (i * 18)], ws.Cells[7 + iNumOfTimeStamp - 1, 1 + (i * 18)]].Value = _strArr;
            }
            //---- Set SegTemp
            double[,] _dblArr = new double[iNumOfTimeStamp, 1];
            for (int i = 0; i < iSensNumList.Count; i++)
            {
                // dSegTemp_ is iNumOfTimeStamp × 16, the same shape as columns 2 to 17 of the
                // block.
                ws.Range[ws.Cells[7, 2 + (i * 18)], ws.Cells[7 + iNumOfTimeStamp - 1, 17 + (i * 18)]].Value = myDataFormat.stSegTemp[i].dSegTemp_;
                for (int j = 0; j < iNumOfTimeStamp; j++)
                {
                    _dblArr[j, 0] = myDataFormat.stSegTemp[i].dInterTemp_[j];
                }
                ws.Range[ws.Cells[7, 18 + (i * 18)], ws.Cells[7 + iNumOfTimeStamp - 1, 18 + (i * 18)]].Value = _dblArr;
            }

            bSetSegTempDone = true;
        }
        private void setChartToSheet()
        {
            Excel.Worksheet ws = Globals.ThisAddIn.Application.Worksheets[iSegWsIndex] as Excel.Worksheet;
            if (ws.Name != sNewWsName)
            {
                labError.Text = "Error : " + sNewWsName + " Not Found";
                return;
            }

            // selected Sensor Num
            if (iSelectedSens >= 1 && iSelectedSens <= 31)
            {
                try
                {
                    dynamic chartObj = ws.ChartObjects();
                    // Arguments are left, top, width and height in points.
                    dynamic addChart = chartObj.Add(450, 10, 500, 350);
                    dynamic chPage = addChart.Chart;

                    for (int i = 0; i < iSensNumList.Count; i++)
                    {
                        if (iSelectedSens == iSensNumList[i])
                        {
                            // The range starts at header row 6, so the headers name the series and
                            // the time column comes first. xlColumns makes each of the block's
                            // columns its own series.
                            Excel.Range rSrc = ws.Range[ws.Cells[6, 1 + (i * 18)], ws.Cells[6 + iNumOfTimeStamp, 18 + (i * 18)]];
                            chPage.SetSourceData(rSrc, Excel.XlRowCol.xlColumns);
                        }
                    }

                    chPage.ChartType = Excel.XlChartType.xlLineMarkers; // Normal Line Graph
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    labError.Text = "Error : Graph Set Failure";
                    return;
                }
            }

            if (iSelectedSens == 0)
            {
                labError.Text = Properties.Resources.ErrListDataNS;
            }
        }
        /// <summary>
        /// Returns the maximum of the block starting at _row and _col, sized _lenR × _lenC. It
        /// returns 0 when the block is empty or runs past either dimension. For example, with 100
        /// rows, _row 99 and _lenR 1 pass, since 100 is not less than 100.
        /// </summary>
        private double getMaxFrom2DimArray(double[,] _indata, int _row, int _col, int _lenR, int _lenC)
        {
            if (_lenR * _lenC < 1)
            {
                return 0;
            }
            if (_indata.GetLength(0) < _row + _lenR || _indata.GetLength(1) < _col + _lenC)
            {
                return 0;
            }
            double _tmp = _indata[_row, _col];
            for (int r = 0; r < _lenR; r++)
            {
                for (int c = 0; c < _lenC; c++)
                {
                    if (_indata[_row + r, _col + c] > _tmp)
                    {
                        _tmp = _indata[_row + r, _col + c];
                    }
                }
            }

            return _tmp;
        }
    }
}
