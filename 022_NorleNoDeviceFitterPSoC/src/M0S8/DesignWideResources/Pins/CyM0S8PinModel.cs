/*
 * Pin model for one device family: it builds sorted GPIO and SIO port-number lists from the die's
 * bonded pads, and then computes pin guidance. SetGuidanceData stamps each request with a counter.
 * It runs the guidance computation on a thread-pool thread when a full design exists, DRC did not
 * run in the last elaboration, and the app is graphical. Results are marshalled back through
 * BeginInvoke to UpdateGuidance, which discards any result older than the latest request. Saving
 * any .ctl document raises a model change. Dispose unsubscribes from that event and clears the
 * shared notice set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Pins
{
    internal class CyM0S8PinModel : CyPkPinModel
    {
        #region Construction

        public CyM0S8PinModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
            m_sioPortNums = new CyVector<int>();
            m_gpioPortNums = new CyVector<int>();

            // Collects the notices produced by guidance runs; UpdateGuidance and Dispose purge and
            // republish it.
            m_guidedPinNoticeSet = new CyStsMsgNoticeSet(CyApp.CurrentMsgMgr);

           // The matching unsubscribe is in Dispose.
           if (Framework != null)
                Framework.DocumentManager.DocumentsSaved += DocumentManager_DocumentsSaved;
        }

        #endregion

        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
            base.InitializeDeviceInfo(device);

            var ports = new CyDictionary<int, bool>(); // portNum, isSIO

            foreach (var bondedPad in device.HardwareDie.DefaultDevice.PinPackage.BondedPads)
            {
                // Pads with port -1 are skipped, and the first pad seen for a port decides its SIO
                // flag; later pads on the same port are ignored.
                if (bondedPad.Port != -1 && ! ports.ContainsKey(bondedPad.Port))
                    ports.Add(bondedPad.Port, bondedPad.IsSIO);
            }

            var sorted = new List<int>(ports.Keys);
            // The index returned by GetGPIOPortIndex and GetSIOPortIndex is the port's rank in
            // this ascending order. For example, ports {5,0,3} sort to 0,3,5, so port 5 gets index
            // 2 on a non-Gen4 device.
            sorted.Sort(); // numeric value is enough for now

            // On PSoC4 Gen4 each port goes into only one list. With ports 0,3,5 and only 3 being
            // SIO, the SIO list is [3], so SIO index of 3 is 0, and the GPIO list is [0,5].
            if (CyDcUtils.IsPSoC4Gen4(device))
            {
                foreach (var portNum in sorted)
                {
                    if (ports[portNum])
                        m_sioPortNums .Add(portNum);
                    else
                        m_gpioPortNums.Add(portNum);
                }
            }
            else
            {
                // On other devices both lists hold every port, so the two index lookups agree.
                foreach (var portNum in sorted)
                {
                    m_sioPortNums .Add(portNum);
                    m_gpioPortNums.Add(portNum);
                }
            }
        }

        #region Overrides of UIFramework.Common.CyDisposable

        protected override void Dispose(bool wasUser)
        {
            if (Framework != null)
                Framework.DocumentManager.DocumentsSaved -= DocumentManager_DocumentsSaved;

            if (m_guidedPinNoticeSet != null)
            {
                m_guidedPinNoticeSet.Purge();
                // Publishing after the purge pushes the now-empty set to the display before it is
                // disposed.
                m_guidedPinNoticeSet.Publish(CyStsMsgNoticeReason.Reanalyzed);
                m_guidedPinNoticeSet.NoticeMgr.Display(CyStsMsgNoticeReason.Reanalyzed);
                m_guidedPinNoticeSet.Dispose();
                m_guidedPinNoticeSet = null;
            }

            base.Dispose(wasUser);
        }

        #endregion

        public override int GetGPIOPortIndex(int portNum)
        {
            return m_gpioPortNums.IndexOf(portNum);
        }

        public override int GetSIOPortIndex(int portNum)
        {
            // ReSharper disable once SuspiciousTypeConversion.Global -- this is list<int>
            return m_sioPortNums.IndexOf(portNum);
        }

        internal override CyPkPortWideConstraint CreatePortWideConstraint(int portNum)
        {
            return new CyM0S8PortWideConstraint(portNum);
        }

        #region ICyGuidancePinModel Members

        /// <summary>
        /// The comparison is case-insensitive, and the break raises OnModelChanged at most once per
        /// save, however many .ctl files were saved.
        /// </summary>
        private void DocumentManager_DocumentsSaved(object sender, CyValueEventArgs<IEnumerable<string>> e)
        {
            var docNames = e.Value;
            foreach (var docName in docNames)
            {
                if (docName.EndsWith(".ctl", StringComparison.OrdinalIgnoreCase))
                {
                    OnModelChanged(e);
                    break;
                }
            }
        }

        protected override void SetGuidanceData()
        {
            // Each call gets a new stamp. The boxed stamp serves as the agent that owns this run's
            // notices, so a later PurgeAllExcept keeps only that run's notices.
            m_changeTimeStamp++;
            var timeStamp = m_changeTimeStamp;
            var agent = (object)timeStamp;
            // The design is copied to a local so the background work uses the design current at
            // request time.
            var fullDesign = m_fullDesign;

            if (fullDesign != null && !m_drcDuringLastElab && CyApp.Current.IsGraphical)
            {
                // do in background, prepare for possible case where this takes a long time.
                ThreadPool.QueueUserWorkItem(unused =>
                {
                    var cci = Thread.CurrentThread.CurrentCulture;
                    // The culture is switched to invariant for the guidance run and restored in
                    // the finally block.
                    Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture; // YFV1546
                    Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection> segmentData = null;

                    if (m_guidedPinNoticeSet != null)
                    {
                        var timer = new CyProfTimer("Pin Guidance " + timeStamp);
                        try
                        {
                            timer.Start();

                            CyPinGuidanceCachedWarpData newWarpData;
                            var rsltOrErr = SellaNia.GetPinGuidance(fullDesign, m_guidedPinNoticeSet, agent, null, out newWarpData);
                            // A failed result or an exception yields an empty dictionary, which
                            // makes UpdateGuidance mark every segment Free.
                            segmentData = rsltOrErr.IsOk ? rsltOrErr.Value : new Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>();
                        }
                        catch(Exception e)
                        {
                            CyDebug.SuppressUnusedForDebug(e);
                            segmentData = new Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>();
                        }
                        finally
                        {
                            timer.Stop(false);
                            CyApp.Current.LogFileMsgMgr.WriteLine("Pin Guidance " + timeStamp + " " + timer.LatchTimeString("s"));
                            Thread.CurrentThread.CurrentCulture = cci;
                        }
                    }

                    try
                    {
                        // Hands the result to UpdateGuidance on the application's dispatcher with
                        // isCallback true. If the notice set was null, segmentData stays null and
                        // UpdateGuidance ignores it.
                        CyApp.Current.BeginInvoke(new Action<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>, ulong, object, bool>(UpdateGuidance),
                                                  segmentData, timeStamp, agent, true);
                    }
                    catch { }
                });
            }
            else
                UpdateGuidance(new Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>(), timeStamp, agent, false); //if ds.PinAssign isn't reset, it still has its info.
        }

        private void UpdateGuidance(Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection> segmentData, ulong timeStamp, object agent, bool isCallback)
        {
            // Suppose requests 1 and 2 are queued. If run 1's result arrives after the counter
            // reached 2, it is dropped here, and only run 2's result is applied.
            if (segmentData == null || timeStamp < m_changeTimeStamp)
                return; // results obsoleted, just skip them (UI events are being queued up)

            var any = false;
            foreach (var seg in ContiguousLogicalSegments)
            {
                CyPinGuidanceCollection pins;
                if (segmentData.TryGetValue(seg.ID, out pins))
                    seg.SetGuidanceData(pins);
                else
                {
                    any = true;
                    // A segment absent from the results keeps its current guidance with every
                    // phase set to Free, and the overall phase becomes Free.
                    var gc = CyPinGuidanceCollection.SetPhases(seg.Guidance, CyGuidedPinPhase.Free);
                    seg.SetGuidanceData(gc);
                }
            }

            // Records which request's results are now applied.
            m_lastUpdateTimeStamp = timeStamp;

            if (m_guidedPinNoticeSet != null)
            {
                // Clears notices left by earlier runs, keeping the ones owned by this run's agent.
                m_guidedPinNoticeSet.PurgeAllExcept(agent);
                m_guidedPinNoticeSet.Publish(CyStsMsgNoticeReason.Reanalyzed);
                m_guidedPinNoticeSet.NoticeMgr.Display(CyStsMsgNoticeReason.Reanalyzed);
            }

            // The phase is Full only when every segment found its ID in the results; with no
            // segments at all it is also Full.
            var gpp = any ? CyGuidedPinPhase.Free : CyGuidedPinPhase.Full;
            OnCurrentPhaseChanged(new CyGuidedPinPhaseEventArgs(gpp, isCallback));

            PublishErrors();
        }

        #endregion

        #region Fields

        private readonly CyVector<int> m_sioPortNums;
        private readonly CyVector<int> m_gpioPortNums;

        private CyStsMsgNoticeSet m_guidedPinNoticeSet;

        private ulong m_changeTimeStamp;
        private ulong m_lastUpdateTimeStamp;

        #endregion
    }
}
