namespace MelsaVo.Core.Models
{
    public enum TemplateFileStatus
    {
        /// <summary>
        /// Zero, so an unset status reads as Success.
        /// </summary>
        Success,
        IoError,
        InvalidFormat,
        Busy,
        AccessDenied
    }
}
