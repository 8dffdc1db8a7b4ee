/*
 * Sorts the placer's analog components, once at construction, into lists of cells whose dedicated
 * terminals compete for fixed GPIO pins. Constrain then runs for each fixed I/O cell. It looks up
 * the dedicated analog locations tied to that pin's analog terminal and bans, in each location's
 * slot, every listed cell that is not wired to the pin. BlacklistDisallowedCells does the slot
 * update and reports when no listed cell is connected to the pin. An opamp with a Vout10 fanout
 * above one that already holds the pin's Vout10 location but is not wired to the pin stops the
 * check with an error instead.
 */
using System.Collections.Generic;

using NorleNo.Common.Base; 
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Device.FitLib.Tools;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Placer;

using NorleNo.Device.FitterPSoC.Common.Analog;

using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using CyPkAnalogPlacerMessages = NorleNo.Device.FitterPSoC.Common.Analog.apr;
using CyPkPlacerMessages = NorleNo.Device.FitterPSoC.Common.Placer.plm;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    class CyP4PlcFixedGPIOConstraint : CyPkPlcConstraint
    {
        /// <summary>
        /// These lists are filled only by the constructor and only read by Constrain, so they
        /// reflect the placer's components at construction time.
        /// </summary>
        List<CyPkCell> m_opamps10x;
        /// <summary>
        /// Opamps whose Vminus is null or not fed from their own Vout1 or Vout10 port.
        /// </summary>
        List<CyPkCell> m_opampsNonTrivialVminus;
        List<CyPkCell> m_lpcomps;
        List<CyPkCell> m_csdWithCmod;
        List<CyPkCell> m_csdWithCsh;
        List<CyPkCell> m_sarWithExtVref;
        /// <summary>
        /// True when the device reports at least one CTBm; only then is the opamp Vminus pin
        /// constrained.
        /// </summary>
        readonly bool m_isCTBm;

        public CyP4PlcFixedGPIOConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer)
            : base(mgr, placer)
        {
            m_opamps10x = new List<CyPkCell>();
            m_opampsNonTrivialVminus = new List<CyPkCell>();
            m_lpcomps = new List<CyPkCell>();
            m_csdWithCmod = new List<CyPkCell>();
            m_csdWithCsh = new List<CyPkCell>();
            m_sarWithExtVref = new List<CyPkCell>();

            int ct, ctm, ctbm;
            // Only ctm is read from the three counts.
            CyPkAnalogUtils.GetCtbCount(mgr.MappedDesign.Chip.DeviceNode, out ct, out ctm, out ctbm);
            m_isCTBm = (ctm > 0);

            foreach (CyPkPlcCell cell in placer.PlacerComps)
            {
                CyP4AbufCell opamp = cell.InnerCell as CyP4AbufCell;
                CyP4LPCompCell lpcomp = cell.InnerCell as CyP4LPCompCell;
                CyHobtoCSDCell csd = cell.InnerCell as CyHobtoCSDCell;
                CyP4SarCell sar = cell.InnerCell as CyP4SarCell;
                
                if (opamp != null)
                {
                    // Only opamps whose Vout10 has more than one actual target are listed.
                    if (opamp.Vout10 != null && CyHOBTOCell.GetActualTargetCount(opamp.Vout10) > 1)
                        m_opamps10x.Add(opamp);
                    // An opamp whose Vminus net includes its own Vout1 or Vout10 port is skipped.
                    // Opamps with a null Vminus still fall through and are listed.
                    if (opamp.Vminus != null && opamp.Vminus.Targets.Exists(
                        (port) => port.Comp == opamp && (port.PortDef == opamp.MyCompDef.Vout1 || port.PortDef == opamp.MyCompDef.Vout10)))
                        continue;
                    m_opampsNonTrivialVminus.Add(opamp);
                }
                else if (lpcomp != null)
                {
                    m_lpcomps.Add(lpcomp);
                }
                else if (csd != null)
                {
                    // Cmod and Csh are checked separately, so one CSD cell can land in both lists;
                    // only connections to I/O cells count.
                    if (csd.CMod != null && csd.CMod.Targets.Exists((port) => port.Comp is CyPkIOCell))
                        m_csdWithCmod.Add(csd);
                    if (csd.CshTank != null && csd.CshTank.Targets.Exists((port) => port.Comp is CyPkIOCell))
                        m_csdWithCsh.Add(csd);
                }
                else if (sar != null)
                {
                    if (CyHOBTOCell.GetActualTargetCount(sar.ExtVref) > 1)
                        m_sarWithExtVref.Add(sar);
                }
            }
        }

        /// <summary>
        /// This constraint applies only to iocell components.
        /// </summary>
        public override IEnumerable<string> ApplicableCompDefs
        {
            get
            {
                yield return "iocell";
            }
        }

        public override CyErr Constrain(CyPkPlcCell cell)
        {
            // I/O cells without a fixed location return Ok unchanged.
            if (!cell.InnerCell.IsFixed)
                return CyErr.Ok;


            CyPkIOCell ioCell = cell.InnerCell as CyPkIOCell;
            CyPortDef analogPort = ioCell.MyCompDef.AnalogTerminal;
            // The opamp definition name depends on whether the device is M0S8.
            string opampCompDefName = CyDcUtils.IsM0S8(tr.MappedDesign.Chip.DeviceNode) ? "p4abufcell" : "mxs40_opamp";

            CyP4CompDefAbufCell opampCompdef = (CyP4CompDefAbufCell)tr.MappedDesign.CompDefMgr.Locate(opampCompDefName);
            CyHOBTOCompDefCSDCell csdCompdef = tr.MappedDesign.CompDefP4CSDCell;
            CyP4CompDefSarCell sarCompDef = tr.MappedDesign.CompDefP4SarCell;
            CyP4CompDefLPCompCell lpCompCompDef = tr.MappedDesign.CompDefP4LPCompCell;

            // Each lookup is keyed on the pin location, its analog terminal, a block type and a
            // port. A null result skips that block's check below. Vminus alone uses
            // CyPkLocationType.Any instead of Gpio.
            CyPkLocation vout10Loc = tr.NearestOfType(CyPkLocationType.Gpio, ioCell.Location, analogPort, CyPkFFBLocation.FFBType.FFB_OPAMP, opampCompdef.Vout10);
            CyPkLocation vminusLoc = tr.NearestOfType(CyPkLocationType.Any, ioCell.Location, analogPort, CyPkFFBLocation.FFBType.FFB_OPAMP, opampCompdef.Vminus);
            CyPkLocation vplusLoc = tr.NearestOfType(CyPkLocationType.Gpio, ioCell.Location, analogPort, CyPkFFBLocation.FFBType.FFB_COMPARATOR, lpCompCompDef.Vplus);
            CyPkLocation vminusCompLoc = tr.NearestOfType(CyPkLocationType.Gpio, ioCell.Location, analogPort, CyPkFFBLocation.FFBType.FFB_COMPARATOR, lpCompCompDef.Vminus);
            CyPkLocation cModLoc = tr.NearestOfType(CyPkLocationType.Gpio, ioCell.Location, analogPort, CyPkFFBLocation.FFBType.FFB_CSD, csdCompdef.CMod);
            CyPkLocation cshTankLoc = tr.NearestOfType(CyPkLocationType.Gpio, ioCell.Location, analogPort, CyPkFFBLocation.FFBType.FFB_CSD, csdCompdef.CshTank);
            CyPkLocation extVrefLoc = tr.NearestOfType(CyPkLocationType.Gpio, ioCell.Location, analogPort, CyPkFFBLocation.FFBType.FFB_SAR, sarCompDef.ExtVref);

            if (vout10Loc != null)
            {
                // Opamps whose Vout10 port reaches this pin's analog terminal.
                HashSet<CyPkCell> opampsConnectedToIOPin = new HashSet<CyPkCell>(FindMatchingCells(ioCell, ioCell.AnalogTerminal, true, (port) => port.PortDef == opampCompdef.Vout10));
                CyPkCell toBeConstrained;
                // A fixed assignment cannot be undone by blacklisting. The error is reported and
                // the remaining checks for this pin are skipped.
                if (m_placer.FixedAssignments.TryGetValue(vout10Loc, out toBeConstrained) 
                    && m_opamps10x.Contains(toBeConstrained) 
                    && !opampsConnectedToIOPin.Contains(toBeConstrained))
                {
                    CyPkAnalogPlacerMessages.PairedPlacementFixedOpampGPIOFailure(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, toBeConstrained.Name, vout10Loc.LocationForName, ioCell.Name);
                    return CyPkPlcConstraint.ERROR_MESSAGE_ALREADY_GENERATED;
                }
                BlacklistDisallowedCells(m_opamps10x, opampsConnectedToIOPin, vout10Loc, ioCell);
            }
            if (vminusLoc != null && m_isCTBm)
            {
                HashSet<CyPkCell> opampsConnectedToIOPin = new HashSet<CyPkCell>(FindMatchingCells(ioCell, ioCell.AnalogTerminal, true, (port) => port.PortDef == opampCompdef.Vminus));
                this.BlacklistDisallowedCells(m_opampsNonTrivialVminus, opampsConnectedToIOPin, vminusLoc, ioCell);
            }
            if (vplusLoc != null)
            {
                HashSet<CyPkCell> lpcompsConnectedToIOPin = new HashSet<CyPkCell>(FindMatchingCells(ioCell, ioCell.AnalogTerminal, true, (port) => port.PortDef == lpCompCompDef.Vplus));
                BlacklistDisallowedCells(m_lpcomps, lpcompsConnectedToIOPin, vplusLoc, ioCell);
            }
            if (vminusCompLoc != null)
            {
                HashSet<CyPkCell> lpcompsConnectedToIOPin = new HashSet<CyPkCell>(FindMatchingCells(ioCell, ioCell.AnalogTerminal, true, (port) => port.PortDef == lpCompCompDef.Vminus));
                BlacklistDisallowedCells(m_lpcomps, lpcompsConnectedToIOPin, vminusCompLoc, ioCell);
            }
            if (cModLoc != null)
            {
                // CSD cells are matched by component type, not port, so any CSD connection to the
                // pin spares that cell in both the Cmod and Csh checks.
                HashSet<CyPkCell> csdsConnectedToIOPin = new HashSet<CyPkCell>(FindMatchingCells(ioCell, ioCell.AnalogTerminal, true, (port) => port.Comp is CyHobtoCSDCell));
                BlacklistDisallowedCells(m_csdWithCmod, csdsConnectedToIOPin, cModLoc, ioCell);
            }
            if (cshTankLoc != null)
            {
                HashSet<CyPkCell> csdsConnectedToIOPin = new HashSet<CyPkCell>(FindMatchingCells(ioCell, ioCell.AnalogTerminal, true, (port) => port.Comp is CyHobtoCSDCell));
                BlacklistDisallowedCells(m_csdWithCsh, csdsConnectedToIOPin, cshTankLoc, ioCell);
            }
            if (extVrefLoc != null)
            {
                HashSet<CyPkCell> sarsConnectedToIOPin = new HashSet<CyPkCell>(FindMatchingCells(ioCell, ioCell.AnalogTerminal, true, (port) => port.PortDef == sarCompDef.ExtVref));
                BlacklistDisallowedCells(m_sarWithExtVref, sarsConnectedToIOPin, extVrefLoc, ioCell);
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Adds every cell of toBlacklist that is not in relevantConnectedCells to the blacklist of
        /// the slot at location. A location with no slot is ignored. Example: candidates {A, B}
        /// with connected {B} bans A silently; with connected {} both are banned and
        /// SpecialPinBlocked is reported.
        /// </summary>
        private void BlacklistDisallowedCells(IEnumerable<CyPkCell> toBlacklist,
            ICollection<CyPkCell> relevantConnectedCells,
            CyPkLocation location,
            CyPkIOCell ioCell)
        {
            CyPkPlcSlot slot;
            if (m_placer.LocToSlot.TryGetValue(location, out slot))
            {
                bool wasBlacklisted = false;
                bool hadMatchingSignal = false;

                foreach (CyPkCell cell in toBlacklist)
                {
                    if (!relevantConnectedCells.Contains(cell))
                    {
                        wasBlacklisted = true;
                        slot.Blacklist.Add(cell);
                    }
                    else
                    {
                        hadMatchingSignal = true;
                    }
                }

                // The message appears only when something was banned and no candidate matched, so
                // an empty candidate list never reports.
                if (wasBlacklisted && !hadMatchingSignal)
                {
                    CyPkPlacerMessages.SpecialPinBlocked(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName,
                        ioCell.Name, ioCell.Location.LocationForName, location.LocationForCtl);
                }
            }
        }
    }
}
