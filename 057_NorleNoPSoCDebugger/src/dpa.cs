/*
 * Shows the two error dialogs that stop a debug session from starting: one names a system setting
 * that blocks debugging, the other reports a bus clock that is too slow. Both build the dialog the
 * same way: they fetch the localized summary and description by the "dpa" group and message ID,
 * passing the English text in, then format the summary and the dialog message, and show it as an
 * error with an OK result. The descriptively named wrappers only forward to the ID-named methods.
 */
using NorleNo.Common.Base;

namespace NorleNo.PSoC.Debugger
{
    /// <summary>
    /// Status messages shown by the debugger plugin.
    /// </summary>
    internal static class dpa
    {
        /// <summary>
        /// settingName fills the {0} placeholder in the summary, while the description is used as
        /// returned by the localizer.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0004(CyStsMsgMgr msgMgr, string settingName)
        {
            string summaryFormat = "Unable to start a new debug session. The current value of the \"{0}\" setting in the Design-Wide Resources System Editor is preventing it.";
            string description = "The PSoC chip requires that the debug port is active and that device protection be disabled in order to perform debugging. To enable debug, open the Design-Wide Resources System Editor. Then, under the \"Programming/Debugging\" options make sure that protection is disabled and that a debug port is enabled if appropriate.";
            string localizedSummary = msgMgr.GetLocalizedSummary("dpa", "M0004", summaryFormat);
            string localizedDesc = msgMgr.GetLocalizedDesc("dpa", "M0004", description);
            // If the localized summary has no {0}, settingName does not appear; any placeholder
            // above {0} makes string.Format throw FormatException.
            string summary = string.Format(localizedSummary, settingName);
            CyDocLoc docLoc;
            // CyFormatMsg also gives back docLoc, which is passed through to ShowMsg.
            string message = msgMgr.CyFormatMsg(out docLoc, "dpa", "M0004", CyStsMsgFormat.Dialog, summary);
            return msgMgr.ShowMsg("dpa", "M0004", message, summary, localizedDesc, null, CyStsMsgLevel.Error, CyStsMsgType.Error,
                                  CyStsMsgResult.OK, docLoc, null, null, null, null, null);
        }

        /// <summary>
        /// Called by CyPsocBackend.StartSession when the debug port is not enabled, with the
        /// setting name reported by the system model.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult UnableToStartDebugSession(CyStsMsgMgr msgMgr, string settingName)
        {
            return M0004(msgMgr, settingName);
        }

        internal static CyStsMsgDisp.CyDialogResult M0007(CyStsMsgMgr msgMgr)
        {
            string summaryFormat = "Unable to start a new debug session.  The PSoC's Bus Clock must be at least 3x the speed of the device that is communicating with it.";
            string description = "The PSoC chip requires that the Bus Clock be at least 3x faster than the clock used to communicate with it.  You must either change the speed of the Bus Clock in the Design-Wide Resources System Editor, or change the speed of the device attempting to communicate with the PSoC in Tools &gt; Options &gt; Program/Debug &gt; Port Configuration.";
            string localizedSummary = msgMgr.GetLocalizedSummary("dpa", "M0007", summaryFormat);
            string localizedDesc = msgMgr.GetLocalizedDesc("dpa", "M0007", description);
            // With no arguments, the summary may hold no placeholders, and any literal braces must
            // be doubled.
            string summary = string.Format(localizedSummary);
            CyDocLoc docLoc;
            string message = msgMgr.CyFormatMsg(out docLoc, "dpa", "M0007", CyStsMsgFormat.Dialog, summary);
            return msgMgr.ShowMsg("dpa", "M0007", message, summary, localizedDesc, null, CyStsMsgLevel.Error, CyStsMsgType.Error,
                                  CyStsMsgResult.OK, docLoc, null, null, null, null, null);
        }

        /// <summary>
        /// Called by StartSession when the actual bus clock in MHz is below three times the
        /// channel's operating frequency.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InvalidClockSettings(CyStsMsgMgr msgMgr)
        {
            return M0007(msgMgr);
        }
    }
}
