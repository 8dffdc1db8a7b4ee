using NorleNo.Common.Base;
using NorleNo.Common;
using System.Windows.Forms;


namespace NorleNo.Device.FitterPSoC.Common.Mapper 
{
    public static partial class mpr
    {
        /// <summary>
        /// Raises fitter error MPR0090 for a control register that uses a clock the selected device
        /// revision lacks. Every Mxxxx method in this class follows the same order: the override
        /// lookups take the built-in text as fallback, then the summary is formatted, then
        /// CyFormatMsg runs, then ShowMsg. Keep that order so a local override's placeholders are
        /// the ones that get filled.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0090(CyStsMsgMgr msgMgr, string msgAppName, string controlName)
        {
            // %CS-SEARCH: bad-control-clock
            // MPR0090: The control register, {0}, is using a clock which is a feature not available in this revision of the device.
            // Device doesn't support CLOCK in control register

            // Localized message summary for M0090
            string M0090_summary = "The control register, {0}, is using a clock which is a feature not available in this revision of the device.";
            // Localized message description for M0090
            string M0090_desc = @"
      The current device does not support the clock feature for the control register.  Check the selected device and switch to a newer revision that supports the feature.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0090_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0090", M0090_summary);
            // The description has no placeholders and is passed to ShowMsg as resolved. An
            // override for it is never run through string.Format, so braces in it stay literal.
            string M0090_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0090", M0090_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0090_summary_param = string.Format(M0090_summary_locres, controlName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0090_loc;
			// CyFormatMsg gets the already-substituted summary, so the names appear in the
			// formatted text. It also fills M0090_loc, which ShowMsg needs and which is only
			// assigned here.
			string M0090_msg_formatted = msgMgr.CyFormatMsg(out M0090_loc, "mpr", "M0090", CyStsMsgFormat.File, M0090_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0090", M0090_msg_formatted, M0090_summary_param, M0090_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0090_loc, null, null, null, null, null);
        }

        /// <summary>
        /// Named alias for M0090 so callers read by meaning. The message code, level and text all
        /// come from M0090.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult ControlUsingClock(CyStsMsgMgr msgMgr, string msgAppName, string controlName)
        {
            // Forwards the arguments unchanged. A null controlName is formatted by string.Format
            // as an empty string, not as an error.
            return M0090(msgMgr, msgAppName, controlName);
        }

        /// <summary>
        /// Raises MPR0091 when a control register uses pulse output mode on a revision without it.
        /// This message is separate from MPR0107 and MPR0108, which cover a missing clock and an
        /// asynchronous clock in pulse mode.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0091(CyStsMsgMgr msgMgr, string msgAppName, string controlName)
        {
            // %CS-SEARCH: contrl-pulse-mode-invalid-block
            // MPR0091: The control register, {0}, is using the pulse output mode which is not available in this revision of the device.
            // Device doesn't support PULSE in control register

            // Localized message summary for M0091
            string M0091_summary = "The control register, {0}, is using the pulse output mode which is not available in this revision of the device.";
            // Localized message description for M0091
            string M0091_desc = @"
      The current device does not support the pulse output feature for the control register.  Check the selected device and switch to a newer revision that supports the feature.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0091_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0091", M0091_summary);
            // If the local summary override uses a placeholder above {0}, the string.Format below
            // throws FormatException, because only one argument is supplied.
            string M0091_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0091", M0091_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0091_summary_param = string.Format(M0091_summary_locres, controlName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0091_loc;
			// The code string "M0091" passed here must match the one given to the lookups and to
			// ShowMsg, or the overrides and the list entry refer to different messages.
			string M0091_msg_formatted = msgMgr.CyFormatMsg(out M0091_loc, "mpr", "M0091", CyStsMsgFormat.File, M0091_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0091", M0091_msg_formatted, M0091_summary_param, M0091_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0091_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0091.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult ControlUsingPulseMode(CyStsMsgMgr msgMgr, string msgAppName, string controlName)
        {
            return M0091(msgMgr, msgAppName, controlName);
        }

        /// <summary>
        /// Raises MPR0092 when a control register uses sync output mode on a revision without it.
        /// The body differs from M0091 only in the code and the text.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0092(CyStsMsgMgr msgMgr, string msgAppName, string controlName)
        {
            // %CS-SEARCH: contrl-sync-mode-invalid-block
            // MPR0092: The control register, {0}, is using the sync output mode which is not available in this revision of the device.
            // Device doesn't support SYNC in control register

            // Localized message summary for M0092
            string M0092_summary = "The control register, {0}, is using the sync output mode which is not available in this revision of the device.";
            // Localized message description for M0092
            string M0092_desc = @"
      The current device does not support the sync output feature for the control register.  Check the selected device and switch to a newer revision that supports the feature.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0092_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0092", M0092_summary);
            // Same override rule as the other messages: the fallback text is used when no local
            // override exists.
            string M0092_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0092", M0092_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0092_summary_param = string.Format(M0092_summary_locres, controlName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0092_loc;
			// Format and location come from the shared message manager. This method only supplies
			// the module "mpr", the code and the formatted summary.
			string M0092_msg_formatted = msgMgr.CyFormatMsg(out M0092_loc, "mpr", "M0092", CyStsMsgFormat.File, M0092_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0092", M0092_msg_formatted, M0092_summary_param, M0092_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0092_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0092.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult ControlUsingSyncMode(CyStsMsgMgr msgMgr, string msgAppName, string controlName)
        {
            return M0092(msgMgr, msgAppName, controlName);
        }

        /// <summary>
        /// Raises MPR0093 when a datapath uses routed reset on a device revision without it. dpName
        /// fills {0}.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0093(CyStsMsgMgr msgMgr, string msgAppName, string dpName)
        {
            // %CS-SEARCH: dp-routedreset-invalid-block
            // MPR0093: The datapath, {0}, is using the routed reset feature which is not available in this revision of the device.
            // Device doesn't support routed resets

            // Localized message summary for M0093
            string M0093_summary = "The datapath, {0}, is using the routed reset feature which is not available in this revision of the device.";
            // Localized message description for M0093
            string M0093_desc = @"
      The current device does not support the routed reset feature for the datapath.  Check the selected device and switch to a newer revision that supports the feature.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0093_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0093", M0093_summary);
            // The description is not formatted, so it must not rely on placeholders.
            string M0093_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0093", M0093_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0093_summary_param = string.Format(M0093_summary_locres, dpName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0093_loc;
			// CyStsMsgFormat.File is used for every message here, so the entry is tied to a file
			// location through M0093_loc.
			string M0093_msg_formatted = msgMgr.CyFormatMsg(out M0093_loc, "mpr", "M0093", CyStsMsgFormat.File, M0093_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0093", M0093_msg_formatted, M0093_summary_param, M0093_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0093_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0093.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult DatapathUsingRoutedReset(CyStsMsgMgr msgMgr, string msgAppName, string dpName)
        {
            // Passes dpName through as the only format argument.
            return M0093(msgMgr, msgAppName, dpName);
        }

        /// <summary>
        /// Raises MPR0094 for a count7 block in alternate mode. The alias calls this CombTC, but
        /// the message text says "alternate mode".
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0094(CyStsMsgMgr msgMgr, string msgAppName, string count7Name)
        {
            // %CS-SEARCH: count7-combtc-invalid-block
            // MPR0094: The count7, {0}, is using alternate mode which is not available in this revision of the device.
            // Device doesn't support alternate modes in count7 blocks

            // Localized message summary for M0094
            string M0094_summary = "The count7, {0}, is using alternate mode which is not available in this revision of the device.";
            // Localized message description for M0094
            string M0094_desc = @"
      The current device does not support the alternate mode of the count7.  Check the selected device and switch to a newer revision that supports the feature.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0094_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0094", M0094_summary);
            // The override lookup is keyed by module "mpr" and code "M0094".
            string M0094_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0094", M0094_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0094_summary_param = string.Format(M0094_summary_locres, count7Name);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0094_loc;
			// The CyDocLoc filled here is handed straight to ShowMsg.
			string M0094_msg_formatted = msgMgr.CyFormatMsg(out M0094_loc, "mpr", "M0094", CyStsMsgFormat.File, M0094_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0094", M0094_msg_formatted, M0094_summary_param, M0094_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0094_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0094.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult Count7UsingCombTC(CyStsMsgMgr msgMgr, string msgAppName, string count7Name)
        {
            return M0094(msgMgr, msgAppName, count7Name);
        }

        /// <summary>
        /// Raises MPR0095 when the LCD control block version does not match the device. Unlike the
        /// earlier messages, the text suggests any revision, not only a newer one.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0095(CyStsMsgMgr msgMgr, string msgAppName, string lcdName)
        {
            // %CS-SEARCH: lcd-invalid-for-device
            // MPR0095: The LCD control block, {0}, is the incorrect version for this device.
            // Device requires a different LCD version

            // Localized message summary for M0095
            string M0095_summary = "The LCD control block, {0}, is the incorrect version for this device.";
            // Localized message description for M0095
            string M0095_desc = @"
      The current device does not support the version of the LCD control block encountered.  Check the selected device and switch to a revision that supports the feature.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0095_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0095", M0095_summary);
            // The description lookup follows the same fallback pattern as the summary.
            string M0095_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0095", M0095_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0095_summary_param = string.Format(M0095_summary_locres, lcdName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0095_loc;
			// Summary substitution must happen before this call, because CyFormatMsg only sees the
			// final string.
			string M0095_msg_formatted = msgMgr.CyFormatMsg(out M0095_loc, "mpr", "M0095", CyStsMsgFormat.File, M0095_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0095", M0095_msg_formatted, M0095_summary_param, M0095_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0095_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0095.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult IncorrectLCDForDevice(CyStsMsgMgr msgMgr, string msgAppName, string lcdName)
        {
            return M0095(msgMgr, msgAppName, lcdName);
        }

        /// <summary>
        /// Raises MPR0096 when a UDB Clock/Enable output drives something other than a UDB clock
        /// input. Three arguments fill {0}, {1} and {2} in order: udbClockEnable, badPort, badInst.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0096(CyStsMsgMgr msgMgr, string msgAppName, string udbClockEnable, string badPort, string badInst)
        {
            // %CS-SEARCH: UDB-clockenable-bad-connection
            // MPR0096: The UDB Clock/Enable components may only drive clocks in UDB content and {0} is connected to {1} on {2} which is not a clock input to the UDB.
            // Non-clock connection to UDB ClockEnable component

            // Localized message summary for M0096
            string M0096_summary = "The UDB Clock/Enable components may only drive clocks in UDB content and {0} is connected to {1} on {2} which is not a clock input to the UDB.";
            // Localized message description for M0096
            string M0096_desc = @"
      The listed UDB clock enable block is driving something besides a clock input for UDB content, which is not allowed.  Update your design and rebuild.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0096_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0096", M0096_summary);
            // An override of this summary must keep at most three placeholders ({0} to {2}), or
            // string.Format throws.
            string M0096_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0096", M0096_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0096_summary_param = string.Format(M0096_summary_locres, udbClockEnable, badPort, badInst);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0096_loc;
			// The formatted summary names the component, the port and the instance, so the list
			// entry identifies the exact connection.
			string M0096_msg_formatted = msgMgr.CyFormatMsg(out M0096_loc, "mpr", "M0096", CyStsMsgFormat.File, M0096_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0096", M0096_msg_formatted, M0096_summary_param, M0096_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0096_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0096; the argument order matches M0096.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult BadUDBClockEnableConnection(CyStsMsgMgr msgMgr, string msgAppName, string udbClockEnable, string badPort, string badInst)
        {
            return M0096(msgMgr, msgAppName, udbClockEnable, badPort, badInst);
        }

        /// <summary>
        /// Raises MPR0097 when an asynchronous global clock drives a UDB clock/enable set to
        /// synchronous. udbClockEnable fills {0} and clockName fills {1}.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0097(CyStsMsgMgr msgMgr, string msgAppName, string udbClockEnable, string clockName)
        {
            // %CS-SEARCH: asyncglobalclock-driving-syncenable
            // MPR0097: The global clock driving the UDB clock/enable, {0}, is {1} and is configured to be asynchronous and the UDB clock/enable is configured for synchronous. 
            // Synchronous clock is configured as Asynchronous

            // Localized message summary for M0097
            string M0097_summary = "The global clock driving the UDB clock/enable, {0}, is {1} and is configured to be asynchronous and the UDB clock/enable is configured for synchronous. ";
            // Localized message description for M0097
            string M0097_desc = @"
      The UDB clock/enable component is configured to expect a synchronous clock, however the clock driving it is a global clock configured as asynchronous. Review your clock configurations and component requirements, update the design, and rebuild.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0097_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0097", M0097_summary);
            // The summary text ends with a trailing space, which is kept in the list entry unless
            // an override replaces it.
            string M0097_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0097", M0097_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0097_summary_param = string.Format(M0097_summary_locres, udbClockEnable, clockName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0097_loc;
			// The location comes back through the out parameter and goes only to ShowMsg.
			string M0097_msg_formatted = msgMgr.CyFormatMsg(out M0097_loc, "mpr", "M0097", CyStsMsgFormat.File, M0097_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0097", M0097_msg_formatted, M0097_summary_param, M0097_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0097_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0097.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult CantSyncAnAsyncGlobalClock(CyStsMsgMgr msgMgr, string msgAppName, string udbClockEnable, string clockName)
        {
            return M0097(msgMgr, msgAppName, udbClockEnable, clockName);
        }

        /// <summary>
        /// Raises MPR0098 for an AMuxHW signal that connects to something other than a single GPIO
        /// analog pin. signalName fills {0} and compName fills {1}; both are shown inside quotes.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0098(CyStsMsgMgr msgMgr, string msgAppName, string signalName, string compName)
        {
            // %CS-SEARCH: amuxhw-bad-connection
            // MPR0098: Signal "{0}" is expected to connect to only one GPIO analog pin but instead it connects to "{1}". Please fix the connection.
            // Bad AMuxHW connection

            // Localized message summary for M0098
            string M0098_summary = "Signal \"{0}\" is expected to connect to only one GPIO analog pin but instead it connects to \"{1}\". Please fix the connection.\n    ";
            // Localized message description for M0098
            string M0098_desc = @"AMuxHW (Hardware Amux) only supports controlled analog connections to GPIOs. Please make sure all the controlled analog connections are connected to GPIOs.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0098_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0098", M0098_summary);
            // Unlike most descriptions here, this one starts without a leading newline.
            string M0098_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0098", M0098_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0098_summary_param = string.Format(M0098_summary_locres, signalName, compName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0098_loc;
			// The summary ends with a newline and spaces, and that text is passed through
			// formatting as is.
			string M0098_msg_formatted = msgMgr.CyFormatMsg(out M0098_loc, "mpr", "M0098", CyStsMsgFormat.File, M0098_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0098", M0098_msg_formatted, M0098_summary_param, M0098_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0098_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0098.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InvalidAMuxHWConnection(CyStsMsgMgr msgMgr, string msgAppName, string signalName, string compName)
        {
            return M0098(msgMgr, msgAppName, signalName, compName);
        }

        /// <summary>
        /// Raises MPR0099 when a pin connected to an analog HW mux is also used as a digital HW
        /// output.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0099(CyStsMsgMgr msgMgr, string msgAppName, string pinName)
        {
            // %CS-SEARCH: invalid-pin-configuration
            // MPR0099: Cannot use pin {0} as digital HW output when it is connected to an analog HW mux.
            // Pin can't be used as digital HW output when connected to an analog mux

            // Localized message summary for M0099
            string M0099_summary = "Cannot use pin {0} as digital HW output when it is connected to an analog HW mux.";
            // Localized message description for M0099
            string M0099_desc = @"
      If a GPIO pin is connected to an AMuxHW component, its digital input is expected to be used by the matching digital control signal on the AMuxHW component. So this GPIO pin's digital input signal should be reserved for the matching digital control signal on AMuxHW component only.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0099_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0099", M0099_summary);
            // The description explains that the pin's digital input is reserved for the AMuxHW
            // control signal.
            string M0099_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0099", M0099_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0099_summary_param = string.Format(M0099_summary_locres, pinName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0099_loc;
			// Only pinName is substituted. The location is determined here, not by the caller.
			string M0099_msg_formatted = msgMgr.CyFormatMsg(out M0099_loc, "mpr", "M0099", CyStsMsgFormat.File, M0099_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0099", M0099_msg_formatted, M0099_summary_param, M0099_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0099_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0099.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InvalidGPIOConfig(CyStsMsgMgr msgMgr, string msgAppName, string pinName)
        {
            return M0099(msgMgr, msgAppName, pinName);
        }

        /// <summary>
        /// Raises MPR0100 when a DSM has an external Vssa connection the selected device lacks. The
        /// supported device families are stated only in the message text, not checked here.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0100(CyStsMsgMgr msgMgr, string msgAppName, string dsmodName)
        {
            // %CS-SEARCH: dsmod-bad-vssa-connection
            // MPR0100: External Vssa connection only exists on version ES3 or later of PSoC 3 devices or on all versions of PSoC 5 devices. DSM "{0}" contains invalid Vssa connection.
            // DSM component has an external Vssa connection which is incompatable with the selected device

            // Localized message summary for M0100
            string M0100_summary = "External Vssa connection only exists on version ES3 or later of PSoC 3 devices or on all versions of PSoC 5 devices. DSM \"{0}\" contains invalid Vssa connection.";
            // Localized message description for M0100
            string M0100_desc = @"
      The current device does not support the connection of external Vssa on DSM. This hardware connection only exists on PSoC 3 version ES3 or later and PSoC 5 devices. Check the selected device and switch to a revision that supports the feature.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0100_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0100", M0100_summary);
            // The description repeats the device rule, so an override should keep the summary and
            // the description consistent.
            string M0100_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0100", M0100_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0100_summary_param = string.Format(M0100_summary_locres, dsmodName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0100_loc;
			// The DSM name has already been substituted in quotes before this call.
			string M0100_msg_formatted = msgMgr.CyFormatMsg(out M0100_loc, "mpr", "M0100", CyStsMsgFormat.File, M0100_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0100", M0100_msg_formatted, M0100_summary_param, M0100_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0100_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0100.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult IncorrectDSMForDevice(CyStsMsgMgr msgMgr, string msgAppName, string dsmodName)
        {
            return M0100(msgMgr, msgAppName, dsmodName);
        }

        /// <summary>
        /// Raises MPR0101 for an invalid DSM Qtz Reference connection. The allowed connections are
        /// listed only in the description, which the summary points the user to.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0101(CyStsMsgMgr msgMgr, string msgAppName, string dsmodName)
        {
            // %CS-SEARCH: qtzref-bad-connection
            // MPR0101: Qtz Reference connection of DSM "{0}" is invalid. Please follow the message details to fix the connection.
            // Incorrect DSM Qtz Reference connection

            // Localized message summary for M0101
            string M0101_summary = "Qtz Reference connection of DSM \"{0}\" is invalid. Please follow the message details to fix the connection.";
            // Localized message description for M0101
            string M0101_desc = @"
      DSM component Qtz Reference can only be connected to one of the following connections: (1) an analog non-connect component that indicates it is not connected, (2) DSM negative input, or (3) an AMux component (except AMuxHw) that has its common connection connected to the DSM negative input.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0101_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0101", M0101_summary);
            // The description holds the three allowed connection forms. Dropping them in an
            // override leaves the summary's reference to "message details" without content.
            string M0101_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0101", M0101_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0101_summary_param = string.Format(M0101_summary_locres, dsmodName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0101_loc;
			// Same single formatting pass as the other messages.
			string M0101_msg_formatted = msgMgr.CyFormatMsg(out M0101_loc, "mpr", "M0101", CyStsMsgFormat.File, M0101_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0101", M0101_msg_formatted, M0101_summary_param, M0101_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0101_loc, null, null, null, null, null);
        }

        /// <summary>
        /// Named alias for M0101.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult IncorrectDSMQtzRefConn(CyStsMsgMgr msgMgr, string msgAppName, string dsmodName)
        {
            return M0101(msgMgr, msgAppName, dsmodName);
        }

        /// <summary>
        /// Raises MPR0102 when a datapath's registered output is attached more than once. This
        /// method and its alias are public, while the other messages in this class are internal.
        /// The text uses the placeholders in the order {1}, {0}, {2}, {3}, so which argument lands
        /// where depends on the position in the Format call, not on the reading order.
        /// </summary>
        public static CyStsMsgDisp.CyDialogResult M0102(CyStsMsgMgr msgMgr, string msgAppName, string outName, string dpName, string secondSig, string firstSig)
        {
            // %CS-SEARCH: datapath-regout-invalid
            // MPR0102: The registered output for "{1}" on datapath "{0}" attempting to drive "{2}" is already driving "{3}".
            // Registered datapath output being driven more than once.

            // Localized message summary for M0102
            string M0102_summary = "The registered output for \"{1}\" on datapath \"{0}\" attempting to drive \"{2}\" is already driving \"{3}\".";
            // Localized message description for M0102
            string M0102_desc = @"
      The usage model for the datapath allows the registered version of an output to be attached to the component only once. Update the configuration of your datapath and rebuild the design.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0102_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0102", M0102_summary);
            // An override must keep no more than four placeholders ({0} to {3}).
            string M0102_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0102", M0102_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0102_summary_param = string.Format(M0102_summary_locres, outName, dpName, secondSig, firstSig);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0102_loc;
			// The formatted summary names both the new signal and the signal already driven.
			string M0102_msg_formatted = msgMgr.CyFormatMsg(out M0102_loc, "mpr", "M0102", CyStsMsgFormat.File, M0102_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0102", M0102_msg_formatted, M0102_summary_param, M0102_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0102_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Public alias for M0102; the argument order must match M0102 exactly, because every
        /// parameter is a string and a swap would not fail to compile.
        /// </summary>
        public static CyStsMsgDisp.CyDialogResult DatapathRegOutOveruse(CyStsMsgMgr msgMgr, string msgAppName, string outName, string dpName, string secondSig, string firstSig)
        {
            return M0102(msgMgr, msgAppName, outName, dpName, secondSig, firstSig);
        }

        /// <summary>
        /// Raises MPR0103 when auto-enable Vref comparators exceed the chip's comparator count.
        /// currNum and maxNum are integers, for example 5 and 4, giving "contains 5 comparators
        /// which exceeds the maximum number (4)".
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0103(CyStsMsgMgr msgMgr, string msgAppName, int currNum, int maxNum)
        {
            // %CS-SEARCH: too-many-auto-vref-comparators
            // MPR0103: Each auto Enable Vref requires a dedicated comparator resource, your current design now contains {0} comparators which exceeds the maximum number ({1}) of hardware comparator resources on chip. 
            // Too many Vref comparators detected

            // Localized message summary for M0103
            string M0103_summary = "Each auto Enable Vref requires a dedicated comparator resource, your current design now contains {0} comparators which exceeds the maximum number ({1}) of hardware comparator resources on chip. ";
            // Localized message description for M0103
            string M0103_desc = @"
      Auto Enable Vref requires a dedicated comparator resource to function properly. Your design now contains more comparator resources than the hardware resources the chip has. You can choose to remove certain comparators in your design or remove auto enable vref to resolve the problem.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0103_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0103", M0103_summary);
            // The description suggests removing comparators or turning off auto-enable Vref.
            string M0103_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0103", M0103_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0103_summary_param = string.Format(M0103_summary_locres, currNum, maxNum);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0103_loc;
			// The integers were formatted with the current culture by string.Format before this
			// call.
			string M0103_msg_formatted = msgMgr.CyFormatMsg(out M0103_loc, "mpr", "M0103", CyStsMsgFormat.File, M0103_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0103", M0103_msg_formatted, M0103_summary_param, M0103_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0103_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0103; this method does not compare currNum with maxNum.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InsufficientComparator(CyStsMsgMgr msgMgr, string msgAppName, int currNum, int maxNum)
        {
            return M0103(msgMgr, msgAppName, currNum, maxNum);
        }

        /// <summary>
        /// Raises MPR0104 when an auto-enabled Vref shares a net on an AMux with other connections.
        /// The arguments are autoVref ({0}), amux ({1}) and net ({2}), and the text uses {2} before
        /// {1}.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0104(CyStsMsgMgr msgMgr, string msgAppName, string autoVref, string amux, string net)
        {
            // %CS-SEARCH: net-with-invalid-auto-vref
            // MPR0104: Auto-enabled Vref '{0}' has to be the only connection on net '{2}' connected to AMux '{1}'. 
            // Too many connections on a net which has the auto-enable vref

            // Localized message summary for M0104
            string M0104_summary = "Auto-enabled Vref '{0}' has to be the only connection on net '{2}' connected to AMux '{1}'. ";
            // Localized message description for M0104
            string M0104_desc = @"
      To guarantee that the auto-enable vref works with analog place
      and route, the auto-enabled vref (which may be automatically
      combined with other like-valued auto-enable vrefs) has to be the
      only other connection on the net connected to an analog mux
      component.  This is because nets with auto-enabled vrefs may
      need to be split to optimize resource utilization and improve
      routability, and we can't split the connection on the analog
      mux.  You can turn off the auto-enable feature by reconfiguring
      the component.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0104_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0104", M0104_summary);
            // The multi-line description keeps its embedded line breaks and indentation.
            string M0104_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0104", M0104_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0104_summary_param = string.Format(M0104_summary_locres, autoVref, amux, net);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0104_loc;
			// Placeholder order in the text does not matter to CyFormatMsg, which receives the
			// finished summary.
			string M0104_msg_formatted = msgMgr.CyFormatMsg(out M0104_loc, "mpr", "M0104", CyStsMsgFormat.File, M0104_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0104", M0104_msg_formatted, M0104_summary_param, M0104_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0104_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0104.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InvalidAutoEnableVrefConnection(CyStsMsgMgr msgMgr, string msgAppName, string autoVref, string amux, string net)
        {
            return M0104(msgMgr, msgAppName, autoVref, amux, net);
        }

        /// <summary>
        /// Raises MPR0105 when an auto-enabled Vref may reach a component with Vref power control
        /// through an Amux. The text uses {1} twice, so compName appears twice in the summary.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0105(CyStsMsgMgr msgMgr, string msgAppName, string autoVref, string compName, string AMuxName)
        {
            // %CS-SEARCH: connection-confusing-to-layout
            // MPR0105: Auto_enabled Vref '{0}' has possibilities to be connected to component '{1}' during run time through Amux '{2}'. However, component '{1}' has capacity to power on/off vref component.
            // Confusing connection that may cause problems to layout

            // Localized message summary for M0105
            string M0105_summary = "Auto_enabled Vref '{0}' has possibilities to be connected to component '{1}' during run time through Amux '{2}'. However, component '{1}' has capacity to power on/off vref component.";
            // Localized message description for M0105
            string M0105_desc = @"
      Components such as ""Comparator"", ""PGA"", and ""ABuf"" have power control over vref on hardware. This means that a vref connected to any of these components will power on/off according to the component's power status. However, an auto-enabled vref, by definition, will always remain powered on.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0105_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0105", M0105_summary);
            // The doubled quotes in the verbatim description produce single quote characters.
            string M0105_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0105", M0105_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0105_summary_param = string.Format(M0105_summary_locres, autoVref, compName, AMuxName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0105_loc;
			// This is the only message here whose ShowMsg call uses CyStsMsgType.APR instead of
			// FITTER, so it is reported under a different message type than the rest of the class.
			string M0105_msg_formatted = msgMgr.CyFormatMsg(out M0105_loc, "mpr", "M0105", CyStsMsgFormat.File, M0105_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0105", M0105_msg_formatted, M0105_summary_param, M0105_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.APR, CyStsMsgResult.OK, M0105_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0105.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult ConfusingAutoEnableVrefConnection(CyStsMsgMgr msgMgr, string msgAppName, string autoVref, string compName, string AMuxName)
        {
            return M0105(msgMgr, msgAppName, autoVref, compName, AMuxName);
        }

        /// <summary>
        /// Raises MPR0107 when a control register in pulse or sync mode has no clock input.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0107(CyStsMsgMgr msgMgr, string msgAppName, string controlName)
        {
            // %CS-SEARCH: contrl-sync-or-pulse-mode-missing-clock-block
            // MPR0107: The control register, {0}, is configured for pulse or sync mode and is missing a clock input.
            // Control register configured for sync or pulse mode is missing a clock

            // Localized message summary for M0107
            string M0107_summary = "The control register, {0}, is configured for pulse or sync mode and is missing a clock input.";
            // Localized message description for M0107
            string M0107_desc = @"
      A control register configured to use the pulse or sync modes must have a clock assigned.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0107_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0107", M0107_summary);
            // The description states the rule that pulse and sync modes require a clock.
            string M0107_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0107", M0107_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0107_summary_param = string.Format(M0107_summary_locres, controlName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0107_loc;
			// A single pass through CyFormatMsg, as in the other messages.
			string M0107_msg_formatted = msgMgr.CyFormatMsg(out M0107_loc, "mpr", "M0107", CyStsMsgFormat.File, M0107_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0107", M0107_msg_formatted, M0107_summary_param, M0107_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0107_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0107.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult ControlMissingClock(CyStsMsgMgr msgMgr, string msgAppName, string controlName)
        {
            return M0107(msgMgr, msgAppName, controlName);
        }

        /// <summary>
        /// Raises MPR0108 when a control register in pulse mode uses an asynchronous clock. Sync
        /// mode is not covered by this message.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0108(CyStsMsgMgr msgMgr, string msgAppName, string controlName)
        {
            // %CS-SEARCH: contrl-async-in-pulse-mode-blockPart1
            // MPR0108: The control register, {0}, is configured for pulse mode and is using an asynchronous clock which is not allowed.
            // Control register is configured for pulse mode but is using an async clock

            // Localized message summary for M0108
            string M0108_summary = "The control register, {0}, is configured for pulse mode and is using an asynchronous clock which is not allowed.";
            // Localized message description for M0108
            string M0108_desc = @"
      A control register configured to use pulse mode must have a synchronous clock assigned.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0108_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0108", M0108_summary);
            // The description states that pulse mode requires a synchronous clock.
            string M0108_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0108", M0108_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0108_summary_param = string.Format(M0108_summary_locres, controlName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0108_loc;
			// The location goes to ShowMsg as in the other messages.
			string M0108_msg_formatted = msgMgr.CyFormatMsg(out M0108_loc, "mpr", "M0108", CyStsMsgFormat.File, M0108_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0108", M0108_msg_formatted, M0108_summary_param, M0108_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0108_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0108; the name says PulseModeAsync and the message applies to control
        /// registers.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult PulseModeAsync(CyStsMsgMgr msgMgr, string msgAppName, string controlName)
        {
            return M0108(msgMgr, msgAppName, controlName);
        }

        /// <summary>
        /// Raises MPR0109 when a component connected to a Terminal Reserve component has no fixed
        /// placement. The description names the ForceComponentFixed directive as the way to resolve
        /// it.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0109(CyStsMsgMgr msgMgr, string msgAppName, string compName)
        {
            // %CS-SEARCH: component-cant-be-of-type-terminalreserve
            // MPR0109: Component "{0}" must have a fixed placement because it is connected to a Terminal Reserve component; to fix, add a placement directive.
            // Component connected to a Terminal Reserve component has no fixed placement

            // Localized message summary for M0109
            string M0109_summary = "Component \"{0}\" must have a fixed placement because it is connected to a Terminal Reserve component; to fix, add a placement directive.";
            // Localized message description for M0109
            string M0109_desc = @"
      Each component which is connected to the ""Terminal Reserve""
      component must have a fixed placement. This is to ensure that
      the identify of the component terminal is well defined.  You can
      provide a fixed component placement by adding a
      ForceComponentFixed Directive in the Design Wide Resources.
    ";

            // Resolve the message summary and the message description using local overrides
            string M0109_summary_locres = msgMgr.GetLocalizedSummary("mpr", "M0109", M0109_summary);
            // The doubled quotes around Terminal Reserve become plain quotes in the shown text.
            string M0109_desc_locres = msgMgr.GetLocalizedDesc("mpr", "M0109", M0109_desc);

            // Subsititute parameters, as necessary, into the message summary
            string M0109_summary_param = string.Format(M0109_summary_locres, compName);

			// Lets translate these nice and early since we only go through 'CyFormatMsg' once.
			NorleNo.Common.Base.CyDocLoc M0109_loc;
			// Only compName is substituted, and it appears in quotes.
			string M0109_msg_formatted = msgMgr.CyFormatMsg(out M0109_loc, "mpr", "M0109", CyStsMsgFormat.File, M0109_summary_param, msgAppName);
 
            // Issue message - CyFormatMsg will figure out what to send to the Error List Box
            return msgMgr.ShowMsg("mpr", "M0109", M0109_msg_formatted, M0109_summary_param, M0109_desc_locres, null, CyStsMsgLevel.Error, CyStsMsgType.FITTER, CyStsMsgResult.OK, M0109_loc, null, null, null, null, null);
        }
        /// <summary>
        /// Named alias for M0109; the name says NoManualPlacement, and the message itself asks for
        /// a fixed placement.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult NoManualPlacement(CyStsMsgMgr msgMgr, string msgAppName, string compName)
        {
            return M0109(msgMgr, msgAppName, compName);
        }
    }
}
