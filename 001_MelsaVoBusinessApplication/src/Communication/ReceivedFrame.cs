namespace MelsaVo.Business.Application.Communication
{
    public class ReceivedFrame
    {
        /// <summary>
        /// One whole frame, from 68H through 16H.
        /// </summary>
        public byte[] Frame { get; set; }
    }
}
