using System;
using MelsaVo.Protocols.DLT698.DataTypes;
using MelsaVo.Protocols.DLT698.Model;

namespace MelsaVo.Protocols.DLT698.Objects
{
    /// <summary>
    /// 4000 date-time: a DateTime, or null when the value is no valid date.
    /// </summary>
    public sealed class Dlt698DateTimeParser : IDlt698ObjectParser
    {
        public bool CanParse(ushort oad)
        {
            return oad == 0x4000;
        }

        public Dlt698ParsedObject Parse(Dlt698ApduMessage apdu, Dlt698DataValue value)
        {
            return value?.Value is DateTime ? new Dlt698ParsedObject { Value = value.Value } : null;
        }
    }
}
