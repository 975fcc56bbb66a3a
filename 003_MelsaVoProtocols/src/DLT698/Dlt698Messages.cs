namespace MelsaVo.Protocols.DLT698
{
    /// <summary>
    /// Messages and labels of the frame parser, the TSA formatter and the byte reader.
    /// </summary>
    public static class Dlt698Messages
    {
        // Frame parser: messages, fields and expected/actual values.
        public const string Dlt698EmptyInputExpecting68 = "Empty input; expecting a frame starting with 68.";
        public const string Dlt698InputField = "Input";
        public const string Dlt698ExpectedFrameStart = "Frame start 68";
        public const string Dlt698ActualEmptyInput = "Empty input";
        public const string Dlt698FrameBytesInsufficient = "Too few bytes for a frame.";
        public const string LengthField = "Length field";
        /// <summary>
        /// Twelve bytes is the least frame: 68, two length bytes, C, a feature byte and one address
        /// byte for SA, CA, two HCS bytes, two FCS bytes and 16.
        /// </summary>
        public const string MinimumAtLeast = "Minimum: at least 12 bytes";
        public const string BytesSuffix = " bytes";
        public const string Dlt698InvalidStartCharExpecting68 = "Invalid start character; expecting 68.";
        public const string StartDelimiter = "Start delimiter";
        /// <summary>
        /// Expected values are bare hex without a prefix, matching bytes printed with
        /// Dlt698HexByteFormat.
        /// </summary>
        public const string Dlt698ExpectedStartDelimiter = "68";
        public const string Dlt698InvalidEndCharExpecting16 = "Invalid end character; expecting 16.";
        public const string EndDelimiter = "End delimiter";
        public const string Dlt698ExpectedEndDelimiter = "16";
        public const string Dlt698FrameLengthMismatch = "Frame length does not match the length field.";
        public const string Dlt698AddressFieldExceeds = "Address field exceeds the frame.";
        public const string Dlt698AddressFeatureField = "Address feature field";
        public const string Dlt698LeastFrameStructure = "Least frame structure: 68 L C SA CA HCS FCS 16";
        public const string Dlt698AtLeast12Bytes = "At least 12 bytes";
        public const string Dlt698HcsChecksumMismatch = "Header checksum (HCS) mismatch.";
        public const string HeaderChecksumField = "Header checksum (HCS)";
        public const string Dlt698FrameChecksumMismatch = "Frame checksum (FCS) mismatch.";
        public const string FrameChecksumField = "Frame checksum (FCS)";

        /// <summary>Number format of a byte.</summary>
        public const string Dlt698HexByteFormat = "X2";

        /// <summary>Number format of a two-byte checksum.</summary>
        public const string Dlt698HexWordFormat = "X4";

        // TSA formatter: {0} content length, {1} feature byte; then {0} logic address,
        // {1} address type, {2} address length.
        public const string Dlt698TsaHeaderFormat = "TSA length {0}, feature {1:X2}: ";
        public const string Dlt698TsaSemanticsFormat = "logic address {0}, {1}, address length {2}";
        public const string Dlt698EmptyTsa = "Empty TSA";
        public const string Dlt698AddressSingle = "single address";
        public const string Dlt698AddressGroup = "group address";
        public const string Dlt698AddressWildcard = "wildcard address";
        public const string Dlt698AddressUnknown = "unknown address type";
        public const string Dlt698HeaderTooShort = " (header too short)";
        public const string Dlt698AddressBytesPrefix = ", address ";
        /// <summary>
        /// {0} is the configured address length, {1} the number of address bytes actually present.
        /// </summary>
        public const string Dlt698AddressBytesTruncatedFormat = " (truncated: {0} bytes configured, {1} present)";
        public const string Dlt698TailDataPrefix = ", tail data ";
        public const string Dlt698LogicPhysical = "physical";
        public const string Dlt698LogicRelay = "relay";
        public const string Dlt698LogicExtended = "extended";
        public const string Dlt698LogicReserved = "reserved";
        public const string EmptyText = "";

        // Byte reader.
        public const string Dlt698SequentialReadBeyond = "Sequential read beyond the end of the buffer.";
    }
}
