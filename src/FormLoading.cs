using System.Windows.Forms;

namespace K6PMThermalViewer
{
    public partial class FormLoading : Form
    {
        // The form shown while FormMain loads; FormMain drives pbLoading and closes it.
        public static FormLoading insFormLoading;

        public FormLoading()
        {
            InitializeComponent();
        }
    }
}
