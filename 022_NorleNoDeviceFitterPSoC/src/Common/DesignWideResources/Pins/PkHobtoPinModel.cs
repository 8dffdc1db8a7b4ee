/*
 * Models the package pins of a device. It decides where each design pin sits by weighing stored
 * assignments against fitter results, and it lets the pin at a package location be locked or
 * unlocked. It also exports the package as fitter XML, with each pad's capability mask reduced by
 * any removed bits. The derived Hobto model builds sorted SIO and GPIO port lists when the device
 * is initialized. It computes pin guidance on a thread-pool worker for graphical sessions and
 * applies results only when their timestamp is still the newest, caching the returned warp data
 * for the next request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Xml;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins
{
    internal abstract class CyPkPinModel : CyPinModel
    {
        /// <summary>
        /// Identifies one design pin by guid path, RTL name and bit index; the guid path and index
        /// key both the stored assignment data and the fitter results.
        /// </summary>
        public class CyPinData
        {
            public readonly string GuidPath;
            public readonly string RtlName;
            public readonly int Index;

            public CyPinData(string guidPath, string rtlName, int index)
            {
                GuidPath = guidPath;
                RtlName = rtlName;
                Index = index;
            }
        }

        /*XmlTags*/
        private const string ELEM_PINDATA = "pindata";
        private const string ATTR_DEVICE = "device";
        private const string ATTR_PACKAGE = "package";

        /// <summary>
        /// The capabilities block of the export lists every non-None capability flag once, with its
        /// name and numeric value, so that pad masks can be read against it.
        /// </summary>
        private const string ELEM_CAPABILITIES = "capabilities";
        private const string ELEM_CAPABILITY = "capability";
        internal const string ATTR_NAME = "name";
        private const string ATTR_VALUE = "value";

        private const string ELEM_PINS = "pins";
        internal const string ELEM_PIN = "pin";
        internal const string ELEM_PAD = "pad";
        internal const string ATTR_NUMBER = "number";
        internal const string ATTR_TYPE = "type";
        internal const string ATTR_PORTID = "portId";
        internal const string ATTR_PINID = "pinId";
        internal const string ATTR_IOSUPPLYPIN = "ioSupplyPin";
        internal const string ATTR_POWERPADNAME = "powerPadNames";
        internal const string ATTR_CAPABILITIES = "capabilities";

        private const string ELEM_FFBTERM = "ffbterm";
        private const string ATTR_FFBTYPE = "ffbtype";
        private const string ATTR_FFBID = "ffbid";
        private const string ATTR_TERM = "term";
        private const string ATTR_WIRE = "wire";
        private const string ATTR_ALTERNATIVE = "alternative";
        private const string ATTR_RESOURCE = "resource";

        private const string XMLNS_PINDATA = "http://pindata.example/xsd/cypindata_v2";

        /// <summary>
        /// Bits to strip from each pad's capabilities on export; values accumulate per pad and are
        /// applied only in SavePadXml, never to the pad itself.
        /// </summary>
        private Dictionary<CyPad, CyIOCapability> m_removedCapabilities;

        protected ICyFallbackPinGuidance m_fallbackGuidance;

        internal abstract CyPkPortWideConstraint CreatePortWideConstraint(int portNum);

        protected CyPkPinModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
            m_removedCapabilities = new Dictionary<CyPad, CyIOCapability>();
        }

        /// <summary>
        /// Pads that the package cannot resolve from the port and pin pair are ignored, so removal
        /// is a no-op for unknown locations.
        /// </summary>
        public void RemoveCapabilityForPad(int port, int pin, CyIOCapability toRemove)
        {
            CyPad pad = PinPackage.GetPad(port, pin);

            if (pad != null)
            {
                RemoveCapabilityForPad(pad, toRemove);
            }
        }

        /// <summary>
        /// ORs the new bits into any earlier removal for the same pad. For example, removing 0x2
        /// and then 0x8 leaves 0xA recorded.
        /// </summary>
        public void RemoveCapabilityForPad(CyPad pad, CyIOCapability toRemove)
        {
            CyIOCapability caps;

            if (!m_removedCapabilities.TryGetValue(pad, out caps))
            {
                caps = CyIOCapability.None;
            }

            caps |= toRemove;

            m_removedCapabilities[pad] = caps;
        }

        /// <summary>
        /// Created lazily on first access and then reused for the life of the model.
        /// </summary>
        protected override ICyFallbackPinGuidance FallbackGuidance { get { return m_fallbackGuidance = m_fallbackGuidance ?? new CyPkFallbackPinGuidance(this); } }

        public override bool IsPins(string blockName)
        {
            return NorleNo.Common.ProjMgmt.Library.CySystemComponents.IsValidSystemComponent(
                blockName,
                NorleNo.Common.ProjMgmt.Library.CySystemComponents.Set.MBSetPins,
                NorleNo.Common.ProjMgmt.Library.CySystemComponents.Set.IASetPinsDesignerManaged);
        }

        /// <summary>
        /// Stored data wins when its pad exists and one of these holds: it is an explicit
        /// Assignment, the fitter results are not newer than the stored file, or the fitter gave no
        /// placement. Otherwise the fitter placement is used, unlocked. If there is neither, the
        /// result is port -1 and index -1. For example, an Unassigned entry older than a newer
        /// fitter run that placed the pin yields the fitter's port with fitterPlaced true.
        /// </summary>
        internal void GetPinInfo(string pinGuidPath, int index, out int port, out int portIndex, out bool locked, out bool fitterPlaced)
        {
            CyDWRPinAssignmentData storedData = DWRDataHelper_v2.GetStoredData(pinGuidPath, index.ToString());
            CyPad fitterPl = GetFitterPlacement(pinGuidPath, index);
            CyPad package = storedData == null ? null : PinPackage.GetPad(storedData.DevicePortNumber, storedData.DevicePortPinNumber);

            if (package != null && (storedData.Type == CyDWRPinAssignmentType.Assigned || FitterResultsLastWriteTimeUtc <= storedData.FileWriteTimeUTC || fitterPl == null))
            {
                switch (storedData.Type)
                {
                    case CyDWRPinAssignmentType.Assigned:
                        locked = true;
                        port = package.Port;
                        portIndex = package.PortPin;
                        fitterPlaced = storedData.IsFromFitter;
                        break;
                    case CyDWRPinAssignmentType.Unassigned:
                        locked = false;
                        port = package.Port;
                        portIndex = package.PortPin;
                        fitterPlaced = storedData.IsFromFitter;
                        break;
                    case CyDWRPinAssignmentType.Deleted:
                        locked = false;
                        port = -1;
                        portIndex = -1;
                        fitterPlaced = false;
                        break;
                    default:
                        locked = false;
                        port = -1;
                        portIndex = -1;
                        fitterPlaced = false;
                        break;
                }
            }
            else if (fitterPl != null)
            {
                locked = false;
                port = fitterPl.Port;
                portIndex = fitterPl.PortPin;
                fitterPlaced = true;
            }
            else
            {
                locked = false;
                port = -1;
                portIndex = -1;
                fitterPlaced = false;
            }
        }

        /// <summary>
        /// Fitter results are keyed first by guid path and then by the index as a string; the
        /// stored pair is resolved to a pad.
        /// </summary>
        private CyPad GetFitterPlacement(string pinGuidPath, int index)
        {
            if (FitterResults.ContainsKey(pinGuidPath) && FitterResults[pinGuidPath].ContainsKey(index.ToString()))
            {
                return GetPadFromPackageOrFitter(FitterResults[pinGuidPath][index.ToString()].First, FitterResults[pinGuidPath][index.ToString()].Second);
            }
            return null;
        }

        /// <summary>
        /// Scans every pin and keeps the last one that resolves to this location. A locked match
        /// stops the scan, so a locked pin is preferred over unlocked ones at the same spot.
        /// </summary>
        internal CyPinData GetPinAt(CyPkIOBoxLocation location, IEnumerable<CyPinData> pins)
        {
            if (location == null)
            {
                return null;
            }

            CyPinData ret = null;
            int port;
            int portIndex;
            bool locked;
            bool fitterPlaced;

            foreach (CyPinData pin in pins)
            {
                GetPinInfo(pin.GuidPath, pin.Index, out port, out portIndex, out locked, out fitterPlaced);

                if (location.RealPortId == port && location.IoId == portIndex)
                {
                    ret = pin;

                    if (locked)
                    {
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Pins with a logical counterpart keep their current assignment but are re-marked as
        /// locked. Other pins are locked by guid path and index when they have a guid path. In both
        /// cases the full pin data is pushed back to the resource manager.
        /// </summary>
        internal void Lock(CyPkIOBoxLocation location, IEnumerable<CyPinData> pins)
        {
            CyPinData pin = GetPinAt(location, pins);

            CyLogicalPin logicalPin = GetPin(pin.RtlName);
            if (logicalPin != null)
            {
                logicalPin.Segment.SetAssignment(logicalPin.Segment.Assignment, true);
                DWRDataHelper_v2.SetStoredData(logicalPin.Segment);
            }
            else
            {
                if(!string.IsNullOrEmpty(pin.GuidPath))
                {
                    DWRDataHelper_v2.Lock(pin.GuidPath, pin.Index, location.RealPortId, (int)location.IoId);
                }
            }

            SetDataInDWRMgr(CyResourceDWRKey.PinsData, DWRDataHelper_v2.Data, GetAllInstGuidsToHierNames());
        }

        /// <summary>
        /// Mirrors Lock with the locked flag cleared, then republishes the pin data in the same
        /// way.
        /// </summary>
        internal void Unlock(CyPkIOBoxLocation location, IEnumerable<CyPinData> pins)
        {
            CyPinData pin = GetPinAt(location, pins);

            CyLogicalPin logicalPin = GetPin(pin.RtlName);
            if (logicalPin != null)
            {
                logicalPin.Segment.SetAssignment(logicalPin.Segment.Assignment, false);
                DWRDataHelper_v2.SetStoredData(logicalPin.Segment);
            }
            else
            {
                if(!string.IsNullOrEmpty(pin.GuidPath))
                {
                    DWRDataHelper_v2.Unlock(pin.GuidPath, pin.Index, location.RealPortId, (int)location.IoId);
                }
            }

            SetDataInDWRMgr(CyResourceDWRKey.PinsData, DWRDataHelper_v2.Data, GetAllInstGuidsToHierNames());
        }

        /// <summary>
        /// Any exception while writing is caught and returned as a CyErr rather than thrown. On
        /// success the result is CyErr.Ok.
        /// </summary>
        public CyErr ExportPackageForFitter(string filename)
        {
            CyErr e;

            try
            {
                // UTF-8 without a byte-order mark, indented.
                XmlWriterSettings settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };

                using (XmlWriter xw = XmlWriter.Create(filename, settings))
                {
                    xw.WriteStartDocument();

                    xw.WriteStartElement(string.Empty, ELEM_PINDATA, XMLNS_PINDATA);

                    xw.WriteAttributeString("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", XMLNS_PINDATA + " ../../dtd/cypindata_v2.xsd");

                    xw.WriteAttributeString(ATTR_DEVICE, DevicePartNumber);
                    xw.WriteAttributeString(ATTR_PACKAGE, PinPackage.PackageName);

                    xw.WriteStartElement(ELEM_CAPABILITIES);
                    foreach (CyIOCapability c in Enum.GetValues(typeof(CyIOCapability)))
                    {
                        if (c != CyIOCapability.None)
                        {
                            xw.WriteStartElement(ELEM_CAPABILITY);
                            xw.WriteAttributeString(ATTR_NAME, c.ToString());
                            // The enum value is cast through long to ulong and printed as 16
                            // uppercase hex digits. For example, a flag of value 4 is written as
                            // 0x0000000000000004.
                            xw.WriteAttributeString(ATTR_VALUE, string.Format("0x{0:X16}", (ulong)(long)c));
                            xw.WriteEndElement();
                        }
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement(ELEM_PINS);
                    foreach (CyPin pin in PhysicalPins)
                    {
                        SavePinXml(pin, xw);
                    }

                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    xw.WriteEndDocument();
                }

                e = CyErr.Ok;
            }
            catch (Exception ex)
            {
                e = new CyErr(ex);
            }

            return e;
        }

        private void SavePinXml(CyPin pin, XmlWriter writer)
        {
            writer.WriteStartElement(ELEM_PIN);

            writer.WriteAttributeString(ATTR_NUMBER, Convert.ToString(pin.Number));
            writer.WriteAttributeString(ATTR_NAME, pin.Name);

            foreach (CyPad pad in pin.Pads)
            {
                SavePadXml(pad, writer);
            }

            writer.WriteEndElement();
        }

        private void SavePadXml(CyPad pad, XmlWriter writer)
        {
            writer.WriteStartElement(ELEM_PAD);

            writer.WriteAttributeString(ATTR_NAME, pad.Name);
            writer.WriteAttributeString(ATTR_NUMBER, Convert.ToString(pad.Number));
            writer.WriteAttributeString(ATTR_TYPE, pad.Function.ToString());
            // Port -1 marks a pad with no port, such as a supply pad, so port and pin ids are
            // written only for real I/O pads.
            if (pad.Port != -1)
            {
                writer.WriteAttributeString(ATTR_PORTID, Convert.ToString(pad.Port));
                writer.WriteAttributeString(ATTR_PINID, Convert.ToString(pad.PortPin));
            }

            if (!String.IsNullOrEmpty(pad.IOSupply))
            {
                writer.WriteAttributeString(ATTR_IOSUPPLYPIN, pad.IOSupply);
            }

            // Ground and power pads also carry their own name as the power pad name attribute.
            if (pad.Function == CyPadType.GroundPad || pad.Function == CyPadType.PowerPad)
            {
                writer.WriteAttributeString(ATTR_POWERPADNAME, pad.Name);
            }

            CyIOCapability caps = pad.IOCapabilities;

            CyIOCapability removed;
            if (m_removedCapabilities.TryGetValue(pad, out removed))
            {
                // Clears the removed bits. For example, capabilities 0xB with 0x2 removed are
                // written as 0x9.
                caps &= ~removed;
            }

            writer.WriteAttributeString(ATTR_CAPABILITIES, string.Format("0x{0:X16}", (ulong)(long)caps));

            // Each fixed function is written once as itself, followed by one copy per additional
            // term alias, each retargeted to the alias's signal, wire and resource.
            foreach (CyFixedFunction ff in pad.FixedFunctions)
            {
                SaveFfXml(ff, writer);

                foreach (CyPin.FFBTermAlias term in CyPin.GetAdditionalTermsForFunction(ff))
                {
                    SaveFfXml(ff.CopyForSignal(term.Name, term.WireIdx, term.Resource), writer);
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Wire, alternative and resource attributes are optional. They appear only for multi-wire
        /// terms, a non-zero alternative id and a non-empty resource, and numbers use invariant
        /// formatting.
        /// </summary>
        internal void SaveFfXml(CyFixedFunction ff, XmlWriter writer)
        {
            writer.WriteStartElement(ELEM_FFBTERM);
            writer.WriteAttributeString(ATTR_FFBTYPE, ff.FFB);
            writer.WriteAttributeString(ATTR_FFBID, ff.Inst.ToString(NumberFormatInfo.InvariantInfo));
            writer.WriteAttributeString(ATTR_TERM, ff.Signal);
            if (!ff.IsSingleWire)
            {
                writer.WriteAttributeString(ATTR_WIRE, ff.Wire.ToString(NumberFormatInfo.InvariantInfo));
            }
            if (ff.AltID != 0)
            {
                writer.WriteAttributeString(ATTR_ALTERNATIVE, ff.AltID.ToString(NumberFormatInfo.InvariantInfo));
            }
            if (!String.IsNullOrEmpty(ff.Resource))
            {
                writer.WriteAttributeString(ATTR_RESOURCE, ff.Resource);
            }
            writer.WriteEndElement();
        }
    }

    internal class CyHobtoPinModel : CyPkPinModel
    {
        private readonly CyVector<int> m_sioPortNums;
        private readonly CyVector<int> m_gpioPortNums;
        private readonly object m_warpDataLock = new object();
        private CyStsMsgNoticeSet m_guidedPinNoticeSet;
        /// <summary>
        /// Incremented on every guidance request. UpdateGuidance compares against it to discard
        /// results from superseded requests.
        /// </summary>
        private ulong m_changeTimeStamp;
        private ulong m_lastUpdateTimeStamp;
        /// <summary>
        /// Reusable data from the last guidance run in which every segment received guidance; read
        /// and written only under m_warpDataLock because the worker and the UI side both touch it.
        /// </summary>
        private CyPinGuidanceCachedWarpData m_warpData;

        public CyHobtoPinModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
            m_sioPortNums = new CyVector<int>();
            m_gpioPortNums = new CyVector<int>();
            m_guidedPinNoticeSet = new CyStsMsgNoticeSet(CyApp.CurrentMsgMgr);
            m_warpData = null;

            // Watches document saves so that saving a control file re-triggers a model change.
            if (Framework != null)
            {
                Framework.DocumentManager.DocumentsSaved += DocumentManager_DocumentsSaved;
            }
        }

        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
            base.InitializeDeviceInfo(device);

            // Records the SIO flag of the first bonded pad seen on each port; pads without a port
            // (-1) are skipped.
            CyDictionary<int, bool> portIsSIO = new CyDictionary<int, bool>();
            foreach (CyPad pad in device.HardwareDie.DefaultDevice.PinPackage.BondedPads)
            {
                if (pad.Port == -1 || portIsSIO.ContainsKey(pad.Port))
                {
                    continue;
                }

                portIsSIO.Add(pad.Port, pad.IsSIO);
            }

            List<int> portNums = new List<int>(portIsSIO.Keys);
            portNums.Sort();
            // On PSoC4 Gen4 each port goes into exactly one of the two lists. Otherwise both lists
            // hold every port. For example, Gen4 ports 0, 2 and 5 with only 5 being SIO give GPIO
            // [0, 2] and SIO [5], so GetGPIOPortIndex(2) is 1.
            if (CyDcUtils.IsPSoC4Gen4(device))
            {
                foreach (int port in portNums)
                {
                    if (portIsSIO[port])
                    {
                        m_sioPortNums.Add(port);
                    }
                    else
                    {
                        m_gpioPortNums.Add(port);
                    }
                }
            }
            else
            {
                foreach (int port in portNums)
                {
                    m_sioPortNums.Add(port);
                    m_gpioPortNums.Add(port);
                }
            }
        }

        protected override void Dispose(bool wasUser)
        {
            if (Framework != null)
            {
                Framework.DocumentManager.DocumentsSaved -= DocumentManager_DocumentsSaved;
            }

            // Notices are purged, published and displayed before disposal only on an explicit
            // dispose; the event is unhooked in both cases.
            if (wasUser && m_guidedPinNoticeSet != null)
            {
                m_guidedPinNoticeSet.Purge();
                m_guidedPinNoticeSet.Publish();
                m_guidedPinNoticeSet.NoticeMgr.Display();
                m_guidedPinNoticeSet.Dispose();
                m_guidedPinNoticeSet = null;
            }

            base.Dispose(wasUser);
        }

        public override int GetGPIOPortIndex(int portNum)
        {
            return m_gpioPortNums.IndexOf(portNum);
        }

        public override int GetSIOPortIndex(int portNum)
        {
            return m_sioPortNums.IndexOf(portNum);
        }

        internal override CyPkPortWideConstraint CreatePortWideConstraint(int portNum)
        {
            return new CyHobtoPortWideConstraint(portNum);
        }

        /// <summary>
        /// A single .ctl file among the saved files is enough to raise one model change.
        /// </summary>
        private void DocumentManager_DocumentsSaved(object sender, CyValueEventArgs<IEnumerable<string>> e)
        {
            foreach (string file in e.Value)
            {
                if (file.EndsWith(".ctl", StringComparison.OrdinalIgnoreCase))
                {
                    OnModelChanged(e);
                    break;
                }
            }
        }

        /// <summary>
        /// Background guidance runs only in a graphical app with a full design and no DRC during
        /// the last elaboration. Otherwise UpdateGuidance runs at once with an empty map and no
        /// warp data.
        /// </summary>
        protected override void SetGuidanceData()
        {
            CyPinGuidanceCachedWarpData newWarpData = null;

            ++m_changeTimeStamp;

            ulong timeStamp = m_changeTimeStamp;

            // The timestamp doubles as the notice agent, so UpdateGuidance can purge every notice
            // except those raised by this run.
            Object agent = timeStamp;
            CyFullDesign fullDesign = this.m_fullDesign;
            if (fullDesign != null && !this.m_drcDuringLastElab && CyApp.Current.IsGraphical)
            {
                ThreadPool.QueueUserWorkItem(unused =>
                {
                    CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
                    // The worker runs under the invariant culture and restores the previous
                    // culture in the finally block.
                    Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

                    Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection> segmentGuidanceDataUpdates = null;
                    if (m_guidedPinNoticeSet != null)
                    {
                        CyProfTimer guidedPinsTimer = new CyProfTimer("Pin Guidance " + timeStamp);
                        try
                        {
                            guidedPinsTimer.Start();
                            CyPinGuidanceCachedWarpData cachedData;
                            lock (m_warpDataLock)
                            {
                                // The worker gets a private copy taken under the lock, so a
                                // concurrent UpdateGuidance replacing m_warpData cannot affect
                                // this run.
                                cachedData = m_warpData == null ? null : m_warpData.Clone();
                            }
                            CyRsltOrErr<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>> pinGuidanceResult =
                                SellaNia.GetPinGuidance(fullDesign, m_guidedPinNoticeSet, agent, cachedData, out newWarpData);
                            // A failed result, like an exception, becomes an empty map, so every
                            // segment then falls back to the Elaborated phase.
                            segmentGuidanceDataUpdates = pinGuidanceResult.IsOk
                                ? pinGuidanceResult.Value
                                : new Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>();
                        }
                        catch (Exception ex)
                        {
                            CyDebug.SuppressUnused(ex);
                            segmentGuidanceDataUpdates = new Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>();
                        }
                        finally
                        {
                            guidedPinsTimer.Stop(false);
                            CyApp.Current.LogFileMsgMgr.WriteLine("Pin Guidance " + timeStamp + " " + guidedPinsTimer.LatchTimeString("s"));
                            Thread.CurrentThread.CurrentCulture = previousCulture;
                        }
                    }

                    try
                    {
                        // Marshals the result back through the application's BeginInvoke with
                        // isCallback true. If the notice set was already gone, the map stays null
                        // and UpdateGuidance returns without doing anything.
                        CyApp.Current.BeginInvoke(new Action<Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>, ulong, Object, bool, CyPinGuidanceCachedWarpData>(UpdateGuidance),
                            segmentGuidanceDataUpdates, timeStamp, agent, true, newWarpData);
                    }
                    catch
                    {
                    }
                });
                return;
            }

            UpdateGuidance(new Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection>(), timeStamp, agent, false, newWarpData);
        }

        private void UpdateGuidance(Dictionary<CyContiguousSegmentID, CyPinGuidanceCollection> segmentData, ulong timeStamp, Object agent, bool isCallback, CyPinGuidanceCachedWarpData newWarpData)
        {
            if (segmentData == null)
            {
                return;
            }

            // For example, if requests 1 and 2 were queued and 1 finishes after 2 started,
            // m_changeTimeStamp is 2 and result 1 is dropped.
            if (timeStamp < m_changeTimeStamp)
            {
                return; // result of a superseded call
            }

            bool haveAnyGuidance = false;

            foreach (CyContiguousLogicalSegment segment in ContiguousLogicalSegments)
            {
                CyPinGuidanceCollection guidance;

                if (segmentData.TryGetValue(segment.ID, out guidance))
                {
                    segment.SetGuidanceData(guidance);
                }
                else
                {
                    // Despite its name, this flag is set when a segment has no entry in the
                    // result. That segment keeps its old guidance, marked Elaborated.
                    haveAnyGuidance = true;
                    guidance = CyPinGuidanceCollection.SetPhases(segment.Guidance, CyGuidedPinPhase.Elaborated);
                    segment.SetGuidanceData(guidance);
                }
            }

            if (m_guidedPinNoticeSet != null)
            {
                m_guidedPinNoticeSet.PurgeAllExcept(agent);
                m_guidedPinNoticeSet.Publish();
                m_guidedPinNoticeSet.NoticeMgr.Display();
            }

            m_lastUpdateTimeStamp = timeStamp;
            // The phase is FitterRouted only when every segment received new guidance, and only
            // then is the returned warp data cached for the next request.
            CyGuidedPinPhase phase = haveAnyGuidance ? CyGuidedPinPhase.Elaborated : CyGuidedPinPhase.FitterRouted;

            if (!haveAnyGuidance)
            {
                lock (m_warpDataLock)
                {
                    this.m_warpData = newWarpData;
                }
            }

            OnCurrentPhaseChanged(new CyGuidedPinPhaseEventArgs(phase, isCallback));

            PublishErrors();
        }

        protected override bool DoRequireReload(List<CyResourceType> resources)
        {
            // Changes to I/O or port resources also force a reload, on top of whatever the base
            // model requires.
            return base.DoRequireReload(resources) || resources.Contains(CyResourceType.Io) || resources.Contains(CyResourceType.Port);
        }
    }
}
