using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using NorleNo.Common.Base.DebugSupport;

namespace NorleNo.Common.Base {
    public abstract class CySysPath : CyPath {
        protected CySysPath(string path) : base(path) { }

        /// <summary>
        /// File.GetCreationTimeUtc and File.GetLastWriteTimeUtc return this instant for a missing
        /// path instead of throwing, so the timestamp getters treat it as "not found".
        /// </summary>
        static readonly DateTime FILE_EPOCH = new DateTime(1601, 01, 01, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Upper limit on how many entries Visit processes.
        /// </summary>
        const int MAX_VISIT_COUNT = 10000;

        protected abstract CySysPath CloneWithProperCase(string path);

        protected static CyErr ConvertToErr(Exception e) {
            e = GetException(e);
            return new CyErr(e);
        }

        /// <summary>
        /// Only one level of wrapping is removed.
        /// </summary>
        protected static Exception GetException(Exception e) {
            if ( e.InnerException != null ) {
                e = e.InnerException;
            }

            return e;
        }

        #region Factory methods
        
        public static CyRsltOrErr<CySysPath> Convert(string path) {
            return CyPathMgr.GetAppPlugin().ConvertInternal<CySysPath, CySysPath>(path);
        }

        #endregion

        #region Virtual Folder support
       
        /// <summary>
        /// Builds a persistent path without macros, then converts its string back through
        /// CySysPath.Convert, so the path manager decides which concrete type comes back.
        /// </summary>
        public static CyRsltOrErr<CySysPath> TryMakeRelative(CyAbsPath path, CyAbsPath anchor) {
            CyRsltOrErr<CyPerPath> rslt = CyPathMgr.GetAppPlugin().ConvertInternal(path, anchor, CyPersistentFlags.NoMacros);

            if (rslt.IsOk) {
                return Convert(rslt.Value.ToString());
            }

            return new CyRsltOrErr<CySysPath>(rslt.Error);
        }
        
        #endregion
        
        #region File System manipulation Methods
        
        protected internal override CyRsltOrErr<TReturn> AppendInternal<TReturn>(CyRelPath extra) {
            // Joins the two strings and then lets the path manager convert and check the combined
            // path.
            string newPath = Path.Combine(this.ToString(), extra.ToString());
            CyRsltOrErr<TReturn> rslt = CyPathMgr.GetAppPlugin().ConvertInternal<TReturn, CySysPath>(newPath);
            return rslt;
        }
        
        public CyRsltOrErr<CySysPath> Append(CyRelPath extra) {
            return AppendInternal<CySysPath>(extra);
        }

        public CyRsltOrErr<CySysPath> Append(string extra) {
            return AppendInternal<CySysPath>(extra);
        }
        
        public CyRelPath FileName {
            get {
                CyPath temp = this;
                return (CyRelPath)temp.FileName;
            }
        }

        public new CySysPath DirectoryName {
            get {
                CyPath temp = this;
                return (CySysPath)temp.DirectoryName;
            }
        }

        /// <summary>The file name's extension with its dot (".cysym"); empty when it has none.</summary>
        public string Extension {
            get { return Path.GetExtension(ToString()); }
        }

        /// <summary>
        /// Path.GetFullPath resolves a relative path against the current working directory. For
        /// example "a\b" with a working directory of "C:\w" becomes "C:\w\a\b".
        /// </summary>
        public virtual CyRsltOrErr<CyAbsPath> GetAbsolutePath() {
            CyRsltOrErr<CyAbsPath> rslt;
            try {
                string absoluteCombinedPath = Path.GetFullPath(ToString());
                rslt = CyAbsPath.Convert(absoluteCombinedPath);
            }
            catch ( Exception e ) {
                rslt = new CyRsltOrErr<CyAbsPath>(ConvertToErr(e));
            }

            return rslt;
        }

        public bool FileExists {
            get {
                return File.Exists(ToString());
            }
        }

        public bool DirectoryExists {
            get {
                return Directory.Exists(ToString());
            }
        }
        
        /// <summary>
        /// Lazily lists the entries of this directory and is empty when the path is not an existing
        /// directory. Each entry is rebuilt as this path plus the entry's name, so the children of
        /// a relative path stay relative. HasRoot chooses between the absolute and the relative
        /// factory, and entries that fail their factory checks are skipped silently.
        /// </summary>
        [DebuggerDisplay("{Continuation<CyFileSystemPath>(DirectoryContents)}")]
        public IEnumerable<CySysPath> DirectoryContents {
            get {
                if ( DirectoryExists ) {
                    string[] children = Directory.GetFileSystemEntries(ToString());
                    foreach ( string givenChild in children ) {
                        string child = Path.Combine(this.ToString(), Path.GetFileName(givenChild));
                        if ( HasRoot ) {
                            CyRsltOrErr<CyAbsPath> childAbsPath = CyAbsPath.Create(child);
                            if ( childAbsPath.IsOk ) {
                                yield return childAbsPath.Value;
                            }
                        }
                        else {
                            CyRsltOrErr<CyRelPath> childRelPath = CyRelPath.Create(child);
                            if ( childRelPath.IsOk ) {
                                yield return childRelPath.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// name is passed as a search pattern, so wildcards such as '*' also match. A missing
        /// directory or any exception gives false.
        /// </summary>
        public bool DirectoryContains(string name) {
            if ( DirectoryExists ) {
                try {
                    // There is no way to determine case-sensitivity directory without checking
                    // so we always ignore case.
                    string[] children = Directory.GetFileSystemEntries(ToString(), name);
                    return children.Length > 0;
                }
                catch ( Exception e ) {
                    CyDebug.SuppressUnusedForDebug(e);
                }
            }

            return false;
        }
        
        /// <summary>
        /// Only a single-segment name is looked up; a path with a parent, such as "a\b", always
        /// gives false.
        /// </summary>
        public bool DirectoryContains(CyRelPath path) {
            bool result = false;
            if ( path.DirectoryName == null ) {
                result = DirectoryContains(path.ToString());
            }

            return result;
        }
        
        public CyRsltOrErr<DateTime> GetCreationTimeUtc() {
            CyRsltOrErr<DateTime> rslt;
            try {
                DateTime dateCreated = File.GetCreationTimeUtc(ToString());
                // A missing path is turned into an error here rather than reported as a date in
                // 1601.
                rslt = dateCreated != FILE_EPOCH ? new CyRsltOrErr<DateTime>(dateCreated) : new CyRsltOrErr<DateTime>(new CyErr("The file or directory '{0}' does not exist.", this.ToString()));
            }
            catch ( Exception e ) {
                rslt = new CyRsltOrErr<DateTime>(ConvertToErr(e));
            }

            return rslt;
        }
        
        public CyRsltOrErr<DateTime> GetLastWriteTimeUtc() {
            CyRsltOrErr<DateTime> rslt;
            try {
                DateTime dateCreated = File.GetLastWriteTimeUtc(ToString());
                rslt = dateCreated != FILE_EPOCH ? new CyRsltOrErr<DateTime>(dateCreated) : new CyRsltOrErr<DateTime>(new CyErr("The file or directory '{0}' does not exist.", this.ToString()));
            }
            catch ( Exception e ) {
                rslt = new CyRsltOrErr<DateTime>(ConvertToErr(e));
            }

            return rslt;
        }
        /// <summary>
        /// The stream is disposed on success, so the file is left closed.
        /// </summary>
        public CyErr CreateFile(CyCreateFlags flags) {
            FileStream file;
            CyErr err = CreateFile(flags, out file);
            if (err.IsOk) {
                file.Dispose();
            }
            return err;
        }

        /// <summary>
        /// With Replace, an existing file or directory at this path is deleted first, and creation
        /// is skipped if that delete fails. On success the caller owns the returned stream and must
        /// dispose it; on failure it stays null.
        /// </summary>
        public CyErr CreateFile(CyCreateFlags flags, out FileStream file) {
            file = null;

            CyErr err = CyErr.Ok;
            if ((flags & CyCreateFlags.Replace) != 0) {
                if (FileExists || DirectoryExists) {
                    err = this.Delete();
                }
            }
            
            if (err.IsOk) {
                try {
                    file = File.Create(this.ToString());
                }
                catch (Exception e) {
                    err = ConvertToErr(e);
                }
            }
            
            return err;
        }
        
        /// <summary>Creates the directory, and its parents; an existing one is kept.</summary>
        public CyErr CreateDirectory() {
            return CreateDirectory(CyCreateFlags.Preserve);
        }

        /// <summary>
        /// Directory.CreateDirectory also creates missing parents and does nothing if the directory
        /// already exists. Replace swaps that behaviour for delete-then-create.
        /// </summary>
        public CyErr CreateDirectory(CyCreateFlags flags) {
            CyErr err = CyErr.Ok;
            if ( (flags & CyCreateFlags.Replace) != 0 ) {
                if ( FileExists || DirectoryExists ) {
                    err = Delete();
                }
            }
            
            if ( err.IsOk ) {
                try {
                    Directory.CreateDirectory(ToString());
                }
                catch ( Exception e ) {
                    err = ConvertToErr(e);
                }
            }

            return err;
        }
        
        public CyErr Copy(CySysPath destination) {
            return this.Copy(destination, CyCopyFlags.Preserve | CyCopyFlags.Recursive);
        }

        /// <summary>
        /// Either flag conflict returns an error before anything on disk is touched. An existing
        /// directory is copied as a tree; anything else goes to CopyFile, where a missing source
        /// surfaces as File.Copy's exception.
        /// </summary>
        public CyErr Copy(CySysPath dst, CyCopyFlags flags) {
            CyErr err = CyErr.Ok;

            // Consistency flag check
            bool preserveTarget = ( ( flags & CyCopyFlags.Preserve ) != 0 );
            bool replaceTarget = ( ( flags & CyCopyFlags.Replace ) != 0 );
            bool recursive = ( ( flags & CyCopyFlags.Recursive ) != 0 );
            bool shallow = ( ( flags & CyCopyFlags.Shallow ) != 0 );

            if ( preserveTarget ) {
                if ( replaceTarget ) {
                    err = new CyErr("Conflicting flags: Preserve and Replace are both set.");
                }
            }

            if ( recursive ) {
                if ( shallow ) {
                    err = new CyErr("Conflicting flags: Recurse and Shallow are both set.");
                }
            }

            if ( err.IsOk ) {
                if ( DirectoryExists ) {
                    err = this.CopyDirectory(dst, flags);
                }
                else {
                    err = this.CopyFile(dst, flags);
                }
            }

            return err;
        }

        /// <summary>
        /// If dst is an existing directory, the file is copied into it under the same name. Copying
        /// "C:\a\x.txt" to an existing "D:\out" writes "D:\out\x.txt".
        /// </summary>
        CyErr CopyFile(CySysPath dst, CyCopyFlags flags) {
            CyErr err = CyErr.Ok;
            bool replaceTarget = ((flags & CyCopyFlags.Replace) != 0);
            
            if ( dst.DirectoryExists ) {
                // Appending this file's name to the provided directory for the writer
                // thus their intention is to re-create this file path in the provided
                // directory with same name.
                CyRsltOrErr<CySysPath> rslt = dst.Append(this.FileName);
                if ( rslt.IsOk ) {
                    dst = rslt.Value;
                }
                else {
                    err = rslt.Error;
                }
            }

            if ( err.IsOk ) {
                // Nothing special needs to be done if the file exists, C# will do the right thing.
                try {
                    // replaceTarget is File.Copy's overwrite argument, so without Replace an
                    // existing target makes the copy fail.
                    File.Copy(ToString(), dst.ToString(), replaceTarget);
                }
                catch ( Exception e ) {
                    err = ConvertToErr(e);
                }
            }
            return err;
        }

        /// <summary>
        /// An existing destination directory receives this directory as a child, so copying
        /// "C:\src" to an existing "D:\out" produces "D:\out\src". With Replace the resolved target
        /// is deleted first. Only the last folder is created, so the target's parent must already
        /// exist.
        /// </summary>
        CyErr CopyDirectory(CySysPath dst, CyCopyFlags flags) {
            CyErr err = CyErr.Ok;
            bool replaceTarget = ((flags & CyCopyFlags.Replace) != 0);
            bool shallow = ((flags & CyCopyFlags.Shallow) != 0);

            if ( err.IsOk && dst.DirectoryExists ) {
                // Appending this directory's name to the provided directory for the writer thus
                // their intention is to re-create the files in this directory path in the
                // provided directory with same name.
                CyRsltOrErr<CySysPath> rslt = dst.Append(this.FileName);
                if ( rslt.IsOk ) {
                    dst = rslt.Value;
                }
                else {
                    err = rslt.Error;
                }
            }

            if ( err.IsOk ) {
                if ( replaceTarget ) {
                    if ( dst.FileExists || dst.DirectoryExists ) {
                        err = dst.Delete();
                    }
                }
            }

            if (!dst.DirectoryName.DirectoryExists) {
                err = new CyErr("Path '{0}' does not exist.", dst.DirectoryName);
            }

            if ( err.IsOk && (!dst.DirectoryExists) ) {
                try {
                    Directory.CreateDirectory(dst.ToString());
                }
                catch ( Exception e ) {
                    err = ConvertToErr(e);
                }
            }

            if ( err.IsOk ) {
                CyRsltOrErr<CySysPath> subDir;
                // Each child is copied into dst, which exists by this point, so Copy places it
                // under its own name. With Shallow, subdirectories are only created empty, while
                // files are still copied. The loop stops at the first error.
                foreach ( CySysPath child in this.DirectoryContents ) {
                    if ( shallow && child.DirectoryExists ) {
                        subDir = dst.Append(child.FileName);
                        if ( subDir.IsOk ) {
                            err = subDir.Value.CreateDirectory((CyCreateFlags)flags);
                        }
                    } else {
                        err = child.Copy(dst, flags);
                    }
                    if ( err.IsNotOk ) {
                        break;
                    }
                }
            }

            return err;
        }

        /// <summary>
        /// Directories are removed recursively. A missing path falls to File.Delete, which does not
        /// throw for a file that is absent.
        /// </summary>
        public CyErr Delete() {
            CyErr err = CyErr.Ok;
            try {
                if ( DirectoryExists ) {
                    Directory.Delete(ToString(), true);
                } else {
                    File.Delete(ToString());
                }
            } catch ( Exception e ) {
                err = new CyErr("Unable to delete '{0}': {1}", this.ToString(), GetException(e).Message);
            }

            return err;
        }
        
        public CyErr Move(CySysPath dst) {
            return Move(dst, CyMoveFlags.Preserve);
        }
        
        public CyErr Move(CySysPath dst, CyMoveFlags flags) {
            CyErr err = CyErr.Ok;
            bool preserveTarget = ((flags & CyMoveFlags.Preserve) != 0);
            bool replaceTarget = ((flags & CyMoveFlags.Replace) != 0);

            if ( preserveTarget ) {
                if ( replaceTarget ) {
                    err = new CyErr("Conflicting flags: Preserve and Replace are both set.");
                }
            }

            // MOVEFILE_COPY_ALLOWED lets MoveFileEx move across volumes by copying and then
            // deleting.
            Win32.MoveFileFlags win32Flags = Win32.MoveFileFlags.MOVEFILE_COPY_ALLOWED;
            if ( replaceTarget ) {
                win32Flags = win32Flags | Win32.MoveFileFlags.MOVEFILE_REPLACE_EXISTING;
            }

            if ( err.IsOk ) {
                if ( dst.DirectoryExists ) {
                    // Appending this file/directory's name to the provided directory for the 
                    // writer thus their intention is to re-create this file/directory path
                    // in the provided directory with the same name.
                    CyRsltOrErr<CySysPath> rslt = dst.Append(this.FileName);
                    if ( rslt.IsOk ) {
                        dst = rslt.Value;
                    } else {
                        err = rslt.Error;
                    }
                }
            }

            // With Replace, an existing target directory is deleted first; an existing target file
            // is left to MOVEFILE_REPLACE_EXISTING.
            if ( err.IsOk ) {
                if ( replaceTarget ) {
                    if ( dst.DirectoryExists ) {
                        // Rely on Directory.Delete() is recursive.
                        err = dst.Delete();
                    }
                }
            }

            if ( err.IsOk ) {
                // A false return is turned into a Win32Exception built from the last error code.
                if ( !Win32.MoveFileEx(ToString(), dst.ToString(), win32Flags) ) {
                    int lastError = Marshal.GetLastWin32Error();
                    Win32Exception win32Ex = new Win32Exception(lastError);
                    err = new CyErr(win32Ex);
                }
            }
            return err;
        }
        
        /// <summary>
        /// Only paths that exist are looked up. A zero result, an empty buffer or any exception
        /// returns the input string unchanged.
        /// </summary>
        public static string GetShortName(CySysPath longFileName) {
            string file = longFileName.ToString();
            try {
                if ( File.Exists(file) || Directory.Exists(file) ) {
                    StringBuilder shortName = new StringBuilder(255);
                    uint result = Win32.GetShortPathName(file, shortName, (uint)shortName.Capacity);
                    if ( result > 0 && ( shortName.Length > 0 ) ) {
                        file = shortName.ToString();
                    }
                }
            }
            catch ( Exception e ) {
                CyDebug.SuppressUnusedForDebug(e);
            }

            return file;
        }

        public static string GetLongPathName(CySysPath shortFileName) {
            string file = shortFileName.ToString();
            
            try {
                if ( File.Exists(file) || Directory.Exists(file) ) {
                    StringBuilder longName = new StringBuilder(255);
                    uint result = Win32.GetLongPathName(file, longName, (uint)longName.Capacity);
                    if ( result > 0 && ( longName.Length > 0 ) ) {
                        file = longName.ToString();
                    }
                }
            } catch ( Exception e ) {
                CyDebug.SuppressUnusedForDebug(e);
            }

            return file;
        }

        /// <summary>
        /// Walks breadth first from this path with a queue. action sees each entry before that
        /// entry's children are queued. Any response other than Continue ends the walk without an
        /// error. A path that does not exist visits nothing and returns Ok. An error is returned
        /// only when MAX_VISIT_COUNT entries have been processed and more are still waiting.
        /// </summary>
        public CyErr Visit<T>(Func<CySysPath, T, CyVisitResponse> action, T arg) {
            CyErr err = CyErr.Ok;
            Queue<CySysPath> items = new Queue<CySysPath>();
            int count = 0;
    
            if ( DirectoryExists || FileExists ) {
                items.Enqueue(this);
            }
            CyVisitResponse actionResponse = CyVisitResponse.Continue;
            while ( actionResponse == CyVisitResponse.Continue && ( items.Count > 0 ) && ( count < MAX_VISIT_COUNT ) ) {
                CySysPath current = items.Dequeue();
                actionResponse = action(current, arg);
                if ( current.DirectoryExists ) {
                    foreach ( CySysPath child in current.DirectoryContents ) {
                        items.Enqueue(child);
                    }
                }

                count += 1;
            }

            if ( count >= MAX_VISIT_COUNT && items.Count > 0 ) {
                err = new CyErr("Attempted to visit more than '{0}' file system entries. May have hit a symbolic link loop.", MAX_VISIT_COUNT);
            }

            return err;
        }
        
        /// <summary>
        /// Only the ReadOnly attribute bit is cleared; the other attributes are kept.
        /// </summary>
        public CyErr MakeWriteable() {
            CyErr err = CyErr.Ok;
            try {
                FileInfo file = new FileInfo(ToString());
                file.Attributes = (file.Attributes & (~FileAttributes.ReadOnly));
            } catch ( Exception e ) {
                err = ConvertToErr(e);
            }
            
            return err;
        }

        #region Case Sensitive methods

        public string GetCorrectFileCase() {
            return GetCorrectFileCase(this.ToString());
        }

        /// <summary>
        /// Lists the entries in the parent directory that match the file name and returns the one
        /// whose full name equals this path ignoring case, which gives the name's spelling on disk.
        /// The directory part keeps the casing it was given, which is why GetCorrectPathCase calls
        /// this once per segment. Only UnauthorizedAccessException is caught.
        /// </summary>
        static string GetCorrectFileCase(string path) {
            string result = path;
            string dirName = Path.GetDirectoryName(result);
            if ( !string.IsNullOrEmpty(dirName) && Directory.Exists(dirName) ) {
                FileInfo fileInfo = new FileInfo(result);
                try {
                    string[] children = Directory.GetFileSystemEntries(fileInfo.DirectoryName, fileInfo.Name);

                    foreach ( string child in children ) {
                        if ( String.Equals(fileInfo.FullName, child, StringComparison.OrdinalIgnoreCase) ) {
                            return child;
                        }
                    }
                } catch ( UnauthorizedAccessException e ) {
                    CyDebug.SuppressUnusedForDebug(e);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Climbs through DirectoryName, correcting each segment's case and putting it at the front
        /// of the list. The walk ends when the path equals its Root, because an absolute root's
        /// DirectoryName is the root itself, or when no parent is left. For example
        /// "c:\data\file.txt" gives ["c:", "Data", "File.txt"], joined as "c:\Data\File.txt".
        /// </summary>
        public string GetCorrectPathCase() {
            CySysPath curDir = this;
            List<string> pathSegs = new List<string>();

            while ( curDir != null ) {
                if ( curDir.ToString() == curDir.Root ) {
                    string tempRoot = curDir.Root;
                    if ( tempRoot.EndsWith("\\") ) {
                        tempRoot = tempRoot.Substring(0, tempRoot.Length - 1); // Remove trailing slash
                    }
                    pathSegs.Insert(0, tempRoot);
                    curDir = null;
                } else {
                    string caseSensitiveName = Path.GetFileName(GetCorrectFileCase(curDir.ToString()));
                    pathSegs.Insert(0, caseSensitiveName);
                    curDir = curDir.DirectoryName;
                }
            }

            return String.Join("" + DirectorySeparator, pathSegs.ToArray());
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive, so a difference only in case still
        /// produces a clone of the concrete type. An equal string returns this same instance.
        /// </summary>
        internal CySysPath AquireWithProperCase(string path) {
            if ( !this.ToString().Equals(path) ) {
                return this.CloneWithProperCase(path);
            }

            return this;
        }
        #endregion
        #endregion
    }
}
