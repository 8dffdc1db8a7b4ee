// Written from its caller (009's device-family pack generator): the CMSIS pack writer. A pack is a
// zip archive of a working folder that holds the pack description (<vendor>.<name>.pdsc, the CMSIS
// pack XML: vendor, name, release, the kits as boards and their example projects) and the examples.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;

namespace NorleNo.Common.ProjMgmt.IDE.CmsisPack
{
    /// <summary>A pack's identity: vendor, name and version.</summary>
    [Serializable]
    public class CyPackName
    {
        public CyPackName(string vendor, string name, int major, int minor, int revision)
        {
            Vendor = vendor;
            Name = name;
            Version = string.Format("{0}.{1}.{2}", major, minor, revision);
        }

        public string Vendor { get; private set; }
        public string Name { get; private set; }
        public string Version { get; private set; }

        /// <summary>The pack description's file name without ".pdsc": vendor.name.</summary>
        public string PDSCName
        {
            get { return Vendor + "." + Name; }
        }

        /// <summary>The pack file's name without ".pack": vendor.name.version.</summary>
        public string FullPackName
        {
            get { return PDSCName + "." + Version; }
        }
    }

    /// <summary>An example project of a kit, as the pack lists it.</summary>
    public class CyDfpKitExample
    {
        public string Name { get; set; }
        public string PartNumber { get; set; }
        public string ProjectSrcPath { get; set; }
        public string DatasheetPath { get; set; }
        public List<string> StaticLibraries { get; set; }
    }

    /// <summary>A kit of the kit browser and the example projects taken from it.</summary>
    public class CyDfpKit
    {
        public CyDfpKit(ICyAutoPmKit kit)
        {
            Name = kit.Name;
        }

        public string Name { get; private set; }

        /// <summary>The kits are the product vendor's.</summary>
        public string VendorName
        {
            get { return "Galdenia"; }
        }

        public List<CyDfpKitExample> Examples { get; } = new List<CyDfpKitExample>();

        public void AddExample(string partNumber, string projectPath, string datasheetPath, IEnumerable<string> staticLibraries)
        {
            Examples.Add(new CyDfpKitExample
            {
                Name = Path.GetFileNameWithoutExtension(projectPath),
                PartNumber = partNumber,
                ProjectSrcPath = projectPath,
                DatasheetPath = datasheetPath,
                StaticLibraries = staticLibraries.ToList(),
            });
        }
    }

    /// <summary>Writes, checks and archives pack descriptions.</summary>
    public class CyDfpHelper
    {
        private static readonly string m_guid = "{6E2B9D41-83C5-4A7F-9E16-2D0B5C8A7F31}";

        public static CyDfpHelper GetAppPlugin()
        {
            return CyApp.GetCurrentApp().GetFromDataRepository(m_guid, () => new CyDfpHelper());
        }

        /// <summary>The pack description: the pack's identity and release, each kit as a board, each example with its board and folder.</summary>
        public string GeneratePDSC(CyPackName name, IEnumerable<CyReadOnlyPair<string, CyPackName>> examples, IEnumerable<CyDfpKit> kits)
        {
            XNamespace xs = "http://www.w3.org/2001/XMLSchema-instance";
            var boards = new XElement("boards");
            var exampleList = new XElement("examples");
            foreach (CyDfpKit kit in kits)
            {
                boards.Add(new XElement("board", new XAttribute("vendor", kit.VendorName), new XAttribute("name", kit.Name),
                    new XElement("description", kit.Name)));
                foreach (CyDfpKitExample example in kit.Examples)
                {
                    CyPackName exampleName = examples.Where(e => e.First == example.ProjectSrcPath).Select(e => e.Second).FirstOrDefault();
                    // The example's folder from the pack's Examples/<kit> folder on.
                    string dir = Path.GetDirectoryName(example.ProjectSrcPath).Replace('\\', '/');
                    string folder = dir.Substring(dir.LastIndexOf("/Examples/" + kit.Name + "/", StringComparison.Ordinal) + 1);
                    exampleList.Add(new XElement("example", new XAttribute("name", example.Name), new XAttribute("folder", folder),
                        new XAttribute("doc", example.DatasheetPath ?? string.Empty),
                        new XAttribute("version", exampleName == null ? name.Version : exampleName.Version),
                        new XElement("description", example.Name + (example.PartNumber == null ? string.Empty : " for " + example.PartNumber)),
                        new XElement("board", new XAttribute("vendor", kit.VendorName), new XAttribute("name", kit.Name)),
                        new XElement("project", new XElement("environment", new XAttribute("name", "uv"),
                            new XAttribute("load", Path.GetFileName(example.ProjectSrcPath))))));
                }
            }
            var package = new XElement("package", new XAttribute("schemaVersion", "1.3"), new XAttribute(XNamespace.Xmlns + "xs", xs),
                new XAttribute(xs + "noNamespaceSchemaLocation", "PACK.xsd"),
                new XElement("vendor", name.Vendor),
                new XElement("name", name.Name),
                new XElement("description", name.Name + " device family pack"),
                new XElement("url", string.Empty),
                new XElement("releases", new XElement("release", new XAttribute("version", name.Version), "Kit examples")),
                boards, exampleList);
            return new XDocument(new XDeclaration("1.0", "UTF-8", null), package).Declaration + Environment.NewLine + package;
        }

