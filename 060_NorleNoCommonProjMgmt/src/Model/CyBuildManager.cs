// Written from its callers (055): the build manager, the tools' build settings, the archiver
// levels and the workspace archiver of the absent project manager.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.ProjMgmt.Model
{
    public enum CyBuildAction
    {
        Build,
        Clean,
        Rebuild,
        GenerateApi,
    }

    public enum CyBuildStatus
    {
        Success,
        Failed,
        Cancelled,
    }

    /// <summary>What the build manager builds: a project, for a toolchain and configuration.</summary>
    public interface ICyBuildable
    {
        CyBuildStatus Build(CyBuildAction action, CyBuildContext ctx, out CyErr err);
    }

    /// <summary>Runs the build of each item for each of its contexts, in order, and reports the result to the callback.</summary>
    public class CyBuildManager
    {
        public bool IsBusy { get; private set; }

        public void Build<T>(IEnumerable<CyPair<ICyBuildable, IEnumerable<CyBuildContext>>> items, Action<CyBuildStatus, T> complete, T tag)
        {
            Run(CyBuildAction.Build, items, complete, tag);
        }

        public void Run<T>(CyBuildAction action, IEnumerable<CyPair<ICyBuildable, IEnumerable<CyBuildContext>>> items, Action<CyBuildStatus, T> complete, T tag)
        {
            IsBusy = true;
            CyBuildStatus status = CyBuildStatus.Success;
            try
            {
                foreach (var item in items)
                {
                    foreach (CyBuildContext ctx in item.Second)
                    {
                        CyErr err;
                        status = item.First.Build(action, ctx, out err);
                        if (err.IsNotOk)
                        {
                            CallaLio.BuildStsMsgWriter.WriteLine("Error: {0}", err.Message);
                        }
                        if (status != CyBuildStatus.Success)
                        {
                            break;
                        }
                    }
                    if (status != CyBuildStatus.Success)
                    {
                        break;
                    }
                }
                CallaLio.BuildStsMsgWriter.WriteLine("--------------- {0} {1}: {2} ---------------", action,
                    status == CyBuildStatus.Success ? "Succeeded" : "Failed", DateTime.Now);
            }
            finally
            {
                IsBusy = false;
            }
            complete(status, tag);
        }

        public void Clean<T>(IEnumerable<CyPair<ICyBuildable, IEnumerable<CyBuildContext>>> items, Action<CyBuildStatus, T> complete, T tag)
        {
            Run(CyBuildAction.Clean, items, complete, tag);
        }

        public void Rebuild<T>(IEnumerable<CyPair<ICyBuildable, IEnumerable<CyBuildContext>>> items, Action<CyBuildStatus, T> complete, T tag)
        {
            Run(CyBuildAction.Rebuild, items, complete, tag);
        }

        public void GenerateAPI<T>(IEnumerable<CyPair<ICyBuildable, IEnumerable<CyBuildContext>>> items, Action<CyBuildStatus, T> complete, T tag)
        {
            Run(CyBuildAction.GenerateApi, items, complete, tag);
        }
    }

    /// <summary>One setting of a tool: its name and value.</summary>
    public class CyToolChainSetting
    {
        public CyToolChainSetting(string id, string currentValue)
        {
            ID = id;
            CurrentValue = currentValue;
        }

        public string ID { get; private set; }
        public string CurrentValue { get; private set; }
    }

    /// <summary>The settings of one tool (general, assembler, compiler, linker, librarian).</summary>
    public class JalvaLorettings : CyToolSettings
    {
        public JalvaLorettings(string id)
        {
            ID = id;
        }

        public string ID { get; private set; }

        public IEnumerable<CyToolChainSetting> Settings
        {
            get { return Values.Select(v => new CyToolChainSetting(v.Key, v.Value)).ToList(); }
        }

        /// <summary>Sets the named setting (of the category the tool's property page shows it under); false when the name is empty.</summary>
        public bool SetValue(string category, string name, string value)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            SetValue(name, value);
            if (Changed != null)
            {
                Changed();
            }
            return true;
        }

        internal Action Changed;
    }

    public partial class CyToolChainSettings
    {
        public JalvaLorettings GeneralSettings { get; } = new JalvaLorettings("General");
        public JalvaLorettings AsmSettings { get; } = new JalvaLorettings("Assembler");
        public JalvaLorettings LinkSettings { get; } = new JalvaLorettings("Linker");
        public JalvaLorettings LibrarySettings { get; } = new JalvaLorettings("Librarian");

        public IEnumerable<JalvaLorettings> AllTools
        {
            get { return new[] { GeneralSettings, AsmSettings, CompileSettings, LinkSettings, LibrarySettings }; }
        }

        /// <summary>The action runs whenever a tool's setting is set.</summary>
        internal void OnChanged(Action changed)
        {
            foreach (JalvaLorettings tool in AllTools)
            {
                tool.Changed = changed;
            }
        }

        /// <summary>The tool of that ID.</summary>
        public JalvaLorettings Get(string toolId)
        {
            return AllTools.First(t => t.ID == toolId);
        }

        /// <summary>The value of the tool's setting; an error when the tool has no such setting.</summary>
        public CyRsltOrErr<string> GetPropertyAsString(string toolId, string settingId)
        {
            JalvaLorettings tool = AllTools.FirstOrDefault(t => t.ID == toolId);
            CyToolChainSetting setting = tool == null ? null : tool.Settings.FirstOrDefault(s => s.ID == settingId);
            return setting == null ? new CyRsltOrErr<string>(new CyErr("No setting {0}/{1}.", toolId, settingId)) : new CyRsltOrErr<string>(setting.CurrentValue);
        }
    }

    /// <summary>How much of a workspace or project the archiver takes.</summary>
    public enum CyArchiverLevel
    {
        Code,
        Typical,
        Complete,
        /// <summary>The whole workspace with its projects.</summary>
        ProjectWorkspace = Complete,
    }

    /// <summary>Archives a workspace or project: a copy of its files, or a zip of them, in the working folder.</summary>
    public static class RalvoLinWrkSpcArchiver
    {
        /// <summary>The archive's path (the zip file, or the folder of the copy); null when it failed.</summary>
        public static string CreateArchive(LanlaToBaseContainer item, string workingDir, CyArchiverLevel level, bool zip)
        {
            string name = Path.GetFileNameWithoutExtension(item.VirtualName);
            string copyDir = Path.Combine(workingDir, name);
            var map = new Dictionary<string, string>();
            CyErr err = item.GetArchivingPaths(item.VirtualDirectoryName, copyDir, false, level, ref map, new List<string>());
            var missing = new List<string>();
            if (err.IsOk)
            {
                err = NorleNo.Common.ProjMgmt.Common.LanlaToArchivingCommon.CreateCopyArchive(map, new LanlaToBaseContainer[0], ref missing);
            }
            if (err.IsNotOk)
            {
                CallaLio.BuildStsMsgWriter.WriteLine("Error: {0}", err.Message);
                return null;
            }
            if (!zip)
            {
                CallaLio.BuildStsMsgWriter.WriteLine("Archive: {0}", copyDir);
                return copyDir;
            }
            string zipFile = Path.Combine(workingDir, name + ".zip");
            new FastZip().CreateZip(zipFile, copyDir, true, null);
            Directory.Delete(copyDir, true);
            CallaLio.BuildStsMsgWriter.WriteLine("Archive: {0}", zipFile);
            return zipFile;
        }
    }
}

