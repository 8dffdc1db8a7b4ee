/*
 * Holds a serializable analog net: a name and the ordered vector of router nodes forming its
 * static route.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    [CyTypeMapper]
    [DebuggerDisplay("{Name}")]
    [CySerializable]
    [Guid("81F3A551-560F-4608-9167-735E3A5CDF65")]
    internal class CyPkADVNet
    {
        private readonly string m_name;
        public CyVector<CyPkADVNode> StaticRoute { get; private set; }

        /// <summary>
        /// The archive constructor ignores its argument and sets neither the name nor the route.
        /// </summary>
        protected CyPkADVNet(CyArchiver ar)
        {
            CyDebug.SuppressUnused(ar);
        }

        public CyPkADVNet(string name, CyVector<CyPkADVNode> staticRoute)
        {
            m_name = name;
            StaticRoute = staticRoute;
        }

        public string Name { get { return m_name; } }
    }
}
