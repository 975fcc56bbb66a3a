/*
 * Implements IProtocol for DL/T 698.45 by combining the command tables and APDU builder with
 * DLT698Framing and DLT698ApduCodec. BuildRequest resolves a command name to an APDU, advances a
 * one-byte sequence counter and frames the APDU for the stored server address. ParseResponse finds
 * the first verified frame, extracts and decodes its APDU, and turns returned OAD data into named
 * items through DLT698DataMapper. Every result, success or failure, is passed to DataParsed
 * subscribers before it is returned. The server address and sequence are instance state, so a
 * single instance is not meant to be shared across concurrent requests.
 */
using System;
using System.Collections.Generic;
using MelsaVo.Core.Utilities;

namespace MelsaVo.Protocols.DLT698
{
    /// <summary>
    /// 国网DLT698协议实现
    /// </summary>
    public class DLT698Protocol : IProtocol
    {
        private string serverAddress = "";

        /// <summary>
        /// Last sequence value handed out; 0 means none has been used since construction or
        /// ResetSequence.
        /// </summary>
        private byte sequence = 0;

        public string ProtocolName => "国网DLT698";
        public string ProtocolVersion => "698.45";

        public event EventHandler<ProtocolParseResult> DataParsed;

        /// <summary>
        /// 构建客户机向上行帧
        /// </summary>
        /// <param name="command">命令名称</param>
        /// <param name="parameters">参数字典</param>
        /// <returns>构建好的帧数据</returns>
        public byte[] BuildRequest(string command, Dictionary<string, object> parameters = null)
        {
            try
            {
                // 先尝试按 C# 原生命令表构建命令 APDU。
                byte[] apduData = DLT698Configuration.GetApduByCommandName(command);
                // BuildCommandApdu is tried only when the command table has no APDU for this name.
                if (apduData == null)
                    apduData = BuildCommandApdu(command, parameters);

                if (apduData == null || apduData.Length == 0)
                    throw new ArgumentException("未知的命令名称或命令构建失败: " + command);

                // This local copy shadows the field; GetNextSequence has already advanced the
                // field before the value is stored here.
                byte sequence = GetNextSequence();

                // 构建698.45客户机向上帧
                return DLT698Framing.BuildFrame(apduData, sequence, serverAddress, "CM");
            }
            catch (ArgumentException)
            {
                // Unknown or unbuildable commands surface as ArgumentException unchanged; every
                // other failure is wrapped in InvalidOperationException below.
                throw;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"构建DLT698帧失败: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// 解析响应数据
        /// </summary>
        public ProtocolParseResult ParseResponse(byte[] data)
        {
            var result = new ProtocolParseResult();

            try
            {
                // 查找并解析帧
                int nextIndex = DLT698Framing.SearchFrame(data, 0, out byte[] frameData);
                // Only the first verified frame in data is used; any later frames in the same
                // buffer are ignored.
                if (frameData == null)
                {
                    result.Success = false;
                    result.ErrorMessage = "未找到有效帧";
                    return RaiseDataParsed(result);
                }

                // 提取APDU数据
                byte[] apduData = DLT698Framing.ExtractApdu(frameData);

                // 确保APDU数据长度足够
                if (apduData == null || apduData.Length < 2)
                {
                    result.Success = false;
                    result.ErrorMessage = "APDU数据长度不足";
                    return RaiseDataParsed(result);
                }

                // 基于DL/T 698.45-2017解码APDU
                ApduDecodeResult decodeResult = DLT698ApduCodec.DecodeApdu(apduData);
                if (!decodeResult.Success)
                {
                    result.Success = false;
                    result.ErrorMessage = "解析服务失败: " + decodeResult.ErrorMessage;
                    return RaiseDataParsed(result);
                }

                // 根据APDU服务类型处理响应数据
                ProcessApduResponse(decodeResult, result);

                // 设置原始数据
                result.RawDataHex = HexConverter.ByteArrayToHexString(frameData);
                // An error message recorded by ProcessApduResponse marks the exchange as failed.
                result.Success = string.IsNullOrEmpty(result.ErrorMessage);
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.ErrorMessage = "解析失败: " + ex.Message;
            }

            // Exceptions caught above still reach subscribers here, with Success false and the
            // message set.
            return RaiseDataParsed(result);
        }

        /// <summary>
        /// 验证帧
        /// </summary>
        public bool ValidateFrame(byte[] data)
        {
            return DLT698Framing.ValidateFrame(data);
        }

        /// <summary>
        /// 获取支持的命令列表
        /// </summary>
        public string[] GetSupportedCommands()
        {
            return DLT698Configuration.GetCommandNames();
        }

        /// <summary>
        /// 设置服务器地址
        /// </summary>
        public void SetServerAddress(string address)
        {
            serverAddress = address;
        }

        /// <summary>
        /// 获取当前序列号
        /// </summary>
        public byte GetCurrentSequence()
        {
            // Returns the value used by the most recent request without advancing it.
            return sequence;
        }

        /// <summary>
        /// 重置序列号
        /// </summary>
        public void ResetSequence()
        {
            sequence = 0;
        }

        private ProtocolParseResult RaiseDataParsed(ProtocolParseResult result)
        {
            // Subscribers run on the caller's thread before the result is returned.
            DataParsed?.Invoke(this, result);
            return result;
        }

        private byte GetNextSequence()
        {
            // Runs from 1 to 255 and wraps back to 1, so 0 is never handed out: 255 + 1 overflows
            // to 0 and is replaced by 1.
            sequence++;
            if (sequence == 0) sequence = 1;
            return sequence;
        }

        private static byte[] BuildCommandApdu(string command, Dictionary<string, object> parameters)
        {
            // Tries three sources in turn: the APDU builder, then raw hex text under "ApduHex",
            // then a byte array under "ApduBytes". An empty array signals that none applied, and
            // BuildRequest turns that into an ArgumentException.
            byte[] apduData = DLT698ApduBuilder.BuildCommandApdu(command, parameters);
            if (apduData != null && apduData.Length > 0)
                return apduData;

            if (parameters != null && parameters.TryGetValue("ApduHex", out object hexValue) &&
                hexValue is string hexText)
            {
                return HexConverter.HexStringToByteArray(hexText);
            }

            if (parameters != null && parameters.TryGetValue("ApduBytes", out object byteValue) &&
                byteValue is byte[] bytes)
            {
                return bytes;
            }

            return Array.Empty<byte>();
        }

        private void ProcessApduResponse(ApduDecodeResult decodeResult, ProtocolParseResult result)
        {
            // Get, set and proxy responses carry data to map; an error response or any other
            // service type only records a message, which makes ParseResponse report failure.
            switch (decodeResult.ServiceType)
            {
                case ApduServiceType.GetResponse:
                case ApduServiceType.SetResponse:
                case ApduServiceType.ProxyResponse:
                    ProcessDataResponse(decodeResult, result);
                    break;
                case ApduServiceType.ErrorResponse:
                    result.ErrorMessage = "从站返回错误响应";
                    break;
                default:
                    result.ErrorMessage = $"未知的服务类型/响应类型: {decodeResult.ServiceType}";
                    break;
            }
        }

        private void ProcessDataResponse(ApduDecodeResult decodeResult, ProtocolParseResult result)
        {
            // A response with no data leaves DataItems empty, and the parse still counts as a
            // success.
            if (decodeResult.Data == null || decodeResult.Data.Length == 0) return;

            // 解析OAD数据
            List<OadDataItem> oadItems = DLT698ApduCodec.ParseOadData(decodeResult.Data, 0);

            foreach (var oadItem in oadItems)
            {
                // The identifier is the OAD as eight uppercase hex digits, so OAD 0x20000200
                // becomes "OAD_20000200".
                var dataItem = new ProtocolDataItem
                {
                    Identifier = $"OAD_{oadItem.Oad:X8}",
                    RawBytes = oadItem.RawData
                };

                // 尝试从数据映射中获取数据信息
                DLT698DataMapper.DataParseItem? mapItem = DLT698DataMapper.GetDataByOad(oadItem.Oad);
                if (mapItem.HasValue)
                {
                    dataItem.Name = mapItem.Value.Name;
                    dataItem.Unit = mapItem.Value.Unit;
                    dataItem.DataType = GetDataTypeString(mapItem.Value.DataType);
                    int resultLength = 0;
                    // 尝试解析数据
                    List<string> parsedData = DLT698DataMapper.GetRequestDataValue(oadItem.OadInfo, oadItem.RawData, ref resultLength);
                    if (parsedData.Count > 0)
                        dataItem.Value = parsedData[0];
                }
                else
                {
                    // Unmapped OADs fall back to the identifier as name and the raw bytes as hex
                    // text.
                    dataItem.Name = $"OAD_{oadItem.Oad:X8}";
                    dataItem.Value = HexConverter.ByteArrayToHexString(oadItem.RawData);
                }

                result.DataItems.Add(dataItem);
            }
        }

        private static string GetDataTypeString(byte dataType)
        {
            // Covers six numeric tags, equal to DATA_INTEGER, DATA_LONG, DATA_DOUBLE_LONG,
            // DATA_DOUBLE_LONG_UNSIGNED, DATA_LONG_UNSIGNED and DATA_UNSIGNED; any other tag reads
            // as "Unknown".
            switch (dataType)
            {
                case 0x0F: return "Integer";
                case 0x10: return "Long";
                case 0x05: return "DoubleLong";
                case 0x06: return "DoubleLongUnsigned";
                case 0x12: return "LongUnsigned";
                case 0x11: return "Unsigned";
                default: return "Unknown";
            }
        }
    }
}
