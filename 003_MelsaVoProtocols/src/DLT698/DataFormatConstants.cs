namespace MelsaVo.Protocols.DLT698
{
    /// <summary>
    /// Hex pieces of the DL/T 698.45 APDUs that <see cref="DLT698ApduBuilder"/> joins, A-XDR tags,
    /// separators and number formats.
    /// </summary>
    public static class DataFormatConstants
    {
        public const string DataSeparator = " ";
        public const string AttributeSeparator = " ";
        public const string EmptyString = "";
        public const string MeterPointSeparator = ",";
        public const string TwoDigitFormat = "X2";
        public const string HexFormat = "X2";
        public const string FourDigitFormat = "X4";
        public const string EightDigitFormat = "X8";

        // A-XDR tags, and whole items where a value is fixed.
        public const string DataNull = "00 ";
        public const string DoubleLongUnsignedTag = "06 ";
        public const string DataFalse = "03 00 ";
        public const string BooleanFalse = "03 00 ";
        public const string BooleanTrue = "03 01 ";
        public const string OctetStringTag = "09 ";
        public const string OctetStringEmpty = "09 00 ";

        /// <summary>Octet-string tag and the long length form with two length bytes.</summary>
        public const string TwoByteLengthTag = "09 82 ";
        public const string Integer = "0F ";
        public const string LongIntegerTag = "10 ";
        public const string LongUnsignedTag = "12 ";
        public const string EnumTag = "16 ";

        /// <summary>The heartbeat value for 255 and above (all bits set), after its tag.</summary>
        public const string HeartbeatOffline = "FF";

        /// <summary>Structure of the ten file fields of an upload request.</summary>
        public const string SequenceTag = " 02 0A ";

        /// <summary>Second field of a method 14 upload: unsigned, one request machine.</summary>
        public const string RequestMachineCount = "11 01 ";

        // APDU heads (PIID 00) and whole APDUs.
        /// <summary>ACTION-Request-Normal; the OMD and its data follow.</summary>
        public const string FileAttributePrefix = "07 01 00 ";

        /// <summary>ACTION-Request-Normal of F001 method 8 (write file): structure {block number, block data}.</summary>
        public const string FileMethodSinglePrefix = "07 01 00 F0 01 08 00 02 02 ";

        /// <summary>SET-Request-Normal of 4380 attribute 2: structure of the eight maintenance fields.</summary>
        public const string SetMaintenancePrefix = "06 01 00 43 80 02 00 02 08 ";

        /// <summary>GET-Request-Normal of F001 attribute 4, the transfer block status bits.</summary>
        public const string GetFileListApdu = "05 01 00 F0 01 04 00 00";

        /// <summary>ACTION-Request-Normal of F001 method 17 (reset update parameters), data null.</summary>
        public const string ResetUpdateParamsApdu = "07 01 00 F0 01 11 00 00 00";

        /// <summary>Last byte of a request: no time tag.</summary>
        public const string PiidAcdByte = "00";

        /// <summary>Parameter key of a caller's own APDU hex.</summary>
        public const string ApduProperty = "apdu";

        // MaintenanceUseCase's eight keys, in the order it writes them.
        public const string AutoMergeParam = "采集使能";
        public const string AutoRestartParam = "自适应拨码使能";
        public const string ReconnectFlagParam = "库外环境状态";
        public const string SupportPackedParam = "日志保存状态";
        public const string TimeoutParam = "本地读取表计周期";
        public const string HeartbeatParam = "日志等级";
        public const string CompressParam = "日志端口";
        public const string DelayParam = "拨码开关按位值";
    }
}
