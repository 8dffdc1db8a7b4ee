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

    /// <summary>The loader of a model read as it is: nothing to fix up.</summary>
    public class CyNormalSsModelLoader : ICySsModelLoader
    {
        public CyNormalSsModelLoader(string canonicalFileName)
        {
            CanonicalFileName = canonicalFileName;
        }

        public string CanonicalFileName { get; private set; }

        public CyErr PerformFixup(CySsModel item)
        {
            return CyErr.OK;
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
