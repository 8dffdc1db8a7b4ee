/*
 * Builds and shows the mapper's build diagnostics, one static method per message code from M0129
 * to M0149, with no M0140 here. Each method takes a message manager, an application name and the
 * names or numbers to insert into the text. Every method runs the same fixed steps. It looks up a
 * localized summary and detail under the group "mpr" and its code, fills the summary's
 * placeholders with String.Format, and has the manager compose the full message and a document
 * location. It then passes both texts, the location and a level, type and expected result to
 * ShowMsg, and returns the dialog result. No state is kept between calls, since everything goes
 * through the msgMgr argument. Every code except M0149 also has a wrapper with a descriptive name
 * that forwards its arguments unchanged.
 */
using System;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    public static partial class mpr
    {
	    #region M0129
	    /// <summary>
	    /// Reports a terminal that has only a fixed-function link but is wired elsewhere. The
	    /// template prints connectedPort ({3}) before connectedCell ({2}). For example, component
	    /// "ADC", port "vref", cell "Pin" and port "pad" read as "ADC's vref terminal is a fixed
	    /// function connection and can only be used to connect to pad on a single Pin."
	    /// </summary>
	    public static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0129(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String component, String port, String connectedCell, String connectedPort)
        {
             // English summary template. It goes to the lookup below together with the key, and
             // the text the lookup returns becomes the format string, not this literal.
             string sum = "{0}'s {1} terminal is a fixed function connection and can only be used to connect to {3} on a single {2}.";
             // Detail text is never passed through String.Format in this method. Any braces in it
             // are therefore not treated as placeholders here.
             string det = "The specified component's port is a fixed function only connection and cannot be used for routed signals.  Remove the invalid connection and rebuild the design.";
             // The group "mpr" and code "M0129" are repeated verbatim in the CyFormatMsg and
             // ShowMsg calls below. Renumbering a message means changing all three places plus the
             // lookup for the detail.
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0129", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0129", det);
    	     // Formats the localized text, not sum. A translated template must stay within
    	     // placeholders {0} to {3}, because String.Format throws a FormatException for a
    	     // higher index. Null names are formatted as empty text.
    	     string formattedMsg = String.Format(mSum, component, port, connectedCell, connectedPort);
             // Left unassigned here. CyFormatMsg fills it through its out parameter, so that call
             // has to come before ShowMsg for the code to compile.
             NorleNo.Common.Base.CyDocLoc docLoc;
             // Combines the formatted summary with msgAppName under the COMPONENTS_MSG2_BUILD
             // layout. The result is the first text handed to ShowMsg, and formattedMsg is passed
             // alongside it.
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0129", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             // Shows the message at ERROR level with the FAILURE_MODAL type and OK as the expected
             // result. It returns whatever dialog result ShowMsg gives. The five trailing nulls
             // are passed the same way in every entry of this file.
             return msgMgr.ShowMsg("mpr", "M0129", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Descriptive alias for M0129. It forwards all six arguments in the same order, so both
		/// names produce the same message.
		/// </summary>
		public static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidFixedFunctionConnection(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String component, String port, String connectedCell, String connectedPort)
        {
            return M0129(msgMgr, msgAppName, component, port, connectedCell, connectedPort);
        }
	    #endregion
	    #region M0130
	    /// <summary>
	    /// Reports a divided clock used for UDB, analog or pin targets. Only the clock's name is
	    /// inserted, between literal double quotes. For example, "Clock_1" reads as: Divided clock
	    /// "Clock_1" cannot be used with UDB components....
	    /// </summary>
	    public static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0130(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String clock)
        {
             string sum = "Divided clock \"{0}\" cannot be used with UDB components, analog components, or pins because its frequency exceeds half of the HFCLK frequency.";
             string det = "A clock divider used as a clock source for UDB components, analog components, or pins must have a divider value greater than one. Increase the divider value or use HFCLK directly.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0130", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0130", det);
    	     // Only one argument is supplied. A localized template that used {1} or higher would
    	     // make this call throw a FormatException.
    	     string formattedMsg = String.Format(mSum, clock);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0130", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0130", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0130. It passes the clock name through unchanged.
		/// </summary>
		public static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0S8UDBClockDividerGreaterThanOne(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String clock)
        {
            return M0130(msgMgr, msgAppName, clock);
        }
	    #endregion
	    #region M0131
	    /// <summary>
	    /// Reports a location request that collides with an exclusive Net Constraint reservation.
	    /// {0} is the location, {1} the owner whose request failed and {2} the constraint holding
	    /// the reservation. For example, "X", "net_a" and "c1" give "Cannot allocate 'X' for
	    /// 'net_a'; that location is reserved exclusively by the Net Constraint 'c1'."
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0131(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String location, String conflictingOwner, String exclusiveOwner)
        {
             string sum = "Cannot allocate '{0}' for '{1}'; that location is reserved exclusively by the Net Constraint '{2}'.";
             // This is a verbatim string, so its line breaks and leading spaces are part of the
             // text. The detail therefore starts with a line break and keeps the indentation of
             // each sentence, unless the lookup returns other text.
             string det = @"
      There is a conflict in the usage of global routing resources.
      If a Net Constraint reserves a resource exclusively, no other Constraint can use that resource.
      Remove the conflicting requests.
    ";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0131", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0131", det);
    	     string formattedMsg = String.Format(mSum, location, conflictingOwner, exclusiveOwner);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0131", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0131", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0131 with the same argument order. Like the method it calls, it is internal.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ExclusiveConstraintConflict(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String location, String conflictingOwner, String exclusiveOwner)
        {
            return M0131(msgMgr, msgAppName, location, conflictingOwner, exclusiveOwner);
        }
	    #endregion
	    #region M0132
	    /// <summary>
	    /// Reports a configured connection width above the allowed maximum. The two widths are
	    /// ints, boxed into String.Format and written with the current culture's number format. For
	    /// example, 40 and 32 give "...configured to a width of 40 which exceeds the maximum of
	    /// 32." The two values are not compared here, so the caller decides that the limit was
	    /// exceeded.
	    /// </summary>
	    public static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0132(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String component, String connection, int reqConnectionWidth, int maxConnectionWidth)
        {
             string sum = "{0}'s {1} connection has been configured to a width of {2} which exceeds the maximum of {3}.";
             string det = "The connection listed on the given Segment LCD component has been configured to be wider than the device allows.  Update the connection width and rebuild the design.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0132", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0132", det);
    	     string formattedMsg = String.Format(mSum, component, connection, reqConnectionWidth, maxConnectionWidth);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0132", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0132", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0132. It forwards both widths as ints, and formatting happens only inside
		/// M0132.
		/// </summary>
		public static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult TooManyP4LcdConnections(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String component, String connection, int reqConnectionWidth, int maxConnectionWidth)
        {
            return M0132(msgMgr, msgAppName, component, connection, reqConnectionWidth, maxConnectionWidth);
        }
	    #endregion
	    #region M0133
	    /// <summary>
	    /// Reports a clock whose input is driven by something other than the bus clock. The
	    /// instance and port are joined with a colon inside one pair of quotes. For example,
	    /// clkName "Clk", instName "Timer_1" and portName "clock" read as: Invalid connection for
	    /// clock, "Clk" connected to "Timer_1:clock" instead of bus clock.
	    /// </summary>
	    public static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0133(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String clkName, String instName, String portName)
        {
             string sum = "Invalid connection for clock, \"{0}\" connected to \"{1}:{2}\" instead of bus clock.";
             string det = "The clock for the component listed can only be connected to bus clock and was found to be driven by something else. Update your design and rebuild.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0133", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0133", det);
    	     string formattedMsg = String.Format(mSum, clkName, instName, portName);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0133", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0133", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0133, taking the same three names in the same order.
		/// </summary>
		public static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidClockOnlyBusClock(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String clkName, String instName, String portName)
        {
            return M0133(msgMgr, msgAppName, clkName, instName, portName);
        }
	    #endregion
	    #region M0134
	    /// <summary>
	    /// Reports use of the SAR block's next terminal on a device that lacks it. Only the SAR
	    /// block name is inserted, and the detail text has no placeholders.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0134(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String sarName)
        {
             string sum = "The next terminal on SAR block \"{0}\" is not supported on this device. Select a different device or disconnect the terminal.";
             string det = "SAR block on the selected device does not support using the feature, change to a different device or disconnect the terminal.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0134", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0134", det);
    	     string formattedMsg = String.Format(mSum, sarName);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0134", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0134", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0134. It forwards only the application name and the SAR block name.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidSarNextConnection(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String sarName)
        {
            return M0134(msgMgr, msgAppName, sarName);
        }
	    #endregion
	    #region M0135
	    /// <summary>
	    /// Reports a clock with a fractional divider connected to analog terminals. The summary
	    /// starts with the placeholder, so the clock name opens the sentence, as in "Clock_2 is
	    /// configured to use a fractional divider...".
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0135(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String clock)
        {
             string sum = "{0} is configured to use a fractional divider which cannot be connected to analog terminals.";
             string det = "Fractional clocks generate non 50% duty cycles and cannot be used with analog connections.  Change the clock to remove the need for a fractional divider or remove the analog connection to the clock.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0135", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0135", det);
    	     string formattedMsg = String.Format(mSum, clock);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0135", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0135", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0135, forwarding the clock name unchanged.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidFractionalClockConnection(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String clock)
        {
            return M0135(msgMgr, msgAppName, clock);
        }
	    #endregion
	    #region M0136
	    /// <summary>
	    /// Reports an interrupt set to Rising Edge while attached to a fixed-function terminal. {0}
	    /// is the interrupt component, and {1} and {2} are the component and terminal it is
	    /// connected to. The arguments are passed in the same order the template prints them.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0136(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String isrCompName, String compName, String termName)
        {
             string sum = "{0} cannot be configured for Rising Edge while connected to {1}'s {2} terminal.";
             string det = "Interrupts connected to fixed function blocks cannot be configured with a trigger type of Rising Edge unless the terminal is also connected to the DSI.  Use the Interrupt Configure dialog to change the type to level-triggered or change to a UDB-implemented component.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0136", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0136", det);
    	     string formattedMsg = String.Format(mSum, isrCompName, compName, termName);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0136", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0136", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0136, keeping the interrupt, component and terminal order.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidIrqConnection(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String isrCompName, String compName, String termName)
        {
            return M0136(msgMgr, msgAppName, isrCompName, compName, termName);
        }
	    #endregion
	    #region M0137
	    /// <summary>
	    /// Same three-name shape as M0136, with the pin component first and the component and
	    /// terminal after it. It reports Output Enable or synchronization settings that a fixed pin
	    /// connection cannot provide.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0137(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String pinCompName, String compName, String termName)
        {
             string sum = "{0} cannot be configured for Output Enable or Input/Output Synchronization while connected to {1}'s {2} terminal.";
             string det = "The provided terminal only has fixed connections to the IOs which do not support the requested synchronization option.  Output Enable as well as Input and Output Synchronization are only available for routable connections that go through the Port Adapter.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0137", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0137", det);
    	     string formattedMsg = String.Format(mSum, pinCompName, compName, termName);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0137", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0137", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0137, forwarding the pin, component and terminal names unchanged.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidIoFeature(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String pinCompName, String compName, String termName)
        {
            return M0137(msgMgr, msgAppName, pinCompName, compName, termName);
        }
	    #endregion
	    #region M0138
	    /// <summary>
	    /// Takes the same three names as M0133 and formats them the same way, as "instance:port" in
	    /// quotes. It uses its own code and a summary about the component input not supporting
	    /// HFCLK.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0138(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String clkName, String instName, String portName)
        {
             string sum = "Invalid connection for clock \"{0}\" connected to \"{1}:{2}\". The component input does not support HFCLK.";
             string det = "This use of the clock component cannot be supported in the target device family. Clock inputs on components are the only valid targets for the clock dividers and HFCLK. Update your design and rebuild.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0138", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0138", det);
    	     string formattedMsg = String.Format(mSum, clkName, instName, portName);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0138", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0138", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0138, with arguments in the same order.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidP4ClockConn(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String clkName, String instName, String portName)
        {
            return M0138(msgMgr, msgAppName, clkName, instName, portName);
        }
	    #endregion
	    #region M0139
	    /// <summary>
	    /// The argument order pairs up as two quoted terms. targInstName and clkName form
	    /// "{0}:{1}", the clock input, and srcInstName and portName form "{2}:{3}", its driver. For
	    /// example, "Cnt", "clk", "Pin_1" and "y" read as: Invalid connection for clock input
	    /// "Cnt:clk" driven from "Pin_1:y".
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0139(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String targInstName, String clkName, String srcInstName, String portName)
        {
             string sum = "Invalid connection for clock input \"{0}:{1}\" driven from \"{2}:{3}\". The component requires a clock from the clock block.";
             string det = "The listed clock input does not allow arbitrary signals for clocking and requires an input from the clock block. Update your design and rebuild.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0139", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0139", det);
    	     string formattedMsg = String.Format(mSum, targInstName, clkName, srcInstName, portName);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0139", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0139", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0139. It keeps the target-first, source-second order that M0139's template
		/// depends on.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidHobtoClockInput(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String targInstName, String clkName, String srcInstName, String portName)
        {
            return M0139(msgMgr, msgAppName, targInstName, clkName, srcInstName, portName);
        }
	    #endregion
	    #region M0141
	    /// <summary>
	    /// The template prints {1} before {0}, so instanceName is passed first but appears second.
	    /// For example, instance "PWM_1" with interrupt "intr" reads as: Interrupt output "intr"
	    /// from "PWM_1" may only be connected to one interrupt.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0141(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String instanceName, String interruptName)
        {
             string sum = "Interrupt output \"{1}\" from \"{0}\" may only be connected to one interrupt.";
             string det = "The interrupt output from the listed component may only be connected to one interrupt. Update your design and rebuild.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0141", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0141", det);
    	     string formattedMsg = String.Format(mSum, instanceName, interruptName);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0141", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0141", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0141. Its argument order is the same as M0141, not the order the text prints
		/// them.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidP4FFBTooManyIRQ(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String instanceName, String interruptName)
        {
            return M0141(msgMgr, msgAppName, instanceName, interruptName);
        }
	    #endregion
	    #region M0142
	    /// <summary>
	    /// Reports an output connected to something other than a pin or Smart IO. Source and target
	    /// are each printed as a quoted "name:port" pair, with the source first.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0142(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String srcName, String srcPortName, String targetName, String targetPortName)
        {
             string sum = "Invalid connection for output \"{0}:{1}\" connected to \"{2}:{3}\".";
             string det = "The listed output from the component can only be connected to a pin or Smart IO. Update your design and rebuild.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0142", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0142", det);
    	     string formattedMsg = String.Format(mSum, srcName, srcPortName, targetName, targetPortName);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0142", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0142", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0142, forwarding source then target names.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidP4FFBOutput(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String srcName, String srcPortName, String targetName, String targetPortName)
        {
            return M0142(msgMgr, msgAppName, srcName, srcPortName, targetName, targetPortName);
        }
	    #endregion
	    #region M0143
	    /// <summary>
	    /// Reports too many clocks allocated for one block type. Only the block type is named, and
	    /// the message carries no count of clocks or instances.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0143(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String blockType)
        {
             string sum = "Too many clocks allocated for {0} components.";
             string det = "Too many clocks have been allocated to the listed block type. Clocks may have been connected incorrectly to the block as well as there may be too many instances of this block in your design.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0143", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0143", det);
    	     string formattedMsg = String.Format(mSum, blockType);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0143", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0143", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0143, forwarding only the block type.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult TooManyFFBClocks(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String blockType)
        {
            return M0143(msgMgr, msgAppName, blockType);
        }
	    #endregion
	    #region M0144
	    /// <summary>
	    /// Reports a clock on a pin terminal that the pin's settings leave unused. {0} is the pin
	    /// instance and {1} the terminal. The level stays ERROR, but the type is WARNING_OK_MODAL,
	    /// which makes this the only entry here not shown as FAILURE_MODAL.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0144(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String component, String terminal)
        {
             string sum = "Pin instance '{0}' has a clock connection on '{1}' but is not configured to use it. This signal will be ignored.";
             string det = "The pin component has a clock connected to the in_clk or out_clk terminal but the configuration settings do not make use of the feature. To use in_clk the pin must have an input connection and have a Sync Mode set to something other than transparent. To use out_clk the pin must have an output connection and have the Output Mode set to something other than transparent.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0144", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0144", det);
    	     string formattedMsg = String.Format(mSum, component, terminal);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0144", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             // Unlike the other entries in this file, this call passes WARNING_OK_MODAL as the
             // message type. The remaining arguments are passed the same way as elsewhere.
             return msgMgr.ShowMsg("mpr", "M0144", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.WARNING_OK_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0144, forwarding the instance and terminal names.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult IgnoredPinClocking(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String component, String terminal)
        {
            return M0144(msgMgr, msgAppName, component, terminal);
        }
	    #endregion
	    #region M0145
	    /// <summary>
	    /// Reports a pin placed at a location that cannot carry routed connections. location fills
	    /// {1} in the first sentence, and locationSet becomes the subject of the second sentence,
	    /// exactly as the caller passes it.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0145(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String instance, String location, String locationSet)
        {
             string sum = "'{0}' cannot be placed at {1}. {2} cannot be used for routed connections.";
             string det = "The selected pin location cannot be used for routed connections. Assign the pin to a different location.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0145", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0145", det);
    	     string formattedMsg = String.Format(mSum, instance, location, locationSet);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0145", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0145", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0145, keeping the instance, location and locationSet order.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NonRoutablePin(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String instance, String location, String locationSet)
        {
            return M0145(msgMgr, msgAppName, instance, location, locationSet);
        }
	    #endregion
	    #region M0146
	    /// <summary>
	    /// Reports a clock with more than one driver. Exactly two drivers are printed, in the order
	    /// given, whatever number the caller found.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0146(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String clockName, String driver1, String driver2)
        {
             string sum = "Clock \"{0}\" is driven by more than one signal. Drivers are: \"{1}\" and \"{2}\".";
             string det = "Only one signal is allowed to drive a clock, but the listed clock has multiple drivers. Update your design and rebuild.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0146", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0146", det);
    	     string formattedMsg = String.Format(mSum, clockName, driver1, driver2);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0146", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0146", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0146, forwarding the clock name and the two drivers.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ClockInputMultipleDrivers(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String clockName, String driver1, String driver2)
        {
            return M0146(msgMgr, msgAppName, clockName, driver1, driver2);
        }
	    #endregion
	    #region M0147
	    /// <summary>
	    /// Reports one pin component asked to generate more than one clock. The two conflicting
	    /// uses are printed in the order pin1, pin2.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0147(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String pinCompName, String pin1, String pin2)
        {
             string sum = "Pin component \"{0}\" cannot be used to generate multiple clocks. Conflicting uses are: \"{1}\" and \"{2}\".";
             string det = "Only one pin from a port can be used to generate a clock signal.  Verify that the Pin component and Clock DWR are not both trying to define a clock signal from the same component.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0147", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0147", det);
    	     string formattedMsg = String.Format(mSum, pinCompName, pin1, pin2);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0147", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0147", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Alias for M0147, keeping the same three-name order.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PinInputClockInputMultipleSources(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String pinCompName, String pin1, String pin2)
        {
            return M0147(msgMgr, msgAppName, pinCompName, pin1, pin2);
        }
	    #endregion
	    #region M0148
	    /// <summary>
	    /// Reports a sync component that has no clock. Only the instance name is inserted into the
	    /// summary.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0148(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String instname)
        {
             string sum = "Sync component \"{0}\" found without a clock. This is not allowed.";
             string det = "The sync component is a strictly sequential component. You must specify a clock.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0148", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0148", det);
    	     string formattedMsg = String.Format(mSum, instname);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0148", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0148", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
		/// <summary>
		/// Its first parameter is declared with this, so it is also an extension method.
		/// msgMgr.SyncWithoutClk(app, name) and mpr.SyncWithoutClk(msgMgr, app, name) are the same
		/// call. It is the only wrapper in this file declared this way.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SyncWithoutClk(this NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String instname)
        {
            return M0148(msgMgr, msgAppName, instname);
        }
	    #endregion
	    #region M0149
	    /// <summary>
	    /// Reports an SCB instance set to a mode the selected device does not support. {0} is the
	    /// instance and {1} the mode text, inserted as given. It has no descriptive alias in this
	    /// file, so callers use the code name.
	    /// </summary>
	    internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0149(NorleNo.Common.Base.CyStsMsgMgr msgMgr, String msgAppName, String instname, String mode)
        {
             string sum = "SCB component \"{0}\" found configured for {1}, which is not supported by this device.";
             string det = "The mode of the SCB listed is not supported by this device. You must change the mode or the device.  Refer to the SCB component datasheet or to the Device Selector help topic for more information.";
             string mSum = msgMgr.GetLocalizedSummary("mpr", "M0149", sum);
             string mDet = msgMgr.GetLocalizedDesc("mpr", "M0149", det);
    	     string formattedMsg = String.Format(mSum, instname, mode);
             NorleNo.Common.Base.CyDocLoc docLoc;
             string partMsg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0149", NorleNo.Common.Base.CyStsMsgFormat.COMPONENTS_MSG2_BUILD, formattedMsg, msgAppName);
             return msgMgr.ShowMsg("mpr", "M0149", partMsg,
                    formattedMsg, mDet,
                    null, NorleNo.Common.Base.CyStsMsgLevel.ERROR, NorleNo.Common.Base.CyStsMsgType.FAILURE_MODAL, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc,
                    null, null, null, null, null);
        }
	    #endregion
    }
}
