/*
 * Declares parsers that say whether they accept a ushort OAD and build a parsed object from an
 * APDU and its value.
 */
using MelsaVo.Protocols.DLT698.DataTypes;
using MelsaVo.Protocols.DLT698.Model;

namespace MelsaVo.Protocols.DLT698.Objects
{
    public interface IDlt698ObjectParser
    {
        bool CanParse(ushort oad);

        Dlt698ParsedObject Parse(
            Dlt698ApduMessage apdu,
            Dlt698DataValue value
        );
    }
}
