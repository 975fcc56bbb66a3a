/*
 * Pairs the decoded server address with the single client address byte that the frame parser reads
 * right after it.
 */
namespace MelsaVo.Protocols.DLT698.Model
{
    /// <summary>
    /// DLT 698 地址域。
    /// </summary>
    public sealed class Dlt698AddressField
    {
        public Dlt698ServerAddress ServerAddress { get; set; }

        public byte ClientAddress { get; set; }
    }
}
