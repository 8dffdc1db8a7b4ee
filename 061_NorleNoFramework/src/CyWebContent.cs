// Written from its callers (027's parcel maker): the web content distribution, parcels of
// components, examples and device support. The top manifest lists the parcels that may be
// installed: its parcel elements are those of the parcels' own .cymanifest files (see 027), each
// with the address of its .cyparcel file (relative to the top manifest). The top manifest's
// address is a setting (CyWcdSettings); its default is on this machine. A parcel is a zip archive
// (SharpZipLib) of one folder, named after the parcel, holding the parcel's manifest and contents.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using NorleNo.Common.Base;

namespace NorleNo.Framework
{
    public enum CyWcdToolName
    {
        Galdenia_Creator,
    }

    public enum CyWcdDocumentationType
    {
        Datasheet,
        MainCode,
        Preview,
    }

    public enum CyWcdCatalogPlacementType
    {
        Component,
        Macro,
    }

    /// <summary>Where the web content comes from.</summary>
    public class CyWcdSettings
    {
        /// <summary>The top manifest used when no other is given: on this machine.</summary>
        public static readonly Uri DefaultTopManifestUrl = new Uri("http://localhost/cywcd/top.cymanifest");

        /// <summary>The top manifest to read instead of the default; null for the default.</summary>
        public Uri OverrideTopManifestUrl { get; set; }
    }

