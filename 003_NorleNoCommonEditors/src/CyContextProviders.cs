// Written from their callers (the clang and C# wrappers' default constructors): the design contexts
// of the files the editor opens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Editors
{
    /// <summary>
    /// Gives a C or C++ file the context of its project in the open workspace: the project's
    /// include paths, defines, toolchain and sibling sources.
    /// </summary>
    public class CyClangContextProvider : IDralaLixContextProvider
    {
        public event EventHandler ContextChanged;

        public IDralaLixContext GetDesignContext(string filename)
        {
            LanlaToWrkspc workspace = CallaLio.GetAppPlugin().CurrentWrkspc;
            CyRsltOrErr<CyAbsPath> path = CyAbsPath.Convert(filename);
            LanlaToFile file = (workspace == null || path.IsNotOk) ? null : workspace.FindItemByCanonicalName<LanlaToFile>(path.Value, false);
            if (file == null)
            {
                throw new InvalidOperationException(filename + " is not a file of a project of the open workspace");
            }
            return new LanlaToContextClang(filename, file.Project);
        }


        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Gives a C# file (a component's customizer source) its context: the framework assemblies
    /// and the customizer API it is written against, and the other C# files of its folder.
    /// </summary>
    public class CyActiproDotNetContextProvider : IDralaLixContextProvider
    {
        private static readonly string[] SYSTEM_ASSEMBLIES = { "System", "System.Drawing", "System.Windows.Forms", "System.Xml" };

        public event EventHandler ContextChanged;

        public IDralaLixContext GetDesignContext(string filename)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(filename));
            string api = Path.Combine(Path.GetDirectoryName(typeof(CyActiproDotNetContextProvider).Assembly.Location), "NorleNo.Extensions.dll");
            IEnumerable<string> linked = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.cs") : new string[0];
            return new CyDotNetContext(filename, folder, SYSTEM_ASSEMBLIES, new[] { api }, linked.ToList());
        }


        public void Dispose()
        {
        }

        /// <summary>A C# file's context: assemblies as the include paths; no defines or clang arguments.</summary>
        private class CyDotNetContext : IDralaLixContext
        {
            private readonly IList<string> m_systemAssemblies;
            private readonly IList<string> m_userAssemblies;
            private readonly IList<string> m_linkedFiles;

            public CyDotNetContext(string filename, string indexKey, IList<string> systemAssemblies, IList<string> userAssemblies, IList<string> linkedFiles)
            {
                Filename = filename;
                IndexKey = indexKey;
                m_systemAssemblies = systemAssemblies;
                m_userAssemblies = userAssemblies;
                m_linkedFiles = linkedFiles;
            }

            public string Filename { get; private set; }
            public string IndexKey { get; private set; }
            public IList<string> GetUserIncludePaths() { return m_userAssemblies; }
            public IList<string> GetSystemIncludePaths() { return m_systemAssemblies; }
            public IDictionary<string, string> GetCustomDefines() { return new Dictionary<string, string>(); }
            public IList<string> GetCustomUndefines() { return new List<string>(); }
            public IList<string> GetCustomKeywordsForCodeComplete() { return new List<string>(); }
            public IEnumerable<string> GetLinkedFiles() { return m_linkedFiles; }
            public bool CutstomDefineIsAMacro(string custDefineName) { return false; }
            public IEnumerable<string> GetClangCpuCmdLineArgs() { return new string[0]; }
            public IEnumerable<string> GetClangToolchainCmdLineArgs() { return new string[0]; }
            public bool ShouldExcludeIdentifierFromCodeCompletion(string identifier) { return false; }
        }
    }
}
