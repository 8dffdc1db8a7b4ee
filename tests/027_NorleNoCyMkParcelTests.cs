// 027 (the parcel maker): the program run as its user runs it, and the rules its jobs rest on,
// through the types as its CyProgram calls them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    [Collection("serial")]
    public class P027_ParcelTests : IDisposable
    {
        private static readonly XNamespace Ns = "http://galdenia.com/xsd/cywcd_v1";
        private readonly string m_dir;
        private readonly CyApp m_app;

        public P027_ParcelTests()
        {
            // Each test gets its own folder, named from a GUID in "N" format (32 hex digits, no
            // dashes), so runs don't collide and Dispose can remove everything the test made in
            // one recursive delete.
            m_dir = Path.Combine(Path.GetTempPath(), "p027-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
            // The console app is started unattended, with its app data path pointed inside the
            // test folder, so what it writes there is removed along with that folder.
            m_app = CyApp.CreateConsoleUnattendedApp(new[] { "-.appdatapath", Path.Combine(m_dir, "appdata") });
        }

        public void Dispose()
        {
            // The app is disposed first, and only then is the whole folder tree deleted.
            m_app.Dispose();
            Directory.Delete(m_dir, true);
        }

        /// <summary>A parcel as 027's CreateParcel makes it (the zipped staging folder, holding name/name.cymanifest), and its top manifest entry.</summary>
        private XElement MakeParcel(string name, XElement content)
        {
            // Each parcel gets its own staging root, and the zip is made from that root. Its
            // entries therefore start with the parcel name, e.g. "Counter_v1_0/files/readme.txt"
            // and "Counter_v1_0/Counter_v1_0.cymanifest".
            string staging = Path.Combine(m_dir, "staging-" + name);
            Directory.CreateDirectory(Path.Combine(staging, name, "files"));
            // The readme holds the parcel's own name, which the install test reads back to tell
            // the installed parcels apart.
            File.WriteAllText(Path.Combine(staging, name, "files", "readme.txt"), name);
            var manifest = new XElement(Ns + "parcel", new XAttribute("name", name), content);
            manifest.Save(Path.Combine(staging, name, name + ".cymanifest"));
            string file = Path.Combine(m_dir, "server", name + ".cyparcel");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The zip is made recursively with a null file filter, so every file in the staging
            // tree goes in, and CreateEmptyDirectories keeps empty folders as entries too.
            new FastZip { CreateEmptyDirectories = true }.CreateZip(file, staging, true, null);
            // The top manifest entry is a copy of the manifest, so the url is added only to the
            // copy and the manifest inside the zip stays without it. The url is relative, and
            // top.cymanifest is saved in the same server folder as the parcel files.
            var entry = new XElement(manifest);
            entry.Add(new XAttribute("url", name + ".cyparcel"));
            return entry;
        }

        /// <summary>
        /// Builds one component at version 1.0 with a usesComponent element for each name passed,
        /// e.g. ("Filter_v1_0", "Counter_v1_0", "cy_pins_v1_0") gives two requirements. With no
        /// names, the requirements element is left empty.
        /// </summary>
        private static XElement Component(string name, params string[] uses)
        {
            return new XElement(Ns + "components", new XElement(Ns + "component", new XAttribute("name", name), new XAttribute("version", "1.0"),
                new XElement(Ns + "requirements", uses.Select(u => new XElement(Ns + "usesComponent", new XAttribute("name", u), new XAttribute("version", "1.0"))))));
        }

        // -.list and -install <name>: the top manifest read, a parcel's download list with the parcels that bring the components it uses, the download, and the install.
        [Fact]
        public void RemoteParcelListedFetchedWithItsDependencyAndInstalled()
        {
            // Filter uses Counter, which has its own parcel, and cy_pins, which has none. The
            // array order becomes the top manifest's order, which the listing assertion below
            // expects.
            var entries = new[]
            {
                MakeParcel("Filter_v1_0", Component("Filter_v1_0", "Counter_v1_0", "cy_pins_v1_0")),
                MakeParcel("Counter_v1_0", Component("Counter_v1_0")),
                MakeParcel("devices_1_0_1", new XElement(Ns + "devices", new XAttribute("datetime", "2026-12-01 10:00:00"), new XAttribute("path", "devices_1_0_1"))),
            };
            string top = Path.Combine(m_dir, "server", "top.cymanifest");
            new XElement(Ns + "manifest", entries).Save(top);

            // The manager is taken from the add-in manager when one exists; otherwise the
            // standalone plug-in is used.
            CyWcdMgr mgr = CyAddinManager.GetAppPlugin() == null ? CyWcdMgr.GetAppPlugin() : CyAddinManager.GetAppPlugin().WebContentMgr;
            mgr.ConfigureAndEnable(new CyWcdSettings { OverrideTopManifestUrl = new Uri(top) });
            // A semaphore with count 0 and maximum 1 serves as a one-shot signal. It is reused for
            // the download below, with each WaitOne matched by exactly one Release.
            var done = new Semaphore(0, 1);
            // The handler is attached before BeginManifestUpdate, so a check that completes
            // quickly still releases the wait.
            mgr.ManifestCheckComplete += (sender, args) => done.Release();
            mgr.BeginManifestUpdate();
            // WaitOne returns false after 30 seconds, so a check that never completes fails the
            // test instead of hanging it.
            Assert.True(done.WaitOne(30000));

            Assert.Equal(new[] { "Filter_v1_0", "Counter_v1_0", "devices_1_0_1" }, mgr.ParcelCollection.Parcels.Select(p => p.Name));
            // The lookup ignores case: "counter_v1_0" finds the parcel named Counter_v1_0.
            Assert.Equal("Counter_v1_0", mgr.ParcelCollection.GetParcelByName("counter_v1_0").Components.Single().Name);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0), mgr.ParcelCollection.GetParcelByName("devices_1_0_1").Devices.Single().GenDateTime);
            // An unknown parcel name yields an error result rather than an empty list.
            Assert.True(mgr.GetParcelDownloadUrls("Nothing").IsNotOk);

            // cy_pins comes with the tool: no parcel brings it.
            CyRsltOrErr<IEnumerable<Uri>> urls = mgr.GetParcelDownloadUrls("Filter_v1_0");
            // Filter's own file comes first, then Counter's for the component it uses. cy_pins
            // adds nothing because no parcel brings it.
            Assert.Equal(new[] { "Filter_v1_0.cyparcel", "Counter_v1_0.cyparcel" }, urls.Value.Select(u => Path.GetFileName(u.LocalPath)));

            CyAbsPath tmp = CyAbsPath.Convert(Path.Combine(m_dir, "download")).Value;
            Directory.CreateDirectory(tmp.ToString());
            var fetched = new List<CySysPath>();
            CyErr downloadErr = null;
            var cd = new CyDownloader(tmp, urls.Value);
            // FileDone fires once per file, and only files without an error are recorded, as the
            // download folder plus the url's file name. The lock guards the shared list in case
            // handlers run on other threads.
            cd.FileDone += (sender, args) => { if (args.Error == null) lock (fetched) fetched.Add(tmp.Append(Path.GetFileName(args.Url.AbsolutePath)).Value); };
            // AllFilesDone carries the overall error and releases the same semaphore the manifest
            // check used.
            cd.AllFilesDone += (sender, args) => { downloadErr = args.Error; done.Release(); };
            cd.StartDownload();
            Assert.True(done.WaitOne(30000));
            Assert.True(downloadErr.IsOk);

            ICollection<CyWcdParcel> installed;
            // The downloaded files are installed, and the parcels actually installed are reported
            // through the out parameter.
            Assert.True(mgr.InstallParcels(fetched, out installed).IsOk);
            // The download folder is deleted before the checks, so the assertions that follow read
            // only the installed copies under ParcelsFolder.
            tmp.Delete();
            Assert.Equal(new[] { "Filter_v1_0", "Counter_v1_0" }, installed.Select(p => p.Name));
            // The readme holds the parcel's name, which shows that the Counter parcel was unpacked
            // into its own folder under ParcelsFolder.
            Assert.Equal("Counter_v1_0", File.ReadAllText(Path.Combine(CyWcdMgr.ParcelsFolder, "Counter_v1_0", "files", "readme.txt")));
            Assert.True(File.Exists(Path.Combine(CyWcdMgr.ParcelsFolder, "Filter_v1_0", "Filter_v1_0.cymanifest")));

            // A file that is no parcel is refused.
            string bad = Path.Combine(m_dir, "bad.cyparcel");
            // The file has the parcel extension but holds plain text, not a zip.
            File.WriteAllText(bad, "not a zip");
            Assert.True(mgr.InstallParcels(new[] { CySysPath.Convert(bad).Value }, out installed).IsNotOk);
            // On refusal, the out collection is set but left empty.
            Assert.Empty(installed);
        }

        // -example: the example's XML description; its containers named as the catalog names them.
        [Fact]
        public void ExampleDescriptionRead()
        {
            string xml = Path.Combine(m_dir, "Blink", "Blink.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(xml));
            // The elements have no namespace, and there is no MinToolVersion element, which the
            // null check below relies on.
            new XElement("ExampleProject",
                new XElement("WrkspcName", "Blink.cywrk"), new XElement("PrjName", "Blink"), new XElement("ExamplePrjVersion", "1.1"),
                new XElement("PrjStartDoc", "Blink.pdf"), new XElement("PrjDescription", "Blinks a LED"), new XElement("PrjFile", "Blink.cydsn/Blink.cyprj"),
                new XElement("PrjPrimaryContainers", new XElement("Container", "PSoC 5LP"))).Save(xml);

            CyExampleProject example = CyExamplePrjItem.CreateFromXmlFile<CyExampleProject>(xml, null);

            Assert.Equal("Blink.cywrk", example.WrkspcName);
            Assert.Equal("1.1", example.ExamplePrjVersion);
            Assert.Null(example.MinToolVersion);
            Assert.Equal(new[] { "PSoC 5LP" }, example.PrjPrimaryContainers);
            // The relative PrjFile "Blink.cydsn/Blink.cyprj" is resolved against the XML file's
            // folder and comes back as a full path with platform separators.
            Assert.Equal(Path.Combine(m_dir, "Blink", "Blink.cydsn", "Blink.cyprj"), example.ProjectCanonicalName);
        }

        // -component: the name and .cypatch version checks, and the exported component's archive, whose manifest tells whether it lies in the install folder.
        [Fact]
        public void ComponentNamedVersionedAndExported()
        {
            // A valid name carries a version suffix such as "_v1_0". "Filter" lacks the suffix and
            // "1Filter_v1_0" starts with a digit, so both are rejected.
            Assert.True(CyCompName.IsValidName("Filter_v1_0"));
            Assert.False(CyCompName.IsValidName("Filter"));
            Assert.False(CyCompName.IsValidName("1Filter_v1_0"));
            string patch = Path.Combine(m_dir, "Filter_v1_0.cypatch");
            // The .cypatch file holds a three-part version. From "1.0.3", the patch part read back
            // is 3.
            File.WriteAllText(patch, "1.0.3\n");
            Assert.Equal(3, CallaLio.GetVersionFromTextFile(patch).Value.Patch);
            // Text that is not a version gives an error result instead of a default version.
            File.WriteAllText(patch, "none");
            Assert.True(CallaLio.GetVersionFromTextFile(patch).IsNotOk);

            string compDir = Path.Combine(m_dir, "Lib", "Filter_v1_0");
            Directory.CreateDirectory(compDir);
            File.WriteAllText(Path.Combine(compDir, "Filter_v1_0.cysym"), "<symbol/>");
            // The archive path is a temp path whose extension is changed to .cycomp. It is deleted
            // once it has been extracted.
            string archive = CyPathMgr.GetAppPlugin().GetTempPath().ChangeExtension(".cycomp").Value.ToString();
            Assert.True(new CallaLio().ExportComponent(new LanlaToComponent(compDir), archive, true).IsOk);

            string outDir = Path.Combine(m_dir, "out");
            NorleNo.Common.ProjMgmt.Common.LanlaToArchivingCommon.ExtractZipFile(archive, outDir);
            File.Delete(archive);
            Assert.Equal("<symbol/>", File.ReadAllText(Path.Combine(outDir, "Filter_v1_0", "Filter_v1_0.cysym")));
            string manifest = File.ReadAllText(Path.Combine(outDir, "Filter_v1_0.manifest"));
            // The symbol file is listed as persistent. No ${CyRoot} appears because this component
            // lies outside the install folder.
            Assert.Contains("persistent=\"Filter_v1_0.cysym\"", manifest);
            Assert.DoesNotContain("${CyRoot}", manifest);
        }

        /// <summary>-component on a library project's component folder and -devices, as the user runs the program; a missing folder is reported.</summary>
        [Fact]
        public void TheProgramMakesAComponentParcelAndADevicesParcel()
        {
            string compDir = Path.Combine(m_dir, "Lib", "Filter_v1_0");
            Directory.CreateDirectory(compDir);
            // This definition gives Filter_v1_0 a single uint8 parameter, Order, with value 2.
            File.WriteAllText(Path.Combine(m_dir, "Filter_v1_0.cycomp"), "<component name='Filter_v1_0'><param name='Order' type='uint8' value='2'/></component>");
            var defs = new LanlaToProjectPSoCExe(Path.Combine(m_dir, "defs.cyprj"));
            CyErr err;
            // The symbol is built from the component master that defs' library returns for
            // Filter_v1_0, then saved into the component folder. If Save fails, the assertion
            // message shows the error.
            Assert.True(NorleNo.Common.Db.GarreTec.CyInst.CreateSymbol(defs.Library.GetComponentMaster("Filter_v1_0", null), defs)
                .Save(Path.Combine(compDir, "Filter_v1_0.cysym"), true, out err), err.Message);
            // The component folder is added to a saved library project, which is what -component
            // expects of its folder.
            var lib = new LanlaToProjectPSoCLib(Path.Combine(m_dir, "Lib", "Lib.ralvolin"));
            lib.AddPath(compDir);
            lib.Save();

            string output;
            // Both options run in one call and must exit with 0. The parcels are written to the
            // working directory, m_dir.
            Assert.Equal(0, RunProgram(out output, "-component", compDir, "-devices"));
            using (var parcel = new ZipFile(Path.Combine(m_dir, "Filter_v1_0.cyparcel")))
            {
                string manifest = new StreamReader(parcel.GetInputStream(parcel.GetEntry("Filter_v1_0/Filter_v1_0.cymanifest"))).ReadToEnd();
                Assert.Equal("1.0", (string)XElement.Parse(manifest).Descendants(Ns + "component").Single().Attribute("version"));
                // The symbol sits three folders deep, each folder named Filter_v1_0.
                Assert.NotNull(parcel.GetEntry("Filter_v1_0/Filter_v1_0/Filter_v1_0/Filter_v1_0.cysym"));
            }
            // The devices parcel's name starts with "devices_", and exactly one such file must
            // exist.
            Assert.Single(Directory.GetFiles(m_dir, "devices_*.cyparcel"));

            // A folder that does not exist gives exit code 1 and a message on standard output.
            Assert.Equal(1, RunProgram(out output, "-component", Path.Combine(m_dir, "Lib", "Nope_v1_0")));
            Assert.Contains("is not a component directory", output);
        }

        private int RunProgram(out string output, params string[] args)
        {
            // The program runs under mono from the test's base directory. Each argument is wrapped
            // in double quotes, so paths containing spaces stay as single arguments.
            var info = new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NorleNo.CyMkParcel.exe") + "\" " +
                string.Join(" ", args.Select(a => "\"" + a + "\""))) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = m_dir };
            // MONO_IOMAP=all lets mono ignore case in file names and accept backslashes in paths.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = System.Diagnostics.Process.Start(info))
            {
                // Standard output is read to the end before waiting, so a full pipe buffer cannot
                // block the child process while the test waits on it.
                output = p.StandardOutput.ReadToEnd();
                // The child process is given at most two minutes to exit.
                Assert.True(p.WaitForExit(120000));
                return p.ExitCode;
            }
        }
    }
    /// <summary>The program as its user runs it: its plug-ins started (022's SellaNia.LoadPlugins), then -.list.</summary>
    public class P027_ProgramTests
    {
        [Fact]
        public void ListsTheParcelsOfTheTopManifest()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p027prog");
            Directory.CreateDirectory(dir);
            string top = Path.Combine(dir, "top.cymanifest");
            XNamespace ns = "http://galdenia.com/xsd/cywcd_v1";
            // The top manifest lists one parcel with one component and a relative url.
            new XElement(ns + "manifest", new XElement(ns + "parcel", new XAttribute("name", "Counter_v1_0"), new XAttribute("url", "Counter_v1_0.cyparcel"),
                new XElement(ns + "components", new XElement(ns + "component", new XAttribute("name", "Counter_v1_0"), new XAttribute("version", "1.0"))))).Save(top);

            // -.manifest passes the top manifest as a file URI, and -.list then prints its
            // parcels.
            var info = new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NorleNo.CyMkParcel.exe") +
                "\" -.manifest \"" + new Uri(top) + "\" -.list") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = System.Diagnostics.Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000));
                Assert.Equal(0, p.ExitCode);
                // Each component is printed on a line naming the component and the parcel that
                // brings it.
                Assert.Contains("COMPONENT: name=Counter_v1_0; parcelName=Counter_v1_0;", output);
            }
        }
    }
}
