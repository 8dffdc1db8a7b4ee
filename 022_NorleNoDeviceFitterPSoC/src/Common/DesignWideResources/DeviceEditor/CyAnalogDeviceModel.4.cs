/*
 * Keeps a map from rats-nest line shapes to net names and answers editor queries about shapes,
 * muxes, connected terminals and which named nodes are in use. It also builds document locations
 * keyed by RTL names, checks ohm-probe points, and assembles SPICE text for probes and netlists.
 * For route editing it rips up nets, muxes and mux arms. Each rip-up updates RoutingResults first,
 * then rewrites the analog routing data set inside a DWR grouping, then raises the model-changed
 * event. A routing-resource graph is built lazily under a lock and shared by the pin search, the
 * port-to-vertex lookup and the blockage flood-fill that mark vertices in the active route-edit
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Linq;
using System.Text;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Parasitics;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.DesignWideResources.Directives;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal abstract partial class CyAnalogDeviceModel : CyResourceModel, ICyResourceDocLocGenerator, ICyControlFileGenerator, ICyAnalogDeviceModel
    {
        #region Data elements

        /// <summary>
        /// Empties the shape-to-net map, so GetNetNameFromRatsNestShape returns null for every
        /// shape until UpdateRatsNestData is called again.
        /// </summary>
        internal void ClearRatsNestData()
        {
            m_ratsNestMapping.Clear();
        }

        /// <summary>
        /// Uses the indexer, so a line already mapped is silently reassigned and the last call for
        /// a shape wins.
        /// </summary>
        internal void UpdateRatsNestData(string fsName, CyShape line)
        {
            m_ratsNestMapping[line] = fsName;
        }

        #endregion

        #region GDE Query Methods

        /// <summary>
        /// Returns null for a null shape; otherwise CallMethod is given three delegates, taking an
        /// instance, an ADVent name with a switch flag, and a net name, plus a trailing null. Pins
        /// and fixed-function blocks get location-specific info, switches get resistance and
        /// register details, and nets get an unlocked external entry.
        /// </summary>
        internal CyADVItemInfo GetInfo(CyShape shape)
        {
            if (shape == null)
            {
                return null;
            }

            // Computed once, outside the delegates, so all three callbacks report the same used-by
            // list.
            var usedByADVents = UsedBy(shape);
            return CyAnalogDeviceAdaptor.CallMethod<CyADVItemInfo>(this, shape, delegate(CyInst inst)
            {
                CyAnalogDeviceAdaptor.CyLockedSource lockedSource;
                var isLocked = Locked(inst, out lockedSource);

                // The IO box check comes first: an instance with an IO box location is reported as
                // a pin even if it could also match a fixed-function block.
                var ioBoxLocation = GetIOBoxLocation(inst);
                if (ioBoxLocation != null)
                {
                    // One drive mode is appended per used-by name, each followed by a newline, and
                    // Trim drops the final one; for modes "A" and "B" the result is "A", newline,
                    // "B"; with no names it stays empty.
                    var driveModes = string.Empty;
                    foreach (var adventName in usedByADVents)
                    {
                        driveModes += GetPinDriveMode(adventName) + Environment.NewLine;
                    }
                    driveModes = driveModes.Trim();

                    // The block name comes from the last path entry of the first used-by name;
                    // later names still build their path info but cannot change the choice.
                    CyElabInfoDB.CyElabPathInfo userModule = null;

                    foreach (var adventName in usedByADVents)
                    {
                        int overloadedINodeId;
                        var paths = ElabInfoDB.CreateElabPathInfo(adventName, true, out overloadedINodeId);
                        if (userModule == null)
                        {
                            userModule = paths[paths.Count - 1];
                        }
                    }

                    // With no used-by names userModule stays null and the block name is empty.
                    var blockName = (userModule != null ? userModule.BlockName : string.Empty);

                    return new CyADVIOItemInfo(ioBoxLocation, driveModes, isLocked, lockedSource, usedByADVents, blockName);
                }

                // Reached only when the instance has no IO box; if it has no fixed-function block
                // box either, the delegate yields null.
                var fixedFunctionBlockBox = GetFFBBox(inst);
                if (fixedFunctionBlockBox != null)
                {
                    CyElabInfoDB.CyElabPathInfo userModule = null;

                    foreach (var adventName in usedByADVents)
                    {
                        // Unlike the pin branch, this uses the single-argument overload with no
                        // overloaded node id.
                        var paths = ElabInfoDB.CreateElabPathInfo(adventName);
                        if (userModule == null)
                        {
                            userModule = paths[paths.Count - 1];
                        }
                    }

                    var blockName = (userModule != null ? userModule.BlockName : string.Empty);

                    return new CyADVFFBItemInfo(fixedFunctionBlockBox.Location, isLocked, lockedSource, usedByADVents, blockName);
                }

                return null;
            }, 
            delegate(string advName, bool isSwitch)
            {
                CyAnalogDeviceAdaptor.CyLockedSource lockedSource;
                // The lock state here is looked up by ADVent name and switch flag rather than by
                // instance.
                var isLocked = Locked(advName, isSwitch, out lockedSource);

                CyADVSignalInfo info;
                // Only switches in models that support route editing get resistance and register
                // details; other switches and all plain signals fall through to a bare
                // CyADVSignalInfo.
                if (isSwitch && SupportsRouteEditing())
                {
                    // The cast result is used only in the fallback branch below, when no RC graph
                    // is available.
                    var instShape = shape as CyInstShape;
                   
                    string resistanceStr;
                    //Use RoutingChain, when its avaiable for getting more accurate value.
                    if (m_rcGraph != null)
                    {
                        double resistance;
                        // The status from the RC graph is not checked; the rounded value is shown
                        // with a "~" prefix and an ohm sign, so a rounded 120 becomes "~120 Ω".
                        var status = m_rcGraph.GetSwitchResistance(advName, true, out resistance);
                        var resistanceInRoundedOhms = GetRoundedResistanceOhms(resistance);

                        resistanceStr = "~" + resistanceInRoundedOhms.ToString() + " \u03A9";
                    }
                    else
                        resistanceStr = CyAnalogDeviceAdaptor.GetSwitchResistance(instShape.Instance);

                    var switchRegisterInfo = GetSwitchRegisterInfo(advName);

                    // A DSI-controlled switch is traced to the IO block it reaches, and that pin's
                    // input signal name is added to the info; without a carried IO cell or input,
                    // the name is empty.
                    if (RoutingResults != null && RoutingResults.IsSwitchDSIControlled(advName))
                    {
                        int port;
                        byte index;
                        IsConnectedToPin(advName, out port, out index);
                        // The port and index come from the first IO block found by
                        // IsConnectedToPin; the first location argument is always 0 and the
                        // internal port id is looked up from the chip.
                        var plocLoc = new CyPkIOBoxLocation((byte)0, MappedDesign.Chip.GetInternalPortId(port), port, index);
                        var ioBox = GetIOBox(plocLoc);

                        var cell = ioBox.Carrying as CyPkIOCell;
                        var inputPinName = (cell != null && cell.Input != null) ? (string)cell.Input.Name : string.Empty;

                        // The register info decides between the simple-switch and mux-switch info
                        // classes, in both the DSI and non-DSI branches.
                        if (switchRegisterInfo.IsSimpleSwitch)
                            info = new CyADVSimpleDsiControlledSwitchInfo(isLocked, lockedSource, usedByADVents, resistanceStr, switchRegisterInfo, inputPinName);
                        else
                            info = new CyADVMuxDsiControlledSwitchInfo(isLocked, lockedSource, usedByADVents, resistanceStr, switchRegisterInfo, inputPinName);
                    }
                    else
                    {
                        if (switchRegisterInfo.IsSimpleSwitch)
                            info = new CyADVSimpleSwitchInfo(isLocked, lockedSource, usedByADVents, resistanceStr, switchRegisterInfo);
                        else
                            info = new CyADVMuxSwitchInfo(isLocked, lockedSource, usedByADVents, resistanceStr, switchRegisterInfo);
                    }
                }
                else
                {
                    info = new CyADVSignalInfo(isLocked, lockedSource, usedByADVents);
                }
                // Switches are always returned, but non-switch info is returned only when it
                // carries a signal name; otherwise the query yields null.
                if (!string.IsNullOrEmpty(info.Signal) || isSwitch)
                {
                    return info;
                }
                return null;
            },
            delegate(string netName)
            {
                // A bare net is never locked, is marked as externally sourced, and its used-by
                // list is just the net name.
                return new CyADVSignalInfo(false, CyAnalogDeviceAdaptor.CyLockedSource.External, new string[] { netName });
            }, null);
        }

        internal IEnumerable<string> MuxNames
        {
            get
            {
                // With no routing results an empty array is returned, so callers can enumerate
                // without a null check.
                if (RoutingResults == null)
                {
                    return new string[0];
                }
                return RoutingResults.MuxNames;
            }
        }

        internal CyADVMuxInfo GetMuxInfo(string muxName)
        {
            if (RoutingResults == null)
            {
                return null;
            }

            // Null is returned both when routing results are absent and when the mux name is
            // unknown; otherwise the result is wrapped together with the name.
            var info = RoutingResults.GetMuxInfo(muxName);
            if (info != null)
            {
                var newInfo = new CyADVMuxInfo(muxName, info);
                return newInfo;
            }

            return null;
        }

        internal string GetNetNameFromRatsNestShape(CyShape shape)
        {
            // Returns the net recorded by UpdateRatsNestData, or null for shapes never mapped or
            // cleared since.
            if (m_ratsNestMapping.ContainsKey(shape))
            {
                return m_ratsNestMapping[shape];
            }
            return null;
        }

        protected string GetAccessName(CyPort port)
        {
            // Null when the port has no location- or carrier-based ADVent name, or that name is
            // not a vertex in the routing-resource graph.
            var vertex = GetVertexForPort(port);
            if (vertex == null)
            {
                return null;
            }
            return vertex.ADVentName;
        }

        /// <summary>
        /// Collects access-point names for the analog targets of every signal of the net, in
        /// first-seen order without duplicates. Non-analog ports, ports without an access name, and
        /// cells whose location is neither an IO box nor a fixed-function block are skipped. Vref
        /// blocks are dropped unless includeVrefs is set.
        /// </summary>
        public List<string> GetConnectedTerminals(string netName, bool includeVrefs)
        {
            var accessPortStrings = new List<string>();

            var allSignalsForNet = new List<CySignal>();
            GatherSignals(netName, allSignalsForNet);

            foreach (var signal in allSignalsForNet)
            {
                foreach (var port in signal.Targets.NonNull)
                {
                    if (!port.IsAnalog)
                    {
                        continue;
                    }

                    var apName = GetAccessName(port);
                    if (string.IsNullOrEmpty(apName))
                    {
                        continue;
                    }

                    // Every analog target's component is treated as a CyPkCell here; the result is
                    // used without a null check.
                    var cell = port.Comp as CyPkCell;
                    if (cell.Location is CyPkIOBoxLocation)
                    {
                        if (!accessPortStrings.Contains(apName))
                        {
                            accessPortStrings.Add(apName);
                        }
                        continue;
                    }

                    var loc = cell.Location as CyPkFFBLocation;
                    if (loc != null)
                    {
                        // IO-box terminals are added before this point, so includeVrefs only
                        // filters fixed-function Vref blocks.
                        if (!includeVrefs && loc.BlkType == CyPkFFBLocation.FFBType.Vref)
                        {
                            continue;
                        }
                        if (!accessPortStrings.Contains(apName))
                        {
                            accessPortStrings.Add(apName);
                        }
                    }
                }
            }

            return accessPortStrings;
        }
        #endregion

        #region ICyControlFileGenerator Members

        string ICyControlFileGenerator.EditorName { get { return "Analog Device Editor"; } }

        /// <summary>
        /// Yields an empty sequence; this editor contributes no control-file entries.
        /// </summary>
        IEnumerable<CyControlFileAttributeLine> ICyControlFileGenerator.GenerateCtlFileEntries(CyElabInfoDB db)
        {
            yield break;
        }

        /// <summary>
        /// Yields an empty sequence, so no control-file attribute maps back to a location in this
        /// editor.
        /// </summary>
        IEnumerable<CyDocLoc> ICyControlFileGenerator.GetDocLocsForControlFileAttribute(CyControlFileAttributeLine attribute)
        {
            yield break;
        }

        int ICyControlFileGenerator.Priority
        {
            get { return 32767; }
        }
        #endregion

        #region ICyResourceDocLocGenerator Members

        /// <summary>
        /// Prefixes the RTL name with RTL_NAME_DOC_LOC_KEY; TryParseRtlNameResInfo reverses this,
        /// so key plus "a_b" parses back to "a_b".
        /// </summary>
        private string CreateRtlNameResInfo(string rtlName)
        {
            return RTL_NAME_DOC_LOC_KEY + rtlName;
        }

        /// <summary>
        /// Strings without the key prefix return false with rtlName left null; otherwise everything
        /// after the prefix is returned.
        /// </summary>
        internal static bool TryParseRtlNameResInfo(string resInfo, out string rtlName)
        {
            rtlName = null;
            if (resInfo.StartsWith(RTL_NAME_DOC_LOC_KEY))
            {
                rtlName = resInfo.Remove(0, RTL_NAME_DOC_LOC_KEY.Length);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds one doc location per distinct RTL name whose elaboration path entry ends in
        /// instGuid. Fixed-function block names are handled by _createNonPinDocLocs and pins
        /// inline. Both share the found dictionary, used as a set, so a name reached from both
        /// lists yields a single doc location. Without an elaboration database the list is empty.
        /// </summary>
        public List<CyDocLoc> CreateDocLocs(string instGuid, string schematicBlockName)
        {
            var found = new Dictionary<string, string>();
            var docLocs = new List<CyDocLoc>();

            if (ElabInfoDB != null)
            {
                foreach (var s in AnalogFFBRtlNames)
                {
                    var list = ElabInfoDB.CreateElabPathInfo(s);
                    _createNonPinDocLocs(instGuid, schematicBlockName, found, docLocs, list);
                }

                foreach (var s in PinRtlNames)
                {
                    int port;
                    var pathInfo = ElabInfoDB.CreateElabPathInfo(s, true, out port);
                    for (var i = 0; i < pathInfo.Count; i++)
                    {
                        var elabPathInfo = pathInfo[i];
                        // Only the last GUID of the split instance path is compared, so an entry
                        // matches on the innermost instance.
                        var full = CyInst.SplitInstGuidPath(elabPathInfo.InstGuidPath);
                        if (full.Length >= 1)
                        {
                            var userGuid = full[full.Length - 1];
                            if (instGuid == userGuid)
                            {
                                // && binds tighter than ||: with no block name only the first
                                // entry qualifies; otherwise an entry at i > 0 qualifies when the
                                // previous entry's block name matches.
                                if (String.IsNullOrEmpty(schematicBlockName) && i == 0 ||
                                    (i > 0 && schematicBlockName == pathInfo[i - 1].BlockName))
                                {
                                    // The last path entry uses the pin's own name; earlier entries
                                    // rebuild an RTL name from the instance path and suffix.
                                    var rtlName =
                                        i == pathInfo.Count - 1 ? s : CreateRtlName(ElabInfoDB, elabPathInfo.InstGuidPath, elabPathInfo.RtlNameSuffix);
                                    if (!found.ContainsKey(rtlName))
                                    {
                                        found.Add(rtlName, null);
                                        var dl = DWRMgr.CreateDocLoc(ResourceLocalizedName, CreateRtlNameResInfo(rtlName), rtlName);
                                        docLocs.Add(dl);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return docLocs;
        }

        /// <summary>
        /// Does the same matching as the pin loop in CreateDocLocs, except that for i &gt; 0 it
        /// compares the block name of the current entry rather than the previous one.
        /// </summary>
        private void _createNonPinDocLocs(string instGuid, string schematicBlockName, Dictionary<string, string> foundRtlNames, List<CyDocLoc> docLocs, List<CyElabInfoDB.CyElabPathInfo> path)
        {
            for (var i = 0; i < path.Count; i++)
            {
                var elabPathInfo = path[i];
                var full = CyInst.SplitInstGuidPath(elabPathInfo.InstGuidPath);
                if (full.Length >= 1)
                {
                    var userGuid = full[full.Length - 1];
                    if (instGuid == userGuid)
                    {
                        if (String.IsNullOrEmpty(schematicBlockName) && i == 0 || (i > 0 && schematicBlockName == elabPathInfo.BlockName))
                        {
                            var rtlName = CreateRtlName(ElabInfoDB, elabPathInfo.InstGuidPath, elabPathInfo.RtlNameSuffix);
                            if (!foundRtlNames.ContainsKey(rtlName))
                            {
                                foundRtlNames.Add(rtlName, null);
                                var dl = DWRMgr.CreateDocLoc(ResourceLocalizedName, CreateRtlNameResInfo(rtlName), rtlName);
                                docLocs.Add(dl);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region implements explore functionality

        /// <summary>
        /// A point is valid when any wire tied to it is used; usedBy then holds the first user of
        /// the first used wire, and stays empty for an invalid point.
        /// </summary>
        protected internal bool IsValidOhmProbePoint(string accessPoint, CyInstTerminal term, out string usedBy)
        {
            usedBy = string.Empty;
            var isValidPoint = false;
            // is there a valid wire
            var wireList = GetWireAdvNamesAssociatedWith(accessPoint, term);
            foreach (var wire in wireList)
            {
                if (Used(wire, false))
                {
                    var usedBys = UsedBy(wire, false);
                    foreach (var s in usedBys)
                    {
                        usedBy = s;
                        break;
                    }
                    isValidPoint = true;
                    break;
                }
            }
            return isValidPoint;
        }

        /// <summary>
        /// The base version ignores accessPoint and looks only at the terminal; the parameter is
        /// there for overrides.
        /// </summary>
        protected internal virtual List<string> GetWireAdvNamesAssociatedWith(string accessPoint, CyInstTerminal term)
        {
            var wires = new List<string>();
            _getWireAdvNamesAssociatedWith(term, wires);
            return wires;
        }

        /// <summary>
        /// Adds the ADVent name of each visible wire connectable on the terminal's signal segment;
        /// hidden wires and non-wire connectables are skipped.
        /// </summary>
        protected static void _getWireAdvNamesAssociatedWith(CyInstTerminal term, List<string> wires)
        {
            foreach (var dwire in term.SigSeg.Connectables)
            {
                if (dwire.IsWire)
                {
                    var wire = dwire as CyWireShape;
                    if (wire.Visible)
                    {
                        wires.Add(CyAnalogDeviceAdaptor.GetAdvName(wire));
                    }
                }
            }
        }

        /// <summary>
        /// Returns a dictionary used as a set, with null values. Dictionary.Add throws on a
        /// repeated key, so each switch name from GetAllSwitches must appear once.
        /// </summary>
        internal Dictionary<string, string> GetActiveSwitches()
        {
            var list = GetAllSwitches();
            var map = new Dictionary<string, string>();
            foreach (var switchData in list)
            {
                var isActive = IsActive(switchData.AdvName, true);
                if (isActive)
                {
                    map.Add(switchData.AdvName, null);
                }
            }
            return map;
        }
        #endregion

        /// <summary>
        /// Fetches the system resource model on every read, so the value always reflects the
        /// current voltage configuration.
        /// </summary>
        internal double VddaVolt
        {
            get
            {
                var systemModel = DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.SYSTEM);
                return systemModel.GetVoltageConfigurationVdda();
            }
        }

        /// <summary>
        /// Maps each terminal reachable from startTerminal in the pruned graph to its user name;
        /// unnamed terminals are dropped. On a graph error that error is returned and the map stays
        /// empty.
        /// </summary>
        internal CyErr GetChipUserNames(CyRCGraph prunedGraph, string startTerminal, out Dictionary<string, string> chipUserNames)
        {
            chipUserNames = new Dictionary<string, string>();
            Dictionary<string, string> allUsedBys;
            GetAllUsedByAccessPoints(out allUsedBys);

            Dictionary<string, string> reachableTerminals;
            var err = prunedGraph.GetReachableTerminals(new string[] { startTerminal }, out reachableTerminals);
            if (err.IsNotOk)
            {
                return err;
            }
            foreach (var key in reachableTerminals.Keys)
            {
                if (allUsedBys.ContainsKey(key))
                {
                    chipUserNames.Add(key, allUsedBys[key]);
                }
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Maps ADVent names to user-facing names from three sources in order: fixed-function block
        /// ports as cell name, "_", port name; analog IO cells as cell name; and SIO references as
        /// the name of IO 0, or IO 1 if that is null. The first entry for a name wins, so earlier
        /// sources take precedence.
        /// </summary>
        private void GetAllUsedByAccessPoints(out Dictionary<string, string> usedBy)
        {
            usedBy = new Dictionary<string, string>();
            foreach (var cell in AnalogFFBCells)
            {
                foreach (var port in cell.Ports)
                {
                    var vertex = GetVertexForPort(port);
                    if (vertex != null)
                    {
                        var usedByString = cell.Name + "_" + port.Name;
                        if (!usedBy.ContainsKey(vertex.ADVentName))
                        {
                            usedBy.Add(vertex.ADVentName, usedByString);
                        }
                    }
                }
            }
            foreach (var cell in AnalogIOCells)
            {
                var port = cell.GetPort(cell.MyCompDef.AnalogTerminal);
                if (port != null)
                {
                    var vertex = GetVertexForPort(port);
                    if (vertex != null)
                    {
                        var usedByString = cell.Name;
                        if (!usedBy.ContainsKey(vertex.ADVentName))
                        {
                            usedBy.Add(vertex.ADVentName, usedByString);
                        }
                    }
                }
            }

            foreach (var sio in SIORefs)
            {
                var loc = CyPkIOBoxLocation.Get(sio.Location);
                var port = MappedDesign.Chip.GetPortAt(loc.PortId);
                var io = port.GetIo(loc.IoId);
                var port2 = sio.GetPort(sio.MyCompDef.Ref);
                var vertex = GetVertexForPort(port2);
                if (vertex != null)
                {
                    // The SIO is named after IO 0 when present and IO 1 otherwise.
                    var cell = (sio.GetIO(0) ?? sio.GetIO(1));
                    var usedByString = cell.Name;
                    if (!usedBy.ContainsKey(vertex.ADVentName))
                    {
                        usedBy.Add(vertex.ADVentName, usedByString);
                    }
                }
            }

        }

        /// <summary>
        /// Lazily flattens the non-null SIO references of all pins, so each enumeration re-reads
        /// the current pin list.
        /// </summary>
        private IEnumerable<CyPkSIORef> SIORefs
        {
            get
            {
                foreach (var pkIOCell in MappedDesign.Pins)
                {
                    foreach (var sio in pkIOCell.SIORefs.NonNull)
                    {
                        yield return sio;
                    }
                }
            }
        }

        #region Spice related
        /// <summary>
        /// Returns a fixed SPICE subcircuit linking user_name to chip_name through a 1e-6 ohm
        /// shunt, with a 1G resistor from user_name to ground so the node never floats.
        /// </summary>
        public string CyProbeDef()
        {
            const string noDef = "* purpose: associate user name with circuit node.\r\n" +
                ".subckt cy_probe user_name chip_name\r\n" +
                "Rshunt user_name chip_name 1e-6\r\n" +
                "* prevent floating node\r\n" +
                "Rx user_name 0 1G\r\n" +
                ".ends cy_probe";

            return noDef;
        }

        /// <summary>
        /// The output is the probe definition, a blank line, one line per probe, a blank line, then
        /// one line per netlist. Each element is followed by a space, so probe data a, b, c gives
        /// the line "a b c " with a trailing space.
        /// </summary>
        public string GetSpice(List<CySelectiveSpiceData> cyprobes, List<CySelectiveSpiceData> netlists)
        {
            var sb = new StringBuilder();
            // AppendLine already ends the definition, so the extra newline leaves a blank line
            // after it.
            sb.AppendLine(CyProbeDef()).Append(Environment.NewLine);
            foreach (var probe in cyprobes)
            {
                foreach (var elements in probe.GetAllData)
                {
                    sb.Append(elements).Append(" ");
                }
                sb.Append(Environment.NewLine);
            }
            sb.Append(Environment.NewLine);
            foreach (var netlist in netlists)
            {
                foreach (var elements in netlist.GetAllData)
                {
                    sb.Append(elements).Append(" ");
                }
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }

        #endregion

        #region Editing support

        /// <summary>
        /// Overrides returning false make GetInfo skip the resistance and register lookup for
        /// switches.
        /// </summary>
        public virtual Boolean SupportsRouteEditing()
        {
            return true;
        }

        /// <summary>
        /// Builds a new vector on every read, empty when no route-edit transaction is active.
        /// </summary>
        internal CyVector<string> AllowedSwitchesForEditing
        {
            get
            {
                var toReturn = new CyVector<string>();
                if (m_routeEditTransaction != null)
                {
                    foreach (var sw in m_routeEditTransaction.RoutePossibleSwitches)
                    {
                        toReturn.Add(sw.ADVentName);
                    }
                }
                return toReturn;
            }
        }

        public CyADVentName GetCyAdventName(string adventName)
        {
            // Null when the name is not a vertex of the routing-resource graph.
            var vert = AdvRRGraph.GetVertex<CyAdvRRVertex>(adventName);
            if (vert == null)
            {
                return null;
            }

            return vert.CyAdventName;
        }

        /// <summary>
        /// RoutingResults is updated before the data set is rewritten from DWRData, and the
        /// grouping bracket holds the single write. The change event is raised last, so listeners
        /// see both stores already updated.
        /// </summary>
        public void RipUpRoute(string netName)
        {
            RoutingResults.RipUpRoute(netName);

            DWRMgr.BeginGroupingDataSets();

            DWRData.RipupNet(netName);

            SetDataInDWRMgr(CyResourceDWRKey.AnalogRoutingResults, ((CyDWRDictionary)DWRData).Dict, GetAllInstGuidsToHierNames(), false);

            DWRMgr.EndGroupingDataSets();

            OnModelChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Only RoutingResults changes here: no data-set write and no change event, unlike the
        /// rip-up methods.
        /// </summary>
        public void ReplaceRoute(string netName, CyVector<CyADVentName> newRoute)
        {
            RoutingResults.AddRoute(netName, newRoute);
        }

        public void ReplaceMuxArm(string muxName, int arm, CyVector<CyADVentName> newRoute)
        {
            RoutingResults.ReplaceMuxArm(muxName, arm, newRoute);
        }

        public void RipUpMux(string muxName)
        {
            RoutingResults.RipUpMux(muxName);

            DWRMgr.BeginGroupingDataSets();

            DWRData.RipupMux(ElabInfoDB, muxName);

            SetDataInDWRMgr(CyResourceDWRKey.AnalogRoutingResults, ((CyDWRDictionary)DWRData).Dict, GetAllInstGuidsToHierNames(), false);

            DWRMgr.EndGroupingDataSets();

            OnModelChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Rips up one arm by replacing it with an empty route, then persists and notifies like the
        /// whole-mux version.
        /// </summary>
        public void RipUpMux(CyADVMuxInfo info, int arm)
        {
            RoutingResults.ReplaceMuxArm(info.Name, arm, new CyVector<CyADVentName>());

            DWRMgr.BeginGroupingDataSets();

            DWRData.RipupMux(ElabInfoDB, arm, info);

            SetDataInDWRMgr(CyResourceDWRKey.AnalogRoutingResults, ((CyDWRDictionary)DWRData).Dict, GetAllInstGuidsToHierNames(), false);

            DWRMgr.EndGroupingDataSets();

            OnModelChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Built on first access and cached; the lock ensures concurrent first reads build the
        /// graph once and all see the same instance.
        /// </summary>
        protected CyAdvRRGraph AdvRRGraph
        {
            get
            {
                lock (m_dataLock)
                {
                    if (m_advRRGraph == null)
                    {
                        m_advRRGraph = BuildAdvRRGraph();
                    }
                    return m_advRRGraph;
                }
            }
        }

        public Boolean IsEditing
        {
            get
            {
                return (m_routeEditTransaction != null);
            }
        }

        /// <summary>
        /// Depth-first search from the switch through wires and blocks, never through other
        /// switches. Blocks are not expanded, so the search stops at a block's edge and reports the
        /// first block with an IO box location. If the switch is not in the graph or no pin is
        /// reached, port is -1 and index 0.
        /// </summary>
        private Boolean IsConnectedToPin(string switchAdvName, out int port, out byte index)
        {
            var start = AdvRRGraph.GetVertex<CyAdvRRSwitch>(switchAdvName);
            if (start != null)
            {

                // The visited set is indexed by VertexId and sized from VertexCount, so vertex ids
                // must be below that count.
                var visited = new CyBitSet(AdvRRGraph.VertexCount);
                var stack = new Stack<CyAdvRRVertex>();
                visited[start.VertexId] = true;
                stack.Push(start);

                while (stack.Count > 0)
                {
                    var v = stack.Pop();

                    var blockVertex = v as CyAdvRRBlock;
                    if (blockVertex != null)
                    {
                        var loc = blockVertex.Location as CyPkIOBoxLocation;
                        if (loc != null)
                        {
                            port = loc.RealPortId;
                            index = loc.IoId;
                            return true;
                        }
                    }
                    else
                    {
                        foreach (var n in v.Neighbors)
                        {
                            if (visited[n.VertexId]) continue;
                            if (n is CyAdvRRWire || n is CyAdvRRBlock)
                            {
                                stack.Push(n);
                                visited[n.VertexId] = true;
                            }
                        }
                    }
                }
            }

            port = -1;
            index = 0;
            return false;
        }

        private CyAdvRRVertex GetVertexForPort(CyPort port)
        {
            var adventInitName = default(string);

            // A placed location is tried first; otherwise a component with a carrier is named from
            // the component itself. Null is returned if neither yields a name or the name is not
            // in the graph.
            var loc = GetLocation((string)port.Comp.Name, port.Comp);
            if (loc != null)
            {
                adventInitName = GetAdventName(loc, (string)port.Name);
            }
            else if (port.Comp.Carrier != null)
            {
                adventInitName = GetAdventName(port.Comp, (string)port.Name);
            }

            if (String.IsNullOrEmpty(adventInitName))
            {
                return null;
            }

            return AdvRRGraph.GetVertex<CyAdvRRVertex>(adventInitName);
        }

        /// <summary>
        /// Breadth-first flood that marks every reached vertex as blocked in the given transaction.
        /// Switches are marked but not expanded, so the blockage covers the connected wires and
        /// blocks and stops at the switches around them.
        /// </summary>
        protected void PropogateVertexBlockage(CyAdvRRVertex vertex, CyRouteEditTransaction routeEditTransaction)
        {
            var q = new Queue<CyAdvRRVertex>();
            var visited = new HashSet<CyAdvRRVertex>();

            q.Enqueue(vertex);
            visited.Add(vertex);

            while (q.Count > 0)
            {
                var v = q.Dequeue();
                routeEditTransaction.MarkVertexAsBlocked(v);

                if (v.Type != CyADVentNameType.Switch)
                {
                    foreach (var n in v.Neighbors)
                    {
                        if (visited.Add(n))
                        {
                            q.Enqueue(n);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses to finish preparing a reroute transaction; the base does nothing.
        /// </summary>
        protected virtual void FinishRerouteNetPreparation(CyRouteEditTransaction routeEditTransaction) { }

        /// <summary>
        /// Floods blockage from every verboten block into the current transaction, which must
        /// already be set.
        /// </summary>
        private void _markStayAwakeVerboten()
        {
            foreach (var v in AdvRRGraph.GetAllVertices<CyAdvRRBlock>())
            {
                if (v.IsVerboten)
                {
                    PropogateVertexBlockage(v, m_routeEditTransaction);
                }
            }
        }

        /// <summary>
        /// Blocks every VRef or power block that is not one of the route's endpoints, so a route
        /// may end at such a block but not pass through one.
        /// </summary>
        private void _markVrefsAndPower(IEnumerable<CyAdvRRVertex> endpoints)
        {
            var des = new HashSet<CyAdvRRVertex>(endpoints);
            foreach (var v in AdvRRGraph.GetAllVertices<CyAdvRRBlock>())
            {
                if (v.IsVRefOrPower && (!(des.Contains(v))))
                {
                    PropogateVertexBlockage(v, m_routeEditTransaction);
                }
            }
        }


        /// <summary>
        /// Recursive walk from a vertex. Wires pass on to every neighbour except the wire they came
        /// from, and blocks step through each adjacent wire to the vertices beyond it. Each switch
        /// reached ends that branch. A switch already visited in the transaction is opened when the
        /// delegate returns true for its net and blocked otherwise; an unvisited switch is always
        /// opened.
        /// </summary>
        private void _oneHopRunner(CyAdvRRVertex vertex, CyAdvRRWire fromWire, OneHopRunnerDelegate d)
        {
            switch (vertex.Type)
            {
                case CyADVentNameType.Wire:
                    foreach (var v in vertex.Neighbors)
                    {
                        if (v != fromWire)
                        {
                            _oneHopRunner(v, (vertex as CyAdvRRWire), d);
                        }
                    }
                    break;
                case CyADVentNameType.Switch:
                    if (m_routeEditTransaction.IsVisited(vertex))
                    {
                        var netName = RoutingResults.GetUltraNetName(vertex.ADVentName);
                        var toLock = d(netName);
                        if (toLock)
                        {
                            m_routeEditTransaction.MarkVertexAsOpen(vertex);
                        }
                        else
                        {
                            m_routeEditTransaction.MarkVertexAsBlocked(vertex);
                        }

                    }
                    else
                    {
                        m_routeEditTransaction.MarkVertexAsOpen(vertex);
                    }

                    break;
                case CyADVentNameType.Block:
                    // The foreach casts every neighbour of a block to CyAdvRRWire, so blocks are
                    // expected to connect only to wires.
                    foreach (CyAdvRRWire v in vertex.Neighbors)
                    {
                        if (v != fromWire)
                        {
                            foreach (var v2 in v.Neighbors)
                            {
                                if (v2 != vertex)
                                {
                                    _oneHopRunner(v2, v, d);
                                }
                            }
                        }
                    }

                    break;
            }
        }
        #endregion
    }
}
