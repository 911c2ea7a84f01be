/*
 * Tracks license registration and trial periods in values under a per-product key in
 * HKEY_CURRENT_USER, whose path is held in globalPath. Algorithm or TransferAlgorithm set that
 * path first, and the private helpers then read and write the same key, each reopening it with
 * CreateSubKey, which also creates it when absent. Dates are stored through GblVal.Encrypt and
 * read back through GblVal.Dycrypt, and the three-year check also keeps the cached IxdeRoReg
 * object in step with the registry. BrandLicense.ValidateLicense decides whether a license is
 * valid.
 */
using System;
using System.Management;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace VVSDirectUI
{
    public class Secure
    {
        /// <summary>
        /// Subkey path relative to HKEY_CURRENT_USER. Every private method opens this path, so it
        /// must be set before they run.
        /// </summary>
        public string globalPath;

        private void firstTime()
        {
            RegistryKey result = Registry.CurrentUser;
            result = result.CreateSubKey(globalPath);

            // Both values start as today's date, so the first trial check sees zero elapsed days
            // and zero idle days.
            string today = DateTime.Now.ToShortDateString();
            result.SetValue("Install", GblVal.Encrypt(today));
            result.SetValue("Use", GblVal.Encrypt(today));
        }


        private string checkfirstDate()
        {
            RegistryKey result = Registry.CurrentUser;
            result = result.CreateSubKey(globalPath);

            string fday = (string)result.GetValue("Install");
            // Returns the marker "First" when no install date has been recorded; otherwise it
            // returns the decrypted date text.
            string firstDay;
            if (result.GetValue("Install") != null)
            {
                firstDay = GblVal.Dycrypt(fday);
            }
            else
            {
                firstDay = "First";
            }
            return firstDay;
        }

        private bool checkPassword(string pass)
        {
            RegistryKey result = Registry.CurrentUser;
            result = result.CreateSubKey(globalPath);

            // A missing user name or serial key becomes an empty string, so ValidateLicense always
            // receives non-null values along with the given password.
            string username = (string)result.GetValue("UserName");
            string serialkey = (string)result.GetValue("SerialKey");
            if (result.GetValue("UserName") == null)
            {
                username = string.Empty;
            }
            if (result.GetValue("SerialKey") == null)
            {
                serialkey = string.Empty;
            }

            BrandLicense lic = new BrandLicense();
            bool result2 = lic.ValidateLicense(username, serialkey, pass);
            return result2;
        }


        public string GetPassword(string regpath)
        {
            RegistryKey result = Registry.CurrentUser;
            result = result.CreateSubKey(regpath);

            // Reads from regpath rather than globalPath, so it works before the path is set. A
            // missing value gives an empty string.
            string temp = (string)result.GetValue("Password");
            string pass;
            if (temp != null)
            {
                pass = temp;
            }
            else
            {
                pass = string.Empty;
            }

            return pass;
        }



        public string dayDifPutPresent_3year()
        {
            // Formatting today as dd-MM-yyyy and parsing it back drops the time of day.
            // Differences then count whole days, in the same fixed format used for the stored
            // dates.
            string strToday = DateTime.Now.ToString("dd-MM-yyyy");
            GblVal.AppendLog("string today = " + strToday);
            DateTime today = DateTime.ParseExact(strToday, "dd-MM-yyyy", CultureInfo.InvariantCulture);

            RegistryKey result = Registry.CurrentUser;
            result = result.CreateSubKey(globalPath);

            // Uses the date already loaded into IxdeRoReg, and reads the registry only when that
            // date is null or empty.
            if (GblVal.IxdeRoReg.RegisteredDate == null || GblVal.IxdeRoReg.RegisteredDate == string.Empty)
            {
                GblVal.IxdeRoReg.RegisteredDate = (string)result.GetValue("RegisteredDate");
            }
            string reginstallDateCrypt = GblVal.IxdeRoReg.RegisteredDate;
            GblVal.AppendLog("string registered = " + reginstallDateCrypt);
            DateTime reginstalldate = DateTime.ParseExact(GblVal.Dycrypt(reginstallDateCrypt), "dd-MM-yyyy", CultureInfo.InvariantCulture);
             
            TimeSpan transinstallDate = today.Subtract(reginstalldate);
            int numInstallDays = (int)transinstallDate.TotalDays;

            string useDate = (string)result.GetValue("Use");
            GblVal.AppendLog("string Use = " + useDate);
            DateTime lastuseDate = DateTime.ParseExact(GblVal.Dycrypt(useDate), "dd-MM-yyyy", CultureInfo.InvariantCulture);
            TimeSpan transUse = today.Subtract(lastuseDate);
            int numUse = (int)transUse.TotalDays;

            // The use date is overwritten with today before the result is decided, even when
            // "Error" or "Expired" follows, so the next call compares against this run.
            result.SetValue("Use", GblVal.Encrypt(strToday));
            GblVal.IxdeRoReg.Use = GblVal.Encrypt(strToday);

            useDate = (string)result.GetValue("Use");
            GblVal.AppendLog("after save use value in registry = " + useDate + ", value in sysfile = " + GblVal.IxdeRoReg.Use);

            if (GblVal.IxdeRoReg.TotalDays == null || GblVal.IxdeRoReg.TotalDays == string.Empty)
            {
                GblVal.IxdeRoReg.TotalDays = (string)result.GetValue("TotalDays");
            }

            // Convert.ToInt32 returns 0 for a null string, so a missing TotalDays leaves only the
            // 30-day grace period.
            int totaltrialdays = Convert.ToInt32(GblVal.IxdeRoReg.TotalDays);

            // A last-use date in the future or a registration date in the future gives "Error".
            // Otherwise the allowance is TotalDays plus 30. With TotalDays 365 and registration
            // 100 days ago, the method returns "295". Past 395 days it stores the negative
            // remainder as DaysLeft and returns "Expired".
            if (numUse >= 0)
            {
                if (numInstallDays < 0) return "Error";
                else if (numInstallDays >= 0 && numInstallDays <= totaltrialdays + 30) return Convert.ToString(totaltrialdays + 30 - numInstallDays);
                else
                {
                    GblVal.IxdeRoReg.DaysLeft = Convert.ToString(totaltrialdays + 30 - numInstallDays);
                    result.SetValue("DaysLeft", Convert.ToString(totaltrialdays + 30 - numInstallDays));
                    return "Expired";
                }
            }
            else
            {
                return "Error";
            }
        }

        private string dayDifPutPresent()
        {
            string strToday;
            // Dates here use the current culture's short date format, the same format firstTime
            // writes, both for storing and for parsing.
            strToday = DateTime.Now.ToShortDateString();
            DateTime today = Convert.ToDateTime(strToday);

            RegistryKey result = Registry.CurrentUser;
            result = result.CreateSubKey(globalPath);

            string reginstallDateCrypt = (string)result.GetValue("Install");
            DateTime reginstalldate = Convert.ToDateTime(GblVal.Dycrypt(reginstallDateCrypt));
            TimeSpan transinstallDate = today.Subtract(reginstalldate);
            int numInstallDays = (int)transinstallDate.TotalDays;

            string useDate = (string)result.GetValue("Use");
            DateTime lastuseDate = Convert.ToDateTime(GblVal.Dycrypt(useDate));
            TimeSpan transUse = today.Subtract(lastuseDate);
            int numUse = (int)transUse.TotalDays;

            result.SetValue("Use", GblVal.Encrypt(strToday));

            // Same rules as the three-year check, but with a fixed 30-day window and no stored
            // days-left value: 12 days after install the method returns "18".
            if (numUse >= 0)
            {
                if (numInstallDays < 0) return "Error";
                else if (numInstallDays >= 0 && numInstallDays <= 30) return Convert.ToString(30 - numInstallDays);
                else
                {
                    return "Expired";
                }
            }
            else
            {
                return "Error";
            }
        }

        private void blackList()
        {
            RegistryKey result = Registry.CurrentUser;
            result = result.CreateSubKey(globalPath);
            result.SetValue("Black", GblVal.Encrypt("True"));
        }

        private bool blackListCheck()
        {
            RegistryKey result = Registry.CurrentUser;
            result = result.CreateSubKey(globalPath);

            string blackListvalue = (string)result.GetValue("Black");
            // Any value under "Black" counts, whatever its content; the stored value itself is
            // never compared.
            return result.GetValue("Black") != null;
        }


        public bool Algorithm(string appPassword, string pass, ShowLTRegistrera showltreg)
        {
            // Sets the key path that checkPassword and the other helpers use, so this assignment
            // must come before them.
            globalPath = pass;
            RegistryKey result = Registry.CurrentUser;
            result = result.CreateSubKey(globalPath);
            bool res10 = checkPassword(appPassword);

            // Records the validation outcome as "true" or "false" under "Registered". The method
            // returns true in both cases, so callers learn the outcome only from that stored
            // value.
            if (res10)
            {
                result.SetValue("Registered", "true");
                return true;
            }
            else
            {
                result.SetValue("Registered", "false");
                return true;
            }
        }

        internal bool TransferAlgorithm(string pass, string productname, string oldproductname, string filename)
        {
            globalPath = pass;
            RegistryKey result = Registry.CurrentUser;
            result = result.CreateSubKey(globalPath);

            // Values are read from and written back to the same key, so only CADProgram and
            // Registered actually change in the registry.
            string username = (string)result.GetValue("UserName");
            string companyname = (string)result.GetValue("CompanyName");
            string serialkey = (string)result.GetValue("SerialKey");
            string email = (string)result.GetValue("Email");
            string phone = (string)result.GetValue("Phone");
            string address = (string)result.GetValue("Address");
            string isRegistered = (string)result.GetValue("Registered");

            if (result != null)
            {
                result.SetValue("UserName", username);
                result.SetValue("SerialKey", serialkey);
                result.SetValue("Email", email);
                result.SetValue("Phone", phone);
                result.SetValue("Address", address);
                result.SetValue("CADProgram", productname);
                result.SetValue("Registered", "true");

                // Copies the same user details into the IxdeRoRegistry object read from filename,
                // adds the current domain and Windows user name, and writes the object back to
                // that file.
                IxdeRoRegistry temp = GblVal.DeserialiseObject<IxdeRoRegistry>(filename);
                if (temp != null)
                {
                    temp.UserName = username;
                    temp.SerialKey = serialkey;
                    temp.Email = email;
                    temp.Phone = phone;
                    temp.Address = address;
                    temp.CADProgram = productname;
                    temp.Registered = "true";
                    temp.WindowsUserName = Environment.UserDomainName + "\\" + Environment.UserName;
                }
                GblVal.SerialiseObject<IxdeRoRegistry>(temp, filename);
            }

            return true;
        }


        private bool passwordEntry(string pass, string username, string serialkey, string email, string phone, string address, string productname)
        {

            BrandLicense lic = new BrandLicense();
            RegistryKey result = Registry.CurrentUser;
            result = result.CreateSubKey(globalPath);

            bool result2;
            // Unlike checkPassword, this validates the values passed in rather than the stored
            // ones, and records the outcome under "Registered" in the key at globalPath.
            if (lic.ValidateLicense(username, serialkey, pass))
            {
                result.SetValue("Registered", "true");
                result2 = true;
            }
            else
            {
                result.SetValue("Registered", "false");
                result2 = false;
            }
            return result2;
        }

    }
}
