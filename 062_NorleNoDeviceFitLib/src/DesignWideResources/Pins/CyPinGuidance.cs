// Written from its callers (parts 022 and 033): the pin guidance the pin models give the design's pins (for each
// set of pads a pin segment could sit on, how well it suits) and the segments of the design's pin instances it is
// given for. Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Systems;

namespace NorleNo.Device.FitLib.DesignWideResources.Pins
{
    /// <summary>
    /// How well a set of pads suits a pin segment, from good to bad (the names each family's guidance uses; one value
    /// for each meaning).
    /// </summary>
    public enum CyGuidedPinState
    {
        OK,
        Ok = OK,
        Okay = OK,
        Information = OK,
        Preferred,
        PreferredDedicated,
        SoftConstraint,
        HardConstraint,
        Unsafe = HardConstraint,
        Warning = HardConstraint,
        Invalid,
        Incompatible = Invalid,
        Error = Invalid,
        NotAllowedByPackage = Invalid,
    }

    /// <summary>How far the design went when the guidance was made (the names each family's model uses).</summary>
    public enum CyGuidedPinPhase
    {
        None,
        UserIntent,
        Elaborated,
        Free = Elaborated,
        P2,
        Synthesize,
        PlacePins,
        FitterRouted,
        Full = FitterRouted,
    }

    /// <summary>The guidance for one set of pads: its state, the reason shown, whether the pads are preferred.</summary>
    public class CyGuidedPinData
    {
        public CyGuidedPinData(CyGuidedPinState state, string details, bool isPreferred, CyGuidedPinPhase phase)
        {
            State = state;
            Details = details;
            IsPreferred = isPreferred;
            Phase = phase;
        }

        public CyGuidedPinState State { get; private set; }
        public string Details { get; private set; }
        public bool IsPreferred { get; private set; }
        public CyGuidedPinPhase Phase { get; private set; }

        /// <summary>
        /// The pads a segment of that many pins takes when its first pin sits on the pad: the pad and the next pins of
        /// its port, as far as the package bonds them (fewer than the width where it does not); none for a pad that is
        /// no port pin.
        /// </summary>
        public static CyPadCollection GetCollection(int width, CyPad pad, CyPinPackage package)
        {
            var pads = new List<CyPad>();
            if (pad != null && pad.IsPortPin)
            {
                for (int i = 0; i < width; i++)
                {
                    CyPad next = pad.PortPin + i > 7 ? null : package.GetPad(pad.Port, pad.PortPin + i);
                    if (next == null)
                    {
                        break;
                    }
                    pads.Add(next);
                }
            }
            return new CyPadCollection(pads, package);
        }
    }

    /// <summary>A set of pads of the package, in the order of the segment's pins they take.</summary>
    public class CyPadCollection : IEnumerable<CyPad>
    {
        private readonly List<CyPad> m_pads;

        public CyPadCollection(CyPad pad, CyPinPackage package)
            : this(pad == null ? new CyPad[0] : new[] { pad }, package)
        {
        }

        public CyPadCollection(IEnumerable<CyPad> pads, CyPinPackage package)
        {
            m_pads = new List<CyPad>(pads);
            Package = package;
        }

        /// <summary>The package the pads are bonded in.</summary>
        public CyPinPackage Package { get; private set; }

        public IList<CyPad> Pads
        {
            get { return m_pads.AsReadOnly(); }
        }

        public int Count
        {
            get { return m_pads.Count; }
        }

        public CyPad this[int index]
        {
            get { return m_pads[index]; }
        }

        public IEnumerator<CyPad> GetEnumerator()
        {
            return m_pads.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return string.Join(", ", m_pads.Select(pad => pad.Name));
        }
    }

    /// <summary>One set of pads with its guidance.</summary>
    public class CyPinGuidance
    {
        public CyPinGuidance(CyPadCollection pins, CyGuidedPinData data)
        {
            Pins = pins;
            Data = data;
        }

        public CyPadCollection Pins { get; private set; }
        public CyGuidedPinData Data { get; private set; }
    }

    /// <summary>The guidance of a segment for each set of pads; a fallback one is the model's own checks alone.</summary>
    public class CyPinGuidanceCollection
    {
        private readonly List<CyPinGuidance> m_guidance = new List<CyPinGuidance>();

        public CyPinGuidanceCollection(bool isFallback)
        {
            IsFallback = isFallback;
        }

        /// <summary>Whether the model's own checks made it (the fitter's guidance replaces it when it comes).</summary>
        public bool IsFallback { get; private set; }

        public void AddGuidance(CyPinGuidance guidance)
        {
            m_guidance.Add(guidance);
        }

        /// <summary>In the order added.</summary>
        public IEnumerable<CyPinGuidance> UnsortedGuidance
        {
            get { return m_guidance; }
        }

