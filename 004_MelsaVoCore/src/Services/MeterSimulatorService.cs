using System;
using System.Threading;
using MelsaVo.Core.Models;
using MelsaVo.Core.Utilities;
using Resources;

namespace MelsaVo.Core.Services
{
    /// <summary>
    /// Service that manages a simulated smart meter on the external COM port.
    ///
    /// The service reads raw bytes from the serial port, either extracts the
    /// APDU through a pluggable function or matches the entire frame
    /// (FullFrameMatch), looks it up in the response database, and sends
    /// the stored response back.
    /// </summary>
    public sealed class MeterSimulatorService : IDisposable
    {
        private ExternalDeviceManager _port;
        private MeterResponseDatabase _database;
        private volatile bool _running;
        private Thread _thread;

        // Raw byte accumulator
        private readonly byte[] _accum = new byte[2048];
        private readonly object _accumLock = new object();
        private int _accumLen;

        // Event for UI updates
        public event Action<MeterTransaction> TransactionCompleted;

        public bool IsRunning { get { return _running; } }

        /// <summary>
        /// Pluggable APDU extraction function. Given raw serial receive bytes,
        /// extract the protocol-specific APDU.
        /// Returns null if the frame is not valid for this protocol.
        /// When FullFrameMatch is true, this function is NOT used.
        /// </summary>
        public Func<byte[], byte[]> ExtractApduFunc { get; set; }

        /// <summary>
        /// Pluggable response frame build function. Given response APDU bytes and
        /// optional address field bytes from the request, builds the full serial
        /// response frame.
        /// When FullFrameMatch is true, this function is NOT used.
        /// </summary>
        public Func<byte[], byte[], byte[]> BuildResponseFrameFunc { get; set; }

        /// <summary>
        /// Pluggable address field extraction function. Given raw request bytes,
        /// returns the transport-level address field for response reconstruction.
        /// May be null.
        /// </summary>
        public Func<byte[], byte[]> ExtractAddressFieldFunc { get; set; }

        /// <summary>
        /// When true, the service matches the entire incoming frame directly against
        /// the response database instead of matching only the extracted APDU.
        /// The stored response hex must be a complete ready-to-send frame.
        /// </summary>
        public bool FullFrameMatch { get; set; }

        public void Start(ExternalDeviceManager port,
            MeterResponseDatabase database)
        {
            Stop();
            _port = port ?? throw new ArgumentNullException(StringTable.EncodedString106());
            _database = database ?? throw new ArgumentNullException(StringTable.EncodedString107());

            if (!_port.IsOpen)
                throw new InvalidOperationException(StringTable.EncodedString117());

            _running = true;
            _accumLen = 0;
            _thread = new Thread(ReceiveLoop)
            {
                IsBackground = true,
                Name = StringTable.EncodedString118()
            };
            _thread.Start();
        }

        public void Stop()
        {
            _running = false;
            try
            {
                if (_thread != null && _thread.IsAlive)
                    _thread.Join(2000);
            }
            catch { }
            _thread = null;
        }

        // ---------- Background receive loop ----------

