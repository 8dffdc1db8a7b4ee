/*
 * Holds one named net of the device view, with a single source shape and any number of sink
 * shapes, which the element shapes fill in as they gather nets.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.GdeGfxlib;
using System.Collections.ObjectModel;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    [System.Diagnostics.DebuggerDisplay("{Name} Sinks={m_sinks.Count}")]
    internal class CyNetInfo
    {
        public readonly String Name;
        private List<CyShape> m_sinks;
        private CyShape m_source;
        public CyShape Source
        {
            get { return m_source; }
            set { m_source = value; }
        }
        public ReadOnlyCollection<CyShape> Sinks
        {
            // Each call wraps the live list, so sinks added later still show up, but callers
            // cannot add through it.
            get { return new ReadOnlyCollection<CyShape>(m_sinks); }
        }

        public CyNetInfo(String name) : this (name, null)
        { }

        public CyNetInfo(String name, CyShape source, params CyShape[] sinks)
        {
            Name = name;
            m_source = source;
            m_sinks = new List<CyShape>();
            foreach (CyShape sink in sinks)
                m_sinks.Add(sink);
        }

        public void AddSink(CyShape sink)
        {
            // Neither null nor duplicates are checked, so the same shape can be listed twice.
            m_sinks.Add(sink);
        }
    }
}
