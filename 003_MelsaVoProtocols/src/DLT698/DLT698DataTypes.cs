/*
 * Measures how many bytes one DL/T 698 A-XDR data item occupies in a buffer, tag included, so a
 * caller can step from one item to the next. GetDataLen reads the tag, adds the fixed size for
 * simple types, and reads length prefixes through GetStringLen and TryGetStringFieldLen. For
 * arrays, structures and regions it calls itself on each element. ROAD, CSD and RCSD are measured
 * here, while MS and RSD are parsed by Dlt698DataParser from a copied window through
 * TryCreateReader. Any item that is unknown, malformed or longer than the buffer or window gives
 * 0, so callers treat 0 as failure.
 */
using System;
using System.Runtime.CompilerServices;
using MelsaVo.Protocols.DLT698.DataTypes;
using MelsaVo.Protocols.DLT698.Infrastructure;

namespace MelsaVo.Protocols.DLT698
{
    /// <summary>
    /// DLT698 数据类型定义
    /// 基于DLT698.45 - A.10.3 数据单元
    /// </summary>
    public static class DLT698DataTypes
    {
        // 数据类型标识
        public const byte DATA_NULL = 0;               // 空
        /// <summary>
        /// These tag values equal the keys of Dlt698Catalog.DataTypeNames, so a tag read here can
        /// be named with Dlt698Catalog.GetDataTypeName.
        /// </summary>
        public const byte DATA_ARRAY = 1;              // 数组
        public const byte DATA_STRUCT = 2;             // 结构体
        public const byte DATA_BOOL = 3;               // 布尔
        public const byte DATA_BITSTRING = 4;          // 位串
        public const byte DATA_DOUBLE_LONG = 5;        // 双长
        public const byte DATA_DOUBLE_LONG_UNSIGNED = 6; // 双长无符号
        public const byte DATA_OCT_STRING = 9;         // 八位组
        public const byte DATA_VISIBLE_STRING = 10;    // 可见字符串
        public const byte DATA_UTF8_STRING = 12;       // UTF8字符串
        public const byte DATA_INTEGER = 15;           // 集成
        public const byte DATA_LONG = 16;              // 长
        public const byte DATA_UNSIGNED = 17;          // 无符号
        public const byte DATA_LONG_UNSIGNED = 18;     // 长无符号
        public const byte DATA_LONG64 = 20;            // 长64
        public const byte DATA_LONG64_UNSIGNED = 21;   // 长64无符号
        public const byte DATA_ENUM = 22;              // 枚举
        public const byte DATA_FLOAT32 = 23;           // 浮点32
        public const byte DATA_FLOAT64 = 24;           // 浮点64
        public const byte DATA_DATE_TIME = 25;         // 时间日期
        public const byte DATA_DATE = 26;              // 日期
        public const byte DATA_TIME = 27;              // 时间
        public const byte DATA_DATE_TIME_S = 28;       // 日期时间短
        public const byte DATA_OI = 80;                // 对象标识
        public const byte DATA_OAD = 81;               // 数据对象标识
        public const byte DATA_ROAD = 82;              // 记录数据对象标识
        public const byte DATA_OMD = 83;               // 对象方法标识
        public const byte DATA_TI = 84;                // 时间标签
        public const byte DATA_TSA = 85;               // TSA
        public const byte DATA_MAC = 86;               // MAC
        public const byte DATA_RN = 87;                // 随机数
        public const byte DATA_REGION = 88;            // 区间
        public const byte DATA_SCALER_UNIT = 89;       // 换算+单位
        public const byte DATA_RSD = 90;               // 记录型选择描述符
        public const byte DATA_CSD = 91;               // 通信配置单元描述符
        public const byte DATA_MS = 92;                // 服务代理主站地址
        public const byte DATA_SID = 93;               // 安全标识认证
        public const byte DATA_SID_MAC = 94;           // 安全标识认证MAC
        public const byte DATA_COMDCB = 95;            // 通信配置
        /// <summary>
        /// The last tag GetDataLen handles; any higher tag, such as 97, falls to the default branch
        /// and yields 0.
        /// </summary>
        public const byte DATA_RCSD = 96;

