/*
 * Builds and raises the fitter's status messages. Each one is identified by the owner key "pft"
 * and a four-digit code such as "M0042". Every coded method runs the same pipeline: it looks up
 * the localized summary and description, fills the summary's placeholders with string.Format, and
 * passes the result through CyFormatMsg, which also yields a document location. Methods that take
 * a CyStsMsgMgr then display through ShowMsg and return the dialog result. Methods that take a
 * CyStsMsgNoticeSet get the manager from that set, record a notice through ShowNotice and return
 * the created CyStsMsg. Each coded method has a descriptively named twin that forwards its
 * arguments unchanged, and no state is kept between calls.
 */
namespace NorleNo.Device.FitterPSoC {
	using System;

	public static class pft {
		/// <summary>A fatal internal error has occurred.</summary>
		/// <param name="detail">Details of the error.</param>
		/// <seealso cref="InternalError"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0000(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string detail) {
			// The summary template has one placeholder, {0}, which takes detail. With detail "x",
			// and the lookup returning this same template, the text becomes "An internal error
			// occurred in the fitter: (x)." The returned template is what gets formatted, so a
			// localized version may move the placeholder.
			string summaryOriginal = "An internal error occurred in the fitter: ({0}).";
			// Despite its name, this literal feeds the description lookup below and never the
			// summary. It becomes the desc argument handed to ShowMsg, the longer explanation that
			// goes with the one-line summary.
			string summaryDefault = "The fitter encountered a fatal internal error. The fitter was unable to continue processing.";
			// The owner key "pft" and the ID "M0000" pick the localized entry. Both strings are
			// repeated in the description lookup, in CyFormatMsg and in ShowMsg, and they must
			// stay identical in all four calls, or the calls would refer to different messages.
			string summary = msgMgr.GetLocalizedSummary("pft", "M0000", summaryOriginal);
			// The description is looked up with the same key pair as the summary. Only the summary
			// is formatted, so any braces in the description text are passed on as written.
			string desc = msgMgr.GetLocalizedDesc("pft", "M0000", summaryDefault);
			// Formatting comes after localization so that a translated template can place {0}
			// wherever its grammar needs it. A template with more placeholders than arguments, or
			// with an undoubled brace, makes string.Format throw FormatException. A null detail
			// formats as empty text, and braces inside detail itself are not parsed.
			string messageText = string.Format(summary, detail);
			// Declared without a value because CyFormatMsg assigns it through its out parameter.
			// That call must therefore come before ShowMsg reads it.
			NorleNo.Common.Base.CyDocLoc docLoc;
			// The integer is cast to CyStsMsgFormat without a named constant. In this class,
			// methods that cast 3 append msgAppName as the last argument, methods that cast 2
			// append a source file name, and methods that cast 4 append nothing.
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0000", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// Raised as an Error with an OK-only result, and the CyDialogResult from ShowMsg goes
			// back to the caller unchanged. The level is cast from 0. The nulls fill parameters
			// this message leaves empty, and every ShowMsg call in this class passes them the same
			// way.
			return msgMgr.ShowMsg("pft", "M0000", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// A fatal internal error has occurred.
		/// </summary>
		/// <param name="detail">Details of the error.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InternalError(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string detail)
		{
			// Descriptive alias for M0000: the arguments go through in the same order and the
			// result comes back untouched, so call sites can use either name.
			return M0000(msgMgr, msgAppName, detail);
		}

		/// <summary>The program failed.</summary>
		/// <seealso cref="ProgramFailed"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0001(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName) {
			// This template has no placeholders, so the caller supplies only the manager and the
			// application name.
			string summaryOriginal = "The program aborted due to errors.";
			string summaryDefault = "The program aborted due to the error(s) listed above.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0001", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0001", summaryDefault);
			// string.Format with no arguments still parses the template. A localized summary
			// containing {0}, or a single unescaped brace, would throw FormatException, so any
			// literal brace in it must be doubled.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0001", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// Raised as an Error with an OK-only result, whereas M0002 reports the finished run as
			// SilentSuccess. Apart from the texts, the message type is the only difference between
			// the two.
			return msgMgr.ShowMsg("pft", "M0001", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// The program failed.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ProgramFailed(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0001 with the same two arguments in the same order.
			return M0001(msgMgr, msgAppName);
		}

		/// <summary>The program passed.</summary>
		/// <seealso cref="ProgramPassed"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0002(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName) {
			// This completion message has no placeholders. It pairs with M0001, which reports the
			// aborted outcome in the same shape.
			string summaryOriginal = "The program finished processing.";
			string summaryDefault = "The program finished successfully.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0002", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0002", summaryDefault);
			// The argument-less format still rejects stray braces in a localized template, as in
			// M0001.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0002", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// SilentSuccess is used here in place of Error, so what the user sees for it depends
			// on how ShowMsg treats that type, not on anything in this method.
			return msgMgr.ShowMsg("pft", "M0002", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.SilentSuccess, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// The program passed.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ProgramPassed(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0002. It adds nothing to the call.
			return M0002(msgMgr, msgAppName);
		}

		/// <summary>Something not specified.</summary>
		/// <param name="item">Item that was not specified (e.g. DeviceName).</param>
		/// <seealso cref="XNotSpecified"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0003(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string item) {
			// {0} takes the name of the missing item. With item "DeviceName" the summary reads
			// "DeviceName not specified."
			string summaryOriginal = "{0} not specified.";
			string summaryDefault = "A piece of required information was not specified on the command line.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0003", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0003", summaryDefault);
			// item is inserted as given, and a null item leaves only " not specified." with a
			// leading space.
			string messageText = string.Format(summary, item);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0003", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only. The caller decides afterwards whether processing stops, since
			// this method only reports the problem.
			return msgMgr.ShowMsg("pft", "M0003", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Something not specified.
		/// </summary>
		/// <param name="item">Item that was not specified (e.g. DeviceName).</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult XNotSpecified(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string item)
		{
			// Alias for M0003, forwarding item unchanged.
			return M0003(msgMgr, msgAppName, item);
		}

		/// <summary>Cannot handle multiple vh2 files.</summary>
		/// <param name="filenames">List of VH2 file names.</param>
		/// <seealso cref="CantHandleMultipleVh2Files"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0005(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string filenames) {
			// filenames is a single preformatted string, not a collection, so the caller joins the
			// names. For example "a.vh2, b.vh2" yields "Cannot specify multiple VH2 files in the
			// same invocation: a.vh2, b.vh2."
			string summaryOriginal = "Cannot specify multiple VH2 files in the same invocation: {0}.";
			string summaryDefault = "The fitter is only able to process a single VH2 file at a time.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0005", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0005", summaryDefault);
			// The joined list is inserted verbatim, so any separator the caller chose appears as
			// is.
			string messageText = string.Format(summary, filenames);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0005", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// Raised as an Error with an OK-only result, like the other command-line problems in
			// this class.
			return msgMgr.ShowMsg("pft", "M0005", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Cannot handle multiple vh2 files.
		/// </summary>
		/// <param name="filenames">List of VH2 file names.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CantHandleMultipleVh2Files(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string filenames)
		{
			// Alias for M0005, passing the joined name string unchanged.
			return M0005(msgMgr, msgAppName, filenames);
		}

		/// <summary>Illegal phase choices.</summary>
		/// <seealso cref="IllegalPhases"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0006(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName) {
			// There are no placeholders, so the phase names are never shown. Comparing the start
			// and end phases is left to the caller, which only reports the failure here.
			string summaryOriginal = "The start phase must not come after the end phase.";
			string summaryDefault = "The ordering of the phases is incorrect; the end phase must follow the start phase.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0006", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0006", summaryDefault);
			// An argument-less format, so a localized template must not contain unescaped braces.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0006", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0006", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Illegal phase choices.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult IllegalPhases(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0006.
			return M0006(msgMgr, msgAppName);
		}

		/// <summary>Cannot find the device.</summary>
		/// <param name="deviceName">Requested device name.</param>
		/// <seealso cref="CantFindDevice"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0008(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string deviceName) {
			// The escaped quotes wrap the device name in double quotes. With deviceName "X" the
			// summary reads: Cannot find device "X".
			string summaryOriginal = "Cannot find device \"{0}\".";
			string summaryDefault = "The device selected could not be located in the device catalog. Review the catalog and select a listed device.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0008", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0008", summaryDefault);
			// The device name is inserted exactly as requested, so a misspelled name is shown back
			// to the user as typed.
			string messageText = string.Format(summary, deviceName);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0008", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only. The description tells the user to pick a device from the
			// catalog.
			return msgMgr.ShowMsg("pft", "M0008", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Cannot find the device.
		/// </summary>
		/// <param name="deviceName">Requested device name.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CantFindDevice(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string deviceName)
		{
			// Alias for M0008.
			return M0008(msgMgr, msgAppName, deviceName);
		}

		/// <summary>Wire length distribution does not add up to 100.</summary>
		/// <param name="currentDistSum">Current distribution sum.</param>
		/// <seealso cref="InvalidWireLengthDist"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0010(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, int currentDistSum) {
			// currentDistSum is an int, so string.Format renders it with the current culture. A
			// sum of 95 yields "... (Current sum is 95)." Checking that the sum differs from 100
			// is done by the caller, not here.
			string summaryOriginal = "Invalid wire length distribution; segment percentages must sum to 100 (Current sum is {0}).";
			string summaryDefault = "When providing custom wire length information the sum of all segments must be 100. Correct the segment lengths and run again.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0010", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0010", summaryDefault);
			// The int is boxed into the format call. No rounding applies, since only whole
			// percentages can be passed in.
			string messageText = string.Format(summary, currentDistSum);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0010", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// Raised as an Error with OK only. The description asks for the segments to be
			// corrected before running again.
			return msgMgr.ShowMsg("pft", "M0010", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Wire length distribution does not add up to 100.
		/// </summary>
		/// <param name="currentDistSum">Current distribution sum.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidWireLengthDist(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, int currentDistSum)
		{
			// Alias for M0010, passing the int sum unchanged.
			return M0010(msgMgr, msgAppName, currentDistSum);
		}

		/// <summary>Channel width is invalid.</summary>
		/// <param name="chanWidth">Given channel width.</param>
		/// <seealso cref="InvalidChannelWidth"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0011(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, int chanWidth) {
			// chanWidth is an int. With chanWidth 0 the summary reads "Invalid channel width
			// specified: 0." The positivity rule stated in the description is checked by the
			// caller.
			string summaryOriginal = "Invalid channel width specified: {0}.";
			string summaryDefault = "The channel width must be a positive integer.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0011", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0011", summaryDefault);
			// Rendered with the current culture, so the format of a negative value follows that
			// culture's sign convention.
			string messageText = string.Format(summary, chanWidth);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0011", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0011", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Channel width is invalid.
		/// </summary>
		/// <param name="chanWidth">Given channel width.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidChannelWidth(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, int chanWidth)
		{
			// Alias for M0011.
			return M0011(msgMgr, msgAppName, chanWidth);
		}

		/// <summary>Bad architecture parameter.</summary>
		/// <param name="pname">Name of parameter.</param>
		/// <param name="value">Given value for parameter.</param>
		/// <seealso cref="BadArchParameter"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0012(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string pname, string value) {
			// The two placeholders sit next to each other inside the quoted option text, with no
			// space between the prefix and {0}. With pname "size" and value "9" the text reads
			// "-.fftsize=9".
			string summaryOriginal = "Invalid architecture parameter \"-.fft{0}={1}\" specified.";
			string summaryDefault = "The parameter specified is not recognized.  Remove the parameter or correct the name.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0012", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0012", summaryDefault);
			// pname must come before value: swapping them puts the value where the name belongs
			// and the name after the equals sign.
			string messageText = string.Format(summary, pname, value);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0012", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only. The description points at the name, not the value, as the
			// thing to correct.
			return msgMgr.ShowMsg("pft", "M0012", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Bad architecture parameter.
		/// </summary>
		/// <param name="pname">Name of parameter.</param>
		/// <param name="value">Given value for parameter.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult BadArchParameter(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string pname, string value)
		{
			// Alias for M0012, passing both strings in their declared order.
			return M0012(msgMgr, msgAppName, pname, value);
		}

		/// <summary>Global used in macrocell equation.</summary>
		/// <param name="compName">Macrocell name.</param>
		/// <param name="eqnType">Equation type that has the problem.</param>
		/// <param name="globalSigName">Global signal name used.</param>
		/// <seealso cref="MCEqnHasGlobalSignal"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0013(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string compName, string eqnType, string globalSigName) {
			// Three placeholders, in this order: the macrocell name, the equation kind and the
			// global signal. For example "mc1", "reset", "g0" gives: Macrocell "mc1": Equation for
			// "reset" contains global signal "g0".
			string summaryOriginal = "Macrocell \"{0}\": Equation for \"{1}\" contains global signal \"{2}\".";
			// This literal starts with a CR LF and indentation and ends with another line break
			// and spaces. Those characters are part of the string and are passed into the
			// description as they stand.
			string summaryDefault = "\r\n      The use of global signals in macrocell equations is not supported. The design will need to be\r\n      fixed before it can be built.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0013", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0013", summaryDefault);
			// The argument order must follow the template: compName, eqnType, globalSigName.
			string messageText = string.Format(summary, compName, eqnType, globalSigName);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0013", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0013", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Global used in macrocell equation.
		/// </summary>
		/// <param name="compName">Macrocell name.</param>
		/// <param name="eqnType">Equation type that has the problem.</param>
		/// <param name="globalSigName">Global signal name used.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult MCEqnHasGlobalSignal(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string compName, string eqnType, string globalSigName)
		{
			// Alias for M0013, forwarding all three names in order.
			return M0013(msgMgr, msgAppName, compName, eqnType, globalSigName);
		}

		/// <summary>Signal driving global routing.</summary>
		/// <param name="compName">Macrocell name.</param>
		/// <param name="sigType">Name of the H/W input with the problem.</param>
		/// <seealso cref="MCSignalIsGlobal"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0014(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string compName, string sigType) {
			// Two placeholders: the macrocell name and the name of the hardware input carrying the
			// global signal.
			string summaryOriginal = "Macrocell \"{0}\": \"{1}\" signal must not be a global signal.";
			// This is the same description text as M0013, padded with the same leading line break
			// and indentation. A change to one does not carry over to the other, since each is a
			// separate literal.
			string summaryDefault = "\r\n      The use of global signals in macrocell equations is not supported. The design will need to be\r\n      fixed before it can be built.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0014", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0014", summaryDefault);
			// compName fills {0} and sigType fills {1}. Swapping them would put the signal kind
			// where the macrocell name belongs.
			string messageText = string.Format(summary, compName, sigType);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0014", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0014", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Signal driving global routing.
		/// </summary>
		/// <param name="compName">Macrocell name.</param>
		/// <param name="sigType">Name of the H/W input with the problem.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult MCSignalIsGlobal(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string compName, string sigType)
		{
			// Alias for M0014.
			return M0014(msgMgr, msgAppName, compName, sigType);
		}

		/// <summary>Not expecting a the extra defined hardware signals.</summary>
		/// <param name="compName">Macrocell name.</param>
		/// <seealso cref="UnexpectedResetPresetClock"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0015(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string compName) {
			// The macrocell name is the only placeholder. The signals it mentions are fixed in the
			// text, so the caller does not say which of them was present.
			string summaryOriginal = "Not expecting a Reset/Preset/Clock in combinatorial mode for macrocell \"{0}\".";
			string summaryDefault = "A macrocell configured as combinatorial should not have Reset/Preset/Clock inputs assigned.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0015", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0015", summaryDefault);
			// compName is quoted by the template itself, so the caller passes the bare name.
			string messageText = string.Format(summary, compName);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0015", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0015", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Not expecting a the extra defined hardware signals.
		/// </summary>
		/// <param name="compName">Macrocell name.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnexpectedResetPresetClock(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string compName)
		{
			// Alias for M0015.
			return M0015(msgMgr, msgAppName, compName);
		}

		/// <summary>Unable to restore database to the given file.</summary>
		/// <param name="filename">Database file name.</param>
		/// <seealso cref="UnableToRestoreDB"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0016(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string filename) {
			// The file name appears in double quotes, so a path with spaces still reads as one
			// item.
			string summaryOriginal = "Unable to restore database from file \"{0}\".";
			string summaryDefault = "The database file specified was not able to be restored.  Correct the errors given and try again.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0016", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0016", summaryDefault);
			// Only the file name goes into the text. Any reason for the failure has to be reported
			// separately by the caller.
			string messageText = string.Format(summary, filename);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0016", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only. The description refers to other errors that were given
			// alongside this one.
			return msgMgr.ShowMsg("pft", "M0016", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Unable to restore database to the given file.
		/// </summary>
		/// <param name="filename">Database file name.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnableToRestoreDB(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string filename)
		{
			// Alias for M0016.
			return M0016(msgMgr, msgAppName, filename);
		}

		/// <summary>Unable to open control file.</summary>
		/// <param name="filename">Control file name.</param>
		/// <param name="reason">Why can't we open it?</param>
		/// <seealso cref="UnableToOpenControlFile"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0017(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string filename, string reason) {
			// Two placeholders: the quoted file name, then the reason in parentheses. With "c.ctl"
			// and "access denied" the text reads: Unable to open control file "c.ctl": (access
			// denied).
			string summaryOriginal = "Unable to open control file \"{0}\": ({1}).";
			string summaryDefault = "Unable to open the requested control file.  Fix the indicated error and try again.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0017", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0017", summaryDefault);
			// filename must come before reason, matching the template.
			string messageText = string.Format(summary, filename, reason);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0017", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0017", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Unable to open control file.
		/// </summary>
		/// <param name="filename">Control file name.</param>
		/// <param name="reason">Why can't we open it?</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnableToOpenControlFile(this NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string filename, string reason)
		{
			// msgMgr is marked with this, so the method is an extension method and can be called
			// as msgMgr.UnableToOpenControlFile(app, file, reason). Either call form ends in M0017
			// with the same arguments.
			return M0017(msgMgr, msgAppName, filename, reason);
		}

		/// <summary>The project is invalid.</summary>
		/// <param name="msgSrcFile">The project file name.</param>
		/// <param name="whyInvalid">The reason for invalidity.</param>
		/// <seealso cref="InvalidProject"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0019(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgSrcFile, string whyInvalid) {
			// Unlike most dialog methods here, this one takes msgSrcFile where the others take an
			// application name. Only whyInvalid goes into the summary.
			string summaryOriginal = "Invalid project file: ({0}).";
			// This description literal carries a leading line break and indentation, which are
			// passed on as written.
			string summaryDefault = "\r\n      The project file specified was not valid.  Fix the indicated error and try again.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0019", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0019", summaryDefault);
			// The project file name is not part of this text. It reaches the manager only through
			// the CyFormatMsg call below.
			string messageText = string.Format(summary, whyInvalid);
			NorleNo.Common.Base.CyDocLoc docLoc;
			// Format value 2 is paired with msgSrcFile as the trailing argument, the same pairing
			// used by the DMA capability notices.
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0019", (NorleNo.Common.Base.CyStsMsgFormat) 2, messageText, msgSrcFile);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0019", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// The project is invalid.
		/// </summary>
		/// <param name="msgSrcFile">The project file name.</param>
		/// <param name="whyInvalid">The reason for invalidity.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidProject(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgSrcFile, string whyInvalid)
		{
			// Alias for M0019, keeping msgSrcFile in first place after the manager.
			return M0019(msgMgr, msgSrcFile, whyInvalid);
		}

		/// <summary>Payload Divider Value Invalid.</summary>
		/// <param name="invalidNum">Value that failed conversion.</param>
		/// <seealso cref="InvalidDivider"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0023(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string invalidNum) {
			// The stated range is that of an unsigned 32-bit integer, whose largest value is 2^32
			// − 1 = 4294967295. invalidNum is a string so it can carry text that never parsed. For
			// example "-1" yields: "-1" is not a valid divider...
			string summaryOriginal = "\"{0}\" is not a valid divider. The divider must be a valid 32-bit unsigned integer (0 to 4294967295).";
			string summaryDefault = "A value entered as a clock divider is either out of range or is not a valid number.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0023", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0023", summaryDefault);
			// The rejected value is echoed as given, inside the quotes supplied by the template.
			string messageText = string.Format(summary, invalidNum);
			NorleNo.Common.Base.CyDocLoc docLoc;
			// No application name is taken, so format value 4 is used with nothing appended.
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0023", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0023", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Payload Divider Value Invalid.
		/// </summary>
		/// <param name="invalidNum">Value that failed conversion.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidDivider(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string invalidNum)
		{
			// Alias for M0023, taking only the manager and the rejected text.
			return M0023(msgMgr, invalidNum);
		}

		/// <summary>Confirm remove of Place directive.</summary>
		/// <seealso cref="RemovePlaceDir"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0026(NorleNo.Common.Base.CyStsMsgMgr msgMgr) {
			// A confirmation question with no placeholders. The only input is the manager.
			string summaryOriginal = "Are you sure you want to remove this row of Place Directive data?";
			string summaryDefault = "\r\n      This \"Remove\" button will remove the whole row of place directive data. Click \"Yes\" to remove the\r\n      data, click \"No\" to cancel the remove operation.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0026", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0026", summaryDefault);
			// An argument-less format: a localized template must keep its braces escaped.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0026", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// This is the only method here whose result set is YES_NO, and it is typed Warning.
			// The caller has to inspect the returned CyDialogResult to decide whether to remove
			// the row, since nothing is removed by this method.
			return msgMgr.ShowMsg("pft", "M0026", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Warning, NorleNo.Common.Base.CyStsMsgResult.YES_NO, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Confirm remove of Place directive.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult RemovePlaceDir(NorleNo.Common.Base.CyStsMsgMgr msgMgr)
		{
			// Alias for M0026. The answer is returned to the caller as is.
			return M0026(msgMgr);
		}
		/// <summary>
		/// The first notice-style method. Instead of showing a dialog, it records a message in the
		/// given notice set for the project identified by projectID, attributed to agent and tied
		/// to the document locations in locs. It returns the created CyStsMsg rather than a dialog
		/// result.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0033(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string eccError) {
			// The manager is read from the set, so a null set throws NullReferenceException here
			// before any text is built.
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// The ECC error text passed by the caller fills the parentheses. With "overlap" the
			// text reads "ECC Error: (overlap)."
			string summaryOriginal = "ECC Error: ({0}).";
			string summaryDefault = "Data cannot be stored in the ECC memory when error correction is enabled.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0033", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0033", summaryDefault);
			// eccError is inserted verbatim, so braces in it are not treated as placeholders.
			string messageText = string.Format(summary, eccError);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0033", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// ShowNotice gets the set, projectID, agent and locs exactly as passed in, together
			// with the formatted text and description. The message is typed Error at level 0.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0033", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>Error in ECC configuration.</summary>
		/// <param name="eccError">The kind of error that has occurred.</param>
		/// <seealso cref="EccError"/>
		internal static NorleNo.Common.Base.CyStsMsg EccError(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string eccError)
		{
			// Alias for M0033, forwarding the notice context and the error text in order.
			return M0033(set, projectID, agent, locs, eccError);
		}

		/// <summary>Invalid silicon revision.</summary>
		/// <param name="revision">The specified silicon revision.</param>
		/// <seealso cref="InvalidSiliconRev"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0034(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string revision) {
			// The revision text is echoed after a colon. With "X9" the text reads "Invalid silicon
			// revision specified: X9."
			string summaryOriginal = "Invalid silicon revision specified: {0}.";
			string summaryDefault = "The silicon revision must match one of the known revisions.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0034", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0034", summaryDefault);
			// Matching against known revisions is done by the caller. This method only reports the
			// outcome.
			string messageText = string.Format(summary, revision);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0034", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only. M0042 covers the related case where the revision is known but
			// does not suit the chosen device.
			return msgMgr.ShowMsg("pft", "M0034", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Invalid silicon revision.
		/// </summary>
		/// <param name="revision">The specified silicon revision.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidSiliconRev(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string revision)
		{
			// Alias for M0034.
			return M0034(msgMgr, msgAppName, revision);
		}
		/// <summary>
		/// A notice method that also takes msgAppName and passes it to CyFormatMsg with format
		/// value 3. It lists pins that were given no location by the user.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0040(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string msgAppName, int pinCount, string pinList) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// pinCount and pinList are independent: with 2 and "P0, P1" the text reads "The
			// following 2 pin(s) will be assigned a location by the fitter: P0, P1". Keeping the
			// count consistent with the list is left to the caller.
			string summaryOriginal = "The following {0} pin(s) will be assigned a location by the fitter: {1}";
			string summaryDefault = "The listed pins will have their location assigned by the fitter since they do not have a \"locked\" assignment made by the user.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0040", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0040", summaryDefault);
			// pinCount is an int and renders with the current culture. pinList is inserted
			// verbatim.
			string messageText = string.Format(summary, pinCount, pinList);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0040", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// Recorded as SilentSuccess rather than as a warning or error, so it reports
			// information and not a failure.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0040", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.SilentSuccess);
		}

		/// <summary>Pins are automatically placed.</summary>
		/// <param name="pinCount">Number of pins</param>
		/// <param name="pinList">List of pins</param>
		/// <seealso cref="AutoPlacingPins"/>
		internal static NorleNo.Common.Base.CyStsMsg AutoPlacingPins(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string msgAppName, int pinCount, string pinList)
		{
			// Alias for M0040, forwarding every argument in order.
			return M0040(set, projectID, agent, locs, msgAppName, pinCount, pinList);
		}

		/// <summary>Silicon Revision "{0}" is not valid for the given device "{1}".</summary>
		/// <param name="revision">The specified silicon revision.</param>
		/// <param name="device">The specified device.</param>
		/// <seealso cref="InvalidSiliconRevForDevice"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0042(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string revision, string device) {
			// Revision first, device second. With "A" and "D1" the text reads "Silicon revision
			// requested, A, is not valid for the given device, D1."
			string summaryOriginal = "Silicon revision requested, {0}, is not valid for the given device, {1}.";
			string summaryDefault = "The silicon revision must match one of the known revisions for the device specified.  Review the settings in the device selector and rebuild.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0042", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0042", summaryDefault);
			// The argument order must stay revision, device, matching the template.
			string messageText = string.Format(summary, revision, device);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0042", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0042", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Silicon Revision "{0}" is not valid for the given device "{1}".
		/// </summary>
		/// <param name="revision">The specified silicon revision.</param>
		/// <param name="device">The specified device.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidSiliconRevForDevice(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string revision, string device)
		{
			// Alias for M0042.
			return M0042(msgMgr, msgAppName, revision, device);
		}

		/// <summary>Placement directive could not be met.</summary>
		/// <param name="directiveName">Component/signal name.</param>
		/// <param name="directiveValue">Requested location.</param>
		/// <param name="errorMsg">Error message received for the location.</param>
		/// <seealso cref="InvalidPlacementDirective"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0043(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string directiveName, string directiveValue, string errorMsg) {
			// Three placeholders: the component or signal name, the requested value, and the error
			// text received for it. These are joined after "Error: " with no closing punctuation.
			string summaryOriginal = "Placement directive for component/signal {0} with value {1} could not be applied. Error: {2}";
			string summaryDefault = "The directive listed could not be applied to the design due to the error listed above.  Review the directive and rebuild.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0043", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0043", summaryDefault);
			// errorMsg comes last, so a long error text trails the message without breaking up the
			// sentence before it.
			string messageText = string.Format(summary, directiveName, directiveValue, errorMsg);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0043", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// Typed Warning rather than Error: the directive is reported as not applied, and this
			// method does nothing to stop processing.
			return msgMgr.ShowMsg("pft", "M0043", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Placement directive could not be met.
		/// </summary>
		/// <param name="directiveName">Component/signal name.</param>
		/// <param name="directiveValue">Requested location.</param>
		/// <param name="errorMsg">Error message received for the location.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidPlacementDirective(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string directiveName, string directiveValue, string errorMsg)
		{
			// Alias for M0043, keeping the three strings in order.
			return M0043(msgMgr, msgAppName, directiveName, directiveValue, errorMsg);
		}
		/// <summary>
		/// Public, unlike most methods here, so it can be called from outside this assembly. It has
		/// no placeholders, and the notice context is its only input.
		/// </summary>
		public static NorleNo.Common.Base.CyStsMsg M0044(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs) {
			// A null set throws at this property access.
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "The Bootloader requires a bootloader supporting IO component in order to transfer a new application into flash.";
			string summaryDefault = "Add a Bootloader supported IO component and select it as the Bootloader IO component in the Design-Wide Resources System Editor. For more information, refer to the Bootloader System chapter in the System Reference Guide.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0044", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0044", summaryDefault);
			// An argument-less format: a localized template must not contain unescaped braces.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0044", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0044", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>Bootloader Configuration error when building project.</summary>
		/// <seealso cref="BootloaderCompError"/>
		public static NorleNo.Common.Base.CyStsMsg BootloaderCompError(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs)
		{
			// Public alias for M0044 with the same visibility.
			return M0044(set, projectID, agent, locs);
		}
		/// <summary>
		/// A notice for the case where suitable IO components exist but none is selected. M0044
		/// covers the case where none is present at all.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0045(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "There is no bootloader supporting IO component currently selected for the Bootloader, but one or more is available.";
			string summaryDefault = "Select one of the available IO components in the Design-Wide Resources System Editor.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0045", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0045", summaryDefault);
			// No placeholders. Which components are available is not listed in the text.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0045", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0045", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>Bootloader was not set to useable value.</summary>
		/// <seealso cref="BootloaderNoCompError"/>
		internal static NorleNo.Common.Base.CyStsMsg BootloaderNoCompError(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs)
		{
			// Alias for M0045.
			return M0045(set, projectID, agent, locs);
		}
		/// <summary>
		/// Public. The caller's error text is wrapped in single quotes after "Error: ".
		/// </summary>
		public static NorleNo.Common.Base.CyStsMsg M0046(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string error) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "The selected Bootloader IO component is not correctly configured for use with the Bootloader. Error: '{0}'";
			string summaryDefault = "Configure the IO component as dictated in the error message.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0046", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0046", summaryDefault);
			// With error "bad baud" the text ends "Error: 'bad baud'". The text is inserted
			// verbatim.
			string messageText = string.Format(summary, error);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0046", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0046", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>Bootloader has unacceptable config -- pip through generic msg.</summary>
		/// <param name="error">Reason why the component is incorrect.</param>
		/// <seealso cref="BootloaderInvalidCompErr"/>
		public static NorleNo.Common.Base.CyStsMsg BootloaderInvalidCompErr(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string error)
		{
			// Public alias for M0046.
			return M0046(set, projectID, agent, locs, error);
		}
		/// <summary>
		/// Four placeholders, in this order: the property name, the bootloader's value, the
		/// bootloadable project's name and that project's value.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0047(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string property, string blVal, string ldProj, string ldVal) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// With "P", "1", "App", "2" the text reads "... Bootloader has value '1' and
			// Bootloadable ('App') has value '2'." Reordering the arguments would attach the
			// values to the wrong project.
			string summaryOriginal = "The '{0}' property of the Design-Wide Resources System Editor for the Bootloader and Bootloadable projects must match, but don't. Bootloader has value '{1}' and Bootloadable ('{2}') has value '{3}'.";
			string summaryDefault = "Edit either the Bootloader or Bootloadable project's property to make the specified value match.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0047", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0047", summaryDefault);
			// All four values are plain strings, so any numeric setting is formatted by the caller
			// before it gets here.
			string messageText = string.Format(summary, property, blVal, ldProj, ldVal);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0047", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0047", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>Nonvolatile latch setting don't agree between the bootloader and the applications.</summary>
		/// <seealso cref="NVLatchMisMatch"/>
		internal static NorleNo.Common.Base.CyStsMsg NVLatchMisMatch(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string property, string blVal, string ldProj, string ldVal)
		{
			// Alias for M0047, forwarding the four strings in the template's order.
			return M0047(set, projectID, agent, locs, property, blVal, ldProj, ldVal);
		}

		/// <summary>Power on reset settings must match between bootloadable and bootloader projects.</summary>
		/// <param name="ldProj">The name of the loadable project.</param>
		/// <param name="portID">The number of the port in question.</param>
		/// <param name="ldPOR">The current POR setting in the bootloadable project.</param>
		/// <param name="blPOR">The current POR setting in the bootloader project.</param>
		/// <seealso cref="PORMismatch"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0048(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string ldProj, int portID, string ldPOR, string blPOR) {
			// ldProj names the bootloadable project, and portID is an int port number. The two POR
			// values follow in the order bootloadable then bootloader, matching "respectively" in
			// the text.
			string summaryOriginal = "The Power on Reset (POR) setting for each Port must match between the Bootloadable ({0}) and corresponding Bootloader projects. Port '{1}' has values '{2}' and '{3}' between the projects respectively.";
			string summaryDefault = "Edit the POR setting for the given port in one project so that it matches the other.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0048", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0048", summaryDefault);
			// With "App", 2, "a", "b" the text reads "... Bootloadable (App) ... Port '2' has
			// values 'a' and 'b' ...". Passing the bootloader's value third would invert that
			// reading.
			string messageText = string.Format(summary, ldProj, portID, ldPOR, blPOR);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0048", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Shown as a dialog with OK only, although the other bootloader consistency checks
			// here are recorded as notices.
			return msgMgr.ShowMsg("pft", "M0048", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Power on reset settings must match between bootloadable and bootloader projects.
		/// </summary>
		/// <param name="ldProj">The name of the loadable project.</param>
		/// <param name="portID">The number of the port in question.</param>
		/// <param name="ldPOR">The current POR setting in the bootloadable project.</param>
		/// <param name="blPOR">The current POR setting in the bootloader project.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PORMismatch(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string ldProj, int portID, string ldPOR, string blPOR)
		{
			// Alias for M0048, forwarding the port number as an int.
			return M0048(msgMgr, ldProj, portID, ldPOR, blPOR);
		}
		/// <summary>
		/// A notice with no placeholders. The settings and pin it names are part of the constant
		/// text.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0049(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "The design requires an XRES pin. However, the 'Use Optional XRES' setting is disabled and the selected device does not have a dedicated pin.";
			string summaryDefault = "When the \"Require XRES Pin\" setting is selected in the Design-Wide Resources System Editor, the device must have an XRES pin. Select a different device or enable the \"Use Optional XRES\" setting.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0049", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0049", summaryDefault);
			// An argument-less format, so braces in a localized template must be escaped.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0049", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0049", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>XRES is not supported on this device.</summary>
		/// <seealso cref="XresNotPresent"/>
		internal static NorleNo.Common.Base.CyStsMsg XresNotPresent(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs)
		{
			// Alias for M0049.
			return M0049(set, projectID, agent, locs);
		}

		/// <summary>Cannot detect IRQ edge type.</summary>
		/// <param name="interruptName">Interrupt name.</param>
		/// <seealso cref="CantDetectIRQEdgeType"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0053(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string interruptName) {
			// The interrupt name follows "interrupt " with no quotes. With "isr_1" the text reads
			// "Cannot auto-detect the edge type for interrupt isr_1."
			string summaryOriginal = "Cannot auto-detect the edge type for interrupt {0}.";
			string summaryDefault = "The fitter is unable to auto-detect the edge type needed for the given interrupt. Review the design and specify level or edge manually.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0053", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0053", summaryDefault);
			// interruptName is inserted verbatim.
			string messageText = string.Format(summary, interruptName);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0053", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only. M0054 is the DMA counterpart, built the same way.
			return msgMgr.ShowMsg("pft", "M0053", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Cannot detect IRQ edge type.
		/// </summary>
		/// <param name="interruptName">Interrupt name.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CantDetectIRQEdgeType(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string interruptName)
		{
			// Alias for M0053.
			return M0053(msgMgr, msgAppName, interruptName);
		}

		/// <summary>Cannot detect DMA edge type.</summary>
		/// <param name="dmaName">DMA name.</param>
		/// <seealso cref="CantDetectDRQEdgeType"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0054(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string dmaName) {
			// The counterpart of M0053 for DMA. Only the word in the template and the parameter
			// name differ.
			string summaryOriginal = "Cannot auto-detect the edge type for DMA {0}.";
			string summaryDefault = "The fitter is unable to auto-detect the edge type needed for the given DMA. Review the design and specify level or edge manually.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0054", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0054", summaryDefault);
			// dmaName is inserted verbatim after "DMA ".
			string messageText = string.Format(summary, dmaName);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0054", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0054", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Cannot detect DMA edge type.
		/// </summary>
		/// <param name="dmaName">DMA name.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CantDetectDRQEdgeType(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string dmaName)
		{
			// Alias for M0054. The descriptive name uses DRQ where the message says DMA.
			return M0054(msgMgr, msgAppName, dmaName);
		}
		/// <summary>
		/// A notice that takes a source file name and passes it with format value 2. The error text
		/// is placed in single quotes after two spaces.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0056(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string msgSrcFile, string errorMsg) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// With "bad tag" the text reads "Error in DMA Capability file.  'bad tag'", keeping
			// the double space from the template.
			string summaryOriginal = "Error in DMA Capability file.  '{0}'";
			string summaryDefault = "\r\n      The DMA Capability file (.cydmacap) of a component contains an error.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0056", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0056", summaryDefault);
			// Only errorMsg goes into the summary. msgSrcFile reaches CyFormatMsg alone.
			string messageText = string.Format(summary, errorMsg);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0056", (NorleNo.Common.Base.CyStsMsgFormat) 2, messageText, msgSrcFile);

			// Recorded as an Error notice. M0057 is the same message typed as a Warning.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0056", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Error in DMA capability file.
		/// </summary>
		/// <param name="errorMsg">Error message.</param>
		internal static NorleNo.Common.Base.CyStsMsg DMACapabilityXMLError(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string msgSrcFile, string errorMsg)
		{
			// Alias for M0056, keeping msgSrcFile before errorMsg.
			return M0056(set, projectID, agent, locs, msgSrcFile, errorMsg);
		}
		/// <summary>
		/// The warning counterpart of M0056, with the same parameters and the same format value 2
		/// with the source file.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0057(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string msgSrcFile, string warningMsg) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "Warning in DMA Capability file.  '{0}'";
			string summaryDefault = "\r\n      The DMA Capability file (.cydmacap) of a component contains a warning.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0057", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0057", summaryDefault);
			// warningMsg fills the quotes just as errorMsg does in M0056.
			string messageText = string.Format(summary, warningMsg);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0057", (NorleNo.Common.Base.CyStsMsgFormat) 2, messageText, msgSrcFile);

			// Recorded as a Warning notice. Only the type and texts differ from M0056.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0057", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Warning);
		}

		/// <summary>
		/// Warning in DMA capability file.
		/// </summary>
		/// <param name="warningMsg">Warning message.</param>
		internal static NorleNo.Common.Base.CyStsMsg DMACapabilityXMLWarning(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string msgSrcFile, string warningMsg)
		{
			// Alias for M0057.
			return M0057(set, projectID, agent, locs, msgSrcFile, warningMsg);
		}
		/// <summary>
		/// A notice for a capability file that could not be loaded at all. Unlike M0056, it takes
		/// no source file name and uses format value 4.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0058(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string errorMsg) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "Cannot load DMA capabilities.  '{0}'";
			string summaryDefault = "\r\n      The DMA Capability file (.cydmacap) of a component could not be loaded.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0058", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0058", summaryDefault);
			// errorMsg is inserted verbatim inside single quotes.
			string messageText = string.Format(summary, errorMsg);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0058", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0058", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Error loading DMA capability file.
		/// </summary>
		/// <param name="errorMsg">Error message.</param>
		internal static NorleNo.Common.Base.CyStsMsg DMACapabilityDeserError(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string errorMsg)
		{
			// Alias for M0058.
			return M0058(set, projectID, agent, locs, errorMsg);
		}

		/// <summary>The DMA wizard crashed.</summary>
		/// <param name="errorMsg">Error message.</param>
		/// <seealso cref="DMAWizardCrashed"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0059(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string errorMsg) {
			// Takes only the manager and an error text. There is no application name, so format
			// value 4 is used.
			string summaryOriginal = "Fatal error in the DMA Wizard. '{0}'";
			string summaryDefault = "\r\n      An error occurred that cannot be recovered from. Try starting the DMA Wizard over again.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0059", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0059", summaryDefault);
			// The error text lands inside single quotes after "Fatal error in the DMA Wizard. ".
			string messageText = string.Format(summary, errorMsg);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0059", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only. The description asks the user to start the wizard again.
			return msgMgr.ShowMsg("pft", "M0059", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// The DMA wizard crashed.
		/// </summary>
		/// <param name="errorMsg">Error message.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult DMAWizardCrashed(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string errorMsg)
		{
			// Alias for M0059.
			return M0059(msgMgr, errorMsg);
		}

		/// <summary>The IMO clock doubler is no longer supported.</summary>
		/// <seealso cref="IMODoublerUsed"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0060(NorleNo.Common.Base.CyStsMsgMgr msgMgr) {
			// No placeholders and no arguments besides the manager.
			string summaryOriginal = "The IMO clock doubler is no longer a supported feature.";
			string summaryDefault = "\r\n      Use of the IMO clock doubler has been removed from the Design-Wide Resources file. Save the [project].cydwr file to preserve this update.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0060", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0060", summaryDefault);
			// An argument-less format: escaped braces only.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0060", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Typed Warning rather than Error: the description states that the setting was already
			// removed from the resource file.
			return msgMgr.ShowMsg("pft", "M0060", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// The IMO clock doubler is no longer supported.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult IMODoublerUsed(NorleNo.Common.Base.CyStsMsgMgr msgMgr)
		{
			// Alias for M0060.
			return M0060(msgMgr);
		}
		/// <summary>
		/// A notice for a voltage reference that is not available on the chosen device. The
		/// reference name is the only placeholder.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0062(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string vrefName) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "Vref \"{0}\" on the schematic doesn't exist on the current device you are using. Check Vref datasheet for more information.";
			string summaryDefault = "Vref \"Vccd (1.8V SIO Only)\" only exists on PSoC 3 version ES3 or later and PSoC 5 devices. \"Vddd\", Vdda and \"Vbat\" only exist on PSoC 3 Version ES3 or later.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0062", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0062", summaryDefault);
			// vrefName is wrapped in double quotes by the template.
			string messageText = string.Format(summary, vrefName);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0062", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0062", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>Wrong Device Version for the Vref used in the schematic.</summary>
		/// <param name="vrefName">Name of the Vref used.</param>
		/// <seealso cref="WrongDeviceVersionForVref"/>
		internal static NorleNo.Common.Base.CyStsMsg WrongDeviceVersionForVref(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string vrefName)
		{
			// Alias for M0062.
			return M0062(set, projectID, agent, locs, vrefName);
		}
		/// <summary>
		/// A notice with no placeholders about using more than one of three references at once.
		/// Which ones were used is not named in the text.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0063(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "Only one of the Vrefs \"Vdda\", \"Vddd\" or \"Vbat\" may be used in a design at one time.";
			string summaryDefault = "At most one of Vrefs \"Vdda\", \"Vddd\" and \"Vbat\" is selectable in the hardware, so they can only be used one at a time.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0063", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0063", summaryDefault);
			// An argument-less format, so braces in a localized template must be escaped.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0063", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0063", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>Only one of family is used at the same time.</summary>
		/// <seealso cref="OveruseVref"/>
		internal static NorleNo.Common.Base.CyStsMsg OveruseVref(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs = null)
		{
			// locs has a default of null in this alias, so callers may leave it out. null is then
			// what reaches M0063 and ShowNotice.
			return M0063(set, projectID, agent, locs);
		}

		/// <summary>Only one Vda family Vref can be used in the schematic at one time.</summary>
		/// <seealso cref="OveruseVda"/>
		public static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0064(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName) {
			// Public and dialog-style, while the similar M0063 records a notice. It covers the
			// pair of references named in the text.
			string summaryOriginal = "Only one of the Vrefs \"Vdda(HiZ)\" and \"Vdda/2\" may be used in a design at one time.";
			string summaryDefault = "At most one of Vrefs \"Vdda(HiZ)\" and \"Vdda/2\" is selectable in the hardware, so they can only be used one at a time.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0064", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0064", summaryDefault);
			// An argument-less format.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0064", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0064", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Only one Vda family Vref can be used in the schematic at one time.
		/// </summary>
		public static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult OveruseVda(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Public alias for M0064.
			return M0064(msgMgr, msgAppName);
		}

		/// <summary>Port shared between groups.</summary>
		/// <param name="port">Port name.</param>
		/// <param name="groupList">List of shared groups.</param>
		/// <seealso cref="SharedPortAlias"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0065(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string port, string groupList) {
			// The port name and the list of alias groups sharing it. With "P2" and "g1, g2" the
			// text reads "Port P2 is shared by the following port alias groups: g1, g2."
			string summaryOriginal = "Port {0} is shared by the following port alias groups: {1}.";
			string summaryDefault = "Only one port alias group may occupy each physical port. If more than one port alias group occupies a physical port, software or DMA operations on the alias registers of one group may interfere with the operation of the other group. Use the Design-Wide Resources Pin Editor to place the pins such that no ports are shared between groups.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0065", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0065", summaryDefault);
			// groupList is one preformatted string joined by the caller.
			string messageText = string.Format(summary, port, groupList);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0065", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0065", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Port shared between groups.
		/// </summary>
		/// <param name="port">Port name.</param>
		/// <param name="groupList">List of shared groups.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SharedPortAlias(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string port, string groupList)
		{
			// Alias for M0065, keeping the port before the group list.
			return M0065(msgMgr, port, groupList);
		}

		/// <summary>Port group name is not a legal C identifier.</summary>
		/// <param name="name">Port group name.</param>
		/// <param name="error">Error message describing the problem.</param>
		/// <seealso cref="InvalidPortGroupName"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0066(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string name, string error) {
			// The group name in quotes, followed by the caller's error text with no trailing
			// punctuation added.
			string summaryOriginal = "Port group \"{0}\" has an invalid name: {1}";
			string summaryDefault = "The port group name must be a valid C identifier. Additional restrictions will appear in the error message.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0066", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0066", summaryDefault);
			// With "1grp" and "starts with a digit" the text reads: Port group "1grp" has an
			// invalid name: starts with a digit.
			string messageText = string.Format(summary, name, error);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0066", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Typed Warning rather than Error.
			return msgMgr.ShowMsg("pft", "M0066", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Port group name is not a legal C identifier.
		/// </summary>
		/// <param name="name">Port group name.</param>
		/// <param name="error">Error message describing the problem.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidPortGroupName(this NorleNo.Common.Base.CyStsMsgMgr msgMgr, string name, string error)
		{
			// Declared as an extension method on the manager, so msgMgr.InvalidPortGroupName(name,
			// error) also ends in M0066.
			return M0066(msgMgr, name, error);
		}
		/// <summary>
		/// A notice with three placeholders: the rejected value, the property name and the expected
		/// kind of value.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0069(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string currentValue, string property, string expectedType) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// With "abc", "Divider", "number" the text reads: The selected value of "abc" for the
			// "Divider" property is not a valid number.  Update the value to fix the problem.
			string summaryOriginal = "The selected value of \"{0}\" for the \"{1}\" property is not a valid {2}.  Update the value to fix the problem.";
			string summaryDefault = "Change the value of the property in question to conform with the expected type of data.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0069", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0069", summaryDefault);
			// The argument order must follow the template: value, property, expected type.
			string messageText = string.Format(summary, currentValue, property, expectedType);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0069", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as a Warning notice, not an Error.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0069", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Warning);
		}

		/// <summary>Property value supplied in the property window was not what the fitter needed.</summary>
		/// <param name="currentValue">The offending value.</param>
		/// <param name="property">The name of the offending property.</param>
		/// <param name="expectedType">The kind of value that is expected.</param>
		/// <seealso cref="InvlidPropertyEntry"/>
		internal static NorleNo.Common.Base.CyStsMsg InvlidPropertyEntry(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string currentValue, string property, string expectedType)
		{
			// Alias for M0069. The alias name is spelled as declared.
			return M0069(set, projectID, agent, locs, currentValue, property, expectedType);
		}
		/// <summary>
		/// A notice that also takes msgAppName and passes it with format value 3, like M0040.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0071(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string msgAppName, string pinWarning) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// The pin text goes in parentheses. This literal and the description each end with a
			// space, and those spaces are kept in the output.
			string summaryOriginal = "Pin Warning: ({0}). This unlocked pin will be placed in a different location. ";
			string summaryDefault = @"An unlocked pin assignment is currently in an error state. ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0071", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0071", summaryDefault);
			// pinWarning is inserted verbatim.
			string messageText = string.Format(summary, pinWarning);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0071", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// Recorded as a Warning notice: per the text, the pin is placed elsewhere rather than
			// the run being stopped.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0071", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Warning);
		}

		/// <summary>Pin warning for unlocked pins.</summary>
		/// <param name="pinWarning">Information about the pin.</param>
		/// <seealso cref="PinCapabilityWarning"/>
		internal static NorleNo.Common.Base.CyStsMsg PinCapabilityWarning(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string msgAppName, string pinWarning)
		{
			// Alias for M0071.
			return M0071(set, projectID, agent, locs, msgAppName, pinWarning);
		}
		/// <summary>
		/// A notice naming one reference component whose IgnoreSleep parameter conflicts with the
		/// device family stated in the text.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0072(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string compName) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "Vref component \"{0}\" has parameter IgnoreSleep set to True. However, IgnoreSleep must be False on PSoC 5. Please change IgnoreSleep to False.";
			string summaryDefault = "PSoC 5 powers down certain auto-enable Vrefs on sleep. This Vref is one of them. Therefore, the IgnoreSleep request cannot be honored, and you need to change the request.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0072", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0072", summaryDefault);
			// compName is wrapped in double quotes by the template.
			string messageText = string.Format(summary, compName);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0072", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0072", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>Since PSoC 5 always powers off the auto-enable Vrefs during sleep, component IgnoreSleep cannot be honored.</summary>
		/// <param name="compName">Component's name.</param>
		/// <seealso cref="VrefPSoC5NoIgnoreSleep"/>
		internal static NorleNo.Common.Base.CyStsMsg VrefPSoC5NoIgnoreSleep(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string compName)
		{
			// Alias for M0072.
			return M0072(set, projectID, agent, locs, compName);
		}

		/// <summary>Nonvolatile latches options are not really configurable on PSoC 5.</summary>
		/// <param name="changedSettings">The name of the settings which were reverted to defaults, separated by commas.</param>
		/// <seealso cref="PSoC5NoNVL"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0073(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string changedSettings) {
			// changedSettings fills the end of a long sentence. With "A, B" the text ends "The
			// settings affected by this change include: A, B".
			string summaryOriginal = "Non Volatile Latches (NVLs) are not configurable on PSoC 5. All options have been reverted back to defaults and the corresponding options have been removed from the Design-Wide Resources file. Save the [project].cydwr file to preserve this update. The settings affected by this change include: {0}";
			string summaryDefault = "PSoC 5 does not support changing Non Volatile Latches, and the corresponding settings have been removed.  All user settings have automatically been migrated to the required values.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0073", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0073", summaryDefault);
			// The list is inserted verbatim, so its separators are whatever the caller used.
			string messageText = string.Format(summary, changedSettings);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0073", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Typed Warning with OK only: the text reports settings already reverted, not a
			// blocked action.
			return msgMgr.ShowMsg("pft", "M0073", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Nonvolatile latches options are not really configurable on PSoC 5.
		/// </summary>
		/// <param name="changedSettings">The name of the settings which were reverted to defaults, separated by commas.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PSoC5NoNVL(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string changedSettings)
		{
			// Alias for M0073.
			return M0073(msgMgr, changedSettings);
		}
		/// <summary>
		/// A notice with no placeholders, raised when the data the analog editor needs could not be
		/// loaded.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0074(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "A (re)build is required to use the analog device editor. Unable to load the necessary information from the cyfit file. Partial/wrong data will be displayed until this has been resolved.";
			string summaryDefault = "The analog device editor loads data from the cyfit file to display its results. An error occurred attempting to retrieve this data. The editor will not work until the data is successfully retrieved. Attempt a (re)build to regenerate the cyfit file and fix the problem.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0074", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0074", summaryDefault);
			// An argument-less format.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0074", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as SilentSuccess despite describing a load problem, so its presentation
			// follows that type rather than an error's.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0074", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.SilentSuccess);
		}

		/// <summary>Fitter database not available when the analog device editor is opened.</summary>
		/// <seealso cref="ADVFitterDBLoadFailure"/>
		internal static NorleNo.Common.Base.CyStsMsg ADVFitterDBLoadFailure(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs)
		{
			// Alias for M0074.
			return M0074(set, projectID, agent, locs);
		}

		/// <summary>Unable to jump to instance.</summary>
		/// <param name="instName">Instance name.</param>
		/// <seealso cref="ADVCannotGoToInstance"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0075(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string instName) {
			// The instance name goes in single quotes. With "amp1" the text reads "The instance
			// 'amp1' cannot be found. It is unknown to the current design."
			string summaryOriginal = "The instance '{0}' cannot be found. It is unknown to the current design.";
			string summaryDefault = "The instance is unknown to the design for one of two reasons: (1) Elaboration of the design hasn't finished yet -- in this case, retry this operation after it is done, or (2) The current design is out of sync with the current build results -- in this case a build will re-sync the data and fix the issue.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0075", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0075", summaryDefault);
			// instName is inserted verbatim.
			string messageText = string.Format(summary, instName);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0075", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0075", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>Unknown instance in Analog DE.</summary>
		/// <param name="instName">Instance name.</param>
		/// <seealso cref="ADVCannotGoToInstance"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ADVCannotGoToInstance(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string instName)
		{
			// Alias for M0075.
			return M0075(msgMgr, instName);
		}
		/// <summary>
		/// A notice comparing the devices targeted by the two projects. The bootloader's device
		/// comes first, then the bootloadable's.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0076(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string btldrDevice, string loadableDevice) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// With "D1" and "D2" the text reads "... Bootloader is targeting 'D1' and Bootloadable
			// is targeting 'D2'."
			string summaryOriginal = "The selected device for the Bootloader and Bootloadable projects must match, but don't. Bootloader is targeting '{0}' and Bootloadable is targeting '{1}'.";
			// "&gt;" is part of the literal and is shown as those characters unless the
			// description is rendered as markup.
			string summaryDefault = "Ensure that the the loadable project is targeting the correct bootloader design in Project-&gt;Dependencies-&gt;Bootloader.  If this is correct modify the bootloadable project to target the same device that is used by the bootloader.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0076", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0076", summaryDefault);
			// btldrDevice must come before loadableDevice, or the roles in the text swap.
			string messageText = string.Format(summary, btldrDevice, loadableDevice);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0076", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0076", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>Bootloader and Bootloadable are targeting different devices.</summary>
		/// <param name="btldrDevice">The device targeted by the bootloader.</param>
		/// <param name="loadableDevice">The device targeted by the loadable.</param>
		/// <seealso cref="BtldrDeviceMisMatch"/>
		internal static NorleNo.Common.Base.CyStsMsg BtldrDeviceMisMatch(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string btldrDevice, string loadableDevice)
		{
			// Alias for M0076, keeping the two device names in order.
			return M0076(set, projectID, agent, locs, btldrDevice, loadableDevice);
		}

		/// <summary>No timing information exists for a device, so STA can't be performed and the routing is congestion driven.</summary>
		/// <seealso cref="NoTimingInfoAvailable"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0077(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName) {
			// No placeholders. It reports that timing data for the device is absent.
			string summaryOriginal = "There is no timing information available for the selected device. Static timing checks will not be applied and digital routing will not be timing-driven.";
			string summaryDefault = "Without timing information routing can only be done in congestion mode.  This also means that no timing analysis can be done on the final design.  To use timing driven routing instead, select a different device or change the operating conditions in the System DWR.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0077", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0077", summaryDefault);
			// An argument-less format, so a localized template must escape any braces.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0077", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// Shown as SilentSuccess with OK only, so it informs rather than marking the run as
			// failed.
			return msgMgr.ShowMsg("pft", "M0077", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.SilentSuccess, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// No timing information exists for a device, so STA can't be performed and the routing is congestion driven.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NoTimingInfoAvailable(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0077.
			return M0077(msgMgr, msgAppName);
		}

		/// <summary>ADV invalid FFB lock name.</summary>
		/// <param name="rtlName">Design entity name.</param>
		/// <param name="FFBLoc">Lock name.</param>
		/// <seealso cref="ADVInvalidFFBLock"/>
		internal static NorleNo.Common.Base.CyStsMsg M0078(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string rtlName, string FFBLoc) {
			// A null set throws here before any text is built.
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// Two placeholders: the design entity name, then the lock location it refers to, each
			// in single quotes.
			string summaryOriginal = "'{0}' is locked to a location that doesn't exist on the currently selected device, '{1}'.";
			string summaryDefault = "A component has been locked to an invalid location. The build will fail until the analog device editor is opened and the location either moved or unlocked. You may also change the selected device to one that supports the locked location.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0078", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0078", summaryDefault);
			// With "u1" and "L3" the text reads "'u1' is locked to a location that doesn't exist
			// on the currently selected device, 'L3'."
			string messageText = string.Format(summary, rtlName, FFBLoc);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0078", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0078", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>We have a folder for a FFB lock FFB location that doesn't exist.</summary>
		/// <param name="rtlName">Name of the component in question.</param>
		/// <param name="FFBLoc">Name of the lock in question.</param>
		/// <seealso cref="ADVInvalidFFBLock"/>
		internal static NorleNo.Common.Base.CyStsMsg ADVInvalidFFBLock(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string rtlName, string FFBLoc)
		{
			// Alias for M0078.
			return M0078(set, projectID, agent, locs, rtlName, FFBLoc);
		}

		/// <summary>Unable to check/uncheck switch.</summary>
		/// <param name="start">Start address of switch.</param>
		/// <param name="size">Size in bytes of switch.</param>
		/// <param name="message">Message containing error.</param>
		/// <seealso cref="SwitchToggleFailedWrite"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0080(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string start, string size, string message) {
			// Three placeholders: the start address, the size and the error text. All three are
			// strings, so any hexadecimal or decimal rendering is chosen by the caller.
			string summaryOriginal = "The attempt to toggle the state of the switch failed. The write to target (address: {0}, size: {1}) failed.  Encountered error ({2})";
			string summaryDefault = "The write attempt failed. Make sure that the address is within the valid address range, and that the area to which you are writing is actually writable.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0080", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0080", summaryDefault);
			// With "0x10", "1", "timeout" the text reads "... (address: 0x10, size: 1) failed.
			// Encountered error (timeout)".
			string messageText = string.Format(summary, start, size, message);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0080", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only. M0081 is the read-side counterpart.
			return msgMgr.ShowMsg("pft", "M0080", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>The write to the write-only debug register that tells us to toggle the switch state failed.</summary>
		/// <param name="start">Starting address.</param>
		/// <param name="size">Size of the reg in question.</param>
		/// <param name="message">Error message.</param>
		/// <seealso cref="SwitchToggleFailedWrite"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SwitchToggleFailedWrite(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string start, string size, string message)
		{
			// Alias for M0080, forwarding the three strings in order.
			return M0080(msgMgr, start, size, message);
		}

		/// <summary>Unable to check/uncheck switch.</summary>
		/// <param name="address">Address of switch.</param>
		/// <param name="errorMsg">Message containing error.</param>
		/// <seealso cref="SwitchToggleFailedRead"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0081(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string address, string errorMsg) {
			// The read-side counterpart of M0080, with two placeholders: the quoted item that was
			// read and the error text.
			string summaryOriginal = "The attempt to toggle the state of the switch failed. The attempt to read \"{0}\" failed. Encountered error ({1})";
			string summaryDefault = "An error was encountered while performing the read operation. Make sure that the item is valid for reading and try again.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0081", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0081", summaryDefault);
			// address fills the quotes and errorMsg fills the parentheses.
			string messageText = string.Format(summary, address, errorMsg);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0081", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0081", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>Cannot read the register that we need in order to tell if a toggle operation succeeds/fails.</summary>
		/// <param name="address">Address of the register.</param>
		/// <param name="errorMsg">Error message.</param>
		/// <seealso cref="SwitchToggleFailedRead"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SwitchToggleFailedRead(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string address, string errorMsg)
		{
			// Alias for M0081.
			return M0081(msgMgr, address, errorMsg);
		}

		/// <summary>Can't determine state of all switches.</summary>
		/// <param name="address">Address of register with the switch.</param>
		/// <param name="errMsg">Error state.</param>
		/// <seealso cref="ReadFailed"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0082(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string address, string errMsg) {
			// Same two-placeholder shape as M0081, but it reports a failed state refresh rather
			// than a failed toggle.
			string summaryOriginal = "The analog device editor failed to update its state correctly from the device. The attempt to read \"{0}\" failed. Encountered error ({1})";
			string summaryDefault = "An error was encountered while performing the read operation. Try restarting the debug session.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0082", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0082", summaryDefault);
			// address fills the quotes and errMsg the parentheses.
			string messageText = string.Format(summary, address, errMsg);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0082", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0082", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Can't determine state of all switches.
		/// </summary>
		/// <param name="address">Address of register with the switch.</param>
		/// <param name="errMsg">Error state.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ReadFailed(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string address, string errMsg)
		{
			// Alias for M0082.
			return M0082(msgMgr, address, errMsg);
		}
		/// <summary>
		/// A notice with two placeholders: the component kind, then the list of conflicting
		/// instances.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0083(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string typeName, string conflictingInstances) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// With "Bootloader" and "b1, b2" the text reads "More than one Bootloader component
			// was discovered in the design. Conflicting components are: b1, b2".
			string summaryOriginal = "More than one {0} component was discovered in the design. Conflicting components are: {1}";
			string summaryDefault = "Only one Bootloader/Bootloadable component can be placed in a design at a time.  Remove all but one instance.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0083", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0083", summaryDefault);
			// The instance list is one preformatted string from the caller.
			string messageText = string.Format(summary, typeName, conflictingInstances);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0083", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0083", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// More than one bootload/bootloadable component was discovered in the design.
		/// </summary>
		/// <param name="typeName">Either "Bootloader" or "Bootloadable".</param>
		/// <param name="conflictingInstances">List of conflicting components.</param>
		internal static NorleNo.Common.Base.CyStsMsg ErrorTooManyBtldrComponents(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string typeName, string conflictingInstances)
		{
			// Alias for M0083.
			return M0083(set, projectID, agent, locs, typeName, conflictingInstances);
		}
		/// <summary>
		/// A notice with one placeholder, the missing component kind. It is the opposite case to
		/// M0083's too-many.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0085(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string typeName) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// With "Bootloadable" the text reads "No Bootloadable component was discovered in the
			// design."
			string summaryOriginal = "No {0} component was discovered in the design.";
			string summaryDefault = "A project specified as either Bootloader or Bootloadable must have a corresponding component of the same type in the design. Place the appropriate component onto  the schematic and rebuild.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0085", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0085", summaryDefault);
			// typeName is inserted verbatim.
			string messageText = string.Format(summary, typeName);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0085", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0085", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// A project specified as either Bootloader or Bootloadable must have a corresponding component of the same type in the design.
		/// </summary>
		/// <param name="typeName">Either "Bootloader" or "Bootloadable".</param>
		internal static NorleNo.Common.Base.CyStsMsg ErrorNoBtldrComponents(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string typeName)
		{
			// Alias for M0085.
			return M0085(set, projectID, agent, locs, typeName);
		}

		/// <summary>Invalid Bootloader Reference generic error message.</summary>
		/// <param name="bootloadableComponent">The name of the bootloadable component producing the error.</param>
		/// <param name="errMsg">The error message describing the exact condition.</param>
		/// <seealso cref="ErrorInvalidBtldrReference"/>
		public static NorleNo.Common.Base.CyStsMsg M0086(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string bootloadableComponent, string errMsg) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// Two placeholders: the component name after "Error in component: ", and a free error
			// text appended at the very end.
			string summaryOriginal = "Error in component: {0}. The referenced Bootloader is invalid. Verify the Bootloader dependency is correct in the Bootloadable Component, then build project. {1}";
			string summaryDefault = "Bootloadable components must have an associated bootloader design to build with.  The reference in the Bootloadable's customizer must point to valid *.hex and *.elf files from a Bootloader design.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0086", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0086", summaryDefault);
			// With "bl1" and "file missing" the text ends "... then build project. file missing".
			// No separator is added beyond the template's space.
			string messageText = string.Format(summary, bootloadableComponent, errMsg);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0086", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice. The method is public, like its alias.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0086", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Invalid Bootloader reference during build.
		/// </summary>
		/// <param name="bootloadableComponent">Name of the component with the bad reference.</param>
		/// <param name="errMsg">Generic error message.</param>
		public static NorleNo.Common.Base.CyStsMsg ErrorInvalidBtldrReference(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string bootloadableComponent, string errMsg)
		{
			// Public alias for M0086.
			return M0086(set, projectID, agent, locs, bootloadableComponent, errMsg);
		}

		/// <summary>Bootloadable has a bad application start address.</summary>
		/// <param name="bootloadableComponent">The name of the component with the problem.</param>
		/// <seealso cref="ErrorInvalidCustomLoadableAddress"/>
		internal static NorleNo.Common.Base.CyStsMsg M0087(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string bootloadableComponent) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// Same wording as M0086 up to the dependency hint, but with no trailing error text.
			// Only the component name is filled in.
			string summaryOriginal = "Error in component: {0}. The referenced Bootloader is invalid. Verify the Bootloader dependency is correct in the Dependencies tab of Configure dialog, then build project.";
			string summaryDefault = "Bootloadable components must have an associated bootloader design to build with.  The reference in the Bootloadable's customizer must point to valid *.hex and *.elf files from a Bootloader design.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0087", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0087", summaryDefault);
			// bootloadableComponent is inserted verbatim.
			string messageText = string.Format(summary, bootloadableComponent);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0087", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0087", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Invalid start address in the bootloadable
		/// </summary>
		/// <param name="bootloadableComponent">The component containing the wacky address.</param>
		internal static NorleNo.Common.Base.CyStsMsg ErrorInvalidCustomLoadableAddress(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string bootloadableComponent)
		{
			// Alias for M0087.
			return M0087(set, projectID, agent, locs, bootloadableComponent);
		}

		/// <summary>Invalid start address in bootloadable.</summary>
		/// <param name="startAddress">The specified address.</param>
		/// <param name="minStartAddress">The minimum allowed address.</param>
		/// <param name="bootloadableComponent">The instance name of the bootloadable.</param>
		/// <seealso cref="ErrorInvalidBootloadableStartAddress"/>
		internal static NorleNo.Common.Base.CyStsMsg M0088(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string startAddress, string minStartAddress, string bootloadableComponent) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// Three placeholders: the supplied start address, the minimum allowed address and the
			// component name, all as strings formatted by the caller.
			string summaryOriginal = "The address supplied for the Bootloadable's Start Address '{0}' overlaps with the bootloader.  Adjust the starting address to something greater than or equal to '{1}' in the Bootloadable component '{2}'.";
			string summaryDefault = "The bootloadable application cannot overlap the bootloader or a corruption will occur.  Additionally, the loadable address must be aligned to a flash row boundary.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0088", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0088", summaryDefault);
			// With "0x100", "0x200", "bl" the text asks for an address greater than or equal to
			// '0x200' in component 'bl'. The order must stay start, minimum, component.
			string messageText = string.Format(summary, startAddress, minStartAddress, bootloadableComponent);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0088", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice. Comparing the two addresses is done by the caller.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0088", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Invalid bootloadable start address
		/// </summary>
		/// <param name="startAddress">The specified address.</param>
		/// <param name="minStartAddress">The minimum allowed address.</param>
		/// <param name="bootloadableComponent">The instance name of the bootloadable.</param>
		internal static NorleNo.Common.Base.CyStsMsg ErrorInvalidBootloadableStartAddress(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string startAddress, string minStartAddress, string bootloadableComponent)
		{
			// Alias for M0088, forwarding the three strings in order.
			return M0088(set, projectID, agent, locs, startAddress, minStartAddress, bootloadableComponent);
		}

		/// <summary>
		/// A bootloader or bootloadable is in a project not targeting allemex 3.00 or later.
		/// </summary>
		/// <param name="conflictingInstances">List of conflicting components.</param>
		internal static NorleNo.Common.Base.CyStsMsg M0089(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string conflictingInstances) {
			// A null set throws here.
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// Notice for components needing allemex 3.00 or later. The list of conflicting
			// instances goes into {0}.
			string summaryOriginal = "Bootloader and Bootloadable components can only be placed in projects using allemex 3.00 or later.  Conflicting components are: {0}";
			string summaryDefault = "Bootloader Bootloadable components are only supported with allemex 3.00 and later.  Prior versions of allemex implemented this functionality internally.  Either update the version of allemex being used through the Component Update Tool or remove the conflicting components from the schematic.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0089", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0089", summaryDefault);
			// conflictingInstances is inserted verbatim at the end, with no closing punctuation
			// added.
			string messageText = string.Format(summary, conflictingInstances);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0089", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0089", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// A bootloader or bootloadable is in a project not targeting allemex 3.00 or later.
		/// </summary>
		/// <param name="conflictingInstances">List of conflicting components.</param>
		internal static NorleNo.Common.Base.CyStsMsg ErrorBtldrComponentInOldProject(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string conflictingInstances)
		{
			// Alias for M0089.
			return M0089(set, projectID, agent, locs, conflictingInstances);
		}

		/// <summary>
		/// Warning about different phases targeting different target devices.
		/// </summary>
		/// <param name="targetDevice1">The first target device name.</param>
		/// <param name="targetDevice2">The second target device name.</param>
		/// <seealso cref="WarningDifferentTargetDevices"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0090(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string targetDevice1, string targetDevice2) {
			// Two device names in single quotes. With "D1" and "D2" the text ends "Target devices
			// are: 'D1' and 'D2'".
			string summaryOriginal = "Different fitter phases are targeting different devices.  Target devices are: '{0}' and '{1}'";
			string summaryDefault = "Current fitter command line arguments are causing different phases to target different devices.  This is strongly discouraged as it can cause unpredictable results.  Verify the command line arguments then clean and rebuild.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0090", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0090", summaryDefault);
			// The order of the two names has no meaning in the text, but it is kept as given.
			string messageText = string.Format(summary, targetDevice1, targetDevice2);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0090", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Typed Warning with OK only: the mismatch is reported and processing is not stopped
			// here.
			return msgMgr.ShowMsg("pft", "M0090", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Different Fitter phases are targeting different devices.
		/// </summary>
		/// <param name="targetDevice1">The first target device name.</param>
		/// <param name="targetDevice2">The second target device name.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult WarningDifferentTargetDevices(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string targetDevice1, string targetDevice2)
		{
			// Alias for M0090.
			return M0090(msgMgr, targetDevice1, targetDevice2);
		}

		/// <summary>Invalid XTAL configuration.</summary>
		/// <param name="errMsg">The reason for the failure.</param>
		/// <seealso cref="InvalidXtalCongif"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0091(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string errMsg) {
			// The reason text follows "Invalid XTAL configuration. " directly. With "too fast" the
			// text reads "Invalid XTAL configuration. too fast".
			string summaryOriginal = "Invalid XTAL configuration. {0}";
			string summaryDefault = "The XTAL is currently in an error state. Fix the error condition(s) to commit the changes or cancel the changes to exit the dialog.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0091", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0091", summaryDefault);
			// errMsg is inserted verbatim.
			string messageText = string.Format(summary, errMsg);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0091", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0091", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>When closing oscillator dialog and current frequency is invalid.</summary>
		/// <param name="errMsg">Reason that the frequency is not valid.</param>
		/// <seealso cref="InvalidXtalCongif"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidXtalCongif(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string errMsg)
		{
			// Alias for M0091. The name is spelled as declared.
			return M0091(msgMgr, errMsg);
		}
		/// <summary>
		/// A notice with no placeholders. Its summary and the start of its description are the same
		/// sentence.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0092(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "Vdda and Vddd must have the same value on this device.";
			string summaryDefault = "Vdda and Vddd must have the same value on this device. Correct the values provided in the System resources and ensure that your board does not violate the device's power supply requirements.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0092", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0092", summaryDefault);
			// An argument-less format, so braces must be escaped.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0092", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0092", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>Vdda and Vddd are different.</summary>
		/// <seealso cref="VddaMustBesameAsVddd"/>
		internal static NorleNo.Common.Base.CyStsMsg VddaMustBesameAsVddd(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs)
		{
			// Alias for M0092.
			return M0092(set, projectID, agent, locs);
		}

		/// <summary>Changes in clock solver results.</summary>
		/// <param name="msg">Details of clock changed.</param>
		/// <seealso cref="ClocksSolvedDifferentWithV2OfSolver"/>
		internal static NorleNo.Common.Base.CyStsMsg M0093(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string msg) {
			// A notice whose single placeholder, the list of clocks that changed, sits at the end
			// of a long sentence.
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "A new version of the clock solver has been applied to this design. The following clocks have different results than what they had previously (Note: This message will no longer be displayed when a change has been saved to the project file): {0}";
			string summaryDefault = "The auto clock solver was updated in the PSoC Creator 2.2 release. It is possible to get different results than would have been seen in previous versions of PSoC Creator. If any of these updates are not wanted, manually configure the clock to match the old configuration information from this message. This message will no longer be displayed when a change has been saved to the project file.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0093", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0093", summaryDefault);
			// msg is inserted verbatim, so the caller controls how each clock's details are laid
			// out.
			string messageText = string.Format(summary, msg);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0093", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as SilentSuccess, so it informs rather than failing the build.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0093", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.SilentSuccess);
		}

		/// <summary>
		/// A new version of the clock solver has been applied to this design
		/// </summary>
		/// <param name="msg">Details of clocks that changed.</param>
		internal static NorleNo.Common.Base.CyStsMsg ClocksSolvedDifferentWithV2OfSolver(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string msg)
		{
			// Alias for M0093.
			return M0093(set, projectID, agent, locs, msg);
		}

		/// <summary>Warning about not being able to commit conflicting HSIOM settings.</summary>
		/// <param name="pin">The name of the pin in question.</param>
		/// <param name="settings">The current HSIOM combination.</param>
		/// <seealso cref="ConflictingHSIOM"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0094(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pin, string settings) {
			// Two placeholders in single quotes: the pin name and its combination of settings.
			string summaryOriginal = "Connections on the pin '{0}' require conflicting HSIOM settings '{1}' which cannot be resolved.";
			string summaryDefault = "The High Speed IO Matrix (HSIOM) is configured based on connections to the pin's input, fb, analog and oe terminals.  Depending on the connections made on each of these terminals conflicts can arise.  Ensure these connections are consistent and rebuild.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0094", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0094", summaryDefault);
			// With "p1" and "A+B" the text reads "Connections on the pin 'p1' require conflicting
			// HSIOM settings 'A+B' which cannot be resolved."
			string messageText = string.Format(summary, pin, settings);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0094", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only, though the doc comment calls it a warning.
			return msgMgr.ShowMsg("pft", "M0094", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Warning about not being able to commit conflicting HSIOM settings.
		/// </summary>
		/// <param name="pin">The name of the pin in question.</param>
		/// <param name="settings">The current HSIOM combination.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ConflictingHSIOM(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pin, string settings)
		{
			// Alias for M0094.
			return M0094(msgMgr, pin, settings);
		}

		/// <summary>The IMO cannot be disabled when it is needed by the analog hardware.</summary>
		/// <seealso cref="CannotDisableIMO"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0095(NorleNo.Common.Base.CyStsMsgMgr msgMgr) {
			// No placeholders and no arguments besides the manager.
			string summaryOriginal = "The IMO cannot be disabled when it is needed for the analog Pump Clock.";
			string summaryDefault = "When certain analog components are used in the design, the IMO cannot be disabled.  This is because the IMO is used to source the pump clock which is required for proper analog behavior.  Enable the IMO in the clock DWR.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0095", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0095", summaryDefault);
			// An argument-less format.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0095", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0095", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// The IMO cannot be disabled when it is needed by the analog hardware.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CannotDisableIMO(NorleNo.Common.Base.CyStsMsgMgr msgMgr)
		{
			// Alias for M0095.
			return M0095(msgMgr);
		}

		/// <summary>Interrupt that triggers on an edge but is driven off an async source.</summary>
		/// <param name="conflictingISRs">List of the conflicting ISRs.</param>
		/// <seealso cref="RoutedIsrHfclkSysclkMustMatch"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0096(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string conflictingISRs) {
			// One placeholder for the interrupt list. The template's "(s)" and "is(are)" cover
			// both singular and plural, so the caller passes the list without adjusting the
			// grammar.
			string summaryOriginal = "Interrupt component(s) '{0}' is(are) routed and configured for edge trigger.  This requires that HFCLK and SYSCLK have the same frequency.";
			string summaryDefault = "Edge triggered routed interrupts require SYSCLK and HFCLK to be running at the same frequency.  This ensures the interrupt(s) is(are) triggered properly.  To address this problem, adjust the clock frequencies in the Clock DWR to match or modify the trigger mode for the applicable interrupt(s).";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0096", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0096", summaryDefault);
			// conflictingISRs is inserted verbatim.
			string messageText = string.Format(summary, conflictingISRs);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0096", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0096", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Edge triggered interrupt and sysclk/hfclk match requirement
		/// </summary>
		/// <param name="conflictingISRs">List of the conflicting ISRs.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult RoutedIsrHfclkSysclkMustMatch(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string conflictingISRs)
		{
			// Alias for M0096.
			return M0096(msgMgr, conflictingISRs);
		}

		/// <summary>The DWR data is too old and no longer supported.</summary>
		/// <seealso cref="UnsupportedClockDWRData"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0100(NorleNo.Common.Base.CyStsMsgMgr msgMgr) {
			// No placeholders. Only the manager is needed.
			string summaryOriginal = "This project contains an obsolete version of the clock model and needs to be updated.";
			string summaryDefault = "The format for the clock configuration saved in the design wide resources file was created with a beta version of the software and is no longer supported.  Clock information has been reset to default.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0100", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0100", summaryDefault);
			// An argument-less format.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0100", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Typed Warning: the description says the clock settings were already reset to
			// defaults.
			return msgMgr.ShowMsg("pft", "M0100", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>The Design Wide Resource file is out of date.</summary>
		/// <seealso cref="UnsupportedClockDWRData"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnsupportedClockDWRData(NorleNo.Common.Base.CyStsMsgMgr msgMgr)
		{
			// Alias for M0100.
			return M0100(msgMgr);
		}

		/// <summary>Error generating metadata file.</summary>
		/// <param name="error">Error message.</param>
		/// <seealso cref="ErrorGeneratingMetadata"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0101(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string error) {
			// The error text follows "Unable to generate metadata file: " with nothing added after
			// it.
			string summaryOriginal = "Unable to generate metadata file: {0}";
			string summaryDefault = "Metadata generation failed due to an error. Resolve the error described in the message and rebuild the project.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0101", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0101", summaryDefault);
			// error is inserted verbatim.
			string messageText = string.Format(summary, error);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0101", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0101", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Error generating metadata file.
		/// </summary>
		/// <param name="error">Error message.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ErrorGeneratingMetadata(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string error)
		{
			// Alias for M0101.
			return M0101(msgMgr, error);
		}

		/// <summary>A system resource value could not be used by the fitter.</summary>
		/// <param name="warning">The message from the device DB that describes the issue.</param>
		/// <seealso cref="SystemValueWarning"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0102(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string warning) {
			// The whole template is {0}. If the lookup returns it unchanged, the message text is
			// exactly the caller's warning: "W" yields "W". Braces inside warning are not parsed,
			// because only the template is.
			string summaryOriginal = "{0}";
			string summaryDefault = @"";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0102", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0102", summaryDefault);
			// The text comes entirely from the caller, so this one ID carries whatever warnings
			// the caller has.
			string messageText = string.Format(summary, warning);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0102", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Typed Warning with OK only.
			return msgMgr.ShowMsg("pft", "M0102", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Value of kind that can't be used by the fitter.
		/// </summary>
		/// <param name="warning">Warning from device db with details.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SystemValueWarning(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string warning)
		{
			// Alias for M0102.
			return M0102(msgMgr, warning);
		}

		/// <summary>Bootloadable has the EEPROM flag set, but the bootloader hex file also contains EEPROM data.</summary>
		/// <param name="bootloadable">Name of the bootloadable project.</param>
		/// <param name="bootloaderHex">Name of the bootloader hex file.</param>
		/// <seealso cref="EepromIncludedInBothBootloaderAndBootloadable"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0103(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string bootloadable, string bootloaderHex) {
			// Two placeholders in parentheses: the bootloadable project, then the bootloader hex
			// file.
			string summaryOriginal = "The bootloadable project ({0}) has been set to include the EEPROM data in the firmware, but EEPROM data has already been included in the bootloader hex file ({1}).";
			string summaryDefault = "The bootloadable project and the bootloader project cannot both include EEPPROM data in the firmware.  At least one project must be modified to exclude the EEPROM data.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0103", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0103", summaryDefault);
			// With "App" and "bl.hex" the text names (App) first and (bl.hex) last. Swapping the
			// arguments would reverse which project is blamed.
			string messageText = string.Format(summary, bootloadable, bootloaderHex);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0103", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// An Error with OK only.
			return msgMgr.ShowMsg("pft", "M0103", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// Bootloadable has the EEPROM flag set, but the bootloader hex file also contains EEPROM data.
		/// </summary>
		/// <param name="bootloadable">Name of the bootloadable project.</param>
		/// <param name="bootloaderHex">Name of the bootloader hex file.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult EepromIncludedInBothBootloaderAndBootloadable(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string bootloadable, string bootloaderHex)
		{
			// Alias for M0103.
			return M0103(msgMgr, bootloadable, bootloaderHex);
		}
		/// <summary>
		/// A notice whose one placeholder is the device's SRAM size, an int.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0105(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, int sramSize) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// With sramSize 4096 the text reads "Reserved heap and stack size exceeds the size of
			// SRAM (4096 bytes) of the device." The actual heap and stack sizes are not shown.
			string summaryOriginal = "Reserved heap and stack size exceeds the size of SRAM ({0} bytes) of the device.";
			string summaryDefault = "The stack and heap values exceed the SRAM size of the device.  These values must be sufficiently lower than the SRAM to allow for variable allocation.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0105", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0105", summaryDefault);
			// The int renders with the current culture, and the comparison against heap and stack
			// is done by the caller.
			string messageText = string.Format(summary, sramSize);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0105", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0105", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Reserve heap and stack too large.
		/// </summary>
		/// <param name="sramSize">Size of SRAM for the device.</param>
		internal static NorleNo.Common.Base.CyStsMsg HeapAndStackLargerThanSRAM(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, int sramSize)
		{
			// Alias for M0105, forwarding the int unchanged.
			return M0105(set, projectID, agent, locs, sramSize);
		}

		/// <summary>Optimized thing out.</summary>
		/// <param name="amuxName">Name.</param>
		/// <seealso cref="AMuxRemoved"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0106(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string amuxName) {
			// The component name in parentheses. With "mux1" the text reads "AMux component (mux1)
			// has been optimized out of the design and will not do anything."
			string summaryOriginal = "AMux component ({0}) has been optimized out of the design and will not do anything.";
			string summaryDefault = "The AMux component has been optimized out and will not do anything if its APIs are called.  If this component is needed, make sure it has inputs and outputs and that they are connected to more than one signal.";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0106", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0106", summaryDefault);
			// amuxName is inserted verbatim.
			string messageText = string.Format(summary, amuxName);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0106", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Shown as SilentSuccess with OK only: the removal is reported and not treated as a
			// failure.
			return msgMgr.ShowMsg("pft", "M0106", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.SilentSuccess, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// AMux has been removed.
		/// </summary>
		/// <param name="amuxName">The user-specified instance name.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult AMuxRemoved(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string amuxName)
		{
			// Alias for M0106.
			return M0106(msgMgr, amuxName);
		}
		/// <summary>
		/// A notice with one free-text placeholder after a fixed sentence, used when no component
		/// name is available. M0086 is the variant that includes a name.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg M0110(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string errMsg) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = "The referenced Bootloader is invalid. {0}";
			string summaryDefault = "";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0110", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0110", summaryDefault);
			// With "no elf" the text reads "The referenced Bootloader is invalid. no elf".
			string messageText = string.Format(summary, errMsg);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0110", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0110", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Invalid Bootloader Reference generic error message from unknown source component.
		/// </summary>
		/// <param name="errMsg">The error message describing the exact condition.</param>
		internal static NorleNo.Common.Base.CyStsMsg ErrorInvalidBtldrReferenceFromUnknownSrc(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string errMsg)
		{
			// Alias for M0110.
			return M0110(set, projectID, agent, locs, errMsg);
		}

		/// <summary>Both bootloader and bootloadable in same project.</summary>
		/// <seealso cref="BootloadableAndMultiAppBootloader"/>
		internal static NorleNo.Common.Base.CyStsMsg M0113(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// No placeholders. The description states that the combination is allowed when the
			// bootloader is not of the multi-application kind.
			string summaryOriginal = "A project may not contain both a Bootloadable Instance and a MultiAppBootloader Instance.";
			string summaryDefault = "\r\n      A project may contain a Bootloader and a Bootloadable Instance provided that the Bootloader Instance is not a MultiAppBootloader.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0113", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0113", summaryDefault);
			// An argument-less format.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0113", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice. M0125 covers the related single-application case.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0113", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// A project may not contain both a Bootloadable Instance and a MultiAppBootloader Instance.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg BootloadableAndMultiAppBootloader(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs)
		{
			// Alias for M0113.
			return M0113(set, projectID, agent, locs);
		}

		/// <summary>More than one CapSense component was discovered in the design, but only one is supported at a time.</summary>
		/// <param name="conflictingInstances">List of conflicting components.</param>
		/// <seealso cref="ErrorTooManyCapSenseComponents"/>
		internal static NorleNo.Common.Base.CyStsMsg M0115(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string conflictingInstances) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// This template starts with a bare "\n" plus indentation and ends with "\n" and
			// spaces. The message text therefore begins and ends with that whitespace, while the
			// description uses "\r\n".
			string summaryOriginal = "\n      Multiple CapSense components found: {0}. This version of the component only supports a single instance per design.\n   ";
			string summaryDefault = "\r\n      More than one CapSense component was discovered in the design, but this version of the CapSense component\r\n      does not support multiple instances in a single design. This limitation will be removed in a future CapSense component.\r\n      Please remove all but one of the CapSense components from your design. Components which are related to the IDAC,\r\n      such as the IDAC, are not impacted by this restriction.\r\n  ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0115", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0115", summaryDefault);
			// The instance list lands after "found: " and before the period.
			string messageText = string.Format(summary, conflictingInstances);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0115", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0115", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// More than one CapSense component was discovered in the design, but only one is supported at a time.
		/// </summary>
		/// <param name="conflictingInstances">List of conflicting components.</param>
		internal static NorleNo.Common.Base.CyStsMsg ErrorTooManyCapSenseComponents(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string conflictingInstances)
		{
			// Alias for M0115.
			return M0115(set, projectID, agent, locs, conflictingInstances);
		}

		/// <summary>Both exporting code-shared and importing code-shared components in this project</summary>
		/// <param name="importingComponents">list of components marked to import code-shared library</param>
		/// <param name="exportingComponents">list of components marked to export code-shared library</param>
		/// <seealso cref="ErrorCodeSharingImportAndExport"/>
		internal static NorleNo.Common.Base.CyStsMsg M0116(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string importingComponents, string exportingComponents) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// Two placeholders, importing components then exporting components, split across lines
			// by embedded "\n" characters and indentation.
			string summaryOriginal = "\n      Components which import shared code are combined with components which export shared code.\n      Importing components are: {0}. Exporting components are {1}.\n    ";
			string summaryDefault = "\r\n      When using code sharing, importing and exporting components may not be combined in the same design. Please either \r\n      change all components to import, change all to export, or disable code sharing for some instances.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0116", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0116", summaryDefault);
			// The order must stay importing, exporting, matching the two sentences in the
			// template.
			string messageText = string.Format(summary, importingComponents, exportingComponents);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0116", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice. M0117 and M0118 cover each direction on its own.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0116", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Both exporting code-shared and importing code-shared components in this project
		/// </summary>
		/// <param name="importingComponents">list of components marked to import code-shared library</param>
		/// <param name="exportingComponents">list of components marked to export code-shared library</param>
		internal static NorleNo.Common.Base.CyStsMsg ErrorCodeSharingImportAndExport(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string importingComponents, string exportingComponents)
		{
			// Alias for M0116, keeping the two lists in order.
			return M0116(set, projectID, agent, locs, importingComponents, exportingComponents);
		}

		/// <summary>Components marked to import code-shared library in a non-bootloadable project</summary>
		/// <param name="importingComponents">list of components marked to import code-shared library</param>
		/// <seealso cref="ErrorCodeSharingImportInNonLoadable"/>
		internal static NorleNo.Common.Base.CyStsMsg M0117(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string importingComponents) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// One placeholder for the importing components, wrapped in the same "\n" and
			// indentation pattern as M0116.
			string summaryOriginal = "\n      Components have been set to import shared code in a non-bootloadable design.\n      Importing components are: {0}. \n    ";
			string summaryDefault = "\r\n      When using code sharing, components may only import shared code in a bootloadable design. Please either change\r\n      the code sharing mode or change the project to include a bootloadable component.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0117", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0117", summaryDefault);
			// importingComponents is inserted verbatim.
			string messageText = string.Format(summary, importingComponents);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0117", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0117", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Components marked to import code-shared library in a non-bootloadable project
		/// </summary>
		/// <param name="importingComponents">list of components marked to import code-shared library</param>
		internal static NorleNo.Common.Base.CyStsMsg ErrorCodeSharingImportInNonLoadable(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string importingComponents)
		{
			// Alias for M0117.
			return M0117(set, projectID, agent, locs, importingComponents);
		}

		/// <summary>Components marked to export code-shared library in a non-bootloader project</summary>
		/// <param name="exportingComponents">list of components marked to export code-shared library</param>
		/// <seealso cref="ErrorCodeSharingExportInNonLoader"/>
		internal static NorleNo.Common.Base.CyStsMsg M0118(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string exportingComponents) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// The mirror of M0117, for exporting components in a design without a bootloader.
			string summaryOriginal = "\n      Components have been set to export shared code in a non-bootloader design.\n      Exporting components are: {0}. \n    ";
			string summaryDefault = "\r\n      When using code sharing, components may only export shared code from a bootloader design. Please either change\r\n      the code sharing mode or change the project to include a bootloader component.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0118", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0118", summaryDefault);
			// exportingComponents is inserted verbatim.
			string messageText = string.Format(summary, exportingComponents);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0118", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0118", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Components marked to export code-shared library in a non-bootloader project
		/// </summary>
		/// <param name="exportingComponents">list of components marked to export code-shared library</param>
		internal static NorleNo.Common.Base.CyStsMsg ErrorCodeSharingExportInNonLoader(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string exportingComponents)
		{
			// Alias for M0118.
			return M0118(set, projectID, agent, locs, exportingComponents);
		}

		/// <summary>Code sharing not supported by toolchain</summary>
		/// <seealso cref="ErrorCodeSharingToolchainUnsupported"/>
		internal static NorleNo.Common.Base.CyStsMsg M0119(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// No placeholders. The text is wrapped in "\n" and indentation like the other
			// code-sharing messages.
			string summaryOriginal = "\n      Code sharing is not supported on the selected device or toolchain.\n    ";
			string summaryDefault = "\r\n    The code sharing feature is not supported by the toolchain for PSoC 3 devices.\r\n    Please either disable code sharing, or switch to a different device.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0119", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0119", summaryDefault);
			// An argument-less format, so braces in a localized template must be escaped.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0119", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0119", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Code sharing not supported by toolchain
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg ErrorCodeSharingToolchainUnsupported(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs)
		{
			// Alias for M0119.
			return M0119(set, projectID, agent, locs);
		}

		/// <summary>The routed Vref input of an SIO is not driven.</summary>
		/// <param name="sioName">The name of the sio in question.</param>
		/// <seealso cref="SIOVrefUnconnected"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0120(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string sioName) {
			// The SIO name fills {0}. The surrounding "\n" and indentation become part of the
			// message text.
			string summaryOriginal = "\n      The SIO {0} is configured to use a routed VRef, but the vref input is not driven.\n    ";
			string summaryDefault = "\r\n      When the routed vref input is used, it must be connected an analog signal source. Examples of connections which\r\n      are not signal sources include input terminals, Analog No Connect, and Analog Mux (if no inputs are connected).\r\n      Please update your schematic to provide a connection to this terminal. If you do not wish to use the routed vref,\r\n      consider using the internal vref selection instead.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0120", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0120", summaryDefault);
			// sioName is inserted verbatim.
			string messageText = string.Format(summary, sioName);
			NorleNo.Common.Base.CyDocLoc docLoc;
			// Format value 3 with msgAppName, as in the other dialog methods that take an
			// application name.
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0120", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// Shown as SilentSuccess with OK only, although the text describes an undriven input.
			return msgMgr.ShowMsg("pft", "M0120", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.SilentSuccess, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// The routed Vref input of an SIO is not driven.
		/// </summary>
		/// <param name="sioName">The name of the sio in question.</param>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SIOVrefUnconnected(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string sioName)
		{
			// Alias for M0120.
			return M0120(msgMgr, msgAppName, sioName);
		}

		/// <summary>Bandgap Reference Gain is less than margin below VDDA.</summary>
		/// <param name="referenceGain">Gain value.</param>
		/// <param name="margin">Required margin below VDDA.</param>
		/// <param name="vdda">VDDA voltage.</param>
		/// <seealso cref="BandgapGainTooHigh"/>
		internal static NorleNo.Common.Base.CyStsMsg M0123(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string referenceGain, string margin, string vdda) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// Three placeholders, each followed by " V" in the template, so the caller passes bare
			// numbers as strings. With "1.2", "0.3", "1.4" the text reads "Bandgap Reference Gain
			// '1.2 V' must be 0.3 V less than VDDA '1.4 V'."
			string summaryOriginal = "Bandgap Reference Gain '{0} V' must be {1} V less than VDDA '{2} V'.";
			string summaryDefault = "\r\n      The configured bandgap reference gain must be less than the configured VDDA.  \r\n      Use the Design Wide Resource's System Editor to change either the value of VDDA or the Bandgap Reference Gain.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0123", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0123", summaryDefault);
			// The order must stay gain, margin, VDDA, and the numeric comparison is done by the
			// caller.
			string messageText = string.Format(summary, referenceGain, margin, vdda);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0123", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0123", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Bandgap Reference Gain is less than margin below VDDA.
		/// </summary>
		/// <param name="referenceGain">Gain value.</param>
		/// <param name="margin">Required margin below VDDA.</param>
		/// <param name="vdda">VDDA voltage.</param>
		internal static NorleNo.Common.Base.CyStsMsg BandgapGainTooHigh(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string referenceGain, string margin, string vdda)
		{
			// Alias for M0123, forwarding the three strings in order.
			return M0123(set, projectID, agent, locs, referenceGain, margin, vdda);
		}

		/// <summary>debug target type is not valid for the current project configuration.</summary>
		/// <param name="target">The name of the invalid target.</param>
		/// <seealso cref="InvalidDebugTargetForProjectType"/>
		internal static NorleNo.Common.Base.CyStsMsg M0124(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string target) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// One placeholder for the target name, wrapped in "\n" and indentation.
			string summaryOriginal = "\n      The selected target type: {0} is not valid for the current project configuration.\n    ";
			string summaryDefault = "\r\n      The debug target option allows specifying the application to debug.\r\n      Standard or Bootloader project only allows the debugging of its own application code and data.\r\n      Bootloadable project allows the debugging of both its own and the bootloader's application code and data.\r\n      Multi-application bootloadable project allows the debugging of the bootloader, and both of its applications' code and data.\r\n      This setting can be modified in the project's Build Settings.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0124", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0124", summaryDefault);
			// target is inserted verbatim after "target type: ".
			string messageText = string.Format(summary, target);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0124", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0124", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Chosen debug target is not supported in selected project type
		/// </summary>
		/// <param name="target">The name of the invalid target.</param>
		internal static NorleNo.Common.Base.CyStsMsg InvalidDebugTargetForProjectType(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs, string target)
		{
			// Alias for M0124.
			return M0124(set, projectID, agent, locs, target);
		}

		/// <summary>Both Bootloadable and Bootloader in project, but loadable references a single app bootloader</summary>
		/// <seealso cref="BootloadableAndSingleAppBootloader"/>
		internal static NorleNo.Common.Base.CyStsMsg M0125(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs) {
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			// A verbatim literal with no placeholders. Its trailing space is kept in the message
			// text.
			string summaryOriginal = @"A project referencing a single application bootloader cannot contain both Bootloader and Bootloadable instance ";
			string summaryDefault = "\r\n      A project may contain a Bootloader and a Bootloadable Instance provided that the Bootloadable Instance does not reference a single application bootloader.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0125", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0125", summaryDefault);
			// An argument-less format.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0125", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice. The multi-application case is M0113.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0125", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Both Bootloadable and Bootloader in project, but loadable references a single app bootloader
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsg BootloadableAndSingleAppBootloader(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs)
		{
			// Alias for M0125.
			return M0125(set, projectID, agent, locs);
		}

		/// <summary>
		/// Priority 0 of MXS40 CM0P core is reserved for system call.
		/// </summary>
		/// <seealso cref="MxS40CM0pPriority0IsReservedForSysCall"/>
		public static NorleNo.Common.Base.CyStsMsg M0126(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs) {
			// Public, like its alias. It has no placeholders, and the summary and description
			// state the same rule.
			NorleNo.Common.Base.CyStsMsgMgr msgMgr = set.MsgMgr;
			string summaryOriginal = @"Priority 0 of CM0+ core is reserved for SystemCall.";
			string summaryDefault = "\r\n      Priority 0 of CM0+ core is reserved for SystemCall.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0126", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0126", summaryDefault);
			// An argument-less format, so braces must be escaped.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0126", (NorleNo.Common.Base.CyStsMsgFormat) 4, messageText);

			// Recorded as an Error notice.
			return msgMgr.ShowNotice(set, projectID, "pft", "M0126", messageText, desc, locs, agent, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Error);
		}

		/// <summary>
		/// Priority 0 of CM0+ core is reserved for SystemCall.
		/// </summary>
		public static NorleNo.Common.Base.CyStsMsg MxS40CM0pPriority0IsReservedForSysCall(NorleNo.Common.Base.CyStsMsgNoticeSet set, Nullable<Guid> projectID, object agent, System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyDocLoc> locs)
		{
			// Public alias for M0126.
			return M0126(set, projectID, agent, locs);
		}

		/// <summary>BLE configured for Deep Sleep with incorrect LFCLK source.</summary>
		/// <seealso cref="BLEDeepSleepRequiresPiloWco"/>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0127(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName) {
			// No placeholders. The two permitted clock sources are named in the constant text.
			string summaryOriginal = "When a BLE component is configured for DeepSleep, either the WCO or the PILO must be enabled and selected as the source of LFCLK.";
			string summaryDefault = "\r\n      In order to continue operating in DeepSleep, the BLE component requires that the LFCLK source be one of these two options.\r\n    ";
			string summary = msgMgr.GetLocalizedSummary("pft", "M0127", summaryOriginal);
			string desc = msgMgr.GetLocalizedDesc("pft", "M0127", summaryDefault);
			// An argument-less format.
			string messageText = string.Format(summary);
			NorleNo.Common.Base.CyDocLoc docLoc;
			string messageString = msgMgr.CyFormatMsg(out docLoc, "pft", "M0127", (NorleNo.Common.Base.CyStsMsgFormat) 3, messageText, msgAppName);

			// Typed Warning with OK only, so the condition is reported without being shown as an
			// error.
			return msgMgr.ShowMsg("pft", "M0127", messageString, messageText, desc, null, (NorleNo.Common.Base.CyStsMsgLevel) 0, (NorleNo.Common.Base.CyStsMsgType) NorleNo.Common.Base.CyStsMsgType.Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc, null, null, null, null, null);
		}

		/// <summary>
		/// BLE configured for Deep Sleep with incorrect LFCLK source.
		/// </summary>
		internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult BLEDeepSleepRequiresPiloWco(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
		{
			// Alias for M0127, the last pair in the class.
			return M0127(msgMgr, msgAppName);
		}
	}
}
