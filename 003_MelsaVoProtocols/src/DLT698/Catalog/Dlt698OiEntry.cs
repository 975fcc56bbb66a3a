using System;
using System.Collections.Generic;

namespace MelsaVo.Protocols.DLT698.Catalog
{
    /// <summary>
    /// 对象标识符条目
    /// </summary>
    public sealed class Dlt698OiEntry
    {
        public ushort Oi { get; set; }
        public string Name { get; set; }
        public byte ClassId { get; set; }
        public string Category { get; set; }
        /// <summary>
        /// Attributes are keyed by attribute id, so each id can appear only once.
        /// </summary>
        public Dictionary<byte, Dlt698AttributeEntry> Attributes { get; set; }
        /// <summary>
        /// Methods and MethodNotes are keyed by method id.
        /// </summary>
        public Dictionary<byte, string> Methods { get; set; }
        public Dictionary<byte, string> MethodNotes { get; set; }
        public string Note { get; set; }
    }
}
