using System.Collections.Generic;
using MelsaVo.Protocols.DLT698.DataTypes;
using MelsaVo.Protocols.DLT698.Model;

namespace MelsaVo.Protocols.DLT698.Objects
{
    /// <summary>
    /// 4300 version information: the structure's visible-strings, named by position as
    /// DLT698ApduBuilder.ParseManufacturerResponse names them; strings past the sixth are left out.
    /// </summary>
    public sealed class Dlt698ManufacturerInfoParser : IDlt698ObjectParser
    {
        /// <summary>
        /// This order decides which string gets which name.
        /// </summary>
        private static readonly string[] Names = { "Chip", "Module", "Version", "Date", "Hash", "Protocol" };

        public bool CanParse(ushort oad)
        {
            return oad == 0x4300;
        }

        public Dlt698ParsedObject Parse(Dlt698ApduMessage apdu, Dlt698DataValue value)
        {
            if (value == null || value.DataType != Dlt698DataType.Structure)
            {
                return null;
            }

            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (Dlt698DataValue item in value.Items)
            {
                // Items of other types are skipped without using up a name, so a name follows the
                // count of strings taken, not the item's position. For example, string, integer,
                // string gives Chip and Module.
                if (item.DataType == Dlt698DataType.VisibleString && result.Count < Names.Length)
                {
                    result[Names[result.Count]] = (string)item.Value;
                }
            }

            return new Dlt698ParsedObject { Value = result };
        }
    }
}