        private void ReceiveLoop()
        {
            // A chunk holds at most 512 bytes, which always fits once the 2048-byte buffer has
            // been emptied.
            var recvBuf = new byte[512];
            int emptyReads = 0;

            while (_running)
            {
                try
                {
                    if (_port == null || !_port.IsOpen)
                    {
                        Thread.Sleep(100);
                        continue;
                    }

                    int n = _port.DrainReceivedBytes(recvBuf, 0, recvBuf.Length);

                    if (n > 0)
                    {
                        lock (_accumLock)
                        {
                            int space = _accum.Length - _accumLen;
                            // If the chunk does not fit, everything accumulated so far is dropped
                            // and the new chunk starts at offset 0.
                            if (n > space)
                                _accumLen = 0; // overflow - discard old
                            Array.Copy(recvBuf, 0, _accum, _accumLen, n);
                            _accumLen += n;
                        }
                        emptyReads = 0;
                    }

                    int curLen;
                    lock (_accumLock) { curLen = _accumLen; }

                    if (curLen == 0)
                    {
                        emptyReads = 0;
                        Thread.Sleep(10);
                        continue;
                    }

                    // Silent polls are counted only on empty reads, and any received byte resets
                    // the count. There is no frame-length fast path here: a frame is only handed
                    // on after a pause in traffic.
                    if (n == 0)
                        emptyReads++;

                    // After ~40ms of silence, dispatch accumulated data
                    if (emptyReads >= 4 && curLen >= 8)
                    {
                        byte[] allBytes;
                        lock (_accumLock)
                        {
                            allBytes = new byte[_accumLen];
                            Array.Copy(_accum, 0, allBytes, 0, _accumLen);
                            _accumLen = 0;
                            emptyReads = 0;
                        }
                        ProcessRawFrame(allBytes);
                        continue;
                    }

                    // After ~80ms, discard data too small for any frame
                    if (emptyReads >= 8 && curLen > 0)
                    {
                        lock (_accumLock)
                        {
                            _accumLen = 0;
                        }
                        emptyReads = 0;
                        continue;
                    }

                    Thread.Sleep(10);
                }
                catch (Exception)
                {
                    // Exceptions are swallowed so the loop keeps running. This includes exceptions
                    // thrown by the pluggable functions or by subscribers to TransactionCompleted.
                    Thread.Sleep(50);
                }
            }
        }

        private void ProcessRawFrame(byte[] rawBytes)
        {
            // Log the raw hex for monitoring
            string requestHex = HexConverter.ByteArrayToHexString(rawBytes, StringTable.EncodedString049());

            if (FullFrameMatch)
            {
                ProcessFullFrameMatch(rawBytes, requestHex);
                return;
            }

            // --- APDU extraction mode ---
            byte[] apdu = ExtractApduFunc != null ? ExtractApduFunc(rawBytes) : null;
            if (apdu == null || apdu.Length < 3)
            {
                TransactionCompleted?.Invoke(new MeterTransaction
                {
                    Timestamp = DateTime.Now,
                    RequestHex = requestHex,
                    Success = false,
                    Matched = false,
                    MatchedDescription = StringTable.EncodedString119()
                });
                return;
            }

            string requestApdu = HexConverter.ByteArrayToHexString(apdu, StringTable.EncodedString049());

            // Look up in the response database
            var entry = _database.FindResponse(apdu);
            if (entry == null)
            {
                TransactionCompleted?.Invoke(new MeterTransaction
                {
                    Timestamp = DateTime.Now,
                    RequestHex = requestHex,
                    RequestApdu = requestApdu,
                    Success = false,
                    Matched = false,
                    MatchedDescription = StringTable.EncodedString120()
                });
                return;
            }

            // Parse the stored response APDU hex
            byte[] responseApdu = ParseHex(entry.ResponseApdu);
            if (responseApdu == null || responseApdu.Length == 0)
            {
                TransactionCompleted?.Invoke(new MeterTransaction
                {
                    Timestamp = DateTime.Now,
                    RequestHex = requestHex,
                    RequestApdu = requestApdu,
                    Success = false,
                    Matched = true,
                    MatchedEntry = entry,
                    MatchedDescription = entry.Description + StringTable.EncodedString121()
                });
                return;
            }

            // Copy bytes 1 and 2 of the request APDU into the response APDU.
            if (responseApdu.Length >= 2 && apdu.Length >= 2)
                responseApdu[1] = apdu[1];
            if (responseApdu.Length >= 3 && apdu.Length >= 3)
                responseApdu[2] = apdu[2];

            // Extract the transport address from the request frame
            byte[] addressField = ExtractAddressFieldFunc != null ? ExtractAddressFieldFunc(rawBytes) : null;

            // Build the full response frame
            byte[] responseFrame = BuildResponseFrameFunc != null ? BuildResponseFrameFunc(responseApdu, addressField) : null;

            // Send the response frame back to the master
            bool sent = false;
            string err = null;
            if (responseFrame != null && _port != null && _port.IsOpen)
            {
                sent = _port.SendHex(HexConverter.ByteArrayToHexString(responseFrame, StringTable.EncodedString049()), out err);
            }

            TransactionCompleted?.Invoke(new MeterTransaction
            {
                Timestamp = DateTime.Now,
                RequestHex = requestHex,
                RequestApdu = requestApdu,
                ResponseHex = responseFrame != null ? HexConverter.ByteArrayToHexString(responseFrame, StringTable.EncodedString049()) : StringTable.EncodedString111(),
                Success = sent,
                Matched = true,
                MatchedEntry = entry,
                MatchedDescription = sent ? entry.Description : entry.Description + " " + err
            });
        }

