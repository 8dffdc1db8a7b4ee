/*
 * Binds CapSense CSD cells to the CSD block instance that their fixed IO pins require. Constrain
 * collects the connections from the CSD cell's ports to fixed iocell cells. For each connected IO
 * pin it picks a CapSense instance. CMod, CshTank, ShieldPad and VRefExt ports take the nearest
 * CAPSENSE block. Sense, Shield, CompPlus and CompMinus ports take the instance tied to the pin's
 * port and IO. The cell is then fixed at that CSD location, or an already fixed cell is checked
 * against it. The first pin with no instance, or with a clashing location, ends the run with an
 * error, so later pins go unchecked.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    class CyP4PlcCSDPinConstraint : CyPkPlcConstraint
    {
           /// <summary>
           /// Kept at its M0S8 manager type so that Constrain can call NearestOfType, MapPort and
           /// GetCapSenseForPin.
           /// </summary>
           readonly CyM0S8AnalogMgr m_mgr;
        /// <summary>
        /// True on PSoC 4A devices. It is computed once from the chip's device node and makes
        /// Constrain skip connections on the CMod port.
        /// </summary>
        readonly bool m_isP4A;

        public CyP4PlcCSDPinConstraint(CyM0S8AnalogMgr mgr, CyPkAnalogPlacer placer) 
            : base(mgr, placer)
        {
            m_mgr = mgr;
            m_isP4A = CyDcUtils.IsPSoC4A(m_mgr.MappedDesign.Chip.DeviceNode);
        }

        #region Methods

        public override IEnumerable<string> ApplicableCompDefs
        {
            get 
            { 
                yield return "p4csdcell";
                yield return "p4csdcell"; 
            }
        }

        public override CyErr Constrain(CyPkPlcCell cell)
        {
            CyHobtoCSDCell comp = cell.InnerCell as CyHobtoCSDCell;
            CyHOBTOCompDefCSDv2Cell csdv2 = comp.MyCompDef as CyHOBTOCompDefCSDv2Cell;

            // specify cell types that are constrained
            List<string> fixedCellDefKeys = new List<string> { "iocell" };

            // Build up the list of connections
            Dictionary<CyPortDef, List<CyPkCell>> allFixedConns = GetConnectedFixedCells(cell.InnerCell, fixedCellDefKeys);
            // Each key is a port of the CSD cell definition, and its value lists the fixed iocell
            // cells wired to that port.
            foreach (KeyValuePair<CyPortDef, List<CyPkCell>> conns in allFixedConns)
            {
                CyPortDef elecDestPort = conns.Key;

                // Skip cmod on 4a - this constraint may only be applied to global IO
                if (m_isP4A && elecDestPort == comp.MyCompDef.CMod)
                {
                    continue;
                }

                List<CyPkCell> allConnected = conns.Value;
                foreach (CyPkCell connected in allConnected)
                {
                    // Connected cells that are not IO cells are passed over by the null check
                    // below.
                    CyPkIOCell elecSrcIOCell = connected as CyPkIOCell;

                    if (elecSrcIOCell == null)
                    {
                        continue;
                    }

                    CyPkIOBoxLocation srcLoc = elecSrcIOCell.Location as CyPkIOBoxLocation;
                    string srcName;
                    int kThSense;
                    // Dedicated ports take the nearest CAPSENSE FFB block to the pin's analog
                    // terminal. When none is found the instance becomes -1 and is reported below.
                    if (elecDestPort == comp.MyCompDef.CMod || elecDestPort == comp.MyCompDef.CshTank || 
                        (csdv2 != null && (elecDestPort == csdv2.ShieldPad || elecDestPort == csdv2.VRefExt)))
                    {
                        srcName = elecDestPort.Name;
                        var closest = m_mgr.NearestOfType(1, srcLoc, elecSrcIOCell.MyCompDef.AnalogTerminal, 
                                CyPkFFBLocation.FFBType.CAPSENSE, elecDestPort) as CyHierarchicalFFBLocation;

                        kThSense = closest != null ? closest.BlkId : -1;
                    }
                    else if (m_mgr.MapPort(elecDestPort) == comp.MyCompDef.Sense || 
                             m_mgr.MapPort(elecDestPort) == comp.MyCompDef.Shield ||
                            (csdv2 != null && (elecDestPort == csdv2.CompPlus || elecDestPort == csdv2.CompMinus)))
                    {
                        // Only a port that equals Sense itself is named CSD_SENSE. Every other
                        // port in this branch is named CSD_SHIELD, and the name is used only in
                        // the mismatch message.
                        srcName = elecDestPort == comp.MyCompDef.Sense ? CyM0S8HsiomSel.CSD_SENSE.ToString() : 
                                                                         CyM0S8HsiomSel.CSD_SHIELD.ToString();
                        // The instance comes from the pin's port and IO numbers; a negative value
                        // means the pin has no CapSense instance.
                        kThSense = m_mgr.GetCapSenseForPin(srcLoc.PortId, srcLoc.IoId);
                    }
                    else
                    {
                        // Otherwise don't anticipate capsense pin
                        continue;
                    }

                    // A pin with no usable instance (-1) is logged through apr, and an error with
                    // empty text stops the remaining pins.
                    if (kThSense < 0)
                    {
                        apr.IoCapMisMatch(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, elecSrcIOCell.Name,
                                            srcLoc.PortId, srcLoc.IoId, srcName);
                        return new CyErr(string.Empty);
                    }

                    // The target is CSD FFB id 0 on this chip, at CAPSENSE hierarchical instance
                    // kThSense; for example, kThSense 1 gives CSD instance 1.
                    CyHierarchicalFFBLocation loc = CyHierarchicalFFBLocation.Create(m_mgr.MappedDesign.Chip.Location.ChipId,
                                                                                     CyPkFFBLocation.FFBType.CSD,
                                                                                     0 /* id */,
                                                                                     CyHierarchicalFFBLocation.AHodType.CAPSENSE,
                                                                                     kThSense /* instance */);
                    // A cell fixed earlier, by the user or by a previous pin in this run, must
                    // already sit at the required location; the message wording depends on
                    // FixedByUser.
                    if (comp.IsFixed)
                    {
                        if (!comp.Location.Equals(loc))
                        {
                            var errMsg = String.Format(comp.FixedByUser ? 
                                                           "The assignment for pin \"{0}\" requires CSD block \"{1}\" to be locked to {2}, but it has been locked to {3}" :
                                                           "The assignment for pin \"{0}\" requires CSD block \"{1}\" to be locked to {2}, but another pin assignment requires that it be placed in {3}",
                                                       elecSrcIOCell.Name, comp.Name, loc.LocationForCtl, comp.Location.LocationForCtl);
                            return new CyErr(errMsg);
                        }
                    }
                    else
                    {
                        // The first matching pin fixes the cell. Later pins take the IsFixed
                        // branch and must require the same location.
                        comp.Location = loc;
                        comp.FixedByAnalogPR = true;
                    }
                }
            }
            return CyErr.Ok;
        }

        #endregion
    }
}
