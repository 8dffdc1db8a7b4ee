// Written from its callers (CyFullDesign, CyS3ElabDb, CyFlatDesign and the fitters' design-wide
// resources): what an instance and a schematic hold while they are elaborated, the elaborated
// copy of a schematic with the nets of its connectivity, and the property bundles of a design.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Extensions.Gde;

namespace NorleNo.Common.Db.GarreTec
{
    public partial class CyInst : ICySchematicItem
    {
        public string GuidPath
        {
            get { return InstGuidPath; }
        }

        [CyNonSerializable]
        private CySchematic m_elaboration;

        /// <summary>The elaborated schematic of the instance's component, set when the elaboration goes into it.</summary>
        public void SetElaboration(CySchematic schematic)
        {
            m_elaboration = schematic;
        }

        public CyDocLoc CreateDocLoc()
        {
            return Host == null ? new CyDocLoc() : Host.CreateDocLoc(this);
        }

        /// <summary>The instance's GUID after those of the instances it is inside, outermost first (G1/G2/G3).</summary>
        public string InstGuidPath
        {
            get
            {
                CyInst parent = Host == null ? null : Host.ParentInst;
                return parent == null ? InstGuid : parent.InstGuidPath + "/" + InstGuid;
            }
        }

        /// <summary>The names the instance and those it is inside were given, outermost first.</summary>
        public string[] InstNamePath
        {
            get
            {
                CyInst parent = Host == null ? null : Host.ParentInst;
                var path = new List<string>(parent == null ? new string[0] : parent.InstNamePath);
                path.Add(m_userGivenName.UserGivenName ?? GetUserGivenName());
                return path.ToArray();
            }
        }

        /// <summary>The instance's path as the fitter names it (A:B:C, no backslashes).</summary>
        public string PartialFitterName
        {
            get { return CyRTLUtils.CreatePartialRTLName(InstNamePath); }
        }

        /// <summary>The instance's name in the design's netlist (its path, \A:B:C\).</summary>
        public string NetlistName
        {
            get { return CyRTLUtils.CreateRTLName(InstNamePath); }
        }

        /// <summary>The top schematic of the elaborated design the instance is in.</summary>
        public CySchematic TopElabHost
        {
            get { return Host == null || Host.ParentInst == null ? Host : Host.ParentInst.TopElabHost; }
        }

        /// <summary>The instance's parameter of that name; null when it has none.</summary>
        public CyParam GetParamByName(string paramName)
        {
            return ActiveParams[paramName];
        }

        public CyParamSet Params
        {
            get { return ActiveParams; }
        }

        /// <summary>The instance's tooltip, through its customizer; empty when it is on no schematic.</summary>
        public string ToolTipText
        {
            get { return Host == null ? string.Empty : GetToolTipText(new CyEditorInstBindContext(Host)); }
        }

        /// <summary>Whether the instance is bound to its component's symbol.</summary>
        public CyErr BindStatus
        {
            get { return SharedMaster == null ? new CyErr("The instance '{0}' is not bound to a symbol of '{1}'.", GetUserGivenName(), ComponentName) : CyErr.OK; }
        }

