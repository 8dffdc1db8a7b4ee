// Written from its callers (parts 022 and 033): the pin model's package, the pads the fitter adds, the segments of
// the design's pin instances with the pads the user gave them and their guidance. Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    /// <summary>The pin model as the chip model asks it.</summary>
    public interface ICyPinModel
    {
        /// <summary>The design's pins the user gave the pad.</summary>
        IEnumerable<Pins.CyLogicalPin> GetLogicalPinsAssignedTo(CyPad pad);
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources.Pins
{
    public partial class CyPinModel : ICyPinModel
    {
        /// <summary>The pads the fitter added where the package bonds none (by port and pin).</summary>
        private readonly Dictionary<Tuple<int, int>, CyPad> m_fitterPads = new Dictionary<Tuple<int, int>, CyPad>();

        private List<CyContiguousLogicalSegment> m_segments = new List<CyContiguousLogicalSegment>();

        /// <summary>The design the guidance was last made for; null before the first reload.</summary>
        protected CyFullDesign m_fullDesign;

        /// <summary>Whether the design rule checks ran with the last elaboration (a build): its guidance comes from the build.</summary>
        protected bool m_drcDuringLastElab;

        /// <summary>The phase the guidance reached (the pin editor's indicators follow it).</summary>
        public event EventHandler<CyGuidedPinPhaseEventArgs> CurrentPhaseChanged;

        public CyGuidedPinPhase CurrentPhase { get; private set; }

        /// <summary>The package of the project's device; null without a device.</summary>
        public CyPinPackage PinPackage
        {
            get
            {
                ICyDcDevice device = DWRMgr != null ? DWRMgr.SelectedDevice : null;
                return device != null ? device.PinPackage : null;
            }
        }

        /// <summary>The package's pins.</summary>
        public IEnumerable<CyPin> PhysicalPins
        {
            get { return PinPackage != null ? PinPackage.Pins : Enumerable.Empty<CyPin>(); }
        }

        /// <summary>The device's part number; empty without a device.</summary>
        public string DevicePartNumber
        {
            get { return DWRMgr != null && DWRMgr.SelectedDevice != null ? DWRMgr.SelectedDevice.PartNumber : string.Empty; }
        }

        /// <summary>The pad of the port's pin: the package's, else one the fitter added there; null when neither has one.</summary>
        public CyPad GetPadFromPackageOrFitter(int port, int pin)
        {
            CyPad pad = PinPackage != null ? PinPackage.GetPad(port, pin) : null;
            if (pad == null)
            {
                m_fitterPads.TryGetValue(Tuple.Create(port, pin), out pad);
            }
            return pad;
        }

        /// <summary>The fitter uses a pin the package does not bond (e.g. a control pin of a block): its pad.</summary>
        public void AddPinFromFitter(int port, int pin, CyIOCapability capabilities, string ioSupply)
        {
            var pad = new CyPad(port * 8 + pin, true, capabilities, new CyFixedFunction[0]);
            pad.IOSupply = ioSupply;
            m_fitterPads[Tuple.Create(port, pin)] = pad;
        }

        /// <summary>The port's place among the device's GPIO ports (the port's number in the base).</summary>
        public virtual int GetGPIOPortIndex(int portNum)
        {
            return portNum;
        }

        /// <summary>The port's place among the device's SIO ports (the port's number in the base).</summary>
        public virtual int GetSIOPortIndex(int portNum)
        {
            return portNum;
        }

        /// <summary>Whether the component (its name) is a pin component of the family.</summary>
        public virtual bool IsPins(string blockName)
        {
            return false;
        }

        public bool IsPins(CyInst inst)
        {
            return IsPins(inst.ComponentName);
        }

        // The parameters of the port components (the pin components' forerunners, which give no pin data provider):
        // the port's width, and its per-pin settings, each a CyPinInfo document under the parameter's name.
        public const string PARAM_NAME_WIDTH = "Width";
        public const string PARAM_NAME_PIN_ALIASES = "PinAliases";
        public const string PARAM_NAME_PIN_MODES = "PinModes";
        public const string PARAM_NAME_SLEW_RATES = "SlewRates";
        public const string PARAM_NAME_PIN_ENABLE_SHIELDING = "PinEnableShielding";

        /// <summary>Whether the instance is an analog port (its component Analog_Port_vM_N).</summary>
        public static bool IsAnalogPort(CyInst inst) { return IsPortComponent(inst, "Analog"); }

        /// <summary>Whether the instance is a digital port (Digital_Port_vM_N).</summary>
        public static bool IsDigitalPort(CyInst inst) { return IsPortComponent(inst, "Digital"); }

        /// <summary>Whether the instance is an SIO port (SIO_Port_vM_N).</summary>
        public static bool IsSIOPort(CyInst inst) { return IsPortComponent(inst, "SIO"); }

        /// <summary>Whether the instance is an LCD port (LCD_Port_vM_N).</summary>
        public static bool IsLCDPort(CyInst inst) { return IsPortComponent(inst, "LCD"); }

        /// <summary>Whether the instance is an external memory interface port (EMIF_Port_vM_N).</summary>
        public static bool IsEMIFPort(CyInst inst) { return IsPortComponent(inst, "EMIF"); }

        /// <summary>Whether the instance is a CapSense port (CapSense_Port_vM_N).</summary>
        public static bool IsCapSensePort(CyInst inst) { return IsPortComponent(inst, "CapSense"); }

        /// <summary>Whether the instance's component, less its version, is the port component of that kind (kind_Port).</summary>
        private static bool IsPortComponent(CyInst inst, string kind)
        {
            string name = inst.ComponentName ?? string.Empty;
            int version = name.LastIndexOf("_v", StringComparison.Ordinal);
            return string.Equals(version > 0 ? name.Substring(0, version) : name, kind + "_Port", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The family's own checks of the design's pins; none in the base.</summary>
        protected virtual ICyFallbackPinGuidance FallbackGuidance
        {
            get { return null; }
        }

        /// <summary>The segments of the design's pin instances, as the last reload made them.</summary>
        public IEnumerable<CyContiguousLogicalSegment> ContiguousLogicalSegments
        {
            get { return m_segments; }
        }

        /// <summary>
        /// The design's pin instances (those the family's pin components make) in segments, each with the pads the
        /// user gave it and the family's own guidance; then the family brings its guidance up to date.
        /// </summary>
        protected override void ReloadDesignInfo(CyFullDesign design)
        {
            m_fullDesign = design;
            m_drcDuringLastElab = false;
            UpdateKnownInstances(design, IsPins);
            ICyFallbackPinGuidance guidance = FallbackGuidance;
            m_segments = guidance != null && design != null
                ? guidance.GenerateSegments(GetAllInstancesOfComp(design, IsPins), design, m_segments)
                : new List<CyContiguousLogicalSegment>();
            SetGuidanceData();
        }

        protected override void CheckDRCs(CyElabInfo info)
        {
            m_drcDuringLastElab = true;
        }

        /// <summary>Brings the segments' guidance up to date (the family's phase); nothing in the base.</summary>
        protected virtual void SetGuidanceData()
        {
        }

        protected virtual void OnCurrentPhaseChanged(CyGuidedPinPhaseEventArgs e)
        {
            CurrentPhase = e.Phase;
            EventHandler<CyGuidedPinPhaseEventArgs> handler = CurrentPhaseChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Tells the user of each pin locked on pads whose guidance refuses them (invalid or a hard constraint),
        /// with the guidance's reason.
        /// </summary>
        protected void PublishErrors()
        {
            NoticeSet.Purge();
            foreach (CyContiguousLogicalSegment seg in m_segments)
            {
                if (!seg.AssignmentIsLocked || seg.Guidance == null)
                {
                    continue;
                }
                CyPad first = seg.Assignment[0];
                foreach (CyPinGuidance g in seg.Guidance.UnsortedGuidance)
                {
                    if (g.Pins.Count > 0 && g.Pins[0] == first &&
                        (g.Data.State == CyGuidedPinState.Invalid || g.Data.State == CyGuidedPinState.HardConstraint))
                    {
                        string name = seg.Inst.HierName;
                        string msg = string.Format("Pin '{0}' on {1}: {2}", name, first.Name, g.Data.Details);
                        var notice = new CyStsMsg("fit", "PinGuidance", msg, msg, string.Empty, CyStsMsgLevel.LEVEL_0,
                            CyStsMsgType.ERROR, CyStsMsgResult.OK, CreateDocLocFor(name));
                        notice.ProjectID = GetProjectId(DWRMgr);
                        NoticeSet.Insert(notice);
                    }
                }
            }
            NoticeSet.Publish();
        }

        /// <summary>
        /// The pads the stored pin data gives the segment's pins (the package's pads) and whether all are locked there
        /// (the fitter must keep them); no pads unless each of its pins has one.
        /// </summary>
        public CyPadCollection GetLogicalPinAssignment(CyContiguousLogicalSegment seg, out bool isLocked)
        {
            var pads = new List<CyPad>();
            isLocked = true;
            foreach (int index in seg.Indexes)
            {
                CyDWRPinAssignmentData stored = DWRDataHelper_v2.GetStoredData(seg.Inst.InstGuidPath, index.ToString());
                CyPad pad = stored == null || stored.Type == CyDWRPinAssignmentType.Deleted || PinPackage == null
                    ? null : PinPackage.GetPad(stored.DevicePortNumber, stored.DevicePortPinNumber);
                if (pad == null)
                {
                    isLocked = false;
                    return new CyPadCollection(new CyPad[0], PinPackage);
                }
                pads.Add(pad);
                isLocked &= stored.Type == CyDWRPinAssignmentType.Assigned;
            }
            return new CyPadCollection(pads, PinPackage);
        }

        private CyDWRPinDataHelper m_pinData;

        /// <summary>The pin data the project's design-wide resources store (the pads the user gave the pins).</summary>
        protected CyDWRPinDataHelper DWRDataHelper_v2
        {
            get { return m_pinData ?? (m_pinData = new CyDWRPinDataHelper(GetStoredData(CyResourceDWRKey.PinsData))); }
        }

        protected override void ReloadDWRInfo(CyDWRChangeType changeType)
        {
            m_pinData = null;
        }

        /// <summary>The fitter's placement of each pin instance's pins (by GUID path, then index: port, pin); none until
        /// the fitter's results are read.</summary>
        protected CyDictionary<string, CyDictionary<string, CyPair<int, int>>> FitterResults
        {
            get { return m_fitterResults; }
        }

        private readonly CyDictionary<string, CyDictionary<string, CyPair<int, int>>> m_fitterResults =
            new CyDictionary<string, CyDictionary<string, CyPair<int, int>>>();

        /// <summary>When the fitter wrote its results (UTC); the earliest time when there are none.</summary>
        protected DateTime FitterResultsLastWriteTimeUtc { get; private set; }

        /// <summary>The pads the user locked each pin instance's pins on: by the instance's GUID path, then the pin's index (port, pin).</summary>
        public CyDictionary<string, CyDictionary<string, CyPair<int, int>>> GetUserPinOptions()
        {
            var result = new CyDictionary<string, CyDictionary<string, CyPair<int, int>>>();
            foreach (CyContiguousLogicalSegment seg in m_segments.Where(s => s.AssignmentIsLocked))
            {
                CyDictionary<string, CyPair<int, int>> pins;
                if (!result.TryGetValue(seg.ID.Name, out pins))
                {
                    pins = new CyDictionary<string, CyPair<int, int>>();
                    result.Add(seg.ID.Name, pins);
                }
                foreach (int index in seg.Indexes)
                {
                    CyPad pad = seg.GetAssignment(index);
                    if (pad != null)
                    {
                        pins[index.ToString()] = new CyPair<int, int>(pad.Port, pad.PortPin);
                    }
                }
            }
            return result;
        }

        /// <summary>A pin of the design's pin instance of that netlist (RTL) name; null when the design has none.</summary>
        public CyLogicalPin GetPin(string rtlName)
        {
            return LogicalPins.FirstOrDefault(pin => pin.Segment.Inst.NetlistName == rtlName);
        }

        public IEnumerable<CyLogicalPin> GetLogicalPinsAssignedTo(CyPad pad)
        {
            return LogicalPins.Where(pin => pin.Segment.GetAssignment(pin.Index) == pad);
        }

        private IEnumerable<CyLogicalPin> LogicalPins
        {
            get
            {
                foreach (CyContiguousLogicalSegment seg in m_segments)
                {
                    foreach (int index in seg.Indexes)
                    {
                        string name = seg.InstWidth > 1 ? string.Format("{0}[{1}]", seg.Inst.HierName, index) : seg.Inst.HierName;
                        yield return new CyLogicalPin(seg, index, name);
                    }
                }
            }
        }
    }

    /// <summary>How a pin's stored pad stands: locked there by the user, only placed there, or taken off.</summary>
    public enum CyDWRPinAssignmentType
    {
        Assigned,
        Unassigned,
        Deleted,
    }

    /// <summary>The pad stored for a pin: its port and pin, how it stands, whether the fitter chose it, when it was stored.</summary>
    public class CyDWRPinAssignmentData
    {
        public CyDWRPinAssignmentData(int port, int pin, CyDWRPinAssignmentType type, bool isFromFitter, DateTime fileWriteTimeUtc)
        {
            DevicePortNumber = port;
            DevicePortPinNumber = pin;
            Type = type;
            IsFromFitter = isFromFitter;
            FileWriteTimeUTC = fileWriteTimeUtc;
        }

        public int DevicePortNumber { get; private set; }
        public int DevicePortPinNumber { get; private set; }
        public CyDWRPinAssignmentType Type { get; private set; }
        public bool IsFromFitter { get; private set; }
        public DateTime FileWriteTimeUTC { get; private set; }

        /// <summary>As stored: "port,pin,type,fromFitter,ticks".</summary>
        public override string ToString()
        {
            return string.Join(",", DevicePortNumber, DevicePortPinNumber, Type, IsFromFitter, FileWriteTimeUTC.Ticks);
        }

        /// <summary>The stored text read back; null when it is no stored pad.</summary>
        public static CyDWRPinAssignmentData Parse(string text)
        {
            string[] parts = (text ?? string.Empty).Split(',');
            int port, pin;
            long ticks;
            bool fromFitter;
            CyDWRPinAssignmentType type;
            if (parts.Length != 5 || !int.TryParse(parts[0], out port) || !int.TryParse(parts[1], out pin) ||
                !Enum.TryParse(parts[2], out type) || !bool.TryParse(parts[3], out fromFitter) || !long.TryParse(parts[4], out ticks))
            {
                return null;
            }
            return new CyDWRPinAssignmentData(port, pin, type, fromFitter, new DateTime(ticks, DateTimeKind.Utc));
        }
    }

    /// <summary>
    /// The pin data of the design-wide resources: for each pin (the instance's GUID path and the pin's index) the pad
    /// stored for it.
    /// </summary>
    public class CyDWRPinDataHelper
    {
        private readonly CyDictionary<string, CyResourceEntry> m_data;

        public CyDWRPinDataHelper(CyDictionary<string, CyResourceEntry> data)
        {
            m_data = data ?? new CyDictionary<string, CyResourceEntry>();
        }

        /// <summary>The entries as the design-wide resources file stores them.</summary>
        public CyDictionary<string, CyResourceEntry> Data
        {
            get { return m_data; }
        }

        private static string Key(string guidPath, string index)
        {
            return guidPath + "#" + index;
        }

        /// <summary>The pad stored for the pin; null when none is.</summary>
        public CyDWRPinAssignmentData GetStoredData(string guidPath, string index)
        {
            CyResourceEntry entry;
            return m_data.TryGetValue(Key(guidPath, index), out entry) ? CyDWRPinAssignmentData.Parse(entry.Value) : null;
        }

        private void Store(string guidPath, int index, int port, int pin, CyDWRPinAssignmentType type)
        {
            var data = new CyDWRPinAssignmentData(port, pin, type, false, DateTime.UtcNow);
            m_data[Key(guidPath, index.ToString())] = new CyResourceEntry(data.ToString());
        }

        /// <summary>Stores the pads of the segment's pins as the segment has them (locked or not); a pin without one is taken off.</summary>
        public void SetStoredData(CyContiguousLogicalSegment segment)
        {
            foreach (int index in segment.Indexes)
            {
                CyPad pad = segment.GetAssignment(index);
                if (pad == null)
                {
                    Store(segment.Inst.InstGuidPath, index, -1, -1, CyDWRPinAssignmentType.Deleted);
                }
                else
                {
                    Store(segment.Inst.InstGuidPath, index, pad.Port, pad.PortPin,
                        segment.AssignmentIsLocked ? CyDWRPinAssignmentType.Assigned : CyDWRPinAssignmentType.Unassigned);
                }
            }
        }

        /// <summary>Locks the pin on the port's pin.</summary>
        public void Lock(string guidPath, int index, int port, int pin)
        {
            Store(guidPath, index, port, pin, CyDWRPinAssignmentType.Assigned);
        }

        /// <summary>Leaves the pin placed on the port's pin, unlocked.</summary>
        public void Unlock(string guidPath, int index, int port, int pin)
        {
            Store(guidPath, index, port, pin, CyDWRPinAssignmentType.Unassigned);
        }
    }
}
