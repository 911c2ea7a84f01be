/*
 * Collects registration details in a WPF user control and stores them in a current-user registry
 * key and in a serialized record file. It then activates the license by one of three routes,
 * chosen from the network flags given to the constructor. With a normal connection,
 * btnRegister_Click() asks GetLicenseBL for a product key, checks it with passwordEntry, saves it
 * back, and then runs the apply handler. With a slow connection it opens a registration URL built
 * from the form. Offline, it copies the details to the clipboard. InitValues runs on Loaded: it
 * prepares the record file and hardware identifiers, restores saved form values and sets which
 * manual key-entry controls are shown.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Management;
using System.Windows.Threading;
using System.Diagnostics;

using VVSDirectUI;

using System.Windows.Interop;

namespace SelvoLix
{
    /// <summary>
    /// Interaction logic for UI_Registera.xaml
    /// </summary>
    public partial class UI_Registera : UserControl
    {
        private Button MainWindow_btn_Next;
        /// <summary>
        /// Shared instance returned by getInstance. Only the first instance built through the
        /// three-argument constructor claims it, so later constructions never replace it.
        /// </summary>
        private static UI_Registera _view;

        /// <summary>
        /// Subkey under HKEY_CURRENT_USER that holds the form values, the password and the
        /// Registered flag. Both constructors set it from the same Vars value.
        /// </summary>
        private string path;
        /// <summary>
        /// Despite the prefix these are plain strings, not text boxes. InitValues fills them from
        /// BrandLicense, and every registration route sends them, so those routes depend on
        /// InitValues having run first.
        /// </summary>
        private string txtmacaddress;
        private string txthardwareserial;
        /// <summary>
        /// Leaves SlowSpeed and IsNetworkAvailable false, so the control takes the offline route.
        /// Unlike the other constructor, it does not set _view.
        /// </summary>
        public UI_Registera()
        {
            InitializeComponent();
            this.path = Vars.HKEY_CURRENT_USER_SETTINGS;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires whenever the control enters the visual tree, so form values are
            // reloaded from the registry each time it is shown.
            InitValues();
        }
        public void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// When no instance exists yet, builds one with no Next button and both flags false, which
        /// means offline behaviour. That constructor also stores itself in _view.
        /// </summary>
        public static UI_Registera getInstance()
        {
            if (_view == null)
                _view = new UI_Registera(null, false, false);

            return _view;
        }
        /// <summary>
        /// Set only by the constructor. btnRegister_Click picks the route from these flags, and
        /// InitValues uses them to choose labels and key-entry visibility.
        /// </summary>
        private bool SlowSpeed = false;
        private bool IsNetworkAvailable = false;
        public UI_Registera(Button btn_Next, bool slowspeed, bool IsNetavailable)
        {
            InitializeComponent();
            MainWindow_btn_Next = btn_Next;
            if (_view == null)
                _view = this;
            path = Vars.HKEY_CURRENT_USER_SETTINGS;
            SlowSpeed = slowspeed;
            IsNetworkAvailable = IsNetavailable;
           
        }
        /// <summary>
        /// Online route. It disables the button, writes an unregistered state with an empty
        /// password to both stores, and calls GetAuthCode with the trimmed fields plus the hardware
        /// serial and MAC address. On success the fetched key is shown in txtKey and validated. A
        /// valid key is sent back through SaveAuthCode, whose result string must equal "true",
        /// ignoring case.
        /// </summary>
        private void btnRegister_Click()
        {
            this.Cursor = Cursors.Wait;
            btnRegister.IsEnabled = false;
            RegistryKey masterKey = Microsoft.Win32.Registry.CurrentUser;
            masterKey = masterKey.CreateSubKey(path);
            masterKey.SetValue("UserName", txtUserName.Text.Trim());
            masterKey.SetValue("CompanyName", txtcompany.Text.Trim());
            masterKey.SetValue("SerialKey", txtSerialKey.Text.Trim());
            masterKey.SetValue("Email", txtEmail.Text.Trim());
            masterKey.SetValue("Phone", txtPhone.Text.Trim());
            masterKey.SetValue("Address", txtAddress.Text.Trim());
            masterKey.SetValue("Registered", "false");
            masterKey.SetValue("CADProgram", txtProductName.Text.Trim());
            masterKey.SetValue("Password", string.Empty);
            // The record file is updated only when it deserialises to a non-null object; otherwise
            // only the registry holds the new values.
            VVSDirectUI.IxdeRoRegistry reg = VVSDirectUI.GblVal.DeserialiseObject<VVSDirectUI.IxdeRoRegistry>(Vars.sysfilename);
            if (reg != null)
            {
                reg.UserName = txtUserName.Text.Trim();
                reg.CompanyName = txtcompany.Text.Trim();
                reg.SerialKey = txtSerialKey.Text.Trim();
                reg.Email = txtEmail.Text.Trim();
                reg.Phone = txtPhone.Text.Trim();
                reg.Address = txtAddress.Text.Trim();
                reg.Registered = "false";
                reg.CADProgram = txtProductName.Text.Trim();
                reg.Password = string.Empty;
                reg.WindowsUserName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                VVSDirectUI.GblVal.SerialiseObject<VVSDirectUI.IxdeRoRegistry>(reg, Vars.sysfilename);
            }

            VVSDirectUI.GetLicenseBL objBL = new VVSDirectUI.GetLicenseBL();
            // Generic failure text, shared by a false GetAuthCode result and by a rejected key
            // made of eight dash-separated parts.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Fel vid registrering!");
            sb.AppendLine("Licensnummer till programmet är redan registrerat eller ogiltigt.");
            sb.AppendLine("Kontakta återförsäljaren för att utreda orsak och åtgärda problemet.");
            if (objBL.GetAuthCode(txtcompany.Text.Trim(), txtEmail.Text.Trim(), txtPhone.Text.Trim(), txtAddress.Text.Trim(), txtProductName.Text.Trim(), txtUserName.Text.Trim(), txthardwareserial.Trim(), txtSerialKey.Text.Trim(), txtmacaddress.Trim()))
            {
                txtKey.Text = objBL.ProductKey;
                bool valid = passwordEntry(txtKey.Text.Trim(), txtUserName.Text.Trim(), txtSerialKey.Text.Trim());
                if (valid)
                {
                    if (objBL.SaveAuthCode(txtcompany.Text.Trim(), txtEmail.Text.Trim(), txtPhone.Text.Trim(), txtAddress.Text.Trim(), txtProductName.Text.Trim(), txtUserName.Text.Trim(), txthardwareserial.Trim(), txtSerialKey.Text.Trim(), txtmacaddress.Trim(), objBL.ProductKey))
                    {
                        if (objBL.SaveAuthCodeResult.ToLower() == "true")
                        {
                            btnRegister.Content = Vars.vvscaption + " är registrerad";
                        }
                        else
                        {
                            MessageBox.Show("error in save customer details " + objBL.SaveAuthCodeResult);
                        }
                    }
                    else
                    {
                        MessageBox.Show("error in save customer details " + objBL.ErrorLog);
                    }
                }
                else
                {
                    // The button is re-enabled only on failure paths, so the user can retry after
                    // correcting the fields.
                    btnRegister.IsEnabled = true;
                    // A key such as "A-B-C-D-E-F-G-H" splits into 8 parts and gets the generic
                    // text. A value without dashes splits into 1 part and is itself shown as the
                    // message.
                    if (objBL.ProductKey.Split('-').Length == 8)
                    {
                        MessageBox.Show(sb.ToString());
                    }
                    else
                    {
                        MessageBox.Show(objBL.ProductKey);
                    }

                }
            }
            else
            {
                MessageBox.Show(sb.ToString());
                btnRegister.IsEnabled = true;
            }

            // The cursor is restored before the apply handler runs, because that handler may
            // replace this control or end the process.
            this.Cursor = Cursors.Arrow;
            // Runs on every path through this method, including after a false GetAuthCode result.
            // passwordEntry therefore checks whatever txtKey holds again, and if that check fails,
            // btnApply_Click ends the process.
            btnApply_Click(null, null);
        }
        /// <summary>
        /// Validates through BrandLicense.ValidateLicense(username, serialkey, pass). On success it
        /// writes the password, identity, contact fields and Registered "true" to the registry and
        /// the record file, then returns true. On failure it writes only Registered "false" and
        /// leaves the other stored values unchanged.
        /// </summary>
        private bool passwordEntry(string pass, string username, string serialkey)
        {
            VVSDirectUI.BrandLicense brl = new BrandLicense();
            RegistryKey masterKey = Microsoft.Win32.Registry.CurrentUser;
            masterKey = masterKey.CreateSubKey(path);
            if (brl.ValidateLicense(username, serialkey, pass))
            {
                // CreateSubKey can return null. In that case nothing is stored, yet the method
                // still returns true because validation passed.
                if (masterKey != null)
                {
                    masterKey.SetValue("Password", pass);
                    masterKey.SetValue("UserName", username);
                    masterKey.SetValue("SerialKey", serialkey);
                    // Contact fields are written untrimmed here, while the registration routes
                    // store trimmed copies.
                    masterKey.SetValue("Email", txtEmail.Text);
                    masterKey.SetValue("Phone", txtPhone.Text);
                    masterKey.SetValue("Address", txtAddress.Text);
                    masterKey.SetValue("Registered", "true");

                    btnRegister.Content = Vars.vvscaption  + " är registrerad";
                    VVSDirectUI.IxdeRoRegistry reg = VVSDirectUI.GblVal.DeserialiseObject<VVSDirectUI.IxdeRoRegistry>(Vars.sysfilename);
                    if (reg != null)
                    {
                        reg.Password = pass;
                        reg.UserName = username;
                        reg.SerialKey = serialkey;
                        reg.Email = txtEmail.Text;
                        reg.Phone = txtPhone.Text;
                        reg.Address = txtAddress.Text;
                        reg.Registered = "true";
                        reg.WindowsUserName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                        VVSDirectUI.GblVal.SerialiseObject<VVSDirectUI.IxdeRoRegistry>(reg, Vars.sysfilename);
                    }
                }
                return true;
            }
            else
            {
                masterKey.SetValue("Registered", "false");
                return false;
            }
        }
        /// <summary>
        /// Dispatches on the constructor flags: a normal connection goes online, a slow one opens
        /// the registration page, and no network falls through to the offline branch.
        /// </summary>
        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            if (IsNetworkAvailable)
            {
                if (!SlowSpeed)
                {
                    btnRegister_Click();
                }
                else
                {
                    InvokeRegisterSlowSpeed();
                }
            }
            else
            {
                // The offline branch writes untrimmed text to the registry but trimmed text to the
                // record file, then copies the details for mailing.
                RegistryKey masterKey = Microsoft.Win32.Registry.CurrentUser;
                masterKey = masterKey.CreateSubKey(path);
                masterKey.SetValue("UserName", txtUserName.Text);
                masterKey.SetValue("CompanyName", txtcompany.Text);
                masterKey.SetValue("SerialKey", txtSerialKey.Text);
                masterKey.SetValue("Email", txtEmail.Text);
                masterKey.SetValue("Phone", txtPhone.Text);
                masterKey.SetValue("Address", txtAddress.Text);
                masterKey.SetValue("Registered", "false");
                masterKey.SetValue("CADProgram", txtProductName.Text);
                masterKey.SetValue("Password", string.Empty);
                VVSDirectUI.IxdeRoRegistry reg = VVSDirectUI.GblVal.DeserialiseObject<VVSDirectUI.IxdeRoRegistry>(Vars.sysfilename);
                if (reg != null)
                {
                    reg.UserName = txtUserName.Text.Trim();
                    reg.CompanyName = txtcompany.Text.Trim();
                    reg.SerialKey = txtSerialKey.Text.Trim();
                    reg.Email = txtEmail.Text.Trim();
                    reg.Phone = txtPhone.Text.Trim();
                    reg.Address = txtAddress.Text.Trim();
                    reg.Registered = "false";
                    reg.CADProgram = txtProductName.Text.Trim();
                    reg.Password = string.Empty;
                    reg.WindowsUserName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                    VVSDirectUI.GblVal.SerialiseObject<VVSDirectUI.IxdeRoRegistry>(reg, Vars.sysfilename);
                }
                try
                {
                    // A clipboard failure is reported with its message and stack trace instead of
                    // escaping the click handler.
                    setclipboard();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + "  " + ex.StackTrace);
                }
            }
        }
        /// <summary>
        /// Builds one labelled line per field, each followed by a blank line, then puts the text on
        /// the clipboard and confirms to the user.
        /// </summary>
        private void setclipboard()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Skicka registeringstexten till registrera@ixdero.example");
            sb.AppendLine(" ");
            sb.AppendLine("User Name : " + txtUserName.Text);
            sb.AppendLine(" ");
            sb.AppendLine("Company Name : " + txtcompany.Text);
            sb.AppendLine(" ");
            sb.AppendLine("Email : " + txtEmail.Text);
            sb.AppendLine(" ");
            sb.AppendLine("Phone No. : " + txtPhone.Text);
            sb.AppendLine(" ");
            sb.AppendLine("Address : " + txtAddress.Text);
            sb.AppendLine(" ");
            sb.AppendLine("Serial Key : " + txtSerialKey.Text);
            sb.AppendLine(" ");
            sb.AppendLine("CAD Product Name : " + txtProductName.Text);
            sb.AppendLine(" ");
            sb.AppendLine("Hardware Serial : " + txthardwareserial);
            sb.AppendLine(" ");
            sb.AppendLine("Mac Address : " + txtmacaddress);
            sb.AppendLine(" ");
            sb.AppendLine("Application : " + Vars.vvscaption);
            sb.AppendLine(" ");
            Clipboard.SetText(sb.ToString());
            MessageBox.Show("Kopieras data till Urklipp", "Registrera IxdeRo VVS LT");
        }
        /// <summary>
        /// Same text as the other overload, but the user-entered fields come from the given record.
        /// The hardware serial, MAC address and caption still come from this control.
        /// </summary>
        private void setclipboard(VVSDirectUI.IxdeRoRegistry cadreg)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Skicka registeringstexten till registrera@ixdero.example");
            sb.AppendLine(" ");
            sb.AppendLine("User Name : " + cadreg.UserName);
            sb.AppendLine(" ");
            sb.AppendLine("Company Name : " + cadreg.CompanyName);
            sb.AppendLine(" ");
            sb.AppendLine("Email : " + cadreg.Email);
            sb.AppendLine(" ");
            sb.AppendLine("Phone No. : " + cadreg.Phone);
            sb.AppendLine(" ");
            sb.AppendLine("Address : " + cadreg.Address);
            sb.AppendLine(" ");
            sb.AppendLine("Serial Key : " + cadreg.SerialKey);
            sb.AppendLine(" ");
            sb.AppendLine("CAD Product Name : " + cadreg.CADProgram);
            sb.AppendLine(" ");
            sb.AppendLine("Hardware Serial : " + txthardwareserial);
            sb.AppendLine(" ");
            sb.AppendLine("Mac Address : " + txtmacaddress);
            sb.AppendLine(" ");
            sb.AppendLine("Application : " + Vars.vvscaption);
            sb.AppendLine(" ");
            Clipboard.SetText(sb.ToString());
            MessageBox.Show("Kopieras data till Urklipp", "Registrera IxdeRo VVS LT");
        }
        /// <summary>
        /// Stores the unregistered state the same way as the online route, then passes a
        /// registration URL to Process.Start. Activation is then completed by typing the returned
        /// key into txtKey and pressing Apply, which InitValues shows on slow connections.
        /// </summary>
        private void InvokeRegisterSlowSpeed()
        {
            RegistryKey masterKey = Microsoft.Win32.Registry.CurrentUser;
            masterKey = masterKey.CreateSubKey(path);
            masterKey.SetValue("UserName", txtUserName.Text.Trim());
            masterKey.SetValue("CompanyName", txtcompany.Text.Trim());
            masterKey.SetValue("SerialKey", txtSerialKey.Text.Trim());
            masterKey.SetValue("Email", txtEmail.Text.Trim());
            masterKey.SetValue("Phone", txtPhone.Text.Trim());
            masterKey.SetValue("Address", txtAddress.Text.Trim());
            masterKey.SetValue("Registered", "false");
            masterKey.SetValue("CADProgram", txtProductName.Text.Trim());
            masterKey.SetValue("Password", string.Empty);

            VVSDirectUI.IxdeRoRegistry reg = VVSDirectUI.GblVal.DeserialiseObject<VVSDirectUI.IxdeRoRegistry>(Vars.sysfilename);
            if (reg != null)
            {
                reg.UserName = txtUserName.Text.Trim();
                reg.CompanyName = txtcompany.Text.Trim();
                reg.SerialKey = txtSerialKey.Text.Trim();
                reg.Email = txtEmail.Text.Trim();
                reg.Phone = txtPhone.Text.Trim();
                reg.Address = txtAddress.Text.Trim();
                reg.Registered = "false";
                reg.CADProgram = txtProductName.Text.Trim();
                reg.Password = string.Empty;
                reg.WindowsUserName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                VVSDirectUI.GblVal.SerialiseObject<VVSDirectUI.IxdeRoRegistry>(reg, Vars.sysfilename);
            }

            // Every value is percent-encoded. ApplicationCode is the part of the serial before the
            // first dash, so "AB12-XY9" gives "AB12", and a serial without a dash is sent whole.
            string url = "http://registration.example/IxdeRoRegister/Register.aspx?ProductName=" + EscapeValue(txtProductName.Text) +
            "&HardwareSerial=" + EscapeValue(txthardwareserial) +
            "&SerialKey=" + EscapeValue(txtSerialKey.Text) +
            "&MACAddress=" + EscapeValue(txtmacaddress) +
            "&UserName=" + EscapeValue(txtUserName.Text) +
            "&ApplicationCode=" + EscapeValue(txtSerialKey.Text.Split('-').First()) +
            "&CompanyName=" + EscapeValue(txtcompany.Text) +
            "&Email=" + EscapeValue(txtEmail.Text) +
            "&Phone=" + EscapeValue(txtPhone.Text) +
            "&Address=" + EscapeValue(txtAddress.Text);
            Process.Start(url);
        }
        /// <summary>
        /// Null becomes an empty string. Other values are encoded with Uri.EscapeDataString, so "a
        /// b&amp;c" becomes "a%20b%26c".
        /// </summary>
        private static string EscapeValue(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }
        /// <summary>
        /// Order matters here: the record file is prepared first, then the hardware identifiers and
        /// product name, then the registry values, and only then the labels and visibility that
        /// depend on the stored Registered flag.
        /// </summary>
        public void InitValues()
        {
            string file = Vars.IxdeRopath + "\\" + Vars.eldirektfilename + ".sys";
            // The check reads Vars.IxdeRopath plus eldirektfilename, which is Vars.sysfilename,
            // the file that a new record is written to.
            VVSDirectUI.GblVal.IxdeRoReg = VVSDirectUI.GblVal.DeserialiseObject<VVSDirectUI.IxdeRoRegistry>(file);
            // When deserialisation returns null, a new record is seeded from the current text
            // boxes with Registered "false" and an empty password.
            if (VVSDirectUI.GblVal.IxdeRoReg == null)
            {
                VVSDirectUI.IxdeRoRegistry newReg = new VVSDirectUI.IxdeRoRegistry();
                newReg.UserName = txtUserName.Text.Trim();
                newReg.CompanyName = txtcompany.Text.Trim();
                newReg.SerialKey = txtSerialKey.Text.Trim();
                newReg.Email = txtEmail.Text.Trim();
                newReg.Phone = txtPhone.Text.Trim();
                newReg.Address = txtAddress.Text.Trim();
                newReg.Registered = "false";
                newReg.CADProgram = txtProductName.Text.Trim();
                newReg.Password = string.Empty;
                newReg.WindowsUserName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                VVSDirectUI.GblVal.SerialiseObject<VVSDirectUI.IxdeRoRegistry>(newReg, Vars.sysfilename);
            }

            VVSDirectUI.BrandLicense brl = new VVSDirectUI.BrandLicense();
            // These identifiers are read on every load, so every later route sends values from the
            // current machine.
            txtmacaddress = brl.GetMACAddress();
            txthardwareserial = brl.GetHardDiskSerial();
            // The product name is overwritten on each load, replacing anything saved or typed
            // earlier.
            txtProductName.Text = GblVal.get_CADProductNameToInstall();
            // This local shadows the field with the same value, and the key opened from it is used
            // for the rest of the method.
            string path = Vars.HKEY_CURRENT_USER_SETTINGS;
            string pass = "";
            RegistryKey masterKey = Microsoft.Win32.Registry.CurrentUser;
            masterKey = masterKey.CreateSubKey(path);
            string reg = (string)masterKey.GetValue("Registered");
            string pwd = String.Empty;

            // When Registered is absent, reg is set to empty so the ToLower call further down
            // works on a non-null string.
            if (masterKey.GetValue("Registered") == null)
            {
                pwd = (string)masterKey.GetValue("Password");
                if ((string)masterKey.GetValue("Password") == null)
                {
                    pwd = string.Empty;
                }
                reg = string.Empty;
            }

            string uname = (string)masterKey.GetValue("UserName");
            string company = (string)masterKey.GetValue("CompanyName");
            string serialkey = (string)masterKey.GetValue("SerialKey");
            string email = (string)masterKey.GetValue("Email");
            string phone = (string)masterKey.GetValue("Phone");
            string address = (string)masterKey.GetValue("Address");

            // Each saved value is copied into the form only when present, so missing entries leave
            // the text boxes unchanged.
            if (masterKey.GetValue("Email") != null)
            {
                this.txtEmail.Text = email;
            }
            if (masterKey.GetValue("Phone") != null)
            {
                this.txtPhone.Text = phone;
            }
            if (masterKey.GetValue("Address") != null)
            {
                this.txtAddress.Text = address;
            }
            if (masterKey.GetValue("UserName") != null)
            {
                this.txtUserName.Text = uname;
            }
            else
            {
                uname = string.Empty;
            }
            if (masterKey.GetValue("CompanyName") != null)
            {
                this.txtcompany.Text = company;
            }
            if (masterKey.GetValue("SerialKey") == null)
            {
                serialkey = string.Empty;
            }
            else
            {
                this.txtSerialKey.Text = serialkey;
            }

            // Offline and not yet registered: the user is warned and the button is relabelled for
            // the clipboard route. A stored "True" counts as registered because of ToLower.
            if (!IsNetworkAvailable)
            {
                if (reg.ToLower() != "true")
                {
                    MessageBox.Show("Datorn saknar internet anslutning.");
                    this.btnRegister.Content = "Kopiera till klippbordet";
                }
            }
            // The manual key entry is hidden only on a normal connection, where the key comes from
            // the service. Slow and offline modes need the user to type it.
            if (IsNetworkAvailable)
            {
                if (SlowSpeed)
                {
                    btnRegister.Content = "Instabil internet anslutning";
                    keyImage.Visibility = Visibility.Visible;
                    txtKey.Visibility = Visibility.Visible;
                    btnApply.Visibility = Visibility.Visible;

                }
                else
                {
                    keyImage.Visibility = Visibility.Collapsed;
                    txtKey.Visibility = Visibility.Collapsed;
                    btnApply.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                keyImage.Visibility = Visibility.Visible;
                txtKey.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Visible;
            }


            // This comparison is case-sensitive, unlike the one above, so only an exact "false"
            // clears the stored password.
            if ((string)masterKey.GetValue("Registered") == "false")
            {
                masterKey.SetValue("Password", string.Empty);
            }
        }

        /// <summary>
        /// Validates the untrimmed key, user name and serial. On success it clears the main
        /// window's dock panel and moves to the progress step. On failure it shows an error and
        /// Environment.Exit(0) ends the whole process.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            bool valid = passwordEntry(txtKey.Text, txtUserName.Text, txtSerialKey.Text);
            if (valid)
            {
                btnRegister.Content = Vars.vvscaption + " är registrerad";
                System.Windows.Forms.MessageBox.Show("Tack för aktivering av " + Vars.vvscaption, "Activate", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                MainWindow.getInstance().dockPanel1.Children.Clear();
                MainWindow.getInstance().LoadProgress16Sep2014();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Serienumret sitter på installationsmediet.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// The tooltip text is chosen each time it opens, from the network flag, to match the route
        /// the button will take.
        /// </summary>
        private void btnRegister_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (IsNetworkAvailable)
            {
                btnRegister.ToolTip = "När alla uppgifter är ifyllda i fälten aktiveras Registrera online.\nUppgifterna skickas och bearbetas samt att en \naktivering returneras till applikationen.";
            }
            else
            {
                btnRegister.ToolTip = "Kopierar all information i dialogen för att klistras in i ett mail";
            }
        }
    }
}
