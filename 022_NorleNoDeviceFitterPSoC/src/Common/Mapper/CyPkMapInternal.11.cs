/*
 * Builds a place-and-route datapath cell from one RTL datapath component. It copies the
 * component's properties onto a new CyPkDatapathCell, then walks the component's ports, clones
 * each used signal through CloneInpSigFromRtl and binds it to the matching slot of the cell.
 * Control inputs fill fixed slots, and status outputs go into a combinational or a registered slot
 * depending on a per-output sync property. Any other port name is checked as a chain port that
 * must pair with a neighbouring datapath in both directions. While walking, the code counts
 * outputs, group B inputs and chain links and reports limits through mpr calls. Finally it decodes
 * the binary cy_dpconfig string and the four init properties into the cell's control bytes and
 * register initial values.
 */
using System;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    /// <summary>
    /// This is the internal class in new mapper responsible for mapping IP core instances to the concrete fitted instances
    /// and some other PK-related post processing
    /// </summary>
    abstract partial class CyPkMapInternal
    {
        #region Methods auxiliary

        /*++
        Converts DataPathCell to PkDatapathCell. 
        --*/
        private void CreateDataPath(NorleNo.Common.Db.DeviceDb.Arch.CyComp comp)
        {
            NorleNo.Common.Db.DeviceDb.Arch.CySigMgr sigMgr = m_mapped.SigMgr;
            NorleNo.Device.FitterPSoC.Common.Mapped.CyPkCompDefDatapathCell compDefDPCell = CompDefDPCell;
            // Every step below fills this one cell, which is named after the RTL component so that
            // messages and later stages can match the two.
            NorleNo.Device.FitterPSoC.Common.Mapped.CyPkDatapathCell pkDPCell = new NorleNo.Device.FitterPSoC.Common.Mapped.CyPkDatapathCell(m_mapped, comp.Name);

            // The first datapath reached through each chain direction is remembered here. Every
            // later chain port on the same side must lead to that same component, or the chaining
            // is reported as invalid.
            CyComp chainOutStartCell = null;
            CyComp chainInStartCell = null;
            // These count the chain ports whose pairing checked out, one count per side. Each
            // count is compared with half the chain-port table at the end.
            int ccountLSB = 0;
            int ccountMSB = 0;
            // There is one flag per entry in DP_CHAIN_PORT_NAMES. Each flag records whether the
            // component exposed that chain port, so the ports it lacks can still be added to the
            // chain messages afterwards.
            int numdpports = DP_CHAIN_PORT_NAMES.GetLength(0);
            bool[] hadDPPort = new bool[numdpports];
            // Table entries below this index are paired the opposite way from the rest when the
            // code decides which end of a link is the head.
            const int num_lo_ports = 4;
            // This collects the signals that drive cs_addr, route_si, route_ci and the four load
            // inputs. Its Count is checked against a limit of 6 after the loop.
            CySet<CySignal> group_B = new CySet<CySignal>();
            // This counts status outputs that are kept, with a limit of 6. An ff0 or ff1 output
            // only adds to it when its signal has more than one target.
            int numOuts = 0;

            // These strings are built up by AccumulateDPPortInfo for each chain port. They are
            // only used as detail text if a chain count turns out wrong.
            string RegMsgLSB = "";
            string RegMsgMSB = "";
            string UnregMsgLSB = "";
            string UnregMsgMSB = "";

            // Each sync flag is set and tested inside its own case only. None of them is read
            // after the switch.
            bool isSyncCE0, isSyncCL0, isSyncZ0, isSyncFF0, isSyncCE1, isSyncCL1, isSyncZ1, isSyncFF1;
            bool isSyncOvMsb, isSyncCoMsb, isSyncCMsb;
            bool isSyncF0Bus, isSyncF0Blk, isSyncF1Bus, isSyncF1Blk;
            bool isSyncSo;

            // The running application is fetched once here. Its ExecutableName appears in every
            // register-overuse message below.
            CyApp currentApp = CyApp.GetCurrentApp();

            // copy the instance's properties onto the datapath cell
            pkDPCell.MergePropSet(comp, true);

            // Ports are handled in the order comp.Ports yields them. That order matters whenever
            // two ports compete for the same registered slot.
            foreach (NorleNo.Common.Db.DeviceDb.Arch.CyPort port in comp.Ports)
            {
                // Get the port name
                NorleNo.Common.Db.DeviceDb.Arch.CyName portName = port.Name;

                // Get the connected signal 
                NorleNo.Common.Db.DeviceDb.Arch.CySignal sig = port.Signal;

                // In the interest of speed we're going to avoid doing any invocations and 
                // checks below if the input port is not connected to something.
                if (sig == null) continue;

                // A port is skipped here when it is an output whose signal has no targets, is not
                // an external pin and does not drive a clock. Such unused outputs never reach a
                // slot and never add to numOuts.
                if (sig.IsExternalPin || port.PortDef.Direction != NorleNo.Common.Db.DeviceDb.Arch.CyDirection.eOUTPUT || sig.NumTargets != 0 || sig.IsClockDriver)
                {
                    //Convert internal signal to a place & route one to the extent they differ
                    NorleNo.Common.Db.DeviceDb.Arch.CySignal sigConn = CloneInpSigFromRtl(sig, sigMgr);

                    // The cases below match on the port definition's name. The default branch
                    // compares the instance's portName against the chain table instead.
                    switch (port.PortDef.Name)
                    {
                        // A constant clock signal is not bound to the cell. It only triggers the
                        // DatapathWithoutClk message, so the cell keeps no clock.
                        case "clk":
                            if (!sig.IsConstant)
                            {
                                pkDPCell.SetClock(sigConn);
                            }
                            else
                            {
                                mpr.DatapathWithoutClk(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value);
                            }
                            
                            break;

                        // In this switch, continue moves straight on to the next port and skips
                        // the rest of the handling. Here a reset is ignored when its cloned signal
                        // is zero.
                        case "reset":
                            if (sigConn.IsZero) continue;
                            // Reset is bound through the port and the Reset definition, not
                            // through sigConn like the other inputs.
                            CloneInpSigFromRtlPort(port, pkDPCell, compDefDPCell.Reset, sigMgr);
                            break;

                        // Only offsets 0 to 2 of cs_addr are accepted. A zero signal or any other
                        // offset is dropped and is not added to group_B.
                        case "cs_addr":
                            if (sig.IsZero || port.Offset < 0 || port.Offset >= 3) continue;
                            pkDPCell.SetSignal(sigConn, compDefDPCell.CSAddr, port.Offset);
                            group_B.Add(sigConn);
                            break;

                        // Each of these single-bit inputs skips a zero signal. Otherwise it binds
                        // the clone to its own slot and adds it to group_B, which counts toward
                        // the group B limit.
                        case "route_si":
                            if (sig.IsZero) continue;
                            pkDPCell.SetSignal(sigConn, compDefDPCell.RouteSi);
                            group_B.Add(sigConn);
                            break;

                        case "route_ci":
                            if (sig.IsZero) continue;
                            pkDPCell.SetSignal(sigConn, compDefDPCell.RouteCi);
                            group_B.Add(sigConn);
                            break;

                        case "f0_load":
                            if (sig.IsZero) continue;
                            pkDPCell.SetSignal(sigConn, compDefDPCell.F0Load);
                            group_B.Add(sigConn);
                            break;

                        case "f1_load":
                            if (sig.IsZero) continue;
                            pkDPCell.SetSignal(sigConn, compDefDPCell.F1Load);
                            group_B.Add(sigConn);
                            break;

                        case "d0_load":
                            if (sig.IsZero) continue;
                            pkDPCell.SetSignal(sigConn, compDefDPCell.D0Load);
                            group_B.Add(sigConn);
                            break;

                        case "d1_load":
                            if (sig.IsZero) continue;
                            pkDPCell.SetSignal(sigConn, compDefDPCell.D1Load);
                            group_B.Add(sigConn);
                            break;

                        // With ce0_sync true, which is also the default when the property is
                        // absent, the signal goes into the combinational slot and replaces any
                        // earlier one. Otherwise it takes the registered slot only if that slot is
                        // still empty, and an occupied slot produces an overuse message. In every
                        // branch, numOuts goes up by one.
                        case "ce0":
                            isSyncCE0 = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("ce0_sync"), true);
                            if (isSyncCE0)
                            {
                                pkDPCell.ce0Comb = sigConn;
                            }
                            else if (pkDPCell.ce0Reg == null)
                            {
                                pkDPCell.ce0Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        // The cl0, z0, ce1, cl1, z1, ov_msb, co_msb, cmsb, status and so cases
                        // repeat the ce0 pattern, each with its own sync property and its own pair
                        // of slots.
                        case "cl0":
                            isSyncCL0 = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("cl0_sync"), true);
                            if (isSyncCL0)
                            {
                                pkDPCell.cl0Comb = sigConn;
                            }
                            else if (pkDPCell.cl0Reg == null)
                            {
                                pkDPCell.cl0Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "z0":
                            isSyncZ0 = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("z0_sync"), true);
                            if (isSyncZ0) pkDPCell.z0Comb = sigConn;
                            else if (pkDPCell.z0Reg == null)
                            {
                                pkDPCell.z0Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        // ff0 uses the same comb/reg choice as ce0. It adds to numOuts only when
                        // its signal fans out to two or more targets. For example, a single-target
                        // ff0 leaves the count unchanged.
                        case "ff0":
                            isSyncFF0 = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("ff0_sync"), true);
                            if (isSyncFF0) pkDPCell.ff0Comb = sigConn;
                            else if (pkDPCell.ff0Reg == null)
                            {
                                pkDPCell.ff0Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            if (sigConn.NumTargets > 1) ++numOuts; // FF only counts if sig has > 1 targets
                            break;

                        case "ce1":
                            isSyncCE1 = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("ce1_sync"), true);
                            if (isSyncCE1) pkDPCell.ce1Comb = sigConn;
                            else if (pkDPCell.ce1Reg == null)
                            {
                                pkDPCell.ce1Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "cl1":
                            isSyncCL1 = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("cl1_sync"), true);
                            if (isSyncCL1) pkDPCell.cl1Comb = sigConn;
                            else if (pkDPCell.cl1Reg == null)
                            {
                                pkDPCell.cl1Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "z1":
                            isSyncZ1 = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("z1_sync"), true);
                            if (isSyncZ1) pkDPCell.z1Comb = sigConn;
                            else if (pkDPCell.z1Reg == null)
                            {
                                pkDPCell.z1Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        // ff1 follows the same rule as ff0. It only counts as an output when its
                        // signal has more than one target.
                        case "ff1":
                            isSyncFF1 = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("ff1_sync"), true);
                            if (isSyncFF1) pkDPCell.ff1Comb = sigConn;
                            else if (pkDPCell.ff1Reg == null)
                            {
                                pkDPCell.ff1Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            if (sigConn.NumTargets > 1) ++numOuts;
                            break;

                        case "ov_msb":
                            isSyncOvMsb = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("ov_sync"), true);
                            if (isSyncOvMsb) pkDPCell.ovMsbComb = sigConn;
                            else if (pkDPCell.ovMsbReg == null)
                            {
                                pkDPCell.ovMsbReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "co_msb":
                            isSyncCoMsb = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("co_sync"), true);
                            if (isSyncCoMsb) pkDPCell.coMsbComb = sigConn;
                            else if (pkDPCell.coMsbReg == null)
                            {
                                pkDPCell.coMsbReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "cmsb":
                            isSyncCMsb = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("cmsb_sync"), true);
                            if (isSyncCMsb) pkDPCell.cMsbComb = sigConn;
                            else if (pkDPCell.cMsbReg == null)
                            {
                                pkDPCell.cMsbReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "f0_bus_stat":
                            isSyncF0Bus = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("f0_bus_sync"), true);
                            if (isSyncF0Bus) pkDPCell.f0BusStatComb = sigConn;
                            else if (pkDPCell.f0BusStatReg == null)
                            {
                                pkDPCell.f0BusStatReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "f0_blk_stat":
                            isSyncF0Blk = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("f0_blk_sync"), true);
                            if (isSyncF0Blk) pkDPCell.f0BlkStatComb = sigConn;
                            else if (pkDPCell.f0BlkStatReg == null)
                            {
                                pkDPCell.f0BlkStatReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "f1_bus_stat":
                            isSyncF1Bus = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("f1_bus_sync"), true);
                            if (isSyncF1Bus) pkDPCell.f1BusStatComb = sigConn;
                            else if (pkDPCell.f1BusStatReg == null)
                            {
                                pkDPCell.f1BusStatReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "f1_blk_stat":
                            isSyncF1Blk = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("f1_blk_sync"), true);
                            if (isSyncF1Blk) pkDPCell.f1BlkStatComb = sigConn;
                            else if (pkDPCell.f1BlkStatReg == null)
                            {
                                pkDPCell.f1BlkStatReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "so":
                            isSyncSo = GetBoolPropVal(pkDPCell, m_mapped.NameMgr.FindName("so_sync"), true);
                            if (isSyncSo) pkDPCell.soComb = sigConn;
                            else if (pkDPCell.soReg == null)
                            {
                                pkDPCell.soReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        // The explicit _reg ports write the same registered slots as the non-sync
                        // outputs. For example, a non-sync ce0 that comes before ce0_reg takes
                        // ce0Reg, so ce0_reg then reports overuse instead of replacing it.
                        case "ce0_reg":
                            if (pkDPCell.ce0Reg == null)
                            {
                                pkDPCell.ce0Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "cl0_reg":
                            if (pkDPCell.cl0Reg == null)
                            {
                                pkDPCell.cl0Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "z0_reg":
                            if (pkDPCell.z0Reg == null)
                            {
                                pkDPCell.z0Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "ff0_reg":
                            if (pkDPCell.ff0Reg == null)
                            {
                                pkDPCell.ff0Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "ce1_reg":
                            if (pkDPCell.ce1Reg == null)
                            {
                                pkDPCell.ce1Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "cl1_reg":
                            if (pkDPCell.cl1Reg == null)
                            {
                                pkDPCell.cl1Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "z1_reg":
                            if (pkDPCell.z1Reg == null)
                            {
                                pkDPCell.z1Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        // As with ff1, the registered ff1 output only counts toward numOuts when
                        // its signal has more than one target.
                        case "ff1_reg":
                            if (pkDPCell.ff1Reg == null)
                            {
                                pkDPCell.ff1Reg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            if (sigConn.NumTargets > 1) ++numOuts;
                            break;

                        case "ov_msb_reg":
                            if (pkDPCell.ovMsbReg == null)
                            {
                                pkDPCell.ovMsbReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "co_msb_reg":
                            if (pkDPCell.coMsbReg == null)
                            {
                                pkDPCell.coMsbReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "cmsb_reg":
                            if (pkDPCell.cMsbReg == null)
                            {
                                pkDPCell.cMsbReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "f0_bus_stat_reg":
                            if (pkDPCell.f0BusStatReg == null)
                            {
                                pkDPCell.f0BusStatReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "f0_blk_stat_reg":
                            if (pkDPCell.f0BlkStatReg == null)
                            {
                                pkDPCell.f0BlkStatReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "f1_bus_stat_reg":
                            if (pkDPCell.f1BusStatReg == null)
                            {
                                pkDPCell.f1BusStatReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "f1_blk_stat_reg":
                            if (pkDPCell.f1BlkStatReg == null)
                            {
                                pkDPCell.f1BlkStatReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        case "so_reg":
                            if (pkDPCell.soReg == null)
                            {
                                pkDPCell.soReg = sigConn;
                            }
                            else
                            {
                                mpr.DatapathRegOutOveruse(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, comp.Name.Value, port.PortDef.Name, pkDPCell.ce0Comb.Name, sigConn.Name);
                            }
                            ++numOuts;
                            break;

                        // A zero signal is kept only when it is also an external pin. Offsets
                        // outside 0 to 7 are dropped. An accepted bit sets PIN_USED, and the OR
                        // leaves any POUT_USED already set in place.
                        case "pi":
                            // if it's not external pin or target dpudb_pin, then it's useless
                            if ((sig.IsZero) && (!sig.IsExternalPin)) continue;
                            if (port.Offset < 0 || port.Offset >= 8) continue;

                            //Specify this port
                            pkDPCell.SetSignal(sigConn, compDefDPCell.PIn, port.Offset);
                            //Specify this port for fitter routing to external pin.
                            pkDPCell.PinPoutMode |= NorleNo.Device.FitterPSoC.Common.Mapped.CyPkDatapathCell.PinPoutModes.PIN_USED;
                            break;

                        // A po bit is kept if something loads it, it is an external pin, or it
                        // drives a clock. Offsets outside 0 to 7 are dropped, and an accepted bit
                        // ORs POUT_USED into the mode.
                        case "po":
                            // if the port is valid, it'll either be driven by the datapath or input to the clock in dynamic oscillator
                            // or it'll be external so that it cannot be driven.
                            // if it's not external pin or driven output, then it's useless
                            if ( (sig.NumTargets < 1) && (!sig.IsExternalPin) && (!sig.IsClockDriver) ) continue;
                            if (port.Offset < 0 || port.Offset >= 8) continue;

                            //Specify this port
                            pkDPCell.SetSignal(sigConn, compDefDPCell.POut, port.Offset);

                            //Specify this port for fitter routing to external pin.
                            pkDPCell.PinPoutMode |= NorleNo.Device.FitterPSoC.Common.Mapped.CyPkDatapathCell.PinPoutModes.POUT_USED;
                            break;

                        default:
                            // Any port name not handled above is looked up in DP_CHAIN_PORT_NAMES.
                            // A name found there counts as a chain port, and its partner entry
                            // gives the port name expected at the other end of the link.
                            bool isChainPort = false;
                            bool isMsbChainPort = false;
                            bool isHeadPort = false;
                            string otherPortName = "";
                            int hadChainIndex = 0;
                            for (; hadChainIndex < numdpports; hadChainIndex++)
                            {
                                if (portName.Value == DP_CHAIN_PORT_NAMES[hadChainIndex])
                                {
                                    // Entries sit in pairs. An even index is the MSB-side member
                                    // and its partner is the next entry, while an odd index pairs
                                    // with the entry before it. For example, index 2 pairs with 3,
                                    // and index 5 pairs with 4.
                                    isMsbChainPort = (hadChainIndex % 2 == 0);
                                    otherPortName = isMsbChainPort ? DP_CHAIN_PORT_NAMES[hadChainIndex + 1] : DP_CHAIN_PORT_NAMES[hadChainIndex - 1];
                                    // Below num_lo_ports the odd member of a pair is the head, and
                                    // from num_lo_ports on the even member is. For example, index
                                    // 1 is a head port, index 0 is not, and index 4 is a head
                                    // port. The head decides whether the partner is found at the
                                    // signal's source or at its first target.
                                    if (hadChainIndex < num_lo_ports)
                                    {
                                        isHeadPort = false == isMsbChainPort;
                                    }
                                    else
                                    {
                                        isHeadPort = isMsbChainPort;
                                    }
                                    // The flag is set as soon as the name matches, even if the
                                    // link later fails its checks. That keeps the port out of the
                                    // missing-port pass after the loop.
                                    hadDPPort[hadChainIndex] = true;
                                    break;
                                }
                            }
                            // An empty partner name here means the name matched no table entry, so
                            // the port is reported as unknown. It is not passed to
                            // AccumulateDPPortInfo.
                            if (otherPortName.Length == 0)
                            {
                                mpr.UnknownDPPort(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value, portName.Value);
                            }
                            else
                            {
                                // A zero signal on a known chain port is not bound. It is still
                                // passed to AccumulateDPPortInfo below with isChainPort false.
                                if (!sig.IsZero)
                                {
                                    // Endpoints are counted as the source, if any, plus all
                                    // targets. A proper chain link has exactly two: one driver and
                                    // one load.
                                    int numTargets = (sig.Source == null ? 0 : 1);
                                    numTargets += sig.NumTargets;

                                    // A constant one cannot form a chain link, so it is reported
                                    // as a bad carry-in. This check comes first, so a tied-high
                                    // port gets only this message.
                                    if (sig.IsOne)
                                    {
                                        //This can happen when the S-ROM Datapath is statically configured.
                                        mpr.BadCarryIn(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value, portName.Value,
                                            sig.Name.Value, "tied high");
                                    }
                                    else if (numTargets > 2 || sig.NumTargets > 1)
                                    {
                                        // More than two endpoints, or more than one target, means
                                        // the signal fans out beyond a point-to-point link.
                                        mpr.ExpectingTwoConnsOnDPChaining(CyFitter.DsFitMsgMgr, m_appName, sigConn.Name.Value);
                                    }
                                    else if (sig.IsExternalPin)
                                    {
                                        // An external pin on a chain port is reported as a bad
                                        // carry-in. A link with fewer than two endpoints falls
                                        // through all branches and is neither bound nor counted.
                                        mpr.BadCarryIn(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value, portName.Value,
                                            sig.Name.Value, "connected to an external pin");
                                    }
                                    else if (numTargets == 2)
                                    {
                                        // There needs to be a connection in the other direction:

                                        CyPort otherEndPort = isHeadPort ? sig.Source : sig.Targets[0];

                                        // The far end must be another datapath of the
                                        // CompDefP3DPRtl definition on exactly the partner port
                                        // name. On failure, otherPortName is cleared so the link
                                        // is not bound or counted.
                                        if ((otherEndPort.Comp.CompDef != CompDefP3DPRtl) || otherEndPort.Name.Value != otherPortName)
                                        {
                                            mpr.InvalidDatapathChaining(CyFitter.DsFitMsgMgr, m_appName, sigConn.Name.Value);
                                            otherPortName = "";
                                        }
                                        else if (isMsbChainPort)
                                        {
                                            // All MSB-side chain ports must reach the same
                                            // neighbouring component. The first one fixes
                                            // chainOutStartCell, and a later mismatch invalidates
                                            // that link.
                                            if (chainOutStartCell == null)
                                            {
                                                chainOutStartCell = otherEndPort.Comp;
                                            }
                                            else if (chainOutStartCell != otherEndPort.Comp)
                                            {
                                                mpr.InvalidDatapathChaining(CyFitter.DsFitMsgMgr, m_appName, sigConn.Name.Value);
                                                otherPortName = "";
                                            }
                                        }
                                        else
                                        {
                                            // The other side keeps the same rule through
                                            // chainInStartCell, which is fixed by the first link
                                            // seen on that side.
                                            if (chainInStartCell == null)
                                            {
                                                chainInStartCell = otherEndPort.Comp;
                                            }
                                            else if (chainInStartCell != otherEndPort.Comp)
                                            {
                                                mpr.InvalidDatapathChaining(CyFitter.DsFitMsgMgr, m_appName, sigConn.Name.Value);
                                                otherPortName = "";
                                            }
                                        }

                                        // A non-empty partner name here means every check passed
                                        // for this link.
                                        if (otherPortName.Length != 0)
                                        {
                                            // Only ci and co have a slot on the cell. Any other
                                            // valid chain name is counted but not bound.
                                            switch (portName.Value)
                                            {
                                                case "ci":
                                                    pkDPCell.SetSignal(sigConn, compDefDPCell.ChainIn);
                                                    break;

                                                case "co":
                                                    pkDPCell.SetSignal(sigConn, compDefDPCell.ChainOut);
                                                    break;
                                            }

                                            // found a valid chain port pair
                                            isChainPort = true;
                                            // A valid link on an MSB-side port (even index) adds
                                            // to ccountLSB, and one on the other side adds to
                                            // ccountMSB.
                                            if (isMsbChainPort)
                                            {
                                                ++ccountLSB;
                                            }
                                            else
                                            {
                                                ++ccountMSB;
                                            }
                                        }
                                    }
                                }
                                // Every known chain port, valid or not, adds its name to the four
                                // message strings, with isChainPort telling whether its link was
                                // accepted.
                                AccumulateDPPortInfo(ref RegMsgLSB, ref UnregMsgMSB, ref RegMsgMSB, ref UnregMsgLSB, portName.Value, isChainPort, isMsbChainPort);
                            }
                            break;
                    }
                }
            }

            // Once any chain link is valid, each table port the component lacks is also added to
            // the messages as unconnected, so a wrong-count message can list the full set.
            if (ccountLSB > 0 || ccountMSB > 0)
            {
                // The even-index test matches the one used for ports the component did have, so
                // absent ports go to the same side's messages.
                for (int portIndex = 0; portIndex < numdpports; ++portIndex)
                {
                    if (!hadDPPort[portIndex])
                    {
                        bool isMsbChainPort = portIndex % 2 == 0;
                        AccumulateDPPortInfo(ref RegMsgLSB, ref UnregMsgMSB, ref RegMsgMSB, ref UnregMsgLSB, DP_CHAIN_PORT_NAMES[portIndex], false, isMsbChainPort); 
                    }
                }
            }
            if (numOuts > 6)
            {
                // More than 6 counted outputs is reported with the actual count and the limit, and
                // the mapping still continues.
                mpr.TooManyDPOutputs(CyFitter.DsFitMsgMgr, m_appName, comp.Name, numOuts, 6);
            }

            if (group_B.Count > 6)
            {
                // Group B holds the control inputs collected above, and at most 6 of them are
                // allowed.
                mpr.TooManySignalsInGroupB(CyFitter.DsFitMsgMgr, m_appName, comp.Name, group_B.Count, 6);
            }

            // A side with at least one valid link must link every pair in the table. For example,
            // if the table has 8 names and ccountLSB is 3, this reports 4 expected and 3 found. A
            // side with no links is not checked.
            if (ccountLSB > 0 && ccountLSB != (numdpports / 2))
            {
                mpr.WrongNumDPChainConns(CyFitter.DsFitMsgMgr, m_appName, comp.Name, numdpports / 2, "LSB", ccountLSB, UnregMsgMSB, RegMsgLSB);
            }
            if (ccountMSB > 0 && ccountMSB != (numdpports / 2))
            {
                mpr.WrongNumDPChainConns(CyFitter.DsFitMsgMgr, m_appName, comp.Name, numdpports / 2, "MSB", ccountMSB, UnregMsgLSB, RegMsgMSB);
            }

            //populate the datapath's static control register
            NorleNo.Common.Db.DeviceDb.Arch.CyName dpcfg_name = m_mapped.NameMgr.FindName("cy_dpconfig");
            // An absent property reads as an empty string, which lets the length test below tell a
            // missing value apart from a malformed one.
            string sDpCfgContent = GetStrPropVal(comp, dpcfg_name, "");
            int i, j;

            // Any length other than exactly 208 characters leaves the control store and static
            // control untouched and only produces a message.
            if (sDpCfgContent.Length == 208)
            {
                // The first 128 characters are read as binary byte chunks of BitsInByte characters
                // each, stored with adjacent chunks swapped. Chunk 0 lands in slot 1, chunk 1 in
                // slot 0, chunk 2 in slot 3 and chunk 3 in slot 2. Convert.ToByte with base 2
                // throws a FormatException on a character other than 0 or 1.
                for (i = 0, j = 0; i < 128; i += CyCompDevParam.BitsInByte, j++)
                {
                    string str = sDpCfgContent.Substring(i, CyCompDevParam.BitsInByte);
                    if (j % 2 == 0)
                    {
                        pkDPCell.m_controlStore[j + 1] = Convert.ToByte(str, 2);
                    }
                    else
                    {
                        pkDPCell.m_controlStore[j - 1] = Convert.ToByte(str, 2);
                    }
                }

                // The loop carries on from where i stopped at 128, with count numbering the
                // remaining chunks from 0.
                int count = 0;
                string dpStaticStr;
                for (; i < sDpCfgContent.Length; i += CyCompDevParam.BitsInByte)
                {
                    //skip a0_init and a1_init
                    if (i != 136)
                    {
                        // The slot is the swapped position minus one. Count 0 goes to slot 0,
                        // count 2 to slot 2, count 3 to slot 1, count 4 to slot 4 and count 5 to
                        // slot 3.
                        j = (count % 2 == 0 ? count + 1 : count - 1) - 1;
                        dpStaticStr = sDpCfgContent.Substring(i, CyCompDevParam.BitsInByte);
                        pkDPCell.m_staticControl[j] = Convert.ToByte(dpStaticStr, 2);
                    }
                    count++;
                }
            }
            else
            {
                // An empty value means the property is absent, and anything else of the wrong
                // length is reported with its actual content.
                if (sDpCfgContent.Length == 0)
                {
                    mpr.MissingProperty(CyFitter.DsFitMsgMgr, m_appName, dpcfg_name.ToString(), comp.Name.ToString());
                }
                else
                {
                    mpr.InvalidProperty(CyFitter.DsFitMsgMgr, m_appName, dpcfg_name.ToString(), comp.Name.ToString(), sDpCfgContent);
                }
            }

            //populate datapath register's static data
            dpcfg_name = m_mapped.NameMgr.FindName("a0_init");
            // Each register init value must be exactly 8 binary characters. An empty value is
            // reported as missing, another wrong length as invalid, and in both cases the field
            // keeps whatever value the cell already had.
            string sDpStaticContent = GetStrPropVal(comp, dpcfg_name, "");
            if (sDpStaticContent.Length != 8)
            {
                if (sDpStaticContent.Length == 0)
                {
                    mpr.MissingProperty(CyFitter.DsFitMsgMgr, m_appName, dpcfg_name.ToString(), comp.Name.ToString());
                }
                else
                {
                    mpr.InvalidProperty(CyFitter.DsFitMsgMgr, m_appName, dpcfg_name.ToString(), comp.Name.ToString(), sDpStaticContent);
                }
            }
            else
            {
                pkDPCell.m_a0_init = Convert.ToByte(sDpStaticContent, 2);
            }

            dpcfg_name = m_mapped.NameMgr.FindName("a1_init");
            // a1_init, d0_init and d1_init are checked the same way as a0_init, and each fills its
            // own field.
            sDpStaticContent = GetStrPropVal(comp, dpcfg_name, "");
            if (sDpStaticContent.Length != 8)
            {
                if (sDpStaticContent.Length == 0)
                {
                    mpr.MissingProperty(CyFitter.DsFitMsgMgr, m_appName, dpcfg_name.ToString(), comp.Name.ToString());
                }
                else
                {
                    mpr.InvalidProperty(CyFitter.DsFitMsgMgr, m_appName, dpcfg_name.ToString(), comp.Name.ToString(), sDpStaticContent);
                }
            }
            else
            {
                pkDPCell.m_a1_init = Convert.ToByte(sDpStaticContent, 2);
            }

            dpcfg_name = m_mapped.NameMgr.FindName("d0_init");
            sDpStaticContent = GetStrPropVal(comp, dpcfg_name, "");
            if (sDpStaticContent.Length != 8)
            {
                if (sDpStaticContent.Length == 0)
                {
                    mpr.MissingProperty(CyFitter.DsFitMsgMgr, m_appName, dpcfg_name.ToString(), comp.Name.ToString());
                }
                else
                {
                    mpr.InvalidProperty(CyFitter.DsFitMsgMgr, m_appName, dpcfg_name.ToString(), comp.Name.ToString(), sDpStaticContent);
                }
            }
            else
            {
                pkDPCell.m_d0_init = Convert.ToByte(sDpStaticContent, 2);
            }

            dpcfg_name = m_mapped.NameMgr.FindName("d1_init");
            sDpStaticContent = GetStrPropVal(comp, dpcfg_name, "");
            if (sDpStaticContent.Length != 8)
            {
                if (sDpStaticContent.Length == 0)
                {
                    mpr.MissingProperty(CyFitter.DsFitMsgMgr, m_appName, dpcfg_name.ToString(), comp.Name.ToString());
                }
                else
                {
                    mpr.InvalidProperty(CyFitter.DsFitMsgMgr, m_appName, dpcfg_name.ToString(), comp.Name.ToString(), sDpStaticContent);
                }
            }
            else
            {
                pkDPCell.m_d1_init = Convert.ToByte(sDpStaticContent, 2);
            }

            // The cell's parallel-input settings also mark the pins as used, even when no pi port
            // was bound in the loop above.
            if (pkDPCell.ParallelInFixed || pkDPCell.ParallelInDyn)
            {
                pkDPCell.PinPoutMode |= NorleNo.Device.FitterPSoC.Common.Mapped.CyPkDatapathCell.PinPoutModes.PIN_USED;
            }
        }
        #endregion
    }
}
