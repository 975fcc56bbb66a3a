using System;
using MelsaVo.Protocols.DLT698.Model;

namespace MelsaVo.Protocols.DLT698.Apdu
{
    /// <summary>
    /// DL/T 698 APDU 解析器。
    /// </summary>
    public sealed class Dlt698ApduParser
    {
        /// <summary>
        /// 读取响应 APDU
        /// </summary>
        /// <param name="apduBytes">
        /// 输入参数。
        /// </param>
        /// <returns>
        /// 返回解析后的 DL/T 698 APDU。
        /// </returns>
        public Dlt698ApduMessage Parse(byte[] apduBytes)
        {
            // Eight bytes is the minimum: service code, a skipped byte, PIID, a four-byte OAD,
            // then the access result. Shorter input returns null rather than a message.
            if (apduBytes == null || apduBytes.Length < 8)
            {
                return null;
            }

            byte serviceCode = apduBytes[0];

            // Only service code 0x85 is decoded. Any other code comes back as an Unknown message
            // that carries just the raw bytes and the code.
            if (serviceCode != 0x85)
            {
                return new Dlt698ApduMessage
                {
                    RawApdu = apduBytes,
                    ServiceCode = serviceCode,

                    ServiceType =
                        Dlt698ServiceType.Unknown
                };
            }

            byte[] oadBytes = new byte[4];

            Array.Copy(
                apduBytes,
                3,
                oadBytes,
                0,
                4);

            // Only the first two OAD bytes, read big-endian, go into Oad. The full four bytes are
            // kept in OadBytes.
            ushort oad =
                (ushort)(
                    (apduBytes[3] << 8) |
                    apduBytes[4]);

            byte accessResult = apduBytes[7];

            int dataOffset = 8;

            // The data region is everything after the access result, and it is empty when the APDU
            // is exactly eight bytes long.
            int dataLength =
                Math.Max(
                    0,
                    apduBytes.Length - dataOffset);

            byte[] dataRegion = new byte[dataLength];

            if (dataLength > 0)
            {
                Array.Copy(
                    apduBytes,
                    dataOffset,
                    dataRegion,
                    0,
                    dataLength);
            }

            return new Dlt698ApduMessage
            {
                RawApdu = apduBytes,

                ServiceType =
                    Dlt698ServiceType.GetResponseNormal,

                ServiceCode = serviceCode,

                Piid = apduBytes[2],

                OadBytes = oadBytes,

                Oad = oad,

                AccessResult = accessResult,

                DataRegion = dataRegion
            };
        }
    }
}
