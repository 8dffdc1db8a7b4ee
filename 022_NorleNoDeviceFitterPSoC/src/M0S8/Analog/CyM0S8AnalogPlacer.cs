using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    internal class CyM0S8AnalogPlacer : CyPkAnalogPlacer
    {
        protected CyM0S8AnalogMgr m_mgr;

        public CyM0S8AnalogPlacer(CyM0S8AnalogMgr mgr)
            : base(mgr)
        {
            m_mgr = mgr;
            // SAR chains are hooked up in the constructor so the slot dependencies exist before
            // any placement pass runs.
            HookupSarChains();
        }

        public override bool Place()
        {
            var b = base.Place();
            // IDAC enable inputs are only simplified after a successful placement, since the check
            // depends on each IDAC's placed location.
            if (b)
            {
                AbsorbIDACEnableInputs();
            }
            return b;
        }

        /// <summary>
        /// A hook for subclasses to add any architecture-specific processing after the partitions are created.
        /// The entry-zero for the partitions list should contains pcells with locations and net-dependencies.
        /// </summary>
        /// <param name="partitions">Partitions, created by the base class.</param>
        protected override void DoArchSpecificPostPlacement(IList<CyPkPlcPartition> partitions)
        {
            AddOpampResistors(partitions);
        }

        /// <summary>
        /// An enable input to a vIDAC must always be on when both:
        ///    the EN pin is driven by a constant AND
        ///    the cell is not connected to any DSIs
        /// If that is the case, we can remove this override 
        /// property so that the absorber can finish the job.
        /// </summary>
        private void AbsorbIDACEnableInputs()
        {
            var ourChip   = m_mgr.MappedDesign.Chip;
            var ourDesign = m_mgr.MappedDesign;
            
            foreach (var comp in ourDesign.CompMgr)
            {
                var idac = comp as CyP4CsIdacCell;
                if (idac != null)
                {
                    var ffbLoc = (CyPkFFBLocation)idac.Location;
                    var ffbBox = ourChip.GetFFBAt(ffbLoc.BlkType, ffbLoc.BlkId);
                    var sig = ourChip.Params.LocationOnDSI(ffbBox, "en");
                    // The enable override is dropped only when the placed block has no DSI route
                    // for "en" and the enable is tied to constant one, leaving the absorber to
                    // finish.
                    if ((sig == null) && (idac.En != null) && idac.En.IsOne)
                    {
                        idac.En = null;
                    }
                }
            }
        }

        protected override void InitializeConstraints()
        {
            base.InitializeConstraints();

            var dcDevice = m_mgr.MappedDesign.Chip.DeviceNode;

            // hook up constraints here
            CyPkPlcConstraint constraint;

            if (dcDevice.IpBlocks.GetIPBlockInfo("m0s8lpcomp").HwCount > 0)
            {
                constraint = new CyP4PlcLpCompConstraint(m_mgr, this);
                constraint.RegisterWithPlacer();
            }

            if (CyPkAnalogUtils.GetCsdCount(dcDevice) > 0)
            {
                constraint = new CyP4PlcCSDPinConstraint(m_mgr, this);
                constraint.RegisterWithPlacer();

                constraint = new CyP4CSDPinCountContraint(m_mgr, this);
                constraint.RegisterWithPlacer();

                // The IDAC v2 constraint applies only when one of the v2 CSD blocks exists, and
                // only inside the branch where a CSD is present.
                if (dcDevice.IpBlocks.GetIPBlockInfo("m0s8csdv2").HwCount > 0 || dcDevice.IpBlocks.GetIPBlockInfo("mxcsdv2").HwCount > 0)
                {
                    constraint = new CyP4PlcIDACv2Constraint(m_mgr, this);
                    constraint.RegisterWithPlacer();
                }
            }

            if (m_mgr.HasPASS)
            {
                constraint = new CyP4PlcOpampConstraint(m_mgr, this);
                constraint.RegisterWithPlacer();

                constraint = new CyP4PlcSARVRefConstraint(m_mgr, this);
                constraint.RegisterWithPlacer();

                constraint = new CyP4PlcOpampHwMuxConstraint(m_mgr, this);
                constraint.RegisterWithPlacer();

                constraint = new CyP4PlcSarInputConstraint(m_mgr, this);
                constraint.RegisterWithPlacer();

                constraint = new CyP4OpampCSDConstraint(m_mgr, this);
                constraint.RegisterWithPlacer();
            }

            constraint = new CyP4PlcFixedGPIOConstraint(m_mgr, this);
            constraint.RegisterWithPlacer();
        }

        private void HookupSarChains()
        {
            // With one SAR or none there is no chain to hook up.
            if (CyPkAnalogUtils.GetSarCount(m_mgr.MappedDesign.Chip.DeviceNode) <= 1)
                return;

            foreach (var locSlot in LocToSlot)
            {
                CyPkLocation loc = locSlot.Key;
                CyPkPlcSlot slot = locSlot.Value;
                var hodLoc = loc as CyHierarchicalFFBLocation;
                var ioLoc = loc as CyPkIOBoxLocation;

                if ((hodLoc != null) && (hodLoc.BlkType == CyPkFFBLocation.FFBType.OA))
                {
                    // Each opamp slot is made a dependency of the SAR that belongs to the same
                    // PASS instance, mapped from the opamp's hierarchy id.
                    var passId = CyHierarchicalFFBLocation.CreateFromFFBLoc(hodLoc.ChipId, hodLoc.BlkType, hodLoc.BlkId).HodId;
                    var ffId = CyPkAnalogUtils.GetPassIndex(m_mgr.MappedDesign.Chip.DeviceNode, passId);
                    var sarLoc = CyHierarchicalFFBLocation.CreateFromFFBLoc(0, CyPkFFBLocation.FFBType.SARADC, ffId);

                    // The indexer throws if the device has no slot for the computed SAR location.
                    CyPkPlcSlot sarSlot = LocToSlot[sarLoc];
                    // SAR doesn't need any dependent nets to be routed in this implementation, but
                    // the algorithm that checks to see if a slot has been placed is succeptible to early
                    // termination. One approach to avoid this problem is to define at least one dependency for
                    // each slot.
                    sarSlot.Cout.AddToList(String.Empty, slot);
                }
                else if (ioLoc != null)
                {
                    CyPad pad = m_mgr.MappedDesign.Chip.DeviceNode.PinPackage.GetPad((int)ioLoc.RealPortId, (int)ioLoc.IoId);
                    CyFixedFunction fixedFunc = pad?.GetFFBFromPad(CyPkFFBLocation.FFBType.SARMUX.ToString());
                    if (fixedFunc != null)
                    {
                        CyPkLocation sarLoc = CyHierarchicalFFBLocation.CreateFromFFBLoc(0, CyPkFFBLocation.FFBType.SARADC, fixedFunc.Inst);
                        CyPkPlcSlot sarSlot = LocToSlot[sarLoc];
                        // SAR doesn't need any dependent nets to be routed in this implementation, but
                        // the algorithm that checks to see if a slot has been placed is succeptible to early
                        // termination. One approach to avoid this problem is to define at least one dependency for
                        // each slot.
                        sarSlot.Cout.AddToList(String.Empty, slot);
                    }
                }
            }
        }

        private void AddOpampResistors(IEnumerable<CyPkPlcPartition> partitionList)
        {
            CyP4CompDefResistorStringCell resCompDef = m_mgr.MappedDesign.CompDefP4ResistorStringCell;

            foreach (CyPkPlcPartition partition in partitionList)
            {
                var resMap = new CyDictionary<int, CyP4ResistorStringCell>();
                foreach (CyP4AbufCell abuf in partition.GetAll<CyP4AbufCell>())
                {
                    // Buffers without a resistor lose their bottom port entirely so no dangling
                    // resistor connection remains.
                    if (!abuf.HasResistor)
                    {
                        abuf.RsBot = null;
                        abuf.DropPort(abuf.MyCompDef.RsBot);
                    }
                    else
                    {
                        var hodLoc = abuf.Location as CyHierarchicalFFBLocation;
                        var passId = hodLoc.HodId;
                        // One resistor string cell is shared per PASS instance; the map ensures
                        // the second buffer in the same instance reuses the cell created for the
                        // first.
                        resMap.TryGetValue(passId, out var resCell);
                        if (resCell == null)
                        {
                            var resName = m_mgr.MappedDesign.NameMgr.FindName("ctb" + passId + "_resistor_string");
                            resCell = new CyP4ResistorStringCell(m_mgr.MappedDesign, m_mgr.MappedDesign.NameMgr.FindName((string)resName));
                            resMap[passId] = resCell;
                            CyHierarchicalFFBLocation resLoc = CyHierarchicalFFBLocation.Create(m_mgr.MappedDesign.Chip.Location.ChipId,
                                                                                                CyPkFFBLocation.FFBType.RSB, 0, 
                                                                                                CyHierarchicalFFBLocation.AHodType.CTB, passId);
                            // force the placer again to attempt to place the resistor won't hurt.
                            LocToSlot[resLoc].SetContents(new CyPkPlcCell(resCell), true);
                            // The cell is placed at the fixed RSB location of that instance and
                            // marked as fixed so later analog place and route keeps it there.
                            resCell.Location = resLoc;
                            resCell.FixedByAnalogPR = true;
                        }

                        CyPortDef tap = null;
                        CyPortDef top = null;
                        CyPortDef bot = null;

                        // Buffer 0 in the instance uses the R0 taps and buffer 1 the R1 taps; any
                        // other index leaves the port definitions null.
                        if (hodLoc.IdInHod == 0)
                        {
                            tap = resCompDef.R0_tap;
                            top = resCompDef.R0_top;
                            bot = resCompDef.R0_bot;
                        }
                        else if (hodLoc.IdInHod == 1)
                        {
                            tap = resCompDef.R1_tap;
                            top = resCompDef.R1_top;
                            bot = resCompDef.R1_bot;
                        }

                        resCell.AddPort(abuf.Vminus, tap, CySignalType.Analog);
                        // The 10x output drives the resistor top when it has more than one real
                        // target; otherwise the 1x output is used.
                        var sig = CyHOBTOCell.GetActualTargetCount(abuf.Vout10) > 1 ? abuf.Vout10 : abuf.Vout1;
                        resCell.AddPort(sig, top, CySignalType.Analog);
                        resCell.AddPort(abuf.RsBot, bot, CySignalType.Analog);

                        // The buffer's bottom reference is cleared after it is handed to the
                        // resistor string so the net is not connected twice.
                        abuf.RsBot = null;
                    }
                }
            }
        }
    }
}
