/*
 * Builds and shows analog placement-and-route diagnostics: each numbered method turns a few design
 * names into one localized message and passes it to the message manager, which returns a dialog
 * result. Every numbered method follows the same fixed order. First it fetches a localized summary
 * and description for the "apr" category and its own message id, supplying built-in English text
 * with the request. Then it fills the summary with string.Format and asks CyFormatMsg for a
 * file/line rendering plus a document location. Finally it hands all of this to ShowMsg. The
 * descriptively named methods only forward their arguments to a numbered method and return its
 * result unchanged.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    internal static partial class apr
    {
        #region Helpers
        /// <summary>
        /// Forwards its four arguments unchanged to M0082, which builds the message, and returns
        /// whatever dialog result that call produces.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult LockedRouteNeedsExtension(CyStsMsgMgr msgMgr, string msgAppName, string lockedItem, string missingItem)
        {
            return M0082(msgMgr, msgAppName, lockedItem, missingItem);
        }

        /// <summary>
        /// Reports a mux constraint placed on a signal that is not on a switchable analog mux
        /// connection, at Error level and Error type; the constraint name fills {0} and the net
        /// fills {1}.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0083(CyStsMsgMgr msgMgr, string msgAppName, string constraint, string net)
        {
            // The built-in summary text keeps its leading newline and indentation, so the default
            // summary starts with a line break unless the localized text replaces it.
            string mainFormat = "\n      The Mux Constraint '{0}' cannot be connected to signal '{1}'. It may only be connected to a signal connected to an Analog Mux switchable connection.\n    ";
            // A verbatim literal, so its line breaks and leading spaces become part of the
            // description text passed to ShowMsg.
            string details = @"
      Mux Constraints force a mux to be implemented using the specified resource and must be placed on an Analog Mux switchable connection.
      If attempting to constrain a net not internal to the Mux, a Net Constraint should be used instead.
    ";

            // The format used below is whatever the manager returns for the key "apr"/"M0083",
            // with the built-in text supplied in the call; the two lookups share the same key so
            // summary and description stay paired.
            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0083", mainFormat);
            // The description is used as returned, without string.Format, so it is passed on
            // exactly as the manager gives it.
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0083", details);

            // For example, constraint "MuxCon_1" and net "Net_5" give "The Mux Constraint
            // 'MuxCon_1' cannot be connected to signal 'Net_5'. …"; a null argument prints as
            // empty text, and a localized format that cites an index above {1} makes string.Format
            // throw FormatException.
            string summary = string.Format(summaryFmt, constraint, net);

            // Left unassigned here because CyFormatMsg sets it through its out parameter; this is
            // why the formatting call has to come before ShowMsg.
            CyDocLoc loc;
            // Produces the FileLine-style text shown to the user from the already filled summary
            // and the application name, and yields the location attached to the message.
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0083", CyStsMsgFormat.FileLine, summary, msgAppName);
            // Both the formatted text and the raw summary are passed, together with the
            // description; the fixed OK result and Error level/type are what distinguish this
            // message from the warning-type ones below. The caller receives the dialog result as
            // is.
            return msgMgr.ShowMsg("apr", "M0083", formatted,
                                  summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Error, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0083; adds no behaviour of its own.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult MuxConstraintNotConnectedToMuxArm(CyStsMsgMgr msgMgr, string msgAppName, string constraint, string net)
        {
            return M0083(msgMgr, msgAppName, constraint, net);
        }

        /// <summary>
        /// Reports a resource constraint that collides with a manual route lock, at Error level and
        /// Error type, naming the constraint, the standoff signal it sits on and the locked mux-arm
        /// signal.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0084(CyStsMsgMgr msgMgr, string msgAppName, string constraint, string standoffSignal, string muxArmSignal)
        {
            string mainFormat = "\n      Cannot process the Resource Constraint '{0}' on '{1}' because there is a conflicting route lock on '{2}'.\n    ";
            string details = @"
      It is not necessary to use Resource Constraint Components and manual route locking on the same signals.
      The Resource Constraint Component and the Net Join or Net Tie separating it from the Analog Mux component should be removed.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0084", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0084", details);

            // Arguments map by position: constraint "RC_1", standoff "S_2" and mux arm "A_3" give
            // "Cannot process the Resource Constraint 'RC_1' on 'S_2' because there is a
            // conflicting route lock on 'A_3'."
            string summary = string.Format(summaryFmt, constraint, standoffSignal, muxArmSignal);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0084", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0084", formatted,
                                  summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Error, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0084; the three names go through in the same order.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult IncompatibleResourceConstraintWithRouteLock(CyStsMsgMgr msgMgr, string msgAppName, string constraint, string standoffSignal, string muxArmSignal)
        {
            return M0084(msgMgr, msgAppName, constraint, standoffSignal, muxArmSignal);
        }


        /// <summary>
        /// Reports a locked net whose connected component has no fixed placement. This is the only
        /// message here whose type is Info while its level stays Error.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0085(CyStsMsgMgr msgMgr, string msgAppName, string lockedNet, string missingItem)
        {
            string mainFormat = @"{0} has a locked route but {1} which is part of the signal does not have a fixed placement.";
            string details = @"
      A net with a locked route is connected to a component without a fixed placement. This will result in the locked
      route being extended. If seen in conjunction with apr.m0081 for the same net and component type this may indicate
      a component has been inadvertently unlocked.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0085", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0085", details);

            // For example, lockedNet "Net_1" and missingItem "Pin_2" give "Net_1 has a locked
            // route but Pin_2 which is part of the signal does not have a fixed placement."
            string summary = string.Format(summaryFmt, lockedNet, missingItem);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0085", CyStsMsgFormat.FileLine, summary, msgAppName);
            // CyStsMsgType.Info is passed here, unlike the Error or Warning type used by the other
            // messages, so this one reaches ShowMsg as informational.
            return msgMgr.ShowMsg("apr", "M0085", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Info, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0085.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult NotFixedLocation(CyStsMsgMgr msgMgr, string msgAppName, string lockedNet, string missingItem)
        {
            return M0085(msgMgr, msgAppName, lockedNet, missingItem);
        }


        /// <summary>
        /// Reports a locked route that connects to another item which is also locked, at Error
        /// level and Error type.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0086(CyStsMsgMgr msgMgr, string msgAppName, string lockedNet, string extraItem)
        {
            string mainFormat = @"Locked Route of {0} is shorted to {1} which is also locked.";
            string details = @"
      A net with a locked route is connected to a component it should not connect to, and that component can't be moved.
      Either edit the locked route or unlock the other component causing a problem.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0086", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0086", details);

            // For example, lockedNet "Net_A" and extraItem "Net_B" give "Locked Route of Net_A is
            // shorted to Net_B which is also locked."
            string summary = string.Format(summaryFmt, lockedNet, extraItem);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0086", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0086", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Error, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0086.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult LockedRouteShort(CyStsMsgMgr msgMgr, string msgAppName, string lockedNet, string extraItem)
        {
            return M0086(msgMgr, msgAppName, lockedNet, extraItem);
        }


        /// <summary>
        /// Reports a locked route that could not be parsed; it takes only the item name, so the
        /// summary has one placeholder.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0087(CyStsMsgMgr msgMgr, string msgAppName, string item)
        {
            string mainFormat = @"Syntax error in locked route for {0}.";
            // The literal begins on the next line, so the description starts with a line break
            // followed by indentation.
            string details =
@"
      The locked route could not be parsed. This should only happen in hand generated control files.
      Edit the control file to remove the error.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0087", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0087", details);

            // With the single argument "Net_7" the summary becomes "Syntax error in locked route
            // for Net_7."
            string summary = string.Format(summaryFmt, item);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0087", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0087", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Error, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0087.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InvalidLockedRoute(CyStsMsgMgr msgMgr, string msgAppName, string item)
        {
            return M0087(msgMgr, msgAppName, item);
        }


        /// <summary>
        /// Reports that a mux's locked route is ignored because a connected item is unlocked; it
        /// uses Warning type under Error level.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0088(CyStsMsgMgr msgMgr, string msgAppName, string unlockedItem, string mux)
        {
            string mainFormat = @"{0} must be locked to use the locked route for {1}. Locked route for {1} is ignored.";
            string details = @"
      Locked routes for muxes must connect to locked nets for the input and output. Use the analog device editor to
      lock both the input and output nets for this mux.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0088", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0088", details);

            // The mux fills {1} in two places, so unlockedItem "Net_in" and mux "AMux_1" give
            // "Net_in must be locked to use the locked route for AMux_1. Locked route for AMux_1
            // is ignored."
            string summary = string.Format(summaryFmt, unlockedItem, mux);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0088", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0088", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Warning, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0088.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult UnlockedMuxNet(CyStsMsgMgr msgMgr, string msgAppName, string unlockedItem, string mux)
        {
            return M0088(msgMgr, msgAppName, unlockedItem, mux);
        }


        /// <summary>
        /// Reports a mux channel whose locked route does not reach the locked route of a net; the
        /// channel number is an int, which string.Format renders as decimal text.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0089(CyStsMsgMgr msgMgr, string msgAppName, int arm, string mux, string net)
        {
            string mainFormat = @"Locked route of channel {0} of {1} does not reach locked route of {2}";
            string details = @"
      The locked route for the mux channel did not connect to either the input or output net.
      This should be resolved by editing the locked routes to correct the problem or by unlocking the mux channel.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0089", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0089", details);

            // For example, arm 2, mux "AMux_1" and net "Net_out" give "Locked route of channel 2
            // of AMux_1 does not reach locked route of Net_out".
            string summary = string.Format(summaryFmt, arm, mux, net);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0089", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0089", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Error, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0089; the channel stays an int until formatted.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult LockedRouteMissed(CyStsMsgMgr msgMgr, string msgAppName, int arm, string mux, string net)
        {
            return M0089(msgMgr, msgAppName, arm, mux, net);
        }

        /// <summary>
        /// Reports more than one locked route between a net and a switch inside one mux, at Error
        /// level and Error type.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0090(CyStsMsgMgr msgMgr, string msgAppName, string net, string swit, string mux)
        {
            string mainFormat = @"Multiple locked routes between {0} and {1} in mux {2}";
            string details = @"
      The sum of all locked routes for a mux should form a tree. Use the analog device editor to correct this problem.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0090", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0090", details);
            
            // Order is net, switch, mux: "N1", "SW3" and "AMux_1" give "Multiple locked routes
            // between N1 and SW3 in mux AMux_1".
            string summary = string.Format(summaryFmt, net, swit, mux);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0090", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0090", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Error, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0090.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult LockedMuxNotTree(CyStsMsgMgr msgMgr, string msgAppName, string net, string swit, string mux)
        {
            return M0090(msgMgr, msgAppName, net, swit, mux);
        }


        /// <summary>
        /// Reports a mux channel whose locked route is split into disjoint pieces, at Error level
        /// and Error type.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0091(CyStsMsgMgr msgMgr, string msgAppName, int arm, string mux)
        {
            string mainFormat = @"Locked route of channel {0} of {1} is not a fully connected route";
            string details = @"
      The locked route for the mux channel has 2 or more disjoint segments. Use the analog editor to create a
      fully connected route for the mux channel or unlock the mux channel.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0091", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0091", details);
            
            // For example, arm 0 and mux "AMux_2" give "Locked route of channel 0 of AMux_2 is not
            // a fully connected route".
            string summary = string.Format(summaryFmt, arm, mux);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0091", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0091", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Error, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0091.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult LockedMuxNotFullRoute(CyStsMsgMgr msgMgr, string msgAppName, int arm, string mux)
        {
            return M0091(msgMgr, msgAppName, arm, mux);
        }


        /// <summary>
        /// Reports at Error level and Error type that an opamp connected to a pin must be set for
        /// output to pin.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0092(CyStsMsgMgr msgMgr, string msgAppName, string opamp, string pin)
        {
            string mainFormat = @"Opamp {0} must be configured for Output to pin";
            string details = @"
      This opamp's output is configured for Internal only, which is not strong enough to drive a pin. Please
      reconfigure your opamp for Output to pin or disconnect it from the pin.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0092", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0092", details);

            string summary = string.Format(summaryFmt, opamp, pin);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0092", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0092", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Error, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0092; both names are forwarded unchanged.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult OpampPinHighPower(CyStsMsgMgr msgMgr, string msgAppName, string opamp, string pin)
        {
            return M0092(msgMgr, msgAppName, opamp, pin);
        }


        /// <summary>
        /// Reports, as a Warning type, an opamp output pin fixed where no dedicated opamp
        /// connection exists.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0093(CyStsMsgMgr msgMgr, string msgAppName, string pin, string pinloc, string opamp)
        {
            // The placeholders are out of argument order: {2} is the opamp, {0} the pin and {1}
            // the location, matching the order of the string.Format call below.
            string mainFormat = @"Opamp {2} output pin {0} is fixed in an incompatible location {1}";
            string details = @"
      This opamp drives a pin which is fixed in a location that does not have a dedicated connection to any opamp.
      To ensure performance, an opamp should only drive a pin to which it has a dedicated connection.
      Please remove or adjust the fixed placement for this pin.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0093", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0093", details);

            // With pin "P0", pinloc "L3" and opamp "OA1" the summary reads "Opamp OA1 output pin
            // P0 is fixed in an incompatible location L3".
            string summary = string.Format(summaryFmt, pin, pinloc, opamp);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0093", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0093", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Warning, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0093; its parameter order matches M0093's.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult OpampPinFixedMismatch(CyStsMsgMgr msgMgr, string msgAppName, string pin, string pinloc, string opamp)
        {
            return M0093(msgMgr, msgAppName, pin, pinloc, opamp);
        }


        /// <summary>
        /// Warns that one opamp drives several pins; the pins arrive as one string, so any joining
        /// or separators come from the caller.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0094(CyStsMsgMgr msgMgr, string msgAppName, string opamp, string pins)
        {
            string mainFormat = @"The opamp {0} should not drive multiple pins ({1}) if low output impedance is needed";
            string details = @"
      This opamp is driving multiple pins. To achieve optimum drive performance, an opamp must drive out through
      its dedicated output pin. Consider the effects of significant output impedance (~1200 ohms) and
      reduced current capability (less than 1mA) on your design when connecting to multiple output pins.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0094", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0094", details);

            // For example, opamp "OA1" and pins "P0, P1" give "The opamp OA1 should not drive
            // multiple pins (P0, P1) if low output impedance is needed".
            string summary = string.Format(summaryFmt, opamp, pins);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0094", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0094", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Warning, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0094.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult OpampPinDrivingMultiple(CyStsMsgMgr msgMgr, string msgAppName, string opamp, string pins)
        {
            return M0094(msgMgr, msgAppName, opamp, pins);
        }


        /// <summary>
        /// Warns that an opamp set for output to pin only drives internal routes; the single opamp
        /// name fills {0}, and the default summary carries the leading newline and indentation of
        /// its literal.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0095(CyStsMsgMgr msgMgr, string msgAppName, string opamp)
        {
            string mainFormat = "\n      Opamp {0} should be operated in Internal only mode when driving only internal routes\n    ";
            string details = @"
      This opamp is configured for Output to pin, but it connects only to on-chip destinations.
      It is recommended that you change the opamp configuration to use Internal only mode, which is sufficient for this
      situation. The opamp will function correctly in its current configuration, but internal only mode will provide
      better performance.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0095", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0095", details);

            string summary = string.Format(summaryFmt, opamp);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0095", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0095", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Warning, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0095.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult OpampHighPowerUnnecessary(CyStsMsgMgr msgMgr, string msgAppName, string opamp)
        {
            return M0095(msgMgr, msgAppName, opamp);
        }


        /// <summary>
        /// Warns that several opamp outputs share one signal; like M0094, the list is a single
        /// caller-built string.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0096(CyStsMsgMgr msgMgr, string msgAppName, string list, string signal)
        {
            string mainFormat = @"Multiple opamp outputs {0} are connected to signal {1}";
            string details = @"
      The signal  is connected to the outputs of multiple opamps. In most cases this will cause
      incorrect operation. Check your design to ensure that you have properly connected your components.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0096", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0096", details);

            // For example, list "OA1, OA2" and signal "Net_9" give "Multiple opamp outputs OA1,
            // OA2 are connected to signal Net_9".
            string summary = string.Format(summaryFmt, list, signal);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0096", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0096", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Warning, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0096.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult OpampUABOutputsShorted(CyStsMsgMgr msgMgr, string msgAppName, string list, string signal)
        {
            return M0096(msgMgr, msgAppName, list, signal);
        }


        /// <summary>
        /// Reports at Error level and Error type an invalid component connected to the bottom of an
        /// opamp's resistor string.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0097(CyStsMsgMgr msgMgr, string msgAppName, string opamp, string comp)
        {
            string mainFormat = @"Invalid connection to the bottom of a resistor string";
            string details = @"
      The bottom of the resistor string associated with opamp {0} is connected to component {1}, but only
      an opamp or a pin may drive the bottom of a resistor string. Please adjust your design to remove this connection.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0097", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0097", details);

            string summary = string.Format(summaryFmt, opamp, comp);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0097", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0097", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Error, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0097.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InvalidRSBotConnection(CyStsMsgMgr msgMgr, string msgAppName, string opamp, string comp)
        {
            return M0097(msgMgr, msgAppName, opamp, comp);
        }


        /// <summary>
        /// Reports at Error level and Error type a voltage reference connected to a location it may
        /// not reach without a buffer.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0098(CyStsMsgMgr msgMgr, string msgAppName, string vref, string term)
        {
            string mainFormat = @"VRef must be buffered before use";
            string details = @"
      The VRef {0} is connected to an invalid location {1}. To maintain the integrity of the voltage reference system,
      a Vref may only be connected to one of the following locations: Opamp Input, UAB Vref/Vgnd, SAR Vref.
      It may not be connected to a resistor string, a GPIO, or a SAR input. Consider using an opamp to buffer the VRef
      signal before routing it to the desired destination.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0098", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0098", details);

            string summary = string.Format(summaryFmt, vref, term);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0098", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0098", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Error, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0098.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult UnbufferedVRef(CyStsMsgMgr msgMgr, string msgAppName, string vref, string term)
        {
            return M0098(msgMgr, msgAppName, vref, term);
        }


        /// <summary>
        /// Warns about a load on the SAR external vref terminal; it takes only the component name.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0099(CyStsMsgMgr msgMgr, string msgAppName, string comp)
        {
            string mainFormat = @"SAR ext_vref cannot drive load";
            string details = @"
      The SAR external vref terminal is connected to something other than a single GPIO pin. To ensure SAR performance,
      please ensure that these additional connections do not place a load on this signal.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0099", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0099", details);

            string summary = string.Format(summaryFmt, comp);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0099", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0099", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Warning, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0099.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult InvalidSARExtVRefType(CyStsMsgMgr msgMgr, string msgAppName, string comp)
        {
            return M0099(msgMgr, msgAppName, comp);
        }

        /// <summary>
        /// Reports at Error level and Error type a UAB chain that is too long; the chain length
        /// arrives as an int.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0100(CyStsMsgMgr msgMgr, string msgAppName, string comp, int length)
        {
            string mainFormat = @"UAB chain is too long";
            string details = @"
      The UAB chain beginning with component {0} contains {1} half-UABs, but a maximum of four half-UABs may be
      connected in a chain to take advantage of UAB-private routing resources. Please replace some of the chaining
      connections with standard connections to allow the use of general purpose analog routing resources.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0100", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0100", details);

            string summary = string.Format(summaryFmt, comp, length);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0100", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0100", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Error, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0100; the length is forwarded unchanged.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult UABChainTooLong(CyStsMsgMgr msgMgr, string msgAppName, string comp, int length)
        {
            return M0100(msgMgr, msgAppName, comp, length);
        }


        /// <summary>
        /// Warns that a low power comparator will not work in sleep mode because of a connected
        /// component; the comparator fills {0} and the component {1}.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult M0101(CyStsMsgMgr msgMgr, string msgAppName, string lpcomp, string comp)
        {
            string mainFormat = @"LPCOMP {0} will not function in sleep mode when connected to {1}";
            string details = @"
      The low power comparator (LPCOMP) is designed to function in sleep mode, but it is connected to a component
      which does not function in sleep mode. If you need this LPCOMP to trigger while in sleep mode, please connect
      both of its inputs directly to GPIO pins.
    ";

            string summaryFmt = msgMgr.GetLocalizedSummary("apr", "M0101", mainFormat);
            string detailsFmt = msgMgr.GetLocalizedDesc("apr", "M0101", details);

            // For example, lpcomp "LPComp_1" and comp "OA2" give "LPCOMP LPComp_1 will not
            // function in sleep mode when connected to OA2".
            string summary = string.Format(summaryFmt, lpcomp, comp);

            CyDocLoc loc;
            string formatted = msgMgr.CyFormatMsg(out loc, "apr", "M0101", CyStsMsgFormat.FileLine, summary, msgAppName);
            return msgMgr.ShowMsg("apr", "M0101", formatted,
                                            summary, detailsFmt, null, CyStsMsgLevel.Error, CyStsMsgType.Warning, CyStsMsgResult.OK, loc, null);
        }

        /// <summary>
        /// Named entry point for M0101.
        /// </summary>
        internal static CyStsMsgDisp.CyDialogResult LPCompNoSleepMode(CyStsMsgMgr msgMgr, string msgAppName, string lpcomp, string comp)
        {
            return M0101(msgMgr, msgAppName, lpcomp, comp);
        }
        #endregion
    }
}
