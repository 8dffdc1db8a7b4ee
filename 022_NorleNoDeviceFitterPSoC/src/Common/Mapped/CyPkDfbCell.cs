/*
 * Represents one DFB cell in the mapped design. Each signal property reads or writes the net on
 * the matching port of CyPkCompDefDfbCell through GetSignal and SetSignal. The clock is set
 * through SetClock, which also stores its polarity in m_clkPol, and that polarity feeds
 * IsClockInverted. Clock gathering reports only the clock net, and the design check requires that
 * net to be the design's bus clock. The RDL name is built from the carrier box's block id.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
	[CyTypeMapper]
	[Guid( "14F1493B-3566-47d3-95D2-B522E030BF0E" )]
    [CySerializable( Version = 1 )]
    internal
    class CyPkDfbCell : CyPkFFBCell, ICyPkCgCell, ICyPkClkdItem, ICyPkPmCell, ICyPkDRC
	{
        protected CyPkDfbCell( CyArchiver ar ) : base( ar ){}
		/// <summary>
		/// Looks up the shared DFB definition by its RawName in the design's definition manager.
		/// </summary>
		public CyPkDfbCell( DralaLix design, CyName name ) : base( design, design.CompDefMgr.Locate(CyPkCompDefDfbCell.RawName), name ) { }

        public CyPkCompDefDfbCell MyCompDef
        {
            // The cast holds for cells built by the public constructor, which always binds the
            // dfbcell definition.
            get { return (CyPkCompDefDfbCell) CompDef; }
        }

        public CySignal In1
        {
            get { return GetSignal( MyCompDef.In1 ); }
            set { SetSignal( value, MyCompDef.In1 ); }
        }

        public CySignal In2
        {
            get { return GetSignal( MyCompDef.In2 ); }
            set { SetSignal( value, MyCompDef.In2 ); }
        }

        public CySignal Out1
        {
            get { return GetSignal( MyCompDef.Out1 ); }
            set { SetSignal( value, MyCompDef.Out1 ); }
        }

        public CySignal Out2
        {
            get { return GetSignal( MyCompDef.Out2 ); }
            set { SetSignal( value, MyCompDef.Out2 ); }
        }

        public CySignal DmaReq1
        {
            get { return GetSignal( MyCompDef.DmaReq1 ); }
            set { SetSignal( value, MyCompDef.DmaReq1 ); }
        }

        public CySignal DmaReq2
        {
            get { return GetSignal( MyCompDef.DmaReq2 ); }
            set { SetSignal( value, MyCompDef.DmaReq2 ); }
        }

        public CySignal Interrupt
        {
            get { return GetSignal( MyCompDef.Interrupt ); }
            set { SetSignal( value, MyCompDef.Interrupt ); }
        }


        CyPolarity m_clkPol = CyPolarity.Noninverting;
        public void SetClock( CySignal sig )
        {
            SetClock( sig, CyPolarity.Noninverting );
        }

        public void SetClock( CySignal sig, CyPolarity pol )
        {
            // Clearing the clock also resets the polarity: SetClock(null, any polarity) leaves
            // m_clkPol Noninverting, so IsClockInverted reads false when there is no clock.
            m_clkPol = null != sig ? pol : CyPolarity.Noninverting;
            SetSignal( sig, MyCompDef.Clock );
        }

        public CySignal GetClock()
        {
            return GetSignal( MyCompDef.Clock );
        }

        public CySignal GetClock( out CyPolarity pol )
        {
            pol = m_clkPol;
            return GetClock();
        }

        // ICyPkClkdItem
        public bool IsClockInverted { get { return CyArchBasic.IsNegativePol( m_clkPol ); } }

        /// <summary>
        /// routeableOnly is not consulted, and the clock net is passed to AddSignalToSet whatever
        /// its polarity.
        /// </summary>
        public void GatherClockSignals( CySet<CySignal> inputs, bool routeableOnly )
        {
            CyPolarity pol;
            CySignal clk = GetClock( out pol );
            CyPkRoutingUtils.AddSignalToSet( inputs, clk );
        }
        
        /// <summary>
        /// The cell has no reset port, so the clock alone makes up the clock and reset set.
        /// </summary>
        public void GatherClockResetSignals( CySet<CySignal> inputs, bool routeableOnly )
        {
            GatherClockSignals( inputs, routeableOnly );
        }
        
        /// <summary>
        /// There is no clock-enable port, so nothing is added.
        /// </summary>
        public void GatherClockEnableSignal( CySet<CySignal> inputs )
        {
        }
        
        // ICyPkDRC
        public void RunDRC( CyStsMsgMgr msgMgr, string appName )
        {
            CyPolarity pol;
            CySignal clk = GetClock( out pol );
            CySignal busClock = ( DB.MappedDesign as CyPkDesignMapped ).ClkBus;

            // A missing clock passes the check. Any clock other than the design's ClkBus signal is
            // reported, together with the clock net name, the cell name and the clock port name.
            if ( null != clk && clk != busClock ) // Only bus clock is allowed
            {
                mpr.InvalidClockOnlyBusClock(
                    msgMgr, 
                    appName, 
                    clk.Name, 
                    Name, 
                    MyCompDef.Clock.Name 
                    );
            }	    
        }

        public IEnumerable<string> RDLNames
        {
            get
            {
                // The carrier is taken as a fixed-function block box, and its BlkId forms the
                // name; for example, BlkId 1 gives DFB1.
                int pos = ( Carrier as CyPkFixedFunctionBlockBox ).Location.BlkId;
                yield return "DFB" + pos;
            }
        }
        public IEnumerable<string> TrimPrefixes
        {
            get
            {
                // Empty sequence: there are no prefixes to trim.
                yield break;
            }
        }

        /// <summary>
        /// Fixed register and mask values, the same for every DFB cell regardless of its location.
        /// </summary>
        public int PmRegister() { return 6; }
        public int PmMask() { return 16; }
	};
}