        /// <summary>By the port and pin of each set's first pad; sets without pads last.</summary>
        public IEnumerable<CyPinGuidance> GuidanceSortedByPort
        {
            get
            {
                return m_guidance.OrderBy(g => g.Pins.Count == 0 ? int.MaxValue : g.Pins[0].Port)
                                 .ThenBy(g => g.Pins.Count == 0 ? int.MaxValue : g.Pins[0].PortPin);
            }
        }

        /// <summary>The same guidance (and kind) with every set's phase the one given; null for none.</summary>
        public static CyPinGuidanceCollection SetPhases(CyPinGuidanceCollection guidance, CyGuidedPinPhase phase)
        {
            if (guidance == null)
            {
                return null;
            }
            var result = new CyPinGuidanceCollection(guidance.IsFallback);
            foreach (CyPinGuidance g in guidance.m_guidance)
            {
                CyGuidedPinData d = g.Data;
                result.AddGuidance(new CyPinGuidance(g.Pins, new CyGuidedPinData(d.State, d.Details, d.IsPreferred, phase)));
            }
            return result;
        }
    }

    /// <summary>A segment's key: the pin instance (the logical port's id, its GUID path) and its highest and lowest pin.</summary>
    public class CyContiguousSegmentID : IEquatable<CyContiguousSegmentID>
    {
        public CyContiguousSegmentID(string name, int high, int low)
        {
            Name = name;
            High = high;
            Low = low;
        }

        public string Name { get; private set; }
        public int High { get; private set; }
        public int Low { get; private set; }

        public bool Equals(CyContiguousSegmentID other)
        {
            return other != null && Name == other.Name && High == other.High && Low == other.Low;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CyContiguousSegmentID);
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode() ^ (High << 16) ^ Low;
        }

