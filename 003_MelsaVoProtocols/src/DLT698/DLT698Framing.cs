/*
 * Builds client-side DL/T 698.45 frames and finds, checks and takes apart received ones.
 * BuildFrame writes an optional 0xFE preamble, the start byte, a 14-bit length, the control byte,
 * a byte with the address flags and length, the server address in reversed byte order and one
 * further byte. It follows these with the header FCS, the APDU with an optional time tag, the
 * frame FCS and the end byte. On the receive side, SearchFrame, ValidateFrame, ExtractApdu and
 * GetServerAddress share TryGetFrameGeometry. That method derives the field positions from the
 * address-flags byte and checks the header FCS before any position is used.
 */
using System;
using MelsaVo.Core.Utilities;

namespace MelsaVo.Protocols.DLT698
{
    /// <summary>
    /// DL/T698.45 frame building and parsing.
    ///
    /// Frame layout:
    /// [68H][LEN][C][A][CS][APDU][FCS][16H]
    /// </summary>
    public static class DLT698Framing
    {
        public const byte FRAME_START = 0x68;
        public const byte FRAME_END = 0x16;

        private const byte CONTROL_UP_CLIENT = 0x43;
        private const byte CONTROL_LENGTH_BASE = 0x10;
        private const byte CONTROL_TIME_TAG = 0xA0;
        /// <summary>
        /// Only the low 14 bits of the two length bytes count as the length; the top two bits of
        /// the second byte are masked off.
        /// </summary>
        private const ushort MAX_FRAME_LENGTH = 0x3FFF;

        /// <summary>
        /// Builds an up-client DL/T698 frame. An empty <paramref name="serverAddr"/> uses the broadcast address.
        /// </summary>
        public static byte[] BuildFrame(byte[] apdu, byte routeType, string serverAddr = "",
            string stationRole = "", int timeTagIndex = 6, bool addPreamble = true)
        {
            // With no APDU there is nothing to frame, so an empty array is returned rather than a
            // header-only frame.
            if (apdu == null || apdu.Length == 0) return Array.Empty<byte>();

            byte[] serverBytes = ParseServerAddress(serverAddr);
            int rawAddressLength = serverBytes.Length;
            // A routeType above 1 adds one byte, written after the flag byte, to the counted
            // address length.
            if (routeType > 1) rawAddressLength++;

            // Evaluates as (1 + rawAddressLength) & 0x0F, since + binds tighter than &. With the
            // six-byte address and routeType 0 or 1 this is 7, so headerLength is 4 + 7 + 2 = 13.
            int addressFieldLength = 1 + rawAddressLength & 0x0F;
            int headerLength = 4 + addressFieldLength + 2;
            // timeTagIndex 6, the default, lies outside 0 to 5, so by default no time tag is
            // appended.
            byte[] apduWithTimeTag = AddTimeTag(apdu, timeTagIndex);
            // The declared length runs from the first length byte through the frame FCS, excluding
            // the start and end bytes: 13 + 2 + apdu length, for example 32 for a 17-byte APDU.
            int frameLength = headerLength + 2 + apduWithTimeTag.Length;
            int preambleLength = addPreamble ? 4 : 0;
            // Allocated with room to spare; any unused tail is cut off by the trim at the end.
            byte[] frame = new byte[preambleLength + 1 + 2 + frameLength];
            int offset = 0;

            for (int i = 0; i < preambleLength; i++) frame[offset++] = 0xFE;

            frame[offset++] = FRAME_START;
            // The length is written low byte first, which is the order DecodeFrameLength reads.
            frame[offset++] = (byte)(frameLength & 0xFF);
            frame[offset++] = (byte)(frameLength >> 8);
            frame[offset++] = CONTROL_UP_CLIENT;

            // The low nibble holds address length minus one, so six bytes give 5, and
            // TryGetFrameGeometry adds the one back. Bits 4 and 5 carry the route flags and bit 6
            // the all-0xAA flag, leaving the nibble intact.
            byte control = (byte)((rawAddressLength - 1) & 0x0F);
            if (routeType > 1) control |= 0x20;
            else if (routeType == 1) control |= 0x10;
            if (Core.Utilities.HexConverter.CheckIfAllElementsAreEq(serverBytes, 0xAA)) control |= 0x40;
            frame[offset++] = control;
            if (routeType > 1) frame[offset++] = routeType;

            // The six address bytes go out in reverse order; GetServerAddress reverses them back.
            for (int i = 0; i < 6; i++) frame[offset + i] = serverBytes[5 - i];
            offset += 6;

            frame[offset++] = stationRole == "SM" ? CONTROL_TIME_TAG : CONTROL_LENGTH_BASE;

            int headerStart = preambleLength + 1;
            // The header FCS covers headerLength - 2 bytes from the first length byte: for a
            // six-byte address, 11 bytes (length 2, control 1, flags 1, address 6, one more byte).
            ushort headerChecksum = HexConverter.CalculateFcs16(frame, headerStart, headerLength - 2);
            frame[offset++] = (byte)headerChecksum;
            frame[offset++] = (byte)(headerChecksum >> 8);

            Array.Copy(apduWithTimeTag, 0, frame, offset, apduWithTimeTag.Length);
            offset += apduWithTimeTag.Length;

            // The frame FCS covers everything from the first length byte through the end of the
            // APDU, the header FCS included; both checksums are written low byte first.
            ushort frameChecksum = HexConverter.CalculateFcs16(frame, headerStart, offset - headerStart);
            frame[offset++] = (byte)frameChecksum;
            frame[offset++] = (byte)(frameChecksum >> 8);
            frame[offset++] = FRAME_END;

            // When the frame filled the buffer exactly it is returned as is; otherwise only the
            // bytes written are copied out.
            if (offset == frame.Length) return frame;

            byte[] trimmed = new byte[offset];
            Array.Copy(frame, 0, trimmed, 0, offset);
            return trimmed;
        }

