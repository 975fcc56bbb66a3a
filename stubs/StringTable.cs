// Stand-in for the program's hidden string table (Resources.StringTable), which is not in this
// source. Every member returns a placeholder that names it; only the two values that the code
// itself fixes as syntax are real.
namespace Resources
{
    internal static class StringTable
    {
        /// <summary>Byte separator that MeterSimulatorService.ParseHex strips again and MeterResponseDatabase joins with.</summary>
        internal static string EncodedString049() => " ";
        internal static string EncodedString106() => "EncodedString106";
        internal static string EncodedString107() => "EncodedString107";
        internal static string EncodedString108() => "EncodedString108";
        internal static string EncodedString109() => "EncodedString109";
        internal static string EncodedString110() => "EncodedString110";
        /// <summary>What MeterSimulatorService.ParseHex replaces the separator with.</summary>
        internal static string EncodedString111() => "";
        internal static string EncodedString112() => "EncodedString112";
        internal static string EncodedString113() => "EncodedString113";
        internal static string EncodedString114() => "EncodedString114";
        internal static string EncodedString115() => "EncodedString115";
        internal static string EncodedString117() => "EncodedString117";
        internal static string EncodedString118() => "EncodedString118";
        internal static string EncodedString119() => "EncodedString119";
        internal static string EncodedString120() => "EncodedString120";
        internal static string EncodedString121() => "EncodedString121";
        internal static string EncodedString122() => "EncodedString122";
        internal static string EncodedString189() => "EncodedString189";
        internal static string EncodedString191() => "EncodedString191";
        internal static string EncodedString193() => "EncodedString193";
        internal static string EncodedString196() => "EncodedString196";
        internal static string EncodedString199() => "EncodedString199";
        internal static string EncodedString201() => "EncodedString201";
        internal static string EncodedString203() => "EncodedString203";
        internal static string EncodedString205() => "EncodedString205";
        internal static string EncodedString207() => "EncodedString207";
        internal static string EncodedString209() => "EncodedString209";
        internal static string EncodedString211() => "EncodedString211";
        internal static string EncodedString213() => "EncodedString213";
        internal static string EncodedString215() => "EncodedString215";
        internal static string EncodedString217() => "EncodedString217";
        internal static string EncodedString220() => "EncodedString220";
        internal static string EncodedString223() => "EncodedString223";
        internal static string EncodedString225() => "EncodedString225";
        internal static string EncodedString228() => "EncodedString228";
        internal static string EncodedString230() => "EncodedString230";
        internal static string EncodedString232() => "EncodedString232";
        internal static string EncodedString235() => "EncodedString235";
        internal static string EncodedString237() => "EncodedString237";
        internal static string EncodedString239() => "EncodedString239";
        internal static string EncodedString241() => "EncodedString241";
        internal static string EncodedString243() => "EncodedString243";
    }
}
