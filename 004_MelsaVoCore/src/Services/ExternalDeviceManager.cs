/*
 * Wraps a serial port for exchanging hex-encoded commands with an external device and collecting
 * its replies. Open builds a fresh port from a config and hooks OnDataReceived, which appends
 * arriving bytes to a shared 8192-byte buffer under _lock and signals an event. SendHex empties
 * that buffer before writing, so a following WaitForResponse sees only bytes that arrived after
 * the command; SendAndWaitResponse chains the two. The wait treats a reply as finished once the
 * buffered length stops changing over two silence periods, then converts it with HexConverter and
 * empties the buffer. DrainReceivedBytes and ReceivedByteCount give callers direct access to the
 * same buffer.
 */
using MelsaVo.Core.Utilities;
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using MelsaVo.Core.Models;

namespace MelsaVo.Core.Services
{
    /// <summary>
    /// 外部设备管理器（充电设置仪、交流电源等）
    /// </summary>
    public sealed class ExternalDeviceManager : IDisposable
    {
        private SerialPort _serialPort;
        private readonly object _lock = new object();
        /// <summary>
        /// Receive buffer filled from index 0, with _bufferLen counting valid bytes; every read or
        /// write of either happens under _lock, because the port's event thread and callers touch
        /// them concurrently.
        /// </summary>
        private readonly byte[] _buffer = new byte[8192];
        private int _bufferLen = 0;
        /// <summary>
        /// Set after each append in OnDataReceived, so WaitForResponse can block on it while the
        /// buffer is empty instead of polling.
        /// </summary>
        private readonly ManualResetEventSlim _dataReceived = new ManualResetEventSlim(false);
        private bool _disposed = false;

        /// <summary>
        /// 串口配置
        /// </summary>
        public SerialPortConfig Config { get; private set; }

        /// <summary>
        /// 设备名称（用于日志标识）
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// 是否已打开
        /// </summary>
        public bool IsOpen => _serialPort != null && _serialPort.IsOpen;

