namespace MelsaVo.Protocols.DLT698.Objects
{
    /// <summary>
    /// What an <see cref="IDlt698ObjectParser"/> makes of one object's data.
    /// </summary>
    public sealed class Dlt698ParsedObject
    {
        public object Value { get; set; }
    }
}
