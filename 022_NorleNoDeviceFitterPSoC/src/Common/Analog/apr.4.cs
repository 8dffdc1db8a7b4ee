/*
 * Builds and shows the analog routing and placement status messages of the "apr" plugin through a
 * CyStsMsgMgr that the caller passes in on each call. Each numbered method from M0065 to M0082
 * runs the same pipeline. It holds built-in summary and description text and asks the manager for
 * versions keyed by "apr" and its id. It then fills the summary placeholders with string.Format,
 * lets CyFormatMsg produce the display text and a document location, and hands everything to
 * ShowMsg. Each descriptively named method only forwards its arguments to one numbered method and
 * returns that method's dialog result. The class keeps no state of its own, and each id has a
 * fixed message type of either ERROR or INFORMATIONAL.
 */
namespace NorleNo.Device.FitterPSoC.Common.Analog
{

    // Class containing the set of functions to display Apr messages.
    static internal partial class apr
    {
        /// <summary>
        /// Forwards its four arguments, in the same order, to M0063 and returns that call's dialog
        /// result unchanged. The name and value reach M0063 by position, so swapping them here
        /// would swap them in the message.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UsedInternalOption(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string name,
            string value)
        {
            // Nothing is checked here, so null or empty strings go to M0063 as the caller gave
            // them.
            return M0063(msgMgr, msgAppName, name, value);
        }
		
        // <summary>
        // Code: AnalogRouting::StayAwakeInvalidConn
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0065(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string signalName,
            string stayAwakeInst,
            string portName)
        {
     
            // Verbatim string: the line break after the opening quote and the indentation of each
            // line become part of the text, and each doubled quote becomes one quote character.
            // The signal name therefore appears in quotes. String.Format later fills {0}, {1} and
            // {2} from signalName, stayAwakeInst and portName, in that order.
            string sumNew =@"
      The signal ""{0}"" is not routable because it connects to both
      instance ""{1}"" and the open-on-sleep terminal
      ""{2}"".  See the detailed description for how to
      fix this.
    ";
            // The description never goes through string.Format, so it gets no parameter values and
            // may contain braces freely. ShowMsg receives it as the detailed explanation, after
            // the localization lookup only.
            string descNew = @"
      Certain analog blocks, depending on the version of the silicon, open
      up their terminal routing switches when the device goes to sleep in
      order to isolate the block from other analog terminals.  This can
      disrupt static routes. To prevent disrupting static routes, the
      stay_awake component restricts the routing of a signal to avoid those
      open-on-sleep switches. If the signal connects to one of those
      open-on-sleep connections, it will not be possible to route it,
      because the switches that provide access are made unavailable.

      To enable the signal to route, do one of the following: (1) Disconnect
      the stay_awake component from the signal, (2) Disconnect the
      open-on-sleep terminal from the signal, or (3) Connect a wire from the
      open-on-sleep terminal to a net-join, and from the net-join to the rest
      of the intended terminals. The route will use a single open-on-sleep
      switch, and respect the stay_awake restriction on route to the rest of
      the terminals. On sleep, the only part of the route that becomes
      disconnected is the open-on-sleep terminal, leaving the rest of the
      route intact.
    ";;

            // The plugin name "apr" and the id "M0065" key the lookup, and the built-in summary is
            // passed with them. The returned string becomes the template for string.Format, so a
            // template that refers to {3} or higher would make string.Format throw a
            // FormatException, because only three values follow.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0065", sumNew);
            // Same lookup for the description, keyed by the same plugin and id. The result is
            // passed on without any formatting.
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0065", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				signalName,
				stayAwakeInst,
				portName);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            // CyFormatMsg receives the filled summary and the caller's application name, returns
            // the dynamic text and sets docLoc through its out parameter. This call must come
            // before ShowMsg, because docLoc is declared without a value and only this call
            // assigns it.
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0065", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0065", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult StayAwakeInvalidConn(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string signalName,
            string stayAwakeInst,
            string portName)
        {
            // The parameter order matches M0065 exactly. For example, the arguments "Net_5",
            // "StayAwake_1" and "Opamp_1:Vout" produce a summary saying the signal "Net_5"
            // connects to both instance "StayAwake_1" and the open-on-sleep terminal
            // "Opamp_1:Vout", wrapped in the line breaks of the verbatim template.
            return M0065(msgMgr, msgAppName, signalName, stayAwakeInst, portName);
        }
		