        /// <summary>
        /// 计算数据长度（用于解析变长数据）
        /// 不同于计算数据体长度
        /// </summary>
        /// <param name="pBuff">输入缓冲区</param>
        /// <param name="offset">起始位置</param>        
        /// <returns>返回总长度(包含长度标识）</returns>
        /// <returns>一般来说，本方法会对传入的缓冲区进行从0位置进行数据长度计算，不需要先删除缓冲区里不需要的数据</returns>
        public static int GetDataLen(byte[] pInBuffer, int offset, int inLength)
        {
            // Byte count from offset, including the tag; every branch adds to it, and 0 is the
            // failure value.
            int nLen = 0;

            // A null buffer or an offset outside it has nothing to measure and returns 0 before
            // reading the tag.
            if (pInBuffer == null || offset < 0 || offset >= pInBuffer.Length) return 0;

            try
            {
                // Arrays, structures and regions recurse once per nesting level. When the stack is
                // nearly exhausted, the item is reported as invalid (0) instead of the process
                // failing on deeply nested input.
                RuntimeHelpers.EnsureSufficientExecutionStack();
            }
            catch (InsufficientExecutionStackException)
            {
                return 0;
            }

            // Reads the tag and moves nLen past it, so every case below measures its body from
            // offset + nLen.
            byte bDataType = pInBuffer[offset + (nLen++)];

            switch (bDataType)
            {
                case DATA_NULL:
                    break;
                case DATA_ARRAY: // 4.3.5.2 array OAD
                case DATA_STRUCT: // 4.3.5.1 structure OI，主要用于多个编程单元的组合
                    // An array or structure needs its element count right after the tag;
                    // without it the length cannot be known.
                    // The element count is an A-XDR length, one byte below 0x80; an empty array
                    // or structure gives a length of 2.
                    int nNumber = GetStringLen(pInBuffer, offset + nLen, out int nCountLen);
                    // A count header that cannot be read invalidates the container. For example,
                    // 01 02 11 05 11 07 gives tag 1 (nLen 1), count 2 (nLen 2), then two tag-17
                    // unsigned elements of 2 bytes each, for 6 in total.
                    if (nCountLen == 0) return 0;
                    nLen += nCountLen;
                    bool bInvalid = false;
                    // Stop once the consumed length passes inLength, so a count larger than the
                    // data can never walk past the given window; such a container is invalid.
                    for (int i = 0; i < nNumber && nLen <= inLength; i++)
                    {
                        // Each element gets only what is left of the window, inLength - nLen, so a
                        // nested container cannot claim bytes beyond its parent.
                        int nSubLen = GetDataLen(pInBuffer, offset + nLen, inLength - nLen);
                        if (nSubLen > 0) nLen += nSubLen;
                        else
                        {
                            bInvalid = true;
                            break;
                        }
                    }
                    // Either a bad element or a total over the window makes the whole container 0,
                    // never a partial length.
                    if (bInvalid || nLen > inLength) nLen = 0;
                    break;
                case DATA_BOOL: // C#提供内置类型bool
                    nLen += 1;
                    break;
                case DATA_BITSTRING:
                    // The count is in bits and the body rounds up to whole bytes: 04 0C followed
                    // by two bytes is a 12-bit string, 1 + 1 + 2 = 4 bytes.
                    if (!TryGetStringFieldLen(pInBuffer, offset + nLen, true, out int nBitFieldLen)) return 0;
                    nLen += nBitFieldLen;
                    break;
                case DATA_DOUBLE_LONG:
                case DATA_DOUBLE_LONG_UNSIGNED:
                    // Fixed sizes follow for the numeric types: 4 bytes for double-long, 1 for
                    // integer and unsigned, 2 for long, 8 for long64, 1 for enum.
                    nLen += 4;
                    break;
                case DATA_OCT_STRING: // 4.3.2 OCTET-STRING & 4.3.3 OCTET-STRING
                case DATA_VISIBLE_STRING:
                case DATA_UTF8_STRING: // 可见字符编码
                    // The count is in bytes: 09 03 followed by three bytes gives 1 + 1 + 3 = 5.
                    if (!TryGetStringFieldLen(pInBuffer, offset + nLen, false, out int nLen1)) return 0;
                    nLen += nLen1;
                    break;
                case DATA_INTEGER: // 4.3.4.1 Integer8，C#提供内置类型sbyte
                case DATA_UNSIGNED: // 4.3.4.3 Unsigned，C#提供内置类型byte
                    nLen += 1;
                    break;
                case DATA_LONG: // 4.3.4.2 Integer16，C#提供内置类型short
                case DATA_LONG_UNSIGNED: // 4.3.4.4 Unsigned16，C#提供内置类型ushort
                    nLen += 2;
                    break;
                case DATA_LONG64:
                case DATA_LONG64_UNSIGNED:
                    nLen += 8;
                    break;
                case DATA_ENUM: // 4.3.4.6 Enum，按照发送方式，算一个8位无符号整数
                    nLen += 1;
                    break;
                case DATA_FLOAT32: // 4.3.4.7 Float，C#提供内置类型float (4个字节)
                    nLen += 4;
                    break;
                case DATA_FLOAT64: // 实数64
                    nLen += 8;
                    break;
                case DATA_DATE_TIME: // 年月日时分秒百分之一秒，借用C#DateTime数据类型
                    // Date and time types have fixed body sizes: 10 bytes for date_time, 5 for
                    // date, 3 for time and 7 for date_time_s.
                    nLen += 10;
                    break;
                case DATA_DATE: // 年月日时，借用C#DateTime数据类型
                    nLen += 5;
                    break;
                case DATA_TIME: // 时分秒，借用C#DateTime数据类型
                    nLen += 3;
                    break;
                case DATA_DATE_TIME_S: // 扩展帧格式时借用
                    nLen += 7;
                    break;
                case DATA_OI: // 2字节的OI，解析需要都是大端模式高位OI字节位于低位地址字节表示对象标识OI
                    nLen += 2;
                    break;
                case DATA_OAD: // OAD=OI+Class+Index，对象标识OI（2字节）、元素索引(1字节)、属性特征(1字节)
                    nLen += 4;
                    break;
                case DATA_ROAD:
                    int nRoadLen = GetRoadLen(pInBuffer, offset + nLen, inLength - nLen);
                    // GetRoadLen returns 0 on failure, which zeroes the whole item instead of
                    // leaving the tag byte counted.
                    nLen = nRoadLen <= 0 ? 0 : nLen + nRoadLen;
                    break;
                case DATA_OMD: // OMD=OI+_Attrib+_Attrib_specerial，对象标识OI（2字节）、对象方法序号(1字节)、操作方式(1字节)
                    nLen += 4;
                    break;
                case DATA_TI: // TI=_Unit+ _Value，时间间隔单位(1字节)、长度值(2字节)
                    nLen += 3;
                    break;
                case DATA_TSA: // 4.3.6 TSA
                    if (!TryGetStringFieldLen(pInBuffer, offset + nLen, false, out int nTSALen)) return 0;
                    nLen += nTSALen;
                    break;
                case DATA_MAC: // 4.3.7 MAC OCTETSTRING(SIZE(4|8))，存储到相应的变量里面时，高位字节转低位，低位字节转高位
                case DATA_RN: // RN= OCTET-STRING::=8         在MAC算法的输入说明中，可以看出RN是8字节的，因此取字节数为8
                    if (!TryGetStringFieldLen(pInBuffer, offset + nLen, false, out int nLen2)) return 0;
                    nLen += nLen2;
                    break;
                case DATA_REGION: // 4.3.8 region数据类型，记录用于服务器进行异常事件检出的下限值和上限值，下限值在前， 上限值在后
                    // Only one byte is counted before the two bounds, and each bound is a full
                    // typed data item with its own tag; a bound of length 0 rejects the region.
                    nLen += 1;
                    int nLowLen = GetDataLen(pInBuffer, offset + nLen, inLength - nLen);
                    int nHighLen = nLowLen <= 0 ? 0 : GetDataLen(pInBuffer, offset + nLen + nLowLen, inLength - nLen - nLowLen);
                    // Example: 58 01 11 05 11 09 counts the tag, one byte, then two 2-byte
                    // unsigned bounds, for 1 + 1 + 2 + 2 = 6.
                    nLen = nHighLen <= 0 ? 0 : nLen + nLowLen + nHighLen;
                    break;
                case DATA_SCALER_UNIT: // 换算+单位
                    // Scaler-unit is a fixed two-byte body.
                    nLen += 2;
                    break;
                case DATA_RSD:
                    int nRsdLen = GetRsd(pInBuffer, offset + nLen, inLength - nLen);
                    // GetRsd signals failure with -1, so only a negative result counts as failure
                    // here; ROAD, CSD and RCSD instead treat 0 as failure.
                    nLen = nRsdLen < 0 ? 0 : nLen + nRsdLen;
                    break;
                case DATA_CSD:
                    int nCsdLen = GetCsdLen(pInBuffer, offset + nLen, inLength - nLen);
                    // The CSD body starts with a choice byte; GetCsdLen includes it in the
                    // returned length.
                    nLen = nCsdLen <= 0 ? 0 : nLen + nCsdLen;
                    break;
                case DATA_MS:
                    int nMsLen = GetMs(pInBuffer, offset + nLen, inLength - nLen);
                    // Same failure convention as RSD: only -1 from GetMs zeroes the item.
                    nLen = nMsLen < 0 ? 0 : nLen + nMsLen;
                    break;
                case DATA_SID: // 安全标识认证
                    nLen += 4;
                    // A fixed four-byte part, then a length-prefixed octet string, both counted
                    // after the tag.
                    if (!TryGetStringFieldLen(pInBuffer, offset + nLen, false, out int nSIDLen)) return 0;
                    nLen += nSIDLen;
                    break;
                case DATA_SID_MAC: // 安全标识认证MAC
                    nLen += 4;
                    // A fixed four-byte part, then two length-prefixed octet strings in sequence;
                    // either one failing zeroes the item.
                    if (!TryGetStringFieldLen(pInBuffer, offset + nLen, false, out int nSIDMACLen)) return 0;
                    nLen += nSIDMACLen;
                    if (!TryGetStringFieldLen(pInBuffer, offset + nLen, false, out int nSIDMACLen2)) return 0;
                    nLen += nSIDMACLen2;
                    break;
                case DATA_COMDCB: // 通信配置
                    // The COMDCB body is a fixed five bytes.
                    nLen += 5;
                    break;
                case DATA_RCSD:
                    int nRcsdLen = GetRcsdLen(pInBuffer, offset + nLen, inLength - nLen);
                    nLen = nRcsdLen <= 0 ? 0 : nLen + nRcsdLen;
                    break;
                default:
                    // Unknown tags are printed to the console and measured as 0, so the caller
                    // stops at them.
                    System.Console.WriteLine(string.Format("Unknown data type: 0x{0:X}", pInBuffer[offset]));
                    nLen = 0;
                    break;
            }

            // The final check keeps the returned length inside the buffer. For fixed-size types it
            // is the only bound applied, since those cases do not compare against inLength.
            if (nLen < 0 || nLen > pInBuffer.Length - offset) return 0;

            return nLen;
        }

