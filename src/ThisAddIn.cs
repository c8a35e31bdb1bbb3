using Excel = Microsoft.Office.Interop.Excel;

namespace K6PMThermalViewer
{
    public class ThisAddIn
    {
        public Excel.Application Application { get; private set; }

        // The host creates the add-in with its Excel Application.
        public ThisAddIn(Excel.Application application)
        {
            Application = application;
            Globals.ThisAddIn = this;
        }

        // The ribbon button: FormMain reads the active sheet while it loads, and FormLoading
        // shows the progress until then.
        public FormMain btThermalViewerClick()
        {
            FormLoading.insFormLoading = new FormLoading();
            FormLoading.insFormLoading.Show();
            FormMain formMain = new FormMain();
            formMain.Show();
            return formMain;
        }
    }

    public static class Globals
    {
        public static ThisAddIn ThisAddIn { get; internal set; }
    }
}
