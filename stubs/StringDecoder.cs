// Stand-in for the program's hidden string table (App.Strings.StringDecoder), which is not in
// this source. Every member returns a placeholder that names it; only the one value that the code
// itself fixes as syntax is real.
namespace App.Strings
{
    internal static class StringDecoder
    {
        internal static string LoadString0() => "LoadString0";
        internal static string LoadString1() => "LoadString1";
        internal static string LoadString2() => "LoadString2";
        internal static string LoadString3() => "LoadString3";
        internal static string LoadString4() => "LoadString4";
        internal static string LoadString5() => "LoadString5";
        internal static string LoadString6() => "LoadString6";
        internal static string LoadString7() => "LoadString7";
        /// <summary>Pattern TemplateLoader.LoadBreakerTemplateFiles lists the breaker folder with; it must find the starter file the same method writes.</summary>
        internal static string LoadString8() => "*";
        internal static string LoadString58() => "LoadString58";
        internal static string LoadString98() => "LoadString98";
        internal static string LoadString100() => "LoadString100";
        internal static string LoadString120() => "LoadString120";
        internal static string LoadString122() => "LoadString122";
        internal static string LoadString247() => "LoadString247";
        internal static string LoadString250() => "LoadString250";
        internal static string LoadString254() => "LoadString254";
        internal static string LoadString257() => "LoadString257";
        internal static string LoadString266() => "LoadString266";
        internal static string LoadString275() => "LoadString275";
        internal static string LoadString276() => "LoadString276";
        internal static string LoadString277() => "LoadString277";
        internal static string LoadString278() => "LoadString278";
        internal static string LoadString279() => "LoadString279";
        internal static string LoadString280() => "LoadString280";
        internal static string LoadString281() => "LoadString281";
        internal static string LoadString282() => "LoadString282";
        internal static string LoadString283() => "LoadString283";
        internal static string LoadString328() => "LoadString328";
        internal static string LoadString329() => "LoadString329";
        internal static string LoadString330() => "LoadString330";
        internal static string LoadString331() => "LoadString331";
        internal static string LoadString332() => "LoadString332";
        internal static string LoadString333() => "LoadString333";
        internal static string LoadString334() => "LoadString334";
        internal static string LoadString335() => "LoadString335";
        internal static string LoadString336() => "LoadString336";
        internal static string LoadString337() => "LoadString337";
        internal static string LoadString338() => "LoadString338";
        internal static string LoadString339() => "LoadString339";
        internal static string LoadString340() => "LoadString340";
        internal static string LoadString341() => "LoadString341";
        internal static string LoadString342() => "LoadString342";
        internal static string LoadString343() => "LoadString343";
        internal static string LoadString344() => "LoadString344";
        internal static string LoadString345() => "LoadString345";
    }
}
