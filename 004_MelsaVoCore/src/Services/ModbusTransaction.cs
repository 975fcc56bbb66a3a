using System;

namespace MelsaVo.Core.Services
{
    /// <summary>
    /// Modbus RTU 事务记录
    /// </summary>
    public sealed class ModbusTransaction
    {
        /// <summary>
        /// Holds one request/response pair, with both the raw bytes and their hex text.
        /// </summary>
        public DateTime Timestamp { get; set; }
        public byte[] RequestBytes { get; set; }
        public byte[] ResponseBytes { get; set; }
        public string RequestHex { get; set; }
        public string ResponseHex { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Set independently of RegisterFound; a reply can arrive while the register is still
        /// reported as missing.
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// true=写操作(0x06/0x10)，false=读操作(0x03/0x04)
        /// </summary>
        public bool IsWrite { get; set; }
        /// <summary>
        /// Modbus 功能码：0x03=读保持寄存器, 0x04=读输入寄存器, 0x06=写单个寄存器, 0x10=写多个寄存器
        /// </summary>
        public byte FuncCode { get; set; }
        /// <summary>
        /// 寄存器起始地址
        /// </summary>
        public ushort StartAddress { get; set; }
        /// <summary>
        /// 寄存器数量（写功能码固定为1）
        /// </summary>
        public ushort Quantity { get; set; }
        /// <summary>
        /// 寄存器是否存在（基于返回码判断）
        /// </summary>
        public bool RegisterFound { get; set; } = true;
    }
}
