/*
 * Emulates a Modbus RTU slave on an already-open serial port. Start launches a background thread
 * that drains received bytes into a locked accumulator. It cuts frames either by the length
 * implied by the function code or after a silence timeout, and parses each frame. Reads and writes
 * are answered from the register database, and each handled request raises TransactionCompleted on
 * that thread. Start needs an open port, and Stop clears the running flag and waits briefly for
 * the thread.
 */
using System;
using System.Threading;
using MelsaVo.Core.Models;
using Resources;

namespace MelsaVo.Core.Services
{
    /// <summary>
    /// Modbus RTU slave (server) service - responds to master queries.
    /// Background thread reads raw serial bytes, reassembles by Modbus RTU
    /// frame structure, dispatches to correct handler, and writes response.
    /// </summary>
    public sealed class ModbusSlaveService : IDisposable
    {
        /// <summary>
        /// Set by Start and read by the receive thread on every poll.
        /// </summary>
        private ExternalDeviceManager _port;
        private InverterRegisterDatabase _database;
        private volatile bool _running;
        private Thread _thread;
        /// <summary>
        /// Stays 1 until Start sets it; the values 0 and 255 make the service answer every slave
        /// address.
        /// </summary>
        private byte _slaveAddress = 1;

        // ---- Raw byte accumulator ----
        private readonly byte[] _accum = new byte[512];
        /// <summary>
        /// Inside the receive loop, every access to _accum and _accumLen takes this lock.
        /// </summary>
        private readonly object _accumLock = new object();
        /// <summary>
        /// Number of valid bytes at the front of _accum, from 0 to its 512-byte capacity.
        /// </summary>
        private int _accumLen;

        // ---- Events ----
        public event Action<ModbusTransaction> TransactionCompleted;

        public bool IsRunning { get { return _running; } }
        public byte SlaveAddress { get { return _slaveAddress; } }
        /// <summary>
        /// Before Start this is the empty database built by the constructor; after Start it is the
        /// database passed in.
        /// </summary>
        public InverterRegisterDatabase Database { get { return _database; } }

        public ModbusSlaveService()
        {
            // Gives Database a non-null value before any Start call.
            _database = new InverterRegisterDatabase();
        }

        public void Start(ExternalDeviceManager port, InverterRegisterDatabase database, byte slaveAddress)
        {
            // Stopping first means a repeated Start replaces the receive thread instead of running
            // a second one on the same accumulator.
            Stop();

            _port = port ?? throw new ArgumentNullException(StringTable.EncodedString106());
            _database = database ?? throw new ArgumentNullException(StringTable.EncodedString107());
            _slaveAddress = slaveAddress;

            if (!_port.IsOpen)
                throw new InvalidOperationException(StringTable.EncodedString108());

            // The flag must be set before the thread starts, or the while loop would exit on its
            // first check.
            _running = true;
            // Drops bytes left from an earlier session so they are not joined to the first new
            // frame.
            _accumLen = 0;
            _thread = new Thread(ReceiveLoop)
            {
                IsBackground = true,
                Name = StringTable.EncodedString109()
            };
            _thread.Start();
        }

        /// <summary>
        /// The loop notices the cleared flag at its next iteration; Join waits at most 2000 ms, and
        /// the reference is dropped even if the thread is still alive.
        /// </summary>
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
            var recvBuf = new byte[256];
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

                    // Returns how many bytes were copied into recvBuf, with 0 when nothing
                    // arrived.
                    int n = _port.DrainReceivedBytes(recvBuf, 0, recvBuf.Length);

                    if (n > 0)
                    {
                        lock (_accumLock)
                        {
                            int space = _accum.Length - _accumLen;
                            // Because recvBuf holds at most 256 bytes, the new chunk always fits
                            // after a reset: with 400 stored and 200 arriving, space is 112, so
                            // the old 400 are dropped and the 200 are stored at offset 0.
                            if (n > space)
                            {
                                // Buffer would overflow - discard accumulated bytes
                                _accumLen = 0;
                            }
                            Array.Copy(recvBuf, 0, _accum, _accumLen, n);
                            _accumLen += n;
                        }
                        emptyReads = 0;
                    }

                    int curLen;
                    lock (_accumLock) { curLen = _accumLen; }

