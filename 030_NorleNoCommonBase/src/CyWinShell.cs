using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace NorleNo.Common.Base {
    /// <summary>
    /// Launches Windows Shell executable commands in the right way.
    /// </summary>
    public static class CyWinShell {
        /// <summary>
        /// Starts a process resource with openas shell execute verb.
        /// </summary>
        /// <param name="file">File name.</param>
        /// <returns>Error return.</returns>
        public static CyErr OpenAs(string file) {
            // The "openas" verb asks the shell to show its Open With dialog.
            return OpenWithVerb(file, "openas");
        }

        /// <summary>
        /// Starts a process with an appropriate verb.
        /// </summary>
        /// <param name="file">File name.</param>
        /// <param name="verb">Shell execute verb that used to open the file specified by the filename</param>
        /// <returns>Error return.</returns>
        public static CyErr OpenWithVerb(string file, string verb) {
            CyErr ret;
            // ErrorDialog lets the shell show its own error dialog when the launch fails.
            using (Process process = new Process()) {
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.ErrorDialog = true;
                process.StartInfo.Verb = verb;
                process.StartInfo.FileName = file;
                try {
                    process.Start();
                    ret = CyErr.Ok;
                } catch (InvalidOperationException e) {
                    ret = new CyErr(e, "{0}: {1}", file, e.Message);
                } catch (System.ComponentModel.Win32Exception e) {
                    ret = new CyErr(e, "{0}: {1}", file, e.Message);
                } catch (System.IO.FileNotFoundException e) {
                    ret = new CyErr(e, "{0}: {1}", file, e.Message);
                }
            }
            return ret;
        }

        /// <summary>
        /// Launches a file with default program, if available.
        /// </summary>
        /// <param name="file">Full file name.</param>
        /// <returns>Error return.</returns>
        public static CyErr Open(string file) {
            try {
                // Only the Process handle is disposed; the launched program keeps running.
                using (Process.Start(file)) { };
                return CyErr.Ok;
            } catch (InvalidOperationException e) {
                return new CyErr(e, "{0}: {1}", file, e.Message);
            } catch (System.ComponentModel.Win32Exception e) {
                return new CyErr(e, "{0}: {1}", file, e.Message);
            } catch (System.IO.FileNotFoundException e) {
                return new CyErr(e, "{0}: {1}", file, e.Message);
            }
        }

        /// <summary>
        /// Launches a file with default program, if available.
        /// </summary>
        /// <param name="file">Full file name.</param>
        /// <param name="commandLine">Command line arguments.</param>
        /// <returns>Error return.</returns>
        public static CyErr Open(string file, string commandLine) {
            try {
                using (Process.Start(file, commandLine)) { };
                return CyErr.Ok;
            } catch (InvalidOperationException e) {
                return new CyErr(e, "{0}: {1}", file, e.Message);
            } catch (System.ComponentModel.Win32Exception e) {
                return new CyErr(e, "{0}: {1}", file, e.Message);
            } catch (System.IO.FileNotFoundException e) {
                return new CyErr(e, "{0}: {1}", file, e.Message);
            }
        }

        /// <summary>
        /// Launches a process.
        /// Shows UAC consent prompt when application requires administrative privilege
        /// to run on Windows Vista or later.
        /// </summary>
        /// <param name="proc">Process instance.</param>
        /// <param name="info">Process start info.</param>
        /// <returns>Error return.</returns>
        public static CyErr RunAndElevateIfUACEnabled(Process proc, ProcessStartInfo info) {
            // On failure the caller keeps ownership of proc and must dispose it.
            CyErr ret;
            try {
                proc.StartInfo = info;
                proc.EnableRaisingEvents = true;
                // A verb is only honored when the shell launches the process, so UseShellExecute
                // must be true.
                proc.StartInfo.UseShellExecute = true;
#pragma warning disable 162
                // An NT platform with major version above 5 means Vista or later, where "runas"
                // brings up the UAC prompt.
                bool isVista = System.Environment.OSVersion.Platform == PlatformID.Win32NT &&
                    System.Environment.OSVersion.Version.Major > 5;
                if (isVista) {
                    proc.StartInfo.Verb = "runas";
                }
#pragma warning restore 162
                proc.Start();
                ret = CyErr.Ok;
            } catch (InvalidOperationException e) {
                ret = new CyErr(e, "{0}: {1}", info.FileName, e.Message);
            } catch (System.ComponentModel.Win32Exception e) {
                ret = new CyErr(e, "{0}: {1}", info.FileName, e.Message);
            } catch (System.IO.FileNotFoundException e) {
                ret = new CyErr(e, "{0}: {1}", info.FileName, e.Message);
            }
            return ret;
        }

        /// <summary>
        /// Launches a process.
        /// Shows UAC consent prompt when application requires administrative privilege
        /// to run on Windows Vista or later.
        /// </summary>
        /// <param name="info">Process start info.</param>
        /// <returns>Error return.</returns>
        public static Process RunAndElevateIfUACEnabled(ProcessStartInfo info) {
            // On failure the process is disposed and null is returned, so callers must check for
            // null.
            Process proc = new Process();
            CyErr ret = RunAndElevateIfUACEnabled(proc, info);
            if (ret.IsNotOk) {
                proc.Dispose();
                proc = null;
            }
            return proc;
        }

        /// <summary>
        /// Launches an executable with administrative privilege if
        /// target application is not already elevated.
        /// The user sees the UAC consent prompt and has a chance to
        /// visibly consent or deny the launch.
        /// </summary>
        /// <param name="filename">Executable filename.</param>
        /// <returns>Error return.</returns>
        public static CyErr RunAndElevateIfUACEnabled(string filename) {
            return OpenWithVerb(filename, "runas");
        }

        /// <summary>
        /// Launches a file in external application.  If application is not associatied with
        /// the file then an open as dialog is opened.
        /// </summary>
        /// <param name="filePath">File path of the pdf file.</param>
        /// <returns>Resultant CyErr.</returns>
        public static CyErr OpenFileInExternalApp(string filePath) {
            // A missing file is reported here and never reaches the shell.
            try {
                if (!System.IO.File.Exists(filePath)) {
                    return new CyErr(CyCmBaseResources.FileNotFound, filePath);
                }

                using (System.Diagnostics.Process.Start(filePath)) { };
                return CyErr.Ok;
            } catch (InvalidOperationException e) {
                return new CyErr(e, "{0}: {1}", filePath, e.Message);
            } catch (System.ComponentModel.Win32Exception) {
                return OpenAs(filePath);
            } catch (System.IO.FileNotFoundException e) {
                return new CyErr(e, "{0}: {1}", filePath, e.Message);
            }
        }

        /// <summary>
        /// Opens the specified URL in the default browser.
        /// If the system does not recognize the HTTP protocol/browser it will not open the story.
        /// </summary>
        public static CyErr OpenUrlInDefaultBrowser(string url) {
            try {
                using (System.Diagnostics.Process.Start(url)) { };
                return CyErr.Ok;
            } catch (InvalidOperationException e) {
                return new CyErr(e, "{0}: {1}", url, e.Message);
            } catch (System.ComponentModel.Win32Exception e) {
                return new CyErr(e, "{0}: {1}", url, e.Message);
            } catch (System.IO.FileNotFoundException e) {
                return new CyErr(e, "{0}: {1}", url, e.Message);
            }
        }

        /// <summary>
        /// Opens the URL in the default browser and waits up to waitMs milliseconds (0: not at all)
        /// for the browser to be ready for input.
        /// </summary>
        public static CyErr OpenUrlInDefaultBrowser(string url, int waitMs) {
            try {
                using (System.Diagnostics.Process browser = System.Diagnostics.Process.Start(url)) {
                    if (browser != null && waitMs > 0) {
                        browser.WaitForInputIdle(waitMs);
                    }
                };
                return CyErr.Ok;
            } catch (InvalidOperationException e) {
                return new CyErr(e, "{0}: {1}", url, e.Message);
            } catch (System.ComponentModel.Win32Exception e) {
                return new CyErr(e, "{0}: {1}", url, e.Message);
            } catch (System.IO.FileNotFoundException e) {
                return new CyErr(e, "{0}: {1}", url, e.Message);
            }
        }

        /// <summary>
        /// Opens a static page from the web server.
        /// </summary>
        /// <param name="url">URL which points to the page which should be opened.</param>
        public static void OpenWebPage(string url) {
            CyErr result = OpenUrlInDefaultBrowser(url);
            if (result.IsNotOk) {
                bse.CannotOpenWebpage(CyApp.CurrentMsgMgr, url, result.Message);
            }
        }

        public static CyErr RevealInWindowsExplorer(string path) {
            try {
                // "/select," opens Explorer with the item highlighted; the path is quoted so
                // spaces survive.
                using (System.Diagnostics.Process.Start("explorer.exe", string.Format("/select,\"{0}\"", path))) { };
                return CyErr.Ok;
            } catch (InvalidOperationException e) {
                return new CyErr(e, "{0}: {1}", path, e.Message);
            } catch (System.ComponentModel.Win32Exception e) {
                return new CyErr(e, "{0}: {1}", path, e.Message);
            } catch (System.IO.FileNotFoundException e) {
                return new CyErr(e, "{0}: {1}", path, e.Message);
            }
        }

        /// <summary>
        /// Gets the needed arguments to support Acrobat generating the desired behavior.
        /// </summary>
        /// <param name="additionalArguments">The new arguments that needed to be addded.</param>
        /// <returns>Resultant string.</returns>
        public static string GetPDFArguments(string[] additionalArguments) {
            // Acrobat open parameters are joined with '&'; e.g. ["page=3"] gives
            // "pagemode=bookmarks&page=3".
            StringBuilder sb = new StringBuilder("pagemode=bookmarks");
            if (additionalArguments.Length > 0) {
                sb.Append('&').Append(string.Join("&", additionalArguments));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Will open Adobe Acrobat Reader if avaliable to view the pdf.  If Acrobat Reader does not
        /// exist as an application to handle "*.pfd" files then default application will attempt to
        /// open the file.
        /// </summary>
        /// <param name="filename">File name with extension.</param>
        /// <param name="additionalArguments">Additional arguments to add to the Acrobat call.</param>
        /// <returns>Resultant CyErr.</returns>
        public static CyErr OpenPDF(string filename, params string[] additionalArguments) {
            if (string.IsNullOrEmpty(filename)) {
                return new CyErr(CyCmBaseResources.PathInvalid, string.Empty);
            }

            // The buffer capacity goes in as pcchOut; with NOTRUNCATE a result that does not fit
            // fails, and that failure falls through to the default program.
            StringBuilder sb = new StringBuilder(4096);
            uint capacity = (uint)sb.Capacity;
            string executablePath;
            if (NativeMethods.SUCCEEDED(NativeMethods.AssocQueryString(NativeMethods.AssocF.NOTRUNCATE, NativeMethods.AssocStr.EXECUTABLE,
                ".pdf", null, sb, ref capacity))) {

                executablePath = sb.ToString();
                // "/A" open parameters are only passed to AcroRd32 or Acrobat; any other handler
                // gets a plain open.
                if (IsAdobePath(executablePath)) {

                    string arguments = GetPDFArguments(additionalArguments);
                    const string quote = "\"";
                    // Quotes both parts, e.g. /A "pagemode=bookmarks" "C:\doc.pdf".
                    string commandLine = string.Format("/A {0}{1}{0} {0}{2}{0}", quote, arguments, filename);
                    try {
                        using (System.Diagnostics.Process.Start(executablePath, commandLine)) { };
                        return CyErr.Ok;
                    } catch (System.ComponentModel.Win32Exception e) {
                        return new CyErr(e, "{0}: {1}", executablePath, e.Message);
                    } catch (System.IO.FileNotFoundException e) {
                        return new CyErr(e, "{0}: {1}", executablePath, e.Message);
                    }
                }
            }

            // When Acrobat is not the handler, the shell opens the file and falls back to the Open
            // With dialog.
            return OpenFileInExternalApp(filename);
        }

        /// <summary>
        /// GetFileNameWithoutExtension throws ArgumentException on invalid path characters, which
        /// counts as not Acrobat.
        /// </summary>
        private static bool IsAdobePath(string path) {
            try {
                string file = System.IO.Path.GetFileNameWithoutExtension(path);
                return CyBasic.StringEqual(file, "AcroRd32") || CyBasic.StringEqual(file, "Acrobat");
            } catch (System.ArgumentException) {
                return false;
            }
        }

        private static class NativeMethods {
            [DllImport("Shlwapi.dll", CharSet = CharSet.Unicode)]
            public static extern int AssocQueryString(AssocF flags, AssocStr str, string pszAssoc, string pszExtra,
                [Out] StringBuilder pszOut, ref uint pcchOut);

            /// <summary>
            /// A non-negative HRESULT means success, as with the Win32 SUCCEEDED macro.
            /// </summary>
            public static bool SUCCEEDED(int hresult) {
                return hresult >= 0;
            }

            [System.Flags]
            public enum AssocF {
                NONE = 0,
                INIT_NOREMAPCLSID = 0x00000001,  // do not remap clsids to progids
                INIT_BYEXENAME = 0x00000002,     // executable is being passed in
                OPEN_BYEXENAME = 0x00000002,     // executable is being passed in
                INIT_DEFAULTTOSTAR = 0x00000004, // treat "*" as the BaseClass
                INIT_DEFAULTTOFOLDER = 0x00000008, // treat "Folder" as the BaseClass
                NOUSERSETTINGS = 0x00000010,    // dont use HKCU
                NOTRUNCATE = 0x00000020,        // dont truncate the return string
                VERIFY = 0x00000040,            // verify data is accurate (DISK HITS)
                REMAPRUNDLL = 0x00000080,       // if its a rundll, remap it to user's choice (shell only)
                NOFIXUPS = 0x00000100,          // attempt to fix errors if found (shell only)
                IGNOREBASECLASS = 0x00000200,   // dont recurse into the baseclass
                INIT_IGNOREUNKNOWN = 0x00000400,   // dont use HKCR\Unknown\shell\open as a fallback
                INIT_FIXED_PROGID = 0x00000800,  // pszAssoc is the progid, as displayed in the progids key
                IS_PROTOCOL = 0x00001000,       // pszAssoc is a URI scheme, like "HTTP", perceived type etc is meaningless
            }

            // Flags used with AssocQueryString
            public enum AssocStr {
                COMMAND = 1,
                EXECUTABLE,
                FRIENDLYDOCNAME,
                FRIENDLYAPPNAME,
                NOOPEN,
                SHELLNEWVALUE,
                DDECOMMAND,
                DDEIFEXEC,
                DDEAPPLICATION,
                DDETOPIC,
                INFOTIP,
                QUICKTIP,
                TILEINFO,
                CONTENTTYPE,
                DEFAULTICON,
                SHELLEXTENSION,
                DROPTARGET,
                DELEGATEEXECUTE,
                SUPPORTED_URI_PROTOCOLS,
                MAX,
            }
        }
    }
}
