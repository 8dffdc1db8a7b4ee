using System;
using System.Windows.Forms;
using NorleNo.Common.Base;

using NorleNo.Common.Db.DeviceDb.Arch;
using System.Runtime.InteropServices;
namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// A mux on a fixed-function block. It reuses the parent's type tag and adds a mux index at bit
    /// 14.
    /// </summary>
    [Guid("C19B9665-90E3-43fc-B240-5D6A62F365B0")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkFFbHodMuxLocation : CyPkFFbHodLocation
    {
        /// <summary>
        /// All Live location here should be prepared to be loaded from a supplied external file.
        /// </summary>
        #region Live code - Keep current in support of external files

        /// <summary>
        /// Bit width of the field encoding the location.
        /// </summary>
        protected const int BitWidth = 6;

        /// <summary>
        /// Bit Start for FFb hod mux index
        /// </summary>
        private const int HodMuxIdxStartBit = 14;

        private byte m_muxIdx;



        /// <summary>
        /// This is the main constructor for ffb hod mux location
        /// </summary>
        /// <param name="chipId"></param>
        /// <param name="blkType"></param>
        /// <param name="muxIdx"></param>
        public CyPkFFbHodMuxLocation(byte chipId, CyPkFFBLocation.FFBType blkType, byte muxIdx)
            : base(chipId, blkType)
        {
            m_muxIdx = muxIdx;
        }
        

        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkFFbHodMuxLocation(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Location.
        /// </summary>
        public override string LocationForName
        {
            // This adds text after the parent's closing "]", giving for example
            // "...[FFB_HOD(x)](HOD_MUX=2)]".
            get { return base.LocationForName + "(HOD_MUX=" + m_muxIdx + ")]"; }
        }

        public override string LocationForCtl
        {
            get
            {
                // Like its parent, this has no control-file form.
                return string.Empty;
            }
        }

        /// <summary>
        /// Get the hod mux index.
        /// </summary>
        public byte HodMuxIdx
        {
            get { return m_muxIdx; }
        }

        /// <summary>
        /// Base overrides to bring in the local location.
        /// </summary>
        /// <returns></returns>
        public override long GetLocationAsLong()
        {
            // Mux index 2 adds 0x8000. An index of 64 or more reaches bit 20, where it overlaps
            // the block type bits.
            return (base.GetLocationAsLong() |
                    ((long)m_muxIdx << HodMuxIdxStartBit));
        }

        public override int CompareTo(CyLocation other)
        {
            int retVal = base.CompareTo(other);
            if (retVal == 0)
            {
                CyPkFFbHodMuxLocation loc = other as CyPkFFbHodMuxLocation;
                // The byte CompareTo may return any sign-correct value, not only -1, 0 or 1.
                return HodMuxIdx.CompareTo(loc.HodMuxIdx);
            }
            else
            {
                return retVal;
            }

        }

        #endregion
        
    }
}
