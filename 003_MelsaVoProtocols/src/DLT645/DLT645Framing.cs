/*
 * Builds, finds, checks and takes apart DL/T 645-2007 frames held as byte arrays. A frame is a
 * start byte, six address bytes in reverse order, a second start byte, the control code, a length
 * L, L data bytes each raised by 0x33, a checksum and an end byte. BuildFrame reverses the address
 * and encodes the data area. SearchFrame scans a buffer for the first candidate that ValidateFrame
 * accepts. The Get* accessors run ValidateFrame themselves and return an empty or zero value when
 * the frame fails.
 */
using System;
using System.Collections.Generic;
using MelsaVo.Core.Utilities;

namespace MelsaVo.Protocols.DLT645
{
    public static class DLT645Framing
    {
        public const byte FrameStart = 0x68;
        public const byte FrameEnd = 0x16;
        public const int AddressLength = 6;
        /// <summary>
        /// Two start bytes, six address bytes, control, length, checksum and end byte make 12, so a
        /// frame with data length L is always 12 + L bytes long.
        /// </summary>
        public const int MinimumFrameLength = 12;

        /// <summary>
        /// Takes the data area in plain form and encodes it here. For example, address
        /// "112233445566" gives bytes 11 22 33 44 55 66, which are written to frame[1..6] as 66 55
        /// 44 33 22 11.
        /// </summary>
        public static byte[] BuildFrame(string address, byte controlCode, byte[] dataArea = null)
        {
            byte[] addressBytes = GetAddressBytes(address);
            byte[] encodedDataArea = EncodeDataArea(dataArea ?? Array.Empty<byte>());
            byte[] frame = new byte[MinimumFrameLength + encodedDataArea.Length];

            frame[0] = FrameStart;
            for (int i = 0; i < AddressLength; i++)
            {
                frame[1 + i] = addressBytes[AddressLength - 1 - i];
            }

            frame[7] = FrameStart;
            frame[8] = controlCode;
            frame[9] = (byte)encodedDataArea.Length;
            if (encodedDataArea.Length > 0)
            {
                Array.Copy(encodedDataArea, 0, frame, 10, encodedDataArea.Length);
            }

            // The checksum covers every byte from the first start byte through the last data byte,
            // which is everything in front of the checksum position.
            frame[frame.Length - 2] = CalculateChecksum(frame, 0, frame.Length - 2);
            frame[frame.Length - 1] = FrameEnd;
            return frame;
        }

        /// <summary>
        /// Returns the index just past the first valid frame at or after startIndex and copies that
        /// frame out; returns -1 with frameData null when none is found. A negative startIndex is
        /// treated as 0.
        /// </summary>
        public static int SearchFrame(byte[] data, int startIndex, out byte[] frameData)
        {
            frameData = null;
            if (data == null || data.Length < MinimumFrameLength || startIndex >= data.Length)
            {
                return -1;
            }

            int offset = Math.Max(0, startIndex);
            while (offset < data.Length)
            {
                offset = Array.IndexOf(data, FrameStart, offset);
                if (offset < 0)
                {
                    return -1;
                }

                // No complete frame can begin here. The search ends here rather than moving on.
                if (offset + MinimumFrameLength > data.Length)
                {
                    return -1;
                }

                // A 0x68 byte that is not followed by a second start byte seven bytes later is
                // only a data byte, so the scan moves forward one byte.
                if (data[offset + 7] != FrameStart)
                {
                    offset++;
                    continue;
                }

                int dataAreaLength = data[offset + 9];
                int frameLength = MinimumFrameLength + dataAreaLength;
                // The length byte claims more bytes than the buffer holds, so the search stops
                // instead of trying later offsets.
                if (offset + frameLength > data.Length)
                {
                    return -1;
                }

                if (data[offset + frameLength - 1] != FrameEnd)
                {
                    offset++;
                    continue;
                }

                byte[] candidateFrame = new byte[frameLength];
                Array.Copy(data, offset, candidateFrame, 0, frameLength);
                // The checksum check is needed here because the start, end and length bytes can
                // line up by chance inside other data.
                if (!ValidateFrame(candidateFrame))
                {
                    offset++;
                    continue;
                }

                frameData = candidateFrame;
                return offset + frameLength;
            }

            return -1;
        }

        public static bool ValidateFrame(byte[] frame)
        {
            if (frame == null || frame.Length < MinimumFrameLength)
            {
                return false;
            }

            if (frame[0] != FrameStart || frame[7] != FrameStart || frame[frame.Length - 1] != FrameEnd)
            {
                return false;
            }

            int dataAreaLength = frame[9];
            // The array must be exactly 12 + L bytes, so a buffer with trailing bytes after the
            // end byte is rejected.
            if (frame.Length != MinimumFrameLength + dataAreaLength)
            {
                return false;
            }

            byte checksum = CalculateChecksum(frame, 0, frame.Length - 2);
            return checksum == frame[frame.Length - 2];
        }

