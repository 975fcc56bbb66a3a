namespace MelsaVo.Protocols
{
    /// <summary>
    /// Represents a single data item from protocol parsing
    /// </summary>
    public class ProtocolDataItem
    {
        /// <summary>
        /// Name/label of the data item
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Protocol identifier
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Formatted value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Unit of measurement (if applicable)
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// Original data type
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// Raw bytes
        /// </summary>
        public byte[] RawBytes { get; set; }
    }
}
