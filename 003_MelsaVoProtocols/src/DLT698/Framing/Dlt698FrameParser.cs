/*
 * Checks and decodes one DL/T 698 link frame into a Dlt698FrameEnvelope. Parse first cuts off any
 * bytes before the start byte. It then checks, in this order, the minimum size, the start and end
 * bytes, the declared length, the address layout, the header checksum and the frame checksum. At
 * the first failure it returns a result from CreateInvalidResult, naming the field, offset and
 * expected and actual text. Only a frame that passes every check is decoded into control bits,
 * server and client address, and APDU bytes.
 */
using System;
using System.Globalization;
using System.Linq;

using MelsaVo.Core.Utilities;
using MelsaVo.Protocols.DLT698.Infrastructure;
using MelsaVo.Protocols.DLT698.Model;

namespace MelsaVo.Protocols.DLT698.Framing
{
    /// <summary>
    /// DL/T 698 HCS 帧解析器。
    /// </summary>
    public sealed class Dlt698FrameParser
    {
        /// <summary>
        /// 帧长度字段中的有效长度掩码。
        /// </summary>
        private const ushort LengthMask = 0x3FFF;

        /// <summary>
        /// 解析一帧 DL/T 698 报文。
        ///
        /// 输入 rawFrame 必须完整包含：
        ///
        /// 68 L C SA CA HCS APDU FCS 16
        /// </summary>
        public Dlt698FrameEnvelope Parse(byte[] rawFrame)
        {
            // Empty input uses offset -1 because there is no byte to point at.
            if (rawFrame == null || rawFrame.Length == 0)
            {
                return CreateInvalidResult(
                    Array.Empty<byte>(),
                    Dlt698ParseError.EmptyInput,
                    Dlt698Messages.Dlt698EmptyInputExpecting68,
                    -1,
                    0,
                    Dlt698Messages.Dlt698InputField,
                    Dlt698Messages.Dlt698ExpectedFrameStart,
                    Dlt698Messages.Dlt698ActualEmptyInput);
            }

            // Only bytes before the first start byte are removed. Trailing bytes after the end
            // byte stay in, so they make the end-byte or length check fail.
            byte[] normalizedFrame =
                NormalizeFrameStart(rawFrame);

            // Twelve bytes is the smallest layout accepted: start, two length bytes, control,
            // address feature, one address byte, client address, two HCS bytes, two FCS bytes and
            // end, with an empty APDU.
            if (normalizedFrame.Length < 12)
            {
                return CreateInvalidResult(
                    normalizedFrame,
                    Dlt698ParseError.IncompleteFrame,
                    Dlt698Messages.Dlt698FrameBytesInsufficient,
                    normalizedFrame.Length,
                    0,
                    Dlt698Messages.LengthField,
                    Dlt698Messages.MinimumAtLeast,
                    normalizedFrame.Length + Dlt698Messages.BytesSuffix);
            }

            // This check can only fail when the input held no start byte at all, because
            // NormalizeFrameStart then returns the input unchanged.
            if (normalizedFrame[0] != DLT698Framing.FRAME_START)
            {
                return CreateInvalidResult(
                    normalizedFrame,
                    Dlt698ParseError.InvalidStartChar,
                    Dlt698Messages.Dlt698InvalidStartCharExpecting68,
                    0,
                    1,
                    Dlt698Messages.StartDelimiter,
                    Dlt698Messages.Dlt698ExpectedStartDelimiter,
                    normalizedFrame[0]
                        .ToString(Dlt698Messages.Dlt698HexByteFormat));
            }

            if (normalizedFrame[normalizedFrame.Length - 1] != DLT698Framing.FRAME_END)
            {
                return CreateInvalidResult(
                    normalizedFrame,
                    Dlt698ParseError.InvalidEndChar,
                    Dlt698Messages.Dlt698InvalidEndCharExpecting16,
                    normalizedFrame.Length - 1,
                    1,
                    Dlt698Messages.EndDelimiter,
                    Dlt698Messages.Dlt698ExpectedEndDelimiter,
                    normalizedFrame[normalizedFrame.Length - 1]
                        .ToString(Dlt698Messages.Dlt698HexByteFormat));
            }

            // The length field is stored low byte first in bytes 1 and 2.
            ushort lengthRaw =
                (ushort)(
                    normalizedFrame[1] |
                    (normalizedFrame[2] << 8));

            // The mask keeps the low 14 bits. The two top bits take no part in the length checks
            // but stay visible in LengthRaw.
            int declaredLength =
                lengthRaw & LengthMask;

            // The declared length counts every byte except the start and end bytes, so a declared
            // 23 needs a 25-byte frame.
            if (normalizedFrame.Length != declaredLength + 2)
            {
                return CreateInvalidResult(
                    normalizedFrame,
                    Dlt698ParseError.IncompleteFrame,
                    Dlt698Messages.Dlt698FrameLengthMismatch,
                    1,
                    2,
                    Dlt698Messages.LengthField,
                    (normalizedFrame.Length - 2)
                        .ToString(
                            CultureInfo.InvariantCulture),
                    declaredLength
                        .ToString(
                            CultureInfo.InvariantCulture));
            }

            byte controlRaw = normalizedFrame[3];

            byte addressFeature = normalizedFrame[4];

            // The low nibble plus one gives the SA length, so 0x05 gives 6 bytes.
            int saLength =
                (addressFeature & 0x0F) + 1;

            int logicAddress =
                (addressFeature >> 4) & 0x03;

            int addressType =
                (addressFeature >> 6) & 0x03;

            // With logic address 2, the first SA byte is an extended logic address. It counts
            // inside saLength, so the plain address starts one byte later and is one byte shorter.
            int extendedLogicLength =
                logicAddress == 2 ? 1 : 0;

            int saBytesOffset =
                5 + extendedLogicLength;

            int actualSaLength =
                saLength - extendedLogicLength;

            // Worked layout for feature byte 0x05: SA at 5–10, CA at 11, HCS at 12–13, APDU from
            // 14.
            int caOffset =
                5 + saLength;

            int hcsOffset =
                caOffset + 1;

            int apduOffset =
                hcsOffset + 2;

            // The FCS sits right before the end byte. With declared length 23 the frame has 25
            // bytes, the end byte at 24 and the FCS at 22–23, so the APDU runs from 14 to 21,
            // which is eight bytes.
            int fcsOffset =
                declaredLength - 1;

            int apduLength =
                fcsOffset - apduOffset;

            // These checks keep every later index inside the frame. A large SA length can push CA
            // or HCS past the FCS position, and then apduLength turns negative.
            if (actualSaLength <= 0 ||
                caOffset >= normalizedFrame.Length ||
                hcsOffset + 1 >= normalizedFrame.Length ||
                fcsOffset + 1 >= normalizedFrame.Length ||
                apduLength < 0)
            {
                // The frame has at least 12 bytes here, so this always gives 4, which points the
                // error at the address feature byte.
                int realOffset =
                    Math.Min(
                        Math.Min(
                            4,
                            normalizedFrame.Length - 1),
                        normalizedFrame.Length - 1);

                return CreateInvalidResult(
                    normalizedFrame,
                    Dlt698ParseError.IncompleteFrame,
                    Dlt698Messages.Dlt698AddressFieldExceeds,
                    realOffset,
                    1,
                    Dlt698Messages.Dlt698AddressFeatureField,
                    Dlt698Messages.Dlt698LeastFrameStructure,
                    Dlt698Messages.Dlt698AtLeast12Bytes);
            }

            // Both checksums are stored low byte first.
            ushort declaredHeaderChecksum =
                (ushort)(
                    normalizedFrame[hcsOffset] |
                    (normalizedFrame[hcsOffset + 1] << 8));

            // The HCS span starts at index 1, after the start byte. With caOffset as its extent it
            // ends at the client address, just before the HCS itself.
            ushort calculatedHeaderChecksum =
                HexConverter.CalculateFcs16(
                    normalizedFrame,
                    1,
                    caOffset);

            if (declaredHeaderChecksum !=
                calculatedHeaderChecksum)
            {
                return CreateInvalidResult(
                    normalizedFrame,
                    Dlt698ParseError.InvalidHeaderChecksum,
                    Dlt698Messages.Dlt698HcsChecksumMismatch,
                    hcsOffset,
                    2,
                    Dlt698Messages.HeaderChecksumField,
                    calculatedHeaderChecksum
                        .ToString(Dlt698Messages.Dlt698HexWordFormat),
                    declaredHeaderChecksum
                        .ToString(Dlt698Messages.Dlt698HexWordFormat));
            }

            ushort declaredFrameChecksum =
                (ushort)(
                    normalizedFrame[fcsOffset] |
                    (normalizedFrame[fcsOffset + 1] << 8));

            // The FCS span also starts at index 1 and ends just before the FCS bytes, so it covers
            // the HCS and the APDU as well.
            ushort calculatedFrameChecksum =
                HexConverter.CalculateFcs16(
                    normalizedFrame,
                    1,
                    declaredLength - 2);

            if (declaredFrameChecksum !=
                calculatedFrameChecksum)
            {
                return CreateInvalidResult(
                    normalizedFrame,
                    Dlt698ParseError.InvalidFrameChecksum,
                    Dlt698Messages.Dlt698FrameChecksumMismatch,
                    fcsOffset,
                    2,
                    Dlt698Messages.FrameChecksumField,
                    calculatedFrameChecksum
                        .ToString(Dlt698Messages.Dlt698HexWordFormat),
                    declaredFrameChecksum
                        .ToString(Dlt698Messages.Dlt698HexWordFormat));
            }

            byte[] addressBytes =
                new byte[actualSaLength];

            // SA bytes are stored in reverse order, so the last byte on the wire comes first: 11
            // 22 33 on the wire becomes 33 22 11 in AddressBytes and AddressHex.
            for (int i = 0; i < actualSaLength; i++)
            {
                addressBytes[i] =
                    normalizedFrame[
                        saBytesOffset +
                        actualSaLength -
                        1 -
                        i
                    ];
            }

            byte[] apduBytes =
                new byte[apduLength];

            // An empty APDU is allowed and gives a zero-length array.
            if (apduLength > 0)
            {
                Array.Copy(
                    normalizedFrame,
                    apduOffset,
                    apduBytes,
                    0,
                    apduLength);
            }

            // The function code comes from bits 0–2, and the flags from bits 3, 5, 6 and 7. Bit 4
            // is not decoded. ExtendedLogicAddress is the byte at index 5, set only when the logic
            // address is 2.
            var envelope =
                new Dlt698FrameEnvelope
                {
                    RawFrame = normalizedFrame,

                    StartChar =
                        normalizedFrame[0],

                    EndChar =
                        normalizedFrame[
                            normalizedFrame.Length - 1
                        ],

                    LengthRaw = lengthRaw,

                    LengthValue = declaredLength,

                    Control =
                        new Dlt698ControlField
                        {
                            RawValue = controlRaw,

                            FunctionCode =
                                controlRaw & 0x07,

                            ScFlag =
                                (controlRaw & 0x08) == 0x08,

                            FrameFlag =
                                (controlRaw & 0x20) == 0x20,

                            PrmFlag =
                                (controlRaw & 0x40) == 0x40,

                            DirFlag =
                                (controlRaw & 0x80) == 0x80
                        },

                    Address =
                        new Dlt698AddressField
                        {
                            ServerAddress =
                                new Dlt698ServerAddress
                                {
                                    FeatureRaw =
                                        addressFeature,

                                    AddressLength =
                                        actualSaLength,

                                    LogicAddress =
                                        logicAddress,

                                    AddressType =
                                        addressType,

                                    ExtendedLogicAddress =
                                        extendedLogicLength == 1
                                            ? normalizedFrame[5]
                                            : (byte?)null,

                                    AddressBytes =
                                        addressBytes,

                                    AddressHex =
                                        HexConverter
                                            .ByteArrayToHexString(
                                                addressBytes,
                                                string.Empty)
                                },

                            ClientAddress =
                                normalizedFrame[caOffset]
                        },

                    HeaderChecksum =
                        declaredHeaderChecksum,

                    FrameChecksum =
                        declaredFrameChecksum,

                    ApduBytes =
                        apduBytes,

                    IsValid = true,

                    Error =
                        Dlt698ParseError.None
                };

            return envelope;
        }

