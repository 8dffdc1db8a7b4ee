using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// A WaitHandle wrapper for the process handle which can be acquired using OpenProcess with SYNCHRONIZE as
    /// the process access.
    /// </summary>
    public class CyProcessWaitHandle : WaitHandle
    {
        /// <summary>
        /// Creates the process wait handle wrapping the process' handle.
        /// </summary>
        /// <param name="handle">Process handle with SYNCHRONIZE as the process access</param>
        /// <param name="releaseHandle">Whether to release the handle when disposing the wait handle</param>
        public CyProcessWaitHandle(IntPtr handle, bool releaseHandle)
        {
            // When releaseHandle is true, disposing this wait handle closes the process handle;
            // otherwise the caller keeps ownership.
            SafeWaitHandle = new SafeWaitHandle(handle, releaseHandle);
        }

        /// <summary>
        /// Creates a process wait handle wrapping a safe handle for the process with SYNCHRONIZE as the
        /// process access when acquiring the handle.
        /// </summary>
        /// <param name="handle"></param>
        public CyProcessWaitHandle(SafeWaitHandle handle)
        {
            // The given safe handle is adopted, so disposing this wait handle disposes it too.
            SafeWaitHandle = handle;
        }
    }
}
