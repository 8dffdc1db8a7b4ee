/*
 * Wraps fixed-function cells as placer blocks that sit outside UDBs, each recording as a bit set
 * which digital signals its cell uses. Init must run before GatherSignalIds: it sizes the set from
 * the signal map, fills it from the cell's digital signals and can leave a clock signal out. The
 * generic subclass adds typed cell access, the SC block can also leave out a UDB clock, and the
 * clock block never leaves out a clock.
 */
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Placer;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    [System.Diagnostics.DebuggerDisplay("Location={Location}")]
    internal class CyPkPlcFFBlock : CyP3PlcBlock
    {
        public readonly CyPkFFBLocation.FFBType BlockType;
        protected readonly CyPkCell m_cell;
        private readonly string Name;
        protected bool m_excludeClock;
        private readonly CySignal m_clkSig;
        protected CyBitSet m_sigSet;

        public CyPkPlcFFBlock(CyPkFFBLocation.FFBType blkType, CyPkCell cell, string name, bool excludeClock, CySignal clkSig)
            : base((CyPkFFBLocation)null, FixedBy.NONE)
        {
            BlockType = blkType;
            m_cell = cell;
            Name = name;
            m_excludeClock = excludeClock;
            m_clkSig = clkSig;
            // Stays null until Init builds it, so Init must run before GatherSignalIds reads it.
            m_sigSet = null;
        }

        public CyPkCell Cell
        {
            get
            {
                return m_cell;
            }
        }

        /// <summary>
        /// Fixed-function blocks always refuse removal from a UDB.
        /// </summary>
        public override bool CanRemoveFromUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            return false;
        }

        public override void GatherSignalIds(CyIdMap<CySignal> signalIds, CyBitSet sigs)
        {
            // Adds this block's signal bits to the caller's set by bitwise OR.
            sigs.Or(m_sigSet);
        }

        public CyPkFFBLocation Location
        {
            get
            {
                // Reads the base location field as a fixed-function location.
                return (CyPkFFBLocation)m_location;
            }
            set
            {
                m_location = value;
            }
        }

        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            if (Location == null)
                dst.WriteLine(Name + " @ <No Location>: ");
            else
                dst.WriteLine(Name + " @ {0}: ", Location.LocationForCtl);
            m_cell.PrintUser(dst, style);
        }

        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            // Bits are indexed by the signal map's id for each signal, so the set is sized to the
            // map's largest id.
            m_sigSet = new CyBitSet(signals.MaxId);
            if (m_cell != null)
            {
                CySet<CySignal> digSigs = new CySet<CySignal>();
                m_cell.GatherDigitalSignals(digSigs);
                // The clock is dropped before any bit is set, so its bit is never set.
                if (m_excludeClock && m_clkSig != null)
                {
                    digSigs.Remove(m_clkSig);
                }
                foreach (var digSig in digSigs)
                {
                    m_sigSet[signals[digSig]] = true;
                }
            }
        }

        public override bool IsFFBlock
        {
            get { return true; }
        }

        public override CyVector<string> SignalLocations(CySignal sig)
        {
            CyVector<string> sigLocs = new CyVector<string>();
            // Stops at the first port carrying the signal, so at most one location is returned.
            for (int ii = 0; ii < m_cell.Ports.Count; ++ii)
            {
                CySignal portSig = m_cell.Ports[ii].Signal;
                if (portSig == sig)
                {
                    string portName = m_cell.Ports[ii].PortDef.Name;
                    if (m_cell.Ports[ii].PortDef.IsWide)
                    {
                        // A wide port named a at offset 3 gives a<3>.
                        portName += "<" + m_cell.Ports[ii].Offset + ">";
                    }

                    sigLocs.Add(portName);
                    break;
                }
            }

            // Callers get null, not an empty list, when no port carries the signal.
            if (sigLocs.Count == 0)
            {   // no sig locs for this sig
                sigLocs = null;
            }
            return sigLocs;
        }

        public override string CarriedName()
        {
            // Without a cell the base block's name is used.
            if( m_cell == null )
                return base.CarriedName();
            return (string) m_cell.Name;
        }
    }

    [System.Diagnostics.DebuggerDisplay("Location={Location}")]
    internal class CyPkPlcFFBlock<T> : CyPkPlcFFBlock where T : CyPkFFBCell
    {
        public T Cell
        {
            get
            {
                return (T)m_cell;
            }
        }

        /// <summary>
        /// The block type is taken from the cell itself.
        /// </summary>
        public CyPkPlcFFBlock(T cell, string name, bool excludeClock, CySignal clkSig)
            : base(cell.FFBType, cell, name, excludeClock, clkSig)
        {
        }

        /// <summary>
        /// Keeps every clock signal in the block's set.
        /// </summary>
        public CyPkPlcFFBlock(T cell, string name)
            : this(cell, name, false, null)
        {
        }
    }

    internal class CyP3PlcScBlock : CyPkPlcFFBlock<CyPkScblockCell>
    {
        CySignal m_udbClkSig;

        public CyP3PlcScBlock(CyPkScblockCell sc)
            : base(sc, "SC Block", false, sc.GetAClock())
        {
            m_udbClkSig = sc.GetUdbClock();
        }

        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            base.Init(signals, pterms, cellBlockMap);
            if (Cell != null && m_excludeClock && m_udbClkSig != null)
            {
                // Runs after base Init so it clears a bit that base Init may have set from the
                // cell's digital signals; it only runs when clock exclusion is on.
                m_sigSet[signals[m_udbClkSig]] = false;
        }       
    }
    }

    internal class CyPkPlcClockBlock : CyPkPlcFFBlock
    {
        public CyPkPlcClockBlock(CyPkClockBlockCell clockBlock)
            : base(CyPkFFBLocation.FFBType.Clock, clockBlock, "Clock Block", false, null)
        {
        }

        /// <summary>
        /// Hides the base Cell property and returns the cell cast to a clock block cell.
        /// </summary>
        public CyPkClockBlockCell Cell { 
            get
            {
                return (CyPkClockBlockCell)m_cell;
            }
        }
    }
}
