using System.Collections.Generic;
using MelsaVo.Protocols.DLT698.DataTypes;
using MelsaVo.Protocols.DLT698.Model;

namespace MelsaVo.Protocols.DLT698.Objects
{
    /// <summary>
    /// Hands a GET result to the first parser that takes its OI.
    /// </summary>
    public sealed class Dlt698ObjectParserRegistry
    {
        private readonly List<IDlt698ObjectParser> parsers = new List<IDlt698ObjectParser>
        {
            new Dlt698DateTimeParser(),
            new Dlt698CommAddressParser(),
            new Dlt698ManufacturerInfoParser(),
            new Dlt698MaintenanceParser()
        };

        /// <summary>
        /// Null when the access result is not data (01), when no parser takes the OI, or when the
        /// parser cannot read the value.
        /// </summary>
        public Dlt698ParsedObject Parse(Dlt698ApduMessage apdu, Dlt698DataValue value)
        {
            if (apdu == null || apdu.AccessResult != 0x01)
            {
                return null;
            }

            foreach (IDlt698ObjectParser parser in parsers)
            {
                if (parser.CanParse(apdu.Oad))
                {
                    return parser.Parse(apdu, value);
                }
            }

            return null;
        }
    }
}
