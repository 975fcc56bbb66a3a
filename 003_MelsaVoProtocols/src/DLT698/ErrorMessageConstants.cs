namespace MelsaVo.Protocols.DLT698
{
    /// <summary>
    /// Results of the F001 status parsers.
    /// </summary>
    public static class ErrorMessageConstants
    {
        public const string ProfileEmpty = "Profile empty";
        public const string FileStatusEmpty = "File status empty";
        public const string FileStatusError = "File status error";
        public const string AllTransferSuccess = "All blocks transferred";

        /// <summary>Put before the list of missing block numbers.</summary>
        public const string MissingBlocksStatus = "Missing blocks: ";
    }
}
