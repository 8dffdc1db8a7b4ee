/*
 * Represents a relative path that uses '/' as its separator. Strings first go through the ordinary
 * relative-path conversion, and then the resulting CyRelPath's separator is replaced with '/'.
 * Appends reuse the CyRelPath logic and run the same replacement on the result. With '\' as the
 * platform separator, "a\b\c.txt" becomes "a/b/c.txt".
 */
using System;
using System.Diagnostics;
using NorleNo.Common.Base.DebugSupport;

namespace NorleNo.Common.Base {
    [DebuggerDisplay("{ToString()}")]
    [DebuggerTypeProxy(typeof(CyFileSystemDebugProxy), Target = typeof(CyRelPath))]
    public class CyZipPath : CyRelPath {
        const char DIRECTORY_SEPARATOR = '/';

        protected CyZipPath(String path) : base(path) { }

        #region Factory methods
        internal static CyRsltOrErr<CyZipPath> Create(CyRelPath path) {
            return CreateInternal<CyZipPath>(path);
        }

        internal static CyRsltOrErr<CyZipPath> Create(String path) {
            // Going through CyRelPath first means the relative-path checks run before any
            // separators are changed.
            CyPathMgr pm = CyPathMgr.GetAppPlugin();

            // Inject a step to convert '\' in path to '/'.
            CyRsltOrErr<CyRelPath> pathRslt = pm.ConvertInternal<CyRelPath, CyRelPath>(path);
            if (pathRslt.IsOk) {
                return Create(pathRslt.Value);
            }

            return new CyRsltOrErr<CyZipPath>(pathRslt.Error);
        }

        /// <summary>
        /// The 'as' cast gives a null value inside the result if TReturn is not a type a CyZipPath
        /// converts to.
        /// </summary>
        static CyRsltOrErr<TReturn> CreateInternal<TReturn>(CyRelPath path) where TReturn : class {
            String normalizedPath = path.ToString();
            // A path that is already a CyZipPath reports '/' here, so it is copied as it is.
            if ( path.DirectorySeparator != DIRECTORY_SEPARATOR ) {
                normalizedPath = normalizedPath.Replace(path.DirectorySeparator, DIRECTORY_SEPARATOR);
            }

            CyZipPath zipPath = new CyZipPath(normalizedPath);

            return new CyRsltOrErr<TReturn>(zipPath as TReturn);
        }

        public static CyRsltOrErr<CyZipPath> Convert(CyRelPath path) {
            return Create(path);
        }

        public static CyRsltOrErr<CyZipPath> Convert(string path) {
            return Create(path);
        }

        #endregion

        #region File System manipulation methods
        protected internal override CyRsltOrErr<TReturn> AppendInternal<TReturn>(CyRelPath extra) {
            // The base append joins the parts with the platform separator, so the replacement in
            // CreateInternal is run again on the combined result.
            CyRsltOrErr<CyRelPath> rslt = base.AppendInternal<CyRelPath>(extra);
            return CreateInternal<TReturn>(rslt.Value);
        }

        public new CyRsltOrErr<CyZipPath> Append(CyRelPath extra) {
            return this.AppendInternal<CyZipPath>(extra);
        }

        public new CyRsltOrErr<CyZipPath> Append(String extra) {
            return this.AppendInternal<CyZipPath>(extra);
        }

        public override char DirectorySeparator {
            get {
                return DIRECTORY_SEPARATOR;
            }
        }
        protected override CySysPath CloneWithProperCase(String path) {
            return new CyZipPath(path);
        }
        #endregion
    }
}
