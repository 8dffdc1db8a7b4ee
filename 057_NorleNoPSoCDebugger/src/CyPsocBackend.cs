using NorleNo.Common.Debugger;
using NorleNo.Common;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger.Extensions.Debugger;

namespace NorleNo.PSoC.Debugger
{
    /// <summary>
    /// Class that handles validation before backend run
    /// </summary>
    public static class CyPsocBackend
    {
        /******************************** static interface ********************************/

        /// <summary>
        /// Does basic pre-run validation, including checking debugger settings in the system editor.
        /// If validation passes starts a new debug session.
        /// </summary>
        /// <param name="device">The device you are debugging</param>
        /// <param name="clockId">The debug clock</param>
        /// <returns>CyERR.Ok if the session was started, otherwise an error</returns>
        public static CyErr StartSession(ICySupportedTarget device, string clockId)
        {
            // Stays Ok unless a check below fails or GetDebugEnabled reports an error; a later
            // failure overwrites an earlier error.
            CyErr err = CyErr.Ok;

            // are the debug settings as well as the debugging clock speed suitable for running?
            bool debugPortEnabled = true;
            // Both flags start true, so a missing system or clock model, or a null clockId, skips
            // that check instead of blocking the session.
            bool clockSettingsReasonable = true;

            string debugBlockedSetting = string.Empty;

            // get the data for validation
            BrileVikDebugData debuggerData = CyDebuggerPlugin.GetAppPlugin().ProjectData;

            // The as-cast yields null when the model is missing or of another type; the debug-port
            // check is then skipped.
            NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel systemModel = debuggerData.GetResourceModel(CyResourceType.cTypeSystem) as NorleNo.Device.FitLib.DesignWideResources.Systems.CySystemModel;
            if (systemModel != null)
            {
                err = systemModel.GetDebugEnabled(out debugPortEnabled, out debugBlockedSetting);
            }

            NorleNo.Device.FitLib.DesignWideResources.ICyClockModel clockModel = debuggerData.GetResourceModel(CyResourceType.cTypeClocks) as NorleNo.Device.FitLib.DesignWideResources.ICyClockModel;
            if (clockModel != null && clockId != null)
            {
                NorleNo.Common.Base.CyFrequency busClockFreq = clockModel.GetClockActualFreq(clockId);
                // Bus clock in MHz must be at least three times the channel frequency; e.g. a 1.5
                // channel frequency needs a bus clock of 4.5 MHz or more, so 4 MHz fails.
                clockSettingsReasonable = (busClockFreq.GetFrequencyIn(CyFrequency.MHZ_UNIT) >= 3 * device.Channel.OperatingFrequency);
            }
            
            // are debug settings ok?
            if (!debugPortEnabled)
            {
                // Both failures show their own dialog, so a user can see two messages in one
                // attempt.
                dpa.UnableToStartDebugSession(CyDebuggerPlugin.GetAppPlugin().DebugMessageMgr, debugBlockedSetting);
                // The clock check below may replace this error with an equal one; the return value
                // never tells which check failed.
                err = new CyErr(resource.BackendUnableToRunCommand);
            }


            // is the clock running faster than the debugger requires?
            if (!clockSettingsReasonable)
            {
                dpa.InvalidClockSettings(CyDebuggerPlugin.GetAppPlugin().DebugMessageMgr);
                err = new CyErr(resource.BackendUnableToRunCommand);
            }

            return err;
        }        

    }

}
