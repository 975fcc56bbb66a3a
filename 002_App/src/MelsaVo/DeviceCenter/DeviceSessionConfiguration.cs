namespace MelsaVo.DeviceCenter
{
    /// <summary>
    /// The settings of one device session; the window keeps a list of these between runs.
    /// </summary>
    public sealed class DeviceSessionConfiguration
    {
        public DeviceKind Kind { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The kind's name as shown to the user; it also names the serial device in its messages.
        /// </summary>
        public string KindDisplayName
        {
            get
            {
                switch (Kind)
                {
                    case DeviceKind.StandardSource:
                        return "Standard source";

                    case DeviceKind.MeterSimulator:
                        return "Meter simulator";

                    case DeviceKind.BreakerSimulator:
                        return "Breaker simulator";

                    case DeviceKind.InverterSimulator:
                        return "Inverter simulator";

                    default:
                        return Kind.ToString();
                }
            }
        }

        public string PortName { get; set; }
        public int BaudRate { get; set; } = 9600;
        public int DataBits { get; set; } = 8;
        public string Parity { get; set; } = "Even";
        public string StopBits { get; set; } = "1";
        public string TemplatePath { get; set; }
        public string Protocol { get; set; }
        public string DeviceAddress { get; set; }
        public byte SlaveAddress { get; set; }
    }
}
