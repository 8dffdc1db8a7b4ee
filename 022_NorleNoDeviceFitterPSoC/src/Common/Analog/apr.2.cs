/*
 * Reports fitter placement and routing problems for analog blocks, CapSense buffers, analog muxes
 * and IO ports, each as a coded message under the "apr" category. Each coded method holds a
 * built-in summary format and an explanation. It asks the message manager for localized versions
 * of both, fills the summary with the caller's arguments, formats the full build message (which
 * also yields a document location), and passes everything to ShowMsg. Each descriptively named
 * method forwards its arguments unchanged to one coded method, so callers can use either name. No
 * state is kept between calls: all context comes from the msgMgr and msgAppName passed in.
 */
using System;
using System.Xml.Serialization;


using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    #region Messages
    internal static partial class apr
    {
        /// <summary>
        /// Forwards to M0022 with the same arguments in the same order, including fixedcomps, and
        /// returns whatever that method returns.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InvalidCsAbufLocation(CyStsMsgMgr msgMgr, string msgAppName, string name, string fixedcomps)
        {
            return apr.M0022(msgMgr, msgAppName, name, fixedcomps);
        }
        /// <summary>
        /// Reports that a CapSense buffer could not be placed; name fills the single {0}
        /// placeholder. The steps here are the template that every coded method below repeats.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0023(CyStsMsgMgr msgMgr, string msgAppName, string name)
        {
            string SummaryFmt_local = @"The CapSense buffer ""{0}"" could not be placed.";
            string Expl_local = @"Components connected to the CapSense buffer must be placed on the same side as the CapSense buffer. Ensure that locations for these components are available.";
            // Localized lookups are keyed by the category "apr" and the code "M0023", with the
            // built-in text passed along. CyFormatMsg and ShowMsg reuse the same key pair, so all
            // four calls refer to one message.
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0023", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0023", Expl_local);
            // For example, name "CSB_1" gives: The CapSense buffer "CSB_1" could not be placed. If
            // a localized format used a placeholder index above {0}, String.Format would throw a
            // FormatException, so translations must keep the placeholder count.
            string Summary = String.Format(SummaryFmt, name);
            CyDocLoc _docLoc;
            // CyFormatMsg builds the BUILD-format text from the already-filled summary and the
            // application name, and assigns _docLoc through its out parameter. That is why _docLoc
            // is declared uninitialized just above and must be set here before ShowMsg uses it.
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0023", CyStsMsgFormat.BUILD, Summary, msgAppName);
            // Shown at INFORMATION level as a BUILD_WARNING with an OK result. The formatted msg,
            // the plain summary and the explanation are passed separately; the argument after Expl
            // and the five trailing arguments are all null.
            return msgMgr.ShowMsg("apr", "M0023", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0023; it adds nothing, so changing the text or severity belongs in M0023.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult UnableToPlaceCsAbuf(CyStsMsgMgr msgMgr, string msgAppName, string name)
        {
            return apr.M0023(msgMgr, msgAppName, name);
        }
        /// <summary>
        /// Reports that an analog mux's common connection reaches no other terminal; name is the
        /// mux and fills {0}.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0024(CyStsMsgMgr msgMgr, string msgAppName, string name)
        {
            string SummaryFmt_local = @"The common connection of Analog Mux ""{0}"" is not connected to anything else.";
            // A verbatim string keeps its line breaks and leading spaces, so this built-in
            // explanation starts with a newline and carries the indentation shown. The same holds
            // for every multi-line explanation below.
            string Expl_local = @"
      An analog mux has one common terminal, and many independent terminal connections.
      The signal attached to the common terminal (the fixed signal to
      which the one-of-many signals can independently connect) must
      include a terminal on another component.  To fix this problem,
      connect a signal that has at least one other terminal to the
      common terminal of the analog mux.
    ";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0024", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0024", Expl_local);
            // With name "AMux_1" the summary reads: The common connection of Analog Mux "AMux_1"
            // is not connected to anything else.
            string Summary = String.Format(SummaryFmt, name);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0024", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0024", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0024 with the same single name argument.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult MuxHasNoMouth(CyStsMsgMgr msgMgr, string msgAppName, string name)
        {
            return apr.M0024(msgMgr, msgAppName, name);
        }
        /// <summary>
        /// Reports a clash over a global routing resource: location is the contested resource, the
        /// new usage and owner are the rejected request, and the old usage and owner are what
        /// already holds it.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0025(CyStsMsgMgr msgMgr, string msgAppName, string location, string newUsage, string newOwner, string oldUsage, string oldOwner)
        {
            // Unlike most formats here, the location and owners are wrapped in single quotes
            // rather than doubled double quotes.
            string SummaryFmt_local = @"Cannot allocate '{0}' for {1} '{2}'; that location is already used by {3} '{4}'";
            string Expl_local = @"
      There is a conflict in the usage of global routing resources.
      Each global routing resource can be used for only a single purpose.
      Remove the conflicting requests.
    ";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0025", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0025", Expl_local);
            // Five arguments map to {0} to {4} in order. For example, location "L", newUsage
            // "input", newOwner "A", oldUsage "output" and oldOwner "B" give: Cannot allocate 'L'
            // for input 'A'; that location is already used by output 'B'.
            string Summary = String.Format(SummaryFmt, location, newUsage, newOwner, oldUsage, oldOwner);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0025", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0025", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0025; the five detail arguments must keep the same order, because M0025 maps
        /// them by position.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult PlacementConflict(CyStsMsgMgr msgMgr, string msgAppName, string location, string newUsage, string newOwner, string oldUsage, string oldOwner)
        {
            return apr.M0025(msgMgr, msgAppName, location, newUsage, newOwner, oldUsage, oldOwner);
        }
        /// <summary>
        /// Reports a routing location for a signal that failed to parse; reason is text supplied by
        /// the caller and is inserted just before the closing period.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0026(CyStsMsgMgr msgMgr, string msgAppName, string location, string signal, string reason)
        {
            string SummaryFmt_local = @"The routing location ""{0}"" for signal ""{1}"" is invalid: {2}.";
            string Expl_local = @"The format of the location is incorrect.";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0026", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0026", Expl_local);
            // For example, location "X", signal "s" and reason "bad index" give: The routing
            // location "X" for signal "s" is invalid: bad index.
            string Summary = String.Format(SummaryFmt, location, signal, reason);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0026", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0026", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0026.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult SignalLocInvalid(CyStsMsgMgr msgMgr, string msgAppName, string location, string signal, string reason)
        {
            return apr.M0026(msgMgr, msgAppName, location, signal, reason);
        }
        /// <summary>
        /// Reports a net that is the common connection of one analog mux and is also attached to a
        /// second mux.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0027(CyStsMsgMgr msgMgr, string msgAppName, string mux1Name, string mux2Name, string netName)
        {
            // The format names the net first, through {2}, even though netName is the third
            // argument; the two mux names follow as {0} and {1}.
            string SummaryFmt_local = @"Net ""{2}"" is connected to analog mux ""{0}"" and analog mux ""{1}"", but it may connect to only one analog mux when it is an analog mux common connection.";
            string Expl_local = @"
      An analog mux common connection may not be connected to another
      analog mux.  We expect to remove this limitation in a future
      release.  To work around this limitation, try cloning or
      buffering the common signal.
    ";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0027", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0027", Expl_local);
            // The arguments are passed as mux1Name, mux2Name, netName, so {0}, {1} and {2} resolve
            // by index, not by where they appear in the sentence. A translated format may reorder
            // them the same way.
            string Summary = String.Format(SummaryFmt, mux1Name, mux2Name, netName);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0027", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0027", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0027.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult MuxIsInterconnected(CyStsMsgMgr msgMgr, string msgAppName, string mux1Name, string mux2Name, string netName)
        {
            return apr.M0027(msgMgr, msgAppName, mux1Name, mux2Name, netName);
        }
        /// <summary>
        /// Reports that two IOs cannot share a physical port; io1 fills {0} and io2 fills {1}.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0028(CyStsMsgMgr msgMgr, string msgAppName, string io1, string io2)
        {
            string SummaryFmt_local = @"""{0}"" cannot be placed with ""{1}"" because they are incompatible.";
            string Expl_local = @"IO ports may only be placed in the same physical port if they have the same power-on reset state and Vtrip setting. SIO ports within a physical pair must have the same configuration and direction.";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0028", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0028", Expl_local);
            // For example, io1 "A" and io2 "B" give: "A" cannot be placed with "B" because they
            // are incompatible.
            string Summary = String.Format(SummaryFmt, io1, io2);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0028", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0028", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0028.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult IOConflict(CyStsMsgMgr msgMgr, string msgAppName, string io1, string io2)
        {
            return apr.M0028(msgMgr, msgAppName, io1, io2);
        }
        /// <summary>
        /// Reports a component that cannot sit at a location because no route reaches the named
        /// CapSense buffer.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0029(CyStsMsgMgr msgMgr, string msgAppName, string comp, string location, string csabuf)
        {
            string SummaryFmt_local = @"Cannot place ""{0}"" at ""{1}"" because there is no route to ""{2}"".";
            string Expl_local = @"The components connected to the CapSense buffer have limited placement options due to routing limitations.";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0029", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0029", Expl_local);
            // comp, location and csabuf fill {0}, {1} and {2} in that order, so the buffer name
            // comes last in the sentence.
            string Summary = String.Format(SummaryFmt, comp, location, csabuf);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0029", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0029", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0029.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult BadCapsensePlacement(CyStsMsgMgr msgMgr, string msgAppName, string comp, string location, string csabuf)
        {
            return apr.M0029(msgMgr, msgAppName, comp, location, csabuf);
        }
        /// <summary>
        /// Reports a component that cannot be placed at a location because that location lacks the
        /// Vref it needs; comp fills {0} and location fills {1}.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0030(CyStsMsgMgr msgMgr, string msgAppName, string comp, string location)
        {
            string SummaryFmt_local = @"Cannot place ""{0}"" at ""{1}"" because the required Vref is not available.";
            string Expl_local = @"The location does not have access to the required Vref.";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0030", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0030", Expl_local);
            string Summary = String.Format(SummaryFmt, comp, location);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0030", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0030", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0030.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult VrefUnavailable(CyStsMsgMgr msgMgr, string msgAppName, string comp, string location)
        {
            return apr.M0030(msgMgr, msgAppName, comp, location);
        }
        /// <summary>
        /// Reports a net that touches an analog mux but no other component; netName fills {0}.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0032(CyStsMsgMgr msgMgr, string msgAppName, string netName)
        {
            string SummaryFmt_local = @"Net ""{0}"" is connected to an analog mux but is not connected to another component.";
            string Expl_local = @"A signal connected to an analog mux terminal must also have a connection to another component to establish the signal's location.";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0032", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0032", Expl_local);
            string Summary = String.Format(SummaryFmt, netName);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0032", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0032", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0032.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult MuxNoConcrete(CyStsMsgMgr msgMgr, string msgAppName, string netName)
        {
            return apr.M0032(msgMgr, msgAppName, netName);
        }
        /// <summary>
        /// Reports an argument whose value failed to parse or had the wrong type. The name, the
        /// value and a caller-supplied detail fill {0}, {1} and {2}.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0033(CyStsMsgMgr msgMgr, string msgAppName, string name, string value, string detail)
        {
            string SummaryFmt_local = @"Argument ""{0}"" has an invalid value: ""{1}"" ({2}).";
            string Expl_local = @"The argument value contains a syntax error or is not the correct type.";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0033", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0033", Expl_local);
            // The detail is shown in parentheses after the quoted value. For example, name "n",
            // value "x" and detail "not a number" give: Argument "n" has an invalid value: "x"
            // (not a number).
            string Summary = String.Format(SummaryFmt, name, value, detail);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0033", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0033", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0033.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InvalidVeraArg(CyStsMsgMgr msgMgr, string msgAppName, string name, string value, string detail)
        {
            return apr.M0033(msgMgr, msgAppName, name, value, detail);
        }
        /// <summary>
        /// Reports an IO that cannot go into a pin because the pin's supply voltage is too low for
        /// what the IO requests. The port and io numbers are ints rather than strings.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0034(CyStsMsgMgr msgMgr, string msgAppName, string componentName, int port, int io)
        {
            // Although its explanation says the fitter will now quit, this method only builds and
            // shows the message and returns the result; it stops nothing itself. The same holds
            // for M0036 to M0039.
            string SummaryFmt_local = @"IO ""{0}"" cannot be placed into ""P{1}[{2}]"" because the supply voltage of the pin is not high enough to support what has been requested by the IO.";
            string Expl_local = @"
      The specified pin does not support the requested supply voltage. 
      The fitter will now quit.
    ";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0034", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0034", Expl_local);
            // The two ints are rendered inside "P{1}[{2}]". For example, componentName "Pin_1",
            // port 2 and io 7 give: IO "Pin_1" cannot be placed into "P2[7]" because the supply
            // voltage of the pin is not high enough to support what has been requested by the IO.
            string Summary = String.Format(SummaryFmt, componentName, port, io);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0034", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0034", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0034; port and io stay ints all the way into String.Format.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult IoSupplyMisMatch(CyStsMsgMgr msgMgr, string msgAppName, string componentName, int port, int io)
        {
            return apr.M0034(msgMgr, msgAppName, componentName, port, io);
        }
        /// <summary>
        /// Reports a placement directive whose location type does not fit the component, and shows
        /// the expected form.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0035(CyStsMsgMgr msgMgr, string msgAppName, string location, string component, string expected)
        {
            // The sentence uses {1} (component) before {0} (location), and {2} holds the expected
            // directive form.
            string SummaryFmt_local = @"Invalid location specified for ""{1}"": ""{0}"". The placement directive should be of the form ""{2}"".";
            string Expl_local = @"The placement directive specified a location of a type that does not match the component. Ensure that all the locked pins and placement directives are correct.";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0035", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0035", Expl_local);
            // Arguments are passed in the order location, component, expected. With location "L",
            // component "C" and expected "F" the summary reads: Invalid location specified for
            // "C": "L". The placement directive should be of the form "F".
            string Summary = String.Format(SummaryFmt, location, component, expected);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0035", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0035", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0035; callers pass location first, even though the message shows the
        /// component first.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult BadLocationType(CyStsMsgMgr msgMgr, string msgAppName, string location, string component, string expected)
        {
            return apr.M0035(msgMgr, msgAppName, location, component, expected);
        }
        /// <summary>
        /// Same shape as M0034, but the reason is a VTrip value that differs from the other IOs
        /// already in that port. componentName, port and io fill {0}, "P{1}" and "[{2}]".
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0036(CyStsMsgMgr msgMgr, string msgAppName, string componentName, int port, int io)
        {
            string SummaryFmt_local = @"IO ""{0}"" cannot be placed into ""P{1}[{2}]"" because the VTrip value does not match that of other IOs in the port.  Pick a different place for this IO.";
            string Expl_local = @"
      The specified IO's VTrip value does not match that of the other IOs in this port.
      The fitter will now quit.
    ";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0036", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0036", Expl_local);
            string Summary = String.Format(SummaryFmt, componentName, port, io);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0036", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0036", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0036.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult IoVTripMisMatch(CyStsMsgMgr msgMgr, string msgAppName, string componentName, int port, int io)
        {
            return apr.M0036(msgMgr, msgAppName, componentName, port, io);
        }
        /// <summary>
        /// Same shape as M0034, but the reason is a power-on reset value that differs from the
        /// other IOs in the port.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0037(CyStsMsgMgr msgMgr, string msgAppName, string componentName, int port, int io)
        {
            string SummaryFmt_local = @"IO ""{0}"" cannot be placed into ""P{1}[{2}]"" because the power on reset value does not match that of other IOs in the port.  Pick a different place for this IO.";
            string Expl_local = @"
      The specified IO's power on reset value does not match that of the other IOs in this port.
      The fitter will now quit.
    ";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0037", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0037", Expl_local);
            string Summary = String.Format(SummaryFmt, componentName, port, io);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0037", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0037", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0037.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult IoPorMisMatch(CyStsMsgMgr msgMgr, string msgAppName, string componentName, int port, int io)
        {
            return apr.M0037(msgMgr, msgAppName, componentName, port, io);
        }
        /// <summary>
        /// Same shape as M0034, but the reason is an interrupt that conflicts with one already
        /// present in the port.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0038(CyStsMsgMgr msgMgr, string msgAppName, string componentName, int port, int io)
        {
            string SummaryFmt_local = @"IO ""{0}"" cannot be placed into ""P{1}[{2}]"" because it has an interrupt that conflicts with another interrupt already in this port. Pick a different place for this IO.";
            string Expl_local = @"
      The specified IO has an interrupt.  The port already contains an IO with an interrupt.
      The fitter will now quit.
    ";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0038", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0038", Expl_local);
            string Summary = String.Format(SummaryFmt, componentName, port, io);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0038", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0038", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0038.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult IoIrqMisMatch(CyStsMsgMgr msgMgr, string msgAppName, string componentName, int port, int io)
        {
            return apr.M0038(msgMgr, msgAppName, componentName, port, io);
        }
        /// <summary>
        /// Same shape as M0034, but the reason is that the IO's output enable would need more
        /// output enable signals than the port provides.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0039(CyStsMsgMgr msgMgr, string msgAppName, string componentName, int port, int io)
        {
            string SummaryFmt_local = @"IO ""{0}"" cannot be placed into ""P{1}[{2}]"" because it would require more output enable signals than the port has.  Pick a different place for this IO.";
            string Expl_local = @"
      The specified IO's output enable would require more output enable signals to this port than it can handle.
      The fitter will now quit.
    ";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0039", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0039", Expl_local);
            string Summary = String.Format(SummaryFmt, componentName, port, io);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0039", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0039", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0039.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult IoOeMisMatch(CyStsMsgMgr msgMgr, string msgAppName, string componentName, int port, int io)
        {
            return apr.M0039(msgMgr, msgAppName, componentName, port, io);
        }
        /// <summary>
        /// Reports a SAR component left unplaced because no SAR block remains; sar is the component
        /// name and fills {0}.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0040(CyStsMsgMgr msgMgr, string msgAppName, string sar)
        {
            string SummaryFmt_local = @"Component SAR ({0}) could not be placed because no more SAR blocks are available.";
            string Expl_local = @"Both SAR fixed-function blocks are taken.";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0040", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0040", Expl_local);
            string Summary = String.Format(SummaryFmt, sar);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0040", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0040", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0040.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult UnableToPlaceSar(CyStsMsgMgr msgMgr, string msgAppName, string sar)
        {
            return apr.M0040(msgMgr, msgAppName, sar);
        }
        /// <summary>
        /// Reports that no DSM block is left. Both the summary and the explanation are fixed text,
        /// so the method takes no detail arguments.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0041(CyStsMsgMgr msgMgr, string msgAppName)
        {
            string SummaryFmt_local = @"Component DSM could not be placed because no more DSM blocks are available.";
            string Expl_local = @"Either all the DSM fixed-function blocks are taken or the fixed external vref pins are taken.";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0041", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0041", Expl_local);
            // String.Format gets no arguments here, so it still parses braces in the format. A
            // localized summary that contained a placeholder such as {0} would throw a
            // FormatException.
            string Summary = String.Format(SummaryFmt);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0041", CyStsMsgFormat.BUILD, Summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0041", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0041.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult UnableToPlaceDsm(CyStsMsgMgr msgMgr, string msgAppName)
        {
            return apr.M0041(msgMgr, msgAppName);
        }
        /// <summary>
        /// Warns that unused bonded pins were connected internally to complete routing; Pins is one
        /// caller-built string that fills {0}.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0042(CyStsMsgMgr msgMgr, string msgAppName, string Pins)
        {
            string SummaryFmt_local = @"Bonded pin(s) ""{0}"" are not used in your current design but have been connected in order to route the design.";
            string Expl_local = @"
      The analog router has used some internal connections on unused
      bonded pins in the current design. Therefore, these apparently
      unused bonded pins are actually connected inside the chip. If
      these pins are also driven or loaded outside the chip, the
      routed signals will be corrupted. If use of these unused bonded
      pins is not your intended choice, use the Design-Wide Resources
      System Editor ""UnusedBondedIO"" option under ""Configuration"" to
      disallow the use of all bonded unused pins. Be aware that setting
      UnusedBondedIO to ""Disallowed"" will also reduce routing
      flexibility.
    ";
            // The long verbatim explanation contains doubled double quotes; inside an @-string
            // these become single double-quote characters in the text shown.
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0042", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0042", Expl_local);
            string Summary = String.Format(SummaryFmt, Pins);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0042", CyStsMsgFormat.BUILD, Summary, msgAppName);
            // This is the only message here sent as BUILD_WARNING_BOLD; the level is still
            // INFORMATION and the result is still OK.
            return msgMgr.ShowMsg("apr", "M0042", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_WARNING_BOLD, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0042.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult UnusedIOsForTrackJumpWarn(CyStsMsgMgr msgMgr, string msgAppName, string Pins)
        {
            return apr.M0042(msgMgr, msgAppName, Pins);
        }
        /// <summary>
        /// Reports unused pins whose switches the analog router used to improve routing; Pins fills
        /// {0}, as in M0042.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0043(CyStsMsgMgr msgMgr, string msgAppName, string Pins)
        {
            string SummaryFmt_local = @"Pins ""{0}"" are not used in your current design but their switches are used by the analog router to achieve a better routing result.";
            string Expl_local = @"Some analog switches connected to pins have been used to improve analog routing results.  If you change the design to use these pins at a later time it may reduce the quality of the analog routing results.";
            string SummaryFmt = msgMgr.GetLocalizedSummary("apr", "M0043", SummaryFmt_local);
            string Expl = msgMgr.GetLocalizedDesc("apr", "M0043", Expl_local);
            string Summary = String.Format(SummaryFmt, Pins);
            CyDocLoc _docLoc;
            string msg = msgMgr.CyFormatMsg(out _docLoc, "apr", "M0043", CyStsMsgFormat.BUILD, Summary, msgAppName);
            // This is the only message here sent as BUILD_INFORMATION rather than a warning type,
            // so it presents as plain information, not a warning.
            return msgMgr.ShowMsg("apr", "M0043", msg, Summary, Expl, null, CyStsMsgLevel.INFORMATION, CyStsMsgType.BUILD_INFORMATION, CyStsMsgResult.OK, _docLoc, null, null, null, null, null);
        }
        /// <summary>
        /// Alias for M0043.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult UnusedIOsForTrackJumpInfo(CyStsMsgMgr msgMgr, string msgAppName, string Pins)
        {
            return apr.M0043(msgMgr, msgAppName, Pins);
        }
    }
    #endregion
}
