using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    /// <summary>
    /// Contains all message displays for cyplm module
    /// </summary>
    internal static class plm
    {
        #region High

        #region Errors

        #region Errors with Dialog results
        /// <summary>
        /// Shared pattern for every M method below. It fetches the localized summary format and
        /// description under the module key "plm" and the message id, and falls back to the
        /// built-in text when no localized entry exists. It then fills the format, builds the
        /// report line and shows the message.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0000(CyStsMsgMgr msgMgr, string msgAppName, string rsn)
        {
            // The built-in summary has one placeholder, {0}, filled with rsn. A localized summary
            // for M0000 must keep exactly that argument count. A format that refers to {1} would
            // make string.Format throw FormatException, so the error dialog itself would fail.
            string defaultSummary = "An internal error occurred within the placer: ({0}).";
            string defaultDesc = "An internal error occurred in the placer. Contact Customer Support.";
            // The id string here must match the id passed to GetLocalizedDesc, CyFormatMsg and
            // ShowMsg. If they differ, the localized text and the shown message are filed under
            // different ids.
            string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0000", defaultSummary);
            string desc = msgMgr.GetLocalizedDesc("plm", "M0000", defaultDesc);
            // Formatting happens after localization, so the localized format decides where rsn
            // appears. rsn goes in as an argument and is never parsed as a format. Braces inside
            // rsn are printed as they are. For example, rsn "a{b}" yields "...placer: (a{b})."
            string summary = string.Format(summaryFmt, rsn);
            CyDocLoc docLoc;
            // CyFormatMsg must run before ShowMsg because it sets docLoc through the out
            // parameter, and ShowMsg then receives it. AppNameMsg pairs the summary with
            // msgAppName.
            string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0000", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
            // Every message in this class is shown at CyStsMsgLevel.High with CyStsMsgResult.OK,
            // so the returned dialog result comes from an OK-only message. The trailing nulls are
            // the same for every entry.
            return msgMgr.ShowMsg("plm", "M0000", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
        }

        /// <summary>
        /// Error Displayed when an internal Placer error occurs
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InternalError(CyStsMsgMgr msgMgr, string msgAppName, string rsn)
        {
            // Readable alias for M0000. Callers use the named method, so the message id stays
            // fixed even if the name changes.
            return M0000(msgMgr, msgAppName, rsn);
        }

		internal static CyStsMsgDisp.CyDialogResult M0001(CyStsMsgMgr msgMgr, string msgAppName, string badLabForceStr, string compOrSigName)
		{
			string defaultSummary = "Unable to parse placement_force attribute \"{0}\" on signal \"{1}\".";
			// The built-in description starts and ends with a line break and indentation. That
			// text is passed to ShowMsg as it stands, with no trimming in this method.
			string defaultDesc = "\r\n      The value assigned to the placement_force attribute does not conform to the syntax as described in the\r\n      help. Review the help for the correct syntax and update the attribute.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0001", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0001", defaultDesc);
			// Argument order follows the placeholders: {0} is the attribute text and {1} is the
			// component or signal name.
			string summary = string.Format(summaryFmt, badLabForceStr, compOrSigName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0001", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0001", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed when the placer detects badly formatted data within the placement_force parameter.
		/// 	$summary
		/// 		Unable to parse placement_force attribute "{0}" on signal "{1}".
		/// 	$cause
		/// 		The value assigned to the placement_force attribute does not conform to the syntax as described in the
		/// 		help. Review the help for the correct syntax and update the attribute.
		/// </summary>
		/// <param name="badLabForceStr">String that contains the data that should not compose a valid LabForce</param>
        /// <param name="compOrSigName">The name of the component or signal to which the placement force is applied</param>            
		internal static CyStsMsgDisp.CyDialogResult InvalidLabForceAttribute(CyStsMsgMgr msgMgr, string msgAppName, string badLabForceStr, string compOrSigName)
		{
			// Alias for M0001. The parameter order must stay the same as M0001, because both
			// parameters are strings and a swap would still compile.
			return M0001(msgMgr, msgAppName, badLabForceStr, compOrSigName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0003(CyStsMsgMgr msgMgr, string msgAppName)
		{
			string defaultSummary = "Initial placement failed.";
			string defaultDesc = "\r\n      The placer was unable to create an initial placement of the components in the design within the\r\n      resources available on the device selected. Review the report file for details on which resource(s) were\r\n      preventing placement from succeeding.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0003", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0003", defaultDesc);
			// There are no arguments here, so the format must contain no placeholders. Any literal
			// brace in a localized text for this id must be doubled ("{{" or "}}"), or
			// string.Format throws FormatException.
			string summary = string.Format(summaryFmt, new object[0]);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0003", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0003", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed when all attempts to place the design within the resources available on the target device fail.    
		/// 	$summary
		/// 		Initial placement failed.
		/// 	$cause
		/// 		The placer was unable to create an initial placement of the components in the design within the
		/// 		resources available on the device selected. Review the report file for details on which resource(s) were
		/// 		preventing placement from succeeding.
		/// </summary>        
		internal static CyStsMsgDisp.CyDialogResult InitialPlacementFail(CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0003, which takes no arguments beyond the manager and application name.
			return M0003(msgMgr, msgAppName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0004(CyStsMsgMgr msgMgr, string msgAppName)
		{
			string defaultSummary = "Fixed location constraints could not be satisfied during placement.  See report file for more information.";
			string defaultDesc = "\r\n      All the components with locations forced by either the placement_force or port_location attributes\r\n      could not be placed in the locations described.  See the report file for specifics on which components could not\r\n      be positioned in the locations requested.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0004", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0004", defaultDesc);
			// Same rule as the other argument-free messages: a localized summary for M0004 may
			// hold no placeholders and no single braces.
			string summary = string.Format(summaryFmt, new object[0]);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0004", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0004", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed if the placer is unable to honor the port_location or placement_force
		/// 	attributes. This can happen when there are millions of placements for a design, and the placer is only
		/// 	allowed to consider a limited number of alternatives to find a placement solution. Sometimes you can
		/// 	satisfy the fixed locations by reordering your logic in the schematic to cause that logic to be
		/// 	considered sooner in the traversal of the placement space.
		/// 	$summary
		/// 		Fixed location constraints could not be satisfied during placement.  See report file for more information.
		/// 	$cause
		/// 		All the components with locations forced by either the placement_force or port_location attributes
		/// 		could not be placed in the locations described.  See the report file for specifics on which components could not
		/// 		be positioned in the locations requested.
		/// </summary>        
		internal static CyStsMsgDisp.CyDialogResult FixedPlacementFail(CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0004.
			return M0004(msgMgr, msgAppName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0005(CyStsMsgMgr msgMgr, string msgAppName)
		{
			string defaultSummary = "Fixed location constraints could not be satisfied during macrocell to LAB packing.  See report file for more information.";
			string defaultDesc = "Some macrocells which contained a 'placement_force' attribute could not be placed into the location requested.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0005", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0005", defaultDesc);
			// No format arguments. Literal braces in a localized summary must be doubled.
			string summary = string.Format(summaryFmt, new object[0]);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0005", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0005", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed if the placer is unable to honor the placement_force or port_location
		/// 	attributes during the packing phase of the placer.
		/// 	$summary
		/// 		Fixed location constraints could not be satisfied during macrocell to LAB packing.  See report file for more information.
		/// 	$cause
		/// 		Some macrocells which contained a 'placement_force' attribute could not be placed into the location requested.
		/// </summary>        
		internal static CyStsMsgDisp.CyDialogResult MacrocellToLabFixedFail(CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0005.
			return M0005(msgMgr, msgAppName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0006(CyStsMsgMgr msgMgr, string msgAppName, int numUnplacedBlocks)
		{
			string defaultSummary = "UDB array capacity exceeded during initial placement.  {0} blocks could not be placed.  See report file for more information.";
			string defaultDesc = "\r\n      There were more UDB resources required than were available on the device selected. Review the report\r\n      file for details on which resources were consumed. Either modify the design to use less resources or select a\r\n      device with enough resources to implement the design.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0006", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0006", defaultDesc);
			// numUnplacedBlocks is an int that gets boxed and formatted with the current culture.
			// For example, 3 yields "...initial placement.  3 blocks could not be placed...". The
			// method does not check for zero or negative values; they are printed as given.
			string summary = string.Format(summaryFmt, numUnplacedBlocks);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0006", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0006", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed when the placer has determined that there are more UDBs required than were 
		/// 	available on the device selected.
		/// 	$summary
		/// 		UDB array capacity exceeded during initial placement.  {0} blocks could not be placed.  See report file for more information.
		/// 	$cause
		/// 		There were more UDB resources required than were available on the device selected. Review the report
		/// 		file for details on which resources were consumed. Either modify the design to use less resources or select a
		/// 		device with enough resources to implement the design.
		/// </summary>
		/// <param name="numUnplacedBlocks">The number of UDBs required above the number available</param>        
		internal static CyStsMsgDisp.CyDialogResult UdbCapacityExceeded(CyStsMsgMgr msgMgr, string msgAppName, int numUnplacedBlocks)
		{
			// Alias for M0006.
			return M0006(msgMgr, msgAppName, numUnplacedBlocks);
		}

		internal static CyStsMsgDisp.CyDialogResult M0007(CyStsMsgMgr msgMgr, string msgAppName, int numUnplacedBlocks)
		{
			string defaultSummary = "Pin capacity exceeded. {0} components could not be placed.  See report file for more information.";
			string defaultDesc = "\r\n      The design currently requires more pins than are available.  While there could be free pins on the\r\n      device, be sure that there are enough pins with the capabilities required for the features being implemented.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0007", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0007", defaultDesc);
			// Same int formatting as M0006. A count of 0 would still produce the error text, since
			// nothing here filters it.
			string summary = string.Format(summaryFmt, numUnplacedBlocks);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0007", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0007", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed when the total number of physical ports required by the design is greater
		/// 	than the number available on the device.
		/// 	$summary
		/// 		Pin capacity exceeded. {0} components could not be placed.  See report file for more information.
		/// 	$cause
		/// 		The design currently requires more pins than are available.  While there could be free pins on the
		/// 		device, be sure that there are enough pins with the capabilities required for the features being implemented.
		/// </summary>
		/// <param name="numUnplacedBlocks">The number of pins required above the number available </param>        
		internal static CyStsMsgDisp.CyDialogResult IOPortCapacityExceeded(CyStsMsgMgr msgMgr, string msgAppName, int numUnplacedBlocks)
		{
			// Alias for M0007. The count is passed through unchanged.
			return M0007(msgMgr, msgAppName, numUnplacedBlocks);
		}

		internal static CyStsMsgDisp.CyDialogResult M0009(CyStsMsgMgr msgMgr, string msgAppName)
		{
			string defaultSummary = "Failed to place carry chain.  See report file for more information.";
			string defaultDesc = "\r\n      A location could not be found in the device to support the carry chain between the UDB elements\r\n      required by the design.  Review your design and the report file to determine if there are enough resources to meet\r\n      the needs of the design.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0009", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0009", defaultDesc);
			// No format arguments are supplied, so the format must be free of placeholders.
			string summary = string.Format(summaryFmt, new object[0]);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0009", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0009", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed if the placer was unable to honor all the requirements of the carry chains in the design.
		/// 	$summary
		/// 		Failed to place carry chain.  See report file for more information.
		/// 	$cause
		/// 		A location could not be found in the device to support the carry chain between the UDB elements
		/// 		required by the design.  Review your design and the report file to determine if there are enough resources to meet
		/// 		the needs of the design.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult CarryChainPlacementFailed(CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0009.
			return M0009(msgMgr, msgAppName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0010(CyStsMsgMgr msgMgr, string msgAppName)
		{
			string defaultSummary = "Failed to place interrupt on the device. See report file for more information.";
			string defaultDesc = "\r\n      A location in the interrupt controller could not be found for the interrupt described.  Review the\r\n      report file to determine if the issue is due to a lack of resources or a conflict between interrupts.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0010", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0010", defaultDesc);
			// No format arguments are supplied.
			string summary = string.Format(summaryFmt, new object[0]);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0010", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0010", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed if the placer was unable to honor all the requirements of all the IRQs in the design.
		/// 	$summary
		/// 		Failed to place interrupt on the device. See report file for more information.
		/// 	$cause
		/// 		A location in the interrupt controller could not be found for the interrupt described.  Review the
		/// 		report file to determine if the issue is due to a lack of resources or a conflict between interrupts.
		/// </summary>        
		internal static CyStsMsgDisp.CyDialogResult IntrCellPlacementFailed(CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0010.
			return M0010(msgMgr, msgAppName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0013(CyStsMsgMgr msgMgr, string msgAppName)
		{
			string defaultSummary = "Failed to place DMA on the device. See report file for more information.";
			string defaultDesc = "\r\n      A location in the DMA controller could not be found for the DMA described.  Review the report file\r\n      to determine if the issue is due to a lack of resources or a conflict between DMA requests.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0013", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0013", defaultDesc);
			// No format arguments are supplied.
			string summary = string.Format(summaryFmt, new object[0]);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0013", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0013", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed if the placer was unable to honor all the requirements of all the DMA instances in the design.
		/// 	$summary
		/// 		Failed to place DMA on the device. See report file for more information.
		/// 	$cause
		/// 		A location in the DMA controller could not be found for the DMA described.  Review the report file
		/// 		to determine if the issue is due to a lack of resources or a conflict between DMA requests.
		/// </summary>        
		internal static CyStsMsgDisp.CyDialogResult DrqCellPlacementFailed(CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0013.
			return M0013(msgMgr, msgAppName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0015(CyStsMsgMgr msgMgr, string msgAppName, string badLocTypeStr, string badPlacementForceStr, string compOrSigName)
		{
			string defaultSummary = "Invalid {0} location specified on placement_force attribute \"{1}\" on component/signal \"{2}\".";
			string defaultDesc = "\r\n      The location described by the value of the placement_force attribute is a location not legal on the\r\n      device selected. Review the device's resources and update the value for the attribute.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0015", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0015", defaultDesc);
			// Three string arguments fill {0} location type, {1} attribute text and {2} component
			// or signal name, in that order. A localized format needs at most three placeholders.
			string summary = string.Format(summaryFmt, badLocTypeStr, badPlacementForceStr, compOrSigName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0015", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0015", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	Error is displayed when the placer finds a placement_force attribute that cannot be performed on the component requested
		/// 	$summary
		/// 		Invalid {0} location specified on placement_force attribute "{1}" on component/signal "{2}".
		/// 	$cause
		/// 		The location described by the value of the placement_force attribute is a location not legal on the
		/// 		device selected. Review the device's resources and update the value for the attribute.
		/// </summary>
		/// <param name="badLocTypeStr">Type of lab to which the bad placement force was associated</param>
		/// <param name="badPlacementForceStr">The string for the placement_force attribute that is not legal for the device</param>
		/// <param name="compOrSigName">The name of the component or signal used in the definition of the placement force</param>
		internal static CyStsMsgDisp.CyDialogResult IllegalLabForceLocation(CyStsMsgMgr msgMgr, string msgAppName, string badLocTypeStr, string badPlacementForceStr, string compOrSigName)
		{
			// Alias for M0015. All three parameters are strings, so the order must be kept by
			// hand.
			return M0015(msgMgr, msgAppName, badLocTypeStr, badPlacementForceStr, compOrSigName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0016(CyStsMsgMgr msgMgr, string msgAppName, string blockName, int numUnplacedBlocks)
		{
			string defaultSummary = "\"{0}\" block capacity exceeded. {1} items could not be placed.  See report file for more information.";
			string defaultDesc = "\r\n      There were more resources required than were available on the device selected. Review the report file\r\n      for details on which resources were consumed. Either modify the design to use less resources or select a device\r\n      with enough resources to implement the current design.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0016", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0016", defaultDesc);
			// blockName fills {0} inside quotes, and the int count fills {1}. For example,
			// ("Timer", 2) yields "\"Timer\" block capacity exceeded. 2 items could not be
			// placed...".
			string summary = string.Format(summaryFmt, blockName, numUnplacedBlocks);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0016", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0016", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed when the total number of a specific fixed function block required by the design is 
		/// 	greater than the number available on the device.
		/// 	$summary
		/// 		"{0}" block capacity exceeded. {1} items could not be placed.  See report file for more information.
		/// 	$cause
		/// 		There were more resources required than were available on the device selected. Review the report file
		/// 		for details on which resources were consumed. Either modify the design to use less resources or select a device
		/// 		with enough resources to implement the current design.
		/// </summary>
		/// <param name="blockName">Fixed function block message is related to</param>
		/// <param name="numUnplacedBlocks">Number of blocks that were not able to be placed</param>        
		internal static CyStsMsgDisp.CyDialogResult FFBlockCapacityExceeded(CyStsMsgMgr msgMgr, string msgAppName, string blockName, int numUnplacedBlocks)
		{
			// Alias for M0016.
			return M0016(msgMgr, msgAppName, blockName, numUnplacedBlocks);
		}

		internal static CyStsMsgDisp.CyDialogResult M0017(CyStsMsgMgr msgMgr, string msgAppName)
		{
			string defaultSummary = "Failed to place logical port.  See report file for more information.";
			string defaultDesc = "\r\n      The logical port as configured could not be positioned on the device. Review the report file for\r\n      specifics on the logical port that was not placed and either update the design to meet the resource restrictions\r\n      or update the device to one with sufficient resources.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0017", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0017", defaultDesc);
			// No format arguments are supplied.
			string summary = string.Format(summaryFmt, new object[0]);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0017", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0017", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed when the capacity of the lab to support the necessary pin components is exceeded
		/// 	$summary
		/// 		Failed to place logical port.  See report file for more information.
		/// 	$cause
		/// 		The logical port as configured could not be positioned on the device. Review the report file for
		/// 		specifics on the logical port that was not placed and either update the design to meet the resource restrictions
		/// 		or update the device to one with sufficient resources.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult LogicalPortPlacementFailed(CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0017.
			return M0017(msgMgr, msgAppName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0019(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string portName)
		{
			string defaultSummary = "Power-on-reset state required by pin component \"{0}\" does not match state on port \"{1}\".";
			string defaultDesc = "\r\n      The power-on-reset state of the pin component does not match what was already assigned to the specified port\r\n      by other pins.  Review the pin component assignments and properties to determine where the conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0019", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0019", defaultDesc);
			// pinName fills {0} and portName fills {1}. Both are strings, so a swapped call would
			// compile and print the names in the wrong places.
			string summary = string.Format(summaryFmt, pinName, portName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0019", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0019", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	Error is displayed when a pin component uses a power-on-reset state that is incompatible with other components
		/// 	sharing the same port
		/// 	$summary
		/// 		Power-on-reset state required by pin component "{0}" does not match state on port "{1}".
		/// 	$cause
		/// 		The power-on-reset state of the pin component does not match what was already assigned to the specified port
		/// 		by other pins.  Review the pin component assignments and properties to determine where the conflict can be resolved.
		/// </summary>
		/// <param name="pinName">Name of the pin component for which the conflict it results has been found</param>
		/// <param name="portName">Name of the port on which the conflict exists</param>
		internal static CyStsMsgDisp.CyDialogResult MismatchedPOR(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string portName)
		{
			// Alias for M0019.
			return M0019(msgMgr, msgAppName, pinName, portName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0020(CyStsMsgMgr msgMgr, string msgAppName, string fullPort, string pinName)
		{
			string defaultSummary = "Port \"{0}\" is completely allocated and has no room for pin component \"{1}\".";
			string defaultDesc = "\r\n      The port listed has already had all available slots assigned. Review the pin component assignments and\r\n      properties to determine where the conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0020", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0020", defaultDesc);
			// fullPort comes first ({0}) and pinName second ({1}), which is the reverse of M0019's
			// order.
			string summary = string.Format(summaryFmt, fullPort, pinName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0020", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0020", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	Error is displayed when a pin component tries to use a port no remaining entries
		/// 	$summary
		/// 		Port "{0}" is completely allocated and has no room for pin component "{1}".
		/// 	$cause
		/// 		The port listed has already had all available slots assigned. Review the pin component assignments and
		/// 		properties to determine where the conflict can be resolved.
		/// </summary>
		/// <param name="fullPort">The physical port that is already at capacity</param>
		/// <param name="pinName">Name of the pin component that could not be accommodated in the port listed</param>
		internal static CyStsMsgDisp.CyDialogResult NoFreeLocationInPort(CyStsMsgMgr msgMgr, string msgAppName, string fullPort, string pinName)
		{
			// Alias for M0020. The parameter order is port, then pin.
			return M0020(msgMgr, msgAppName, fullPort, pinName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0021(CyStsMsgMgr msgMgr, string msgAppName, string fullPort, string pinName)
		{
			string defaultSummary = "The connections on port \"{0}\" cannot support the features required by pin component \"{1}\".";
			string defaultDesc = "\r\n      The available entries in the port listed do not support the features necessary for the pin component given.\r\n      Review the pin component assignments and properties to determine where the conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0021", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0021", defaultDesc);
			// Same order as M0020: the port fills {0} and the pin component fills {1}.
			string summary = string.Format(summaryFmt, fullPort, pinName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0021", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0021", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	Error is displayed when the SIO restrictions do not allow a pin on a port
		/// 	$summary
		/// 		The connections on port "{0}" cannot support the features required by pin component "{1}".
		/// 	$cause
		/// 		The available entries in the port listed do not support the features necessary for the pin component given.
		/// 		Review the pin component assignments and properties to determine where the conflict can be resolved.
		/// </summary>
		/// <param name="fullPort">The physical port to which the conflict applies</param>
		/// <param name="pinName">Name of the pin component that cannot fit within the port specified</param>
		internal static CyStsMsgDisp.CyDialogResult PortCannotSupport(CyStsMsgMgr msgMgr, string msgAppName, string fullPort, string pinName)
		{
			// Alias for M0021.
			return M0021(msgMgr, msgAppName, fullPort, pinName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0022(CyStsMsgMgr msgMgr, string msgAppName, int pinLoc, string portName, string pinName)
		{
			string defaultSummary = "Pin \"{0}\" on port \"{1}\" cannot support the features required by pin component \"{2}\".";
			string defaultDesc = "\r\n      The physical pin specified in the port does not support the features necessary for the pin component given. Review the\r\n      pin component assignments and properties to determine where the conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0022", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0022", defaultDesc);
			// pinLoc is an int, boxed and formatted as a plain number in {0}. portName fills {1}
			// and pinName fills {2}. For example, (3, "P1", "LED") yields "Pin \"3\" on port
			// \"P1\" cannot support...".
			string summary = string.Format(summaryFmt, pinLoc, portName, pinName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0022", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0022", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	Error is displayed when the pin position specified within the port does not support the SIO features necessary
		/// 	$summary
		/// 		Pin "{0}" on port "{1}" cannot support the features required by pin component "{2}".
		/// 	$cause
		/// 		The physical pin specified in the port does not support the features necessary for the pin component given. Review the
		/// 		pin component assignments and properties to determine where the conflict can be resolved.
		/// </summary>
		/// <param name="pinLoc">The index of the pin position on the port specified</param>
		/// <param name="portName">Name of the port on which the conflict resides</param>
		/// <param name="pinName">Name of the pin component that cannot be supported at the physical pin and port specified</param>
		internal static CyStsMsgDisp.CyDialogResult PortEntryCannotSupport(CyStsMsgMgr msgMgr, string msgAppName, int pinLoc, string portName, string pinName)
		{
			// Alias for M0022.
			return M0022(msgMgr, msgAppName, pinLoc, portName, pinName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0023(CyStsMsgMgr msgMgr, string msgAppName, string portName, string newPinName, string oldPinName)
		{
			string defaultSummary = "Port \"{0}\" can only support one interrupt at a time and cannot include pin component \"{1}\" since the port is already assigned an interrupt from \"{2}\".";
			string defaultDesc = "\r\n      The pin component specified cannot be assigned to the port since the component needs to assign the port an IRQ and the\r\n      port is already managing an IRQ from another component. Review the pin component assignments and properties to determine where the\r\n      conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0023", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0023", defaultDesc);
			// portName fills {0}, the pin being added fills {1}, and the pin already holding the
			// interrupt fills {2}.
			string summary = string.Format(summaryFmt, portName, newPinName, oldPinName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0023", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0023", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	Error is displayed when a pin component that produces an IRQ is assigned to a port that already is managing an IRQ from another component
		/// 	$summary
		/// 		Port "{0}" can only support one interrupt at a time and cannot include pin component "{1}" since the port is already assigned an interrupt from "{2}".
		/// 	$cause
		/// 		The pin component specified cannot be assigned to the port since the component needs to assign the port an IRQ and the
		/// 		port is already managing an IRQ from another component. Review the pin component assignments and properties to determine where the
		/// 		conflict can be resolved.
		/// </summary>
		/// <param name="portName">Name of the port on which the conflict resides</param>
		/// <param name="newPinName">Name of the pin component that cannot be supported on the physical pin and port specified</param>
		/// <param name="oldPinName">Name of the component that is already occupying the space required by new pin component indicated</param>
		internal static CyStsMsgDisp.CyDialogResult PortAlreadyContainsIRQ(CyStsMsgMgr msgMgr, string msgAppName, string portName, string newPinName, string oldPinName)
		{
			// Alias for M0023. newPinName comes before oldPinName, and both are strings.
			return M0023(msgMgr, msgAppName, portName, newPinName, oldPinName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0024(CyStsMsgMgr msgMgr, string msgAppName, string portName, string pinName)
		{
			string defaultSummary = "Port \"{0}\" has no free OE resources available for pin component \"{1}\".";
			string defaultDesc = "\r\n      The pin component specified cannot be assigned to the port since it has a hardware controlled OE and the port\r\n      has no free OE resources available.  Review the pin component assignments and properties to determine where the conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0024", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0024", defaultDesc);
			// portName fills {0} and pinName fills {1}.
			string summary = string.Format(summaryFmt, portName, pinName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0024", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0024", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	Error is displayed when a pin component will exceed the capacity for drive logic on a hardware controlled driver
		/// 	$summary
		/// 		Port "{0}" has no free OE resources available for pin component "{1}".
		/// 	$cause
		/// 		The pin component specified cannot be assigned to the port since it has a hardware controlled OE and the port
		/// 		has no free OE resources available.  Review the pin component assignments and properties to determine where the conflict can be resolved.
		/// </summary>
		/// <param name="portName">Name of the port on which the conflict resides</param>
		/// <param name="pinName">Name of the pin component that cannot be supported on the physical pin and port specified</param>
		internal static CyStsMsgDisp.CyDialogResult NoAvailableOE(CyStsMsgMgr msgMgr, string msgAppName, string portName, string pinName)
		{
			// Alias for M0024.
			return M0024(msgMgr, msgAppName, portName, pinName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0025(CyStsMsgMgr msgMgr, string msgAppName, string portName, string pinNumber, string pinName)
		{
			string defaultSummary = "Port \"{0}\", starting from physical pin \"{1}\", does not have room to hold user defined port \"{2}\".";
			string defaultDesc = "\r\n      The physical port specified, starting from the pin position listed, does not have enough free space available\r\n      to hold the logical port given. Review the pin component assignments and properties to determine where the conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0025", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0025", defaultDesc);
			// pinNumber is a string here, unlike the int pinLoc in M0022, M0026 and M0027, so the
			// caller controls how it is written.
			string summary = string.Format(summaryFmt, portName, pinNumber, pinName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0025", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0025", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed when the requested logical port requires more positions in the port than are available
		/// 	$summary
		/// 		Port "{0}", starting from physical pin "{1}", does not have room to hold user defined port "{2}".
		/// 	$cause
		/// 		The physical port specified, starting from the pin position listed, does not have enough free space available
		/// 		to hold the logical port given. Review the pin component assignments and properties to determine where the conflict can be resolved.
		/// </summary>
		/// <param name="portName">Name of the port on which the conflict exists</param>
		/// <param name="pinNumber">Pin position in the port that is where the conflict resides</param>
		/// <param name="pinName">Name of the logical port that could not be supported by the position in the port specified</param>
		internal static CyStsMsgDisp.CyDialogResult InsufficientRoomForLogicalPort(CyStsMsgMgr msgMgr, string msgAppName, string portName, string pinNumber, string pinName)
		{
			// Alias for M0025.
			return M0025(msgMgr, msgAppName, portName, pinNumber, pinName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0026(CyStsMsgMgr msgMgr, string msgAppName, int pinLoc, string portName, string oldPinName, string newPinName)
		{
			string defaultSummary = "Pin \"{0}\" on port \"{1}\" already contains pin component \"{2}\" and cannot be assigned \"{3}\".";
			string defaultDesc = "\r\n      The location specified in the port already contains an assigned pin. Review the pin component assignments\r\n      and properties to determine where the conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0026", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0026", defaultDesc);
			// pinLoc (int) fills {0} and portName fills {1}. The occupant fills {2} and the
			// rejected component fills {3}, in that order.
			string summary = string.Format(summaryFmt, pinLoc, portName, oldPinName, newPinName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0026", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0026", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed when a port already has a pin occupying the location requested
		/// 	$summary
		/// 		Pin "{0}" on port "{1}" already contains pin component "{2}" and cannot be assigned "{3}".
		/// 	$cause
		/// 		The location specified in the port already contains an assigned pin. Review the pin component assignments
		/// 		and properties to determine where the conflict can be resolved.
		/// </summary>
		/// <param name="pinLoc">Position in the port that is in conflict</param>
		/// <param name="portName">Port that contains the position to which the conflict applies</param>
		/// <param name="oldPinName">Name of the component that already occupies the position in the port</param>
		/// <param name="newPinName">Name of the component that cannot place on the position within the port</param>
		internal static CyStsMsgDisp.CyDialogResult PortEntryOccupied(CyStsMsgMgr msgMgr, string msgAppName, int pinLoc, string portName, string oldPinName, string newPinName)
		{
			// Alias for M0026. The old name precedes the new name in the parameter list.
			return M0026(msgMgr, msgAppName, pinLoc, portName, oldPinName, newPinName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0027(CyStsMsgMgr msgMgr, string msgAppName, int pinLoc, string portName)
		{
			string defaultSummary = "Pin \"{0}\" on port \"{1}\" does not exist on this device.";
			string defaultDesc = "\r\n      The pin requested does not exist on the device selected. Review the pin assignments and device\r\n      properties to determine where the conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0027", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0027", defaultDesc);
			// Only the pin index and the port are reported; no component name is part of this
			// message.
			string summary = string.Format(summaryFmt, pinLoc, portName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0027", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0027", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	Error is displayed when the pin position specified within the port does not exist on the device.
		/// 	$summary
		/// 		Pin "{0}" on port "{1}" does not exist on this device.
		/// 	$cause
		/// 		The pin requested does not exist on the device selected. Review the pin assignments and device
		/// 		properties to determine where the conflict can be resolved.
		/// </summary>
		/// <param name="pinLoc">The index of the pin position on the port specified</param>
		/// <param name="portName">Name of the port on which the conflict resides</param>
		internal static CyStsMsgDisp.CyDialogResult IONotOnDevice(CyStsMsgMgr msgMgr, string msgAppName, int pinLoc, string portName)
		{
			// Alias for M0027.
			return M0027(msgMgr, msgAppName, pinLoc, portName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0028(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string pinVtrip, string portVtrip, string portName)
		{
			// The placeholders are deliberately out of order: the pin's vtrip {1} is printed
			// before the pin name {0}. The argument order in the Format call is pinName, pinVtrip,
			// portVtrip, portName.
			string defaultSummary = "Standard logic setting (vtrip) of {1} required by pin component \"{0}\" does not match {2} which is the setting for port \"{3}\".";
			string defaultDesc = "\r\n      The standard logic setting (vtrip) of the pin component does not match what is already assigned to the\r\n      specified port by other pin components. Review the pin component assignments and properties to determine where the conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0028", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0028", defaultDesc);
			// The arguments stay in parameter order; the format string alone decides display
			// order. For example, ("LED", "CMOS", "LVTTL", "P2") yields "Standard logic setting
			// (vtrip) of CMOS required by pin component \"LED\" does not match LVTTL which is the
			// setting for port \"P2\".".
			string summary = string.Format(summaryFmt, pinName, pinVtrip, portVtrip, portName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0028", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0028", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// 	This message is displayed when the vtrip settings do not match for the placed pin components.
		/// 	$summary
		/// 		Standard logic setting (vtrip) of {1} required by pin component "{0}" does not match {2} which is the setting for port "{3}".
		/// 	$cause
		/// 		The standard logic setting (vtrip) of the pin component does not match what is already assigned to the
		/// 		specified port by other pin components. Review the pin component assignments and properties to determine where the conflict can be resolved.
		/// </summary>
		/// <param name="pinName">Name of the pin component that contains the conflicting vtrip setting</param>
		/// <param name="pinVtrip">The vtrip setting required by the pin component</param>
		/// <param name="portVtrip">The vtrip setting of the port</param>
		/// <param name="portName">The full name of the port with the conflicting vtrip setting</param>
		internal static CyStsMsgDisp.CyDialogResult MismatchedVTrip(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string pinVtrip, string portVtrip, string portName)
		{
			// Alias for M0028.
			return M0028(msgMgr, msgAppName, pinName, pinVtrip, portVtrip, portName);
		}

		#endregion

		#region Warnings with Dialog Results
		internal static CyStsMsgDisp.CyDialogResult M0029(CyStsMsgMgr msgMgr, string msgAppName, string netName)
		{
			string defaultSummary = "Ignoring undriven net \"{0}\".";
			string defaultDesc = "\r\n      The net listed does not have a driver. Review the messages for components being removed during the\r\n      elaboration of the design.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0029", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0029", defaultDesc);
			string summary = string.Format(summaryFmt, netName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0029", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			// Shown as CyStsMsgType.Warning, so it is reported without the Error type the messages
			// above use.
			return msgMgr.ShowMsg("plm", "M0029", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Warning, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Warning: ignoring undriven nets not allowed in a placement.
		/// $summary
		/// 		Ignoring undriven net "{0}".
		/// $cause
		/// 		The net listed does not have a driver. Review the messages for components being removed during the
		/// 		elaboration of the design.
		/// </summary>
		/// <param name="netName">Name of net found to be undriven in the design</param>
		internal static CyStsMsgDisp.CyDialogResult IgnoringUndriven(this CyStsMsgMgr msgMgr, string msgAppName, string netName)
		{
			// Alias for M0029.
			return M0029(msgMgr, msgAppName, netName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0030(CyStsMsgMgr msgMgr, string msgAppName, string amuxbusIdx, string portList)
		{
			string defaultSummary = "Found multiple CapSense precharge clocks on amuxbus{0}, logical ports that contribute are: \"{1}\".";
			string defaultDesc = "\r\n      The amuxbus listed has more than one precharge clock being assigned, which is not supported.  The\r\n      logical ports that were found to attach to the amuxbus are listed to help determine the cause of the problem.\r\n      Review any pin component assignments to determine where the conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0030", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0030", defaultDesc);
			// amuxbusIdx is a string appended directly after "amuxbus" with no separator. For
			// example, "0" yields "amuxbus0". portList is inserted inside one pair of quotes as
			// given.
			string summary = string.Format(summaryFmt, amuxbusIdx, portList);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0030", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			// Warning type, not Error.
			return msgMgr.ShowMsg("plm", "M0030", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Warning, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Warning.  This module has only one pre-charge clock generator node for the whole amux bus,
		/// so if more than one port on an amuxbus is attempted to be driven by the precharge clock, 
		/// a warning is generated.
		/// 
		/// $summary
        /// 	Found multiple CapSense precharge clocks on amuxbus{0}, logical ports that contribute are: "{1}".
		/// $cause
		/// 	The amuxbus listed has more than one precharge clock being assigned, which is not supported.  The
		/// 	logical ports that were found to attach to the amuxbus are listed to help determine the cause of the problem.
		/// 	Review any pin component assignments to determine where the conflict can be resolved.
		/// </summary>
		/// <param name="amuxbusIdx">The index of the bus at which the conflict occurred</param>
		/// <param name="portList">A comma separated list of the ports that contribute to the condition</param>
		internal static CyStsMsgDisp.CyDialogResult MultiPrechargeClocks(CyStsMsgMgr msgMgr, string msgAppName, string amuxbusIdx, string portList)
		{
			// Alias for M0030.
			return M0030(msgMgr, msgAppName, amuxbusIdx, portList);
		}

		internal static CyStsMsgDisp.CyDialogResult M0031(CyStsMsgMgr msgMgr, string msgAppName, string amuxbusIdx, string portList)
		{
			string defaultSummary = "Found multiple CapSense mode settings on amuxbus{0}, logical ports that contribute are: \"{1}\".";
			string defaultDesc = "\r\n      The amuxbus listed has more than one CapSense mode being assigned, which is not supported. The\r\n      logical ports that were found to attach to the amuxbus are listed to help determine the cause of the problem.\r\n      Review any pin component assignments to determine where the conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0031", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0031", defaultDesc);
			// Same layout as M0030: the bus index is joined to "amuxbus" and the port list is
			// quoted as a whole.
			string summary = string.Format(summaryFmt, amuxbusIdx, portList);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0031", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0031", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Warning, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Warning.  This module permits only one capsense mode setting per amux bus, but multiple settings
		/// were found.
		/// 
		/// $summary
		/// 	Found multiple CapSense mode settings on amuxbus{0}, logical ports that contribute are: "{1}".
		/// $cause
		/// 	The amuxbus listed has more than one CapSense mode being assigned, which is not supported. The
		/// 	logical ports that were found to attach to the amuxbus are listed to help determine the cause of the problem.
		/// 	Review any pin component assignments to determine where the conflict can be resolved.
		/// </summary>
		/// <param name="amuxbusIdx">The index of the bus that contains the conflict</param>
		/// <param name="portList">A comma separated list of the ports that contribute to the condition</param>
		internal static CyStsMsgDisp.CyDialogResult MultiCapSenseModes(CyStsMsgMgr msgMgr, string msgAppName, string amuxbusIdx, string portList)
		{
			// Alias for M0031.
			return M0031(msgMgr, msgAppName, amuxbusIdx, portList);
		}

		internal static CyStsMsgDisp.CyDialogResult M0033(CyStsMsgMgr msgMgr, string msgAppName, string portName, string ffbName, string compName)
		{
			string defaultSummary = "The {0} signal from the {1} block doesn't connect to the DSI and cannot drive {2}.";
			string defaultDesc = "The terminal listed for the fixed function block given cannot directly drive the component listed and does not connect to the DSI to have its signal routed to the component. Update your design and rebuild.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0033", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0033", defaultDesc);
			// portName fills {0} as the signal, ffbName fills {1} as the block and compName fills
			// {2} as the driven component.
			string summary = string.Format(summaryFmt, portName, ffbName, compName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0033", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			// This entry sits under the warnings region but is shown as CyStsMsgType.Error. The
			// type passed here is what decides how it is reported.
			return msgMgr.ShowMsg("plm", "M0033", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Displayed when a component is trying to connect to an incompatible signal 
		/// on a fixed function block.
		/// 
		/// $summary
		/// 		The {0} signal from the {1} block doesn't connect to the DSI and cannot drive {2}.
		/// $cause
		/// 		The terminal listed for the fixed function block given cannot directly drive the component listed and does not
		/// 		connect to the DSI to have its signal routed to the component. Update your design and rebuild.
		/// </summary>
		/// <param name="portName">Port name on the FFB from which the signal is driven</param>
		/// <param name="ffbName">Name of the fixed function block being utilized</param>
		/// <param name="compName">Name of the component being driven by the FFB signal</param>
		internal static CyStsMsgDisp.CyDialogResult FFBSignalNotOnDSI(CyStsMsgMgr msgMgr, string msgAppName, string portName, string ffbName, string compName)
		{
			// Alias for M0033.
			return M0033(msgMgr, msgAppName, portName, ffbName, compName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0034(CyStsMsgMgr msgMgr, string msgAppName, string ioName, string portNumber)
		{
			string defaultSummary = "Pin component {0} cannot be placed in port {1} due to SIO restrictions with other pins.";
			string defaultDesc = "The pin component listed cannot be placed within the port listed due to SIO incompatibility with pins that are already placed in the port. Update your pin component placement and rebuild.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0034", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0034", defaultDesc);
			// portNumber is a string inserted without quotes, as is ioName.
			string summary = string.Format(summaryFmt, ioName, portNumber);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0034", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			// Shown as Error type.
			return msgMgr.ShowMsg("plm", "M0034", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// This message is generated when you have a mix of pin components in the same port that 
		/// are incompatible with each other in terms of SIO capabilities.
		/// 
		/// $summary
		/// 		Pin component {0} cannot be placed in port {1} due to SIO restrictions with other pins.
		/// $cause
		/// 		The pin component listed cannot be placed within the port listed due to SIO incompatibility with pins that
		/// 		are already placed in the port. Update your pin component placement and rebuild.
		/// </summary>
		/// <param name="ioName">Name of the pin component that cannot be part of the port</param>
		/// <param name="portNumber">The number of the port to which the conflict applies</param>
		internal static CyStsMsgDisp.CyDialogResult CannotPlaceWithSIO(CyStsMsgMgr msgMgr, string msgAppName, string ioName, string portNumber)
		{
			// Alias for M0034.
			return M0034(msgMgr, msgAppName, ioName, portNumber);
		}

		internal static CyStsMsgDisp.CyDialogResult M0035(CyStsMsgMgr msgMgr, string msgAppName, string badLabForceStr, string headOfCC, string macroCellNme)
		{
			string defaultSummary = "The placement_force attribute \"{0}\" must be applied to the start of the carry chain, \"{1}\", and not at \"{2}\".";
			string defaultDesc = "A placement_force attribute must be applied to the first macrocell in a carry chain. Update the directive and rebuild.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0035", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0035", defaultDesc);
			// The attribute text fills {0}, the head of the carry chain fills {1} and the
			// macrocell where it was found fills {2}.
			string summary = string.Format(summaryFmt, badLabForceStr, headOfCC, macroCellNme);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0035", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			// Shown as Error type.
			return msgMgr.ShowMsg("plm", "M0035", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Displayed when a placement_force attribute on a macrocell in the middle of 
		/// a carry chain is seen.  These LabForces must be applied to the first macrocell in a carry chain 
		/// 
		/// $summary
		/// 		The placement_force attribute "{0}" must be applied to the start of the carry chain, "{1}", and not at "{2}".
		/// $cause
		/// 		A placement_force attribute must be applied to the first macrocell in a carry chain. Update the directive and rebuild.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult PlaceAtStartOfCC(CyStsMsgMgr msgMgr, string msgAppName, string badLabForceStr, string headOfCC, string macroCellNme)
		{
			// Alias for M0035. Its three string parameters follow the same order.
			return M0035(msgMgr, msgAppName, badLabForceStr, headOfCC, macroCellNme);
		}

		internal static CyStsMsgDisp.CyDialogResult M0036(CyStsMsgMgr msgMgr, string msgAppName, string resType, int max, int needed)
		{
			string defaultSummary = "Resource limit: Maximum number of {0} exceeded (max={1}, needed={2}).";
			string defaultDesc = "The requested resource was not available the quantity required by the design.  Update the design or select a device with a greater number of the resource requested.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0036", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0036", defaultDesc);
			// max and needed are ints formatted with the current culture. For example, ("DMA
			// channels", 24, 26) yields "Resource limit: Maximum number of DMA channels exceeded
			// (max=24, needed=26).". No check requires needed to exceed max.
			string summary = string.Format(summaryFmt, resType, max, needed);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0036", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0036", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// This error is displayed when some device constraint being violated
		/// 
		/// $summary
		/// 		Resource limit: Maximum number of {0} exceeded (max={1}, needed={2}).
		/// $cause
		/// 		The requested resource was not available the quantity required by the design.  Update the design or select a device with a greater number 
		/// 		of the resource requested.
		/// </summary>
		/// <param name="resType">Type of the resource whose limit was exceeded</param>
		/// <param name="max">Maximum number of the resource available</param>
		/// <param name="needed">Number of the resource required by the design</param>
		internal static CyStsMsgDisp.CyDialogResult ResourceLimitExceeded(CyStsMsgMgr msgMgr, string msgAppName, string resType, int max, int needed)
		{
			// Alias for M0036.
			return M0036(msgMgr, msgAppName, resType, max, needed);
		}

		internal static CyStsMsgDisp.CyDialogResult M0038(CyStsMsgMgr msgMgr, string msgAppName, string ioNames, string ioLocs, string purposes)
		{
			string defaultSummary = "The pin named {0} at location {1} prevents usage of special purposes: {2}.";
			string defaultDesc = "The pin is able to perform some fixed special functions, yet the pin was not used for any of those special purposes.  Since the pin is not used for any special purpose, if you lock the pin placement, you will be blocked from using any of those special features in the future.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0038", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0038", defaultDesc);
			// All three values are pre-joined strings supplied by the caller, so this method does
			// no list formatting.
			string summary = string.Format(summaryFmt, ioNames, ioLocs, purposes);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0038", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			// Info type. It is advisory only.
			return msgMgr.ShowMsg("plm", "M0038", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Info, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// This message is displayed when there is a pin component that
		/// has been placed that utilizes a special purpose IDAC feature, but there are other pin components
		/// in the same port that are not able to perform the special purpose.
		/// 
		/// $summary
		/// 		The pin named {0} at location {1} prevents usage of special purposes: {2}.
		/// $cause
		/// 		The pin is able to perform some fixed special functions, yet the pin was not used for any of
		/// 		those special purposes.  Since the pin is not used for any special purpose, if you lock the
		/// 		pin placement, you will be blocked from using any of those special features in the future.
		/// </summary>
		/// <param name="ioNames">Pin components that can't be locked in place, might cause future blockage</param>
		/// <param name="ioLocs">Physical pin locations of problem components</param>
		internal static CyStsMsgDisp.CyDialogResult SpecialPinBlocked(CyStsMsgMgr msgMgr, string msgAppName, string ioNames, string ioLocs, string purposes)
		{
			// Alias for M0038.
			return M0038(msgMgr, msgAppName, ioNames, ioLocs, purposes);
		}

		internal static CyStsMsgDisp.CyDialogResult M0039(CyStsMsgMgr msgMgr, string msgAppName, string ioNames, string ioLocs)
		{
			string defaultSummary = "The pin named {0} at location {1} prevents usage of the high current (2mA) feature of an IDAC.";
			string defaultDesc = "The pin is necessary to use the high current (2mA) feature of an IDAC, which requires a direct connection. However, the pin is not being used for that purpose. Because of this, if you lock the pin placement, you will be not be able to successfully use the high current (2mA) feature of that IDAC in the future.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0039", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0039", defaultDesc);
			// ioNames fills {0} and ioLocs fills {1}. Both are caller-built strings.
			string summary = string.Format(summaryFmt, ioNames, ioLocs);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0039", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			// Info type.
			return msgMgr.ShowMsg("plm", "M0039", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Info, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// This message is displayed when there is an IDAC that is set
		/// to use the high range current IDAC, and there is no port that does not have any pin components placed.
		/// This message is to prevent future blockage if the ports that were required to be left open become occupied.
		/// 
		/// $summary
		/// 		The pin named {0} at location {1} prevents usage of the high current (2mA) feature of an IDAC.
		/// $cause
		/// 		The pin is necessary to use the high current (2mA) feature of an IDAC, which requires a direct connection. However,
		/// 		the pin is not being used for that purpose. Because of this, if you lock the pin placement, you will be not be able to 
		/// 		successfully use the high current (2mA) feature of that IDAC in the future.
		/// </summary>
		/// <param name="ioNames">Pin components that can't be locked in place, might cause future blockage</param>
		/// <param name="ioLocs">Physical pin locations of problem components</param>
		internal static CyStsMsgDisp.CyDialogResult IDACHiBlocked(CyStsMsgMgr msgMgr, string msgAppName, string ioNames, string ioLocs)
		{
			// Alias for M0039.
			return M0039(msgMgr, msgAppName, ioNames, ioLocs);
		}

		internal static CyStsMsgDisp.CyDialogResult M0040(CyStsMsgMgr msgMgr, string msgAppName, string ioNames, string ioLocs)
		{
			string defaultSummary = "The pin named {0} at location {1} prevents a direct input connection to an Opamp.";
			string defaultDesc = "The pin is necessary to use the direct input connection to an Opamp. However, the pin is not being used for that purpose. Because of this, if you lock the pin placement, use of that Opamp will require additional routing resources that may affect signal quality.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0040", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0040", defaultDesc);
			// Same two string arguments as M0039.
			string summary = string.Format(summaryFmt, ioNames, ioLocs);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0040", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			// Info type.
			return msgMgr.ShowMsg("plm", "M0040", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Info, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// This message is displayed when there is an OPAMP that is set
		/// to use the direct input - output configuration.  We will prevent blockage if the configuration feature is 
		/// not used and the pin is not locked into the direct ports.  (Blockage could happen if the placer chooses
		/// to place that pin in one of the direct ports and then we later don't use the direct feature)
		/// 
		/// $summary
		/// 		The pin named {0} at location {1} prevents a direct input connection to an Opamp.
		/// $cause
		/// 		The pin is necessary to use the direct input connection to an Opamp. However, the
		/// 		pin is not being used for that purpose. Because of this, if you lock the 
		/// 		pin placement, use of that Opamp will require additional routing resources that may affect
		/// 		signal quality.
		/// </summary>
		/// <param name="ioNames">Pin components that can't be locked in place, might cause future blockage</param>
		/// <param name="ioLocs">Physical pin locations of problem components</param>
		internal static CyStsMsgDisp.CyDialogResult OpAmpDirectInputBlocked(CyStsMsgMgr msgMgr, string msgAppName, string ioNames, string ioLocs)
		{
			// Alias for M0040.
			return M0040(msgMgr, msgAppName, ioNames, ioLocs);
		}

		internal static CyStsMsgDisp.CyDialogResult M0041(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string portName)
		{
			string defaultSummary = "Slew rate setting required by pin component \"{0}\" does not match what is currently configured for port \"{1}\".";
			string defaultDesc = "The slew rate setting of the pin component does not match what is already assigned to the specified port by other pin components. Review the pin component assignments and properties to determine where the conflict can be resolved.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0041", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0041", defaultDesc);
			// pinName fills {0} and portName fills {1}.
			string summary = string.Format(summaryFmt, pinName, portName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0041", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			// Shown as Error type.
			return msgMgr.ShowMsg("plm", "M0041", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Displayed when a pin does not match relevant chip attributes as compared to other pin placements in the same port 
		/// 
		/// $summary
		/// 		Slew rate setting required by pin component "{0}" does not match what is currently configured for port "{1}".
		/// $cause
		/// 		The slew rate setting of the pin component does not match what is already assigned to the specified port by other pin components.
		/// 		Review the pin component assignments and properties to determine where the conflict can be resolved.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult MismatchedSlew(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string portName)
		{
			// Alias for M0041.
			return M0041(msgMgr, msgAppName, pinName, portName);
		}

		#endregion

		#region DEVELOPERS_MSGS

		internal static CyStsMsgDisp.CyDialogResult M0042(CyStsMsgMgr msgMgr, string msgAppName, string compList)
		{
			string defaultSummary = "The following component(s) have direct or indirect carriers but do not have locations: {0}";
			string defaultDesc = "This message indicates an inconsistency in the fitter database or a bug in cyp3fit. This is typically an internal error and does not necessarily mean that there is a problem with the design.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0042", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0042", defaultDesc);
			// compList is a caller-built string inserted after the colon with no quotes. If it is
			// empty, the summary ends in ": ".
			string summary = string.Format(summaryFmt, compList);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0042", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			// Warning type, although the description calls it an internal error.
			return msgMgr.ShowMsg("plm", "M0042", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Warning, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Shows an investigation message.
		/// 
		/// $summary
		/// 		The following component(s) have direct or indirect carriers but do not have locations: {0}
		/// $cause
		/// 		This message indicates an inconsistency in the fitter database or a bug in cyp3fit. This is typically an internal error and 
		/// 		does not necessarily mean that there is a problem with the design.
		/// </summary>
		/// <param name="compList">List of components having the issue</param>
		internal static CyStsMsgDisp.CyDialogResult LocationInconsistent(CyStsMsgMgr msgMgr, string msgAppName, string compList)
		{
			// Alias for M0042.
			return M0042(msgMgr, msgAppName, compList);
		}

		internal static CyStsMsgDisp.CyDialogResult M0043(CyStsMsgMgr msgMgr, string msgAppName, string compList)
		{
			string defaultSummary = "The following component(s) do not have locations: {0}";
			string defaultDesc = "This message indicates an inconsistency in the fitter database or a bug in cyp3fit. This is typically an internal error and does not necessarily mean that there is a problem with the design.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0043", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0043", defaultDesc);
			// Same single list argument as M0042.
			string summary = string.Format(summaryFmt, compList);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0043", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0043", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Warning, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Shows an investigation message.
		/// 
		/// $summary
		/// 		The following component(s) do not have locations: {0}
		/// $cause
		/// 		This message indicates an inconsistency in the fitter database or a bug in cyp3fit. This is typically an internal error and 
		/// 		does not necessarily mean that there is a problem with the design.
		/// </summary>
		/// <param name="compList">List of components having the issue</param>
		internal static CyStsMsgDisp.CyDialogResult LocationMissing(CyStsMsgMgr msgMgr, string msgAppName, string compList)
		{
			// Alias for M0043.
			return M0043(msgMgr, msgAppName, compList);
		}

		internal static CyStsMsgDisp.CyDialogResult M0044(CyStsMsgMgr msgMgr, string msgAppName, string compList)
		{
			string defaultSummary = "The following component(s) have unsupported location types: {0}";
			string defaultDesc = "This message indicates an inconsistency in the fitter database or a bug in cyp3fit. This is typically an internal error and does not necessarily mean that there is a problem with the design.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0044", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0044", defaultDesc);
			// Same single list argument as M0042.
			string summary = string.Format(summaryFmt, compList);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0044", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0044", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Warning, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Shows an investigation message.
		/// 
		/// $summary
		/// 		The following component(s) have unsupported location types: {0}
		/// $cause
		/// 		This message indicates an inconsistency in the fitter database or a bug in cyp3fit. This is typically an internal error and 
		/// 		does not necessarily mean that there is a problem with the design.
		/// </summary>
		/// <param name="compList">List of components having the issue</param>
		internal static CyStsMsgDisp.CyDialogResult LocationUnsupported(CyStsMsgMgr msgMgr, string msgAppName, string compList)
		{
			// Alias for M0044.
			return M0044(msgMgr, msgAppName, compList);
		}

		internal static CyStsMsgDisp.CyDialogResult M0045(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string pinHyst, string portHyst, string portName)
		{
			// Placeholders are out of order, as in M0028: the pin's hysteresis {1} is printed
			// before the pin name {0}.
			string defaultSummary = "Hysteresis setting of {1} required by pin component \"{0}\" does not match {2} which is the setting for port \"{3}\".";
			string defaultDesc = "\r\n      The hysteresis setting of the pin component does not match what is already assigned to the specified port by other pin components. Review the pin component assignments and properties to determine where the conflict can be resolved.\r\n    ";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0045", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0045", defaultDesc);
			// The arguments stay in parameter order: pinName, pinHyst, portHyst, portName.
			string summary = string.Format(summaryFmt, pinName, pinHyst, portHyst, portName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0045", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0045", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Error is displayed when a specifies a pin component with a hysteresis setting that is not consistent with
		/// the other pin components assigned to the same port.
		/// $summary
		/// 		Hysteresis setting of {1} required by pin component "{0}" does not match {2} which is the setting for port "{3}".
		/// $cause
		/// 		The hysteresis setting of the pin component does not match what is already assigned to the specified port 
		/// 		by other pin components. Review the pin component assignments and properties to determine where the conflict can be resolved.
		/// </summary>
		/// <param name="pinName">Name of the pin component that is out of sync with others in the port</param>
		/// <param name="pinHyst">The setting of the hysteresis for the pin component</param>
		/// <param name="portHyst">The port hysteresis setting</param>
		/// <param name="portName">The port name</param>
		internal static CyStsMsgDisp.CyDialogResult MismatchedSioHystSetting(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string pinHyst, string portHyst, string portName)
		{
			// Alias for M0045.
			return M0045(msgMgr, msgAppName, pinName, pinHyst, portHyst, portName);
		}

		/// <summary>
		/// Unlike the other entries, this method takes no application name. The text is passed
		/// through as it comes from the external placer layer.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult M0046(CyStsMsgMgr msgMgr, string message)
		{
			// The built-in format is just "{0}", so by default the summary equals message exactly.
			// Braces inside message are not interpreted, because message is an argument.
			string defaultSummary = "{0}";
			string defaultDesc = "The placer reported an error.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0046", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0046", defaultDesc);
			string summary = string.Format(summaryFmt, message);
			CyDocLoc docLoc;
			// PlainMsg is used with only the summary and no msgAppName, so the report line carries
			// no application name.
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0046", CyStsMsgFormat.PlainMsg, summary);
			return msgMgr.ShowMsg("plm", "M0046", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Captures error messages coming from the external placer layer.
		/// $summary
		/// 		{0}
		/// $cause
		/// 		The placer reported an error.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult ExternalError(CyStsMsgMgr msgMgr, string message)
		{
			// Alias for M0046.
			return M0046(msgMgr, message);
		}

		internal static CyStsMsgDisp.CyDialogResult M0047(CyStsMsgMgr msgMgr, string message)
		{
			// Same passthrough "{0}" format as M0046.
			string defaultSummary = "{0}";
			string defaultDesc = "The placer reported a warning.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0047", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0047", defaultDesc);
			string summary = string.Format(summaryFmt, message);
			CyDocLoc docLoc;
			// PlainMsg without an application name, as in M0046.
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0047", CyStsMsgFormat.PlainMsg, summary);
			// Warning type. This is the only difference from M0046 apart from the id and
			// description.
			return msgMgr.ShowMsg("plm", "M0047", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Warning, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Captures warning messages coming from the external placer layer.
		/// $summary
		/// 		{0}
		/// $cause
		/// 		The placer reported a warning.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult ExternalWarning(CyStsMsgMgr msgMgr, string message)
		{
			// Alias for M0047.
			return M0047(msgMgr, message);
		}

		internal static CyStsMsgDisp.CyDialogResult M0048(CyStsMsgMgr msgMgr, string message)
		{
			// Same passthrough format.
			string defaultSummary = "{0}";
			string defaultDesc = "The placer provided an informational message.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0048", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0048", defaultDesc);
			string summary = string.Format(summaryFmt, message);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0048", CyStsMsgFormat.PlainMsg, summary);
			// Info type.
			return msgMgr.ShowMsg("plm", "M0048", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Info, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Captures informational messages coming from the external placer layer.
		/// $summary
		/// 		{0}
		/// $cause
		/// 		The placer provided an informational message.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult ExternalInfo(CyStsMsgMgr msgMgr, string message)
		{
			// Alias for M0048.
			return M0048(msgMgr, message);
		}

		internal static CyStsMsgDisp.CyDialogResult M0049(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string portName)
		{
			string defaultSummary = "Pin \"{0}\" in port \"{1}\" is fixed to a location that is not contiguous with the other pins in the port.";
			string defaultDesc = "Verify the assigned locations of the pins in the port. Normally, only the first pin in a contiguous port should have an assigned location. If the port should not be contiguous, deselect the 'Contiguous' option in the port's configuration dialog.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0049", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0049", defaultDesc);
			// pinName fills {0} and portName fills {1}.
			string summary = string.Format(summaryFmt, pinName, portName);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0049", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0049", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Displayed when a port has a pin with a fixed location that cannot fit the number
		/// of pins requested within the port.
		/// 
		/// $summary
		/// 		Pin "{0}" in port "{1}" is fixed to a location that is not contiguous with the other pins in the port.
		/// $cause
		/// 		Verify the assigned locations of the pins in the port. Normally, only the first pin in a contiguous port
		/// 		should have an assigned location. If the port should not be contiguous, deselect the 'Contiguous' option 
		/// 		in the port's configuration dialog.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult FixedPortNotContiguous(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string portName)
		{
			// Alias for M0049.
			return M0049(msgMgr, msgAppName, pinName, portName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0050(CyStsMsgMgr msgMgr, string msgAppName, string device)
		{
			string defaultSummary = "The placer does not support the selected device \"{0}\".";
			string defaultDesc = "The legacy placer does not support all device types. Ensure that the correct placer is selected in the build settings.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0050", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0050", defaultDesc);
			// device is quoted in the summary as given.
			string summary = string.Format(summaryFmt, device);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0050", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0050", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Displayed when the placer does not support the selected device.
		/// $summary
		/// 		The placer does not support the selected device "{0}".
		/// $cause
		/// 		The legacy placer does not support all device types. Ensure that the correct placer is selected in the build settings.
		/// </summary>
		/// <param name="device">Name of the selected device</param>
		internal static CyStsMsgDisp.CyDialogResult DeviceNotSupported(CyStsMsgMgr msgMgr, string msgAppName, string device)
		{
			// Alias for M0050.
			return M0050(msgMgr, msgAppName, device);
		}

		internal static CyStsMsgDisp.CyDialogResult M0051(CyStsMsgMgr msgMgr, string msgAppName)
		{
			string defaultSummary = "The digital portion of the design is too complex for the timing-driven placer to find a solution. Switching to a non-timing-driven placer.";
			string defaultDesc = "A new placer algorithm was introduced in the PSoC Creator 2.1 release. This change to the build process has improved design variance (the tendency for small design changes to cause big differences in the generated application) dramatically and reduced the number of static-timing warnings (by increasing the maximum frequency of clocked circuits). In rare cases, typically when the designs are near the capacity of the device, this placer fails to find a solution and the tool reverts to the old algorithm. This placer may also fail to find a solution (if the design is truly not placeable) and can cause new static timing warnings. If your project builds with the older placer but generates no new warnings then the design may safely be considered robust.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0051", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0051", defaultDesc);
			// No format arguments are supplied, so braces in a localized summary must be doubled.
			string summary = string.Format(summaryFmt, new object[0]);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0051", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			// Info type. The fallback is reported, not treated as a failure.
			return msgMgr.ShowMsg("plm", "M0051", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Info, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// This message indicates that the timing-driven placer was unable to satisfy a design and is reverting
		/// to the older placer.
		/// $summary
		/// 		The digital portion of the design is too complex for the timing-driven placer to find a solution. Switching to a non-timing-driven placer.
		/// $cause
		/// 		A new placer algorithm was introduced in the PSoC Creator 2.1 release. This change to the build process has improved design variance (the tendency for small design changes 
		/// 		to cause big differences in the generated application) dramatically and reduced the number of static-timing warnings (by increasing the maximum frequency of clocked circuits). 
		/// 		In rare cases, typically when the designs are near the capacity of the device, this placer fails to find a solution and the tool reverts to the old algorithm. This placer may 
		/// 		also fail to find a solution (if the design is truly not placeable) and can cause new static timing warnings. 
		/// 		If your project builds with the older placer but generates no new warnings then the design may safely be considered robust.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult FallbackPlacerUsed(CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0051.
			return M0051(msgMgr, msgAppName);
		}

		internal static CyStsMsgDisp.CyDialogResult M0052(CyStsMsgMgr msgMgr, string msgAppName, string int1, string loc1, string int2, string loc2)
		{
			string defaultSummary = "Cannot place {0} at {1} when {2} is at {3} because they do not have the same DSI wire and mode.";
			string defaultDesc = "Place the interrupts at valid locations.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0052", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0052", defaultDesc);
			// Four strings fill the two instance and location pairs in order: {0} at {1}, then {2}
			// at {3}.
			string summary = string.Format(summaryFmt, int1, loc1, int2, loc2);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0052", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0052", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Interrupts with fixed locations must have the same DSI wire and mode.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult IntrSharedDsi(CyStsMsgMgr msgMgr, string msgAppName, string int1, string loc1, string int2, string loc2)
		{
			// Alias for M0052. Its parameters alternate between instance and location.
			return M0052(msgMgr, msgAppName, int1, loc1, int2, loc2);
		}

		internal static CyStsMsgDisp.CyDialogResult M0053(CyStsMsgMgr msgMgr, string msgAppName, string inst1, string loc1, string inst2, string loc2, string pin)
		{
			string defaultSummary = "Cannot place {0} at {1} when {2} is at {3} because both locations use pin {4}.";
			string defaultDesc = "Change the assignments of the affected pins.";
			string summaryFmt = msgMgr.GetLocalizedSummary("plm", "M0053", defaultSummary);
			string desc = msgMgr.GetLocalizedDesc("plm", "M0053", defaultDesc);
			// Five arguments: the two instance and location pairs, then the shared pin in {4}. A
			// localized format may use up to {4}.
			string summary = string.Format(summaryFmt, inst1, loc1, inst2, loc2, pin);
			CyDocLoc docLoc;
			string report = msgMgr.CyFormatMsg(out docLoc, "plm", "M0053", CyStsMsgFormat.AppNameMsg, summary, msgAppName);
			return msgMgr.ShowMsg("plm", "M0053", report, summary, desc, null, CyStsMsgLevel.High, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Pads with locations cannot share the same pin.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult PadsHaveSamePin(CyStsMsgMgr msgMgr, string msgAppName, string inst1, string loc1, string inst2, string loc2, string pin)
		{
			// Alias for M0053.
			return M0053(msgMgr, msgAppName, inst1, loc1, inst2, loc2, pin);
		}

		#endregion
		#endregion
		#endregion
    }
}
