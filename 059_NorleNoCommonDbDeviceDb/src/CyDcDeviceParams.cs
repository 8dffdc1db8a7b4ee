// Written from its callers (parts 022, 008, 033): a device's architecture parameters as the catalog holds
// them: flash, the UDB array and its DSI rows, IO boxes, interrupt and DMA controllers, trigger groups,
// clock distribution, and the architecture files the fitter hands its tools. Only the members the callers
// use; the values come from the device's data (no device of the repository's catalog carries them yet).
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.DeviceDb.Catalog
{
    public class CyDcDeviceParams : ICyDcDeviceParams
    {
        /// <summary>Opens a file of the device's data (an architecture file the catalog names) to read.</summary>
        public static System.IO.Stream OpenGarbeRiaFileStream(string file)
        {
            CyErr err;
            System.IO.Stream stream = GarbeRiaFile.ReadFile(file, out err);
            if (stream == null)
            {
                throw new System.IO.IOException(err.Message);
            }
            return stream;
        }

        /// <summary>Macrocells in one PLD of a UDB (the LAB).</summary>
        public const int MacroCellsPerLab = 4;

        /// <summary>Which DSI rows a block's signals reach.</summary>
        public enum RowsUsed
        {
            None,
            Top,
            Bottom,
        }

        public CyDcDeviceParams()
        {
            FlashProtection = new Dictionary<CyFlashProtectionLevel, string>();
            ClockDistribution = new CyPClkDistribution();
            TriggerMap = new List<CyTriggerGroup>();
            DsiLocationMap = new Dictionary<CyDSILocation, List<KeyValuePair<string, string>>>();
            IrqLocations = new List<CyIrqConnectionInfo>();
            IrqFFBDSIMap = new List<CyDSILocation>();
            IrqDmaDSIMap = new List<CyDSILocation>();
            DmaLocations = new List<CyPair<string, string>>();
            DmaDSIMap = new List<CyDSILocation>();
            TerminLocations = new List<CyPair<string, string>>();
            TerminDSIMap = new List<CyDSILocation>();
            UdbIrqIndexes = new List<int>();
            SignalNameMap = new Dictionary<string, Tuple<string, int, string, int>>();
            PadHsioms = new Dictionary<int, IList<CyPair<CyHsiomPortSelectValues, string>>>();
            Blocks = new Dictionary<string, CyPrimitiveBlockDef>();
            MpnParameterDefaults = new Dictionary<string, string>();
            FlashCycles = new Dictionary<CyFrequency, byte>();
            ImoFreqencies = new Dictionary<uint, int>();
            UdbCarryChains = new List<List<CyPair<int, int>>>();
            SoftwareWoundedUdbsForHiddenUse = new List<CyPair<int, int>>();
        }

        /// <summary>Takes the parameters the catalog holds for the device.</summary>
        protected void Initialize(ICyDcDevice device)
        {
            CyDcDeviceParams source = device.DeviceParams;
            if (source == null || source == this)
            {
                return;
            }
            foreach (var property in typeof(CyDcDeviceParams).GetProperties())
            {
                if (property.CanWrite)
                {
                    property.SetValue(this, property.GetValue(source, null), null);
                }
            }
        }

        // Flash and EEPROM.
        public uint FlashEccRatio { get; set; }
        public uint FlashRowSizeBytes { get; set; }
        public uint FlashArraySizeBytes { get; set; }
        public IDictionary<CyFlashProtectionLevel, string> FlashProtection { get; set; }
        /// <summary>The flash wait cycles from each clock frequency up.</summary>
        public IDictionary<CyFrequency, byte> FlashCycles { get; set; }
        public uint EepromSectorSize { get; set; }
        public int EepromRowSizeBytes { get; set; }

        // The UDB array, its wounded (usable) part and the DSI rows around it.
        public int UDBRowsInChop { get; set; }
        public int UDBColumnsInChop { get; set; }
        public int UDBRowsInWound { get; set; }
        public int UDBColumnsInWound { get; set; }
        public int UDBWoundStartRow { get; set; }
        public int UDBWoundStartColumn { get; set; }
        public int UdbDsiGridUdbChopStartColumn { get; set; }
        /// <summary>Where the chop (the UDBs the device has) starts in the architecture's 8x8 UDB grid.</summary>
        public int UDBChopStartRow { get; set; }
        public int UDBChopStartColumn { get; set; }
        public int NumDSIColumns { get; set; }
        public int NumDSIRows { get; set; }
        public bool UsesTopDSIRow { get; set; }
        public bool UsesBottomDSIRow { get; set; }
        /// <summary>Chains of UDBs (row, column) that carry passes through, in order.</summary>
        public List<List<CyPair<int, int>>> UdbCarryChains { get; set; }
        public IList<CyPair<int, int>> SoftwareWoundedUdbsForHiddenUse { get; set; }

        // The fixed-function blocks' configuration section, as the bitstream verifier walks it: the timer mux
        // bits, a block of FfbBits for each register block, the interrupt source bits, then a timer's mux selects.
        public int TimrmuxBits { get; set; }
        public int Regblocks { get; set; }
        public int FfbBits { get; set; }
        public int Irqsrc_bits { get; set; }

        /// <summary>A UDB (row, column) of the chop inside the wounded part.</summary>
        public bool ValidUDBCoordinate(int row, int col)
        {
            return row >= UDBWoundStartRow && row < UDBWoundStartRow + UDBRowsInWound &&
                   col >= UDBWoundStartColumn && col < UDBWoundStartColumn + UDBColumnsInWound;
        }

        /// <summary>A UDB outside the wounded part that the fitter may still use for hidden logic.</summary>
        public bool IsSoftwareWoundedUdbAllowedForHiddenUse(int row, int col)
        {
            return SoftwareWoundedUdbsForHiddenUse.Any(p => p.First == row && p.Second == col);
        }

        // Ports, clocks, interrupts and DMA.
        public int NumIoBoxesPerPort { get; set; }
        public int NumDigitalClocks { get; set; }
        public int NumAnalogClocks { get; set; }
        public int NumInterruptControllers { get; set; }
        public int NumInterruptsPerController { get; set; }
        public int NumInterruptMuxInputs { get; set; }
        public int NumInterruptVectors { get; set; }
        public int NumDmaChannels { get; set; }
        public int NumDrqsPerController { get; set; }
        public int NumDrqRoutedTermin { get; set; }
        public string DmaPriorities { get; set; }
        /// <summary>Each processor's interrupt priorities, as the catalog gives them ("minimum,maximum,default[,direction]").</summary>
        public IDictionary<CyDcProcessor, string> InterruptPriorities { get; set; }
        public CyPClkDistribution ClockDistribution { get; set; }
        public IList<CyTriggerGroup> TriggerMap { get; set; }
        public CyGlobalSignals GlobalSignals { get; set; }
        /// <summary>The optional system settings the device has (the system model offers only those).</summary>
        public CyOptionalEntries OptionalSystemEntries { get; set; }
        /// <summary>The optional clocks (ECO, WCO, PLLs, external clock) the device has.</summary>
        public CyOptionalClocks OptionalClocks { get; set; }
        /// <summary>The Vddd (volts) from which the device regulates its core itself (the external regulator is off).</summary>
        public double DisableExternalRegulatorVoltage { get; set; }
        public CyFrequency AHBPipelineCutoff { get; set; }
        public CyFrequency UDBWriteCfgWaitCutoff { get; set; }
        public uint DefaultImoFreq { get; set; }
        /// <summary>The IMO frequencies (MHz) with their trim value.</summary>
        public IDictionary<uint, int> ImoFreqencies { get; set; }
        public double BandgapVoltage { get; set; }
        public double DisableAnalogGlobalPumpVoltage { get; set; }
        public uint DsabCurrentSelValue { get; set; }
        public CyDcFmData FmData { get; set; }

        /// <summary>The names of the device's block types (an FM device's: those its FM data counts); none for other devices.</summary>
        public IEnumerable<string> BlockNames
        {
            get { return FmData != null ? FmData.ResourceCounts.Select(count => count.Key) : Enumerable.Empty<string>(); }
        }

        // The DSI: each location's block signals ("Block<n>", "signal<n>").
        public IDictionary<CyDSILocation, List<KeyValuePair<string, string>>> DsiLocationMap { get; set; }
        public IList<CyIrqConnectionInfo> IrqLocations { get; set; }
        public IList<CyDSILocation> IrqFFBDSIMap { get; set; }
        public IList<CyDSILocation> IrqDmaDSIMap { get; set; }
        public IList<CyPair<string, string>> DmaLocations { get; set; }
        public IList<CyDSILocation> DmaDSIMap { get; set; }
        public IList<CyPair<string, string>> TerminLocations { get; set; }
        public IList<CyDSILocation> TerminDSIMap { get; set; }
        /// <summary>The interrupt line each UDB interrupt output drives.</summary>
        public IList<int> UdbIrqIndexes { get; set; }
        /// <summary>A fixed function's signal ("ffb[n].signal") as (block, index, signal, bit).</summary>
        public IDictionary<string, Tuple<string, int, string, int>> SignalNameMap { get; set; }
        /// <summary>The device data file the signal name map was read from; empty when the device has none.</summary>
        public string SignalMapNameFile { get; set; }

        /// <summary>Where the block's signal meets the DSI; null when it does not.</summary>
        public CyDSILocation LocationOnDSI(string blockType, int blockIndex, string signal)
        {
            return FindOnDSI(blockType + "<" + blockIndex + ">", signal);
        }

        /// <summary>The same for one bit of a wide signal.</summary>
        public CyDSILocation LocationOnDSI(string blockType, int blockIndex, string signal, int wire)
        {
            return FindOnDSI(blockType + "<" + blockIndex + ">", signal + "<" + wire + ">");
        }

        /// <summary>
        /// The DSI row the block type's signals meet: Top or Bottom when all are on one, None when they are on both
        /// (or on none); jackCount grows by the number of its signals on the DSI.
        /// </summary>
        public RowsUsed LocationOnDSI(string blockType, ref int jackCount)
        {
            bool top = false, bottom = false;
            foreach (var entry in DsiLocationMap)
            {
                foreach (var connection in entry.Value)
                {
                    if (connection.Key != null && (connection.Key == blockType || connection.Key.StartsWith(blockType + "<")))
                    {
                        jackCount++;
                        top |= entry.Key.Side == CyDSILocation.DSISide.TOP;
                        bottom |= entry.Key.Side == CyDSILocation.DSISide.BOTTOM;
                    }
                }
            }
            return top == bottom ? RowsUsed.None : (top ? RowsUsed.Top : RowsUsed.Bottom);
        }

        /// <summary>The signal of the first block of the type that meets the DSI.</summary>
        public CyDSILocation LocationOnDSI(string blockType, string signal)
        {
            return DsiLocationMap.Where(e => e.Value.Any(c => c.Value == signal && c.Key != null &&
                (c.Key == blockType || c.Key.StartsWith(blockType + "<")))).Select(e => e.Key).FirstOrDefault();
        }

        private CyDSILocation FindOnDSI(string block, string signal)
        {
            return DsiLocationMap.Where(e => e.Value.Any(c => c.Key == block && c.Value == signal)).Select(e => e.Key).FirstOrDefault();
        }

        /// <summary>The number of blocks of the type that meet the DSI (the highest index + 1).</summary>
        public int DSIBlockCount(string blockType)
        {
            int count = 0;
            foreach (var connection in DsiLocationMap.Values.SelectMany(c => c))
            {
                string[] toks = (connection.Key ?? string.Empty).Split(new[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                int index;
                if (toks.Length > 0 && toks[0] == blockType)
                {
                    count = Math.Max(count, toks.Length > 1 && int.TryParse(toks[1], out index) ? index + 1 : 1);
                }
            }
            return count;
        }

        public CyDSILocation IrqToFFBDsiLocation(int irq) { return At(IrqFFBDSIMap, irq); }
        public CyDSILocation IrqToDmaDsiLocation(int irq) { return At(IrqDmaDSIMap, irq); }
        public CyDSILocation DmaToDsiLocation(int drq) { return At(DmaDSIMap, drq); }
        public CyDSILocation TerminToDsiLocation(int termin) { return At(TerminDSIMap, termin); }
        public int GetUdbIrqIndex(int udbIrq) { return udbIrq < UdbIrqIndexes.Count ? UdbIrqIndexes[udbIrq] : udbIrq; }

        /// <summary>The termin position the DSI location drives; -1 when none.</summary>
        public int LocateFFBinTermin(CyDSILocation location) { return IndexOf(TerminDSIMap, location); }
        /// <summary>The DRQ the DSI location drives; -1 when none.</summary>
        public int LocateFFBinDMA(CyDSILocation location) { return IndexOf(DmaDSIMap, location); }
        /// <summary>The interrupt line a DMA controller's DSI location drives; -1 when none.</summary>
        public int LocateDMACinIRQ(CyDSILocation location) { return IndexOf(IrqDmaDSIMap, location); }

        /// <summary>The termin position the signal of the DSI column <paramref name="column"/> drives.</summary>
        public int LocateDSIinTermin(int column, string signal, int pos)
        {
            return IndexOf(TerminDSIMap, FindOnDSI("DSI<" + column + ">", signal + "<" + pos + ">"));
        }

        private static CyDSILocation At(IList<CyDSILocation> map, int index)
        {
            return index >= 0 && index < map.Count ? map[index] : null;
        }

        private static int IndexOf(IList<CyDSILocation> map, CyDSILocation location)
        {
            return location == null ? -1 : map.IndexOf(location);
        }

        /// <summary>A block signal as one name: "tcpwm", 1, "tr_in", 2 gives "tcpwm1_tr_in2" (-1 leaves an index off).</summary>
        public static string FlattenSasSignalName(Tuple<string, int, string, int> signal)
        {
            return signal.Item1 + (signal.Item2 < 0 ? "" : signal.Item2.ToString()) + "_" + signal.Item3 +
                   (signal.Item4 < 0 ? "" : signal.Item4.ToString());
        }

        // HSIOM selects per pad, and the primitive blocks.
        public IDictionary<int, IList<CyPair<CyHsiomPortSelectValues, string>>> PadHsioms { get; set; }
        public IDictionary<string, CyPrimitiveBlockDef> Blocks { get; set; }

        public IEnumerable<CyPair<CyHsiomPortSelectValues, string>> GetHsiomForPad(int padNum)
        {
            IList<CyPair<CyHsiomPortSelectValues, string>> hsioms;
            return PadHsioms.TryGetValue(padNum, out hsioms) ? hsioms : new CyPair<CyHsiomPortSelectValues, string>[0];
        }

        public CyRsltOrErr<CyHsiomPortSelectValues> TryGetFfbHsiomInfo(CyPad pad, CyFixedFunction ff)
        {
            foreach (var hsiom in GetHsiomForPad(pad.Number))
            {
                if (hsiom.Second == ff.ToString())
                {
                    return new CyRsltOrErr<CyHsiomPortSelectValues>(hsiom.First);
                }
            }
            return new CyRsltOrErr<CyHsiomPortSelectValues>(new CyErr("Pad {0} has no HSIOM select for {1}.", pad.Number, ff));
        }

        public virtual CyPrimitiveBlockDef GetBlock(string blockType)
        {
            CyPrimitiveBlockDef block;
            return Blocks.TryGetValue(blockType, out block) ? block : null;
        }

        /// <summary>The primitive block of the full primitive name (e.g. fm_mfs_v1_0); null when the device has none.</summary>
        public CyPrimitiveBlockDef GetPrimitive(string primitiveName)
        {
            return Blocks.Values.FirstOrDefault(b => b.Name.Name == primitiveName);
        }

        public IDictionary<string, string> MpnParameterDefaults { get; set; }

        /// <summary>The default of a part-number parameter; null when the device names none.</summary>
        public string GetMpnParameterDefault(string name)
        {
            string value;
            return MpnParameterDefaults.TryGetValue(name, out value) ? value : null;
        }

        // The architecture files the fitter's tools read.
        public string DigitalRouteArchFile { get; set; }
        public string SJPlacerArchFile { get; set; }
        public string SJPlacerArchName { get; set; }
        public string DSIConnectionDefFile { get; set; }
        public string DMAConnectionDefFile { get; set; }
        public string IRQConnectionDefFile { get; set; }
        public string TriggerConnectionDefFile { get; set; }
        public string IpBlocksFile { get; set; }
        public string RegisterAliasFile { get; set; }
        public string StaDataFile { get; set; }
        public string AltClockInfoDefFile { get; set; }
        public string AnalogRRGFile { get; set; }
        public string AnalogPlacementFile { get; set; }
        public string AnalogPlaceRouteFile { get; set; }
        public string AnalogParasitics { get; set; }
        public string AnalogDeviceEditorFile { get; set; }
        public string AnalogDeviceEditorSwitches { get; set; }
    }
}
