/*
 * Static helpers for the analog fitter that classify ports and signals (no-connect, annotation,
 * concrete), turn the flattened design into placement partitions and slots, and read capability
 * counts from the device's IP blocks. GatherPartitions walks every flat instance once and builds a
 * name-to-slot map. It then links the chain instances in a second pass, which depends on that map
 * being complete. The device queries try a fixed order of IP block names, and GetPassIndex,
 * GetSarCount and the CTB overloads all build on GetPassCount, so changing that order changes
 * every pass, SAR and CTB result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    #region CyPkAnalogUtils
    public static class CyPkAnalogUtils
    {
        #region Constants
        internal const int SAR_SWCTRL_PORT = -2;
        internal const int ART_SWCTRL_PORT = -3;
        internal const int PASS_CTB0_SWCTRL_PORT = -4;
        internal const int PASS_CTB1_SWCTRL_PORT = -5;
        internal const int AMUXBUS_A = 0;
        internal const int AMUXBUS_B = 1;
        internal const int HW_MUX_OTHER = 2;
        #endregion

        /// <summary>
        /// Matches on the component definition name only, so a no-connect is recognised whatever
        /// the port is called; IsConcretePort instead tests for the CyPkAnalogNoconnectCell type.
        /// </summary>
        public static bool IsNoConnect(CyPort port)
        {
            return port.Comp.CompDef.Name == "analognoconnectcell";
        }

        /// <summary>
        /// Counts the number of non-noconnect targets on the (real or virtual) signal.
        /// </summary>
        public static int UnplacedConnectionCount(CySignal signal)
        {
            // A null signal counts as having no connections instead of throwing.
            if (signal == null) { return 0; }

            int connections = signal.Targets.Count;
            int sumNoConnects = 0;
            for (int targIdx = 0; targIdx < connections; ++targIdx)
            {
                if (IsNoConnect(signal.Targets[targIdx]))
                {
                    ++sumNoConnects;
                }
            }
            // Example: five targets, two of which sit on no-connect cells, give 5 - 2 = 3.
            return connections - sumNoConnects;
        }

        /// <summary>
        /// Accepts real or virtual analog signal.
        /// </summary>
        internal static bool IsAnalogSignal(CySignal sig)
        {
            // The null check must come first because ContainsAnnotation dereferences sig.Targets
            // without checking.
            if (sig == null) { return false; }

            // A signal that carries any annotation port is rejected before its type is examined,
            // even if it is an AMUXBUS signal.
            if (ContainsAnnotation(sig)) { return false; }

            if (sig.SignalType != CySignalType.ANALOG_AMUXBUSA_SIGTYPE &&
                sig.SignalType != CySignalType.ANALOG_AMUXBUSB_SIGTYPE) { return false; }

            return true;
        }

        /// <summary>
        /// Accepts real or virtual analog signal.
        /// </summary>
        internal static bool ContainsAnnotation(CySignal sig)
        {
            // Requires a non-null signal, and is true as soon as one target passes
            // IsAnnotationPort.
            return sig.Targets.Any(IsAnnotationPort);
        }

        /// <summary>
        /// Returns true if the port is an analog annotation. Not actually a connection.
        /// </summary>
        internal static bool IsAnnotationPort(CyPort port)
        {
            // Either a substring match on the component definition name or an exact match on the
            // port name is enough.
            return port.Comp.CompDef.Name.Contains("annotation") ||
                port.Name == "annotation";
        }

        public static string FixedByToString(CyPkCell.FixedBys fixedBy)
        {
            switch (fixedBy)
            {
                case CyPkCell.FixedBys.USER:
                    {
                        return "User-defined placement";
                    }
                case CyPkCell.FixedBys.EXTPLACER:
                    {
                        return "Invalid reason";
                    }
                case CyPkCell.FixedBys.INITIALANALOGPR:
                    {
                        return "Assigned by analog placer";
                    }
                case CyPkCell.FixedBys.NONE:
                    {
                        return "Not fixed";
                    }
                // Any enum value without a case yields null, so callers that print the result must
                // handle null.
                default:
                    {
                        return null;
                    }
            }
        }

        internal static string GetPlacementKey(string routerName)
        {
            // IndexOf returns -1 when there is no space, so start becomes 0 and the whole name is
            // returned; otherwise everything after the first space is kept, e.g. "a b c" gives "b
            // c".
            int start = routerName.IndexOf(' ') + 1;
            return routerName.Substring(start);
        }


        internal static CyPkIOBoxLocation GetIOLocation(int portNum, int pinNum, CyPkChip chip)
        {
            // Uses the chip's own id and its internal port id, unlike CreateIOSlot and
            // GatherPartitions, which use chip id 0 and the port number twice; the pin number is
            // narrowed to a byte.
            return new CyPkIOBoxLocation(chip.Location.ChipId, chip.GetInternalPortId(portNum), portNum, (byte)pinNum);
        }

        internal static CyPkIOBox GetBoxForIO(CyPkIOBoxLocation boxLoc, CyPkChip chip)
        {
            return chip.GetBoxForIO(boxLoc.PortId, boxLoc.IoId);
        }

        /// <summary>
        /// Gathers the placement partitions of the design. Slot names are the flattened
        /// instance names with underscores replaced by ".". GPIO slots are named from their
        /// port number and index and default to the partition of their port.
        /// Chain instances link the slots on their cin and cout terminals.
        /// Empty partitions are removed.
        /// </summary>
        public static List<CyPkPlcPartition> GatherPartitions(CyFullDesign archDesign)
        {
            // A partition's list position equals its partition id, so position n holds the
            // partition named n until the cleanup at the end.
            List<CyPkPlcPartition> parts = new List<CyPkPlcPartition>();

            // Slots whose partition id is -42 are placed here.
            CyPkPlcPartition fakePart = new CyPkPlcPartition("FAKE");

            // Add throws on a repeated slot name, so two instances that map to the same name fail
            // here, whether through the '_' to '.' swap or through the same GPIO.
            Dictionary<string, CyPkPlcSlot> name2PlacementMap = new Dictionary<string, CyPkPlcSlot>();

            // Can't link chained slots without first gathering all instances.
            List<CyFlatInst> chains = new List<CyFlatInst>();

            foreach (CyFlatInst inst in archDesign.FlatDesign.Insts)
            {
                CyInst elabInst = inst.ElabInst;
                string instName = inst.Name.Replace('_', '.');

                // Collect chains here; they are linked once all slots are known.
                if (elabInst.ComponentName == "chain")
                {
                    chains.Add(inst);
                    continue;
                }

                // -2 is the default when there is no PartitionId parameter, and such a non-IO slot
                // goes into the name map but into no partition.
                int partitionId = -2;
                string fFBType = null;
                string index = null;
                int subPartition = -1;
                bool isIOSlot = false;

                // Get relevant params
                foreach (CyParam param in elabInst.Params)
                {
                    // If a parameter name repeats, the last value wins; the mere presence of
                    // PortIndex marks the instance as a GPIO slot.
                    if (param.CanonicalName == "FFBType") { fFBType = param.ValueAsString; }
                    if (param.CanonicalName == "Index") { index = param.ValueAsString; }
                    if (param.CanonicalName == "SubPartition") { subPartition = param.ValueAsInt; }
                    if (param.CanonicalName == "PartitionId") { partitionId = param.ValueAsInt; }
                    if (param.CanonicalName == "PortIndex") { isIOSlot = true; }
                }

                CyPkLocation loc;
                if (isIOSlot)
                {
                    // Get relevant params, swap in GPIO name and containment info
                    int portNum = elabInst.GetParamByName("PortNumber").ValueAsInt;
                    int pinNum = elabInst.GetParamByName("PortIndex").ValueAsInt;
                    instName = CyAnalogGraphTerm.MakeGPIOName(portNum, pinNum);
                    // Any negative id, including the default and -42, is replaced by the port
                    // number, so a GPIO slot always lands in the partition of its port.
                    if (partitionId < 0)
                    {
                        partitionId = portNum;
                    }

                    loc = new CyPkIOBoxLocation(0, portNum, portNum, (byte)pinNum);
                }
                else
                {
                    // Ignore stuff that isn't PLC-relevant
                    loc = null;
                    // Make a slot of this one
                    if (!string.IsNullOrEmpty(fFBType) && !string.IsNullOrEmpty(index))
                    {
                        // Both FFBType and Index must be non-empty; with FFBType T and Index 3
                        // this builds the text F(T,3) for the parser.
                        string loc2 = string.Format("F({0},{1})", fFBType, index);
                        loc = CyHierarchicalFFBLocation.CreateFromString(loc2, 0);
                    }
                    // An instance gets no slot if either parameter is missing or the parser
                    // returns null, so it can't be a chain endpoint either.
                    if (loc == null) { continue; }
                }

                CyPkPlcSlot slot = new CyPkPlcSlot(instName, loc, null);
                name2PlacementMap.Add(instName, slot);

                {

                    CyPkPlcPartition parentPart;
                    if (partitionId >= 0)
                    {
                        // Missing partitions up to the id are created empty and named by their
                        // index, e.g. id 3 on an empty list creates "0" through "3".
                        while (parts.Count <= partitionId) { parts.Add(new CyPkPlcPartition((parts.Count).ToString())); }
                        parentPart = parts[partitionId];
                    }

                    else if (partitionId == -42)
                    {
                        parentPart = fakePart;
                    }
                    else continue;
                    // Sub-partitions grow the same way inside the parent; a negative sub-partition
                    // puts the slot directly in the parent.
                    if (subPartition >= 0)
                    {
                        while (parentPart.SubPartitions.Count <= subPartition)
                        {
                            parentPart.SubPartitions.Add(new CyPkPlcPartition((parentPart.SubPartitions.Count).ToString()));
                        }
                        parentPart.SubPartitions[subPartition].Slots.Add(slot);
                    }
                    else
                    {
                        parentPart.Slots.Add(slot);
                    }
                }
            }

            // The fake partition is named with the index it takes when appended, so it always
            // comes last; RemoveAll below can shift positions, so names and final indices may then
            // differ.
            fakePart.Name = parts.Count.ToString();
            parts.Add(fakePart);

            foreach (CyFlatInst inst in chains)
            {
                // Locate the driver slot by traversing backwards from the cin input terminal
                // and the driven slot forwards from the cout terminal.

                CyFlatTerminal cin = inst.GetTerminalByName("cin");
                string cinName = null; // the instance who's cout drives this one.
                CyFlatTerminal cout = inst.GetTerminalByName("cout");
                string coutName = null; // the inst which this driver drives
                var sourceTermP = inst.ElabInst.GetParamByName("sourceTerm");
                string sourceTerm = sourceTermP == null ? string.Empty : sourceTermP.ValueAsString;


                // Only signal 0 of each terminal is examined, and the first terminal on it other
                // than the chain's own is taken as the neighbour.
                CyFlatSignal cinSignal = cin.GetSignal(0);
                for (int i = 0; i < cinSignal.TerminalCount; i++)
                {
                    CyFlatTerminal cinTerm = cinSignal.GetTerminal(i);
                    if (cinTerm != cin)
                    {
                        CyFlatInst driver = cinTerm.Inst;
                        cinName = driver.Name.Replace('_', '.');
                        break;
                    }
                }

                CyFlatSignal coutSignal = cout.GetSignal(0);
                for (int i = 0; i < coutSignal.TerminalCount; i++)
                {
                    CyFlatTerminal coutTerm = coutSignal.GetTerminal(i);
                    if (coutTerm != cout)
                    {
                        CyFlatInst driven = coutTerm.Inst;
                        coutName = driven.Name.Replace('_', '.');
                        break;
                    }
                }

                // Both neighbours must have become slots; if either is missing or no other
                // terminal was found, the dictionary lookup throws.
                CyPkPlcSlot driverSlot = name2PlacementMap[cinName];
                CyPkPlcSlot drivenSlot = name2PlacementMap[coutName];

                // The driver slot is recorded in the Cout list of the driven slot,
                // keyed by the chain's source terminal.
                drivenSlot.Cout.AddToList(sourceTerm, driverSlot);
            }

            // Clean up empty partitions
            parts.RemoveAll(part => part.IsEmpty);

            return parts;
        }

        /// <summary>
        /// Follows the same location convention as GatherPartitions: chip id 0, with the port
        /// number used for both port fields.
        /// </summary>
        public static CyPkPlcSlot CreateIOSlot(string gpioName, int port, int pin, CyPkPlcPartition owner)
        {
            var ioLoc = new CyPkIOBoxLocation(0, port, port, (byte)pin);
            CyPkPlcSlot slot = new CyPkPlcSlot(gpioName, ioLoc, owner);
            return slot;
        }

        /// <summary>
        /// Builds a new list by upcasting each element from U to T; the input is left unchanged,
        /// and an empty input gives an empty list.
        /// </summary>
        internal static List<T> CastList<T, U>(List<U> list) where U : T
        {
            List<T> tList = new List<T>();
            foreach (var item in list)
            {
                tList.Add(item);
            }
            return tList;
        }


        internal static bool IsConcretePort(CyPort port)
        {
            // Rejects mux cells, connectors, annotations (the same test as IsAnnotationPort),
            // no-connect cells and terminal-reserve cells; every other port counts as concrete.
            if (port.Comp is ICyPkAnalogMuxCell ||
                port.Comp is CyPkConnectorCell ||
                port.Comp.CompDef.Name.Contains("annotation") ||
                port.Name == "annotation" ||
                port.Comp is CyPkAnalogNoconnectCell ||
                port.Comp is CyPkTerminalReserveCell
                ) { return false; }

            return true;
        }

        /// <summary>
        /// Returns number of CSDs on a device
        /// </summary>
        public static int GetCsdCount(ICyDcDevice dev)
        {
            ICyDcIpBlocks ipInfo = dev.IpBlocks;
            // Takes the largest count among the three CSD block variants, so a device that reports
            // any one of them gets that block's count.
            int k = Math.Max(
                Math.Max(ipInfo.GetIPBlockInfo("m0s8csd").HwCount,
                ipInfo.GetIPBlockInfo("m0s8csdv2").HwCount),
                ipInfo.GetIPBlockInfo("mxcsdv2").HwCount);
            return k;
        }

        /// <summary>
        /// Returns PASS index for a given CTB index.
        /// </summary>
        public static int GetPassIndex(ICyDcDevice dev, int ctbIdx)
        {
            // Overload that throws away the within-pass index.
            int idxInPass = -1;
            return GetPassIndex(dev, ctbIdx, out idxInPass);
        }

        /// <summary>
        /// Returns PASS index and within-pass index for a given CTB index.
        /// The within-pass index is output to idxInPass; -1 if error.
        /// </summary>
        public static int GetPassIndex(ICyDcDevice dev, int ctbIdx, out int idxInPass)
        {
            int passCount = GetPassCount(dev);
            // With zero or one pass, every CTB index belongs to pass 0 and is passed through
            // unchanged, without a range check.
            if (passCount < 2) // includes error case (0)
            {
                idxInPass = ctbIdx;
                return 0;
            }

            // Each pass owns a consecutive range of indices whose width is the larger of its CTB
            // and CTBm counts. Example: two passes of width 4 give ranges 0-3 and 4-7, so ctbIdx 5
            // returns pass 1 with idxInPass 1.
            int nextFirstIdx = 0;
            for (int i = 0; i < passCount; ++i)
            {
                int driverCtbCount;
                int ctbmCount;
                int ctbmVersion;
                GetCtbCount(dev, out driverCtbCount, out ctbmCount, out ctbmVersion, i);

                int numRoutingObjects = Math.Max(driverCtbCount, ctbmCount);

                int firstIdx = nextFirstIdx;
                int aftLastIdx = nextFirstIdx + numRoutingObjects;
                nextFirstIdx = aftLastIdx;
                if ((ctbIdx >= firstIdx) && (ctbIdx < aftLastIdx))
                {
                    idxInPass = ctbIdx - firstIdx;
                    return i;
                }
            }

            // An index past the last range gives -1 as both the pass and the within-pass index.
            idxInPass = -1;
            return idxInPass;
        }

        /// <summary>
        /// Retuns number of SARs on a device - which is same as number of PASSes.
        /// </summary>
        public static int GetSarCount(ICyDcDevice dev)
        {
            return GetPassCount(dev);
        }

        /// <summary>
        /// Returns pass count for a given device.
        /// </summary>
        public static int GetPassCount(ICyDcDevice dev)
        {
            ICyDcIpBlocks ipInfo = dev.IpBlocks;
            int passCount = ipInfo.GetIPBlockInfo("s8pass4al").HwCount;
            // The first non-zero block count in this order wins; a device with none of the five
            // blocks reports 0.
            if (0 == passCount)
            {
                passCount = ipInfo.GetIPBlockInfo("m0s8pass4a").HwCount;
            }
            if (0 == passCount)
            {
                passCount = ipInfo.GetIPBlockInfo("mxs40pass").HwCount;
            }
            if (0 == passCount)
            {
                passCount = ipInfo.GetIPBlockInfo("m0s8pass4b").HwCount;
            }
            if (0 == passCount)
            {
                passCount = ipInfo.GetIPBlockInfo("m0s8sar").HwCount;
            }

            return passCount;
        }

        public static void GetCtbCount(ICyDcDevice dev, out int ctbCount, out int ctbmCount, out int ctbmVersion)
        {
            // All three outputs start at zero, so a device with no passes gets zeros.
            ctbCount = ctbmCount = ctbmVersion = 0;
            int passCount = GetPassCount(dev);
            for (int i = 0; i < passCount; i++)
            {
                int passCtbCount;
                int passCtbmCount;
                // Counts are summed over the passes, but ctbmVersion is overwritten each time and
                // ends with the last pass's value.
                GetCtbCount(dev, out passCtbCount, out passCtbmCount, out ctbmVersion, i);
                ctbCount += passCtbCount;
                ctbmCount += passCtbmCount;
            }
        }

        /// <summary>
        /// Use this one if you already know the pass number, otherwise use the other one
        /// </summary>
        public static void GetCtbCount(ICyDcDevice device, out int ctbCount, out int ctbmCount, out int ctbmVersion, int passNum)
        {
            // Values are parsed with the invariant culture so the result doesn't depend on the
            // machine's locale; Int32.Parse throws if a value is not an integer.
            CultureInfo cultureInfo = CultureInfo.InvariantCulture;
            ICyDcIpBlocks ipInfo = device.IpBlocks;
            ICyHardwareIPBlock pass;

            // Each condition assigns pass, so inside a branch pass holds the block that matched;
            // the order follows GetPassCount, except that m0s8sar devices fall through to the last
            // branch.
            if ((pass = ipInfo.GetIPBlockInfo("s8pass4al")).HwCount != 0)
            {
                ctbCount = 0;
                // Example: a CTB_UAB4 value of "1" gives (1 + 1) * 2 = 4 CTBm blocks and no plain
                // CTBs.
                ctbmCount = (Int32.Parse(pass.GetParameterValueDie(passNum, "CTB_UAB4"),
                                                cultureInfo) + 1) * 2;
                ctbmVersion = 1;
            }
            else if ((pass = ipInfo.GetIPBlockInfo("m0s8pass4a")).HwCount != 0 ||
                (pass = ipInfo.GetIPBlockInfo("mxs40pass")).HwCount != 0)
            {
                // Because of short-circuit evaluation, pass is m0s8pass4a when that block exists
                // and mxs40pass otherwise.
                ctbCount = 0;
                ctbmCount = Int32.Parse(pass.GetParameterValueDie(passNum, "NR_CTBS"),
                                                cultureInfo);
                ctbmVersion = 1;
            }
            else if ((pass = ipInfo.GetIPBlockInfo("m0s8pass4b")).HwCount != 0)
            {
                // m0s8pass4b reports plain CTBs only, with no CTBm and a version of -1.
                ctbCount = Int32.Parse(pass.GetParameterValueDie(passNum, "NR_CTBS"),
                                                cultureInfo);
                ctbmCount = 0;
                ctbmVersion = -1;
            }
            else
            {
                // This fallback ignores passNum and returns device-wide counts read directly from
                // the CTB and CTBm blocks.
                ctbCount = ipInfo.GetIPBlockInfo("M0S8_CTB").HwCount;
                var cyip = ipInfo.GetIPBlockInfo("M0S8_CTBM");
                ctbmCount = cyip.HwCount;
                ctbmVersion = cyip.Version;
            }
        }

        /// <summary>
        /// Returns UAB count on this device
        /// </summary>
        public static int GetUabCount(ICyDcDevice device)
        {
            ICyHardwareIPBlock pass;
            // Only m0s8pass4b devices report UABs, and the count is read from die 0; every other
            // device returns 0.
            if ((pass = device.IpBlocks.GetIPBlockInfo("m0s8pass4b")).HwCount != 0)
            {
                return Int32.Parse(pass.GetParameterValueDie(0, "NR_UABS"),
                    CultureInfo.InvariantCulture);
            }
            return 0;
        }

        public enum PinState
        {
            AVAILABLE = 0,
            /// <summary>
            /// AVAIL is an alias with the same value as AVAILABLE, so the two compare equal.
            /// </summary>
            AVAIL = AVAILABLE,
            BURNED = 1,
            NOTBONDED = 2
        }
    } // class
    #endregion
}