        /// <summary>Copies each example's project folder into the pack's Examples folder, unless it is already there.</summary>
        public void CopyAllDesignsFiles(string packDir, IEnumerable<CyDfpKit> kits)
        {
            foreach (CyDfpKit kit in kits)
            {
                foreach (CyDfpKitExample example in kit.Examples)
                {
                    string from = Path.GetDirectoryName(Path.GetFullPath(example.ProjectSrcPath));
                    if (from.StartsWith(Path.GetFullPath(packDir), StringComparison.Ordinal))
                    {
                        continue;
                    }
                    string to = Path.Combine(packDir, "Examples", kit.Name, Path.GetFileName(from));
                    foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                    {
                        string copy = Path.Combine(to, file.Substring(from.Length + 1));
                        Directory.CreateDirectory(Path.GetDirectoryName(copy));
                        File.Copy(file, copy, true);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the pack description: a package with vendor, name and a release version, boards
        /// and examples named, and each example's folder beside the description.
        /// </summary>
        public CyAutoErr VerifyPdscFile(string pdscPath)
        {
            XElement package;
            try
            {
                package = XDocument.Load(pdscPath).Root;
            }
            catch (Exception e)
            {
                return new CyAutoErr(e, "'{0}' is no pack description: {1}", pdscPath, e.Message);
            }
            if (package.Name != "package")
            {
                return new CyAutoErr("'{0}': the root element is <{1}>, not <package>.", pdscPath, package.Name);
            }
            foreach (string required in new[] { "vendor", "name", "description" })
            {
                if (string.IsNullOrEmpty((string)package.Element(required)))
                {
                    return new CyAutoErr("'{0}': <{1}> is missing or empty.", pdscPath, required);
                }
            }
            XElement release = package.Elements("releases").Elements("release").FirstOrDefault();
            if (release == null || string.IsNullOrEmpty((string)release.Attribute("version")))
            {
                return new CyAutoErr("'{0}': no release with a version.", pdscPath);
            }
            foreach (XElement element in package.Descendants().Where(e => e.Name == "board" || e.Name == "example"))
            {
                if (string.IsNullOrEmpty((string)element.Attribute("name")))
                {
                    return new CyAutoErr("'{0}': a <{1}> has no name.", pdscPath, element.Name);
                }
            }
            foreach (XElement example in package.Elements("examples").Elements("example"))
            {
                string folder = Path.Combine(Path.GetDirectoryName(pdscPath), (string)example.Attribute("folder") ?? string.Empty);
                if (!Directory.Exists(folder))
                {
                    return new CyAutoErr("'{0}': the folder of example '{1}' ({2}) does not exist.", pdscPath, (string)example.Attribute("name"), folder);
                }
            }
            return CyAutoErr.Ok;
        }

        /// <summary>Archives the pack's working folder (description and examples) as the pack file.</summary>
        public CyAutoErr CreatePackFile(string packDir, string packPath, CyPackName name)
        {
            if (!File.Exists(Path.Combine(packDir, name.PDSCName + ".pdsc")))
            {
                return new CyAutoErr("'{0}' holds no pack description {1}.pdsc.", packDir, name.PDSCName);
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(packPath)));
                new FastZip { CreateEmptyDirectories = true }.CreateZip(packPath, packDir, true, null);
            }
            catch (Exception e)
            {
                return new CyAutoErr(e, "The pack '{0}' could not be written: {1}", packPath, e.Message);
            }
            return CyAutoErr.Ok;
        }

        /// <summary>The project's own sources (C, headers, assembler) outside its generated sources.</summary>
        public IEnumerable<string> GetApplicationFiles(ICyAutoPmDsnPrj prj)
        {
            string dir = Path.GetDirectoryName(prj.CanonicalName);
            return Directory.GetFiles(dir).Where(f => new[] { ".c", ".h", ".s" }.Contains(Path.GetExtension(f).ToLowerInvariant())).ToList();
        }

        /// <summary>The static libraries the project links with the toolchain (.a and .lib files in its folders).</summary>
        public IEnumerable<string> GetStaticLibraries(ICyAutoPmDsnPrj prj, string toolchainName)
        {
            string dir = Path.GetDirectoryName(prj.CanonicalName);
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => f.EndsWith(".a", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".lib", StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>The datasheet's path relative to the project's folder, as the pack names it; null without a datasheet.</summary>
        public string GetDatasheetPackPath(string prjCanonicalName, string datasheetPath)
        {
            return datasheetPath == null ? null
                : NorleNo.Common.ProjMgmt.Common.LanlaToArchivingCommon.GetRelativePath(Path.GetDirectoryName(prjCanonicalName), datasheetPath).Replace('\\', '/');
        }
    }
}
