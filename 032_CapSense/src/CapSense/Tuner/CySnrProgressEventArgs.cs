/*
 * Carries one progress report from CySnr: which buffer the sample joined, the raw count itself,
 * and the integer percentage of the target collected so far.
 */
using System;

namespace CapSense.Tuner
{
    public class CySnrProgressEventArgs : EventArgs
    {
        public CyESnrRawCountType Type { get; private set; }

        public ushort RawCount { get; private set; }

        public int Progress { get; private set; }

        public CySnrProgressEventArgs(CyESnrRawCountType type, ushort rawCount, int progress)
        {
            this.Type = type;
            this.RawCount = rawCount;
            this.Progress = progress;
        }
    }
}
