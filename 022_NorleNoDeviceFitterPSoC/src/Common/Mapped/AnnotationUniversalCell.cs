/*
 * Defines an annotation cell with one multi-bit bidirectional analog port whose width comes from
 * the design name "width". The cell stores the component name, ports name and bit count given at
 * construction. SetConnect and GetConnect address individual bits of that port by offset, and
 * GetConnect is bounded by the stored Width.
 */
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CySerializable(Version = 1), CyTypeMapper(), Guid("11910778-EC84-48f8-A8D7-C8C256CF2B2C")]
    class CyPkCompDefAnnotationUniversalCell : CyCompDef
    {
        public const string RawName = "annotationuniversalcell";
        /// <summary>
        /// Name of the single terminal, also used as the port def name below.
        /// </summary>
        public const string TerminalName = "connect";

        public readonly CyPortDef Connect;

        protected CyPkCompDefAnnotationUniversalCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkCompDefAnnotationUniversalCell(DralaLix d)
            : base(d, RawName)
        {
            // Make a port
            CyName widthName = new CyName(d.NameMgr.FindName("width"));
            // The port is sized by the named parameter found through the design's name manager
            // rather than by a fixed count.
            Connect = AddPortDef(TerminalName, CyDirection.INOUT, (string)widthName, -1, CySignalType.ANALOG);
        }
    }

    [CySerializable(Version = 1), CyTypeMapper(), Guid("F7320D30-AF97-461b-AD21-1C32A5659213")]
    class CyPkAnnotationUniversalCell : CyPkCell
    {
        /// <summary>
        /// Stays zero until the design constructor sets it, and while it is zero GetConnect returns
        /// null for every offset.
        /// </summary>
        private int m_width = 0;
        private string m_compName = string.Empty;
        private string m_portsName = string.Empty;


        protected CyPkAnnotationUniversalCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkAnnotationUniversalCell(DralaLix design, CyName name, string compName, string portsName, int width)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefAnnotationUniversalCell.RawName), name)
        {
            m_compName = compName;
            m_portsName = portsName;
            m_width = width;
        }

        #region Helpers

        public CyPkCompDefAnnotationUniversalCell MyCompDef { get { return (CyPkCompDefAnnotationUniversalCell)this.CompDef; } }

        public string CompName { get { return m_compName; } }

        public string PortsName { get { return m_portsName; } }

        public int Width { get { return m_width; } }

        public void SetConnect(CySignal sig, int off)
        {
            // Negative offsets are silently ignored; any other offset is passed on as is.
            if (0 <= off)
            {
                SetSignal(sig, MyCompDef.Connect, off);
            }
        }

        public CySignal GetConnect(int off)
        {
            // Example: with Width 4, offsets 0 to 3 read the port bit, while 4 or -1 return null.
            if (0 <= off && off < this.Width)
            {
                return GetSignal(MyCompDef.Connect, off);
            }

            return null;
        }
        #endregion
    }
}
