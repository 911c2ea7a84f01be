/*
 * Tests the PelteTix licence-transfer windows against the Settings registry key and the
 * IxdeRoVVS.sys file in the startup folder, both cleared before each test and the key cleared
 * again after it. Registered writes a matching registered licence to both stores. ClickTransfer
 * runs the transfer window on its own UI thread, clicks its button, and captures the single
 * message box and the clipboard. The offline case expects the licence to be exported to License
 * info.txt and the clipboard, then deregistered and marked Black in both stores. The online case
 * expects a licence-database refusal to keep it registered, and the unregistered case expects the
 * window to exit at once.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using PelteTix;
using VVSDirectUI;
using Xunit;

namespace Security.Tests
{
    public class PelteTixTests : IDisposable
    {
        private const string SettingsKey = "Software\\IxdeRoVVS\\Settings";
        private readonly string sysFile = Application.StartupPath + @"\IxdeRoVVS.sys";
        private readonly string infoFile = Application.StartupPath + @"\License info.txt";

        public PelteTixTests()
        {
            Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
            // Removing the files makes the File.Exists check and the read of License info.txt
            // reflect only this test.
            File.Delete(sysFile);
            File.Delete(infoFile);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
        }

        private RegistryKey Registered()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey);
            key.SetValue("UserName", "Anna Berg");
            key.SetValue("CompanyName", "Berg VVS AB");
            key.SetValue("SerialKey", "F273-AC7A-4BD7-4690-932F");
            key.SetValue("Email", "anna@berg.example");
            key.SetValue("Registered", "true");
            key.SetValue("Password", "0A-0B-0C-0D-0E-0F-10-11");
            // The sys file gets the same user, Registered and Password values as the registry, so
            // the two stores agree before the transfer.
            GblVal.SerialiseObject(new IxdeRoRegistry { UserName = "Anna Berg", Registered = "true", Password = "0A-0B-0C-0D-0E-0F-10-11" }, sysFile);
            return key;
        }

        /// <summary>Opens the transfer window, clicks its button and returns the one message shown, and the clipboard then.</summary>
        private static string ClickTransfer(out string clipboard)
        {
            // The lambda runs on another thread and an out parameter cannot be captured in a
            // lambda, so these locals carry the results back.
            string message = null, copied = null;
            Ui.OnOwnThread(() =>
            {
                using (MessageBoxes boxes = new MessageBoxes())
                using (frmLicTransfer form = new frmLicTransfer())
                {
                    form.Show();
                    Ui.Find<Button>(form, "btnTransfer").PerformClick();
                    // Assert.Single fails the test if the click shows no message or more than one.
                    message = Assert.Single(boxes.Texts);
                }
                // The clipboard is read after the window is disposed, so it holds whatever the
                // transfer left there.
                copied = Clipboard.GetText();
            });
            clipboard = copied;
            return message;
        }

        [Fact]
        public void Transfer_is_refused_while_unregistered()
        {
            // Only Registered=false is written, and the constructor alone must then set Exit and
            // show the evaluation-mode message, with no Show call made.
            Registry.CurrentUser.CreateSubKey(SettingsKey).SetValue("Registered", "false");
            Ui.OnOwnThread(() =>
            {
                using (MessageBoxes boxes = new MessageBoxes())
                using (frmLicTransfer form = new frmLicTransfer())
                {
                    Assert.True(form.Exit);
                    Assert.Contains("utvärderingsläge", Assert.Single(boxes.Texts));
                }
            });
            // After the refusal the registry value must be unchanged and no export file may exist.
            Assert.Equal("false", Registry.CurrentUser.OpenSubKey(SettingsKey).GetValue("Registered"));
            Assert.False(File.Exists(infoFile));
        }

        [Fact]
        public void Offline_transfer_exports_the_licence_then_deregisters_it()
        {
            RegistryKey key = Registered();
            Assert.Contains("bortagen från denna dator", ClickTransfer(out string clipboard));
            string info = File.ReadAllText(infoFile);
            // The exported text and the clipboard must match exactly.
            Assert.Equal(info, clipboard);
            Assert.Contains("Serial Key : F273-AC7A-4BD7-4690-932F", info);
            Assert.Contains("ProductKey : 0A-0B-0C-0D-0E-0F-10-11", info);
            Assert.Equal("false", key.GetValue("Registered"));
            // Deregistration empties Password rather than deleting it. It sets Black to "True" in
            // the registry but to lower-case "true" in the sys file.
            Assert.Equal(string.Empty, key.GetValue("Password"));
            Assert.Equal("True", key.GetValue("Black"));
            IxdeRoRegistry sys = GblVal.DeserialiseObject<IxdeRoRegistry>(sysFile);
            Assert.Equal("false", sys.Registered);
            Assert.Equal(string.Empty, sys.Password);
            Assert.Equal("true", sys.Black);
        }

        [Fact]
        [Trait("Category", "Online")]
        public void Online_transfer_refused_by_the_licence_database_keeps_the_licence()
        {
            RegistryKey key = Registered();
            // Under the test host Mono's settings provider keeps the defaults, so the test points the setting at the stand-in itself.
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(frmLicTransfer).Assembly.GetType("PelteTix.Properties.Settings").GetProperty("Default").GetValue(null);
            // Port 14330 here matches the argument passed to LicenceDb.exe below.
            settings["LicenceDbConnectionString"] = "Data Source=127.0.0.1,14330;Initial Catalog=licence;User ID=test;Password=test";
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LicenceDb.exe");
            using (Process db = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" 14330") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // Waits for the first output line, so the transfer only starts once the database
                // process is up.
                db.StandardOutput.ReadLine();
                try
                {
                    Assert.Equal("Error: Transferring of IxdeRo VVS license is failed.", ClickTransfer(out string clipboard));
                }
                finally
                {
                    // Kill sits in finally so that a failed assertion does not leave the process
                    // running; the using block's Dispose only frees the handle.
                    db.Kill();
                }
            }
            // After the refusal, both the registry and the sys file must still say registered.
            Assert.Equal("true", key.GetValue("Registered"));
            Assert.Equal("true", GblVal.DeserialiseObject<IxdeRoRegistry>(sysFile).Registered);
        }

        [Fact]
        public void Option_to_move_to_another_computer_opens_the_transfer_window()
        {
            Registered();
            string opened = null;
            Ui.OnOwnThread(() =>
            {
                using (frmLicTransferOption options = new frmLicTransferOption())
                using (Timer timer = new Timer { Interval = 100 })
                {
                    // Every 100 ms the timer looks for an open transfer window; ticks before it
                    // appears do nothing. Once it appears, the timer records its title and closes
                    // it.
                    timer.Tick += (s, e) =>
                    {
                        Form transfer = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is frmLicTransfer);
                        if (transfer == null) return;
                        opened = transfer.Text;
                        transfer.Close();
                    };
                    timer.Start();
                    options.Show();
                    Ui.Find<RadioButton>(options, "radioOtherComputer").PerformClick();
                }
            });
            // The recorded title is the proof that the transfer window was opened.
            Assert.Equal("Licens flytt", opened);
        }
    }
}
