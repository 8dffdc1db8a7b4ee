/*
 * Turns the mapped design's components into placer blocks and records, in the caller's
 * cellBlockMap, which block stands for each component. It works in three phases. First, one pass
 * over the component manager creates the macrocell blocks and gathers their main-equation product
 * terms. A second pass builds everything else: chained datapath blocks, linked I/O bundle blocks,
 * carry sub-chains, and one block per recognised fixed-function kind. Only after every block
 * exists does a final phase call Init on macrocells, placer blocks and carry sub-chain heads,
 * passing the shared m_signals and m_pterms collections.
 */
using System;


using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Utils;


using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;


using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitterPSoC.P35.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    partial class CyP3Placer : ICyPinUsage
    {
        /// <summary>
        /// Fills cellBlockMap as it creates blocks, so the map is complete only when the creation
        /// passes end. It is handed to Init on placer blocks and carry sub-chain heads, but not on
        /// macrocells. Besides the map, it grows m_macrocells, m_pterms, m_placerBlocks and the
        /// signal set built by AddSignalsForComp. It also calls ProcessMCLocation for each
        /// macrocell.
        /// </summary>
        private void BuildNetlist(CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            // The first pass handles only macrocells. The second pass skips them, so each
            // macrocell is processed exactly once.
            foreach (CyComp comp in m_mapped.CompMgr)
            {
                if (comp.CompDef.Name == "macrocell")
                {
                    // The cast depends only on the definition name being "macrocell"; a component
                    // with that name that is not a CyPkMacroCell would raise InvalidCastException
                    // here.
                    CyPkMacroCell mc = (CyPkMacroCell)comp;
                    AddSignalsForComp(mc);
                    // Macrocell blocks are kept in m_macrocells, not m_placerBlocks, and are
                    // initialised separately below.
                    CyP3PlcMC plcMc = new CyP3PlcMC(mc);
                    m_macrocells.Add(plcMc);

                    // If a macrocell has no main equation, it adds no product terms. Otherwise its
                    // terms are appended to m_pterms in equation order, and m_pterms then goes to
                    // every Init call.
                    CyEqn mainEqn = mc.GetMainEqn();
                    if (mainEqn != null)
                    {
                        foreach (CyPterm pterm in mainEqn.Pterms)
                        {
                            m_pterms.Add(pterm);
                        }
                    }

                    cellBlockMap.Add(comp, plcMc);

                    // Called after the macrocell block is already in m_macrocells and
                    // cellBlockMap.
                    ProcessMCLocation(plcMc);
                }
            }
            // The second pass covers every other component kind, choosing a branch by comparing
            // the definition name as an exact, case-sensitive string.
            foreach (CyComp comp in m_mapped.CompMgr)
            {
                if (comp.CompDef.Name == "macrocell")
                {
                    //  Macrocell has already been accounted for.
                }
                else if (comp.CompDef.Name == "datapathcell")
                {
                    //  Create a new datapath block for every chained datapath cell
                    CyPkDatapathCell cell = (CyPkDatapathCell)comp;
                    // Only the head of a datapath chain, the cell with no previous cell, starts a
                    // walk. For a chain A→B→C, meeting A creates blocks for A, B and C. Meeting B
                    // or C later does nothing, because each has a previous cell and is already in
                    // cellBlockMap.
                    if (cell.GetPrevInChain() == null)
                    {
                        CyP3PlcDP prevDp = null;
                        CyPkDatapathCell curCell = cell;
                        // A do-while loop is used because the head itself always gets a block
                        // before the next-in-chain link is followed.
                        do
                        {
                            AddSignalsForComp(curCell);
                            CyP3PlcDP plcDatapath = new CyP3PlcDP(curCell);
                            m_placerBlocks.Add(plcDatapath);
                            cellBlockMap.Add(curCell, plcDatapath);
                            // Links the new block back to the block made in the previous
                            // iteration, so the placer blocks form the same doubly linked chain as
                            // the packed cells. The head has no predecessor, so its PrevDPInChain
                            // is never set here.
                            if (prevDp != null)
                            {
                                prevDp.NextDPInChain = plcDatapath;
                                plcDatapath.PrevDPInChain = prevDp;
                            }
                            prevDp = plcDatapath;
                            curCell = curCell.GetNextInChain();
                        } while (curCell != null);
                    }
                }
                else if (comp.CompDef.Name == "iocell")
                {
                    //  Create an IO block for an entire I/O bundle.
                    CyPkIOCell cell = (CyPkIOCell)comp;
                    // I/O bundles follow the same head-only walk as datapath chains. Each cell in
                    // the bundle still gets its own CyP3PlcIO, and these are linked through
                    // NextInBundle/PrevInBundle.
                    if (cell.PrevInBundle == null)
                    {
                        CyP3PlcIO prevIO = null;
                        CyPkIOCell curCell = cell;
                        do
                        {
                            // Passes false for I/O cells; the inline note says the cell has no
                            // carries.
                            AddSignalsForComp(curCell, false /* no carries in an IOCell */);
                            CyP3PlcIO plcIO = new CyP3PlcIO(curCell);
                            m_placerBlocks.Add(plcIO);
                            cellBlockMap.Add(curCell, plcIO);
                            // The PrevInBundle test is true only for the bundle head. So if the
                            // head generates an interrupt, its LogicalPort component is also
                            // mapped to the head's block, and any Init that looks up the port gets
                            // that block.
                            if (curCell.GeneratesInterrupt && (curCell.PrevInBundle == null))
                            {
                                cellBlockMap.Add(curCell.LogicalPort, plcIO);
                            }
                            if (prevIO != null)
                            {
                                prevIO.NextInBundle = plcIO;
                                plcIO.PrevInBundle = prevIO;
                            }
                            prevIO = plcIO;
                            curCell = curCell.NextInBundle;
                        } while (curCell != null);
                    }
                }
                else if (comp.CompDef.Name == "carrycell")
                {
                    // Carry cells get no block or map entry here; CreateCarrySubChains deals with
                    // them. The m_carrySubChainHeads entries are initialised in the last loop.
                    var carryCell = (CyPkCCCell)comp;
                    CreateCarrySubChains(carryCell);
                }
                else
                {
                    // Stays null for the kinds that only contribute signals, so those kinds are
                    // added neither to m_placerBlocks nor to cellBlockMap. A definition name that
                    // matches no branch gets no AddSignalsForComp call and no block at all.
                    CyP3PlcBlock plcBlock = null;
                    if (comp.CompDef.Name == "controlcell")
                    {
                        // Most kinds with routed combinational logic use the one-argument call.
                        // Kinds whose notes say they have no combinational logic pass false.
                        AddSignalsForComp(comp);
                        plcBlock = new CyP3PlcCtrl((CyPkControlCell)comp);
                    }
                    else if (comp.CompDef.Name == "statuscell")
                    {
                        AddSignalsForComp(comp);
                        plcBlock = new CyP3PlcSC((CyPkStatusCell)comp);
                    }
                    else if (comp.CompDef.Name == "statusicell")
                    {
                        AddSignalsForComp(comp);
                        plcBlock = new CyP3PlcSCI((CyPkStatusICell)comp);
                    }
                    else if (comp.CompDef.Name == "synccell")
                    {
                        AddSignalsForComp(comp);
                        plcBlock = new CyP3PlcSync((CyPkSyncCell)comp);
                    }
                    else if (comp.CompDef.Name == "armcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an ARM */);
                        // CyPkPlcFFBlock is a generic wrapper; its second argument is the label
                        // string for the block type, here "ARM".
                        plcBlock = new CyPkPlcFFBlock<CyPkArmCell>((CyPkArmCell)comp, "ARM");
                    }
                    else if (comp.CompDef.Name == "interrupt")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an interrupt */);
                        plcBlock = new CyP3PlcIntr((CyPkInterruptCell)comp);
                    }
                    else if (comp.CompDef.Name == "drqcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in a DRQ */);
                        plcBlock = new CyP3PlcDrq((CyPkDrqCell)comp);
                    }
                    else if (comp.CompDef.Name == "count7cell")
                    {
                        AddSignalsForComp(comp);
                        // count7 cells reuse the control-cell block type CyP3PlcCtrl instead of
                        // having their own block class.
                        plcBlock = new CyP3PlcCtrl((CyPkCount7Cell)comp);
                    }
                    else if (comp.CompDef.Name == "dsmodcell")
                    {
                        AddSignalsForComp(comp);
                        plcBlock = new CyPkPlcFFBlock<CyPkDsModCell>((CyPkDsModCell)comp, "DS Modulator");
                    }
                    else if (comp.CompDef.Name == "vidaccell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in a VIDAC */);
                        plcBlock = new CyPkPlcFFBlock<CyPkVidacCell>((CyPkVidacCell)comp, "VIDAC Block");
                    }
                    else if (comp.CompDef.Name == "sccell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an SC */);
                        plcBlock = new CyP3PlcScBlock((CyPkScblockCell)comp);
                    }
                    else if (comp.CompDef.Name == "comparatorcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in a COMPARATOR */);
                        plcBlock = new CyPkPlcFFBlock<CyPkComparatorCell>((CyPkComparatorCell)comp, "Comparator Block");
                    }
                    else if (comp.CompDef.Name == "connectorcell")
                    {
                        // Connector and SIOREF cells only contribute signals. plcBlock stays null,
                        // so they get no placer block and no map entry.
                        AddSignalsForComp(comp, false /* no combinational logic in a CONNECTOR block */);
                    }
                    else if (comp.CompDef.Name == "siorefcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in a SIOREF block */);
                    }
                    else if (comp.CompDef.Name == "amuxcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in a AMUX block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkAmuxCell>((CyPkAmuxCell)comp, "Amux Block");
                    }
                    else if (comp.CompDef.Name == "abufcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an ABUF block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkAbufCell>((CyPkAbufCell)comp, "Opamp Block");
                    }
                    else if (comp.CompDef.Name == "csabufcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an CsAbuf block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkCsAbufCell>((CyPkCsAbufCell)comp, "CapSense Buffer");
                    }
                    else if (comp.CompDef.Name == "vrefcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in a Vref block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkVrefCell>((CyPkVrefCell)comp, "Vref Block");
                    }
                    else if (comp.CompDef.Name == "cancell")
                    {
                        AddSignalsForComp(comp);
                        plcBlock = new CyPkPlcFFBlock<CyPkCanCell>((CyPkCanCell)comp, "CAN Block");
                    }
                    else if (comp.CompDef.Name == "decimatorcell")
                    {
                        AddSignalsForComp(comp);
                        plcBlock = new CyPkPlcFFBlock<CyPkDecimatorCell>((CyPkDecimatorCell)comp, "Decimator Block");
                    }
                    else if (comp.CompDef.Name == "i2ccell")
                    {
                        AddSignalsForComp(comp);
                        plcBlock = new CyPkPlcFFBlock<CyPkI2cCell>((CyPkI2cCell)comp, "I2C Block");
                    }
                    else if (comp.CompDef.Name == "timercell")
                    {
                        AddSignalsForComp(comp);
                        plcBlock = new CyPkPlcFFBlock<CyPkTimerCell>((CyPkTimerCell)comp, "Timer Block");
                    }
                    else if (comp.CompDef.Name == "dfbcell")
                    {
                        AddSignalsForComp(comp);
                        plcBlock = new CyPkPlcFFBlock<CyPkDfbCell>((CyPkDfbCell)comp, "DFB Block");
                    }
                    else if (comp.CompDef.Name == "usbcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in a USB block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkUsbCell>((CyPkUsbCell)comp, "USB Block");
                    }
                    else if (comp.CompDef.Name == "lcdctrlcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in a LCD control block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkLcdCtrlCell>((CyPkLcdCtrlCell)comp, "LCD Ctrl Block");
                    }
                    else if (comp.CompDef.Name == "emifcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an EMIF block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkEmifCell>((CyPkEmifCell)comp, "EMIF Block");
                    }
                    else if (comp.CompDef.Name == "clockctrlcell")
                    {
                        // Clock control cells add their signals but get no block. As the note
                        // says, clock routing is left to the routers, and none of this cell's
                        // connections appear in the netlist as a block.
                        AddSignalsForComp(comp, false);

                        //	HACK It appears that the interconnect information does not include a lot of usages of the clock.  Leave it to the routers to
                        //	figure out how to route the clock.  Don't represent it in the Netlist.
                    }
                    else if (comp.CompDef.Name == "clockblockcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in a Clock Block block */);
                        plcBlock = new CyPkPlcClockBlock((CyP3ClockBlockCell)comp);
                    }
                    else if (comp.CompDef.Name == "logicalport")
                    {
                        // Logical ports get no block of their own here. The only way one enters
                        // cellBlockMap is through an interrupt-generating I/O bundle head, as
                        // handled above.
                        AddSignalsForComp(comp, false);

                        //	Nothing else needs to be done here.
                    }
                    else if (comp.CompDef.Name == "lpfcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an LPF block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkLpfCell>((CyPkLpfCell)comp, "LPF Block");
                    }
                    else if (comp.CompDef.Name == "boostcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an Boost block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkBoostCell>((CyPkBoostCell)comp, "Boost Block");
                    }
                    else if (comp.CompDef.Name == "cachecell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an Cache block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkCacheCell>((CyPkCacheCell)comp, "Cache Block");
                    }
                    else if (comp.CompDef.Name == "spccell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an Spc block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkSpcCell>((CyPkSpcCell)comp, "SPC Block");
                    }
                    else if (comp.CompDef.Name == "pmcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an Pm block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkPmCell>((CyPkPmCell)comp, "Pm Block");
                    }
                    else if (comp.CompDef.Name == "lvdcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an LVD block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkLvdCell>((CyPkLvdCell)comp, "LVD Block");
                    }
                    else if (comp.CompDef.Name == "tfaultcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an tFault block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkTFaultCell>((CyPkTFaultCell)comp, "Timing Fault Block");
                    }
                    else if (comp.CompDef.Name == "capsensecell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an CapSense block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkCapSenseCell>((CyPkCapSenseCell)comp, "CapSense Block");
                    }
                    else if (comp.CompDef.Name == "sarcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in an SAR block */);
                        plcBlock = new CyPkPlcFFBlock<CyPkSarCell>((CyPkSarCell)comp, "SAR Block");
                    }
                    else if (comp.CompDef.Name == "analoglocationcell")
                    {
                        // The analog location, terminal reserve, stay-awake, no-connect and
                        // annotation cells below all follow the same pattern: signals only, no
                        // block.
                        AddSignalsForComp(comp, false);
                    }
                    else if (comp.CompDef.Name == "terminalreservecell")
                    {
                        AddSignalsForComp(comp, false);
                    }
                    else if (comp.CompDef.Name == "stayawakecell")
                    {
                        AddSignalsForComp(comp, false);
                    }
                    else if (comp.CompDef.Name == "analognoconnectcell")
                    {
                        AddSignalsForComp(comp, false);

                        //	This component doesn't appear to add anything interesting.
                    }
                    else if (comp.CompDef.Name == "annotationuniversalcell")
                    {
                        AddSignalsForComp(comp, false);
                    }
                    else if (comp.CompDef.Name == "annotationnoconnectcell")
                    {
                        AddSignalsForComp(comp, false);
                    }
                    else if (comp.CompDef.Name == "m0s8clockblockcell")
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in a Clock Block block */);
                        // The M0S8 clock block uses the same CyPkPlcClockBlock wrapper as the
                        // clockblockcell branch, just with a different cell type cast.
                        plcBlock = new CyPkPlcClockBlock((CyM0S8ClockBlockCell)comp);
                    }
                    else if (comp.CompDef.Name == "m0s8clockgenblockcell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyM0S8ClockGenBlockCell>((CyM0S8ClockGenBlockCell)comp, "M0S8 Clock Gen Block");
                    }
                    else if (comp.CompDef.Name == "m0s8srsscell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyM0S8SrssCell>((CyM0S8SrssCell)comp, "SRSS Block");
                    }
                    else if (comp.CompDef.Name == "m0s8cpusscell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyM0S8CpussCell>((CyM0S8CpussCell)comp, "CPUSS Block");
                    }
                    else if (comp.CompDef.Name == "m0s8iosscell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyM0S8IossCell>((CyM0S8IossCell)comp, "IOSS Block");
                    }
                    else if (comp.CompDef.Name == "ssccell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyM0S8SscCell>((CyM0S8SscCell)comp, "SSC Block");
                    }
                    else if (comp.CompDef.Name == "m0s8tsscell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyM0S8TssCell>((CyM0S8TssCell)comp, "TSS Block");
                    }
                    else if (comp.CompDef.Name == "m0s8tcpwmcell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyP4TcpwmCell>((CyP4TcpwmCell)comp, "Tcpwm Block");
                    }
                    else if (comp.CompDef.Name == "m0s8scbcell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyP4ScbCell>((CyP4ScbCell)comp, "SCB Block");
                    }
                    else if (comp.CompDef.Name == "m0s8lcdcell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyP4LcdCell>((CyP4LcdCell)comp, "LCD Block");
                    }
                    else if (comp.CompDef.Name == "p4blecell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyP4BleCell>((CyP4BleCell)comp, "BLE Block");
                    }
                    else if (comp.CompDef is CyHOBTOCompDef)
                    {
                        AddSignalsForComp(comp, false /* no combinational logic in a Hybrid OTP block */);
                        // This branch tests the definition's type rather than its name, and it
                        // sits inside the name chain. So any earlier name match takes precedence,
                        // and the block's label comes from CyResourceUsage.GetFriendlyName instead
                        // of a fixed string.
                        plcBlock = new CyPkPlcFFBlock<CyHOBTOCell>((CyHOBTOCell)comp, CyResourceUsage.GetFriendlyName(comp.CompDef));
                    }
                    else if (comp.CompDef.Name == "p4lpcompblockcell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyP4LPCompBlockCell>((CyP4LPCompBlockCell)comp, "LPComp Block");
                    }
                    else if (comp.CompDef.Name == "p4passblockcell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyP4PassBlockCell>((CyP4PassBlockCell)comp, "PASS Block");
                    }
                    else if (comp.CompDef.Name == "p4usbcell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyP4UsbCell>((CyP4UsbCell)comp, "USB Block");
                    }
                    else if (comp.CompDef.Name == "p4usbpdcell")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyP4UsbPdCell>((CyP4UsbPdCell)comp, "USBPD Block");
                    }
                        // MXS40 THINGS
                    else if (comp.CompDef.Name == "Clock")
                    {
                        // The MxS40 kinds have upper-case definition names such as "Clock" and
                        // "SRSS". Because the comparison is case-sensitive, they never collide
                        // with the lower-case names above, such as "clockblockcell" or
                        // "m0s8srsscell".
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcClockBlock((CyMxS40ClockBlockCell)comp);
                    }
                    else if (comp.CompDef.Name == "CLK_GEN")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyMxS40ClockGenBlockCell>((CyMxS40ClockGenBlockCell)comp, "MxS40 Clock Gen Block");
                    }
                    else if (comp.CompDef.Name == "SRSS")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyMxS40SrssCell>((CyMxS40SrssCell)comp, "SRSS Block");
                    }
                    else if (comp.CompDef.Name == "CPUSS")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyMxS40CpussCell>((CyMxS40CpussCell)comp, "CPUSS Block");
                    }
                    else if (comp.CompDef.Name == "IOSS")
                    {
                        AddSignalsForComp(comp, false);
                        plcBlock = new CyPkPlcFFBlock<CyMxS40IossCell>((CyMxS40IossCell)comp, "IOSS Block");
                    }

                    // Only kinds that produced a block are recorded. Each one is added to
                    // m_placerBlocks and, under its component key, to cellBlockMap.
                    if (plcBlock != null)
                    {
                        m_placerBlocks.Add(plcBlock);
                        cellBlockMap.Add(comp, plcBlock);
                    }
                }
            }
            // Init runs only after both creation passes have finished. So when any Init receives
            // cellBlockMap, the map already holds every datapath, I/O, fixed-function and
            // macrocell block this method creates.
            foreach (var plcMc in m_macrocells)
            {
                // Macrocells get null instead of cellBlockMap. They are initialised only from the
                // signal set and product-term list.
                plcMc.Init(m_signals, m_pterms, null);
            }
            foreach (var plcBlock in m_placerBlocks)
            {
                // Placer blocks, including chained datapath and bundled I/O blocks, are
                // initialised in the order they were added during the second pass.
                plcBlock.Init(m_signals, m_pterms, cellBlockMap);
            }
            foreach (var carrySubChainHead in m_carrySubChainHeads)
            {
                // Each carry sub-chain head entry is a pair, and only its Second element is
                // initialised. It receives the same signals, product terms and complete map as the
                // other blocks.
                carrySubChainHead.Second.Init(m_signals, m_pterms, cellBlockMap);
            }
        }
    }
}
