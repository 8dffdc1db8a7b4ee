// Written from its caller (SellaNia.GetPinGuidance): while the IDE's pin model asks the fitter for pin guidance,
// the errors and warnings the fitter raises become notices of the model's set, for its project and agent.
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC
{
    public sealed partial class SellaNia
    {
        /// <summary>
        /// Collects the fitter's errors and warnings into noticeSet (each tagged with the project and agent)
        /// until the result is disposed; disposing publishes the set.
        /// </summary>
        private static IDisposable CreatePinGuidanceMessageManager(CyStsMsgNoticeSet noticeSet, Guid projectId, object agent)
        {
            var display = new CyPinGuidanceMsgDisp(noticeSet, projectId, agent);
            CyFitter.DsFitMsgMgr.AddUnattenedDisplay(display);
            return display;
        }

        private sealed class CyPinGuidanceMsgDisp : CyStsMsgDisp, IDisposable
        {
            private readonly CyStsMsgNoticeSet m_noticeSet;
            private readonly Guid m_projectId;
            private readonly object m_agent;
            private bool m_collecting = true;

            public CyPinGuidanceMsgDisp(CyStsMsgNoticeSet noticeSet, Guid projectId, object agent)
            {
                m_noticeSet = noticeSet;
                m_projectId = projectId;
                m_agent = agent;
            }

            public override CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
            {
                if (m_collecting && (msg.MsgType & (CyStsMsgType.ERROR | CyStsMsgType.WARNING)) != 0)
                {
                    m_noticeSet.Insert(new CyStsMsg(msg) { ProjectID = m_projectId, Agent = m_agent });
                }
                return DefaultResult(msg.Result);
            }

            public override void Write(string msg, CyStsMsgLevel level)
            {
            }

            public void Dispose()
            {
                // The manager keeps its displays: this one stops collecting.
                m_collecting = false;
                m_noticeSet.Publish();
            }
        }
    }
}
