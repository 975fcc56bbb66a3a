/*
 * Implements IProtocol for DL/T 645-2007 on top of DLT645Framing. BuildRequest turns a command
 * name and a parameter dictionary into a frame. Parameters can replace each step: RawFrame
 * replaces the whole frame, ControlCode replaces the code chosen from the command, and DataArea
 * replaces the area built from DataIdentifier and Value. ParseResponse takes the first valid frame
 * in the received bytes and flattens it into ProtocolDataItems. It adds fixed header items and
 * then whichever payload readings apply, and it raises DataParsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelsaVo.Core.Utilities;

namespace MelsaVo.Protocols.DLT645
{
    public class DLT645Protocol : IProtocol
    {
        public string ProtocolName => "DL/T 645-2007";
        public string ProtocolVersion => "1.0.0";

        public event EventHandler<ProtocolParseResult> DataParsed;

        /// <summary>
        /// Keys are looked up exactly as given: "address" in lower case and the others in Pascal
        /// case. Only the default dictionary built here ignores case. A missing address becomes
        /// twelve zeros. A non-blank RawFrame is parsed as hex and returned without framing or
        /// checks.
        /// </summary>
        public byte[] BuildRequest(string command, Dictionary<string, object> parameters = null)
        {
            if (parameters == null)
            {
                parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            }

            string rawFrame;
            if (TryGetStringParameter(parameters, "RawFrame", out rawFrame) && !string.IsNullOrWhiteSpace(rawFrame))
            {
                return HexConverter.HexStringToByteArray(rawFrame);
            }

            object meterAddressObject;
            string meterAddress = parameters.TryGetValue("address", out meterAddressObject)
                ? Convert.ToString(meterAddressObject)
                : "000000000000";

            byte controlCode = GetControlCodeForCommand(command, parameters);
            byte[] dataArea = BuildDataArea(command, parameters);
            return DLT645Framing.BuildFrame(meterAddress, controlCode, dataArea);
        }

        public ProtocolParseResult ParseResponse(byte[] data)
        {
            // The hex of the whole input is set first so that a failed parse still shows what
            // arrived. On success it is replaced by the hex of the frame alone.
            ProtocolParseResult result = new ProtocolParseResult
            {
                RawDataHex = HexConverter.ByteArrayToHexString(data, " ")
            };

            try
            {
                byte[] frameData;
                int consumedLength = DLT645Framing.SearchFrame(data, 0, out frameData);
                // This early return comes before the DataParsed call at the end, so no event is
                // raised when no frame is found. Failures caught by the handler below do raise it.
                if (frameData == null || frameData.Length == 0 || consumedLength < 0)
                {
                    result.Success = false;
                    result.ErrorMessage = "未找到合法的DL/T 645帧";
                    return result;
                }

                byte controlCode = DLT645Framing.GetControlCode(frameData);
                byte[] decodedDataArea = DLT645Framing.GetDecodedDataArea(frameData);
                string dataIdentifierStr = DLT645Framing.GetDataIdentifier(decodedDataArea);
                // Everything after the four identifier bytes counts as payload. A data area of
                // four bytes or fewer has no payload.
                byte[] payloadData = decodedDataArea.Length > 4
                    ? decodedDataArea.Skip(4).ToArray()
                    : Array.Empty<byte>();

                result.RawDataHex = HexConverter.ByteArrayToHexString(frameData, " ");
                result.Success = true;
                result.DataItems.Add(new ProtocolDataItem
                {
                    Name = "表号",
                    Identifier = "address",
                    Value = DLT645Framing.GetAddress(frameData),
                    DataType = "ASCII"
                });
                result.DataItems.Add(new ProtocolDataItem
                {
                    Name = "控制码",
                    Identifier = "C0",
                    Value = controlCode.ToString("X2"),
                    DataType = "HEX"
                });
                result.DataItems.Add(new ProtocolDataItem
                {
                    Name = "控制码说明",
                    Identifier = "C1",
                    Value = DescribeControlCode(controlCode),
                    DataType = "ASCII"
                });
                // frameData[9] is the encoded length L. The 0x33 offset does not change the byte
                // count, so it also equals the decoded length.
                result.DataItems.Add(new ProtocolDataItem
                {
                    Name = "数据域长度",
                    Identifier = "DL",
                    Value = frameData[9].ToString(),
                    DataType = "DEC"
                });

                if (!string.IsNullOrWhiteSpace(dataIdentifierStr))
                {
                    result.DataItems.Add(new ProtocolDataItem
                    {
                        Name = "数据标识",
                        Identifier = "DIn",
                        Value = dataIdentifierStr,
                        DataType = "HEX"
                    });
                }

                if (decodedDataArea.Length > 0)
                {
                    result.DataItems.Add(new ProtocolDataItem
                    {
                        Name = "解码数据域",
                        Identifier = "Data",
                        Value = HexConverter.ByteArrayToHexString(decodedDataArea, " "),
                        DataType = "HEX",
                        RawBytes = decodedDataArea
                    });
                }

                // The payload is read three ways on their own. The same bytes can therefore yield
                // an ASCII item, a BCD item and an energy item together.
                if (payloadData.Length > 0)
                {
                    result.DataItems.Add(new ProtocolDataItem
                    {
                        Name = "数据负载",
                        Identifier = "DataLoad",
                        Value = HexConverter.ByteArrayToHexString(payloadData, " "),
                        DataType = "HEX",
                        RawBytes = payloadData
                    });

                    string asciiValue;
                    if (TryParseAscii(payloadData, out asciiValue))
                    {
                        result.DataItems.Add(new ProtocolDataItem
                        {
                            Name = "ASCII解析",
                            Identifier = "ASCII",
                            Value = asciiValue,
                            DataType = "ASCII",
                            RawBytes = payloadData
                        });
                    }

                    string bcdValue;
                    if (TryParseBcdText(payloadData, out bcdValue))
                    {
                        result.DataItems.Add(new ProtocolDataItem
                        {
                            Name = "BCD解析",
                            Identifier = "BCD",
                            Value = bcdValue,
                            DataType = "BCD",
                            RawBytes = payloadData
                        });
                    }

                    ProtocolDataItem energyItem;
                    if (TryParseEnergyDataItem(dataIdentifierStr, payloadData, out energyItem))
                    {
                        result.DataItems.Add(energyItem);
                    }
                }
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.ErrorMessage = "解析DL/T 645-2007响应失败: " + ex.Message;
            }

            DataParsed?.Invoke(this, result);
            return result;
        }

        public bool ValidateFrame(byte[] data)
        {
            return DLT645Framing.ValidateFrame(data);
        }

        public string[] GetSupportedCommands()
        {
            return new[] { "READ_ENERGY", "WRITE_ADDRESS", "READ_ADDRESS", "BROADCAST_TIME" };
        }

        /// <summary>
        /// A ControlCode parameter always wins. Otherwise READ_ADDRESS, WRITE_ADDRESS and
        /// BROADCAST_TIME map to 0x13, 0x15 and 0x08 regardless of case. Any other command,
        /// including READ_ENERGY, an unknown name or null, gets 0x11.
        /// </summary>
        private static byte GetControlCodeForCommand(string command, Dictionary<string, object> parameters)
        {
            object controlCodeObject;
            if (parameters != null && parameters.TryGetValue("ControlCode", out controlCodeObject))
            {
                return ConvertToByte(controlCodeObject);
            }

            string normalizedCommand = (command ?? string.Empty).Trim().ToLowerInvariant();
            if (normalizedCommand == "read_address")
            {
                return 0x13;
            }

            if (normalizedCommand == "write_address")
            {
                return 0x15;
            }

            if (normalizedCommand == "broadcast_time")
            {
                return 0x08;
            }

            return 0x11;
        }

        /// <summary>
        /// A DataArea parameter is used as given, in plain form, because BuildFrame adds the 0x33
        /// offset. Otherwise the area is the reversed DataIdentifier followed by the Value bytes.
        /// </summary>
        private static byte[] BuildDataArea(string command, Dictionary<string, object> parameters)
        {
            if (parameters == null)
            {
                return Array.Empty<byte>();
            }

            object dataAreaObject;
            if (parameters.TryGetValue("DataArea", out dataAreaObject))
            {
                return ConvertToBytes(dataAreaObject);
            }

            string dataIdentifierText;
            dataIdentifierText = TryGetStringParameter(parameters, "DataIdentifier", out dataIdentifierText)
                ? dataIdentifierText
                : null;

            object valueObject;
            byte[] payload = parameters.TryGetValue("Value", out valueObject)
                ? ConvertToBytes(valueObject)
                : Array.Empty<byte>();

            // READ_ADDRESS falls through to BuildPlainDataArea. With no identifier and no payload
            // that call also gives an empty array.
            if (string.IsNullOrWhiteSpace(dataIdentifierText) &&
                payload.Length == 0 &&
                !string.Equals(command, "READ_ADDRESS", StringComparison.OrdinalIgnoreCase))
            {
                return Array.Empty<byte>();
            }

            return DLT645Framing.BuildPlainDataArea(dataIdentifierText, payload);
        }

        /// <summary>
        /// Returns false for a missing, null or blank value. A blank value is still left in the out
        /// parameter.
        /// </summary>
        private static bool TryGetStringParameter(Dictionary<string, object> parameters, string key, out string value)
        {
            value = null;
            object raw;
            if (parameters == null || !parameters.TryGetValue(key, out raw) || raw == null)
            {
                return false;
            }

            value = Convert.ToString(raw);
            return !string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Any value that is not a byte is turned into text and read as hex, with an optional 0x
        /// prefix. So the int 17 becomes 0x17, not 0x11, and text that is not hex or is above FF
        /// makes Convert.ToByte throw.
        /// </summary>
        private static byte ConvertToByte(object value)
        {
            if (value == null)
            {
                return 0x00;
            }

            if (value is byte)
            {
                return (byte)value;
            }

            var text = Convert.ToString(value)?.Trim();
            if (string.IsNullOrWhiteSpace(text))
            {
                return 0x00;
            }

            text = text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? text.Substring(2) : text;
            return Convert.ToByte(text, 16);
        }

        /// <summary>
        /// A byte[] is returned as the same array. Anything else is turned into a string and parsed
        /// as hex.
        /// </summary>
        private static byte[] ConvertToBytes(object value)
        {
            if (value == null)
            {
                return Array.Empty<byte>();
            }

            byte[] bytes = value as byte[];
            if (bytes != null)
            {
                return bytes;
            }

            return HexConverter.HexStringToByteArray(Convert.ToString(value));
        }

        /// <summary>
        /// Bit 7 marks direction, bit 6 an abnormal response and bit 5 a follow-up frame; bits 4..0
        /// are the function code. 0x91 gives "应答/无后续帧/无异常/功能码=11".
        /// </summary>
        private static string DescribeControlCode(byte controlCode)
        {
            string isResponse = (controlCode & 0x80) == 0x80 ? "应答" : "请求";
            string fromMeter = (controlCode & 0x20) == 0x20 ? "有后续帧" : "无后续帧";
            string hasException = (controlCode & 0x40) == 0x40 ? "有异常" : "无异常";
            string function = (controlCode & 0x1F).ToString("X2");
            return isResponse + "/" + fromMeter + "/" + hasException + "/功能码=" + function;
        }

        /// <summary>
        /// Accepts only printable characters from 0x20 to 0x7E, and payloads made only of spaces
        /// are rejected.
        /// </summary>
        private static bool TryParseAscii(byte[] data, out string text)
        {
            text = null;
            if (data == null || data.Length == 0)
            {
                return false;
            }

            if (data.Any(b => b < 0x20 || b > 0x7E))
            {
                return false;
            }

            text = HexConverter.ByteArrayToAsciiString(data);
            return !string.IsNullOrWhiteSpace(text);
        }

        /// <summary>
        /// Every nibble must be 0 to 9. Bytes arrive low byte first, so they are reversed: 56 34 12
        /// gives "123456", because X2 of a BCD byte is its two digits.
        /// </summary>
        private static bool TryParseBcdText(byte[] data, out string text)
        {
            text = null;
            if (data == null || data.Length == 0)
            {
                return false;
            }

            if (data.Any(b => ((b >> 4) & 0x0F) > 9 || (b & 0x0F) > 9))
            {
                return false;
            }

            byte[] reversed = new byte[data.Length];
            Array.Copy(data, reversed, data.Length);
            Array.Reverse(reversed);
            text = string.Concat(reversed.Select(b => b.ToString("X2")));
            return !string.IsNullOrWhiteSpace(text);
        }

        /// <summary>
        /// Only identifier 00000000 with a valid BCD payload yields an item. A payload of 45 23 01
        /// 00 reads as "00012345" and is shown as 123.45 kWh.
        /// </summary>
        private static bool TryParseEnergyDataItem(string identifier, byte[] payloadData, out ProtocolDataItem item)
        {
            item = null;
            if (string.IsNullOrWhiteSpace(identifier) || payloadData == null || payloadData.Length == 0)
            {
                return false;
            }

            string bcdText;
            if (!TryParseBcdText(payloadData, out bcdText))
            {
                return false;
            }

            if (identifier.ToUpperInvariant() == "00000000")
            {
                item = new ProtocolDataItem
                {
                    Name = "总电能",
                    Identifier = identifier,
                    Value = FormatScaledBcdValue(bcdText, 2),
                    Unit = "kWh",
                    DataType = "BCD/0.01",
                    RawBytes = payloadData
                };
                return true;
            }

            return false;
        }

        private static string FormatScaledBcdValue(string bcdText, int decimalDigits)
        {
            if (string.IsNullOrWhiteSpace(bcdText))
            {
                return bcdText;
            }

            if (decimalDigits <= 0)
            {
                return bcdText;
            }

            // Pads so that at least one integer digit remains. For example, "5" with 2 decimals
            // becomes "005" and gives "0.05".
            if (bcdText.Length <= decimalDigits)
            {
                bcdText = bcdText.PadLeft(decimalDigits + 1, '0');
            }

            int integerLength = bcdText.Length - decimalDigits;
            // Leading zeros are trimmed from the integer part, and a single "0" is kept when
            // nothing is left.
            string integerPart = bcdText.Substring(0, integerLength).TrimStart('0');
            if (integerPart.Length == 0)
            {
                integerPart = "0";
            }

            return integerPart + "." + bcdText.Substring(integerLength);
        }
    }
}
