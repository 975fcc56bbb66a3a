using System;

namespace App.Tiers
{
    /// <summary>
    /// One line of a session's log: what happened, the request and reply text, and how to show it.
    /// </summary>
    internal sealed class LogEntry
    {
        public DateTime Timestamp { get; set; }
        public string Title { get; set; }
        public string Request { get; set; }
        public string Response { get; set; }
        public string Description { get; set; }
        public bool IsSuccess { get; set; }
        public bool IsFailure { get; set; }
        public object Tag { get; set; }
    }
}
