/*
 * Converts RTL components into mapped hardware cells: status registers, interrupt status
 * registers, sync cells, UDB clock enables, control registers, delta-sigma modulators, VIDACs, SC
 * blocks and comparators. Each Create method builds a new cell with the RTL component's name,
 * copies ports and properties into it (by hand or through MapGeneral with a port-rename table and
 * a per-port callback), then reads bit-string and flag parameters from it. Most then check that a
 * needed clock ended up connected; if not, they report through mpr and destroy the new cell. The
 * analog cells sort each clock port by asking the clock model whether the driving clock control's
 * "id" is in the analog domain. All methods share m_mapped for names, signals and cells, and
 * m_appName for messages.
 */
using System.Collections.Generic;
using NorleNo.Device.FitLib;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    internal abstract partial class CyPkMapInternal
    {
        /// <summary>
        /// Appends the quoted name nm to one of four comma-separated lists: okay picks the
        /// connected lists over the missing ones, and isLeft picks the lsb lists over the msb ones.
        /// Callers should start each list as "" so the first name gets no leading separator.
        /// </summary>
        private static void AccumulateDPPortInfo(
            ref string lsbMissingPorts,
            ref string lsbConnectedPorts,
            ref string msbMissingPorts,
            ref string msbConnectedPorts,
            string nm,
            bool okay,
            bool isLeft)
        {
            if (!okay)
            {
                if (isLeft)
                {
                    // A separator is added only when the list already holds a name, so adding 'a'
                    // and then 'b' to an empty list gives "'a', 'b'".
                    if (lsbMissingPorts != "") lsbMissingPorts += ", ";
                    lsbMissingPorts += "'" + nm + "'";
                }
                else
                {
                    if (msbMissingPorts != "") msbMissingPorts += ", ";
                    msbMissingPorts += "'" + nm + "'";
                }
            }
            else
            {
                if (isLeft)
                {
                    if (lsbConnectedPorts != "") lsbConnectedPorts += ", ";
                    lsbConnectedPorts += "'" + nm + "'";
                }
                else
                {
                    if (msbConnectedPorts != "") msbConnectedPorts += ", ";
                    msbConnectedPorts += "'" + nm + "'";
                }
            }
        }

        /// <summary>
        /// Reads the string property pName from mComp and turns it into paramSizeInBits booleans in
        /// ret. Every caller here runs it after MergePropSet or MapGeneral has filled the mapped
        /// cell. An empty or absent property leaves ret untouched. A string of the wrong length is
        /// reported with comp's name and also leaves ret untouched. ret must have at least
        /// paramSizeInBits elements.
        /// </summary>
        private void ReadNBitParam(int paramSizeInBits, CyComp comp, CyComp mComp, string type, string pName, ref bool[] ret)
        {
            CyName parName = m_mapped.NameMgr.FindName(pName);
            string str = GetStrPropVal(mComp, parName, "");
            if (str != "")
            {
                if (str.Length != paramSizeInBits)
                {
                    mpr.InvalidMaskWidth(CyFitter.DsFitMsgMgr, m_appName, type, comp.Name, parName, str.Length, paramSizeInBits);
                }
                else
                {
                    // The first character goes into the highest index: for "10000010" with 8 bits,
                    // ret[7] and ret[1] become true and the rest false. Any character other than
                    // '0' counts as true.
                    int i = paramSizeInBits;
                    foreach (char ch in str)
                    {
                        ret[--i] = !(ch == '0');
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets m_force_order when the cy_force_order integer property is non-zero; the property
        /// defaults to 0. The flag is never cleared here, so an earlier true value stays.
        /// </summary>
        private void SetStatusControlCommonParams( CyPkStatusControlData mComp)
        {
            CyName nm = m_mapped.NameMgr.FindName("cy_force_order");
            if (0 != GetIntPropVal(mComp, nm, 0))
            {
                mComp.m_force_order = true;
            }
        }

        /// <summary>
        /// Builds a status cell from an RTL status component. It copies every property, maps clock,
        /// reset and status inputs, and reads the 8-bit cy_md_select mask. A clock is required only
        /// when at least one mask bit is set. Otherwise any clock is dropped.
        /// </summary>
        private void CreateStatusRegister(CyComp rtlComp)
        {
            CySigMgr sm = m_mapped.SigMgr;
            CyPkStatusCell mappedComp = new CyPkStatusCell(m_mapped, rtlComp.Name);
            mappedComp.MergePropSet(rtlComp, true);
            foreach (CyPort rtlPort in rtlComp.Ports)
            {
                CySignal sig = rtlPort.Signal;
                if (sig != null)
                {
                    // The cloned clock is kept only when the RTL clock has a driver or is an
                    // external pin. Otherwise no clock is set, and the clock check below fails if
                    // any mask bit is set.
                    if (rtlPort.PortDef == CompDefP3StatusRtl.m_clock)
                    {
                        CySignal mclk = CloneInpSigFromRtl(sig, sm);
                        if (mclk != null && (sig.Source != null || sig.IsExternalPin))
                        {
                            mappedComp.SetClock(mclk);
                        }
                    }
                    else if (rtlPort.PortDef == CompDefP3StatusRtl.m_reset)
                    {
                        // A reset tied to constant zero is not connected at all.
                        if (!sig.IsZero)
                        {
                            CloneInpSigFromRtlPort(rtlPort, mappedComp, CompDefStatusCell.Reset, sm);
                        }
                    }
                    else
                    {
                        // Every other connected port becomes one of the cell's Status inputs.
                        CloneInpSigFromRtlPort(rtlPort, mappedComp, CompDefStatusCell.Status, sm);
                    }
                }
            }
            SetStatusControlCommonParams(mappedComp);
            ReadNBitParam(8, rtlComp, mappedComp, "Status", "cy_md_select", ref mappedComp.m_md_select);
            bool realStatusNeeded = false;
            // With cy_md_select "00000000", no bit is true, so the cell's clock is cleared below.
            foreach (bool val in mappedComp.m_md_select)
            {
                if (val)
                {
                    realStatusNeeded = true;
                    break;
                }
            }
            if (!realStatusNeeded)
            {
                mappedComp.SetClock(null);
            }
            else
            {
                // At least one mask bit is set, so a missing clock is reported and the half-built
                // cell is removed.
                CySignal theClock = mappedComp.GetClock(out var _);
                if (theClock == null)
                {
                    mpr.StatusWithoutClk(CyFitter.DsFitMsgMgr, m_appName, rtlComp.Name);
                    DestroyComp(mappedComp);
                }
            }
        }

        /// <summary>
        /// Same flow as CreateStatusRegister, but for the interrupt-capable status cell. It uses
        /// 7-bit masks and also maps output ports to the Interrupt signal.
        /// </summary>
        private void CreateStatusIRegister(CyComp rtlComp)
        {
            CySigMgr sm = m_mapped.SigMgr;
            CyPkStatusICell mappedComp = new CyPkStatusICell(m_mapped, rtlComp.Name);
            mappedComp.MergePropSet(rtlComp, true);
            foreach (CyPort rtlPort in rtlComp.Ports)
            {
                // Only INPUT ports go through clock, reset and status mapping. Ports of any other
                // direction fall to the interrupt branch.
                if (rtlPort.PortDef.Direction == CyDirection.INPUT)
                {
                    CySignal sig = rtlPort.Signal;
                    if (sig != null)
                    {
                        if (rtlPort.PortDef == CompDefP3StatusIRtl.m_clock)
                        {
                            CySignal mclk = CloneInpSigFromRtl(sig, sm);
                            if (mclk != null && (sig.Source != null || sig.IsExternalPin))
                            {
                                mappedComp.SetClock(mclk);
                            }
                        }
                        else if (rtlPort.PortDef == CompDefP3StatusIRtl.m_reset)
                        {
                            if (!sig.IsZero)
                            {
                                CloneInpSigFromRtlPort(rtlPort, mappedComp, CompDefStatusICell.Reset, sm);
                            }
                        }
                        else
                        {
                            CloneInpSigFromRtlPort(rtlPort, mappedComp, CompDefStatusICell.Status, sm);
                        }
                    }
                }
                else
                {
                    string nm = rtlPort.Name;
                    CySignal internalSig = rtlPort.Signal;
                    if (internalSig != null)
                    {
                        // The interrupt output is mapped only when its RTL signal is used: it has
                        // targets, is an external pin or drives clocks.
                        if (internalSig.NumTargets > 0 || internalSig.IsExternalPin || internalSig.IsClockDriver)
                        {
                            CySignal sig = CloneInpSigFromRtl(internalSig, sm);
                            mappedComp.SetSignal(sig, CompDefStatusICell.Interrupt);
                        }
                    }
                }
            }
            SetStatusControlCommonParams(mappedComp);
            // Both cy_int_mask and cy_md_select are 7 bits wide here, against 8 for the plain
            // status cell, so an 8-character string is rejected as an invalid width.
            ReadNBitParam(7, rtlComp, mappedComp, "StatusI", "cy_int_mask", ref mappedComp.m_int_mask);
            ReadNBitParam(7, rtlComp, mappedComp, "StatusI", "cy_md_select", ref mappedComp.m_md_select);
            bool realStatusNeeded = false;
            foreach (bool val in mappedComp.m_md_select)
            {
                if (val)
                {
                    realStatusNeeded = true;
                    break;
                }
            }
            if (!realStatusNeeded)
            {
                mappedComp.SetClock(null);
            }
            else
            {
                CySignal theClock = mappedComp.GetClock(out var _);
                if (theClock == null)
                {
                    mpr.StatusWithoutClk(CyFitter.DsFitMsgMgr, m_appName, rtlComp.Name);
                    DestroyComp(mappedComp);
                }
            }
        }


        /// <summary>
        /// Maps a sync component, pairing sc_in with in and sc_out with out. The callback returns
        /// true only for a "clock" port whose RTL signal is constant. After mapping, a cell without
        /// a clock is reported and destroyed.
        /// </summary>
        private void CreateSync(CyComp rtlComp)
        {
            CyPkSyncCell mappedComp = new CyPkSyncCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mappedComp, new Dictionary<string, string> { { "sc_in", "in" }, { "sc_out", "out" } },
                (rtlPort, mappedSignal) =>
                {
                    bool isConstant = false;
                    if (rtlPort.PortDef.Name == "clock")
                    {
                        isConstant = rtlPort.Signal.IsConstant;
                    }
                    return isConstant;
                });
            CySignal clk = mappedComp.GetClock(out var _);
            if (clk == null)
            {
                mpr.SyncWithoutClk(CyFitter.DsFitMsgMgr, m_appName, rtlComp.Name);
                DestroyComp(mappedComp);
            }
        }

        /// <summary>
        /// Maps the UDB clock enable with no renames or callback. Synchronous comes from the mapped
        /// cell's sync_mode property and defaults to true when the property is absent.
        /// </summary>
        private void CreateUdbClockEnable(CyComp rtlComp)
        {
            CyPkUdbClockEnableCell mappedComp = new CyPkUdbClockEnableCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mappedComp, null, null);
            mappedComp.Synchronous = GetBoolPropVal(mappedComp, m_mapped.NameMgr.FindName("sync_mode"), true);
        }


        /// <summary>
        /// Maps a control register. The callback returns true for a constant clock or a reset tied
        /// to zero, and false for all other ports. It then reads three 8-bit masks (initial value
        /// and the two mode masks) and the cy_ext_reset flag, which defaults to false.
        /// </summary>
        private void CreateControlRegister(CyComp rtlComp)
        {
            CyPkControlCell mappedComp = new CyPkControlCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mappedComp, null,
                (rtlPort, mappedSignal) =>
                {
                    bool isConstant = false;
                    switch (rtlPort.PortDef.Name)
                    {
                        case "clock":
                            isConstant = rtlPort.Signal.IsConstant;
                            break;
                        case "reset":
                            isConstant = rtlPort.Signal.IsZero;
                            break;
                    }
                    return isConstant;
                });
            SetStatusControlCommonParams(mappedComp);
            ReadNBitParam(8, rtlComp, mappedComp, "Control", "cy_init_value", ref mappedComp.m_initValue);
            ReadNBitParam(8, rtlComp, mappedComp, "Control", "cy_ctrl_mode_0", ref mappedComp.m_mode0);
            ReadNBitParam(8, rtlComp, mappedComp, "Control", "cy_ctrl_mode_1", ref mappedComp.m_mode1);
            mappedComp.ExtRes = GetBoolPropVal(mappedComp, m_mapped.NameMgr.FindName("cy_ext_reset"), false);
            // When DirectOnly() is false, a clock is required, and a missing one is reported and
            // the cell destroyed.
            if (!mappedComp.DirectOnly())
            {
                CySignal theClock = mappedComp.GetClock(out var _);
                if (theClock == null)
                {
                    mpr.ControlMissingClock(CyFitter.DsFitMsgMgr, m_appName, rtlComp.Name);
                    DestroyComp(mappedComp);
                }
            }
            else
            {
                CySignal theClock = mappedComp.GetClock(out var _);
                // When DirectOnly() is true, a clock that is the global clock bus from m_clkCell
                // is removed. Any other clock is kept.
                if(theClock != null && theClock == m_clkCell.GetClkBusGlb())
                {
                    mappedComp.SetClock(null);
                }
            }
        }

        /// <summary>
        /// True when clkId is set and either no clock model exists or the model puts that id in the
        /// ANALOG domain. A null clkId, meaning the port is not driven by a clock control, is never
        /// analog. With a null model, any non-null id counts as analog.
        /// </summary>
        private static bool IsAnalogClock(string clkId, ICyClockModel clkModel)
        {
            return clkId != null && (clkModel == null || clkModel.GetClockDomain(clkId) == CyClockDomains.ANALOG);
        }

        /// <summary>
        /// Maps a delta-sigma modulator after checking its resolution against the device. It uses
        /// 20 when any 20-bit resource exists, otherwise 12 when a 12-bit one exists, otherwise 0.
        /// </summary>
        private void CreateDsMod(CyComp rtlComp)
        {
            CyName resNm = m_mapped.NameMgr.FindName("resolution");
            int resolution = GetIntPropVal(rtlComp, resNm, 0);
            int maxRes = 0;
            if (GetNumDcResources(m_mapped, CyDevCatRsc.DELTASIGMA_20) > 0)
            {
                maxRes = 20;
            }
            else if (GetNumDcResources(m_mapped, CyDevCatRsc.DELTASIGMA_12) > 0)
            {
                maxRes = 12;
            }
            // Example: resolution 16 on a device with only 12-bit resources fails 16 > 12, so it
            // is reported and no cell is created. With neither resource, any positive resolution
            // fails. An absent property reads as 0 and passes.
            if (resolution > maxRes)
            {
                mpr.InvalidDSMResolution(CyFitter.DsFitMsgMgr, m_appName, rtlComp.Name.Value, resolution, maxRes);
                return;
            }
            // clkId is captured by the callback and reset to null for each clock port, so one
            // port's id never leaks into the next.
            string clkId = null;
            ICyClockModel clkModel = DB.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.CLOCK);

            CyPkDsModCell mappedComp = new CyPkDsModCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mappedComp, new Dictionary<string, string> { { "modbit", "modbitin_udb" } },
                (rtlPort, mappedSignal) =>
                {
                    bool isConstant = false;
                    switch (rtlPort.PortDef.Name)
                    {
                        // Both clock ports are routed the same way: an analog clock control
                        // becomes the cell's clock, and any other non-zero signal goes to ClkUdb.
                        // A zero signal is connected to neither. The callback returns true in
                        // every case.
                        case "aclock":
                        case "clk_udb":
                            clkId = null;
                            CySignal clkSig = rtlPort.Signal;
                            if (clkSig.Source != null && clkSig.Source.Comp.CompDef is CyCompDefP3ClockCtrlRtl)
                            {
                                // The id is looked up only when the port's driver is a clock
                                // control component.
                                clkId = GetStrPropVal(clkSig.Source.Comp, m_nmMgr.FindName("id"), "");
                            }
                            if (IsAnalogClock(clkId, clkModel))
                            {
                                mappedComp.SetClock(mappedSignal);
                            }
                            else if (mappedSignal != null && !mappedSignal.IsZero)
                            {
                                mappedComp.SetSignal(mappedSignal, CompDefDsModCell.ClkUdb);
                            }
                            isConstant = true;
                            break;
                        case "mod_dat":
                            // mod_dat bits at offsets 0 to 3 return false. Any other offset
                            // returns true.
                            if (rtlPort.Offset >= 0 && rtlPort.Offset < 4)
                            {
                                // This is a normal data port
                            }
                            else
                            {
                                isConstant = true;
                            }
                            break;
                        case "dout_udb":
                            // dout_udb accepts offsets 0 to 7 in the same way. An offset outside
                            // that range returns true.
                            if (rtlPort.Offset >= 0 && rtlPort.Offset < 8)
                            {
                                // This is a normal data output
                            }
                            else
                            {
                                isConstant = true;
                            }
                            break;
                        case "ext_pin_1":
                        case "ext_pin_2":
                            {
                                // This component needs some special IOs to allow external sampling
                                // The 1st IO needs to be able to force from ASC
                                // The 2nd IO needs to be able to read the pin (dsm_input for external sampling)
                                // Normally IOs cannot do those things
                                // So we flag the needed IO cells. 
                                foreach (CyPort targetPort in mappedSignal.Targets.NonNull)
                                {
                                    // Targets that are not IO cells are skipped.
                                    CyPkIOCell ioCell = targetPort.Comp as CyPkIOCell;
                                    if (ioCell != null)
                                    {
                                        ioCell.RequiredCapabilities &= ~CyIOCapability.FORCEABLE;  // Not required
                                        ioCell.RequiredCapabilities |= CyIOCapability.IN_IS_DSM_EXTERNAL;  // Required
                                    }
                                }
                            }
                            isConstant = true;
                            break;
                    }
                    return isConstant;
                });
        }


        /// <summary>
        /// Maps a VIDAC. A true reg_data property (default false) selects STATIC_REG as the data
        /// source, and otherwise DSI is used. The is_all_if_any flag (default false) is passed to
        /// the cell constructor.
        /// </summary>
        private void CreateVidac(CyComp rtlComp)
        {
            CyName dataSrcNm = m_mapped.NameMgr.FindName("reg_data");
            bool regData = GetBoolPropVal(rtlComp, dataSrcNm, false);

            CyName idanyNm = m_mapped.NameMgr.FindName("is_all_if_any");
            bool isAllIfAny = GetBoolPropVal(rtlComp, idanyNm, false);

            CyPkVidacCell.DataSources dataSrc = CyPkVidacCell.DataSources.DSI;
            if (regData)
            {
                dataSrc = CyPkVidacCell.DataSources.STATIC_REG;
            }

            string clkId = null;
            ICyClockModel clkModel = DB.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.CLOCK);

            CyPkVidacCell mappedComp = new CyPkVidacCell(m_mapped, rtlComp.Name, dataSrc, isAllIfAny);
            MapGeneral(rtlComp, mappedComp, null,
                (rtlPort, mappedSignal) =>
                {
                    bool isConstant = false;
                    switch (rtlPort.PortDef.Name)
                    {
                        case "data":
                            // Data bits are connected one by one, by offset, only for a DSI source
                            // and offsets 0 to 7. The callback returns true for every data port.
                            // So with STATIC_REG, no data port is connected here.
                            if (mappedComp.DataSource == CyPkVidacCell.DataSources.DSI && rtlPort.Offset >= 0 && rtlPort.Offset < 8)
                            {
                                // This is a normal data port
                                mappedComp.SetSignal(mappedSignal, CompDefVidacCell.Data, rtlPort.Offset);
                            }
                            isConstant = true;
                            break;
                        // Strobe ports follow the same clock-control test as the modulator: analog
                        // goes to Strobe, and any other non-zero signal to StrobeUdb.
                        case "strobe":
                        case "strobe_udb":
                            clkId = null;
                            CySignal clkSig = rtlPort.Signal;
                            if (clkSig.Source != null && clkSig.Source.Comp.CompDef is CyCompDefP3ClockCtrlRtl)
                            {
                                clkId = GetStrPropVal(clkSig.Source.Comp, m_nmMgr.FindName("id"), "");
                            }
                            if (IsAnalogClock(clkId, clkModel))
                            {
                                mappedComp.SetSignal(mappedSignal, CompDefVidacCell.Strobe);
                            }
                            else if (mappedSignal != null && !mappedSignal.IsZero)
                            {
                                mappedComp.SetSignal(mappedSignal, CompDefVidacCell.StrobeUdb);
                            }
                            isConstant = true;
                            break;
                        default:
                            break;
                    }
                    return isConstant;
                });
        }

        /// <summary>
        /// Maps an SC block, pairing modout_sync with modout and dyn_cntl with dyn_cntl_udb. The
        /// three clock ports each go to an analog clock slot named after the RTL port, or to one
        /// shared UDB clock.
        /// </summary>
        private void CreateScblock(CyComp rtlComp)
        {
            string clkId = null;
            ICyClockModel clkModel = DB.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.CLOCK);

            CyPkScblockCell mappedComp = new CyPkScblockCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mappedComp, new Dictionary<string, string> { { "modout_sync", "modout" }, { "dyn_cntl", "dyn_cntl_udb" } },
                (rtlPort, mappedSignal) =>
                {
                    bool isConstant = false;
                    switch (rtlPort.PortDef.Name)
                    {
                        case "aclk":
                        case "bst_clk":
                        case "clk_udb":
                            clkId = null;
                            if (rtlPort.Signal.Source != null && rtlPort.Signal.Source.Comp.CompDef is CyCompDefP3ClockCtrlRtl)
                            {
                                clkId = GetStrPropVal(rtlPort.Signal.Source.Comp, m_nmMgr.FindName("id"), "");
                            }
                            if (IsAnalogClock(clkId, clkModel))
                            {
                                // SetClockByName receives the RTL port name, so aclk, bst_clk and
                                // clk_udb each fill their own analog clock.
                                mappedComp.SetClockByName(mappedSignal, rtlPort.Name);
                            }
                            else if (mappedSignal != null && !mappedSignal.IsZero)
                            {
                                CySignal clk = mappedComp.GetUdbClock(out var _);
                                // Only one distinct UDB clock is allowed. The same signal on a
                                // second port is accepted again. A different signal is reported
                                // with the current app's executable name, and the first clock
                                // stays.
                                if (clk != null && clk != mappedSignal)
                                {
                                    CyApp app = CyApp.GetCurrentApp();
                                    mpr.SCCTTooManyDigitalClocks(CyFitter.DsFitMsgMgr, app.ExecutableName, rtlComp.Name);
                                }
                                else
                                {
                                    mappedComp.SetUdbClock(mappedSignal);
                                }
                            }
                            isConstant = true;
                            break;
                        default:
                            break;
                    }
                    return isConstant;
                });
        }


        /// <summary>
        /// Maps a comparator, pairing cmpout with out. The clock and clk_udb ports run the same
        /// code: an analog clock control becomes the cell clock, and any other non-zero signal goes
        /// to ClkUdb. The callback returns true for both ports and false for every other port.
        /// </summary>
        private void CreateComparator(CyComp rtlComp)
        {
            string clkId = null;
            ICyClockModel clkModel = DB.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.CLOCK);

            CyPkComparatorCell mappedComp = new CyPkComparatorCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mappedComp, new Dictionary<string, string> { { "cmpout", "out" } },
                (rtlPort, mappedSignal) =>
                {
                    bool isConstant = false;
                    switch (rtlPort.PortDef.Name)
                    {
                        case "clock":
                            clkId = null;
                            if (rtlPort.Signal.Source != null && rtlPort.Signal.Source.Comp.CompDef is CyCompDefP3ClockCtrlRtl)
                            {
                                clkId = GetStrPropVal(rtlPort.Signal.Source.Comp, m_nmMgr.FindName("id"), "");
                            }
                            if (IsAnalogClock(clkId, clkModel))
                            {
                                mappedComp.SetClock(mappedSignal);
                            }
                            else if (mappedSignal != null && !mappedSignal.IsZero)
                            {
                                mappedComp.SetSignal(mappedSignal, CompDefComparatorCell.ClkUdb);
                            }
                            isConstant = true;
                            break;
                        case "clk_udb":
                            clkId = null;
                            if (rtlPort.Signal.Source != null && rtlPort.Signal.Source.Comp.CompDef is CyCompDefP3ClockCtrlRtl)
                            {
                                clkId = GetStrPropVal(rtlPort.Signal.Source.Comp, m_nmMgr.FindName("id"), "");
                            }
                            if (IsAnalogClock(clkId, clkModel))
                            {
                                mappedComp.SetClock(mappedSignal);
                            }
                            else if (mappedSignal != null && !mappedSignal.IsZero)
                            {
                                mappedComp.SetSignal(mappedSignal, CompDefComparatorCell.ClkUdb);
                            }
                            isConstant = true;
                            break;
                        default:
                            break;
                    }
                    return isConstant;
                });
        }
    }
}
