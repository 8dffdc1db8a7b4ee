// Written from its callers (022's fitter front end and its dependency phase, 008's device selection, 062's
// synthesis runner): the files a build's outputs depend on, as make rules: each target with the files it depends
// on, relative paths taken from the anchor folder. The dependency phase writes them as a makefile the build reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NorleNo.Common.Base
{
    public class CyFileDeps
    {
        private readonly Dictionary<string, List<string>> m_rules = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> m_targets = new List<string>();

        /// <param name="anchorPath">The folder relative paths are taken from.</param>
        public CyFileDeps(string anchorPath)
        {
            AnchorPath = anchorPath ?? string.Empty;
        }

        public string AnchorPath { get; private set; }

        /// <summary>The targets in the order they were first given.</summary>
        public IEnumerable<string> Targets
        {
            get { return m_targets; }
        }

        /// <summary>The target depends on the files (each once, as full paths).</summary>
        public void Add(string target, IEnumerable<string> dependencies)
        {
            target = GetFullPath(target);
            List<string> deps;
            if (!m_rules.TryGetValue(target, out deps))
            {
                deps = new List<string>();
                m_rules[target] = deps;
                m_targets.Add(target);
            }
            foreach (string dep in dependencies.Select(GetFullPath))
            {
                if (!deps.Contains(dep, StringComparer.OrdinalIgnoreCase))
                {
                    deps.Add(dep);
                }
            }
        }

        /// <summary>The files the target depends on (none for a target not given).</summary>
        public IEnumerable<string> GetDependencies(string target)
        {
            List<string> deps;
            return m_rules.TryGetValue(GetFullPath(target), out deps) ? deps : Enumerable.Empty<string>();
        }

        /// <summary>
        /// Writes a rule for each target: "target : dependency \" with a dependency on each line after, spaces in
        /// paths escaped as make reads them, then an empty rule for each dependency so that a file that is gone does
        /// not stop the build.
        /// </summary>
        public void GenerateMakefile(TextWriter writer)
        {
            var all = new List<string>();
            foreach (string target in m_targets)
            {
                writer.Write("{0} :", Escape(target));
                foreach (string dep in m_rules[target])
                {
                    writer.Write(" \\{0}\t{1}", Environment.NewLine, Escape(dep));
                    if (!all.Contains(dep, StringComparer.OrdinalIgnoreCase))
                    {
                        all.Add(dep);
                    }
                }
                writer.WriteLine();
                writer.WriteLine();
            }
            foreach (string dep in all)
            {
                writer.WriteLine("{0} :", Escape(dep));
                writer.WriteLine();
            }
        }

        private string GetFullPath(string path)
        {
            return Path.IsPathRooted(path) || AnchorPath.Length == 0 ? path : Path.GetFullPath(Path.Combine(AnchorPath, path));
        }

        private static string Escape(string path)
        {
            return path.Replace("\\", "/").Replace(" ", "\\ ");
        }
    }
}
