/*
 * Labels a UDB row and column as an SC location with no extra field; encoding into a long, names,
 * ctl text and ordering are inherited.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [Guid("C4FF9C41-B97A-4132-8538-E4B01C328222")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkSCLocation : CyPkUdbLocation
    {
        public CyPkSCLocation(byte chipId, byte rowId, byte colId)
            : base(chipId, rowId, colId)
        {
            // Replaces the UDB_LOCTYPE tag that the base sets; the parent-copy constructor chains
            // here, so its result is SC no matter what the parent was.
            m_type = LocationType.SC_LOCTYPE;
        }

        public CyPkSCLocation(CyPkUdbLocation parentLoc)
            : this(parentLoc.ChipId, parentLoc.RowId, parentLoc.ColId)
        {

        }

        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkSCLocation(CyArchiver ar)
            : base(ar)
        {
        }
    }
}