        /// <summary>
        /// Full-frame matching mode: the incoming frame is looked up directly
        /// against the response database. No transport stripping or address parsing.
        /// The stored response hex must be a complete ready-to-send serial frame.
        /// </summary>
        private void ProcessFullFrameMatch(byte[] rawBytes, string requestHex)
        {
            var entry = _database.FindResponseByFullFrame(rawBytes);
            if (entry == null)
            {
                TransactionCompleted?.Invoke(new MeterTransaction
                {
                    Timestamp = DateTime.Now,
                    RequestHex = requestHex,
                    Success = false,
                    Matched = false,
                    MatchedDescription = StringTable.EncodedString120()
                });
                return;
            }

            byte[] responseFrame = ParseHex(entry.ResponseApdu);
            if (responseFrame == null || responseFrame.Length == 0)
            {
                TransactionCompleted?.Invoke(new MeterTransaction
                {
                    Timestamp = DateTime.Now,
                    RequestHex = requestHex,
                    Success = false,
                    Matched = true,
                    MatchedEntry = entry,
                    MatchedDescription = entry.Description + StringTable.EncodedString122()
                });
                return;
            }

            bool sent = false;
            string err = null;
            if (_port != null && _port.IsOpen)
            {
                sent = _port.SendHex(HexConverter.ByteArrayToHexString(responseFrame, StringTable.EncodedString049()), out err);
            }

            TransactionCompleted?.Invoke(new MeterTransaction
            {
                Timestamp = DateTime.Now,
                RequestHex = requestHex,
                ResponseHex = HexConverter.ByteArrayToHexString(responseFrame, StringTable.EncodedString049()),
                Success = sent,
                Matched = true,
                MatchedEntry = entry,
                MatchedDescription = sent ? entry.Description : entry.Description + " " + err
            });
        }

        /// <summary>
        /// Returns null for empty or blank text, for an odd digit count after the separator string
        /// is removed, or for any pair that is not valid hex. Callers treat null and an empty array
        /// in the same way.
        /// </summary>
        private static byte[] ParseHex(string hex)
        {
            if (string.IsNullOrWhiteSpace(hex)) return null;
            string clean = hex.Replace(StringTable.EncodedString049(), StringTable.EncodedString111());
            if (clean.Length % 2 != 0) return null;
            byte[] arr = new byte[clean.Length / 2];
            for (int i = 0; i < arr.Length; i++)
            {
                // Each pair is parsed with HexNumber, so "0A" and "0a" both give 10. A sign or a
                // space inside a pair makes the parse fail.
                if (!byte.TryParse(clean.Substring(i * 2, 2),
                    System.Globalization.NumberStyles.HexNumber, null, out arr[i]))
                    return null;
            }
            return arr;
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            Stop();
        }
        private bool _disposed;
    }

    /// <summary>
    /// One request -> response transaction record for the meter simulator.
    /// </summary>
    public sealed class MeterTransaction
    {
        public DateTime Timestamp { get; set; }
        public string RequestHex { get; set; }
        public string ResponseHex { get; set; }
        /// <summary>Extracted APDU bytes of the request</summary>
        public string RequestApdu { get; set; }
        public string MatchedDescription { get; set; }
        /// <summary>Matched MeterResponseEntry from the database, or null if unmatched</summary>
        public MeterResponseEntry MatchedEntry { get; set; }
        public bool Success { get; set; }
        /// <summary>True if the request was found in the simulation database</summary>
        public bool Matched { get; set; }
    }
}
