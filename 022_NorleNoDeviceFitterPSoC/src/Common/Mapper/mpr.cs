/*
 * Builds and reports the mapper's status messages, each keyed by the component string "mpr" and a
 * code such as M0023. Every M-numbered method except M0037 takes an English summary template and a
 * longer description and looks both up through CyStsMsgMgr. It then fills the summary with its
 * arguments via String.Format, asks CyFormatMsg for the display string and note location, and
 * returns whatever ShowMsg returns. Each descriptive-name method forwards its arguments unchanged
 * to one M-numbered method. M0037 instead posts an informational notice into a notice set through
 * ShowNotice and returns the resulting message object.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using CyDialogResult = NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    /// <summary>
    /// mpr -- Mapper
    /// </summary>
    public static partial class mpr
    {
        /// <summary>
        /// Passes the pin name through as the only detail argument to M0022 and returns that call's
        /// dialog result unchanged. It adds no formatting or checks of its own.
        /// </summary>
        internal static CyDialogResult NonTopLevelPinEncountered(CyStsMsgMgr msgMgr, string msgAppName, string pinName)
        {
            return M0022( msgMgr, msgAppName, pinName);
        }

        /// <summary>
        /// Reports a driver found on a signal of mode IN. sigName fills placeholder {0}, so for
        /// sigName "en" the summary reads: Not expecting a driver for signal "en" of mode IN. This
        /// is raised with type ERROR, as are M0024 and M0025; the codes from M0027 onward use
        /// WARNING.
        /// </summary>
        internal static CyDialogResult M0023(CyStsMsgMgr msgMgr, string msgAppName, string sigName)
        {
                    // English template passed as the default text to the lookup. Both this literal
                    // and any localized summary for ("mpr", "M0023") may use only placeholder {0},
                    // because String.Format gets one argument and a higher index throws
                    // FormatException.
                    const string cys_summary = @"Not expecting a driver for signal ""{0}"" of mode IN.";
            const string cys_full = @"Unexpected mode-IN driver for signal.";
                    // Both lookups key on "mpr" and the code. The same pair is passed again to
                    // CyFormatMsg and ShowMsg, so all four literals have to change together if the
                    // message is renumbered.
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0023", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0023", cys_full);
        // Formatting runs on the looked-up template, so the signal name is inserted into whichever
        // language text the manager returned.
        string msgTxt   = String.Format(summary, sigName);
        // Left unassigned because CyFormatMsg fills it through an out parameter. C# forbids
        // reading it before that call, which fixes the order of the next two statements.
        CyDocLoc noteLoc;
        // Builds the display string from the formatted text and msgAppName in the FULL format, and
        // yields the document location that ShowMsg receives.
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0023",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        // Hands over the display string, the formatted summary and the full description at level
        // DEBUG, type ERROR and result OK, plus the note location. The other slots are null. The
        // dialog result is returned to the caller as is.
        return msgMgr.ShowMsg(
            "mpr", "M0023", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.ERROR, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Descriptive alias of M0023: it takes the same arguments and returns the same result.
        /// </summary>
        internal static CyDialogResult UnexpectedModeInDriverForSignal(CyStsMsgMgr msgMgr, string msgAppName, string sigName)
        {
            return M0023( msgMgr, msgAppName, sigName);
        }

        /// <summary>
        /// Reports an output signal with no driver that is still read inside the design. For
        /// sigName "q_out" the summary reads: Floating OUTPUT signal "q_out", used internally as
        /// input. Like M0023 it is sent with type ERROR.
        /// </summary>
        internal static CyDialogResult M0024(CyStsMsgMgr msgMgr, string msgAppName, string sigName)
        {
                    // Single placeholder {0}, so any localized summary for this code must not
                    // reference {1} or higher.
                    const string cys_summary = @"Floating OUTPUT signal ""{0}"", used internally as input.";
            const string cys_full = @"Encountered floating output signal used internally as input (warning).";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0024", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0024", cys_full);
        string msgTxt   = String.Format(summary, sigName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0024",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        // Same ShowMsg argument layout as M0023, differing only in the code and the texts.
        return msgMgr.ShowMsg(
            "mpr", "M0024", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.ERROR, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0024; callers may use either name.
        /// </summary>
        internal static CyDialogResult WarnFloatingOutputSigInternalInput(CyStsMsgMgr msgMgr, string msgAppName, string sigName)
        {
            return M0024( msgMgr, msgAppName, sigName);
        }

        /// <summary>
        /// Covers the floating-output case without the internal-use clause of M0024. For sigName
        /// "dout" the summary is: Floating OUTPUT signal "dout". It is still sent with type ERROR.
        /// </summary>
        internal static CyDialogResult M0025(CyStsMsgMgr msgMgr, string msgAppName, string sigName)
        {
                    const string cys_summary = @"Floating OUTPUT signal ""{0}"".";
            const string cys_full = @"Encountered floating output signal.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0025", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0025", cys_full);
        // The summary ends with a period right after the closing quote, so a signal name ending in
        // a period would produce two in a row.
        string msgTxt   = String.Format(summary, sigName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0025",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0025", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.ERROR, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0025 with identical arguments.
        /// </summary>
        internal static CyDialogResult WarnFloatingOutputSig(CyStsMsgMgr msgMgr, string msgAppName, string sigName)
        {
            return M0025( msgMgr, msgAppName, sigName);
        }

        /// <summary>
        /// First of the WARNING-type messages: it reports a Count7 instance that has no clock.
        /// count7Name fills {0}, for example "Cnt_1" gives: Count7 "Cnt_1" found without a clock.
        /// This is not allowed.
        /// </summary>
        internal static CyDialogResult M0027(CyStsMsgMgr msgMgr, string msgAppName, string count7Name)
        {
                    const string cys_summary = @"Count7 ""{0}"" found without a clock. This is not allowed.";
            const string cys_full = @"The Count7 component is a strictly sequential component. You must specify a clock.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0027", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0027", cys_full);
        string msgTxt   = String.Format(summary, count7Name);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0027",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        // The type changes from ERROR to WARNING here, while level DEBUG and result OK stay the
        // same as in the earlier codes.
        return msgMgr.ShowMsg(
            "mpr", "M0027", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Declared with this, so it can be called as msgMgr.Count7WithoutClk(appName, name).
        /// UnknownClockComponent, BadClockSource and CircularClockReference are also extensions;
        /// the other aliases must be called as mpr.Name(msgMgr, ...).
        /// </summary>
        internal static CyDialogResult Count7WithoutClk(this CyStsMsgMgr msgMgr, string msgAppName, string count7Name)
        {
            return M0027( msgMgr, msgAppName, count7Name);
        }

        /// <summary>
        /// Takes two details: propName fills {0} and compName fills {1}. For "Period" on "Timer_1"
        /// the summary is: Missing property "Period" on component "Timer_1".
        /// </summary>
        internal static CyDialogResult M0028(CyStsMsgMgr msgMgr, string msgAppName, string propName, string compName)
        {
                    const string cys_summary = @"Missing property ""{0}"" on component ""{1}"".";
            const string cys_full = @"A required property was missing from the component.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0028", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0028", cys_full);
        // Argument order must match placeholder order. Swapping propName and compName would print
        // the component where the property belongs.
        string msgTxt   = String.Format(summary, propName, compName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0028",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0028", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0028; same parameter order of property first, then component.
        /// </summary>
        internal static CyDialogResult MissingProperty(CyStsMsgMgr msgMgr, string msgAppName, string propName, string compName)
        {
            return M0028( msgMgr, msgAppName, propName, compName);
        }

        /// <summary>
        /// Three details fill {0}, {1} and {2}. For propName "Period", compName "Timer_1" and
        /// propValue "-1" the summary is: Property "Period" on component "Timer_1" was assigned an
        /// invalid value "-1".
        /// </summary>
        internal static CyDialogResult M0029(CyStsMsgMgr msgMgr, string msgAppName, string propName, string compName, string propValue)
        {
                    const string cys_summary = @"Property ""{0}"" on component ""{1}"" was assigned an invalid value ""{2}"".";
            const string cys_full = @"The property listed contained an invalid value.  Review the component and the value of the property and rebuild.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0029", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0029", cys_full);
        // propValue arrives as a string, so the caller chooses how a numeric or enum value is
        // rendered before it reaches the message.
        string msgTxt   = String.Format(summary, propName, compName, propValue);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0029",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0029", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0029, forwarding all three details in the same order.
        /// </summary>
        internal static CyDialogResult InvalidProperty(CyStsMsgMgr msgMgr, string msgAppName, string propName, string compName, string propValue)
        {
            return M0029( msgMgr, msgAppName, propName, compName, propValue);
        }

        /// <summary>
        /// Reports an analog loop, naming the signal where it was found. signalName fills {0}.
        /// </summary>
        internal static CyDialogResult M0030(CyStsMsgMgr msgMgr, string msgAppName, string signalName)
        {
                    const string cys_summary = @"An analog signal loop was detected at ""{0}"".";
            const string cys_full = @"Analog loops are not supported and one was detected.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0030", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0030", cys_full);
        string msgTxt   = String.Format(summary, signalName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0030",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0030", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0030.
        /// </summary>
        internal static CyDialogResult AnalogLoopDetected(CyStsMsgMgr msgMgr, string msgAppName, string signalName)
        {
            return M0030( msgMgr, msgAppName, signalName);
        }

        /// <summary>
        /// Parameters come as port then signal, but the template uses {1} before {0}. With portName
        /// "P0" and signalName "Vin" the text reads: Attempted to assign an analog signal "Vin" to
        /// a digital port "P0".
        /// </summary>
        internal static CyDialogResult M0031(CyStsMsgMgr msgMgr, string msgAppName, string portName, string signalName)
        {
                    const string cys_summary = @"Attempted to assign an analog signal ""{1}"" to a digital port ""{0}"".";
            const string cys_full = @"Cannot connect an analog signal to a digital port.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0031", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0031", cys_full);
        // portName stays argument 0 and signalName argument 1. A localized template must keep
        // those index meanings even if it orders them differently.
        string msgTxt   = String.Format(summary, portName, signalName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0031",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0031", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0031 that keeps the port-first parameter order.
        /// </summary>
        internal static CyDialogResult InvalidAnalogAssignment(CyStsMsgMgr msgMgr, string msgAppName, string portName, string signalName)
        {
            return M0031( msgMgr, msgAppName, portName, signalName);
        }

        /// <summary>
        /// Reports an equation that has both analog and digital signals attached. equationName
        /// fills {0}.
        /// </summary>
        internal static CyDialogResult M0032(CyStsMsgMgr msgMgr, string msgAppName, string equationName)
        {
                    const string cys_summary = @"Both analog and digital signals were found on equation ""{0}"".";
            const string cys_full = @"Both analog and digital signals were found connected to an equation.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0032", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0032", cys_full);
        string msgTxt   = String.Format(summary, equationName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0032",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0032", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0032.
        /// </summary>
        internal static CyDialogResult MixedSignalsOnEqn(CyStsMsgMgr msgMgr, string msgAppName, string equationName)
        {
            return M0032( msgMgr, msgAppName, equationName);
        }

        /// <summary>
        /// portName fills {0} and compName fills {1}. For "sda" on "I2C_1" the summary is:
        /// Connection "sda" on I2C component "I2C_1" must connect to a top level terminal when
        /// configured for wakeup.
        /// </summary>
        internal static CyDialogResult M0033(CyStsMsgMgr msgMgr, string msgAppName, string portName, string compName)
        {
                    const string cys_summary = @"Connection ""{0}"" on I2C component ""{1}"" must connect to a top level terminal when configured for wakeup.";
            const string cys_full = @"The hardware I2C component must connect the SDA and SCL to a top level terminal when the I2C block requests wakeup functionality.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0033", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0033", cys_full);
        string msgTxt   = String.Format(summary, portName, compName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0033",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0033", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0033 with the connection name first and the component name second.
        /// </summary>
        internal static CyDialogResult InvalidI2CConnection(CyStsMsgMgr msgMgr, string msgAppName, string portName, string compName)
        {
            return M0033( msgMgr, msgAppName, portName, compName);
        }

        /// <summary>
        /// dataInput is inserted without quotes. For "3" the summary reads: Multiple signals found
        /// between VIDACs on data input 3.
        /// </summary>
        internal static CyDialogResult M0034(CyStsMsgMgr msgMgr, string msgAppName, string dataInput)
        {
                    const string cys_summary = @"Multiple signals found between VIDACs on data input {0}.";
            const string cys_full = @"VIDACs all share the same data inputs and therefore should have the same signals between them.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0034", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0034", cys_full);
        string msgTxt   = String.Format(summary, dataInput);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0034",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0034", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0034.
        /// </summary>
        internal static CyDialogResult InvalidVidacData(CyStsMsgMgr msgMgr, string msgAppName, string dataInput)
        {
            return M0034( msgMgr, msgAppName, dataInput);
        }

        /// <summary>
        /// decimatorName fills {0} and dsmName fills {1}, which follows a semicolon. For "Dec_1"
        /// and "DSM_1" the text is: Decimator "Dec_1" not using the same clock as the DSM providing
        /// data; "DSM_1".
        /// </summary>
        internal static CyDialogResult M0035(CyStsMsgMgr msgMgr, string msgAppName, string decimatorName, string dsmName)
        {
                    const string cys_summary = @"Decimator ""{0}"" not using the same clock as the DSM providing data; ""{1}"".";
            const string cys_full = @"A decimator must use the same clock as the DSM providing it data.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0035", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0035", cys_full);
        string msgTxt   = String.Format(summary, decimatorName, dsmName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0035",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0035", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0035, decimator first.
        /// </summary>
        internal static CyDialogResult InvalidDecimatorClock(CyStsMsgMgr msgMgr, string msgAppName, string decimatorName, string dsmName)
        {
            return M0035( msgMgr, msgAppName, decimatorName, dsmName);
        }

        /// <summary>
        /// Names the two analog signals joined by an equation, in the order the caller passes them,
        /// as {0} then {1}.
        /// </summary>
        internal static CyDialogResult M0036(CyStsMsgMgr msgMgr, string msgAppName, string firstSignalName, string secondSignalname)
        {
                    const string cys_summary = @"Equation detected connecting analog signals ""{0}"" and ""{1}"".";
            const string cys_full = @"Equations cannot be used to connect analog signals, use cy_connect components instead.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0036", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0036", cys_full);
        string msgTxt   = String.Format(summary, firstSignalName, secondSignalname);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0036",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0036", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0036.
        /// </summary>
        internal static CyDialogResult InvalidAnalogEquation(CyStsMsgMgr msgMgr, string msgAppName, string firstSignalName, string secondSignalname)
        {
            return M0036( msgMgr, msgAppName, firstSignalName, secondSignalname);
        }

        /// <summary>
        /// Works differently from the rest. It takes a notice set instead of a manager, needs no
        /// detail arguments, and returns the CyStsMsg from ShowNotice rather than a dialog result.
        /// projectID may be null because it is a nullable Guid, and locs and agent are passed
        /// through untouched.
        /// </summary>
        internal static CyStsMsg M0037(CyStsMsgNoticeSet set, Guid? projectID, object agent, IEnumerable<CyDocLoc> locs, string msgAppName)
        {
                   // The manager is read from the set, so the lookups and the notice go through
                   // the manager the set exposes.
                   CyStsMsgMgr msgMgr         = set.MsgMgr;
        const string cys_summary  = @"Unused pieces of the design have been optimized out. See the Tech mapping section of the report file for details.";
        const string cys_full     = @"One or more components was determined to be unused and was removed to reduce the resource count.  Details about what component instances were removed can be found in the Tech mapping section of the report file.";
        string       summary      = msgMgr.GetLocalizedSummary("mpr",  "M0037", cys_summary);
        string       full         = msgMgr.GetLocalizedDesc   ("mpr",  "M0037", cys_full);
        // String.Format is called with no arguments, so the localized summary must contain no
        // placeholders. Any literal brace in it has to be doubled, or the call throws
        // FormatException.
        string       msgTxt       = String.Format(summary);
        CyDocLoc     noteLoc;
        string       breakStr     = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0037",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        // The notice receives the set, project id, component and code, the summary and full texts,
        // the caller's locations and agent, at level DEBUG and type INFO.
        return       msgMgr.ShowNotice(
            set,      projectID,      "mpr",    "M0037", msgTxt, full, locs, agent,
            CyStsMsgLevel.DEBUG, CyStsMsgType.INFO);
        
        }

        /// <summary>
        /// Alias of M0037 with the same notice-set parameters.
        /// </summary>
        internal static CyStsMsg RemovingUnusedComponent(CyStsMsgNoticeSet set, Guid? projectID, object agent, IEnumerable<CyDocLoc> locs, string msgAppName)
        {
            return M0037( set, projectID, agent, locs, msgAppName);
        }

        /// <summary>
        /// srcClockName fills {0} and outClockName fills {1}. For source "PLL_X" and clock "Clk_1"
        /// the summary is: Unknown clock-source "PLL_X" for clock "Clk_1". Perhaps optimized out
        /// during synthesis?
        /// </summary>
        internal static CyDialogResult M0038(CyStsMsgMgr msgMgr, string msgAppName, string srcClockName, string outClockName)
        {
                    const string cys_summary = @"Unknown clock-source ""{0}"" for clock ""{1}"". Perhaps optimized out during synthesis?";
            const string cys_full = @"The source clock signal could not be found. This is usually the result of optimization or an out of date design with respect to the design-wide clock manager.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0038", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0038", cys_full);
        string msgTxt   = String.Format(summary, srcClockName, outClockName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0038",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0038", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0038, source clock first.
        /// </summary>
        internal static CyDialogResult UnknownClockSource(CyStsMsgMgr msgMgr, string msgAppName, string srcClockName, string outClockName)
        {
            return M0038( msgMgr, msgAppName, srcClockName, outClockName);
        }

        /// <summary>
        /// Reports a clock instance name that the mapper could not resolve. instName fills {0}.
        /// </summary>
        internal static CyDialogResult M0039(CyStsMsgMgr msgMgr, string msgAppName, string instName)
        {
                    const string cys_summary = @"Unknown clock component ""{0}"".";
            const string cys_full = @"The clock instance could not be found in the design wide clock manager. This can happen if the clock instance was entered into Verilog source directly, which is not supported.  If this was not the case, contact Customer Support.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0039", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0039", cys_full);
        string msgTxt   = String.Format(summary, instName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0039",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0039", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Extension form, so it can be called as msgMgr.UnknownClockComponent(appName, instName).
        /// </summary>
        internal static CyDialogResult UnknownClockComponent(this CyStsMsgMgr msgMgr, string msgAppName, string instName)
        {
            return M0039( msgMgr, msgAppName, instName);
        }

        /// <summary>
        /// maxClks is an int and is formatted by String.Format with the current culture. For
        /// clkName "Clk_A", maxClks 8 and clkDomain "digital" the summary is: Clock "Clk_A"
        /// specifies a GLOBAL clock. Max of 8 digital global clocks already used up.
        /// </summary>
        internal static CyDialogResult M0040(CyStsMsgMgr msgMgr, string msgAppName, string clkName, int maxClks, string clkDomain)
        {
                    const string cys_summary = @"Clock ""{0}"" specifies a GLOBAL clock. Max of {1} {2} global clocks already used up.";
            const string cys_full = @"Too many global clocks requested. There is a maximum number of global clocks (digital or analog) available depending on the device selected.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0040", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0040", cys_full);
        // clkDomain is inserted between the count and "global clocks", so callers pass a domain
        // word such as the one in the example above.
        string msgTxt   = String.Format(summary, clkName, maxClks, clkDomain);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0040",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0040", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0040 with the same three details.
        /// </summary>
        internal static CyDialogResult OutOfGlobalClocks(CyStsMsgMgr msgMgr, string msgAppName, string clkName, int maxClks, string clkDomain)
        {
            return M0040( msgMgr, msgAppName, clkName, maxClks, clkDomain);
        }

        /// <summary>
        /// Three details, where {1}:{2} joins instance and port with a colon. For clkName "AClk",
        /// instName "UDB_1" and portName "clock" the text ends with "UDB_1:clock".
        /// </summary>
        internal static CyDialogResult M0041(CyStsMsgMgr msgMgr, string msgAppName, string clkName, string instName, string portName)
        {
                    const string cys_summary = @"Invalid connection for analog clock ""{0}"" connected to ""{1}:{2}"".";
            const string cys_full = @"An analog clock is connected to a digital port that does not have access to analog clocks. Analog clocks typically can only connect special analog blocks for the purpose of clocking them only.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0041", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0041", cys_full);
        // The colon is part of the template, so passing a port name that already includes its
        // instance prefix would print that prefix twice.
        string msgTxt   = String.Format(summary, clkName, instName, portName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0041",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0041", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0041.
        /// </summary>
        internal static CyDialogResult InvalidAnalogClockConn(CyStsMsgMgr msgMgr, string msgAppName, string clkName, string instName, string portName)
        {
            return M0041( msgMgr, msgAppName, clkName, instName, portName);
        }

        /// <summary>
        /// Mirrors M0041 for a digital clock reaching an analog block. It uses the same three
        /// details and the same instance:port format.
        /// </summary>
        internal static CyDialogResult M0042(CyStsMsgMgr msgMgr, string msgAppName, string clkName, string instName, string portName)
        {
                    const string cys_summary = @"Invalid connection for digital clock ""{0}"" connected to ""{1}:{2}"".";
            const string cys_full = @"A digital clock is connected to an analog block. Analog blocks typically live in a separate domain and do not have access to digital clocks.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0042", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0042", cys_full);
        string msgTxt   = String.Format(summary, clkName, instName, portName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0042",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0042", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Alias of M0042.
        /// </summary>
        internal static CyDialogResult InvalidDigitalClockConn(CyStsMsgMgr msgMgr, string msgAppName, string clkName, string instName, string portName)
        {
            return M0042( msgMgr, msgAppName, clkName, instName, portName);
        }

        /// <summary>
        /// Reports a clock whose source could not be determined. clkName fills {0}.
        /// </summary>
        internal static CyDialogResult M0043(CyStsMsgMgr msgMgr, string msgAppName, string clkName)
        {
                    const string cys_summary = @"Could not determine clock source for clock ""{0}"". Perhaps an internal error.";
            const string cys_full = @"All generated clocks must have a proper source clock. Either the source clock disappeared due to optimization or more likely, this is an internal error because the design-wide-resource editor for clocks should have produced a proper DRC error for this.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0043", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0043", cys_full);
        string msgTxt   = String.Format(summary, clkName);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0043",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0043", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Extension form of M0043, callable as msgMgr.BadClockSource(appName, clkName).
        /// </summary>
        internal static CyDialogResult BadClockSource(this CyStsMsgMgr msgMgr, string msgAppName, string clkName)
        {
            return M0043( msgMgr, msgAppName, clkName);
        }

        /// <summary>
        /// clkName fills {0}, and path fills {1} as one caller-built string inserted verbatim
        /// inside quotes. This method does no formatting of the dependency chain itself.
        /// </summary>
        internal static CyDialogResult M0044(CyStsMsgMgr msgMgr, string msgAppName, string clkName, string path)
        {
                    const string cys_summary = @"Clock generator ""{0}"" depends on itself. Dependencies = ""{1}"".";
            const string cys_full = @"A clock generator cannot depend on itself. This would be considered a recursive relationship and is not supported.";
                    string summary = msgMgr.GetLocalizedSummary("mpr", "M0044", cys_summary);
        string full     = msgMgr.GetLocalizedDesc   ("mpr", "M0044", cys_full);
        string msgTxt   = String.Format(summary, clkName, path);
        CyDocLoc noteLoc;
        string breakStr = msgMgr.CyFormatMsg(out noteLoc, "mpr", "M0044",
            CyStsMsgFormat.FULL, msgTxt, msgAppName);
        return msgMgr.ShowMsg(
            "mpr", "M0044", breakStr, msgTxt, full, null,
            CyStsMsgLevel.DEBUG, CyStsMsgType.WARNING, CyStsMsgResult.OK,
            noteLoc, null, null, null, null, null);

        }

        /// <summary>
        /// Extension form of M0044, forwarding the clock name and dependency text unchanged.
        /// </summary>
        internal static CyDialogResult CircularClockReference(this CyStsMsgMgr msgMgr, string msgAppName, string clkName, string path)
        {
            return M0044( msgMgr, msgAppName, clkName, path);
        }
    }
}
