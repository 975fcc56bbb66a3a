using System.Collections.Generic;
using MelsaVo.Protocols.DLT698.DataTypes;
using MelsaVo.Protocols.DLT698.Model;

namespace MelsaVo.Protocols.DLT698.Objects
{
    /// <summary>
    /// 4380 maintenance parameters: a structure of four bools and then four numbers, named by
    /// position with the keys BuildSetMaintenanceRequest reads.
    /// </summary>
    public sealed class Dlt698MaintenanceParser : IDlt698ObjectParser
    {
        /// <summary>
        /// The order must follow the item positions in the structure; reordering these keys gives
        /// values the wrong names.
        /// </summary>
        private static readonly string[] Keys =
        {
            DataFormatConstants.AutoMergeParam,
            DataFormatConstants.AutoRestartParam,
            DataFormatConstants.ReconnectFlagParam,
            DataFormatConstants.SupportPackedParam,
            DataFormatConstants.TimeoutParam,
            DataFormatConstants.HeartbeatParam,
            DataFormatConstants.CompressParam,
            DataFormatConstants.DelayParam
        };

        public bool CanParse(ushort oad)
        {
            return oad == 0x4380;
        }

        public Dlt698ParsedObject Parse(Dlt698ApduMessage apdu, Dlt698DataValue value)
        {
            // Fewer than eight items gives null. Items past the eighth are ignored.
            if (value == null || value.DataType != Dlt698DataType.Structure || value.Items.Count < Keys.Length)
            {
                return null;
            }

            Dictionary<string, object> result = new Dictionary<string, object>();
            for (int i = 0; i < Keys.Length; i++)
            {
                // Each value keeps whatever type its item was decoded to.
                result[Keys[i]] = value.Items[i].Value;
            }

            return new Dlt698ParsedObject { Value = result };
        }
    }
}
