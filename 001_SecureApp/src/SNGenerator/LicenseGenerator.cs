/*
 * Produces license serial keys in two forms. The alphanumeric path takes the hex digits of a fresh
 * GUID, upper-cases a prefix and passes it to AppendSpecifiedStr, which splits it into
 * dash-separated groups of four. The numeric path turns eight cryptographically random bytes into
 * a fraction and scales it to the requested number of decimal digits. Both methods are stateless
 * and can be called in any order.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SNGenerator
{
    /// <summary>
    /// Generates Unique Long Keys for your License
    /// </summary>
    static class LicenseGenerator
    {
        /// <summary>
        /// Appends the specified string into the provided Character Array
        /// </summary>
        /// <param name="length">Desired length to be formatted</param>
        /// <param name="str">Splitter string</param>
        /// <param name="newKey">Output Array</param>
        /// <returns></returns>
        private static string AppendSpecifiedStr(int length, string str, char[] newKey)
        {
            // Copies characters in blocks of four and adds the separator after each block except
            // the last. For length 16 and "ABCDEFGHIJKLMNOP" the result is "ABCD-EFGH-IJKL-MNOP".
            // length must be a multiple of four and no larger than newKey, because the inner loop
            // always reads four characters and the break fires only when j lands exactly on
            // length.
            string result = "";
            for (int i = 0; i < length; i++)
            {
                int j = i;
                for (; j < 4 + i; j++)
                {
                    result += newKey[j].ToString();
                }

                if (j == length)
                {
                    break;
                }

                // Moves i to the last copied index so that the outer i++ starts the next block.
                i = j - 1;
                result += str;
            }

            return result;
        }

        /// <summary>
        /// Generates the Alpha-numaric Serial Key
        /// </summary>
        /// <param name="keyLength">The desired length of the License</param>
        /// <returns>Returns the Unique License String</returns>
        public static string GetSerialKeyAlphaNumaric(LicenseLength keyLength)
        {
            // Format "N" gives 32 hex digits with no hyphens, so the cast length taken below
            // cannot exceed 32.
            string guidResult = Guid.NewGuid().ToString("N");
            string getKey = guidResult.Substring(0, (int)keyLength);
            getKey = getKey.ToUpper();
            char[] serialKeycArray = getKey.ToCharArray();

            string serialKey = "";
            // Each known length goes to a matching group length; any other enum value leaves
            // serialKey empty.
            if (keyLength <= LicenseLength.SN20)
            {
                if (keyLength == LicenseLength.SN16)
                {
                    serialKey = AppendSpecifiedStr(16, "-", serialKeycArray);

                }
                else if (keyLength == LicenseLength.SN20)
                {
                    serialKey = AppendSpecifiedStr(20, "-", serialKeycArray);
                }
            }
            else
            {
                if (keyLength == LicenseLength.SN24)
                {
                    serialKey = AppendSpecifiedStr(24, "-", serialKeycArray);
                }
                else if (keyLength == LicenseLength.SN28)
                {
                    serialKey = AppendSpecifiedStr(28, "-", serialKeycArray);
                }
                else if (keyLength == LicenseLength.SN32)
                {
                    serialKey = AppendSpecifiedStr(32, "-", serialKeycArray);
                }
            }

            return serialKey;
        }

        /// <summary>
        /// Generates the NUMERIC Serial Key
        /// </summary>
        /// <param name="keyLength">The desired length of the License</param>
        /// <returns>Returns the Unique License String</returns>
        public static string GetSerialKeyNumaric(LicenseNumLength keyLength)
        {
            byte[] randomBytes = new byte[8];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(randomBytes);
            }
            // Shifting right by 11 keeps the top 53 bits, the precision of a double, and dividing
            // by 2^53 gives a value in [0, 1).
            double randomValue = (BitConverter.ToUInt64(randomBytes, 0) >> 11) / (double)(1UL << 53);

            // Scales to n digits, adds 4, rounds, left-pads with zeros and keeps the first n
            // characters. For n = 4 and 0.12345, 1234.5 + 4 = 1238.5, which rounds to 1238 because
            // Math.Round takes halves to even. A value near 1 gives 10003, which is cut to "1000".
            string result = (Math.Round(randomValue * Math.Pow(10, (int)keyLength) + 4)).ToString().PadLeft((int)keyLength, '0').Substring(0, (int)keyLength);
            return result;
        }


    }
}
