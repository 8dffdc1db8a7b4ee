/*
 * Builds and shows the mapper's warning and error messages M0070 through M0089, with one numbered
 * method per message and a descriptively named wrapper that forwards to it. Every numbered method
 * follows the same steps. It looks up the summary and resolution text under the "mpr" module key
 * and its own id, passing a built-in English pattern with each lookup. It then fills the summary's
 * placeholders with string.Format, and has the message manager build the header text and a
 * document location. All of that goes to ShowMsg at URGENT level as a WARNING or an ERROR, and the
 * resulting CyDialogResult is returned. The methods share no state, so the only required order is
 * the one inside each method.
 */
using System;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using CyDialogResult = NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    public static partial class mpr
    {
        // error/warning placeholders/messages
        // it is simply easier (to change and maintain) if these are all together

        // M0070
        internal static CyDialogResult M0070(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string count7Name)
        {
            // The single {0} slot receives count7Name at the Format step below. The literal quotes
            // around the slot keep the component name visibly delimited in the displayed text.
            const string detailedDescPattern = "Count7 \"{0}\" detected with a constant 1 input to the load connection.  This will cause the Count7 to continuously reload.";
            const string resolutionDescPattern = "A constant 1 input to the load connection for the Count7 will cause it to continually reload.  Review and update your design and rebuild.";
            // The pattern constant goes to the manager together with the "mpr"/"M0070" key. The
            // string that comes back, not the constant, is what gets formatted, so a returned
            // pattern must use only placeholder indexes this method supplies, or string.Format
            // throws FormatException.
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0070", detailedDescPattern);
            // The resolution text is never passed through string.Format, so it can take no values,
            // and any braces in it are displayed literally.
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0070", resolutionDescPattern);
            // For example, count7Name "Cnt_1" gives: Count7 "Cnt_1" detected with a constant 1
            // input to the load connection... A null name is formatted by string.Format as an
            // empty string, which leaves empty quotes in the text.
            string descToDisplay = string.Format(detailedDesc, count7Name);
            CyDocLoc msgLocation;
            // CyFormatMsg assigns msgLocation through its out parameter, so this call has to come
            // before ShowMsg, which takes that location as its last argument. DETAILED selects the
            // format, and msgAppName is passed after the already filled description.
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0070", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // Reported as an URGENT WARNING whose only result is OK. The null in the sixth
            // argument slot is passed the same way by every method in this class. Whatever ShowMsg
            // returns goes back to the caller unchanged.
            return msgMgr.ShowMsg("mpr", "M0070", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.WARNING, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Descriptive alias that forwards its three arguments unchanged and in the same order to
        /// M0070, then returns that result, so both names produce the identical message.
        /// </summary>
        internal static CyDialogResult Count7AlwaysReloading(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string count7Name)
        {
            // No checks or extra work happen here, so any change to the text or severity belongs
            // in M0070.
            return M0070(msgMgr, msgAppName, count7Name);
        }

        // M0071
        internal static CyDialogResult M0071(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName)
        {
            // One placeholder, filled from sarName. The text says routing supports only one
            // digital clock input per SAR block.
            const string detailedDescPattern = "SAR block \"{0}\" has more than one digital clock input. Chip routing can only support one.";
            const string resolutionDescPattern = "SAR blocks may only have one digital clock input.  Review and update your design and rebuild.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0071", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0071", resolutionDescPattern);
            // For example, sarName "ADC_SAR_1" gives: SAR block "ADC_SAR_1" has more than one
            // digital clock input...
            string descToDisplay = string.Format(detailedDesc, sarName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0071", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // WARNING severity like M0070, so the shown type is WARNING rather than ERROR.
            return msgMgr.ShowMsg("mpr", "M0071", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.WARNING, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards to M0071 with the same argument order and returns its dialog result.
        /// </summary>
        internal static CyDialogResult SARTooManyDigitalClocks(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName)
        {
            return M0071(msgMgr, msgAppName, sarName);
        }

        // M0072
        internal static CyDialogResult M0072(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName)
        {
            // The only placeholder {0} is filled from the parameter sarName at the Format step,
            // using the same pattern shape as M0071.
            const string detailedDescPattern = "SC/CT block \"{0}\" has more than one digital clock domain input. Chip routing can only support one.";
            const string resolutionDescPattern = "SC/CT blocks may only have one digital clock domain input.  Review and update your design and rebuild.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0072", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0072", resolutionDescPattern);
            // A localized pattern for M0072 must still use index {0} only, because this call
            // supplies a single value.
            string descToDisplay = string.Format(detailedDesc, sarName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0072", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // WARNING severity, matching M0071's handling of the clock count case.
            return msgMgr.ShowMsg("mpr", "M0072", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.WARNING, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards sarName unchanged to M0072.
        /// </summary>
        internal static CyDialogResult SCCTTooManyDigitalClocks(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName)
        {
            return M0072(msgMgr, msgAppName, sarName);
        }

        // M0073
        internal static CyDialogResult M0073(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName)
        {
            // {0} takes sarName. The summary says the irq port may connect only to an Interrupt
            // component or be left unconnected.
            const string detailedDescPattern = "The irq port on SAR block \"{0}\" must be connected to an Interrupt component or left unconnected. It cannot be routed to an IO pin or digital input.";
            const string resolutionDescPattern = "SAR block irq ports can only be connected to an Interrupt component, not an IO pin or digital signal.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0073", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0073", resolutionDescPattern);
            string descToDisplay = string.Format(detailedDesc, sarName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0073", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // The first ERROR in this class: M0070 to M0072 show WARNING, while this one shows
            // ERROR. Level URGENT and result OK are unchanged.
            return msgMgr.ShowMsg("mpr", "M0073", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards to M0073 without modification.
        /// </summary>
        internal static CyDialogResult InvalidSarIrqConnection(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName)
        {
            return M0073(msgMgr, msgAppName, sarName);
        }

        // M0074
        internal static CyDialogResult M0074(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string portName,
            string canName)
        {
            // Two placeholders: {0} takes portName and {1} takes canName, following the argument
            // order of the Format call below. For example, "RX" and "CAN_1" give: The RX port on
            // CAN block "CAN_1" must be directly connected to an IO pin.
            const string detailedDescPattern = "The {0} port on CAN block \"{1}\" must be directly connected to an IO pin.";
            const string resolutionDescPattern = "CAN block RX and TX ports can only be connected to an IO pin.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0074", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0074", resolutionDescPattern);
            // Both values are strings, so swapping them here would swap port and block in the text
            // without any exception.
            string descToDisplay = string.Format(detailedDesc, portName, canName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0074", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // Shown as ERROR, because the connection rule in the summary cannot be met.
            return msgMgr.ShowMsg("mpr", "M0074", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that passes portName then canName, the order M0074 expects.
        /// </summary>
        internal static CyDialogResult InvalidCANConnection(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string portName,
            string canName)
        {
            return M0074(msgMgr, msgAppName, portName, canName);
        }

        // M0075
        internal static CyDialogResult M0075(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string portName,
            string canName,
            string ioName)
        {
            // Three placeholders, filled in order from portName, canName and ioName. The summary
            // states that the fitter forces the IO to asynchronous. This method only reports that;
            // it changes no configuration.
            const string detailedDescPattern = "When connecting to the {0} port of CAN block \"{1}\", IO \"{2}\" must configured as asynchronous. The fitter will force the configuration of the IO to asynchronous.";
            const string resolutionDescPattern = "An IO pin connected to the RX or TX of the CAN block must be configured as asynchronous. The fitter will force the configuration of the IO to ensure that it will work with CAN correctly.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0075", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0075", resolutionDescPattern);
            // For example, "TX", "CAN_1" and "Pin_2" give: When connecting to the TX port of CAN
            // block "CAN_1", IO "Pin_2" must configured as asynchronous...
            string descToDisplay = string.Format(detailedDesc, portName, canName, ioName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0075", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // WARNING rather than ERROR, in line with the text saying the configuration is forced
            // instead of rejected.
            return msgMgr.ShowMsg("mpr", "M0075", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.WARNING, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards all four strings to M0075 in the same order.
        /// </summary>
        internal static CyDialogResult OverrideCANIOSync(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string portName,
            string canName,
            string ioName)
        {
            return M0075(msgMgr, msgAppName, portName, canName, ioName);
        }

        // M0076
        internal static CyDialogResult M0076(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string clkFreq,
            string clkName,
            string tmrName,
            string busFreq)
        {
            // Four placeholders: {0} clkFreq, {1} clkName, {2} tmrName, {3} busFreq. The
            // frequencies arrive as strings and are inserted verbatim, so any units shown come
            // from the caller.
            const string detailedDescPattern = "The frequency ({0}) of the clock, \"{1}\", driving a fixed function timer/counter, \"{2}\", must not be faster than bus clock ({3})." +
            "\" ";
            const string resolutionDescPattern = "The frequency of the clock driving a fixed function timer/counter must not exeeed the bus clock frequency. Review and update your design and rebuild.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0076", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0076", resolutionDescPattern);
            // For example, clkFreq "48 MHz", clkName "Clock_1", tmrName "Timer_1" and busFreq "24
            // MHz" give text that begins: The frequency (48 MHz) of the clock, "Clock_1", driving
            // a fixed function timer/counter, "Timer_1", must not be faster than bus clock (24
            // MHz).
            string descToDisplay = string.Format(detailedDesc, clkFreq, clkName, tmrName, busFreq);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0076", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity. The rule is that the timer's clock may not exceed the bus clock.
            return msgMgr.ShowMsg("mpr", "M0076", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards its five arguments, keeping clkFreq first and busFreq last as M0076
        /// expects.
        /// </summary>
        internal static CyDialogResult TimerClockTooFast(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string clkFreq,
            string clkName,
            string tmrName,
            string busFreq)
        {
            return M0076(msgMgr, msgAppName, clkFreq, clkName, tmrName, busFreq);
        }

        // M0077
        internal static CyDialogResult M0077(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string clkFreq,
            string tmrName)
        {
            // The placeholders appear out of index order: {1} (tmrName) comes first in the
            // sentence and {0} (clkFreq) at the end. The leading newline and the trailing newline
            // and spaces are part of the pattern, so they appear in the displayed text.
            const string detailedDescPattern = "\n      The bus clock must be the clock source when configuring a fixed-function timer/counter, \"{1}\", to run at a frequency equal to the bus clock ({0}).\n    ";
            const string resolutionDescPattern = "If the clock frequency required for a fixed-function timer/counter is equal to the bus clock, then the bus clock must be used as the clock source. Configure the clock connected to this component to use \"Existing\" as the Clock Type and \"BUS_CLK\" as the Source. Then rebuild.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0077", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0077", resolutionDescPattern);
            // For example, clkFreq "24 MHz" and tmrName "Timer_1" give: ...fixed-function
            // timer/counter, "Timer_1", to run at a frequency equal to the bus clock (24 MHz). A
            // localized pattern must keep {0} for the frequency and {1} for the timer name.
            string descToDisplay = string.Format(detailedDesc, clkFreq, tmrName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0077", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity. The resolution text names "Existing" and "BUS_CLK" as the settings
            // to choose.
            return msgMgr.ShowMsg("mpr", "M0077", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that passes clkFreq before tmrName, the parameter order M0077 declares.
        /// </summary>
        internal static CyDialogResult TimerClockMustBeBcForBcFreq(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string clkFreq,
            string tmrName)
        {
            return M0077(msgMgr, msgAppName, clkFreq, tmrName);
        }

        // M0078
        internal static CyDialogResult M0078(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string clkName,
            string tmrName)
        {
            // {0} takes clkName and {1} takes tmrName, naming the asynchronous clock first and the
            // fixed function timer/counter second.
            const string detailedDescPattern = "Clocks driving fixed function timer/counters must be synchronous, clock \"{0}\" driving fixed function timer/counter \"{1}\" is asynchronous and cannot be used.";
            const string resolutionDescPattern = "The clocks driving fixed function timer/counters must be configured as synchronous to bus clock. Review and update your design and rebuild.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0078", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0078", resolutionDescPattern);
            // For example, "Clock_2" and "Counter_1" give: ...clock "Clock_2" driving fixed
            // function timer/counter "Counter_1" is asynchronous and cannot be used.
            string descToDisplay = string.Format(detailedDesc, clkName, tmrName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0078", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity, for a clock that is not synchronous to the bus clock.
            return msgMgr.ShowMsg("mpr", "M0078", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards clkName and tmrName unchanged to M0078.
        /// </summary>
        internal static CyDialogResult TimerClockAsync(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string clkName,
            string tmrName)
        {
            return M0078(msgMgr, msgAppName, clkName, tmrName);
        }

        // M0079
        internal static CyDialogResult M0079(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string attrPattern)
        {
            // attrPattern fills the quoted {0}. The summary says the ATTRIBUTE rule matched no
            // component and will be ignored.
            const string detailedDescPattern = "Failed to apply \"ATTRIBUTE\" rule \"{0}\" specified in the Design-Wide Resources Directives Editor on any component. This attribute rule will be ignored.";
            const string resolutionDescPattern = "Specified attribute is ignored. See the message for details.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0079", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0079", resolutionDescPattern);
            string descToDisplay = string.Format(detailedDesc, attrPattern);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0079", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // WARNING severity, in line with the text saying the rule is ignored rather than
            // treated as a failure.
            return msgMgr.ShowMsg("mpr", "M0079", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.WARNING, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards attrPattern to M0079.
        /// </summary>
        internal static CyDialogResult FailSetAttribute(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string attrPattern)
        {
            return M0079(msgMgr, msgAppName, attrPattern);
        }

        // M0080
        internal static CyDialogResult M0080(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string groupName)
        {
            // groupName fills {0} and names the item that could not be placed because of SIO
            // restrictions.
            const string detailedDescPattern = "Failed to find a placement for \"{0}\" due to SIO restrictions.";
            const string resolutionDescPattern = "The given pin component could not be placed in the device due to restrictions with SIOs specified in the component.  Review the settings in the component and rebuild.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0080", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0080", resolutionDescPattern);
            string descToDisplay = string.Format(detailedDesc, groupName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0080", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity for the failed placement.
            return msgMgr.ShowMsg("mpr", "M0080", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards groupName to M0080 and returns its dialog result.
        /// </summary>
        internal static CyDialogResult SIOLayoutFailed(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string groupName)
        {
            return M0080(msgMgr, msgAppName, groupName);
        }

        // M0081
        internal static CyDialogResult M0081(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string compName,
            string badPlacementForceStr,
            string correctType)
        {
            // Three placeholders: {0} compName, {1} badPlacementForceStr and {2} correctType.
            // correctType is placed inside the literal F(...,i) text, so for example "timer"
            // gives: must be of the form "F(timer,i)".
            const string detailedDescPattern = "Invalid location specified on component \"{0}\" with value \"{1}\". The value must be of the form \"F({2},i)\".";
            const string resolutionDescPattern = "The location described by the value of the placement_force attribute is not legal for the type of component. Ensure that the placement directive has the same type as the component.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0081", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0081", resolutionDescPattern);
            // Argument order matters: the rejected placement value has to be second, so that it
            // lands in the quoted "{1}" slot.
            string descToDisplay = string.Format(detailedDesc, compName, badPlacementForceStr, correctType);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0081", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity, because the placement_force location does not fit the component's
            // type.
            return msgMgr.ShowMsg("mpr", "M0081", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards compName, badPlacementForceStr and correctType in the order M0081
        /// declares.
        /// </summary>
        internal static CyDialogResult IllegalFFBLocationType(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string compName,
            string badPlacementForceStr,
            string correctType)
        {
            return M0081(msgMgr, msgAppName, compName, badPlacementForceStr, correctType);
        }

        // M0082
        internal static CyDialogResult M0082(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string clockName)
        {
            // clockName is inserted as {0} without surrounding quotes, unlike most other patterns
            // in this class.
            const string detailedDescPattern = "The input to {0} is enabled but has no signal assigned. Clock must have a driver to be valid.";
            const string resolutionDescPattern = "The routed global clock is marked enabled, but has no driver.  Review the design and rebuild.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0082", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0082", resolutionDescPattern);
            // For example, clockName "Clock_3" gives: The input to Clock_3 is enabled but has no
            // signal assigned...
            string descToDisplay = string.Format(detailedDesc, clockName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0082", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity for an enabled clock input that has no signal.
            return msgMgr.ShowMsg("mpr", "M0082", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards clockName to M0082.
        /// </summary>
        internal static CyDialogResult UnassignedDsiClkIn(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string clockName)
        {
            return M0082(msgMgr, msgAppName, clockName);
        }

        // M0083
        internal static CyDialogResult M0083(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string signalName,
            string clockName)
        {
            // {0} takes signalName and {1} takes clockName, so the text names the undriven signal
            // before the clock it is assigned to.
            const string detailedDescPattern = "Signal \"{0}\" assigned to clock \"{1}\" is enabled but undriven. Signal must have a driver to be a valid clock source.";
            const string resolutionDescPattern = "The routed global clock is enabled in the clock editor, however the assigned signal has no driver. Review the design and rebuild.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0083", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0083", resolutionDescPattern);
            // For example, "net_a" and "Clock_4" give: Signal "net_a" assigned to clock "Clock_4"
            // is enabled but undriven...
            string descToDisplay = string.Format(detailedDesc, signalName, clockName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0083", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity for a signal that has no driver.
            return msgMgr.ShowMsg("mpr", "M0083", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that keeps signalName before clockName when forwarding to M0083.
        /// </summary>
        internal static CyDialogResult InvalidDsiClkIn(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string signalName,
            string clockName)
        {
            return M0083(msgMgr, msgAppName, signalName, clockName);
        }

        // M0084
        internal static CyDialogResult M0084(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string signalName)
        {
            // Only signalName is inserted. The divider input is named in the fixed text, not
            // through a placeholder.
            const string detailedDescPattern = "Signal \"{0}\" assigned to the routed global divider input is undriven. Signal must have a source to be valid.";
            const string resolutionDescPattern = "The routed global divider source is assigned a signal that has no driver.  Review the design and rebuild.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0084", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0084", resolutionDescPattern);
            string descToDisplay = string.Format(detailedDesc, signalName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0084", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity for an undriven divider source signal.
            return msgMgr.ShowMsg("mpr", "M0084", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards signalName to M0084.
        /// </summary>
        internal static CyDialogResult InvalidDsiGlbDiv(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string signalName)
        {
            return M0084(msgMgr, msgAppName, signalName);
        }

        // M0085
        internal static CyDialogResult M0085(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string signalName,
            string clockName)
        {
            // Same argument order as M0083: {0} signalName, then {1} clockName for the divider the
            // signal is routed to.
            const string detailedDescPattern = "Signal \"{0}\" assigned to the routed input for \"{1}\" is undriven. Signal must have a driver to be a valid clock source.";
            const string resolutionDescPattern = "The routed divider source is assigned a signal that has no driver.  Review the design and rebuild.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0085", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0085", resolutionDescPattern);
            string descToDisplay = string.Format(detailedDesc, signalName, clockName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0085", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity for an undriven routed divider source.
            return msgMgr.ShowMsg("mpr", "M0085", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards signalName and clockName unchanged to M0085.
        /// </summary>
        internal static CyDialogResult InvalidRoutedDividerSource(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string signalName,
            string clockName)
        {
            return M0085(msgMgr, msgAppName, signalName, clockName);
        }

        // M0086
        internal static CyDialogResult M0086(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string invalidBufoeName,
            string signalName,
            string firstBufoeName)
        {
            // {0} invalidBufoeName, {1} signalName, {2} firstBufoeName. The rejected Bufoe is
            // named first and the one already controlling the signal last.
            const string detailedDescPattern = "Bufoe component \"{0}\" cannot be assigned signal \"{1}\" since it is already controlled by Bufoe \"{2}\".";
            const string resolutionDescPattern = "Multiple bufoe components cannot be assigned to the same signal.  Review the design and rebuild.";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0086", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0086", resolutionDescPattern);
            // For example, "Bufoe_2", "oe_net" and "Bufoe_1" give: Bufoe component "Bufoe_2"
            // cannot be assigned signal "oe_net" since it is already controlled by Bufoe
            // "Bufoe_1".
            string descToDisplay = string.Format(detailedDesc, invalidBufoeName, signalName, firstBufoeName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0086", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity, because a signal may be controlled by only one Bufoe.
            return msgMgr.ShowMsg("mpr", "M0086", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards the three names in the order M0086 expects.
        /// </summary>
        internal static CyDialogResult MultiBufOEDetected(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string invalidBufoeName,
            string signalName,
            string firstBufoeName)
        {
            return M0086(msgMgr, msgAppName, invalidBufoeName, signalName, firstBufoeName);
        }

        // M0087
        internal static CyDialogResult M0087(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string statusName)
        {
            // statusName fills the unquoted {0}. The text reports a routed reset that the current
            // device revision does not support.
            const string detailedDescPattern = "The status register, {0}, is using a routed reset which is not available in this revision of the device.";
            // The leading and trailing CRLF and spaces are part of this resolution text, and it is
            // passed to ShowMsg without formatting.
            const string resolutionDescPattern = "\r\n      The current device does not support the routed reset feature for the status register. Check the selected device and switch to a newer revision that supports the feature.\r\n    ";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0087", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0087", resolutionDescPattern);
            string descToDisplay = string.Format(detailedDesc, statusName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0087", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity for the status register routed reset case.
            return msgMgr.ShowMsg("mpr", "M0087", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards statusName to M0087.
        /// </summary>
        internal static CyDialogResult StatusUsingRoutedReset(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string statusName)
        {
            return M0087(msgMgr, msgAppName, statusName);
        }

        // M0088
        internal static CyDialogResult M0088(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string statusName)
        {
            // Same structure as M0087 but for the statusi register. The single placeholder is
            // filled from statusName.
            const string detailedDescPattern = "The statusi register, {0}, is using a routed reset which is not available in this revision of the device.";
            const string resolutionDescPattern = "\r\n      The current device does not support the routed reset feature for the statusi register.  Check the selected device and switch to a newer revision that supports the feature.\r\n    ";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0088", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0088", resolutionDescPattern);
            string descToDisplay = string.Format(detailedDesc, statusName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0088", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity, matching M0087.
            return msgMgr.ShowMsg("mpr", "M0088", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards statusName to M0088.
        /// </summary>
        internal static CyDialogResult StatusIUsingRoutedReset(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string statusName)
        {
            return M0088(msgMgr, msgAppName, statusName);
        }

        // M0089
        internal static CyDialogResult M0089(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string controlName)
        {
            // controlName fills {0} in the control register variant of the routed reset message.
            const string detailedDescPattern = "The control register, {0}, is using a routed reset which is not available in this revision of the device.";
            const string resolutionDescPattern = "\r\n      The current device does not support the routed reset feature for the control register.  Check the selected device and switch to a newer revision that supports the feature.\r\n    ";
            string detailedDesc = msgMgr.GetLocalizedSummary("mpr", "M0089", detailedDescPattern);
            string resolutionDesc = msgMgr.GetLocalizedDesc("mpr", "M0089", resolutionDescPattern);
            // For example, controlName "Ctrl_1" gives: The control register, Ctrl_1, is using a
            // routed reset which is not available in this revision of the device.
            string descToDisplay = string.Format(detailedDesc, controlName);
            CyDocLoc msgLocation;
            string startMessage = msgMgr.CyFormatMsg(out msgLocation, "mpr", "M0089", CyStsMsgFormat.DETAILED, descToDisplay, msgAppName);

            // ERROR severity, the same as the two status register variants above.
            return msgMgr.ShowMsg("mpr", "M0089", startMessage, descToDisplay, resolutionDesc, null, CyStsMsgLevel.URGENT, CyStsMsgType.ERROR, CyStsMsgResult.OK, msgLocation);
        }
        /// <summary>
        /// Alias that forwards controlName to M0089 and returns its dialog result.
        /// </summary>
        internal static CyDialogResult ControlUsingRoutedReset(
            CyStsMsgMgr msgMgr,
            string msgAppName,
            string controlName)
        {
            return M0089(msgMgr, msgAppName, controlName);
        }
    }
}
