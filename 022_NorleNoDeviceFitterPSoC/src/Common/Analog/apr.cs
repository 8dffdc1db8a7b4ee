/*
 * Builds and sends the status messages of the analog placement and routing stage through the
 * message manager the caller passes in. Each numbered method M00xx looks up a localized summary
 * and description under the "apr" key and its own id, fills the summary's placeholders with its
 * arguments, and builds a log string and a document location with CyFormatMsg. It then hands these
 * to ShowMsg and returns ShowMsg's dialog result. Each descriptively named method forwards its
 * arguments unchanged to one numbered method. No state is kept between calls, and the only order
 * that matters is the lookup, format, CyFormatMsg, ShowMsg sequence inside each method.
 */
namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    using System;

    /// <summary>
    ///  Analog Placer and Router (APR)
    /// </summary>
    internal static partial class apr
    {
        /// <summary>
        /// M0000 reports an invalid analog graph as an ERROR-type message, with the caller's reason
        /// appended to the summary. For example, reason "cycle found" gives the summary "The analog
        /// graph is invalid: cycle found". The dialog result from ShowMsg is passed straight back,
        /// so the caller decides what to do with the user's answer.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0000 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string reason)
        {
            // Get the summary and description format strings.
            string summaryFormat = "The analog graph is invalid: {0}";
            // The description has no placeholders and is never passed to String.Format. Braces in
            // it, or in a localized replacement for it, therefore need no escaping and cannot
            // cause a format exception.
            string descFormat = "The analog graph specified is invalid.  Analog place and route cannot continue.";
            // The pair ("apr", "M0000") selects the localized text, and the English literal is
            // supplied alongside it. Only the returned string is formatted, so a translated
            // summary must keep {0} or the reason will not appear. It must also not use an index
            // above {0}, or String.Format throws FormatException.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0000", summaryFormat);
            // The summary and description are looked up separately under the same key pair, so
            // either one can be localized while the other keeps its English text.
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0000", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, reason);
            // Unlike the summary, the description is used exactly as returned by the lookup.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // CyFormatMsg has to run before ShowMsg because it assigns newCyDocLoc through the out
            // parameter, and C# will not let that variable be read before then. It gets the
            // summary after formatting, so the log string carries the inserted reason rather than
            // the raw {0}. Every numbered method passes level INFO and result OK to ShowMsg; only
            // the message type differs.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0000",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0000", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// InvalidGraph adds no logic. Its output and return value are exactly those of M0000 for
        /// the same arguments.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidGraph (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string reason)
        {
            // The reason is forwarded in the same position, so it lands in the summary's {0}.
            return M0000(msgMgr, msgAppName, reason);
        }

        /// <summary>
        /// M0001 reports that the mapped design is invalid, as an ERROR-type message. Apart from
        /// the manager and the application name, it takes no arguments.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0001 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName)
        {
            // Get the summary and description format strings.
            string summaryFormat = "The design is invalid.";
            // The summary and description here are both fixed sentences, with nothing inserted
            // into either.
            string descFormat = "The specified mapped design is invalid.";
            // The summary has no placeholder, and String.Format below receives no arguments. A
            // localized M0001 summary containing any {n}, or a lone brace, would therefore throw
            // FormatException instead of producing a message.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0001", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0001", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted);
            // The description is taken unchanged from the lookup.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // msgAppName is used only in this call and never reaches ShowMsg directly, so it
            // influences only what CyFormatMsg returns.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0001",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0001", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// InvalidDesign forwards to M0001 and returns its dialog result unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidDesign (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName)
        {
            return M0001(msgMgr, msgAppName);
        }

        /// <summary>
        /// M0002 is one of only two numbered methods that use the WARNING type; the other is M0021.
        /// It reports an analog signal with a single connected terminal, named by the signal
        /// argument.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0002 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string signal)
        {
            // Get the summary and description format strings.
            string summaryFormat = "Analog signal \"{0}\" is connected to one terminal only.";
            // The description says the signal will be ignored. This method only reports that; it
            // changes nothing in the design.
            string descFormat = "Some connection is missing in your analog design. This signal will be ignored.";
            // The lookup is keyed by "M0002", so a translated summary must keep {0} for the signal
            // name.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0002", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0002", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, signal);
            // For example, signal "Net_5" gives the summary: Analog signal "Net_5" is connected to
            // one terminal only. A null signal leaves the quotes empty, because String.Format
            // writes null arguments as empty text.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The log string is built with the LOG format flag from the already filled summary, so
            // the signal name appears in the log too.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0002",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0002", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.WARNING, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// UnconnectedAnalogWire forwards the signal name unchanged, so it produces M0002's
        /// WARNING, not an ERROR.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnconnectedAnalogWire (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string signal)
        {
            return M0002(msgMgr, msgAppName, signal);
        }

        /// <summary>
        /// M0003 reports that no analog routing solution was found, as an ERROR-type message with
        /// no inserted values.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0003 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName)
        {
            // Get the summary and description format strings.
            string summaryFormat = "Unable to find a solution for the analog routing.";
            // The description names congestion or other constraints as possible causes. No detail
            // about the failed net is passed here; M0021 carries that.
            string descFormat = "The analog side could not be routed due to congestion or other constraints.";
            // As with M0001, String.Format below gets no arguments, so a localized summary for
            // this id must not contain placeholders.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0003", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0003", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted);
            // The description reaches ShowMsg as returned by the lookup.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // newCyDocLoc is filled here and used only as ShowMsg's location argument.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0003",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0003", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// UnableToRoute returns M0003's dialog result unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnableToRoute (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName)
        {
            return M0003(msgMgr, msgAppName);
        }

        /// <summary>
        /// M0004 reports a wire name that is missing from the WireDefines section of the analog
        /// connectivity file, as an ERROR-type message. The name goes into the quoted {0}.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0004 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string wirename)
        {
            // Get the summary and description format strings.
            string summaryFormat = "The wire \"{0}\" was not defined in the WireDefines section of the analog connectivity file.";
            // The description starts with a line break and indentation and ends with a line break
            // and spaces. Nothing in this method trims or formats it, so that layout reaches
            // ShowMsg as written unless the lookup returns other text.
            string descFormat = "\r\n      The analog connectivity file is incorrect or corrupt; Routing cannot continue.\r\n      Contact Customer Support.\r\n    ";
            // M0004 and M0005 use the same description literal, but each is looked up under its
            // own id, so their localized descriptions can differ.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0004", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0004", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, wirename);
            // The description is used as returned, so its leading and trailing whitespace is kept.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The wire name is already in the summary by this point, so the log string shows which
            // wire failed.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0004",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0004", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// InvalidWireName forwards the wire name unchanged to M0004.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidWireName (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string wirename)
        {
            return M0004(msgMgr, msgAppName, wirename);
        }

        /// <summary>
        /// M0005 is the counterpart of M0004 for a wire that is defined but never used in the
        /// connectivity file. It is also an ERROR-type message with the wire name in {0}.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0005 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string wirename)
        {
            // Get the summary and description format strings.
            string summaryFormat = "The wire \"{0}\" was defined but it wasn't used in the analog connectivity file.";
            // This literal is the same text as M0004's description.
            string descFormat = "\r\n      The analog connectivity file is incorrect or corrupt; Routing cannot continue.\r\n      Contact Customer Support.\r\n    ";
            // The description is looked up by "M0005", not "M0004", even though the fallback text
            // is shared.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0005", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0005", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, wirename);
            // The description is left unformatted, like every description here.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The LOG format is chosen for the log string. ShowMsg then gets this string together
            // with the separate summary and description.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0005",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0005", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// UnusedWireName returns M0005's result unchanged.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnusedWireName (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string wirename)
        {
            return M0005(msgMgr, msgAppName, wirename);
        }

        /// <summary>
        /// M0006 reports an invalid location directive as an ERROR-type message. location fills
        /// {0}, cellName fills {1}, and details fills {2}, the text in parentheses. For example,
        /// location "X", cellName "Opamp_1" and details "no such box" give: The location directive
        /// "X" for component "Opamp_1" is invalid. (no such box)
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0006 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string location,
                                                                                                          string cellName,
                                                                                                          string details)
        {
            // Get the summary and description format strings.
            string summaryFormat = "The location directive \"{0}\" for component \"{1}\" is invalid. ({2})";
            // The description is generic and does not name the component; only the summary
            // identifies which directive failed.
            string descFormat = "\r\n      The fixed location of at least one item is incorrect. Ensure that all the locked pins and placement directives are correct.\r\n      Placement will now quit.\r\n    ";
            // A translation of this summary can reorder {0}, {1} and {2} freely, because
            // String.Format places the arguments by index.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0006", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0006", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, location, cellName, details);
            // The description is taken from the lookup without change.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // This call runs after String.Format, so all three inserted values appear in the log
            // string.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0006",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0006", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// BadFixedLocation forwards location, cellName and details in that order. Swapping two of
        /// them at a call site would swap their places in the summary.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult BadFixedLocation (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string location,
                                                                                                          string cellName,
                                                                                                          string details)
        {
            // The arguments keep their positions, so the caller's location still lands in {0}.
            return M0006(msgMgr, msgAppName, location, cellName, details);
        }

        /// <summary>
        /// M0008 reports that one named component could not be placed, as an ERROR-type message.
        /// The component name is the only inserted value.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0008 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string componentName)
        {
            // Get the summary and description format strings.
            string summaryFormat = "Unable to place component \"{0}\". Either the design is bigger than this chip can handle, or the design is over-constrained and there are not enough resources to satisfy the constraints.";
            // The description explains both causes, too many resources and an over-constrained
            // design, in one paragraph ending with a line break and spaces. Like the other
            // descriptions, it is not formatted.
            string descFormat = "The design cannot be placed in the selected device. This can occur because more resources were requested than are available for the selected device; for example, requesting 5 VIDACs when only 4 are available.  The failure to fit can also occur if the design is over-constrained for the selected device; for example, some members of the PSoC 3 family tie the output of an Opamp to a pin. If that pin is otherwise used, then the corresponding Opamp is not available.  Since the design cannot be placed, the fitter operation must terminate.\r\n    ";
            // The lookup key "M0008" keeps this summary separate from M0006's placement message,
            // even though both are placement errors.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0008", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0008", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, componentName);
            // The description passes through unchanged.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The component name already sits in the summary used for the log string.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0008",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0008", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// NotEnoughBoxes forwards the component name to M0008 and returns its result.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NotEnoughBoxes (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string componentName)
        {
            // This is a plain pass-through; the name is not validated here.
            return M0008(msgMgr, msgAppName, componentName);
        }
        /// <summary>
        /// M0009 reports a pin that does not exist, as an ERROR-type message. port and io are ints,
        /// which String.Format formats with the current culture. For example, componentName
        /// "Pin_1", port 2 and io 5 give: IO "Pin_1" cannot be placed into "P2[5]" because the pin
        /// does not exist. There is no range check, so a negative port prints as "P-1[...]".
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0009 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string componentName,
                                                                                                          int port,
                                                                                                          int io)
        {
            // Get the summary and description format strings.
            string summaryFormat = "IO \"{0}\" cannot be placed into \"P{1}[{2}]\" because the pin does not exist.";
            // The description tells the user to choose another pin or device, but the method does
            // not stop the fitter itself; it only returns ShowMsg's result.
            string descFormat = "\r\n      This pin does not exist on the selected device.  Try selecting another pin or another device.\r\n      The fitter will now quit.\r\n    ";
            // The summary is keyed by "M0009", so a translation must keep {1} and {2} to show the
            // port and pin numbers.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0009", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0009", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, componentName, port, io);
            // The description is not formatted, so the numbers appear only in the summary.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The log string gets the summary with the numbers already inserted.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0009",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0009", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// IoPlacementIsInvalid passes port before io, matching M0009's order.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult IoPlacementIsInvalid (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string componentName,
                                                                                                          int port,
                                                                                                          int io)
        {
            // Keeping this order puts port in {1} and io in {2}.
            return M0009(msgMgr, msgAppName, componentName, port, io);
        }

        /// <summary>
        /// M0010 extends M0009 with a fourth placeholder for the unsupported features, and is also
        /// an ERROR-type message. features is inserted as given. For example, features "analog,
        /// SIO" gives a summary ending in: does not support the required feature(s): analog, SIO.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0010 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string componentName,
                                                                                                          int port,
                                                                                                          int io,
                                                                                                          string features)
        {
            // Get the summary and description format strings.
            string summaryFormat = "IO \"{0}\" cannot be placed into \"P{1}[{2}]\" because the pin does not support the required feature(s): {3}.";
            // The description does not repeat the features; the caller's list appears only in the
            // summary.
            string descFormat = "\r\n      The specified pin does not support the required feature(s).\r\n    ";
            // A localized summary for M0010 may use {0} through {3}; any higher index throws when
            // formatted.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0010", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0010", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, componentName, port, io, features);
            // The description is used as returned.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // CyFormatMsg receives the summary with all four values inserted.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0010",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0010", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// IoCapMisMatch forwards componentName, port, io and features unchanged to M0010.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult IoCapMisMatch (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string componentName,
                                                                                                          int port,
                                                                                                          int io,
                                                                                                          string features)
        {
            // The argument order here matches M0010's parameters exactly.
            return M0010(msgMgr, msgAppName, componentName, port, io, features);
        }

        /// <summary>
        /// M0011 reports an attempt to place a component into a box that another component already
        /// holds, as an ERROR-type message. componentName fills {0}, boxName fills {1}, and
        /// otherCompName (the current occupant) fills {2}.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0011 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string componentName,
                                                                                                          string boxName,
                                                                                                          string otherCompName)
        {
            // Get the summary and description format strings.
            string summaryFormat = "Cannot place \"{0}\" into \"{1}\" because the box is already occupied by \"{2}\".";
            // The description speaks of locked pins and placement directives in general; the three
            // names appear only in the summary.
            string descFormat = "\r\n      There is already a cell in the location and the placer attempted to add another cell to that location. Ensure that all the locked pins and placement directives are correct.\r\n      The fitter will now quit.\r\n    ";
            // The same three-placeholder layout must survive in any localized summary stored under
            // "M0011".
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0011", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0011", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, componentName, boxName, otherCompName);
            // The description is passed on without formatting.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The log string shows both the new component and the occupying one.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0011",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0011", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// DoubleStuffed forwards the three names in order. Swapping componentName and
        /// otherCompName at a call site would reverse who appears as the occupant.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult DoubleStuffed (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string componentName,
                                                                                                          string boxName,
                                                                                                          string otherCompName)
        {
            // The names go through unchanged.
            return M0011(msgMgr, msgAppName, componentName, boxName, otherCompName);
        }

        /// <summary>
        /// M0013 reports placement at a reserved location, as an ERROR-type message. Despite its
        /// name, the reason argument fills {2}, the text after "reserved by", so whatever is passed
        /// there is shown as the holder of the location.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0013 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string componentName,
                                                                                                          string location,
                                                                                                          string reason)
        {
            // Get the summary and description format strings.
            string summaryFormat = "Cannot place \"{0}\" at \"{1}\" because the location is reserved by \"{2}\".";
            // The description is fixed text that names neither the component nor the location.
            string descFormat = "\r\n      The component cannot be placed at the location because the location is in use.\r\n      The fitter will now quit.\r\n    ";
            // The key pair ("apr", "M0013") selects this message's own translations.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0013", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0013", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, componentName, location, reason);
            // The description reaches ShowMsg unchanged.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The summary passed here already includes the location and the reserving text.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0013",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0013", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// LocationReserved forwards componentName, location and reason in M0013's order.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult LocationReserved (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string componentName,
                                                                                                          string location,
                                                                                                          string reason)
        {
            // The order is preserved, so location stays in {1}.
            return M0013(msgMgr, msgAppName, componentName, location, reason);
        }
        /// <summary>
        /// M0014 reports two SIO pins whose settings are incompatible for the locations given, as
        /// an ERROR-type message. The names come first and then the locations: sio1Name {0},
        /// sio2Name {1}, sio1Loc {2}, sio2Loc {3}. For example, names "A" and "B" at "P12[0]" and
        /// "P12[1]" give: "A" and "B" cannot be placed at "P12[0]" and "P12[1]" because they do not
        /// have compatible SIO settings.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0014 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string sio1Name,
                                                                                                          string sio2Name,
                                                                                                          string sio1Loc,
                                                                                                          string sio2Loc)
        {
            // Get the summary and description format strings.
            string summaryFormat = "\"{0}\" and \"{1}\" cannot be placed at \"{2}\" and \"{3}\" because they do not have compatible SIO settings.";
            // The description lists the pairing rules, but this method checks none of them; it
            // only reports.
            string descFormat = "\r\n      The assigned location for the SIO port is illegal.\r\n      If two SIO pins are in the same pair, they must have compatible threshold, input buffer, output buffer, vtrip, and reference settings.\r\n      If an SIO pin and a GPIO pin are in the same pair, they must have compatible threshold settings and the SIO pin must not use the\r\n      differential input or regulated output features.\r\n    ";
            // The description is multi-line text with embedded line breaks, and it is looked up
            // under "M0014" like the summary.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0014", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0014", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, sio1Name, sio2Name, sio1Loc, sio2Loc);
            // The description is not run through String.Format.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // All four inserted values reach the log string through the formatted summary.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0014",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0014", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// SIOLocationInvalid keeps the names-then-locations order when forwarding to M0014.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SIOLocationInvalid (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string sio1Name,
                                                                                                          string sio2Name,
                                                                                                          string sio1Loc,
                                                                                                          string sio2Loc)
        {
            // The arguments are passed in the same order they are declared.
            return M0014(msgMgr, msgAppName, sio1Name, sio2Name, sio1Loc, sio2Loc);
        }

        /// <summary>
        /// M0015 reports an SIO port placed at a location that is not the start of a physical SIO
        /// pair, as an ERROR-type message. sioName fills {0} and location fills {1}.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0015 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string sioName,
                                                                                                          string location)
        {
            // Get the summary and description format strings.
            string summaryFormat = "SIO port \"{0}\" cannot be placed at \"{1}\". An SIO port must align with the start of the physical SIO pair.";
            // The description repeats the alignment rule from the summary, without the inserted
            // values.
            string descFormat = "\r\n      The assigned location for the SIO port is illegal. An SIO port must align with the start of the physical SIO pair.\r\n    ";
            // The description lookup is independent of the summary lookup above it.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0015", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0015", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, sioName, location);
            // The description is used as returned.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The summary given to CyFormatMsg already names the port and the location.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0015",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0015", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// GivenSIOLocationInvalid forwards sioName and location unchanged to M0015.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult GivenSIOLocationInvalid (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string sioName,
                                                                                                          string location)
        {
            // The result of M0015 is returned as is.
            return M0015(msgMgr, msgAppName, sioName, location);
        }

        /// <summary>
        /// M0016 is one of four progress messages (M0016 to M0019) sent with the MSG_PROGRESS type.
        /// It marks the start of the initial analog routing phase and takes no inserted values.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0016 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName)
        {
            // Get the summary and description format strings.
            string summaryFormat = "Beginning the initial analog routing phase.";
            // The summary and description literals are identical here, but they are still looked
            // up separately.
            string descFormat = "Beginning the initial analog routing phase.";
            // String.Format below has no arguments, so a translated summary for this id must
            // contain no placeholders or braces.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0016", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0016", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted);
            // The description passes through unchanged.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The log string is built from the fixed summary, with the LOG flag as in every
            // method.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0016",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0016", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.MSG_PROGRESS, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// RouterInitial simply calls M0016.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult RouterInitial (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName)
        {
            return M0016(msgMgr, msgAppName);
        }

        /// <summary>
        /// M0017 is a MSG_PROGRESS message for one router improvement pass, with improvePass in {0}
        /// and overUseCount in {1}. Both ints are formatted with the current culture. For example,
        /// pass 3 with an over-use count of 12 gives a summary containing "Improve 3 OverUse=12"
        /// between the rows of equals signs.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0017 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          int improvePass,
                                                                                                          int overUseCount)
        {
            // Get the summary and description format strings.
            string summaryFormat = "============ VeraRouter Improve {0} OverUse={1} ============";
            // The description is fixed, so the pass number and count appear only in the summary
            // and the log string.
            string descFormat = "Beginning the analog routing iterative improvement next step.";
            // A translated summary under "M0017" needs {0} and {1} to show the counts; any higher
            // index throws.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0017", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0017", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, improvePass, overUseCount);
            // The description is used without formatting.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // This log string changes on every pass, because the counts are already inserted into
            // the summary.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0017",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0017", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.MSG_PROGRESS, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// RouterImprove forwards improvePass and overUseCount in that order.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult RouterImprove (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          int improvePass,
                                                                                                          int overUseCount)
        {
            // The values are passed on unchanged and in the same order.
            return M0017(msgMgr, msgAppName, improvePass, overUseCount);
        }

        /// <summary>
        /// M0018 is the MSG_PROGRESS message that marks the start of the initial analog placement
        /// phase, with no inserted values.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0018 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName)
        {
            // Get the summary and description format strings.
            string summaryFormat = "Beginning the initial analog placement phase.";
            // This literal is identical to the summary above.
            string descFormat = "Beginning the initial analog placement phase.";
            // The description is still fetched under its own key and can be localized
            // independently.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0018", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0018", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted);
            // The description is returned by the lookup and used as is.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The summary has nothing inserted into it, so the log string is the same on every
            // call.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0018",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0018", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.MSG_PROGRESS, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// PlacerInitial delegates to M0018 without change.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PlacerInitial (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName)
        {
            return M0018(msgMgr, msgAppName);
        }

        /// <summary>
        /// M0019 is the MSG_PROGRESS message for the start of the analog placement improvement
        /// phase. Unlike the router's M0017, it carries no pass count.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0019 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName)
        {
            // Get the summary and description format strings.
            string summaryFormat = "The analog placement iterative improvement phase is beginning.";
            // The summary and description share the same text.
            string descFormat = "The analog placement iterative improvement phase is beginning.";
            // As in the other argument-free methods, the summary must stay free of placeholders,
            // because String.Format gets no values.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0019", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0019", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted);
            // The description is passed to ShowMsg as returned.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The log string is built from the fixed summary.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0019",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0019", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.MSG_PROGRESS, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// PlacerImprove delegates to M0019 and returns its result.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PlacerImprove (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName)
        {
            return M0019(msgMgr, msgAppName);
        }

        /// <summary>
        /// M0020 reports a USB component whose dp or dm connection is invalid, as an ERROR-type
        /// message. The component name fills {0}.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0020 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string usbComp)
        {
            // Get the summary and description format strings.
            string summaryFormat = "The USB component \"{0}\" has an invalid dp or dm connection.";
            // The description states the allowed cases: the terminal is left unconnected or tied
            // to one analog port.
            string descFormat = "The dp or dm terminal must be unconnected or connected to a single analog port.";
            // This message is keyed by "M0020" for both summary and description.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0020", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0020", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, usbComp);
            // The description is not formatted.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The USB component name reaches the log string through the summary.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0020",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0020", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// BadUsbConnection forwards the component name unchanged to M0020.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult BadUsbConnection (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string usbComp)
        {
            // The return value is M0020's dialog result.
            return M0020(msgMgr, msgAppName, usbComp);
        }

        /// <summary>
        /// M0021 reports a failed net route as a WARNING, not an ERROR, with five placeholders:
        /// netName {0}, errorMsg {1}, ports {2}, sources {3} and targets {4}. The summary starts
        /// with a newline and has one after each field, so it spans several indented lines, one for
        /// the net name and one for each of the four detail fields.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0021 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string netName,
                                                                                                          string errorMsg,
                                                                                                          string ports,
                                                                                                          string sources,
                                                                                                          string targets)
        {
            // Get the summary and description format strings.
            string summaryFormat = "\n      Failed to route net \"{0}\".\n      Error: {1}\n      Ports: {2}\n      Sources: {3}\n      Targets: {4}\n    ";
            // The description is a single fixed sentence; all the per-net detail is in the
            // summary.
            string descFormat = "The analog router failed to find a route for the specified net.";
            // A localized summary may drop or reorder the five fields, but any index above {4}
            // throws FormatException.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0021", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0021", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, netName, errorMsg, ports, sources, targets);
            // The description reaches ShowMsg unchanged.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The multi-line summary is passed whole to CyFormatMsg, so the log string carries the
            // same line breaks.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0021",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0021", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.WARNING, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }

        /// <summary>
        /// RouteFailed forwards its five strings in M0021's order. Each is inserted verbatim, so
        /// callers must prepare lists such as ports or sources as text themselves.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult RouteFailed (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string netName,
                                                                                                          string errorMsg,
                                                                                                          string ports,
                                                                                                          string sources,
                                                                                                          string targets)
        {
            // This is a direct pass-through, with the arguments in declaration order.
            return M0021(msgMgr, msgAppName, netName, errorMsg, ports, sources, targets);
        }
        /// <summary>
        /// M0022 reports a CapSense buffer whose connected components are on more than one side, as
        /// an ERROR-type message. name fills {0}, and fixedcomps is inserted as a block on its own
        /// indented line in {1}.
        /// </summary>
        internal static NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0022 (NorleNo.Common.Base.CyStsMsgMgr msgMgr,
                                                                                                          string msgAppName,
                                                                                                          string name,
                                                                                                          string fixedcomps)
        {
            // Get the summary and description format strings.
            string summaryFormat = "\n      The CapSense buffer \"{0}\" must be connected to components on a single side. The connected components with placement directives:\n      {1}\n    ";
            // The description explains the one-buffer exception to the same-side rule. It is
            // multi-line text passed on without formatting.
            string descFormat = "\r\n      All components connected to a CapSense buffer must be connected \r\n      on the same side, unless there is only one CapSense buffer. If \r\n      there is only one CapSense buffer, then the IO pins connected to \r\n      the Vout terminal may be on the opposite side.  Modify the fixed \r\n      placement directives for components connected to the CapSense \r\n      buffer (listed above) so they are all on the same side.\r\n    ";
            // The description is looked up under "M0022" like the summary, so it can be replaced
            // by a localized version.
            string summaryFormatted = msgMgr.GetLocalizedSummary("apr", "M0022", summaryFormat);
            string descFormatted = msgMgr.GetLocalizedDesc("apr", "M0022", descFormat);

            // Insert the arguments.
            string summary = String.Format(summaryFormatted, name, fixedcomps);
            // The description is used as returned.
            string desc = descFormatted;

            // Format a string for logging and for display.
            NorleNo.Common.Base.CyDocLoc newCyDocLoc;
            // The log string gets the summary with the buffer name and the component list already
            // inserted.
            string logStr= msgMgr.CyFormatMsg(out newCyDocLoc, "apr", "M0022",
                                                 NorleNo.Common.Base.CyStsMsgFormat.LOG, summary, msgAppName);
            // Setup the message.
            return msgMgr.ShowMsg("apr", "M0022", logStr, summary, desc, null, NorleNo.Common.Base.CyStsMsgLevel.INFO,
                                  NorleNo.Common.Base.CyStsMsgType.ERROR, NorleNo.Common.Base.CyStsMsgResult.OK,
                                  newCyDocLoc, null, null, null, null, null);
        }
    }
}
