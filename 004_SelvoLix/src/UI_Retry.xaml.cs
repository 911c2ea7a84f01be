/*
 * Temporarily puts a message control in place of the main window's dock-panel content and hides
 * the back, next and cancel buttons and their borders, saving their previous visibility first. Yes
 * restores the earlier content and visibility, but only when no process with the checked name is
 * running; otherwise it calls the main window's showRetry. No adds an uninstall-progress control
 * and then exits. MESSAGE must be set before the control loads, because Loaded copies it once.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;
using VVSDirectUI;
using System.Windows.Interop;



namespace SelvoLix
{
    /// <summary>
    /// Interaction logic for UI_Retry.xaml
    /// </summary>
    public partial class UI_Retry : UserControl
    {
        private DockPanel _dockPanel1;
        private UIElement _uielement;
        /// <summary>
        /// Saved visibilities. Each border is later restored from its button's saved value, not
        /// from its own earlier state.
        /// </summary>
        private Visibility btn_Back_sts;
        private Visibility btn_Next_sts;
        private Visibility btn_Cancel_sts;
        private string ssMessage = string.Empty;
        public string MESSAGE
        {
            get { return ssMessage; }
            set { ssMessage = value; }
         }
        public UI_Retry()
        {
            InitializeComponent();
        }

        internal void ShowDialog(DockPanel dockPanel1)
        {
           
            this._dockPanel1 = dockPanel1;
            // With an empty panel _uielement stays null, and btnYes_Click then leaves the panel empty.
            if(dockPanel1.Children.Count!=0)
               this._uielement = dockPanel1.Children[0];
          

            _dockPanel1.Children.Clear();
            _dockPanel1.Children.Add(this);

            // Captured before hiding, otherwise btnYes_Click would restore the Hidden state.
            btn_Back_sts = MainWindow.getInstance().btn_Back.Visibility;
            btn_Next_sts = MainWindow.getInstance().btn_Next.Visibility;
            btn_Cancel_sts = MainWindow.getInstance().btn_Cancel.Visibility;

            MainWindow.getInstance().btn_Back.Visibility = Visibility.Hidden;
            MainWindow.getInstance().border_Back.Visibility = Visibility.Hidden;

            MainWindow.getInstance().btn_Next.Visibility = Visibility.Hidden;
            MainWindow.getInstance().border_Next.Visibility = Visibility.Hidden;

            MainWindow.getInstance().btn_Cancel.Visibility = Visibility.Hidden;
            MainWindow.getInstance().border_Exit.Visibility = Visibility.Hidden;
        }
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            UI_Installed installedgrid = UI_Installed.getInstance();
            // The progress control is placed at row 0, column 1, but Environment.Exit(0) follows
            // immediately.
            UI_UnInstallProgress uiuninstallprogress=new UI_UnInstallProgress();
            installedgrid.gridMain.Children.Add(uiuninstallprogress);
            uiuninstallprogress.SetValue(Grid.RowProperty, 0);
            uiuninstallprogress.SetValue(Grid.ColumnProperty, 1);
            Environment.Exit(0);
        }
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // The process name is lowercased before comparing, so the match ignores case.
            if (Process.GetProcesses().Where(p => p.ProcessName.ToLower() == "acadlt").ToArray().Length == 0)
            {
                _dockPanel1.Children.Clear();
                if (this._uielement != null)
                    _dockPanel1.Children.Add(this._uielement);
                MainWindow.getInstance().btn_Back.Visibility = btn_Back_sts;
                MainWindow.getInstance().border_Back.Visibility = btn_Back_sts;
                MainWindow.getInstance().btn_Next.Visibility = btn_Next_sts;
                MainWindow.getInstance().border_Next.Visibility = btn_Next_sts;
                MainWindow.getInstance().btn_Cancel.Visibility = btn_Cancel_sts;
                MainWindow.getInstance().border_Exit.Visibility = btn_Cancel_sts;
            }
            else
            { 
                MainWindow.getInstance().showRetry(); 
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Copies the message once, so a later change to MESSAGE is not shown until the control
            // loads again.
            this.txtbMessage.Text = ssMessage;
        }
    }
}
