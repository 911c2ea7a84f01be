/*
 * Prints a serial key for the length name given as the only command-line argument, trying the
 * alphanumeric lengths (LicenseLength) first and the numeric ones (LicenseNumLength) second. Any
 * other name, or any other number of arguments, prints a usage line listing the names of both
 * enums.
 */
using System;

namespace SNGenerator
{
    static class Program
    {
        static void Main(string[] args)
        {
            // With no argument or more than one, name is empty, which matches no enum member, so
            // the usage branch runs. Enum.IsDefined compares names case-sensitively.
            string name = args.Length == 1 ? args[0] : string.Empty;
            if (Enum.IsDefined(typeof(LicenseLength), name))
            {
                Console.WriteLine(LicenseGenerator.GetSerialKeyAlphaNumaric((LicenseLength)Enum.Parse(typeof(LicenseLength), name)));
            }
            else if (Enum.IsDefined(typeof(LicenseNumLength), name))
            {
                Console.WriteLine(LicenseGenerator.GetSerialKeyNumaric((LicenseNumLength)Enum.Parse(typeof(LicenseNumLength), name)));
            }
            else
            {
                Console.WriteLine("SNGenerator LENGTH, where LENGTH is one of: " + string.Join(" ", Enum.GetNames(typeof(LicenseLength))) + " " + string.Join(" ", Enum.GetNames(typeof(LicenseNumLength))));
            }
        }
    }
}
