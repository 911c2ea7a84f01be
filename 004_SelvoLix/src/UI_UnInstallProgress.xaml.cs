/*
 * Progress user control whose content comes from its XAML; UI_Retry places it in the installed
 * grid before exiting.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SelvoLix
{
    /// <summary>
    /// Interaction logic for UI_UnInstallProgress.xaml
    /// </summary>
    public partial class UI_UnInstallProgress : UserControl
    {
        public UI_UnInstallProgress()
        {
            InitializeComponent();
        }
    }
}
