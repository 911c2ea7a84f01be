/*
 * Gives managed code access to two CAD hosts' native command, environment-variable,
 * system-variable and text-style functions through P/Invoke. Each call goes either into the host's
 * own module or into a helper library. For AutoCAD, the import is chosen at call time from
 * GblVal.Is64BitOperatingSystem and GblVal.acadexe. For the environment calls, the profile key
 * read from CADdirektVVS.in decides whether the HKCU registry is used instead of a native call.
 * For the second, sds-based host, environment variables are always read and written at one fixed
 * HKCU subkey. The class also fills UI lists: text styles from the working drawing, adding any
 * missing defaults, and linetypes and text heights from config files with built-in fallbacks. It
 * can also append the application folder to the AutoCAD support path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;

using Microsoft.Win32;

using System.IO;
using System.Xml;
using System.Data.SqlClient;
using System.Reflection;
using VVSDirectUI;

namespace iutility
{
    /// <summary>
    /// All members are static and the class keeps no state of its own, so GblVal.AppPath,
    /// GblVal.acadexe and GblVal.Is64BitOperatingSystem must be set before any method that reads
    /// them is called.
    /// </summary>
    public class DLLWraper
    {
        /// <summary>
        /// The four acedPostCommand imports bind one native function under two decorated names and
        /// two modules. The 2012 forms load acad.exe, the 2013 forms load accore.dll, and the x64
        /// forms use the decorated name of the 64-bit build. A DllImport is resolved on first call,
        /// so an absent module only matters when a branch calls it.
        /// </summary>
        [DllImport("acad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "?acedPostCommand@@YAHPB_W@Z")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedPostCommand2012(string strExpr);

        [DllImport("accore.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "?acedPostCommand@@YAHPB_W@Z")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedPostCommand2013(string strExpr);

        [DllImport("acad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "?acedPostCommand@@YAHPEB_W@Z")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedPostCommand2012x64(string strExpr);

        [DllImport("accore.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "?acedPostCommand@@YAHPEB_W@Z")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedPostCommand2013x64(string strExpr);

        /// <summary>
        /// These entries live in the 32-bit helper DLL and are the only post-command path for the
        /// sds host. The two parameterless forms take no command text, so what they send is fixed
        /// on the native side.
        /// </summary>
        [DllImport("IxdeRoVVS32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "VVSSendCommand")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int sdsPostCommand();

        [DllImport("IxdeRoVVS32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "VVSSendCommand2")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int sdsPostCommand2();

        /// <summary>
        /// Shares the C# name sdsPostCommand2 with the parameterless import above but binds a
        /// different export, VVSPostCommand. The argument count decides which one a call reaches.
        /// </summary>
        [DllImport("IxdeRoVVS32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "VVSPostCommand")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int sdsPostCommand2(string cmd);

        /// <summary>
        /// For the get-env imports, native code writes the result into the StringBuilder's buffer,
        /// so the caller must give it enough capacity beforehand. No wrapper in this class looks at
        /// the returned int.
        /// </summary>
        [DllImport("acad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acedGetEnv")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedGetEnv2012(string sym, StringBuilder var);

        [DllImport("accore.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acedGetEnv")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedGetEnv2013(string sym, StringBuilder var);

        /// <summary>
        /// The two sds_getenv imports differ only in string marshalling, ANSI versus Unicode.
        /// Invokesds_getenv reads the registry instead of calling either.
        /// </summary>
        [DllImport("icad.exe", EntryPoint = "sds_getenv", CallingConvention = CallingConvention.Cdecl, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        [SuppressUnmanagedCodeSecurity]
        private static extern int sds_getenv2012(string sym, StringBuilder var);

        [DllImport("icad.exe", EntryPoint = "sds_getenv", CallingConvention = CallingConvention.Cdecl, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        private static extern int sds_getenv2013(string sym, StringBuilder var);

        /// <summary>
        /// GetVar and SetVar are bound in the 32-bit and 64-bit helper .arx modules and in the
        /// 32-bit helper DLL. The .arx pair is used by the AutoCAD wrappers and the DLL by the sds
        /// wrappers.
        /// </summary>
        [DllImport("IxdeRoVVS32.arx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetVar")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedGetVar(string sym, StringBuilder var);

        [DllImport("IxdeRoVVS64.arx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetVar")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedGetVarx64(string sym, StringBuilder var);

        [DllImport("IxdeRoVVS32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetVar")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int sds_GetVar(string sym, StringBuilder var);

        [DllImport("acad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acedSetEnv")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedSetEnv2012(string var, string val);

        [DllImport("accore.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acedSetEnv")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedSetEnv2013(string var, string val);

        [DllImport("icad.exe", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sds_setenv")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int sds_setenv2012(string var, string val);

        [DllImport("icad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sds_setenv")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int sds_setenv2013(string var, string val);

        /// <summary>
        /// SetVar takes the value as a double, so these imports can only pass numeric values to the
        /// named variable.
        /// </summary>
        [DllImport("IxdeRoVVS32.arx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetVar")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedSetVar(string var, double val);

        [DllImport("IxdeRoVVS64.arx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetVar")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedSetVarx64(string var, double val);

        [DllImport("IxdeRoVVS32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetVar")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int sds_SetVar(string var, double val);

        /// <summary>
        /// SetTextStyle returns nothing. The style name goes in and the StringBuilder is handed
        /// over as a writable buffer, so whether it carries input, output or both is decided by the
        /// native export.
        /// </summary>
        [DllImport("IxdeRoVVS32.dll", EntryPoint = "SetTextStyle", CallingConvention = CallingConvention.Cdecl, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        [SuppressUnmanagedCodeSecurity]
        private static extern void sds_SetTextStyle(string sym, StringBuilder var);

        [DllImport("IxdeRoVVS32.arx", EntryPoint = "SetTextStyle", CallingConvention = CallingConvention.Cdecl, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        [SuppressUnmanagedCodeSecurity]
        private static extern void ads_SetTextStyle(string sym, StringBuilder var);

        [DllImport("IxdeRoVVS64.arx", EntryPoint = "SetTextStyle", CallingConvention = CallingConvention.Cdecl, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        [SuppressUnmanagedCodeSecurity]
        private static extern void ads_SetTextStylex64(string sym, StringBuilder var);

        #region AutoCAD commands

        // AutoCAD-kommando acedPostCommand, WrapperMethod
        // Dessa metoder måste finnas i versionsanpassade Wrapper-dll:er
        public static void InvokeacedPostCommand(string cmd)
        {
            // One string reaches one of four imports. For example, a 64-bit system with acadexe
            // "2012" calls acedPostCommand2012x64 in acad.exe, while any other acadexe value goes
            // to accore.dll.
            if (GblVal.Is64BitOperatingSystem)
            {
                if (GblVal.acadexe == "2012") acedPostCommand2012x64(cmd); else acedPostCommand2013x64(cmd);
            }
            else
            {
                if (GblVal.acadexe == "2012") acedPostCommand2012(cmd); else acedPostCommand2013(cmd);
            }
                
        }

        // ZWCAD-kommando sdsPostCommand
        // Dessa metoder måste finnas i versionsanpassade Wrapper-dll:er
        public static void InvokesdsPostCommand()
        {
            sdsPostCommand();
        }

        // ZWCAD-kommando sdsPostCommand2
        // Dessa metoder måste finnas i versionsanpassade Wrapper-dll:er
        public static void InvokesdsPostCommand2()
        {
            sdsPostCommand2();
        }

        // ZWCAD-kommando sdsPostCommand2(cmd)
        // Dessa metoder måste finnas i versionsanpassade Wrapper-dll:er
        public static void InvokesdsPostCommand2(string cmd)
        {
            // Calls the string overload bound to VVSPostCommand, not the parameterless
            // VVSSendCommand2.
            sdsPostCommand2(cmd);
        }

        // ------------- GETENV ------------

        // AutoCAD-kommando acedGetEnv, WrapperMethod
        // Dessa metoder måste finnas i versionsanpassade Wrapper-dll:er
        public static void InvokeacedGetEnv(string cenvariable, StringBuilder sb)
        {
            // Each Contains test calls GetACRegistryKey again, which reopens and reads
            // CADdirektVVS.in, so the file may be read up to nine times per call. A key whose
            // lowered text contains r20 through r28 sends the lookup to the registry; any other
            // key falls through to the native acedGetEnv import.
            if (GetACRegistryKey().ToLower().Contains("r20") || GetACRegistryKey().ToLower().Contains("r21") || GetACRegistryKey().ToLower().Contains("r22") ||
                GetACRegistryKey().ToLower().Contains("r23") || GetACRegistryKey().ToLower().Contains("r24") || GetACRegistryKey().ToLower().Contains("r25") ||
                GetACRegistryKey().ToLower().Contains("r26") || GetACRegistryKey().ToLower().Contains("r27") || GetACRegistryKey().ToLower().Contains("r28"))
            {
                // Unlike the native branch, which writes into sb's buffer from the start, this
                // branch appends to whatever sb already holds.
                sb.Append(acad_getenv(cenvariable));
            }
            else
            {
                // Older profile keys use the native call. acadexe "2012" picks acad.exe and every
                // other value picks accore.dll; there is no 64-bit split because both acedGetEnv
                // imports use the undecorated export name.
                if (GblVal.acadexe == "2012") acedGetEnv2012(cenvariable, sb); else acedGetEnv2013(cenvariable, sb);
            }
        }

        // AutoCAD-kommando acedGetVar, WrapperMethod
        // Dessa metoder måste finnas i versionsanpassade Wrapper-dll:er
        public static void InvokeacedGetVar(string variable, StringBuilder sb)
        {
            // Picks the 64-bit or 32-bit helper .arx by the operating-system flag. sb receives the
            // value as a native-written buffer, so its capacity must fit the result.
            if (GblVal.Is64BitOperatingSystem)
            {
                acedGetVarx64(variable, sb);
            }
            else
            {
                acedGetVar(variable, sb);
            }
        }

        // ZWCAD-kommando sds_GetVar
        // Dessa metoder måste finnas i versionsanpassade Wrapper-dll:er
        public static void Invokesds_GetVar(string variable, StringBuilder sb)
        {
            sds_GetVar(variable, sb);
        }

        // ZWCAD-kommando sds_getenv
        // Dessa metoder måste finnas i versionsanpassade Wrapper-dll:er
        public static void Invokesds_getenv(string variable, StringBuilder sb)
        {
            // A missing value yields null, and appending null leaves sb unchanged.
            sb.Append(zwcad_getenv(variable));
        }

        // -------------- SETENV ------------

        // AutoCAD-kommando acedSetEnv(Variabel, Värde), WrapperMethod
        // Dessa metoder måste finnas i versionsanpassade Wrapper-dll:er
        public static void InvokeacedSetEnv(string cenvariable, string value)
        {
            // Uses the same r20 to r28 test as InvokeacedGetEnv, so a value written here is read
            // back from the same place by that method as long as CADdirektVVS.in is unchanged
            // between the calls.
            if (GetACRegistryKey().ToLower().Contains("r20") || GetACRegistryKey().ToLower().Contains("r21") || GetACRegistryKey().ToLower().Contains("r22") ||
                GetACRegistryKey().ToLower().Contains("r23") || GetACRegistryKey().ToLower().Contains("r24") || GetACRegistryKey().ToLower().Contains("r25") ||
                GetACRegistryKey().ToLower().Contains("r26") || GetACRegistryKey().ToLower().Contains("r27") || GetACRegistryKey().ToLower().Contains("r28"))
            {
                // Writes under the profile's FixedProfile\General key in HKCU; the value is stored
                // as a registry string because value is a string.
                acad_setenv(cenvariable, value);
            }
            else
            {
                if (GblVal.acadexe == "2012") acedSetEnv2012(cenvariable, value); else acedSetEnv2013(cenvariable, value);
            } 
        }

        // ZWCAD-kommando sds_setenv(Variabel, Värde), WrapperMethod
        // Dessa metoder måste finnas i versionsanpassade Wrapper-dll:er
        public static void Invokesds_setenv(string cenvariable, string value)
        {
            // Goes straight to the registry rather than through the sds_setenv imports.
            zwcad_setenv(cenvariable, value);
        }

        // ZWCAD-kommando setenv(Variabel, Värde), WrapperMethod
        public static void zwcad_setenv(string variable, string value)
        {
            // The subkey is a fixed literal, not read from CADdirektVVS.in, so this host's
            // settings go to the same HKCU path on every call.
            string ch = @"Software\ZWSOFT\ZWCAD\2015\en-US\Settings\UserConfig\Config";
            WriteValue(Registry.CurrentUser, ch, variable, value);
        }

        // ZWCAD-kommando getenv(Variabel), WrapperMethod
        public static string zwcad_getenv(string variable)
        {
            // Reads from the same fixed subkey that zwcad_setenv writes, returning null when the
            // key or value is absent.
            string ch = @"Software\ZWSOFT\ZWCAD\2015\en-US\Settings\UserConfig\Config";
            return ReadValue(Registry.CurrentUser, ch, variable);
        }

        // Hämta aktuell version för AutoCAD som registreras i fixed profile.
        public static string GetACRegistryKey()
        {
            // The path is built from GblVal.AppPath. Opening the file sits outside the try, so an
            // error opening it propagates to the caller instead of showing the message box.
            using (StreamReader sr = new StreamReader(GblVal.AppPath + @"\CADdirektVVS.in"))
            {
                string s;
                // Only the first line is used, because the loop body returns on its first pass.
                // The loop only lets an empty file reach the final return of an empty string.
                while ((s = sr.ReadLine()) != null)
                {
                    try
                    {
                        // Takes the text after the last dollar sign: a line "X$Software\Foo\R24.0"
                        // yields "Software\Foo\R24.0". A line with no dollar sign comes back
                        // whole. Trim applies to the whole line, so spaces next to a dollar sign
                        // stay in the result.
                        return s.Trim().Split('$').Last();
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show("Error : " + ex.Message, "IxdeRo VVS", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return string.Empty;
                    }
                }
            }
            return string.Empty;
        }

        // AutoCAD-kommando setenv(Variabel, Värde), WrapperMethod
        public static void acad_setenv(string variable, string value)
        {
            // Builds the HKCU subkey from the profile key: "Software\Foo\R24.0" becomes
            // "Software\Foo\R24.0\FixedProfile\General".
            string ac = GetACRegistryKey() + @"\FixedProfile\General";
            WriteValue(Registry.CurrentUser, ac, variable, value);
        }

        // AutoCAD-kommando getenv(Variabel), WrapperMethod
        public static string acad_getenv(string variable)
        {
            // Uses the same subkey as acad_setenv, so a value written there is read back here.
            string ac = GetACRegistryKey() + @"\FixedProfile\General";
            return ReadValue(Registry.CurrentUser, ac, variable);
        }

        // reading reg values
        public static string ReadValue(RegistryKey regGroup, string subKey, string keyName)
        {
            // The subkey is opened read-only and closed once the value is read.
            RegistryKey s = regGroup.OpenSubKey(subKey);
            // A missing subkey gives null without creating it, unlike WriteValue, which creates
            // it.
            if (s == null)
            {
                return null;
            }
            try
            {
                // GetValue yields null for a missing name, and ToString on that throws, which the
                // catch turns into null. A non-string value such as a DWORD comes back as its
                // ToString text.
                return s.GetValue(keyName).ToString();
            }
            catch
            {
                return null;
            }
            finally
            {
                // Closes the key on both the value path and the exception path.
                s.Close();
            }
        }

        // write reg values
        public static void WriteValue(RegistryKey regGroup, string subKey, string KeyName, object Value)
        {
            // CreateSubKey opens the subkey for writing and creates it and any missing parents
            // first, so a write does not depend on the host having made its profile key.
            RegistryKey key = regGroup.CreateSubKey(subKey);
            if (key == null)
            {
                return;
            }
            try
            {
                // SetValue picks the registry type from Value's runtime type, so a string becomes
                // a string value. Any failure, such as lacking write permission, is swallowed and
                // the caller gets no signal.
                key.SetValue(KeyName, Value);
                key.Close();
            }
            catch
            {
            }
        }

        // AutoCAD-kommando acedSetVar, WrapperMethod
        // Dessa metoder måste finnas i versionsanpassade Wrapper-dll:er
        public static void InvokeacedSetVar(string variable, double value)
        {
            // Same operating-system choice as InvokeacedGetVar, between the 64-bit and 32-bit
            // helper .arx.
            if (GblVal.Is64BitOperatingSystem)
            {
                acedSetVarx64(variable, value);
            }
            else
            {
                acedSetVar(variable, value);
            }
        }

        // ZWCAD-kommando sds_SetVar
        // Dessa metoder måste finnas i versionsanpassade Wrapper-dll:er
        public static void Invokesds_SetVar(string variable, double value)
        {
            sds_SetVar(variable, value);
        }
        #endregion

        // set text style
        public static void Invokeads_SetTextStyle(string style, StringBuilder sb)
        {
            // Chooses the 64-bit or 32-bit helper .arx by the operating-system flag; the sds
            // variant below always uses the 32-bit DLL.
            if (GblVal.Is64BitOperatingSystem)
            {
                ads_SetTextStylex64(style, sb);
            }
            else
            {
                ads_SetTextStyle(style, sb);
            }
            
        }

        // set text style
        public static void Invokesds_SetTextStyle(string style, StringBuilder sb)
        {
            sds_SetTextStyle(style, sb);
        }

        // get textstyles
        public static List<string> GetTextStyleList()
        {
            // Both reads and writes the working drawing: it lists the style names, creates Arial,
            // Isocp and Isocp2 if missing, and commits. Calling it can therefore change the open
            // drawing.
            List<string> objTextStyleList = new List<string>();

            // Works on whichever database is currently the working database, not on a drawing
            // passed in.
            Database db = HostApplicationServices.WorkingDatabase;

            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // The table is opened for read first; UpgradeOpen below switches it to write only
                // when a style has to be added.
                SymbolTable textstyleTable = (SymbolTable)trans.GetObject(db.TextStyleTableId, OpenMode.ForRead);

                foreach (ObjectId oId in textstyleTable)
                {
                    TextStyleTableRecord tsRecord = (TextStyleTableRecord)trans.GetObject(oId, OpenMode.ForRead);

                    // Records with a null or empty name are left out of the list.
                    if (tsRecord.Name != null && tsRecord.Name != string.Empty)
                        objTextStyleList.Add(tsRecord.Name);
                }

                // The test lowers each name, so a drawing with "ARIAL" counts as having Arial and
                // no second record is made.
                if (objTextStyleList.Where(s => s.ToLower() == "arial").ToArray().Length == 0)
                {
                    textstyleTable.UpgradeOpen();

                    // The record is added to the table before its size and font are set and before
                    // it is registered with the transaction. AddNewlyCreatedDBObject ties it to
                    // the transaction, so Commit keeps it and an abort discards it.
                    TextStyleTableRecord tsRecord = new TextStyleTableRecord();
                    tsRecord.Name = "Arial";
                    textstyleTable.Add(tsRecord);
                    // A size of 0 leaves the height unfixed, so each text using the style sets its
                    // own height.
                    tsRecord.TextSize = 0;
                    tsRecord.FileName = "arial.ttf";

                    // Created names go to the end of the returned list, after the names already in
                    // the drawing.
                    objTextStyleList.Add(tsRecord.Name);
                    trans.AddNewlyCreatedDBObject(tsRecord, true);
                }

                if (objTextStyleList.Where(s => s.ToLower() == "isocp").ToArray().Length == 0)
                {
                    textstyleTable.UpgradeOpen();

                    TextStyleTableRecord tsRecord = new TextStyleTableRecord();
                    tsRecord.Name = "Isocp";
                    textstyleTable.Add(tsRecord);
                    tsRecord.TextSize = 0;
                    // Unlike Arial, which points at a TrueType file, the two Isocp styles point at
                    // shape files.
                    tsRecord.FileName = "isocp.shx";

                    objTextStyleList.Add(tsRecord.Name);
                    trans.AddNewlyCreatedDBObject(tsRecord, true);
                }

                if (objTextStyleList.Where(s => s.ToLower() == "isocp2").ToArray().Length == 0)
                {
                    textstyleTable.UpgradeOpen();

                    TextStyleTableRecord tsRecord = new TextStyleTableRecord();
                    tsRecord.Name = "Isocp2";
                    textstyleTable.Add(tsRecord);
                    tsRecord.TextSize = 0;
                    tsRecord.FileName = "isocp2.shx";

                    objTextStyleList.Add(tsRecord.Name);
                    trans.AddNewlyCreatedDBObject(tsRecord, true);
                }

                // Commit keeps the added styles; disposing the transaction without it would undo
                // them.
                trans.Commit();
            }

            return objTextStyleList;
        }

        public static List<string> GetLineTypeList()
        {
            // lägg alla linjetyper hårdkodat som default ifall .xml file har tagits bort
            List<string> objLineTypeList = new List<string>();

            try
            {
                // Any exception while loading or reading the file, such as a missing file or
                // malformed XML, sends control to the built-in list below. A well-formed file with
                // no LineType elements returns an empty list instead.
                XmlDocument doc = new XmlDocument();
                // The file lists names in LineType elements; their inner XML is taken as-is, so an
                // entity such as &amp; stays escaped.
                doc.Load(GblVal.AppPath + @"\CADdirektVVSLIN.config");
                XmlNodeList nodeList = doc.GetElementsByTagName("LineType");
                // Names keep file order, and duplicates are kept.
                objLineTypeList = nodeList.Cast<XmlNode>().Select(n => n.InnerXml).ToList();
            }
            catch (System.Exception)
            {
                // The built-in document uses the same LineType layout as the file, so both paths
                // build the list the same way.
                XmlDocument doc = new XmlDocument();
                string xmlString = @"<configuration><LineTypes><LineType>ByLayer</LineType><LineType>ByBlock</LineType><LineType>CONTINUOUS</LineType><LineType>CADVENT_ABOVE_FLOOR</LineType><LineType>CADVENT_BELOW_FLOOR</LineType><LineType>CADVENT_CENTERLINE</LineType><LineType>CADVENT_CONTINUOUS</LineType><LineType>CADVENT_HIDDEN</LineType><LineType>CADVENT_INSULATION</LineType><LineType>CADVENT_LINING</LineType><LineType>ACAD_ISO02W100</LineType><LineType>ACAD_ISO03W100</LineType><LineType>ACAD_ISO04W100</LineType><LineType>ACAD_ISO05W100</LineType><LineType>ACAD_ISO06W100</LineType><LineType>ACAD_ISO07W100</LineType><LineType>ACAD_ISO08W100</LineType><LineType>ACAD_ISO09W100</LineType><LineType>ACAD_ISO10W100</LineType><LineType>ACAD_ISO11W100</LineType><LineType>ACAD_ISO12W100</LineType><LineType>ACAD_ISO13W100</LineType><LineType>ACAD_ISO14W100</LineType><LineType>ACAD_ISO15W100</LineType><LineType>BATTING</LineType><LineType>BORDER</LineType><LineType>BORDER2</LineType><LineType>BORDERX2</LineType><LineType>CENTER</LineType><LineType>CENTER2</LineType><LineType>CENTERX2</LineType><LineType>DASHDOT</LineType><LineType>DASHDOT2</LineType><LineType>DASHDOTX2</LineType><LineType>DASHED</LineType><LineType>DASHED2</LineType><LineType>DASHEDX2</LineType><LineType>DIVIDE</LineType><LineType>DIVIDE2</LineType><LineType>DIVIDEX2</LineType><LineType>DOT</LineType><LineType>DOT2</LineType><LineType>DOTX2</LineType><LineType>FENCELINE1</LineType><LineType>FENCELINE2</LineType><LineType>GAS_LINE</LineType><LineType>HIDDEN</LineType><LineType>HIDDEN2</LineType><LineType>HIDDENX2</LineType><LineType>HOT_WATER_SUPPLY</LineType><LineType>PHANTOM</LineType><LineType>PHANTOM2</LineType><LineType>PHANTOMX2</LineType><LineType>TRACKS</LineType><LineType>ZIGZAG</LineType><LineType>POINTHS_DASHED</LineType><LineType>POINTHS_KV</LineType><LineType>POINTHS_SPV</LineType><LineType>POINTHS_TRI</LineType><LineType>POINTHP_VVS6</LineType><LineType>POINTHP_2V-CENT</LineType><LineType>POINTHP_2V-DOUBLEDOT</LineType><LineType>POINTHP_2V-DASH</LineType><LineType>POINTV_DASHED</LineType><LineType>POINTV_CENTERLINE</LineType><LineType>POINTV_DOUBLEDOT2</LineType><LineType>POINTV_DASHDOT</LineType><LineType>POINTHP_2V-CONTINUOUS</LineType><LineType>POINTHP_V-OLJE</LineType><LineType>POINTHP_V-TRI</LineType><LineType>POINTV_2V-DASH</LineType><LineType>POINTV_DOUBLEDOT</LineType><LineType>POINTV_V-DOUBLEDOT</LineType><LineType>POINTHP_VVS4</LineType><LineType>POINTHP_VVS5</LineType><LineType>HD-ACH-1</LineType><LineType>HD-ACH-2</LineType><LineType>HD-ACV-1</LineType><LineType>HD-ACV-2</LineType><LineType>HD-BCH-1</LineType><LineType>HD-BCH-2</LineType><LineType>HD-CENTER</LineType><LineType>HD-CONT</LineType><LineType>HD-DDD-1</LineType><LineType>HD-DDD-2</LineType><LineType>HD-DDDD-1</LineType><LineType>HD-DDDD-2</LineType><LineType>HD-DDTD-1</LineType><LineType>HD-DDTD-2</LineType><LineType>HD-TD-1</LineType><LineType>HD-TD-2</LineType><LineType>VVS1</LineType><LineType>VVS2</LineType><LineType>VVS3</LineType><LineType>VVS4</LineType><LineType>VVS5</LineType><LineType>VVS6</LineType><LineType>VVS7</LineType><LineType>VVS8</LineType><LineType>CADVENT_ABOVE_CUT</LineType><LineType>POINTHP_V-G</LineType><LineType>POINTHP_VVS2</LineType><LineType>POINTHP_VVS3</LineType><LineType>POINTHP_VVS7</LineType><LineType>POINTHP_VVS8</LineType><LineType>POINTV_V-CENT</LineType><LineType>DASHDOT1</LineType><LineType>DASHDOT3</LineType><LineType>DASHDOT4</LineType><LineType>DASHED_2</LineType><LineType>DASHED_3</LineType><LineType>DASHED_4</LineType><LineType>DASHED_1</LineType><LineType>DemolishLine1</LineType><LineType>BD-E</LineType><LineType>BD-EI</LineType><LineType>BD-EW</LineType><LineType>BD-R</LineType><LineType>BD-RE</LineType><LineType>BD-REI</LineType><LineType>BD-E120</LineType><LineType>BD-E15</LineType><LineType>BD-E180</LineType><LineType>BD-E240</LineType><LineType>BD-E30</LineType><LineType>BD-E360</LineType><LineType>BD-E45</LineType><LineType>BD-E60</LineType><LineType>BD-E90</LineType><LineType>BD-EI120</LineType><LineType>BD-EI15</LineType><LineType>BD-EI180</LineType><LineType>BD-EI240</LineType><LineType>BD-EI30</LineType><LineType>BD-EI360</LineType><LineType>BD-EI45</LineType><LineType>BD-EI60</LineType><LineType>BD-EI90</LineType><LineType>BD-EW120</LineType><LineType>BD-EW15</LineType><LineType>BD-EW180</LineType><LineType>BD-EW240</LineType><LineType>BD-EW30</LineType><LineType>BD-EW360</LineType><LineType>BD-EW45</LineType><LineType>BD-EW60</LineType><LineType>BD-EW90</LineType><LineType>BD-R120</LineType><LineType>BD-R15</LineType><LineType>BD-R180</LineType><LineType>BD-R240</LineType><LineType>BD-R30</LineType><LineType>BD-R360</LineType><LineType>BD-R45</LineType><LineType>BD-R60</LineType><LineType>BD-R90</LineType><LineType>BD-RE120</LineType><LineType>BD-RE15</LineType><LineType>BD-RE180</LineType><LineType>BD-RE240</LineType><LineType>BD-RE30</LineType><LineType>BD-RE360</LineType><LineType>BD-RE45</LineType><LineType>BD-RE60</LineType><LineType>BD-RE90</LineType><LineType>BD-REI120</LineType><LineType>BD-REI15</LineType><LineType>BD-REI180</LineType><LineType>BD-REI240</LineType><LineType>BD-REI30</LineType><LineType>BD-REI360</LineType><LineType>BD-REI45</LineType><LineType>BD-REI60</LineType><LineType>BD-REI90</LineType></LineTypes></configuration>";
                doc.LoadXml(xmlString);
                XmlNodeList nodeList = doc.GetElementsByTagName("LineType");
                objLineTypeList = nodeList.Cast<XmlNode>().Select(n => n.InnerXml).ToList();
            }

            // The list holds names only; nothing here checks them against the linetypes loaded in
            // the drawing.
            return objLineTypeList;
        }
        
        // get linetypes
        public static List<string> GetLineTypeList_OLD()
        {
            // Reads names from the working drawing's linetype table instead of a config file;
            // unlike GetTextStyleList it never adds records.
            List<string> objLineTypeList = new List<string>();

            Database db = HostApplicationServices.WorkingDatabase;

            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                SymbolTable linetypeTable = (SymbolTable)trans.GetObject(db.LinetypeTableId, OpenMode.ForRead);

                foreach (ObjectId oId in linetypeTable)
                {
                    LinetypeTableRecord ltRecord = (LinetypeTableRecord)trans.GetObject(oId, OpenMode.ForRead);

                    if (ltRecord.Name != null && ltRecord.Name != string.Empty)
                        objLineTypeList.Add(ltRecord.Name);
                }
                // Commit ends a transaction that changed nothing.
                trans.Commit();
            }

            return objLineTypeList;
        }

        public static bool AddSupportPath()
        {
            try
            {
                // AcadApplication is typed as object, so the overload below reaches its members
                // through reflection.
                object acad = Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication;

                return AddSupportPath(acad);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Error AddSupportPath() " + ex.Message + " " + ex.StackTrace);
                return false;
            }
        }

        private static bool AddSupportPath(Object acadObject)
        {
            try
            {
                // Walks Preferences, then Files, then SupportPath by late-bound property gets, so
                // no interop types are needed at compile time.
                Object preferences = acadObject.GetType().InvokeMember("Preferences", BindingFlags.GetProperty, null, acadObject, null);
                Object files = preferences.GetType().InvokeMember("Files", BindingFlags.GetProperty, null, preferences, null);
                string SupportPath = (string)files.GetType().InvokeMember("SupportPath", BindingFlags.GetProperty, null, files, null);
                // The test is a case-sensitive substring match on the whole semicolon-separated
                // string. With AppPath "C:\App", an entry "C:\App\Sub" also counts as present and
                // nothing is added.
                if (SupportPath.Contains(GblVal.AppPath)) return true; //folder is already on support path
                // For example, "C:\a;C:\b" becomes "C:\a;C:\b;C:\App", so the new folder comes
                // after every existing entry.
                SupportPath = SupportPath + ";" + GblVal.AppPath;

                // The whole string is written back through the same Files object, so every entry
                // read earlier is kept as it was.
                files.GetType().InvokeMember("SupportPath", BindingFlags.SetProperty, null, files, new object[] { SupportPath });
                return true;
            }
            catch (System.Exception ex)
            {
                // A failure in any reflective call shows the message with its stack trace and
                // returns false.
                System.Windows.Forms.MessageBox.Show("Error AddSupportPath(object) " + ex.Message + " " + ex.StackTrace);
                return false;
            }
        }

        #region used in DutData

        /// <summary>
        /// Builds a map from display text to height string, read from CADdirektVVSLTLine.config or,
        /// when reading fails, from a built-in list.
        /// </summary>
        public static DataMap GetTexHeightList()
        {
            DataMap objTextHeightMap = new DataMap();

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(GblVal.AppPath + @"\CADdirektVVSLTLine.config");

                XmlNodeList nodeList = doc.GetElementsByTagName("TextHeight");

                foreach (XmlNode node in nodeList)
                {
                    // A TextHeight element without a DisplayText attribute throws here and sends
                    // control to the catch. Entries stored before that stay in the map, and the
                    // built-in entries are then written into the same map.
                    objTextHeightMap[node.Attributes["DisplayText"].Value] = node.InnerXml;
                }
            }
            catch (System.Exception)
            {
                XmlDocument doc = new XmlDocument();
                // Each key is the display text and each value the inner text: "Texthöjd 2,5 mm"
                // maps to "2.5". The labels use a comma while the values use a dot.
                string xmlString = @"<configuration><TextHeights><TextHeight DisplayText=""Texthöjd 1,8 mm"">1.8</TextHeight><TextHeight DisplayText=""Texthöjd 2,5 mm"">2.5</TextHeight><TextHeight DisplayText=""Texthöjd 3,0 mm"">3</TextHeight><TextHeight DisplayText=""Texthöjd 3,5 mm"">3.5</TextHeight><TextHeight DisplayText=""Texthöjd 5,0 mm"">5</TextHeight><TextHeight DisplayText=""Texthöjd 7,0 mm"">7</TextHeight><TextHeight DisplayText=""Texthöjd 10,0 mm"">10</TextHeight></TextHeights></configuration>";
                doc.LoadXml(xmlString);
                XmlNodeList nodeList = doc.GetElementsByTagName("TextHeight");
                foreach (XmlNode node in nodeList)
                {
                    objTextHeightMap[node.Attributes["DisplayText"].Value] = node.InnerXml;
                }
            }

            // Heights are returned as strings; converting them to numbers is left to the caller.
            return objTextHeightMap;
        }

        #endregion
    }
}
