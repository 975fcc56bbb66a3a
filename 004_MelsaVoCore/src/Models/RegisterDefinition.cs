namespace MelsaVo.Core.Models
{
    /// <summary>
    /// One Modbus register of a manufacturer template.
    /// </summary>
    public sealed class RegisterDefinition
    {
        public byte FuncCode { get; set; }
        public ushort Address { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public double ScaleFactor { get; set; }
        public ushort DefaultValue { get; set; }
        public bool ReadOnly { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Register that every accepted write is copied to ("FF:ddddd" or a bare address).
        /// </summary>
        public string Mirror { get; set; }
        public string ValueType { get; set; }
        public string WordOrder { get; set; }
        public int ValueRegisterCount { get; set; }

        public uint CompositeKey => MakeKey(FuncCode, Address);

        /// <summary>
        /// Function code in bits 16 and up, address in the low 16 bits.
        /// </summary>
        public static uint MakeKey(byte func, ushort address)
        {
            return ((uint)func << 16) | address;
        }
    }
}
