/*
 * Maps RTL components onto mapped cells: three small methods for LCD control, EMIF and clock
 * control, and one large method for logical ports. The small methods build a cell from one boolean
 * property (or none) and hand it to MapGeneral, either with a table of port-name pairs or with a
 * delegate for ports that need an offset. CreateLogicalPort reads the width and port_mode, builds
 * a CyPkLogicalPort and applies its properties. It then walks each connected port to put signals
 * on per-pin IO cells and gather output-enable signals. Later passes add SIO reference cells,
 * apply the enables, add CapSense where asked, and finally create pads and set capability flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    // This class provides all of the infrastructure from the base class that required when performing
    // general component mapping, but that is specific to design data and did not make sense at that 
    // level.

    internal abstract partial class CyPkMapInternal
    {
        #region SC component specific mapping

        /// <summary>
        /// Reads global_bias, false when absent, for the cell constructor. The delegate claims only
        /// "bias" ports: offset 3 binds Bias[3], offsets outside 0–4 set nothing but still return
        /// true, and any other port name returns false so MapGeneral handles it.
        /// </summary>
        private void CreateLcdCtrl(CyComp rtlComp)
        {
            bool globalBias = GetBoolPropVal(rtlComp, m_mapped.NameMgr.FindName("global_bias"), false);
            CyPkLcdCtrlCell mappedComp = new CyPkLcdCtrlCell(m_mapped, rtlComp.Name, globalBias);

            MapGeneral(rtlComp, mappedComp, null,
                delegate(CyPort rtlPort, CySignal mappedSignal)
                {
                    bool handled = false;
                    if (rtlPort.PortDef.Name == "bias")
                    {
                        // Bias is indexed directly by the port offset, so this range check is what
                        // keeps an offset such as 5 from indexing past it.
                        if (rtlPort.Offset >= 0 && rtlPort.Offset < 5)
                        {
                            mappedComp.SetSignal(mappedSignal, CompDefLcdCtrlCell.Bias[rtlPort.Offset]);
                        }
                        handled = true;
                    }
                    return handled;
                }
                );
        }

        /// <summary>
        /// udb_mode defaults to false when the property is absent. The table pairs each name with
        /// its counterpart on the mapped cell, such as "ce" with "EM_CEn", and MapGeneral decides
        /// how each pair is applied.
        /// </summary>
        private void CreateEmif(CyComp rtlComp)
        {
            CyName udbModeName = m_mapped.NameMgr.FindName("udb_mode");
            bool udbMode = GetBoolPropVal(rtlComp, udbModeName, false);
            CyPkEmifCell mappedComp = new CyPkEmifCell(m_mapped, rtlComp.Name, udbMode);

            MapGeneral(rtlComp, mappedComp, new Dictionary<string, string> {
                {  "clock", "EM_clock"} ,
                {  "ce",    "EM_CEn"} ,
                {  "oe",    "EM_OEn"} ,
                {  "adsc",  "EM_ADSCn"} ,
                {  "sleep", "EM_sleep"} ,
                {  "wr",    "EM_WRn"} ,
                {  "data_oe_n", "dataport_OEn" } ,
                {  "data_oe",   "dataport_OE" },
                {  "xmem_wr",  "wr"} ,
                {  "xmem_rd",  "rd"} ,
                {  "udb_stall",  "udb_stall"},
                {  "udb_ready",  "udb_ready"} });
        }

        /// <summary>
        /// AddLocalClock runs only after MapGeneral has connected the new cell's ports.
        /// </summary>
        private void CreateClockCtrl(CyComp rtlComp)
        {
            CyPkClockCtrlCell mappedComp = new CyPkClockCtrlCell(m_mapped, rtlComp.Name);

            MapGeneral(rtlComp, mappedComp, new Dictionary<string, string> {
                {  "clock_out", "clk"} ,
                {  "dig_domain_out", "adig_clk"} });

            AddLocalClock(mappedComp);
        }

        #endregion SC component specific mapping

        #region Port Creation

        /// <summary>
        /// bufoemap is looked up with the RTL signal wired to an "io" port, and a hit supplies that
        /// pin's feedback, input and output enable from the matching bufoe component.
        /// </summary>
        private void CreateLogicalPort(CyComp comp, CyDictionary<CySignal, CyComp> bufoemap)
        {
            // Kept in a local for the yfb, x and oe port definitions used in the "io" case.
            CyCompDefBufoe compDefBufoe = CompDefBufoe;
            
            CySigMgr sigMgr = m_mapped.SigMgr;

            // Create the logical port instance (the parameter names are not used if the comp is a library comp)
            CyName widthName = m_mapped.NameMgr.FindName("width");
            // The default of 0 means a missing width is rejected the same way as an explicit 0: an
            // error is reported and no port is built.
            int width = GetIntPropVal(comp, widthName, 0);
            if (width == 0)
            {
                mpr.InvalidProperty(CyFitter.DsFitMsgMgr, m_appName, widthName.Value, comp.Name.Value, width.ToString());
                return;
            }

            // Figure out what type this should be
            CySignalType sigtype = CySignalType.Digital;
            CyName port_mode_name = m_mapped.NameMgr.FindName("port_mode");
            string port_mode = GetStrPropVal(comp, port_mode_name, "DIGITAL");
            // The comparison ignores case, so "analog" also selects analog. On a chip without
            // analog an error is reported, but the port is still built as analog.
            if (String.Compare(port_mode, "ANALOG", true) == 0)
            {
                if (!m_mapped.Chip.HasAnalog)
                {
                    mpr.InvalidPinDeviceHasNoAnalog(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value);
                }
                sigtype = CySignalType.Analog;
            }

            CyPkLogicalPort inst = new CyPkLogicalPort(m_mapped, comp.Name, width, sigtype);

            inst.MergePropSet(comp, true);  // THIS IS WHERE PARAMETERS ARE TRANSFERRED TO THE PORT

            // The design of the port CY_NAMED is "snagging" the signals at Create time and then 
            // immediately at the end of CreateCyPkLogicalPort it is disconnected.
            inst.ApplyPortPropSet();
            // Must to this because the port direction is not a parameter, and
            // all of the pin properties must have been set before we change anything.
            inst.ConvertPortPropsToPinProps();

            // Store the temporary outputs
            CyDictionary<int, CySignal> OEsigs = new CyDictionary<int, CySignal>();
            // Fallback OE for cells that end up with no recorded OE entry. Each handled "y" or
            // "io" port sets it to true and each "fb" or "analog" port sets it to false, so the
            // value left by the last such port applies.
            bool oegeneric = true;
            // polulate the array with offsets
            CyVector<CyPkIOCell> addInputCells = new CyVector<CyPkIOCell>();
            // One slot per pin, all null at first; a port case puts the pin's cell in its slot,
            // and only filled slots receive an OE in the later loop.
            addInputCells.SetSize(width);            

            foreach (CyPort port in comp.Ports)
            {
                CySignal connection = port.Signal;
                if (connection == null)
                {
                    continue;
                }
                // Later steps attach the clone to the IO cells, while the original connection is
                // still used for source, target and pin checks.
                CySignal sigCopy = sigMgr.Clone(connection);
                if (sigCopy == null)
                {
                    continue;
                }

                #region Connection Connection Analysis

                // connectioncnt is nonzero if port is driving any signal that 
                // is connected.
                int connectioncnt = 0;
                int sourcecnt = 0;
                // Counts the clone's own source or constant-one driver plus its targets.
                if ((sigCopy.Source != null) || sigCopy.IsOne)
                {
                    connectioncnt++;
                }
                connectioncnt += sigCopy.NumTargets;

                // Connectionsource cnt is nonzero if there is a source connected to comp
                // other than ports of this comp. This would indicate that there needset to
                // be some official route/wire to connect this port.
                // This is not used for analog signals (necessarily) as they can connect directly
                // to the track (which goes through multiple blocks). 
                // 
                // This is used for port connections which would be routed using a global mux,
                // hence the ClockBit checks.  Note: by inspection, this does not have to be restricted
                // to just ClockBit signals, a pld_net signal would also have to be routed
                sourcecnt = 0;
                if ((connection.Source != null) || connection.IsOne)
                {
                    sourcecnt++;
                }
                if (connection.IsExternalPin)
                {
                    sourcecnt++;
                }
                sourcecnt += connection.NumTargets;
                if (connection.IsClockDriver)
                {
                    sourcecnt++;
                }
                #endregion
                
                // Drops ports that have nothing to route. For example, a signal whose only link is
                // this port gives sourcecnt 1; if the clone has no source and no targets,
                // connectioncnt is 0. It is then skipped if analog, or if digital and
                // ClockInfoUsesForSrc says no.
                if (sourcecnt < 2 && connectioncnt == 0 && (connection.IsAnalog || !ClockInfoUsesForSrc(sigCopy)))
                {
                    continue;
                }

                switch (port.PortDef.Name)
                {
                    case "oe":
                        {
                            // "oe" is accepted only for digital ports in GPIO mode or in EMIF mode
                            // with LSB_DATA or MSB_DATA.
                            if ((inst.AccessMode != CyPkLogicalPort.AccessModes.GPIO &&
                                (inst.AccessMode != CyPkLogicalPort.AccessModes.EMIF ||
                                (inst.EmifMode != CyPkLogicalPort.EMIFMode.LSB_DATA
                                && inst.EmifMode != CyPkLogicalPort.EMIFMode.MSB_DATA)))
                                || sigtype != CySignalType.Digital)
                            {
                                break;
                            }

                            // For RTL component writers it is useful to have a generic 
                            // OE signal. If none of the components connected to an io 
                            // port is an OE driver then this is the one that gets 
                            // applied (in a loop further down)
                            OEsigs[-1] = sigCopy;

                            // In EMIF data modes every pin is marked, so the generic OE stored at
                            // key -1 reaches the whole width.
                            if (inst.AccessMode == CyPkLogicalPort.AccessModes.EMIF &&
                                (inst.EmifMode == CyPkLogicalPort.EMIFMode.LSB_DATA
                                || inst.EmifMode == CyPkLogicalPort.EMIFMode.MSB_DATA))
                            {
                                for (int i = 0; i < width; i++)
                                {
                                    addInputCells[i] = inst.Pins[i];
                                }
                            }
                        }
                        break;
                    case "y":
                        {
                            // "y" is allowed in GPIO mode or in EMIF CONTROL, LSB_DATA or MSB_DATA
                            // modes, with the offset inside 0..width-1; the signal type is not
                            // checked here.
                            if ((inst.AccessMode != CyPkLogicalPort.AccessModes.GPIO &&
                                (inst.AccessMode != CyPkLogicalPort.AccessModes.EMIF ||
                                (inst.EmifMode != CyPkLogicalPort.EMIFMode.CONTROL
                                && inst.EmifMode != CyPkLogicalPort.EMIFMode.LSB_DATA
                                && inst.EmifMode != CyPkLogicalPort.EMIFMode.MSB_DATA)))
                                || (port.Offset < 0 || port.Offset >= width))
                            {
                                break;
                            }

                            addInputCells[port.Offset] = inst.Pins[port.Offset];
                            // The driven signal goes to the pin's Input.
                            inst.Pins[port.Offset].Input = sigCopy;
                            oegeneric = true;
                        }
                        break;
                    case "fb":
                        {
                            if (inst.AccessMode != CyPkLogicalPort.AccessModes.GPIO
                                || port.Offset < 0 || port.Offset >= width)
                            {
                                break;
                            }

                            addInputCells[port.Offset] = inst.Pins[port.Offset];
                            // Feedback only: the pin reads this signal.
                            inst.Pins[port.Offset].FB = sigCopy;
                            oegeneric = false;
                        }
                        break;
                    case "io":
                        {
                            inst.Pins[port.Offset].IsHwRoutedBidir = true;

                            if (inst.AccessMode != CyPkLogicalPort.AccessModes.GPIO
                                || port.Offset < 0 || port.Offset >= width
                                || sigtype != CySignalType.Digital)
                            {
                                break;
                            }

                            CyPkIOCell ioCell = inst.Pins[port.Offset];
                            addInputCells[port.Offset] = ioCell;

                            bool handled = false;

                            // A bufoe drives this io: take its feedback, input and output enable
                            CyComp bufoe;
                            // A bufoe on this net supplies all three roles: yfb becomes feedback,
                            // x becomes input and oe becomes this pin's own OE entry.
                            if (bufoemap.TryGetValue(connection, out bufoe))
                            {
                                ioCell.FB = sigMgr.Clone(bufoe.GetSignal(compDefBufoe.yfb));
                                ioCell.Input = sigMgr.Clone(bufoe.GetSignal(compDefBufoe.x));
                                OEsigs[port.Offset] = sigMgr.Clone(bufoe.GetSignal(compDefBufoe.oe));
                                handled = true;
                            }

                            // Driven by an output
                            if (!handled)
                            {
                                // The net is driven by an output port or by an external output
                                // pin, so the pin only drives it.
                                if ((connection.Source != null && connection.Source.Direction == CyDirection.Output)
                                    || (connection.IsExternalPin && connection.PinDirection == CyDirection.Output))
                                {
                                    ioCell.Input = sigCopy;
                                    handled = true;
                                }
                            }

                            // Connected to another bidirectional port
                            if (!handled)
                            {
                                bool bidirConnected = false;
                                // Bidirectional if the net is an external inout pin, is driven by
                                // an inout port on another component, or has any inout target.
                                if ((connection.IsExternalPin && connection.PinDirection == CyDirection.Inout)
                                    || (connection.Source != null && connection.Source.Direction == CyDirection.Inout
                                    && connection.Source.Comp != comp))
                                {
                                    bidirConnected = true;
                                }
                                if (!bidirConnected)
                                {
                                    foreach (CyPort target in connection.Targets)
                                    {
                                        if (target.Direction == CyDirection.Inout)
                                        {
                                            bidirConnected = true;
                                            break;
                                        }
                                    }
                                }
                                if (bidirConnected)
                                {
                                    handled = true;
                                    // With no source on the clone, the pin reads the clone as
                                    // feedback and drives a new signal whose name is derived with
                                    // "_OUT". This keeps the read and drive sides on separate
                                    // signals.
                                    if (sigCopy.Source == null)
                                    {
                                        ioCell.FB = sigCopy;
                                        CyName outName = CreateUniqueName(sigCopy, "_OUT");
                                        sigCopy = m_mapped.SigMgr.Create(outName, sigCopy.SignalType);
                                        ioCell.Input = sigCopy;
                                    }
                                    else
                                    {
                                        ioCell.Input = sigCopy;
                                        // When another IO cell drives the net, its Input is taken,
                                        // and if that signal has no source it also becomes this
                                        // pin's feedback.
                                        CyPkIOCell sourceCell = sigCopy.Source.Comp as CyPkIOCell;
                                        if (sourceCell != null)
                                        {
                                            sigCopy = sourceCell.Input;
                                            if (sigCopy.Source == null)
                                            {
                                                ioCell.FB = sigCopy;
                                            }
                                        }
                                    }
                                }
                            }

                            // Otherwise it is only read
                            if (!handled)
                            {
                                // No driver and no bidirectional partner were found, so the pin
                                // only reads the net.
                                ioCell.FB = sigCopy;
                            }

                            oegeneric = true;
                            // A null entry for this offset makes the OE loop use oegeneric here
                            // instead of the generic "oe" signal at key -1. A bufoe OE recorded
                            // above is kept.
                            if (!OEsigs.ContainsKey(port.Offset))
                            {
                                OEsigs[port.Offset] = null;
                            }
                        }
                        break;
                    case "analog":
                        {
                            // "analog" binds the pin's analog terminal only in GPIO mode on an
                            // analog port.
                            if (inst.AccessMode != CyPkLogicalPort.AccessModes.GPIO
                                || port.Offset < 0 || port.Offset >= width
                                || sigtype != CySignalType.Analog)
                            {
                                break;
                            }

                            addInputCells[port.Offset] = inst.Pins[port.Offset];
                            inst.Pins[port.Offset].AnalogTerminal = sigCopy;
                            oegeneric = false;
                        }
                        break;
                    // Interrupts need a digital port that is HW-only or SW-only. The signal is
                    // kept only if it has targets or is an external pin.
                    case "interrupt":
                        {
                            // make sure its a Digital Group							            
                            if ((!inst.IsHWOnly && !inst.IsSWOnly)
                                || sigtype != CySignalType.Digital)
                                break;

                            // Usable IO cells may be connected to more than one 
                            // comp driving an interrupt though.
                            if (connection.Targets.Count > 0 || connection.IsExternalPin)
                                inst.Interrupt = sigCopy;
                        }
                        break;
                    case "precharge":
                        {
                            // Precharge applies only to analog GPIO ports and is kept only when
                            // the net has a source or is an external pin.
                            if (inst.AccessMode != CyPkLogicalPort.AccessModes.GPIO || sigtype != CySignalType.Analog)
                                break;

                            // make sure its connected or an external pin
                            if (connection.Source != null || connection.IsExternalPin)
                                inst.Precharge = sigCopy;
                        }
                        break;
                    case "siovref":
                        {
                            // The offset picks an SIO group and must lie in 0..SIOGroups-1.
                            if (inst.IsHWOnly || inst.IsSWOnly)
                            {
                                if (sigtype == CySignalType.Digital && port.Offset >= 0 && port.Offset < inst.SIOGroups)
                                    inst.SetSIOVref(sigCopy, port.Offset);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // Create the SIOREF extra cells for this port
            for (int i = 0; i < inst.SIOGroups; i++)
            {
                // Group i covers pins 2i and 2i+1; for i = 1 these are pins 2 and 3.
                CySignal sioref = inst.GetSIOVref(i);

                // Get the left and right IO cells
                CyPkIOCell siopincell1 = null;
                CyPkIOCell siopincell2 = null;
                int idx = i * 2;
                if (idx < inst.Pins.Count)
                    siopincell1 = inst.Pins[idx];
                if (siopincell1 != null)
                    ProcessLocation(siopincell1);
                // If the left pin is fixed at an odd IoId, it moves to the right slot, the left
                // slot stays null and the next pin is not taken. Otherwise the next pin, if
                // present, fills the right slot.
                if (siopincell1 != null && siopincell1.IsFixed && ((CyPkIOBoxLocation)siopincell1.Location).IoId % 2 == 1)
                {// fixed io not in left of sio pair, put in right
                    siopincell2 = siopincell1;
                    siopincell1 = null;
                }
                else
                {
                    idx++;
                    if (idx < inst.Pins.Count)
                        siopincell2 = inst.Pins[idx];
                }

                if (siopincell1 != null && siopincell1.IsSIO)
                {
                    siopincell1.RequiredCapabilities |= CyIOCapability.SioReferenceCapable;
                }
                if (siopincell2 != null && siopincell2.IsSIO)
                {
                    siopincell2.RequiredCapabilities |= CyIOCapability.SioReferenceCapable;
                }

                // A reference cell is made only when at least one cell of the pair is SIO. Its
                // name is the port name plus "_SIOREF_" and the group index, made unique.
                if ((siopincell1 != null && siopincell1.IsSIO) ||
                   (siopincell2 != null && siopincell2.IsSIO))
                {
                    CyName sioref_name =
                        m_mapped.NameMgr.GetUniqueName(inst.Name, "_SIOREF_" + i);

                    CyPkSIORef sioref_cell = CyPkSIORef.Create(m_mapped, sioref_name, sioref, siopincell1, siopincell2);
                    inst.SetSIORefCell(sioref_cell, i);
                }
            }
            // Add signal for each io in an io group if bidirectional io 
            for (int offset = 0; offset < addInputCells.Count; offset++)
            {
                // OE priority per touched cell: its own offset entry, then the generic entry at
                // -1, then the oegeneric boolean.
                CyPkIOCell iocell = addInputCells[offset];
                if (iocell == null)
                {
                    continue;
                }

                CySignal oe = null;
                if (OEsigs.ContainsKey(offset))
                {
                    oe = OEsigs[offset];
                }
                else if (OEsigs.ContainsKey(-1))
                {
                    oe = OEsigs[-1];
                }
                if (oe != null)
                {
                    // A constant OE becomes a fixed enable. A constant-zero OE means the pin can
                    // never drive, so a non-zero input is reported as an error and the input is
                    // cleared either way.
                    if (oe.IsConstant)
                    {
                        iocell.SetOE(oe.ConstantValue);
                        if (oe.IsZero && iocell.Input != null)
                        {
                            if (!iocell.Input.IsZero)
                            {
                                mpr.UnableToDriveOutput(CyFitter.DsFitMsgMgr, m_appName, iocell.Name.Value);
                            }
                            iocell.Input = null;
                        }
                    }
                    else
                    {
                        iocell.SetOE(oe);
                    }
                }
                else
                    iocell.SetOE(oegeneric);
            }         

            // The port joins the shared CapSense cell, which CreateCapSense provides first. Pins
            // with shield enable are driven from the port's precharge signal.
            if (inst.IsCapSensePort)
            {
                CreateCapSense();
                m_capSenseCell.IncludeLogicalPort(inst);

                // set the chip precharge specified on layout sweep cells (#67285)
                foreach (CyPkIOCell cell in inst.Pins.NonNull)
                {
                    if (cell.CsShieldEnable)
                    {
                        cell.Input = inst.Precharge;
                    }
                }
            }

            // Create signals and comps
            foreach (CyPkIOCell cell in inst.Pins.NonNull)
            {
                // Need to do this last
                CyName padName = DB.NameMgr.GetUniqueName(cell.Name, "_PAD");
                CyPort padPort = cell.GetPort(cell.MyCompDef.Pad);
                cell.Pad = m_mapped.SigMgr.Create(padName, padPort.SignalType);
                cell.Pad.MakeExternalPin(inst.Direction);

                // Identify analog control
                cell.HasRoutedAnalogControl = cell.AnalogTerminal == null ? CyPkIOCell.AnalogControl.NONE :
                    CyPkIOCell.AnalogControl.OUTPUT;

                // Replace 1/0 with Vss/Vdd
                if (cell.Input != null && cell.Input.IsConstant)
                {
                    // Constant inputs are swapped for the signal returned by GetConstSignal for
                    // that level.
                    cell.Input = GetConstSignal(cell.Input.IsOne);
                }

                // Analog or LCD pins need analog global control. Other pins get the HSIOM
                // capability in GPIO mode, plus SIO-reference and InP35Port flags as their
                // placement needs.
                if (cell.UsesAnalog || inst.AccessMode == CyPkLogicalPort.AccessModes.LCD)
                {
                    cell.RequiredCapabilities |= CyIOCapability.AnalogGlobalControl;
                }
                else
                {
                    // Needs HSIOM for digital connection
                    if (inst.AccessMode == CyPkLogicalPort.AccessModes.GPIO)
                    {
                        cell.RequiredCapabilities |= CyIOCapability.HighSpeedIoMatrixControl;
                    }

                    // Check for SIO locations (fixed or floored)
                    if (cell.IsSIO)
                    {
                        cell.RequiredCapabilities |= CyIOCapability.SioReferenceCapable;
                    }

                    // Check for P35 pin in LCD mode
                    if (cell.InP35HwLcdPort || cell.InEMIFPort)
                    {
                        cell.RequiredCapabilities |= CyIOCapability.InP35Port;
                    }
                }
                // The interrupt routing capability is needed only when the pin's interrupt mode is
                // enabled and an interrupt signal was bound above.
                if (cell.InterruptMode != CyPkIOCell.InterruptModes.Disabled) // if not disable
                {
                    if (inst.Interrupt != null) // if interrupt is tied in
                    {
                        cell.RequiredCapabilities |= CyIOCapability.GlobalInterruptRoutingCapable;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Protected virtual, so a derived mapper can build another CyPkLogicalPort for a name and
        /// width. The base builds one from m_mapped without a signal type.
        /// </summary>
        protected virtual CyPkLogicalPort ConstructLogicalPort(CyName compName, int groupWidth)
        {
            return new CyPkLogicalPort(m_mapped, compName, groupWidth);
        }
    }
}
