/*
 * Turns RTL netlist components into their mapped, device-specific cells for the P4 (M0S8) and
 * MxS40 families, and folds output-enable buffers into the signals they drive. Each Create method
 * builds the mapped cell with its own constructor arguments and then calls MapGeneral. MapGeneral
 * copies the RTL properties and clones each connected port's signal onto the cell. It first offers
 * each port to an optional per-cell callback and falls back to a name lookup. CleanBufoes walks
 * every RTL component separately: it checks each bufoe's output net, rewires that net onto the
 * bufoe's feedback signal, and returns which bufoe owns each net.
 */
namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Common.Db.DeviceDb.Catalog;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;
    using NorleNo.Device.FitterPSoC.M0S8.Mapped;
    using NorleNo.Device.FitterPSoC.MxS40.Arch;
    using NorleNo.Device.FitterPSoC.MxS40.Mapped;
    using NorleNo.Device.FitLib.Tools;
    using System;
    using System.Collections.Generic;

    internal abstract partial class CyPkMapInternal
    {
        private void CreateP4BLE(CyComp rtlComp)
        {
            // The mapped cell is built in the mapped design with the RTL instance's name, so the
            // two can be matched later.
            var mapped = new CyP4BleCell(m_mapped, rtlComp.Name);
            // Only the port named here is renamed; every other RTL port keeps its own name when
            // MapGeneral looks for a matching mapped port.
            var rtl_to_map = new Dictionary<string, string>
            {
                {"rf_ext_pa_en", "rfctrl_extpa_en"}
            };
            MapGeneral(rtlComp, mapped, rtl_to_map);
        }

        private void CreateP4Drq(CyComp rtlComp)
        {
            var mapped = new CyPkDrqCell(m_mapped, rtlComp.Name);

            // MapGeneral runs first because it merges the RTL properties into the mapped cell, and
            // the property reads below depend on that.
            MapGeneral(rtlComp, mapped, new Dictionary<string, string> { { "tr_in", "dmareq" }, { "tr_out", "termout" } });
            CyName prioName = m_rtl.NameMgr.FindName("priority");
            // The priority is read from the mapped cell's merged property set, not from the RTL
            // component.
            CyProp prioProp = mapped.PropSet.Locate(prioName);
            var drqMapped = (CyPkDrqCell)mapped;
            // The property string is parsed as base 2, so "10" gives priority 2 and "11" gives 3;
            // when the property is absent the priority defaults to 3.
            drqMapped.Priority = (prioProp != null) ? Convert.ToInt32(prioProp.GetAs<string>(), 2) : 3;

            CyName drqName = m_mapped.NameMgr.FindName("cy_drq_name");
            // When the property is missing, the drq name becomes the marker "__undefined__".
            drqMapped.m_drq_name = GetStrPropVal(mapped, drqName, "__undefined__");

            CyName drqTypeName = m_mapped.NameMgr.FindName("drq_type");
            CyProp drqTypeProp = rtlComp.GetProp(drqTypeName);
            // The drq_type name value is also parsed as base 2. An empty value counts the same as
            // a missing property, so the edge type falls back to PosEdge.
            drqMapped.DrqType = (drqTypeProp != null && drqTypeProp.GetAs<CyName>().Value != string.Empty) ? (CyPkDrqCell.DrqEdgeType)Convert.ToInt32(drqTypeProp.GetAs<CyName>().Value, 2) :
                (CyPkDrqCell.DrqEdgeType)CyPkDrqCell.DrqEdgeType.PosEdge; // no drq_type prop means old format project, leave edge types as they are
        }

        private void CreateP4Usb(CyComp rtlComp)
        {
            var mapped = new CyP4UsbCell(m_mapped, rtlComp.Name);
            // The callback always returns false, so every USB port is still wired by name in
            // MapGeneral; the callback only tags the pins on the D+ and D- nets.
            MapGeneral(rtlComp, mapped, null, (CyPort rtlPort, CySignal mappedSignal) =>
            {
                // We need to require proper position for D+ and D- signals if they connect to pins
                if (rtlPort.PortDef.Name == "dp" || rtlPort.PortDef.Name == "dm")
                {
                    // The position the pin must take depends on the port: "dp" needs the D+
                    // position and "dm" needs the D- position.
                    CyIOCapability reqCap = (rtlPort.PortDef.Name == "dp") ? CyIOCapability.ClRequiresDpUsbTypePosition : CyIOCapability.ClRequiresDmUsbTypePosition;

                    CyPkIOCell src;
                    // Only IO cells are tagged; any other kind of driver or load on the net is
                    // left alone.
                    if (mappedSignal.Source != null && (src = mappedSignal.Source.Comp as CyPkIOCell) != null)
                    {
                        src.RequiredCapabilities = reqCap;
                    }
                    CyPkIOCell target;
                    // Each IO-cell load on the net gets the same requirement as the driver, so a
                    // pin anywhere on the net ends up constrained.
                    foreach (var port in mappedSignal.Targets.NonNull)
                    {
                        if ((target = port.Comp as CyPkIOCell) != null)
                        {
                            target.RequiredCapabilities = reqCap;
                        }
                    }
                }
                return false;
            });
        }

        private void CreateP4UsbPd(CyComp rtlComp)
        {
            var mapped = new CyP4UsbPdCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mapped, null, (CyPort rtlPort, CySignal mappedSignal) =>
            {
                var handled = false;
                if (rtlPort.PortDef.Name == "cmp_out")
                {
                    // The offset rule depends on the version of the m0s8usbpd IP block in the
                    // device database.
                    var version = m_devNode.IpBlocks.GetIPBlockInfo("m0s8usbpd").Version;

                    if (version > 1)
                    {
                        // For block versions above 1, a negative offset is raised to 0 (offset -1
                        // becomes bit 0); offsets of 0 or more pass through unchanged.
                        mapped.SetSignal(mappedSignal, mapped.MyCompDef.CmpOut, Math.Max(rtlPort.Offset, 0));
                    }
                    else
                    {
                        mapped.SetSignal(mappedSignal, mapped.MyCompDef.CmpOut, rtlPort.Offset);
                    }

                    // Returning true tells MapGeneral not to wire this port by name a second time.
                    handled = true;
                }

                return handled;
            });
        }

        /// <summary>
        /// This is a callback for MapGeneral, and its return value doubles as the "handled" flag.
        /// When it returns true, the port gets no default by-name connection and is left to be
        /// fitted as a GPIO.
        /// </summary>
        private bool MapSmartIO(CyComp mappedComp, CyPort rtlPort, CySignal mappedSignal)
        {
            // A port counts as GPIO if its mapped signal is the zero constant, or if it is an
            // input or inout whose RTL signal has no loads. When the RTL signal is null, the
            // null-conditional comparison is false.
            var fitAsGpio = mappedSignal.IsZero || ((rtlPort.Direction == CyDirection.In || rtlPort.Direction == CyDirection.InOut) && rtlPort.Signal?.Targets.Count == 0);
            // Yes, I should ask whether the logic on the line is a (de/mu)x
            if (!fitAsGpio && rtlPort.PortDef.Name.EndsWith("_io"))
            {
                fitAsGpio = true;
                // The "_io" port is instead connected to its output sibling, so "gpio0_io" is
                // wired to "gpio0_o". Replace changes every occurrence of "_io" in the name.
                var siblingName = rtlPort.PortDef.Name.Replace("_io", "_o");
                var counterPart = mappedComp.GetPortDef(m_mapped.NameMgr.FindName(siblingName));
                // If the cell has no such sibling, the signal is left unconnected, but the port
                // still reports as handled.
                if (counterPart != null)
                {
                    mappedComp.SetSignal(mappedSignal, counterPart);
                }
            }
            return fitAsGpio;
        }

        private void CreateP4SmartIo(CyComp rtlComp)
        {
            var mapped = new CyP4SmartIoCell(m_mapped, rtlComp.Name);
            // The RTL "clock" port becomes "clock_smartio". The SmartIO callback decides first,
            // and only the ports it does not handle reach this rename.
            MapGeneral(rtlComp, mapped, new Dictionary<string, string>
            {
                { "clock", "clock_smartio" }
            }, (rtlPort, mappedSignal) => MapSmartIO(mapped, rtlPort, mappedSignal));
        }

        private void CreateP4Crypto(CyComp rtlComp)
        {
            var mapped = new CyP4CryptoCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mapped);
        }

        private void CreateP4Lnfe(CyComp rtlComp)
        {
            var mapped = new CyP4LnfeCell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mapped);
        }

        private void CreateMxS40SmartIo(CyComp rtlComp)
        {
            CyProp portIdProp = rtlComp.GetProp(DB.NameMgr.FindName("port_id"));
            // A missing port_id property gives port 0.
            int portId = portIdProp != null ? portIdProp.GetAs<int>() : 0;


            var mapped = new CyMxS40SmartioV1_0Cell(m_mapped, rtlComp.Name, portId);
            MapGeneral(rtlComp, mapped, null, (rtlPort, mappedSignal) => MapSmartIO(mapped, rtlPort, mappedSignal));
        }

        private void CreateMxS40Tcpwm(CyComp rtlComp)
        {
            // When the properties are absent, the counter width defaults to 32 and exact_width
            // defaults to false.
            var width = GetIntPropVal(rtlComp, DB.NameMgr.FindName("width"), 32);
            var exactWidth = GetBoolPropVal(rtlComp, DB.NameMgr.FindName("exact_width"), false);

            var mapped = new CyMxS40TcpwmV1_0Cell(m_mapped, rtlComp.Name, width, exactWidth);
            MapGeneral(rtlComp, mapped, null, (rtlPort, mappedSignal) =>
            {
                var handled = false;
                // The port definition is defined in netlist_model_mxs40.xml
                // For MxS40TCPWM IP_BLOCK these ports are not declared as new clock source
                // Hence clock connection should work as out connection
                if (rtlPort.PortDef.Direction == CyDirection.Out && rtlPort.PortDef != ((CyCompDefMxS40TcpwmV1_0Rtl)rtlComp.CompDef).Clock)
                {
                    var trulyCloneSignal = m_mapped.SigMgr.Clone(rtlPort.Signal);
                    var mappedPortDef = mapped.GetPortDef(m_mapped.NameMgr.FindName(rtlPort.PortDef.Name));
                    // If the mapped cell has no port of the same name, handled stays false and
                    // MapGeneral tries its normal by-name mapping.
                    if (mappedPortDef != null)
                    {
                        mapped.SetSignal(trulyCloneSignal, mappedPortDef);
                        handled = true;
                    }
                }
                return handled;
            });
        }

        private void CreateMxS40ScbV1_0(CyComp rtlComp)
        {
            // Mode defaults to 0 and both flags default to false when the RTL component lacks
            // these properties.
            var mode = GetIntPropVal(rtlComp, DB.NameMgr.FindName("mode"), 0);
            var preconfigure = GetBoolPropVal(rtlComp, DB.NameMgr.FindName("requires_io_preconfigure"), false);
            bool master = GetBoolPropVal(rtlComp, DB.NameMgr.FindName("master"), false);

            var mapped = new CyMxS40ScbV1_0Cell(m_mapped, rtlComp.Name, preconfigure, mode, master);
            MapGeneral(rtlComp, mapped, null, (rtlPort, mappedSignal) =>
            {
                var handled = false;
                switch (rtlPort.PortDef.Name)
                {
                    // These single-wire-special ones need to connect through
                    case "clock":
                        // A constant clock is skipped but still reported as handled, so the cell's
                        // clock port stays unconnected instead of being tied to a constant.
                        if (mappedSignal == null || !mappedSignal.IsConstant)
                        {
                            mapped.SetSignal(mappedSignal, mapped.MyCompDef.Clock);
                        }
                        handled = true;
                        break;
                    case "i2c_scl":
                        if (mappedSignal.Source != null)
                        {
                            // When the I2C line is driven by an MxS40 IO cell, that cell's Input
                            // is cleared before the line is connected to the SCB's SCL port.
                            var iocell = mappedSignal.Source.Comp as CyMxS40IOCell;
                            if (iocell != null)
                            {
                                iocell.Input = null;
                            }
                            // With no driver, the port is still marked handled, so it is never
                            // connected by name.
                            mapped.SetSignal(mappedSignal, mapped.MyCompDef.I2cScl);
                        }
                        handled = true;
                        break;
                    case "i2c_sda":
                        if (mappedSignal.Source != null)
                        {
                            var iocell = mappedSignal.Source.Comp as CyMxS40IOCell;
                            if (iocell != null)
                            {
                                iocell.Input = null;
                            }
                            mapped.SetSignal(mappedSignal, mapped.MyCompDef.I2cSda);
                        }
                        handled = true;
                        break;
                    // Now for the ones we just pass through
                    case "spi_clk_m":
                    case "spi_clk_s":
                    {
                        // The master and slave variants share one mapped SPI clock port, created
                        // on first use. Each signal is added to the port's bidirectional split
                        // list rather than being set directly.
                        var mappedPort = mapped.GetPort(mapped.MyCompDef.SpiClk);
                        if (mappedPort == null)
                        {
                            mappedPort = mapped.AddPort(null, mapped.MyCompDef.SpiClk);
                        }
                        mapped.SplitBidirSignals.AddToList(mappedPort, mappedSignal);
                        handled = true;
                    }
                        break;
                    case "spi_select_m":
                    case "spi_select_s":
                    {
                        // Only a wide select port keeps its bit offset. A narrow one always lands
                        // on select bit 0, so spi_select_m and spi_select_s both fill the same
                        // slot.
                        var offset = rtlPort.PortDef.IsWide ? rtlPort.Offset : 0;
                        var mappedPort = mapped.GetPort(mapped.MyCompDef.SpiSelect, offset);
                        if (mappedPort == null)
                        {
                            mappedPort = mapped.AddPort(null, mapped.MyCompDef.SpiSelect, offset);
                        }
                        mapped.SplitBidirSignals.AddToList(mappedPort, mappedSignal);
                        handled = true;
                    }
                        break;
                    case "spi_mosi_m":
                    case "spi_mosi_s":
                    {
                        var mappedPort = mapped.GetPort(mapped.MyCompDef.SpiMosi);
                        if (mappedPort == null)
                        {
                            mappedPort = mapped.AddPort(null, mapped.MyCompDef.SpiMosi);
                        }
                        mapped.SplitBidirSignals.AddToList(mappedPort, mappedSignal);
                        handled = true;
                    }
                        break;
                    case "spi_miso_m":
                    case "spi_miso_s":
                    {
                        var mappedPort = mapped.GetPort(mapped.MyCompDef.SpiMiso);
                        if (mappedPort == null)
                        {
                            mappedPort = mapped.AddPort(null, mapped.MyCompDef.SpiMiso);
                        }
                        mapped.SplitBidirSignals.AddToList(mappedPort, mappedSignal);
                        handled = true;
                    }
                        break;
                    case "uart_cts":
                    case "uart_tx_en":
                    {
                        // Both uart_cts and uart_tx_en are collected onto the single CTS port of
                        // the mapped cell.
                        var mappedPort = mapped.GetPort(mapped.MyCompDef.UartCts);
                        if (mappedPort == null)
                        {
                            mappedPort = mapped.AddPort(null, mapped.MyCompDef.UartCts);
                        }
                        mapped.SplitBidirSignals.AddToList(mappedPort, mappedSignal);
                        handled = true;
                    }
                        // Any port name not listed falls through with handled false and is mapped
                        // by name.
                        break;
                }
                return handled;
            });
        }

        private void CreateMxS40I2sV1_0(CyComp rtlComp)
        {
            var mapped = new CyMxS40I2sV1_0Cell(m_mapped, rtlComp.Name);
            MapGeneral(rtlComp, mapped, null, (rtlPort, mappedSignal) =>
            {
                var handled = false;
                // These four pins get concatenated and split apart, input->inout->input
                var name = rtlPort.PortDef.Name;
                // A trailing two-character role suffix is stripped to find the shared port, so
                // "sck_m" and "sck_s" both map to the mapped port "sck".
                if (name.EndsWith("_m") || name.EndsWith("_s"))
                {
                    var mappedPortDef = mapped.MyCompDef.GetPortDef(name.Remove(name.Length - 2));
                    var mappedPort = mapped.GetPort(mappedPortDef);
                    if (mappedPort == null)
                    {
                        mappedPort = mapped.AddPort(null, mappedPortDef);
                    }
                    // Both role variants end up in one split list on the shared port, rather than
                    // being connected directly.
                    mapped.SplitBidirSignals.AddToList(mappedPort, mappedSignal);
                    handled = true;
                }
                return handled;
            });
        }

        /// <summary>
        /// This is a generic mapping function that pretty much copies all of the comp
        /// substance from the RTL to the mapped comp.
        /// </summary>
        internal void MapGeneral(CyComp rtlComp, CyComp mappedComp, IDictionary<string, string> nameMap = null, Func<CyPort, CySignal, bool> customMapper = null)
        {
            // The property set is merged before any port is visited, so callbacks and the Create
            // methods can read RTL properties from the mapped cell.
            var mapSigMgr = m_mapped.SigMgr;
            mappedComp.MergePropSet(rtlComp, true);
            foreach (var rtlPort in rtlComp.Ports)
            {
                // Open RTL ports are skipped, and so are ports whose signal CloneInpSigFromRtl
                // returns null for.
                var rtlSignal = rtlPort.Signal;
                if (rtlSignal != null)
                {
                    var mappedSignal = CloneInpSigFromRtl(rtlSignal, mapSigMgr);
                    if (mappedSignal != null)
                    {
                        var handled = false;
                        if (customMapper != null)
                        {
                            // The custom mapper gets first chance at every connected port, before
                            // any renaming from nameMap.
                            handled = customMapper(rtlPort, mappedSignal);
                        }
                        if (!handled)
                        {
                            var name = rtlPort.PortDef.Name;
                            string mappedName;
                            // Without a nameMap entry, the RTL port name is used as is.
                            if (nameMap == null || !nameMap.TryGetValue(name, out mappedName))
                            {
                                mappedName = name;
                            }
                            var mappedPortDef = mappedComp.GetPortDef(m_mapped.NameMgr.FindName(mappedName));
                            // A port with no matching mapped port definition is silently dropped.
                            // Otherwise it connects at the same bit offset it had in the RTL.
                            if (mappedPortDef != null)
                            {
                                mappedComp.SetSignal(mappedSignal, mappedPortDef, rtlPort.Offset);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Helper function for CleanBufoes; is 'port' a legal target of a bufoe's output?
        /// </summary>
        private bool CheckBufoeSignalTarget(CyPort port, ref bool foundPin)
        {
            // Acceptable targets are a bidirectional logical-port pin, the "io" port of a pins or
            // GPIO component, or another bufoe; anything else, including null, is rejected.
            var result = true;
            if (port == null)
            {
                result = false;
            }

            // makes a REALLY strong assumption that all .ralvolin versions use 'cy_psoc3_port_v1_0'!
            else if (port.Comp.CompDef.Name == "cy_psoc3_port_v1_0")
            {
                if (port.PortDef == CompDefP3LogicalPortRtl.BiDir)
                {
                    // foundPin is only ever set to true here, never cleared, so the caller can
                    // collect across many calls whether any pin was seen.
                    foundPin = true; // includes the internal 'cy_psoc3_pins_v1_10' pseudo-comp
                }
                else
                {
                    result = false;
                }
            }

            else if (port.Comp.CompDef.Name == "cy_psoc3_pins_v1_10" || port.Comp.CompDef.Name == "cy_mxs40_gpio_v1_0")
            {
                if (port.PortDef.Name == "io")
                {
                    foundPin = true;
                }
                else
                {
                    result = false;
                }
            }

            else if (port.Comp.CompDef.Name != "cy_bufoe")
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// If bufoes are open on the signal they drive, remove the bufoes, merge the signals,
        /// and map the bufoes to the mapped form.  Do a whole bunch of checks to detect unsupported
        /// bufferings of inputs.
        /// </summary>
        /// <returns>a dictionary mapping io signals to the bufoe in a given set of consolidated bufoes</returns>
        private CyDictionary<CySignal, CyComp> CleanBufoes()
        {
            var result = new CyDictionary<CySignal, CyComp>();

            var rtlCM = m_rtl.CompMgr;
            // The bufoe definition is read once before the loop, and each component is matched
            // against it by reference.
            var compDefBufoe = CompDefBufoe;

            foreach (var rtlComp in rtlCM)
            {
                // look for bufoes
                if (compDefBufoe == rtlComp.CompDef)
                {
                    // A bufoe is marked as mapped before any check, so it is consumed even when it
                    // is rejected below.
                    MarkMapped(rtlComp);
                    var ysig = rtlComp.GetSignal(compDefBufoe.y);
                    var yfb = rtlComp.GetSignal(compDefBufoe.yfb);

                    if (ysig == null)
                    {
                        var app = CyApp.GetCurrentApp();
                        var txt = "'y' port of BUFOE/TRIOUT is OPEN. Possible internal error";
                        mpr.MapNote(CyFitter.DsFitMsgMgr, app.ExecutableName, txt);
                        continue;
                    }

                    // The bufoe output must reach a pin: either the net is an external pin, or its
                    // driver and every load pass CheckBufoeSignalTarget and at least one of them
                    // is a pin.
                    var onlyConnected = true;

                    // This check needs to bypass Smartio drivers; Pins get consolidated into
                    //  the smartio within the cyb file generators.
                    var Bypass = ysig.IsExternalPin;

                    // AND only connect to outputs
                    if (!Bypass)
                    {
                        // The net's driver is checked first; if it fails, the loads are not
                        // examined.
                        onlyConnected = CheckBufoeSignalTarget(ysig.Source, ref Bypass);

                        if (onlyConnected)
                        {
                            foreach (var port in ysig.Targets)
                            {
                                onlyConnected = CheckBufoeSignalTarget(port, ref Bypass);
                                if (!onlyConnected)
                                {
                                    break;
                                }
                            }
                        }
                        // If every endpoint is acceptable but none of them is a pin (for example,
                        // two bufoes feeding only each other), the circuit is still rejected.
                        if (!Bypass)
                            onlyConnected = false;
                    }

                    if (!onlyConnected)
                    {
                        // Error: BUFOE drives non-pin.
                        mpr.NonTopLevelPinEncountered(CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName,
                            ysig.Name.ToString());
                        continue;
                    }

                    // good bufoe circuit
                    CyComp cX;
                    // The result is keyed by the output net. A second, different bufoe on a net
                    // already recorded is reported and skipped, leaving the first bufoe as the
                    // owner.
                    if (result.TryGetValue(ysig, out cX) && cX != rtlComp)
                    {
                        // multiple bufoes drive same signal
                        mpr.MultiBufOEDetected(CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName,
                            rtlComp.Name.ToString(), ysig.Name.ToString(), cX.Name.ToString());
                        continue;
                    }

                    // OK: new bufoe or a consolidation detected.
                    if (yfb == null)
                    {
                        // make an 'yfb' signal for the consolidated closed-looped bufoe.
                        var _name = CreateUniqueName(ysig, "_IN");
                        yfb = m_rtl.SigMgr.Create(_name, CySignalType.Wire);

                        rtlComp.SetSignal(yfb, compDefBufoe.yfb);
                    }
                    // The output net is handed over to the feedback signal, and the original
                    // output net stays the key that identifies this bufoe in the result.
                    m_rtl.ReplaceSignal(ysig, yfb);
                    result[ysig] = rtlComp;
                }
            }
            return result;
        }
    }
}
