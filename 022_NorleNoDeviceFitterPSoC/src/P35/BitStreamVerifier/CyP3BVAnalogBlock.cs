/*
 * Checks the analog fixed-function blocks of the bitstream, with a clock block cell that is given
 * at construction and kept for the block's lifetime. ProcessBitstream takes the fixed-function
 * cell carried by a section's first carrier, and its component definition, and stores both for
 * subclasses to read through protected properties. VerifyConfig does nothing but the clock check.
 * That check returns Ok here and is virtual so subclasses can replace it. ClockSelect turns a mux
 * select value into a clock type.
 */
#region Using Directives

using NorleNo.Common.Base;

using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;

using System.Collections.Generic;
using System.Diagnostics;

#endregion

namespace NorleNo.Device.FitterPSoC.P35.BitStreamVerifier
{
    [DebuggerDisplay("Name={Name}")]
    internal class CyP3BVAnalogBlock : CyPkBVFixedFunctionBlock
    {
        #region Constructor
        public CyP3BVAnalogBlock(CyPkFFBLocation location, string name, CyP3ClockBlockCell clockCell, CyPkBVLog log)
            : base(location, name, log)
        {
            m_clockCell = clockCell;
        }
        #endregion
        
        #region CyPkBVFixedFunctionBlock Interface
        public override CyErr ProcessBitstream( CyConfigBitsSection section )
        {
            var pkFCarrier   = section.Carrier1 as CyPkFixedFunctionBlockBox;
            // The cell stays null when the carrier holds no cell, or when the carried cell is not
            // a CyPkFFBCell, because the "as" cast yields null.
            m_ffbCell       = ( pkFCarrier.IsCarryingCell) ? pkFCarrier.CarriedAsCell as CyPkFFBCell : null;     
            // The component definition is null whenever no cell was captured, so callers of
            // FfbCompDef must check for null too.
            m_ffbCompDefCell = ( m_ffbCell != null ) ? m_ffbCell.CompDef as CyPkFFBCompDef : null;

            // children may need to override and do some processing
            return CyErr.Ok;
        }

        public override CyErr VerifyConfig()
        {
            // verify clock input
            return VerifyClock();
        }
        #endregion

        #region Virtual Interface
        public virtual CyErr VerifyClock()
        {
            return CyErr.Ok;
        }

        public CyPkBVJack GetUDBClockJack()
        {
            // Scans IJacks in order and returns the first jack whose key is exactly "clk_udb". It
            // returns null when there is none.
            foreach( KeyValuePair<string, CyPkBVJack> jack in IJacks )
            {
                if (jack.Key == "clk_udb")
                    return jack.Value;
            }

            return null;
        }
        #endregion

        #region Properties
        public CyP3ClockBlockCell ClockBlock
        {
            get { return m_clockCell; }
        }

        protected CyPkFFBCell FfbCell
        {
            get { return m_ffbCell; }
        }

        protected CyPkFFBCompDef FfbCompDef
        {
            get { return m_ffbCompDefCell; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// This is true only after ProcessBitstream has captured a fixed-function cell from the
        /// section's carrier.
        /// </summary>
        protected bool DoesContainCell()
        {
            return ( m_ffbCell != null );
        }
        #endregion

        #region Private Members
        private CyPkFFBCell      m_ffbCell        = null;
        private CyPkFFBCompDef   m_ffbCompDefCell = null;
        private CyP3ClockBlockCell m_clockCell     = null;
        #endregion

        #region Mux Select Static
        /// <summary>
        /// Any select below 4, including negative values, maps to Analog, 4 maps to UDB, and
        /// anything above maps to Invalid. For example, sel 2 gives Analog and sel 5 gives Invalid.
        /// </summary>
        protected static CyPkBVClockType ClockSelect(int sel)
        {
            CyPkBVClockType clkType;
            if (sel < 4)
                clkType = CyPkBVClockType.Analog;
            else if (sel == 4)
                clkType = CyPkBVClockType.UDB;
            else
                clkType = CyPkBVClockType.Invalid;
            
            return clkType;
        }
        #endregion
    }
}