        public static string GetAddress(byte[] frame)
        {
            if (!ValidateFrame(frame))
            {
                return string.Empty;
            }

            byte[] addressBytes = new byte[AddressLength];
            for (int i = 0; i < AddressLength; i++)
            {
                // This reads frame[6] down to frame[1], which undoes the reversal done by
                // BuildFrame and gives the address back in written order.
                addressBytes[i] = frame[6 - i];
            }

            return HexConverter.ByteArrayToHexString(addressBytes, string.Empty);
        }

        public static byte GetControlCode(byte[] frame)
        {
            if (!ValidateFrame(frame))
            {
                return 0x00;
            }

            return frame[8];
        }

        public static byte[] GetEncodedDataArea(byte[] frame)
        {
            if (!ValidateFrame(frame))
            {
                return Array.Empty<byte>();
            }

            int length = frame[9];
            byte[] dataArea = new byte[length];
            if (length > 0)
            {
                Array.Copy(frame, 10, dataArea, 0, length);
            }

            return dataArea;
        }

        public static byte[] GetDecodedDataArea(byte[] frame)
        {
            return DecodeDataArea(GetEncodedDataArea(frame));
        }

        /// <summary>
        /// The data identifier is the first four decoded bytes, sent low byte first. They are
        /// reversed here so that the text reads high byte first.
        /// </summary>
        public static string GetDataIdentifier(byte[] decodedDataArea)
        {
            if (decodedDataArea == null || decodedDataArea.Length < 4)
            {
                return string.Empty;
            }

            byte[] identifierBytes = new byte[4];
            Array.Copy(decodedDataArea, 0, identifierBytes, 0, 4);
            Array.Reverse(identifierBytes);
            return HexConverter.ByteArrayToHexString(identifierBytes, string.Empty);
        }

        /// <summary>
        /// This is the inverse of GetDataIdentifier. "00010000" parses to 00 01 00 00 and is
        /// returned as 00 00 01 00, ready to go at the front of a plain data area.
        /// </summary>
        public static byte[] BuildDataIdentifier(string identifier)
        {
            byte[] identifierBytes = HexConverter.HexStringToByteArray(identifier);
            if (identifierBytes.Length != 4)
            {
                throw new ArgumentException("DL/T 645-2007 数据标识必须为4字节", nameof(identifier));
            }

            Array.Reverse(identifierBytes);
            return identifierBytes;
        }

        public static byte[] EncodeDataArea(byte[] plainData)
        {
            if (plainData == null || plainData.Length == 0)
            {
                return Array.Empty<byte>();
            }

            byte[] encoded = new byte[plainData.Length];
            for (int i = 0; i < plainData.Length; i++)
            {
                // Byte arithmetic wraps, so 0xCD becomes 0x00. DecodeDataArea wraps the same way
                // back, so every byte value survives a round trip.
                encoded[i] = (byte)(plainData[i] + 0x33);
            }

            return encoded;
        }

        public static byte[] DecodeDataArea(byte[] encodedData)
        {
            if (encodedData == null || encodedData.Length == 0)
            {
                return Array.Empty<byte>();
            }

            byte[] decoded = new byte[encodedData.Length];
            for (int i = 0; i < encodedData.Length; i++)
            {
                decoded[i] = (byte)(encodedData[i] - 0x33);
            }

            return decoded;
        }

        /// <summary>
        /// The range is clipped to the array, and the result is the low 8 bits of the byte sum. For
        /// example, 0x68 + 0x68 = 0xD0.
        /// </summary>
        public static byte CalculateChecksum(byte[] data, int startIndex, int count)
        {
            if (data == null || data.Length == 0 || count <= 0)
            {
                return 0x00;
            }

            int sum = 0;
            int end = Math.Min(data.Length, startIndex + count);
            for (int i = Math.Max(0, startIndex); i < end; i++)
            {
                sum += data[i];
            }

            return (byte)(sum & 0xFF);
        }

        private static byte[] GetAddressBytes(string address)
        {
            // Spaces, dashes and colons are stripped from the address before it is padded to
            // twelve hex characters. Whatever the padding yields must parse to exactly six bytes,
            // or the method throws.
            string padded = HexConverter.PadStringTo12Chars((address ?? string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).Replace(":", string.Empty));
            byte[] addressBytes = HexConverter.HexStringToByteArray(padded);
            if (addressBytes.Length != AddressLength)
            {
                throw new ArgumentException("DL/T 645-2007 表计地址必须为6字节", nameof(address));
            }

            return addressBytes;
        }

        /// <summary>
        /// Returns the reversed four-byte identifier followed by the payload, and either part may
        /// be absent. The result is still plain; the 0x33 offset is added only when BuildFrame
        /// encodes it.
        /// </summary>
        public static byte[] BuildPlainDataArea(string dataIdentifier, byte[] payload = null)
        {
            List<byte> plainData = new List<byte>();
            if (!string.IsNullOrWhiteSpace(dataIdentifier))
            {
                plainData.AddRange(BuildDataIdentifier(dataIdentifier));
            }

            if (payload != null && payload.Length > 0)
            {
                plainData.AddRange(payload);
            }

            return plainData.ToArray();
        }
    }
}
