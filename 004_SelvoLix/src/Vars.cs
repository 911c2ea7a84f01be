/*
 * Shared names and paths for the setup: the settings registry key, the folder the application runs
 * from with any trailing slash removed, and the .sys file inside that folder. For example, C:\App\
 * gives C:\App\IxdeRoVVS.sys.
 */
using System;
using VVSDirectUI;

namespace SelvoLix
{
    public static class Vars
    {
        public static string HKEY_CURRENT_USER_SETTINGS = "Software\\IxdeRoVVS\\Settings";
        /// <summary>
        /// The trailing separator is trimmed so that sysfilename, which adds its own backslash,
        /// never ends up with a doubled one.
        /// </summary>
        public static string IxdeRopath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        public static string eldirektfilename = "IxdeRoVVS";
        public static string sysfilename = IxdeRopath + "\\" + eldirektfilename + ".sys";
        public static string vvscaption = GblVal.productname;
    }
}
