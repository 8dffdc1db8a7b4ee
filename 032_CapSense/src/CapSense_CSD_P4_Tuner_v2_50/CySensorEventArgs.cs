/*
 * Carries one scan slot as the payload of sensor events; the parameterless constructor leaves it
 * null, and the setter lets it be replaced after construction.
 */
using System;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    /// <summary>
    /// Provides event data for all Sensor events.
    /// </summary>
    public class CySensorEventArgs : EventArgs
    {
        private CyScanSlot m_scanSlot = null;
        public CyScanSlot ScanSlot
        {
            get { return m_scanSlot; }
            set { m_scanSlot = value; }
        }
        public CySensorEventArgs()
        {}

        public CySensorEventArgs(CyScanSlot scanSlot)
        {
            this.m_scanSlot = scanSlot;
        }
    }
}
