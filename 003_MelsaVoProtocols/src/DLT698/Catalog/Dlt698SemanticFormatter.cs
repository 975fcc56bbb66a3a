/*
 * Turns one encoded value segment into readable text, guided by an optional type spec. A segment
 * carries its type tag at index 0 and its value from index 1, read big-endian. DescribeValue first
 * narrows the spec, then tries enum labels, bit labels, scaler-unit pairs and scaled numbers in
 * that order, and falls back to raw string decoding. Helpers return null or a fixed message when a
 * segment is too short. All wording comes from GetString lookups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace MelsaVo.Protocols.DLT698.Catalog
{
    public static partial class Dlt698SemanticFormatter
    {
        /// <summary>
        /// Returns null for an empty segment. It also returns null when a number has no scale, unit
        /// or note, so callers must treat null as "no description".
        /// </summary>
        public static string DescribeValue(byte dataType, byte[] segment, Dlt698TypeSpec spec)
        {
            if (segment == null || segment.Length == 0)
            {
                return null;
            }

            // Resolving may swap in the choice branch that matches dataType, or return null when a
            // choice spec has no such branch; in that case only raw decoding applies.
            spec = Dlt698TypeSpecResolver.Resolve(spec, dataType);

            if (spec == null)
            {
                return DescribeRaw(dataType, segment);
            }

            if (spec.EnumValues != null
                && spec.EnumValues.Count > 0
                && TryReadInteger(dataType, segment, out long enumValue))
            {
                // Keys are bytes, so only values 0 to 255 can be looked up. A negative or larger
                // value, or a missing key, gets the generic label, and the number is still
                // printed.
                string enumText = enumValue >= 0 && enumValue <= byte.MaxValue
                    && spec.EnumValues.TryGetValue((byte)enumValue, out string matchedEnumText)
                        ? matchedEnumText
                        : GetString(3151);

                return string.Format(GetString(1932), enumValue, enumText);
            }

            // Bit labels apply only to tag 0x04. Without labels, that tag falls through to the raw
            // path, which gives null for it.
            if (dataType == 0x04 && spec.Bits != null && spec.Bits.Count > 0)
            {
                return DescribeBitString(segment, spec.Bits);
            }

            if (dataType == 0x59)
            {
                return DescribeScalerUnit(segment);
            }

            if (TryReadNumber(dataType, segment, out double rawValue))
            {
                // A number with neither scale nor unit has nothing to add, so only the note, or
                // null, is returned.
                if (!spec.Scale.HasValue && string.IsNullOrWhiteSpace(spec.Unit))
                {
                    return string.IsNullOrWhiteSpace(spec.Note)
                        ? null
                        : spec.Note;
                }

                // Scale is a power of ten: raw 2205 with scale -1 gives 220.5, and with scale 2
                // gives 220500.
                double actualValue = spec.Scale.HasValue
                    ? rawValue * Math.Pow(10, spec.Scale.Value)
                    : rawValue;

                string unit = string.IsNullOrWhiteSpace(spec.Unit)
                    ? string.Empty
                    : GetString(1067) + spec.Unit;

                // Shows the raw value, the scale if one is set, and the scaled value, each with at
                // most eight decimals. Invariant culture keeps the decimal separator independent
                // of the machine locale.
                string valueText = GetString(1933)
                    + rawValue.ToString("0.########", CultureInfo.InvariantCulture)
                    + (spec.Scale.HasValue ? string.Format(GetString(1934), spec.Scale.Value) : string.Empty)
                    + GetString(1935)
                    + actualValue.ToString("0.########", CultureInfo.InvariantCulture)
                    + unit;

                return string.IsNullOrWhiteSpace(spec.Note)
                    ? valueText
                    : valueText + GetString(1277) + spec.Note;
            }

            // Reached for tags that are neither integer nor 64-bit. The note is appended, or
            // stands alone when raw decoding yields nothing.
            string fallback = DescribeRaw(dataType, segment);
            if (!string.IsNullOrWhiteSpace(spec.Note))
            {
                return string.IsNullOrWhiteSpace(fallback)
                    ? spec.Note
                    : fallback + GetString(1277) + spec.Note;
            }

            return fallback;
        }

        /// <summary>
        /// Needs the tag plus two bytes. Byte 1 is a signed scale, so 0xFE reads as -2. Byte 2 is a
        /// unit code, shown with its catalog name, or with a generic label when the catalog has
        /// none.
        /// </summary>
        public static string DescribeScalerUnit(byte[] segment)
        {
            if (segment == null || segment.Length < 3)
            {
                return GetString(215);
            }

            int scale = unchecked((sbyte)segment[1]);
            byte unitCode = segment[2];
            string unitText = Dlt698Catalog.GetUnitName(unitCode) ?? GetString(3173);

            return string.Format(GetString(1936), scale, unitText, unitCode);
        }

        /// <summary>
        /// Reads five single-byte codes from bytes 1 to 5 in a fixed order: baud, parity, data
        /// bits, stop bits and flow control. Only segments under six bytes are rejected. A code
        /// missing from its map is still printed with its number.
        /// </summary>
        public static string DescribeComdcb(byte[] segment)
        {
            if (segment == null || segment.Length < 6)
            {
                return GetString(1937);
            }

            // The maps are rebuilt on every call. Baud codes 0x0D to 0xFE have no entry.
            Dictionary<byte, string> baudMap = new Dictionary<byte, string>
            {
                { 0x00, GetString(1272) },
                { 0x01, GetString(1185) },
                { 0x02, GetString(1273) },
                { 0x03, GetString(1186) },
                { 0x04, GetString(1274) },
                { 0x05, GetString(1187) },
                { 0x06, GetString(1275) },
                { 0x07, GetString(1188) },
                { 0x08, GetString(1276) },
                { 0x09, GetString(1189) },
                { 0x0A, GetString(1447) },
                { 0x0B, GetString(1190) },
                { 0x0C, GetString(1448) },
                { 0xFF, GetString(1720) }
            };

            Dictionary<byte, string> parityMap = new Dictionary<byte, string>
            {
                { 0x00, GetString(1938) },
                { 0x01, GetString(1939) },
                { 0x02, GetString(1940) }
            };

            Dictionary<byte, string> dataBitsMap = new Dictionary<byte, string>
            {
                { 0x05, GetString(1941) },
                { 0x06, GetString(1942) },
                { 0x07, GetString(1943) },
                { 0x08, GetString(1944) }
            };

            Dictionary<byte, string> stopBitsMap = new Dictionary<byte, string>
            {
                { 0x01, GetString(1945) },
                { 0x02, GetString(3402) }
            };

            Dictionary<byte, string> flowMap = new Dictionary<byte, string>
            {
                { 0x00, GetString(1852) },
                { 0x01, GetString(1946) },
                { 0x02, GetString(1947) }
            };

            string baud = DescribeCode(segment[1], baudMap);
            string parity = DescribeCode(segment[2], parityMap);
            string dataBits = DescribeCode(segment[3], dataBitsMap);
            string stopBits = DescribeCode(segment[4], stopBitsMap);
            string flow = DescribeCode(segment[5], flowMap);

            return GetString(1948) + baud
                + GetString(1949) + parity
                + GetString(1950) + dataBits
                + GetString(1951) + stopBits
                + GetString(1952) + flow;
        }

        /// <summary>
        /// Bits are numbered from the most significant bit of the first payload byte. For example,
        /// with a count of 8 and payload 0xA0, bits 0 and 2 are listed.
        /// </summary>
        public static string DescribeBitString(byte[] segment, IDictionary<int, string> bits)
        {
            if (segment == null || segment.Length < 3)
            {
                return GetString(1953);
            }

            int lengthOfLength;
            // The bit count is a length field starting at byte 1. lengthOfLength tells how many
            // bytes that field spans, so the payload starts right after it.
            int bitCount = DLT698DataTypes.GetStringLen(segment, 1, out lengthOfLength);
            int payloadOffset = 1 + lengthOfLength;

            if (bitCount <= 0 || payloadOffset >= segment.Length)
            {
                return GetString(1954);
            }

            List<string> activeBits = new List<string>();
            for (int bitIndex = 0; bitIndex < bitCount; bitIndex++)
            {
                int currentByte = payloadOffset + (bitIndex / 8);
                int mask = 0x80 >> (bitIndex % 8);
                // Bits whose byte lies past the end of the segment are skipped, so a count larger
                // than the payload just lists fewer bits.
                if (currentByte >= segment.Length || (segment[currentByte] & mask) == 0)
                {
                    continue;
                }

                // A set bit with no label, or with no label map at all, is still listed under a
                // generic name.
                string label = bits != null && bits.TryGetValue(bitIndex, out string bitLabel)
                    ? bitLabel
                    : GetString(1955);

                activeBits.Add(string.Format(GetString(1956), bitIndex, label));
            }

            // When no bit is set, a fixed message is returned instead of an empty join.
            return activeBits.Count == 0
                ? GetString(1957)
                : string.Join(GetString(1197), activeBits);
        }

        private static string DescribeCode(byte code, IDictionary<byte, string> map)
        {
            return map.TryGetValue(code, out string text)
                ? string.Format(GetString(1286), text, code)
                : string.Format(GetString(1958), code);
        }

        /// <summary>
        /// Returns null for any tag other than scaler-unit and the two string tags. It also returns
        /// null for a string whose declared length runs past the segment end.
        /// </summary>
        private static string DescribeRaw(byte dataType, byte[] segment)
        {
            if (dataType == 0x59)
            {
                return DescribeScalerUnit(segment);
            }

            if (dataType == 0x0A || dataType == 0x0C)
            {
                int lengthOfLength;
                int strLen = DLT698DataTypes.GetStringLen(segment, 1, out lengthOfLength);
                int payloadOffset = 1 + lengthOfLength;
                if (strLen >= 0 && payloadOffset + strLen <= segment.Length)
                {
                    // Tag 0x0C is decoded as UTF-8 and tag 0x0A as ASCII.
                    Encoding encoding = dataType == 0x0C ? Encoding.UTF8 : Encoding.ASCII;
                    return GetString(1283) + encoding.GetString(segment, payloadOffset, strLen);
                }
            }

            return null;
        }

        /// <summary>
        /// Each case first checks that the segment holds the tag plus the value's width. Too-short
        /// input returns false with value 0 instead of throwing.
        /// </summary>
        private static bool TryReadInteger(byte dataType, byte[] segment, out long value)
        {
            value = 0;

            switch (dataType)
            {
                case 0x03:
                    if (segment.Length < 2) return false;
                    value = segment[1] != 0 ? 1 : 0;
                    return true;
                case 0x0F:
                    if (segment.Length < 2) return false;
                    value = unchecked((sbyte)segment[1]);
                    return true;
                case 0x11:
                case 0x16:
                    if (segment.Length < 2) return false;
                    value = segment[1];
                    return true;
                case 0x10:
                    if (segment.Length < 3) return false;
                    // The cast to short sign-extends, so FF FE gives -2. Tag 0x12 reads the same
                    // bytes as 65534.
                    value = unchecked((short)((segment[1] << 8) | segment[2]));
                    return true;
                case 0x12:
                    if (segment.Length < 3) return false;
                    value = (segment[1] << 8) | segment[2];
                    return true;
                case 0x05:
                case 0x06:
                    if (segment.Length < 5) return false;
                    uint unsignedValue = (uint)((segment[1] << 24) | (segment[2] << 16) | (segment[3] << 8) | segment[4]);
                    // One read serves both tags. Tag 0x05 reinterprets the bytes as signed, so FF
                    // FF FF FF is -1 there but 4294967295 for tag 0x06.
                    value = dataType == 0x05 ? (long)unchecked((int)unsignedValue) : unsignedValue;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Integer tags are tried first. After that, only tags 0x14 and 0x15 with eight value bytes
        /// are read.
        /// </summary>
        private static bool TryReadNumber(byte dataType, byte[] segment, out double value)
        {
            long integerValue;
            if (TryReadInteger(dataType, segment, out integerValue))
            {
                value = integerValue;
                return true;
            }

            value = 0d;
            if ((dataType != 0x14 && dataType != 0x15) || segment.Length < 9)
            {
                return false;
            }

            ulong rawValue = 0;
            for (int index = 1; index <= 8; index++)
            {
                rawValue = (rawValue << 8) | segment[index];
            }

            // Tag 0x14 reinterprets the eight big-endian bytes as signed, while tag 0x15 keeps
            // them unsigned.
            value = dataType == 0x14 ? (double)unchecked((long)rawValue) : rawValue;
            return true;
        }
    }
}
