// Stand-in for Windows' WMI (System.Management), which Mono lacks: the two classes that the code asks for, read from this machine.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace System.Management
{
    public class ManagementObject : IDisposable
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            // An unknown property gives null in this stub, whereas System.Management throws a
            // ManagementException.
            get { return properties.TryGetValue(propertyName, out object value) ? value : null; }
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class ManagementClass
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> items = new List<ManagementObject>();
            if (path == "Win32_NetworkAdapterConfiguration")
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                    string mac = string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
                    items.Add(new ManagementObject(new Dictionary<string, object>
                    {
                        { "IPEnabled", nic.OperationalStatus == OperationalStatus.Up },
                        { "MacAddress", mac }
                    }));
                }
            }
            else if (path == "Win32_DiskDrive")
            {
                string[] disks = Directory.Exists("/sys/block") ? Directory.GetDirectories("/sys/block") : new string[0];
                foreach (string disk in disks.OrderBy(d => d))
                {
                    string serialFile = new[] { Path.Combine(disk, "serial"), Path.Combine(disk, "device", "serial") }.FirstOrDefault(File.Exists);
                    if (serialFile == null) continue;
                    items.Add(new ManagementObject(new Dictionary<string, object> { { "SerialNumber", File.ReadAllText(serialFile).Trim() } }));
                }
            }
            // Any other class name gives an empty collection in this stub, whereas WMI would query
            // that class or fail on one it does not know.
            return new ManagementObjectCollection(items);
        }
    }
}