        public override string ToString()
        {
            return string.Format("{0}[{1}:{2}]", Name, High, Low);
        }
    }

    /// <summary>
    /// Pins of a pin instance that must sit on neighbouring pads of one port: their indexes, the pads the user gave
    /// them (locked or not) and their guidance.
    /// </summary>
    public class CyContiguousLogicalSegment
    {
        private readonly List<int> m_indexes;

        /// <summary>The pins from start to end (either way) of an instance of that many pins; for each, whether its
        /// digital input is used and its alias.</summary>
        public CyContiguousLogicalSegment(CyInst inst, int instWidth, int start, int end,
            SortedList<int, bool> digitalInputUsed, SortedList<int, string> aliases)
        {
            Inst = inst;
            InstWidth = instWidth;
            m_indexes = new List<int>(digitalInputUsed.Keys);
            DigitalInputUsed = digitalInputUsed;
            Aliases = aliases;
            ID = new CyContiguousSegmentID(inst.InstGuidPath, Math.Max(start, end), Math.Min(start, end));
            Assignment = new CyPadCollection(new CyPad[0], null);
            Guidance = new CyPinGuidanceCollection(true);
        }

        /// <summary>The segment of a one-pin instance (a pin of the FM family).</summary>
        public static CyContiguousLogicalSegment CreateCyContiguousLogicalSegmentFm(CyInst pinInst)
        {
            return new CyContiguousLogicalSegment(pinInst, 1, 0, 0,
                new SortedList<int, bool> { { 0, false } }, new SortedList<int, string> { { 0, string.Empty } });
        }

        public CyInst Inst { get; private set; }
        public int InstWidth { get; private set; }
        public CyContiguousSegmentID ID { get; private set; }
        public IDictionary<int, bool> DigitalInputUsed { get; private set; }
        public IDictionary<int, string> Aliases { get; private set; }

        /// <summary>The instance's pin indexes the segment holds, lowest first.</summary>
        public IList<int> Indexes
        {
            get { return m_indexes.AsReadOnly(); }
        }

        public int Width
        {
            get { return m_indexes.Count; }
        }

        /// <summary>The pads the user gave the segment's pins (none when unassigned).</summary>
        public CyPadCollection Assignment { get; private set; }

        /// <summary>Whether the user locked the pins on those pads (the fitter must keep them).</summary>
        public bool AssignmentIsLocked { get; private set; }

        public void SetAssignment(CyPadCollection pads, bool locked)
        {
            Assignment = pads ?? new CyPadCollection(new CyPad[0], null);
            AssignmentIsLocked = locked && Assignment.Count > 0;
        }

        /// <summary>The pad the user gave the instance's pin; null when the segment has none for it.</summary>
        public CyPad GetAssignment(int index)
        {
            return GetAssociatedPad(m_indexes, Assignment, index);
        }

        public CyPinGuidanceCollection Guidance { get; private set; }

        public void SetGuidanceData(CyPinGuidanceCollection guidance)
        {
            Guidance = guidance;
        }

        /// <summary>The segment of the key among those; null when none has it.</summary>
        public static CyContiguousLogicalSegment Find(CyContiguousSegmentID id, IEnumerable<CyContiguousLogicalSegment> segments)
        {
            return segments == null ? null : segments.FirstOrDefault(seg => seg.ID.Equals(id));
        }

        /// <summary>The pad of the set that the instance's pin takes: the pads follow the indexes in order.</summary>
        public static CyPad GetAssociatedPad(IList<int> indexes, CyPadCollection pads, int index)
        {
            int pos = indexes.IndexOf(index);
            return pos >= 0 && pads != null && pos < pads.Count ? pads[pos] : null;
        }

        public override string ToString()
        {
            return ID.ToString();
        }
    }

    /// <summary>A pin of a pin instance as the design shows it, with the segment it belongs to.</summary>
    public class CyLogicalPin
    {
        public CyLogicalPin(CyContiguousLogicalSegment segment, int index, string displayName)
        {
            Segment = segment;
            Index = index;
            DisplayName = displayName;
        }

        public CyContiguousLogicalSegment Segment { get; private set; }
        public int Index { get; private set; }
        public string DisplayName { get; private set; }
    }

    /// <summary>The phase a model's guidance reached; whether the fitter's answer came back (on the UI thread).</summary>
    public class CyGuidedPinPhaseEventArgs : EventArgs
    {
        public CyGuidedPinPhaseEventArgs(CyGuidedPinPhase phase, bool isCallback)
        {
            Phase = phase;
            IsCallback = isCallback;
        }

        public CyGuidedPinPhase Phase { get; private set; }
        public bool IsCallback { get; private set; }
    }

    /// <summary>A block whose terminal's bits may be swapped: the bits a bit of the terminal may take.</summary>
    public interface ICyPermutableTerminal
    {
        IEnumerable<int> GetValidIndices(NorleNo.Common.Db.DeviceDb.Arch.CyPortDef portDef, int index);
    }

    /// <summary>A block that only some instances of its kind can hold: whether the instance can (else why not).</summary>
    public interface ICyConstrainedPlacement
    {
        CyErr IsValidPlacement(int ffbIdx);
    }

    /// <summary>A family's own checks of the design's pins: the segments of the pin instances with their guidance.</summary>
    public interface ICyFallbackPinGuidance
    {
        List<CyContiguousLogicalSegment> GenerateSegments(IEnumerable<CyInst> insts, CyFullDesign design,
            IEnumerable<CyContiguousLogicalSegment> oldData);
    }

    /// <summary>The checks every family's guidance makes of a set of pads.</summary>
    public static class CyGuidedPinPlacerUtils
    {
        /// <summary>
        /// Whether a segment of that many pins may take the set: as many pads, each a port pin bonded in the package,
        /// on one port, on neighbouring pins.
        /// </summary>
        public static CyErr CheckPortRestrictions(CyPadCollection collection, int count, CyPinPackage package)
        {
            if (collection.Count == 0)
            {
                return new CyErr("This pin is not a port pin.");
            }
            CyPad first = collection[0];
            if (collection.Count < count)
            {
                return new CyErr("{0} pins starting at {1} do not fit in port {2}.", count, first.Name, first.Port);
            }
            for (int i = 0; i < count; i++)
            {
                CyPad pad = collection[i];
                if (!pad.IsPortPin || package.GetPad(pad.Port, pad.PortPin) != pad)
                {
                    return new CyErr("{0} is not a port pin of the package.", pad.Name);
                }
                if (pad.Port != first.Port || pad.PortPin != first.PortPin + i)
                {
                    return new CyErr("{0} pins starting at {1} must sit on neighbouring pins of port {2}.", count, first.Name, first.Port);
                }
            }
            return CyErr.Ok;
        }

        /// <summary>Whether a system function (e.g. the debug port) or a clock (e.g. a crystal) takes the pad.</summary>
        public static CyErr CheckReserved(CyPad pad, ICyResourceModelMgr mgr)
        {
            if (mgr != null)
            {
                foreach (ICyResourceModel model in mgr.AllModels)
                {
                    string use = null;
                    var system = model as CySystemModel;
                    var clocks = model as ICyClockModel;
                    if ((system != null && system.IsReservedForSystem(pad, out use)) ||
                        (clocks != null && clocks.ReservedForClockUse(pad, out use)))
                    {
                        return new CyErr("{0} is reserved for {1}.", pad.Name, use);
                    }
                }
            }
            return CyErr.Ok;
        }

        /// <summary>The first pad of the set that is reserved (see CheckReserved).</summary>
        public static CyErr CheckReservedStatus(ICyResourceModelMgr mgr, CyPadCollection collection)
        {
            foreach (CyPad pad in collection)
            {
                CyErr err = CheckReserved(pad, mgr);
                if (err.IsNotOk)
                {
                    return err;
                }
            }
            return CyErr.Ok;
        }

        /// <summary>The guidance of a check: the state given with the error's message, else OK.</summary>
        public static CyGuidedPinData GetGuidanceFromErr(this CyErr err, CyGuidedPinState state)
        {
            return err.IsOk
                ? new CyGuidedPinData(CyGuidedPinState.OK, cyfitlib.PinGuidanceMessage_Generic, false, CyGuidedPinPhase.UserIntent)
                : new CyGuidedPinData(state, err.Message, false, CyGuidedPinPhase.UserIntent);
        }
    }
}
