/*
 * Lists the stages a GDB backend moves through, from having no interface, through interface setup,
 * target type and target load, to running or stopped.
 */
#region Using Directives

using System.Diagnostics;
using C = NorleNo.Common.Base;
using NorleNo.Common.Debugger.GDB.MI.Private;
using NorleNo.Common.Debugger.GDB.MI;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Transport;
using NorleNo.Common.Debugger.GDB.Tools;

#endregion Using Directives


namespace NorleNo.Common.Debugger.GDB
{
    internal enum BackendState
    {
        NoInterface,
        InterfaceInitialized,
        TargetTypeSet,
        TargetLoaded,
        Running,
        Stopped
    }
}