        /// <summary>The value of a parameter of the instance as T; an error when it has no such parameter or it is in error.</summary>
        public CyRsltOrErr<T> GetParamValue<T>(string paramName)
        {
            CyParam param = ActiveParams[paramName];
            if (param == null || param.IsInErrorState || param.ValueAsObject == null)
            {
                return new CyRsltOrErr<T>(new CyErr("The instance '{0}' has no value of the parameter '{1}'.", GetUserGivenName(), paramName));
            }
            object value = param.ValueAsObject;
            return new CyRsltOrErr<T>(value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T)));
        }

        /// <summary>The message for an exception a customizer threw in one of its hooks.</summary>
        public static string GenerateCustomizerExceptionMsg(CyInst inst, Exception ex, string method, bool isError)
        {
            return string.Format("{0}: the customizer of '{1}' ({2}) failed in {3}: {4}", isError ? "Error" : "Warning",
                inst.HierName, inst.ComponentName, method, ex.Message);
        }

        /// <summary>A copy of the instance on the elaborated copy of its schematic (the terminals and parameters are the instance's).</summary>
        internal CyInst CopyForElaboration(CySchematic hostCopy)
        {
            var copy = new CyInst(this);
            copy.SsModel = hostCopy;
            copy.SheetIndex = SheetIndex;
            return copy;
        }
    }

    public partial class CySchematic
    {
        [CyNonSerializable] private bool m_isElabCopy;
        [CyNonSerializable] private List<CyElabNet> m_elabNets;

        /// <summary>
        /// The elaborated copy of the schematic: its instances (copies that the elaboration may
        /// name and link), its terminals, its notices, and the nets its wires, terminals and sheet
        /// connectors make now (connected end points; wires, sheet connectors and schematic terminals of one name join).
        /// </summary>
        public CySchematic CopyForElaboration(out CyErr err)
        {
            err = CyErr.OK;
            var copy = new CySchematic(CompName, Project, FileName) { m_isElabCopy = true };
            copy.m_params = m_params;
            copy.m_terminals = m_terminals;
            foreach (CyInst inst in m_insts)
            {
                copy.m_insts.Add(inst.CopyForElaboration(copy));
            }
            copy.m_elabNets = CreateElabNets();
            copy.NoticeSet.InsertFrom(NoticeSet);
            return copy;
        }

        /// <summary>The nets of the elaborated copy (empty for a design schematic).</summary>
        internal IEnumerable<CyElabNet> ElabNets
        {
            get { return m_elabNets ?? new List<CyElabNet>(); }
        }

        private List<CyElabNet> CreateElabNets()
        {
            // Terminals that moved with their instance meet other end points now.
            foreach (CyInst inst in m_insts)
            {
                foreach (CyInstTerminal term in inst.Terminals)
                {
                    if (term.TermShape != null && ((ICyConnectable)term.TermShape).pvt_ConnNode != null)
                    {
                        AddMergeCandidate(term.TermShape);
                    }
                }
            }
            MakeConnUpToDate();
            var nets = new List<CyElabNet>();
            var byName = new Dictionary<string, CyElabNet>(StringComparer.OrdinalIgnoreCase);
            var seen = new HashSet<ICyConnectable>();
            IEnumerable<CyTerminal> terms = m_terminals.Values.Cast<CyTerminal>().Concat(m_insts.SelectMany(i => i.Terminals).Cast<CyTerminal>());
            foreach (CyTerminal term in terms)
            {
                ICyConnectable start = term.TermShape;
                if (start != null && seen.Contains(start))
                {
                    continue;
                }
                var net = new CyElabNet();
                var node = start == null ? null : start.pvt_ConnNode as CyConnNode;
                IEnumerator<ICyConnectable> members = node == null ? new List<ICyConnectable>().GetEnumerator() : node.GetScrumEnumerator();
                if (node == null)
                {
                    net.Terminals.Add(term);
                }
                // A schematic terminal names its net: wires of its name join it.
                string name = term is CySchematicTerminal ? term.BaseName : null;
                while (members.MoveNext())
                {
                    ICyConnectable conn = members.Current;
                    seen.Add(conn);
                    var termShape = conn as CyTermShape;
                    if (termShape != null && termShape.Terminal != null)
                    {
                        net.Terminals.Add(termShape.Terminal);
                    }
                    var wireShape = conn as CyWireShape;
                    if (wireShape != null && wireShape.Wire != null && wireShape.Wire.SigSeg != null)
                    {
                        net.Signals.Add(wireShape.Wire.SigSeg.Signal);
                    }
                    if (name == null && (conn.IsWire || conn.IsSheetConn) && conn.UserName != null && !string.IsNullOrEmpty(conn.UserName.BaseName))
                    {
                        name = conn.UserName.BaseName;
                    }
                }
                CyElabNet named;
                if (name != null && byName.TryGetValue(name, out named))
                {
                    named.Terminals.AddRange(net.Terminals);
                    named.Signals.AddRange(net.Signals);
                    continue;
                }
                net.Name = name;
                nets.Add(net);
                if (name != null)
                {
                    byName[name] = net;
                }
            }
            return nets;
        }
    }

    /// <summary>A net of an elaborated schematic: the terminals it joins, its name (of a wire or sheet connector) and the signals of its named wires.</summary>
    internal class CyElabNet
    {
        public string Name;
        public readonly List<CyTerminal> Terminals = new List<CyTerminal>();
        public readonly List<CySignal> Signals = new List<CySignal>();
    }

    public partial class CyElabSchMgr
    {
        /// <summary>
        /// The elaborated copy of the schematic that implements inst: the copy open in an editor,
        /// else the file; its instances are named after the path (A_B_C).
        /// </summary>
        public CySchematic GetSchematic(NorleNo.Common.ProjMgmt.Model.LanlaToProjectPSoCExe topPrj, string fileName, CyInst inst,
            List<string> instNamePath, out CyErr err)
        {
            err = CyErr.OK;
            CySchematic source;
            if (fileName == null || !m_schematics.TryGetValue(fileName, out source))
            {
                GarreTecFactory factory = GarreTecFactory.GetAppPlugin();
                CyRsltOrErr<CySchematic> loaded = factory == null || fileName == null ?
                    new CyRsltOrErr<CySchematic>(new CyErr("Unable to load the schematic '{0}'.", fileName)) :
                    factory.SchematicFactory.AcquireSharedModel(fileName);
                if (loaded.IsNotOk)
                {
                    err = loaded.Error;
                    return null;
                }
                source = loaded.Value;
                if (source.Project == null)
                {
                    source.Project = topPrj;
                    source.BindToProject();
                }
            }
            CySchematic copy = source.CopyForElaboration(out err);
            foreach (CyInst child in copy.Insts)
            {
                child.pvt_JamNameForElab(new List<string>(instNamePath) { child.GetUserGivenName() });
            }
            return copy;
        }
    }

    /// <summary>A property bundle an instance of the design provides, with the instance it comes from.</summary>
    public class CyPropertyBundle
    {
        private readonly CyPropertyBundleData m_data;

        public CyPropertyBundle(string instHierName, string componentName, string instGuidPath, CyPropertyBundleData data)
        {
            InstHierName = instHierName;
            ComponentName = componentName;
            InstGuidPath = instGuidPath;
            m_data = data;
        }

        public string InstHierName { get; private set; }
        public string ComponentName { get; private set; }
        public string InstGuidPath { get; private set; }

        /// <summary>The bundle's value of that name as T; the default when the bundle has none.</summary>
        public T GetProperty<T>(string name)
        {
            object value;
            if (!m_data.Values.TryGetValue(name, out value) || value == null)
            {
                return default(T);
            }
            return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
        }
    }

    /// <summary>
    /// The elaborator's results: each project's top design elaborated and flattened, made when
    /// asked for and made again when something of the project changed; its clients are run with
    /// each new result.
    /// </summary>
    public partial class CyBGElaborator
    {
        public delegate void CyNotifyWhenElabResultsReady(IEnumerable<CyElabInfo> elabInfo);

        private readonly CyElabState m_state = new CyElabState();
        private readonly CyStsMsgMgr m_msgMgr;
        private readonly ICyDcDevice m_device;
        private readonly List<CyNotifyWhenElabResultsReady> m_whenReady = new List<CyNotifyWhenElabResultsReady>();
        private int m_changes;
        private volatile bool m_elaborating;

        public CyBGElaborator()
        {
        }

        /// <summary>An elaborator of its own: its messages go to msgMgr, its components are resolved for the device.</summary>
        public CyBGElaborator(CyStsMsgMgr msgMgr, ICyDcDevice device)
        {
            m_msgMgr = msgMgr;
            m_device = device;
        }

        /// <summary>The project's top design elaborated and flattened; null (and the error) when it has none or it fails.</summary>
        public CyFullDesign DoFullElaboration(LanlaToProjectPSoCExe prj, bool doChecks, ref CyErr err)
        {
            return DoFullElaboration(prj, prj.GetBestFitFileForTopComponent(CyComponentRepTypeEnum.SCHEMATIC), doChecks, out err);
        }

        /// <summary>The design of the schematic file (open in an editor, or read) elaborated and flattened for the project.</summary>
        public CyFullDesign DoFullElaboration(LanlaToProjectPSoCExe prj, string topFile, bool doChecks, out CyErr err)
        {
            CySchematic root = ElabSchMgr.GetSchematic(prj, topFile, null, new List<string>(), out err);
            if (root == null)
            {
                return null;
            }
            var design = new CyFullDesign(m_msgMgr);
            IEnumerable<CyStsMsgNoticeSet> sets;
            err = design.Elaborate(m_device, root, out sets, this, ElabSchMgr, doChecks);
            if (err.IsNotOk)
            {
                return null;
            }
            design.Flatten();
            // A build's elaborator (one given its own messages) runs the check phase's design rule checks.
            if (doChecks && m_msgMgr != null && (err = CheckDRCs(design)).IsNotOk)
            {
                return null;
            }
            return design;
        }

        /// <summary>
        /// The design rule checks of each enabled instance's customizer, shown on the elaborator's messages
        /// ("instance: message"); the first error is the error.
        /// </summary>
        private CyErr CheckDRCs(CyFullDesign design)
        {
            CyErr err = CyErr.OK;
            CyElabInstBindContext bindContext = design.CreateInstBindContext();
            foreach (CyInst inst in design.FindAllElabInsts().Where(i => !CyInst.ShouldRenderDisabled(i)))
            {
                IEnumerable<CyDRCInfo_v1> drcs;
                try
                {
                    drcs = inst.GetDRCs(bindContext);
                }
                catch (Exception e)
                {
                    sdb.CustomizerBug(m_msgMgr, inst.GetUserGivenName(), "GetDRCs", e.Message);
                    err = err.IsOk ? new CyErr(e) : err;
                    continue;
                }
                foreach (CyDRCInfo_v1 drc in drcs)
                {
                    bool error = drc.Type == CyDRCInfo_v1.CyDRCType_v1.Error;
                    sdb.InstDRC(m_msgMgr, inst.GetUserGivenName(), drc.Message, error ? CyStsMsgType.ERROR
                        : drc.Type == CyDRCInfo_v1.CyDRCType_v1.Warning ? CyStsMsgType.WARNING : CyStsMsgType.INFORMATION);
                    if (error && err.IsOk)
                    {
                        err = new CyErr("{0}: {1}", inst.GetUserGivenName(), drc.Message);
                    }
                }
            }
            return err;
        }

        /// <summary>The last result of the project (made now when there is none).</summary>
        public CyElabInfo GetElabResultsForProject(LanlaToProjectPSoCExe prj)
        {
            lock (m_state)
            {
                CyElabInfo info = m_state.ElabResults.FirstOrDefault(i => ReferenceEquals(i.Project, prj));
                if (info == null && prj != null)
                {
                    CyErr err = CyErr.OK;
                    CyFullDesign design = DoFullElaboration(prj, true, ref err);
                    info = new CyElabInfo(prj, design, design == null ? null : design.ElabRoot.FileName, err, false);
                    m_state.ElabResults.Add(info);
                }
                return info;
            }
        }

        /// <summary>Something of the project changed: it is elaborated again, and the clients and those waiting are given the result.</summary>
        public void SomethingChanged(LanlaToProjectPSoCExe prj)
        {
            CyElabInfo info;
            List<ICyBGElabClient> clients;
            List<CyNotifyWhenElabResultsReady> waiting;
            lock (m_state)
            {
                m_changes++;
                m_state.ElabResults.RemoveAll(i => ReferenceEquals(i.Project, prj));
                m_elaborating = true;
                try
                {
                    info = GetElabResultsForProject(prj);
                }
                finally
                {
                    m_elaborating = false;
                }
                clients = new List<ICyBGElabClient>(m_state.Clients);
                waiting = new List<CyNotifyWhenElabResultsReady>(m_whenReady);
                m_whenReady.Clear();
            }
            foreach (ICyBGElabClient client in clients)
            {
                client.Run(info);
            }
            foreach (CyNotifyWhenElabResultsReady callback in waiting)
            {
                callback(new[] { info });
            }
        }

        /// <summary>The client is run with each new result; false: no result it waits for is being made (they are made when asked for).</summary>
        public bool AddClient(ICyBGElabClient client)
        {
            lock (m_state)
            {
                m_state.Clients.Add(client);
            }
            return false;
        }

        public void RemoveClient(ICyBGElabClient client)
        {
            lock (m_state)
            {
                m_state.Clients.Remove(client);
            }
        }

        /// <summary>
        /// The callback gets the results once: at once when there are some (none yet: the open workspace's projects are
        /// elaborated now, as the background elaboration does), else with the next.
        /// </summary>
        public void NotifyWhenElabResultsReady(CyNotifyWhenElabResultsReady callback)
        {
            List<CyElabInfo> results;
            lock (m_state)
            {
                results = new List<CyElabInfo>(m_state.ElabResults);
            }
            LanlaToWrkspc wrkspc = results.Count == 0 ? CallaLio.GetAppPlugin().CurrentWrkspc : null;
            if (wrkspc != null)
            {
                results.AddRange(wrkspc.AllProjects.OfType<LanlaToProjectPSoCExe>().Select(GetElabResultsForProject));
            }
            if (results.Count == 0)
            {
                lock (m_state)
                {
                    m_whenReady.Add(callback);
                }
                return;
            }
            callback(results);
        }

        /// <summary>A token of the changes so far, for WaitForUpdate.</summary>
        public object AcquireUpdateToken()
        {
            lock (m_state)
            {
                return m_changes;
            }
        }

        /// <summary>Whether the results are still being made (a change is elaborated when it is told).</summary>
        public bool WaitForUpdate(object token, int timeOutInMs)
        {
            return m_elaborating;
        }

        /// <summary>The components of the design's instances, at every level.</summary>
        public static ISet<CyCompName> GetInstCompNamesInDesign(CyFullDesign design)
        {
            var names = new HashSet<CyCompName>();
            if (design != null)
            {
                foreach (CyInst inst in design.FindAllElabInsts())
                {
                    if (!names.Any(n => n.CompareTo(new CyCompName(inst.ComponentName)) == 0))
                    {
                        names.Add(new CyCompName(inst.ComponentName));
                    }
                }
            }
            return names;
        }
    }
}
