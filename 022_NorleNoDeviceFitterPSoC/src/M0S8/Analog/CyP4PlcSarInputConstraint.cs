/*
 * Ties each SAR cell to the opamp or half-UAB cells that drive its inputs, so the placer keeps
 * them together. The SAR's own Vplus/Vminus pair is handled first. Then each input channel of the
 * first SAR mux found among the Vplus targets is handled the same way. For every pair,
 * HandleSarChannel gives the placer a preferred index for the plus and minus candidates and adds
 * one edge over all of them.
 */
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

using NorleNo.Device.FitterPSoC.Common.Analog;

using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    class CyP4PlcSarInputConstraint : CyPkPlcConstraint
    {
        public CyP4PlcSarInputConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer)
            : base(mgr, placer)
        {

        }

        public override IEnumerable<string> ApplicableCompDefs
        {
            get
            {
                yield return "p4sarcell";
            }
        }

        public override CyErr Constrain(CyPkPlcCell cell)
        {
            // Cells that are not SAR cells leave pairedAmux null and return Ok with no work.
            CyP4SarCell sarCell = cell.InnerCell as CyP4SarCell;
            CyP4SarMuxCell pairedAmux = null;

            if (sarCell != null)
            {
                HandleSarChannel(sarCell, sarCell.Vplus, sarCell.Vminus);

                if (sarCell.Vplus != null)
                {
                    // Only the first SAR mux among the Vplus targets is used.
                    foreach (CyPort port in sarCell.Vplus.Targets)
                    {
                        pairedAmux = port.Comp as CyP4SarMuxCell;
                        if (pairedAmux != null)
                            break;
                    }
                }
            }

            if (pairedAmux != null)
            {
                // Each mux input i is handled as its own plus/minus pair.
                for (int i = 0; i < pairedAmux.MuxinWidth; ++i)
                {
                    CySignal vplus = pairedAmux.GetMuxinPlus(i);
                    CySignal vminus = pairedAmux.GetMuxinMinus(i);
                    HandleSarChannel(pairedAmux, vplus, vminus);
                }
            }

            return CyErr.Ok;
        }

        private void HandleSarChannel(CyComp comp, CySignal vplusSig, CySignal vminusSig)
        {
            // Only ports on opamp or half-UAB cells count as candidates.
            var predicate = new System.Predicate<CyPort>(port => (port.Comp is CyP4AbufCell || port.Comp is CyP4HalfUabCell));

            IEnumerable<CyPkCell> amuxPlusCandidates = FindMatchingCells(comp, vplusSig, false, predicate);
            IEnumerable<CyPkCell> amuxMinusCandidates = FindMatchingCells(comp, vminusSig, false, predicate);

            SetPreferredIndices(amuxPlusCandidates, amuxMinusCandidates);

            // A cell found on both signals appears twice in this list.
            List<CyPkCell> allCandidates = new List<CyPkCell>(amuxPlusCandidates);
            allCandidates.AddRange(amuxMinusCandidates);

            // No edge is made when neither signal reaches a candidate. The edge's net is always
            // built from vplusSig, even for minus-side cells.
            if (allCandidates.Count > 0)
                m_placer.CreateEdge(m_placer.ConstructNodeList(allCandidates), new CyPkPlcNet(vplusSig));
        }

        /// <summary>
        /// Sets the Preferred Idx for <paramref name="cellsVminus"/> to 1 and, where still unset,
        /// for <paramref name="cellsVplus"/> to 0, skipping cells fixed by the user.
        /// </summary>
        private void SetPreferredIndices(IEnumerable<CyPkCell> cellsVplus, IEnumerable<CyPkCell> cellsVminus)
        {
            // The minus loop runs first. A cell on both sides gets 1 here, and the plus loop then
            // sees it is not -1 and keeps it at 1.
            foreach (CyPkCell c in cellsVminus)
                if (!c.FixedByUser)
                    m_placer.GetNodeForComp(c).Data.PreferredIdx = 1;
            foreach (CyPkCell c in cellsVplus)
                if (!c.FixedByUser)
                {
                    CyPkPlcCell data = m_placer.GetNodeForComp(c).Data;
                    if (data.PreferredIdx == -1)
                        data.PreferredIdx = 0;
                }                    
        }
    }
}
