/*
 * Holds the analog routing of a design as named wires, terminals, SIO reference nodes, switches,
 * permutes and muxes, each kind kept in a dictionary keyed by node name, plus a list of edges that
 * join nodes to wires. A graph is filled in one of two ways. BuildFromArchSchematic walks a
 * flattened architecture schematic: it first creates wires from connected signals and terms for
 * GPIO pins, then adds instance terminals, permutes and switches, which look those wires up by
 * name. Parse reads the same structure from XML, where nested group classes collect each node
 * kind, and then Connect turns the wire names stored on each node into edges. Edges exist only
 * after Connect runs, so a graph from the schematic path has none.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// A graph representation of the analog portion of a design.
    /// </summary>
    [CyXmlElementName(XML_ELEMENT_NAME)]
    [CyXmlUseDefaultAttrMapper]
    [CyXmlChildTypes(typeof(WiresGroup),typeof(TermsGroup),typeof(SioRefsGroupGroup),typeof(SwitchesGroup),typeof(PermutesGroup),typeof(MuxesGroup))]
    [DebuggerDisplay("Terms={Terms.Count} Switches={Switches.Count} Wires={Wires.Count} Permutes={Permutes.Count} Muxes={Muxes.Count}")]
    public class CyAnalogGraph : ICyXmlChildAddedHandler, ICyAnalogGraphVisitable
    {
        /// <summary>
        /// The xml element name.
        /// </summary>
        public const string XML_ELEMENT_NAME = "ARRG";

        /// <summary>
        /// The default version.
        /// </summary>
        public const int DEFAULT_VERSION = 1;

        /// <summary>
        /// Gets the version of this file.
        /// </summary>
        public int Version
        {
            // Returns the constant whatever was parsed, so a loaded graph always reports version
            // 1.
            get { return DEFAULT_VERSION; }
        }

        /// <summary>
        /// Gets the wires.
        /// </summary>
        public Dictionary<string, CyAnalogGraphWire> Wires
        {
            // Keyed by wire name. For schematic builds the key is the name after FixupIOWireName,
            // and CreateRegularInstTerminals may later remove entries for signals on non-physical
            // terminals.
            get; private set;
        }

        /// <summary>
        /// Gets the terms.
        /// </summary>
        public Dictionary<string, CyAnalogGraphTerm> Terms
        {
            // GPIO terms are keyed by MakeGPIOName; instance terms are keyed by
            // "instance.terminal".
            get; private set;
        }

        /// <summary>
        /// Gets the SIO Vref references.
        /// </summary>
        public Dictionary<string, CyAnalogGraphSIORef> SIORefs
        {
            // Terminals of SIO Vref instances go here instead of into Terms.
            get; private set;
        }

        /// <summary>
        /// Gets the switches.
        /// </summary>
        public Dictionary<string, CyAnalogGraphSwitch> Switches
        {
            // Keyed by the simplified instance name of each swh or swhv instance.
            get; private set;
        }

        /// <summary>
        /// Gets the port 4 permutes.
        /// </summary>
        public Dictionary<string, CyAnalogGraphPermute> Permutes
        {
            // Each permute holds left and right wire-name lists, which Connect turns into edges.
            get; private set;
        }

        /// <summary>
        /// Gets the muxes.
        /// </summary>
        public Dictionary<string, CyAnalogGraphMux> Muxes
        {
            // Filled only by XML parsing; the schematic build adds no muxes.
            get; private set;
        }

        /// <summary>
        /// Gets all edges.
        /// </summary>
        public List<CyAnalogGraphEdge> Edges
        {
            // Filled only by Connect, so it stays empty for a graph returned by
            // BuildFromArchSchematic.
            get; private set;
        }

        /// <summary>
        /// Double dispatch: passes this concrete graph to the visitor so the visitor's graph
        /// overload runs.
        /// </summary>
        void ICyAnalogGraphVisitable.Visit(ICyAnalogGraphVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Gives every collection an empty instance, so no property is null before nodes arrive.
        /// Both constructors call it. When parsing XML, the child handler later replaces a
        /// dictionary wholesale with the group's own.
        /// </summary>
        private void Init()
        {
            Wires = new Dictionary<string, CyAnalogGraphWire>();
            Terms = new Dictionary<string, CyAnalogGraphTerm>();
            SIORefs = new Dictionary<string, CyAnalogGraphSIORef>();
            Switches = new Dictionary<string, CyAnalogGraphSwitch>();
            Permutes = new Dictionary<string, CyAnalogGraphPermute>();
            Muxes = new Dictionary<string, CyAnalogGraphMux>();
            Edges = new List<CyAnalogGraphEdge>();
        }

        /// <summary>
        /// Used only by the schematic build; the XML path goes through CreateHandler and the parser
        /// constructor.
        /// </summary>
        private CyAnalogGraph()
        {
            Init();
        }

        /// <summary>
        /// Build a graph from the flattened resolved architecture schematic.
        /// </summary>
        public static CyAnalogGraph BuildFromArchSchematic(CyFlatDesign arch)
        {
            var res = new CyAnalogGraph();

            // Must run first because every later step looks wires up in Wires by name, and a
            // missing key throws KeyNotFoundException. This step also adds one term for each GPIO
            // pin.
            res.CreateIOsAndWires(arch);

            // Runs before the switch step and can remove wires tied to non-physical terminals. A
            // switch attached to a removed wire then fails its lookup.
            res.CreateRegularInstTerminals(arch);

            // Create the swichable permutation muxes.
            res.CreatePermuteNodes(arch);

            // Switches come last and resolve their two ends against the wires left by the earlier
            // steps.
            res.CreateSwitches(arch);

            // Returned without calling Connect, so Edges is empty.
            return res;
        }

        /// <summary>
        /// Makes one switch node per swh or swhv instance. The first terminal's wire becomes wire1,
        /// and each later terminal overwrites wire2, so with two terminals each end gets its own
        /// wire. The instance parameters then choose how the switch is controlled and addressed.
        /// </summary>
        private void CreateSwitches(CyFlatDesign arch)
        {
            foreach (var flatInst in arch.Insts)
            {
                CyInst swInst = flatInst.ElabInst;
                if (IsSwitch(swInst.ComponentName))
                {
                    CyAnalogGraphWire wire1 = null;
                    CyAnalogGraphWire wire2 = null;
                    foreach (var flatTerm in flatInst.Terminals)
                    {
                        // Takes the signal at the terminal's left index and normalises its name
                        // the same way CreateIOsAndWires did, so the key matches an existing wire.
                        CyFlatSignal flatSignal = flatTerm.GetSignal(flatTerm.LeftIndex);
                        string sname = FixupIOWireName(flatSignal.Name);
                        var w = Wires[sname];
                        if (wire1 == null)
                        {
                            wire1 = w;
                        }
                        else
                        {
                            wire2 = w;
                        }
                    }

                    var fullParamDefSet = swInst.SharedMaster.ParamDefSet;

                    string status_block = String.Empty;
                    string clear_block = String.Empty;
                    string set_block = String.Empty;
                    string status_bit = String.Empty;
                    string clear_bit = String.Empty;
                    string set_bit = String.Empty;
                    string hw_block = String.Empty;
                    string sarseq_block = String.Empty;
                    string mux_block = String.Empty;
                    string hw_bit = String.Empty;
                    string sarseq_bit = String.Empty;
                    string mux_bit = String.Empty;
                    string mux_val = String.Empty;
                    string sarseq_negsel = String.Empty;
                    string sarseq_diffid = String.Empty;
                    string sarseq_portpin = String.Empty;
                    string sarseq_minus_portpin = String.Empty;
                    string sarseq_type = String.Empty;
                    string dsi_control = String.Empty;
                    string fw_control = String.Empty;
                    // Collects control flags for the switch; in this method only a true
                    // isDeepSleep adds one.
                    var swControl = new HashSet<string>();
                    int resistance = 0;
                    bool DeepSleep = false;
                    bool isHW = false;
                    bool isVirtual = false;
                    bool isSARSEQ = false;
                    // Parameter order does not matter for the composite register names. Each
                    // *_BLOCK prepends "value_" and each *_REG appends its value, so BLOCK "A"
                    // with REG "3" gives "A_3" either way. When both values are empty the result
                    // is "_", the marker tested below.
                    foreach (var swParam in swInst.Params)
                    {
                        switch (swParam.CanonicalName)
                        {
                            case "STATUS_BLOCK":
                                status_block = swParam.ValueAsString + "_" + status_block;
                                break;
                            case "STATUS_REG":
                                status_block += swParam.ValueAsString;
                                break;
                            case "STATUS_BIT":
                                status_bit = swParam.ValueAsString;
                                break;
                            case "SET_BLOCK":
                                set_block = swParam.ValueAsString + "_" + set_block;
                                break;
                            case "SET_REG":
                                set_block += swParam.ValueAsString;
                                break;
                            case "SET_BIT":
                                set_bit = swParam.ValueAsString;
                                break;
                            case "cost":
                                // The cost value becomes the resistance passed to SetResistance,
                                // and only for non-virtual switches.
                                resistance = swParam.ValueAsInt;
                                break;
                            case "CLEAR_BLOCK":
                                clear_block = swParam.ValueAsString + "_" + clear_block;
                                break;
                            case "CLEAR_REG":
                                clear_block += swParam.ValueAsString;
                                break;
                            case "CLEAR_BIT":
                                clear_bit = swParam.ValueAsString;
                                break;
                            case "DSICTRL":
                                dsi_control = swParam.ValueAsString;
                                break;
                            case "FWCTRL":
                                fw_control = swParam.ValueAsString;
                                break;
                            case "HW_BLOCK":
                                hw_block = swParam.ValueAsString + "_" + hw_block;
                                break;
                            case "HW_REG":
                                hw_block += swParam.ValueAsString;
                                break;
                            case "SARSEQ_BLOCK":
                                sarseq_block = swParam.ValueAsString + "_" + sarseq_block;
                                break;
                            case "SARSEQ_REG":
                                sarseq_block += swParam.ValueAsString;
                                break;
                            case "isVirtual":
                                isVirtual = swParam.ValueAsBool;
                                break;
                            case "isHW":
                                isHW = swParam.ValueAsBool;
                                break;
                            case "isDeepSleep":
                                DeepSleep = swParam.ValueAsBool;
                                // A false value records nothing, so DeepSleep enters swControl
                                // only when the flag is set.
                                if (DeepSleep) {
                                    swControl.Add(CyAnalogGraphSwitch.Control.DeepSleep.ToString());
                                }

                                break;
                            case "isSARSEQ":
                                isSARSEQ = swParam.ValueAsBool;
                                break;
                            case "HW_BIT":
                                hw_bit = swParam.ValueAsString;
                                break;
                            case "SARSEQ_BIT":
                                sarseq_bit = swParam.ValueAsString;
                                break;
                            case "MUX_BLOCK":
                                mux_block = swParam.ValueAsString + "_" + mux_block;
                                break;
                            case "MUX_REG":
                                mux_block += swParam.ValueAsString;
                                break;
                            case "MUX_BIT":
                                mux_bit = swParam.ValueAsString;
                                break;
                            case "MUX_VAL":
                                mux_val = swParam.ValueAsString;
                                break;
                            case "SARSEQ_DIFFID":
                                sarseq_diffid = swParam.ValueAsString;
                                break;
                            case "SARSEQ_NEGSEL":
                                sarseq_negsel = swParam.ValueAsString;
                                break;
                            case "SARSEQ_PORTPIN":
                                sarseq_portpin = swParam.ValueAsString;
                                break;
                            case "SARSEQ_MINUS_PORTPIN":
                                sarseq_minus_portpin = swParam.ValueAsString;
                                break;
                            case "SARSEQ_TYPE":
                                sarseq_type = swParam.ValueAsString;
                                break;
                        }
                    }

                    // Backslashes are removed and colons turned into dots, so the switch name
                    // lines up with other instance names.
                    var name = GetSimpleInstName(swInst);
                    CyAnalogGraphSwitch sw;
                    // The first matching case picks the constructor: virtual; then a mux register
                    // (any mux_block other than "_"); then a set register; otherwise a plain
                    // switch.
                    if (isVirtual)
                    {
                        sw = new CyAnalogGraphSwitch(name, wire1.Name, wire2.Name, swControl, isVirtual);
                    }
                    else if (mux_block != "_")
                    {
                        sw = new CyAnalogGraphSwitch(name, wire1.Name, wire2.Name, swControl, mux_block, mux_bit, mux_val);
                    }
                    else if ((set_block != String.Empty) && (!set_block.StartsWith("0")) && (set_block != "_"))
                    {
                        // Reached only when set_block is non-empty, is not "_" and does not start
                        // with "0". A status_block that was never set (empty) or holds both empty
                        // values ("_") takes the set register and bit.
                        if (string.IsNullOrEmpty(status_block) || (status_block == "_"))
                        { // Re-use Set register for Status data when only Set is set
                            status_block = set_block;
                            status_bit = set_bit;
                        }
                        // clear_block and clear_bit are passed on as built, and may be empty.
                        sw = new CyAnalogGraphSwitch(name, wire1.Name, wire2.Name, swControl, status_block, status_bit, set_block, set_bit, clear_block, clear_bit);
                    }
                    else
                    {
                        // Fallback when no register address applies; isVirtual is false on this
                        // path.
                        sw = new CyAnalogGraphSwitch(name, wire1.Name, wire2.Name, swControl, isVirtual);
                    }

                    // Virtual switches get no hardware, DSI, sequencer or resistance settings.
                    if (!isVirtual) { 
                        if (isHW || isSARSEQ)
                        {
                            // The sequencer case also uses the HW_BLOCK/HW_REG address and HW_BIT;
                            // the SARSEQ_BLOCK/SARSEQ_BIT address goes to SetSeqControl instead.
                            sw.SetHwControl(hw_block, hw_bit);
                        }
                        if (isHW)
                        {
                            sw.SetDSIControl(dsi_control);
                        }
                        // Sequencer control is applied only when a non-empty SARSEQ_TYPE was
                        // given, even if isSARSEQ is true.
                        if (isSARSEQ && (String.Empty != sarseq_type)) {

                            sw.SetSeqControl(sarseq_type, sarseq_diffid, 
                                sarseq_portpin, sarseq_minus_portpin, 
                                sarseq_negsel, 
                                sarseq_block, sarseq_bit);
                        }
                        // resistance stays 0 when no cost parameter was seen.
                        sw.SetResistance(resistance, 0);
                    }
                    // Applied to virtual and non-virtual switches alike.
                    if (String.Empty != fw_control) {
                        sw.FwControl = fw_control;
                    }

                    // Add throws on a duplicate name, which aborts the whole build.
                    Switches.Add(sw.Name, sw);
                }
            }
        }

        /// <summary>
        /// Adds one node per physical terminal of each instance other than switches, pins and
        /// p4permute instances. Direction comes from the instance's comma-separated InputList and
        /// OutputList parameters.
        /// </summary>
        private void CreateRegularInstTerminals(CyFlatDesign arch)
        {
            foreach (var flatInst in arch.Insts)
            {
                var inst = flatInst.ElabInst;

                // Skip over switches, and gpio pins.
                if (IsSwitch(inst.ComponentName) || IsPin(inst.ComponentName))
                {
                    continue;
                }

                var instName = GetSimpleInstName(inst);

                // A missing parameter gives null and leaves the list empty. Items are split on
                // commas without trimming, so "a, b" yields " b", which matches no terminal name.
                var inputList = inst.GetParamValue<string>("InputList").IsOk ? inst.GetParamValue<string>("InputList").Value : null;
                var inputs = new List<string>();
                if (!string.IsNullOrEmpty(inputList))
                {
                    inputs.AddRange(inputList.Split(new[] { ',' }));
                }

                var outputList = inst.GetParamValue<string>("OutputList").IsOk ? inst.GetParamValue<string>("OutputList").Value : null;
                var outputs = new List<string>();
                if (!string.IsNullOrEmpty(outputList))
                {
                    outputs.AddRange(outputList.Split(new[] { ',' }));
                }

                // A missing InstNum gives 0; the value is narrowed to a byte when the node is
                // created.
                var portNum = inst.GetParamValue<int>("InstNum").IsOk ? inst.GetParamValue<int>("InstNum").Value : 0;

                var compDefName = inst.GetParamValue<string>("CompDefName").IsOk ? inst.GetParamValue<string>("CompDefName").Value : null;
                if (compDefName == null)
                {
                    compDefName = inst.ComponentName;
                }

                // Skip these since they have the wrong terminal names, and the permutes are
                // taken care of elsewhere.
                if (compDefName == "p4permute")
                {
                    continue;
                }

                // Add terminals.
                foreach (var flatTerm in flatInst.Terminals)
                {
                    var flatSignal = flatTerm.GetSignal(flatTerm.LeftIndex);

                    // A non-physical terminal adds no node and also removes its signal's wire from
                    // Wires, using the raw signal name as the key.
                    if (flatTerm.ElabTerm.TermType != CyTermType.CyTerminal)
                    {
                        // only physical signals
                        if (Wires.ContainsKey(flatSignal.Name))
                        {
                            Wires.Remove(flatSignal.Name);
                        }
                        continue;
                    }

                    // For example, instance "a.b" with terminal "vin" gives "a.b.vin".
                    var fullName = instName + "." + flatTerm.Name;

                    // We don't want to mix directions here, so on adding the node, default to inout, and
                    // we'll adjust the edge based on this direction.
                    var dir = CyDirection.Inout;
                    // A name found in both lists counts as Input because InputList is checked
                    // first; a name in neither list stays Inout.
                    if (inputs.Contains(flatTerm.Name))
                    {
                        dir = CyDirection.Input;
                    }
                    else if (outputs.Contains(flatTerm.Name))
                    {
                        dir = CyDirection.Output;
                    }

                    // Tested against ComponentName, not compDefName.
                    if (IsSIOVref(inst.ComponentName))
                    {
                        string sio0;
                        string sio1;
                        GetSIOVrefInfo(inst, out sio0, out sio1);
                        // The node records the raw signal name as its wire, and Connect later
                        // looks it up in Wires.
                        var siovRef = new CyAnalogGraphSIORef(fullName, compDefName, (byte)portNum, flatTerm.Name, 0, dir, flatSignal.Name, sio0, sio1);

                        SIORefs.Add(siovRef.Name, siovRef);
                    }
                    else
                    {
                        // Add throws if two terminals produce the same full name.
                        var term = new CyAnalogGraphTerm(fullName, compDefName, (byte)portNum, flatTerm.Name, 0, dir, flatSignal.Name);

                        // Add term.
                        Terms.Add(term.Name, term);
                    }
                }
            }
        }

        /// <summary>
        /// A missing SIO0 or SIO1 parameter leaves null in that output.
        /// </summary>
        private void GetSIOVrefInfo(CyInst inst, out string sio0, out string sio1)
        {
            sio0 = inst.GetParamValue<string>("SIO0").IsOk ? inst.GetParamValue<string>("SIO0").Value : null;
            sio1 = inst.GetParamValue<string>("SIO1").IsOk ? inst.GetParamValue<string>("SIO1").Value : null;
        }
        
        /// <summary>
        /// Creates one permute node per instance whose CompDefName, or component name if that is
        /// absent, is "p4permute". Each terminal's wire is recorded on the left side if the
        /// terminal name starts with "L", and on the right side otherwise.
        /// </summary>
        private void CreatePermuteNodes(CyFlatDesign arch)
        {
            foreach (var flatInst in arch.Insts)
            {
                var inst = flatInst.ElabInst;

                // Skip over switches.
                if (IsSwitch(inst.ComponentName))
                {
                    continue;
                }

                var compDefName = inst.GetParamValue<string>("CompDefName").IsOk ? inst.GetParamValue<string>("CompDefName").Value : null;
                if (compDefName == null)
                {
                    compDefName = inst.ComponentName;
                }

                if (compDefName != "p4permute")
                {
                    continue;
                }

                var fullName = GetSimpleInstName(inst);
                // Created as Inout, so the direction swap Connect applies to the right side leaves
                // these nodes Inout.
                var permute = new CyAnalogGraphPermute(fullName, CyDirection.Inout, 1);

                Permutes.Add(permute.Name, permute);

                foreach (var flatTerm in flatInst.Terminals)
                {
                    // Get the side of the permute.
                    var termName = flatTerm.Name;
                    bool isLeft = false;
                    // The prefix test is case-sensitive: "L0" is left, while "R0" and "l0" are
                    // right.
                    if (flatTerm.Name.StartsWith("L"))
                    {
                        isLeft = true;
                    }

                    // Get the name of the wire from the flattened signal.
                    var flatSignal = flatTerm.GetSignal(flatTerm.LeftIndex);
                    // Looked up by the raw signal name, not through FixupIOWireName; a name absent
                    // from Wires throws KeyNotFoundException.
                    var wire = Wires[flatSignal.Name];

                    permute.AddConnection(wire.Name, isLeft);
                }
            }
        }

        /// <summary>
        /// Creates the wires, then one Inout term per GPIO pin instance attached to the wire of
        /// that pin's first terminal.
        /// </summary>
        private void CreateIOsAndWires(CyFlatDesign arch)
        {
            //add wires
            foreach (var sig in arch.Signals)
            {
                // A signal with no terminals gets no wire.
                if (0 != sig.TerminalCount)
                {
                    var name = FixupIOWireName(sig.Name);

                    var wire = new CyAnalogGraphWire(name);

                    // Add throws if two signals normalise to the same name.
                    Wires.Add(wire.Name, wire);
                }
            }

            // add pins
            foreach (var flatInst in arch.Insts)
            {
                var inst = flatInst.ElabInst;

                // Find each gpio pin.
                if (!IsPin(inst.ComponentName))
                {
                    continue;
                }

                var portnum = inst.GetParamValue<int>("PortNumber").Value;
                var pinnum = inst.GetParamValue<int>("PortIndex").Value;
                var instName = CyAnalogGraphTerm.MakeGPIOName(portnum, pinnum);

                // Packs port and pin into one index at eight pins per port: port 2, pin 5 gives
                // 21. This fits a byte for ports 0 to 31 with pins 0 to 7.
                byte gpionum = (byte)((portnum * 8) + pinnum);

                // The first terminal's signal at index 0 names the wire the GPIO term attaches to.
                var flatSignal = flatInst.Terminals.ElementAt(0).GetSignal(0);
                var name = FixupIOWireName(flatSignal.Name);

                // Every pin term is Inout, so Connect gives it an edge flagged true with the term
                // first.
                var term = new CyAnalogGraphTerm(instName, "IO", gpionum, "analog_term", 0, CyDirection.Inout, name);
                Terms.Add(term.Name, term);
            }
        }

        /// <summary>
        /// If the name contains "P&lt;digits&gt;_P&lt;digits&gt;", the whole name is replaced by
        /// "p&lt;port&gt;_&lt;pin&gt;": "xP1_P2y" becomes "p1_2". Otherwise each "_P" becomes "_":
        /// "Net_P3" becomes "Net_3".
        /// </summary>
        private static string FixupIOWireName(string sigName)
        {
            var match = Regex.Match(sigName, "P(\\d+)_P(\\d+)");
            if (match.Success)
            {
                sigName = "p" + match.Groups[1].Value + "_" + match.Groups[2].Value;
            }
            sigName = sigName.Replace("_P", "_");
            return sigName;
        }

        private static bool IsSwitch(string nm)
        {
            // Exact, case-sensitive match on the two switch component names.
            return (nm == "swhv" || nm == "swh");
        }
        
        private static bool IsSIOVref(string nm)
        {
            return (nm == "cy_psoc4_siovref");
        }

        private static bool IsPin(string nm)
        {
            // Either component name counts as a GPIO pin; the match is exact and case-sensitive.
            return (nm == "cy_psoc4_pin" || nm == "cy_mxs40_pin");
        }

        /// <summary>
        /// Removes backslashes and turns colons into dots, so a netlist name such as "\a:b\"
        /// becomes "a.b".
        /// </summary>
        private static string GetSimpleInstName(CyInst inst)
        {
            var instName = inst.NetlistName;
            instName = instName.Replace(@"\", "");
            instName = instName.Replace(':', '.');
            return instName;
        }

        /// <summary>
        /// Splits a name such as "P2_5" on 'P', 'p' and '_' into port 2 and pin 5. Both outputs are
        /// zeroed first, so a name that does not give exactly two tokens leaves 0 and 0, and a
        /// token that fails to parse leaves 0 in that output.
        /// </summary>
        private static void GetTermItemIndex(string name, out byte port, out byte pin)
        {
            var delims = new char[] { 'P', 'p', '_' };
            var toks = name.Split(delims, StringSplitOptions.RemoveEmptyEntries);
            bool ok = (toks.Length == 2);
            port = pin = 0;
            if (ok)
            {
                ok &= byte.TryParse(toks[0], out port);
                ok &= byte.TryParse(toks[1], out pin);
            }
        }

        /// <summary>
        /// Root constructor used when parsing XML. Its arguments are ignored, and the collections
        /// stay empty until group child elements replace them.
        /// </summary>
        private CyAnalogGraph(CyXmlParser p, XmlReader r, object parent)
        {
            CyDebug.SuppressUnused(p);
            CyDebug.SuppressUnused(r);
            CyDebug.SuppressUnused(parent);

            Init();
        }

        /// <summary>
        /// Parse a stream.
        /// </summary>
        /// <param name="src">The stream to parse.</param>
        /// <param name="err">The output error info or <see cref="CyErr.Ok"/>.</param>
        /// <returns>An instance of this class or <c>null</c>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Parser must not throw exceptions, and must report errors via err")]
        public static CyAnalogGraph Parse(TextReader src, out CyErr err)
        {
            // err starts as Ok and is replaced on a missing schema, on any exception, or by the
            // result of Connect.
            err = CyErr.Ok;

            CyAnalogGraph res;
            CyApp app = CyApp.GetCurrentApp();
            // With no current app, the schema is looked for under a "norleno" folder beside the
            // entry assembly.
            string path = app != null ? app.InstallLocation : Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "norleno");
            // The same relative schema path is added to either base folder.
            path += @"/dtd/cyanaloggraph.xsd";

            // A missing schema ends the call with an error and null before any input is read.
            if (!File.Exists(path))
            {
                err =
                    new CyErr("Unable to find XML Schema '{0}'", path);
                return null;
            }

            try
            {
                // Adding the schema loads it through CyXmlResolver, so an unreadable schema
                // surfaces as an exception caught below.
                var xsds = new XmlSchemaSet { XmlResolver = new CyXmlResolver() };
                xsds.Add("http://galdenia.com/xsd/cyanaloggraph", path);
                var rs = new XmlReaderSettings { ValidationType = ValidationType.None, Schemas = xsds };
                // XmlReaderSettings leaves CloseInput at its default of false, so disposing this
                // reader leaves src open for the caller.
                using (var xml = XmlReader.Create(src, rs))
                {
                    var p = new CyXmlParser(typeof(CyAnalogGraph), xml);
                    p.Load(xml);
                    // The root is the graph built by CreateHandler, with its dictionaries already
                    // replaced by the child handler.
                    res = (CyAnalogGraph)p.RootNode;
                }

                // Connect problems come back in err, but the graph is still returned, so a
                // non-null result does not by itself mean success.
                err = res.Connect();
            }
            catch (Exception e)     // Can't throw any exceptions from this code
            {
                // Any exception, such as a duplicate node name rejected by Dictionary.Add, becomes
                // the error, and no graph is returned.
                err = new CyErr(e);
                return null;
            }
            return res;
        }

        /// <summary>
        /// Resolves the wire names stored on each node into Edges. A missing wire or too few
        /// connections only appends a line to sb, and the loops keep going, so one call reports
        /// every problem. Edges is appended to and never cleared, so a second call would add each
        /// edge again.
        /// </summary>
        private CyErr Connect()
        {
            CyAnalogGraphWire wire;

            var sb = new StringBuilder();

            // Switches.
            foreach (var sw in Switches.Values)
            {
                // Wire1
                bool found = Wires.TryGetValue(sw.Wire1, out wire);
                if (found)
                {
                    // Each switch end gets an edge with the switch first and the flag true,
                    // whatever the wire's role.
                    Edges.Add(new CyAnalogGraphEdge(sw, wire, true));
                }
                else
                {
                    sb.AppendLine("Unable to find wire: " + sw.Wire1);
                }

                // Wire2
                found = Wires.TryGetValue(sw.Wire2, out wire);
                if (found)
                {
                    Edges.Add(new CyAnalogGraphEdge(sw, wire, true));
                }
                else
                {
                    sb.AppendLine("Unable to find wire: " + sw.Wire2);
                }
            }

            // Terms.
            foreach (var term in Terms.Values)
            {
                // Terms and SIO refs go through ConnectDirectionalItem, so their Direction decides
                // the edge orientation.
                bool found = Wires.TryGetValue(term.Wire, out wire);
                if (found)
                {
                    ConnectDirectionalItem(term, wire, term.Direction, sb);
                }
                else
                {
                    sb.AppendLine("Unable to find wire: " + term.Wire);
                }
            }

            // SIO refs.
            foreach (var siorefval in SIORefs.Values)
            {
                bool found = Wires.TryGetValue(siorefval.Wire, out wire);
                if (found)
                {
                    ConnectDirectionalItem(siorefval, wire, siorefval.Direction, sb);
                }
                else
                {
                    sb.AppendLine("Unable to find wire: " + siorefval.Wire);
                }
            }

            // Permutes.
            foreach (var permute in Permutes.Values)
            {
                // A permute needs at least one wire on each side. A shortage is reported, but any
                // wires present are still connected.
                if (permute.ConnectLeft.Count < 1)
                {
                    sb.AppendLine("Insufficient left connections for permute: " + permute.Name);
                }
                foreach (var name in permute.ConnectLeft)
                {
                    bool found = Wires.TryGetValue(name, out wire);
                    if (found)
                    {
                        ConnectDirectionalItem(permute, wire, permute.Direction, sb);
                    }
                    else
                    {
                        sb.AppendLine("Unable to find wire: " + name);
                    }
                }

                if (permute.ConnectRight.Count < 1)
                {
                    sb.AppendLine("Insufficient right connections for permute: " + permute.Name);
                }
                foreach (var name in permute.ConnectRight)
                {
                    bool found = Wires.TryGetValue(name, out wire);
                    if (found)
                    {
                        // The right side reverses the permute's direction: an Input permute gets
                        // Output edges here and the reverse, while Inout stays Inout.
                        CyDirection dir = permute.Direction;
                        if (dir == CyDirection.Input)
                        {
                            dir = CyDirection.Output;
                        }
                        else if (dir == CyDirection.Output)
                        {
                            dir = CyDirection.Input;
                        }
                        ConnectDirectionalItem(permute, wire, dir, sb);
                    }
                    else
                    {
                        sb.AppendLine("Unable to find wire: " + name);
                    }
                }
            }

            // Muxes.
            foreach (var mux in Muxes.Values)
            {
                // The output wire's edge puts the wire first and the mux second, the opposite
                // order from the arm edges below.
                bool found = Wires.TryGetValue(mux.Output, out wire);
                if (found)
                {
                    Edges.Add(new CyAnalogGraphEdge(wire, mux, true));
                }
                else
                {
                    sb.AppendLine("Unable to find wire: " + mux.Output);
                }

                // Fewer than two arms is reported, but the arms that exist are still connected.
                if (mux.Arms.Count <= 1)
                {
                    sb.AppendLine("Insufficient arms for mux: " + mux.Name);
                }
                foreach (var name in mux.Arms)
                {
                    found = Wires.TryGetValue(name.Name, out wire);
                    if (found)
                    {
                        Edges.Add(new CyAnalogGraphEdge(mux, wire, true));
                    }
                    else
                    {
                        sb.AppendLine("Unable to find wire: " + name.Name);
                    }
                }
            }

            // All messages are joined into one error; if there are none, the result is Ok.
            return sb.Length > 0 ? new CyErr(sb.ToString()) : CyErr.Ok;
        }

        /// <summary>
        /// Maps a direction to edge orientation. Input puts the wire first and the node second,
        /// Output puts the node first, and both pass false. Inout puts the node first and passes
        /// true. Any other value adds a message and no edge.
        /// </summary>
        private void ConnectDirectionalItem(CyAnalogGraphNode node, CyAnalogGraphWire wire, CyDirection dir, StringBuilder sb)
        {
            switch (dir)
            {
                case CyDirection.Input: 
                    Edges.Add(new CyAnalogGraphEdge(wire, node, false)); 
                    break;
                case CyDirection.Output: 
                    Edges.Add(new CyAnalogGraphEdge(node, wire, false)); 
                    break;
                case CyDirection.Inout: 
                    Edges.Add(new CyAnalogGraphEdge(node, wire, true)); 
                    break;
                default: 
                    sb.AppendLine("Unexpected direction " + dir + " on " + node.Name);
                    break;
            }
        }

        [CyXmlChildAddedHandler]
        bool ICyXmlChildAddedHandler.ChildAddedHandler(CyXmlParser p, Object child, string childElement)
        {
            // Each group element replaces the matching dictionary outright, so a repeated group of
            // the same kind discards the earlier one.
            switch (childElement)
            {
                case "Wires": Wires = ((WiresGroup)child).Nodes; break;
                case "Terms": Terms = ((TermsGroup)child).Nodes; break;
                case "SIORefs": SIORefs = ((SioRefsGroupGroup)child).Nodes; break;
                case "Switches": Switches = ((SwitchesGroup)child).Nodes; break;
                case "Permutes": Permutes = ((PermutesGroup)child).Nodes; break;
                case "Muxes": Muxes = ((MuxesGroup)child).Nodes; break;
                default:
                    // Any other child element aborts parsing and reports the element is not
                    // accepted.
                    CyXmlParser.AbortParser(p.Context, string.Format("Unexpected child element '{0}'.", childElement));
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Create the root node handler.
        /// </summary>
        [CyXmlCreateHandler]
        private static object CreateHandler(CyXmlParser p, XmlReader r, object parent)
        {
            // The parser calls this for the root element; it builds the graph through the private
            // XML constructor with empty collections.
            return new CyAnalogGraph(p, r, parent);
        }

        /// <summary>
        /// Shared collector for one node kind. It accepts only children whose element name matches
        /// the name given at construction and keys them by node Name.
        /// </summary>
        internal class NodeGroup<T> : ICyXmlChildAddedHandler where T : CyAnalogGraphNode
        {
            private readonly string _xmlElementName;

            private Dictionary<string, T> _nodes = new Dictionary<string, T>();

            public Dictionary<string, T> Nodes
            {
                get { return _nodes; }
            }

            public NodeGroup(string xmlElementName)
            {
                _xmlElementName = xmlElementName;
            }

            [CyXmlChildAddedHandler]
            bool ICyXmlChildAddedHandler.ChildAddedHandler(CyXmlParser p, object child, string childElement)
            {
                if (_xmlElementName == childElement)
                {
                    var node = (T) child;

                    // Add throws on a duplicate node name; Parse turns that exception into an
                    // error.
                    _nodes.Add(node.Name, node);
                }
                else
                {
                    // A child with any other element name aborts parsing and returns false.
                    CyXmlParser.AbortParser(p.Context, string.Format("Unexpected child element '{0}'.", childElement));
                    return false;
                }
                return true;
            }
        }

        [CyXmlElementName(WiresGroup.XML_ELEMENT_NAME)]
        [CyXmlChildTypes(typeof(CyAnalogGraphWire))]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Excessive coupling is required by type it sets")]
        internal class WiresGroup : NodeGroup<CyAnalogGraphWire>
        {

            public const string XML_ELEMENT_NAME = "Wires";

            /// <summary>
            /// The parser's construction arguments are ignored; the base call fixes "Wire" as the
            /// only accepted child element.
            /// </summary>
            protected WiresGroup(CyXmlParser p, XmlReader r, object parent)
                : base("Wire")
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(r);
                CyDebug.SuppressUnused(parent);
            }
        }

        [CyXmlElementName(TermsGroup.XML_ELEMENT_NAME)]
        [CyXmlChildTypes(typeof(CyAnalogGraphTerm))]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Excessive coupling is required by type it sets")]
        internal class TermsGroup : NodeGroup<CyAnalogGraphTerm>
        {

            public const string XML_ELEMENT_NAME = "Terms";

            /// <summary>
            /// Ignores the parser's arguments; only "Term" children are accepted.
            /// </summary>
            protected TermsGroup(CyXmlParser p, XmlReader r, object parent)
                : base("Term")
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(r);
                CyDebug.SuppressUnused(parent);
            }
        }

        [CyXmlElementName(SioRefsGroupGroup.XML_ELEMENT_NAME)]
        [CyXmlChildTypes(typeof(CyAnalogGraphSIORef))]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Excessive coupling is required by type it sets")]
        internal class SioRefsGroupGroup : NodeGroup<CyAnalogGraphSIORef>
        {

            public const string XML_ELEMENT_NAME = "SIORefs";

            /// <summary>
            /// Ignores the parser's arguments; only "SIORef" children are accepted.
            /// </summary>
            protected SioRefsGroupGroup(CyXmlParser p, XmlReader r, object parent)
                : base("SIORef")
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(r);
                CyDebug.SuppressUnused(parent);
            }
        }

        [CyXmlElementName(SwitchesGroup.XML_ELEMENT_NAME)]
        [CyXmlChildTypes(typeof(CyAnalogGraphSwitch))]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Excessive coupling is required by type it sets")]
        internal class SwitchesGroup : NodeGroup<CyAnalogGraphSwitch>
        {

            public const string XML_ELEMENT_NAME = "Switches";

            /// <summary>
            /// Ignores the parser's arguments; only "Switch" children are accepted.
            /// </summary>
            protected SwitchesGroup(CyXmlParser p, XmlReader r, object parent)
                : base("Switch")
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(r);
                CyDebug.SuppressUnused(parent);
            }
        }

        [CyXmlElementName(PermutesGroup.XML_ELEMENT_NAME)]
        [CyXmlChildTypes(typeof(CyAnalogGraphPermute))]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Excessive coupling is required by type it sets")]
        internal class PermutesGroup : NodeGroup<CyAnalogGraphPermute>
        {

            public const string XML_ELEMENT_NAME = "Permutes";

            /// <summary>
            /// Ignores the parser's arguments; only "Permute" children are accepted.
            /// </summary>
            protected PermutesGroup(CyXmlParser p, XmlReader r, object parent)
                : base("Permute")
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(r);
                CyDebug.SuppressUnused(parent);
            }
        }

        [CyXmlElementName(MuxesGroup.XML_ELEMENT_NAME)]
        [CyXmlChildTypes(typeof(CyAnalogGraphMux))]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Excessive coupling is required by type it sets")]
        internal class MuxesGroup : NodeGroup<CyAnalogGraphMux>
        {

            public const string XML_ELEMENT_NAME = "Muxes";

            /// <summary>
            /// Ignores the parser's arguments; only "Mux" children are accepted.
            /// </summary>
            protected MuxesGroup(CyXmlParser p, XmlReader r, object parent)
                : base("Mux")
            {
                CyDebug.SuppressUnused(p);
                CyDebug.SuppressUnused(r);
                CyDebug.SuppressUnused(parent);
            }
        }
    }
}
