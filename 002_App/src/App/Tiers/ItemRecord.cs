using System;

namespace App.Tiers
{
    /// <summary>
    /// One line of a session's log: what happened, the request and reply text, and how to show it.
    /// </summary>
    internal sealed class ItemRecord
    {
        public DateTime Timestamp { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Url { get; set; }
        public string Category { get; set; }
        public bool IsPinned { get; set; }
        public bool IsHidden { get; set; }
        public object Tag { get; set; }
    }
}
