/*
 * Describes a DP location by reusing a UDB row and column unchanged; only the type tag differs,
 * and every other behavior is inherited.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [Guid("39BEC79C-3406-4abb-A2D4-953C073DFF99")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkDPLocation : CyPkUdbLocation
    {
        public CyPkDPLocation(byte chipId, byte rowId, byte colId)
            : base(chipId, rowId, colId)
        {
            // Overwrites the UDB_LOCTYPE that the base sets; a parent copy built through the
            // constructor below is DP-tagged too.
            m_type = LocationType.DP_LOCTYPE;
        }


        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkDPLocation(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkDPLocation(CyPkUdbLocation parentLoc)
            : this(parentLoc.ChipId, parentLoc.RowId, parentLoc.ColId)
        {

        }
    }
}