        /// <summary>
        /// 如果前面有杂字节，则截取 68 开始部分。
        /// </summary>
        private static byte[] NormalizeFrameStart(byte[] rawFrame)
        {
            // IndexOf returns -1 when there is no start byte and 0 when it is already first. In
            // both cases the input array itself is returned, not a copy.
            int index =
                Array.IndexOf(
                    rawFrame,
                    DLT698Framing.FRAME_START);

            if (index <= 0)
            {
                return rawFrame;
            }

            // The copy keeps everything from the first start byte to the end of the input.
            byte[] result =
                new byte[rawFrame.Length - index];

            Array.Copy(
                rawFrame,
                index,
                result,
                0,
                result.Length);

            return result;
        }

        /// <summary>
        /// 构造解析失败结果。
        /// </summary>
        private static Dlt698FrameEnvelope CreateInvalidResult(
            byte[] rawFrame,
            Dlt698ParseError error,
            string errorMessage,
            int errorOffset,
            int errorLength,
            string errorField,
            string expectedValue,
            string actualValue)
        {
            // Failures carry an empty APDU array and leave Control and Address null, so callers
            // must check IsValid before reading them. A null raw frame is stored as an empty
            // array.
            return new Dlt698FrameEnvelope
            {
                RawFrame = rawFrame ?? Array.Empty<byte>(),

                ApduBytes = Array.Empty<byte>(),

                IsValid = false,

                Error = error,

                ErrorMessage = errorMessage,

                ErrorOffset = errorOffset,

                ErrorLength = errorLength,

                ErrorField = errorField,

                ExpectedValue = expectedValue,

                ActualValue = actualValue
            };
        }
    }
}
