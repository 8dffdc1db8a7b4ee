/*
 * Builds and raises four fitter status messages, each keyed by a code in the "fmf" group. M0004
 * posts an MFT property error as a notice in a notice set, and M0005, M0006 and M0008 show dialog
 * messages about an unrecognised primitive, resource over-use and a resource the device lacks.
 * Each code method asks the message manager for a localized summary and description, passing its
 * built-in English format strings, fills the summary placeholders from its arguments, formats the
 * message and hands it to the manager. Each descriptively named method only forwards its arguments
 * to the matching code method, so text, level and type are kept in one place.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NorleNo.Common.Base;



namespace NorleNo.Device.FitterFM
{
    /// <summary>
    /// Holds no state; every method is static and works only through the message manager it is
    /// given or reaches through the notice set.
    /// </summary>
    public static class fmf
    {
        /// <summary>
        /// Returns the CyStsMsg produced by ShowNotice, which receives the project ID, the agent
        /// and the document locations unchanged.
        /// </summary>
        public static CyStsMsg M0004(CyStsMsgNoticeSet set,
                                            Guid? projectID,
                                            object agent,
                                            IEnumerable<CyDocLoc> locs,
                                            string msgSrcFile,
                                            int mftNum,
                                            string err)
        {
            CyStsMsgMgr msgMgr = set.MsgMgr;
            string summaryFormat = "MFT {0} configuration error: {1}";
            string descFormat = "An MFT property is in an error state. See summary for details.";
            // The same "fmf"/"M0004" pair is used for the lookups, the formatting and the notice,
            // so the localized text and the raised message share one identity.
            string summary = msgMgr.GetLocalizedSummary("fmf", "M0004", summaryFormat);
            string desc = msgMgr.GetLocalizedDesc("fmf", "M0004", descFormat);
            // For mftNum 2 and err "clock out of range" the English summary becomes "MFT 2
            // configuration error: clock out of range". A localized summary with a placeholder
            // above {1} would make string.Format throw a FormatException.
            string summaryF = string.Format(summary, mftNum, err);
            CyDocLoc l;
            msgMgr.CyFormatMsg(out l, "fmf", "M0004", CyStsMsgFormat.MSG_FMT_LONG, summaryF, msgSrcFile);
            // Raised at ATTENTION level as an ERROR, with the summary and description attached.
            return msgMgr.ShowNotice(set, projectID, "fmf", "M0004", 
                                     summaryF, desc, locs, agent, CyStsMsgLevel.ATTENTION, CyStsMsgType.ERROR);
        }

        /// <summary>
        /// MFT Property Error
        /// M0004
        /// </summary>
        public static CyStsMsg MftPropertyError(CyStsMsgNoticeSet set,
                                       Guid? projectID,
                                       object agent,
                                       IEnumerable<CyDocLoc> locs,
                                       string msgSrcFile,
                                       int mftNum,
                                       string err)
        {
            // Delegates to M0004 with the arguments in the same order.
            return M0004(set, projectID, agent, locs, msgSrcFile, mftNum, err);
        }

        public static CyStsMsgDisp.CyDialogResult M0005(CyStsMsgMgr msgMgr,
                                                        string msgAppName,
                                                        string instName)
        {
            string summaryFormat = "The mapper was unable to find the primitive: {0}";
            string descFormat = "The mapper does not recognize a primitive as a valid FM primitive";
            string summary = msgMgr.GetLocalizedSummary("fmf", "M0005", summaryFormat);
            string desc = msgMgr.GetLocalizedDesc("fmf", "M0005", descFormat);
            // For instName "u1" the English summary reads "The mapper was unable to find the
            // primitive: u1".
            string summaryF = string.Format(summary, instName);
            CyDocLoc l;
            // Unlike M0004, the pretty format is used, and both the formatted string and the
            // location it yields are passed on to ShowMsg.
            string msg = msgMgr.CyFormatMsg(out l, "fmf", "M0005", CyStsMsgFormat.MSG_FMT_PRETTY, summaryF, msgAppName);
            // Offers only an OK result, so the returned dialog result mainly records that the user
            // dismissed the message.
            return msgMgr.ShowMsg("fmf", "M0005", msg, summaryF, desc, null, 
                                  CyStsMsgLevel.ATTENTION, CyStsMsgType.ERROR, CyStsMsgResult.OK, 
                                  l, null, null, null, null, null);
        }

        /// <summary>
        /// Mapper Unable to Find Primitive
        /// M0005
        /// </summary>
        public static CyStsMsgDisp.CyDialogResult MapperUnableToFindPrimitive(CyStsMsgMgr msgMgr,
                                                        string msgAppName,
                                                        string instName)
        {
            // Delegates to M0005 unchanged.
            return M0005(msgMgr, msgAppName, instName);
        }

        public static CyStsMsgDisp.CyDialogResult M0006(CyStsMsgMgr msgMgr,
                                         string msgAppName,
                                         int usage,
                                         int available,
                                         string resource)
        {
            // {2} appears twice, so the resource name fills both spots. With usage 5, available 4
            // and resource "counters" the text is "The design is using 5 counters, but the device
            // only has 4 counters." Nothing here checks that usage exceeds available; the caller
            // decides when this applies.
            string summaryFormat = "The design is using {0} {2}, but the device only has {1} {2}.";
            string descFormat = "The design uses more resources than are physical available on the selected device";
            string summary = msgMgr.GetLocalizedSummary("fmf", "M0006", summaryFormat);
            string desc = msgMgr.GetLocalizedDesc("fmf", "M0006", descFormat);
            string summaryF = string.Format(summary, usage, available, resource);
            CyDocLoc l;
            string msg = msgMgr.CyFormatMsg(out l, "fmf", "M0006", CyStsMsgFormat.MSG_FMT_PRETTY, summaryF, msgAppName);
            return msgMgr.ShowMsg("fmf", "M0006", msg, summaryF, desc, null,
                                  CyStsMsgLevel.ATTENTION, CyStsMsgType.ERROR, CyStsMsgResult.OK,
                                  l, null, null, null, null, null);
        }

        /// <summary>
        /// Resource Over-Use Error
        /// M0006
        /// </summary>
        public static CyStsMsgDisp.CyDialogResult ResourceOverUseError(CyStsMsgMgr msgMgr,
                                         string msgAppName,
                                         int usage,
                                         int available,
                                         string resource)
        {
            // Delegates to M0006 unchanged.
            return M0006(msgMgr, msgAppName, usage, available, resource);
        }

        public static CyStsMsgDisp.CyDialogResult M0008(CyStsMsgMgr msgMgr,
                                         string msgAppName,
                                         int usage,
                                         string resource)
        {
            // {1} appears twice. With usage 3 and resource "DMA channels" the text is "The design
            // is using 3 DMA channels, but the selected device does not support DMA channels."
            string summaryFormat = "The design is using {0} {1}, but the selected device does not support {1}.";
            string descFormat = "The design uses resources that are not available on the selected device";
            string summary = msgMgr.GetLocalizedSummary("fmf", "M0008", summaryFormat);
            string desc = msgMgr.GetLocalizedDesc("fmf", "M0008", descFormat);
            string summaryF = string.Format(summary, usage, resource);
            CyDocLoc l;
            string msg = msgMgr.CyFormatMsg(out l, "fmf", "M0008", CyStsMsgFormat.MSG_FMT_PRETTY, summaryF, msgAppName);
            return msgMgr.ShowMsg("fmf", "M0008", msg, summaryF, desc, null,
                                  CyStsMsgLevel.ATTENTION, CyStsMsgType.ERROR, CyStsMsgResult.OK,
                                  l, null, null, null, null, null);
        }

        /// <summary>
        /// Resource Not Present
        /// M0008
        /// </summary>
        public static CyStsMsgDisp.CyDialogResult ResourceNotPresent(CyStsMsgMgr msgMgr,
                                         string msgAppName,
                                         int usage,
                                         string resource)
        {
            // Delegates to M0008 unchanged.
            return M0008(msgMgr, msgAppName, usage, resource);
        }
    }
}
