/*
 * Represents a relative path. Create runs the same verify and normalize steps as absolute paths,
 * then rejects any input whose root is longer than one character. Convert goes through the
 * CyPathMgr plugin. Appending and taking the directory name both return CyRelPath values.
 */
using System;
using System.Diagnostics;
using System.IO;
using NorleNo.Common.Base.DebugSupport;

namespace NorleNo.Common.Base
{
    [DebuggerDisplay("{ToString()}")]
    [DebuggerTypeProxy(typeof(CyFileSystemPathDebugProxy), Target = typeof(CyRelPath))]
    public class CyRelPath : CySysPath
    {
        private static readonly Char DIRECTORY_SEPARATOR = Path.DirectorySeparatorChar;
        
        protected CyRelPath(String path)
            : base(path)
        {
        }

        #region Factory methods
        internal static CyRsltOrErr<CyRelPath> Create(String path)
        {
            CyErr err = VerifyGivenPath(path);

            if (err.IsNotOk)
            {
                return new CyRsltOrErr<CyRelPath>(err);
            }

            // Unlike CyAbsPath.Create, this passes true to the normalizer.
            String normalizedPath = GetNormalizedPath(path, DIRECTORY_SEPARATOR, true);
            err = VerifyNormalizedPath(normalizedPath, DIRECTORY_SEPARATOR);

            if (err.IsNotOk)
            {
                return new CyRsltOrErr<CyRelPath>(err);
            }

            // Path.GetPathRoot() operates on path segment strings, Path.IsPathRooted()
            // validates it as a file system path, which we don't support for relative paths.
            try {
                String root = Path.GetPathRoot(normalizedPath);
                // A drive root is refused, whether it is "C:\x" (root "C:\", length 3) or "C:x"
                // (root "C:", length 2). "\x" has the one-character root "\" and "a\b" has an
                // empty root, so both are accepted.
                if ( root.Length > 1 ) {
                    return new CyRsltOrErr<CyRelPath>(new CyErr("Relative path is required. '{0}' is not a relative path.", path));
                }
            } catch (Exception e) {
                // Any exception raised while reading the root becomes an error result rather than
                // escaping.
                return new CyRsltOrErr<CyRelPath>(new CyErr(e));
            }

            CyRelPath absPath = new CyRelPath(normalizedPath);

            return new CyRsltOrErr<CyRelPath>(absPath);
        }

        public static CyRsltOrErr<CyRelPath> Convert(String path)
        {
            return CyPathMgr.GetAppPlugin().ConvertInternal<CyRelPath, CyRelPath>(path);
        }
        #endregion

        #region File System manipulation Methods
        public new CyRsltOrErr<CyRelPath> Append(CyRelPath extra)
        {
            return this.AppendInternal<CyRelPath>(extra);
        }

        public new CyRsltOrErr<CyRelPath> Append(String extra)
        {
            return this.AppendInternal<CyRelPath>(extra);
        }

        public new CyRelPath DirectoryName {
            get {
                CyPath temp = this;
                return (CyRelPath)temp.DirectoryName;
            }
        }

        protected override CyPath DirectoryNameInternal {
            get {
                // Unlike the absolute version there is no fallback to a root. For a single segment
                // such as "a" the directory name is empty, so null is returned.
                String path = Path.GetDirectoryName(this.ToString());
                if (!String.IsNullOrEmpty(path)) {
                    CyRsltOrErr<CyRelPath> rslt = CyRelPath.Convert(path);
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
        protected override CySysPath CloneWithProperCase(String path) {
            return new CyRelPath(path);
        }
        #endregion
    }
}
