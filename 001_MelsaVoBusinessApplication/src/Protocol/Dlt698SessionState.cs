/*
 * Holds mutable per-session settings and a rolling frame sequence number, guarded by one private
 * lock so they can be shared across threads. Null strings are normalised to empty, and the
 * sequence counter wraps from 255 back to 1, never handing out 0.
 */
namespace MelsaVo.Business.Application.Protocol
{
    public sealed class Dlt698SessionState
    {
        /// <summary>
        /// Single lock for every field. Each accessor holds it for one read or one write only, so a
        /// read followed by a write from outside is not atomic as a pair.
        /// </summary>
        private readonly object syncRoot = new object();
        private string serverAddress = string.Empty;
        private string stationRole = string.Empty;
        private byte frameSequence;
        /// <summary>
        /// Defaults until a caller sets them: time tag index 6 and preamble enabled.
        /// </summary>
        private int timeTagIndex = 6;
        private bool addPreamble = true;

        public string ServerAddress
        {
            get
            {
                lock (syncRoot)
                {
                    return serverAddress;
                }
            }
            set
            {
                lock (syncRoot)
                {
                    // Null is stored as an empty string, so the getter never returns null;
                    // StationRole does the same.
                    serverAddress = value ?? string.Empty;
                }
            }
        }

        public string StationRole
        {
            get
            {
                lock (syncRoot)
                {
                    return stationRole;
                }
            }
            set
            {
                lock (syncRoot)
                {
                    stationRole = value ?? string.Empty;
                }
            }
        }

        public int TimeTagIndex
        {
            get
            {
                lock (syncRoot)
                {
                    return timeTagIndex;
                }
            }
            set
            {
                lock (syncRoot)
                {
                    timeTagIndex = value;
                }
            }
        }

        public bool AddPreamble
        {
            get
            {
                lock (syncRoot)
                {
                    return addPreamble;
                }
            }
            set
            {
                lock (syncRoot)
                {
                    addPreamble = value;
                }
            }
        }

        /// <summary>
        /// Increments under the lock and skips 0 on wrap: after 255 the byte overflows to 0 and is
        /// then set to 1. Values handed out therefore run 1..255, and the first call after
        /// construction or ResetFrameSequence returns 1.
        /// </summary>
        public byte GetNextFrameSequence()
        {
            lock (syncRoot)
            {
                frameSequence++;
                if (frameSequence == 0)
                {
                    frameSequence = 0x01;
                }

                return frameSequence;
            }
        }

        /// <summary>
        /// Puts the counter back to 0 so the next GetNextFrameSequence call yields 1.
        /// </summary>
        public void ResetFrameSequence()
        {
            lock (syncRoot)
            {
                frameSequence = 0;
            }
        }
    }
}
