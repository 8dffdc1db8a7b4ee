using System;
using NorleNo.Common.Base;
using CyDialogResult = NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
	public static partial class mpr
	{
	    /// <summary>
	    /// Builds and shows warning M0110 through msgMgr. Every M01xx method in this class follows
	    /// the same order: get the localized summary and description, fill the summary's
	    /// placeholders, format the single-line message, then show it. The return value is whatever
	    /// ShowMsg returns.
	    /// </summary>
	    internal static CyDialogResult M0110(CyStsMsgMgr msgMgr, string msgAppName, string busClock, string reqBusClock)
	    {
	        // This literal is the fallback summary passed to GetLocalizedSummary. Its {0} and {1}
	        // placeholders must stay in step with the arguments given to String.Format below, and
	        // any localized copy should keep the same placeholders.
	        const string SUMMARY = 
@"Bus Clock was found to be configured for {0}MHz, which is too low for proper USB operation. Bus Clock should not be less than {1} MHz to work with USB correctly.";

	        const string DESC = 
@"
      To ensure interrupts from the USB block are correctly detected, the Bus Clock must not be lower that the listed rate. Reconfigure your Bus Clock in the Design Wide Resources Clock Editor and rebuild.
    ";

	        // The "mpr" and "M0110" pair is the lookup key for the localized text. The same pair
	        // is passed again to CyFormatMsg and ShowMsg, so all four calls need to be changed
	        // together if the id is ever renumbered.
	        string sumMsg = msgMgr.GetLocalizedSummary("mpr","M0110", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr","M0110", DESC);

			// The localized summary is formatted here, after lookup, so a translation can put {0}
			// and {1} in any order. String.Format throws FormatException if the localized text
			// names a placeholder index above {1}. For example, busClock "24" and reqBusClock "33"
			// produce "...configured for 24MHz... not be less than 33 MHz...".
			string sumParamMsg = String.Format(sumMsg, busClock, reqBusClock);

	        // CyFormatMsg fills docLoc as an out parameter. ShowMsg then receives it, so the
	        // warning points to its place in the design.
	        CyDocLoc docLoc;
	        // The formatted summary is what goes into the single-line message. The description is
	        // not passed here; it is handed only to ShowMsg.
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0110", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        // Trailing nulls fill the optional ShowMsg arguments. The level is always WARNING,
	        // while the type argument is OK here. M0111 passes WARNING as its type and M0120
	        // passes INFO, so the type differs from message to message even though the level does
	        // not.
	        return msgMgr.ShowMsg("mpr", "M0110", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //* Bus Clock was found to be configured for {0}MHz, which is too low for proper USB operation.
        //  Bus Clock should not be less than {1} MHz to work with USB correctly.
        internal static CyDialogResult InvalidCpuClockForUSB(CyStsMsgMgr msgMgr, string msgAppName, string busClock, string reqBusClock)
        {
            // This is a readable alias for M0110. It forwards its arguments unchanged and adds no
            // logic of its own.
            return M0110(msgMgr, msgAppName, busClock, reqBusClock);
        }

	    /// <summary>
	    /// This method is public, unlike M0110, so callers outside the assembly can raise it. Its
	    /// only parameter fills {0}.
	    /// </summary>
	    public static CyDialogResult M0111(CyStsMsgMgr msgMgr, string msgAppName, string udbComp)
	    {
	        const string SUMMARY =
@"The clock for ""{0}"" was found to be driven by combinatorial logic. This is not recommended and should be avoided if possible.";

	        const string DESC =
@"
      Gated clocks used by content in the UDB can generate erroneous results.  There use is not recommended and should be avoided in your design if at all possible.
    ";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0111", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0111", DESC);

	        // Only {0} is defined, so udbComp is the single value formatted into the summary.
	        string sumParamMsg = String.Format(sumMsg, udbComp);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0111", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        // This is the only message in the file that passes CyStsMsgType.WARNING as the type
	        // argument.
	        return msgMgr.ShowMsg("mpr", "M0111", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.WARNING, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //* The clock for "{0}" was found to be driven by combinatorial logic. This is not recommended and should be avoided if possible.
        //  Gated clocks used by content in the UDB can generate erroneous results.  There use is not recommended and should be avoided in your design if at all possible.
        public static CyDialogResult GatedClocksToUDBsAreNotGood(CyStsMsgMgr msgMgr, string msgAppName, string udbComp)
        {
            // This is a readable alias for M0111. It forwards its arguments unchanged.
            return M0111(msgMgr, msgAppName, udbComp);
        }

	    /// <summary>
	    /// In this summary, {0} receives usbComp and {1} receives nonDMAComp, in that order.
	    /// </summary>
	    public static CyDialogResult M0112(CyStsMsgMgr msgMgr, string msgAppName, string usbComp, string nonDMAComp)
	    {
	        const string SUMMARY =
@"The termin output of ""{0}"" was found to be connected to a non-DMA component (""{1}""). This is not allowed and must be corrected in your design.";

	        const string DESC =
@"
      The termin output of the USB can only connect to a DMA termin input.  Any other use is not possible and must corrected in your design.
    ";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0112", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0112", DESC);

	        // The argument order here must match the placeholders: {0} is usbComp and {1} is
	        // nonDMAComp.
	        string sumParamMsg = String.Format(sumMsg, usbComp, nonDMAComp);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0112", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0112", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //* The termin output of "{0}" was found to be connected to a non-DMA component ("{1}"). This is not allowed and must be corrected in your design.
        //  The termin output of the USB can only connect to a DMA termin input.  Any other use is not possible and must corrected in your design.
        public static CyDialogResult USBTerminIncorrectComponent(CyStsMsgMgr msgMgr, string msgAppName, string usbComp, string nonDMAComp)
        {
            // This is a readable alias for M0112. It forwards its arguments unchanged.
            return M0112(msgMgr, msgAppName, usbComp, nonDMAComp);
        }

	    /// <summary>
	    /// The description text is identical to M0112's, but it is looked up under its own key
	    /// "M0113", so the two can be localized separately.
	    /// </summary>
	    public static CyDialogResult M0113(CyStsMsgMgr msgMgr, string msgAppName, string usbComp, string dmaComp)
	    {
	        const string SUMMARY =
@"The termin output of ""{0}"" was found to be connected to the wrong input of the DMA component (""{1}""). This is not allowed and must be corrected in your design.";

	        const string DESC =
@"
      The termin output of the USB can only connect to a DMA termin input.  Any other use is not possible and must corrected in your design.
    ";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0113", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0113", DESC);

	        // Here {0} is usbComp and {1} is dmaComp.
	        string sumParamMsg = String.Format(sumMsg, usbComp, dmaComp);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0113", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0113", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        /// <summary>
        /// This is a readable alias for M0113. It forwards its arguments unchanged.
        /// </summary>
        public static CyDialogResult USBTerminIncorrectlyConnected(CyStsMsgMgr msgMgr, string msgAppName, string usbComp, string dmaComp)
        {
            return M0113(msgMgr, msgAppName, usbComp, dmaComp);
        }

	    /// <summary>
	    /// Warns about a UDB clock/enable component that has no clock. The component name fills
	    /// {0}.
	    /// </summary>
	    internal static CyDialogResult M0114(CyStsMsgMgr msgMgr, string msgAppName, string udbClkEnable)
	    {
	        const string SUMMARY =
@"UDB clock/enable component ""{0}"" found without a clock. This is not allowed.";

	        const string DESC =
@"The UDB clock/enable component is a strictly sequential component. You must specify a clock.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0114", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0114", DESC);

	        string sumParamMsg = String.Format(sumMsg, udbClkEnable);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0114", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0114", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  UDB clock/enable component "{0}" found without a clock. This is not allowed.
        //  The UDB clock/enable component is a strictly sequential component. You must specify a clock.
        internal static CyDialogResult UdbClkEnableWithoutClk(this CyStsMsgMgr msgMgr, string msgAppName, string udbClkEnable)
        {
            // This is a readable alias for M0114. It forwards its arguments unchanged.
            return M0114(msgMgr, msgAppName, udbClkEnable);
        }

	    /// <summary>
	    /// Here routedClock fills {0}, which is not quoted in the summary, and udbComponent fills
	    /// {1}, which is quoted.
	    /// </summary>
	    internal static CyDialogResult M0115(CyStsMsgMgr msgMgr, string msgAppName, string routedClock, string udbComponent)
	    {
	        const string SUMMARY =
@"Routing of asynchronous signal {0} as a clock to UDB component ""{1}"" is not supported unless a UDB Clock/Enable component is used.";

	        const string DESC =
@"The UDB components other than MacroCells or Sync blocs are designed to be clocked synchronously to BUS_CLK.  In special situations clocking these components with an Asynchronous clock may be required and can be supported for specific modes of operation.  If the usage of an asynchronous clock has been evaluated as necessary and supportable, then use a UDB Clock/Enable component with the setting for Asynchronous clock operation on the clock signal before sending the clock to the UDB component.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0115", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0115", DESC);

	        // The format argument order must stay routedClock first and udbComponent second to
	        // match the summary text.
	        string sumParamMsg = String.Format(sumMsg, routedClock, udbComponent);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0115", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0115", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  AsyncRoutedUDBClock = Routing of asynchronous signal {0} as a clock to UDB component "{1}" is not supported unless a UDB Clock/Enable component is used.
        //  AsyncRoutedUDBClockD = The UDB components other than MacroCells or Sync blocs are designed to be clocked synchronously to BUS_CLK.  In special situations clocking these components with an Asynchronous clock may be required and can be supported for specific modes of operation.  If the usage of an asynchronous clock has been evaluated as necessary and supportable, then use a UDB Clock/Enable component with the setting for Asynchronous clock operation on the clock signal before sending the clock to the UDB component.
        internal static CyDialogResult AsyncRoutedUDBClock(CyStsMsgMgr msgMgr, string msgAppName, string routedClock, string udbComponent)
        {
            // This is a readable alias for M0115. It forwards its arguments unchanged.
            return M0115(msgMgr, msgAppName, routedClock, udbComponent);
        }

	    /// <summary>
	    /// Here pinName fills {0} and drivemode fills {1}. Both are inserted without quotes.
	    /// </summary>
	    internal static CyDialogResult M0116(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string drivemode)
	    {
	        const string SUMMARY =
@"Pin {0} is configured with a drive mode of {1} along with a Vref output drive level which is not supported by the device. Refer to the pin datasheet for more information.";

	        const string DESC =
@"Pins with an output drive level of Vref cannot also be configured with a resistive drive mode.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0116", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0116", DESC);

	        string sumParamMsg = String.Format(sumMsg, pinName, drivemode);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0116", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0116", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  InvalidSIODriveWithRegulatedOut = Pin {0} is configured with a drive mode of {1} along with a Vref output drive level which is not supported by the device. Refer to the pin datasheet for more information.
        //  InvalidSIODriveWithRegulatedOut = D Pins with an output drive level of Vref cannot also be configured with a resistive drive mode.
        internal static CyDialogResult InvalidSIODriveWithRegulatedOut(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string drivemode)
        {
            // This is a readable alias for M0116. It forwards its arguments unchanged.
            return M0116(msgMgr, msgAppName, pinName, drivemode);
        }

	    /// <summary>
	    /// The clock name fills {0}. The allowed clock sources are listed in the message text
	    /// itself, not checked by this method.
	    /// </summary>
	    internal static CyDialogResult M0117(CyStsMsgMgr msgMgr, string msgAppName, string clockName)
	    {
	        const string SUMMARY =
@"Direct clock {0} has been defined incorrectly, it may only reference SYSCLK, LFCLK, HFCLK or a design-wide clock.";

	        const string DESC =
@"A direct clock may only be defined with SYSCLK, LFCLK, HFCLK or a design-wide clock as a source.  Review and update your design and rebuild.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0117", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0117", DESC);

	        string sumParamMsg = String.Format(sumMsg, clockName);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0117", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0117", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  InvalidM0S8DirectClock = Direct clock {0} has been defined incorrectly, it may only reference SYSCLK, LFCLK, HFCLK or a design-wide clock.
        //  InvalidM0S8DirectClock = A direct clock may only be defined with SYSCLK, LFCLK, HFCLK or a design-wide clock as a source.  Review and update your design and rebuild.
        internal static CyDialogResult InvalidM0S8DirectClock(CyStsMsgMgr msgMgr, string msgAppName, string clockName)
        {
            // This is a readable alias for M0117. It forwards its arguments unchanged.
            return M0117(msgMgr, msgAppName, clockName);
        }

	    /// <summary>
	    /// numDivs is an int. String.Format boxes it and renders it with the current culture's
	    /// default integer format. For example, 2 renders as "uses 2 clock divider(s)".
	    /// </summary>
	    internal static CyDialogResult M0118(CyStsMsgMgr msgMgr, string msgAppName, string clkName, int numDivs)
	    {
	        const string SUMMARY =
@"Clock ""{0}"" uses {1} clock divider(s). There are not enough free dividers of sufficient size to support this clock.";

	        const string DESC =
@"Too many clock dividers requested. There is a maximum number of clock dividers (used for digital, analog, and fixed function clocks) available depending on the device selected.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0118", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0118", DESC);

	        // The second format argument is the int divider count, not a string like the other
	        // parameters.
	        string sumParamMsg = String.Format(sumMsg, clkName, numDivs);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0118", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0118", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  Clock "{0}" uses {1} clock divider(s). There are not enough free dividers of sufficient size to support this clock.
        //  Too many clock dividers requested. There is a maximum number of clock dividers (used for digital, analog, and fixed function clocks) available depending on the device selected.
        internal static CyDialogResult OutOfClockDividers(CyStsMsgMgr msgMgr, string msgAppName, string clkName, int numDivs)
        {
            // This is a readable alias for M0118. It forwards its arguments unchanged.
            return M0118(msgMgr, msgAppName, clkName, numDivs);
        }

	    /// <summary>
	    /// The three name parameters fill three placeholders. instName and portName are joined with
	    /// a colon inside one quoted pair, for example "inst:port".
	    /// </summary>
	    internal static CyDialogResult M0119(CyStsMsgMgr msgMgr, string msgAppName, string clkName, string instName,
	        string portName)
	    {
	        const string SUMMARY =
@"Invalid connection for clock ""{0}"" connected to ""{1}:{2}"".";

	        const string DESC =
@"A design-wide clock is connected to something other than a clock input terminal. Design-wide clocks may only be connected to clock inputs for this device. Update your design and rebuild.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0119", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0119", DESC);

	        // The order here must be clkName, instName, portName to match {0}, {1} and {2}.
	        string sumParamMsg = String.Format(sumMsg, clkName, instName, portName);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0119", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0119", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  InvalidClockConn = Invalid connection for clock "{0}" connected to "{1}:{2}".
        //  InvalidClockConn = A design-wide clock is connected to something other than a clock input terminal. Design-wide clocks may only be connected to clock inputs for this device. Update your design and rebuild.
        internal static CyDialogResult InvalidClockConn(CyStsMsgMgr msgMgr, string msgAppName, string clkName, string instName, string portName)
        {
            // This is a readable alias for M0119. It forwards its arguments unchanged.
            return M0119(msgMgr, msgAppName, clkName, instName, portName);
        }

	    /// <summary>
	    /// Reports an external terminal that was left unconnected. Here termName fills {0} and
	    /// compName fills {1}.
	    /// </summary>
	    internal static CyDialogResult M0120(CyStsMsgMgr msgMgr, string msgAppName, string termName, string compName)
	    {
	        const string SUMMARY =
@"External Terminal ""{0}"" on component ""{1}"" is not connected.";

	        const string DESC =
@"An external terminal has been made visible but left unconnected. Connect this terminal to a component or to an External No-Connect to indicate that no connection is intended.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0120", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0120", DESC);

	        string sumParamMsg = String.Format(sumMsg, termName, compName);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0120", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        // This message passes CyStsMsgType.INFO as its type while keeping the level at
	        // WARNING.
	        return msgMgr.ShowMsg("mpr", "M0120", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.INFO, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  UNCONNECTED_ANNOTATION_TERMINAL_SUMMARY = External Terminal "{0}" on component "{1}" is not connected.
        //  UNCONNECTED_ANNOTATION_TERMINAL_DESC = An external terminal has been made visible but left unconnected. Connect this terminal to a component or to an External No-Connect to indicate that no connection is intended.
        internal static CyDialogResult UnconnectedAnnotationTerminal(CyStsMsgMgr msgMgr, string msgAppName, 
												string termName, string compName)
        {
            // This is a readable alias for M0120. It forwards its arguments unchanged.
            return M0120(msgMgr, msgAppName, termName, compName);
        }

	    /// <summary>
	    /// The datapath name fills the single {0} placeholder.
	    /// </summary>
	    public static CyDialogResult M0121(CyStsMsgMgr msgMgr, string msgAppName, string dpName)
	    {
	        const string SUMMARY =
@"Datapath ""{0}"" has the parallel input connected but not enabled.";

	        const string DESC =
@"A datapath component has connections routed to the parallel input. However the parallel input feature has not been enabled by the Datapath Configuration Tool. Update the connections and/or the configuration and rebuild.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0121", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0121", DESC);

	        string sumParamMsg = String.Format(sumMsg, dpName);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0121", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0121", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  DatapathPInRoutedNotEnabled = Datapath "{0}" has the parallel input connected but not enabled.
        //  DatapathPInRoutedNotEnabled = A datapath component has connections routed to the parallel input. However the parallel input feature has not been enabled by the Datapath Configuration Tool. Update the connections and/or the configuration and rebuild.
        public static CyDialogResult DatapathPInRoutedNotEnabled(CyStsMsgMgr msgMgr, string msgAppName, string dpName)
        {
            // This is a readable alias for M0121. It forwards its arguments unchanged.
            return M0121(msgMgr, msgAppName, dpName);
        }

	    /// <summary>
	    /// This method takes no message parameters, so its summary has no placeholders.
	    /// </summary>
	    public static CyDialogResult M0122(CyStsMsgMgr msgMgr, string msgAppName)
	    {
	        const string SUMMARY =
@"Enabling the I2C/SPI Communications block is not compatible with the use of the primary SWD option.";

	        const string DESC =
@"The I2C/SPI Communications block cannot be enabled at the same time debugging is enabled and the device only supports the primary SWD pins. Update the configuration and rebuild.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0122", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0122", DESC);

	        // String.Format is called without any arguments. It still parses the localized text,
	        // so a translation that adds a placeholder or a stray brace would throw
	        // FormatException.
	        string sumParamMsg = String.Format(sumMsg);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0122", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0122", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //* Enabling the I2C/SPI Communications block is not compatible with the use of the primary SWD option.
        //  The I2C/SPI Communications block cannot be enabled at the same time debugging is enabled and the device only supports the primary SWD pins. Update the configuration and rebuild.
        public static CyDialogResult InvalidSSCWithDebug(CyStsMsgMgr msgMgr, string msgAppName)
        {
            // This is a readable alias for M0122. It forwards its arguments unchanged.
            return M0122(msgMgr, msgAppName);
        }

	    /// <summary>
	    /// The summary is just "{0}", so the caller-supplied message becomes the whole summary.
	    /// Only the description is fixed text.
	    /// </summary>
	    public static CyDialogResult M0123(CyStsMsgMgr msgMgr, string msgAppName, string message)
	    {
	        const string SUMMARY =
@"{0}";

	        const string DESC =
@"The End-of-conversion (EOC) is signaled by a status register bit, decimator interrupt, and decimator DMA. The DSI routable signal does not work. Instead, the CPU can poll the status register bit.  It can also use the decimator interrupt or decimator DMA in a non-Edge trigger mode.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0123", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0123", DESC);

	        // Since the format string is only "{0}", braces inside message are copied as they are
	        // and are not treated as placeholders.
	        string sumParamMsg = String.Format(sumMsg, message);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0123", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0123", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  "{0}"
        //  The End-of-conversion (EOC) is signaled by a status register bit, decimator interrupt, and decimator DMA. The DSI routable signal does not work. Instead, the CPU can poll the status register bit.  It can also use the decimator interrupt or decimator DMA in a non-Edge trigger mode.
        public static CyDialogResult InvalidDecimatorEoc(CyStsMsgMgr msgMgr, string msgAppName, string message)
        {
            // This is a readable alias for M0123. It forwards its arguments unchanged.
            return M0123(msgMgr, msgAppName, message);
        }

	    /// <summary>
	    /// All the detail for this warning is in the summary. The description only refers the
	    /// reader back to it.
	    /// </summary>
	    public static CyDialogResult M0124(CyStsMsgMgr msgMgr, string msgAppName, string compName)
	    {
	        const string SUMMARY =
@"The PSoC 5 silicon does not support the usage of the interrupt output from a fixed function Timer/Counter/PWM on {0}. An interrupt component is supported when connected to the terminal count (TC).  Remove the connection or update the component.  If the interrupt connection is necessary use the Component's Configure dialog to change to a UDB based version instead.";

	        const string DESC =
@"See the error message for details.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0124", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0124", DESC);

	        string sumParamMsg = String.Format(sumMsg, compName);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0124", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0124", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  The PSoC 5 silicon does not support the usage of the interrupt output from a fixed function Timer/Counter/PWM on {0}. An interrupt component is supported when connected to the terminal count (TC).  Remove the connection or update the component.  If the interrupt connection is necessary use the Component's Configure dialog to change to a UDB based version instead.
        //  See the error message for details.
        public static CyDialogResult TimerInterruptNotAvailable(CyStsMsgMgr msgMgr, string msgAppName, string compName)
        {
            // This is a readable alias for M0124. It forwards its arguments unchanged.
            return M0124(msgMgr, msgAppName, compName);
        }

	    /// <summary>
	    /// The parameter order differs from the placeholder order in the text. fssComp is the third
	    /// argument but appears first in the sentence as {2}.
	    /// </summary>
	    public static CyDialogResult M0125(CyStsMsgMgr msgMgr, string msgAppName, string clkSource, string clkComp, string fssComp)
	    {
	        const string SUMMARY =
@"The clock for the IMO frequency spreader, ""{2}"", requires a clock divider, not the ""{0}"" from ""{1}"". Update the clock input and rebuild.";

	        const string DESC =
@"The clock on the IMO frequency spreader only supports connections to clock dividers. Update the driver to the clock for the component.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0125", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0125", DESC);

	        // The order clkSource, clkComp, fssComp maps to {0}, {1}, {2}. Reordering these
	        // arguments would swap the names shown to the user.
	        string sumParamMsg = String.Format(sumMsg, clkSource, clkComp, fssComp);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0125", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0125", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  InvalidFssClk = The clock for the IMO frequency spreader, "{2}", requires a clock divider, not the "{0}" from "{1}". Update the clock input and rebuild.
        //  InvalidFssClk = The clock on the IMO frequency spreader only supports connections to clock dividers. Update the driver to the clock for the component.
        public static CyDialogResult InvalidFssClk(CyStsMsgMgr msgMgr, string msgAppName, string clkSource, string clkComp, string fssComp)
        {
            // This is a readable alias for M0125. It forwards its arguments unchanged.
            return M0125(msgMgr, msgAppName, clkSource, clkComp, fssComp);
        }

	    /// <summary>
	    /// This follows the same layout as M0125: the component, as {2}, is named first in the
	    /// sentence.
	    /// </summary>
	    public static CyDialogResult M0126(CyStsMsgMgr msgMgr, string msgAppName, string clkSource, string clkComp, string tssComp)
	    {
	        const string SUMMARY =
@"The ADC clock for the touch screen system (TSS), ""{2}"", requires a clock divider, not the ""{0}"" from ""{1}"". Update the clock input and rebuild.";

	        const string DESC =
@"The ADC clock on the touch screen system (TSS) only supports connections to clock dividers. Update the driver to the ADC clock of the component.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0126", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0126", DESC);

	        // The mapping is {0} clkSource, {1} clkComp, {2} tssComp.
	        string sumParamMsg = String.Format(sumMsg, clkSource, clkComp, tssComp);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0126", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0126", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  InvalidTssAdcClk = The ADC clock for the touch screen system (TSS), "{2}", requires a clock divider, not the "{0}" from "{1}". Update the clock input and rebuild.
        //  InvalidTssAdcClk = The ADC clock on the touch screen system (TSS) only supports connections to clock dividers. Update the driver to the ADC clock of the component.
        public static CyDialogResult InvalidTssAdcClk(CyStsMsgMgr msgMgr, string msgAppName, string clkSource, string clkComp, string tssComp)
        {
            // This is a readable alias for M0126. It forwards its arguments unchanged.
            return M0126(msgMgr, msgAppName, clkSource, clkComp, tssComp);
        }

	    /// <summary>
	    /// The placeholder layout matches M0126. Only the key and the text, which is about the
	    /// sequencer clock, differ.
	    /// </summary>
	    public static CyDialogResult M0127(CyStsMsgMgr msgMgr, string msgAppName, string clkSource, string clkComp, string tssComp)
	    {
	        const string SUMMARY =
@"The sequencer clock for the touch screen system (TSS), ""{2}"", requires a clock divider, not the ""{0}"" from ""{1}"". Update the clock input and rebuild.";

	        const string DESC =
@"The sequencer clock on the touch screen system (TSS) only supports connections to clock dividers. Update the driver to the sequencer clock of the component.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0127", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0127", DESC);

	        string sumParamMsg = String.Format(sumMsg, clkSource, clkComp, tssComp);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0127", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0127", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  InvalidTssSeqClk = The sequencer clock for the touch screen system (TSS), "{2}", requires a clock divider, not the "{0}" from "{1}". Update the clock input and rebuild.
        //  InvalidTssSeqClk = The sequencer clock on the touch screen system (TSS) only supports connections to clock dividers. Update the driver to the sequencer clock of the component.
        public static CyDialogResult InvalidTssSeqClk(CyStsMsgMgr msgMgr, string msgAppName, string clkSource, string clkComp, string tssComp)
        {
            // This is a readable alias for M0127. It forwards its arguments unchanged.
            return M0127(msgMgr, msgAppName, clkSource, clkComp, tssComp);
        }

	    /// <summary>
	    /// Unlike M0126 and M0127, this text allows either a routable signal or a clock divider.
	    /// </summary>
	    public static CyDialogResult M0128(CyStsMsgMgr msgMgr, string msgAppName, string clkSource, string clkComp, string tssComp)
	    {
	        const string SUMMARY =
@"The tx sync clock for the touch screen system (TSS), ""{2}"", requires a routable signal or a clock divider, not the ""{0}"" from ""{1}"". Update the clock input and rebuild.";

	        const string DESC =
@"The tx sync clock on the touch screen system (TSS) only supports connections to routable signals or a clock divider. Update the driver to the tx sync clock of the component.";

	        string sumMsg = msgMgr.GetLocalizedSummary("mpr", "M0128", SUMMARY);
	        string descMsg = msgMgr.GetLocalizedDesc("mpr", "M0128", DESC);

	        string sumParamMsg = String.Format(sumMsg, clkSource, clkComp, tssComp);

	        CyDocLoc docLoc;
	        string msg = msgMgr.CyFormatMsg(out docLoc, "mpr", "M0128", CyStsMsgFormat.SINGLE_LINE, sumParamMsg, msgAppName);
	        return msgMgr.ShowMsg("mpr", "M0128", msg, sumParamMsg, descMsg, null, CyStsMsgLevel.WARNING, CyStsMsgType.OK, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
	    }

        //  InvalidTssTxSyncClk = The tx sync clock for the touch screen system (TSS), "{2}", requires a routable signal or a clock divider, not the "{0}" from "{1}". Update the clock input and rebuild.
        //  InvalidTssTxSyncClk = The tx sync clock on the touch screen system (TSS) only supports connections to routable signals or a clock divider. Update the driver to the tx sync clock of the component.
        public static CyDialogResult InvalidTssTxSyncClk(CyStsMsgMgr msgMgr, string msgAppName, string clkSource, string clkComp, string tssComp)
        {
            // This is a readable alias for M0128. It forwards its arguments unchanged.
            return M0128(msgMgr, msgAppName, clkSource, clkComp, tssComp);
        }
    }
}
