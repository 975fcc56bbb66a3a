namespace MelsaVo.Core.Models
{
    /// <summary>
    /// Serial line settings; parity and stop bits are text, as ExternalDeviceManager parses them.
    /// </summary>
    public sealed class SerialPortConfig
    {
        public string PortName { get; set; } = string.Empty;
        public int BaudRate { get; set; } = 9600;
        public int DataBits { get; set; } = 8;
        public string Parity { get; set; } = "Even";
        public string StopBits { get; set; } = "1";
        /// <summary>
        /// Read and write timeout in milliseconds.
        /// </summary>
        public int Timeout { get; set; } = 1000;
    }
}
