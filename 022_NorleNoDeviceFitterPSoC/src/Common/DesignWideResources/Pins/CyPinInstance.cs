/*
 * Gathers the per-bit pin settings of one design instance into cached arrays when it is
 * constructed, and exposes them through index-based getters and segment queries. The constructor
 * opens one instance manager and gets the width first. It then fills every per-bit array and
 * groups the bits into contiguous logical segments. Each value comes either from the component's
 * pin data provider, when the model treats the instance as a pins component, or from the
 * instance's own parameters for the fixed port kinds. Provider interface v1 serves most values, v2
 * serves drive mode and slew rate, v3 input threshold and v4 hysteresis, and v5 stands in for v1
 * on width, pin type, alias and segments. A missing or throwing provider falls back to a fixed
 * default rather than failing construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using NorleNo.PrivoNo.PrivoNo3.Fitter.DesignWideResources;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins
{
    /// <summary>
    /// Immutable after construction: every public value is computed once in the constructor, and
    /// the getters only read the cached arrays.
    /// </summary>
    internal class CyPinInstance
    {
        /// <summary>
        /// Base name of the terminal that analog ports are looked up by when their IO capability is
        /// resolved.
        /// </summary>
        private const string ANALOG_PORT_TERM_NAME = "a";
        /// <summary>
        /// Maps each pin index to the segment that contains it, so one segment object appears once
        /// for every index it covers.
        /// </summary>
        private readonly Dictionary<int, CyContiguousLogicalSegment> m_segments = null;

        /// <summary>
        /// Set from the segment map at the end of the constructor.
        /// </summary>
        public readonly bool IsContiguous;
        public readonly bool UsesInterrupts;
        public readonly CyInst Inst;
        public readonly int Width;
        /// <summary>
        /// Power-on-reset mode for the whole instance rather than per bit; it is Z whenever no
        /// provider supplies a value.
        /// </summary>
        public readonly CyPinDataPOR_v1 POR;

        /// <summary>
        /// Each per-bit array has exactly Width entries, and entry i describes bit i of the
        /// instance.
        /// </summary>
        private readonly CyIOCapability[] m_ioCap;
        private readonly string[] m_alias;
        private readonly CyPinDataSIOType_v1[] m_sioType;
        private readonly double[] m_ioVoltage;
        private readonly CyPinDataDriveMode_v1[] m_driveMode;
        private readonly CyPinDataSlewRate_v1[] m_slewRate;
        private readonly CyPinDataInputThreshold_v1[] m_inputThreshold;
        private readonly CyPinDataInputHysteresis_v1[] m_inputHysteresis;
        private readonly CyPinDataPinType_v1[] m_pinType;
        private readonly bool[] m_usesOE;

        /// <summary>
        /// Identifies the instance by its GUID path, not by its display name.
        /// </summary>
        public string GUID
        {
            get { return Inst.InstGuidPath; }
        }

        public string PartialFitterName
        {
            get { return Inst.PartialFitterName; }
        }

        /// <summary>
        /// Built on every read from the partial fitter name; ToString returns the same text.
        /// </summary>
        public string DisplayName
        {
            get { return CyRTLUtils.CreateRTLName(PartialFitterName); }
        }

        /// <summary>
        /// The map holds one entry per covered index, so the set removes the repeats and yields
        /// each segment once. The order of the result is not defined.
        /// </summary>
        public IEnumerable<CyContiguousLogicalSegment> Segments
        {
			[SuppressMessage("Microsoft.CSharp", "CA1903:UseOnlyApiFromTargetedFramework")]
            get
            {
                HashSet<CyContiguousLogicalSegment> segSet = new HashSet<CyContiguousLogicalSegment>(m_segments.Values);
                return segSet;
            }
        }

        /// <summary>
        /// Returns one schematic IO for every bit from 0 to Width - 1, in ascending order, whatever
        /// the segment layout.
        /// </summary>
        public IList<CySchematicIO> GetSchematicIOs()
        {
            var ios = new List<CySchematicIO>();
            for (int i = 0; i < Width; i++)
                ios.Add(new CySchematicIO(this, i));
            return ios;
        }

	    /// <summary>
	    /// Follows the segment's own index order, which may run downward (for example 3, 2, 1, 0),
	    /// so callers must not assume ascending bits.
	    /// </summary>
	    public List<CySchematicIO> GetIOsForSegment(CyContiguousLogicalSegment seg)
	    {
		    var ios = new List<CySchematicIO>(seg.Width);
		    foreach (int pinNumber in seg.Indexes)
			    ios.Add(new CySchematicIO(this, pinNumber));
		    return ios;
	    }

        /// <summary>
        /// Returns a pad only when the index belongs to a segment whose assignment is locked. An
        /// unmapped index and an unlocked segment both give null.
        /// </summary>
        public CyPad GetAssignment(int index)
        {
            CyContiguousLogicalSegment seg;
            if (m_segments.TryGetValue(index, out seg) && seg.AssignmentIsLocked)
                return seg.GetAssignment(index);
            return null;
        }

        /// <summary>
        /// This getter and the ones below it read the cached arrays directly, so an index outside
        /// 0..Width-1 throws IndexOutOfRangeException.
        /// </summary>
        public CyIOCapability GetIOCap(int index)
        {
            return m_ioCap[index];
        }

        public string GetAlias(int index)
        {
            return m_alias[index];
        }

        public CyPinDataSIOType_v1 GetSioType(int index)
        {
            return m_sioType[index];
        }

        public double GetIoVoltage(int index)
        {
            return m_ioVoltage[index];
        }

        public CyPinDataDriveMode_v1 GetDriveMode(int index)
        {
            return m_driveMode[index];
        }

        public CyPinDataSlewRate_v1 GetSlewRate(int index)
        {
            return m_slewRate[index];
        }

        public CyPinDataInputThreshold_v1 GetInputThreshold(int index)
        {
            return m_inputThreshold[index];
        }
		
		public CyPinDataInputHysteresis_v1 GetInputHysteresis(int index)
        {
            return m_inputHysteresis[index];
        }

        public CyPinDataPinType_v1 GetPinType(int index)
        {
            return m_pinType[index];
        }

        public bool GetUsesOE(int index)
        {
            return m_usesOE[index];
        }

        /// <summary>
        /// Construction order matters: Width must be known before the arrays are sized, and the pin
        /// type and alias arrays must be filled before the segments are built, because segment
        /// building reads them through IsDigitalInputUsed and GetAlias.
        /// </summary>
        public CyPinInstance(CyPkPinModel model, CyFullDesign design, CyInst inst)
        {
            Inst = inst;

            // One bind context and one customizer provider are shared by every query below, so
            // every provider call sees the same instance binding.
            CyElabInstBindContext ctx = design.CreateInstBindContext();
            CyInstCustomizerProvider custProvider = default(CyInstCustomizerProvider);
            Inst.GetCustomizerProvider(ctx, ref custProvider);

            // The manager is disposed when the block ends, so all provider queries, which take the
            // manager's query objects, must finish inside it.
            using (var mgr = new CyInstMgr(inst, ctx))
            {
                // A width of 0 leaves every per-bit array empty and skips the fill loop entirely.
                Width = GetInstWidth(mgr, custProvider);
                UsesInterrupts = GetPortUsesInterrupts(model, mgr, custProvider);
                POR = GetInstPOR(model, Inst, custProvider, mgr);

                m_ioCap = new CyIOCapability[Width];
                m_alias = new string[Width];
                m_sioType = new CyPinDataSIOType_v1[Width];
                m_ioVoltage = new double[Width];
                m_driveMode = new CyPinDataDriveMode_v1[Width];
                m_slewRate = new CyPinDataSlewRate_v1[Width];
                m_inputThreshold = new CyPinDataInputThreshold_v1[Width];
                m_inputHysteresis = new CyPinDataInputHysteresis_v1[Width];
                m_pinType = new CyPinDataPinType_v1[Width];
                m_usesOE = new bool[Width];

                int i;
                for (i = 0; i < Width; i++)
                {
                    // Each helper is called once per bit with the same provider and manager, and
                    // each catches its own provider failure, so one bad value falls back to that
                    // helper's default instead of aborting the whole instance.
                    m_ioCap[i] = GetPortIOCapabilityFromInst(model, design, i, custProvider, mgr);
                    m_alias[i] = GetInstAlias(model, i, custProvider, mgr);
                    // Both the bit index and the total width are passed here, because the SIO type
                    // of a non-provider SIO port depends on the width.
                    m_sioType[i] = SIOInfoGetter(model, i, Width, custProvider, mgr);
                    m_ioVoltage[i] = GetInstIOVoltage(model, i, custProvider, mgr);
                    m_driveMode[i] = GetInstDriveMode(model, i, custProvider, mgr);
                    m_slewRate[i] = GetInstSlewRate(model, i, custProvider, mgr);
                    m_inputThreshold[i] = GetInstInputThreshold(model, i, custProvider, mgr);
                    m_inputHysteresis[i] = GetInstInputHysteresis(model, i, custProvider, mgr);
                    m_pinType[i] = GetPinType(model, i, custProvider, mgr);
                    m_usesOE[i] = UsesOE(model, i, custProvider, mgr);
                }

                // Each pair is (first index, last index) and may run in either direction. Every
                // index must lie in 0..Width-1 because it is used to read the pin type and alias
                // arrays.
                IEnumerable<KeyValuePair<int, int>> segments = GetInstContiguousSegments(model, mgr, custProvider);
                var segDict = new Dictionary<int, CyContiguousLogicalSegment>();
                foreach (var segment in segments)
                {
                    int start = segment.Key;
                    int end = segment.Value;
                    var flags = new SortedList<int, bool>();
                    var aliases = new SortedList<int, string>();
                    // Picks the step direction. For the pair (7, 4), delta is -1 and the loop
                    // visits 7, 6, 5.
                    int delta = (end > start) ? 1 : -1;
                    // The loop stops before reaching end, so the end index is added separately
                    // after it. When start equals end, the loop body never runs and only the end
                    // index is added.
                    for (int j = start; j != end; j += delta)
                    {
                        flags.Add(j, IsDigitalInputUsed(j));
                        aliases.Add(j, GetAlias(j));
                    }
                    // Adds the end index that the loop above skips. A pair such as (2, 2)
                    // therefore gives a one-bit segment holding only index 2.
                    flags.Add(end, IsDigitalInputUsed(end));
                    aliases.Add(end, GetAlias(end));
                    // The segment receives the per-index digital-input flags and aliases keyed by
                    // pin index, which SortedList keeps in ascending order regardless of the walk
                    // direction.
                    var seg = new CyContiguousLogicalSegment(Inst, Width, start, end, flags, aliases);
                    // A later segment that covers the same index overwrites the earlier entry for
                    // that index.
                    foreach (int index in seg.Indexes)
                        segDict[index] = seg;
                }
                m_segments = segDict;
                IsContiguous = segDict.Count == 1;
            }
        }

        /// <summary>
        /// Classifies a pin type as needing the analog path. Clock and the programming and debug
        /// types count as analog here as well as Analog and HighVoltage, and any unlisted value
        /// gives false.
        /// </summary>
        private static bool IsAnalogUsed(CyPinDataPinType_v1 type)
        {
            switch (type)
            {
                case CyPinDataPinType_v1.Analog:
                case CyPinDataPinType_v1.HighVoltage:
                case CyPinDataPinType_v1.Clock:
                case CyPinDataPinType_v1.CySpc:
                case CyPinDataPinType_v1.CySpcSwd:
                case CyPinDataPinType_v1.CySpcOutput:
                case CyPinDataPinType_v1.CySwd:
					return true;

                case CyPinDataPinType_v1.DigitalBidirectional:
                case CyPinDataPinType_v1.DigitalInput:
                case CyPinDataPinType_v1.DigitalInputNoHw:
                case CyPinDataPinType_v1.DigitalOutput:
                case CyPinDataPinType_v1.DigitalOutputNoOE:
				case CyPinDataPinType_v1.DigitalSIO:
					return false;

                default:
					return false;
            }

        }

        /// <summary>
        /// Reads the cached pin type, so it is only meaningful for 0 &lt;= index &lt; Width and
        /// after the pin type array has been filled.
        /// </summary>
        public bool IsDigitalInputUsed(int index)
        {
            CyPinDataPinType_v1 type = GetPinType(index);
            return IsDigitalInputUsed(type);
        }

        /// <summary>
        /// True for types whose hardware uses the digital input path; besides the digital input
        /// types this includes Clock, SIO and the SWD and programming output types. Unlisted values
        /// give false.
        /// </summary>
        private static bool IsDigitalInputUsed(CyPinDataPinType_v1 type)
        {
            switch (type)
            {
                case CyPinDataPinType_v1.DigitalBidirectional:
                case CyPinDataPinType_v1.DigitalInput:
                case CyPinDataPinType_v1.DigitalInputNoHw:
				case CyPinDataPinType_v1.DigitalSIO:
                case CyPinDataPinType_v1.Clock:
                case CyPinDataPinType_v1.CySwd:
				case CyPinDataPinType_v1.CySpcOutput:
                case CyPinDataPinType_v1.CySpcSwd:
					return true;

				case CyPinDataPinType_v1.Analog:
                case CyPinDataPinType_v1.CySpc:
				case CyPinDataPinType_v1.HighVoltage:
                case CyPinDataPinType_v1.DigitalOutput:
                case CyPinDataPinType_v1.DigitalOutputNoOE:
					return false;

                default:
					return false;
            }
        }

        /// <summary>
        /// Uses the same cached pin type as IsDigitalInputUsed, so the same index range applies.
        /// </summary>
        public bool IsDigitalOutputUsed(int index)
        {
            CyPinDataPinType_v1 type = GetPinType(index);
            return IsDigitalOutputUsed(type);
        }

        /// <summary>
        /// DigitalInputNoHw and HighVoltage count as output users here, while DigitalInput and
        /// CySpcSwd do not. Unlisted values give false.
        /// </summary>
        private static bool IsDigitalOutputUsed(CyPinDataPinType_v1 type)
        {
            switch (type)
            {
                case CyPinDataPinType_v1.DigitalBidirectional:
                case CyPinDataPinType_v1.DigitalOutput:
                case CyPinDataPinType_v1.DigitalOutputNoOE:
                case CyPinDataPinType_v1.DigitalSIO:
                case CyPinDataPinType_v1.DigitalInputNoHw:
                case CyPinDataPinType_v1.Clock:
                case CyPinDataPinType_v1.CySpc:
                case CyPinDataPinType_v1.CySpcOutput:
                case CyPinDataPinType_v1.CySwd:
				case CyPinDataPinType_v1.HighVoltage:
					return true;

                case CyPinDataPinType_v1.Analog:
                case CyPinDataPinType_v1.DigitalInput:
                case CyPinDataPinType_v1.CySpcSwd:
					return false;

                default:
					return false;
            }
        }

		/// <summary>
		/// Non-pins instances, a missing v1 provider and a throwing provider all yield Z. Only a v1
		/// provider that answers without throwing supplies another mode.
		/// </summary>
		private static CyPinDataPOR_v1 GetInstPOR(CyPkPinModel model, CyInst inst, CyInstCustomizerProvider custProvider, CyInstMgr mgr)
		{
			CyPinDataPOR_v1 por;

			if (model.IsPins(inst))
			{
				ICyPinDataProvider_v1 prov = custProvider.GetPinDataProvider_v1();
				if (prov == null)
					// If no provider is given, fall back to default behavior.
					return CyPinDataPOR_v1.Z;
				
				// User might not pass me the right data.
				try
				{
					prov.GetPORMode(mgr.GetInstQueryV1(), out por);
				}
				catch (Exception)
				{
					// Pretend we didn't see this, and fall back to the default.
					return CyPinDataPOR_v1.Z;
				}
			}
			else
				return CyPinDataPOR_v1.Z;

			return por;
		}

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Converts the terminal-relative index to an index in the terminal's signal segment, then
        /// scans every terminal on that flat signal. The first terminal named dp or dm on a USB
        /// component decides the result: dp gives USB_P and dm gives USB_M.
        /// </summary>
        private static bool IsUSB(CyFullDesign design, CyTerminal term, int index, out CyIOCapability capability)
        {
            // The conversion can produce an index outside the signal segment; in that case no
            // lookup is done and the method reports None.
            int ind = CyFlatDesign.ConvertIndex(index, term.FullName, term.SigSeg.FullName);
            if (term.SigSeg.FullName.IsValidIndex(ind))
            {
                CyFlatSignal flatSignal = design.FlatDesign.GetSignalByElabSignal(term.SigSeg.Signal, ind);
                for (int j = 0; j < flatSignal.TerminalCount; j++)
                {
                    CyFlatTerminal flatTerminal = flatSignal.GetTerminal(j);
                    if (flatTerminal.Inst != null)
                    {
                        CySystemComponents.Set systemComponent;
                        CySystemComponents.TryGetSystemComponentType(flatTerminal.Inst.ElabInst.ComponentName, out systemComponent);

                        // Three USB component kinds are accepted, and terminals of any other
                        // component on the same signal are skipped.
                        if (systemComponent == CySystemComponents.Set.USB || systemComponent == CySystemComponents.Set.USBFS_v1 || systemComponent == CySystemComponents.Set.USBFS_v2)
                        {
                            if (flatTerminal.Name == "dp")
                            {
                                capability = CyIOCapability.USB_P;
                                return true;
                            }
                            if (flatTerminal.Name == "dm")
                            {
                                capability = CyIOCapability.USB_M;
                                return true;
                            }
                        }
                    }
                }
            }
            capability = CyIOCapability.None;
            return false;
        }

        /// <summary>
        /// Follows the same signal walk as IsUSB, but matches the external pins of a DSM_v1
        /// component: ext_pin_1 gives VREF1 and ext_pin_2 gives VREF2.
        /// </summary>
        private static bool IsDSMExtVref(CyFullDesign design, CyTerminal term, int index, out CyIOCapability capability)
        {
            int ind = CyFlatDesign.ConvertIndex(index, term.FullName, term.SigSeg.FullName);
            if (term.SigSeg.FullName.IsValidIndex(ind))
            {
                CyFlatSignal flatSignal = design.FlatDesign.GetSignalByElabSignal(term.SigSeg.Signal, ind);
                for (int j = 0; j < flatSignal.TerminalCount; j++)
                {
                    CyFlatTerminal flatTerminal = flatSignal.GetTerminal(j);

                    string compName = string.Empty;
                    if (flatTerminal != null && flatTerminal.Inst != null)
                        compName = flatTerminal.Inst.ElabInst.ComponentName;

                    CySystemComponents.Set systemComponent;
                    // Terminals with no instance get an empty component name and are excluded
                    // again by the instance check below, so only instance terminals can match.
                    bool isDSMInst = CySystemComponents.TryGetSystemComponentType(compName, out systemComponent) && systemComponent == CySystemComponents.Set.DSM_v1;

                    if (flatTerminal.Inst != null)
                    {
                        if (isDSMInst)
                        {
                            if (flatTerminal.Name == "ext_pin_1")
                            {
                                capability = CyIOCapability.VREF1;
                                return true;
                            }
                            if (flatTerminal.Name == "ext_pin_2")
                            {
                                capability = CyIOCapability.VREF2;
                                return true;
                            }
                        }
                    }
                }
            }
            capability = CyIOCapability.None;
            return false;
        }

        /// <summary>
        /// Matches the external reference pin of a SAR component and reports VREF3.
        /// </summary>
        private static bool IsSARExtVref(CyFullDesign design, CyTerminal term, int index, out CyIOCapability capability)
        {
            int ind = CyFlatDesign.ConvertIndex(index, term.FullName, term.SigSeg.FullName);
            if (term.SigSeg.FullName.IsValidIndex(ind))
            {
                CyFlatSignal flatSignal = design.FlatDesign.GetSignalByElabSignal(term.SigSeg.Signal, ind);
                for (int j = 0; j < flatSignal.TerminalCount; j++)
                {
                    CyFlatTerminal flatTerminal = flatSignal.GetTerminal(j);
                    if (flatTerminal.Inst != null)
                    {
                        // This check compares the raw component name with a fixed string instead
                        // of looking the name up in the system component set as the other
                        // detectors do.
                        if (flatTerminal.Inst.ElabInst.ComponentName == "cy_psoc5_sar_v2_0")
                        {
                            if (flatTerminal.Name == "ext_pin")
                            {
                                capability = CyIOCapability.VREF3;
                                return true;
                            }
                        }
                    }
                }
            }
            capability = CyIOCapability.None;
            return false;
        }

        /// <summary>
        /// Matches a CapSense_CSD component on the same signal: its cmod terminal gives MODCLK_CAP
        /// and its csh terminal gives CAPSENSE_CAP.
        /// </summary>
        private static bool IsCapSenseCshOrCmod(CyFullDesign design, CyTerminal term, int index, out CyIOCapability capability)
        {
            int ind = CyFlatDesign.ConvertIndex(index, term.FullName, term.SigSeg.FullName);

            if (term.SigSeg.FullName.IsValidIndex(ind))
            {
                CyFlatSignal flatSignal = design.FlatDesign.GetSignalByElabSignal(term.SigSeg.Signal, ind);
                for (int j = 0; j < flatSignal.TerminalCount; j++)
                {
                    CyFlatTerminal flatTerminal = flatSignal.GetTerminal(j);
                    CySystemComponents.Set systemComponent;
                    if (flatTerminal.Inst != null && CySystemComponents.TryGetSystemComponentType(flatTerminal.Inst.ElabInst.ComponentName, out systemComponent) &&
                        systemComponent == CySystemComponents.Set.CapSense_CSD)
                    {
                        if (flatTerminal.Name == "cmod")
                        {
                            capability = CyIOCapability.MODCLK_CAP;
                            return true;
                        }

                        if (flatTerminal.Name == "csh")
                        {
                            capability = CyIOCapability.CAPSENSE_CAP;
                            return true;
                        }
                    }
                }
            }

            capability = CyIOCapability.None;
            return false;
        }

        /// <summary>
        /// For pins instances the SIO type comes from the v1 provider, with None as the fallback.
        /// For other instances only SIO ports get a buffer type; every other port is None.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Diagnostics.Debug.WriteLine(System.String)")]
        private CyPinDataSIOType_v1 SIOInfoGetter(CyPkPinModel model, int index, int width, CyInstCustomizerProvider custProvider, CyInstMgr mgr)
        {
            CyPinDataSIOType_v1 sioType;

            if (model.IsPins(Inst))
            {
                ICyPinDataProvider_v1 prov = custProvider.GetPinDataProvider_v1();
                if (prov == null)
                    // If no provider is given, fall back to default behavior.
                    return CyPinDataSIOType_v1.None;
                
                // User might not pass me the right data.
                try { prov.GetSIOInfo(mgr.GetInstQueryV1(), index, out sioType); }
                catch (Exception)
                {
                    // Pretend we didn't see this, and fall back to the default.
                    return CyPinDataSIOType_v1.None;
                }
            }
            else
            {
                if (CyPinModel.IsSIOPort(Inst))
                {
                    // A single-bit SIO port uses one buffer. In a wider port, bits pair up by
                    // parity: for width 4, bits 0 and 2 are BufferHighRef and bits 1 and 3 are
                    // BufferLowRef.
                    if (width == 1)
                        return CyPinDataSIOType_v1.SingleBuffer;
                    else
                        return (index % 2 == 0) ? CyPinDataSIOType_v1.BufferHighRef : CyPinDataSIOType_v1.BufferLowRef;
                }
                return CyPinDataSIOType_v1.None;
            }

            return sioType;
        }

        /// <summary>
        /// Falls back to DigitalInput for non-pins instances, for a missing provider and for a
        /// throwing provider, so every bit of a fixed port kind is classed as a digital input.
        /// </summary>
        private CyPinDataPinType_v1 GetPinType(CyPkPinModel model, int index, CyInstCustomizerProvider custProvider, CyInstMgr mgr)
        {
            CyPinDataPinType_v1 type;

            if (model.IsPins(Inst))
            {
                ICyPinDataProvider_v1 prov1 = custProvider.GetPinDataProvider_v1();
                ICyPinDataProvider_v5 prov5 = custProvider.GetPinDataProvider_v5();
                if (prov1 == null && prov5 == null)
                    // If no provider is given, fall back to default behavior.
                    return CyPinDataPinType_v1.DigitalInput;

                // User might not pass me the right data.
                try
                {
                    // When both provider versions exist the v1 provider is used; v5 is consulted
                    // only when v1 is absent.
                    if (prov1 == null)
                        prov5.GetPinType(mgr.GetInstQueryV1(), index, out type);
                    else
                        prov1.GetPinType(mgr.GetInstQueryV1(), index, out type);
                }
                catch (Exception)
                {
                    // Pretend we didn't see this, and fall back to the default.
                    return CyPinDataPinType_v1.DigitalInput;
                }
            }
            else
                return CyPinDataPinType_v1.DigitalInput;

            return type;
        }

        /// <summary>
        /// For pins instances a missing provider gives null while a throwing provider gives an
        /// empty string, so callers can see two different kinds of absent alias.
        /// </summary>
        private string GetInstAlias(CyPkPinModel model, int index, CyInstCustomizerProvider custProvider,
                                           CyInstMgr mgr)
        {
            if (model.IsPins(Inst))
            {
                ICyPinDataProvider_v1 prov1 = custProvider.GetPinDataProvider_v1();
                ICyPinDataProvider_v5 prov5 = custProvider.GetPinDataProvider_v5();
                if (prov1 == null && prov5 == null)
                    return null;

                string alias;
                try
                {
                    if (prov1 == null)
                        prov5.GetAlias(mgr.GetInstQueryV1(), index, out alias);
                    else
                        prov1.GetAlias(mgr.GetInstQueryV1(), index, out alias);
                }
                catch (Exception)
                {
                    // Pretend we didn't see this, and fall back to the default.
                    return string.Empty;
                }

                return alias;
            }
            CyPinInfo info;
            // Other instances read their aliases from the pin aliases parameter and take the entry
            // for this bit.
            CyPinInfo.LoadInfo(Inst.GetParamValue<string>(CyPinModel.PARAM_NAME_PIN_ALIASES).Value,
                CyPinModel.PARAM_NAME_PIN_ALIASES, 1, false, out info);
            string res = info.GetPinInfo(index);
            return res;
        }

        /// <summary>
        /// Every fallback, including all non-pins instances, reports an IO voltage of 0.
        /// </summary>
        private double GetInstIOVoltage(CyPkPinModel model, int index, CyInstCustomizerProvider custProvider, CyInstMgr mgr)
        {
            if (model.IsPins(Inst))
            {
                ICyPinDataProvider_v1 prov = custProvider.GetPinDataProvider_v1();
                if (prov == null)
                    return 0;

                double vio;
                try
                {
                    prov.GetIOVoltage(mgr.GetInstQueryV1(), index, out vio);
                }
                catch (Exception)
                {
                    // Pretend we didn't see this, and fall back to the default.
                    return 0;
                }

                return vio;
            }

            return 0;
        }

        /// <summary>
        /// Returns (first, last) index pairs that the constructor expands into segments.
        /// </summary>
        private IEnumerable<KeyValuePair<int, int>> GetInstContiguousSegments(CyPkPinModel model, CyInstMgr mgr, CyInstCustomizerProvider custProvider)
        {
            if (model.IsPins(Inst))
            {
                ICyPinDataProvider_v1 prov1 = custProvider.GetPinDataProvider_v1();
                ICyPinDataProvider_v5 prov5 = custProvider.GetPinDataProvider_v5();
                // With no provider the whole instance is treated as one ascending segment from bit
                // 0 to bit Width - 1.
                if (prov1 == null && prov5 == null)
                    return new[] {new KeyValuePair<int, int>(0, Width - 1)};

                IEnumerable<KeyValuePair<int, int>> contigruousRanges;
                try
                {
                    if (prov1 == null)
                        prov5.GetContiguousSegments(mgr.GetInstQueryV1(), out contigruousRanges);
                    else
                        prov1.GetContiguousSegments(mgr.GetInstQueryV1(), out contigruousRanges);
                }
                catch (Exception)
                {
                    // We don't know what to do in this error condition, so just return a 
                    // very generic thing.
                    return new KeyValuePair<int, int>[0];
                }
                return contigruousRanges;
            }

            // Other instances decide by their Contiguous parameter, and build their pairs from the
            // highest bit downward.
            const string CONTIGUOUS_PARAM_NAME = "Contiguous";
            CyRsltOrErr<bool> contigProp = Inst.GetParamValue<bool>(CONTIGUOUS_PARAM_NAME);
            bool isContiguous = contigProp.Value;
            var segments = new List<KeyValuePair<int, int>>();
            // A contiguous port becomes one descending pair; for width 4 that is (3, 0), covering
            // bits 3, 2, 1, 0.
            if (isContiguous)
                segments.Add(new KeyValuePair<int, int>(Width-1, 0));
            else
            {
                // A non-contiguous port gives one single-bit pair per bit; width 3 yields (2, 2),
                // (1, 1), (0, 0).
                for (int i = Width - 1; i >= 0; i--)
                    segments.Add(new KeyValuePair<int, int>(i, i));
            }
            return segments;
        }

        /// <summary>
        /// Tries the providers first, preferring v1 over v5. Any exception falls through to the
        /// width parameter, and an unreadable parameter gives 0.
        /// </summary>
        private byte GetInstWidth(CyInstMgr mgr, CyInstCustomizerProvider custProvider)
        {
            try
            {
                ICyPinDataProvider_v1 prov1 = custProvider.GetPinDataProvider_v1();
                ICyPinDataProvider_v5 prov5 = custProvider.GetPinDataProvider_v5();
                if (prov1 != null || prov5 != null)
                {
                    byte width;
                    if (prov1 == null)
                        prov5.GetWidth(mgr.GetInstQueryV1(), out width);
                    else
                        prov1.GetWidth(mgr.GetInstQueryV1(), out width);
                    return width;
                }
            }
            catch (Exception)
            {
            }

            // This parameter path is also taken whenever neither provider version is present,
            // including for instances the model does not treat as pins.
            CyRsltOrErr<byte> width2 = Inst.GetParamValue<byte>(CyPinModel.PARAM_NAME_WIDTH);
            if (!width2.IsOk)
                return 0;
            return width2.Value;
        }

        /// <summary>
        /// For pins instances the capability is built up as flags: Analog from the pin type, SIO
        /// from the SIO info, then special functions found on connected signals. Any provider error
        /// code or exception gives None. Fixed port kinds map straight to a capability instead.
        /// </summary>
        private CyIOCapability GetPortIOCapabilityFromInst(CyPkPinModel model, CyFullDesign design, int index, CyInstCustomizerProvider custProvider, CyInstMgr mgr)
        {
            if (model.IsPins(Inst))
            {
                ICyPinDataProvider_v1 prov = custProvider.GetPinDataProvider_v1();
                if (prov == null)
                    return CyIOCapability.None;

                try
                {
                    CyIOCapability result;

                    CyPinDataPinType_v1 type;
                    // Only the v1 provider is used here, so a component with only a v5 provider
                    // reports None.
                    CyCustErr err = prov.GetPinType(mgr.GetInstQueryV1(), index, out type);
                    if (err.IsNotOk)
                        return CyIOCapability.None;

                    result = CyIOCapability.None;
                    if (IsAnalogUsed(type))
                        result |= CyIOCapability.Analog;

                    CyPinDataSIOType_v1 sioInfo;
                    err = prov.GetSIOInfo(mgr.GetInstQueryV1(), index, out sioInfo);
                    if (err.IsNotOk)
                        return CyIOCapability.None;
                    // Any of the three buffered SIO types adds the SIO flag; None adds nothing.
                    switch (sioInfo)
                    {
                        case CyPinDataSIOType_v1.None:
                            break;

                        case CyPinDataSIOType_v1.SingleBuffer:
                        case CyPinDataSIOType_v1.BufferLowRef:
                        case CyPinDataSIOType_v1.BufferHighRef:
                            result |= CyIOCapability.SIO;
                            break;
                    }

				    // Only pins classed as analog have their analog terminal examined. Each
				    // special function found adds its own flag and clears Analog, and several
				    // matches can combine. For example, an Analog pin whose analog terminal
				    // reaches a USB dp terminal ends as USB_P alone.
				    if ((result & CyIOCapability.Analog) == CyIOCapability.Analog)
				    {
					    //
					    // For the moment, analog pins aren't IO capable, but we always have to ask the user
					    // component for the related term anyway, since it affects the IO caps of digital pins
					    // that can also be used for analog.
					    //

					    // Strange naming is to circumnavigate setup in other components
					    string compTermName;
					    int termIndex;
					    // The provider maps this bit to a component terminal name and an index
					    // within that terminal, and both are used in the signal lookups below.
					    err = prov.GetAssociatedTerminalName(mgr.GetTerminalQueryV1(), prov.BaseTermName_Analog, index,
						                                            out compTermName, out termIndex);
					    if (err.IsNotOk)
						    return CyIOCapability.None;

					    CyInstTerminal term = Inst.GetTerminal(compTermName);
					    if (term != null)
					    {
                            CyIOCapability tmpCap;
						    // The four detectors run in sequence and do not stop at the first
						    // match, so their flags accumulate.
						    if (IsUSB(design, term, termIndex, out tmpCap))
						    {
							    result |= tmpCap;
							    result &= ~CyIOCapability.Analog;
						    }

                            if (IsDSMExtVref(design, term, termIndex, out tmpCap))
						    {
							    result |= tmpCap;
							    result &= ~CyIOCapability.Analog;
						    }

                            if (IsSARExtVref(design, term, termIndex, out tmpCap))
                            {
                                result |= tmpCap;
                                result &= ~CyIOCapability.Analog;
                            }

                            if (IsCapSenseCshOrCmod(design, term, termIndex, out tmpCap))
                            {
                                result |= tmpCap;
                                result &= ~CyIOCapability.Analog;
                            }
					    }
				    }

                    // This "y" thing is a strange hack.
                    string compTerminalName;
                    int terminalIndex;
                    // Separately from the analog path, the terminal the provider associates with
                    // the name y is checked for a USB connection; a match also clears Analog.
                    err = prov.GetAssociatedTerminalName(mgr.GetTerminalQueryV1(), "y", index, out compTerminalName, out terminalIndex);
                    if (err.IsOk)
                    {
                        CyInstTerminal term = Inst.GetTerminal(compTerminalName);
                        CyIOCapability tmpCap;
                        if (term != null && IsUSB(design, term, terminalIndex, out tmpCap))
                        {
                            result |= tmpCap;
                            result &= ~CyIOCapability.Analog;
                        }
                    }
                    
                    return result;
                }
                catch (Exception)
                {
                    // Pretend we didn't see this, and fall back to the default.
                    return CyIOCapability.None;
                }
            }

			// For analog ports the first special function found wins and is returned alone,
			// without the Analog flag. A port with none of them reports plain Analog.
			if (CyPinModel.IsAnalogPort(Inst))
			{
				CyInstTerminal analogTerm = Inst.GetTerminalByBaseName(ANALOG_PORT_TERM_NAME);
				CyIOCapability cap;
				if (IsUSB(design, analogTerm, index, out cap))
					return cap;
				if (IsDSMExtVref(design, analogTerm, index, out cap))
					return cap;
				if (IsSARExtVref(design, analogTerm, index, out cap))
					return cap;
				if (IsCapSenseCshOrCmod(design, analogTerm, index, out cap))
					return cap;
				return CyIOCapability.Analog;
			}
            // The remaining port kinds are tested in a fixed order, and the first one that matches
            // decides the capability.
            if (CyPinModel.IsDigitalPort(Inst))
			{
				return CyIOCapability.GPIO;
			}
            if (CyPinModel.IsEMIFPort(Inst))
			{
				return CyIOCapability.GPIO;
			}
            if (CyPinModel.IsLCDPort(Inst))
            {
                return CyIOCapability.GPIO;
            }
            if (CyPinModel.IsSIOPort(Inst))
            {
                return CyIOCapability.SIO;
            }
            if (CyPinModel.IsCapSensePort(Inst))
            {
                return CyIOCapability.Analog;
            }
            return CyIOCapability.None;
        }

        /// <summary>
        /// For pins instances the v1 provider decides, and any failure gives false. For other
        /// instances only digital and SIO ports can use interrupts, and only when their
        /// UseInterrupt parameter says so.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Diagnostics.Debug.WriteLine(System.String)")]
        private bool GetPortUsesInterrupts(CyPkPinModel model, CyInstMgr mgr, CyInstCustomizerProvider custProvider)
        {
            if (model.IsPins(Inst))
            {
                ICyPinDataProvider_v1 prov = custProvider.GetPinDataProvider_v1();
                if (prov == null)
                    // If no provider is given, fall back to default behavior.
                    return false;
                
                // User might not return me the right data.
                try
                {
                    bool usesInterrupts;
                    prov.GetUsesInterrupts(mgr.GetInstQueryV1(), out usesInterrupts);
                    return usesInterrupts;
                }
                catch (Exception)
                {
                    // Pretend we didn't see this, and fall back to the default.
                    return false;
                }
            }

            return
                (CyPinModel.IsDigitalPort(Inst) || CyPinModel.IsSIOPort(Inst)) && GetDigitalPortUsesInterrupts(Inst);
        }

        /// <summary>
        /// An unreadable UseInterrupt parameter counts as not using interrupts.
        /// </summary>
        private static bool GetDigitalPortUsesInterrupts(CyInst inst)
        {
            CyRsltOrErr<bool> use = inst.GetParamValue<bool>("UseInterrupt");
            if (!use.IsOk)
                return false;
            return use.Value;
        }

        /// <summary>
        /// Pins instances ask the v2 provider, with HighImpedanceAnalog as the fallback. LCD and
        /// CapSense ports have their own rules, and are checked before the generic pin modes
        /// parameter.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Diagnostics.Debug.WriteLine(System.String)")]
        private CyPinDataDriveMode_v1 GetInstDriveMode(CyPkPinModel model, int index, CyInstCustomizerProvider custProvider, CyInstMgr mgr)
        {
            if (model.IsPins(Inst))
            {
                ICyPinDataProvider_v2 prov = custProvider.GetPinDataProvider_v2();
                if (prov == null)
                    // If no provider is given, fall back to default behavior.
                    return CyPinDataDriveMode_v1.HighImpedanceAnalog;

                // User might return me the wrong number of objects.
                try
                {
                    CyPinDataDriveMode_v1 driveMode;
                    prov.GetDriveMode(mgr.GetInstQueryV1(), index, out driveMode);
                    return driveMode;
                }
                catch (Exception)
                {
                    // Pretend we didn't see this, and fall back to the default.
                    return CyPinDataDriveMode_v1.HighImpedanceAnalog;
                }
            }

            // Version 1.0 of the LCD port gets a high-impedance digital drive; every other version
            // gets high-impedance analog.
            if (CyPinModel.IsLCDPort(Inst))
            {
                // HACK: For LCD 1.0, making a pin an analog input doesn't seem to
                //       work, so make it a high Z digital input.
                string strMajorVersion = Inst.GetParamValue<string>("CY_MAJOR_VERSION").Value;
                string strMinorVersion = Inst.GetParamValue<string>("CY_MINOR_VERSION").Value;

                if (strMajorVersion == "1" && strMinorVersion == "0")
                    return CyPinDataDriveMode_v1.HighImpedanceDigital;

                return CyPinDataDriveMode_v1.HighImpedanceAnalog;
            }
            
			// Without shielding every CapSense pin is Analog. With shielding, a bit is driven
			// strongly only when its entry in the enable-shielding parameter reads exactly true.
			if (CyPinModel.IsCapSensePort(Inst))
            {
                bool shieldingAvailable = Inst.GetParamValue<bool>("ShieldingAvailable").Value;
                if (!shieldingAvailable)
                    return CyPinDataDriveMode_v1.Analog;

                string pinEnableShieldingStr =
                    Inst.GetParamValue<string>(CyPinModel.PARAM_NAME_PIN_ENABLE_SHIELDING).Value;
                CyPinInfo enableShieldingInfo;
                CyPinInfo.LoadInfo(pinEnableShieldingStr, CyPinModel.PARAM_NAME_PIN_ENABLE_SHIELDING, 1, true,
                    out enableShieldingInfo);
                string res = enableShieldingInfo.GetPinInfo(index);
                if (res != "true")
                    return CyPinDataDriveMode_v1.Analog;
                
                return CyPinDataDriveMode_v1.StrongDrive;
            }

            // The pin modes parameter holds one code per bit: 1 strong, 2 high impedance, 3 open
            // drain low, 4 open drain high, 5 pull-up, 6 analog and 7 pull-down.
            CyRsltOrErr<string> driveModeProp = Inst.GetParamValue<string>(CyPinModel.PARAM_NAME_PIN_MODES);
            if (driveModeProp.IsOk)
            {
                string driveModeStr = driveModeProp.Value;
                CyPinInfo driveModeInfo;
                CyPinInfo.LoadInfo(driveModeStr, CyPinModel.PARAM_NAME_PIN_MODES, 1, true, out driveModeInfo);
                string res = driveModeInfo.GetPinInfo(index);

                if (res == "1")
                    return CyPinDataDriveMode_v1.StrongDrive;
                if (res == "2")
                {
                    // Code 2 depends on the port kind: analog ports get the analog high-impedance
                    // mode and all other ports get the digital one.
                    if (!CyPinModel.IsAnalogPort(Inst))
                        return CyPinDataDriveMode_v1.HighImpedanceDigital;
					else
						return CyPinDataDriveMode_v1.HighImpedanceAnalog;
				}
				    
                if (res == "3")
                    return CyPinDataDriveMode_v1.OpenDrainDriveLow;
                if (res == "4")
                    return CyPinDataDriveMode_v1.OpenDrainDriveHigh;
                if (res == "5")
                    return CyPinDataDriveMode_v1.ResistivePullup;
                if (res == "6")
                    return CyPinDataDriveMode_v1.Analog;
                if (res == "7")
                    return CyPinDataDriveMode_v1.ResistivePulldown;
            }

            // Unknown codes and an unreadable parameter both end here.
            return CyPinDataDriveMode_v1.HighImpedanceAnalog;
        }

		/// <summary>
		/// Pins instances ask the v2 provider, with Fast as the fallback. Only digital and SIO
		/// ports read the per-bit slew rate parameter, and every other case is Fast.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Diagnostics.Debug.WriteLine(System.String)")]
        private CyPinDataSlewRate_v1 GetInstSlewRate(CyPkPinModel model, int index, CyInstCustomizerProvider custProvider, CyInstMgr mgr)
        {
            if (model.IsPins(Inst))
            {
                ICyPinDataProvider_v2 prov = custProvider.GetPinDataProvider_v2();
                if (prov == null)
                    // If no provider is given, fall back to default behavior.
                    return CyPinDataSlewRate_v1.Fast;

                // User might return me the wrong number of objects.
                try
                {
                    CyPinDataSlewRate_v1 rate;
                    prov.GetSlewRate(mgr.GetInstQueryV1(), index, out rate);
                    return rate;
                }
                catch (Exception)
                {
                    // Pretend we didn't see this, and fall back to the default.
                    return CyPinDataSlewRate_v1.Fast;
                }
            }

            // LCD pins cannot use SlewRates
            if (CyPinModel.IsDigitalPort(Inst) || CyPinModel.IsSIOPort(Inst))
            {
                CyRsltOrErr<string> slewRatesProp = Inst.GetParamValue<string>(CyPinModel.PARAM_NAME_SLEW_RATES);
                if (slewRatesProp.IsOk)
                {
                    string slewRatesStr = slewRatesProp.Value;
                    CyPinInfo slewRatesInfo;
                    CyPinInfo.LoadInfo(slewRatesStr, CyPinModel.PARAM_NAME_SLEW_RATES, 1, true, out slewRatesInfo);
                    string slewStr = slewRatesInfo.GetPinInfo(index);
                    // Codes 0 to 3 map to Fast, Slow, Slowest and Fastest in that order; any other
                    // code falls through to Fast.
                    switch (slewStr)
                    {
                        case "0":
                            return CyPinDataSlewRate_v1.Fast;
                        case "1":
                            return CyPinDataSlewRate_v1.Slow;
                        case "2":
                            return CyPinDataSlewRate_v1.Slowest;
                        case "3":
                            return CyPinDataSlewRate_v1.Fastest;
                    }
                }
            }

            return CyPinDataSlewRate_v1.Fast;
        }

        /// <summary>
        /// A pins instance with no v3 provider gets Lvttl, while a throwing provider and every
        /// non-pins instance get Cmos.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool"), SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Diagnostics.Debug.WriteLine(System.String)")]
        private CyPinDataInputThreshold_v1 GetInstInputThreshold(CyPkPinModel model, int index, CyInstCustomizerProvider custProvider, CyInstMgr mgr)
        {
            if (model.IsPins(Inst))
            {
                ICyPinDataProvider_v3 prov = custProvider.GetPinDataProvider_v3();
                if (prov == null)
                    // If no provider is given, fall back to default behavior.
                    return CyPinDataInputThreshold_v1.Lvttl;

                // User might return me the wrong number of objects.
                try
                {
                    CyPinDataInputThreshold_v1 threshold;
                    prov.GetInputThreshold(mgr.GetInstQueryV1(), index, out threshold);
                    return threshold;
                }
                catch (Exception)
                {
                    // Pretend we didn"t see this, and fall back to the default.
                    return CyPinDataInputThreshold_v1.Cmos;
                }
            }

            return CyPinDataInputThreshold_v1.Cmos;
        }

        /// <summary>
        /// Hysteresis comes only from the v4 provider; every other case reports Default.
        /// </summary>
        private CyPinDataInputHysteresis_v1 GetInstInputHysteresis(CyPkPinModel model, int index, CyInstCustomizerProvider custProvider, CyInstMgr mgr)
        {
            if (model.IsPins(Inst))
            {
                ICyPinDataProvider_v4 prov = custProvider.GetPinDataProvider_v4();
                if (prov == null)
                    // If no provider is given, fall back to default behavior.
                    return CyPinDataInputHysteresis_v1.Default;

                // User might return me the wrong number of objects.
                try
                {
                    CyPinDataInputHysteresis_v1 hysteresis;
                    prov.GetInputHysteresis(mgr.GetInstQueryV1(), index, out hysteresis);
                    return hysteresis;
                }
                catch (Exception)
                {
                    // Pretend we didn"t see this, and fall back to the default.
                    return CyPinDataInputHysteresis_v1.Default;
                }
            }

            return CyPinDataInputHysteresis_v1.Default;
        }



        /// <summary>
        /// Decides per bit whether the output enable is used. Pins instances classify their
        /// provider pin type, EMIF ports use their EMIF mode, and digital and SIO ports need both a
        /// suitable direction and a suitable access mode.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Diagnostics.Debug.WriteLine(System.String)")]
        private bool UsesOE(CyPkPinModel model, int index, CyInstCustomizerProvider custProvider, CyInstMgr mgr)
        {
            if (model.IsPins(Inst))
            {
                ICyPinDataProvider_v1 prov = custProvider.GetPinDataProvider_v1();
                if (prov == null)
                    // If no provider is given, fall back to default behavior.
                    return false;

                // User might not pass me the right data.
                try
                {
                    CyPinDataPinType_v1 type;
                    prov.GetPinType(mgr.GetInstQueryV1(), index, out type);
                    // This table is separate from IsDigitalOutputUsed: for example DigitalSIO and
                    // DigitalOutputNoOE use no output enable here even though both count as output
                    // users there. Unlisted types give false.
                    switch (type)
                    {
                        case CyPinDataPinType_v1.Analog:
                        case CyPinDataPinType_v1.Clock:
                        case CyPinDataPinType_v1.CySpc:
                        case CyPinDataPinType_v1.CySpcSwd:
                        case CyPinDataPinType_v1.CySpcOutput:
                        case CyPinDataPinType_v1.DigitalInput:
                        case CyPinDataPinType_v1.DigitalInputNoHw:
                        case CyPinDataPinType_v1.DigitalOutputNoOE:
				        case CyPinDataPinType_v1.DigitalSIO:
							return false;

                        case CyPinDataPinType_v1.DigitalBidirectional:
                        case CyPinDataPinType_v1.DigitalOutput:
                        case CyPinDataPinType_v1.CySwd:
				        case CyPinDataPinType_v1.HighVoltage:
					        return true;
					
                        default:
							return false;
                    }
                }
                catch (Exception)
                {
                    // Pretend we didn't see this, and fall back to the default.
                    return false;
                }
            }

            // Only EMIF modes 4 and 5 use the output enable.
            if (CyPinModel.IsEMIFPort(Inst))
            {
                CyRsltOrErr<int> emifModeProp = Inst.GetParamValue<int>("EmifMode");
                int emifMode = emifModeProp.Value;
                return emifMode == 4 || emifMode == 5;
            }
            if (CyPinModel.IsDigitalPort(Inst) || CyPinModel.IsSIOPort(Inst))
            {
                CyRsltOrErr<int> directionProp = Inst.GetParamValue<int>("Direction");
                if (directionProp.IsOk)
                {
                    int direction = directionProp.Value;
                    // Only directions 2 and 3 go on to check the access mode, and only access mode
                    // 2 uses the output enable. For example, direction 3 with access mode 2 gives
                    // true, while direction 1 gives false without reading the access mode.
                    if (direction == 2 || direction == 3)
                    {
                        CyRsltOrErr<int> accessProp = Inst.GetParamValue<int>("AccessMode");
                        if (accessProp.IsOk)
                        {
                            int access = accessProp.Value;
                            return access == 2;
                        }
                    }
                }
                return false;
            }
            return false;
        }
    }
}
