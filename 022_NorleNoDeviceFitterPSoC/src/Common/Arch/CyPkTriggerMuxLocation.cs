/*
 * Identifies a trigger mux output on a chip by chip id, a one-byte group id and a one-byte output
 * id. Names, controller strings, the packed long and the ordering all build on the chip-level base
 * result, with group ranked before output.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [Guid("5AF11981-899B-47F0-A0C8-39FE2C7C2669")]
    [DebuggerDisplay("{LocationForName}")]
    [CySerializable]
    [CyTypeMapper]
    class CyPkTriggerMuxLocation : CyPkChipLocation
    {
        #region Construction
        #region Basic
        public CyPkTriggerMuxLocation(byte chipId, byte groupId, byte outId)
            : base(chipId)
        {
            m_type = LocationType.TRMUX_LOCTYPE;
            m_groupId = groupId;
            m_outId = outId;
        }
        #endregion
        #endregion

        #region Serialization
        protected CyPkTriggerMuxLocation(CyArchiver ar) : base(ar) { }
        #endregion

        #region Properties
        private byte m_groupId;
        public int GroupId { get { return m_groupId; } }

        private byte m_outId;
        public int OutputId { get { return m_outId; } }
        #endregion

        #region To String Members
        public override string LocationForName
        {
            get { return string.Format("{0}[{1}]", base.LocationForName, LocationForCtl); }
        }
        public override string LocationForCtl
        {
            // For group 3 and output 5 this gives "TRMUX(3,5)", which LocationForName appends in
            // brackets after the base name.
            get { return string.Format("TRMUX({0},{1})", GroupId, OutputId); }
        }

        #endregion // To String Members

        #region Controller Interface Members
        public override long GetLocationAsLong()
        {
            // The group id goes to bit 20 and the output id to bit 12, so group 3 and output 5
            // give 3145728 + 20480 = 3166208, which is OR'd onto the base value. Because the
            // output id is a byte, its bits stay within 12 to 19, below the group field.
            return base.GetLocationAsLong() |
                ((long)(GroupId) << GroupIdStartBit) |
                ((long)(OutputId) << StartBit);
        }
        #endregion // Controller Interface Members

        #region CyLocation Override
        public override int CompareTo(CyLocation other)
        {
            int diff = base.CompareTo(other);
            if (diff == 0)
            {
                // A base tie is taken to mean other is a CyPkTriggerMuxLocation, since a null here
                // would throw. The group decides first, and the output breaks any remaining tie.
                CyPkTriggerMuxLocation otherLoc = other as CyPkTriggerMuxLocation;
                diff = GroupId.CompareTo(otherLoc.GroupId);
                if (diff == 0)
                {
                    diff = OutputId.CompareTo(otherLoc.OutputId);
                }
            }
            return diff;
        }
        #endregion // CyLocation
        private const int BitWidth = 16;
        protected const int StartBit = 12;
        private const int FIELD_WIDTH = 8;
        private const int GroupIdStartBit = 20;
        private const int OutputIdStartBit = 12;
    } // class CyPkTriggerMuxLocation
} // namespace NorleNo.Device.FitterPSoC.Common.Arch
