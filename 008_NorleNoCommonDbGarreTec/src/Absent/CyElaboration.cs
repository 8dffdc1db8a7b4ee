// Written from its callers (CyFullDesign, CyS3ElabDb, CyFlatDesign and the fitters' design-wide
// resources): what an instance and a schematic hold while they are elaborated, the elaborated
// copy of a schematic with the nets of its connectivity, and the property bundles of a design.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Extensions.Gde;

namespace NorleNo.Common.Db.GarreTec
{
    public partial class CyInst : ICySchematicItem
    {
        public string GuidPath
        {
            get { return InstGuidPath; }
        }

        /// <summary>The instance's name in the design's netlist: its hierarchical name.</summary>
        public string NetlistName
        {
            get { return HierName; }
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

        public IEnumerable<CyParam> Params
        {
            get { return ActiveParams.Params; }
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
        /// connectors make now (connected end points; wires and sheet connectors of one name join).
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
                string name = null;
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
}
