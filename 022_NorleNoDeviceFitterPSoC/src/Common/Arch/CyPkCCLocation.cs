/*
 * Tags a UDB row and column as a CC location and adds no field, so packing, names, ctl text and
 * ordering all come from the inherited UDB code.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [Guid("EE6D7184-2C59-4205-AB18-229EA87A9DFF")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkCCLocation : CyPkUdbLocation
    {
        public CyPkCCLocation(byte chipId, byte rowId, byte colId)
            : base(chipId, rowId, colId)
        {
            // Runs after the base constructor and replaces the UDB_LOCTYPE tag it set; the
            // parent-copy constructor below also ends here.
            m_type = LocationType.CC_LOCTYPE;
        }

        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkCCLocation(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkCCLocation(CyPkUdbLocation parentLoc)
            : this(parentLoc.ChipId, parentLoc.RowId, parentLoc.ColId)
        {

        }
    }
}
