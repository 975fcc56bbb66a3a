namespace App.Tiers
{
    /// <summary>
    /// One request of a script that a standard source sends in turn.
    /// </summary>
    internal sealed class ScriptFrame
    {
        public string RequestHex { get; set; }
        public string Description { get; set; }
    }
}