                    // An empty accumulator has nothing to time out, so the silence count restarts.
                    if (curLen == 0)
                    {
                        emptyReads = 0;
                        Thread.Sleep(10);
                        continue;
                    }

                    // Fast path: detect complete frame by function code
                    int totalFrame;
                    lock (_accumLock)
                    {
                        totalFrame = GetModbusFrameLength(_accum, _accumLen);
                    }

                    // A fixed-length request can be dispatched as soon as enough bytes arrive: an
                    // FC10 request with byte count 4 needs 13 bytes; with 20 buffered, 13 are
                    // processed and the other 7 are moved to the front for the next pass.
                    if (totalFrame > 0 && curLen >= totalFrame)
                    {
                        // Complete frame - extract and dispatch immediately
                        byte[] frame;
                        lock (_accumLock)
                        {
                            frame = new byte[totalFrame];
                            Array.Copy(_accum, 0, frame, 0, totalFrame);
                            // Shift remaining bytes
                            int remain = _accumLen - totalFrame;
                            // Array.Copy handles overlapping ranges in the same array correctly,
                            // so the shift to the front is valid.
                            if (remain > 0)
                                Array.Copy(_accum, totalFrame, _accum, 0, remain);
                            _accumLen = remain;
                        }
                        emptyReads = 0;
                        ProcessRawFrame(frame);
                        continue;
                    }

                    // Slow path: wait for frame to complete, either by silence
                    // (no new data for ~60ms = 6 polls at 10ms each) or until
                    // max wait exceeded (~100ms = 10 polls).
                    if (n == 0)
                    {
                        // Only polls that bring no new bytes count as silence; each poll sleeps
                        // about 10 ms, so the timeouts below are approximate.
                        emptyReads++;
                    }

                    // After ~60ms of silence, dispatch accumulated data
                    if (emptyReads >= 6 && curLen >= 4)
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

                    // After ~100ms, discard the incomplete data
                    if (emptyReads >= 10 && curLen > 0)
                    {
                        lock (_accumLock)
                        {
                            _accumLen = 0;
                        }
                        emptyReads = 0;
                        // Discard - timeout without completing
                        continue;
                    }

