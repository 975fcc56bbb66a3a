namespace App.Tiers
{
    /// <summary>
    /// One row of a session's display: the item behind it and its three columns of text.
    /// </summary>
    internal sealed class ItemDetails
    {
        public object Content { get; set; }
        public string Label { get; set; }
        public string Hint { get; set; }
        public string Tooltip { get; set; }
    }
}
