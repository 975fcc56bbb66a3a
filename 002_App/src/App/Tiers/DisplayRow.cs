namespace App.Tiers
{
    /// <summary>
    /// One row of a session's display: the item behind it and its three columns of text.
    /// </summary>
    internal sealed class DisplayRow
    {
        public object Content { get; set; }
        public string Label { get; set; }
        public string Value { get; set; }
        public string Description { get; set; }
    }
}