        /// <summary>
        /// Searches for the next verified frame, scanning backward after false start bytes.
        /// </summary>
        public static int SearchFrame(byte[] data, int startIndex, out byte[] frameData)
        {
            frameData = null;
            // Twelve bytes is the smallest buffer this search and ValidateFrame accept.
            if (data == null || data.Length < 12 || startIndex >= data.Length) return -1;

            int length = data.Length;
            int start = startIndex;
            int declaredFrameLength;

            while (true)
            {
                start = Array.IndexOf(data, FRAME_START, start);
                if (start < 0 || start >= length) return -1;

                int lengthIndex = start + 1;
                if (lengthIndex + 1 >= length) return -1;

                declaredFrameLength = DecodeFrameLength(data, lengthIndex);
                // The frame has to fit: start, declared length and end byte together must lie
                // inside data, otherwise the search moves on one byte.
                if (start + declaredFrameLength + 2 > length)
                {
                    start++;
                    continue;
                }
                // The end byte must be 0x16; a 0x68 inside the data can look like a start, and
                // this filters most of those out.
                if (data[start + declaredFrameLength + 1] != FRAME_END)
                {
                    start++;
                    continue;
                }
                // Also checks the header FCS, so a false start is usually rejected before the
                // longer frame checksum is computed.
                if (!TryGetFrameGeometry(data, start, declaredFrameLength, out FrameGeometry header))
                {
                    start++;
                    continue;
                }

                // The FCS is taken over declaredFrameLength - 2 bytes from start + 1 and stored at
                // start + len - 1 and start + len. For a declared length of 32: bytes 1 to 30, FCS
                // at 31 and 32, end byte at 33, 34 bytes in all.
                ushort checksum = HexConverter.CalculateFcs16(data, start + 1, declaredFrameLength - 2);
                if ((byte)checksum == data[start + declaredFrameLength - 1] &&
                    (byte)(checksum >> 8) == data[start + declaredFrameLength])
                    break;

                // Any check failing moves the search one byte forward, so overlapping candidates
                // are still tried.
                start++;
            }

            frameData = new byte[declaredFrameLength + 2];
            Array.Copy(data, start, frameData, 0, frameData.Length);
            // Returns the index just past the frame, so a caller can resume searching from there
            // for the next frame.
            return start + frameData.Length;
        }