    /// <summary>A component or example a parcel brings.</summary>
    public class CyWcdContent
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string Path { get; set; }
    }

    /// <summary>The device support a parcel brings.</summary>
    public class CyWcdDevices
    {
        public DateTime GenDateTime { get; set; }
        public string Path { get; set; }
    }

    /// <summary>A parcel as its manifest describes it.</summary>
    public class CyWcdParcel
    {
        internal static readonly XNamespace Ns = "http://galdenia.com/xsd/cywcd_v1";

        public string Name { get; private set; }
        /// <summary>Where the parcel's file is; null for a parcel read from a file.</summary>
        public Uri Url { get; private set; }
        public IList<CyWcdContent> Components { get; private set; }
        public IList<CyWcdContent> Examples { get; private set; }
        public IList<CyWcdDevices> Devices { get; private set; }
        /// <summary>The components the parcel's contents use (usesComponent names).</summary>
        public IList<string> UsedComponents { get; private set; }

        /// <summary>Reads a parcel element of a manifest; its url attribute is taken relative to baseUrl.</summary>
        internal static CyWcdParcel Read(XElement parcel, Uri baseUrl)
        {
            string url = (string)parcel.Attribute("url");
            Func<string, List<CyWcdContent>> contents = kind => parcel.Elements(Ns + kind + "s").Elements(Ns + kind)
                .Select(e => new CyWcdContent { Name = (string)e.Attribute("name"), Version = (string)e.Attribute("version"), Path = (string)e.Attribute("path") })
                .ToList();
            return new CyWcdParcel
            {
                Name = (string)parcel.Attribute("name"),
                Url = url == null || baseUrl == null ? null : new Uri(baseUrl, url),
                Components = contents("component"),
                Examples = contents("example"),
                Devices = parcel.Elements(Ns + "devices")
                    .Select(e => new CyWcdDevices { GenDateTime = ParseDate((string)e.Attribute("datetime")), Path = (string)e.Attribute("path") })
                    .ToList(),
                UsedComponents = parcel.Descendants(Ns + "usesComponent").Select(e => (string)e.Attribute("name")).Distinct().ToList(),
            };
        }

        /// <summary>A device parcel's date as its version file gives it; the least date when it is no date.</summary>
        private static DateTime ParseDate(string text)
        {
            DateTime date;
            return DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date) ? date : DateTime.MinValue;
        }
    }

    /// <summary>The parcels a top manifest lists.</summary>
    public class CyWcdParcelCollection
    {
        public CyWcdParcelCollection(IEnumerable<CyWcdParcel> parcels)
        {
            Parcels = parcels.ToList();
        }

        public IList<CyWcdParcel> Parcels { get; private set; }

        /// <summary>The parcel of that name (any case); null when there is none.</summary>
        public CyWcdParcel GetParcelByName(string name)
        {
            return Parcels.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// The web content manager: reads the top manifest, finds what a parcel needs, and installs
    /// parcel files into the user's parcel folder. One per application.
    /// </summary>
    public class CyWcdMgr
    {
        private const string APP_PLUGIN_GUID = "{5E2B7A41-3C9D-4F60-8B1E-7D4A2C6F9E13}";
        private CyWcdSettings m_settings = new CyWcdSettings();

        public static CyWcdMgr GetAppPlugin()
        {
            return CyApp.Current.GetFromDataRepository(APP_PLUGIN_GUID, () => new CyWcdMgr());
        }

        /// <summary>Installed parcels go to their own folder here, in the application's settings folder.</summary>
        public static string ParcelsFolder
        {
            get { return Path.Combine(CyApp.AppDataPath, "Parcels"); }
        }

        public void ConfigureAndEnable(CyWcdSettings settings)
        {
            m_settings = settings ?? new CyWcdSettings();
        }

        public Uri TopManifestUrl
        {
            get { return m_settings.OverrideTopManifestUrl ?? CyWcdSettings.DefaultTopManifestUrl; }
        }

        /// <summary>The parcels of the top manifest; null until it is read, or when it could not be.</summary>
        public CyWcdParcelCollection ParcelCollection { get; private set; }

        /// <summary>Raised, off the caller's thread, when a manifest update began by BeginManifestUpdate ends.</summary>
        public event EventHandler ManifestCheckComplete;

        /// <summary>Reads the top manifest in the background.</summary>
        public void BeginManifestUpdate()
        {
            Uri url = TopManifestUrl;
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    string text;
                    using (var client = new WebClient())
                    {
                        text = client.DownloadString(url);
                    }
                    ParcelCollection = new CyWcdParcelCollection(XDocument.Parse(text).Descendants(CyWcdParcel.Ns + "parcel").Select(p => CyWcdParcel.Read(p, url)));
                }
                catch (Exception)
                {
                    ParcelCollection = null;
                }
                ManifestCheckComplete?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>The files of a parcel of the top manifest and of the parcels that bring the components it uses, each once.</summary>
        public CyRsltOrErr<IEnumerable<Uri>> GetParcelDownloadUrls(string parcelName)
        {
            if (ParcelCollection == null)
            {
                return new CyRsltOrErr<IEnumerable<Uri>>(new CyErr("The top manifest has not been read."));
            }
            CyWcdParcel parcel = ParcelCollection.GetParcelByName(parcelName);
            if (parcel == null)
            {
                return new CyRsltOrErr<IEnumerable<Uri>>(new CyErr("No parcel named '{0}'.", parcelName));
            }
            var urls = new List<Uri>();
            var seen = new HashSet<CyWcdParcel>();
            var todo = new Queue<CyWcdParcel>(new[] { parcel });
            while (todo.Count > 0)
            {
                CyWcdParcel p = todo.Dequeue();
                if (!seen.Add(p))
                {
                    continue;
                }
                if (p.Url == null)
                {
                    return new CyRsltOrErr<IEnumerable<Uri>>(new CyErr("Parcel '{0}' has no address.", p.Name));
                }
                urls.Add(p.Url);
                // A component no parcel brings comes with the tool.
                foreach (string comp in p.UsedComponents)
                {
                    foreach (CyWcdParcel provider in ParcelCollection.Parcels.Where(o => o.Components.Any(c => string.Equals(c.Name, comp, StringComparison.OrdinalIgnoreCase))))
                    {
                        todo.Enqueue(provider);
                    }
                }
            }
            return new CyRsltOrErr<IEnumerable<Uri>>(urls);
        }

        /// <summary>Reads the manifest of a parcel file: the .cymanifest in its folder.</summary>
        public static CyRsltOrErr<CyWcdParcel> ReadParcelFile(string parcelFile)
        {
            try
            {
                using (var zip = new ZipFile(parcelFile))
                {
                    ZipEntry entry = zip.Cast<ZipEntry>().FirstOrDefault(e => e.IsFile && e.Name.EndsWith(".cymanifest", StringComparison.OrdinalIgnoreCase));
                    if (entry == null)
                    {
                        return new CyRsltOrErr<CyWcdParcel>(new CyErr("'{0}' holds no parcel manifest.", parcelFile));
                    }
                    using (Stream s = zip.GetInputStream(entry))
                    {
                        return new CyRsltOrErr<CyWcdParcel>(CyWcdParcel.Read(XDocument.Load(s).Root, null));
                    }
                }
            }
            catch (Exception e)
            {
                return new CyRsltOrErr<CyWcdParcel>(new CyErr(e, "'{0}' is not a parcel: {1}", parcelFile, e.Message));
            }
        }

        /// <summary>Extracts each parcel file into the parcels folder (replacing an earlier install of it); stops at the first that fails.</summary>
        public CyErr InstallParcels(IEnumerable<CySysPath> parcelFiles, out ICollection<CyWcdParcel> installed)
        {
            installed = new List<CyWcdParcel>();
            foreach (CySysPath file in parcelFiles)
            {
                CyRsltOrErr<CyWcdParcel> parcel = ReadParcelFile(file.ToString());
                if (parcel.IsNotOk)
                {
                    return parcel.Error;
                }
                try
                {
                    string target = Path.Combine(ParcelsFolder, parcel.Value.Name);
                    if (Directory.Exists(target))
                    {
                        Directory.Delete(target, true);
                    }
                    new FastZip { CreateEmptyDirectories = true }.ExtractZip(file.ToString(), ParcelsFolder, null);
                }
                catch (Exception e)
                {
                    return new CyErr(e, "Unable to install '{0}': {1}", file, e.Message);
                }
                installed.Add(parcel.Value);
            }
            return CyErr.Ok;
        }
    }

    public partial class CyAddinManager
    {
        private readonly List<string> m_customizerPathsAllowed = new List<string>();

        /// <summary>The web content manager, through which add-ins come as parcels.</summary>
        public CyWcdMgr WebContentMgr
        {
            get { return CyWcdMgr.GetAppPlugin(); }
        }

        /// <summary>Lets the customizers of the folder load without asking (a console run has no user to ask).</summary>
        public void AllowPathInCustomizerSecurityCheckForThisUnitTest(string path)
        {
            lock (m_customizerPathsAllowed)
            {
                m_customizerPathsAllowed.Add(path);
            }
        }
    }

    public class CyDownloadFileEventArgs : EventArgs
    {
        public Uri Url { get; internal set; }
        /// <summary>Null when the file came.</summary>
        public Exception Error { get; internal set; }
    }

    public class CyDownloadDoneEventArgs : EventArgs
    {
        public CyErr Error { get; internal set; }
    }

    /// <summary>Downloads files into a folder, in the background, each under its address's file name.</summary>
    public class CyDownloader
    {
        private readonly CyAbsPath m_folder;
        private readonly List<Uri> m_urls;

        public CyDownloader(CyAbsPath folder, IEnumerable<Uri> urls)
        {
            m_folder = folder;
            m_urls = urls.ToList();
        }

        public event EventHandler<CyDownloadFileEventArgs> FileDone;
        public event EventHandler<CyDownloadDoneEventArgs> AllFilesDone;

        public void StartDownload()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                CyErr err = CyErr.Ok;
                foreach (Uri url in m_urls)
                {
                    var args = new CyDownloadFileEventArgs { Url = url };
                    try
                    {
                        using (var client = new WebClient())
                        {
                            client.DownloadFile(url, Path.Combine(m_folder.ToString(), Path.GetFileName(url.AbsolutePath)));
                        }
                    }
                    catch (Exception e)
                    {
                        args.Error = e;
                        err = new CyErr(e, "'{0}': {1}", url, e.Message);
                    }
                    FileDone?.Invoke(this, args);
                }
                AllFilesDone?.Invoke(this, new CyDownloadDoneEventArgs { Error = err });
            });
        }
    }
}
