// Written from its callers (the model caches of CyFileSystemCache.cs, GarreTecFactory, 055's
// description-file and parameter jobs): a model read from a stream or cloned, its description
// files, and the caches the factory adds to its three.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public abstract partial class CySsModel
    {
        /// <summary>The model the stream holds (stored by Save), for the file, fixed up by the loader.</summary>
        public static CySsModel LoadFromStream(ICySsModelLoader fixer, MemoryStream ms, string canonicalFileName, out CyErr err)
        {
            CySsModel model;
            try
            {
                model = CyArchiver.CreateAndDeserialize(ms) as CySsModel;
            }
            catch (Exception e)
            {
                err = new CyErr("Unable to load '{0}': {1}", canonicalFileName, e.Message);
                return null;
            }
            if (model == null)
            {
                err = new CyErr("The file '{0}' holds no model.", canonicalFileName);
                return null;
            }
            model.pvt_SetFileName(canonicalFileName);
            err = fixer == null ? CyErr.OK : fixer.PerformFixup(model);
            return model;
        }

        /// <summary>A copy of the model, for the file, fixed up by the loader.</summary>
        public static CySsModel LoadUsingCloning(ICySsModelLoader fixer, CySsModel source, object context, string canonicalFileName, out CyErr err)
        {
            CySsModel model = (CySsModel)CyArchiver.DeepClone(source);
            model.pvt_SetFileName(canonicalFileName);
            err = fixer == null ? CyErr.OK : fixer.PerformFixup(model);
            return model;
        }

        /// <summary>The header of the model the stream holds.</summary>
        public static CySsModelHeader LoadHeaderFromStream(MemoryStream ms, string canonicalFileName, out CyErr err)
        {
            CySsModel model = LoadFromStream(null, ms, canonicalFileName, out err);
            return model == null ? null : model.CreateHeader();
        }

        /// <summary>Whether an instance of the model is of the component.</summary>
        public virtual bool IsUsingComponent(string compName)
        {
            CySchematic sch = this as CySchematic;
            return sch != null && sch.Insts.Any(i => string.Equals(i.ComponentName, compName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Whether the model writes description files.</summary>
        public virtual bool SupportsDescriptionFiles
        {
            get { return true; }
        }

        /// <summary>
        /// Writes the model's description files beside the path: path.cyvis, the visual one (each
        /// shape's description), and path.cysem, the semantic one (the component and, for a
        /// schematic, its instances).
        /// </summary>
        public void GenerateDescriptionFiles(string path)
        {
            var settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(CyBasic.CreateDescFilePath(path, ".cyvis"), settings))
            {
                writer.WriteStartElement("Visual");
                writer.WriteAttributeString("component", CompName ?? string.Empty);
                var ss = new CyShapeShifter();
                GatherShapes(ss);
                foreach (var shape in ss.Shapes)
                {
                    if (shape.Value != null)
                    {
                        shape.Value.WriteDescription(writer);
                    }
                }
                writer.WriteEndElement();
            }
            using (XmlWriter writer = XmlWriter.Create(CyBasic.CreateDescFilePath(path, ".cysem"), settings))
            {
                writer.WriteStartElement("Semantic");
                writer.WriteAttributeString("component", CompName ?? string.Empty);
                CySchematic sch = this as CySchematic;
                if (sch != null)
                {
                    foreach (CyInst inst in sch.Insts)
                    {
                        writer.WriteStartElement("Instance");
                        writer.WriteAttributeString("name", inst.GetUserGivenName());
                        writer.WriteAttributeString("component", inst.ComponentName);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
        }
    }

    public partial class CySchematic
    {
        /// <summary>A schematic read from a file is joined to the open project that holds it, and its instances to their components' symbols.</summary>
        public override CyErr PostDeserializeFixup_DoWork(string path, CyInstBindContext bindContext, CyParamSet schDocParams)
        {
            BindToProject();
            return base.PostDeserializeFixup_DoWork(path, bindContext, schDocParams);
        }
    }

    public partial class CySheet
    {
        /// <summary>The sheet's place among its model's sheets.</summary>
        public int SheetIndex
        {
            get { return SheetMgr == null ? 0 : SheetMgr.Sheets.ToList().IndexOf(this); }
        }
    }

    /// <summary>The cache of sheet templates (.cysheet).</summary>
    public class CySheetTemplateCache : CyFileSystemCache<CySheetTemplate, CySsModelHeader>
    {
        protected override bool RequiresRfrMgrBasedFlush
        {
            get { return true; }
        }
    }

    /// <summary>The cache of UDB documents (.calrolia), as models.</summary>
    public class CyUdbModelCache : CyFileSystemCache<CySsModel, CySsModelHeader>
    {
        protected override bool RequiresRfrMgrBasedFlush
        {
            get { return true; }
        }
    }

    public partial class GarreTecFactory
    {
        [ThreadStatic] private static CySheetTemplateCache m_sheetFactory;
        [ThreadStatic] private static CyUdbModelCache m_udbFactory;

        public CySheetTemplateCache SchematicSheetFactory
        {
            get { return m_sheetFactory ?? (m_sheetFactory = new CySheetTemplateCache()); }
        }

        public CyUdbModelCache UdbFactory
        {
            get { return m_udbFactory ?? (m_udbFactory = new CyUdbModelCache()); }
        }
    }
}

namespace NorleNo.Common.Db.GarreTec
{
    public partial class CyInst
    {
        /// <summary>
        /// The schematic that implements the instance's component, when the project holds one: the
        /// component's folder beside the host's (ComponentName/ComponentName.cysch); null otherwise.
        /// </summary>
        public CySchematic ChildSchematic
        {
            get
            {
                if (m_elaboration != null || (Host != null && Host.IsElaborated))
                {
                    return m_elaboration;
                }
                string hostFile = Host == null ? null : Host.FileName;
                if (string.IsNullOrEmpty(hostFile) || GarreTecFactory.GetAppPlugin() == null)
                {
                    return null;
                }
                string file = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(hostFile)), ComponentName, ComponentName + ".cysch");
                if (!File.Exists(file) || string.Equals(Path.GetFullPath(file), Path.GetFullPath(hostFile), StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                CyRsltOrErr<CySchematic> child = GarreTecFactory.GetAppPlugin().SchematicFactory.AcquireSharedModel(file);
                return child.IsOk ? child.Value : null;
            }
        }
    }
}

namespace NorleNo.Common.Db.GarreTec
{
    public partial class CyInst
    {
        /// <summary>Whether the instance is of a design-wide component (placed by the design-wide resources, not drawn).</summary>
        public bool IsDesignWideComp { get; set; }

        /// <summary>Sets one parameter's expression; it is evaluated when the edits are completed.</summary>
        public CyErr SetParamExpr(string paramName, string expr)
        {
            if (!ContainsParam(paramName))
            {
                return new CyErr("The instance '{0}' has no parameter '{1}'.", GetUserGivenName(), paramName);
            }
            m_activeParams[paramName].Expression = expr;
            return CyErr.OK;
        }

        /// <summary>
        /// After the parameters were edited: they are evaluated on the instance's schematic (its
        /// symbol's validators and its component's ValidateParams); with validate, the first error of a parameter.
        /// </summary>
        public CyErr pvt_CompletedParamEdits(bool validate)
        {
            if (Host != null && Host.BindToProject() != null)
            {
                EvaluateParams(m_activeParams, BindContext ?? new CyEditorInstBindContext(Host));
            }
            pvt_CompletedParamEdits();
            CyParam bad = validate ? m_activeParams.Params.FirstOrDefault(p => p.IsInErrorState) : null;
            return bad == null ? CyErr.OK : new CyErr("{0}: {1}", bad.CanonicalName, string.Join("; ", bad.Errors));
        }

        /// <summary>Whether the instance has a parameter of that name.</summary>
        public bool ContainsParam(string paramName)
        {
            return m_activeParams[paramName] != null;
        }

        /// <summary>The instance becomes one of the component of that name (another version of it).</summary>
        public void pvt_SetComponentName(string componentName)
        {
            m_componentName = componentName;
            m_sharedMaster = null;
            if (Host != null)
            {
                Host.SetIsModified(this);
            }
        }
    }

    /// <summary>The project manager's component update over the projects' schematics.</summary>
    public static class CyComponentUpdate
    {
        /// <summary>
        /// For each instance on the projects' schematics, asks choose which version it becomes
        /// (among the versions of its component the project holds as components, and its own) and
        /// moves it there; the schematics changed are saved. Returns what was updated.
        /// </summary>
        public static string PerformComponentUpdate(this NorleNo.Common.ProjMgmt.Model.CallaLio mgr, List<NorleNo.Common.ProjMgmt.Model.LanlaToProject> projects,
            Func<NorleNo.Common.ProjMgmt.Model.ICyComponentManager, List<NorleNo.Common.ProjMgmt.Model.CyCompName>, CyInst, NorleNo.Common.ProjMgmt.Model.CyCompName> choose)
        {
            var report = new System.Text.StringBuilder();
            int count = 0;
            foreach (var project in projects)
            {
                var compMgr = project as NorleNo.Common.ProjMgmt.Model.ICyComponentManager;
                if (compMgr == null || GarreTecFactory.GetAppPlugin() == null)
                {
                    continue;
                }
                var comps = project.AllItems<NorleNo.Common.ProjMgmt.Model.LanlaToComponent>(SearchOption.AllDirectories, false)
                    .Select(c => new NorleNo.Common.ProjMgmt.Model.CyCompName(c.DisplayName)).ToList();
                foreach (var file in project.AllItems<NorleNo.Common.ProjMgmt.Model.LanlaToFile>(SearchOption.AllDirectories, false)
                    .Where(f => string.Equals(Path.GetExtension(f.VirtualName), ".cysch", StringComparison.OrdinalIgnoreCase)))
                {
                    CyRsltOrErr<CySchematic> sch = GarreTecFactory.GetAppPlugin().SchematicFactory.AcquireSharedModel(file.VirtualName);
                    if (sch.IsNotOk)
                    {
                        continue;
                    }
                    bool changed = false;
                    foreach (CyInst inst in sch.Value.Insts.ToList())
                    {
                        var current = new NorleNo.Common.ProjMgmt.Model.CyCompName(inst.ComponentName);
                        var available = comps.Where(c => string.Equals(c.BaseName, current.BaseName, StringComparison.OrdinalIgnoreCase)).ToList();
                        if (!available.Any(c => c.CompareTo(current) == 0))
                        {
                            available.Add(current);
                        }
                        NorleNo.Common.ProjMgmt.Model.CyCompName target = choose(compMgr, available, inst);
                        if (target != null && target.CompareTo(current) != 0)
                        {
                            report.AppendFormat("{0}: {1} updated from {2} to {3}", project.DisplayName, inst.GetUserGivenName(), current, target).AppendLine();
                            inst.pvt_SetComponentName(target.Name);
                            changed = true;
                            count++;
                        }
                    }
                    CyErr err;
                    if (changed && !sch.Value.Save(file.VirtualName, true, out err))
                    {
                        report.AppendLine(err.Message);
                    }
                }
            }
            report.AppendFormat("{0} instance(s) updated.", count);
            return report.ToString();
        }
    }
}
