/*
 * Transfers a local file to the device in blocks over an IDlt698CommunicationService. It first
 * sends a file-upload request built from the name, path and size, then sends each block read from
 * disk at index times PacketSize. Every send waits for one reply frame and is retried on failure.
 * Progress is reported after each block, plus a final report when the file is exhausted.
 * Cancellation stops the loop quietly between blocks but raises an exception inside a send.
 */
using System;
using System.IO;
using System.Threading;
using MelsaVo.Business.Application.Communication;
using MelsaVo.Core.Utilities;
using MelsaVo.Protocols.DLT698;

namespace MelsaVo.Business.Application.UseCases.LocalUpgrade
{
    /// <summary>
    /// TotalBlocks is only copied into progress reports; the transfer ends at end of file, not at
    /// this count.
    /// </summary>
    public class LocalUpgradeRequest
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public int PacketSize { get; set; }
        public int RetryCount { get; set; }
        public long TotalBlocks { get; set; }
    }

    public class LocalUpgradeProgress
    {
        public int CompletedBlocks { get; set; }
        public long TotalBlocks { get; set; }
        public string Message { get; set; }
    }

    public class LocalUpgradeUseCase
    {
        private readonly IDlt698CommunicationService communicationService;

        public LocalUpgradeUseCase(IDlt698CommunicationService communicationService)
        {
            this.communicationService = communicationService ?? throw new ArgumentNullException(nameof(communicationService));
        }

        public void Execute(
            LocalUpgradeRequest request,
            int timeoutMs,
            CancellationToken token,
            Action<LocalUpgradeProgress> onProgress = null,
            Action<ReceivedFrame> onFrameReceived = null,
            Action<CommunicationResult> onFrameSent = null)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Values below 1 are raised to 1, so each frame is attempted at least once.
            int retryCount = Math.Max(1, request.RetryCount);
            // FileInfo.Length throws when the file does not exist, before anything is sent.
            long fileSize = new FileInfo(request.FilePath).Length;

            byte[] initialApdu = DLT698ApduBuilder.BuildFileUploadRequest(
                request.FileName,
                request.FilePath,
                fileSize,
                request.PacketSize,
                0,
                string.Empty,
                false);

            string initialApduHex = HexConverter.ByteArrayToHexString(initialApdu, " ");
            SendFrameWithRetry(initialApduHex, retryCount, timeoutMs, token, onFrameReceived, onFrameSent);

            // The buffer grows with PacketSize and never drops below 1024 bytes, so a read of
            // PacketSize bytes always fits. With PacketSize 0 the first read returns 0 and
            // completion is reported with no block sent.
            byte[] buffer = new byte[Math.Max(request.PacketSize, 1024)];
            int currentPacket = 0;

            using (FileStream fs = new FileStream(request.FilePath, FileMode.Open, FileAccess.Read))
            {
                while (!token.IsCancellationRequested)
                {
                    // Positions by block index rather than trusting the stream position, e.g.
                    // block 3 with PacketSize 512 starts at byte 1536.
                    fs.Seek((long)currentPacket * request.PacketSize, SeekOrigin.Begin);
                    int bytesRead = fs.Read(buffer, 0, request.PacketSize);

                    // Zero bytes read means end of file; the final report counts the blocks
                    // already sent.
                    if (bytesRead == 0)
                    {
                        onProgress?.Invoke(new LocalUpgradeProgress
                        {
                            CompletedBlocks = currentPacket,
                            TotalBlocks = request.TotalBlocks,
                            Message = "升级完成"
                        });
                        break;
                    }

                    // Block numbers start at 0 and match the index used for the seek above.
                    byte[] packetApdu = DLT698ApduBuilder.BuildFileDataBlock(buffer, bytesRead, currentPacket);
                    string packetApduHex = HexConverter.ByteArrayToHexString(packetApdu, " ");
                    SendFrameWithRetry(packetApduHex, retryCount, timeoutMs, token, onFrameReceived, onFrameSent);
                    currentPacket++;

                    onProgress?.Invoke(new LocalUpgradeProgress
                    {
                        CompletedBlocks = currentPacket,
                        TotalBlocks = request.TotalBlocks,
                        Message = string.Format("正在传输第 {0}/{1} 块", currentPacket, request.TotalBlocks)
                    });
                }
            }
        }

        /// <summary>
        /// Each attempt clears the receive buffer so a stale frame is not taken as the reply, then
        /// sends and, on success, waits up to timeoutMs for any frame. The first frame received
        /// counts as the reply without its content being checked. A failed send or a wait that
        /// times out moves on to the next attempt, and once every attempt is used up the method
        /// throws InvalidOperationException.
        /// </summary>
        private void SendFrameWithRetry(
            string apduHex,
            int retryCount,
            int timeoutMs,
            CancellationToken token,
            Action<ReceivedFrame> onFrameReceived,
            Action<CommunicationResult> onFrameSent)
        {
            for (int i = 0; i < retryCount; i++)
            {
                // Cancellation surfaces here as OperationCanceledException, unlike the outer loop,
                // which simply stops.
                token.ThrowIfCancellationRequested();
                communicationService.ClearReceiveBuffer();
                CommunicationResult sendResult = communicationService.SendApdu(apduHex);
                if (sendResult.Success)
                {
                    onFrameSent?.Invoke(sendResult);
                    ReceivedFrame receivedFrame;
                    if (communicationService.TryWaitForFrame(timeoutMs, out receivedFrame))
                    {
                        onFrameReceived?.Invoke(receivedFrame);
                        return;
                    }
                }
            }

            throw new InvalidOperationException("响应超时");
        }
    }
}
