using System;
using System.Collections.Generic;

namespace MelsaVo.Protocols
{
    /// <summary>
    /// Represents the result of parsing protocol data
    /// </summary>
    public class ProtocolParseResult
    {
        /// <summary>
        /// Indicates if parsing was successful
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Error message if parsing failed
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// List of parsed data items
        /// </summary>
        public List<ProtocolDataItem> DataItems { get; set; }

        /// <summary>
        /// Raw data in hex string format
        /// </summary>
        public string RawDataHex { get; set; }

        /// <summary>
        /// Timestamp when data was parsed
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Success starts false, so a result counts as failed until a parser sets it.
        /// </summary>
        public ProtocolParseResult()
        {
            // Starts as an empty list rather than null, so callers can add items or enumerate it
            // at once; a failed parse still carries an empty list unless a caller sets it to null.
            DataItems = new List<ProtocolDataItem>();
            // Local time, not UTC, taken when the object is built, which may come before the
            // actual decoding; values from different machines or time zones do not compare
            // directly.
            Timestamp = DateTime.Now;
        }
    }
}
