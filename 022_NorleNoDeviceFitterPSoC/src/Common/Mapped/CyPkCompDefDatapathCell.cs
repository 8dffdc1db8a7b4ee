/*
 * Defines the ports of the datapath cell component and answers two questions about them: whether a
 * port definition was marked routable, and whether a port belongs to the registered group of
 * outputs. The design-bound constructor creates every port in a fixed order. It passes most of
 * them through MakeRoutable, which records them in m_routablePorts, and IsRoutable later reads
 * that list. IsRegistered compares a port's definition by reference against the sixteen Reg
 * fields. Each Reg output has a Comb twin with the same base name, but only the Reg set counts as
 * registered.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
	// All components names are lower-case
	[CyTypeMapper]
	[Guid( "F88CDEBF-99A7-4faf-87BE-67C216A82C43" )]
    [CySerializable]
    internal
    class CyPkCompDefDatapathCell : CyCompDef
	{
        /// <summary>
        /// Component name handed to the base constructor, kept lower-case like every component name
        /// here.
        /// </summary>
        public const string RawName = "datapathcell";

        /// <summary>
        /// Archive constructor; none of the port creation below runs on this path.
        /// </summary>
        protected CyPkCompDefDatapathCell(CyArchiver ar) : base(ar) { }

        internal CyPkCompDefDatapathCell( DralaLix design ) : base( design, RawName )
		{
            // Clock is added without MakeRoutable, so IsRoutable(Clock) is false even though its
            // signal type is Routable. Its flags combine ClockSignals, GlobalChannelSignal and
            // RoutingPreferred.
            Clock = AddPortDef( "clock", CyDirection.Input, CySignalType.Routable );
            Clock.ClockFlags = PortDefClockFlags.ClockSignals | PortDefClockFlags.GlobalChannelSignal | PortDefClockFlags.RoutingPreferred;
            // clk_en and reset, like clock, stay out of m_routablePorts.
            ClkEnable = AddPortDef( "clk_en", CyDirection.Input, CySignalType.Routable );
            Reset = AddPortDef( "reset", CyDirection.Input, CySignalType.Routable );

            // cs_addr uses the overload that takes a null argument and a count, 3 here; p_in and
            // p_out use the same form with 8. From here on, MakeRoutable records each port and
            // hands back the same object, so creation and registration happen in one expression.
            CSAddr = MakeRoutable( AddPortDef( "cs_addr", CyDirection.Input, null, 3, CySignalType.Routable ) );
            RouteSi = MakeRoutable( AddPortDef( "route_si", CyDirection.Input, CySignalType.Routable ) );
            RouteCi = MakeRoutable( AddPortDef( "route_ci", CyDirection.Input, CySignalType.Routable ) );
            F0Load = MakeRoutable( AddPortDef( "f0_load", CyDirection.Input, CySignalType.Routable ) );
            F1Load = MakeRoutable( AddPortDef( "f1_load", CyDirection.Input, CySignalType.Routable ) );
            D0Load = MakeRoutable( AddPortDef( "d0_load", CyDirection.Input, CySignalType.Routable ) );
            D1Load = MakeRoutable( AddPortDef( "d1_load", CyDirection.Input, CySignalType.Routable ) );

            // These sixteen registered outputs are exactly the set that IsRegistered tests. Field
            // and port names differ slightly: field ff0Reg is port f0_reg, and cMsbReg is
            // cmsb_reg.
            ce0Reg = MakeRoutable( AddPortDef( "ce0_reg", CyDirection.Output, CySignalType.Routable ) );
            cl0Reg = MakeRoutable( AddPortDef( "cl0_reg", CyDirection.Output, CySignalType.Routable ) );
            z0Reg = MakeRoutable( AddPortDef( "z0_reg", CyDirection.Output, CySignalType.Routable ) );
            ff0Reg = MakeRoutable( AddPortDef( "f0_reg", CyDirection.Output, CySignalType.Routable ) );
            ce1Reg = MakeRoutable( AddPortDef( "ce1_reg", CyDirection.Output, CySignalType.Routable ) );
            cl1Reg = MakeRoutable( AddPortDef( "cl1_reg", CyDirection.Output, CySignalType.Routable ) );
            z1Reg = MakeRoutable( AddPortDef( "z1_reg", CyDirection.Output, CySignalType.Routable ) );
            ff1Reg = MakeRoutable( AddPortDef( "f1_reg", CyDirection.Output, CySignalType.Routable ) );
            ovMsbReg = MakeRoutable( AddPortDef( "ov_msb_reg", CyDirection.Output, CySignalType.Routable ) );
            coMsbReg = MakeRoutable( AddPortDef( "co_msb_reg", CyDirection.Output, CySignalType.Routable ) );
            cMsbReg = MakeRoutable( AddPortDef( "cmsb_reg", CyDirection.Output, CySignalType.Routable ) );
            soReg = MakeRoutable( AddPortDef( "so_reg", CyDirection.Output, CySignalType.Routable ) );
            f0BusStatReg = MakeRoutable( AddPortDef( "f0_bus_stat_reg", CyDirection.Output, CySignalType.Routable ) );
            f0BlkStatReg = MakeRoutable( AddPortDef( "f0_blk_stat_reg", CyDirection.Output, CySignalType.Routable ) );
            f1BusStatReg = MakeRoutable( AddPortDef( "f1_bus_stat_reg", CyDirection.Output, CySignalType.Routable ) );
            f1BlkStatReg = MakeRoutable( AddPortDef( "f1_blk_stat_reg", CyDirection.Output, CySignalType.Routable ) );

            // Combinational twins of the registered outputs, in the same order. They are routable,
            // but IsRegistered returns false for them; for example, a port built on f0_comb is not
            // registered.
            ce0Comb = MakeRoutable( AddPortDef( "ce0_comb", CyDirection.Output, CySignalType.Routable ) );
            cl0Comb = MakeRoutable( AddPortDef( "cl0_comb", CyDirection.Output, CySignalType.Routable ) );
            z0Comb = MakeRoutable( AddPortDef( "z0_comb", CyDirection.Output, CySignalType.Routable ) );
            ff0Comb = MakeRoutable( AddPortDef( "f0_comb", CyDirection.Output, CySignalType.Routable ) );
            ce1Comb = MakeRoutable( AddPortDef( "ce1_comb", CyDirection.Output, CySignalType.Routable ) );
            cl1Comb = MakeRoutable( AddPortDef( "cl1_comb", CyDirection.Output, CySignalType.Routable ) );
            z1Comb = MakeRoutable( AddPortDef( "z1_comb", CyDirection.Output, CySignalType.Routable ) );
            ff1Comb = MakeRoutable( AddPortDef( "f1_comb", CyDirection.Output, CySignalType.Routable ) );
            ovMsbComb = MakeRoutable( AddPortDef( "ov_msb_comb", CyDirection.Output, CySignalType.Routable ) );
            coMsbComb = MakeRoutable( AddPortDef( "co_msb_comb", CyDirection.Output, CySignalType.Routable ) );
            cMsbComb = MakeRoutable( AddPortDef( "cmsb_comb", CyDirection.Output, CySignalType.Routable ) );
            soComb = MakeRoutable( AddPortDef( "so_comb", CyDirection.Output, CySignalType.Routable ) );
            f0BusStatComb = MakeRoutable( AddPortDef( "f0_bus_stat_comb", CyDirection.Output, CySignalType.Routable ) );
            f0BlkStatComb = MakeRoutable( AddPortDef( "f0_blk_stat_comb", CyDirection.Output, CySignalType.Routable ) );
            f1BusStatComb = MakeRoutable( AddPortDef( "f1_bus_stat_comb", CyDirection.Output, CySignalType.Routable ) );
            f1BlkStatComb = MakeRoutable( AddPortDef( "f1_blk_stat_comb", CyDirection.Output, CySignalType.Routable ) );

            // The chain and parallel ports are left out of m_routablePorts, so IsRoutable returns
            // false for all four.
            ChainIn = AddPortDef( "chain_in", CyDirection.Input, CySignalType.Routable );
            ChainOut = AddPortDef( "chain_out", CyDirection.Output, CySignalType.Routable );
            PIn = AddPortDef( PARALLEL_IN, CyDirection.Input, null, 8, CySignalType.Routable );
            POut = AddPortDef( PARALLEL_OUT, CyDirection.Output, null, 8, CySignalType.Routable );
		}

        /// <summary>
        /// Filled only through MakeRoutable during construction. After the design-bound constructor
        /// it holds 7 inputs (cs_addr, route_si, route_ci and the four load ports) and 32 outputs,
        /// 39 entries in all.
        /// </summary>
        readonly CyVector<CyPortDef> m_routablePorts = new CyVector<CyPortDef>();
        public bool IsRoutable( CyPortDef pd )
        {
            // Membership test on the recorded list: true for CSAddr or any Comb output, false for
            // Clock, Reset, ClkEnable, ChainIn, ChainOut, PIn and POut.
            return m_routablePorts.Contains( pd );
        }

        public bool IsRegistered( CyPort port )
        {
            // Compares the port's definition with each Reg field in turn and returns true on the
            // first match, for example a port built from z1_reg. Any other definition, including
            // the Comb twins and all inputs, falls through to false.
            if ( port.PortDef == ce0Reg ||
                port.PortDef == cl0Reg ||
                port.PortDef == z0Reg ||
                port.PortDef == ff0Reg ||
                port.PortDef == ce1Reg ||
                port.PortDef == cl1Reg ||
                port.PortDef == z1Reg ||
                port.PortDef == ff1Reg ||
                port.PortDef == ovMsbReg ||
                port.PortDef == coMsbReg ||
                port.PortDef == cMsbReg ||
                port.PortDef == soReg ||
                port.PortDef == f0BusStatReg ||
                port.PortDef == f1BusStatReg ||
                port.PortDef == f0BlkStatReg ||
                port.PortDef == f1BlkStatReg
                )
                return true;
            return false;
        }

        /// <summary>
        /// Records pd as routable and returns it unchanged, which lets the constructor wrap
        /// AddPortDef inline.
        /// </summary>
        CyPortDef MakeRoutable( CyPortDef pd )
        {
            m_routablePorts.Add( pd );
            return pd;
        }

        /// <summary>
        /// Names of the parallel ports, used for PIn and POut and visible to other internal code.
        /// </summary>
        internal const string PARALLEL_IN = "p_in";
        internal const string PARALLEL_OUT = "p_out";

        public readonly CyPortDef ce0Reg;
        public readonly CyPortDef cl0Reg;
        public readonly CyPortDef z0Reg;
        public readonly CyPortDef ff0Reg;
        public readonly CyPortDef ce1Reg;
        public readonly CyPortDef cl1Reg;
        public readonly CyPortDef z1Reg;
        public readonly CyPortDef ff1Reg;
        public readonly CyPortDef ovMsbReg;
        public readonly CyPortDef coMsbReg;
        public readonly CyPortDef cMsbReg;
        public readonly CyPortDef soReg;
        public readonly CyPortDef f0BusStatReg;
        public readonly CyPortDef f0BlkStatReg;
        public readonly CyPortDef f1BusStatReg;
        public readonly CyPortDef f1BlkStatReg;

        public readonly CyPortDef ce0Comb;
        public readonly CyPortDef cl0Comb;
        public readonly CyPortDef z0Comb;
        public readonly CyPortDef ff0Comb;
        public readonly CyPortDef ce1Comb;
        public readonly CyPortDef cl1Comb;
        public readonly CyPortDef z1Comb;
        public readonly CyPortDef ff1Comb;
        public readonly CyPortDef ovMsbComb;
        public readonly CyPortDef coMsbComb;
        public readonly CyPortDef cMsbComb;
        public readonly CyPortDef soComb;
        public readonly CyPortDef f0BusStatComb;
        public readonly CyPortDef f0BlkStatComb;
        public readonly CyPortDef f1BusStatComb;
        public readonly CyPortDef f1BlkStatComb;

        /// <summary>
        /// Clock, clock-enable and reset definitions; these are the ports the constructor leaves
        /// non-routable as far as IsRoutable is concerned.
        /// </summary>
        public readonly CyPortDef Reset;
        public readonly CyPortDef ClkEnable;
        public readonly CyPortDef Clock;

        public readonly CyPortDef CSAddr;
        public readonly CyPortDef RouteSi;
        public readonly CyPortDef RouteCi;
        public readonly CyPortDef F0Load;
        public readonly CyPortDef F1Load;
        public readonly CyPortDef D0Load;
        public readonly CyPortDef D1Load;

        public readonly CyPortDef ChainIn;
        public readonly CyPortDef ChainOut;
        public readonly CyPortDef PIn;
        public readonly CyPortDef POut;
	};
}