        public static bool ValidateFrame(byte[] frame)
        {
            // Drops anything before the first 0x68, such as the 0xFE preamble BuildFrame adds.
            frame = RemoveLeadingFillBytes(frame);
            if (frame == null || frame.Length < 12 || frame[0] != FRAME_START || frame[frame.Length - 1] != FRAME_END)
                return false;

            int declaredFrameLength = DecodeFrameLength(frame, 1);
            // The array must hold exactly one frame; bytes after the end byte make it invalid.
            if (frame.Length != declaredFrameLength + 2) return false;
            if (!TryGetFrameGeometry(frame, 0, declaredFrameLength, out FrameGeometry geometry)) return false;

            ushort checksum = HexConverter.CalculateFcs16(frame, 1, declaredFrameLength - 2);
            return (byte)checksum == frame[declaredFrameLength - 1] &&
                   (byte)(checksum >> 8) == frame[declaredFrameLength];
        }

        public static byte[] ExtractApdu(byte[] frame)
        {
            frame = RemoveLeadingFillBytes(frame);
            if (!ValidateFrame(frame)) return null;

            int declaredFrameLength = DecodeFrameLength(frame, 1);
            if (!TryGetFrameGeometry(frame, 0, declaredFrameLength, out FrameGeometry geometry)) return null;

            // The APDU lies between the header FCS and the frame FCS and includes any time tag.
            // For a six-byte address and declared length 32, that is bytes 14 to 30, 17 bytes.
            int apduLength = geometry.ApduLength;
            if (apduLength <= 0) return Array.Empty<byte>();

            var apdu = new byte[apduLength];
            Array.Copy(frame, geometry.ApduStart, apdu, 0, apduLength);
            return apdu;
        }

        public static byte GetFrameSequence(byte[] frame)
        {
            byte[] apdu = ExtractApdu(frame);
            // Returns the third APDU byte, or 0 when the frame is invalid or the APDU has two
            // bytes or fewer.
            return apdu == null || apdu.Length <= 2 ? (byte)0 : apdu[2];
        }

        public static byte[] GetServerAddress(byte[] frame)
        {
            frame = RemoveLeadingFillBytes(frame);
            // Unlike ValidateFrame, only the header is checked here (through the header FCS in
            // TryGetFrameGeometry), so the address can be read even when the frame FCS or end byte
            // is wrong.
            if (frame == null || frame.Length < 12 || frame[0] != FRAME_START) return Array.Empty<byte>();

            int declaredFrameLength = DecodeFrameLength(frame, 1);
            if (!TryGetFrameGeometry(frame, 0, declaredFrameLength, out FrameGeometry geometry)) return Array.Empty<byte>();

            if (geometry.AddressLength <= 0 ||
                geometry.AddressStart + geometry.AddressLength > frame.Length)
                return Array.Empty<byte>();

            var address = new byte[geometry.AddressLength];
            // Reverses the wire order back, undoing the reversal BuildFrame applies.
            for (int i = 0; i < geometry.AddressLength; i++)
                address[i] = frame[geometry.AddressStart + geometry.AddressLength - 1 - i];
            return address;
        }

