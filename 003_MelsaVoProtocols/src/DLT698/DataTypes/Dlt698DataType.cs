namespace MelsaVo.Protocols.DLT698.DataTypes;

/// <summary>
/// Data type names with implicit values counted from 0, so Unknown is the default.
/// </summary>
public enum Dlt698DataType
{
    /// <summary>
    /// Values follow declaration order, so inserting a member renumbers every later one.
    /// </summary>
    Unknown, Null, Array, Bool, BitString,
    DoubleLong, OctetString, VisibleString, Utf8String,
    Structure, Integer, Long, DateTimeS, DateTime, Date, Time,
    Unsigned, LongUnsigned, DoubleLongUnsigned, Long64, Long64Unsigned,
    Enum, Float32, Float64,
    Oi, Oad, Road, Omd, Ti, Tsa, Mac, Rn, Region, ScalerUnit,
    Rsd, Csd, Ms, Sid, SidMac, ComDcb, Rcsd
}