        // <summary>
        // Code: AnalogRouting::SarExtpinLocationInvalid
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0066(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName,
            string correctIoLocation,
            string wrongIoLocation)
        {
     
            // {0} is sarName, {1} is correctIoLocation and {2} is wrongIoLocation. {1} is inserted
            // as a single string, so a caller naming several allowed GPIOs joins them itself; for
            // example, "P0[4], P0[2]" yields "must be placed at one of the following GPIOs: P0[4],
            // P0[2]."
            string sumNew =@"
      The external pin of SAR {0} is used in your design. This external pin 
      must be placed at one of the following GPIOs: {1}.  In your design, 
      the external pin is locked to GPIO {2}. 
      See the detailed description for how to fix this.
    ";
            // Fixed explanation with no placeholders; any braces added here would be shown
            // literally, because only the summary is formatted.
            string descNew = @"
      The external pin connection of a SAR component requires the dedicated 
      GPIO pin. In order to use the external pin of the SAR component, the 
      connected pin has to be placed at the dedicated GPIO pin. To avoid the 
      conflict, either unlock the external pin's placement in the Design-Wide 
      Resources Pin Editor, or place the external pin at the dedicated GPIO
      location.
    ";;

            // The id string "M0066" appears in four calls in this method: both lookups,
            // CyFormatMsg and ShowMsg. A copied method has to change all four, or its texts, its
            // document location and the shown id will refer to different messages.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0066", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0066", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				sarName,
				correctIoLocation,
				wrongIoLocation);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            // The formatted summary, not the raw template, goes to CyFormatMsg, so the dynamic
            // text already contains the SAR name and both GPIO values.
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0066", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0066", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        /// <summary>
        /// Pure pass-through to M0066 with the same argument order; it adds no checks and no
        /// handling of the result.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SarExtpinLocationInvalid(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName,
            string correctIoLocation,
            string wrongIoLocation)
        {
            return M0066(msgMgr, msgAppName, sarName, correctIoLocation, wrongIoLocation);
        }
		
        // <summary>
        // Code: AnalogRouting::SarExtvrefOccupied
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0067(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName,
            string correctIoLocation,
            string occupiedPin)
        {
     
            // Unlike M0066, the third placeholder takes the name of the conflicting pin, not a
            // GPIO location, while {1} still names the required GPIO. For example, "ADC_SAR_1",
            // "P0[4]" and "Pin_3" yield "must be placed in GPIO P0[4]. In your design, another
            // pin, Pin_3 is locked to this GPIO location."
            string sumNew =@"
      The external pin of SAR {0} is used in your design. This external pin 
      must be placed in GPIO {1}. In your design, another pin, {2} is locked to 
      this GPIO location. See the detailed description for how to fix this.
    ";
            // The description has no placeholders and is shown as returned by the lookup for
            // "M0067".
            string descNew = @"
      The external pin connection of a SAR component requires the dedicated
      GPIO pin. In order to use the external pin of the SAR component, the
      connected pin has to be placed at the dedicated GPIO pin. To avoid the
      conflict, either unlock or move the conflicting pin's location in the
      Design-Wide Resources Pin Editor, or use a different SAR and external
      pin combination.
    ";;

            // The localized summary for "M0067" must keep the same placeholder numbering, because
            // the three values below are bound by position, not by name.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0067", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0067", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				sarName,
				correctIoLocation,
				occupiedPin);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            // The text layout requested is CyStsMsgFormat.TEXT, the same as in every other
            // numbered method here.
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0067", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0067", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        /// <summary>
        /// Declares the same three string parameters as M0067 and hands them over unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SarExtvrefOccupied(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName,
            string correctIoLocation,
            string occupiedPin)
        {
            // The result of M0067, which is whatever ShowMsg returned, goes back to the caller as
            // is.
            return M0067(msgMgr, msgAppName, sarName, correctIoLocation, occupiedPin);
        }
		
        // <summary>
        // Code: AnalogRouting::NoMuxInnerSwitch
        // Severity: Info
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0068(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string muxName)
        {
     
            // This template is a single line, so unlike most templates here it has no leading line
            // break or indentation. It has one placeholder; for example, "AMux_1" yields "The
            // analog mux AMux_1 uses single switching to connect and disconnect each controllable
            // connection."
            string sumNew =@"The analog mux {0} uses single switching to connect and disconnect each controllable connection.";
            // The multi-line description keeps its line breaks and indentation as literal text.
            string descNew = @"
      Analog muxes have a common connection and controllable
      connections.  To improve isolation, most analog muxes are
      implemented to use two switches when practical to enable and
      disable each controllable connection.  This analog mux has
      internal routing for which it is not currently practical to
      determine a switch pair, and it uses a single switch for each
      controllable connection.
    ";;

            // The lookup key is "M0068"; the single muxName value is bound to {0} afterward.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0068", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0068", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				muxName);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            // This id is informational, and ShowMsg below receives INFORMATIONAL as the message
            // type, matching the Info severity in the header comment.
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0068", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0068", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.INFORMATIONAL, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NoMuxInnerSwitch(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string muxName)
        {
            // Forwards only the mux name and the two shared arguments.
            return M0068(msgMgr, msgAppName, muxName);
        }
		
        // <summary>
        // Code: AnalogRouting::InvalidNodeName
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0069(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string nodename)
        {
     
            // The doubled quotes put the node name in quotes; for example, "N1" yields: The node
            // name "N1" is not unique in the analog connectivity file.
            string sumNew =@"The node name ""{0}"" is not unique in the analog connectivity file.";
            // The description takes no node name, so the detailed explanation is the same for
            // every duplicate node reported.
            string descNew = @"
      The analog connectivity file is incorrect or corrupt; Routing cannot continue.
      Contact Customer Support.
    ";;

            // Only {0} is filled from nodename, so a localized template for "M0069" may use that
            // single index only.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0069", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0069", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				nodename);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            // The dynamic text is built from the filled summary, so it includes the quoted node
            // name.
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0069", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0069", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidNodeName(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string nodename)
        {
            // Declares the same parameter list as M0069 and returns its dialog result.
            return M0069(msgMgr, msgAppName, nodename);
        }
		
        // <summary>
        // Code: AnalogRouting::UsedRandomSeed
        // Severity: Info
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0070(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string value)
        {
     
            // The value arrives as a string, so the caller turns the seed into text first. For
            // example, "12345" yields "The random state was initialized to 12345.", with the
            // surrounding line breaks and indentation of the verbatim template.
            string sumNew =@"
      The random state was initialized to {0}.
    ";
            // The description is fixed and the seed does not appear in it; only the summary
            // carries the value.
            string descNew = @"
      To enable reproducibility and enhance debugability, we report the value of the initial random state.
    ";;

            // The lookup uses "M0070", and the single value fills {0} afterward.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0070", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0070", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				value);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0070", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0070", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.INFORMATIONAL, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UsedRandomSeed(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string value)
        {
            // The type sent to ShowMsg is INFORMATIONAL, so this call reports the seed without
            // marking an error.
            return M0070(msgMgr, msgAppName, value);
        }
		
        // <summary>
        // Code: AnalogRouting::PlacementConstraintNotSatisfied
        // Severity: Info
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0071(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string message)
        {
     
            // With the template "{0}", the summary equals the message argument unless the
            // localized template differs. A null message gives an empty summary, because
            // string.Format writes null arguments as empty text. Braces inside the message are not
            // parsed, because only the template is parsed.
            string sumNew =@"{0}";
            // The description only points back to the summary, because all details travel in the
            // caller's message text.
            string descNew = @"See the message for details.";;

            // If the lookup returns a template with more placeholders than {0}, string.Format
            // throws, because only one value is supplied.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0071", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0071", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				message);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0071", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0071", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.INFORMATIONAL, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PlacementConstraintNotSatisfied(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string message)
        {
            // Carries the caller's complete message text through to M0071 unchanged.
            return M0071(msgMgr, msgAppName, message);
        }
		
        // <summary>
        // Code: AnalogRouting::PairedPlacementFixedFailure
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0072(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string cellOneName,
            string cellTwoName)
        {
     
            // Two placeholders, filled with cellOneName and then cellTwoName; the text names both
            // components in that order.
            string sumNew =@"Unable to place {0} and {1} because these components are directly connected but have been fixed in incompatible locations.";
            // The description is fixed and names neither cell; it reaches ShowMsg as returned by
            // the lookup for "M0072".
            string descNew = @"
      There was a placement violation for one or more fixed function blocks.  Correct manual placement of the
      offending component(s) using the directives tab of the DWR may resolve this issue.
    ";;

            // The lookup key is "M0072"; the formatted result goes both into the status-table
            // summary and into CyFormatMsg.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0072", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0072", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				cellOneName,
				cellTwoName);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0072", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0072", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PairedPlacementFixedFailure(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string cellOneName,
            string cellTwoName)
        {
            // Swapping the two cell names only changes their order in the summary; the message id
            // and type stay the same.
            return M0072(msgMgr, msgAppName, cellOneName, cellTwoName);
        }
		
        // <summary>
        // Code: AnalogRouting::PairedPlacementDSMExtVrefRFailure
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0073(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string dsmName,
            string bypassName,
            string blockName)
        {
     
            // The pin P3[2] is part of the template text, not a parameter, so only the three names
            // vary: {0} is dsmName, {1} is bypassName and {2} is blockName, the element that
            // occupies the pin.
            string sumNew =@"Unable to place {0} because {1} requires an external reference or bypass pin, P3[2], which is occupied by {2}.";
            // This explanation also names P3[2] literally; a localized description must name that
            // pin itself, because nothing is substituted here.
            string descNew = @"
      There was a placement violation because a DSM using the external bypass or voltage reference requires
      that a specific pin, P3[2], be available but this pin is already occupied.  To resolve this issue, consider
      changing the location of the pin at P3[2] in the DWR.  See the report file for details.
    ";;

            // The lookup key is "M0073", which is kept apart from the near-identical M0074 so that
            // each pin has its own text.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0073", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0073", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				dsmName,
				bypassName,
				blockName);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0073", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0073", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PairedPlacementDSMExtVrefRFailure(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string dsmName,
            string bypassName,
            string blockName)
        {
            // Forwards the DSM, bypass and occupying block names in the order that M0073's
            // placeholders expect.
            return M0073(msgMgr, msgAppName, dsmName, bypassName, blockName);
        }
		
        // <summary>
        // Code: AnalogRouting::PairedPlacementDSMExtVrefLFailure
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0074(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string dsmName,
            string bypassName,
            string blockName)
        {
     
            // Same shape as M0073, but with pin P0[3] written into the text. Callers choose
            // between the two methods by pin, since neither method takes the pin as an argument.
            string sumNew =@"Unable to place {0} because {1} requires an external reference or bypass pin, P0[3], which is occupied by {2}.";
            // This description suggests changing or removing a placement directive, while M0073's
            // description points to the DWR; the two are separate literals.
            string descNew = @"
      There was a placement violation because a DSM using the external bypass or voltage reference requires
      that a specific pin, P0[3], be available but this pin is already occupied. To resolve this issue, consider
      changing or removing the manual placement directive of the pin at P0[3].  See the report file for details.
    ";;

            // The lookup key is "M0074"; the three names are bound afterward in the same order as
            // in M0073.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0074", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0074", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				dsmName,
				bypassName,
				blockName);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0074", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0074", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PairedPlacementDSMExtVrefLFailure(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string dsmName,
            string bypassName,
            string blockName)
        {
            // Returns M0074's dialog result unchanged; it adds no logic of its own.
            return M0074(msgMgr, msgAppName, dsmName, bypassName, blockName);
        }
		
        // <summary>
        // Code: AnalogRouting::PairedPlacementDSMVDACFailure
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0075(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string dsmName,
            string vdacName)
        {
     
            // {0} is the ADC name and {1} is the VDAC name. The occupied resource itself is not a
            // parameter, so the summary does not name it.
            string sumNew =@"Unable to place {0} because the directly connected VDAC, {1}, requires a resource that is already occupied.";
            // The explanation refers to an ADC DelSig; M0076 shares the summary wording but has
            // its own description for SAR components.
            string descNew = @"
      There was a placement violation because an ADC DelSig using a VDAC for the reference voltage must use a specific VDAC.
      However, that VDAC is already occupied by another cell and is unavailable. To resolve this issue, consider 
      changing or removing the manual placement directive of the blocking VDAC.  See the report file for details.
    ";;

            // The lookup key is "M0075", so its localized summary can differ from M0076's even
            // though the built-in English summaries are identical.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0075", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0075", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				dsmName,
				vdacName);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0075", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0075", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PairedPlacementDSMVDACFailure(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string dsmName,
            string vdacName)
        {
            // Passes dsmName and vdacName in the order of placeholders {0} and {1}.
            return M0075(msgMgr, msgAppName, dsmName, vdacName);
        }
		
        // <summary>
        // Code: AnalogRouting::PairedPlacementSARVDACFailure
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0076(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName,
            string vdacName)
        {
     
            // The template is the same as M0075's, with sarName in place of the DSM name; the id
            // and the description are what set the two messages apart.
            string sumNew =@"Unable to place {0} because the directly connected VDAC, {1}, requires a resource that is already occupied.";
            string descNew = @"
      There was a placement violation because a SAR using a VDAC for the reference voltage must use a specific VDAC.
      However, that VDAC is already occupied by another cell and is unavailable. To resolve this issue, consider
      changing or removing the manual placement directive of a blocking VDAC.  See the report file for details.
    ";;

            // Both lookups use "M0076", so this message resolves its texts independently of M0075.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0076", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0076", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				sarName,
				vdacName);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0076", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0076", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PairedPlacementSARVDACFailure(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName,
            string vdacName)
        {
            // Same two-argument forwarding pattern, targeting M0076.
            return M0076(msgMgr, msgAppName, sarName, vdacName);
        }
		
        // <summary>
        // Code: AnalogRouting::PairedPlacementSARExtVrefFailure
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0077(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName,
            string bypassName)
        {
     
            // No pin is named, unlike M0073 and M0074; only the SAR name and the name of the
            // element requiring the pin are filled in.
            string sumNew =@"Unable to place {0} because {1} requires an external reference or bypass pin which is occupied.";
            string descNew = @"
      There was a placement violation because a SAR using the external bypass or voltage reference requires
      that a specific pin be available but this pin is already occupied. To resolve this issue, consider
      changing or removing the manual placement directive of a blocking pin.  See the report file for details.
    ";;

            // The lookup key is "M0077"; a localized template may use {0} and {1} only.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0077", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0077", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				sarName,
				bypassName);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0077", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0077", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PairedPlacementSARExtVrefFailure(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string sarName,
            string bypassName)
        {
            // Forwards sarName and bypassName unchanged to M0077.
            return M0077(msgMgr, msgAppName, sarName, bypassName);
        }
		
        // <summary>
        // Code: AnalogRouting::PairedPlacementMovableOpampGPIOFailure
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0078(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string opampName,
            string dedicatedName)
        {
     
            // {1} receives the dedicated output's name. For example, "Opamp_1" and "Vout" yield
            // "Unable to place Opamp_1 because all possible locations for its dedicated output,
            // Vout, are occupied."
            string sumNew =@"Unable to place {0} because all possible locations for its dedicated output, {1}, are occupied.";
            // The description explains the Vout reservation and takes no names.
            string descNew = @"
      There was a placement violation because an opamp must reserve its Vout pin but there are no opamp locations
      that have pins at Vout which are not already occupied.  To resolve this issue, consider changing or removing 
      the manual placement directive of a blocking pin.  See the report file for details.
    ";;

            // The lookup key is "M0078"; the opamp and output names fill the template afterward.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0078", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0078", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				opampName,
				dedicatedName);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0078", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0078", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PairedPlacementMovableOpampGPIOFailure(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string opampName,
            string dedicatedName)
        {
            // The parameter called dedicatedName here becomes placeholder {1} of M0078.
            return M0078(msgMgr, msgAppName, opampName, dedicatedName);
        }
		
        // <summary>
        // Code: AnalogRouting::PairedPlacementFixedOpampGPIOFailure
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0079(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string opampName,
            string opampLocation,
            string blockName)
        {
     
            // Unlike M0078, this template takes a concrete location: {1} is opampLocation and {2}
            // is the block that occupies the output pin.
            string sumNew =@"Unable to place {0} at {1} because its dedicated output is occupied by {2}.";
            // The fixed description explains a single-location conflict, and the three names
            // appear only in the summary.
            string descNew = @"
      There was a placement violation because an opamp must reserve its Vout pin but for this particular location
      that pin is already occupied.  To resolve this issue, consider changing or removing the manual placement 
      directive of the blocking pin.  See the report file for details.
    ";;

            // The lookup key is "M0079"; three values follow, so a localized template may use {0}
            // to {2}.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0079", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0079", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				opampName,
				opampLocation,
				blockName);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0079", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0079", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PairedPlacementFixedOpampGPIOFailure(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string opampName,
            string opampLocation,
            string blockName)
        {
            // Hands the name, the location and the blocking block to M0079 in placeholder order.
            return M0079(msgMgr, msgAppName, opampName, opampLocation, blockName);
        }
		
        // <summary>
        // Code: AnalogRouting::UnknownItemInLockedRoute
        // Severity: Error
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0080(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string lockedItem,
            string unknownRouteItem)
        {
     
            // {0} is the locked item and {1} is the route element that was not recognized; for
            // example, "Net_2" and "swX" yield "Locked Route of Net_2 includes unknown resource
            // swX."
            string sumNew =@"Locked Route of {0} includes unknown resource {1}.";
            // The description lists the two causes and the two remedies, with no placeholders.
            string descNew = @"
      A locked route included a wire or switch name that was not recognized. This can happen if the locked route
      was created for a different target chip, or if it was created manually and there is a typing error in the
      control file entry. You can unlock the route or edit it to resolve this error.
    ";;

            // The lookup key is "M0080"; the message type sent to ShowMsg is ERROR.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0080", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0080", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				lockedItem,
				unknownRouteItem);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0080", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0080", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnknownItemInLockedRoute(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string lockedItem,
            string unknownRouteItem)
        {
            // Forwards the locked item and the unknown element unchanged to M0080.
            return M0080(msgMgr, msgAppName, lockedItem, unknownRouteItem);
        }
		
        // <summary>
        // Code: AnalogRouting::LockedRouteBurns
        // Severity: Info
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0081(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string lockedItem,
            string unusableRouteItem)
        {
     
            // Placeholder {1} appears twice, so string.Format inserts unusableRouteItem at both
            // spots. The line break and the indentation inside the literal become part of the
            // summary; for example, "Net_2" and "sw7" give two lines, the second starting with
            // spaces and then "sw7 will be unavailable".
            string sumNew =@"Locked Route of {0} touches {1} that is not part of the logical design.
    {1} will be unavailable for automated placement";
            // The description mentions no specific item; the names appear only in the summary.
            string descNew = @"
      A locked route makes a connection to something that is not part of the connectivity of the signal. Often this
      is intentional, but it does consume resources that might otherwise be available for automated place and route
    ";;

            // The lookup key is "M0081", and the returned template must still allow {1} to be used
            // twice.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0081", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0081", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				lockedItem,
				unusableRouteItem);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0081", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0081", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.INFORMATIONAL, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
		
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult LockedRouteBurns(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string lockedItem,
            string unusableRouteItem)
        {
            // Forwards the locked item and the unusable item to M0081 and returns its dialog
            // result.
            return M0081(msgMgr, msgAppName, lockedItem, unusableRouteItem);
        }
		
        // <summary>
        // Code: AnalogRouting::LockedRouteUnfinished
        // Severity: Info
        // </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0082(
            NorleNo.Common.Base.CyStsMsgMgr msgMgr,
            string msgAppName,
            string lockedItem,
            string missingItem)
        {
     
            // For example, "Net_2" and "Pin_1" yield "Locked Route of Net_2 does not reach Pin_1
            // and must be extended".
            string sumNew =@"Locked Route of {0} does not reach {1} and must be extended";
            // The description has no placeholders and is sent as an informational detail, not as
            // an error.
            string descNew = @"
      A locked route does not reach all of the pins and components the signal is connected to. Autorouting will
      be used to complete the remaining connections.
    ";;

            // The lookup key is "M0082"; only {0} and {1} are supplied to the template.
            string summaryNew = msgMgr.GetLocalizedSummary("apr", "M0082", sumNew);
            string descritptionNew = msgMgr.GetLocalizedDesc("apr", "M0082", descNew);
            // Create summary with parameters.
            string summaryWithParamsNew = string.Format(summaryNew, 
				lockedItem,
				missingItem);
            //create dynamic message text;            
            NorleNo.Common.Base.CyDocLoc docLoc;
            // As in every other numbered method, CyFormatMsg must run before the ShowMsg call that
            // follows, because it assigns docLoc.
            string dyntextNew = msgMgr.CyFormatMsg(out docLoc, "apr", "M0082", NorleNo.Common.Base.CyStsMsgFormat.TEXT, summaryWithParamsNew, msgAppName);
            // Show Message
            return msgMgr.ShowMsg("apr", //plugin name
                                  "M0082", //message id
                                  dyntextNew,
                                  summaryWithParamsNew,  // Used for Status Table
                                  descritptionNew, // Used for Detailed Explanantion
                                  null,  // no owner
                                  NorleNo.Common.Base.CyStsMsgLevel.STANDARD, //message level
                                  NorleNo.Common.Base.CyStsMsgType.INFORMATIONAL, //message type
                                  NorleNo.Common.Base.CyStsMsgResult.OK,
                                  docLoc, null, null, null, null, null); 
        }
    }
}
