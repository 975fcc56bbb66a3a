/*
 * Carries either a decoded frame or a failure report. On success, IsValid is true and the frame
 * fields are filled. On failure, only RawFrame, an empty ApduBytes and the error fields are set,
 * while Control and Address stay null.
 */
namespace MelsaVo.Protocols.DLT698.Model
{
    /// <summary>
    /// DL/T 698 帧解析结果。
    /// </summary>
    public sealed class Dlt698FrameEnvelope
    {
        public byte[] RawFrame { get; set; }

        public byte StartChar { get; set; }

        public byte EndChar { get; set; }

        public ushort LengthRaw { get; set; }

        public int LengthValue { get; set; }

        public Dlt698ControlField Control { get; set; }

        public Dlt698AddressField Address { get; set; }

        public ushort HeaderChecksum { get; set; }

        public ushort FrameChecksum { get; set; }

        public byte[] ApduBytes { get; set; }

        public bool IsValid { get; set; }

        public Dlt698ParseError Error { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Defaults to -1, the same value the parser uses for empty input, where no byte position
        /// exists.
        /// </summary>
        public int ErrorOffset { get; set; } = -1;

        public int ErrorLength { get; set; }

        public string ErrorField { get; set; }

        public string ExpectedValue { get; set; }

        public string ActualValue { get; set; }
    }
}
