using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Base of the typed paths. Holds one normalized path string; the kinds (absolute, relative,
    /// zip, persistent) differ in separator and in how they are made and combined.
    /// </summary>
    public abstract class CyPath : IEquatable<CyPath>
    {
        private readonly string m_path;

        protected CyPath(string path)
        {
            m_path = path;
        }

        public abstract char DirectorySeparator { get; }

        protected abstract CyPath DirectoryNameInternal { get; }

        protected internal abstract CyRsltOrErr<TReturn> AppendInternal<TReturn>(CyRelPath extra) where TReturn : class;

        protected internal CyRsltOrErr<TReturn> AppendInternal<TReturn>(string extra) where TReturn : class
        {
            CyRsltOrErr<CyRelPath> rel = CyRelPath.Convert(extra);
            if (rel.IsNotOk)
            {
                return new CyRsltOrErr<TReturn>(rel.Error);
            }
            return AppendInternal<TReturn>(rel.Value);
        }

        public CyRsltOrErr<CyPath> Append(CyRelPath extra)
        {
            return AppendInternal<CyPath>(extra);
        }

        public CyRsltOrErr<CyPath> Append(string extra)
        {
            return AppendInternal<CyPath>(extra);
        }

        /// <summary>The parent folder; null for a single segment or a root.</summary>
        public CyPath DirectoryName
        {
            get { return DirectoryNameInternal; }
        }

        /// <summary>The last segment, as a relative path.</summary>
        public CyPath FileName
        {
            get
            {
                string name = Path.GetFileName(m_path.TrimEnd(DirectorySeparator));
                if (string.IsNullOrEmpty(name))
                {
                    return null;
                }
                CyRsltOrErr<CyRelPath> rslt = CyRelPath.Create(name);
                return rslt.IsOk ? rslt.Value : null;
            }
        }

        public bool HasRoot
        {
            get { return !string.IsNullOrEmpty(Root); }
        }

        /// <summary>The root ("/", "C:\") or an empty string for a relative path.</summary>
        public string Root
        {
            get
            {
                try
                {
                    return Path.GetPathRoot(m_path) ?? string.Empty;
                }
                catch (ArgumentException)
                {
                    return string.Empty;
                }
            }
        }

        public override string ToString()
        {
            return m_path;
        }

        public bool Equals(CyPath other)
        {
            return !ReferenceEquals(other, null) && other.GetType() == GetType() &&
                string.Equals(m_path, other.m_path, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CyPath);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(m_path);
        }

        /// <summary>A path must be a non-empty string without invalid path characters.</summary>
        protected static CyErr VerifyGivenPath(string path)
        {
            if (string.IsNullOrEmpty(path) || path.Trim().Length == 0)
            {
                return new CyErr("A path is required; the given path is empty.");
            }
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return new CyErr("The path '{0}' contains invalid characters.", path);
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Each segment of a normalized path must be a valid file name; wildcard characters are
        /// refused.
        /// </summary>
        protected static CyErr VerifyNormalizedPath(string path, char separator)
        {
            string rest = path.Substring(SafeRoot(path).Length);
            foreach (string segment in rest.Split(separator))
            {
                if (segment.IndexOfAny(new char[] { '*', '?', '"', '<', '>', '|' }) >= 0 ||
                    segment.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    return new CyErr("The path '{0}' has an invalid segment '{1}'.", path, segment);
                }
            }
            return CyErr.Ok;
        }

        private static string SafeRoot(string path)
        {
            try
            {
                return Path.GetPathRoot(path) ?? string.Empty;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Uses one separator throughout, drops empty and "." segments and resolves ".." against
        /// the segment before it. A relative path keeps its leading ".." segments; a rooted path
        /// cannot climb above its root and keeps a lone ".." after it, which callers refuse.
        /// </summary>
        protected static string GetNormalizedPath(string path, char separator, bool isRelative)
        {
            string p = path.Trim().Replace('\\', separator).Replace('/', separator);
            string root = SafeRoot(p);
            if (root.Length > 0)
            {
                root = root.Replace('\\', separator).Replace('/', separator);
            }
            List<string> parts = new List<string>();
            foreach (string seg in p.Substring(root.Length).Split(separator))
            {
                if (seg.Length == 0 || seg == ".")
                {
                    continue;
                }
                if (seg == ".." && parts.Count > 0 && parts[parts.Count - 1] != "..")
                {
                    parts.RemoveAt(parts.Count - 1);
                }
                else
                {
                    parts.Add(seg);
                }
            }
            string joined = string.Join(separator.ToString(), parts.ToArray());
            if (root.Length > 0 && !root.EndsWith(separator.ToString()) && joined.Length > 0 && root.Length > 2)
            {
                root += separator;
            }
            string result = root + joined;
            return result.Length == 0 ? "." : result;
        }
    }

    /// <summary>
    /// The application's path converter: expands "${NAME}" macros, makes the right kind of path
    /// from a string, and converts between absolute and persistent (anchor-relative or
    /// macro-based) forms. One instance per application.
    /// </summary>
    public class CyPathMgr
    {
        private const string APP_PLUGIN_GUID = "8B0B7C55-6E1F-4D2A-9B38-2C1F0A6D7E41";
        private static readonly CyPathMgr m_noAppInstance = new CyPathMgr();
        private readonly Dictionary<string, CySysPath> m_macros = new Dictionary<string, CySysPath>(StringComparer.OrdinalIgnoreCase);

        public static CyPathMgr GetAppPlugin()
        {
            CyApp app = CyApp.GetCurrentApp();
            if (app == null)
            {
                return m_noAppInstance;
            }
            return app.GetFromDataRepository<CyPathMgr>(APP_PLUGIN_GUID, () => new CyPathMgr());
        }

        /// <summary>A new name in the system's temp folder; nothing is made there.</summary>
        public CyAbsPath GetTempPath()
        {
            return CyAbsPath.Convert(System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName())).Value;
        }

        public void SetMacro(string name, CySysPath value)
        {
            lock (m_macros)
            {
                m_macros[name] = value;
            }
        }

        /// <summary>Replaces each "${NAME}" of a known macro by its value.</summary>
        public string ExpandMacros(string path)
        {
            lock (m_macros)
            {
                foreach (KeyValuePair<string, CySysPath> macro in m_macros)
                {
                    string token = "${" + macro.Key + "}";
                    int idx = path.IndexOf(token, StringComparison.OrdinalIgnoreCase);
                    if (idx >= 0)
                    {
                        path = path.Substring(0, idx) + macro.Value.ToString() + path.Substring(idx + token.Length);
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// Makes an absolute path from a rooted string, else a relative one, and fails when that
        /// kind is not a TReturn.
        /// </summary>
        public CyRsltOrErr<TReturn> ConvertInternal<TReturn, TBase>(string path) where TReturn : class
        {
            if (path != null)
            {
                path = ExpandMacros(path);
            }
            CyErr err;
            CyPath made;
            bool rooted = false;
            try
            {
                rooted = !string.IsNullOrEmpty(path) && Path.IsPathRooted(path.Replace('\\', Path.DirectorySeparatorChar));
            }
            catch (ArgumentException)
            {
            }
            if (rooted)
            {
                CyRsltOrErr<CyAbsPath> abs = CyAbsPath.Create(path);
                err = abs.Error;
                made = abs.IsOk ? abs.Value : null;
            }
            else
            {
                CyRsltOrErr<CyRelPath> rel = CyRelPath.Create(path);
                err = rel.Error;
                made = rel.IsOk ? rel.Value : null;
            }
            if (made == null)
            {
                return new CyRsltOrErr<TReturn>(err);
            }
            if (typeof(TReturn) == typeof(CyZipPath) || (made is CyRelPath && typeof(TReturn).IsAssignableFrom(typeof(CyZipPath)) && !typeof(TReturn).IsAssignableFrom(typeof(CyRelPath))))
            {
                CyRsltOrErr<CyZipPath> zip = CyZipPath.Convert((CyRelPath)made);
                return new CyRsltOrErr<TReturn>(zip.Value as TReturn);
            }
            TReturn result = made as TReturn;
            if (result == null)
            {
                return new CyRsltOrErr<TReturn>(new CyErr("'{0}' is not a valid {1}.", path, typeof(TReturn).Name));
            }
            return new CyRsltOrErr<TReturn>(result);
        }

        /// <summary>
        /// The persistent form of path: with macros, "${NAME}\rest" when path lies under a macro's
        /// folder; else the path relative to anchor (with ".." segments), or path itself when the
        /// two have different roots.
        /// </summary>
        public CyRsltOrErr<CyPerPath> ConvertInternal(CyAbsPath path, CyAbsPath anchor, CyPersistentFlags flags)
        {
            if ((flags & CyPersistentFlags.UseMacros) != 0)
            {
                lock (m_macros)
                {
                    foreach (KeyValuePair<string, CySysPath> macro in m_macros)
                    {
                        CyAbsPath macroPath = macro.Value as CyAbsPath;
                        if (macroPath != null && macroPath.IsDescendant(path))
                        {
                            List<string> rest = GatherRelevantSegments(path).GetRange(GatherRelevantSegments(macroPath).Count,
                                GatherRelevantSegments(path).Count - GatherRelevantSegments(macroPath).Count);
                            rest.Insert(0, "${" + macro.Key + "}");
                            return CyPerPath.Create(string.Join(Path.DirectorySeparatorChar.ToString(), rest.ToArray()));
                        }
                    }
                }
            }
            if (anchor == null || !path.Root.Equals(anchor.Root, StringComparison.OrdinalIgnoreCase))
            {
                return CyPerPath.Create(path.ToString());
            }
            List<string> from = GatherRelevantSegments(anchor);
            List<string> to = GatherRelevantSegments(path);
            int common = 0;
            while (common < from.Count && common < to.Count && string.Equals(from[common], to[common], StringComparison.OrdinalIgnoreCase))
            {
                common++;
            }
            List<string> parts = new List<string>();
            for (int i = common; i < from.Count; i++)
            {
                parts.Add("..");
            }
            parts.AddRange(to.GetRange(common, to.Count - common));
            return CyPerPath.Create(parts.Count == 0 ? "." : string.Join(Path.DirectorySeparatorChar.ToString(), parts.ToArray()));
        }

        /// <summary>The absolute path a persistent path names, its macros expanded and anchored at anchor.</summary>
        public CyRsltOrErr<CyAbsPath> Convert(CyPerPath path, CyAbsPath anchor)
        {
            string expanded = ExpandMacros(path.ToString());
            CyRsltOrErr<CySysPath> sys = ConvertInternal<CySysPath, CySysPath>(expanded);
            if (sys.IsNotOk)
            {
                return new CyRsltOrErr<CyAbsPath>(sys.Error);
            }
            CyAbsPath abs = sys.Value as CyAbsPath;
            if (abs != null)
            {
                return new CyRsltOrErr<CyAbsPath>(abs);
            }
            if (anchor == null)
            {
                return new CyRsltOrErr<CyAbsPath>(new CyErr("'{0}' is relative and no anchor is given.", path));
            }
            return anchor.Append((CyRelPath)sys.Value);
        }

        /// <summary>The segments of a path after its root.</summary>
        public static List<string> GatherRelevantSegments(CyAbsPath path)
        {
            string rest = path.ToString().Substring(path.Root.Length);
            List<string> segments = new List<string>();
            foreach (string seg in rest.Split(new char[] { path.DirectorySeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                segments.Add(seg);
            }
            return segments;
        }
    }
}
