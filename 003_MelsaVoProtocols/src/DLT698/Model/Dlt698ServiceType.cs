namespace MelsaVo.Protocols.DLT698.Model
{
    public enum Dlt698ServiceType
    {
        /// <summary>
        /// The first member, so an unset value reads as Unknown.
        /// </summary>
        Unknown,
        GetResponseNormal,
        GetResponseList
    }
}
