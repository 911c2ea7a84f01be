/*
 * Starts the license-transfer UI. With exactly one command-line argument equal to "true" in any
 * case, it opens the transfer form directly. With no extra arguments, it opens the option form,
 * where the user chooses what to move. With one argument of any other value, it shows nothing and
 * the process ends.
 */
using System;
using System.Windows.Forms;

namespace PelteTix
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // GetCommandLineArgs puts the executable path at index 0, so a length of 2 means
            // exactly one user argument.
            if (Environment.GetCommandLineArgs().Length == 2)
            {
                if (Environment.GetCommandLineArgs()[1].ToLower() == "true")
                {
                    frmLicTransfer frmcadlictransfer = new frmLicTransfer();
                    frmcadlictransfer.StartPosition = FormStartPosition.Manual;
                    // Centers the form on the primary screen by hand; for example, a
                    // 1920-pixel-wide screen and a 600-pixel-wide form give x = 960 - 300 = 660.
                    frmcadlictransfer.Location = new System.Drawing.Point(Screen.PrimaryScreen.Bounds.Width / 2 - frmcadlictransfer.Width / 2, Screen.PrimaryScreen.Bounds.Height / 2 - frmcadlictransfer.Height / 2);
                    frmcadlictransfer.TopMost = true;
                    // The constructor has already shown its warning when it set Exit, so skipping
                    // Run lets Main return and the process end.
                    if (!frmcadlictransfer.Exit)

                        Application.Run(frmcadlictransfer);
                }
            }
            else
            {
                frmLicTransferOption frmcadlictransferOption = new frmLicTransferOption();
                frmcadlictransferOption.radiothisComputer.Checked = false;
                frmcadlictransferOption.radioOtherComputer.Checked = false;
                frmcadlictransferOption.StartPosition = FormStartPosition.Manual;
                frmcadlictransferOption.Location = new System.Drawing.Point(Screen.PrimaryScreen.Bounds.Width / 2 - frmcadlictransferOption.Width / 2, Screen.PrimaryScreen.Bounds.Height / 2 - frmcadlictransferOption.Height / 2);
                frmcadlictransferOption.TopMost = true;
                Application.Run(frmcadlictransferOption);
            }
        }
    }
}
