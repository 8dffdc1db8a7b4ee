// -----------------------------------------------
// Auto-generated - Adding wrapper API functions
// -----------------------------------------------
using System;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Common.Base;
using CyDialogResult = NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    internal static partial class apr
    {
        // Error ID: M0121
        // eg: Locked route for mux M input OA0GI does not pass through a switch with HW control.
        internal static CyDialogResult M0121(CyStsMsgMgr msgMgr, string msgAppName, string mux, string input, string control)
        {
            // The three slots are filled in the order mux, input, control; for example mux
            // "AMux_1", input "P0_2" and control "HW" produce "Locked route for mux AMux_1 input
            // P0_2 does not pass through a switch with HW control."
            String summary = "Locked route for mux {0} input {1} does not pass through a switch with {2} control.";
            // The verbatim string keeps its leading newline and indentation as part of the text;
            // this English description goes to the description lookup just as the summary goes to
            // the summary lookup.
            String desc = @"
      A hardware controlled mux (Analog HW Mux or SarMux) can only use certain switches to select between inputs. 
      Please change the locked route so that it passes through one of these switches, 
      or remove the route locking directive.
    ";

            // Both lookups are keyed by the group "apr" and the ID "M0121", with the English text
            // as the third argument. The same pair is repeated in CyFormatMsg and ShowMsg below,
            // so changing a message ID means changing all four calls together.
            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0121", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0121", desc);

            // Formatting runs after localization, so a translated template must use the same
            // placeholder indexes. String.Format throws FormatException if a template refers to an
            // index beyond the three arguments given here.
            String formattedText = String.Format(localizedSummary, mux, input, control);
            CyDocLoc msgDocLoc = new CyDocLoc();
            // CyFormatMsg fills msgDocLoc through its out parameter, which replaces the instance
            // created on the line above. It returns msgText, built in colon format from the
            // formatted summary and msgAppName.
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0121", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // ShowMsg receives both the combined msgText and the bare formattedText, along with
            // the localized description and the location from CyFormatMsg. This message is shown
            // at INFO_LEVEL as a VISUAL_ALERT_TYPE with an OK result. Whatever CyDialogResult
            // ShowMsg returns is handed straight back to the caller.
            return msgMgr.ShowMsg("apr", "M0121", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.VISUAL_ALERT_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0121
        internal static CyDialogResult LockedHwMuxWrongSwitch(CyStsMsgMgr msgMgr, string msgAppName, string mux, string input, string control)
        {
            // Forwards every argument unchanged and in the same order, so the message text and
            // display settings are kept only in M0121.
            return M0121(msgMgr, msgAppName, mux, input, control);
        }


        // Error ID: M0122
        // eg: Digital output on pin IO_0[5] limits analog routability to pin IO_0[4]
        internal static CyDialogResult M0122(CyStsMsgMgr msgMgr, string msgAppName, string iocell, string pinName)
        {
            // iocell fills {0} and pinName fills {1}. A caller that passes them in the other order
            // would get a message that names the two pins the wrong way round.
            String summary = "Digital output on pin {0} limits analog routability to pin {1}";
            String desc = @"
      This pin is used as both for digital output and for analog. In this situation, the switches between this pin and 
      the amuxbusa/b are disabled. Depending on connectivity this may cause analog routing to fail; if this occurs 
      consider moving the digital output to a different pin.
    ";

            // The summary and description lookups share the key pair "apr"/"M0122". Each falls
            // back on its own English text, given as the third argument.
            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0122", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0122", desc);

            // Two arguments match the two placeholders. A localized template that adds a {2} would
            // make String.Format throw.
            String formattedText = String.Format(localizedSummary, iocell, pinName);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0122", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // This is one of three messages in the class shown as CAREFUL_TYPE instead of
            // VISUAL_ALERT_TYPE; the others are M0131 and M0133. The level stays INFO_LEVEL and
            // the result OK.
            return msgMgr.ShowMsg("apr", "M0122", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.CAREFUL_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0122
        internal static CyDialogResult DigitalOutputBlocksAmuxSwitch(CyStsMsgMgr msgMgr, string msgAppName, string iocell, string pinName)
        {
            // Passes iocell and pinName through in the same order that M0122 expects.
            return M0122(msgMgr, msgAppName, iocell, pinName);
        }


        // Error ID: M0123
        // eg: Cannot connect IDAC21_6:IDAC21:vout to Vref terminal on SAR (SAR:vref)
        internal static CyDialogResult M0123(CyStsMsgMgr msgMgr, string msgAppName, string comp, string sar)
        {
            // comp fills {0} and sar fills {1}, and sar appears inside parentheses. For example,
            // sar "SAR:vref" renders as "(SAR:vref)" at the end of the summary.
            String summary = "Cannot connect {0} to Vref terminal on SAR ({1})";
            // The description names a VDAC output or a Vref as the only allowed sources. This
            // method only reports; it does no check of its own, so the caller decides when M0123
            // applies.
            String desc = @"
      An invalid component has been connected to the SAR Vref terminal. Only a VDAC output or a Vref can be connected to
      this terminal. Please modify the design to remove the invalid connection.
    ";

            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0123", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0123", desc);

            // Both strings are inserted as given. Any null argument formats as an empty string.
            String formattedText = String.Format(localizedSummary, comp, sar);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0123", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // This uses the same ShowMsg pattern as M0121, with VISUAL_ALERT_TYPE and an OK
            // result; the dialog result is returned unchanged.
            return msgMgr.ShowMsg("apr", "M0123", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.VISUAL_ALERT_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0123
        internal static CyDialogResult InvalidSarVRefConnection(CyStsMsgMgr msgMgr, string msgAppName, string comp, string sar)
        {
            // Forwards comp and sar without change.
            return M0123(msgMgr, msgAppName, comp, sar);
        }


        // Error ID: M0124
        // eg: Target device does not support SarMux
        internal static CyDialogResult M0124(CyStsMsgMgr msgMgr, string msgAppName)
        {
            // There are no placeholders, so the summary text is fixed unless a localized version
            // replaces it.
            String summary = "Target device does not support SarMux";
            // Inside a verbatim string, "" produces a single quote character, so the description
            // shows names such as "Analog Mux" in ordinary double quotes.
            String desc = @"
      Your design includes a SarMux (SAR-Sequencer controlled analog mux), but the target device does not contain a SAR.
      Please either select a device which contains a SAR, or remove the SarMux from your design. The ""Analog Mux"", 
      ""Analog Mux Sequencer"" components are recommended as alternatives. The ""Analog HW Mux"" component can also be used 
      on parts which support programmable digital.
    ";

            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0124", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0124", desc);

            // String.Format with no arguments still parses the template. With the English text it
            // returns the summary unchanged, but a localized template holding a lone brace or any
            // {n} placeholder would throw FormatException.
            String formattedText = String.Format(localizedSummary);
            CyDocLoc msgDocLoc = new CyDocLoc();
            // Even without parameters, the text still goes through CyFormatMsg so that msgAppName
            // and the colon format are applied the same way as in the other messages.
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0124", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // This is shown as VISUAL_ALERT_TYPE at INFO_LEVEL, and the result of ShowMsg is the
            // method's result.
            return msgMgr.ShowMsg("apr", "M0124", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.VISUAL_ALERT_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0124
        internal static CyDialogResult SarMuxNotSupported(CyStsMsgMgr msgMgr, string msgAppName)
        {
            // Takes only the two arguments that every message here needs, since M0124 has no
            // placeholders.
            return M0124(msgMgr, msgAppName);
        }


        // Error ID: M0125
        // eg: Target device does not support analog HW Mux
        internal static CyDialogResult M0125(CyStsMsgMgr msgMgr, string msgAppName)
        {
            // This is a fixed summary with no placeholders, like M0124.
            String summary = "Target device does not support analog HW Mux";
            String desc = @"
      Your design includes an Analog HW Mux, but the target device contains no hardware-controllable switches. 
      Consider using the ""Analog Mux"" or ""Analog Mux Sequencer"" component as an alternative.
    ";

            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0125", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0125", desc);

            // The no-argument format call behaves as described for M0124: the English template
            // passes through unchanged.
            String formattedText = String.Format(localizedSummary);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0125", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // ShowMsg settings match M0124: INFO_LEVEL, VISUAL_ALERT_TYPE, OK.
            return msgMgr.ShowMsg("apr", "M0125", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.VISUAL_ALERT_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0125
        internal static CyDialogResult HwMuxNotSupported(CyStsMsgMgr msgMgr, string msgAppName)
        {
            // Forwards msgMgr and msgAppName to M0125.
            return M0125(msgMgr, msgAppName);
        }


        // Error ID: M0126
        // eg: Invalid combination of DeepSleep and Active opamps
        internal static CyDialogResult M0126(CyStsMsgMgr msgMgr, string msgAppName)
        {
            // This is a fixed summary; the opamps involved are not named, so the message cannot
            // point at particular instances.
            String summary = "Invalid combination of DeepSleep and Active opamps";
            String desc = @"
      This design uses a combination of DeepSleep and Active opamps which cannot fit on the target device because opamps 
      can only be configured for DeepSleep in pairs. In the component configuration, either change one Active opamp 
      to DeepSleep, or change one DeepSleep opamp to Active.
    ";

            // The lookups are keyed "apr"/"M0126", and each passes the English text above as its
            // third argument.
            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0126", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0126", desc);

            // There are no arguments, so any brace in a localized template must be doubled to
            // avoid a FormatException.
            String formattedText = String.Format(localizedSummary);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0126", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // This message is shown as VISUAL_ALERT_TYPE, and the caller gets back the
            // CyDialogResult from ShowMsg.
            return msgMgr.ShowMsg("apr", "M0126", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.VISUAL_ALERT_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0126
        internal static CyDialogResult InvalidDSABCombination(CyStsMsgMgr msgMgr, string msgAppName)
        {
            // Forwards to M0126 unchanged.
            return M0126(msgMgr, msgAppName);
        }


        // Error ID: M0127
        // eg: Target device does not support DeepSleep operation required for opamp OA3
        internal static CyDialogResult M0127(CyStsMsgMgr msgMgr, string msgAppName, string opamp)
        {
            // opamp is the only argument and fills {0}; for example "OA3" gives "...required for
            // opamp OA3".
            String summary = "Target device does not support DeepSleep operation required for opamp {0}";
            String desc = @"
      The design uses an opamp which is configured for DeepSleep operation, but the target device does not support this 
      mode. Please either disable DeepSleep operation for this opamp or change to a device which supports this 
      functionality.     
    ";

            // Localization uses the key pair "apr"/"M0127".
            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0127", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0127", desc);

            // There is one argument for one placeholder.
            String formattedText = String.Format(localizedSummary, opamp);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0127", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // Shown at INFO_LEVEL as VISUAL_ALERT_TYPE with an OK result.
            return msgMgr.ShowMsg("apr", "M0127", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.VISUAL_ALERT_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0127
        internal static CyDialogResult DeepSleepNotSupported(CyStsMsgMgr msgMgr, string msgAppName, string opamp)
        {
            // Passes opamp straight through to M0127.
            return M0127(msgMgr, msgAppName, opamp);
        }


        // Error ID: M0128
        // eg: OpAmp (OA0) cannot be connected to MuxRouting (AMux21) when configured for DeepSleep operation.
        internal static CyDialogResult M0128(CyStsMsgMgr msgMgr, string msgAppName, string sourceType, string sourceInst, string destType, string destInst)
        {
            // The four slots pair a type with an instance on each side: sourceType ({0}) and
            // sourceInst ({1}), then destType ({2}) and destInst ({3}). For example "Comparator",
            // "Comp_1", "MuxRouting", "AMux_2" gives "Comparator (Comp_1) cannot be connected to
            // MuxRouting (AMux_2) when configured for DeepSleep operation."
            String summary = "{0} ({1}) cannot be connected to {2} ({3}) when configured for DeepSleep operation.";
            String desc = @"
        This component is configured to be available in DeepSleep. In order to maintain routing integrity during
        DeepSleep, routes to and from this component are constrained to avoid the amuxbus. Depending on connectivity 
        and congestion, this may cause routing to fail. Please consider adjusting either component connectivity or
        changing DeepSleep availability in the component configuration. The net tie component can be used to isolate
        portions of this net which do not need to remain connected in DeepSleep.
    ";

            // Localization uses the key pair "apr"/"M0128".
            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0128", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0128", desc);

            // The argument order here must match the placeholder order. Swapping the instance
            // arguments with the type arguments would put names where types belong.
            String formattedText = String.Format(localizedSummary, sourceType, sourceInst, destType, destInst);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0128", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // This is one of two messages here shown as IN_DEPTH_INFORMATION_TYPE; the other is
            // M0129.
            return msgMgr.ShowMsg("apr", "M0128", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.IN_DEPTH_INFORMATION_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0128
        internal static CyDialogResult DeepSleepBlocksRouting(CyStsMsgMgr msgMgr, string msgAppName, string sourceType, string sourceInst, string destType, string destInst)
        {
            // Forwards all four route endpoint strings in the order M0128 expects.
            return M0128(msgMgr, msgAppName, sourceType, sourceInst, destType, destInst);
        }


        // Error ID: M0129
        // eg: Locked route for N$2 requires usage of bonded pin(s) IO_1[4]
        internal static CyDialogResult M0129(CyStsMsgMgr msgMgr, string msgAppName, string netName, string pinList)
        {
            // netName fills {0}, and pinList fills {1} as a single string. With several pins, any
            // separator between them comes from the caller, not from this method.
            String summary = "Locked route for {0} requires usage of bonded pin(s) {1}";
            String desc = @"
    The Unused Bonded IO selection of ""Disallow"" has been overridden by a locked route defined in the Analog DWR Editor
    or a control file. If this is not the desired behavior, please remove the locked route for this net.
  ";

            // Localization uses the key pair "apr"/"M0129".
            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0129", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0129", desc);

            // There are two arguments for two placeholders.
            String formattedText = String.Format(localizedSummary, netName, pinList);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0129", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // Shown as IN_DEPTH_INFORMATION_TYPE at INFO_LEVEL, the same as M0128.
            return msgMgr.ShowMsg("apr", "M0129", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.IN_DEPTH_INFORMATION_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0129
        internal static CyDialogResult UnusedIOsForLockedRouteWarn(CyStsMsgMgr msgMgr, string msgAppName, string netName, string pinList)
        {
            // Forwards netName and pinList unchanged.
            return M0129(msgMgr, msgAppName, netName, pinList);
        }


        // Error ID: M0130
        // eg: Pin I_0[7] cannot be placed at PORT_1[4]. Port 1 has limited analog connectivity.
        internal static CyDialogResult M0130(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string pinLoc, string portNum)
        {
            // portNum is a string and is inserted verbatim after "Port". For example, pinName
            // "Pin_1", pinLoc "P1[4]" and portNum "1" produce "Pin Pin_1 cannot be placed at
            // P1[4]. Port 1 has limited analog connectivity."
            String summary = "Pin {0} cannot be placed at {1}. Port {2} has limited analog connectivity.";
            String desc = @"
    On the selected device, this port has limited analog functionality. Some usages, including SAR ADC, CTBm, and
    low-power comparators are not supported. Please either unlock the pin or assign it to a different port.
  ";

            // Localization uses the key pair "apr"/"M0130".
            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0130", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0130", desc);

            // Three arguments fill {0} to {2} in the order pinName, pinLoc, portNum.
            String formattedText = String.Format(localizedSummary, pinName, pinLoc, portNum);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0130", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // Shown at INFO_LEVEL as VISUAL_ALERT_TYPE.
            return msgMgr.ShowMsg("apr", "M0130", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.VISUAL_ALERT_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0130
        internal static CyDialogResult CapsenseOnlyPort(CyStsMsgMgr msgMgr, string msgAppName, string pinName, string pinLoc, string portNum)
        {
            // Forwards pinName, pinLoc and portNum in the order M0130 expects.
            return M0130(msgMgr, msgAppName, pinName, pinLoc, portNum);
        }


        // Error ID: M0131
        // eg: Net(s) "amux1" span multiple amuxbus segments. This may cause analog routing to fail.
        internal static CyDialogResult M0131(CyStsMsgMgr msgMgr, string msgAppName, string netList)
        {
            // The \" escapes put literal double quotes around the net list. For example, netList
            // "n1, n2" renders as Net(s) "n1, n2" span multiple amuxbus segments.
            String summary = "Net(s) \"{0}\" span multiple amuxbus segments. This may cause analog routing to fail.";
            String desc = @"
    In order to implement the connectivity specified by these nets, it is necessary to join multiple segments of 
    the amuxbus together. This usually occurs because pins have been locked to locations which are far from their 
    destination. While this usage is valid, it constrains routing for other nets and can lead to routing failures in 
    congested designs. If you experience a routing failure, consider unlocking pins or moving them to a location which 
    is closer to their destination. See the TRM and the Analog Device Editor diagram for more details.
  ";

            // Localization uses the key pair "apr"/"M0131".
            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0131", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0131", desc);

            // netList is one preformatted string, so any joining of several net names happens
            // before this call.
            String formattedText = String.Format(localizedSummary, netList);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0131", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // Shown as CAREFUL_TYPE, the same as M0122 and M0133.
            return msgMgr.ShowMsg("apr", "M0131", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.CAREFUL_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0131
        internal static CyDialogResult AMuxbusSplittersUsed(CyStsMsgMgr msgMgr, string msgAppName, string netList)
        {
            // Forwards netList to M0131.
            return M0131(msgMgr, msgAppName, netList);
        }


        // Error ID: M0132
        // eg: DeepSleep opamp OA3 must be configured for "output to pin"
        internal static CyDialogResult M0132(CyStsMsgMgr msgMgr, string msgAppName, string opamp)
        {
            // The \" escapes put quotes around output to pin; for example opamp "OA3" gives
            // DeepSleep opamp OA3 must be configured for "output to pin".
            String summary = "DeepSleep opamp {0} must be configured for \"output to pin\"";
            // This description uses "" to produce the same quoted mode names that the summary
            // produces with \".
            String desc = @"
      The output of this opamp is set to ""internal only"", but the selected device only supports ""output to pin"" mode
      when the opamp is configured for DeepSleep operation. Please either change the output selection or disable
      DeepSleep operation for this opamp.
    ";

            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0132", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0132", desc);

            // opamp fills the only placeholder.
            String formattedText = String.Format(localizedSummary, opamp);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0132", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // Shown at INFO_LEVEL as VISUAL_ALERT_TYPE with an OK result.
            return msgMgr.ShowMsg("apr", "M0132", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.VISUAL_ALERT_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0132
        internal static CyDialogResult DeepSleepNoInternalOnly(CyStsMsgMgr msgMgr, string msgAppName, string opamp)
        {
            // Forwards opamp unchanged.
            return M0132(msgMgr, msgAppName, opamp);
        }


        // Error ID: M0133
        // eg: Opamp OA3 should be set to "output to pin" when driving LPCOMP LPComp_0
        internal static CyDialogResult M0133(CyStsMsgMgr msgMgr, string msgAppName, string opamp, string lpcomp)
        {
            // opamp fills {0} and lpcomp fills {1}, and the mode name is quoted with \" escapes as
            // in M0132.
            String summary = "Opamp {0} should be set to \"output to pin\" when driving LPCOMP {1}";
            String desc = @"
      The output of this opamp is set to ""internal only"", but it is driving a Low Power Comparator (LPCOMP). LPComp
      inputs are hard-wired to pins, so depending on how your board is configured this may lead to a greater
      load than the internal only driver can handle. If you experience performance issues, consider switching the opamp
      mode to ""output to pin"".
    ";

            // Localization uses the key pair "apr"/"M0133".
            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0133", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0133", desc);

            // There are two arguments, in the order opamp then lpcomp.
            String formattedText = String.Format(localizedSummary, opamp, lpcomp);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0133", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // Shown as CAREFUL_TYPE rather than VISUAL_ALERT_TYPE, the same as M0122 and M0131.
            return msgMgr.ShowMsg("apr", "M0133", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.CAREFUL_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0133
        internal static CyDialogResult InternalOnlyDrivingLPComp(CyStsMsgMgr msgMgr, string msgAppName, string opamp, string lpcomp)
        {
            // Forwards opamp and lpcomp in the order M0133 expects.
            return M0133(msgMgr, msgAppName, opamp, lpcomp);
        }


        // Error ID: M0134
        // eg: Input mode is not specified for all channels of sarmux CYInnerAmux_0
        internal static CyDialogResult M0134(CyStsMsgMgr msgMgr, string msgAppName, string sarmux)
        {
            // sarmux is the only argument and fills {0}.
            String summary = "Input mode is not specified for all channels of sarmux {0}";
            String desc = @"=
      The width of the input_mode parameter does not have an entry for every input of this sarmux instance.
    ";

            // Localization uses the key pair "apr"/"M0134".
            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0134", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0134", desc);

            // One argument fills one placeholder.
            String formattedText = String.Format(localizedSummary, sarmux);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0134", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // Shown at INFO_LEVEL as VISUAL_ALERT_TYPE.
            return msgMgr.ShowMsg("apr", "M0134", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.VISUAL_ALERT_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0134
        internal static CyDialogResult SarMuxInvalidDifferentialMask(CyStsMsgMgr msgMgr, string msgAppName, string sarmux)
        {
            // Forwards sarmux to M0134.
            return M0134(msgMgr, msgAppName, sarmux);
        }


        // Error ID: M0135
        // eg: IDAC CYInnerCurrent_average_current_0 is using the leg3_en signal but leg 3 is not enabled.
        internal static CyDialogResult M0135(CyStsMsgMgr msgMgr, string msgAppName, string idac)
        {
            // idac fills the only placeholder; for example "IDAC_1" gives "IDAC IDAC_1 is using
            // the leg3_en signal but leg 3 is not enabled."
            String summary = "IDAC {0} is using the leg3_en signal but leg 3 is not enabled.";
            String desc = @"=
      In order to use the leg3_en DSI signal, the leg3_needed parameter must be enabled.
    ";

            // Localization uses the key pair "apr"/"M0135".
            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0135", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0135", desc);

            String formattedText = String.Format(localizedSummary, idac);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0135", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // Shown as VISUAL_ALERT_TYPE, and the dialog result is returned unchanged.
            return msgMgr.ShowMsg("apr", "M0135", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.VISUAL_ALERT_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0135
        internal static CyDialogResult IDACLeg3NotEnabled(CyStsMsgMgr msgMgr, string msgAppName, string idac)
        {
            // Forwards idac to M0135.
            return M0135(msgMgr, msgAppName, idac);
        }


        // Error ID: M0136
        // eg: Opamp OA3 is available in deep sleep but is driven by a vref which is not enabled in deep sleep.
        internal static CyDialogResult M0136(CyStsMsgMgr msgMgr, string msgAppName, string opamp)
        {
            // opamp fills {0}; the rest of the summary is fixed text.
            String summary = "Opamp {0} is available in deep sleep but is driven by a vref which is not enabled in deep sleep.";
            String desc = @"=
      In order to drive a DeepSleep opamp with the bandgap reference, the ""Available in DeepSleep"" option must
      be enabled in the Analog Reference section of the System DWR.
    ";

            // Localization uses the key pair "apr"/"M0136".
            String localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0136", summary);
            String localizedDesc = msgMgr.GetLocalizedDesc("apr", "M0136", desc);

            // One argument fills one placeholder.
            String formattedText = String.Format(localizedSummary, opamp);
            CyDocLoc msgDocLoc = new CyDocLoc();
            String msgText = msgMgr.CyFormatMsg(out msgDocLoc, "apr", "M0136", CyStsMsgFormat.USE_COLON_FORMAT,
                                                formattedText, msgAppName);

            // Shown at INFO_LEVEL as VISUAL_ALERT_TYPE with an OK result, like most messages in
            // this class.
            return msgMgr.ShowMsg("apr", "M0136", msgText, formattedText, localizedDesc,
                null,
                CyStsMsgLevel.INFO_LEVEL, CyStsMsgType.VISUAL_ALERT_TYPE, CyStsMsgResult.OK,
                msgDocLoc, null, null, null, null, null);
        }

        // Convenience method for calling M0136
        internal static CyDialogResult OpampDeepSleepReferenceNotEnabled(CyStsMsgMgr msgMgr, string msgAppName, string opamp)
        {
            // Forwards opamp to M0136 unchanged.
            return M0136(msgMgr, msgAppName, opamp);
        }

    } ;
}
