using System;
using System.Text;
using System.Text.RegularExpressions;

namespace A600_CAT1_04_debugger
{
    /// <summary>
    /// Hex text conversions. Spaced hex is byte pairs separated by one space ("41 42"), as
    /// manSendBox_TextChanged writes it; unspaced hex is "4142". Hex output is upper case.
    /// </summary>
    public class App_string
    {
        // Each pair is followed by a space or the end, so "41 42" and "41 42 " match.
        private static readonly Regex spacedHex = new Regex(@"^([0-9A-Fa-f]{2}( |\z))*\z");
        private static readonly Regex unspacedHex = new Regex(@"^([0-9A-Fa-f]{2})*\z");

        /// <summary>
        /// Unspaced hex also accepts the spaced form, which the receive log shows in HEX display
        /// mode ("41 42 "). The empty string is hex of no bytes.
        /// </summary>
        public bool DetectHex(string text, bool spaced)
        {
            return spacedHex.IsMatch(text) || (!spaced && unspacedHex.IsMatch(text));
        }

        public byte[] HexStringToBytes(string text, bool spaced)
        {
            string hex = text.Replace(" ", "");
            byte[] bytes = new byte[hex.Length / 2];

            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        public string ASCIIStringToHexString(string text, bool spaced)
        {
            return BitConverter.ToString(Encoding.Default.GetBytes(text)).Replace("-", spaced ? " " : "");
        }

        /// <summary>
        /// Text that is not hex is returned as it is.
        /// </summary>
        public string HexStringToASCIIString(string text, bool spaced)
        {
            if (!DetectHex(text, spaced))
            {
                return text;
            }
            return Encoding.Default.GetString(HexStringToBytes(text, spaced));
        }
    }
}
