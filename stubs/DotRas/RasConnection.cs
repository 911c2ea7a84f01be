// Stand-in for DotRas (Windows' dial-up connections): the machine's point-to-point interfaces that are up.
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace DotRas
{
    public enum RasConnectionState
    {
        Disconnected,
        Connected
    }

    public class RasConnectionStatus
    {
        public RasConnectionState ConnectionState { get; internal set; }
    }

    public class RasConnection
    {
        private readonly NetworkInterface nic;

        private RasConnection(NetworkInterface nic)
        {
            this.nic = nic;
        }

        public string EntryName
        {
            // Here EntryName is the network interface's name, not a phonebook entry name as in
            // DotRas.
            get { return nic.Name; }
        }

        public static IEnumerable<RasConnection> GetActiveConnections()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType == NetworkInterfaceType.Ppp && n.OperationalStatus == OperationalStatus.Up)
                .Select(n => new RasConnection(n)).ToList();
        }

        public RasConnectionStatus GetConnectionStatus()
        {
            return new RasConnectionStatus { ConnectionState = nic.OperationalStatus == OperationalStatus.Up ? RasConnectionState.Connected : RasConnectionState.Disconnected };
        }
    }
}
