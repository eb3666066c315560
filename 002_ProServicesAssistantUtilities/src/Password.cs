/*
 * Applies and reverses a shift of 114 on each character's byte in the system default ANSI code
 * page, which both methods look up through kernel32 from the system default locale. Form1 calls
 * only Decrypt.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ProServicesAssistantUtilities
{
    class Password
    {
        public const int LOCALE_IDEFAULTANSICODEPAGE = 0x00001004;

        [DllImport("kernel32.dll")]
        static extern uint GetSystemDefaultLCID();

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern int GetLocaleInfo(uint Locale, uint LCType, [Out] StringBuilder lpLCData, int cchData);

        private static byte[] GetBytes(string str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// Only the first byte of each character's encoding is used; for example, a byte of 200
        /// becomes (char)86, 'V'. Empty input returns an empty string.
        /// </summary>
        public static string Decrypt(string strValue)
        {
            string result = string.Empty;
            StringBuilder sb = new StringBuilder(10);
            // GetLocaleInfo writes the code page number as decimal text into the buffer, which the
            // loop parses again for each character.
            GetLocaleInfo(GetSystemDefaultLCID(), Password.LOCALE_IDEFAULTANSICODEPAGE, sb, 10);

            int subtractor = 114;

            foreach (char c in strValue)
            {
                var currentCp = Encoding.GetEncoding(Convert.ToInt32(sb.ToString()));
                byte[] charByte = currentCp.GetBytes(new[] { c });

                int newInt = charByte[0];
                char newChar = (char)(newInt - subtractor);
                result += newChar.ToString();

            }

            return result;
        }

        /// <summary>
        /// For example, 'A' (65) becomes byte 179, which is then decoded in the code page.
        /// Convert.ToByte throws OverflowException for any character above code 141, since the sum
        /// exceeds 255.
        /// </summary>
        public static string Encrypt(string strValue)
        {
            string result = string.Empty;
            StringBuilder sb = new StringBuilder(10);
            GetLocaleInfo(GetSystemDefaultLCID(), Password.LOCALE_IDEFAULTANSICODEPAGE, sb, 10);

            int subtractor = 114;

            foreach (char c in strValue)
            {
                int newInt = Convert.ToInt32(c);
                int x = subtractor + newInt;

                var currentCp = Encoding.GetEncoding(Convert.ToInt32(sb.ToString()));
                var cs = currentCp.GetChars(new[] { Convert.ToByte(x) });
                result += cs[0];
            }

            return result;
        }
    }
}
