/*
 * Event arguments carrying a CyResources instance, assigned in the constructor for handlers to
 * read.
 */
using System;

namespace CapSense_P4_v3_0
{
    public class CyResourceEventArgs : EventArgs
    {
        public CyResources Resources { get; private set; }

        public CyResourceEventArgs(CyResources resources)
        {
            this.Resources = resources;
        }
    }
}
