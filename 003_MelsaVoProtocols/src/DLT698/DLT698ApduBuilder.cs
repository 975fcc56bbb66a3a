/*
 * Builds DLT698 request APDUs for remote file upgrade and maintenance settings, and parses the
 * device's responses back into dictionaries, lists and values. The builders add hex text from
 * DataFormatConstants and the DLT698Configuration OADs to one string, then convert it to bytes
 * with HexConverter in a single step at the end. BuildCommandApdu picks a builder by command name,
 * but a preconfigured APDU for that name always comes first. ParseOadResponse walks the records of
 * a response and passes each to a per-item parser chosen by the first two OAD bytes. The parsers
 * move a byte index through tagged values and catch their own exceptions, so a short frame gives
 * an empty, null or partial result rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelsaVo.Core.Utilities;

namespace MelsaVo.Protocols.DLT698
{
    /// <summary>
    /// DLT698协议APDU构建器 - 集成通信配置
    /// </summary>
    public static class DLT698ApduBuilder
    {
        #region 远程升级操作对象

        /// <summary>
        /// 构建文件上传请求APDU (Attribute 10)
        /// </summary>
        public static byte[] BuildFileUploadRequest(string fileName, string filePath, long fileSize,
            int filePackSize, int crcType, string crcValue = "", bool useMethod14 = false)
        {
            // The flag chooses both the OAD and the attribute id, so the two always stay paired
            // (Method14 OAD with Method14 attribute, or the plain upload pair).
            var oad = useMethod14 ? DLT698Configuration.FileTransferUploadMethod14 : DLT698Configuration.FileTransferUpload;
            var attribute = useMethod14 ? AttributeIds.FileMethod14 : AttributeIds.FileTransfer;

            // 按严格AXDR顺序：Data CHOICE + Attribute + Sequence标签 + 8个字段
            string apdu = DataFormatConstants.FileAttributePrefix + oad + DataFormatConstants.AttributeSeparator + attribute + DataFormatConstants.SequenceTag;

            // 1. 文件名称 (octet-string)
            byte nameLen = (byte)fileName.Length;
            // The length field is one byte, and the name is encoded as ASCII (one byte per
            // character), so the character count equals the byte count. Names must stay within 255
            // characters to fit.
            apdu += DataFormatConstants.OctetStringTag + nameLen.ToString(DataFormatConstants.TwoDigitFormat) + DataFormatConstants.DataSeparator;
            // The name bytes are written as hex text with separators between them, plus one more
            // separator so the next tag starts as a separate token.
            apdu += Core.Utilities.HexConverter.ByteArrayToHexString(Encoding.ASCII.GetBytes(fileName), DataFormatConstants.DataSeparator) + DataFormatConstants.DataSeparator;

            // 2. 文件路径 (octet-string)
            byte pathLen = (byte)filePath.Length;
            // The path uses the same one-byte length and ASCII-as-hex layout as the name, so it
            // must also fit in 255 characters.
            apdu += DataFormatConstants.OctetStringTag + pathLen.ToString(DataFormatConstants.TwoDigitFormat) + DataFormatConstants.DataSeparator;
            apdu += Core.Utilities.HexConverter.ByteArrayToHexString(Encoding.ASCII.GetBytes(filePath), DataFormatConstants.DataSeparator) + DataFormatConstants.DataSeparator;

            // 3. 文件大小 (double-long-unsigned)
            apdu += DataFormatConstants.DoubleLongUnsignedTag + fileSize.ToString(DataFormatConstants.EightDigitFormat) + DataFormatConstants.DataSeparator;

            // 4. 描述符 (null) - 略过
            apdu += DataFormatConstants.DataNull;

            // 5. 版本比较操作 (bool) - 略过
            apdu += DataFormatConstants.DataFalse;

            // 6. 保持升级成功标识 (bool) - 略过
            apdu += DataFormatConstants.DataFalse;

            // 7. 文件分块大小 (long-unsigned) - 每个数据块的大小
            apdu += DataFormatConstants.LongUnsignedTag + filePackSize.ToString(DataFormatConstants.FourDigitFormat) + DataFormatConstants.DataSeparator;

            // 8. 是否有调度文件 (bool) - 略过
            apdu += DataFormatConstants.DataFalse;

            // 9. CRC校验类型 (enum)
            apdu += DataFormatConstants.EnumTag + crcType.ToString(DataFormatConstants.TwoDigitFormat) + DataFormatConstants.DataSeparator;

            // 10. 校验串 (octet-string)
            if (!string.IsNullOrEmpty(crcValue) && crcValue.Length > 2)
            {
                // crcValue is hex text with two characters per byte, so "1A2B3C4D" gives a length
                // of 4. Because the test is Length > 2, a one-byte checksum such as "AB" goes to
                // the empty branch.
                int crcLen = crcValue.Length / 2;
                apdu += DataFormatConstants.OctetStringTag + crcLen.ToString(DataFormatConstants.TwoDigitFormat) + DataFormatConstants.DataSeparator;
                // The checksum text is appended exactly as given, so callers must pass hex digits
                // that HexStringToByteArray can convert.
                apdu += crcValue + DataFormatConstants.DataSeparator;
            }
            else
            {
                // An empty or very short checksum still takes up the tenth field, as an empty
                // octet-string, so the field count stays fixed.
                apdu += DataFormatConstants.OctetStringEmpty; // 空字符串
            }

            // Method14需要添加请求机数
            if (useMethod14)
            {
                // Only Method14 frames carry this extra value, after the checksum and before
                // PIID-ACD. The default upload frame ends straight after the checksum field.
                apdu += DataFormatConstants.RequestMachineCount;
            }

            // PIID-ACD标准格式
            apdu += DataFormatConstants.PiidAcdByte;

            // The hex string built above becomes bytes only here, so bad caller text (for example
            // a non-hex crcValue) shows up at this conversion.
            return Core.Utilities.HexConverter.HexStringToByteArray(apdu);
        }

        /// <summary>
        /// 构建文件数据块请求APDU (Method 11)
        /// 用于传输文件内容，包含分块序号和数据体
        /// </summary>
        public static byte[] BuildFileDataBlock(byte[] data, int size, int sequence)
        {
            // A block frame is this fixed prefix, then the block sequence number, the
            // length-prefixed data, and PIID-ACD.
            string apdu = DataFormatConstants.FileMethodSinglePrefix;

            // 分块序号
            apdu += DataFormatConstants.LongUnsignedTag + sequence.ToString(DataFormatConstants.FourDigitFormat) + DataFormatConstants.DataSeparator;

            // 数据体长度 (GBDL格式): 短格式直接用长度值，长格式用0x82+2字节
            if (size > 127)
            {
                // Lengths above 127 use the long form: TwoByteLengthTag, then a two-byte length.
                // For example, size 1024 takes this branch and size 100 takes the single-byte form
                // below.
                apdu += DataFormatConstants.TwoByteLengthTag + size.ToString(DataFormatConstants.FourDigitFormat) + DataFormatConstants.DataSeparator;
            }
            else
            {
                // Lengths 0 to 127 fit in one length byte, written after the octet-string tag.
                apdu += DataFormatConstants.OctetStringTag + size.ToString(DataFormatConstants.TwoDigitFormat) + DataFormatConstants.DataSeparator;
            }

            // 取实际需要的数据
            byte[] actualData = size < data.Length ? data.Take(size).ToArray() : data;
            // When size is smaller than data.Length, only the first size bytes are sent. Otherwise
            // the whole array is sent while the length field still states size, so callers must
            // pass a size no larger than the buffer.
            apdu += Core.Utilities.HexConverter.ByteArrayToHexString(actualData, DataFormatConstants.DataSeparator) + DataFormatConstants.DataSeparator;

            // PIID-ACD
            apdu += DataFormatConstants.PiidAcdByte;

            // The sequence number is written as a long-unsigned, so each frame carries its own
            // block number and does not depend on the order of earlier calls.
            return Core.Utilities.HexConverter.HexStringToByteArray(apdu);
        }

        /// <summary>
        /// 构建获取文件列表/传输状态请求APDU (Method 9)
        /// </summary>
        public static byte[] BuildGetFileListRequest()
        {
            // This request takes no parameters and always produces the same fixed bytes from
            // DataFormatConstants.GetFileListApdu.
            return Core.Utilities.HexConverter.HexStringToByteArray(DataFormatConstants.GetFileListApdu);
        }

        /// <summary>
        /// 构建获取传输状态的APDU请求
        /// </summary>
        public static byte[] BuildTransferStatusRequest()
        {
            // Returns the same bytes as the file-list request, so the two calls can be used in
            // place of each other.
            return BuildGetFileListRequest();
        }

        /// <summary>
        /// 构建文件操作请求 (Method 17: 重置更新参数)
        /// </summary>
        public static byte[] BuildFileOperationRequest()
        {
            // A fixed APDU with no arguments; calling it sends the reset-update-parameters method
            // as stored in the constants.
            return Core.Utilities.HexConverter.HexStringToByteArray(DataFormatConstants.ResetUpdateParamsApdu);
        }

        /// <summary>
        /// 构建设置维护参数的APDU请求 (SetRequestNormal, Attribute 2)
        /// </summary>
        public static byte[] BuildSetMaintenanceRequest(Dictionary<string, object> parameters)
        {
            // After the prefix come four booleans, three integers and one long, in this exact
            // order, then PIID-ACD. The receiver reads the fields by position, so reordering these
            // steps changes what each value means.
            string apdu = DataFormatConstants.SetMaintenancePrefix;

            // bool1: 1升级时自动合并tos文件
            bool autoMerge = GetParameterValue(parameters, DataFormatConstants.AutoMergeParam, false);
            // Each flag is false when its key is missing or its value cannot be converted to bool.
            apdu += autoMerge ? DataFormatConstants.BooleanTrue : DataFormatConstants.BooleanFalse;

            // bool2: 2升级完成自动重启
            bool autoRestart = GetParameterValue(parameters, DataFormatConstants.AutoRestartParam, false);
            apdu += autoRestart ? DataFormatConstants.BooleanTrue : DataFormatConstants.BooleanFalse;

            // bool3: 3主动重连标志/归档内存文件
            bool reconnectFlag = GetParameterValue(parameters, DataFormatConstants.ReconnectFlagParam, false);
            apdu += reconnectFlag ? DataFormatConstants.BooleanTrue : DataFormatConstants.BooleanFalse;

            // bool7: 7远程升级文件是否支持分包下载
            bool supportPacked = GetParameterValue(parameters, DataFormatConstants.SupportPackedParam, false);
            apdu += supportPacked ? DataFormatConstants.BooleanTrue : DataFormatConstants.BooleanFalse;

            // int5: 4超时时间（分钟）
            int timeout = GetParameterValue(parameters, DataFormatConstants.TimeoutParam, 5);
            // The timeout is 5 when the key is missing or cannot be converted; otherwise the value
            // is formatted with HexFormat after the Integer tag.
            apdu += DataFormatConstants.Integer + timeout.ToString(DataFormatConstants.HexFormat) + DataFormatConstants.DataSeparator;

            // int6: 5主动心跳周期
            apdu += DataFormatConstants.Integer;
            // The Integer tag for this field was already appended before the lookup, so both
            // branches below only add the value.
            int heartbeat = GetParameterValue(parameters, DataFormatConstants.HeartbeatParam, 0);
            // Heartbeat values of 255 or more are not formatted; the HeartbeatOffline constant is
            // written in their place.
            if (heartbeat >= 255)
            {
                apdu += DataFormatConstants.HeartbeatOffline;
            }
            else
            {
                // Values below 255, including the default 0, are formatted with the same HexFormat
                // as the timeout.
                apdu += heartbeat.ToString(DataFormatConstants.HexFormat);
            }
            // One shared separator closes the heartbeat field for both branches, so both leave the
            // string in the same state.
            apdu += DataFormatConstants.DataSeparator;

            // 文件压缩标志
            int compress = GetParameterValue(parameters, DataFormatConstants.CompressParam, 0);
            // The compression flag is 0 when absent and is encoded the same way as the timeout.
            apdu += DataFormatConstants.Integer + compress.ToString(DataFormatConstants.HexFormat) + DataFormatConstants.DataSeparator;

            // long: 数据块延时
            int delay = GetParameterValue(parameters, DataFormatConstants.DelayParam, 0);
            // The block delay uses the long-integer tag with a four-digit field, unlike the
            // one-byte integer fields before it. It defaults to 0.
            apdu += DataFormatConstants.LongIntegerTag + delay.ToString(DataFormatConstants.FourDigitFormat) + DataFormatConstants.DataSeparator;

            // PIID-ACD ends the frame here, as it does for the file upload and data block
            // builders.
            apdu += DataFormatConstants.PiidAcdByte;
            // The whole string becomes bytes in one step, so the boolean and integer constants
            // above must all be valid hex text.
            return Core.Utilities.HexConverter.HexStringToByteArray(apdu);
        }

        /// <summary>
        /// 构建使用附件命令APDU的通用方法
        /// </summary>
        public static byte[] BuildCommandApdu(string commandName, Dictionary<string, object> parameters = null)
        {
            // A name found in the DLT698Configuration table returns that stored APDU at once and
            // never reaches the switch. Only a null result falls through to the dynamic builders.
            byte[] apdu = DLT698Configuration.GetApduByCommandName(commandName);
            if (apdu != null)
                return apdu;

            // 如果是动态构建的命令，调用对应的构建方法
            switch (commandName.ToLower())
            {
                // The name is lower-cased before matching, so "UploadFile" and "uploadfile" both
                // reach this case. The parameter keys are looked up exactly as written here.
                case "uploadfile":
                    // useMethod14 is not passed, so this path always builds the default upload
                    // frame. A missing blocksize gives 1024 and a missing checksum gives the empty
                    // octet-string.
                    return BuildFileUploadRequest(
                        GetParameterValue(parameters, "filename", DataFormatConstants.EmptyString),
                        GetParameterValue(parameters, "filepath", DataFormatConstants.EmptyString),
                        GetParameterValue(parameters, "filesize", 0L),
                        GetParameterValue(parameters, "blocksize", 1024),
                        GetParameterValue(parameters, "crctype", 0),
                        GetParameterValue(parameters, "checksum", DataFormatConstants.EmptyString));

                // Missing parameters give an empty array, size 0 and sequence 0, which produces a
                // block with a zero-length body.
                case "sendfileblock":
                    return BuildFileDataBlock(
                        GetParameterValue(parameters, "blockdata", new byte[0]),
                        GetParameterValue(parameters, "blocksize", 0),
                        GetParameterValue(parameters, "blocknumber", 0));

                // Status queries reuse the file-list request bytes.
                case "getfilestatus":
                    return BuildGetFileListRequest();

                // This command name maps to the fixed reset-update-parameters request.
                case "executecommand":
                    return BuildFileOperationRequest();

                // A null dictionary is replaced with an empty one, so every maintenance field
                // takes its default value.
                case "setmaintenance":
                    return BuildSetMaintenanceRequest(parameters ?? new Dictionary<string, object>());

                // Any other name needs a raw hex string under ApduProperty. A missing key, a
                // non-string value or null parameters all give an empty array.
                default:
                    // 如果未找到APDU定义，返回空数组
                    return (parameters?.TryGetValue(DataFormatConstants.ApduProperty, out object apduValue) == true &&
                            apduValue is string apduStr) ?
                           HexConverter.HexStringToByteArray(apduStr) : new byte[0];
            }
        }

        /// <summary>
        /// 从参数字典中获取指定类型的参数值，如不存在或类型不匹配则返回默认值
        /// </summary>
        private static T GetParameterValue<T>(Dictionary<string, object> parameters, string key, T defaultValue)
        {
            // A null dictionary and a missing key are handled the same way: both give the caller's
            // default.
            if (parameters == null || !parameters.TryGetValue(key, out object value))
                return defaultValue;

            // Convert.ChangeType turns numbers and numeric strings into T, for example a boxed
            // long 1024 into int 1024. A value that is not IConvertible but already has type T,
            // such as byte[], comes back unchanged. A failed conversion, such as "abc" to int,
            // returns the default.
            try { return (T)Convert.ChangeType(value, typeof(T)); }
            catch { return defaultValue; }
        }
        #endregion

        #region 响应解析方法

        /// <summary>
        /// 解析升级维护参数响应 (Attribute 2 数据块0D)
        /// SetResponse(22) + ResponseType(01) + normal(00) + Data(16) + block(0D) + FF + structure(01) + 10个字段
        /// 注意：集中器使用0x08，网关使用0x09
        /// </summary>
        public static Dictionary<string, object> ParseMaintenanceResponse(byte[] data, int offset = 7)
        {
            // Keys are added only for blocks whose tag matches, so callers must check for each key
            // before using it.
            var result = new Dictionary<string, object>();
            // The default offset of 7 expects the result byte at frame index 7. ParseOadResponse
            // passes the result-byte position of its record instead.
            int i = offset;

            // All index reads sit inside the try. A frame that ends early throws
            // IndexOutOfRangeException, which is caught, and the keys read before that point
            // remain.
            try
            {
                // Step 1: Result(00时直接返回)
                if (data[i++] == 0)
                    return result;

                // Step 2: Data CHOICE(02)
                if (data[i++] != 0x02)
                    return result;

                // Step 3: BlockCount(08表示8个块数据，集中器用; 09表示9个块数据，网关用)
                if (data[i] != 0x08 && data[i] != 0x09)
                    return result;
                // The count byte is checked but does not limit the reads; nine blocks are always
                // tried. With count 8, reading the ninth block may run past the frame, and the
                // catch keeps the first eight. Each block below uses up its tag byte even when the
                // tag does not match, but reads the value only on a match.
                i++;

                // Block 1: bool - 自动合并Tos包 (03 00)
                if (data[i++] == 0x03)
                    result["AutoMerge"] = (data[i++] != 0);

                // Block 2: bool - 自动升级完成后重启 (03 01)
                if (data[i++] == 0x03)
                    result["AutoRestart"] = (data[i++] != 0);

                // Block 3: bool - 重连升级标志 (03 00)
                if (data[i++] == 0x03)
                    result["ReconnectFlag"] = (data[i++] != 0);

                // Block 4: bool - 支持分包下载 (03 01)
                if (data[i++] == 0x03)
                    result["SupportPacked"] = (data[i++] != 0);

                // Block 5: integer - 超时时间（分钟）(11 05)
                if (data[i++] == 0x11)
                    result["Timeout"] = (int)data[i++];

                // Block 6: integer - 主动心跳周期（秒）(11 00)
                if (data[i++] == 0x11)
                    i++; // 跳过实际值

                // Block 7: integer - 数据块延时时间（毫秒）(11 0A)  = 10ms
                if (data[i++] == 0x11)
                    result["Delay"] = (int)data[i++];

                // Block 8: integer - 升级文件压缩标志 (11 00))
                if (data[i++] == 0x11)
                    result["Compress"] = (int)data[i++];

                // Block 9: long-unsigned - READ接口补充参数(3000ms) - 06 00 00 0B B8
                if (data[i++] == 0x06)
                {
                    // The four bytes are joined big-endian: 00 00 0B B8 gives 3000. The index is
                    // not moved afterwards because nothing follows.
                    int readWait = (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
                    // ReadWait is stored as the raw number, with no scaling.
                    result["ReadWait"] = readWait;
                }
            }
            catch (Exception) { }

            // The dictionary is empty when the result byte is zero, the Data tag is not 0x02, or
            // the count is neither 8 nor 9.
            return result;
        }

        /// <summary>
        /// 解析厂商代码响应 (Attribute 13 inner-entry[5])
        /// 在DataEntry中: TypeTag(0A) Length Value
        /// </summary>
        public static Dictionary<string, string> ParseManufacturerResponse(byte[] data, int offset = 7)
        {
            // Keys are present only for entries whose visible-string tag matched, so the
            // dictionary may hold any subset of the six.
            var result = new Dictionary<string, string>();
            int i = offset;

            try
            {
                // A zero result byte means no data, so the dictionary comes back empty.
                if (data[i] == 0) return result; // Empty
                i++;

                // Any Data tag other than 0x02 skips every entry and returns an empty dictionary.
                if (data[i] == 0x02) // Data CHOICE
                {
                    // Skips the 0x02 tag and the byte after it without checking that byte's value.
                    i += 2; // 跳过 0102

                    // inner-entry[0]: 芯片厂商
                    if (data[i++] == 0x0A)
                    {
                        // Each entry is 0x0A, a one-byte length, then ASCII bytes. For example, 0A
                        // 04 41 42 43 44 gives "ABCD" and moves the index on by 4.
                        int len = data[i++];
                        byte[] str = new byte[len];
                        Array.Copy(data, i, str, 0, len);
                        result["Chip"] = Encoding.ASCII.GetString(str);
                        i += len;
                    }

                    // inner-entry[1]: 模组厂商
                    if (data[i++] == 0x0A)
                    {
                        // The module entry uses the same tag, length and ASCII layout, starting
                        // where the chip entry ended.
                        int len = data[i++];
                        byte[] str = new byte[len];
                        Array.Copy(data, i, str, 0, len);
                        result["Module"] = Encoding.ASCII.GetString(str);
                        i += len;
                    }

                    // inner-entry[2]: 软件版本信息
                    if (data[i++] == 0x0A)
                    {
                        // Version text is read as raw ASCII bytes with no further parsing.
                        int len = data[i++];
                        byte[] str = new byte[len];
                        Array.Copy(data, i, str, 0, len);
                        result["Version"] = Encoding.ASCII.GetString(str);
                        i += len;
                    }

                    // inner-entry[3]: 软件版本日期
                    if (data[i++] == 0x0A)
                    {
                        // The date is kept as the device's text, not converted to DateTime.
                        int len = data[i++];
                        byte[] str = new byte[len];
                        Array.Copy(data, i, str, 0, len);
                        result["Date"] = Encoding.ASCII.GetString(str);
                        i += len;
                    }

                    // inner-entry[4]: Hash值
                    if (data[i++] == 0x0A)
                    {
                        // The hash is decoded as ASCII text, not turned into hex, so binary hash
                        // bytes would come out as unreadable characters.
                        int len = data[i++];
                        byte[] str = new byte[len];
                        Array.Copy(data, i, str, 0, len);
                        result["Hash"] = Encoding.ASCII.GetString(str);
                        i += len;
                    }

                    // inner-entry[5]: Protocol
                    if (data[i++] == 0x0A)
                    {
                        // Protocol is the last entry read; nothing after it is examined.
                        int len = data[i++];
                        byte[] str = new byte[len];
                        Array.Copy(data, i, str, 0, len);
                        result["Protocol"] = Encoding.ASCII.GetString(str);
                        i += len;
                    }
                }
            }
            catch (Exception) { }

            // The dictionary holds whatever entries were read before any out-of-range read or a
            // mismatched tag.
            return result;
        }

        /// <summary>
        /// 解析集中器时间响应 (Attribute 4 date_time_s)
        /// </summary>
        public static DateTime? ParseTimeResponse(byte[] data, int offset = 7)
        {
            // Works from the result byte at offset; the date_time_s value starts two bytes later.
            int i = offset;
            try
            {
                // A zero result byte gives null, the same as a missing or malformed value.
                if (data[i++] == 0x00)
                    return null;

                // Only the date_time_s tag 0x1C is parsed; any other tag gives null.
                if (data[i++] == 0x1C) // date_time_s
                {
                    // The year is two bytes with the high byte first, so the value is data[i] ×
                    // 256 + data[i+1].
                    int year = (data[i] << 8) | data[i + 1];
                    i += 2;
                    int month = data[i++];
                    int day = data[i++];
                    int hour = data[i++];
                    int minute = data[i++];
                    int second = data[i++];

                    // An impossible field, such as month 13 or day 0, makes the DateTime
                    // constructor throw ArgumentOutOfRangeException. The catch below turns that
                    // into null.
                    return new DateTime(year, month, day, hour, minute, second);
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// 解析通信地址响应 (Attribute 3 octet-string[6])
        /// </summary>
        public static string ParseAddressResponse(byte[] data, int offset = 7)
        {
            // Returns the address bytes as hex text, or null when the result byte is zero, the tag
            // is not octet-string, or the frame is too short.
            int i = offset;
            try
            {
                // A zero result byte gives null and is not treated as an empty address.
                if (data[i] == 0x00) return null;
                i++;

                if (data[i++] == 0x09) // octet-string
                {
                    // The length is a single byte, so addresses of up to 255 bytes can be read.
                    int len = data[i++];
                    byte[] address = new byte[len];
                    Array.Copy(data, i, address, 0, len);
                    // Each address byte becomes two hex characters, joined with
                    // DataFormatConstants.EmptyString as the separator.
                    return HexConverter.ByteArrayToHexString(address, DataFormatConstants.EmptyString);
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// 解析逆变器信息响应 (Attribute 15 子块)
        /// </summary>
        public static Dictionary<string, object> ParseInverterInfoResponse(byte[] data, int offset = 7)
        {
            // The layout is chosen from fixed frame bytes 5 and 6, not from offset, so the
            // caller's frame must start at index 0.
            var result = new Dictionary<string, object>();
            int i = offset;

            try
            {
                // This tests the byte after offset. When offset is the result byte, that is the
                // first Data byte, and a zero there gives an empty dictionary.
                if (data[i + 1] == 0x00)
                    return result;

                // 根据FuncCode判断解析格式
                byte funcCode = data[5];

                // Cases 0x02 and 0x03 are written in hex and cases 30 and 31 in decimal (0x1E and
                // 0x1F); any other value leaves the dictionary empty.
                switch (funcCode)
                {
                    case 0x02:
                        // A zero at frame byte 6 asks for the whole four-field structure; a
                        // non-zero byte 6 picks one sub-item, 1 to 4, handled below.
                        if (data[6] == 0x00)
                        {
                            // Moves the index from the result byte to the first Data byte.
                            i++; // 指向Data
                            // Only a structure with exactly four fields is parsed; any other count
                            // returns an empty dictionary.
                            if (data[i] == 0x02 && data[i + 1] == 0x04) // structure 4个字段
                            {
                                i += 2; // 跳过 02 04

                                // 厂商代码
                                if (data[i++] == 0x0A) // visible-string
                                {
                                    // The manufacturer is a one-byte length followed by ASCII
                                    // text, and the index is moved past it so the power field is
                                    // read next.
                                    int len = data[i++];
                                    byte[] str = new byte[len];
                                    Array.Copy(data, i, str, 0, len);
                                    result["Manufacturer"] = Encoding.ASCII.GetString(str);
                                    i += len;
                                }

                                // 逆变器功率
                                if (data[i++] == 0x05) // double-long
                                {
                                    // Power is a big-endian signed 32-bit value with one implied
                                    // decimal. For example, 00 00 04 D2 is 1234, stored as 123.4f.
                                    int power = (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
                                    result["Power"] = power / 10.0f;
                                    i += 4;
                                }

                                // 容量参数
                                if (data[i++] == 0x05) // double-long
                                {
                                    // Capacity uses the same four-byte big-endian layout and
                                    // divide-by-10 scale as power.
                                    int capacity = (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
                                    result["Capacity"] = capacity / 10.0f;
                                    i += 4;
                                }

                                // 并网状态
                                if (data[i++] == 0x16) // enum
                                {
                                    // A status byte of 0 maps to the off-grid label, and any other
                                    // value to the on-grid label.
                                    byte gridStatus = data[i++];
                                    result["GridStatus"] = gridStatus == 0 ? "离网" : "并网";
                                }
                            }
                        }
                        else
                        {
                            // Moves past the result byte; frame byte 6 then chooses which single
                            // value is read.
                            i++; // 指向Data
                            switch (data[6])
                            {
                                // Sub-item 1 holds only the manufacturer string, so the index is
                                // not moved after it.
                                case 0x01: // 逆变器厂家信息
                                    if (data[i++] == 0x0A) // visible-string
                                    {
                                        int len = data[i++];
                                        byte[] str = new byte[len];
                                        Array.Copy(data, i, str, 0, len);
                                        result["Manufacturer"] = Encoding.ASCII.GetString(str);
                                    }
                                    break;

                                // Sub-item 2 is rated active power, scaled by 10 like the
                                // structure form.
                                case 0x02: // 逆变器额定有功功率
                                    if (data[i++] == 0x05) // double-long
                                    {
                                        int power = (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
                                        result["Power"] = power / 10.0f;
                                    }
                                    break;

                                // Sub-item 3 is apparent power, stored under Capacity with the
                                // same divide-by-10 scale.
                                case 0x03: // 逆变器额定视在功率
                                    if (data[i++] == 0x05) // double-long
                                    {
                                        int capacity = (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
                                        result["Capacity"] = capacity / 10.0f;
                                    }
                                    break;

                                // Sub-item 4 uses the same zero/non-zero rule for grid status as
                                // the structure form.
                                case 0x04: // 逆变器并网状态 (00=离网, 其他=并网)
                                    if (data[i++] == 0x16) // enum
                                    {
                                        byte gridStatus = data[i++];
                                        result["GridStatus"] = gridStatus == 0 ? "离网" : "并网";
                                    }
                                    break;
                            }
                        }
                        break;

                    // This code carries only a grid-status enum, one byte past the result byte.
                    case 0x03:
                        i++;
                        if (data[i] == 0x16) // enum
                        {
                            i++;
                            result["GridStatus"] = data[i] == 0 ? "离网" : "并网";
                        }
                        break;

                    // Two big-endian bytes combine into a value from 0 to 65535, divided by 10.
                    // For example, 01 F4 is 500, stored as 50.0f.
                    case 30:
                        i++;
                        if (data[i] == 0x10 || data[i] == 0x12) // long or long-unsigned
                        {
                            i++;
                            int power = (data[i] << 8) | data[i + 1];
                            result["Power"] = power / 10.0f;
                        }
                        break;

                    // Capacity uses the same two-byte read and divide-by-10 scale as code 30.
                    case 31:
                        i++;
                        // 容量参数
                        if (data[i] == 0x10 || data[i] == 0x12) // long or long-unsigned
                        {
                            i++;
                            int capacity = (data[i] << 8) | data[i + 1];
                            result["Capacity"] = capacity / 10.0f;
                        }
                        break;
                }
            }
            catch (Exception) { }

            // The dictionary holds whatever keys one branch managed to fill before returning or
            // hitting a short frame.
            return result;
        }

        /// <summary>
        /// 解析电压响应 (Attribute 2 inner-entry[6]) - DataEntry格式
        /// OAD(4) + Result(1) + Data(01 N 12 XX XX ...) + Property(4)
        /// </summary>
        public static List<KeyValuePair<string, float>> ParseVoltageResponse(byte[] data, int offset)
        {
            // Unlike most parsers here, offset is the OAD start; the result byte is four bytes
            // further on.
            var result = new List<KeyValuePair<string, float>>();
            int i = offset;

            try
            {
                // Moves past the four OAD bytes to reach the result byte.
                i += 4; // 跳过OAD
                // A zero result byte (an error DAR) gives an empty list.
                if (data[i] == 0x00) // Error Result = 0x00
                    return result;

                i++; // 读取Result字节

                // Data格式: 01 N 12 XX XX (多相) 或 12 XX XX (单相)
                if (data[i] == 0x01) // array
                {
                    i++;
                    int count = data[i++];

                    for (int j = 0; j < count; j++)
                    {
                        // Each element's tag byte is used up even if it is not 0x12. In that case
                        // its value bytes are not skipped.
                        if (data[i++] == 0x12) // long-unsigned
                        {
                            // Two big-endian bytes with one implied decimal: 08 98 is 2200, read
                            // as 220.0.
                            float voltage = ((data[i] << 8) | data[i + 1]) / 10.0f;
                            result.Add(new KeyValuePair<string, float>($"Phase {j + 1} Voltage", voltage));
                            i += 2;
                        }
                    }
                }
                else if (data[i++] == 0x12) // 单相 long-unsigned
                {
                    // A single-phase value uses the same divide-by-10 scale as each array element.
                    float voltage = ((data[i] << 8) | data[i + 1]) / 10.0f;
                    result.Add(new KeyValuePair<string, float>("Voltage", voltage));
                }
            }
            catch (Exception) { }

            return result;
        }

        /// <summary>
        /// 解析电流响应 (Attribute 2 inner-entry[7]) - DataEntry格式
        /// OAD(4) + Result(1) + Data(01 N 05 XX × 4) + Property(4)
        /// </summary>
        public static List<KeyValuePair<string, float>> ParseCurrentResponse(byte[] data, int offset)
        {
            // Like the voltage parser, offset is the OAD start and the result byte sits four bytes
            // further on.
            var result = new List<KeyValuePair<string, float>>();
            int i = offset;

            try
            {
                // Moves past the OAD to the result byte; a zero there gives an empty list.
                i += 4; // 跳过OAD
                if (data[i] == 0x00) // Error Result = 0x00
                    return result;

                i++; // 读取Result字节

                // Data格式: 01 N 05 XX XX XX XX (多相) 或 05 XX XX XX XX (单相)
                if (data[i] == 0x01) // array
                {
                    i++;
                    // The element count is one byte, and each element should be a double-long
                    // (0x05) with four value bytes.
                    int count = data[i++];

                    for (int j = 0; j < count; j++)
                    {
                        if (data[i++] == 0x05) // double-long
                        {
                            // Four big-endian bytes form a signed int with three implied decimals:
                            // 00 00 13 88 is 5000, read as 5.0, and FF FF FF FF is −1, read as
                            // −0.001.
                            float current = (int)((data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3]) / 1000.0f;
                            result.Add(new KeyValuePair<string, float>($"Phase {j + 1} Current", current));
                            i += 4;
                        }
                    }
                }
                else if (data[i++] == 0x05) // 单相 double-long
                {
                    // A single-phase current uses the same signed four-byte read and
                    // divide-by-1000 scale.
                    float current = (int)((data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3]) / 1000.0f;
                    result.Add(new KeyValuePair<string, float>("Current", current));
                }
            }
            catch (Exception) { }

            return result;
        }

        /// <summary>
        /// 解析有功功率响应 (Attribute 2 inner-entry[10]) - DataEntry格式
        /// OAD(4) + Result(1) + Data(05 XX XX XX XX) + Property(4)
        /// </summary>
        public static float? ParseActivePowerResponse(byte[] data, int offset)
        {
            // Offset is the result byte, which ParseOadResponse finds four bytes after the OAD.
            int i = offset;
            try
            {
                if (data[i++] == 0x00) // Error Result = 0x00
                    return null;

                // Frame byte 5 must be 0x02 before the value is read; any other value returns
                // null.
                if (data[5] == 0x02)
                {
                    if (data[i++] == 0x05) // double-long
                    {
                        // A signed big-endian 32-bit value with one implied decimal: 00 00 27 10
                        // is 10000, read as 1000.0.
                        int power = (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
                        return power / 10.0f; // W
                    }
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// 解析无功功率响应 (Attribute 2 inner-entry[12]) - DataEntry格式
        /// OAD(4) + Result(1) + Data(05 XX XX XX XX) + Property(4)
        /// </summary>
        public static float? ParseReactivePowerResponse(byte[] data, int offset = 7)
        {
            // Works the same way as the active-power parser: result byte at offset, frame byte 5
            // must be 0x02, then a double-long.
            int i = offset;
            try
            {
                if (data[i++] == 0x00) // Error Result = 0x00
                    return null;

                if (data[5] == 0x02)
                {
                    if (data[i++] == 0x05) // double-long
                    {
                        // Reactive power uses the same four-byte read and divide-by-10 scale as
                        // active power.
                        int power = (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
                        return power / 10.0f; // W
                    }
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// 解析功率因数响应 (Attribute 2 inner-entry[23]) - DataEntry格式
        /// OAD(4) + Result(1) + Data(10 01EB) + Property(4)
        /// </summary>
        public static float? ParsePowerFactorResponse(byte[] data, int offset = 7)
        {
            // Offset is the result byte; a zero result, a frame byte 5 other than 0x02, or a tag
            // other than long (0x10) gives null.
            int i = offset;
            try
            {
                if (data[i++] == 0x00) // Error Result = 0x00
                    return null;

                if (data[5] == 0x02)
                {
                    if (data[i++] == 0x10) // long
                    {
                        // Two big-endian bytes with three implied decimals: 01 EB is 491, read as
                        // 0.491, and 03 E8 would read as 1.000.
                        int factor = (data[i] << 8) | data[i + 1];
                        return factor / 1000.0f;
                    }
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// 解析电网频率响应 (Attribute 2 inner-entry[28]) - DataEntry格式
        /// OAD(4) + Result(1) + Data(12 03E7) + Property(4)
        /// </summary>
        public static float? ParseGridFrequencyResponse(byte[] data, int offset = 7)
        {
            // Offset is the result byte, and the value must carry the long-unsigned tag 0x12.
            int i = offset;
            try
            {
                if (data[i++] == 0x00) // Error Result = 0x00
                    return null;

                if (data[5] == 0x02)
                {
                    if (data[i++] == 0x12) // long-unsigned
                    {
                        // Two big-endian bytes with two implied decimals: 13 88 is 5000, read as
                        // 50.00.
                        int freq = (data[i] << 8) | data[i + 1];
                        return freq / 100.0f;
                    }
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// 解析温度响应 (Attribute 2 inner-entry[29]) - DataEntry格式
        /// OAD(4) + Result(1) + Data(10 000018E0) + Property(4)
        /// </summary>
        public static float? ParseTemperatureResponse(byte[] data, int offset = 7)
        {
            // Offset is the result byte; the value is read only when frame byte 5 is 0x02.
            int i = offset;
            try
            {
                if (data[i++] == 0x00) // Error Result = 0x00
                    return null;

                if (data[5] == 0x02)
                {
                    // After tag 0x10, four big-endian bytes are read as a signed int with one
                    // implied decimal: 00 00 01 2C is 300, read as 30.0.
                    if (data[i++] == 0x10)
                    {
                        int temp = (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
                        return temp / 10.0f;
                    }
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// 解析发电量响应 (Attribute 2 inner-entry[3]/[4]) - DataEntry格式
        /// OAD(4) + Result(1) + Data(05 XX XX XX XX)
        /// </summary>
        public static List<KeyValuePair<string, float>> ParseEnergyGenerationResponse(byte[] data, int offset = 7)
        {
            // Returns either one "Energy" entry or one entry per phase, and an empty list on a
            // zero result or a wrong frame byte 5.
            var result = new List<KeyValuePair<string, float>>();
            int i = offset;

            try
            {
                if (data[i++] == 0x00) // Error Result = 0x00
                    return result;

                if (data[5] == 0x02)
                {
                    // A structure tag 0x02 here means a list of per-phase values with a one-byte
                    // count; any other byte is taken as the single-value form.
                    if (data[i] == 0x02) // structure 多相
                    {
                        i++;
                        // The count comes from the frame, so the loop reads as many four-byte
                        // values as the device reports.
                        int count = data[i++];
                        for (int j = 0; j < count; j++)
                        {
                            if (data[i++] == 0x05) // double-long
                            {
                                int energy = (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
                                // Per-phase values carry the same four implied decimals as the
                                // single value below.
                                result.Add(new KeyValuePair<string, float>($"Phase {j + 1} Energy", energy / 10000.0f));
                                // The index moves on only after a matching double-long, so a
                                // non-0x05 element leaves the following reads starting at its
                                // value bytes.
                                i += 4;
                            }
                        }
                    }
                    else 
                    {
                        // The single-value form: one tag 0x05 and four big-endian bytes. For
                        // example, 00 01 86 A0 is 100000, read as 10.0.
                        if (data[i++] == 0x05) // double-long
                        {
                            int energy = (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
                            result.Add(new KeyValuePair<string, float>("Energy", energy / 10000.0f));
                        }
                    }
                }
            }
            catch (Exception) { }

            return result;
        }

        /// <summary>
        /// 解析发电量响应 (Attribute 2 inner-entry[10]) - long64
        /// OAD(4) + Result(1) + Data(15... long64解析)
        /// </summary>
        public static List<KeyValuePair<string, float>> ParseHNEnergyGenerationResponse(byte[] data, int offset = 7)
        {
            // Returns one "Energy" entry for a 64-bit value, or an empty list on a zero result, a
            // wrong frame byte 5 or a non-0x15 tag.
            var result = new List<KeyValuePair<string, float>>();
            int i = offset;

            try
            {
                if (data[i++] == 0x00) // Error Result = 0x00
                    return result;

                if (data[5] == 0x02)
                {
                    // long64 (15h) - 64位数据
                    if (data[i++] == 0x15)
                    {
                        // Eight bytes are joined big-endian as unsigned, each cast to ulong before
                        // shifting so the high bytes are not lost.
                        ulong energy = ((ulong)data[i] << 56) | ((ulong)data[i + 1] << 48) | ((ulong)data[i + 2] << 40) | ((ulong)data[i + 3] << 32) |
                                       ((ulong)data[i + 4] << 24) | ((ulong)data[i + 5] << 16) | ((ulong)data[i + 6] << 8) | data[i + 7];
                        // Dividing in double and then casting to float keeps about seven
                        // significant digits: a raw 123456789 becomes 12345.6789, stored as about
                        // 12345.68f.
                        result.Add(new KeyValuePair<string, float>("Energy", (float)(energy / 10000.0)));
                    }
                }
            }
            catch (Exception) { }

            return result;
        }
        #endregion

        #region 组合解析方法

        /// <summary>
        /// 解析F001档案表状态响应 (Attribute 1 bit-string) - DataEntry格式
        /// OAD(4) + Result(1) + Data(04 04 0A0801B400FF0000) + Property
        /// Data: 04=bit-string(4bits) 04=bytes 0A 08 01 B4 00 FF 00 00
        /// </summary>
        public static string ParseF001Response(byte[] data, int offset = 7)
        {
            // Lists the indices of clear bits in the bit-string, each followed by
            // MeterPointSeparator, or returns ProfileEmpty.
            int i = offset;
            // The result text grows one index and one separator at a time, so a non-empty result
            // always ends with the separator.
            string result = DataFormatConstants.EmptyString;
            try
            {
                // A zero result byte returns ProfileEmpty at once, without reading the data.
                if (data[i] == 0x00) // Result = 0x00
                    return ErrorMessageConstants.ProfileEmpty;
                i++;

                // Data格式: 04 04 XX 01 B4 00 FF 00 00
                // 第1字节: 数据类型(04=bit-string)
                // 第2字节: bit数量(04)
                // 第3字节开始: 具体bit数据
                if (data[5] == 0x04) // DataTpye = 04 bit-string
                {
                    // The bit-string is read only when frame byte 5 and the Data tag at the index
                    // are both 0x04.
                    if (data[i++] == 0x04) // bit-string
                    {
                        // The low four bits of this byte give how many following bytes hold the
                        // bit count; 01 20 means one byte, giving a count of 32.
                        byte bitlength = (byte)(data[i++] & 0x0F);
                        int value = 0;
                        for (byte b = 0; b < bitlength; b++)
                        {
                            // The count bytes are joined big-endian, so 02 01 00 gives 256.
                            value <<= 8;
                            value |= data[i++];
                        }
                        int bit = 7; // 从高位开始
                        // Bits are tested from the high bit of each byte down; a clear bit adds
                        // its index. For example, a first byte of 0xBF (1011 1111) adds only index
                        // 1.
                        for (int bitIndex = 0; bitIndex < value; bitIndex++)
                        {
                            int testbit = 1 << bit;
                            if ((data[i] & testbit) == 0)
                            {
                                result += bitIndex.ToString() + DataFormatConstants.MeterPointSeparator;
                            }

                            // After bit 0 the walk moves to the next byte and starts again at bit
                            // 7.
                            if (bit == 0)
                            {
                                i += 1;
                                bit = 7;
                                continue;
                            }
                            else
                            {
                                bit -= 1;
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            // ProfileEmpty is returned both when every bit is set and when no bit-string could be
            // read.
            if (!string.IsNullOrEmpty(result))
                return result;
            return ErrorMessageConstants.ProfileEmpty;
        }

        /// <summary>
        /// 解析F001传输状态响应
        /// </summary>
        public static string ParseF001TransferStatus(byte[] data, int offset = 7)
        {
            // Lists the clear bits of the transfer bit-string as missing blocks, or returns a
            // status constant.
            int i = offset;
            var missingBlocks = new System.Collections.Generic.List<int>();

            try
            {
                // A null array, or one too short to reach the result byte, gives FileStatusEmpty
                // rather than an error.
                if (data == null || data.Length <= i)
                    return ErrorMessageConstants.FileStatusEmpty;

                // A zero result byte carries a DAR, not the status bits, so it is an error.
                if (data[i] == 0x00)
                    return ErrorMessageConstants.FileStatusError;

                // Moves past the result byte to the Data tag.
                i++;

                // The Length > 5 check keeps the read of frame byte 5 in range. If byte 5 is not
                // 0x04, no bits are read and the method reports AllTransferSuccess.
                if (data.Length > 5 && data[5] == 0x04) // bit-string
                {
                    if (data[i++] == 0x04)
                    {
                        // The bit-count length uses the same low-nibble scheme as
                        // ParseF001Response: 01 20 means 32 bits.
                        int bitLength = (data[i++] & 0x0F);
                        int totalBits = 0;
                        for (int b = 0; b < bitLength; b++)
                        {
                            totalBits <<= 8;
                            totalBits |= data[i++];
                        }

                        for (int bitIndex = 0; bitIndex < totalBits; bitIndex++)
                        {
                            // Each bit's byte is worked out from its index: bit 10 is in the byte
                            // at i + 1, with mask 0x20 (bit 7 − 2 = 5).
                            int byteOffset = i + (bitIndex / 8);
                            // A count larger than the bytes present stops the loop quietly instead
                            // of throwing.
                            if (byteOffset >= data.Length) break;

                            int bit = 7 - (bitIndex % 8);
                            int testbit = 1 << bit;
                            if ((data[byteOffset] & testbit) == 0)
                            {
                                // A clear bit counts as a missing block, recorded by its
                                // zero-based position.
                                missingBlocks.Add(bitIndex);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Unlike the other parsers, a thrown exception here drops partial results and
                // returns FileStatusError.
                return ErrorMessageConstants.FileStatusError;
            }

            if (missingBlocks.Count > 0)
            {
                // The missing indices are joined after the MissingBlocksStatus prefix with
                // MeterPointSeparator, for example 3 and 7 become prefix + "3" + separator + "7".
                return ErrorMessageConstants.MissingBlocksStatus + string.Join(DataFormatConstants.MeterPointSeparator, missingBlocks.Cast<int>());
            }

            // Reached when every tested bit is set, and also when the bit-string layout was not
            // recognized.
            return ErrorMessageConstants.AllTransferSuccess;
        }

        /// <summary>
        /// 解析完整OAD响应 - DataEntry格式
        /// 支持1条记录和多条记录的解析
        /// 1条记录格式: OAD(4) + Result(1) + Data + Property(4)
        /// 多条记录格式: OAD(4) + Result(1) + Count(1) + OAD(4) + Result(1) + Data + Property(4) + OAD(4) + Result(1) + Data + Property(4) ...
        /// </summary>
        public static Dictionary<string, object> ParseOadResponse(byte[] data, int offset = 0)
        {
            // Keys are added per OAD type found, so a caller gets only the keys for the objects
            // present in the frame.
            var result = new Dictionary<string, object>();
            int i = offset;

            // An exception in any record stops the loop, but the keys filled by earlier records
            // are kept.
            try
            {
                // 判断是单条记录还是多条记录
                int recordCount;
                // 多条记录
                if (data[1] == 0x02)
                {
                    // When frame byte 1 is 0x02 the frame holds several records: the count is at
                    // byte 3 and the first OAD at byte 4. Otherwise one record starts at byte 3.
                    recordCount = data[3];
                    i = 4;
                }
                else // 单条记录
                {
                    recordCount = 1;
                    i = 3;
                }

                // Each record is OAD(4) + Result(1) followed by its data, or by a one-byte DAR when
                // the result is 0, so i moves past the whole record.
                for (int recordIdx = 0; recordIdx < recordCount;
                    i += 5 + (data[i + 4] == 0x00 ? 1 : DLT698DataTypes.GetDataLen(data, i + 5, data.Length - i - 5)), recordIdx++)
                {
                    // 读取OAD(2字节)
                    int requestOAD = (data[i] << 8) | data[i + 1];
                    // Voltage and current take the OAD's index; the other parsers take the result
                    // byte's, four bytes on.

                    // 根据OAD调用不同的解析方法
                    switch (requestOAD)
                    {
                        // Only the first two OAD bytes select the parser, so every attribute and
                        // index of the same object reaches the same case. Unknown OADs add
                        // nothing, but the loop still moves past them.
                        case 0x2000: // 电压
                            var voltages = ParseVoltageResponse(data, i);
                            // List parsers are always stored, even when empty, so a present key
                            // does not mean a value was read.
                            result["Voltage"] = voltages;
                            break;

                        case 0x2001: // 电流
                            var currents = ParseCurrentResponse(data, i);
                            result["Current"] = currents;
                            break;

                        case 0x2004: // 有功功率
                            // Nullable parsers add their key only when a value came back, unlike
                            // the list and dictionary parsers.
                            float? activePower = ParseActivePowerResponse(data, i + 4);
                            if (activePower != null)
                                result["ActivePower"] = activePower.Value;
                            break;

                        case 0x2005: // 无功功率
                            float? reactivePower = ParseReactivePowerResponse(data, i + 4);
                            if (reactivePower != null)
                                result["ReactivePower"] = reactivePower.Value;
                            break;

                        case 0x200A: // 功率因数
                            float? powerFactor = ParsePowerFactorResponse(data, i + 4);
                            if (powerFactor != null)
                                result["PowerFactor"] = powerFactor.Value;
                            break;

                        case 0x200F: // 电网频率
                            float? frequency = ParseGridFrequencyResponse(data, i + 4);
                            if (frequency != null)
                                result["Frequency"] = frequency.Value;
                            break;

                        case 0x2010: // 温度
                            float? temperature = ParseTemperatureResponse(data, i + 4);
                            if (temperature != null)
                                result["Temperature"] = temperature.Value;
                            break;

                        case 0x2E41: // 发电量
                            var energy = ParseEnergyGenerationResponse(data, i + 4);
                            result["EnergyGeneration"] = energy;
                            break;

                        // Both energy OADs write the same EnergyGeneration key, so when both
                        // appear the later record replaces the earlier one.
                        case 0x2801: // 发电量(long64)
                            var hnEnergy = ParseHNEnergyGenerationResponse(data, i + 4);
                            result["EnergyGeneration"] = hnEnergy;
                            break;

                        case 0x4000: // 时间同步
                            // Time uses the DateTime parser; a zero result or an invalid date
                            // leaves ControllerTime absent.
                            var dt = ParseTimeResponse(data, i + 4);
                            if (dt != null)
                                result["ControllerTime"] = dt.Value;
                            break;

                        case 0x4001: // 通信地址
                            // The address is stored as hex text and only when the octet-string tag
                            // matched.
                            string addr = ParseAddressResponse(data, i + 4);
                            if (addr != null)
                                result["Address"] = addr;
                            break;

                        case 0x4300: // 厂商编号
                            // The manufacturer dictionary is stored even when it is empty, for
                            // example when the result byte was zero.
                            var manufacturer = ParseManufacturerResponse(data, i + 4);
                            result["ManufacturerInfo"] = manufacturer;
                            break;

                        case 0x4380: // 维护参数
                            // The maintenance dictionary may hold only some of its keys when the
                            // block count was 8 or the frame was short.
                            var maintenance = ParseMaintenanceResponse(data, i + 4);
                            result["MaintenanceParams"] = maintenance;
                            break;

                        case 0x4820: // 逆变器信息
                            // The inverter parser reads frame bytes 5 and 6 directly, so its
                            // layout choice depends on the frame header, not on this record's
                            // position.
                            var inverterInfo = ParseInverterInfoResponse(data, i + 4);
                            result["InverterInfo"] = inverterInfo;
                            break;
                    }
                }
            }
            catch (Exception) { }

            // The dictionary holds one entry per recognized object key, with later records of the
            // same key replacing earlier ones.
            return result;
        }
        #endregion
    }
}
