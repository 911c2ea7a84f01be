/*
 * A data contract of strings describing an installation: product, hardware serial, MAC address,
 * serial key, user and contact details, version and auth code. DataContractSerializer writes each
 * [DataMember] as an element named after its property, so the serial key travels as a SerialKey
 * element.
 */
using System.Runtime.Serialization;

namespace VVSdirektUI
{
    [DataContract]
    public class direktdata
    {
        [DataMember] public string ProductName { get; set; }
        [DataMember] public string HardwareSerial { get; set; }
        [DataMember] public string SerialKey { get; set; }
        [DataMember] public string MACAddress { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public string ApplicationCode { get; set; }
        [DataMember] public string CompanyName { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string Phone { get; set; }
        [DataMember] public string Address { get; set; }
        [DataMember] public string Version { get; set; }
        [DataMember] public string AuthCode { get; set; }
    }
}
