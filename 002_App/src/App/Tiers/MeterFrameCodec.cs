using System;
using MelsaVo.Core.Utilities;
using MelsaVo.Protocols.DLT698;

namespace App.Tiers
{
    /// <summary>
    /// The DL/T 698 link framing a meter simulator answers with: what DeviceSession hands to
    /// MeterSimulatorService to take the APDU and address out of a request and to frame the reply.
    /// </summary>
    internal static class MeterFrameCodec
    {
        /// <summary>
        /// Response from the server to the client, user data.
        /// </summary>
        private const byte ResponseControl = 0xC3;

        /// <summary>
        /// The APDU of the first whole frame in the bytes, or null when there is none.
        /// </summary>
        internal static byte[] GetApdu(byte[] raw)
        {
            if (DLT698Framing.SearchFrame(raw, 0, out byte[] frame) < 0)
            {
                return null;
            }

            return DLT698Framing.ExtractApdu(frame);
        }

        /// <summary>
        /// The first whole frame's address field as it stands: SA flag, server address (the flag's
        /// low nibble plus one bytes) and client address; null when there is no frame.
        /// </summary>
        internal static byte[] GetAddressField(byte[] raw)
        {
            if (DLT698Framing.SearchFrame(raw, 0, out byte[] frame) < 0)
            {
                return null;
            }

            // 68, two length bytes and the control byte come before the SA flag.
            var addressField = new byte[(frame[4] & 0x0F) + 3];
            Array.Copy(frame, 4, addressField, 0, addressField.Length);
            return addressField;
        }

        /// <summary>
        /// FE FE FE FE, 68, length (low byte first), C3, the request's address field, HCS, the
        /// APDU, FCS, 16. The length counts from the length field through the FCS.
        /// </summary>
        internal static byte[] BuildResponse(byte[] apdu, byte[] addressField)
        {
            int frameLength = 2 + 1 + addressField.Length + 2 + apdu.Length + 2;
            var frame = new byte[4 + 1 + frameLength + 1];
            int offset = 0;

            for (int i = 0; i < 4; i++)
            {
                frame[offset++] = 0xFE;
            }

            frame[offset++] = DLT698Framing.FRAME_START;
            int headerStart = offset;
            frame[offset++] = (byte)frameLength;
            frame[offset++] = (byte)(frameLength >> 8);
            frame[offset++] = ResponseControl;
            Array.Copy(addressField, 0, frame, offset, addressField.Length);
            offset += addressField.Length;

            ushort headerChecksum = HexConverter.CalculateFcs16(frame, headerStart, offset - headerStart);
            frame[offset++] = (byte)headerChecksum;
            frame[offset++] = (byte)(headerChecksum >> 8);

            Array.Copy(apdu, 0, frame, offset, apdu.Length);
            offset += apdu.Length;

            ushort frameChecksum = HexConverter.CalculateFcs16(frame, headerStart, offset - headerStart);
            frame[offset++] = (byte)frameChecksum;
            frame[offset++] = (byte)(frameChecksum >> 8);
            frame[offset] = DLT698Framing.FRAME_END;
            return frame;
        }
    }
}
