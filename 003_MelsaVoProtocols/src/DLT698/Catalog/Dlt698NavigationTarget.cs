/*
 * Builds navigation targets that point at a location inside an object: an identifier, a member id,
 * a characteristic or mode byte and an index, plus the raw bytes as hex and optional province and
 * source labels. Three factories fill this same shape from an attribute descriptor, a method
 * descriptor or an already parsed descriptor. The two byte-based factories return null for input
 * shorter than four bytes. Both read the identifier big-endian from the first two bytes.
 */
using MelsaVo.Core.Utilities;

namespace MelsaVo.Protocols.DLT698.Catalog
{
    public sealed class Dlt698NavigationTarget
    {
        public Dlt698DescriptorKind DescriptorKind { get; set; }
        public ushort Oi { get; set; }
        public byte MemberId { get; set; }
        public byte CharacteristicOrMode { get; set; }
        public byte Index { get; set; }
        public string RawDescriptor { get; set; }
        public string Province { get; set; }
        public string SourceField { get; set; }
    }

    public static class Dlt698NavigationTargetFactory
    {
        /// <summary>
        /// Splits byte 2: its low five bits give MemberId and its top three bits give
        /// CharacteristicOrMode. For example, 40 00 22 01 gives Oi 0x4000, MemberId 2,
        /// CharacteristicOrMode 1 and Index 1. Bytes past the fourth are not used for the fields
        /// but still appear in RawDescriptor.
        /// </summary>
        public static Dlt698NavigationTarget FromOad(byte[] oadBytes, string province = null, string sourceField = null, Dlt698DescriptorKind kind = Dlt698DescriptorKind.Attribute)
        {
            if (oadBytes == null || oadBytes.Length < 4)
            {
                return null;
            }

            return new Dlt698NavigationTarget
            {
                DescriptorKind = kind,
                Oi = (ushort)((oadBytes[0] << 8) | oadBytes[1]),
                MemberId = (byte)(oadBytes[2] & 0x1F),
                CharacteristicOrMode = (byte)((oadBytes[2] >> 5) & 0x07),
                Index = oadBytes[3],
                RawDescriptor = HexConverter.ByteArrayToHexString(oadBytes, string.Empty),
                Province = province,
                SourceField = sourceField
            };
        }

        /// <summary>
        /// Unlike FromOad, byte 2 is taken whole as the member id and byte 3 whole as the mode.
        /// Index is always 0, and the kind is fixed to Method.
        /// </summary>
        public static Dlt698NavigationTarget FromOmd(byte[] omdBytes, string province = null, string sourceField = null)
        {
            if (omdBytes == null || omdBytes.Length < 4)
            {
                return null;
            }

            return new Dlt698NavigationTarget
            {
                DescriptorKind = Dlt698DescriptorKind.Method,
                Oi = (ushort)((omdBytes[0] << 8) | omdBytes[1]),
                MemberId = omdBytes[2],
                CharacteristicOrMode = omdBytes[3],
                Index = 0,
                RawDescriptor = HexConverter.ByteArrayToHexString(omdBytes, string.Empty),
                Province = province,
                SourceField = sourceField
            };
        }

        /// <summary>
        /// Uses the fields exactly as already parsed. RawDescriptor is built by serialising oadInfo
        /// back to bytes, not from bytes the caller supplies.
        /// </summary>
        public static Dlt698NavigationTarget FromOadInfo(OadInfo oadInfo, string province = null, string sourceField = null)
        {
            if (oadInfo == null)
            {
                return null;
            }

            return new Dlt698NavigationTarget
            {
                DescriptorKind = Dlt698DescriptorKind.Attribute,
                Oi = oadInfo.Oi,
                MemberId = oadInfo.Ai,
                CharacteristicOrMode = oadInfo.Ac,
                Index = oadInfo.Index,
                RawDescriptor = HexConverter.ByteArrayToHexString(OadParser.ToBytes(oadInfo), string.Empty),
                Province = province,
                SourceField = sourceField
            };
        }
    }
}
