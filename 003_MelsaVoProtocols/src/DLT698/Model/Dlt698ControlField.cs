/*
 * Holds the raw control byte and the parts decoded from it: the function code from bits 0–2, and
 * flags from bits 3, 5, 6 and 7.
 */
namespace MelsaVo.Protocols.DLT698.Model
{
    /// <summary>
    /// DLT 698 控制域。
    /// </summary>
    public sealed class Dlt698ControlField
    {
        public byte RawValue { get; set; }

        public int FunctionCode { get; set; }

        public bool ScFlag { get; set; }

        public bool FrameFlag { get; set; }

        public bool PrmFlag { get; set; }

        public bool DirFlag { get; set; }
    }
}
