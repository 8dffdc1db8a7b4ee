/*
 * Represents a run of consecutive macrocells taken from one carry-chain cell, so that a chain
 * split into pieces can be placed into LABs one piece at a time. The constructor records the cell,
 * the start index and the length. Init must run before the other members, because it builds the
 * merged input and pterm sets and the block list, then initialises the rest of the list through
 * Next. The resource properties mirror those on CyP3PlcLab, so a LAB can check and merge a whole
 * sub-chain at once.
 */
using System;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    internal class CyP3PlcCarrySubChain : CyP3PlcBlock, IEnumerable<CyP3PlcMC>
    {
        public CyP3PlcCarrySubChain(CyPkCCCell cc, int subChainLength, int chainStartIdx) : base(null, FixedBy.NONE)
        {
            m_cc = cc;
            m_nSubChainLength = subChainLength;
            m_nChainStartIdx = chainStartIdx;
        }

        private CyPkCCCell m_cc;
        private int        m_nSubChainLength;
        private int        m_nChainStartIdx;

        /// <summary>
        /// Next piece of the same carry chain; Init follows this link recursively, so one call on
        /// the first piece initialises the whole list.
        /// </summary>
        CyP3PlcCarrySubChain m_next;

        #region Printing
        public override void PrintUser(System.IO.TextWriter dst, CyPrintStyle style)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region Context Maintenance
        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, 
                CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            // The bitsets are sized from the highest signal and pterm ids, so an id indexes a bit
            // directly.
            m_inputSet      = new CyBitSet(signals.MaxId);
            m_ptermSet      = new CyBitSet(pterms.MaxId);
            m_macrocells    = new CyVector<CyP3PlcMC>();

            // gather inputs, pterms, and macrocells
            for (int i = m_nChainStartIdx; i < (m_nChainStartIdx + m_nSubChainLength); i++)
            {
                CyPkMacroCell mc = m_cc.GetAt(i);
                // Every macrocell in the range must map to a CyP3PlcMC block in cellBlockMap;
                // otherwise the as-cast yields null and the following Or throws.
                CyP3PlcMC mcblk  = cellBlockMap[mc] as CyP3PlcMC;
                this.m_inputSet.Or(mcblk.Inputs);
                this.m_ptermSet.Or(mcblk.Pterms);
                m_macrocells.Add(mcblk);
            }

            // for the next subcc
            if (Next != null)
                Next.Init(signals, pterms, cellBlockMap);
        }

        /// <summary>
        /// Index 0 is the head of this piece, which is cell index m_nChainStartIdx; the LAB reads
        /// GetAt(0) to decide where the piece may start.
        /// </summary>
        public CyP3PlcMC GetAt(int idx)
        {
            return m_macrocells[idx];
        }
        #endregion

        #region Plcmt Block implementation
        public CyBitSet Inputs
        {
            get { return m_inputSet; }
        }

        public CyBitSet Pterms
        {
            get { return m_ptermSet; }
        }

        public int PtermCount
        {
            // The count of distinct pterms plus the null pterms the macrocells require, which is
            // the figure the LAB checks against its limit of 8.
            get { return ReqNullPtermCount + Pterms.Count; }
        }
        public int ReqNullPtermCount
        {
            get
            {
                // Sums each macrocell's required null pterms; null entries are skipped.
                int nTotal = 0;

                for (int i = 0; i < m_macrocells.Count; i++)
                    if (m_macrocells[i] != null)
                        nTotal += m_macrocells[i].MC.ReqNullPtermCount;

                return nTotal;
            }
        }
        #endregion

        #region Properties
        public CyPkCCCell Cell
        {
            get { return m_cc; }
        }

        public int Length
        {
            get { return m_nSubChainLength; }
        }

        public CyP3PlcCarrySubChain Next
        {
            get { return m_next; }
            set { m_next = value; }
        }

        /// <summary>
        /// Hides the base Owner and casts the stored owner to a LAB; CyP3PlcLab.Insert(csc) sets
        /// it.
        /// </summary>
        public new CyP3PlcLab Owner
        {
            get { return (CyP3PlcLab)m_owner; }
            set { m_owner = value; }
        }
        #endregion

        #region IEnumerable<CyP3PlcMC> Members

        public IEnumerator<CyP3PlcMC> GetEnumerator()
        {
            return m_macrocells.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region Members
        CyBitSet m_inputSet;
        CyBitSet m_ptermSet;

        CyVector<CyP3PlcMC> m_macrocells;
        #endregion
    }
}
