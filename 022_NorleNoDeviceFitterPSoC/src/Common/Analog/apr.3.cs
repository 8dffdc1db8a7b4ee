/*
 * Builds and shows the analog placer and router's messages, one static method per message code in
 * the M0044–M0063 range, all inside the partial class apr. Each code method runs the same
 * pipeline: it fetches localized summary and detail templates keyed by "apr" and its code, fills
 * only the summary with String.Format, passes that to CyFormatMsg, and hands everything to
 * ShowMsg, whose dialog result it returns. Every code method except M0063 has a descriptively
 * named wrapper that forwards its arguments unchanged. No state is shared between calls;
 * everything a message needs arrives through the msgMgr argument and the parameters.
 */
using System;
using NorleNo.Common.Base;
using StsMsgFormat = NorleNo.Common.Base.CyStsMsgFormat;
using System.Windows.Forms;
namespace NorleNo.Device.FitterPSoC.Common.Analog 
{
    static partial class apr
    {

// [M0044]
// The fitter uses the switches on routing pins of the device to maintain 
// the signal integrity of the routes. Please correct this problem by checking
// the option Reserve Pin Switches Option under the Analog Router option group
// in the Design Wide Resource editor.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0044(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string Pins)
{
   // The {0} placeholder receives Pins exactly as passed, so a caller reporting several pins must
   // join them into one string first; for Pins "P1[2]" the summary starts Pins "P1[2]" are not
   // used in your current design.
   string msgSummary = "Pins \"{0}\" are not used in your current design but their switches have to be used by the analog router to maintain the routing integrity of your design.";
   // The detail text is never run through String.Format, so any braces in it, or in its localized
   // replacement, would reach ShowMsg literally rather than acting as placeholders.
   string msgDetail = @"Due to hardware constraints, no routing result will be found without using the switches on the above pins. To respect your choice of disallowing  the use of switches on unused pins in the Design-Wide Resources System Editor, the analog router only uses the necessary switches on pins to make sure there is a routing result for your design. ";
   // The lookup is keyed by the module name "apr" plus the code, with the English text passed
   // alongside; whatever template comes back becomes the format string below, so it may use only
   // index {0}, since String.Format throws FormatException for an index beyond the arguments
   // supplied.
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0044", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0044", msgDetail);
   // Only the summary is formatted; String.Format renders a null Pins as an empty string, giving
   // Pins "" are not used rather than an exception.
   string resultSum = String.Format(sumTemplate, Pins); 

// msgLoc gets its value from CyFormatMsg through the out parameter and is then handed to ShowMsg,
// so the two calls below must stay in this order.
CyDocLoc msgLoc;
// CyFormatMsg receives the already formatted summary together with msgAppName and the Cdf_3 format
// selector; its string result becomes the main text for ShowMsg, while resultSum also travels
// separately as the summary.
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0044", StsMsgFormat.Cdf_3, resultSum, msgAppName);
// ShowMsg gets the same "apr" and "M0044" pair used for the lookups, the unformatted detail
// template, null in the slot after it, level Cml_0, type Cmt_2 and OK as result; its dialog result
// is returned unchanged. Cmt_2 is shared only with M0063 in this file.
return msgMgr.ShowMsg("apr", "M0044", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_2, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Named alias for M0044 that forwards all three arguments unchanged, so both entry points
        /// emit the same message code; if either parameter list changes, the other must change with
        /// it.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult DisallowedTrackJumpWarn(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string Pins)
        {
            return M0044(msgMgr, msgAppName, Pins);
        }

// [M0045]
// The VDAC that is connected to a CapSense buffer should not be connected
// to other VDACs.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0045(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string csabuf, int index, string vdac1, string vdac2)
{
   // Four placeholders filled in argument order: csabuf, index, vdac1, vdac2. With csabuf "CSB",
   // index 2, vdac1 "V1" and vdac2 "V2" the summary reads Unable to place component "CSB" in
   // location 2 due to conflicts with VDACs "V1" and "V2".
   string msgSummary = "Unable to place component \"{0}\" in location {1} due to conflicts with VDACs \"{2}\" and \"{3}\". More than one VDAC is attached to the CapSense Buffer.";
   string msgDetail = @"The design cannot be placed in the selected device. Since the design cannot be placed, the fitter operation must terminate.";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0045", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0045", msgDetail);
   // index is an int and, with no format provider given, is rendered using the current culture's
   // default integer formatting.
   string resultSum = String.Format(sumTemplate, csabuf, index, vdac1, vdac2); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0045", StsMsgFormat.Cdf_3, resultSum, msgAppName);
// Passes type Cmt_1, as do every code from M0046 through M0053.
return msgMgr.ShowMsg("apr", "M0045", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_1, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0045 with the same five arguments in the same order.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidCapSenseVDAC(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string csabuf, int index, string vdac1, string vdac2)
        {
            return M0045(msgMgr, msgAppName, csabuf, index, vdac1, vdac2);
        }

// [M0046]
// This error should not happen -- an internal error has occurred.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0046(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string source, string target)
{
   // source and target fill {0} and {1} without quotes, so they appear exactly as the caller wrote
   // them.
   string msgSummary = "There is no direct route (that is, single analog switch) between {0} and {1}.";
   // The verbatim literal begins with a line break and keeps the source indentation; because it is
   // not formatted or trimmed here, that whitespace goes to ShowMsg as written.
   string msgDetail = @"
      There is no direct route (that is, single analog switch)
      between the indicated source and destination. Please correct
      the specification or placement of the analog routing constraint.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0046", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0046", msgDetail);
   string resultSum = String.Format(sumTemplate, source, target); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0046", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0046", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_1, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0046; forwards source and target unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NoDirectRoute(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string source, string target)
        {
            return M0046(msgMgr, msgAppName, source, target);
        }

// [M0047]
// A single signal positioned more than once

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0047(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string netName, string newPlace, string oldPlace)
{
   // netName, newPlace and oldPlace map to {0}, {1} and {2}; for "n1", "A" and "B" the summary
   // reads Unable to place signal 'n1' at location 'A' because it is already at 'B'. Swapping the
   // two place arguments at a call site would invert the sentence without any error.
   string msgSummary = "Unable to place signal '{0}' at location '{1}' because it is already at '{2}'.";
   string msgDetail = @"
      Each net can have at most one routing constraint associated with it.
      Please remove or separate the constraints, perhaps by using a
      net-join component.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0047", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0047", msgDetail);
   string resultSum = String.Format(sumTemplate, netName, newPlace, oldPlace); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0047", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0047", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_1, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0047; keeps the net, new place, old place argument order.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NetAlreadyPlaced(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string netName, string newPlace, string oldPlace)
        {
            return M0047(msgMgr, msgAppName, netName, newPlace, oldPlace);
        }

// [M0048]
// A cell needs to be connected to something unless it is a global-int.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0048(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string cellName, string Place)
{
   // cellName fills {0}, the constraint, and Place fills {1}, the item it was meant for.
   string msgSummary = "The routing constraint '{0}' for '{1}' is not connected to anything.";
   string msgDetail = @"
      Each routing constraint must be attached to an analog signal.
      Please remove the routing constraint, or attach it to an analog signal.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0048", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0048", msgDetail);
   string resultSum = String.Format(sumTemplate, cellName, Place); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0048", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0048", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_1, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0048; forwards cellName and Place unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult LocationNotConnected(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string cellName, string Place)
        {
            return M0048(msgMgr, msgAppName, cellName, Place);
        }

// [M0049]
// This warning provides feedback for a specific design edit error found by
// the analog architecture netlisting process. Just like a schematic entry
// tool may catch edits like this as electrical-rules-check errors.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0049(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string signalName, string componentName, int connectionCount)
{
   // The method does not check connectionCount; it reports whatever it receives, so a count of 0
   // prints connected to 0 other terminals and even 1 would be printed against the exactly 1
   // requirement.
   string msgSummary = "The signal '{0}' on component '{1}' is connected to {2} other terminals; it must connect to exactly 1 other terminal.";
   string msgDetail = @"
      To ensure well defined behavior, certain components must connect
      to a single other terminal.  Please modify the design to satisfy
      this requirement.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0049", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0049", msgDetail);
   // connectionCount is the only int here and is formatted with the current culture's default
   // integer format.
   string resultSum = String.Format(sumTemplate, signalName, componentName, connectionCount); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0049", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0049", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_1, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0049 with identical arguments.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NotJustOneConnection(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string signalName, string componentName, int connectionCount)
        {
            return M0049(msgMgr, msgAppName, signalName, componentName, connectionCount);
        }

// [M0050]
// This warning provides feedback for a user placement policy rule being
// broken.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0050(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string signal, string requiresFixing, string needsToBeFixed)
{
   // signal fills {0}, requiresFixing fills {1} as the component carrying the signal, and
   // needsToBeFixed fills {2} as the component lacking a fixed location.
   string msgSummary = "The signal '{0}' on component '{1}' is connected to component '{2}' which is not at a fixed location.";
   string msgDetail = @"
      To ensure well defined behavior, certain components must connect
      to components at fixed locations.  Please modify the design to
      satisfy this requirement.  You can provide a fixed component
      placement by adding a ForceComponentFixed Directive in the
      Design Wide Resources.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0050", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0050", msgDetail);
   string resultSum = String.Format(sumTemplate, signal, requiresFixing, needsToBeFixed); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0050", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0050", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_1, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0050; the two component names must keep this order or the message names the
        /// wrong component as unfixed.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NotFixedUserPlacement(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string signal, string requiresFixing, string needsToBeFixed)
        {
            return M0050(msgMgr, msgAppName, signal, requiresFixing, needsToBeFixed);
        }

// [M0051]
// This warning provides feedback for a specific design edit error found by
// the analog architecture netlisting process. Just like a schematic entry
// tool may catch edits like this as electrical-rules-check errors.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0051(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string muxName, string armName, string armNodes)
{
   // Placeholders appear out of order in the sentence: {1} armName comes first, then {0} muxName,
   // then {2} armNodes. For "M", "a" and "x, y" it reads The switchable analog mux signal 'a' on
   // constrained analog mux component 'M' connects to 'x, y'.
   string msgSummary = "The switchable analog mux signal '{1}' on constrained analog mux component '{0}' connects to '{2}', not a single well defined location.";
   string msgDetail = @"
      To ensure that the constrained analog mux internal route is direct and
      via a single switch to each switchable analog mux signal, each
      switchable signal of a constrained analog mux must be a single well
      defined location. In this case, it must be a single analog terminal
      connection.
      Please modify the design to satisfy this requirement.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0051", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0051", msgDetail);
   // The argument order in this call fixes what each index means; a localized template may reorder
   // the placeholders freely as long as it uses only 0 to 2.
   string resultSum = String.Format(sumTemplate, muxName, armName, armNodes); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0051", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0051", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_1, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0051; armNodes is passed through as one already joined string.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PlacedMuxArmNotSoleNode(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string muxName, string armName, string armNodes)
        {
            return M0051(msgMgr, msgAppName, muxName, armName, armNodes);
        }

// [M0052]
// This warning provides feedback for a specific design edit error found by
// the analog architecture netlisting process. Just like a schematic entry
// tool may catch edits like this as electrical-rules-check errors.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0052(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string muxName, string commonName, string commonNodes)
{
   // Same reordering as M0051: {1} is commonName, {0} muxName and {2} commonNodes, so the common
   // signal is named before the mux.
   string msgSummary = "The analog mux common signal '{1}' on constrained analog mux component '{0}' connects to '{2}', not a single well defined location.";
   string msgDetail = @"
      To ensure that the constrained analog mux internal route is direct and
      independent to each connection of the analog mux common signal,
      the common signal of a constrained analog mux
      must be a single well defined location. It must be either a single analog
      terminal connection, or a single global analog routing resource.
      Please modify the design to satisfy this requirement.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0052", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0052", msgDetail);
   string resultSum = String.Format(sumTemplate, muxName, commonName, commonNodes); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0052", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0052", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_1, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0052 with the same three arguments.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PlacedMuxMouthNotSoleNode(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string muxName, string commonName, string commonNodes)
        {
            return M0052(msgMgr, msgAppName, muxName, commonName, commonNodes);
        }

// [M0053]
// This warning provides feedback for a specific design edit error found by
// the analog architecture netlisting process. Just like a schematic entry
// tool may catch edits like this as electrical-rules-check errors.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0053(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string netJoinName, string signalName)
{
   // {1} signalName is printed before {0} netJoinName, so the signal leads the sentence even
   // though it is the second argument.
   string msgSummary = "The signal '{1}' attached to the component '{0}' is not connected to any primary analog resource.";
   string msgDetail = @"
      A net-tie (or net-join) is used to connect two well defined 
      signals.  The signal mentioned is not well defined, because it
      does not connect to a primary routing resource.  A primary 
      routing resource is a connection on an analog block or a 
      location.
      Remove the net-join if it is not needed; otherwise, connect it
      to a well defined signal.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0053", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0053", msgDetail);
   string resultSum = String.Format(sumTemplate, netJoinName, signalName); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0053", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0053", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_1, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0053; forwards the net-join name and signal name unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NetJoinNoNodes(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string netJoinName, string signalName)
        {
            return M0053(msgMgr, msgAppName, netJoinName, signalName);
        }

// [M0054]
// This message provides some feedback.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0054(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string signalName, string placeName)
{
   // Both placeholders are unquoted here, unlike most summaries in this file, so names containing
   // spaces run into the surrounding text.
   string msgSummary = "The signal {0} is constrained to occupy {1}.";
   string msgDetail = @"
      The specified signal has been constrained to occupy the specified
      global routing resource.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0054", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0054", msgDetail);
   string resultSum = String.Format(sumTemplate, signalName, placeName); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0054", StsMsgFormat.Cdf_3, resultSum, msgAppName);
// Type Cmt_4 is used by M0054 through M0057, M0059, M0060 and M0062, setting these codes apart
// from the Cmt_1 group above.
return msgMgr.ShowMsg("apr", "M0054", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_4, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0054; forwards signal and place names.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PlacedForNet(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string signalName, string placeName)
        {
            return M0054(msgMgr, msgAppName, signalName, placeName);
        }

// [M0055]
// This message provides some feedback.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0055(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string signalName, string placeName, string placedMuxes)
{
   // Three unquoted placeholders in argument order: signalName, placeName, then placedMuxes as one
   // caller-built string.
   string msgSummary = "The signal {0} is constrained to switch via {1} in {2}.";
   string msgDetail = @"
      The specified signal has been constrained to use the specified global
      routing resource when switched through the associated analog mux.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0055", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0055", msgDetail);
   string resultSum = String.Format(sumTemplate, signalName, placeName, placedMuxes); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0055", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0055", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_4, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0055 with identical arguments.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PlacedForMux(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string signalName, string placeName, string placedMuxes)
        {
            return M0055(msgMgr, msgAppName, signalName, placeName, placedMuxes);
        }

// [M0056]
// This message provides some feedback.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0056(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string cellName, string placeName)
{
   // {1} placeName is printed before {0} cellName, so the location leads the sentence.
   string msgSummary = "The location '{1}' has been reserved by component '{0}'.";
   string msgDetail = @"
      The specified global routing resource has been reserved as
      requested by the specified component, and the global routing
      resource will not be used in any automatic routing.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0056", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0056", msgDetail);
   string resultSum = String.Format(sumTemplate, cellName, placeName); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0056", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0056", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_4, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0056; forwards cellName and placeName.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PlaceReserved(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string cellName, string placeName)
        {
            return M0056(msgMgr, msgAppName, cellName, placeName);
        }

// [M0057]
// This message provides some feedback.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0057(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string cellName, string sig1Name, string sig2Name, string ultraName)
{
   // Four placeholders: cellName as the joining component, sig1Name and sig2Name as the joined
   // signals, and ultraName in {3} as the resulting net.
   string msgSummary = "The component '{0}' joins signals '{1}' and '{2}' into net '{3}'.";
   string msgDetail = @"
      The specified component joins the specified signals, both of
      which are treated as part of the same specified net.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0057", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0057", msgDetail);
   string resultSum = String.Format(sumTemplate, cellName, sig1Name, sig2Name, ultraName); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0057", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0057", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_4, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0057 with all four names in the same order.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NetsJoined(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string cellName, string sig1Name, string sig2Name, string ultraName)
        {
            return M0057(msgMgr, msgAppName, cellName, sig1Name, sig2Name, ultraName);
        }

// [M0058]
// This message reports progress -- used by the GUI

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0058(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , int progress)
{
   // progress is printed as given, with no clamping; 40 yields The analog placement iterative
   // improvement is 40% done., and values below 0 or above 100 would be printed unchanged.
   string msgSummary = "The analog placement iterative improvement is {0}% done.";
   string msgDetail = @"
      The analog placement iterative improvement phase is making
      progress, and has reached the indicated percentage.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0058", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0058", msgDetail);
   string resultSum = String.Format(sumTemplate, progress); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0058", StsMsgFormat.Cdf_3, resultSum, msgAppName);
// Cmt_16 is used only by this code in the file.
return msgMgr.ShowMsg("apr", "M0058", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_16, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0058; forwards the progress value unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PlacerProgress(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , int progress)
        {
            return M0058(msgMgr, msgAppName, progress);
        }

// [M0059]
// This is just for information.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0059(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string signalName)
{
   // Single quoted placeholder holding the signal name.
   string msgSummary = "The signal '{0}' is constrained to use 'stay awake' analog routing.";
   string msgDetail = @"
      The specified signal has been constrained to use 'stay awake'
      analog routing. This routing avoids those routing resources
      that become disconnected or no longer in service when the chip
      goes to sleep or hibernate.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0059", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0059", msgDetail);
   string resultSum = String.Format(sumTemplate, signalName); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0059", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0059", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_4, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0059.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult StayAwakeNet(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string signalName)
        {
            return M0059(msgMgr, msgAppName, signalName);
        }

// [M0060]
// This warning indicates that a comparator has been auto-enabled by the
// analog group in order to satisfy an auto-enabled vref component.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0060(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string compName)
{
   // compName fills the only placeholder, quoted.
   string msgSummary = "Comparator '{0}' is powered up by analog subsystem to support an auto-enabled vref.";
   string msgDetail = @"
      Certain auto-enable vrefs require a powered-up comparator to ensure they are enabled while the device is active.
      feature.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0060", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0060", msgDetail);
   string resultSum = String.Format(sumTemplate, compName); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0060", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0060", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_4, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0060; forwards the comparator name.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ComparatorOccupiedForVref(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string compName)
        {
            return M0060(msgMgr, msgAppName, compName);
        }

// [M0062]
// This warning tells the user the design could not be fully routed,
// and suggests by why.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0062(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string UserFriendlyInstanceId, string troublePortsName, string AnalogBlkName)
{
   // {1} follows the word connection with no space, so troublePortsName must supply the text that
   // completes that word and clause; {0} names the item that could not be routed and {2}
   // AnalogBlkName ends the sentence.
   string msgSummary = "The {0} could not be routed safely in pre-production silicon. The problem connection{1} of {2}.";
   // Inside this verbatim literal each doubled quote produces a single quote mark, so the option
   // name appears in quotes in the shown detail.
   string msgDetail = @"Under certain power management conditions, this block disconnects
      or disrupts some of its connections such that routed signals may
      become corrupted. This design could fail if the component is
      stopped (or not started) or the device is put into a low power
      mode.

      It is possible that the offending block is actually not part of
      your design but is being used merely for routing. Check the ""Force
      Reliable Analog Routes (on early silicon)"" box in the System DWR
      and rebuild if that is the case. Note that the design may no
      longer be routable if you restrict the use of these blocks for
      routing.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0062", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0062", msgDetail);
   // Three arguments map to {0}, {1} and {2} in order; a localized template that drops {1} would
   // also drop the text the caller built for the connection clause.
   string resultSum = String.Format(sumTemplate, UserFriendlyInstanceId, troublePortsName, AnalogBlkName); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0062", StsMsgFormat.Cdf_3, resultSum, msgAppName);
return msgMgr.ShowMsg("apr", "M0062", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_4, CyStsMsgResult.OK , msgLoc);
}
        /// <summary>
        /// Alias for M0062 with the same three arguments.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NoteUnreliableAnalogRoute(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string UserFriendlyInstanceId, string troublePortsName, string AnalogBlkName)
        {
            return M0062(msgMgr, msgAppName, UserFriendlyInstanceId, troublePortsName, AnalogBlkName);
        }

// [M0063]
// This warning is shown when any element of internal/undocumented
// options for analog are used in the project. This warning is given
// to make sure users are aware that these features are not meant to be
// checked in.

internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0063(NorleNo.Common.Base.CyStsMsgMgr msgMgr , string msgAppName , string name, string value)
{
   // The summary is a multi-line verbatim banner starting with a line break; {0}{1} joins name and
   // value with no separator, so name "opt" and value "=1" print as 'opt=1'.
   string msgSummary = @"
    ===============================================================================
    == WARNING == WARNING == WARNING == WARNING == WARNING == WARNING == WARNING ==
    ===============================================================================
       You have used the restricted *INTERNAL*USE*ONLY* option '{0}{1}'.
       You have used a restricted internal-use-only option; this warning
       is to remind you that this option is for internal use only, and
       should never make it into testcases or be released into the wild.
    ===============================================================================
    == WARNING == WARNING == WARNING == WARNING == WARNING == WARNING == WARNING ==
    ===============================================================================
    ";
   string msgDetail = @"
       You have used a restricted internal-use-only option; this warning
       is to remind you that this option is for internal use only, and
       should never make it into testcases or be released into the wild.
    ";
   string sumTemplate = msgMgr.GetLocalizedSummary("apr", "M0063", msgSummary);
   string detTemplate = msgMgr.GetLocalizedDesc("apr", "M0063", msgDetail);
   // A null value prints as nothing, leaving only the name inside the quotes.
   string resultSum = String.Format(sumTemplate, name, value); 

CyDocLoc msgLoc;
string msg = msgMgr.CyFormatMsg(out msgLoc, "apr", "M0063", StsMsgFormat.Cdf_3, resultSum, msgAppName);
// Passes Cmt_2 like M0044; this code has no named alias, so callers call M0063 directly.
return msgMgr.ShowMsg("apr", "M0063", msg, resultSum, detTemplate, null , CyStsMsgLevel.Cml_0, CyStsMsgType.Cmt_2, CyStsMsgResult.OK , msgLoc);
}
    }
} //NorleNo.Device.FitterPSoC.Common.Analog 
