/*
 * Two placement constraints for p4abufcell opamps. The first tries to pin the opamp to IO cells
 * already fixed on its terminals, with Vout10 taking priority over Vminus, and Vminus over Vplus.
 * The second blacklists every opamp slot in CTBs without DSI for any opamp whose Vout1 or Vout10
 * drives a hardware-controlled AMux. Its DSI table is built once in the constructor and read on
 * each Constrain call.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
 
namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    /// <summary>
    /// Steers an opamp toward IO pins already fixed on its ports.
    /// </summary>
    class CyP4PlcOpampConstraint : CyPkPlcConstraint
    {
        #region Construction
        public CyP4PlcOpampConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer) : base(mgr, placer)
        {
        }
        #endregion

        #region Base overrides
        public override IEnumerable<string> ApplicableCompDefs
        {
            get { yield return "p4abufcell"; }
        }

        public override CyErr Constrain(CyPkPlcCell cell)
        {
            CyP4AbufCell opamp = cell.InnerCell as CyP4AbufCell;

            List<string> compDefNames = new List<string> { "iocell" };
            // Keys are the opamp's port definitions, and each value holds the fixed iocell cells
            // on that port; TryGetValue below skips any port with no entry.
            Dictionary<CyPortDef, List<CyPkCell>> cellsDict = GetConnectedFixedCells(opamp, compDefNames, true);
            List<CyPkCell> cells;

            // Vout10 takes priority: once it has an IO cell, only the first one in the list is
            // handled and the method returns, leaving Vminus and Vplus untouched.
            if (cellsDict.TryGetValue(opamp.MyCompDef.Vout10, out cells))
            {
                // Vout outputs must be connected to some IO
                CyPort vOutPort = opamp.GetPort(opamp.MyCompDef.Vout10);
                foreach (CyPkIOCell iocell in cells)
                {
                    bool fixIO = FixToPreferredIO(vOutPort, iocell, true,
                                 0); // blacklist pin if not P0.x
                    if (!fixIO)
                    {
                        // Since Vout should already be fixed to a P0.x pin, this case is when the user has
                        // not connected it to P0 in HW.
                        apr.OpampPinFixedMismatch(CyFitter.DsFitMsgMgr,
                                                  CyApp.Current.ExecutableName, iocell.Name, iocell.Location.LocationForName,
                                                  opamp.Name);
                    }
                    return CyErr.Ok;
                }
            }
            // Reached only when Vout10 has no fixed IO. The first Vminus IO cell for which
            // FixToPreferredIO succeeds ends the method, so Vplus is then skipped.
            if (cellsDict.TryGetValue(opamp.MyCompDef.Vminus, out cells))
            {
                // prefer Vinn to Vinp
                CyPort vInnPort = opamp.GetPort(opamp.MyCompDef.Vminus);
                foreach (CyPkIOCell iocell in cells)
                {
                    // The input ports pass false and 1, where the Vout10 call passes true and 0.
                    if (FixToPreferredIO(vInnPort, iocell, false, 1))
                        return CyErr.Ok;
                }
            }
            // Every Vplus IO cell is tried, and the results are ignored, so the method always ends
            // with Ok.
            if (cellsDict.TryGetValue(opamp.MyCompDef.Vplus, out cells))
            {
                CyPort vInpPort = opamp.GetPort(opamp.MyCompDef.Vplus);
                foreach (CyPkIOCell iocell in cells)
                {
                    FixToPreferredIO(vInpPort, iocell, false, 1);
                }
            }            

            return CyErr.Ok;
        }
        #endregion
    }

    /// <summary>
    /// Opamp HW mux placement constraint; the goal here is that the
    /// Opamps which drive a hardware controlled AMux are not placed
    /// in a CTB that has no DSI
    /// </summary>
    class CyP4PlcOpampHwMuxConstraint : CyPkPlcConstraint
    {
        #region Construction
        /// <summary>
        /// One entry per CTB, indexed by CTB number; true means that CTB has DSI.
        /// </summary>
        private readonly bool[] m_hasDsi;
        public CyP4PlcOpampHwMuxConstraint(CyM0S8AnalogMgr mgr, CyPkAnalogPlacer placer)
            : base(mgr, placer)
        {
            int audChannels, ctbQty, globalRsvd;
            // Only ctbQty is used here; it sizes the table so the loops in Constrain cover each
            // CTB of this device.
            CyPkAnalogUtils.GetCtbCount(mgr.MappedDesign.Chip.DeviceNode, out audChannels, out ctbQty, out globalRsvd);
            m_hasDsi = new bool[ctbQty];
            for (int i = 0; i < m_hasDsi.Length; i++)
                m_hasDsi[i] = mgr.CTBHasDSI(i);
        }
        #endregion

        #region Base overrides
        public override IEnumerable<string> ApplicableCompDefs
        {
            get { yield return "p4abufcell"; }
        }

        public override CyErr Constrain(CyPkPlcCell cell)
        {
            CyP4AbufCell opamp = cell.InnerCell as CyP4AbufCell;
            // Either output may be null and is then skipped, so an AMux on either output triggers
            // the blacklist.
            var outs = new[] { opamp.Vout1, opamp.Vout10 };
            foreach (var vo in outs)
                if (vo != null)
                    foreach (CyPort port in vo.Targets)
                    {
                        var amuxCell = port.Comp as CyPkAmuxCell;
                        // Software-controlled AMuxes and non-AMux targets add no restriction.
                        if (amuxCell == null || !amuxCell.IsHardwareControl) continue;
                        for (int ctbId = 0; ctbId < m_hasDsi.Length; ctbId++)
                        {
                            // CTBs with DSI stay open to this opamp.
                            if (m_hasDsi[ctbId]) continue;
                            for (int oaId = 0;
                                oaId < CyHierarchicalFFBLocation.QuantityPerHod(CyPkFFBLocation.FFBType.OA);
                                oaId++)
                            {
                                // For example, CTB 1 with opamp 0 gives CTB_PREFIX followed by
                                // "1.OA0"; names with no slot in the placer are skipped.
                                string slotName = (fc as CyM0S8AnalogMgr).CTB_PREFIX + ctbId + ".OA" + oaId;
                                CyPkPlcSlot slot;
                                if (!m_placer.SlotDict.TryGetValue(slotName, out slot))
                                    continue;
                                // The same slots are visited again for each further hardware AMux
                                // target of this opamp.
                                slot.Blacklist.Add(opamp);
                            }
                        }
                    }
            return CyErr.Ok;
        }
        #endregion
    }
}
