/*
 * Turns each component of the RTL component manager into mapped cells. DoInitialMap visits every
 * component that is not yet marked, marks it, and then chooses a creation routine: the component
 * definition builds the cell itself when it implements ICyMappable, and otherwise the definition
 * name picks the routine. During that pass, vref and analog-location cells are gathered in
 * trackers. Those trackers, together with a third one, go to PostInitialMappingFixup once the loop
 * ends. CollapseVrefs merges vref cells that share an id. CreateInterrupt, CreateCount7 and
 * CreateDrq each copy properties from the RTL component, clone its port signals through
 * m_mapped.SigMgr and attach them to the new cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
	//////////////////////////////////////////////////////////////////////
	// CyPkMapInternal
	internal abstract partial class CyPkMapInternal
	{
        /// <summary>
        /// Runs a single pass over the RTL components, creating mapped cells as it goes, and
        /// finishes with PostInitialMappingFixup. Routines that need cross-component bookkeeping
        /// get the trackers declared below.
        /// </summary>
        protected void DoInitialMap()
        {
            CyCompMgr compMgr = m_rtl.CompMgr;

            // Groups vref cells by their Guid key so that cells sharing an id can later be merged.
            // CreateVref fills it, and CollapseVrefs takes a dictionary of this same shape.
            CyDictionary<Guid, CyVector<CyPkVrefCell>> vrefTrack = new CyDictionary<Guid, CyVector<CyPkVrefCell>>();
            // No case in the switch below writes to this tracker. It reaches
            // PostInitialMappingFixup exactly as it is created here.
            CyDictionary<Guid, CyVector<CyPkVrefCell>> autoVrefTrack = new CyDictionary<Guid, CyVector<CyPkVrefCell>>();
            // Groups analog location cells under a string key. CreateAnalogLocationCell fills it,
            // and it is passed on to PostInitialMappingFixup.
            CyDictionary<string, CyVector<CyPkAnalogLocationCell>> analogConstraintTrack =
                new CyDictionary<string, CyVector<CyPkAnalogLocationCell>>();

            foreach (CyComp rtlComp in compMgr)
            {
                // Components that are already marked are skipped, so each RTL component produces a
                // mapping at most once.
                if (IsMapped(rtlComp))
                    continue;

                // The component is marked before any creation routine runs. It therefore counts as
                // mapped even when that routine reports an error and creates nothing, as
                // CreateCount7 does for a constant clock, or when the name falls to the default
                // case.
                MarkMapped(rtlComp);

                //figure out what kind of component is this, and create the
                //appropriate mapping
                ICyMappable mappableCompDef = rtlComp.CompDef as ICyMappable;
                // A definition that knows how to map itself takes priority, and the name switch is
                // never consulted for it.
                if (mappableCompDef != null)
                {
                    mappableCompDef.CreateMappedComp(this, rtlComp);
                }
                else
                {
                    // Dispatches on the definition name. Several versioned names share one
                    // routine, and any name not listed falls through to the unknown-type report.
                    switch (rtlComp.CompDef.Name)
                    {
                        // Marker and sentinel components are accepted silently: they create no
                        // cell and produce no unknown-type message.
                        case "cy_analog_marker_v1_0":
                            break;

                        case "cy_psoc3_digital_sentinel_v1_0":
                            break;

                        case "cy_psoc3_carry":
                            // Carry components are reported as unsupported and left without a
                            // mapped cell.
                            mpr.UnsupporedCarry(CyFitter.DsFitMsgMgr, m_appName, rtlComp.Name.Value);
                            break;

                        case "EqnComp":
                            CreateMcFromEqn(rtlComp);
                            break;

                        case "cy_buf":
                            CreateMcFromBuf(rtlComp);
                            break;

                        case "cy_dsrffe":
                            CreateMcFromDsrffe(rtlComp);
                            break;

                        case "cy_tsrff":
                            CreateMcFromTsrff(rtlComp);
                            break;

                        case "cy_psoc3_control":
                            CreateControlRegister(rtlComp);
                            break;

                        case "cy_psoc3_status":
                            CreateStatusRegister(rtlComp);
                            break;

                        case "cy_psoc3_statusi":
                            CreateStatusIRegister(rtlComp);
                            break;

                        case "cy_psoc3_udb_clock_enable_v1_0":
                            CreateUdbClockEnable(rtlComp);
                            break;

                        case "cy_psoc3_sync":
                            CreateSync(rtlComp);
                            break;

                        case "cy_psoc3_count7":
                            CreateCount7(rtlComp);
                            break;

                        case "cy_dma_v1_0":
                            CreateDrq(rtlComp);
                            break;

                        case "cy_psoc3_dp":
                            CreateDataPath(rtlComp);
                            break;

                        case "cy_isr_v1_0":
                        case "cy_mxs40_isr_v1_0":
                            CreateInterrupt(rtlComp);
                            break;

                        case "cy_analog_noconnect_v1_0":
                            CreateAnalogNoConnect(rtlComp);
                            break;

                        case "cy_psoc3_ds_mod_v4_0":
                        case "cy_psoc3_ds_mod_v1_0":
                        case "cy_psoc3_ds_mod_v2_0":
                        case "cy_psoc3_ds_mod_v3_0":
                            CreateDsMod(rtlComp);
                            break;

                        case "cy_psoc3_vidac8_v1_0":
                            CreateVidac(rtlComp);
                            break;

                        case "cy_psoc3_scblock_v1_0":
                            CreateScblock(rtlComp);
                            break;

                        case "cy_psoc3_ctcomp_v1_0":
                            CreateComparator(rtlComp);
                            break;

                        case "cy_psoc3_amux_v1_0":
                            CreateAmux(rtlComp);
                            break;

                        case "cy_connect_v1_0":
                            CreateConnector(rtlComp);
                            break;

                        case "cy_psoc3_abuf_v1_0":
                            CreateAbuf(rtlComp);
                            break;

                        case "cy_psoc3_csabuf_v1_0":
                            CreateCsAbuf(rtlComp);
                            break;

                        case "cy_vref_v1_0":
                            // Only this routine and CreateAnalogLocationCell receive a tracker,
                            // because their results are resolved after the whole loop.
                            CreateVref(vrefTrack, rtlComp);
                            break;

                        case "cy_psoc3_can_v1_0":
                        case "cy_m0s8_can_v1_0":
                            CreateCan(rtlComp);
                            break;

                        case "cy_psoc3_decimator_v1_0":
                            CreateDecimator(rtlComp);
                            break;
                        case "cy_psoc3_i2c_v1_0":
                            CreateI2c(rtlComp);
                            break;

                        case "cy_psoc3_timer_v1_0":
                            CreateTimer(rtlComp);
                            break;

                        case "cy_psoc3_dfb_v1_0":
                            CreateDfb(rtlComp);
                            break;

                        case "cy_psoc3_usb_v1_0":
                            CreateUsb(rtlComp);
                            break;

                        case "cy_psoc3_lcd_v1_0":
                        case "cy_psoc3_lcd_v2_0":
                            CreateLcdCtrl(rtlComp);
                            break;

                        case "cy_psoc3_emif_v1_0":
                        case "cy_psoc3_emif_v2_0":
                            CreateEmif(rtlComp);
                            break;

                        case "cy_clock_v1_0":
                            CreateClockCtrl(rtlComp);
                            break;

                        case "cy_psoc3_lpf_v1_0":
                            CreateLpf(rtlComp);
                            break;

                        case "cy_psoc3_sar_v1_0":
                        case "cy_psoc5_sar_v2_0":
                            CreateSar(rtlComp);
                            break;

                        // P3 global signal
                        case "cy_gsref_v1_0":
                            // Global signal references are gathered here instead of being turned
                            // into a cell through a Create routine.
                            GatherGSRef(rtlComp);
                            break;

                        case "cy_analog_location_v1_0":
                            CreateAnalogLocationCell(analogConstraintTrack, rtlComp);
                            break;

                        case "cy_terminal_reserve_v1_0":
                            CreateTerminalReserveCell(rtlComp);
                            break;

                        case "cy_stay_awake_v1_0":
                            CreateStayAwakeCell(rtlComp);
                            break;

                        // P4
                        case "cy_tsg4_ssc_v1_0":
                            CreateSsc(rtlComp);
                            break;

                        case "cy_tsg4_tss_v1_0":
                            CreateTss4(rtlComp);
                            break;

                        case "cy_psoc4_imo_fss_v1_0":
                            CreateFss(rtlComp);
                            break;

                        case "cy_annotation_universal_v1_0":
                            CreateAnnotationCell(rtlComp);
                            break;

                        case "cy_annotation_noconnect_v1_0":
                            CreateAnnotationNoconnect(rtlComp);
                            break;

                        case "cy_psoc4_abuf_v1_0":
                            CreateP4Abuf(rtlComp);
                            break;

                        case "cy_psoc4_sar_v1_0":
                            CreateP4Sar(rtlComp);
                            break;

                        case "cy_psoc4_pref_v1_0":
                            CreateP4PRef(rtlComp);
                            break;

                        case "cy_psoc4_half_uab_v1_0":
                            CreateP4HalfUab(rtlComp);
                            break;

                        case "cy_psoc4_decimator_v1_0":
                        case "cy_psoc4_decimator_v1_10":
                            CreateP4Decimator(rtlComp);
                            break;

                        case "cy_psoc4_csd_v1_0":
                        case "cy_psoc4_csd2_v1_10":
                        case "cy_psoc4_csd2_v1_20":
                        case "cy_psoc4_csd2_v1_30":
                        case "cy_psoc4_csd2_v1_0":
                        case "cy_psoc4_csd_v1_10":
                        case "cy_psoc4_csd_v1_20":
                        case "cy_mxs40_csd_v1_0":
                            CreateP4CSD(rtlComp);
                            break;

                        case "cy_psoc4_csd_comp_v1_0":
                        case "cy_psoc4_csd_comp2_v1_0":
                            CreateP4CSDComp(rtlComp);
                            break;

                        case "cy_psoc4_csidac_v1_0":
                            CreateP4CsIdac(rtlComp);
                            break;

                        case "cy_psoc4_csidac2_v1_0":
                            CreateP4CsIdacV2(rtlComp);
                            break;

                        case "cy_psoc4_sarmux_v1_10":
                            // v1_10 passes false to CreateP4SarMux, while v1_0 below passes true.
                            // That flag is the only difference between the two cases.
                            CreateP4SarMux(rtlComp, false);
                            break;

                        case "cy_psoc4_sarmux_v1_0":
                            CreateP4SarMux(rtlComp, true);
                            break;

                        case "cy_psoc4_temp_v1_0":
                            CreateP4Temp(rtlComp);
                            break;

                        case "cy_psoc4_lpcomp_v1_0":
                            CreateP4LPComp(rtlComp);
                            break;

                        case "cy_m0s8_tcpwm_v1_0":
                            CreateP4Tcpwm(rtlComp);
                            break;

                        case "cy_m0s8_scb_v2_0":
                        case "cy_m0s8_scb_v1_0":
                            CreateP4Scb(rtlComp);
                            break;

                        case "cy_m0s8_lcd_v1_0":
                            CreateP4Lcd(rtlComp);
                            break;

                        case "cy_m0s8_ble_v1_0":
                        case "cy_m0s8_ble_v2_0":
                            CreateP4BLE(rtlComp);
                            break;

                        case "cy_m0s8_dma_v1_0":
                        case "cy_mxs40_dw_v1_0":
                            CreateP4Drq(rtlComp);
                            break;

                        case "cy_m0s8_usb_v1_0":
                        case "cy_psoc4u_usb_v1_0":
                            CreateP4Usb(rtlComp);
                            break;

                        case "cy_psoc4_usbpd_v1_0":
                        case "cy_psoc4_usbpd_v2_0":
                            CreateP4UsbPd(rtlComp);
                            break;

                        case "cy_m0s8_prgio_v1_0":
                            CreateP4SmartIo(rtlComp);
                            break;

                        case "cy_psoc4_crypto_v1_0":
                            CreateP4Crypto(rtlComp);
                            break;

                        case "cy_psoc4_lnfe_v1_0":
                            CreateP4Lnfe(rtlComp);
                            break;
                        case "cy_mxs40_scb_v1_0":
                        case "cy_mxs40_scb_v1_10":
                            CreateMxS40ScbV1_0(rtlComp);
                            break;

                        case "cy_mxs40_i2s_v1_0":
                            CreateMxS40I2sV1_0(rtlComp);
                            break;

                        case "cy_mxs40_smartio_v1_0":
                            CreateMxS40SmartIo(rtlComp);
                            break;

                        case "cy_mxs40_tcpwm_v1_0":
                            CreateMxS40Tcpwm(rtlComp);
                            break;

                        default:
                            // An unknown definition name produces a message and no cell. The
                            // component stays marked as mapped.
                            mpr.UnknownComponentType(CyFitter.DsFitMsgMgr, m_appName, rtlComp.CompDef.Name, rtlComp.Name.Value);
                            break;
                    }
                }
            }

            // Runs only after every component has been visited, so the trackers hold complete
            // groups.
            PostInitialMappingFixup(vrefTrack, autoVrefTrack, analogConstraintTrack);
        }

        /// <summary>
        /// For each vref id that has more than one cell, keeps one cell, moves the others' output
        /// loads onto its signal, and destroys the rest. Example: cells A (no Out), B (Out sB) and
        /// C (Out sC) sort as A, B, C. B is kept at index 1, the targets of sC move to sB, and A
        /// and C are destroyed with their names added to B.
        /// </summary>
        protected void CollapseVrefs(CyDictionary<Guid, CyVector<CyPkVrefCell>> vrefTrack)
        {
            // collect all the vrefs sharing the same vrefId
            // they will be collapsed into the first one (by name) that has an output signal
            foreach (Guid id in vrefTrack.Keys)
            {
                // The name sort makes the choice of keeper follow name order rather than insertion
                // order. It runs even for ids with a single cell.
                vrefTrack[id].Sort(
                    delegate(CyPkVrefCell comp0, CyPkVrefCell comp1)
                    {
                        return comp0.Name.CompareTo(comp1.Name);
                    }
                    );

                // An id with only one cell needs no merging.
                if (vrefTrack[id].Count > 1)
                {
                    CySignal signalToKeep = null;
                    int indexToKeep = -1;

                    // The loop condition stops the scan at the first cell that has an output
                    // signal.
                    for (int i = 0; i < vrefTrack[id].Count && signalToKeep == null; ++i)
                    {
                        if (vrefTrack[id][i].Out != null)
                        {
                            signalToKeep = vrefTrack[id][i].Out;
                            indexToKeep = i;
                        }
                    }

                    // When no cell has an output signal, no loads are rerouted.
                    if (signalToKeep != null)
                    {
                        // Only cells after the keeper are scanned. Cells before it were skipped by
                        // the search, so none of them has an output signal.
                        for (int i = indexToKeep + 1; i < vrefTrack[id].Count; ++i)
                        {
                            if (vrefTrack[id][i].Out != null)
                            {
                                // The loop walks a copy of Targets, so it does not depend on any
                                // change that setting port.Signal makes to the signal's target
                                // collection.
                                CyVector<CyPort> ports = new CyVector<CyPort>(vrefTrack[id][i].Out.Targets);

                                foreach (CyPort port in ports)
                                {
                                    // Ports that belong to the cell being discarded stay on its
                                    // old signal. Only external loads are moved to the keeper's
                                    // signal.
                                    if (port != null && port.Comp != vrefTrack[id][i])
                                    {
                                        port.Signal = signalToKeep;
                                    }
                                }
                            }
                        }
                    }

                    for (int i = 0; i < vrefTrack[id].Count; ++i)
                    {
                        if (i != indexToKeep)
                        {
                            // Each discarded cell's name is recorded on the keeper before the cell
                            // is destroyed, so the merged names are not lost.
                            vrefTrack[id][indexToKeep].AddUserCompName(vrefTrack[id][i].Name);
                            DestroyComp(vrefTrack[id][i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds either an interrupt cell or, when is_nmi is set, an ARM cell. It gives the cell a
        /// power-on priority and an edge type, then connects the int_signal port.
        /// </summary>
        private void CreateInterrupt(CyComp comp)
        {
            CySigMgr sigMgr = m_mapped.SigMgr;
            bool isNmi = GetBoolPropVal(comp, m_rtl.NameMgr.FindName("is_nmi"), false);

            ICyInterruptModel itmodel = DB.DWRMgr.GetResourceModel(CyResourceType.INTERRUPT) as ICyInterruptModel;
            string hier_name = CyRTLUtils.ConvertRTLNameToHierName(comp.Name);
            // The default priority comes from the first usable processor of the selected device.
            // It is used when the interrupt has no GUID or is not assigned on any processor.
            int powerOnPriority = itmodel.GetPriorityInfo(DB.DWRMgr.SelectedDevice.UsableProcessors.First()).Default;
            string interruptGuid = itmodel.GetGUIDByHierName(hier_name);

            if (!string.IsNullOrEmpty(interruptGuid))
            {
                Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> interruptData = itmodel.GetInterruptData();
                // Processors are checked in UsableProcessors order, and the first one where the
                // interrupt is assigned supplies the priority.
                foreach (CyDcProcessor processor in DB.DWRMgr.SelectedDevice.UsableProcessors)
                {
                    CyInterruptData info = itmodel.GetInterruptData(interruptData, processor, interruptGuid);
                    if (info.Assigned)
                    {
                        powerOnPriority = info.Priority.Priority;
                        break;
                    }
                }
            }

            CySignal signal;                

            //figure out interrupt type
            CyName interruptTypePropName = m_mapped.NameMgr.FindName("int_type");
            CyProp interruptTypeProp = comp.GetProp(interruptTypePropName);
			// int_type holds a base-2 string. Convert.ToInt32(value, 2) turns "10" into 2, and
			// that number is cast to the enum. A missing or empty property gives RISING_EDGE.
			CyPkInterruptCell.InterruptType interruptType = interruptTypeProp != null && interruptTypeProp.GetAs<CyName>().Value != String.Empty ?
				(CyPkInterruptCell.InterruptType)Convert.ToInt32(interruptTypeProp.GetAs<CyName>().Value, 2) : CyPkInterruptCell.InterruptType.RISING_EDGE;

            // The deepsleep_required flag reaches only the non-NMI interrupt cell. The ARM cell
            // constructor does not take it.
            bool deepsleepRequired = GetBoolPropVal(comp, m_mapped.NameMgr.FindName("deepsleep_required"), false);
            
            CyComp mappedInterrupt;
            if (!isNmi)
            {
                mappedInterrupt = new CyPkInterruptCell(m_mapped, comp.Name, powerOnPriority, interruptType, deepsleepRequired);
            }
            else
            {
                mappedInterrupt = new CyPkArmCell(m_mapped, comp.Name, powerOnPriority, interruptType);
            }

        	// Properties are merged before any signal is attached, so the new cell carries the RTL
        	// component's property set.
        	mappedInterrupt.MergePropSet(comp, true);
            foreach (CyPort port in comp.Ports)
            {
                // Every port other than int_signal is ignored.
                if (port.PortDef.Name == "int_signal")
                {
                    signal = port.Signal;
                    if (signal != null)
                    {
                        // If the clone returns null, the interrupt cell is left with no input
                        // signal.
                        CySignal sigInt = CloneInpSigFromRtl(signal, sigMgr);
                        if (sigInt != null)
                        {
                            // An input tied to constant one only triggers a warning. The signal is
                            // still connected below.
                            if (signal.IsOne)
                            {
                                mpr.NeverendingInterruptWarning(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value);
                            }

                            if (isNmi)
                            {
                                // For NMI, the signal attaches to the Nmi port of the armcell
                                // definition, which is located by name in the mapped definition
                                // manager.
                                mappedInterrupt.SetSignal(sigInt, ((CyPkCompDefArmCell)m_mapped.CompDefMgr.Locate("armcell")).Nmi);
                            }
                            else
                            {
                                mappedInterrupt.SetSignal(sigInt, CompDefInterruptCell.Interrupt);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a Count7 cell. It connects clock, reset, load, enable, count and tc, then reads
        /// the 7-bit period and initial value and decides whether load and enable must be routed.
        /// </summary>
        private void CreateCount7(CyComp comp)
        {
            CySigMgr sigMgr = m_mapped.SigMgr;
            CyPkCount7Cell cell = new CyPkCount7Cell(m_mapped, comp.Name);
            cell.MergePropSet(comp, true);
            // This reads from the new cell, not the RTL component, so it depends on MergePropSet
            // having copied cy_alt_mode just above.
            cell.AlternateMode = GetBoolPropVal(cell, m_mapped.NameMgr.FindName("cy_alt_mode"), false);
            CySignal signal;
            foreach (CyPort port in comp.Ports)
            {
                signal = port.Signal;
                if (signal == null)
                    continue;

                switch (port.PortDef.Name)
                {
                    case "clock":
                        // A constant clock is an error. The cell is destroyed and the method
                        // returns, which skips the remaining ports and the parameter reads below.
                        if (!signal.IsConstant)
                        {
                            cell.SetClock(sigMgr.Clone(signal));
                            break;
                        }
                        mpr.Count7WithoutClk(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value);
                        DestroyComp(cell);
                        return;

                    case "reset":
                        // A reset tied to zero is left unconnected.
                        if (signal.IsZero)
                            break;
                        //Never do a CloneInpSigFrom() here as it would DWR reset
                        //which is never automatically mapped to a gpio pin
                        CloneInpSigFromRtlPort(port, cell, CompDefCount7Cell.Reset, sigMgr);
                        break;

                    case "load":
                        //Never do a CloneInpSigFrom() here as it would transform
                        //constant 1 to 0
                        CloneInpSigFromRtlPort(port, cell, CompDefCount7Cell.Load, sigMgr);
                        // A load tied to one is still connected, and a warning reports that the
                        // counter reloads on every cycle.
                        if (signal.IsOne)
                        {
                            CyApp app = CyApp.GetCurrentApp();
                            mpr.Count7AlwaysReloading(CyFitter.DsFitMsgMgr, app.ExecutableName, cell.Name.Value);
                        }
                        break;

                    case "enable":
                        // For a constant enable, one leaves Enable null, while zero sets a
                        // constant-false signal and reports that the counter is never enabled. A
                        // non-constant enable is cloned like any other input.
                        if (signal.IsConstant)
                        {
                            if (signal.IsOne)
                            {
                                cell.Enable = null;
                                break;
                            }
                            cell.Enable = GetConstSignal(false);
                            CyApp app = CyApp.GetCurrentApp();
                            mpr.Count7NeverEnabled(CyFitter.DsFitMsgMgr, app.ExecutableName, cell.Name.Value);
                            break;
                        }
                        CloneInpSigFromRtlPort(port, cell, CompDefCount7Cell.Enable, sigMgr);
                        break;

                    case "count":
                        // The count output is a bus. port.Offset places each port's signal at its
                        // own bit position.
                        cell.SetSignal(sigMgr.Clone(signal), CompDefCount7Cell.Count, port.Offset);
                        break;

                    case "tc":
                        cell.SetSignal(sigMgr.Clone(signal), CompDefCount7Cell.TC);
                        break;
                }
                
            }

            // Both values are limited to 7 bits and written straight into the cell's fields by
            // ref.
            ReadNBitParam(7, comp, cell, "Count7", "cy_period", ref cell.m_period);
            ReadNBitParam(7, comp, cell, "Count7", "cy_init_value", ref cell.m_initValue);

            // Each route flag is true when its property asks for routing or when the matching
            // signal is connected. For example, with cy_route_ld false and a non-constant load,
            // m_route_ld becomes true.
            cell.m_route_ld = GetBoolPropVal(cell, m_mapped.NameMgr.FindName("cy_route_ld"), false);
            cell.m_route_ld |= cell.GetSignal(CompDefCount7Cell.Load) != null;
            cell.m_route_en = GetBoolPropVal(cell, m_mapped.NameMgr.FindName("cy_route_en"), false);
            cell.m_route_en |= cell.GetSignal(CompDefCount7Cell.Enable) != null;
        }

        /// <summary>
        /// Builds a DMA request cell. It matches ports against three port definitions to set Drq,
        /// Termin and Termout, takes the priority from the DMA model, and reads the request name
        /// and edge type.
        /// </summary>
        private void CreateDrq(CyComp comp)
        {
            CySigMgr sigMgr = m_mapped.SigMgr;
            CyPkDrqCell cell = new CyPkDrqCell(m_mapped, comp.Name);
            cell.MergePropSet(comp, true);
            CySignal signal;
            CySignal sigFinal;
            foreach (CyPort port in comp.Ports)
            {
                // Ports are matched by reference against the CompDefP3DrqRtl definitions. A port
                // that matches none of the three is ignored.
                if (port.PortDef == CompDefP3DrqRtl.m_drq)
                {
                    signal = port.Signal;
                    if (signal != null)
                    {
                        // A clone that returns null leaves the corresponding cell signal unset,
                        // and the same applies to the two branches below.
                        sigFinal = sigMgr.Clone(signal);
                        if (sigFinal != null)
                        {
                            cell.Drq = sigFinal;
                        }
                    }
                }
                else if (port.PortDef == CompDefP3DrqRtl.m_trq)
                {
                    signal = port.Signal;
                    if (signal != null)
                    {
                        sigFinal = sigMgr.Clone(signal);
                        if (sigFinal != null)
                        {
                            cell.Termin = sigFinal;
                        }
                    }
                }
                else if (port.PortDef == CompDefP3DrqRtl.m_nrq)
                {
                    signal = port.Signal;
                    if (signal != null)
                    {
                        sigFinal = sigMgr.Clone(signal);
                        if (sigFinal != null)
                        {
                            cell.Termout = sigFinal;
                        }
                    }
                }
            }
            ICyDMAModel dmaModel = DB.DWRMgr.GetResourceModel(CyResourceType.DMA) as ICyDMAModel;
            string name = CyRTLUtils.ConvertRTLNameToHierName(cell.Name);
            // Without a DMA model, Priority keeps whatever value the cell was constructed with.
            if (dmaModel != null)
            {
                cell.Priority = dmaModel.GetPriorityByHierName(name);
            }

            CyName drqNameProp = m_mapped.NameMgr.FindName("cy_drq_name");
            // Read from the cell after the property merge. "__undefined__" is used when
            // cy_drq_name is absent.
            cell.m_drq_name = GetStrPropVal(cell, drqNameProp, "__undefined__");

            CyName drqTypeName = m_mapped.NameMgr.FindName("drq_type");
            CyProp drqTypeProp = comp.GetProp(drqTypeName);
            // drq_type is parsed as base 2, as int_type is for interrupts, for example "1" gives
            // 1. A missing or empty value falls back to LEVEL.
            cell.DrqType = drqTypeProp != null && drqTypeProp.GetAs<CyName>().Value != String.Empty ?
				(CyPkDrqCell.DrqEdgeType)Convert.ToInt32(drqTypeProp.GetAs<CyName>().Value, 2) : CyPkDrqCell.DrqEdgeType.LEVEL;
        }
    }
}
