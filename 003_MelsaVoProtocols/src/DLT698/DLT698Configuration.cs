using MelsaVo.Core.Utilities;

namespace MelsaVo.Protocols.DLT698
{
    /// <summary>
    /// Fixed APDUs by command name, and the OMDs of the file transfer upload.
    /// </summary>
    public static class DLT698Configuration
    {
        /// <summary>F001 method 7, start transfer.</summary>
        public const string FileTransferUpload = "F0 01 07 00";

        /// <summary>F001 method 14, start transfer with version checks.</summary>
        public const string FileTransferUploadMethod14 = "F0 01 0E 00";

        /// <summary>
        /// Returns the APDU of a named command, or null when the name has none.
        /// </summary>
        public static byte[] GetApduByCommandName(string commandName)
        {
            // 运维参数读取: GET-Request-Normal, PIID 00, OAD 4380 attribute 2, no time tag.
            return commandName == "运维参数读取" ? HexConverter.HexStringToByteArray("05 01 00 43 80 02 00 00") : null;
        }
    }
}
