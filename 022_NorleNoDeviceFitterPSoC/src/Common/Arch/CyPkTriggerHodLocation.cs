/*
 * Identifies a trigger hod on a chip by chip id plus a one-byte hod id, and gives it a display
 * name, a controller string, a packed numeric form and an ordering. Each override extends the
 * chip-level result from the base class with the hod id.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Common.Db.DeviceDb.Arch;
using System;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [Guid("AD8DA7DB-3DB9-491C-A666-172E2CA9838D")]
    [CyTypeMapper]
    [CySerializable]
    [DebuggerDisplay("{LocationForName}")]
    class CyPkTriggerHodLocation : CyPkChipLocation
    {
        #region Constructors
        public CyPkTriggerHodLocation(byte chipId, byte hodId)
            : base(chipId)
        {
            m_type = LocationType.TRHOD_LOCTYPE;
            m_hodId = hodId;
        }
        #endregion

        #region Serialization
        protected CyPkTriggerHodLocation(CyArchiver ar) : base(ar) { }
        #endregion

        #region Properties
        private byte m_hodId;
        public int HodId { get { return m_hodId; } }
        #endregion

        #region To String Members
        public override string LocationForName
        {
            // Appends the controller form in brackets to the base name, so hod id 2 adds
            // "[TRHOD(2)]".
            get { return string.Format("{0}[{1}]", base.LocationForName, LocationForCtl); }
        }
        public override string LocationForCtl
        {
            get { return string.Format("TRHOD({0})", HodId); }
        }
        #endregion

        #region Controller Interface Members
        public override long GetLocationAsLong()
        {
            // The hod id is shifted to bit 8 and OR'd in, so hod id 2 adds 512; any base bits from
            // 8 upward would merge with it.
            return base.GetLocationAsLong() |
                ((long)HodId << StartBit);
        }
        #endregion // Controller Interface Members

        #region CyLocation Override
        public override int CompareTo(CyLocation other)
        {
            int diff = base.CompareTo(other);
            if (diff == 0)
            {
                CyPkTriggerHodLocation otherLoc = other as CyPkTriggerHodLocation;
                // This is only reached on a base tie, and other must then be a
                // CyPkTriggerHodLocation, since a null from the as-cast throws here.
                diff = HodId.CompareTo(otherLoc.HodId);
            }
            return diff;
        }
        #endregion // CyLocation

        private const int BitWidth = 20;
        protected const int StartBit = 8;
        private const int IdStartBit = 8;
    } // class CyPkTriggerHodLocation
} // namespace NorleNo.Device.FitterPSoC.Common.Arch