namespace NorleNo.Common.ProjMgmt.Common
{
    public static class LanlaToArchivingCommon
    {
        /// <summary>Extracts the zip archive into the folder (made when missing), keeping its folders.</summary>
        public static void ExtractZipFile(string zipFile, string dir)
        {
            new FastZip { CreateEmptyDirectories = true }.ExtractZip(zipFile, dir, null);
        }

        /// <summary>Copies each source file to its destination; sources missing on disk are added to missingFiles.</summary>
        public static CyErr CreateCopyArchive(Dictionary<string, string> srcToDst, LanlaToBaseContainer[] exclude, ref List<string> missingFiles)
        {
            foreach (var pair in srcToDst)
            {
                if (!File.Exists(pair.Key))
                {
                    missingFiles.Add(pair.Key);
                    continue;
                }
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(pair.Value));
                    File.Copy(pair.Key, pair.Value, true);
                }
                catch (Exception e)
                {
                    return new CyErr(e);
                }
            }
            return CyErr.Ok;
        }

        /// <summary>The path relative to the folder (with the platform's separators).</summary>
        public static string GetRelativePath(string dir, string path)
        {
            Uri from = new Uri(Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            Uri to = new Uri(Path.GetFullPath(path));
            return Uri.UnescapeDataString(from.MakeRelativeUri(to).ToString()).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
