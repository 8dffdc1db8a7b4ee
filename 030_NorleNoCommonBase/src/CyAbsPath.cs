/*
 * Represents an absolute file-system path that is checked and normalized when it is built. Create
 * runs the shared base-class steps (VerifyGivenPath, GetNormalizedPath, VerifyNormalizedPath),
 * then rejects input that is not rooted or that climbs above the drive root. The public Convert
 * overloads go through the application's CyPathMgr plugin instead. Append, ChangeExtension and
 * DirectoryName produce absolute paths again, and IsDescendant compares segment lists taken from
 * the path manager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using NorleNo.Common.Base.DebugSupport;

namespace NorleNo.Common.Base {
    [DebuggerTypeProxy(typeof(CyFileSystemPathDebugProxy), Target = typeof(CyAbsPath))]
    [DebuggerDisplay("{ToString()}")]
    public class CyAbsPath  : CySysPath
    {
        private static readonly Char DIRECTORY_SEPARATOR = Path.DirectorySeparatorChar;

        protected CyAbsPath(String path)
            : base(path)
        {
        }

        #region Factory methods
        /// <summary>
        /// Each check hands back its CyErr inside the result instead of throwing. The rooted test
        /// runs on the normalized string, so it judges the form that will be stored.
        /// </summary>
        internal static CyRsltOrErr<CyAbsPath> Create(String path)
        {
            CyErr err = VerifyGivenPath(path);

            if (err.IsNotOk)
            {
                return new CyRsltOrErr<CyAbsPath>(err);
            }

            String normalizedPath = GetNormalizedPath(path, DIRECTORY_SEPARATOR, false);
            err = VerifyNormalizedPath(normalizedPath, DIRECTORY_SEPARATOR);

            if (err.IsNotOk)
            {
                return new CyRsltOrErr<CyAbsPath>(err);
            }

            if (!Path.IsPathRooted(normalizedPath))
            {
                return new CyRsltOrErr<CyAbsPath>(
                    new CyErr("Absolute path is required. '{0}' is not an absolute path.", path));
            }

            String root = Path.GetPathRoot(normalizedPath);
            // len counts the characters after the root. For "D:\.." the root "D:\" is 3 long and
            // the path is 5, so len is 2 and both characters are dots, which rejects it. "D:\..x"
            // gives 3 and is let through.
            int len = normalizedPath.Length - root.Length;

            // We treat D:\.. as illegal because it breaks path.GetDirectoryName
            if ((len == 2) && (normalizedPath[root.Length] == '.') && (normalizedPath[root.Length + 1] == '.'))
            {
                return new CyRsltOrErr<CyAbsPath>(new CyErr("Can not traverse up past the root of the drive: '{0}'", path));
            }

            CyAbsPath absPath = new CyAbsPath(normalizedPath);

            return new CyRsltOrErr<CyAbsPath>(absPath);
        }

        public static CyRsltOrErr<CyAbsPath> Convert(String path)
        {
            // Conversion is handed to the path manager plugin with CyAbsPath as both type
            // arguments.
            return CyPathMgr.GetAppPlugin().ConvertInternal<CyAbsPath, CyAbsPath>(path);
        }

        public static CyRsltOrErr<CyAbsPath> Convert(CyPerPath path, CyAbsPath anchor) {
            return CyPathMgr.GetAppPlugin().Convert(path, anchor);
        }
        #endregion
        
        #region File System manipulation methods

        public new CyRsltOrErr<CyAbsPath> Append(CyRelPath extra)
        {
            return this.AppendInternal<CyAbsPath>(extra);
        }

        public new CyRsltOrErr<CyAbsPath> Append(String extra)
        {
            return this.AppendInternal<CyAbsPath>(extra);
        }

        /// <summary>The same path with another extension (with its dot).</summary>
        public CyRsltOrErr<CyAbsPath> ChangeExtension(string extension)
        {
            // The new string is converted again, so the result passes the same checks as any other
            // absolute path. For example "C:\a\b.txt" with ".cs" becomes "C:\a\b.cs".
            return Convert(System.IO.Path.ChangeExtension(ToString(), extension));
        }

        public new CyAbsPath DirectoryName
        {
            get
            {
                // Reading through the CyPath reference calls the base property rather than this
                // one, which hides it; the value is then cast back to CyAbsPath.
                CyPath temp = this;
                return (CyAbsPath)temp.DirectoryName;
            }
        }

        protected override CyPath DirectoryNameInternal
        {
            get
            {
                // Path.GetDirectoryName yields null for a root such as "C:\", so the root itself
                // is used. "C:\a" gives "C:\", and "C:\" also gives "C:\".
                String path = Path.GetDirectoryName(this.ToString()) ?? "";

                if (String.IsNullOrEmpty(path)) {
                    path = Path.GetPathRoot(this.ToString());
                }

                // Null comes back only when neither a parent nor a root could be found.
                if (!String.IsNullOrEmpty(path))
                {
                    CyRsltOrErr<CyAbsPath> rslt = CyAbsPath.Convert(path);
                    return rslt.Value;
                }
                return null;
            }
        }

        public override char DirectorySeparator {
            get {
                return DIRECTORY_SEPARATOR;
            }
        }

        public override CyRsltOrErr<CyAbsPath> GetAbsolutePath() {
            // The path is already absolute, so it is wrapped as it is with no file-system lookup.
            return new CyRsltOrErr<CyAbsPath>(this);
        }

        /// <summary>
        /// Returns true when the given path equals this path or lies under it. The roots must match
        /// ignoring case, the given path needs at least as many segments, and each of this path's
        /// segments must equal the given one at the same index, also ignoring case. With segments
        /// [a] and [a, b] the result is true; with [a] and [ab] it is false, because whole segments
        /// are compared.
        /// </summary>
        public bool IsDescendant(CyAbsPath given) {
            List<string> thisAbsoluteVirCompParts = CyPathMgr.GatherRelevantSegments(this);
            List<string> givenAbsoluteVirCompParts = CyPathMgr.GatherRelevantSegments(given);

            bool result = Root.Equals(given.Root, StringComparison.OrdinalIgnoreCase) && !(givenAbsoluteVirCompParts.Count < thisAbsoluteVirCompParts.Count);
            // The loop stops at the first segment that does not match.
            for ( int i = 0 ; i < thisAbsoluteVirCompParts.Count && result != false ; i++ ) {
                result = thisAbsoluteVirCompParts[i].Equals(givenAbsoluteVirCompParts[i], StringComparison.OrdinalIgnoreCase);
            }

            return result;
        }

        /// <summary>
        /// Goes through the protected constructor, so the case-corrected string is stored without
        /// running Create's checks again.
        /// </summary>
        protected override CySysPath CloneWithProperCase(String path) {
            return new CyAbsPath(path);
        }

        #endregion
    }
}
