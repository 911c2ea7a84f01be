/*
 * The setup window. On load it puts the registration screen into dockPanel1, passing it whether
 * the network is up and whether it is slow. If an AutoCAD LT process is running, it then shows a
 * yes/no retry prompt. A static field keeps the latest window so other screens can reach it
 * through getInstance.
 */
using System.Diagnostics;
using System.Linq;
using System.Windows;
using VVSDirectUI;

namespace SelvoLix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: hosts the setup's screens in dockPanel1.
    /// </summary>
    public partial class MainWindow : Window
    {
        private static MainWindow _instance;

        public MainWindow()
        {
            InitializeComponent();
            // The most recently constructed window replaces any earlier one; getInstance returns
            // null until a window has been constructed.
            _instance = this;
        }

        public static MainWindow getInstance()
        {
            return _instance;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            GetLicenseBL objBL = new GetLicenseBL();
            bool online = objBL.IsNetworkAvailable();
            // slow is set only when the network is up but the address check fails, so an offline
            // machine is never reported as slow.
            bool slow = online && !objBL.IsAddressAvailable();
            dockPanel1.Children.Add(new UI_Registera(btn_Next, slow, online));

            // ProcessName has no .exe extension and is lower-cased before the comparison, so this
            // matches acadlt.exe in any letter case.
            if (Process.GetProcesses().Any(p => p.ProcessName.ToLower() == "acadlt"))
            {
                showRetry();
            }
        }

        public void showRetry()
        {
            UI_Retry retry = new UI_Retry();
            retry.MESSAGE = "AutoCAD LT körs. Stäng AutoCAD LT och klicka på Ja för att fortsätta installationen, eller på Nej för att avbryta.";
            retry.ShowDialog(dockPanel1);
        }

        public void LoadProgress16Sep2014()
        {
            dockPanel1.Children.Add(UI_Installed.getInstance());
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
