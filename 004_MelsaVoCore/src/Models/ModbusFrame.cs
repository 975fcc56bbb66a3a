using System;
using MelsaVo.Core.Utilities;

namespace MelsaVo.Core.Models
{
    /// <summary>
    /// A Modbus RTU request as the slave reads it, and the replies it sends (CRC-16/MODBUS, low
    /// byte first).
    /// </summary>
    public sealed class ModbusFrame
    {
        public bool IsValid { get; private set; }
        public string ErrorMessage { get; private set; }
        public byte SlaveAddress { get; private set; }
        public ModbusFunctionCode FunctionCode { get; private set; }
        public ushort StartAddress { get; private set; }
        public ushort Quantity { get; private set; }
        public ushort[] WriteValues { get; private set; }

        /// <summary>
        /// Never returns null: a short frame, a bad CRC or a malformed body gives IsValid false
        /// with ErrorMessage. An unknown function code with a good CRC stays valid.
        /// </summary>
        public static ModbusFrame Parse(byte[] data)
        {
            var frame = new ModbusFrame();
            // Four bytes is the least a frame can hold: address, function code and two CRC bytes.
            if (data == null || data.Length < 4)
                return frame.Invalid("Frame too short.");
            // The CRC covers everything but its own two bytes and is checked before any field is
            // read. A corrupt frame therefore never yields an address.
            ushort crc = Crc16(data, 0, data.Length - 2);
            if (data[data.Length - 2] != (byte)crc || data[data.Length - 1] != (byte)(crc >> 8))
                return frame.Invalid("CRC mismatch.");

            frame.SlaveAddress = data[0];
            frame.FunctionCode = (ModbusFunctionCode)data[1];
            // Other function codes fall through with StartAddress and Quantity 0 and WriteValues
            // null, yet still count as valid.
            switch (frame.FunctionCode)
            {
                case ModbusFunctionCode.ReadHoldingRegisters:
                case ModbusFunctionCode.ReadInputRegisters:
                case ModbusFunctionCode.WriteSingleRegister:
                    // Address, function code, two words and the CRC make eight bytes.
                    if (data.Length != 8) return frame.Invalid("Unexpected frame length.");
                    frame.StartAddress = ReadUInt16(data, 2);
                    if (frame.FunctionCode == ModbusFunctionCode.WriteSingleRegister)
                    {
                        frame.Quantity = 1;
                        frame.WriteValues = new[] { ReadUInt16(data, 4) };
                    }
                    else
                    {
                        frame.Quantity = ReadUInt16(data, 4);
                    }
                    break;

                case ModbusFunctionCode.WriteMultipleRegisters:
                    // Seven header bytes plus the CRC is nine, which allows zero registers.
                    if (data.Length < 9) return frame.Invalid("Frame too short.");
                    frame.StartAddress = ReadUInt16(data, 2);
                    frame.Quantity = ReadUInt16(data, 4);
                    int byteCount = data[6];
                    // For example, quantity 2 needs a byte count of 4 and a total length of 13.
                    if (byteCount != frame.Quantity * 2 || data.Length != 9 + byteCount)
                        return frame.Invalid("Byte count does not match the quantity.");
                    frame.WriteValues = new ushort[frame.Quantity];
                    for (int i = 0; i < frame.Quantity; i++)
                        frame.WriteValues[i] = ReadUInt16(data, 7 + i * 2);
                    break;
            }
            frame.IsValid = true;
            return frame;
        }

        public static byte[] BuildReadResponse(byte slave, byte functionCode, ushort[] values)
        {
            // Null values give a five-byte reply with a byte count of 0.
            values = values ?? Array.Empty<ushort>();
            var body = new byte[3 + values.Length * 2];
            body[0] = slave;
            body[1] = functionCode;
            // A single byte, so the count is exact only up to 127 values. Beyond that it wraps
            // modulo 256.
            body[2] = (byte)(values.Length * 2);
            for (int i = 0; i < values.Length; i++)
                WriteUInt16(body, 3 + i * 2, values[i]);
            return AppendCrc(body);
        }

        public static byte[] BuildWriteSingleResponse(byte slave, ushort address, ushort value)
        {
            return BuildWriteEcho(slave, ModbusFunctionCode.WriteSingleRegister, address, value);
        }

        public static byte[] BuildWriteMultipleResponse(byte slave, ushort startAddress, ushort quantity)
        {
            return BuildWriteEcho(slave, ModbusFunctionCode.WriteMultipleRegisters, startAddress, quantity);
        }

        public static byte[] BuildExceptionResponse(byte slave, byte functionCode, byte exceptionCode)
        {
            // The high bit marks an exception reply, e.g. function 0x03 becomes 0x83.
            return AppendCrc(new byte[] { slave, (byte)(functionCode | 0x80), exceptionCode });
        }

        public static string ToHexString(byte[] data)
        {
            return HexConverter.ByteArrayToHexString(data, " ");
        }

        /// <summary>
        /// A write is answered with its address and its value or quantity.
        /// </summary>
        private static byte[] BuildWriteEcho(byte slave, ModbusFunctionCode functionCode, ushort address, ushort word)
        {
            var body = new byte[6];
            body[0] = slave;
            body[1] = (byte)functionCode;
            WriteUInt16(body, 2, address);
            WriteUInt16(body, 4, word);
            return AppendCrc(body);
        }

        private ModbusFrame Invalid(string message)
        {
            // Fields set before the failure keep their values.
            IsValid = false;
            ErrorMessage = message;
            return this;
        }

        private static ushort ReadUInt16(byte[] data, int offset)
        {
            // Register words are big-endian, unlike the CRC.
            return (ushort)((data[offset] << 8) | data[offset + 1]);
        }

        private static void WriteUInt16(byte[] data, int offset, ushort value)
        {
            data[offset] = (byte)(value >> 8);
            data[offset + 1] = (byte)value;
        }

        private static byte[] AppendCrc(byte[] body)
        {
            var frame = new byte[body.Length + 2];
            Array.Copy(body, frame, body.Length);
            ushort crc = Crc16(body, 0, body.Length);
            // The CRC goes low byte first.
            frame[body.Length] = (byte)crc;
            frame[body.Length + 1] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>
        /// CRC-16/MODBUS: initial FFFF, reflected polynomial A001.
        /// </summary>
        private static ushort Crc16(byte[] data, int offset, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }
    }
}
