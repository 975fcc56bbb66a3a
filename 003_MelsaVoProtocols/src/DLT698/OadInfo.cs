namespace MelsaVo.Protocols.DLT698
{
    /// <summary>
    /// OAD数据标识
    /// </summary>
    public class OadInfo
    {
        public ushort Oi { get; set; }
        public byte Ai { get; set; }
        public byte Ac { get; set; }
        public byte Index { get; set; }
    }
}
