/*
 * Gives managed access to two Windows calls: shell32's command-line splitter, wrapped so that it
 * returns managed strings and reports failure through a CyErr instead of throwing, and user32's
 * icon release, which is declared as is.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.ComponentModel;
using System.ServiceProcess;

namespace NorleNo.Common.Base
{
    public static class CyPInvoke
    {
        #region Shell32

        [DllImport("shell32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr CommandLineToArgvW(
            [MarshalAs(UnmanagedType.LPWStr)] string lpCmdLine, out int pNumArgs);

        /// <summary>
        /// On any failure this returns null and sets err from the caught exception; a zero pointer
        /// from the native call becomes a Win32Exception carrying the last error code.
        /// </summary>
        public static string[] CommandLineToArgvW(string cmdLine, out CyErr err)
        {
            IntPtr argv = IntPtr.Zero;
            try
            {
                err = CyErr.OK;
                int argc;
                argv = CommandLineToArgvW(cmdLine, out argc);
                if (argv == IntPtr.Zero)
                    throw new Win32Exception();

                // The native result is a block of argc pointers to Unicode strings, so the
                // pointers are copied out first and each one is then turned into a managed string.
                IntPtr[] args = new IntPtr[argc];
                Marshal.Copy(argv, args, 0, argc);
                string[] sargs = new string[argc];
                for (int i = 0; i < argc; i++)
                {
                    sargs[i] = Marshal.PtrToStringUni(args[i]);
                }
                return sargs;
            }
            catch (Exception e)
            {
                err = new CyErr(e);
                return null;
            }
            finally
            {
                // Runs on both the success and the failure path, so the block from the native call
                // is released either way.
                Marshal.FreeHGlobal(argv);
            }
        }

        #endregion

        #region User32

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool DestroyIcon(IntPtr handle);

        #endregion
    }
}
