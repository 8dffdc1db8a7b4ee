/*
 * Gives a CR type tag to a UDB row and column and adds no field, so the packed long, display
 * strings and comparison are the UDB ones.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [Guid("1980BA68-E777-4977-970D-A5ACB4C33921")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkCRLocation : CyPkUdbLocation
    {
        public CyPkCRLocation(byte chipId, byte rowId, byte colId)
            : base(chipId, rowId, colId)
        {
            // Must come after the base constructor, which sets UDB_LOCTYPE; a copy from a parent
            // location also goes through here, so it is CR whatever the parent was.
            m_type = LocationType.CR_LOCTYPE;
        }

        public CyPkCRLocation(CyPkUdbLocation parentLoc)
            : this(parentLoc.ChipId, parentLoc.RowId, parentLoc.ColId)
        {

        }

        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkCRLocation(CyArchiver ar)
            : base(ar)
        {
        }
    }
}
