/*
 * A peripheral-clock block cell that hands all of its clock work to one CyPeriClockBlock, created
 * in the public constructor with this cell as its owner. The clock-array properties, clock
 * assignment, divider setup, divider enables, header generation and the divider-count property are
 * overrides that each forward to that object. The base CyM0S8ClockBlockCell therefore drives the
 * flow while the block holds the state. Two internal methods expose divider register writes and
 * divider ids in the same way.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System.Runtime.InteropServices;
using System.IO;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [Guid("71707232-1799-4E5F-843B-BDCF97EF6E3C")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyM0S8PeriClockBlockCell : CyM0S8ClockBlockCell
    {
        /// <summary>
        /// Holds the clock and divider state, and every member of this class reads or calls it.
        /// </summary>
        private CyPeriClockBlock m_periClocks;

        public CyM0S8PeriClockBlockCell(DralaLix design, CyName name, CyM0S8ClockGenBlockCell clkGen)
            : base(design, name, clkGen)
        {
            // Passing this gives the block a reference back to its owning cell.
            m_periClocks = new CyPeriClockBlock(this);
        }

        protected CyM0S8PeriClockBlockCell(CyArchiver ar) : base(ar)
        {
        }

        protected override ICyM0S8GlobalClock[] FFClocks
        {
            get { return m_periClocks.FFClocks; }
        }

        protected override ICyM0S8GlobalClock[] UdbClocks
        {
            get { return m_periClocks.UdbClocks; }
        }

        protected override ICyM0S8GlobalClock[] UabClocks
        {
            get { return m_periClocks.UabClocks; }
        }

        protected override ICyM0S8GlobalClock[] UdbTmpClocks
        {
            get { return m_periClocks.UdbTmpClocks; }
        }

        /// <summary>
        /// The result is whatever the block reports for this chain of clock signal infos, and the
        /// report writer is passed through unchanged.
        /// </summary>
        public override bool AssignClock(List<CyM0S8ClockSignalInfo> clkChain, CyPkDesignMapped mappedDesign, TextWriter rptWriter)
        {
            return m_periClocks.AssignClock(clkChain, mappedDesign, rptWriter);
        }

        protected override void SetupDividedClocks(List<KeyValuePair<CyRegister, byte[]>> orderedSettings)
        {
            m_periClocks.SetupDividedClocks();
        }

        protected override IEnumerable<KeyValuePair<CyRegister, byte[]>> GetDividerEnables()
        {
            return m_periClocks.GetDividerEnables();
        }

        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            m_periClocks.GenerateHeader(cgDict);
        }

        internal IEnumerable<String> GetDividerRegisterWrites()
        {
            return m_periClocks.GetDividerRegisterWrites();
        }

        internal int MakeDivId(CyPClkDistribution.ClockType clkType, int idx)
        {
            return m_periClocks.MakeDivId(clkType, idx);
        }

        protected override int SetUdbClocksCnt { get { return m_periClocks.SetUdbClocksCnt; } }
    }
}
