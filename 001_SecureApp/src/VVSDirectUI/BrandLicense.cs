/*
 * Checks a product key by verifying it as an RSA signature, made with SHA-256, over the user name,
 * the serial key and the first readable disk serial, using only the public key held here. It also
 * reads a network adapter's MAC address through WMI. ValidateLicense calls GetHardDiskSerial
 * itself, so a key made for one machine fails where the first disk reports another serial. Any
 * failure, including malformed hex or a WMI error, is logged through GblVal.AppendLog and becomes
 * false.
 */
using System;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace VVSDirectUI
{
    public class BrandLicense
    {
        // Public half of the licence server's signing key; the private half is kept by the licence server alone.
        private const string PublicModulus = "t8EzycvePccboPzHIA/d7Lgh95dNz9Yklt6LmjVGZ+QONU6SiLLJ3BIclCkMLnpUkp/aaT0eqHdzQpqT81QwaQ==";
        /// <summary>
        /// These bytes are the big-endian exponent 65537, in the byte order that RSAParameters
        /// expects.
        /// </summary>
        private static readonly byte[] PublicExponent = { 1, 0, 1 };

        /// <summary>
        /// The product key is eight dash-separated hex groups that together make an RSA signature
        /// of the user name, the serial key and this computer's hard-disk serial.
        /// </summary>
        public bool ValidateLicense(string username, string serialkey, string pass)
        {
            try
            {
                // A null key is treated as empty, which splits into a single group and is rejected
                // on the next line.
                string[] groups = (pass ?? string.Empty).Trim().Split('-');
                string hex = string.Concat(groups);
                // Only the group count and an even total of hex digits are checked, not the width
                // of each group, so the dashes may fall anywhere.
                if (groups.Length != 8 || hex.Length % 2 != 0) return false;
                // Each pair of hex digits becomes one byte, e.g. "A7" gives 167. A non-hex digit
                // throws and ends in the catch, which gives false.
                byte[] signature = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
                // The signed text is the three values joined by '|' in UTF-8, so the signer must
                // sign exactly this form. An empty disk serial still gives "user|key|".
                byte[] data = Encoding.UTF8.GetBytes(username + "|" + serialkey + "|" + GetHardDiskSerial().Trim());
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.ImportParameters(new RSAParameters { Modulus = Convert.FromBase64String(PublicModulus), Exponent = PublicExponent });
                    // VerifyData hashes data with SHA-256 and checks the result against the
                    // signature with the public key. A signature from another key or of the wrong
                    // length gives false, either from VerifyData itself or through the catch.
                    return rsa.VerifyData(data, "SHA256", signature);
                }
            }
            catch (Exception ex)
            {
                GblVal.AppendLog("ValidateLicense " + ex.Message);
                return false;
            }
        }

        public string GetMACAddress()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string MACAddress = String.Empty;
            foreach (ManagementObject mo in moc)
            {
                // Once a MAC is found, later adapters are passed over. The result is therefore the
                // MAC of the first IP-enabled adapter in enumeration order, or empty when there is
                // none.
                if (MACAddress.Equals(string.Empty))
                {
                    if (Convert.ToBoolean(mo["IPEnabled"]) == true)
                        MACAddress = mo["MacAddress"].ToString();

                    mo.Dispose();
                }
                // Colons are stripped on every pass, e.g. "00:1A:2B:3C:4D:5E" becomes
                // "001A2B3C4D5E".
                MACAddress = MACAddress.Replace(":", string.Empty);
            }
            return MACAddress;
        }

        /// <summary>
        /// Returns the serial of the first drive whose SerialNumber can be read. A null property
        /// throws on ToString; that exception is swallowed and the next drive is tried. The result
        /// is empty when no drive has a serial.
        /// </summary>
        public string GetHardDiskSerial()
        {
            string results = "Win32_DiskDrive";
            string searchString = "SerialNumber";
            string serialNo = "";
            System.Management.ManagementClass mc = new System.Management.ManagementClass(results);
            System.Management.ManagementObjectCollection moc = mc.GetInstances();
            foreach (System.Management.ManagementObject mo in moc)
            {
                if (serialNo == "")
                {
                    try
                    {
                        serialNo = mo[searchString].ToString();
                        break;
                    }
                    catch
                    {
                    }
                }
            }
            return serialNo;
        }
    }
}
