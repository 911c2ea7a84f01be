/*
 * A serializable record of one installation's registration: user and contact details, serial key,
 * CAD program, registration state and trial-period counters, all kept as strings. Being
 * [Serializable] lets the BinaryFormatter helpers in GblVal write and read it, and GblVal holds
 * one shared instance.
 */
using System;

namespace VVSDirectUI
{
    [Serializable]
    public class IxdeRoRegistry
    {
        public string UserName { get; set; }
        public string CompanyName { get; set; }
        public string SerialKey { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string CADProgram { get; set; }
        public string Registered { get; set; }
        public string Password { get; set; }
        public string Black { get; set; }
        public string WindowsUserName { get; set; }
        public string RegisteredDate { get; set; }
        public string Use { get; set; }
        public string TotalDays { get; set; }
        public string DaysLeft { get; set; }
    }
}
