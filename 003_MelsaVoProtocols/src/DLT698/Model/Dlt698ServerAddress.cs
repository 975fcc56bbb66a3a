/*
 * Describes the server address decoded from the address feature byte. When the logic address is 2,
 * AddressLength excludes the extended logic byte, and AddressBytes holds the address in reversed
 * wire order.
 */
namespace MelsaVo.Protocols.DLT698.Model
{
    /// <summary>
    /// DLT 698 服务器地址。
    /// </summary>
    public sealed class Dlt698ServerAddress
    {
        public byte FeatureRaw { get; set; }

        public int AddressLength { get; set; }

        public int LogicAddress { get; set; }

        public int AddressType { get; set; }

        public byte? ExtendedLogicAddress { get; set; }

        public byte[] AddressBytes { get; set; }

        public string AddressHex { get; set; }
    }
}
