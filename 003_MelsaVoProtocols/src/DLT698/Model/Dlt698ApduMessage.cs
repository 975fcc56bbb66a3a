/*
 * Holds what the APDU parser extracts. For service codes other than 0x85, only RawApdu,
 * ServiceCode and ServiceType are set.
 */
namespace MelsaVo.Protocols.DLT698.Model
{
    /// <summary>
    /// DL/T 698 APDU。
    /// </summary>
    public sealed class Dlt698ApduMessage
    {
        public byte[] RawApdu { get; set; }

        public Dlt698ServiceType ServiceType { get; set; }

        public byte ServiceCode { get; set; }

        public byte Piid { get; set; }

        public byte[] OadBytes { get; set; }

        /// <summary>
        /// Holds only the first two OAD bytes, read high byte first.
        /// </summary>
        public ushort Oad { get; set; }

        public byte AccessResult { get; set; }

        public byte[] DataRegion { get; set; }
    }
}
