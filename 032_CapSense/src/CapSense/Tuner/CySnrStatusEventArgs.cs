/*
 * Carries the single status value that CySnr reports through StatusChanged.
 */
using System;

namespace CapSense.Tuner
{
    public class CySnrStatusEventArgs : EventArgs
    {
        public CyESnrStatus Status { get; private set; }

        public CySnrStatusEventArgs(CyESnrStatus status)
        {
            this.Status = status;
        }
    }
}
