// Written from its callers (022's analog device editor and models): the instances of an
// elaborated design by name, as the fitter records them, to read the RTL names of its results
// (\Inst_1:Sub_2:cell\) back as the instances they come from.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public class CyElabInfoDB
    {
        private readonly CyElabInfoNode m_root = new CyElabInfoNode(string.Empty, string.Empty, string.Empty);
        private readonly CyFullDesign m_design;

        /// <summary>The tree of the design's instances (name, component, GUID path).</summary>
        public CyElabInfoDB(CyFullDesign design)
        {
            m_design = design;
            if (design != null && design.ElabRoot != null)
            {
                Add(m_root, design.ElabRoot);
            }
        }

        private static void Add(CyElabInfoNode node, CySchematic sch)
        {
            foreach (CyInst inst in sch.Insts)
            {
                // An elaborated instance is named after its path: its own name follows its parent's.
                string hierName = inst.HierName;
                CyInst parent = sch.ParentInst;
                string name = parent == null || !hierName.StartsWith(parent.HierName + "_") ? hierName : hierName.Substring(parent.HierName.Length + 1);
                var sub = new CyElabInfoNode(name, inst.ComponentName, inst.InstGuidPath);
                node.SubInstances[name] = sub;
                if (inst.ChildSchematic != null)
                {
                    Add(sub, inst.ChildSchematic);
                }
            }
        }

        /// <summary>
        /// The design's analog blocks: its elaborated instances with no schematic below them and an
        /// analog terminal (the analog IO boxes among them); none without the design.
        /// </summary>
        public List<CyInst> GetAnalogFFBs()
        {
            var result = new List<CyInst>();
            if (m_design != null)
            {
                foreach (CyInst inst in m_design.FindAllElabInsts())
                {
                    if (inst.ChildSchematic == null && inst.Terminals.Any(t => t.TermType == CyTermType.ANALOG))
                    {
                        result.Add(inst);
                    }
                }
            }
            return result;
        }

        /// <summary>Whether the records the tree was read from were unreadable.</summary>
        public bool IsCorrupt { get; private set; }

        /// <summary>One instance on the path of an RTL name.</summary>
        public class CyElabPathInfo
        {
            internal CyElabPathInfo(CyElabInfoNode node, IEnumerable<string> instPath, string rtlNameSuffix)
            {
                BlockName = node.BlockName;
                InstGuidPath = node.GuidPath;
                InstPath = instPath;
                RtlNameSuffix = rtlNameSuffix;
                DisplayString = node.InstName;
            }

            public string BlockName { get; private set; }
            public string InstGuidPath { get; private set; }
            /// <summary>The names of the instances down to this one, outermost first.</summary>
            public IEnumerable<string> InstPath { get; private set; }
            /// <summary>What the RTL name holds past the instances (the cell inside the last one).</summary>
            public string RtlNameSuffix { get; private set; }
            public string DisplayString { get; private set; }
        }

        public List<CyElabPathInfo> CreateElabPathInfo(string rtlName)
        {
            int index;
            return CreateElabPathInfo(rtlName, false, out index);
        }

        /// <summary>
        /// The instances on the path of the RTL name, outermost first. With parseIndex, a last
        /// part Name(n) or Name[n] gives n (else -1).
        /// </summary>
        public List<CyElabPathInfo> CreateElabPathInfo(string rtlName, bool parseIndex, out int index)
        {
            index = -1;
            var result = new List<CyElabPathInfo>();
            string[] parts = CyRTLUtils.SplitRTLName(rtlName ?? string.Empty);
            if (parseIndex && parts.Length > 0)
            {
                string last = parts[parts.Length - 1];
                int open = last.LastIndexOfAny(new[] { '(', '[' });
                int value;
                if (open > 0 && last.Length > open + 2 && int.TryParse(last.Substring(open + 1, last.Length - open - 2), out value))
                {
                    index = value;
                    parts[parts.Length - 1] = last.Substring(0, open);
                }
            }
            CyElabInfoNode node = m_root;
            var path = new List<string>();
            for (int i = 0; i < parts.Length; i++)
            {
                CyElabInfoNode sub;
                if (!node.SubInstances.TryGetValue(parts[i], out sub))
                {
                    break;
                }
                node = sub;
                path.Add(parts[i]);
                var rest = new string[parts.Length - i - 1];
                Array.Copy(parts, i + 1, rest, 0, rest.Length);
                result.Add(new CyElabPathInfo(node, path.ToArray(), CyRTLUtils.CreatePartialRTLName(rest)));
            }
            return result;
        }

        /// <summary>The RTL name of the instance of that GUID path (its path's names joined with ':'); null when unknown.</summary>
        public string GetPartialRtlName(string instGuidPath)
        {
            var path = new List<string>();
            return Find(m_root, instGuidPath, path) ? CyRTLUtils.CreatePartialRTLName(path.ToArray()) : null;
        }

        private static bool Find(CyElabInfoNode node, string guidPath, List<string> path)
        {
            foreach (CyElabInfoNode sub in node.SubInstances.Values)
            {
                path.Add(sub.InstName);
                if (sub.GuidPath == guidPath || Find(sub, guidPath, path))
                {
                    return true;
                }
                path.RemoveAt(path.Count - 1);
            }
            return false;
        }

        /// <summary>The instance of the design at that path (its instances' names, outermost first), and its name as shown; null when none.</summary>
        public static ICySchematicItem FindSchematicItem(CyFullDesign design, IEnumerable<string> instNames, out string translatedName)
        {
            translatedName = null;
            string instPath = string.Join("_", instNames);
            if (design == null)
            {
                return null;
            }
            foreach (CyInst inst in design.FindAllElabInsts())
            {
                if (string.Equals(inst.HierName, instPath, StringComparison.OrdinalIgnoreCase))
                {
                    translatedName = inst.HierName;
                    return inst as ICySchematicItem;
                }
            }
            return null;
        }
    }
}
