namespace MelsaVo.Business.Application.Communication
{
    /// <summary>
    /// Sends DL/T 698 APDUs to a device and waits for its answering frame.
    /// </summary>
    public interface IDlt698CommunicationService
    {
        /// <summary>
        /// Drops every byte received so far.
        /// </summary>
        void ClearReceiveBuffer();

        /// <summary>
        /// Wraps the APDU (hex text) in a frame and sends it.
        /// </summary>
        CommunicationResult SendApdu(string apduHex);

        /// <summary>
        /// Waits up to timeoutMs for one whole, checked frame; false when none came in time.
        /// </summary>
        bool TryWaitForFrame(int timeoutMs, out ReceivedFrame frame);
    }
}
