// Written from its callers (027's parcel maker): example project descriptions, a component's
// files by representation, a component exported as an archive (.cycomp) with its manifest, and
// the project factory's shared projects released.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;

namespace NorleNo.Common.ProjMgmt.Model
{
    /// <summary>
    /// An item described by an XML file whose root's child elements name its properties
    /// (&lt;PrjName&gt;Blink&lt;/PrjName&gt;); a list property takes one child element per entry.
    /// </summary>
    public class CyExamplePrjItem
    {
        /// <summary>The file the item was read from.</summary>
        public string XmlFile { get; private set; }

        /// <summary>Reads the item from its XML file; the catalog names the device containers it may list.</summary>
        public static T CreateFromXmlFile<T>(string xmlFile, ICyDcCatalog catalog) where T : CyExamplePrjItem, new()
        {
            XElement root = XDocument.Load(xmlFile).Root;
            var item = new T { XmlFile = Path.GetFullPath(xmlFile) };
            foreach (XElement e in root.Elements())
            {
                PropertyInfo prop = typeof(T).GetProperty(e.Name.LocalName);
                if (prop == null || !prop.CanWrite)
                {
                    continue;
                }
                if (prop.PropertyType == typeof(List<string>))
                {
                    prop.SetValue(item, e.Elements().Select(c => c.Value.Trim()).ToList());
                }
                else
                {
                    prop.SetValue(item, e.Value.Trim());
                }
            }
            item.Loaded(catalog);
            return item;
        }

        protected virtual void Loaded(ICyDcCatalog catalog) { }
    }

    /// <summary>An example project: its workspace and project, version, start document (its datasheet) and devices.</summary>
    public class CyExampleProject : CyExamplePrjItem
    {
        /// <summary>The workspace file's name (Blink.cywrk); empty when the project stands alone.</summary>
        public string WrkspcName { get; set; }
        public string PrjName { get; set; }
        public string ExamplePrjVersion { get; set; }
        /// <summary>The file name of the document the example opens with.</summary>
        public string PrjStartDoc { get; set; }
        /// <summary>The least tool version the example needs; null for the running one.</summary>
        public string MinToolVersion { get; set; }
        public string PrjDescription { get; set; }
        /// <summary>The project file, relative to the example's XML file.</summary>
        public string PrjFile { get; set; }
        /// <summary>The families or series the example is made for.</summary>
        public List<string> PrjPrimaryContainers { get; set; } = new List<string>();

