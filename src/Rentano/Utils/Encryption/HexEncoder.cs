/*
 * Converts between byte arrays and hexadecimal text for code that takes an IEncoder. FromString
 * drops every non-hex character and then parses the remaining digits in pairs. ToString writes two
 * lowercase digits for each byte.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Globalization;

namespace Rentano.Utils.Encryption
{
    public class HexEncoder : IEncoder
    {
        public byte[] FromString(string source)
        {
            // Upper-casing first keeps lowercase digits from being filtered out. For example,
            // "0a:ff" becomes "0AFF", which gives the bytes 0x0A and 0xFF.
            source = Regex.Replace(source.ToUpper(), @"[^0-9A-F]", String.Empty);
            if (source.Length % 2 != 0)
                throw new FormatException("odd number of hex digits");

            byte[] result = new byte[source.Length / 2];

            for (int i = 0; i < source.Length; i += 2)
                result[i / 2] = byte.Parse(source.Substring(i, 2), NumberStyles.AllowHexSpecifier);

            return result;
        }

        public string ToString(byte[] source)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < source.Length; i++)
                result.Append(source[i].ToString("x2"));
            return result.ToString();
        }

    }
}
