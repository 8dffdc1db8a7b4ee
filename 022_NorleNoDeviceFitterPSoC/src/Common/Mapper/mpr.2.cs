using System;
using System.Windows.Forms;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    /// <summary>
    /// A static class containing all messages used by the component.
    /// </summary>
    public static partial class mpr
    {
        #region General Mapper Errors

        /// <summary>
        /// Application M0045: Status register with Non-transparent bits and no clock.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="instname">The name of the status register component.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0045(CyStsMsgMgr msgMgr, string msgAppName, string instname)
        {
            //SUMMARY
            String _sts_summary_old = "Status register \"{0}\" with non-transparent bits found without a clock. This is not allowed.";
            // The English text is handed to the message manager together with the "mpr"/"M0045"
            // key. The rest of the method only uses the returned string, so the shown English is
            // what appears only when the manager returns it.
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0045", _sts_summary_old); 
            //DETAILED DESCRIPTION
            String _sts_detail_old = "When a status register has a bit that is configured as 'sticky, clear on read' it becomes a strictly sequential"
                                     + " component. You must specify a clock.";
            // The detail text is looked up under the same "mpr"/"M0045" key as the summary. Both
            // lookups and the two calls below must use the same id, or summary, detail and event
            // would describe different messages.
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0045", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, instname);
            // Assigned only through the out parameter of CyFormatMsg. The call below must
            // therefore stay before ShowMsg, which consumes the location.
            CyDocLoc msgLoc;
            // Builds the event string from the already formatted summary, so the instance name is
            // substituted before this point.
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0045", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Shown at error level with no message type and only an OK result. The trailing nulls
            // fill the remaining optional slots of ShowMsg.
            return (msgMgr.ShowMsg("mpr", "M0045", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0045: Status register with Non-transparent bits and no clock.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="instname">The name of the status register component.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult StatusWithoutClk(CyStsMsgMgr msgMgr, string msgAppName, string instname)
        {
            // Named alias that forwards its arguments unchanged. The message id and text live only
            // in M0045.
            return (M0045(msgMgr, msgAppName, instname));
        }

        /// <summary>
        /// Application M0049: Illegal pin editor location
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="badPortLoc">the port location from the pin editor that is invalid.</param>
        /// <param name="badPinLoc">the pin location from the pin editor that is invalid.</param>
        /// <param name="compOrSigName">used to identify the owner of the attribute</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0049(CyStsMsgMgr msgMgr, string msgAppName, int badPortLoc, int badPinLoc, string compOrSigName)
        {
            // {0} and {1} are the integer port and pin, formatted with the current culture. For
            // port 2, pin 5 the text reads "(2,5)".
            String _sts_summary_old = "Invalid location specified ({0},{1}) on by the pin editor on component/signal \"{2}\"." ;
            // The localized summary must keep exactly the placeholders {0}..{2}. string.Format
            // throws FormatException for an index at or beyond the three supplied arguments.
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0049", _sts_summary_old); 
            String _sts_detail_old = "The location described by the pin editor is a location not legal on the device selected.  Review the device's resources and update" +
                                     " the value for the attribute.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0049", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, badPortLoc, badPinLoc, compOrSigName);
            // Filled by CyFormatMsg below before ShowMsg reads it.
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0049", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Same error-level, unknown-type display as the other location errors in this region.
            return (msgMgr.ShowMsg("mpr", "M0049", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0049: Illegal pin editor location
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="badPortLoc">the port location from the pin editor that is invalid.</param>
        /// <param name="badPinLoc">the pin location from the pin editor that is invalid.</param>
        /// <param name="compOrSigName">used to identify the owner of the attribute</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult IllegalPinEdtiorLocation(CyStsMsgMgr msgMgr, string msgAppName, int badPortLoc, int badPinLoc, string compOrSigName)
        {
            // Forwards unchanged to M0049. The misspelt name stands as the caller-facing entry
            // point.
            return (M0049(msgMgr, msgAppName, badPortLoc, badPinLoc, compOrSigName));
        }


        /// <summary>
        /// Application M0050: Unable to parse placement_force attribute.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="badLabForceStr">the bad placement_force attribute that could not be parsed.</param>
        /// <param name="compOrSigName">used to identify the owner of the attribute</param>
        /// <param name="compType">the component type.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0050(CyStsMsgMgr msgMgr, string msgAppName, string badLabForceStr, string compOrSigName, string compType)
        {
            // {0} is the raw attribute text, {1} the owner and {2} the component type. The
            // attribute is inserted verbatim, so any braces it contains appear as-is and are not
            // reparsed.
            String _sts_summary_old = "Unable to parse placement_force attribute \"{0}\" on signal \"{1}\" and apply to \"{2}\" component.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0050", _sts_summary_old); 
            String _sts_detail_old = "The value assigned to the placement_force attribute does not conform to the syntax as described in the online help. Review" +
                                     " the online help for the correct syntax and update the attribute.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0050", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, badLabForceStr, compOrSigName, compType);
            CyDocLoc msgLoc;
            // Uses the "M0050" key consistently with both lookups above.
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0050", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            return (msgMgr.ShowMsg("mpr", "M0050", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0050: Unable to parse placement_force attribute.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="badLabForceStr">the bad placement_force attribute that could not be parsed.</param>
        /// <param name="compOrSigName">used to identify the owner of the attribute</param>
        /// <param name="compType">the component type.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult InvalidPlacementForceAttribute(CyStsMsgMgr msgMgr, string msgAppName, string badLabForceStr, string compOrSigName, string compType)
        {
            // Forwards unchanged to M0050.
            return (M0050(msgMgr, msgAppName, badLabForceStr, compOrSigName, compType));
        }

        /// <summary>
        /// Application M0051: Illegal location in placement_force attribute
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="badLocTypeStr">the incorrect location type in the placement_force attribute.</param>
        /// <param name="badPlacementForceStr">the illegal placement_force attribute.</param>
        /// <param name="compOrSigName">used to identify the owner of the attribute</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0051(CyStsMsgMgr msgMgr, string msgAppName, string badLocTypeStr, string badPlacementForceStr, string compOrSigName)
        {
            // {0} is the location kind, {1} the whole attribute value and {2} the owner. For kind
            // "UDB" this gives "Invalid UDB location specified ...".
            String _sts_summary_old = "Invalid {0} location specified on placement_force attribute \"{1}\" on component/signal \"{2}\".";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0051", _sts_summary_old); 
            String _sts_detail_old = "The location described by the value of the placement_force attribute is a location not legal on the device selected.  Review" +
                                     " the device's resources and update the value for the attribute.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0051", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, badLocTypeStr, badPlacementForceStr, compOrSigName);
            CyDocLoc msgLoc;
            // msgLoc is set here and then read by ShowMsg.
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0051", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            return (msgMgr.ShowMsg("mpr", "M0051", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0051: Illegal location in placement_force attribute.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="badLocTypeStr">The location id from the signal location that is invalid.</param>
        /// <param name="badPlacementForceStr">The illegal placement_force attribute.</param>
        /// <param name="compOrSigName">Used to identify the owner of the attribute.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult IllegalPlacementForceLocation(CyStsMsgMgr msgMgr, string msgAppName, string badLocTypeStr, string badPlacementForceStr, string compOrSigName)
        {
            // Forwards unchanged to M0051.
            return (M0051(msgMgr, msgAppName, badLocTypeStr, badPlacementForceStr, compOrSigName));
        }

        /// <summary>
        /// Application M0052: Datapath attribute specified on morphed datapath.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="badAttrStr">the bad attribute on the datapath.</param>
        /// <param name="dpName">the datapath that the bad attribute was placed on.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0052(CyStsMsgMgr msgMgr, string msgAppName, string badAttrStr, string dpName)
        {
            // {0} is the attribute name and {1} the datapath cell. The text states the rule being
            // reported: attributes are accepted only on the head of a chain.
            String _sts_summary_old = "Invalid assignment of {0} attribute to datapath cell \"{1}\", attributes may only be applied at the head of a datapath chain.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0052", _sts_summary_old); 
            String _sts_detail_old = "When attempting to force the location of a datapath onto the device, the attributes for a chain of datapaths may only"
                                     + " exist on the datapath at the beginning of the chain.  Either move or remove the specified attributes from the"
                                     + " remaining datapaths in the chain.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0052", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, badAttrStr, dpName);
            CyDocLoc msgLoc;
            // Uses the "M0052" key consistently with both lookups.
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0052", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            return (msgMgr.ShowMsg("mpr", "M0052", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0052: Datapath attribute specified on morphed datapath.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="badAttrStr">The bad attribute on the datapath.</param>
        /// <param name="dpName">The datapath that the bad attribute was placed on.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult AttributeOnNonHeadDP(CyStsMsgMgr msgMgr, string msgAppName, string badAttrStr, string dpName)
        {
            // Forwards unchanged to M0052.
            return (M0052(msgMgr, msgAppName, badAttrStr, dpName));
        }


        /// <summary>
        /// Application M0053: Pin editor information is useless.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="objName">The IO or Signal for whom the pin editor data could not be applied.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0053(CyStsMsgMgr msgMgr, string msgAppName, string objName)
        {
            // Unlike its neighbours, this message is shown with the console-output type rather
            // than warning or unknown, although its level is still error.
            String _sts_summary_old = "Information from the design wide resources Pin Editor has overridden the control file entry for \"{0}\".";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0053", _sts_summary_old); 
            String _sts_detail_old = "When applying Pin Editor information from the design wide resources to the given IO, the design wide resource information overrode an entry for the IO from the project control file.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0053", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, objName);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0053", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // CM_ST_CONSOLE_OUT selects the console-output message type for this id.
            return (msgMgr.ShowMsg("mpr", "M0053", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_CONSOLE_OUT,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0053: Pin editor information is useless.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="objName">The IO or Signal for whom the pin editor data could not be applied.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult PinEditorOverridingControlFile(CyStsMsgMgr msgMgr, string msgAppName, string objName)
        {
            // Forwards unchanged to M0053.
            return (M0053(msgMgr, msgAppName, objName));
        }


        /// <summary>
        /// Application M0054: Invalid I2C drive mode.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="pinName">The IO name to use in the warning.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0054(CyStsMsgMgr msgMgr, string msgAppName, string pinName)
        {
            // {0} is the pin name. The required drive mode is fixed in the text, not passed in.
            String _sts_summary_old = "The drive mode for IO \"{0}\" is not set to open drain low, which is necessary for the I2C hardware block.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0054", _sts_summary_old); 
            String _sts_detail_old = "For the hardware based I2C component to operate correctly, the drive mode for the pin should be 'open drain low'.  Review" +
                                     " the configuration settings for the pin in question and update as appropriate.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0054", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, pinName);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0054", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level combined with the warning type. The same pairing is used by M0055 to
            // M0058 and M0069.
            return (msgMgr.ShowMsg("mpr", "M0054", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_WARNING,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0054: Invalid I2C drive mode.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="pinName">The IO name to use in the warning.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult InvalidI2CDriveMode(CyStsMsgMgr msgMgr, string msgAppName, string pinName)
        {
            // Forwards unchanged to M0054.
            return (M0054(msgMgr, msgAppName, pinName));
        }

        /// <summary>
        /// Application M0055: Assertion on a neverending interrupt signal.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="irqName">The interrupt with the always driven input.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0055(CyStsMsgMgr msgMgr, string msgAppName, string irqName)
        {
            // Reports a constant-high interrupt input. {0} is the interrupt name.
            String _sts_summary_old = "Interrupt \"{0}\" is driven with a logic high and the interrupt will always be asserted.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0055", _sts_summary_old); 
            String _sts_detail_old = "The signal driving the input for the listed interrupt had been determined to be a logic high.  The interrupt will always"
                                     + " be asserted and should be verified in the design by the customer.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0055", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, irqName);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0055", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level with the warning type, as for the other constant-driven warnings.
            return (msgMgr.ShowMsg("mpr", "M0055", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_WARNING,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0055: Assertion on a neverending interrupt signal.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="irqName">The interrupt with the always driven input.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult NeverendingInterruptWarning(CyStsMsgMgr msgMgr, string msgAppName, string irqName)
        {
            // Forwards unchanged to M0055.
            return (M0055(msgMgr, msgAppName, irqName));
        }


        /// <summary>
        /// Application M0056: Neverused interrupt signal.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="irqName">The interrupt with the never driven input.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0056(CyStsMsgMgr msgMgr, string msgAppName, string irqName)
        {
            // The text says the component will be removed. This method only reports that; it does
            // not remove anything itself.
            String _sts_summary_old = "Interrupt \"{0}\" is driven with a logic low and the interrupt will never be asserted, the component will be removed.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0056", _sts_summary_old); 
            String _sts_detail_old = "The signal driving the input for the listed interrupt had been determined to be a logic low.  The interrupt will never"
                                     + " be asserted so the component will be removed.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0056", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, irqName);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0056", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level with the warning type.
            return (msgMgr.ShowMsg("mpr", "M0056", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_WARNING,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0056: Neverused interrupt signal.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="irqName">The interrupt with the never driven input.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult NeverUsedInterruptWarning(CyStsMsgMgr msgMgr, string msgAppName, string irqName)
        {
            // Forwards unchanged to M0056.
            return (M0056(msgMgr, msgAppName, irqName));
        }


        /// <summary>
        /// Application M0057: Unable to drive output on IO.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="ioName">The IO name listed in the warning.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0057(CyStsMsgMgr msgMgr, string msgAppName, string ioName)
        {
            // {0} is the IO name. The message covers a constant OE that disables a routed output.
            String _sts_summary_old = "Output on IO \"{0}\" is unable to be driven because the constant on OE disables the output.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0057", _sts_summary_old); 
            String _sts_detail_old = "The IO listed is configured to drive an output from a routed signal, however the OE is at a constant value that disables"
                                     + " the output signal. Review the OE driver for the IO listed and update as appropriate.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0057", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, ioName);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0057", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level with the warning type.
            return (msgMgr.ShowMsg("mpr", "M0057", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_WARNING,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0057: Unable to drive output on IO.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="ioName">The IO name listed in the warning.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult UnableToDriveOutput(CyStsMsgMgr msgMgr, string msgAppName, string ioName)
        {
            // Forwards unchanged to M0057.
            return (M0057(msgMgr, msgAppName, ioName));
        }


        /// <summary>
        /// Application M0058: Removing unused component with creation to undriven net.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="netName">The name of the undriven net.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0058(CyStsMsgMgr msgMgr, string msgAppName, string netName)
        {
            // {0} is the net whose driver was removed. The text states that the net becomes a
            // constant low, but that conversion is not performed here.
            String _sts_summary_old = "Removing component created undriven net \"{0}\", converting to a constant low.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0058", _sts_summary_old); 
            String _sts_detail_old = "The net listed had its source removed due to the unused component being removed. To support connections the drive"
                                     + " may have made, the net was changed to a constant logic low.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0058", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, netName);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0058", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level with the warning type.
            return (msgMgr.ShowMsg("mpr", "M0058", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_WARNING,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0058: Removing unused component with creation to undriven net.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="netName">The name of the undriven net.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult RemovedNetDriver(CyStsMsgMgr msgMgr, string msgAppName, string netName)
        {
            // Forwards unchanged to M0058.
            return (M0058(msgMgr, msgAppName, netName));
        }


        /// <summary>
        /// Application M0059: Invalid reset and preset connections.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="compName">the name of the component with the invalid connections.</param>
        /// <param name="preset">the name of the signal that drives the preset.</param>
        /// <param name="reset">the name of the signal that drives the reset.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0059(CyStsMsgMgr msgMgr, string msgAppName, string compName, string preset, string reset)
        {
            // {0} is the component, {1} the preset signal and {2} the reset signal. For component
            // "R", preset "a" and reset "b" it reads: Invalid connections at "R" for preset "a"
            // and reset "b".
            String _sts_summary_old = "Invalid connections at \"{0}\" for preset \"{1}\" and reset \"{2}\"." ;
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0059", _sts_summary_old); 
            String _sts_detail_old = "The component listed has invalid connections to the preset and reset pins of the component.  They must be the same"
                                     + " signal if both are active on the component.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0059", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, compName, preset, reset);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0059", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level with the unknown type.
            return (msgMgr.ShowMsg("mpr", "M0059", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0059: Invalid reset and preset connections.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="compName">the name of the component with the invalid connections.</param>
        /// <param name="preset">the name of the signal that drives the preset.</param>
        /// <param name="reset">the name of the signal that drives the reset.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult InvalidPresetReset(CyStsMsgMgr msgMgr, string msgAppName, string compName, string preset, string reset)
        {
            // Forwards unchanged to M0059. The parameter order is component, preset, reset.
            return (M0059(msgMgr, msgAppName, compName, preset, reset));
        }


        /// <summary>
        /// Application M0060: Bus clock driving divided clock.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="clockName">The name of divided clock with the invalid source.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0060(CyStsMsgMgr msgMgr, string msgAppName, string clockName)
        {
            // {0} is the divided clock name, not the bus clock.
            String _sts_summary_old = "Bus clock cannot be used as a source to a divided clock \"{0}\".";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0060", _sts_summary_old); 
            String _sts_detail_old = "Bus clock may not be used as the source of a divided clock. Change the source to a valid clock divider input and rebuild.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0060", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, clockName);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0060", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level with the unknown type.
            return (msgMgr.ShowMsg("mpr", "M0060", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0060: Bus clock driving divided clock.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="clockName">The name of divided clock with the invalid source.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult InvalidDividedBusClock(CyStsMsgMgr msgMgr, string msgAppName, string clockName)
        {
            // Forwards unchanged to M0060.
            return (M0060(msgMgr, msgAppName, clockName));
        }


        /// <summary>
        /// Application M0061: Illegal SIO location in Pin Editor
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="badPortLoc">The bad port location.</param>
        /// <param name="badPinLoc">The bad pin location.</param>
        /// <param name="compOrSigName">The name of the component or signal to whom the attribute was to be assigned.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0061(CyStsMsgMgr msgMgr, string msgAppName, int badPortLoc, int badPinLoc, string compOrSigName)
        {
            // The location is printed the same way as in M0049, for example "(2,5)". The extra
            // sentence states the SIO pair alignment rule.
            String _sts_summary_old = "Invalid SIO location specified ({0},{1}) for \"{2}\". The location of an SIO port must align with the start of an SIO pair.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0061", _sts_summary_old); 
            String _sts_detail_old = "The location described is not legal for an SIO.  An SIO port must be positioned at the start of a physical SIO pair."
                                     + " Review the requested location and update the value for the attribute.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0061", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, badPortLoc, badPinLoc, compOrSigName);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0061", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level with the unknown type.
            return (msgMgr.ShowMsg("mpr", "M0061", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0061: Illegal SIO location in Pin Editor
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="badPortLoc">The bad port location.</param>
        /// <param name="badPinLoc">The bad pin location.</param>
        /// <param name="compOrSigName">The name of the component or signal to whom the attribute was to be assigned.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult IllegalSIOPortLocation(CyStsMsgMgr msgMgr, string msgAppName, int badPortLoc, int badPinLoc, string compOrSigName)
        {
            // Forwards unchanged to M0061.
            return (M0061(msgMgr, msgAppName, badPortLoc, badPinLoc, compOrSigName));
        }


        /// <summary>
        /// Application M0062: Inout logic port pin connected to non-input and non-inout logic port pin.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="badPortName">The name of the logical port containing the error.</param>
        /// <param name="badPinOffset">The offset of the pin within the logical port.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0062(CyStsMsgMgr msgMgr, string msgAppName, string badPortName, int badPinOffset)
        {
            // The placeholders are out of argument order: {1} takes badPinOffset and {0} takes
            // badPortName. For port "P" and offset 3 the text reads "Pin 3 of logical port "P"
            // ...". A localized summary must keep this mapping.
            String _sts_summary_old = "Pin {1} of logical port \"{0}\" must only connect to other bidirectional or input pins.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0062", _sts_summary_old); 
            String _sts_detail_old = "The bidirectional connection of a logical port may only connect to other bidirectional or input pins.  Review" +
                                     " and update your design and rebuild.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0062", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, badPortName, badPinOffset);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0062", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            return (msgMgr.ShowMsg("mpr", "M0062", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0062: Inout logic port pin connected to non-input and non-inout logic port pin.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="badPortName">The name of the logical port containing the error.</param>
        /// <param name="badPinOffset">The offset of the pin within the logical port.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult InvalidPortInoutConnection(CyStsMsgMgr msgMgr, string msgAppName, string badPortName, int badPinOffset)
        {
            // Forwards unchanged to M0062. The parameter order differs from the placeholder order
            // used in the template.
            return (M0062(msgMgr, msgAppName, badPortName, badPinOffset));
        }


        /// <summary>
        /// Application M0063: 32KHz crystal required for 1PPS interrupt to work.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0063(CyStsMsgMgr msgMgr, string msgAppName)
        {
            // This message takes no per-instance data. The summary is the same on every call.
            String _sts_summary_old = "The 32 KHz watch crystal is not enabled and must be active for the one pulse per second interrupt to function.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0063", _sts_summary_old); 
            String _sts_detail_old = "The one pulse per second interrupt from the PM system requires the 32KHz crystal to be enabled.  Review and update" +
                                     " the 32KHz clock your design and rebuild.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0063", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0063", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level with the unknown type.
            return (msgMgr.ShowMsg("mpr", "M0063", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }
         
        /// <summary>
        /// Application M0063: 32KHz crystal required for 1PPS interrupt to work.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult OnePPSMustHave32KHz(CyStsMsgMgr msgMgr, string msgAppName)
        {
            // Forwards unchanged to M0063. Only the manager and app name are passed.
            return (M0063(msgMgr, msgAppName));
        }


        /// <summary>
        /// Application M0064: Invalid Clock connected to Timer.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="timerName">The name of the fixed timer with the invalid clock.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0064(CyStsMsgMgr msgMgr, string msgAppName, string timerName)
        {
            // {0} is the fixed timer name. The allowed clock sources are fixed in the text.
            String _sts_summary_old = "Timer \"{0}\" can only use one of the digital clock dividers or bus clock as the clock source.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0064", _sts_summary_old); 
            String _sts_detail_old = "A fixed block timer may only use a digital clock divider output or the bus clock as the clock source. Review" +
                                     " the timers and their clocks in the design and rebuild.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0064", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, timerName);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0064", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level with the unknown type.
            return (msgMgr.ShowMsg("mpr", "M0064", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0064: Invalid Clock connected to Timer.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="timerName">The name of the fixed timer with the invalid clock.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult InvalidTimerClock(CyStsMsgMgr msgMgr, string msgAppName, string timerName)
        {
            // Forwards unchanged to M0064.
            return (M0064(msgMgr, msgAppName, timerName));
        }


        /// <summary>
        /// Application M0066: Invalid Direct Clock Source.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="clockName">The name of the direct clock with the invalid source.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0066(CyStsMsgMgr msgMgr, string msgAppName, string clockName)
        {
            // {0} is unquoted here, unlike most other summaries in this class. The allowed sources
            // are fixed in the text.
            String _sts_summary_old = "Direct clock {0} has been defined incorrectly, it may only reference Bus, ILO, or XTAL 32kHz clocks.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0066", _sts_summary_old); 
            String _sts_detail_old = "A direct clock may only be defined with the Bus, ILO, or XTAL 32kHz clocks as a source.  Review and update your" +
                                     " design and rebuild.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0066", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, clockName);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0066", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level with the unknown type.
            return (msgMgr.ShowMsg("mpr", "M0066", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0066: Invalid Direct Clock Source.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="clockName">The name of the direct clock with the invalid source.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult InvalidDirectClock(CyStsMsgMgr msgMgr, string msgAppName, string clockName)
        {
            // Forwards unchanged to M0066.
            return (M0066(msgMgr, msgAppName, clockName));
        }


        /// <summary>
        /// Application M0067: Invalid resolution given to DSM.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="dsmName">The name of the dsm with the invalid resolution.</param>
        /// <param name="reqRes">The requested resolution for the DSM.</param>
        /// <param name="maxRes">The maximum allowable resolution for the DSM.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0067(CyStsMsgMgr msgMgr, string msgAppName, string dsmName, int reqRes, int maxRes)
        {
            // {1} is the requested and {2} the maximum resolution. For reqRes 20 and maxRes 16 it
            // reads "... of 20 exceeds the maximum available on the device of 16." Swapping the
            // arguments would invert the report.
            String _sts_summary_old = "Resolution requested for the DSM {0} of {1} exceeds the maximum available on the device of {2}.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0067", _sts_summary_old); 
            String _sts_detail_old = "The resolution configured for the DSM listed exceeds the maximum supported on the device.  Review and update your" +
                                     " design and rebuild.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0067", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, dsmName, reqRes, maxRes);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0067", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level with the unknown type.
            return (msgMgr.ShowMsg("mpr", "M0067", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_UNKNOWN,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0067: Invalid resolution given to DSM.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="dsmName">The name of the dsm with the invalid resolution.</param>
        /// <param name="reqRes">The requested resolution for the DSM.</param>
        /// <param name="maxRes">The maximum allowable resolution for the DSM.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult InvalidDSMResolution(CyStsMsgMgr msgMgr, string msgAppName, string dsmName, int reqRes, int maxRes)
        {
            // Forwards unchanged to M0067. Keep reqRes before maxRes.
            return (M0067(msgMgr, msgAppName, dsmName, reqRes, maxRes));
        }

        /// <summary>
        /// Application M0069: Constant 0 for Count7 enable.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="count7Name">The name of the count7 with the constant 0 enable.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult M0069(CyStsMsgMgr msgMgr, string msgAppName, string count7Name)
        {
            // {0} is the Count7 name. The message covers a constant 0 on the enable input.
            String _sts_summary_old = "Count7 \"{0}\" detected with a constant 0 for the enable.  This will prevent the Count7 from operating.";
            String _sts_summary_new = msgMgr.GetLocalizedSummary("mpr", "M0069", _sts_summary_old); 
            String _sts_detail_old = "A constant 0 input to the enable for a Count7 will prevent it from ever being enabled.  Review and update your design"
                                     + " and rebuild.";
            String _sts_detail_new = msgMgr.GetLocalizedDesc("mpr", "M0069", _sts_detail_old);
            //CONTROL VARIABLES
            String _sts_summary_text = string.Format(_sts_summary_new, count7Name);
            CyDocLoc msgLoc;
            String _sts_event_str = msgMgr.CyFormatMsg(out msgLoc, "mpr", "M0069", CyStsMsgFormat.NONE, _sts_summary_text, msgAppName);
            // Error level with the warning type.
            return (msgMgr.ShowMsg("mpr", "M0069", _sts_event_str, _sts_summary_text,
                _sts_detail_new, null, CyStsMsgLevel.CM_ERROR, CyStsMsgType.CM_ST_WARNING,
                CyStsMsgResult.OK, msgLoc, null, null, null, null, null));
        }

        /// <summary>
        /// Application M0069: Constant 0 for Count7 enable.
        /// </summary>
        /// <param name="msgMgr">The Synthesis message manager to use.</param>
        /// <param name="msgAppName">The app to get the messages from.</param>
        /// <param name="count7Name">The name of the count7 with the constant 0 enable.</param>
        /// <returns>CyDialogResult returns the message available to the visual error source; else null in the case of design errors.</returns>
        internal static CyStsMsgDisp.CyDialogResult Count7NeverEnabled(CyStsMsgMgr msgMgr, string msgAppName, string count7Name)
        {
            // Forwards unchanged to M0069.
            return (M0069(msgMgr, msgAppName, count7Name));
        }
        #endregion
    }
}