                    Thread.Sleep(10);
                }
                catch (Exception)
                {
                    // Any exception in a pass is swallowed; the loop pauses 50 ms and carries on
                    // while the running flag is set.
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Returns the expected request length from the function code at index 1, or -1 when the
        /// code is unknown or too few bytes are buffered. FC03, FC04 and FC06 requests are address,
        /// function, two 2-byte fields and a 2-byte CRC, giving 8. FC10 requests are a 7-byte
        /// header, the data bytes and the CRC.
        /// </summary>
        private static int GetModbusFrameLength(byte[] buffer, int length)
        {
            if (length < 2) return -1;

            byte fc = buffer[1];

            // FC03/04/06: request fixed 8 bytes
            // FC10: request byteCount at [6], total = 9 + byteCount

            switch (fc)
            {
                case (byte)ModbusFunctionCode.ReadHoldingRegisters:
                case (byte)ModbusFunctionCode.ReadInputRegisters:
                case (byte)ModbusFunctionCode.WriteSingleRegister:
                    return 8;

                case (byte)ModbusFunctionCode.WriteMultipleRegisters:
                    // The byte count sits at index 6, so 7 bytes must be buffered before it can be
                    // read.
                    if (length < 7) return -1;
                    return 9 + buffer[6]; // request byteCount at [6]

                default:
                    return -1;
            }
        }

        private void ProcessRawFrame(byte[] rawBytes)
        {
            var request = ModbusFrame.Parse(rawBytes);

            var tx = new ModbusTransaction
            {
                Timestamp = DateTime.Now,
                RequestBytes = rawBytes,
                RequestHex = ModbusFrame.ToHexString(rawBytes)
            };

            // A frame that fails parsing is reported with the parser's error text and never
            // answered.
            if (!request.IsValid)
            {
                tx.Description = StringTable.EncodedString110() + request.ErrorMessage;
                tx.Success = false;
                TransactionCompleted?.Invoke(tx);
                return;
            }

            // Check if this request is for our slave address
            bool broadcasting = (_slaveAddress == 0 || _slaveAddress == 255);
            // Requests for another address end here without a reply or an event; in answer-all
            // mode, the reply echoes the address taken from the request.
            if (!broadcasting && request.SlaveAddress != _slaveAddress)
                return; // not for us

            byte respAddr = broadcasting ? request.SlaveAddress : _slaveAddress;
            byte[] response = null;
            // Stays at this default when FC06 or FC10 carry no values, so no reply is sent but the
            // event still fires.
            string desc = StringTable.EncodedString111();

            tx.FuncCode = (byte)request.FunctionCode;
            tx.StartAddress = request.StartAddress;
            tx.Quantity = request.Quantity;

            switch (request.FunctionCode)
            {
                case ModbusFunctionCode.ReadHoldingRegisters: // FC 03
                case ModbusFunctionCode.ReadInputRegisters: // FC 04
                {
                    byte fc = (byte)request.FunctionCode;
                    ushort[] values = _database.ReadRegisters(fc, request.StartAddress, request.Quantity);
                    response = ModbusFrame.BuildReadResponse(respAddr, fc, values);
                    desc = string.Format(StringTable.EncodedString112(), fc, request.Quantity, request.StartAddress);
                    tx.IsWrite = false;

                    // Check if any requested register exists
                    bool anyKnown = false;
                    // The reply is built whether or not the registers are defined; RegisterFound
                    // only records whether at least one requested address has a definition under
                    // this function code.
                    for (ushort i = 0; i < request.Quantity; i++)
                    {
                        uint key = RegisterDefinition.MakeKey(fc,
                            (ushort)(request.StartAddress + i));
                        if (_database.Definitions.ContainsKey(key)) { anyKnown = true; break; }
                    }
                    tx.RegisterFound = anyKnown;
                    break;
                }

                case ModbusFunctionCode.WriteSingleRegister: // FC 06
                {
                    if (request.WriteValues == null || request.WriteValues.Length == 0) break;
                    // Write to holding register (FC03 space)
                    _database.WriteRegister((byte)ModbusFunctionCode.ReadHoldingRegisters,
                        request.StartAddress, request.WriteValues[0]);

                    response = ModbusFrame.BuildWriteSingleResponse(
                        respAddr, request.StartAddress, request.WriteValues[0]);
                    desc = string.Format(StringTable.EncodedString113(), request.StartAddress, request.WriteValues[0]);
                    tx.IsWrite = true;
                    break;
                }

                case ModbusFunctionCode.WriteMultipleRegisters: // FC 10
                {
                    if (request.WriteValues == null) break;
                    _database.WriteRegisters((byte)ModbusFunctionCode.ReadHoldingRegisters,
                        request.StartAddress, request.WriteValues);

                    response = ModbusFrame.BuildWriteMultipleResponse(
                        respAddr, request.StartAddress, request.Quantity);
                    desc = string.Format(StringTable.EncodedString114(), request.Quantity, request.StartAddress);
                    tx.IsWrite = true;
                    break;
                }

                default:
                {
                    // Exception code 1: illegal function
                    response = ModbusFrame.BuildExceptionResponse(
                        respAddr, (byte)request.FunctionCode, 1);
                    // The exception reply carries code 1 for any function code not handled above.
                    desc = StringTable.EncodedString115();
                    break;
                }
            }

            // Send response back to master
            bool sent = false;
            string err = null;
            // The reply is written only when one was built and the port is still open; in all
            // other cases Success stays false.
            if (response != null && _port != null && _port.IsOpen)
            {
                sent = _port.SendHex(ModbusFrame.ToHexString(response), out err);
            }

            tx.ResponseBytes = response;
            tx.ResponseHex = response != null ? ModbusFrame.ToHexString(response) : StringTable.EncodedString111();
            // A reply that was built but not written carries the port's error text.
            tx.Description = response != null && !sent ? desc + " " + err : desc;
            // Success means the reply was written to the port.
            tx.Success = sent;

            // Handlers run on the receive thread, so UI code must marshal back to its own thread.
            TransactionCompleted?.Invoke(tx);
        }

        public void Dispose()
        {
            // Repeated calls do nothing; disposal only stops the thread and leaves the port open.
            if (_disposed) return;
            _disposed = true;
            Stop();
        }
        private bool _disposed;
    }
}
