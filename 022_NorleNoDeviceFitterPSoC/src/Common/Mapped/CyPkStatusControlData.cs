/*
 * Serves as the shared base for status and control cells. It holds a per-bit ModeSelect array,
 * whose length is the width the subclass passes (8 for the control cells), and a ForcedOrder flag.
 * Neither value is set by the CyArchiver constructor.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CySerializable, CyTypeMapper]
    [Guid("4EC81D46-C98B-4552-9611-43BA71B8049C")]
    class CyPkStatusControlData : CyPkCell
    {
        #region Constructors

        protected CyPkStatusControlData(DralaLix design, CyCompDef cDef, CyName name, int w)
            : base(design, cDef, name)
        {
            m_md_select = new bool[w];
        }

        #endregion

        #region Public Properties

        public bool ForcedOrder
        {
            get
            {
                return this.m_force_order;
            }
            set
            {
                this.m_force_order = value;
            }
        }

        /// <summary>
        /// Returns the stored array itself; its length is fixed when the cell is constructed.
        /// </summary>
        public bool[] ModeSelect
        {
            get { return m_md_select;   }
        }
        #endregion

        protected CyPkStatusControlData(CyArchiver ar)	: base(ar) { /* await serializer loading */ }

        public bool m_force_order;

        public bool[] m_md_select;
    }
}
