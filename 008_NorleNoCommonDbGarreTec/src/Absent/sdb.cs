// Written from its callers (absent from the first commit): the S3 database's own messages,
// shown through the message manager like the base part's bse messages.
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Holds two kinds of message. The Show-based ones display a message through CyStsMsgMgr and
    /// return the dialog result. The Notice-based ones add a design error to a notice set and
    /// return nothing.
    /// </summary>
    public static class sdb
    {
        /// <summary>
        /// Passed with every id, so localized text is looked up under this module.
        /// </summary>
        private const string MODULE = "sdb";

        /// <summary>
        /// Shared by every dialog-style message. It localizes the summary and description by module
        /// and id, passing the English text along. It then formats the summary, computes the level
        /// and shows the message.
        /// </summary>
        private static CyStsMsgDisp.CyDialogResult Show(CyStsMsgMgr msgMgr, string id, string summary, string desc,
            CyStsMsgType type, CyStsMsgResult result, params object[] args)
        {
            // The arguments are formatted into the localized summary, so a translation must keep
            // the same {n} placeholders. A stray brace or a placeholder with no argument makes
            // string.Format throw a FormatException.
            string msgText = string.Format(msgMgr.GetLocalizedSummary(MODULE, id, summary), args);
            // The description is not formatted, so any braces in it appear as they stand.
            string msgDesc = msgMgr.GetLocalizedDesc(MODULE, id, desc);
            CyDocLoc loc;
            // CyFormatMsg also gives the document location that is passed on to ShowMsg.
            string msgSummaryText = msgMgr.CyFormatMsg(out loc, MODULE, id, CyStsMsgFormat.PLAIN, msgText);
            // Information messages go out at LEVEL_1; warnings, errors and every other type go out
            // at LEVEL_0.
            CyStsMsgLevel level = type == CyStsMsgType.INFORMATION ? CyStsMsgLevel.LEVEL_1 : CyStsMsgLevel.LEVEL_0;
            return msgMgr.ShowMsg(MODULE, id, msgSummaryText, msgText, msgDesc, null, level, type, result, loc);
        }

        public static CyStsMsgDisp.CyDialogResult InvalidLineShapePoints(CyStsMsgMgr msgMgr, string why)
        {
            // The why text fills {0}; a null why formats as an empty string.
            return Show(msgMgr, "M0001", "Invalid line points: {0}", "The line's points could not be used.", CyStsMsgType.ERROR, CyStsMsgResult.OK, why);
        }

        public static CyStsMsgDisp.CyDialogResult NotAllShapesAddedToClosedShape(CyStsMsgMgr msgMgr)
        {
            return Show(msgMgr, "M0002", "Not all shapes were added to the closed shape.", "Only lines and curves that join end to end make a closed shape.", CyStsMsgType.WARNING, CyStsMsgResult.OK);
        }

        public static CyStsMsgDisp.CyDialogResult CustomizerBug(CyStsMsgMgr msgMgr, string component, string method, string why)
        {
            // The three arguments fill {0}, {1} and {2} in order: component, method, why.
            return Show(msgMgr, "M0003", "The customizer of '{0}' failed in {1}: {2}", "The component's customizer threw an exception.", CyStsMsgType.ERROR, CyStsMsgResult.OK, component, method, why);
        }

        public static CyStsMsgDisp.CyDialogResult ComponentUpdateLogError(CyStsMsgMgr msgMgr)
        {
            return Show(msgMgr, "M0011", "The component update log could not be written.", "The log of the component update, beside the workspace, could not be created or appended to.", CyStsMsgType.WARNING, CyStsMsgResult.OK);
        }

        /// <summary>A design rule check of an instance's customizer, as a build shows it (the editor shows it as notice D0002).</summary>
        public static CyStsMsgDisp.CyDialogResult InstDRC(CyStsMsgMgr msgMgr, string instName, string message, CyStsMsgType type)
        {
            // The type comes from the caller, so this id can be an error, a warning or
            // information. Show derives the level from that type.
            return Show(msgMgr, "D0002", "{0}: {1}", "The component's customizer finds the instance's settings in error.", type, CyStsMsgResult.OK, instName, message);
        }

        public static CyStsMsgDisp.CyDialogResult ParamsNotCommitted(CyStsMsgMgr msgMgr, string inst, string why)
        {
            return Show(msgMgr, "M0004", "The parameters of '{0}' were not changed: {1}", "A parameter's value is in error.", CyStsMsgType.ERROR, CyStsMsgResult.OK, inst, why);
        }

        public static CyStsMsgDisp.CyDialogResult InValidParameter(CyStsMsgMgr msgMgr, string why)
        {
            // The summary is only the caller's text, so braces in why are not read as
            // placeholders.
            return Show(msgMgr, "M0005", "{0}", "A parameter's definition is in error.", CyStsMsgType.ERROR, CyStsMsgResult.OK, why);
        }

        public static CyStsMsgDisp.CyDialogResult ConfirmDeleteRow(CyStsMsgMgr msgMgr)
        {
            // The only message here with OK_CANCEL, so its result tells whether the user confirmed
            // the deletion.
            return Show(msgMgr, "M0011", "Delete the selected rows?", "The rows are taken out of the table.", CyStsMsgType.WARNING, CyStsMsgResult.OK_CANCEL);
        }

        /// <summary>A design notice of the set (shown when the set is published).</summary>
        private static void Notice(CyStsMsgNoticeSet set, System.Guid? projectId, object agent, System.Collections.Generic.IEnumerable<CyDocLoc> locs,
            string id, string text, string desc, params object[] args)
        {
            // Notices skip localization: the text is formatted with the arguments as given. Each
            // one is filed through the set's own MsgMgr as a DesignError at LEVEL_0.
            set.MsgMgr.ShowNotice(set, projectId, MODULE, id, string.Format(text, args), desc, locs, agent, CyStsMsgLevel.LEVEL_0, CyStsMsgType.DesignError);
        }

        public static void UnableToFindComponent(CyStsMsgNoticeSet set, System.Guid? projectId, object agent, System.Collections.Generic.IEnumerable<CyDocLoc> locs,
            string fileName, string compName)
        {
            // fileName fills {0} and compName fills {1}.
            Notice(set, projectId, agent, locs, "M0007", "{0}: unable to find the component '{1}'.", "The project's libraries hold no such component.", fileName, compName);
        }

        public static void UnableToFindImplementation(CyStsMsgNoticeSet set, System.Guid? projectId, object agent, System.Collections.Generic.IEnumerable<CyDocLoc> locs,
            string fileName, string compName, string parentCompName)
        {
            // Takes three arguments: the file, the missing component and the component that uses
            // it.
            Notice(set, projectId, agent, locs, "M0008", "{0}: unable to find an implementation of '{1}' used in '{2}'.", "The component has no schematic, Verilog or other implementation.", fileName, compName, parentCompName);
        }

        public static void DesignCycle(CyStsMsgNoticeSet set, System.Guid? projectId, object agent, System.Collections.Generic.IEnumerable<CyDocLoc> locs, string compName)
        {
            // A single argument, the component found inside its own hierarchy.
            Notice(set, projectId, agent, locs, "M0009", "The component '{0}' is used inside its own implementation.", "A cycle was found in the design hierarchy.", compName);
        }

        public static void AnnotationComponentContainsImplementation(CyStsMsgNoticeSet set, System.Guid? projectId, object agent, System.Collections.Generic.IEnumerable<CyDocLoc> locs, string compName)
        {
            Notice(set, projectId, agent, locs, "M0010", "The annotation component '{0}' has an implementation.", "An annotation component must have none.", compName);
        }

        /// <summary>A design rule check could not read an instance's settings (its customizer's error).</summary>
        public static void InstDRCError(CyStsMsgNoticeSet set, System.Guid? projectId, object agent, System.Collections.Generic.IEnumerable<CyDocLoc> locs,
            string instName, string why)
        {
            // The notice counterpart of InstDRC's dialog, under its own id M0012.
            Notice(set, projectId, agent, locs, "M0012", "The design rule check of '{0}' failed: {1}", "The instance's customizer could not give the settings the check reads.", instName, why);
        }

        public static CyStsMsgDisp.CyDialogResult InvalidParametersInDialog(CyStsMsgMgr msgMgr)
        {
            // A fixed message with no arguments, so the summary goes through string.Format
            // unchanged.
            return Show(msgMgr, "M0006", "Some parameters are in error.", "Correct the parameters shown in error before closing the dialog with OK.", CyStsMsgType.ERROR, CyStsMsgResult.OK);
        }
    }
}
