using System;
using System.Diagnostics;
using System.IO;
using NorleNo.Common.Base.DebugSupport;

namespace NorleNo.Common.Base
{
    [DebuggerTypeProxy(typeof(CyFileSystemDebugProxy), Target = typeof(CyRelPath))]
    [DebuggerDisplay("{ToString()}")]
    public class CyPerPath : CyPath
    {
        static readonly Char DIRECTORY_SEPARATOR = Path.DirectorySeparatorChar;

        protected CyPerPath(String path)
            : base(path)
        {
        }

        #region Factory methods
        /// <summary>
        /// No validation: any string, including empty, is accepted as is.
        /// </summary>
        internal static CyRsltOrErr<CyPerPath> Create(String path)
        {
            CyPerPath pPath = new CyPerPath(path);
            return new CyRsltOrErr<CyPerPath>(pPath);
        }
        
        private static CyRsltOrErr<CyPath> CreateInternal(String path)
        {
            CyPerPath pPath = new CyPerPath(path);
            return new CyRsltOrErr<CyPath>(pPath);
        }

        public static CyRsltOrErr<CyPerPath> Convert(String perPath)
        {
            // Validated as a system path first, so macro text that fails system path rules is
            // rejected here.
            CyRsltOrErr<CySysPath> rslt = CySysPath.Convert(perPath);
            if (rslt.IsNotOk)
            {
                return new CyRsltOrErr<CyPerPath>(rslt.Error);
            }
            return CyPerPath.Create(rslt.Value.ToString());
        }

        /// <summary>
        /// Converts the given <see cref="CyAbsPath"/> to a <see cref="CyPerPath"/> using the specified 
        /// <see cref="CyAbsPath"/> as an anchor point.
        /// </summary>
        /// <param name="path">Absolute path to convert to a <see cref="CyPerPath"/>.</param>
        /// <param name="anchor">Absolute path to use as the reference point for the persistance path.</param>
        public static CyRsltOrErr<CyPerPath> Convert(CyAbsPath path, CyAbsPath anchor) {
            return CyPathMgr.GetAppPlugin().ConvertInternal(path, anchor, CyPersistentFlags.UseMacros);
        }
        
        /// <summary>
        /// Converts the given <see cref="CyAbsPath"/> to a <see cref="CyPerPath"/> using the specified 
        /// <see cref="CyAbsPath"/> as an anchor point and the given <see cref="CyPersistentFlags"/> to customize the outcome.
        /// </summary>
        /// <param name="path">Absolute path to convert to a <see cref="CyPerPath"/>.</param>
        /// <param name="anchor">Absolute path to use as the reference point for the persistance path.</param>
        /// <param name="flags"><see cref="CyPersistentFlags"/> to customize the outcome.</param>
        public static CyRsltOrErr<CyPerPath> Convert(CyAbsPath path, CyAbsPath anchor, CyPersistentFlags flags) {
            return CyPathMgr.GetAppPlugin().ConvertInternal(path, anchor, flags);
        }
        #endregion

        #region File System manipulation methods

        /// <summary>
        /// Combines without any validation, and the result is always a CyPerPath whatever the
        /// separator.
        /// </summary>
        protected internal override CyRsltOrErr<TReturn> AppendInternal<TReturn>(CyRelPath extra)
        {
            string newPath = Path.Combine(this.ToString(), extra.ToString());

            CyRsltOrErr<CyPath> rslt = CyPerPath.CreateInternal(newPath);
            if (!rslt.IsOk)
            {
                return new CyRsltOrErr<TReturn>(rslt.Error);
            }

            // The as cast yields null when TReturn is not a base of CyPerPath, and no error is
            // raised for it.
            TReturn extraInfoPath = rslt.Value as TReturn;
            return new CyRsltOrErr<TReturn>(extraInfoPath);
        }

        public new CyRsltOrErr<CyPerPath> Append(CyRelPath extra)
        {
            return this.AppendInternal<CyPerPath>(extra);
        }

        public new CyRsltOrErr<CyPerPath> Append(String extra)
        {
            return this.AppendInternal<CyPerPath>(extra);
        }

        protected override CyPath DirectoryNameInternal
        {
            get
            {
                // A single-segment path has no parent and yields null.
                String path = Path.GetDirectoryName(this.ToString());
                
                CyPerPath rslt = null;
                if (!String.IsNullOrEmpty(path))
                {
                    rslt = new CyPerPath(path);
                }

                return rslt;
            }
        }

        public new CyPerPath DirectoryName
        {
            get
            {
                CyPath path = this;
                return (CyPerPath)path.DirectoryName;
            }
        }

        #endregion
        #region Virtual Folder support
        public override char DirectorySeparator {
            get {
                return DIRECTORY_SEPARATOR;
            }
        }

        #endregion
    }
}