        /// <summary>The project file's full path.</summary>
        public string ProjectCanonicalName
        {
            get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(XmlFile), PrjFile ?? string.Empty)); }
        }

        /// <summary>A family or series the catalog does not know is kept under the name given.</summary>
        protected override void Loaded(ICyDcCatalog catalog)
        {
            PrjPrimaryContainers = PrjPrimaryContainers.Select(name =>
            {
                ICyDcMarketingFamily family = catalog == null ? null : catalog.GetMarketingFamily(name);
                return family == null ? name : family.Name;
            }).ToList();
        }
    }

    public static class LanlaToComponentManagerItems
    {
        /// <summary>The items of the component manager's project, at every depth.</summary>
        public static IEnumerator<LanlaToItem> GetEnumerator(this ICyComponentManager mgr)
        {
            return mgr.AllItems<LanlaToItem>(SearchOption.AllDirectories, true).GetEnumerator();
        }

        /// <summary>The project's item of type T whose path is that one (any case); null when none.</summary>
        public static T FindItemByCanonicalName<T>(this ICyComponentManager mgr, CySysPath path, bool includeGenerated) where T : LanlaToItem
        {
            string full = Path.GetFullPath(path.ToString()).TrimEnd(Path.DirectorySeparatorChar);
            return mgr.AllItems<T>(SearchOption.AllDirectories, includeGenerated)
                .FirstOrDefault(i => i.CanonicalName != null && string.Equals(Path.GetFullPath(i.CanonicalName).TrimEnd(Path.DirectorySeparatorChar), full, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Whether a component may be placed on the device: no device here limits its components to a list.</summary>
        public static bool IsLegalComponentForPart(this ICyDcDevice device, CyCompName compName, bool isAnnotation)
        {
            return true;
        }
    }

    public partial class CyCompName
    {
        /// <summary>Whether the name is a component's: a base name of letters, digits and underscores, then _vMAJOR[_MINOR].</summary>
        public static bool IsValidName(string name)
        {
            return name != null && s_versioned.IsMatch(name) && System.Text.RegularExpressions.Regex.IsMatch(new CyCompName(name).BaseName, @"^[A-Za-z][A-Za-z0-9_]*$");
        }
    }

    public partial class LanlaToPrjFactory
    {
        /// <summary>Forgets the shared project of that file, so the next request reads it again.</summary>
        public void ReleaseProjectInstance(string path)
        {
            m_projects.Remove(Path.GetFullPath(path));
        }
    }

    public partial class CallaLio
    {
        /// <summary>The version a text file holds (such as a component's .cypatch: 1.0.2).</summary>
        public static CyRsltOrErr<CyVersion> GetVersionFromTextFile(string file)
        {
            try
            {
                string text = File.ReadAllText(file).Trim();
                CyVersion version = CyVersion.Create(text);
                return version == null
                    ? new CyRsltOrErr<CyVersion>(new CyErr("'{0}' holds no version: '{1}'.", file, text))
                    : new CyRsltOrErr<CyVersion>(version);
            }
            catch (Exception e)
            {
                return new CyRsltOrErr<CyVersion>(new CyErr(e, "Unable to read '{0}': {1}", file, e.Message));
            }
        }

        /// <summary>
        /// Archives the component's folder (as its top folder) into file, with a manifest (name.manifest)
        /// giving each file's persistent path: ${CyRoot}/... for a component within the install folder,
        /// else relative to the component's folder. An existing file is replaced only when overwrite.
        /// </summary>
        public CyErr ExportComponent(LanlaToComponent component, string file, bool overwrite)
        {
            try
            {
                if (File.Exists(file) && !overwrite)
                {
                    return new CyErr("'{0}' already exists.", file);
                }
                string dir = Path.GetFullPath(component.CanonicalName).TrimEnd(Path.DirectorySeparatorChar);
                string name = Path.GetFileName(dir);
                string install = CyApp.GetCurrentApp() == null ? null : Path.GetFullPath(CyApp.GetCurrentApp().InstallLocation).TrimEnd(Path.DirectorySeparatorChar);
                bool inInstall = install != null && dir.StartsWith(install + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
                var manifest = new XElement("manifest", new XAttribute("component", name));
                using (var zip = new ZipOutputStream(File.Create(file)))
                {
                    foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        string rel = NorleNo.Common.ProjMgmt.Common.LanlaToArchivingCommon.GetRelativePath(dir, f).Replace(Path.DirectorySeparatorChar, '/');
                        manifest.Add(new XElement("file", new XAttribute("name", name + "/" + rel),
                            new XAttribute("persistent", inInstall ? "${CyRoot}/" + NorleNo.Common.ProjMgmt.Common.LanlaToArchivingCommon.GetRelativePath(install, f).Replace(Path.DirectorySeparatorChar, '/') : rel)));
                        zip.PutNextEntry(new ZipEntry(name + "/" + rel));
                        byte[] bytes = File.ReadAllBytes(f);
                        zip.Write(bytes, 0, bytes.Length);
                    }
                    zip.PutNextEntry(new ZipEntry(name + ".manifest"));
                    byte[] text = System.Text.Encoding.UTF8.GetBytes(manifest.ToString());
                    zip.Write(text, 0, text.Length);
                }
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to export '{0}': {1}", component.CanonicalName, e.Message);
            }
        }
    }
}

namespace NorleNo.Common.ProjMgmt.Library
{
    /// <summary>A component's representations, as the parcel maker, fitter and DMA wizard name them.</summary>
    public enum CyComponentRepTypeEnums
    {
        Schematic,
        Symbol,
        Sym = Symbol,
        Datasheet,
        Udb,
        BlackBox,
        PSOC3_DMA,
    }

    public partial class CyComponentMaster
    {
        /// <summary>The name the component is stored under (its folder's).</summary>
        public string StorageName
        {
            get { return Name; }
        }

        /// <summary>The folder of the component's files (its definition's: the library's folder for an installed one).</summary>
        public string ComponentDir
        {
            get { return Path.GetDirectoryName(GetFileName(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum.SYMBOL)); }
        }

        /// <summary>Whether the component has a file of that kind.</summary>
        public bool HasRepresentation(CyComponentRepTypeEnums type)
        {
            return GetFileName(type) != null;
        }

        /// <summary>The component's file of that kind; its datasheet is the PDF of its name beside its definition. Null when it has none.</summary>
        public string GetFileName(CyComponentRepTypeEnums type)
        {
            switch (type)
            {
                case CyComponentRepTypeEnums.Schematic:
                    return GetFileName(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum.SCHEMATIC);
                case CyComponentRepTypeEnums.Symbol:
                    return GetFileName(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum.SYMBOL);
                case CyComponentRepTypeEnums.Datasheet:
                    string definition = GetFileName(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum.SYMBOL);
                    string pdf = definition == null ? null : Path.ChangeExtension(definition, ".pdf");
                    return pdf != null && File.Exists(pdf) ? pdf : null;
                default:
                    return null;
            }
        }

        /// <summary>How many files of that kind the component has: for datasheets, the PDFs beside its definition.</summary>
        public int GetAltFileCountForType(CyComponentRepTypeEnums type)
        {
            if (type != CyComponentRepTypeEnums.Datasheet)
            {
                return GetFileName(type) == null ? 0 : 1;
            }
            string definition = GetFileName(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum.SYMBOL);
            return definition == null ? 0 : Directory.GetFiles(Path.GetDirectoryName(definition), "*.pdf").Length;
        }
    }

    public partial class DralaZaelector
    {
        /// <summary>A selection of no device: what every device may use.</summary>
        public static readonly DralaZaelector GENERIC_SELECTOR = new DralaZaelector();

        public DralaZaelector(ICyDcMarketingSeries series)
        {
            DeviceSeries = series;
            DeviceFamily = series == null ? null : series.MarketingFamily;
        }
    }
}
