namespace MelsaVo.Core.Models
{
    public enum ModbusFunctionCode : byte
    {
        /// <summary>
        /// These are the wire codes; Parse casts the function byte straight to this type.
        /// </summary>
        ReadHoldingRegisters = 0x03,
        ReadInputRegisters = 0x04,
        WriteSingleRegister = 0x06,
        WriteMultipleRegisters = 0x10
    }
}
