namespace MelsaVo.Business.Application.Communication
{
    public class CommunicationResult
    {
        public bool Success { get; set; }

        /// <summary>
        /// Why the send failed; null on success.
        /// </summary>
        public string Error { get; set; }
    }
}