        private static bool TryGetFrameGeometry(byte[] data, int frameStart, int declaredFrameLength, out FrameGeometry geometry)
        {
            geometry = default;
            int frameEnd = frameStart + declaredFrameLength + 1;
            // The frame needs at least 12 bytes from its start, and its end byte must lie inside
            // data.
            if (data == null || frameStart < 0 || frameStart + 11 >= data.Length || frameEnd >= data.Length)
                return false;

            int controlIndex = frameStart + 3 + 1;
            int control = data[controlIndex];
            // The address length is the low nibble of the byte after the control byte plus one, so
            // it ranges from 1 to 16.
            int addressLength = (control & 0x0F) + 1;
            int addressStart = controlIndex + 1;
            int headerStart = addressStart + addressLength;
            int checksumIndex = headerStart + 1;
            int apduStart = checksumIndex + 2;
            int apduEnd = frameStart + declaredFrameLength - 1;
            int apduLength = apduEnd - apduStart;

            if (addressLength <= 0 || headerStart >= data.Length || checksumIndex + 1 >= data.Length ||
                apduEnd + 1 >= data.Length || apduLength < 0)
                return false;

            // Checks the header FCS over headerStart - frameStart bytes from the first length
            // byte, which is 5 + address length, matching the span BuildFrame covers.
            ushort actualHeaderChecksum = HexConverter.CalculateFcs16(data, frameStart + 1, headerStart - frameStart);
            if ((byte)actualHeaderChecksum != data[checksumIndex] ||
                (byte)(actualHeaderChecksum >> 8) != data[checksumIndex + 1])
                return false;

            geometry = new FrameGeometry
            {
                AddressStart = addressStart,
                AddressLength = addressLength,
                HeaderStart = headerStart,
                ChecksumStart = checksumIndex,
                ApduStart = apduStart,
                ApduLength = apduLength,
                FrameEnd = apduEnd
            };
            return true;
        }

        private static int DecodeFrameLength(byte[] data, int offset)
        {
            // Low byte first, top two bits dropped: bytes 20 40 give (0x20 | 0x4000) & 0x3FFF =
            // 0x20 = 32.
            return (data[offset] | (data[offset + 1] << 8)) & MAX_FRAME_LENGTH;
        }

        private static byte[] RemoveLeadingFillBytes(byte[] data)
        {
            if (data == null || data.Length == 0) return data;

            int frameStart = Array.IndexOf(data, FRAME_START);
            // Returns the input unchanged when it already starts with 0x68 or contains no 0x68 at
            // all.
            if (frameStart <= 0) return data;

            var normalized = new byte[data.Length - frameStart];
            Array.Copy(data, frameStart, normalized, 0, normalized.Length);
            return normalized;
        }

        private static byte[] ParseServerAddress(string address)
        {
            // Without an address, six 0xAA bytes are used, and BuildFrame then sets flag 0x40 in
            // the flag byte.
            var result = new byte[] { 0xAA, 0xAA, 0xAA, 0xAA, 0xAA, 0xAA };
            if (string.IsNullOrWhiteSpace(address)) return result;

            // The text is padded with PadStringTo12Chars and then copied as hexadecimal into the
            // six default bytes.
            HexConverter.CopyHexStringInto(HexConverter.PadStringTo12Chars(address), result);
            return result;
        }

        private static byte[] AddTimeTag(byte[] apduData, int timeTagIndex)
        {
            var serverData = new byte[apduData.Length];
            Array.Copy(apduData, serverData, apduData.Length);

            // Index values outside 0 to 5 leave the APDU untagged; a copy is still returned.
            if (timeTagIndex < 0 || timeTagIndex >= 6) return serverData;

            var result = new byte[serverData.Length + 11];
            Array.Copy(serverData, 0, result, 0, serverData.Length);

            DateTime now = DateTime.Now;
            // Appends 11 bytes. First comes 0x01. Then seven bytes of the local clock: two-byte
            // big-endian year, month, day, hour, minute, second, the same seven-byte size
            // GetDataLen uses for date_time_s. Last come three bytes, the size of a TI:
            // timeTagIndex followed by 0x0001.
            result[serverData.Length] = 0x01;
            result[serverData.Length + 1] = (byte)(now.Year >> 8);
            result[serverData.Length + 2] = (byte)now.Year;
            result[serverData.Length + 3] = (byte)now.Month;
            result[serverData.Length + 4] = (byte)now.Day;
            result[serverData.Length + 5] = (byte)now.Hour;
            result[serverData.Length + 6] = (byte)now.Minute;
            result[serverData.Length + 7] = (byte)now.Second;
            result[serverData.Length + 8] = (byte)timeTagIndex;
            result[serverData.Length + 9] = 0x00;
            result[serverData.Length + 10] = 0x01;
            return result;
        }

        private struct FrameGeometry
        {
            public int AddressStart;
            public int AddressLength;
            public int HeaderStart;
            public int ChecksumStart;
            public int ApduStart;
            public int ApduLength;
            public int FrameEnd;
        }
    }
}
