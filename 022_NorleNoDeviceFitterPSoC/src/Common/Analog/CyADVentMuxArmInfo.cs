using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    // The intent here is that there is one path definition for the arm of a mux.  One way
    // to define that is do so within the net from the guts of the mux to the point of
    // interest.  This might be the root of the mux (for a mux within a net),
    // or the mouth of the mux (for a mux within a mux).
    //
    // In addition to the main body of the path, there are outer and inner switches and
    // a net name.
    [CyTypeMapper]
    [Guid("7E5D1F60-A1BB-4c05-A018-7A08A39B1072")]
    [CySerializable]
    class CyADVentMuxArmInfo
    {
        internal CyADVentMuxArmInfo(CyADVentMuxArmInfo src, IEnumerable<CyADVentName> route)
        {
            m_netName      = src.m_netName;
            m_outerSwitch  = src.m_outerSwitch;
            m_innerSwitch  = src.m_innerSwitch;
            // Copies the route, so the arm does not share the caller's vector.
            m_pathUsed     = new CyVector<CyADVentName>(route);
        }

        internal CyADVentMuxArmInfo(string netName, string outerSwitch, string innerSwitch)
        {
            m_netName      = netName;
            m_outerSwitch  = outerSwitch;
            m_innerSwitch  = innerSwitch;
            m_pathUsed     = new CyVector<CyADVentName>();
        }

        protected CyADVentMuxArmInfo(CyArchiver ar)
        {
            CyDebug.SuppressUnused(ar);
        }

        /// <summary>
        /// Paths are compared by name only, so a switch and a wire with the same name count as the
        /// same path member.
        /// </summary>
        public bool IsOnPath(string name)
        {
            if (CyADVentName.IsOpen(name))
            {
                return true;
            }
            for (int ii = 0; ii < m_pathUsed.Count; ++ii)
            {
                if (m_pathUsed[ii].Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        public string NetName         { get { return m_netName; } }
        public string OuterSwitch     { get { return m_outerSwitch; } }
        public string InnerSwitch     { get { return m_innerSwitch; } }
        public IEnumerable<CyADVentName> PathUsed  { get { return m_pathUsed; } }

        internal void AddToPath(CyADVentName advName)
        {
            m_pathUsed.Add(advName);
        }

        /// <summary>
        /// Takes a copy, so later changes to newRoute do not affect this arm.
        /// </summary>
        public void ReRoute(CyVector<CyADVentName> newRoute)
        {
            m_pathUsed = new CyVector<CyADVentName>(newRoute);
        }

        public void Print(System.IO.TextWriter dst, int armId, string prefix)
        {
            // Doubled braces are literal braces in the format string.
            dst.WriteLine("{0}Arm: {1} {{", prefix, armId);
            dst.WriteLine("{0}  Net:   {1}", prefix, this.NetName);
            dst.WriteLine("{0}  Outer: {1}", prefix, this.OuterSwitch);
            dst.WriteLine("{0}  Inner: {1}", prefix, this.InnerSwitch);
            dst.WriteLine("{0}  Path {{", prefix);
            foreach (var item in this.PathUsed)
            {
                dst.WriteLine("{0}    {1}", prefix, item.Name);
            }
            dst.WriteLine("{0}  }}", prefix);
            dst.WriteLine("{0}}}", prefix);
        }

        private string m_netName;
        private string m_outerSwitch;
        private string m_innerSwitch;
        private CyVector<CyADVentName> m_pathUsed;
    }
}