        public ExternalDeviceManager(string deviceName = "外部设备")
        {
            DeviceName = deviceName;
            // A default config lets GetDefaultSilenceMs produce a value before Open is ever
            // called.
            Config = new SerialPortConfig();
            _serialPort = new SerialPort();
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        public bool Open(SerialPortConfig config)
        {
            if (config == null) return false;
            // Config is stored before the attempt, so it and the derived silence period follow
            // this config even when opening fails.
            Config = config;
            try
            {
                // Detaches the handler from the previous port and clears buffered bytes, so
                // nothing from an earlier session mixes into the next reply.
                Close();
                _serialPort = new SerialPort
                {
                    PortName = config.PortName,
                    BaudRate = config.BaudRate,
                    DataBits = config.DataBits,
                    Parity = ParseParity(config.Parity),
                    StopBits = ParseStopBits(config.StopBits),
                    ReadTimeout = config.Timeout,
                    WriteTimeout = config.Timeout
                };
                // The handler is attached before Open so bytes arriving right after the port opens
                // are not missed.
                _serialPort.DataReceived += OnDataReceived;
                _serialPort.Open();
                return true;
            }
            catch
            {
                // Any exception from building or opening the port is reported only as false, with
                // no detail.
                return false;
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public void Close()
        {
            try
            {
                if (_serialPort != null && _serialPort.IsOpen)
                {
                    _serialPort.DataReceived -= OnDataReceived;
                    _serialPort.DiscardInBuffer();
                    _serialPort.Close();
                }
            }
            catch { }
            // The buffer is cleared even when closing the port threw.
            lock (_lock) { _bufferLen = 0; }
        }

        /// <summary>
        /// 发送HEX命令（无额外换行符）
        /// </summary>
        public bool SendHex(string hexData, out string error)
        {
            error = null;
            if (!IsOpen)
            {
                error = DeviceName + "串口未打开";
                return false;
            }
            var data = HexConverter.HexStringToByteArray(hexData);
            if (data == null || data.Length == 0)
            {
                error = "无效的HEX数据";
                return false;
            }
            try
            {
                // Clearing the buffer and event right before writing drops stale or unsolicited
                // bytes, so the reply wait starts from an empty buffer.
                lock (_lock)
                {
                    _bufferLen = 0;
                    _dataReceived.Reset();
                }
                _serialPort.Write(data, 0, data.Length);
                return true;
            }
            catch (Exception ex)
            {
                error = DeviceName + "串口发送失败: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 等待响应（静默期检测 + 超时）
        /// </summary>
        public bool WaitForResponse(int timeoutMs, out string responseHex)
        {
            return WaitForResponse(timeoutMs, GetDefaultSilenceMs(), out responseHex);
        }

        /// <summary>
        /// 等待响应（自定义静默期）
        /// </summary>
        public bool WaitForResponse(int timeoutMs, int silenceMs, out string responseHex)
        {
            responseHex = string.Empty;
            var sw = Stopwatch.StartNew();
            int stableCount = 0;

            // While the buffer is empty, block on the event; once data exists, sleep one silence
            // period and compare lengths. Two unchanged checks in a row end the reply, so a reply
            // is returned roughly two silence periods after its last byte.
            while (sw.ElapsedMilliseconds < timeoutMs)
            {
                var remaining = timeoutMs - (int)sw.ElapsedMilliseconds;
                if (remaining <= 0) break;

                int curLen;
                lock (_lock) { curLen = _bufferLen; }

                if (curLen > 0)
                {
                    // Normally sleeps silenceMs, or the remaining time if shorter, but never less
                    // than 5 ms; with silence 20 and 12 ms left it sleeps 12, with 3 ms left it
                    // sleeps 5 and slightly overruns the timeout.
                    Thread.Sleep(Math.Min(silenceMs, Math.Max(remaining, 5)));
                    lock (_lock)
                    {
                        if (_bufferLen == curLen)
                        {
                            stableCount++;
                            if (stableCount >= 2)
                            {
                                var data = new byte[_bufferLen];
                                Array.Copy(_buffer, 0, data, 0, _bufferLen);
                                responseHex = HexConverter.ByteArrayToHexString(data, " ");
                                _bufferLen = 0;
                                return true;
                            }
                        }
                        else
                        {
                            // Any growth restarts the count, so a reply that is still streaming is
                            // not cut short.
                            stableCount = 0;
                        }
                    }
                }
                else
                {
                    stableCount = 0;
                    _dataReceived.Reset();
                    // Capped at 200 ms so the loop rechecks elapsed time even if no data arrives.
                    _dataReceived.Wait(Math.Min(remaining, 200));
                }
            }

            // 超时后读一次
            lock (_lock)
            {
                // Partial data that arrived before the timeout still counts as success, so true
                // does not prove the reply was complete.
                if (_bufferLen > 0)
                {
                    var data = new byte[_bufferLen];
                    Array.Copy(_buffer, 0, data, 0, _bufferLen);
                    responseHex = HexConverter.ByteArrayToHexString(data, " ");
                    _bufferLen = 0;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 根据波特率计算静默期：4个字符时间 + 1ms
        /// 最小20ms，最大100ms
        /// </summary>
        private int GetDefaultSilenceMs()
        {
            // A null config or a non-positive baud rate falls back to 9600.
            var baud = Config?.BaudRate ?? 9600;
            if (baud <= 0) baud = 9600;
            // 11000000 / baud is 11 bit times in microseconds; ×4/1000 gives milliseconds in
            // integer steps. At 9600: 1145×4/1000+1 = 5, raised to 20. At 1200: 37. At 300: 147,
            // capped to 100.
            var silenceMs = 11000000 / baud * 4 / 1000 + 1;
            if (silenceMs < 20) silenceMs = 20;
            if (silenceMs > 100) silenceMs = 100;
            return silenceMs;
        }

        /// <summary>
        /// 发送并等待响应
        /// </summary>
        public string SendAndWaitResponse(string hexData, int timeoutMs, out string error)
        {
            error = null;
            if (!SendHex(hexData, out error)) return string.Empty;
            if (WaitForResponse(timeoutMs, out string responseHex))
            {
                return responseHex;
            }
            // Integer division shows whole seconds, so 1500 ms reads as 1 and anything under 1000
            // ms as 0.
            error = DeviceName + "响应超时（" + (timeoutMs / 1000) + "秒）";
            return string.Empty;
        }

        /// <summary>
        /// 数据接收回调（直接由 SerialPort 事件线程执行，避免跨线程延迟）
        /// </summary>
        private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // DataReceived runs on a separate thread and can fire while Close is running, so
                // the port state is checked first.
                if (_serialPort == null || !_serialPort.IsOpen) return;
                // Reads only the bytes already available, so one call does not wait for more.
                int count = _serialPort.BytesToRead;
                if (count <= 0) return;
                var buf = new byte[count];
                int read = _serialPort.Read(buf, 0, count);
                if (read <= 0) return;

                lock (_lock)
                {
                    int spaceLeft = _buffer.Length - _bufferLen;
                    // On overflow, everything already buffered is discarded and the new chunk
                    // starts at index 0; with 8000 bytes held and 300 arriving, only those 300
                    // remain.
                    if (read > spaceLeft)
                    {
                        _bufferLen = 0;
                    }
                    Array.Copy(buf, 0, _buffer, _bufferLen, read);
                    _bufferLen += read;
                }

                // Signalled outside the lock, after the new length is visible to waiters.
                _dataReceived.Set();
            }
            catch { }
        }

        /// <summary>
        /// 取出接收缓冲区中的数据到指定缓冲区（清空已取出部分）
        /// </summary>
        /// <param name="buffer">目标缓冲区</param>
        /// <param name="offset">目标偏移</param>
        /// <param name="maxCount">最大取出字节数</param>
        /// <returns>实际取出字节数</returns>
        public int DrainReceivedBytes(byte[] buffer, int offset, int maxCount)
        {
            // Copies from the front, then shifts the rest down to index 0; with 10 buffered and
            // maxCount 4 it returns 4, and bytes 4–9 become 0–5 with length 6.
            lock (_lock)
            {
                if (_bufferLen <= 0) return 0;
                int count = Math.Min(_bufferLen, maxCount);
                Array.Copy(_buffer, 0, buffer, offset, count);
                int remaining = _bufferLen - count;
                if (remaining > 0)
                {
                    Array.Copy(_buffer, count, _buffer, 0, remaining);
                }
                _bufferLen = remaining;
                return count;
            }
        }

        /// <summary>
        /// 当前内部缓冲区中的字节数（不消费）
        /// </summary>
        public int ReceivedByteCount
        {
            get { lock (_lock) { return _bufferLen; } }
        }

        private static Parity ParseParity(string v)
        {
            // Empty or unrecognised text defaults to Even rather than None; English names and the
            // Chinese characters are both accepted.
            if (string.IsNullOrWhiteSpace(v)) return Parity.Even;
            var s = v.Trim().ToUpperInvariant();
            if (s == "NONE" || s == "无") return Parity.None;
            if (s == "ODD" || s == "奇") return Parity.Odd;
            if (s == "EVEN" || s == "偶") return Parity.Even;
            return Parity.Even;
        }

        private static StopBits ParseStopBits(string v)
        {
            // An empty value, "0" (SerialPort does not accept StopBits.None) or any unrecognised
            // text falls back to One.
            if (string.IsNullOrWhiteSpace(v)) return StopBits.One;
            var s = v.Trim();
            if (s == "0" || s == "1") return StopBits.One;
            if (s == "1.5") return StopBits.OnePointFive;
            if (s == "2") return StopBits.Two;
            return StopBits.One;
        }

        public void Dispose()
        {
            // Repeated calls return at once, so the event is disposed only once.
            if (_disposed) return;
            _disposed = true;
            Close();
            _dataReceived?.Dispose();
        }
    }
}
