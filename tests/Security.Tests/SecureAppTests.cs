/*
 * Tests the SecureApp licence logic and the SNGenerator tool. SNGenerator runs the tool under mono
 * with one argument and returns its trimmed output. DaysLeft writes encrypted registration and
 * last-use dates and a day count under a test registry key, then asks Secure for the remaining
 * period. The other tests cover Algorithm with a wrong key, BrandLicense refusing empty and random
 * keys, and the buttons of the two licence-period dialogs.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using SecureApp;
using VVSDirectUI;
using Xunit;

namespace Security.Tests
{
    public class SecureAppTests
    {
        private const string TestKey = "Software\\IxdeRoVVS\\Tests\\Secure";

        private static string SNGenerator(string length)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SNGenerator.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + length) { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process p = Process.Start(info))
            {
                // Reading all output before WaitForExit avoids a deadlock if the tool fills the
                // redirected pipe.
                string output = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void SNGenerator_prints_keys_of_the_asked_length()
        {
            string first = SNGenerator("SN20");
            // SN20 gives five groups of four upper-case hex digits, and two runs must differ.
            // NUM15 gives fifteen decimal digits.
            Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){4}$", first);
            Assert.NotEqual(first, SNGenerator("SN20"));
            Assert.Matches("^[0-9]{15}$", SNGenerator("NUM15"));
            // An unknown argument yields usage text that names at least SN32 and NUM15.
            string usage = SNGenerator("SN99");
            Assert.Contains("SN32", usage);
            Assert.Contains("NUM15", usage);
        }

        private static RegistryKey FreshKey()
        {
            Registry.CurrentUser.DeleteSubKeyTree(TestKey, false);
            // IxdeRoReg is reset together with the key so that no state from an earlier test
            // carries into Secure.
            GblVal.IxdeRoReg = new IxdeRoRegistry();
            return Registry.CurrentUser.CreateSubKey(TestKey);
        }

        private static string DaysLeft(int registeredDaysAgo, int usedDaysAgo, int totalDays)
        {
            RegistryKey key = FreshKey();
            // Dates are stored encrypted in dd-MM-yyyy form; GblVal.Dycrypt reads them back below.
            key.SetValue("RegisteredDate", GblVal.Encrypt(DateTime.Now.AddDays(-registeredDaysAgo).ToString("dd-MM-yyyy")));
            key.SetValue("Use", GblVal.Encrypt(DateTime.Now.AddDays(-usedDaysAgo).ToString("dd-MM-yyyy")));
            key.SetValue("TotalDays", totalDays.ToString());
            // Setting globalPath makes Secure read and write the test key.
            return new Secure { globalPath = TestKey }.dayDifPutPresent_3year();
        }

        [Fact]
        public void Licence_period_counts_days_left_then_expires()
        {
            // The results fall by one per day since registration with TotalDays at 30: 10 days
            // gives 50, and 60 days gives 0. One day more, at 61, gives Expired.
            Assert.Equal("50", DaysLeft(10, 1, 30));
            // The call also rewrites Use to today's date.
            Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), GblVal.Dycrypt((string)Registry.CurrentUser.OpenSubKey(TestKey).GetValue("Use")));
            Assert.Equal("0", DaysLeft(60, 0, 30));
            Assert.Equal("Expired", DaysLeft(61, 0, 30));
            // On expiry, DaysLeft is stored as -1.
            Assert.Equal("-1", Registry.CurrentUser.OpenSubKey(TestKey).GetValue("DaysLeft"));
        }

        [Fact]
        public void Licence_period_is_an_error_when_the_clock_went_back()
        {
            // A last use one day in the future, or a registration date in the future, counts as a
            // clock set back and gives Error.
            Assert.Equal("Error", DaysLeft(10, -1, 30));
            Assert.Equal("Error", DaysLeft(-1, 0, 30));
        }

        [Fact]
        public void Algorithm_with_a_wrong_key_leaves_the_licence_unregistered()
        {
            RegistryKey key = FreshKey();
            key.SetValue("UserName", "Anna");
            key.SetValue("SerialKey", "F273-AC7A-4BD7-4690-932F");
            key.SetValue("Registered", "true");
            Secure secure = new Secure();
            // Algorithm still returns true here. The wrong key shows only as Registered set to
            // false and an empty password.
            Assert.True(secure.Algorithm("0A-0B-0C-0D-0E-0F-10-11", TestKey, null));
            Assert.Equal("false", key.GetValue("Registered"));
            Assert.Equal(string.Empty, secure.GetPassword(TestKey));
            // GetPassword returns the stored Password value unchanged.
            key.SetValue("Password", "AB-CD");
            Assert.Equal("AB-CD", secure.GetPassword(TestKey));
        }

        [Fact]
        public void ValidateLicense_refuses_empty_and_forged_keys()
        {
            BrandLicense lic = new BrandLicense();
            Assert.False(lic.ValidateLicense("Anna", "F273-AC7A-4BD7-4690-932F", string.Empty));
            Random random = new Random();
            string[] groups = new string[8];
            // Each group is sixteen hex digits made from two random values, and the eight groups
            // together must still be refused.
            for (int i = 0; i < 8; i++) groups[i] = random.Next().ToString("X8") + random.Next().ToString("X8");
            Assert.False(lic.ValidateLicense("Anna", "F273-AC7A-4BD7-4690-932F", string.Join("-", groups)));
        }

        [Fact]
        public void Licence_period_dialogs_show_the_prompt_and_answer_by_button()
        {
            using (frmYesNo2 dialog = new frmYesNo2("Testperioden slutar om 5 dagar", true))
            {
                Assert.Equal("Testperioden slutar om 5 dagar", Ui.Find<RichTextBox>(dialog, "richTextBox1").Text);
                // Each button is expected to close the dialog with its own result: btnYes gives
                // Yes, btn_ExtendLic gives No and btnCancel gives Cancel.
                Assert.Equal(DialogResult.Yes, Ui.ShowAndClick(dialog, "btnYes"));
                // The dialog title is the product name from GblVal.
                Assert.Equal(GblVal.productname, dialog.Text);
                Assert.Equal(DialogResult.No, Ui.ShowAndClick(dialog, "btn_ExtendLic"));
                Assert.Equal(DialogResult.Cancel, Ui.ShowAndClick(dialog, "btnCancel"));
            }
            using (frmYesNo3 dialog = new frmYesNo3("Licensen har gått ut"))
            {
                Assert.Equal(DialogResult.Yes, Ui.ShowAndClick(dialog, "btnYes"));
            }
        }
    }
}
