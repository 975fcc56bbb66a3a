/*
 * Converts between a four-byte OAD and OadInfo: a big-endian OI, then a byte split into attribute
 * (low five bits) and feature (high three bits), then the index.
 */
using System;
using MelsaVo.Core.Utilities;

namespace MelsaVo.Protocols.DLT698
{
    /// <summary>
    /// OAD解析器
    /// </summary>
    public static class OadParser
    {
        public static OadInfo GetOad(byte[] pBuff)
        {
            if (pBuff == null || pBuff.Length < 4)
                throw new ArgumentException("OAD数据长度不足");

            // For example, 20 00 02 00 gives Oi 0x2000, Ai 2, Ac 0 and Index 0.
            return new OadInfo
            {
                Oi = (ushort)((pBuff[0] << 8) | pBuff[1]),
                Ai = (byte)(pBuff[2] & 0x1F),
                Ac = (byte)((pBuff[2] >> 5) & 0x07),
                Index = pBuff[3]
            };
        }

        public static byte[] ToBytes(OadInfo oadInfo)
        {
            // Writes the same layout back; Ai is masked to five bits, so the pair round-trips with
            // GetOad.
            return new byte[]
            {
                (byte)((oadInfo.Oi >> 8) & 0xFF),
                (byte)(oadInfo.Oi & 0xFF),
                (byte)((oadInfo.Ac << 5) | (oadInfo.Ai & 0x1F)),
                oadInfo.Index
            };
        }
    }
}
