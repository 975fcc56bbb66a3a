using System;
using System.Text;

namespace MelsaVo.Core.Utilities
{
    /// <summary>
    /// Conversions between bytes and hex text, and the DL/T 698 frame check sequence.
    /// </summary>
    public static class HexConverter
    {
        /// <summary>
        /// Upper-case hex pairs joined by the separator, e.g. "68 11 04".
        /// </summary>
        public static string ByteArrayToHexString(byte[] data, string separator = " ")
        {
            if (data == null || data.Length == 0) return string.Empty;
            var sb = new StringBuilder(data.Length * (2 + (separator ?? string.Empty).Length));
            for (int i = 0; i < data.Length; i++)
            {
                if (i > 0) sb.Append(separator);
                sb.Append(data[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads pairs of hex digits, skipping any separators; empty or invalid text gives an
        /// empty array.
        /// </summary>
        public static byte[] HexStringToByteArray(string hex)
        {
            if (string.IsNullOrEmpty(hex)) return Array.Empty<byte>();
            var digits = new StringBuilder(hex.Length);
            foreach (char ch in hex)
            {
                if (Uri.IsHexDigit(ch)) digits.Append(ch);
                else if (char.IsLetterOrDigit(ch)) return Array.Empty<byte>();
            }
            if (digits.Length % 2 != 0) return Array.Empty<byte>();
            var result = new byte[digits.Length / 2];
            for (int i = 0; i < result.Length; i++)
                result[i] = Convert.ToByte(digits.ToString(i * 2, 2), 16);
            return result;
        }

        /// <summary>
        /// CRC-16/X.25 (initial FFFF, reflected polynomial 8408, result inverted); the caller
        /// sends it low byte first.
        /// </summary>
        public static ushort CalculateFcs16(byte[] data, int offset, int count)
        {
            ushort fcs = 0xFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                fcs ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    fcs = (fcs & 1) != 0 ? (ushort)((fcs >> 1) ^ 0x8408) : (ushort)(fcs >> 1);
            }
            return (ushort)~fcs;
        }

        public static string PadStringTo12Chars(string text)
        {
            return (text ?? string.Empty).PadLeft(12, '0');
        }

        /// <summary>
        /// Writes the hex pairs of the text into the target, as far as both reach.
        /// </summary>
        public static void CopyHexStringInto(string hex, byte[] target)
        {
            byte[] bytes = HexStringToByteArray(hex);
            Array.Copy(bytes, target, Math.Min(bytes.Length, target.Length));
        }

        public static bool CheckIfAllElementsAreEq(byte[] data, byte value)
        {
            if (data == null) return false;
            foreach (byte b in data)
                if (b != value) return false;
            return true;
        }

        public static string ByteArrayToAsciiString(byte[] data)
        {
            return data == null ? string.Empty : Encoding.ASCII.GetString(data);
        }
    }
}
