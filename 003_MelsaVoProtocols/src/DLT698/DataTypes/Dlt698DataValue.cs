using System.Collections.Generic;

namespace MelsaVo.Protocols.DLT698.DataTypes
{
    /// <summary>
    /// One decoded A-XDR Data item, as <see cref="Dlt698DataParser"/> fills it.
    /// </summary>
    public sealed class Dlt698DataValue
    {
        public Dlt698DataType DataType { get; set; }

        /// <summary>
        /// The bytes from the tag (when the item has one) through the last byte used.
        /// </summary>
        public byte[] RawBytes { get; set; }

        public object Value { get; set; }

        public string DisplayText { get; set; }

        /// <summary>
        /// Bytes read for this item, its tag included.
        /// </summary>
        public int ConsumedLength { get; set; }

        /// <summary>
        /// The children of a container (array, structure, ROAD, CSD, ...), the same list as
        /// Value; null for other items.
        /// </summary>
        public List<Dlt698DataValue> Items { get; set; }
    }
}
