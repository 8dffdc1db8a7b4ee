/*
 * Turns the RTL design's external pin signals into IO cells in the mapped design, then works out
 * which IO capabilities each mapped IO cell needs. MakeInitialIOCells first marks port and
 * pin-group components as mapped and collects the signals tied to them. It then walks the external
 * pins direction by direction. Each pin gets a pad signal that keeps the RTL name, a renamed
 * design-side signal, and a CyPkIOCell joining them. DiscoverIOCapabilities goes over the IO cells
 * in the mapped component manager and follows drivers and loads through combinational macrocells.
 * It ORs in their required IO features and adds SYNC when a digital path has no fixed pin or
 * trigger connection, using the pin map from BuildFfbToFixedConnectionMap and the checks in
 * HasDirectConnection.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    internal abstract partial class CyPkMapInternal
    {
        /// <summary>
        /// RequiredCapabilities is cast to long and tested against these bits; on an M0S8 device,
        /// if any of them is set, SYNC is not added.
        /// </summary>
        private const long AdvancedGpioCapabilityMask = 0xC000000000L;

        /// <summary>
        /// Components are scanned before any signal, so that signalsAssignedToBufoes, returned by
        /// CleanBufoes and passed to CreateLogicalPort and CreatePinGroup, is ready to tell which
        /// pin signals belong to a logical port. Those pins take their signals from the port
        /// component instead of from the pin signal itself.
        /// </summary>
        protected void MakeInitialIOCells()
        {
            var DWRMgr = DB.DWRMgr;
            var pinModel = DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.PKG);
            // If the package pin model is not found, m_logicalPortInfo keeps whatever value it
            // already had.
            if (pinModel != null) {
                m_logicalPortInfo = pinModel.GetUserPinOptions();
            }
            var signalsAssignedToBufoes = CleanBufoes();
            var rtl = m_rtl;
            var rtlSigMgr = rtl.SigMgr;
            var mappedSigMgr = m_mapped.SigMgr;
            var compDef = CompDefBufoe;
            var design = m_rtl;
            var compMgr = design.CompMgr;
            foreach (CyComp component in compMgr) {
                // Components already mapped are skipped. Only the port and pin component
                // definitions below are marked mapped here; every other component is left
                // untouched.
                if (!IsMapped(component)) {
                    if (component.CompDef.Name == "cy_psoc3_port_v1_0") {
                        MarkMapped(component);
                        CreateLogicalPort(component, signalsAssignedToBufoes);
                    } else if (component.CompDef.Name == "cy_psoc3_pins_v1_10" ||
                               component.CompDef.Name == "cy_mxs40_gpio_v1_0") {
                        MarkMapped(component);
                        CreatePinGroup(component, signalsAssignedToBufoes);
                    }
                    // skip other components - only interested in pins
                }
            }

            // Directions are handled in this order, so all input-pin IO cells are created before
            // the inout, output and internal ones.
            var processOrder = new[] {
                CyDirection.INPUT, CyDirection.INOUT, CyDirection.OUTPUT,
                CyDirection.INTERNAL, CyDirection.INTERNAL
            };

            foreach (var direction in processOrder) {
                foreach (CySignal rtlSignal in rtlSigMgr) {
                    // Only external pins not flagged as extra-package get an IO cell, and each is
                    // handled only in the pass that matches its pin direction.
                    if (!(rtlSignal.PinDirection == direction && rtlSignal.IsExternalPin &&
                          !rtlSignal.IsExtraPackage)) continue;

                    CySignal cloneInput = CloneInpSigFromRtl(rtlSignal, mappedSigMgr);

                    // No IO cell is made when the RTL signal has no mapped clone or when the clone
                    // is a global signal.
                    if (cloneInput == null) continue;
                    if (cloneInput.IsGlobalSignal) continue;

                    CySignal input = null;
                    CySignal fb = null;
                    CySignal oe = null;
                    CyComp logicalPortComponent;
                    var pinDirection = rtlSignal.PinDirection;
                    // Passed to SetOE when there is no oe signal. It is cleared only for input
                    // pins and undriven inouts, and the inout case sets it back to true.
                    var fbIsB = true;
                    // Cleared only for a floating output with no targets, so that pin's IO cell
                    // gets no Input.
                    var hasActiveInput = true;

                    if (!signalsAssignedToBufoes.TryGetValue(rtlSignal, out logicalPortComponent)) {
                        logicalPortComponent = null;
                    }

                    // Internal signals are given output IO cells.
                    if (pinDirection == CyDirection.INTERNAL) {
                        pinDirection = CyDirection.OUTPUT;
                    }

                    // An input pin that is driven or constant inside the design is reported and
                    // re-marked as an external INOUT pin, then skipped in this pass. INOUT comes
                    // later in processOrder.
                    if (pinDirection == CyDirection.INPUT &&
                        (rtlSignal.Source != null || rtlSignal.IsConstant) && !rtlSignal.IsIntraPackage) {
                        var app = CyApp.GetCurrentApp();
                        mpr.UnexpectedModeInDriverForSignal(CyFitter.DsFitMsgMgr, app.ExecutableName,
                            rtlSignal.Name.ToString());
                        pinDirection = CyDirection.INOUT;
                        rtlSignal.MakeExternalPin(pinDirection);
                        continue;
                    }

                    if (pinDirection == CyDirection.INOUT && rtlSignal.IsConstant) // Constant O assigned to an external output
                    {
                        pinDirection = CyDirection.OUTPUT;
                        rtlSignal.MakeExternalPin(pinDirection);
                    } else {
                        // An undriven, non-constant output is warned about. If it still has
                        // internal targets, it stays an external output; otherwise hasActiveInput
                        // is cleared, so the IO cell will not drive it.
                        if (pinDirection == CyDirection.OUTPUT && rtlSignal.Source == null && !rtlSignal.IsConstant) {
                            var app = CyApp.GetCurrentApp();
                            if (rtlSignal.NumTargets > 0) {
                                mpr.WarnFloatingOutputSigInternalInput(
                                    CyFitter.DsFitMsgMgr, app.ExecutableName, rtlSignal.Name.ToString());
                                rtlSignal.MakeExternalPin(pinDirection);
                            } else {
                                hasActiveInput = false;
                                mpr.WarnFloatingOutputSig(CyFitter.DsFitMsgMgr, app.ExecutableName,
                                    rtlSignal.Name.ToString());
                            }
                        }
                        // For a logical-port pin, the port's yfb, x and oe signals are cloned into
                        // the mapped design. The variable input later becomes ioCell.FB, and fb
                        // becomes ioCell.Input.
                        if (logicalPortComponent != null) // Pin from logical port
                        {
                            input = logicalPortComponent.GetSignal(compDef.yfb);
                            fb = logicalPortComponent.GetSignal(compDef.x);
                            oe = logicalPortComponent.GetSignal(compDef.oe);
                            input = mappedSigMgr.Clone(input);
                            fb = mappedSigMgr.Clone(fb);
                            oe = mappedSigMgr.Clone(oe);
                        } else if (pinDirection == CyDirection.INPUT ||
                                   (pinDirection == CyDirection.INOUT && rtlSignal.Source == null)) {
                            // For input pins and undriven inouts, the mapped clone is renamed with
                            // _IN and becomes the signal the IO cell feeds into the design. A new
                            // signal with the RTL name and the merged attributes becomes the pad.
                            fbIsB = false;
                            var ownerOldName = CreateUniqueName(cloneInput, "_IN");
                            input = cloneInput;
                            input.Rename(ownerOldName);
                            cloneInput = mappedSigMgr.Create(rtlSignal.Name, rtlSignal.SignalType);
                            cloneInput.CloneAttributesMergeProps(input, true);
                            input.UnMakeExternalPin();
                            // An inout already driven by a bidirectional logical-port IO cell
                            // reuses that cell's FB as this cell's Input, and its output enable
                            // defaults to true.
                            if (pinDirection == CyDirection.INOUT) {
                                if (input.Source != null &&
                                    input.Source.Comp is CyPkIOCell &&
                                    (input.Source.Comp as CyPkIOCell).LogicalPort.IsBidir) {
                                    fb = (input.Source.Comp as CyPkIOCell).FB;
                                }
                                fbIsB = true;
                            }

                            // The digital driver of the renamed signal is moved onto the new pad
                            // signal; an analog driver stays on the _IN signal.
                            var driver = input.Source;
                            if (driver != null && driver.SignalType != CySignalType.ANALOG) {
                                driver.Signal = cloneInput;
                            }
                        } else {
                            // For outputs and driven inouts, the clone becomes the signal that
                            // drives the IO cell. It is renamed with _OUT only if it still holds
                            // the RTL name, which leaves that name free for the new pad signal.
                            fb = cloneInput;
                            if (fb.Name.Equals(rtlSignal.Name)) {
                                var ownerOldName = CreateUniqueName(cloneInput, "_OUT");
                                fb.Rename(ownerOldName);
                            }
                            cloneInput = mappedSigMgr.Create(rtlSignal.Name, rtlSignal.SignalType);
                            cloneInput.CloneAttributesMergeProps(fb, false);
                            fb.UnMakeExternalPin();
                            // If a driven inout's driver is an IO cell that is bidirectional,
                            // either through its logical port or through its pin mode bits, that
                            // cell's Input is used as this cell's FB.
                            if (pinDirection == CyDirection.INOUT && fb.Source != null &&
                                fb.Source.Comp is CyPkIOCell) {
                                if ((fb.Source.Comp as CyPkIOCell).InLogicalPort &&
                                    (fb.Source.Comp as CyPkIOCell).LogicalPort.IsBidir
                                    || ((fb.Source.Comp as CyPkIOCell).PinMode &
                                        CyPkLogicalPort.PortMode.BIDIRECTIONAL) !=
                                    CyPkLogicalPort.PortMode.NONE) {
                                    input = (fb.Source.Comp as CyPkIOCell).Input;
                                    fbIsB = true;
                                }
                            }
                        }

                        // The IO cell name is derived from the pad signal's name with an _IO
                        // suffix, through GetNewMappedCompName.
                        var ioName = GetNewMappedCompName(cloneInput.Name, "_IO", m_mapped);
                        CyPkIOCell ioCell = null;
                        if (rtlSignal.IsAnalog) {
                            ioCell = MakeIOCell(ioName, CySignalType.ANALOG);
                            ioCell.PinMode = CyPkLogicalPort.PortMode.ANALOG;
                            ioCell.RequiredCapabilities |= CyIOCapability.ANALOG;
                            ioCell.Pad = cloneInput;
                            ioCell.MergePropSet(cloneInput, false);
                            ioCell.ApplyPropSet();

                            //locate signal attached to A pin of ABur so we can use it as the analog terminal of the IO cell
                            foreach (CyPort port in rtlSignal.Targets) {
                                if (port.Comp.CompDef == CompDefABufInternal) {
                                    CySignal signalFinder;
                                    // The pin signal may sit on either the x or the y terminal of
                                    // the ABuf, so the signal on the other terminal is taken.
                                    if (ReferenceEquals(rtlSignal, port.Comp.GetSignal(CompDefABufInternal.x))) {
                                        signalFinder = port.Comp.GetSignal(CompDefABufInternal.y);
                                    } else {
                                        signalFinder = port.Comp.GetSignal(CompDefABufInternal.x);
                                    }

                                    var analogTerminal = mappedSigMgr.Clone(signalFinder);
                                    // Only a terminal that has targets is used. It replaces fb if
                                    // fb is set, otherwise it becomes input, and the search stops
                                    // at the first such terminal.
                                    if (analogTerminal.NumTargets > 0)
                                    //first end point is really a connection to the abus
                                    {
                                        if (fb != null) {
                                            fb = analogTerminal;
                                            break;
                                        }
                                        input = analogTerminal;
                                        break;
                                    }
                                }
                            }
                            // input takes priority over fb as the analog terminal; if both are
                            // null, none is set.
                            if (input != null) {
                                ioCell.AnalogTerminal = input;
                            } else if (fb != null) {
                                ioCell.AnalogTerminal = fb;
                            }
                        } else {
                            ioCell = MakeIOCell(ioName, CySignalType.DIGITAL);
                            ioCell.RequiredCapabilities |= CyIOCapability.DIGITAL;
                            // The pin mode follows the adjusted direction: OUTPUT and INPUT map
                            // directly, and INOUT becomes BIDIRECTIONAL.
                            ioCell.PinMode =
                                pinDirection == CyDirection.OUTPUT
                                    ? CyPkLogicalPort.PortMode.OUTPUT
                                    : pinDirection == CyDirection.INPUT
                                        ? CyPkLogicalPort.PortMode.INPUT
                                        : CyPkLogicalPort.PortMode.BIDIRECTIONAL;
                            ioCell.Pad = cloneInput;
                            ioCell.MergePropSet(cloneInput, false);
                            ioCell.ApplyPropSet();
                            if (input != null) {
                                ioCell.FB = input;
                            }
                            if (fb != null) {
                                if (hasActiveInput) {
                                    // A constant driver is swapped for the shared constant signal
                                    // of the same value.
                                    if (fb.IsConstant) {
                                        fb = GetConstSignal(fb.IsOne);
                                    }
                                    ioCell.Input = fb;
                                }
                            }
                            if (oe != null) {
                                // A constant oe fixes the enable. If it is zero, the pin can never
                                // drive, so Input is dropped; a non-zero Input is reported before
                                // it is dropped.
                                if (oe.IsConstant) {
                                    ioCell.SetOE(oe.ConstantValue);
                                    if (oe.IsZero && ioCell.Input != null) {
                                        if (!ioCell.Input.IsZero) {
                                            mpr.UnableToDriveOutput(CyFitter.DsFitMsgMgr, m_appName, ioCell.Name.Value);
                                        }
                                        ioCell.Input = null;
                                    }
                                } else {
                                    ioCell.SetOE(oe);
                                }
                            } else {
                                // With no oe signal, the enable is fbIsB, which is false only for
                                // plain input pins.
                                ioCell.SetOE(fbIsB);
                            }
                        }
                    }
                }
            }
        }

        protected virtual CyPkIOCell MakeIOCell(CyName ioName, CySignalType sigType)
        {
            // Derived classes can override this to build their own IO cell; the base version
            // creates a CyPkIOCell in m_mapped.
            return new CyPkIOCell(this.m_mapped, ioName, sigType, null);
        }

        /// <summary>
        /// Does a breadth-first search backwards from signal.Source, which must be non-null. It
        /// passes through combinational macrocells by way of the signals in their main equation.
        /// Registered macrocells and other CyPkCell drivers are collected as roots. Components that
        /// are not CyPkCell are dropped and not traced further.
        /// </summary>
        protected static CyVector<CyPkCell> FindRootDrivers(CySignal signal)
        {
            CyVector<CyPkCell> rootDrivers = new CyVector<CyPkCell>();
            CyDictionary<CyPort, bool> visited = new CyDictionary<CyPort, bool>();
            var driverQueue = new Queue<CyComp>();
            driverQueue.Enqueue(signal.Source.Comp);
            while (driverQueue.Count != 0)
            {
                var driver = driverQueue.Dequeue();
                if (driver is CyPkMacroCell)
                {
                    var macrocell = driver as CyPkMacroCell;
                    if (macrocell.RegMode == CyPkMacroCell.RegisterMode.COMB)
                    {
                        CySet<CySignal> signalsFound = new CySet<CySignal>();
                        CyEqn mainEqn = macrocell.GetMainEqn();
                        if (mainEqn != null)
                        {
                            mainEqn.GatherSignals(signalsFound);
                            foreach (var component in signalsFound)
                            {
                                // visited is keyed by driver port, so a driver reached through
                                // several equation signals is queued only once. Constants and
                                // undriven signals are not followed.
                                if (component.Source != null && !visited.ContainsKey(component.Source) && !component.IsConstant)
                                {
                                    visited.Add(component.Source, true);
                                    driverQueue.Enqueue(component.Source.Comp);
                                }
                            }
                        }
                        // Else there are no inputs to this macrocell
                    }
                    else
                    {
                        rootDrivers.Add(driver as CyPkCell);
                    }
                }
                else if (driver is CyPkCell)  // driver is bcell, cntrbcell, pll, etc
                {
                    rootDrivers.Add(driver as CyPkCell);
                }
            }

            return rootDrivers;
        }

        /// <summary>
        /// Does the forward search that FindRootDrivers does backwards. It starts at every non-null
        /// target port of the signal and follows the outputs of combinational macrocells to their
        /// targets. Registered macrocells and other CyPkCell loads are collected. A cell reached
        /// through several ports is added once per port.
        /// </summary>
        private static CyVector<CyPkCell> FindLeafTargets(CySignal signal)
        {
            CyVector<CyPkCell> leafTargets = new CyVector<CyPkCell>();
            CyDictionary<CyPort, bool> visited = new CyDictionary<CyPort, bool>();
            var targetQueue = new Queue<CyComp>();
            foreach (var port in signal.Targets.NonNull) {
                // Ports are marked visited before they are queued, so a loop through combinational
                // macrocells still ends.
                visited.Add(port, true);
                targetQueue.Enqueue(port.Comp);
            }
            while (targetQueue.Count != 0)
            {
                var target = targetQueue.Dequeue();
                if (target is CyPkMacroCell)
                {
                    var macrocell = target as CyPkMacroCell;
                    if (macrocell.RegMode == CyPkMacroCell.RegisterMode.COMB)
                    {
                        CySignal signalSignal = macrocell.Output;
                        foreach (var port in signalSignal.Targets.NonNull) {
                            if (!visited.ContainsKey(port)) {
                                visited.Add(port, true);
                                targetQueue.Enqueue(port.Comp);
                            }
                        }
                    }
                    else
                    {
                        leafTargets.Add(target as CyPkCell);
                    }
                }
                else if (target is CyPkCell) // target is cbid, cntrbcell, pll, etc
                {
                    leafTargets.Add(target as CyPkCell);
                }
            }

            return leafTargets;
        }

        /// <summary>
        /// For each mapped IO cell, ORs in the features required by every root driver of Input and
        /// every leaf target of FB. It also notes whether any of them lacks a direct pin
        /// connection. Digital cells with no FFB-direct capability, and not in a P35 hardware LCD
        /// port or an EMIF port, then get SYNC when a connection is missing or a sync or PA-output
        /// flag is set.
        /// </summary>
        protected void DiscoverIOCapabilities()
        {
            bool isM0S8 = CyDcUtils.IsM0S8(m_mapped.Chip.DeviceNode);
            Dictionary<string, List<CyPin>> functionToPinMap = BuildFfbToFixedConnectionMap();

            CyCompMgr cmpMgr = this.m_mapped.CompMgr;

            foreach(CyComp comp in cmpMgr)
            {
                CyCompDef cmpDef = comp.CompDef;
                if(cmpDef == this.CompDefIOCell)
                {
                    CyPkIOCell ioCell = comp as CyPkIOCell;
                    
                    bool missingDirectInput = false;
                    // Only an Input that has a driver is traced, which meets FindRootDrivers' need
                    // for a non-null Source.
                    if(ioCell.Input != null && ioCell.Input.Source != null)
                    {
                        CyVector<CyPkCell> rootDrivers = FindRootDrivers(ioCell.Input);
                        foreach(CyPkCell rootDriver in rootDrivers)
                        {
                            CyIOCapability inCaps = rootDriver.RequiredIOFeatures(ioCell.Input);
                            ioCell.RequiredCapabilities |= inCaps;
                            missingDirectInput |= !HasDirectConnection(functionToPinMap, rootDriver, ioCell.Input);
                        }
                    }

                    bool missingDirectOutput = false;
                    // Only an FB that has targets is traced.
                    if(ioCell.FB != null && ioCell.FB.Targets.Count != 0)
                    {
                        CyVector<CyPkCell> leafTargets = FindLeafTargets(ioCell.FB);
                        foreach(CyPkCell leafTarget in leafTargets)
                        {
                            CyIOCapability outCaps = leafTarget.RequiredIOFeatures(ioCell.FB);
                            ioCell.RequiredCapabilities |= outCaps;
                            missingDirectOutput |= !HasDirectConnection(functionToPinMap, leafTarget, ioCell.FB);
                        }
                    }

                    if(((ioCell.RequiredCapabilities & CyIOCapability.DIGITAL)    == CyIOCapability.DIGITAL) &&
                         (ioCell.RequiredCapabilities & CyPin.FFBDirectCapabilities) == CyIOCapability.NONE &&
                        !ioCell.InP35HwLcdPort && !ioCell.InEMIFPort) 
                    {
                        // NOTE: In PSoC6, we add a SYNC to the path if there are no fixed connections between two FFBs.
                        if(!isM0S8 || ((long)ioCell.RequiredCapabilities & AdvancedGpioCapabilityMask) == 0L)
                        {
                            if(missingDirectInput || missingDirectOutput ||
                                ioCell.InSyncNeeded   || ioCell.OutSyncNeeded || ioCell.IsPaOutputPin)
                            {
                                ioCell.RequiredCapabilities |= CyIOCapability.SYNC;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each key of the form FFB.Signal to the pins whose pads offer that fixed function;
        /// for example, FFB X with signal y gives key X.y. A pin is added once per matching pad
        /// function, so it can appear more than once in a list.
        /// </summary>
        private Dictionary<string, List<CyPin>> BuildFfbToFixedConnectionMap()
        {
            Dictionary<string, List<CyPin>> result = new Dictionary<string, List<CyPin>>();
            CyPinPackage pkg = m_mapped.Chip.DeviceNode.PinPackage;
            foreach(CyPin pin in pkg.Pins)
            {
                foreach(CyPad pad in pin.Pads)
                {
                    foreach(CyFixedFunction fixedFn in pad.FixedFunctions)
                    {
                        string keyString = fixedFn.FFB + "." + fixedFn.Signal;
                        List<CyPin> pins;
                        if (!result.TryGetValue(keyString, out pins))
                        {
                            // The new list is stored in the map and kept in pins in one step, so
                            // the Add below fills the stored list.
                            result[keyString] = pins = new List<CyPin>();
                        }
                        pins.Add(pin);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reports whether a cell reaches pins without needing SYNC. SmartIO blocks, and DRQ cells
        /// on MxS40 devices, return true. Other FFB cells are judged only at the first of their
        /// ports that carries the signal. Non-FFB cells, and FFBs with no port on the signal,
        /// return false.
        /// </summary>
        private bool HasDirectConnection(Dictionary<string, List<CyPin>> functionToPinMap, CyPkCell cell, CySignal signal)
        {
            var ffb = cell as CyPkFFBCell;
            if(ffb != null)
            {
                if (ffb.FFBType == CyPkFFBLocation.FFBType.SmartIO)
                {
                    // PSoC6 SmartIO is paired to a specific IO so no sync needed
                    return true;
                }
                foreach(CyPort port in ffb.Ports)
                {
                    if(port.Signal == signal)
                    {
                        // Picks the trigger direction: a port that drives the signal is checked as
                        // FFB-to-IO-output, and any other port as IO-input-to-FFB.
                        bool isDriver = port == signal.Source;
                        string ffbName = ffb.FFBType.ToString();
                        // The key is built the same way as in BuildFfbToFixedConnectionMap: FFB
                        // type A with port b is looked up as A.b.
                        bool connected = functionToPinMap.ContainsKey(ffbName + "." + port.PortDef.Name);
                        connected |= IsConnectedToIOThroughTriggers(ffbName, port.PortDef.Name, isDriver);
                        if (!connected)
                        {
                            // Extra terms are tried only when the port name itself failed, using
                            // both the pin map and the trigger routes. A pass input also counts if
                            // PASSBLOCK.tr_gen_trig_in is a pin function.
                            var additionalTermsToCheck = CyPin.GetAdditionalTermsForFunction(ffbName, port.PortDef.Name);
                            foreach (var addTerm in additionalTermsToCheck)
                            {
                                connected |= functionToPinMap.ContainsKey(ffbName + "." + addTerm);
                                connected |= IsConnectedToIOThroughTriggers(ffbName, addTerm, isDriver);
                            }
                            connected |= IsPassInput(ffb.FFBType, port.PortDef.Name) && functionToPinMap.ContainsKey(CyPkFFBLocation.FFBType.PASSBLOCK + ".tr_gen_trig_in");
                        }
                        return connected;
                    }
                }
            }
            else if(CyDcUtils.IsMxS40(DB.MappedDesign.Chip.DeviceNode) && cell is CyPkDrqCell) // The DRQ is connected to all needed IO cells, so we don't need SYNC
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds fixed-function descriptors for the FFB terminal and for the PERI tr_io_output or
        /// tr_io_input trigger. The chip is then asked whether they connect through triggers, with
        /// the driving side passed first.
        /// </summary>
        private bool IsConnectedToIOThroughTriggers(string ffbType, string signal, bool isDriver)
        {
            CyFixedFunction ff = new CyFixedFunction(ffbType, -1, signal);
            string name = isDriver ? "tr_io_output" : "tr_io_input";
            CyFixedFunction io = new CyFixedFunction("PERI", -1, name);
            if (!isDriver) { return DB.MappedDesign.Chip.FFBsConnectThroughTriggers(io, ff, null); }
            return DB.MappedDesign.Chip.FFBsConnectThroughTriggers(ff, io, null);
        }

        /// <summary>
        /// Lists the terminals of HALFUAB, Decimator and SARADC blocks that count as pass inputs;
        /// any other block type or terminal gives false.
        /// </summary>
        internal static bool IsPassInput(CyPkFFBLocation.FFBType ffbType, string terminal)
        {
            switch (ffbType)
            {
                case CyPkFFBLocation.FFBType.HALFUAB:
                    return terminal == "trigger" || terminal == "strobe" || terminal == "modbitab" || terminal == "modbitc";
                case CyPkFFBLocation.FFBType.Decimator:
                    return terminal == "comp";
                case CyPkFFBLocation.FFBType.SARADC:
                    return terminal == "tr_sar_in";
            }
            return false;
        }
    }
}
