/*
 * Turns TSA content bytes into readable text built from the Dlt698Messages strings. Describe
 * splits the first byte into a configured address length, an address type and a logic address, and
 * takes up to that many address bytes after the header. It adds a note when the content is shorter
 * than configured, or shows any leftover bytes as tail data. FormatHeaderOnly builds the shared
 * prefix: raw length, first byte, logic address text, address type text and configured length.
 */
using System;
using System.Linq;
using MelsaVo.Core.Utilities;

namespace MelsaVo.Protocols.DLT698.DataTypes
{
    /// <summary>
    /// DL/T 698.1 TSA 内容格式化器。
    /// </summary>
    public static class Dlt698TsaFormatter
    {
        /// <summary>
        /// 把 TSA 二进制值格式化为标准化可读文本。
        /// </summary>
        /// <param name="tsaContent">
        /// 纯 TSA 内容（不含 TSA 类型标记 0x64）。
        /// </param>
        /// <returns>
        /// 返回逻辑地址、地址域长度与十六进制内容混合的标准化文本。
        /// </returns>
        public static string Describe(byte[] tsaContent)
        {
            // A null argument is treated like empty content, so it never throws and gets the
            // empty-TSA text.
            byte[] content = tsaContent ?? Array.Empty<byte>();

            if (content.Length == 0)
            {
                return Dlt698Messages.Dlt698EmptyTsa;
            }

            byte firstByte = content[0];
            // Bits 0–3 plus one give the configured address length, bits 4–5 the address type and
            // bits 6–7 the logic address. For example, 0x05 gives 6 bytes, type 0 and logic 0.
            int configuredLength = (firstByte & 0x0F) + 1;
            int addressType = (firstByte >> 4) & 0x03;
            int logicAddress = (firstByte >> 6) & 0x03;

            int dataOffset = 1;
            string addressText;

            switch (addressType)
            {
                case 0:
                    addressText = Dlt698Messages.Dlt698AddressSingle;
                    break;

                case 1:
                    addressText = Dlt698Messages.Dlt698AddressGroup;
                    break;

                case 2:
                    // Type 2 needs a second header byte, shown in decimal as the address text, and
                    // the address bytes then start at index 2. With only the first byte, the
                    // header text is returned with a too-short note.
                    if (content.Length < 2)
                    {
                        return FormatHeaderOnly(
                            content.Length,
                            firstByte,
                            logicAddress,
                            Dlt698Messages.Dlt698AddressWildcard,
                            configuredLength) + Dlt698Messages.Dlt698HeaderTooShort;
                    }

                    addressText = content[1].ToString();
                    dataOffset = 2;
                    break;

                default:
                    addressText = Dlt698Messages.Dlt698AddressUnknown;
                    break;
            }

            int availablePayloadLength = Math.Max(
                0,
                content.Length - dataOffset);

            // Worked example: first byte 0x05 followed by seven bytes gives configured 6 and
            // available 7, so six address bytes are shown and one byte is left as tail data.
            int actualPayloadLength = Math.Min(
                configuredLength,
                availablePayloadLength);

            byte[] addressBytes = content
                .Skip(dataOffset)
                .Take(actualPayloadLength)
                .ToArray();

            string result = FormatHeaderOnly(
                content.Length,
                firstByte,
                logicAddress,
                addressText,
                configuredLength);

            result +=
                Dlt698Messages.Dlt698AddressBytesPrefix +
                HexConverter.ByteArrayToHexString(
                    addressBytes,
                    string.Empty);

            // When fewer bytes exist than configured, the text reports configured against actual
            // counts and returns. No tail data can exist in that case.
            if (actualPayloadLength < configuredLength)
            {
                return result + string.Format(
                    Dlt698Messages.Dlt698AddressBytesTruncatedFormat,
                    configuredLength,
                    actualPayloadLength);
            }

            // Bytes beyond the configured length are shown separately, so a content that is too
            // long is still described in full.
            int extraLength = availablePayloadLength - configuredLength;

            if (extraLength > 0)
            {
                byte[] extraBytes = content
                    .Skip(dataOffset + configuredLength)
                    .Take(extraLength)
                    .ToArray();

                result +=
                    Dlt698Messages.Dlt698TailDataPrefix +
                    HexConverter.ByteArrayToHexString(
                        extraBytes,
                        Dlt698Messages.EmptyText);
            }

            return result;
        }

        /// <summary>
        /// 格式化头部信息。
        /// </summary>
        private static string FormatHeaderOnly(
            int rawContentLength,
            byte firstByte,
            int logicAddress,
            string addressText,
            int configuredLength)
        {
            string logicText;

            // The logic address is two bits wide, so the default branch only covers the value 3.
            switch (logicAddress)
            {
                case 0:
                    logicText = Dlt698Messages.Dlt698LogicPhysical;
                    break;

                case 1:
                    logicText = Dlt698Messages.Dlt698LogicRelay;
                    break;

                case 2:
                    logicText = Dlt698Messages.Dlt698LogicExtended;
                    break;

                default:
                    logicText = Dlt698Messages.Dlt698LogicReserved;
                    break;
            }

            return string.Format(
                Dlt698Messages.Dlt698TsaHeaderFormat,
                rawContentLength,
                firstByte) +
                string.Format(
                    Dlt698Messages.Dlt698TsaSemanticsFormat,
                    logicText,
                    addressText,
                    configuredLength);
        }
    }
}
