namespace MelsaVo.Protocols.DLT698
{
    /// <summary>
    /// Heads of the data an upload request sends after its OMD: a structure holding the file
    /// fields, and for method 14 also the request machine count.
    /// </summary>
    public static class AttributeIds
    {
        public const string FileTransfer = "02 01";
        public const string FileMethod14 = "02 02";
    }
}
