/*
 * Decodes one DL/T698.45 A-XDR Data object from a byte array into a Dlt698DataValue tree. Parse
 * wraps the array in a ByteReader and hands it to ParseItem, which reads a one-byte tag and
 * dispatches to a per-type reader. Every reader advances the same shared reader, then copies
 * RawBytes from its start position to the new position and sets ConsumedLength to that span.
 * Compound types call back into ParseItem, or into sibling readers for untagged parts, and the
 * depth argument bounds how deep tagged nesting can go. Failures are raised as
 * InvalidOperationException: Array and Structure keep the children read before a failing child,
 * and Parse turns an escaped exception into an Unknown value. All multi-byte numbers are read
 * big-endian.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MelsaVo.Core.Utilities;
using MelsaVo.Protocols.DLT698.Infrastructure;

namespace MelsaVo.Protocols.DLT698.DataTypes
{
    /// <summary>
    /// DL/T698.45 数据对象解析器。
    /// <para>
    /// 本解析器用于把 <c>reading-data</c> 响应中 <c>&lt;Data&gt;</c> 下的任意
    /// Data 对象，按照 DL/T698.45 的 A-XDR 编码规则还原为
    /// <see cref="Dlt698DataValue"/> 结构化树形结果。
    /// </para>
    /// <para>
    /// 覆盖的数据类型包括
    /// Null、Array、Structure、Bool、BitString、DoubleLong、DoubleLongUnsigned、
    /// OctetString、VisibleString、UTF8String、Integer、Long、Unsigned、LongUnsigned、
    /// Long64、Long64Unsigned、Enum、Float32、Float64、DateTime、Date、Time、DateTimeS、
    /// OI、OAD、ROAD、OMD、TI、TSA、MAC、RN、Region、ScalerUnit、
    /// RSD、CSD、MS、SID、SID-MAC、COMDCB、RCSD，
    /// 以及未知类型的保底分支。
    /// </para>
    /// </summary>
    public sealed class Dlt698DataParser
    {
        /// <summary>嵌套解析深度上限（防止恶意超深嵌套导致栈溢出）。</summary>
        private const int MaxNestingDepth = 32;

        /// <summary>
        /// 列表类字段允许的最大元素个数（防止超长变长字段拖垮内存）。
        /// </summary>
        private const int MaxElementCount = 4096;


        /// <summary>
        /// 从 <paramref name="data"/> 的 <paramref name="offset"/> 位置开始解析一个数据对象
        /// （tag + 负载）。
        /// </summary>
        /// <param name="data">原始字节数组。</param>
        /// <param name="offset">起始偏移。</param>
        /// <returns>
        /// 成功解析后的 <see cref="Dlt698DataValue"/>；字节不足或格式非法时返回 <c>null</c>。
        /// 返回结果中的 <see cref="Dlt698DataValue.ConsumedLength"/> 反映消耗的字节数。
        /// </returns>
        public Dlt698DataValue Parse(byte[] data, int offset = 0)
        {
            // A null array, a negative offset, or an offset at or past the end yields null rather
            // than an Unknown value, so callers must check for null.
            if (data == null || offset < 0 || offset >= data.Length)
            {
                return null;
            }

            // One reader is shared by every nested call, and the start positions passed around
            // below are indexes into this same array.
            ByteReader reader = new ByteReader(data, offset);

            try
            {
                return ParseItem(reader);
            }
            catch (InvalidOperationException)
            {
                // 容错处理：任何地方发现字节不足或结构非法时退化为未知值
                byte[] rawBytes = new byte[data.Length - offset];
                // The fallback ignores how far parsing got: it copies everything from offset to
                // the end, so ConsumedLength covers the whole tail. Only InvalidOperationException
                // is caught here; other exception types reach the caller.
                Array.Copy(data, offset, rawBytes, 0, rawBytes.Length);

                return new Dlt698DataValue
                {
                    DataType = Dlt698DataType.Unknown,
                    RawBytes = rawBytes,
                    Value = null,
                    DisplayText = HexConverter.ByteArrayToHexString(rawBytes, " "),
                    ConsumedLength = rawBytes.Length
                };
            }
        }


        /// <summary>
        /// 解析单个数据对象（从 reader 当前位置开始读取 tag + 负载）。
        /// </summary>
        private static Dlt698DataValue ParseItem(ByteReader reader, int depth = 0)
        {
            if (reader == null || reader.Remaining <= 0)
            {
                return null;
            }

            // The root call has depth 0 and the test is strict, so depths 0 through 32 are
            // accepted. Because Array and Structure catch their children's exceptions, going too
            // deep inside them cuts that container short instead of failing the whole parse.
            if (depth > MaxNestingDepth)
            {
                throw new InvalidOperationException(
                    $"Dlt698DataParser: exceeded maximum nesting depth {MaxNestingDepth}.");
            }

            // start is the tag's position, and each reader receives it, so every top-level
            // RawBytes and ConsumedLength includes the tag byte.
            int start = reader.Position;
            byte tag = reader.ReadByte();

            // Tags 0x07, 0x08, 0x0B, 0x0D, 0x0E, 0x13, 0x1D through 0x4F and anything above 0x60
            // have no case and reach the default branch.
            switch (tag)
            {
                case 0x00:
                    return ParseNull(reader, start);
                case 0x01:
                    return ParseArray(reader, start, depth);
                case 0x02:
                    return ParseStructure(reader, start, depth);
                case 0x03:
                    return ParseBool(reader, start);
                case 0x04:
                    return ParseBitString(reader, start);
                case 0x05:
                    return ParseDoubleLong(reader, start);
                case 0x06:
                    return ParseDoubleLongUnsigned(reader, start);
                case 0x09:
                    return ParseOctetString(reader, start);
                case 0x0A:
                    return ParseVisibleString(reader, start);
                case 0x0C:
                    return ParseUtf8String(reader, start);
                case 0x0F:
                    return ParseInteger(reader, start);
                case 0x10:
                    return ParseLong(reader, start);
                case 0x11:
                    return ParseUnsigned(reader, start);
                case 0x12:
                    return ParseLongUnsigned(reader, start);
                case 0x14:
                    return ParseLong64(reader, start);
                case 0x15:
                    return ParseLong64Unsigned(reader, start);
                case 0x16:
                    return ParseEnum(reader, start);
                case 0x17:
                    return ParseFloat32(reader, start);
                case 0x18:
                    return ParseFloat64(reader, start);
                case 0x19:
                    return ParseDateTime(reader, start);
                case 0x1A:
                    return ParseDate(reader, start);
                case 0x1B:
                    return ParseTime(reader, start);
                case 0x1C:
                    return ParseDateTimeS(reader, start);
                case 0x50:
                    return ParseOi(reader, start);
                case 0x51:
                    return ParseOad(reader, start);
                case 0x52:
                    return ParseRoad(reader, start);
                case 0x53:
                    return ParseOmd(reader, start);
                case 0x54:
                    return ParseTi(reader, start);
                case 0x55:
                    return ParseTsa(reader, start);
                case 0x56:
                    // MAC and RN share the octet-string layout and differ only in DataType; an
                    // empty payload displays "Empty" instead of an empty hex string.
                    return ParseOctetStringAs(reader, start, Dlt698DataType.Mac, "Empty");
                case 0x57:
                    return ParseOctetStringAs(reader, start, Dlt698DataType.Rn, "Empty");
                case 0x58:
                    // Only the readers that can reach further tagged Data items, or recurse into
                    // RSD or MS, receive depth.
                    return ParseRegion(reader, start, depth);
                case 0x59:
                    return ParseScalerUnit(reader, start);
                case 0x5A:
                    return ParseRsd(reader, start, depth);
                case 0x5B:
                    return ParseCsd(reader, start);
                case 0x5C:
                    return ParseMs(reader, start, depth);
                case 0x5D:
                    return ParseSid(reader, start);
                case 0x5E:
                    return ParseSidMac(reader, start);
                case 0x5F:
                    return ParseComDcb(reader, start);
                case 0x60:
                    return ParseRcsd(reader, start);
                // An unknown tag gives no payload length, so every remaining byte is taken. Inside
                // an array nothing is left for later siblings. Example: 01 02 07 AA 11 05 gives an
                // Array whose single child is Unknown with bytes 07 AA 11 05 and ConsumedLength 4.
                default:
                    // 未知 tag —— 保留原始字节，交由上层做容错提示
                    byte[] rest = ReadRemainingArray(reader);

                    // The tag was already consumed by ReadByte, so it is put back in front of the
                    // rest for both RawBytes and the hex text.
                    return new Dlt698DataValue
                    {
                        DataType = Dlt698DataType.Unknown,
                        RawBytes = CombineBytes(new byte[] { tag }, rest),
                        Value = null,
                        DisplayText = HexConverter.ByteArrayToHexString(
                            CombineBytes(new byte[] { tag }, rest),
                            " "),
                        ConsumedLength = 1 + rest.Length
                    };
            }
        }
        /// <summary>
        /// Null has no payload, so RawBytes is just the tag byte and ConsumedLength is 1.
        /// </summary>
        private static Dlt698DataValue ParseNull(ByteReader reader, int start)
        {
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Null,
                RawBytes = CaptureRange(reader, start),
                Value = null,
                DisplayText = "Null (00)",
                ConsumedLength = reader.Position - start
            };
        }

        /// <summary>
        /// Reads up to the declared number of tagged children. The loop also ends when the reader
        /// is empty, when a child throws, or when ParseItem returns null. Items can then be shorter
        /// than the count that DisplayText shows. Example: 01 03 11 05 11 06 gives "Array[3]"
        /// holding two Unsigned items, 5 and 6.
        /// </summary>
        private static Dlt698DataValue ParseArray(ByteReader reader, int start, int depth = 0)
        {
            // The element count is an A-XDR length: one byte below 0x80, else the long form.
            int length = ParseLength(reader);
            // The list capacity is taken from the declared count before any element has been read.
            List<Dlt698DataValue> children = new List<Dlt698DataValue>(length);

            for (int i = 0; i < length && reader.Remaining > 0; i++)
            {
                Dlt698DataValue child;

                // Catching here confines a broken child to this container. Elements already parsed
                // are kept, and the array returns normally with ConsumedLength up to wherever the
                // reader now stands.
                try
                {
                    child = ParseItem(reader, depth + 1);
                }
                catch (InvalidOperationException)
                {
                    break;
                }

                if (child == null)
                {
                    break;
                }

                children.Add(child);
            }

            // Value and Items refer to the same list object.
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Array,
                RawBytes = CaptureRange(reader, start),
                Value = children,
                DisplayText = string.Format(CultureInfo.InvariantCulture, "Array[{0}]", length),
                ConsumedLength = reader.Position - start,
                Items = children
            };
        }

        /// <summary>
        /// Same reading rules as ParseArray; only the DataType and the text differ. The doubled
        /// braces in the format produce literal braces, so 02 02 … displays "Structure{2}".
        /// </summary>
        private static Dlt698DataValue ParseStructure(ByteReader reader, int start, int depth = 0)
        {
            int length = ParseLength(reader);
            List<Dlt698DataValue> children = new List<Dlt698DataValue>(length);

            for (int i = 0; i < length && reader.Remaining > 0; i++)
            {
                Dlt698DataValue child;

                try
                {
                    child = ParseItem(reader, depth + 1);
                }
                catch (InvalidOperationException)
                {
                    break;
                }

                if (child == null)
                {
                    break;
                }

                children.Add(child);
            }

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Structure,
                RawBytes = CaptureRange(reader, start),
                Value = children,
                DisplayText = string.Format(CultureInfo.InvariantCulture, "Structure{{{0}}}", length),
                ConsumedLength = reader.Position - start,
                Items = children
            };
        }
        private static Dlt698DataValue ParseBool(ByteReader reader, int start)
        {
            // Any nonzero byte counts as true, so 03 02 gives true; the original byte remains
            // visible in RawBytes.
            bool value = reader.ReadByte() != 0;
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Bool,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value ? "true" : "false",
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseBitString(ByteReader reader, int start)
        {
            // The length prefix counts bits, not bytes, and is rounded up to whole bytes: 10 bits
            // gives 10 / 8 = 1 plus 1 for the remainder, so 2 bytes are read. The padding bits
            // stay in the value and in the hex text.
            int bitCount = ParseLength(reader);
            int byteCount = bitCount / 8 + (bitCount % 8 > 0 ? 1 : 0);
            // Checking before reading turns a bit count larger than the remaining data into a
            // labelled InvalidOperationException.
            EnsureAvailable(reader, byteCount, "BitString");
            byte[] bytes = reader.ReadBytes(byteCount);

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.BitString,
                RawBytes = CaptureRange(reader, start),
                Value = bytes,
                DisplayText = HexConverter.ByteArrayToHexString(bytes, string.Empty),
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseDoubleLong(ByteReader reader, int start)
        {
            // Big-endian, assembled as int, so the top byte's high bit becomes the sign: FF FF FF
            // FE gives -2.
            int value = (int)((reader.ReadByte() << 24)
                              | (reader.ReadByte() << 16)
                              | (reader.ReadByte() << 8)
                              | reader.ReadByte());

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.DoubleLong,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value.ToString(CultureInfo.InvariantCulture),
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseDoubleLongUnsigned(ByteReader reader, int start)
        {
            // Each byte is cast to uint before shifting, so a top byte of 0x80 or more stays
            // positive: FF FF FF FE gives 4294967294.
            uint value = ((uint)reader.ReadByte() << 24)
                         | ((uint)reader.ReadByte() << 16)
                         | ((uint)reader.ReadByte() << 8)
                         | reader.ReadByte();

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.DoubleLongUnsigned,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value.ToString(CultureInfo.InvariantCulture),
                ConsumedLength = reader.Position - start
            };
        }
        private static Dlt698DataValue ParseOctetString(ByteReader reader, int start)
        {
            // Value holds only the payload; RawBytes also keeps the tag and the length prefix.
            // Example: 09 02 AB CD gives Value AB CD, display "ABCD", ConsumedLength 4.
            byte[] bytes = ReadLengthPrefixed(reader);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.OctetString,
                RawBytes = CaptureRange(reader, start),
                Value = bytes,
                DisplayText = HexConverter.ByteArrayToHexString(bytes, string.Empty),
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseVisibleString(ByteReader reader, int start)
        {
            byte[] bytes = ReadLengthPrefixed(reader);
            // Encoding.ASCII replaces each byte above 0x7F with '?', so non-ASCII content cannot
            // be recovered from the text, only from RawBytes.
            string text = Encoding.ASCII.GetString(bytes);

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.VisibleString,
                RawBytes = CaptureRange(reader, start),
                Value = text,
                DisplayText = text,
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseUtf8String(ByteReader reader, int start)
        {
            byte[] bytes = ReadLengthPrefixed(reader);
            // Invalid UTF-8 sequences decode to the U+FFFD replacement character rather than
            // throwing.
            string text = Encoding.UTF8.GetString(bytes);

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Utf8String,
                RawBytes = CaptureRange(reader, start),
                Value = text,
                DisplayText = text,
                ConsumedLength = reader.Position - start
            };
        }
        private static Dlt698DataValue ParseInteger(ByteReader reader, int start)
        {
            // Reinterprets the byte as signed: 0xFF gives -1, 0x80 gives -128.
            sbyte value = (sbyte)reader.ReadByte();
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Integer,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value.ToString(CultureInfo.InvariantCulture),
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseLong(ByteReader reader, int start)
        {
            // Two bytes big-endian into a signed short: FF 38 gives -200.
            short value = (short)((reader.ReadByte() << 8) | reader.ReadByte());
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Long,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value.ToString(CultureInfo.InvariantCulture),
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseUnsigned(ByteReader reader, int start)
        {
            // Range 0..255. RSD and MS also call this with start equal to the current position,
            // which reads an untagged byte whose RawBytes hold only that byte.
            byte value = reader.ReadByte();
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Unsigned,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value.ToString(CultureInfo.InvariantCulture),
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseLongUnsigned(ByteReader reader, int start)
        {
            // Two bytes big-endian, unsigned: 01 2C gives 300. MS lists reuse it for untagged
            // entries.
            ushort value = (ushort)((reader.ReadByte() << 8) | reader.ReadByte());
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.LongUnsigned,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value.ToString(CultureInfo.InvariantCulture),
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseLong64(ByteReader reader, int start)
        {
            // Eight payload bytes, assembled by ReadInt64.
            long value = ReadInt64(reader);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Long64,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value.ToString(CultureInfo.InvariantCulture),
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseLong64Unsigned(ByteReader reader, int start)
        {
            ulong value = ReadUInt64(reader);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Long64Unsigned,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value.ToString(CultureInfo.InvariantCulture),
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseEnum(ByteReader reader, int start)
        {
            // The enum number is kept as a plain byte; no name lookup is done.
            byte value = reader.ReadByte();
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Enum,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value.ToString(CultureInfo.InvariantCulture),
                ConsumedLength = reader.Position - start
            };
        }
        private static Dlt698DataValue ParseFloat32(ByteReader reader, int start)
        {
            // The wire order is big-endian, but BitConverter follows the host, so the bytes are
            // reversed on little-endian machines. Example: 3F 80 00 00 gives 1.0.
            byte[] bytes = reader.ReadBytes(4);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }

            // "R" gives round-trip text; no format provider is passed, so the current culture
            // chooses the decimal separator.
            float value = BitConverter.ToSingle(bytes, 0);

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Float32,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value.ToString("R"),
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseFloat64(ByteReader reader, int start)
        {
            // Same handling with eight bytes: 3F F0 00 00 00 00 00 00 gives 1.0.
            byte[] bytes = reader.ReadBytes(8);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }

            double value = BitConverter.ToDouble(bytes, 0);

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Float64,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value.ToString("R"),
                ConsumedLength = reader.Position - start
            };
        }
        /// <summary>
        /// The payload is 10 bytes: year (2), month, day, day-of-week, hour, minute, second,
        /// millisecond (2). Day-of-week is read to keep the offsets aligned. It is never checked
        /// against the date and appears only in the invalid-case text.
        /// </summary>
        private static Dlt698DataValue ParseDateTime(ByteReader reader, int start)
        {
            int year = (reader.ReadByte() << 8) | reader.ReadByte();
            int month = reader.ReadByte();
            int day = reader.ReadByte();
            int dayOfWeek = reader.ReadByte();
            int hour = reader.ReadByte();
            int minute = reader.ReadByte();
            int second = reader.ReadByte();
            int millisecond = (reader.ReadByte() << 8) | reader.ReadByte();

            byte[] raw = CaptureRange(reader, start);
            DateTime parsed;
            // Any field out of range, including 0xFF or 0xFFFF fillers, fails validation. Value is
            // then the display string rather than a DateTime, so consumers must test Value's type.
            if (TryCreateDateTime(year, month, day, hour, minute, second, millisecond, out parsed))
            {
                return new Dlt698DataValue
                {
                    DataType = Dlt698DataType.DateTime,
                    RawBytes = raw,
                    Value = parsed,
                    DisplayText = parsed.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                    ConsumedLength = reader.Position - start
                };
            }

            // The millisecond field is clamped only for display: 0xFFFF (65535) shows as "999".
            // Day-of-week is printed as its plain number, for example 255.
            string display = FormatInvalidDateTime(year, month, day, hour, minute, second)
                             + string.Format(CultureInfo.InvariantCulture, " ms={0:D3} dow={1}", Math.Min(999, Math.Max(0, millisecond)), dayOfWeek);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.DateTime,
                RawBytes = raw,
                Value = display,
                DisplayText = display,
                ConsumedLength = reader.Position - start
            };
        }

        /// <summary>
        /// The date-only form validates with zero time fields.
        /// </summary>
        private static bool TryCreateDateTime(int year, int month, int day, out DateTime parsed)
        {
            return TryCreateDateTime(year, month, day, 0, 0, 0, 0, out parsed);
        }

        /// <summary>
        /// The checks run in order so that DateTime.DaysInMonth, which throws for a year outside
        /// 1..9999 or a month outside 1..12, is called only with valid arguments. Leap years come
        /// from DaysInMonth, so day 30 in month 2 always returns false.
        /// </summary>
        private static bool TryCreateDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond, out DateTime parsed)
        {
            parsed = default(DateTime);
            if (year < 1 || year > 9999)
            {
                return false;
            }

            if (month < 1 || month > 12)
            {
                return false;
            }

            if (day < 1)
            {
                return false;
            }

            int maxDays = DateTime.DaysInMonth(year, month);
            if (day > maxDays)
            {
                return false;
            }

            if (hour < 0 || hour > 23 || minute < 0 || minute > 59 || second < 0 || second > 59 || millisecond < 0 || millisecond > 999)
            {
                return false;
            }

            // Every argument was range-checked above, so this constructor cannot throw; the result
            // has DateTimeKind.Unspecified.
            parsed = new DateTime(year, month, day, hour, minute, second, millisecond);
            return true;
        }

        private static string FormatInvalidDateTime(int year, int month, int day, int hour, int minute, int second)
        {
            // Year 0 and year 65535 both print as "FFFF", while any other invalid year prints its
            // digits. Month and day map 0 and 255 to "FF", and other bad values such as 13 are
            // printed as they are.
            string s = (year == 65535 || year == 0) ? "FFFF" : year.ToString("D4", CultureInfo.InvariantCulture);
            string m = (month == 255 || month == 0) ? "FF" : month.ToString("D2", CultureInfo.InvariantCulture);
            string d = (day == 255 || day == 0) ? "FF" : day.ToString("D2", CultureInfo.InvariantCulture);
            // Time fields map only 255 to "FF". Any other value is printed modulo 100, so 0 prints
            // "00", 24 prints "24" and 200 prints "00".
            string hourText = (hour & 0xFF) == 255 ? "FF" : (hour % 100).ToString("D2", CultureInfo.InvariantCulture);
            string minuteText = (minute & 0xFF) == 255 ? "FF" : (minute % 100).ToString("D2", CultureInfo.InvariantCulture);
            string secondText = (second & 0xFF) == 255 ? "FF" : (second % 100).ToString("D2", CultureInfo.InvariantCulture);
            // Example: year 0xFFFF, month 13, day 1, time 0:0:0 gives "FFFF-13-01 00:00:00
            // (invalid)".
            return s + "-" + m + "-" + d + " " + hourText + ":" + minuteText + ":" + secondText + " (invalid)";
        }

        /// <summary>
        /// Same rules as the date part of FormatInvalidDateTime, with day-of-week also mapping 0
        /// and 255 to "FF": all four fields at their 0xFF fillers give "FFFF-FF-FF dow=FF (invalid
        /// date)".
        /// </summary>
        private static string FormatInvalidDate(int y, int m, int d, int week)
        {
            string s = (y == 65535 || y == 0) ? "FFFF" : y.ToString("D4", CultureInfo.InvariantCulture);
            string mn = (m == 255 || m == 0) ? "FF" : m.ToString("D2", CultureInfo.InvariantCulture);
            string dn = (d == 255 || d == 0) ? "FF" : d.ToString("D2", CultureInfo.InvariantCulture);
            string wn = (week == 255 || week == 0) ? "FF" : week.ToString("D2", CultureInfo.InvariantCulture);

            return s + "-" + mn + "-" + dn + " dow=" + wn + " (invalid date)";
        }

        /// <summary>
        /// The payload is 5 bytes: year (2), month, day, day-of-week. Day-of-week takes no part in
        /// validation.
        /// </summary>
        private static Dlt698DataValue ParseDate(ByteReader reader, int start)
        {
            int year = (reader.ReadByte() << 8) | reader.ReadByte();
            int month = reader.ReadByte();
            int day = reader.ReadByte();
            int week = reader.ReadByte();

            byte[] raw = CaptureRange(reader, start);
            DateTime parsed;
            if (TryCreateDateTime(year, month, day, out parsed))
            {
                return new Dlt698DataValue
                {
                    DataType = Dlt698DataType.Date,
                    RawBytes = raw,
                    Value = parsed,
                    DisplayText = parsed.ToString("yyyy-MM-dd"),
                    ConsumedLength = reader.Position - start
                };
            }

            string display = FormatInvalidDate(year, month, day, week);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Date,
                RawBytes = raw,
                Value = display,
                DisplayText = display,
                ConsumedLength = reader.Position - start
            };
        }

        private static Dlt698DataValue ParseTime(ByteReader reader, int start)
        {
            int hour = reader.ReadByte();
            int minute = reader.ReadByte();
            int second = reader.ReadByte();

            // The TimeSpan constructor accepts hours above 23 and carries overflow into days, so a
            // field past its range, such as the 0xFF "unspecified" marker, is shown as its raw
            // bytes marked invalid instead, as Date falls back to text.
            TimeSpan ts = new TimeSpan(hour, minute, second);
            // Each field comes from a single byte and so is never negative, which leaves only the
            // upper bounds to check.
            bool valid = hour <= 23 && minute <= 59 && second <= 59;
            byte[] raw = CaptureRange(reader, start);
            // The invalid text is the hex of RawBytes, which starts at the tag: 1B FF FF FF shows
            // "1BFFFFFF (invalid)". A valid 1B 0C 1E 00 shows "12:30:00".
            string display = valid ? ts.ToString() : HexConverter.ByteArrayToHexString(raw, string.Empty) + " (invalid)";
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Time,
                RawBytes = raw,
                Value = valid ? (object)ts : display,
                DisplayText = display,
                ConsumedLength = reader.Position - start
            };
        }

        /// <summary>
        /// The payload is 7 bytes with no day-of-week and no milliseconds, and the invalid text
        /// carries no ms or dow suffix.
        /// </summary>
        private static Dlt698DataValue ParseDateTimeS(ByteReader reader, int start)
        {
            int year = (reader.ReadByte() << 8) | reader.ReadByte();
            int month = reader.ReadByte();
            int day = reader.ReadByte();
            int hour = reader.ReadByte();
            int minute = reader.ReadByte();
            int second = reader.ReadByte();

            byte[] raw = CaptureRange(reader, start);
            DateTime parsed;
            if (TryCreateDateTime(year, month, day, hour, minute, second, 0, out parsed))
            {
                return new Dlt698DataValue
                {
                    DataType = Dlt698DataType.DateTimeS,
                    RawBytes = raw,
                    Value = parsed,
                    DisplayText = parsed.ToString("yyyy-MM-dd HH:mm:ss"),
                    ConsumedLength = reader.Position - start
                };
            }

            string display = FormatInvalidDateTime(year, month, day, hour, minute, second);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.DateTimeS,
                RawBytes = raw,
                Value = display,
                DisplayText = display,
                ConsumedLength = reader.Position - start
            };
        }
        /// <summary>
        /// Shown as four uppercase hex digits: 40 01 gives "4001".
        /// </summary>
        private static Dlt698DataValue ParseOi(ByteReader reader, int start)
        {
            ushort value = (ushort)((reader.ReadByte() << 8) | reader.ReadByte());
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Oi,
                RawBytes = CaptureRange(reader, start),
                Value = value,
                DisplayText = value.ToString("X4", CultureInfo.InvariantCulture),
                ConsumedLength = reader.Position - start
            };
        }

        /// <summary>
        /// The four bytes are kept opaque and are not split into parts. Called with start equal to
        /// the current position, as from RSD, it reads an untagged OAD whose RawBytes are just
        /// those 4 bytes.
        /// </summary>
        private static Dlt698DataValue ParseOad(ByteReader reader, int start)
        {
            byte[] bytes = reader.ReadBytes(4);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Oad,
                RawBytes = CaptureRange(reader, start),
                Value = bytes,
                DisplayText = HexConverter.ByteArrayToHexString(bytes, string.Empty),
                ConsumedLength = reader.Position - start
            };
        }

        /// <summary>
        /// The layout is an OAD, a one-byte count, then that many OADs. Items holds the first OAD
        /// plus each one read. Each child's RawBytes and Value are the same array. Example: 52, an
        /// OAD, 02, and two OADs give "ROAD[2]" with three items and ConsumedLength 14.
        /// </summary>
        private static Dlt698DataValue ParseRoad(ByteReader reader, int start)
        {
            byte[] oad1 = reader.ReadBytes(4);
            int num = reader.ReadByte();
            List<Dlt698DataValue> items = new List<Dlt698DataValue>(num + 1);
            items.Add(new Dlt698DataValue
                      {
                          DataType = Dlt698DataType.Oad,
                          RawBytes = oad1,
                          Value = oad1,
                          DisplayText = HexConverter.ByteArrayToHexString(oad1, string.Empty),
                          ConsumedLength = 4
                      });
            // The loop stops once fewer than 4 bytes remain, so a truncated list keeps the
            // declared count in the text and leaves any trailing partial bytes unread.
            for (int i = 0; i < num && reader.Remaining >= 4; i++)
            {
                byte[] oad = reader.ReadBytes(4);
                items.Add(new Dlt698DataValue
                          {
                              DataType = Dlt698DataType.Oad,
                              RawBytes = oad,
                              Value = oad,
                              DisplayText = HexConverter.ByteArrayToHexString(oad, string.Empty),
                              ConsumedLength = 4
                          });
            }

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Road,
                RawBytes = CaptureRange(reader, start),
                Value = items,
                DisplayText = string.Format(CultureInfo.InvariantCulture, "ROAD[{0}]", num),
                ConsumedLength = reader.Position - start,
                Items = items
            };
        }

        /// <summary>
        /// Four opaque bytes with the same handling as OAD.
        /// </summary>
        private static Dlt698DataValue ParseOmd(ByteReader reader, int start)
        {
            byte[] bytes = reader.ReadBytes(4);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Omd,
                RawBytes = CaptureRange(reader, start),
                Value = bytes,
                DisplayText = HexConverter.ByteArrayToHexString(bytes, string.Empty),
                ConsumedLength = reader.Position - start
            };
        }

        /// <summary>
        /// Three bytes kept as raw hex; the unit and the interval are not separated.
        /// </summary>
        private static Dlt698DataValue ParseTi(ByteReader reader, int start)
        {
            byte[] bytes = reader.ReadBytes(3);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Ti,
                RawBytes = CaptureRange(reader, start),
                Value = bytes,
                DisplayText = HexConverter.ByteArrayToHexString(bytes, string.Empty),
                ConsumedLength = reader.Position - start
            };
        }
        /// <summary>
        /// Length-prefixed like an octet string; only the display text comes from
        /// Dlt698TsaFormatter.Describe.
        /// </summary>
        private static Dlt698DataValue ParseTsa(ByteReader reader, int start)
        {
            byte[] bytes = ReadLengthPrefixed(reader);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Tsa,
                RawBytes = CaptureRange(reader, start),
                Value = bytes,
                DisplayText = Dlt698TsaFormatter.Describe(bytes),
                ConsumedLength = reader.Position - start
            };
        }

        /// <summary>
        /// Serves the tags that share octet-string layout; the caller supplies the DataType and the
        /// text shown for an empty payload.
        /// </summary>
        private static Dlt698DataValue ParseOctetStringAs(ByteReader reader, int start, Dlt698DataType type, string emptyText)
        {
            byte[] bytes = ReadLengthPrefixed(reader);
            return new Dlt698DataValue
            {
                DataType = type,
                RawBytes = CaptureRange(reader, start),
                Value = bytes,
                DisplayText = bytes.Length == 0 ? emptyText : HexConverter.ByteArrayToHexString(bytes, string.Empty),
                ConsumedLength = reader.Position - start
            };
        }

        /// <summary>
        /// One type byte followed by two tagged Data bounds. The type byte becomes an Enum item
        /// with its own one-byte RawBytes. Example: 58 00 11 01 11 05 gives items Enum 0, Unsigned
        /// 1 and Unsigned 5, with ConsumedLength 6.
        /// </summary>
        private static Dlt698DataValue ParseRegion(ByteReader reader, int start, int depth = 0)
        {
            byte type = reader.ReadByte();
            List<Dlt698DataValue> items = new List<Dlt698DataValue>();

            items.Add(new Dlt698DataValue
            {
                DataType = Dlt698DataType.Enum,
                RawBytes = new[] { type },
                Value = type,
                DisplayText = type.ToString(CultureInfo.InvariantCulture),
                ConsumedLength = 1
            });

            // ParseItem returns null only when no bytes remain, so a missing bound is simply left
            // out. Exceptions inside a bound are not caught here.
            Dlt698DataValue low = ParseItem(reader, depth + 1);
            if (low != null)
            {
                items.Add(low);
            }

            Dlt698DataValue high = ParseItem(reader, depth + 1);
            if (high != null)
            {
                items.Add(high);
            }

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Region,
                RawBytes = CaptureRange(reader, start),
                Value = items,
                DisplayText = "Region",
                ConsumedLength = reader.Position - start,
                Items = items
            };
        }

        /// <summary>
        /// Scaler is signed and unit is a raw code; Value is the text, not the numbers. Example: FE
        /// 21 gives "10^-2 x 33".
        /// </summary>
        private static Dlt698DataValue ParseScalerUnit(ByteReader reader, int start)
        {
            sbyte scaler = (sbyte)reader.ReadByte();
            byte unit = reader.ReadByte();
            string display = string.Format(CultureInfo.InvariantCulture, "10^{0} x {1}", scaler, unit);

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.ScalerUnit,
                RawBytes = CaptureRange(reader, start),
                Value = display,
                DisplayText = display,
                ConsumedLength = reader.Position - start
            };
        }
        /// <summary>
        /// Accepts counts 0..4096. RSD choices 3 and 11 and the MS list choices call it before
        /// looping.
        /// </summary>
        private static void EnsureElementCount(int length, string label)
        {
            if (length < 0 || length > MaxElementCount)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Dlt698DataParser: {0} length {1} out of range [0,{2}].", label, length, MaxElementCount));
            }
        }
        /// <summary>
        /// Entry point for a reader positioned at an RSD choice byte with no tag. RawBytes are
        /// captured from start, so passing the current position gives RawBytes without a tag. Depth
        /// starts at 0.
        /// </summary>
        public static Dlt698DataValue ParseRsd(ByteReader reader, int start)
        {
            return ParseRsd(reader, start, 0);
        }

        /// <summary>
        /// The depth check is repeated here because choice 11 recurses into ParseRsd directly,
        /// without passing through ParseItem.
        /// </summary>
        private static Dlt698DataValue ParseRsd(ByteReader reader, int start, int depth)
        {
            if (depth > MaxNestingDepth)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "RSD: nesting depth exceeded {0}.", MaxNestingDepth));
            }

            // The choice byte alone selects the layout that follows, so a wrong choice misreads
            // every later byte.
            byte choice = reader.ReadByte();
            var items = new List<Dlt698DataValue>();
            string display;

            switch (choice)
            {
                case 0: // 不选择任何 RSD
                    display = "RSD choice 0 (none)";
                    break;

                case 1: // 选择一个记录
                {
                    // Choice 1 is an untagged OAD followed by one tagged Data value.
                    items.Add(ParseOad(reader, reader.Position));
                    var value = ParseItem(reader, depth + 1);
                    if (value != null)
                    {
                        items.Add(value);
                    }

                    display = "RSD choice 1 (record by value)";
                    break;
                }

                case 2: // 选择一个范围：[起始值, 结束值] + 时间间隔
                {
                    // Only the inner items are added (OAD, start, end, interval), not the wrapper,
                    // so the range's elements sit flat in this RSD.
                    var range = ParseSelectFixRange(reader, depth);
                    items.AddRange(range.Items);

                    display = "RSD choice 2 (range)";
                    break;
                }

                case 3: // 选择多个记录
                {
                    // Choice 3 uses an A-XDR length, not a single byte, so the count can exceed
                    // 255 up to the MaxElementCount cap.
                    int count = ParseLength(reader);
                    EnsureElementCount(count, "SelectFixN");
                    // Unlike choice 2, each element keeps its wrapper, which has DataType Rsd, and
                    // its text is replaced with "Record[1]", "Record[2]" and so on.
                    for (int i = 0; i < count; i++)
                    {
                        var single = ParseSelectFixRange(reader, depth);
                        single.DisplayText = string.Format(CultureInfo.InvariantCulture, "Record[{0}]", i + 1);
                        items.Add(single);
                    }

                    display = string.Format(CultureInfo.InvariantCulture, "RSD choice 3 (record[{0}])", count);
                    break;
                }

                case 4:
                case 5:
                {
                    // Choices 4 and 5 are an untagged DateTimeS followed by an untagged MS; the
                    // keyword only prefixes the time's display text.
                    string keyword = (choice == 4) ? "FirstN" : "LastN";
                    items.Add(ParseAttribute(reader, keyword));
                    items.Add(ParseMs(reader, reader.Position, depth + 1));
                    display = string.Format(CultureInfo.InvariantCulture, "RSD choice {0} ({1})", choice, keyword);
                    break;
                }

                case 6:
                case 7:
                case 8:
                {
                    // Choices 6, 7 and 8 read a start and an end DateTimeS, an untagged TI and an
                    // MS, giving four items with texts such as "LastNStart=…" and "LastNEnd=…".
                    string keyword = null;
                    switch (choice)
                    {
                        case 7:
                            keyword = "LastN";
                            break;
                        case 6:
                            keyword = "FirstN";
                            break;
                        default:
                            keyword = "UnionThreeN";
                            break;
                    }
                    items.Add(ParseAttribute(reader, keyword + "Start"));
                    items.Add(ParseAttribute(reader, keyword + "End"));
                    items.Add(ParseTi(reader, reader.Position));
                    items.Add(ParseMs(reader, reader.Position, depth + 1));
                    display = string.Format(CultureInfo.InvariantCulture, "RSD choice {0} ({1})", choice, keyword);
                    break;
                }

                case 9:
                    // Choice 9 carries one untagged unsigned byte.
                    items.Add(ParseUnsigned(reader, reader.Position));
                    display = "RSD choice 9 (first)";
                    break;

                case 10:
                    items.Add(ParseUnsigned(reader, reader.Position));
                    // Choice 10 is an untagged unsigned byte followed by an MS.
                    items.Add(ParseMs(reader, reader.Position, depth + 1));
                    display = "RSD choice 10 (firstN)";
                    break;

                case 11:
                {
                    // Choice 11 holds nested untagged RSDs, each one level deeper, so a long
                    // self-nesting chain ends at the depth check in the private ParseRsd.
                    int count = ParseLength(reader);
                    EnsureElementCount(count, "RelatedChoice");
                    for (int i = 0; i < count; i++)
                    {
                        items.Add(ParseRsd(reader, reader.Position, depth + 1));
                    }

                    display = string.Format(CultureInfo.InvariantCulture, "RSD choice 11 (RelatedChoice[{0}])", count);
                    break;
                }

                // An unknown choice throws: an enclosing Array or Structure keeps what it already
                // has, and otherwise Parse produces its Unknown fallback.
                default:
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "RSD: unsupported choice {0}", choice));
            }

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Rsd,
                RawBytes = CaptureRange(reader, start),
                Value = items,
                DisplayText = display,
                ConsumedLength = reader.Position - start,
                Items = items
            };
        }

        /// <summary>
        /// Has no tag, so it records its own start. It reads an untagged OAD, then three tagged
        /// items: begin, end and interval. A missing item is skipped only when no bytes are left.
        /// Its DataType is Rsd, which choice 3 relies on when it relabels it.
        /// </summary>
        private static Dlt698DataValue ParseSelectFixRange(ByteReader reader, int depth)
        {
            int start = reader.Position;
            var items = new List<Dlt698DataValue>
            {
                ParseOad(reader, reader.Position),
            };

            // The bounds go through ParseItem one level deeper, so they can be any tagged type,
            // including nested containers.
            var begin = ParseItem(reader, depth + 1);
            if (begin != null)
            {
                items.Add(begin);
            }

            var end = ParseItem(reader, depth + 1);
            if (end != null)
            {
                items.Add(end);
            }

            var step = ParseItem(reader, depth + 1);
            if (step != null)
            {
                items.Add(step);
            }

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Rsd,
                RawBytes = CaptureRange(reader, start),
                Value = items,
                DisplayText = "SelectFixRange",
                ConsumedLength = reader.Position - start,
                Items = items
            };
        }

        /// <summary>
        /// Reads an untagged 7-byte DateTimeS, so RawBytes exclude any tag, then prefixes the text
        /// with "keyword=". Value is still the DateTime or the invalid-case string.
        /// </summary>
        private static Dlt698DataValue ParseAttribute(ByteReader reader, string keyword)
        {
            var value = ParseDateTimeS(reader, reader.Position);
            value.DisplayText = keyword + "=" + value.DisplayText;
            return value;
        }
        /// <summary>
        /// A choice byte of 0 is followed by a 4-byte OAD; any other value is read as a ROAD. The
        /// choice itself becomes the first item, an Enum. Example: 5B 00 plus four OAD bytes gives
        /// "CSD OAD" with two items and ConsumedLength 6.
        /// </summary>
        private static Dlt698DataValue ParseCsd(ByteReader reader, int start)
        {
            byte type = reader.ReadByte();
            var items = new List<Dlt698DataValue>();
            string display;
            items.Add(CreateValue(Dlt698DataType.Enum, type, type.ToString(CultureInfo.InvariantCulture), new[] { type }));
            // Only 0 is tested, so every nonzero choice, not just 1, takes the ROAD branch.
            if (type == 0)
            {
                var oad = reader.ReadBytes(4);
                items.Add(CreateBytesValue(Dlt698DataType.Oad, oad));
            }
            else
            {
                items.Add(ParseRoad(reader, reader.Position));
            }

            display = type == 0 ? "CSD OAD" : "CSD ROAD";
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Csd,
                RawBytes = CaptureRange(reader, start),
                Value = items,
                DisplayText = display,
                ConsumedLength = reader.Position - start,
                Items = items
            };
        }
        /// <summary>
        /// Entry point for a reader positioned at an MS choice byte with no tag; depth starts at 0.
        /// </summary>
        public static Dlt698DataValue ParseMs(ByteReader reader, int start)
        {
            return ParseMs(reader, start, 0);
        }

        /// <summary>
        /// Every list choice reads its count with ParseLength and caps it with EnsureElementCount
        /// before looping. Element reads then throw if bytes run out.
        /// </summary>
        private static Dlt698DataValue ParseMs(ByteReader reader, int start, int depth)
        {
            byte choice = reader.ReadByte();
            var items = new List<Dlt698DataValue>();
            string display;

            switch (choice)
            {
                // Choices 0 and 1 carry no further bytes and yield an MS with an empty item list.
                case 0:
                    display = "MS all-user";
                    break;
                case 1:
                    display = "MS master";
                    break;
                case 2:
                {
                    int count = ParseLength(reader);
                    EnsureElementCount(count, "UserTypeList");
                    for (int i = 0; i < count; i++)
                    {
                        // User types are untagged single bytes.
                        items.Add(ParseUnsigned(reader, reader.Position));
                    }

                    display = string.Format(CultureInfo.InvariantCulture, "MS user type list[{0}]", count);
                    break;
                }
                case 3:
                {
                    int count = ParseLength(reader);
                    EnsureElementCount(count, "TsaList");
                    for (int i = 0; i < count; i++)
                    {
                        // Each TSA carries its own length prefix, so entries can differ in size.
                        items.Add(ParseTsa(reader, reader.Position));
                    }

                    display = string.Format(CultureInfo.InvariantCulture, "MS TSA list[{0}]", count);
                    break;
                }
                case 4:
                {
                    int count = ParseLength(reader);
                    EnsureElementCount(count, "MeterList");
                    for (int i = 0; i < count; i++)
                    {
                        // Each entry is an untagged two-byte big-endian number.
                        items.Add(ParseLongUnsigned(reader, reader.Position));
                    }

                    display = string.Format(CultureInfo.InvariantCulture, "MS meter serial list[{0}]", count);
                    break;
                }
                case 5:
                case 6:
                case 7:
                {
                    string typeName;
                    // Choices 5, 6 and 7 are parsed the same way, as lists of untagged Regions
                    // (type byte plus two tagged bounds). The name only changes the display and
                    // the error label.
                    switch (choice)
                    {
                        case 6:
                            typeName = "Mobile";
                            break;
                        case 5:
                            typeName = "Phone";
                            break;
                        default:
                            typeName = "SerialNumber";
                            break;
                    }

                    int count = ParseLength(reader);
                    EnsureElementCount(count, "RegionList " + typeName);
                    for (int i = 0; i < count; i++)
                    {
                        items.Add(ParseRegion(reader, reader.Position, depth + 1));
                    }

                    display = string.Format(CultureInfo.InvariantCulture, "MS choice {0} Region list[{1}] ({2})", choice, count, typeName);
                    break;
                }
                case 8:
                {
                    int count = ParseLength(reader);
                    EnsureElementCount(count, "SffList");
                    for (int i = 0; i < count; i++)
                    {
                        // Same encoding as the choice 4 list: untagged two-byte entries.
                        items.Add(ParseLongUnsigned(reader, reader.Position));
                    }

                    display = string.Format(CultureInfo.InvariantCulture, "MS SFF list[{0}]", count);
                    break;
                }
                case 9:
                    // Choice 9 carries one untagged unsigned byte.
                    items.Add(ParseUnsigned(reader, reader.Position));
                    display = "MS logic address";
                    break;
                default:
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "MS: unsupported choice {0}", choice));
            }

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Ms,
                RawBytes = CaptureRange(reader, start),
                Value = items,
                DisplayText = display,
                ConsumedLength = reader.Position - start,
                Items = items
            };
        }

        /// <summary>
        /// The count is a single byte (0..255), not an A-XDR length, and each CSD follows without a
        /// tag.
        /// </summary>
        private static Dlt698DataValue ParseRcsd(ByteReader reader, int start)
        {
            // The loop stops early when the reader is empty, but an exception inside a CSD is not
            // caught here and ends the whole RCSD.
            int count = reader.ReadByte();
            List<Dlt698DataValue> items = new List<Dlt698DataValue>(count);

            for (int i = 0; i < count && reader.Remaining > 0; i++)
            {
                items.Add(ParseCsd(reader, reader.Position));
            }

            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Rcsd,
                RawBytes = CaptureRange(reader, start),
                Value = items,
                DisplayText = string.Format(CultureInfo.InvariantCulture, "RCSD[{0}]", count),
                ConsumedLength = reader.Position - start,
                Items = items
            };
        }

        /// <summary>
        /// Value joins the OAD and the payload without the length prefix, while RawBytes keeps it.
        /// Example: an OAD, then 02 AA BB, gives a 6-byte Value and RawBytes of 8 bytes, including
        /// the tag.
        /// </summary>
        private static Dlt698DataValue ParseSid(ByteReader reader, int start)
        {
            byte[] oad = reader.ReadBytes(4);
            byte[] random = ReadLengthPrefixed(reader);
            byte[] sid = CombineBytes(oad, random);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.Sid,
                RawBytes = CaptureRange(reader, start),
                Value = sid,
                DisplayText = HexConverter.ByteArrayToHexString(sid, string.Empty),
                ConsumedLength = reader.Position - start
            };
        }
        /// <summary>
        /// Both length prefixes are dropped from Value, so the boundary between the two blocks is
        /// lost there and must be read from RawBytes. Example: an OAD, then a 2-byte and a 4-byte
        /// block, gives a 10-byte Value and 13 RawBytes.
        /// </summary>
        private static Dlt698DataValue ParseSidMac(ByteReader reader, int start)
        {
            byte[] oad = reader.ReadBytes(4);
            byte[] random = ReadLengthPrefixed(reader);
            byte[] mac = ReadLengthPrefixed(reader);
            byte[] sidMac = CombineBytes(CombineBytes(oad, random), mac);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.SidMac,
                RawBytes = CaptureRange(reader, start),
                Value = sidMac,
                DisplayText = HexConverter.ByteArrayToHexString(sidMac, string.Empty),
                ConsumedLength = reader.Position - start
            };
        }

        /// <summary>
        /// Five bytes kept as raw hex and not split into fields.
        /// </summary>
        private static Dlt698DataValue ParseComDcb(ByteReader reader, int start)
        {
            byte[] bytes = reader.ReadBytes(5);
            return new Dlt698DataValue
            {
                DataType = Dlt698DataType.ComDcb,
                RawBytes = CaptureRange(reader, start),
                Value = bytes,
                DisplayText = HexConverter.ByteArrayToHexString(bytes, string.Empty),
                ConsumedLength = reader.Position - start
            };
        }

        /// <summary>
        /// 返回从 <paramref name="start"/> 至 reader 当前位置的独立字节数组拷贝。
        /// </summary>
        private static byte[] CaptureRange(ByteReader reader, int start)
        {
            // Every reader's RawBytes come from here as fresh copies, so changing them leaves the
            // input array untouched. start and Position are both indexes into reader.Buffer.
            return CopyRange(reader, start, (reader?.Position ?? 0) - start);
        }

        private static byte[] CopyRange(ByteReader reader, int start, int length)
        {
            byte[] buffer = reader?.Buffer;
            // With a null reader the source is empty, so only a zero-length copy at 0 can succeed.
            if (buffer == null)
            {
                buffer = Array.Empty<byte>();
            }

            byte[] copy = new byte[length];
            Array.Copy(buffer, start, copy, 0, length);
            return copy;
        }

        /// <summary>
        /// 把 reader 从当前位置到末尾的所有剩余字节复制为一个新数组，
        /// 供未知/保底分支使用。
        /// </summary>
        private static byte[] ReadRemainingArray(ByteReader reader)
        {
            // The empty case lets the default branch return only the tag without calling
            // ReadBytes(0).
            if (reader.Remaining <= 0)
            {
                return Array.Empty<byte>();
            }

            return reader.ReadBytes(reader.Remaining);
        }

        /// <summary>
        /// 拼接两段字节数组。
        /// </summary>
        private static byte[] CombineBytes(byte[] first, byte[] second)
        {
            // Neither argument may be null; the result is first followed by second, with a length
            // equal to their sum.
            byte[] combined = new byte[first.Length + second.Length];
            Array.Copy(first, 0, combined, 0, first.Length);
            Array.Copy(second, 0, combined, first.Length, second.Length);
            return combined;
        }

        /// <summary>
        /// Wraps bytes already consumed. raw becomes RawBytes as it is, without a copy, and
        /// ConsumedLength is its length.
        /// </summary>
        private static Dlt698DataValue CreateValue(Dlt698DataType type, object value, string display, byte[] raw)
        {
            return new Dlt698DataValue
            {
                DataType = type,
                RawBytes = raw,
                Value = value,
                DisplayText = display,
                ConsumedLength = raw.Length
            };
        }

        /// <summary>
        /// Value and RawBytes are the same array; ConsumedLength is its length, with no tag
        /// counted.
        /// </summary>
        private static Dlt698DataValue CreateBytesValue(Dlt698DataType type, byte[] bytes)
        {
            return new Dlt698DataValue
            {
                DataType = type,
                RawBytes = bytes,
                Value = bytes,
                DisplayText = HexConverter.ByteArrayToHexString(bytes, string.Empty),
                ConsumedLength = bytes.Length
            };
        }
        /// <summary>
        /// A-XDR 变长字段的规则是长度前缀后跟 <c>length</c> 字节有效负荷。
        /// </summary>
        private static byte[] ReadLengthPrefixed(ByteReader reader)
        {
            int length = ParseLength(reader);
            // A prefix claiming more bytes than remain throws here, before any payload is read. A
            // zero prefix returns an empty array.
            EnsureAvailable(reader, length, "LengthPrefixed");
            return reader.ReadBytes(length);
        }

        private static void EnsureAvailable(ByteReader reader, int length, string label)
        {
            // The message reports the label, the requested length and the bytes remaining, which
            // tells apart truncated input and a corrupt length.
            if (length < 0 || length > reader.Remaining)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Dlt698DataParser: {0} length {1} exceeds remaining {2} bytes.", label, length, reader.Remaining));
            }
        }

        /// <summary>
        /// 读取 A-XDR 长度编码（短格式 / 长格式）。
        /// </summary>
        private static int ParseLength(ByteReader reader)
        {
            // Short form: a first byte below 0x80 is the length itself, so 05 gives 5. Long form:
            // the low 7 bits count the big-endian bytes that follow, so 82 01 00 gives 256.
            int first = reader.ReadByte();
            if ((first & 0x80) == 0)
            {
                return first;
            }

            int lengthBytes = first & 0x7F;
            // At most 4 length bytes are accepted; 0x85 or higher throws. A bare 0x80 reads no
            // bytes and gives length 0.
            if (lengthBytes > sizeof(int))
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Dlt698DataParser: length field of {0} bytes is not supported.", lengthBytes));
            }

            long value = 0;
            for (int i = 0; i < lengthBytes; i++)
            {
                value = (value << 8) | reader.ReadByte();
            }

            // Four bytes can exceed int range: 84 FF FF FF FF (4294967295) throws, while 84 7F FF
            // FF FF gives int.MaxValue.
            if (value > int.MaxValue)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Dlt698DataParser: length {0} out of range.", value));
            }

            return (int)value;
        }

        private static long ReadInt64(ByteReader reader)
        {
            // Eight bytes are shifted in big-endian order, so the first byte's high bit ends up as
            // the sign bit: eight FF bytes give -1, and 00 00 00 00 00 00 01 00 gives 256.
            long value = 0;
            for (int i = 0; i < sizeof(long); i++)
            {
                value = (value << 8) | reader.ReadByte();
            }

            return value;
        }

        private static ulong ReadUInt64(ByteReader reader)
        {
            // The same assembly with unsigned arithmetic: eight FF bytes give
            // 18446744073709551615.
            ulong value = 0;
            for (int i = 0; i < sizeof(ulong); i++)
            {
                value = (value << 8) | reader.ReadByte();
            }

            return value;
        }
    }
}
