/*
 * Deregisters the license on this machine so its serial number can be used on another one. The
 * constructor reads the registration flag under the current-user registry key and sets Exit when
 * the install is not registered. Load checks the network once and sets the button text and
 * instructions to match. The click handler then takes one of two paths. Online, it marks the
 * serial as unused in the license database. Offline, it puts the registration details on the
 * clipboard and into a text file. If either path succeeds, it clears the registration values in
 * both the registry and the serialized .sys file beside the executable, then closes the form,
 * which ends the application.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Management;
using DotRas;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using VVSDirectUI;

namespace PelteTix
{
    public partial class frmLicTransfer : Form
    {
        /// <summary>
        /// Callers check this right after construction and skip showing the form when it is true,
        /// because the constructor has already told the user why.
        /// </summary>
        public bool Exit = false;

        /// <summary>
        /// Set once in Load and read in btnTransfer_Click to choose the database path or the
        /// clipboard/file path; it stays false if the probe throws.
        /// </summary>
        private bool mIsNetworkAvailable = false;

        /// <summary>
        /// Relative to HKEY_CURRENT_USER; every registry read and write in this form uses this key.
        /// </summary>
        public string regPath = "Software\\IxdeRoVVS\\Settings";

        public IxdeRoRegistry IxdeRoReg { get; set; }

        public frmLicTransfer()
        {
            InitializeComponent();

            RegistryKey theKey = Registry.CurrentUser;
            // CreateSubKey opens the key and creates it if it is absent, so the GetValue calls
            // below always have a key to read.
            theKey = theKey.CreateSubKey(regPath);

            string x = (string)theKey.GetValue("Registered");

            // Without this, a missing value would leave x null, Convert.ToString would return null
            // and ToLower would throw.
            if (theKey.GetValue("Registered") == null)
            {
                x = string.Empty;
            }

            // The check ignores case, so "True" counts as registered. Any other value blocks the
            // transfer, including the "false" that a previous transfer writes.
            if (Convert.ToString(x).ToLower() != "true")
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("IxdeRo VVS körs nu i utvärderingsläge.");
                sb.AppendLine("Flytt av licens mellan olika arbetsstationer kan endast genomföras med registrerad licens.");
                sb.AppendLine("Tips! Vill ni testa programmet på en annan dator är det bara att installera programmet och köra i 30 dagar i utvärderingsläge. Mvh vvs-licens.example");

                MessageBox.Show(sb.ToString(), "IxdeRo VVS Licens flytt");
                Exit = true;
            }
        }
        private void frmLicTransfer_Load(object sender, EventArgs e)
        {
            try
            {
                // The probe runs only here, so a connection made later is not seen until the form
                // is reopened, which is what the offline instructions tell the user to do.
                mIsNetworkAvailable =IsNetworkAvailable();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error could not detect internet connection " + ex.Message, "IxdeRo VVS Licens flytt");
            }

            if (mIsNetworkAvailable)
            {
                btnTransfer.Text = "Exportera IxdeRo VVS licens";
                // SelectedText inserts at the caret of the still-empty read-only box, so the text
                // appears exactly once.
                richTextBox1.SelectedText = "Denna dator har aktiv internet anslutning." +
                        "Genom att klicka på knappen ”Exportera IxdeRo VVS licens” avregistreras licensen på denna dator." +
                        " Detta göra att er Licenskod kan användas för installation av IxdeRo VVS på annan dator.";
            }
            else
            {
                btnTransfer.Text = "Exportera IxdeRo VVS licens via e-post.";
                StringBuilder sb1 = new StringBuilder();
                sb1.AppendLine("Denna dator har instabil/ingen internet anslutning." +
                "Genom att klicka på knappen ”Exportera IxdeRo VVS licens” kommer nuvarande licensinformation skrivas in i en fil. License info.txt och placeras i samma mapp som ni har valt att installeras IxdeRo VVS. Licens texten ligger även i aktivt ”urklipp” och kan klistras in i ett mejl direkt.");
                sb1.AppendLine("Skicka licens uppgifter(urklipp eller som fil) till registrera@vvs-licens.example. Hanteringen sker manuellt och kan ta upp till 2 arbetsdagar.");
                sb1.AppendLine(" ");
                sb1.AppendLine("Efter det att ni har klickat på ”Exportera IxdeRo VVS” kommer programmet ej att fungera på denna dator. Men serienumret kommer att kunna användas för en nyregistering.");
                sb1.AppendLine(" ");
                sb1.AppendLine("För att flytta licens till annan dator direkt utför följande steg:");
                sb1.AppendLine("     1.	Stäng detta fönster.");
                sb1.AppendLine("     2.	Anslut dator till internet.");
                sb1.AppendLine("     3.	Öppna Windows start knapp, starta IxdeRo VVS Licens flytt");
                sb1.AppendLine("     4.	Klicka på knappen ”Exportera IxdeRo VVS”");

                richTextBox1.SelectedText = sb1.ToString();
            }
        }

        public bool IsNetworkAvailable()
        {
            try
            {
                // Network availability means that resolving a public host name succeeds; any
                // exception, such as having no DNS server, returns false.
                Dns.GetHostByName("www.google.com");
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when at least one dial-up or VPN connection known to DotRas is in the
        /// Connected state; connections in any other state are ignored.
        /// </summary>
        internal bool IsNetworkAvailableUsingDotRas()
        {
            List<string> connections = new List<string>();

            // Cycle through each of the active connections.
            foreach (RasConnection connection in DotRas.RasConnection.GetActiveConnections())
            {
                // This is active, so add it to the current connections list.
                if (connection.GetConnectionStatus().ConnectionState == RasConnectionState.Connected)
                    connections.Add(connection.EntryName);
            }

            // If no connection was active, jump out of this operation entirely.
            if (connections.Count == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private void btnTransfer_Click(object sender, EventArgs e)
        {
            // Every branch below resets the cursor to Arrow before or right after its message box.
            this.Cursor = Cursors.WaitCursor;

            bool proceed = false;

            bool iTransferReg = false;

            if (mIsNetworkAvailable)
            {
                // The button is disabled before the database call and not re-enabled in this
                // method, so the online path can be tried only once per form instance.
                btnTransfer.Enabled = false;
                string dbConnectString = Properties.Settings.Default.LicenceDbConnectionString;

                SqlConnection cn = new SqlConnection(dbConnectString);
                try
                {
                    RegistryKey theKey = Registry.CurrentUser;
                    theKey = theKey.CreateSubKey(regPath);

                    string currentSerialKey = string.Empty;
                    // If no serial is stored, the update runs with an empty serial number; whether
                    // the transfer proceeds depends only on the affected-row count.
                    if (theKey.GetValue("SerialKey") != null)
                    {
                        currentSerialKey = (string)theKey.GetValue("SerialKey");
                    }

                    // The serial is passed as a parameter. Setting SM_ISUSED to 'False' for this
                    // serial under application code 5000 is what frees it for a new registration.
                    SqlCommand objsqlcmdUpdate = new SqlCommand("update SerialKeyMaster set SM_ISUSED='False' where SM_APPLICATION='5000' and SM_SERIALNO=@serialNo", cn);
                    objsqlcmdUpdate.Parameters.AddWithValue("@serialNo", currentSerialKey);
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }

                    int iRetAffectedRow = objsqlcmdUpdate.ExecuteNonQuery();
                    // Any nonzero count, including more than one row, counts as success and allows
                    // the local clear-out below.
                    if (iRetAffectedRow != 0)
                    {
                        this.Cursor = Cursors.Arrow;
                        MessageBox.Show("Avregistrering av IxdeRo VVS har genomförts." + "\n\r" +
                            "IxdeRo licensen på denna dator är borttagen. " +
                            "Nu kan ni installera och registrera denna licens av IxdeRo VVS Serial no: " + currentSerialKey + " på annan dator. ", "IxdeRo VVS Licens flytt");

                        iTransferReg = true;

                        proceed = true;
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                        MessageBox.Show("Error: Transferring of IxdeRo VVS license is failed.", "IxdeRo VVS Licens flytt");
                    }
                }
                catch (Exception ex)
                {
                    this.Cursor = Cursors.Arrow;
                    MessageBox.Show("Error data not sent to server " + ex.Message, "IxdeRo VVS Licens flytt");
                }
                finally
                {
                    // Closes the connection on every path, including when Open or the update
                    // threw.
                    cn.Close();
                }
            }
            else
            {
                try
                {
                    // Offline path: nothing is sent to the server. Success means the clipboard
                    // text and the file were written, and the user must mail them.
                    setclipboard();
                    MessageBox.Show("IxdeRo VVS licens är bortagen från denna dator." +
                      "\n\nSkicka licens uppgifter(urklipp eller som fil) till registrera@vvs-licens.example. Hanteringen sker manuellt och kan ta upp till 2 arbetsdagar.", "IxdeRo VVS Licens flytt");
                    proceed = true;
                    this.Cursor = Cursors.Arrow;
                }
                catch (Exception ex)
                {
                    this.Cursor = Cursors.Arrow;
                    MessageBox.Show("Error copy to clipboard " + ex.Message);
                }
            }

            // Runs only after the server update matched a row or the offline export succeeded;
            // these writes are what disable the install locally.
            if (proceed)
            {
                RegistryKey theKey = Registry.CurrentUser;
                theKey = theKey.CreateSubKey(regPath);

                // Writing "false" makes the constructor's check fail on the next run, so a second
                // transfer from this machine is refused.
                theKey.SetValue("Registered", "false");
                theKey.SetValue("Password", string.Empty);
                theKey.SetValue("Black", "True");

                string regFileNameWithouExt = "IxdeRoVVS";

                // If the .sys file beside the executable is missing or cannot be read,
                // DeserialiseObject returns null and only the registry values are changed.
                string ufilename = Application.StartupPath + @"\" + regFileNameWithouExt + ".sys";
                IxdeRoRegistry regIxdeRoVVS = DeserialiseObject<IxdeRoRegistry>(ufilename);

                if (regIxdeRoVVS != null)
                {
                    // These set the same three values that were just written to the registry, so
                    // the two stores agree.
                    regIxdeRoVVS.Registered = "false";
                    regIxdeRoVVS.Password = string.Empty;
                    regIxdeRoVVS.Black = "true";
                    regIxdeRoVVS.WindowsUserName = Environment.UserDomainName + "\\" + Environment.UserName;
                    SerialiseObject(regIxdeRoVVS, Application.StartupPath + @"\" + regFileNameWithouExt + ".sys");
                }
                // Closing raises FormClosed, which exits the whole application.
                Close();
            }
        }


        /// <summary>
        /// Deletes any existing file, then writes the object with BinaryFormatter to a newly
        /// created file. Errors from the delete and from Serialize are shown in message boxes and
        /// not rethrown. An exception from opening the FileStream is not caught here.
        /// </summary>
        public static void SerialiseObject<T>(T ObjectTo, string ufilename)
        {
            try
            {
                if (File.Exists(ufilename)) File.Delete(ufilename);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Serialise Error : " + ufilename + " " + ex.Message, "IxdeRo VVS Licens flytt");
            }

            FileStream objstream = new FileStream(ufilename, FileMode.Create);

            try
            {
                BinaryFormatter objBinaryFormatter = new BinaryFormatter();
                objBinaryFormatter.Serialize(objstream, ObjectTo);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message, "IxdeRo VVS Licens flytt");
            }
            finally
            {
                // Flush and Close run even when Serialize fails, so the file handle is always
                // released.
                objstream.Flush();
                objstream.Close();
            }
        }

        /// <summary>
        /// Returns default(T), which is null for a class, when the file does not exist. The same
        /// happens when deserialization or the cast to T fails, since both throw inside the try;
        /// that failure is also shown in a message box.
        /// </summary>
        public T DeserialiseObject<T>(string ufilename)
        {
            if (!File.Exists(ufilename)) return default(T);

            FileStream objstream = new FileStream(ufilename, FileMode.Open);
            T result = default(T);
            try
            {
                BinaryFormatter objBinaryFormatter = new BinaryFormatter();
                objstream.Position = 0;
                result = (T)objBinaryFormatter.Deserialize(objstream);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message, "IxdeRo VVS Licens flytt");
            }
            finally
            {
                objstream.Close();
            }
            return result;
        }

        /// <summary>
        /// Set Clipboard
        /// </summary>
        private void setclipboard()
        {
            // Builds one plain-text block from the stored registration fields plus this machine's
            // disk serial and MAC address. It puts the block on the clipboard and writes the same
            // text to License info.txt beside the executable. A missing registry value leaves
            // nothing after its label, because concatenating null gives an empty string.
            RegistryKey theKey = Registry.CurrentUser;
            theKey = theKey.CreateSubKey(regPath);

            string username = (string)theKey.GetValue("UserName");
            string companyname = (string)theKey.GetValue("CompanyName");
            string sn = (string)theKey.GetValue("SerialKey");
            string email = (string)theKey.GetValue("Email");
            string telephone = (string)theKey.GetValue("Phone");
            string address = (string)theKey.GetValue("Address");
            string r_flag = (string)theKey.GetValue("Registered");
            string cadprogram = (string)theKey.GetValue("CADProgram");
            string productKey = (string)theKey.GetValue("Password");

            StringBuilder txt = new StringBuilder();
            txt.AppendLine("Skicka registeringstexten till registrera@vvs-licens.example");
            txt.AppendLine(" ");
            txt.AppendLine("User Name : " + username);
            txt.AppendLine(" ");
            txt.AppendLine("Company Name : " + companyname);
            txt.AppendLine(" ");
            txt.AppendLine("Email : " + email);
            txt.AppendLine(" ");
            txt.AppendLine("Phone No. : " + telephone);
            txt.AppendLine(" ");
            txt.AppendLine("Address : " + address);
            txt.AppendLine(" ");
            txt.AppendLine("Serial Key : " + sn);
            txt.AppendLine(" ");
            txt.AppendLine("CAD Product Name : " + cadprogram);
            txt.AppendLine(" ");
            // Trim is called on the BrandLicense results, so a null return would throw here; the
            // caller's catch then shows the clipboard error and the transfer does not proceed.
            txt.AppendLine("Hardware Serial : " + GetHardDiskSerial().Trim());
            txt.AppendLine(" ");
            txt.AppendLine("Mac Address : " + GetMACAddress().Trim());
            txt.AppendLine(" ");
            txt.AppendLine("Application : IxdeRoVVS");
            txt.AppendLine(" ");
            txt.AppendLine("ProductKey : "+productKey);
            txt.AppendLine(" ");

            // Clipboard access needs the single-threaded apartment that Main's STAThread attribute
            // provides.
            Clipboard.SetText(txt.ToString());

            //Export to .txt file
            using (FileStream objstream = new FileStream(Application.StartupPath + @"\License info.txt", System.IO.FileMode.Create))
            {
                // FileMode.Create overwrites any earlier export, and disposing the writer flushes
                // the text to the file.
                using (StreamWriter objSW = new StreamWriter(objstream))
                {
                    objSW.Write(txt.ToString());
                }
            }
        }


        /// <summary>
        /// Both helpers create a new BrandLicense on each call and return its result as is.
        /// </summary>
        public string GetMACAddress()
        {
            return new BrandLicense().GetMACAddress();
        }

        public string GetHardDiskSerial()
        {
            return new BrandLicense().GetHardDiskSerial();
        }

        private void frmLicTransfer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Ends the message loop, so closing this form ends the program even when it was opened
            // as a dialog from the option form.
            Application.Exit();
        }
    }
}
