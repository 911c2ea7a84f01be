/*
 * Seeds a trial registration under its own current-user registry key on the first run, then runs
 * Secure's check against that key. It then reads the days left and the licence service's total
 * days for the serial key, prints them, and shows them in a yes/no dialog. The dates are stored
 * through GblVal.Encrypt, so anything that reads them must decrypt with the same
 * productname-derived key.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using SecureApp;
using VVSDirectUI;

namespace SecureExample
{
    /// <summary>
    /// A caller's part for the licence library and its dialogs, on a settings key of its own.
    /// </summary>
    static class Program
    {
        const string SettingsKey = "Software\\IxdeRoVVS\\SecureExample";

        [STAThread]
        static void Main()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey);
            // A missing RegisteredDate marks a first run; later runs keep whatever values are
            // already stored.
            if (key.GetValue("RegisteredDate") == null)
            {
                // The date is written as dd-MM-yyyy and encrypted before it is stored, for both
                // RegisteredDate and Use.
                string today = DateTime.Now.ToString("dd-MM-yyyy");
                key.SetValue("UserName", "Anna Berg");
                key.SetValue("SerialKey", "F273-AC7A-4BD7-4690-932F");
                key.SetValue("RegisteredDate", GblVal.Encrypt(today));
                key.SetValue("Use", GblVal.Encrypt(today));
                key.SetValue("TotalDays", "30");
            }

            Secure secure = new Secure();
            secure.Algorithm(secure.GetPassword(SettingsKey), SettingsKey, null);
            string registered = (string)key.GetValue("Registered");
            string daysLeft = secure.dayDifPutPresent_3year();
            string totalDays = new GetLicenseBL().gettotaldays((string)key.GetValue("SerialKey"));
            Console.WriteLine("Registered: " + registered + ", days left: " + daysLeft + ", total days from the licence service: " + totalDays);

            string prompt = "Licensen är registrerad: " + registered + ". Dagar kvar av testperioden: " + daysLeft + ". Licensperiod enligt licensservern: " + totalDays + " dagar.";
            // ShowDialog returns the DialogResult of the button pressed, and the using block
            // disposes the form once it closes.
            using (frmYesNo2 dialog = new frmYesNo2(prompt, true))
            {
                Console.WriteLine("Button chosen: " + dialog.ShowDialog());
            }
        }
    }
}
