using System.Collections.Generic;
using MelsaVo.Core.Models;
using MelsaVo.Core.Services;

namespace App.Tiers
{
    /// <summary>
    /// Counts how often each entry of the loaded template has answered a request. Record runs on
    /// the simulator's thread while the window reads the counts, hence the lock.
    /// </summary>
    internal sealed class EntryHitCounter
    {
        private readonly object _lock = new object();

        /// <summary>
        /// Keyed by reference: entries are matched as the same objects the database hands out.
        /// </summary>
        private readonly Dictionary<MeterResponseEntry, int> _hitCounts =
            new Dictionary<MeterResponseEntry, int>();

        /// <summary>
        /// Starts over with a count of zero for each entry.
        /// </summary>
        internal void LoadEntries(IEnumerable<MeterResponseEntry> entries)
        {
            lock (_lock)
            {
                _hitCounts.Clear();

                foreach (var entry in entries)
                {
                    _hitCounts[entry] = 0;
                }
            }
        }

        /// <summary>
        /// Adds one to the matched entry's count; unmatched transactions and entries of an earlier
        /// load count nowhere.
        /// </summary>
        internal void Record(MeterTransaction transaction)
        {
            lock (_lock)
            {
                if (transaction.MatchedEntry != null &&
                    _hitCounts.ContainsKey(transaction.MatchedEntry))
                {
                    _hitCounts[transaction.MatchedEntry]++;
                }
            }
        }

        internal int GetHitCount(MeterResponseEntry entry)
        {
            lock (_lock)
            {
                return entry != null && _hitCounts.TryGetValue(entry, out int count) ? count : 0;
            }
        }
    }
}
