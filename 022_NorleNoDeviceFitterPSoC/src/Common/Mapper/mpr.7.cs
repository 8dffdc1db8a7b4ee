/*
 * Builds and shows fitter status messages for the codes M0150 through M0170, plus one forward to
 * M0149. Each coded method follows the same steps. It localizes a default summary and an extended
 * description under the "mpr" source and its own code. It fills the summary's placeholders with
 * the caller's arguments. CyFormatMsg turns that into the status string and a document location,
 * and ShowMsg receives all of it; the method returns ShowMsg's dialog result. Each descriptive
 * wrapper only forwards to one coded method. Every message is shown at NOTICE level with an OK
 * result, and all use SUMMARY type except M0157, which uses WARNING.
 */
namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    public static partial class mpr
    {
        /// <summary>
        /// Invalid SCB Mode
        /// </summary>
        /// <param name="msgMgr">instance of cyMsgMgr</param>
        /// <param name="msgAppName">AppName of fitter</param>
        /// <param name="instname">SCB Instance Name</param>
        /// <param name="mode">Invalid Mode</param>
        /// <returns></returns>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidSCBMode(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instname, System.String mode)
        {
            // Forwards all four arguments unchanged and in the same order to M0149, and returns
            // that method's dialog result directly.
            return M0149( msgMgr,  msgAppName,  instname,  mode);
        }
        /// <summary>
        /// Reports a pin instance that needs a clock on a device whose pins cannot be clocked
        /// locally. instname fills placeholder {0}, and ShowMsg's dialog result is returned
        /// unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0150(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instname)
        {
            // This is only the default summary template. The template returned for key M0150 is
            // the one that gets formatted. It must not use any placeholder above {0}, because only
            // one argument is supplied and String.Format throws FormatException for a higher
            // index.
            System.String msg = "Pin component \"{0}\" is configured to require a clock, which is not supported by this device.";
            // The extended description is localized but never passed through String.Format, so
            // literal braces in it would need no escaping.
            System.String extDesc = "The Pins of this device do not support local clocking. You must change the configuration of the Pin to remove the clock requirement. Refer to the Pins component datasheet for more information.";

            // The summary must be looked up before formatting, because the localized template, not
            // msg, receives instname. Example: instname "Pin_1" produces Pin component "Pin_1" is
            // configured to require a clock.... A null instname formats as an empty string between
            // the quotes.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0150", msg);
            // The "mpr" source and "M0150" code used here match the pair used in the summary
            // lookup, in CyFormatMsg and in ShowMsg, so every step refers to the same message.
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0150", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, instname);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // CyFormatMsg must run before ShowMsg because it assigns docLoc, which ShowMsg takes
            // as its last argument. The formatted summary is passed here and again to ShowMsg,
            // next to the status string this call returns.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0150", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            // Passes the localized description and null as the sixth argument, with NOTICE level,
            // SUMMARY type and OK result. The resulting CyDialogResult is returned to the caller
            // as is.
            return msgMgr.ShowMsg("mpr", "M0150", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Invalid Pin Clocking
        /// </summary>
        /// <param name="msgMgr">instance of cyMsgMgr</param>
        /// <param name="msgAppName">AppName of fitter</param>
        /// <param name="instname">PIN Instance Name</param>
        /// <returns></returns>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidP4PinClocking(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instname)
        {
            // Contains nothing but the call, so changing the text, level or type of this message
            // means editing M0150.
            return M0150(msgMgr, msgAppName, instname);
        }
        /// <summary>
        /// Reports a clock divider whose source is not HFCLK. The single instname argument fills
        /// placeholder {0} of the summary.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0151(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instname)
        {
            // Only placeholder {0} appears, and it is wrapped in quotes around the clock instance
            // name. Example: "Clock_2" gives Clock divider "Clock_2" is configured with a source
            // other than HFCLK....
            System.String msg = "Clock divider \"{0}\" is configured with a source other than HFCLK, which is not supported by this device.";
            System.String extDesc = "The clock dividers of this device do not support a source other than HFCLK. You must change the configuration of this clock. Refer to the System Clock Editor help topic for more information.";

            // The localized template for M0151 replaces msg before formatting. Any localized text
            // must keep to placeholder index 0.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0151", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0151", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, instname);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // docLoc is filled here and then handed to ShowMsg, so the two calls cannot be
            // swapped.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0151", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            // Uses the same NOTICE, SUMMARY and OK settings as the other clock and pin checks in
            // this group.
            return msgMgr.ShowMsg("mpr", "M0151", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Invalid Clock Divider Source
        /// </summary>
        /// <param name="msgMgr">instance of cyMsgMgr</param>
        /// <param name="msgAppName">AppName of fitter</param>
        /// <param name="instname">Clock Instance Name</param>
        /// <returns></returns>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidClockDividerSource(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instname)
        {
            // Passes all three arguments straight through to M0151 and returns its dialog result.
            return M0151(msgMgr, msgAppName, instname);
        }
        /// <summary>
        /// Reports a cycle among clock phase-alignment settings. The instnames parameter arrives as
        /// one string, and any joining of several clock names into it is done by the caller before
        /// this point.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0152(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instnames)
        {
            // Example: instnames "ClkA, ClkB" gives Clock components "ClkA, ClkB" contain circular
            // phase alignment settings.... The whole string lands between one pair of quotes.
            System.String msg = "Clock components \"{0}\" contain circular phase alignment settings that cannot be satisfied. Break the cycle to allow proper configuration.";
            // The description is passed to GetLocalizedDesc as written, including its double
            // spaces between sentences.
            System.String extDesc = "Clocks can only phase align with already started clocks.  As a result there can not be any circular chaining references or nothing in the chain can be started.";

            // The lookup uses code M0152. A localized template with more than one placeholder
            // would make the format step throw, because only instnames is supplied.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0152", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0152", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, instnames);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // As elsewhere, the formatted summary is reused as the fourth argument here and as the
            // fourth argument to ShowMsg.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0152", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0152", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// This wrapper takes the plural instnames just like M0152 and passes it along unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CircularClockAlignment(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instnames)
        {
            return M0152(msgMgr, msgAppName, instnames);
        }
        /// <summary>
        /// Reports one routed signal whose synchronization differs between two clocks. This is one
        /// of the three-argument messages in the file.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0153(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String signalName, System.String firstClock, System.String secondClock)
        {
            // Placeholders {0}, {1} and {2} take signalName, firstClock and secondClock in that
            // order. Example: "sig", "ClkA", "ClkB" gives The synchronization of signal "sig" in
            // clocks ClkA and ClkB must match.... The clock names are not quoted.
            System.String msg = "The synchronization of signal \"{0}\" in clocks {1} and {2} must match. Update the clocks to have matching synchronization settings.";
            System.String extDesc = "Routed signals used in multiple design-wide clocks must have the same synchronization in each clock.  For all clocks configured to be routed signals, open each Configure dialog by double-clicking in the DWR System Clock Editor. Under the Advanced tab, update the synchronization setting to match the other clocks.";

            // A localized template may reorder the three placeholders, because String.Format fills
            // them by index, not by position.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0153", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0153", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, signalName, firstClock, secondClock);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // The status string and docLoc produced here feed the ShowMsg call below. CyFormatMsg
            // also receives msgAppName, which ShowMsg does not.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0153", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0153", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Keeps the argument order signalName, firstClock, secondClock when forwarding to M0153.
        /// Swapping the two clocks only swaps their positions in the text.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ClkGenNonmatchingSync(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String signalName, System.String firstClock, System.String secondClock)
        {
            return M0153(msgMgr, msgAppName, signalName, firstClock, secondClock);
        }
        /// <summary>
        /// Reports a pin that requires OVTIO on a device whose IOs lack it. pinName fills {0}, and
        /// the template places it between commas rather than quotes.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0154(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String pinName)
        {
            System.String msg = "Pin, {0}, is configured to require OVTIO which is not available in the IOs of the current device.";
            // The default description begins and ends with a line break and indentation. These
            // characters are passed to GetLocalizedDesc exactly as written.
            System.String extDesc = "\r\n      The current device does not contains pins that support the OVTIO feature.\r\n    ";

            // Example: pinName "LED" gives Pin, LED, is configured to require OVTIO....
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0154", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0154", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, pinName);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // docLoc is assigned here and must exist before ShowMsg is called below.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0154", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0154", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards pinName to M0154 unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NoPinWithOvtIo(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String pinName)
        {
            return M0154(msgMgr, msgAppName, pinName);
        }
        /// <summary>
        /// Reports a pin that uses an OVTIO input buffer mode unavailable on the current device. It
        /// shares the comma-delimited pin placeholder style of M0154 but has its own code, M0155.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0155(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String pinName)
        {
            System.String msg = "Pin, {0}, is configured to use an OVTIO input buffer mode which is not available on the current device.";
            System.String extDesc = "\r\n      The pins in the current device do not support the OVTIO input buffer mode selected.\r\n    ";

            // The lookups are keyed by M0155. Reusing M0154's key here would fetch the other
            // message's localized text.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0155", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0155", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, pinName);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // The BASIC_TITEM_SPREF format is the same one used for every message in this file.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0155", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0155", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards to M0155 and returns its dialog result unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult OvtIBModeInvalidOnV2(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String pinName)
        {
            return M0155(msgMgr, msgAppName, pinName);
        }
        /// <summary>
        /// Reports an input clock that is too fast to synchronize. It takes five text arguments
        /// whose order in the parameter list differs from their order in the summary text.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0156(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String compName, System.String inClkName, System.String inClkFreq, System.String syncClkName, System.String syncClkFreq)
        {
            // Placeholder {1} comes before {0} in the text. Example: compName "Comp", inClkName
            // "ClkIn", inClkFreq "24 MHz", syncClkName "ClkSync", syncClkFreq "12 MHz" gives Input
            // clock "ClkIn" connected to component "Comp" is configured to run at "24 MHz" but
            // needs to sync to clock "ClkSync" running at "12 MHz.".
            System.String msg = "Input clock \"{1}\" connected to component \"{0}\" is configured to run at \"{2}\" but needs to sync to clock \"{3}\" running at \"{4}.\"";
            // The description's rule on running more than half the speed of the synchronizing
            // clock is message text only. No comparison of frequencies happens in this method.
            System.String extDesc = "\r\n      A component has an input clock requiring synchronization. However, the input clock is running more than half the speed of the clock to which it is synchronized.  Either reduce the speed of the input clock or chose a clock that does not need to be synchronized.\r\n    ";

            // The frequencies arrive as strings already formatted by the caller, so units and
            // precision come through exactly as given.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0156", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0156", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, compName, inClkName, inClkFreq, syncClkName, syncClkFreq);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // Receives the fully substituted five-argument summary.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0156", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0156", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Passes all five text arguments to M0156 in the same order, compName first, so that the
        /// placeholder indices still line up.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SourceClockTooFastToSync(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String compName, System.String inClkName, System.String inClkFreq, System.String syncClkName, System.String syncClkFreq)
        {
            return M0156(msgMgr, msgAppName, compName, inClkName, inClkFreq, syncClkName, syncClkFreq);
        }
        /// <summary>
        /// Reports a master clock derived from a pin set to be synchronous. This is the only
        /// message in the file shown with WARNING type instead of SUMMARY.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0157(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String pinName)
        {
            // Example: pinName "ClkPin" gives Master clock is derived from pin "ClkPin" which is
            // configured to be synchronous.
            System.String msg = "Master clock is derived from pin \"{0}\" which is configured to be synchronous.";
            System.String extDesc = "\r\n      Deriving Master clock from a pin that is configured to be synchronous can produce a circular dependency which may not operate properly.  It is recommended that the pin be changed to not have its input synchronized.\r\n    ";

            // The lookups use M0157. The localized text must keep to one placeholder.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0157", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0157", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, pinName);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0157", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            // The level stays NOTICE and the result stays OK, as in the other methods. Only the
            // message type argument differs here, being WARNING.
            return msgMgr.ShowMsg("mpr", "M0157", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.WARNING, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards pinName to M0157, so callers of this name get the WARNING-typed message.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult MasterClkSourcedFromSyncedPin(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String pinName)
        {
            return M0157(msgMgr, msgAppName, pinName);
        }
        /// <summary>
        /// Reports UDBClockEnable components that could not be solved because of a cycle. The set
        /// arrives as one preformatted string.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0158(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String udbClockEnableSet)
        {
            // {0} sits at the end of the template after a colon, so the caller's list is appended
            // as is. Example: "en_a, en_b" gives ...between them: en_a, en_b.
            System.String msg = "The following UDBClockEnable components were unable to be solved due to a cycle in the connectivity between them: {0}";
            System.String extDesc = "\r\n      The UDBClockEnable components listed contain a cycle between them and a solution could not be determined.\r\n    ";

            // The localized template for M0158 is what receives udbClockEnableSet.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0158", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0158", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, udbClockEnableSet);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // docLoc is produced here for the ShowMsg call that follows.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0158", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0158", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards the set string unchanged to M0158.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnableToRemapUDBClockEnableCycle(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String udbClockEnableSet)
        {
            return M0158(msgMgr, msgAppName, udbClockEnableSet);
        }
        /// <summary>
        /// Reports a clock connected to a component input that does not accept clock dividers.
        /// clkName, instName and portName fill {0}, {1} and {2}.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0159(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String clkName, System.String instName, System.String portName)
        {
            // instName and portName are joined by a colon inside one pair of quotes. Example:
            // "Clk", "UART", "clock" gives clock "Clk" connected to "UART:clock".
            System.String msg = "Invalid connection for clock \"{0}\" connected to \"{1}:{2}\". The component input does not support clock dividers.";
            System.String extDesc = "This use of the clock component cannot be supported in the target device family. Clock inputs on components are the only valid targets for the clock dividers and HFCLK. Update your design and rebuild.";

            // All three arguments are applied by index to the localized template for M0159.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0159", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0159", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, clkName, instName, portName);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // docLoc from this call goes to ShowMsg as its last argument.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0159", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0159", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards the three names to M0159 in the same order.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidP4ClockConnGlobal(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String clkName, System.String instName, System.String portName)
        {
            return M0159(msgMgr, msgAppName, clkName, instName, portName);
        }
        /// <summary>
        /// Reports a requested clock divider larger than the device maximum. The two Int64 values
        /// are formatted into the text by String.Format.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0160(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.Int64 clkDivider, System.String clkName, System.Int64 maxClkDivider)
        {
            // With no format specifier, the integers print as plain digits in the current culture.
            // Example: clkDivider 70000, clkName "Clk", maxClkDivider 65536 gives Unable to create
            // a divider of 70000 for clock "Clk."  The maximum possible divider for this device is
            // 65536.
            System.String msg = "Unable to create a divider of {0} for clock \"{1}.\"  The maximum possible divider for this device is {2}.";
            System.String extDesc = "Too large of or too many clock dividers requested. There is a maximum number of clock dividers (used for digital, analog, and fixed function clocks) available depending on the device selected.";

            // The localized template receives the two numbers boxed as objects, alongside the
            // clock name.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0160", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0160", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, clkDivider, clkName, maxClkDivider);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // The status string built here already contains both numbers.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0160", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0160", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards clkDivider, clkName and maxClkDivider to M0160 unchanged, keeping the numeric
        /// types.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnableToChainClockDividers(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.Int64 clkDivider, System.String clkName, System.Int64 maxClkDivider)
        {
            return M0160(msgMgr, msgAppName, clkDivider, clkName, maxClkDivider);
        }
        /// <summary>
        /// Reports a pin that requires both port adapter and over-voltage tolerance. pinName fills
        /// {0}.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0161(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String pinName)
        {
            // The default summary is passed on exactly as written, including its first character.
            // Example: "P0" fills the quoted placeholder as Pin "P0" cannot require both....
            System.String msg = " Pin \"{0}\" cannot require both port adapter and over-voltage tolerance.";
            // The description is passed to GetLocalizedDesc exactly as written, including its
            // embedded line breaks, indentation and the "&gt;" character sequence.
            System.String extDesc = "\r\n    This pin is configured to use both over-voltage tolerance (OVT) and port adapter features. \r\n    However, the selected device does not support port adapter functionality on OVT pins. \r\n    Please update the configuration to remove one of these requirements. \r\n    Port Adapter features include: all settings in the Clocking tab not set to HFCLK or None, or synchronization \r\n    not set to transparent. OVT features include: HotSwap, I2C Slew Rates, or Output Current sinking &gt; 8 mA.\r\n    See the Pins Component Datasheet for more details.\r\n    ";

            // As in the other methods, the summary lookup comes before formatting, so the M0161
            // localized template receives pinName.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0161", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0161", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, pinName);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // docLoc is assigned here for use by ShowMsg below.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0161", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0161", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards pinName to M0161.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult OVTCannotUsePortAdapter(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String pinName)
        {
            return M0161(msgMgr, msgAppName, pinName);
        }
        /// <summary>
        /// Reports a pin set as analog on a device without analog resources.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0162(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String pinName)
        {
            // Example: pinName "Ain" gives Pin "Ain" is configured as analog, but the selected
            // device does not have any analog resources.
            System.String msg = "Pin \"{0}\" is configured as analog, but the selected device does not have any analog resources.";
            System.String extDesc = "The pin configuration requires an analog connection, but the selected device does not have any analog resources. Open the pin customizer and change the pin to be digital instead.";

            // The M0162 lookups must stay keyed to the same code as the ShowMsg call.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0162", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0162", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, pinName);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // The status string returned here is paired with docLoc for the call below.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0162", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0162", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards pinName to M0162 and returns its result.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidPinDeviceHasNoAnalog(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String pinName)
        {
            return M0162(msgMgr, msgAppName, pinName);
        }
        /// <summary>
        /// Reports an interrupt component set to Rising Edge on a device that does not support that
        /// mode.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0163(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String isrCompName)
        {
            // {0} starts the sentence with no quotes, so isrCompName appears as given. Example:
            // "isr_1" gives isr_1 cannot be configured for Rising Edge.
            System.String msg = "{0} cannot be configured for Rising Edge. The selected device does not support this mode.";
            System.String extDesc = "Interrupts cannot be configured with a trigger type of Rising Edge unless the interrupt is connected to the DSI. Use the Interrupt Configure dialog to change the type to level-triggered.";

            // The localized template for M0163 receives isrCompName as its only argument.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0163", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0163", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, isrCompName);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // docLoc comes from this call and is consumed by ShowMsg.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0163", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0163", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards isrCompName to M0163.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidIrqMode(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String isrCompName)
        {
            return M0163(msgMgr, msgAppName, isrCompName);
        }
        /// <summary>
        /// Reports a pin drive mode that cannot be used while driving a fixed-function block.
        /// instanceName, driveMode and ffbName fill {0}, {1} and {2}.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0165(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instanceName, System.String driveMode, System.String ffbName)
        {
            // Example: "Pin_1", "Resistive pull up", "FFB" gives Drive mode for pin "Pin_1" cannot
            // be set to "Resistive pull up" while driving fixed-function block "FFB".
            System.String msg = "Drive mode for pin \"{0}\" cannot be set to \"{1}\" while driving fixed-function block \"{2}\".";
            // The description's list of drive modes is fixed text. It is not produced from the
            // driveMode argument.
            System.String extDesc = "\r\n      The selected device does not support some drive modes when driving a fixed function block input. \r\n      This limitation applies to the following drive modes: Resistive pull up, Resistive pull down, and Resistive pull up/down.\r\n      Please either select a different drive mode or adjust your design connectivity.\r\n  ";

            // All three arguments are applied by index to the M0165 localized template.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0165", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0165", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, instanceName, driveMode, ffbName);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // docLoc is filled here before the ShowMsg call.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0165", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0165", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards the three strings to M0165 unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult HSIOMNoPullUpDown(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instanceName, System.String driveMode, System.String ffbName)
        {
            return M0165(msgMgr, msgAppName, instanceName, driveMode, ffbName);
        }
        /// <summary>
        /// Reports an instance set for edge detection on a device without that support.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0166(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instanceName)
        {
            // Example: "DMA_1" gives "DMA_1" is configured for edge detection but the selected
            // device does not support edge detection.
            System.String msg = "\"{0}\" is configured for edge detection but the selected device does not support edge detection.";
            System.String extDesc = "The selected device does not support edge detection.";

            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0166", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0166", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, instanceName);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // The status string and docLoc from here are passed to ShowMsg.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0166", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0166", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards instanceName to M0166.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult DrqEdgeNotSupported(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instanceName)
        {
            return M0166(msgMgr, msgAppName, instanceName);
        }
        /// <summary>
        /// Reports a terminal that must be connected to a single pin. The terminal text fills {0}
        /// unquoted at the start of the sentence.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0167(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String terminal)
        {
            // Example: terminal "Comp:io" gives Comp:io must be connected to a single pin.
            System.String msg = "{0} must be connected to a single pin.";
            System.String extDesc = "The terminal must be connected to a single pin.";

            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0167", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0167", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, terminal);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // docLoc is assigned here for the ShowMsg call that follows.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0167", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0167", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards terminal to M0167 and returns its dialog result.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult TooManyPins(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String terminal)
        {
            return M0167(msgMgr, msgAppName, terminal);
        }
        /// <summary>
        /// Reports a pin placed where there is no port adapter connection even though it uses a
        /// port adapter feature. instance, location and paFeature fill {0}, {1} and {2}.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0168(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instance, System.String location, System.String paFeature)
        {
            // Single quotes surround only the instance. Example: "Pin_1", "P2[3]", "sync" gives
            // 'Pin_1' cannot be placed at P2[3]. This pin uses the port adapter feature sync....
            System.String msg = "'{0}' cannot be placed at {1}. This pin uses the port adapter feature {2}, but this location does not have a port adapter connection.";
            System.String extDesc = "The selected pin location cannot be used for routed connections. Assign the pin to a different location.";

            // The M0168 localized template receives all three arguments by index.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0168", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0168", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, instance, location, paFeature);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // docLoc is produced here and must exist before ShowMsg runs.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0168", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0168", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards instance, location and paFeature to M0168 unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PinNeedsPA(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instance, System.String location, System.String paFeature)
        {
            return M0168(msgMgr, msgAppName, instance, location, paFeature);
        }
        /// <summary>
        /// Reports a Smart IO instance placed on a port without Smart IO support. port is an Int32
        /// formatted into {1}.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0169(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instance, System.Int32 port)
        {
            // Example: instance "SmartIO", port 3 gives 'SmartIO' cannot be placed on port 3.
            System.String msg = "'{0}' cannot be placed on port {1}. This port does not support Smart IO.";
            System.String extDesc = "The port does not support Smart IOs. Open the customizer and assign the Smart IO to a different port.";

            // The localized template for M0169 receives the boxed port number.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0169", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0169", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, instance, port);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // docLoc comes from this call and goes to ShowMsg.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0169", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            return msgMgr.ShowMsg("mpr", "M0169", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
        /// <summary>
        /// Forwards instance and the Int32 port to M0169.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SmartIoInvalidPort(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instance, System.Int32 port)
        {
            return M0169(msgMgr, msgAppName, instance, port);
        }
        /// <summary>
        /// Reports a Smart IO route that has both an input and an output signal. The terminal
        /// parameter is an Int32 that fills the route placeholder {1}.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0170(NorleNo.Common.Base.CyStsMsgMgr msgMgr, System.String msgAppName, System.String instance, System.Int32 terminal)
        {
            // Example: instance "SmartIO", terminal 2 gives Smart IO 'SmartIO' route '2' cannot
            // have both an input and output signal.
            System.String msg = "Smart IO '{0}' route '{1}' cannot have both an input and output signal.";
            System.String extDesc = "Smart IOs only support one connection at a time. The input and output terminals cannot be simultaneously driven. If this is needed, you must use an inout terminal.";

            // The lookups use M0170, and the localized template receives the instance and the
            // route number.
            System.String summStr = msgMgr.GetLocalizedSummary("mpr", "M0170", msg);
            System.String descStr = msgMgr.GetLocalizedDesc("mpr", "M0170", extDesc);

            // key-value replacement strings
            System.String replaceStr = System.String.Format(summStr, instance, terminal);

            // CyFormatMsg can filter the message string and return a filtered message string
            // if message program has terminal directory defined
            NorleNo.Common.Base.CyDocLoc docLoc;
            // docLoc is assigned here for the final ShowMsg call.
            System.String stsMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0170", NorleNo.Common.Base.CyStsMsgFormat.BASIC_TITEM_SPREF, replaceStr, msgAppName);

            // Shows the message with the same NOTICE, SUMMARY and OK settings and returns
            // ShowMsg's dialog result.
            return msgMgr.ShowMsg("mpr", "M0170", stsMsg, replaceStr, descStr, null, NorleNo.Common.Base.CyStsMsgLevel.NOTICE, NorleNo.Common.Base.CyStsMsgType.SUMMARY, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
        }
    }
}
