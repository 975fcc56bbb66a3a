using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using MelsaVo.Business.Application.Protocol;
using MelsaVo.Core.Services;
using MelsaVo.Core.Utilities;
using MelsaVo.Protocols.DLT698;

namespace MelsaVo.Business.Application.Communication
{
    /// <summary>
    /// DL/T 698 over a serial port: each APDU is framed with the session's server address,
    /// station role, time-tag index and preamble flag, read when it is sent.
    /// </summary>
    public sealed class Dlt698CommunicationService : IDlt698CommunicationService
    {
        private readonly ExternalDeviceManager port;
        private readonly Dlt698SessionState session;

        public Dlt698CommunicationService(ExternalDeviceManager port, Dlt698SessionState session)
        {
            this.port = port;
            this.session = session;
        }

        public void ClearReceiveBuffer()
        {
            // Reads in 1024-byte chunks until a read returns nothing; bytes that arrive after that
            // stay for the next read.
            byte[] scratch = new byte[1024];
            while (port.DrainReceivedBytes(scratch, 0, scratch.Length) > 0)
            {
            }
        }

        public CommunicationResult SendApdu(string apduHex)
        {
            // The session values are read on every call, so a change applies from the next frame
            // on.
            byte[] frame = DLT698Framing.BuildFrame(
                HexConverter.HexStringToByteArray(apduHex),
                0,
                session.ServerAddress,
                session.StationRole,
                session.TimeTagIndex,
                session.AddPreamble);
            string frameHex = HexConverter.ByteArrayToHexString(frame, " ");
            string error;
            bool sent = port.SendHex(frameHex, out error);
            return new CommunicationResult { Success = sent, Error = error };
        }

        /// <summary>
        /// Bytes before the frame, such as the FE preamble, are skipped.
        /// </summary>
        public bool TryWaitForFrame(int timeoutMs, out ReceivedFrame frame)
        {
            // Bytes collect across polls, so a frame split over several reads is still found; the
            // whole buffer is searched again each time.
            List<byte> received = new List<byte>();
            byte[] chunk = new byte[1024];
            Stopwatch watch = Stopwatch.StartNew();
            // A do-while, so one poll happens even when timeoutMs is zero or less.
            do
            {
                int count = port.DrainReceivedBytes(chunk, 0, chunk.Length);
                for (int i = 0; i < count; i++)
                {
                    received.Add(chunk[i]);
                }

                byte[] frameData;
                if (count > 0 && DLT698Framing.SearchFrame(received.ToArray(), 0, out frameData) >= 0)
                {
                    frame = new ReceivedFrame { Frame = frameData };
                    return true;
                }

                Thread.Sleep(10);
            }
            while (watch.ElapsedMilliseconds < timeoutMs);

            // Bytes read during a wait that ends without a frame are not kept.
            frame = null;
            return false;
        }
    }
}