        /// <summary>
        /// Measures a length-prefixed field, header included. When bBitCount is true, the prefix
        /// counts bits and the body is rounded up to bytes. Returns false when the header cannot be
        /// read or the body runs past the buffer.
        /// </summary>
        private static bool TryGetStringFieldLen(byte[] pInBuffer, int position, bool bBitCount, out int fieldLen)
        {
            fieldLen = 0;
            int nCount = GetStringLen(pInBuffer, position, out int nHeadLen);
            // GetStringLen returns 0 both for a real zero length and on failure, so only a zero
            // header size marks failure; an empty string gives fieldLen 1.
            if (nHeadLen == 0) return false;

            // Uses long arithmetic so that a bit count near int.MaxValue cannot overflow when 7 is
            // added: 12 bits give (12 + 7) / 8 = 2 bytes.
            long nBodyLen = bBitCount ? (nCount + 7L) / 8 : nCount;
            // The body must fit between the end of the header and the end of the buffer.
            if (nBodyLen > (long)pInBuffer.Length - position - nHeadLen) return false;

            fieldLen = nHeadLen + (int)nBodyLen;
            return true;
        }

        /// <summary>
        /// 直接获取MS长度（不包含类型标识）
        /// </summary>
        /// <param name="pBuff">输入缓冲区</param>
        /// <param name="offset">起始偏移</param>
        /// <param name="inLength">输入数据长度</param>
        /// <returns>MS长度（不包含类型标识），解析失败返回-1</returns>
        private static int GetMs(byte[] pInBuffer, int offset, int inLength)
        {
            ByteReader reader;
            // Works on a copy limited to the window, so the parser cannot read past inLength.
            if (!TryCreateReader(pInBuffer, offset, inLength, out reader)) return -1;

            try
            {
                // The reader starts at position 0 of the copy, so ConsumedLength is the MS length
                // measured from offset, without the tag. Exception types other than
                // InvalidOperationException are not caught here.
                return Dlt698DataParser.ParseMs(reader, 0).ConsumedLength;
            }
            catch (InvalidOperationException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Copies at most inLength bytes, and never more than the buffer holds after offset, into a
        /// new array, then wraps it in a ByteReader at position 0. It returns false for a null
        /// buffer, an offset out of range or an empty window.
        /// </summary>
        private static bool TryCreateReader(byte[] pInBuffer, int offset, int inLength, out ByteReader reader)
        {
            reader = null;
            if (pInBuffer == null || offset < 0 || offset >= pInBuffer.Length || inLength <= 0) return false;

            // When inLength is larger than the remaining buffer, the copy stops at the end of the
            // buffer.
            int nAvailable = Math.Min(inLength, pInBuffer.Length - offset);
            byte[] buffer = new byte[nAvailable];
            Array.Copy(pInBuffer, offset, buffer, 0, nAvailable);
            reader = new ByteReader(buffer, 0);
            return true;
        }

        private static int GetCsdLen(byte[] pInBuffer, int offset, int inLength)
        {
            if (pInBuffer == null || offset < 0 || inLength < 1 || offset >= pInBuffer.Length) return 0;

            int nAvailable = Math.Min(inLength, pInBuffer.Length - offset);
            // Choice byte 0 means a plain OAD: 1 choice byte plus 4 bytes, 5 in total.
            if (pInBuffer[offset] == 0)
            {
                if (nAvailable < 5) return 0;

                // OAD=[4]
                return 5;
            }            

            // Any other choice byte is followed by a ROAD. For example, 01 plus an OAD, a count of
            // 2 and two OADs gives 1 + 5 + 8 = 14.
            int nRoadLen = GetRoadLen(pInBuffer, offset + 1, nAvailable - 1);
            return nRoadLen <= 0 ? 0 : 1 + nRoadLen;            
        }

        private static int GetRcsdLen(byte[] pInBuffer, int offset, int inLength)
        {
            if (pInBuffer == null || offset < 0 || inLength < 1 || offset >= pInBuffer.Length) return 0;

            int nAvailable = Math.Min(inLength, pInBuffer.Length - offset);
            int nNumber = 0;
            // The CSD count uses the A-XDR length form and moves nNumber past it. For example, 02
            // 00 20 00 02 00 00 20 01 02 00 holds two OAD-form CSDs: 1 + 5 + 5 = 11 bytes.
            if (!TryGetTypeIdentificationLength(pInBuffer, offset, nAvailable, ref nNumber, out int nCount)) return 0;

            for (int i = 0; i < nCount; i++)
            {
                // Each CSD must start inside the window; a count larger than the data yields 0.
                if (nNumber >= nAvailable) return 0;
                if (pInBuffer[offset + nNumber++] == 0)
                {
                    // An OAD-form CSD needs four more bytes after its choice byte.
                    if (nAvailable - nNumber < 4) return 0;

                    nNumber += 4;
                }
                else
                {
                    int nRoadLen = GetRoadLen(pInBuffer, offset + nNumber, nAvailable - nNumber);
                    if (nRoadLen <= 0) return 0;

                    nNumber += nRoadLen;
                }
            }

            // The total includes the count bytes; a count of 0 gives 1.
            return nNumber;
        }

        private static bool TryGetTypeIdentificationLength(byte[] pInBuffer, int offset, int inLength, ref int nNumber, out int totalBytes)
        {
            totalBytes = 0;
            // nNumber is the position within the window and is moved past every byte this method
            // reads.
            if (nNumber >= inLength) return false;

            byte bNumberCode = pInBuffer[offset + (nNumber++)];
            // Short form: a byte below 0x80 is itself the count.
            if ((bNumberCode & 0x80) == 0)
            {
                totalBytes = bNumberCode;
                return true;
            }

            int size = bNumberCode & 0x7F;
            // Long form: the low seven bits give how many big-endian count bytes follow, from 1 to
            // 4, all inside the window. For example, 82 01 00 means 256, with nNumber moved
            // forward by 3.
            if (size <= 0 || size > 4 || nNumber + size > inLength) return false;

            for (int i = 0; i < size; i++)
                totalBytes = (totalBytes << 8) + pInBuffer[offset + (nNumber++)];

            return true;
        }

        /// <summary>
        /// 获取字符串长度（支持长度前缀）
        /// </summary>
        /// <param name="pBuff">输入缓冲区</param>
        /// <param name="offset">起始位置</param>
        /// <param name="totalBytes">长度字段总字节数</param>
        /// <returns>字符串长度</returns>
        public static int GetStringLen(byte[] pBuff, int offset, out int totalBytes)
        {
            int lenBytes = 1;
            totalBytes = 0;

            // On failure it returns 0 with totalBytes 0; callers must test totalBytes, because 0
            // is also a valid length.
            if (pBuff == null || offset < 0 || offset >= pBuff.Length) return 0;

            // A first byte with the top bit set announces a big-endian length in the next (byte &
            // 0x7F) bytes. For example, 81 C8 gives 200 with totalBytes 2. 80 has no length bytes
            // and reads as length 0 with a one-byte header.
            if (pBuff[offset] > 0x7F)
            {
                lenBytes = pBuff[offset] & 0x7F;
                // More than four length bytes, or length bytes running past the buffer, are
                // rejected.
                if (lenBytes > 4 || lenBytes > pBuff.Length - offset - 1) return 0;
                uint result = 0;
                for (int i = 0; i < lenBytes; i++)
                {
                    result <<= 8;
                    result += pBuff[offset + 1 + i];
                }
                // A four-byte length above int.MaxValue is rejected, so the cast below cannot turn
                // negative.
                if (result > int.MaxValue) return 0;
                totalBytes = 1 + lenBytes;
                return (int)result;
            }
            totalBytes = 1;
            return pBuff[offset];
        }

        /// <summary>
        /// 计算记录型对象标识的总长度(解析GetRoad专用)
        /// </summary>
        /// <param name="pBuff">输入缓冲区</param>
        /// <param name="offset">起始位置</param>        
        /// <returns>返回总长度(包含长度标识）</returns>
        /// <returns>一般来说，本方法会对传入的缓冲区进行从0位置进行数据长度计算，不需要先删除缓冲区里不需要的数据</returns>
        public static int GetRoadLen(byte[] pInBuffer, int offset, int inLength)
        {
            // ROAD = [81]
            // OAD = [4] -> 16
            // ROAD = OAD + n * OAD, n = [5]
            if (pInBuffer == null || offset < 0 || inLength < 5 || offset + 5 > pInBuffer.Length) return 0;

            int nAvailable = Math.Min(inLength, pInBuffer.Length - offset);
            // A ROAD is a 4-byte OAD, a 1-byte count and four bytes per associated OAD: a count of
            // 3 gives 5 + 3 × 4 = 17.
            int nLen = 5 + pInBuffer[offset + 4] * 4;
            // The whole ROAD must fit in the smaller of the window and the remaining buffer,
            // otherwise 0.
            if (nLen > nAvailable) return 0;

            return nLen;            
        }

        /// <summary>
        /// Parse a RSD body at <paramref name="offset"/> (starting at the RSD selector byte,
        /// no type tag) and return the number of bytes it consumed. Returns -1 if the body is
        /// malformed or does not fit in <paramref name="inLength"/>.
        /// </summary>
        private static int GetRsd(byte[] pInBuffer, int offset, int inLength)
        {
            ByteReader reader;
            if (!TryCreateReader(pInBuffer, offset, inLength, out reader)) return -1;

            try
            {
                // The reader starts at 0 in the copied window, so ConsumedLength counts from
                // offset. A parse failure signalled by InvalidOperationException becomes -1, which
                // GetDataLen treats as failure.
                return Dlt698DataParser.ParseRsd(reader, 0).ConsumedLength;
            }
            catch (InvalidOperationException)
            {
                return -1;
            }
        }
    }
}
