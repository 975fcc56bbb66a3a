using MelsaVo.Core.Utilities;
using MelsaVo.Protocols.DLT698.DataTypes;
using MelsaVo.Protocols.DLT698.Model;

namespace MelsaVo.Protocols.DLT698.Objects
{
    /// <summary>
    /// 4001 communication address: the octet-string as hex text with no separators, e.g.
    /// "000000000001".
    /// </summary>
    public sealed class Dlt698CommAddressParser : IDlt698ObjectParser
    {
        public bool CanParse(ushort oad)
        {
            return oad == 0x4001;
        }

        public Dlt698ParsedObject Parse(Dlt698ApduMessage apdu, Dlt698DataValue value)
        {
            // Any other data type, or no value, gives null rather than throwing.
            if (value == null || value.DataType != Dlt698DataType.OctetString)
            {
                return null;
            }

            // An empty separator joins the pairs with nothing between them.
            return new Dlt698ParsedObject { Value = HexConverter.ByteArrayToHexString((byte[])value.Value, string.Empty) };
        }
    }
}
