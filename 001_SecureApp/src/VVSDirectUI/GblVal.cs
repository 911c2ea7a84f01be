/*
 * Holds process-wide state and helpers: the product name, the application folder, one shared
 * registration record, settings lookups, string encryption, a log file and binary persistence to
 * files. Encrypt and Dycrypt share the AES setup from CreateCrypt, whose key comes from
 * productname, so a text written by Encrypt reads back only while productname stays the same.
 * AppendLog swallows its own failures silently. The two serialise helpers log their failures and
 * carry on, with DeserialiseObject returning default.
 */
using System;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace VVSDirectUI
{
    public static class GblVal
    {
        public static string productname = "IxdeRo VVS LT";
        public static string baseurl;
        public static bool ThreadCompleted = false;
        public static string acadexe = string.Empty;
        /// <summary>
        /// This is the folder of the assembly that holds GblVal. AppendLog writes beside it, and
        /// callers may reassign it before logging.
        /// </summary>
        public static string AppPath = Path.GetDirectoryName(typeof(GblVal).Assembly.Location);
        public static IxdeRoRegistry IxdeRoReg = new IxdeRoRegistry();

        public static bool Is64BitOperatingSystem
        {
            get { return Environment.Is64BitOperatingSystem; }
        }

        public static string WebServiceBaseUrl()
        {
            // Gives null when the config file has no WebServiceBaseUrl key.
            return ConfigurationManager.AppSettings["WebServiceBaseUrl"];
        }

        public static string get_CADProductNameToInstall()
        {
            // CreateSubKey creates the settings key if it is missing, so a first run returns an
            // empty string instead of failing. A stored value that is not a string makes the cast
            // throw.
            using (RegistryKey theKey = Registry.CurrentUser.CreateSubKey("Software\\IxdeRoVVS\\Settings"))
            {
                return (string)theKey.GetValue("CADProgram", string.Empty);
            }
        }

        private static SymmetricAlgorithm CreateCrypt()
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                // The key is the 32-byte SHA-256 of productname, so AES runs with a 256-bit key.
                // Changing productname makes texts encrypted earlier unreadable.
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(productname));
            }
            // The IV is fixed, so Dycrypt can rebuild the same transform without anything stored
            // beside the ciphertext.
            aes.IV = new byte[16];
            return aes;
        }

        public static string Encrypt(string text)
        {
            using (SymmetricAlgorithm crypt = CreateCrypt())
            using (ICryptoTransform transform = crypt.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                // Aes uses CBC with PKCS7 padding by default. A 10-character dd-MM-yyyy date
                // therefore fills one 16-byte block and comes out as 24 Base64 characters.
                return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string Dycrypt(string text)
        {
            using (SymmetricAlgorithm crypt = CreateCrypt())
            using (ICryptoTransform transform = crypt.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(text);
                // Text that is not Base64, or was not made with this key, throws here; nothing in
                // this method catches it.
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static void AppendLog(string text)
        {
            try
            {
                // Any failure, such as a folder that cannot be written, is dropped, so logging
                // never throws to its caller.
                File.AppendAllText(Path.Combine(AppPath, "IxdeRoVVS.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }

        public static void SerialiseObject<T>(T ObjectTo, string ufilename)
        {
            try
            {
                // FileMode.Create truncates an existing file. A serialisation error after this
                // point therefore leaves the earlier contents gone, and the error is only logged.
                using (FileStream objstream = new FileStream(ufilename, FileMode.Create))
                {
                    new BinaryFormatter().Serialize(objstream, ObjectTo);
                }
            }
            catch (Exception ex)
            {
                AppendLog("Serialise Error : " + ufilename + " " + ex.Message);
            }
        }

        public static T DeserialiseObject<T>(string ufilename)
        {
            // A missing file returns default without writing to the log. Read, format and cast
            // errors are logged and also return default.
            if (!File.Exists(ufilename)) return default(T);
            try
            {
                using (FileStream objstream = new FileStream(ufilename, FileMode.Open))
                {
                    return (T)new BinaryFormatter().Deserialize(objstream);
                }
            }
            catch (Exception ex)
            {
                AppendLog("Deserialise Error : " + ufilename + " " + ex.Message);
                return default(T);
            }
        }
    }
}
