namespace MelsaVo.Protocols.DLT698.Catalog
{
    /// <summary>
    /// 属性条目
    /// </summary>
    public sealed class Dlt698AttributeEntry
    {
        /// <summary>
        /// Attribute number, one byte, so 0 to 255.
        /// </summary>
        public byte Id { get; set; }
        public string Name { get; set; }
        public bool ReadOnly { get; set; }
        public Dlt698TypeSpec Type { get; set; }
    }
}
