using System.Windows.Controls;

namespace SelvoLix
{
    /// <summary>
    /// Interaction logic for UI_Installed.xaml: the page that says the product is installed.
    /// </summary>
    public partial class UI_Installed : UserControl
    {
        private static UI_Installed _view;

        public UI_Installed()
        {
            InitializeComponent();
            txtbInstalled.Text = Vars.vvscaption + " är installerad.";
        }

        public static UI_Installed getInstance()
        {
            if (_view == null)
                _view = new UI_Installed();

            return _view;
        }
    }
}
