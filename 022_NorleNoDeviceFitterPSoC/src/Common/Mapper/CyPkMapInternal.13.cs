/*
 * Turns RTL components of one device family's analog and peripheral kinds into mapped cells in
 * m_mapped. Most Create methods read settings from the RTL component through GetIntPropVal,
 * GetBoolPropVal or GetStrPropVal, using names looked up in m_mapped.NameMgr. They then build the
 * matching cell and hand its ports to MapGeneral, with an optional port-name map and a delegate
 * that returns true for ports to leave unconnected. A bad width or mux-select property is reported
 * through mpr and stops creation before any cell exists. A bad CAN or I2C connection instead
 * removes a cell that was already built. Several methods also change the IO cells on the far end
 * of a signal, and CreateVref records its cell in a dictionary the caller passes in.
 */
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    internal abstract partial class CyPkMapInternal
    {
        #region Create Methods

        #region P3 Specific Methods

        #region AMUX
        /// <summary>
        /// Builds an analog mux cell. Its width comes from the property named by MuxIn.WidthName,
        /// and the other settings come from fixed property names, each with a default used when the
        /// property is absent.
        /// </summary>
        private void CreateAmux(CyComp rtlComp)
        {
            CyCompDefP3AmuxRtl rtlCompDef = rtlComp.CompDef as CyCompDefP3AmuxRtl;
            CyName name = m_mapped.NameMgr.FindName(rtlCompDef.MuxIn.WidthName);
            // The default of 0 means an absent width property and an explicit zero are both caught
            // by the check below.
            int width = GetIntPropVal(rtlComp, name, 0);
            // if width is invalid, skip this component
            if (width == 0)
            {
                mpr.InvalidProperty(CyFitter.DsFitMsgMgr, m_appName, name.Value, rtlComp.Name.Value, width.ToString());
                return;
            }
            CyName cName = m_mapped.NameMgr.FindName("hw_control");
            bool hwCtrlState = GetBoolPropVal(rtlComp, cName, false);
            CyName cName2 = m_mapped.NameMgr.FindName("init_mux_sel");
            string muxSel = GetStrPropVal(rtlComp, cName2, "");
            // init_mux_sel must have exactly one character per mux input, so a width of 4 needs a
            // four-character string. Because its default is the empty string, leaving the property
            // unset always fails this check, since the width is nonzero by this point.
            if (muxSel.Length != width)
            {
                mpr.InvalidProperty(CyFitter.DsFitMsgMgr, m_appName, "init_mux_sel", rtlComp.Name.Value, muxSel);
                return;
            }
            CyName cName3 = m_mapped.NameMgr.FindName("api_type");
            int apiTypeInt = GetIntPropVal(rtlComp, cName3, 0);
            // Only api_type values 0, 1 and 2 are accepted silently. Any other value is reported,
            // but creation goes on and that value is still passed to the cell.
            switch (apiTypeInt)
            {
                case 0:
                case 1:
                case 2:
                    break;
                default:
                    mpr.InvalidProperty(CyFitter.DsFitMsgMgr, m_appName, "api_type", rtlComp.Name.Value, apiTypeInt.ToString());
                    break;
            }
            CyName cName4 = m_mapped.NameMgr.FindName("one_active");
            bool oneActive = GetBoolPropVal(rtlComp, cName4, false);
            CyName cName5 = m_mapped.NameMgr.FindName("connect_mode");
            // If connect_mode is not set, it falls back to the cell's own default switch type.
            CyPkAmuxCell.SwitchType connectMode = (CyPkAmuxCell.SwitchType)GetIntPropVal(rtlComp, cName5, (int)CyPkAmuxCell.SwitchType.DOUBLE_STATIC);
            CyPkAmuxCell mappedComp = new CyPkAmuxCell(m_mapped, rtlComp.Name, width, hwCtrlState, apiTypeInt, oneActive, connectMode, false);
            // The delegate returns true to skip a port. muxin bits with a negative offset are
            // never connected. hw_ctrl_en bits are connected only when hw_control is true and the
            // offset is not negative. Ports with any other name are always connected.
            MapGeneral(rtlComp, mappedComp, null, (rtlPort, mappedSignal) =>
            {
                bool skipConnection = false;
                if (rtlPort.PortDef.Name == "muxin")
                {
                    skipConnection = (rtlPort.Offset < 0);
                }
                else if (rtlPort.PortDef.Name == "hw_ctrl_en")
                {
                    skipConnection = (rtlPort.Offset < 0) || (hwCtrlState == false);
                }
                return skipConnection;
            });
        }
        #endregion

        #region Connector
        /// <summary>
        /// Builds a connector cell using the same width rule as the mux, read through
        /// Signal1.WidthName. After that, every port bit with a negative offset is skipped,
        /// whatever the port's name.
        /// </summary>
        private void CreateConnector(CyComp rtlComp)
        {
            CyCompDefP3ConnectorRtl rtlCompDef = rtlComp.CompDef as CyCompDefP3ConnectorRtl;
            CyName name = m_mapped.NameMgr.FindName(rtlCompDef.Signal1.WidthName);
            int width = GetIntPropVal(rtlComp, name, 0);
            // if width is invalid, skip this component
            if (width == 0)
            {
                mpr.InvalidProperty(CyFitter.DsFitMsgMgr, m_appName, name.Value, rtlComp.Name.Value, width.ToString());
                return;
            }

            // is_net_join defaults to false when the property is absent.
            CyName cName = m_mapped.NameMgr.FindName("is_net_join");
            bool isNetJoin = GetBoolPropVal(rtlComp, cName, false);
            CyPkConnectorCell mappedComp = new CyPkConnectorCell(m_mapped, rtlComp.Name, width, isNetJoin);
            MapGeneral(rtlComp, mappedComp, null, (rtlPort, mappedSignal) =>
            {
                bool skipConnection = false;
                skipConnection = (rtlPort.Offset < 0);
                return skipConnection;
            });
        }
        #endregion

        #region ABUF
        /// <summary>
        /// Analog buffer cell. It has no properties to read, and every port goes through MapGeneral
        /// unrenamed and unfiltered.
        /// </summary>
        private void CreateAbuf(CyComp rtlComp)
        {
            CyPkAbufCell mappedComp = new CyPkAbufCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mappedComp, null, null);
        }
        #endregion

        #region CSABUF
        private void CreateCsAbuf(CyComp rtlComp)
        {
            CyPkCsAbufCell mappedComp = new CyPkCsAbufCell(m_mapped, rtlComp.Name);
            // swon is left unconnected when it has no mapped signal or is tied to constant zero.
            // Other ports connect normally.
            MapGeneral(rtlComp, mappedComp, null, (rtlPort, mappedSignal) =>
            {
                bool skipConnection = false;
                if (rtlPort.PortDef.Name == "swon")
                {
                    skipConnection = (mappedSignal == null) || mappedSignal.IsZero;
                }
                return skipConnection;
            });
        }
        #endregion

        #region VREF
        /// <summary>
        /// Builds a voltage-reference cell, with autoenable and ignoresleep defaulting to false.
        /// The cell is then appended to vrefTrack under the Guid of its Id, so cells whose Ids
        /// share a Guid end up in one list.
        /// </summary>
        private void CreateVref(CyDictionary<Guid, CyVector<CyPkVrefCell>> vrefTrack, CyComp rtlComp)
        {
            CyName cName = m_mapped.NameMgr.FindName("autoenable");
            bool autoenable = GetBoolPropVal(rtlComp, cName, false);
            CyName cName2 = m_mapped.NameMgr.FindName("ignoresleep");
            bool ignoresleep = GetBoolPropVal(rtlComp, cName2, false);
            CyPkVrefCell mappedComp = new CyPkVrefCell(m_mapped, rtlComp.Name, autoenable, ignoresleep);
            MapGeneral(rtlComp, mappedComp, null, null);

            // ApplyPropSet runs after the ports are mapped and before the Id's Guid is read for
            // the dictionary key.
            mappedComp.ApplyPropSet();
            // The list is created on first use of a Guid, and later cells with the same Guid are
            // added to that existing list.
            if (!vrefTrack.ContainsKey(mappedComp.Id.Guid))
            {
                vrefTrack[mappedComp.Id.Guid] = new CyVector<CyPkVrefCell>();
            }
            vrefTrack[mappedComp.Id.Guid].Add(mappedComp);
        }
        #endregion

        #region ANALOGNOCONNECT
        private void CreateAnalogNoConnect(CyComp rtlComp)
        {
            // No-connect marker cell. Its ports go through MapGeneral with no renaming or
            // filtering.
            CyPkAnalogNoconnectCell mappedComp = new CyPkAnalogNoconnectCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mappedComp, null, null);
        }
        #endregion

        #region CAN
        /// <summary>
        /// The CAN ports can_rx and can_tx are wired here by SetSignal instead of by MapGeneral,
        /// which is why the delegate returns true for them. The lambda captures badConnection, and
        /// it is only examined after MapGeneral has visited every port, so problems on both RX and
        /// TX are all reported before the cell is removed.
        /// </summary>
        private void CreateCan(CyComp rtlComp)
        {
            bool badConnection = false;
            CyPkCanCell mappedComp = new CyPkCanCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mappedComp, null, (rtlPort, mappedSignal) =>
            {
                bool skipConnection = false;
                switch (rtlPort.PortDef.Name)
                {
                    case "can_rx":
                        skipConnection = true;
                        mappedComp.SetSignal(mappedSignal, CompDefCanCell.RX);
                        // RX is valid only when it is driven by an IO cell. A signal with no
                        // source, or one fed by any other kind of component, marks the CAN cell as
                        // bad.
                        if (mappedSignal.Source == null || mappedSignal.Source.Comp.CompDef != CompDefIOCell)
                        {
                            mpr.InvalidCANConnection(CyFitter.DsFitMsgMgr, m_appName, "RX", rtlComp.Name.Value);
                            badConnection = true;
                        }
                        else
                        {
                            CyPkIOCell io = mappedSignal.Source.Comp as CyPkIOCell;
                            // An IO input sync option still at the enum's default value is left as
                            // it is. Any other value is forced to NOSYNC, and a warning is given
                            // only if that earlier value was not AUTO. So AUTO is switched
                            // silently, while any other explicit setting is overridden with a
                            // message.
                            if (io.InSyncOption != default(CyPkIOCell.SyncSetting))
                            {
                                if (io.InSyncOption != CyPkIOCell.SyncSetting.AUTO)
                                {
                                    mpr.OverrideCANIOSync(CyFitter.DsFitMsgMgr, m_appName, "RX", rtlComp.Name.Value, io.Name.Value);
                                }
                                io.InSyncOption = CyPkIOCell.SyncSetting.NOSYNC;
                            }
                        }
                        break;
                    case "can_tx":
                        skipConnection = true;
                        mappedComp.SetSignal(mappedSignal, CompDefCanCell.TX);
                        // TX needs at least one IO cell among its targets. Targets that are not IO
                        // cells are ignored, and every IO target gets the same output-sync
                        // handling as RX gets on its input side.
                        bool foundIoTarget = false;
                        for (int i = 0; i < mappedSignal.NumTargets; i++)
                        {
                            if (mappedSignal.Targets[i].Comp != null && mappedSignal.Targets[i].Comp.CompDef == CompDefIOCell)
                            {
                                foundIoTarget = true;
                                CyPkIOCell io = mappedSignal.Targets[i].Comp as CyPkIOCell;
                                if (io.OutSyncOption != default(CyPkIOCell.SyncSetting))
                                {
                                    if (io.OutSyncOption != CyPkIOCell.SyncSetting.AUTO)
                                    {
                                        mpr.OverrideCANIOSync(CyFitter.DsFitMsgMgr, m_appName, "TX", rtlComp.Name.Value, io.Name.Value);
                                    }
                                    io.OutSyncOption = CyPkIOCell.SyncSetting.NOSYNC;
                                }
                            }
                        }
                        if (!foundIoTarget)
                        {
                            mpr.InvalidCANConnection(CyFitter.DsFitMsgMgr, m_appName, "TX", rtlComp.Name.Value);
                            badConnection = true;
                        }
                        break;
                }
                return skipConnection;
            });
            // The cell has already been created and connected by this point, so it is reported and
            // destroyed rather than simply not built.
            if (badConnection)
            {
                // destroy this component and move on
                RemovedComponentMsg(mappedComp);
                DestroyComp(mappedComp);
            }
        }
        #endregion

        #region DECIMATOR
        private void CreateDecimator(CyComp rtlComp)
        {
            CyPkDecimatorCell mappedComp = new CyPkDecimatorCell(m_mapped, rtlComp.Name);
            // MapGeneral receives this as its port-name map, pairing mod_reset with modrst. No
            // other port name is mapped.
            var compMap = new Dictionary<string, string>();
            compMap.Add("mod_reset", "modrst");
            MapGeneral(rtlComp, mappedComp, compMap
            , (rtlPort, mappedSignal) => // custom signal connect processing delegate
            {
                bool skipConnection = false;
                // Only bits 0 through 3 of mod_dat are connected. A bit at offset 4, or at a
                // negative offset, is skipped.
                if (rtlPort.PortDef.Name == "mod_dat")
                {
                    if ((rtlPort.Offset < 0) || (rtlPort.Offset >= 4))
                    {
                        skipConnection = true;
                    }
                }
                return skipConnection;
            }
            );
        }
        #endregion

        #region I2C
        /// <summary>
        /// I2C does its own port loop instead of calling MapGeneral. This lets it check the IO
        /// cells on each SCL and SDA signal and add required capabilities when mappedComp.UseWakeup
        /// is set. Any failed wakeup connection check sets badInput, and the cell is destroyed
        /// after all ports have been seen.
        /// </summary>
        private void CreateI2c(CyComp comp)
        {
            CySigMgr sigMgr = m_mapped.SigMgr;

            CyPkI2cCell mappedComp = new CyPkI2cCell(m_mapped, comp.Name);
            // Tracks IO cells already handled, so an IO reached by more than one I2C port has its
            // drive mode checked and its capability set only once. That is done by the first port
            // that reaches it.
            CyVector<CyPkIOCell> alreadyProccessed = new CyVector<CyPkIOCell>();

            bool badInput = false;

            // Properties are merged and applied before the port loop, which consults UseWakeup.
            mappedComp.MergePropSet(comp, true);
            mappedComp.ApplyPropSet();

            foreach (CyPort port in comp.Ports)
            {
                CySignal rtlSignal = port.Signal;
                if (rtlSignal != null)
                {
                    // A port whose RTL signal cannot be cloned into a mapped signal is skipped
                    // entirely.
                    CySignal mappedSignal = CloneInpSigFromRtl(rtlSignal, sigMgr);
                    if (mappedSignal != null)
                    {
                        switch (port.PortDef.Name)
                        {
                            case "clock":
                                // A clock tied to constant zero is left unconnected. continue
                                // moves on to the next port.
                                if (mappedSignal != null && mappedSignal.IsZero)
                                {
                                    continue;
                                }
                                mappedComp.SetSignal(mappedSignal, CompDefI2cCell.Clock);
                                break;

                            case "scl_in":
                                mappedComp.SetSignal(mappedSignal, CompDefI2cCell.SclIn);
                                // In wakeup mode, scl_in must come from an IO cell. The break here
                                // leaves only the switch, so the drive-mode and capability steps
                                // are skipped for this port while the loop goes on.
                                if (mappedComp.UseWakeup)
                                {
                                    // check for source input dominance IO
                                    if ((mappedSignal.Source == null) || (mappedSignal.Source.Comp.CompDef != CompDefIOCell))
                                    {
                                        mpr.InvalidI2CConnection(CyFitter.DsFitMsgMgr, m_appName, "scl_in", comp.Name.Value);
                                        badInput = true;
                                        break;
                                    }
                                }
                                if (mappedSignal.Source != null)
                                {
                                    CyPkIOCell io = mappedSignal.Source.Comp as CyPkIOCell;
                                    if (io != null && !alreadyProccessed.Contains(io))
                                    {
                                        alreadyProccessed.Add(io);

                                        // Check I2C-specific restrictions on the source IO
                                        if (io.DriveMode != CyPkIOCell.DriveModes.OPEN_DRAIN_LO && io.DriveMode != CyPkIOCell.DriveModes.RES_PULL_UP)
                                        {
                                            mpr.InvalidI2CDriveMode(CyFitter.DsFitMsgMgr, m_appName, io.Name.Value);
                                        }

                                        // If we're a wakeup I2C, we need to tag the IO with capabilities
                                        if (mappedComp.UseWakeup)
                                        {
                                            // |= adds the SCL input flag while keeping any
                                            // capabilities the IO already requires.
                                            io.RequiredCapabilities |= CyIOCapability.SCLIN;
                                        }
                                    }
                                }
                                break;

                            case "scl_out":
                                mappedComp.SetSignal(mappedSignal, CompDefI2cCell.SclOut);
                                // For every target index, wakeup mode requires that target to be
                                // an IO cell, or the cell is marked bad. The inner foreach then
                                // scans all non-null targets again for each index, so three
                                // targets mean three scans. alreadyProccessed keeps each IO's
                                // checks from repeating.
                                for (int i = 0; i < mappedSignal.NumTargets; i++)
                                {
                                    if (mappedComp.UseWakeup)
                                    {
                                        // check for destination input dominance IO
                                        if ((mappedSignal.Source == null) || (mappedSignal.Targets[i].Comp.CompDef != CompDefIOCell))
                                        {
                                            mpr.InvalidI2CConnection(CyFitter.DsFitMsgMgr, m_appName, "scl_out", comp.Name.Value);
                                            badInput = true;
                                            continue;
                                        }
                                    }
                                    foreach (CyPort target in mappedSignal.Targets.NonNull)
                                    {
                                        if (target.Comp is CyPkIOCell)
                                        {
                                            CyPkIOCell io = target.Comp as CyPkIOCell;
                                            if (!alreadyProccessed.Contains(io))
                                            {
                                                alreadyProccessed.Add(io);

                                                // Check I2C-specific restrictions on the destination IO
                                                if (io.DriveMode != CyPkIOCell.DriveModes.OPEN_DRAIN_LO && io.DriveMode != CyPkIOCell.DriveModes.RES_PULL_UP)
                                                {
                                                    mpr.InvalidI2CDriveMode(CyFitter.DsFitMsgMgr, m_appName, io.Name.Value);
                                                }

                                                // If we're a wakeup I2C, we need to tag the IO with capabilities
                                                if (mappedComp.UseWakeup)
                                                {
                                                    io.RequiredCapabilities |= CyIOCapability.SCLIN;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            case "sda_in":
                                // Same handling as scl_in, except that a wakeup source IO is
                                // tagged with SDAIN.
                                mappedComp.SetSignal(mappedSignal, CompDefI2cCell.SdaIn);
                                if (mappedComp.UseWakeup)
                                {
                                    // check for source input dominance IO
                                    if ((mappedSignal.Source == null) || (mappedSignal.Source.Comp.CompDef != CompDefIOCell))
                                    {
                                        mpr.InvalidI2CConnection(CyFitter.DsFitMsgMgr, m_appName, "sda_in", comp.Name.Value);
                                        badInput = true;
                                        break;
                                    }
                                }
                                if (mappedSignal.Source != null)
                                {
                                    CyPkIOCell io = mappedSignal.Source.Comp as CyPkIOCell;
                                    if (io != null && !alreadyProccessed.Contains(io))
                                    {
                                        alreadyProccessed.Add(io);

                                        // Check I2C-specific restrictions on the source IO
                                        if (io.DriveMode != CyPkIOCell.DriveModes.OPEN_DRAIN_LO && io.DriveMode != CyPkIOCell.DriveModes.RES_PULL_UP)
                                        {
                                            mpr.InvalidI2CDriveMode(CyFitter.DsFitMsgMgr, m_appName, io.Name.Value);
                                        }

                                        // If we're a wakeup I2C, we need to tag the IO with capabilities
                                        if (mappedComp.UseWakeup)
                                        {
                                            io.RequiredCapabilities |= CyIOCapability.SDAIN;
                                        }
                                    }
                                }
                                break;

                            case "sda_out":
                                // Same handling as scl_out, except that wakeup target IOs are
                                // tagged with SDAIN.
                                mappedComp.SetSignal(mappedSignal, CompDefI2cCell.SdaOut);
                                for (int i = 0; i < mappedSignal.NumTargets; i++)
                                {
                                    if (mappedComp.UseWakeup)
                                    {
                                        // check for destination input dominance IO
                                        if ((mappedSignal.Source == null) || (mappedSignal.Targets[i].Comp.CompDef != CompDefIOCell))
                                        {
                                            mpr.InvalidI2CConnection(CyFitter.DsFitMsgMgr, m_appName, "sda_out", comp.Name.Value);
                                            badInput = true;
                                            continue;
                                        }
                                    }
                                    foreach (CyPort target in mappedSignal.Targets.NonNull)
                                    {
                                        if (target.Comp is CyPkIOCell)
                                        {
                                            CyPkIOCell io = target.Comp as CyPkIOCell;
                                            if (!alreadyProccessed.Contains(io))
                                            {
                                                alreadyProccessed.Add(io);

                                                // Check I2C-specific restrictions on the destination IO
                                                if (io.DriveMode != CyPkIOCell.DriveModes.OPEN_DRAIN_LO && io.DriveMode != CyPkIOCell.DriveModes.RES_PULL_UP)
                                                {
                                                    mpr.InvalidI2CDriveMode(CyFitter.DsFitMsgMgr, m_appName, io.Name.Value);
                                                }

                                                // If we're a wakeup I2C, we need to tag the IO with capabilities
                                                if (mappedComp.UseWakeup)
                                                {
                                                    io.RequiredCapabilities |= CyIOCapability.SDAIN;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            case "interrupt":
                                // The interrupt output is connected without checks. Port names not
                                // listed in this switch are never connected.
                                mappedComp.SetSignal(mappedSignal, CompDefI2cCell.Interrupt);
                                break;
                        }
                    }
                }
            }

            // Removal happens only after every port has been examined, so every bad wakeup
            // connection has already been reported.
            if (badInput)
            {
                // destroy this component and move on
                RemovedComponentMsg(mappedComp);
                DestroyComp(mappedComp);
            }

        }
        #endregion

        #region TIMER
        private void CreateTimer(CyComp rtlComp)
        {
            CyPkTimerCell mappedComp = new CyPkTimerCell(m_mapped, rtlComp.Name);
            // Renames the compare and interrupt ports to cmp and irq for MapGeneral. No ports are
            // filtered.
            var compMap = new Dictionary<string, string>();
            compMap.Add("compare", "cmp");
            compMap.Add("interrupt", "irq");
            MapGeneral(rtlComp, mappedComp, compMap, null);
        }
        #endregion

        #region DFB
        private void CreateDfb(CyComp rtlComp)
        {
            CyPkDfbCell mappedComp = new CyPkDfbCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mappedComp, null
            , (rtlPort, mappedSignal) =>
            {
                bool skipConnection = false;
                // A DFB clock that is missing or tied to constant zero is left unconnected. All
                // other ports connect normally.
                if (rtlPort.PortDef.Name == "clock")
                {
                    if ((mappedSignal == null) || mappedSignal.IsZero)
                    {
                        skipConnection = true;
                    }
                }
                return skipConnection;
            });
        }
        #endregion

        #region USB
        /// <summary>
        /// The USB cell wires dp and dm itself. It marks the IO cells at both the source and the
        /// targets of those signals with the matching USB capability, and only lets a fixed range
        /// of ept_int and dma_req bits through MapGeneral.
        /// </summary>
        private void CreateUsb(CyComp rtlComp)
        {
            CyPkUsbCell mappedComp = new CyPkUsbCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mappedComp, null, (rtlPort, mappedSignal) =>
            {
                bool skipConnection = false;
                switch (rtlPort.PortDef.Name)
                {
                    case "dp":
                    case "dm":
                        // dp maps to USBINTP and dm maps to USBINTN.
                        CyIOCapability cap = (rtlPort.PortDef.Name == "dp") ?
                            CyIOCapability.USBINTP : CyIOCapability.USBINTN;
                        mappedComp.SetSignal(mappedSignal, rtlPort.PortDef.Name);
                        if (mappedSignal.Source != null)
                        {
                            CyPkIOCell io = mappedSignal.Source.Comp as CyPkIOCell;
                            if (io != null)
                            {
                                // Plain assignment replaces whatever capabilities the IO required
                                // before, unlike the |= used for I2C. If an IO is both source and
                                // target, it simply gets the same value twice.
                                io.RequiredCapabilities = cap;
                            }
                        }
                        foreach (CyPort target in mappedSignal.Targets.NonNull)
                        {
                            CyPkIOCell io = target.Comp as CyPkIOCell;
                            if (io != null)
                            {
                                io.RequiredCapabilities = cap;
                            }
                        }
                        skipConnection = true;
                        break;
                    case "ept_int":
                        // Nine endpoint interrupt bits, offsets 0 through 8, are connected. Any
                        // other offset, for example 9 or -1, is skipped.
                        if (rtlPort.Offset >= 0 && rtlPort.Offset < 9)
                        {
                            break;
                        }
                        skipConnection = true;
                        break;
                    case "dma_req":
                        // Eight DMA request bits, offsets 0 through 7, are connected, and all
                        // other offsets are skipped. Ports not named in this switch connect
                        // normally.
                        if (rtlPort.Offset < 0 || rtlPort.Offset >= 8)
                        {
                            skipConnection = true;
                        }
                        break;
                }
                return skipConnection;
            });
        }
        #endregion

        #endregion

        #endregion

    }
}
