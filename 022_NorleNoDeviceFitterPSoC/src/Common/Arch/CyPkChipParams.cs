/*
 * Wraps a device database entry as chip parameters for the fitter. It answers lookups against
 * tables held by the base params: port count and GPIO version from IP block data, fixed-function
 * clock indices, trigger groups, DMA request lines, terminals and interrupt lines. Most lookups
 * are linear scans that turn an enum block type into its name and compare it, with instance,
 * signal and wire, against string entries, returning the first index found or -1. The
 * FFBConnectedTo methods split "Block<n>" and "pin<m>" strings into parts, and the Locate methods
 * build the same strings to find an index, so both sides depend on that one format.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// Chip parameters tied to one device; every IP block query goes through Device, so those
    /// properties need a non-null device.
    /// </summary>
    internal class CyPkChipParams : CyDcDeviceParams
    {
        /// <summary>The placer's first sync slot in a UDB: a sync cell's index in its UDB is its slot less this.</summary>
        public const int FirstDSyncSlot = 10;

        /// <summary>
        /// The device is stored before Initialize runs because Initialize reads the field to decide
        /// whether to set up the base params; with a null device that setup is skipped.
        /// </summary>
        public CyPkChipParams(ICyDcDevice device)
        {
            m_device = device;
            Initialize();
        }

        ICyDcDevice m_device = null;

        private void Initialize()
        {
            if (m_device != null)
            {
                base.Initialize(m_device);
            }
        }

        public ICyDcDevice Device
        {
            get
            {
                return m_device;
            }
        }

        /// <summary>
        /// Turns the box's block type into its enum name and passes it, with the block id and the
        /// signal name, to the string-based overload.
        /// </summary>
        public CyDSILocation LocationOnDSI(CyPkFixedFunctionBlockBox ffbBox, string name)
        {
            return LocationOnDSI(((object)ffbBox.Location.BlkType).ToString(),
                             ffbBox.Location.BlkId,
                             name);
        }

        /// <summary>
        /// IP block names for devices with no ioss block, used by NumPorts and GpioVersion as the
        /// fallback.
        /// </summary>
        const string IPBLOCK_S8_GPIO = "S8_GPIO";
        const string IPBLOCK_S8_SIO = "S8_SIO";

        /// <summary>
        /// Counts ports in one of two ways: from the ioss block's port count parameter, or, when
        /// the device has no ioss instance, by adding the instance counts of the GPIO and SIO
        /// blocks, e.g. 5 GPIO and 1 SIO give 6.
        /// </summary>
        public int NumPorts
        {
            get
            {
                int numPorts = 0;
                ICyDcIpBlocks ipblocks = Device.IpBlocks;

                ICyHardwareIPBlock ioss;
                if (CyDcUtils.IsMxS40(this.Device))
                {
                    ioss = ipblocks.GetIPBlockInfo("mxs40ioss");
                }
                else
                {
                    ioss = ipblocks.GetIPBlockInfo("m0s8ioss");
                }

                if (ioss.HwCount != 0)
                {
                    // Reads the parameter for die 0 and parses it with invariant culture, so the
                    // text must be a plain integer or the parse throws.
                    numPorts = int.Parse(ioss.GetParameterValueDie(0, "GPIO.GPIO_PORT_NR"), NumberFormatInfo.InvariantInfo);
                }
                else     // support older device
                {
                    ICyHardwareIPBlock gpio = ipblocks.GetIPBlockInfo(IPBLOCK_S8_GPIO);
                    numPorts += gpio.HwCount;

                    ICyHardwareIPBlock sio = ipblocks.GetIPBlockInfo(IPBLOCK_S8_SIO);
                    numPorts += sio.HwCount;
                }
                return numPorts;
            }
        }

        /// <summary>
        /// Gives 3 if either ioss block has instances, otherwise the version of the S8_GPIO block
        /// when it has instances, and -1 when neither is present.
        /// </summary>
        public int GpioVersion
        {
            get
            {
                int version = -1;
                ICyDcIpBlocks ipblocks = Device.IpBlocks;
                if (ipblocks.GetIPBlockInfo("m0s8ioss").HwCount != 0 || ipblocks.GetIPBlockInfo("mxs40ioss").HwCount != 0)
                {
                    version = 3;
                }
                else
                {
                    ICyHardwareIPBlock gpio;
                    if ((gpio = ipblocks.GetIPBlockInfo(IPBLOCK_S8_GPIO)).HwCount != 0)
                    {
                        version = gpio.Version;
                    }
                }
                return version;
            }
        }

        // inst is string in the form: ffb[idx]  as in "ClockGenerator<0>"
        // wire is string in the form: connectionType[#]
        public static CyFixedFunction ParseFixedFunction(String inst, String wire)
        {
            // Splitting on both angle brackets with empty entries removed turns
            // "ClockGenerator<0>" into "ClockGenerator" and "0"; with no brackets only the name
            // remains.
            string[] ffs = inst.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
            string ffb = ffs[0];
            // An instance without an index defaults to 0, whereas a wire without one gets -1
            // below, e.g. wire "out" gives -1 and "out<2>" gives 2.
            int idx = ffs.Length > 1 ? int.Parse(ffs[1]) : 0;

            ffs = wire.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
            string connectionType = ffs[0];
            int wireIdx = ffs.Length > 1 ? int.Parse(ffs[1]) : -1;

            return new CyFixedFunction(ffb, idx, connectionType, wireIdx);
        }

        public bool IsFFClock(CyPkFFBLocation.FFBType ffbType, int idx, String name)
        {
            return (-1!=GetFFClockIdx(ffbType, idx, name));
        }

        /// <summary>
        /// Scans fixed-function clocks 0 to FFClockCount-1 and returns the first whose block type
        /// name, block index and signal name all match, or -1; IsFFClock just tests this for -1.
        /// </summary>
        public int GetFFClockIdx(CyPkFFBLocation.FFBType ffbType, int idx, String name)
        {
            for (int i = 0; i < ClockDistribution.FFClockCount; i++)
            {
                CyPClkLocation loc = ClockDistribution.GetClockLocationInfo(CyPClkDistribution.ClockType.FixedFunction, i);
                if (loc.BlockType == ((object)ffbType).ToString() && loc.BlockIndex == idx && loc.SignalName == name)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// True if any trigger group passes the per-group test below; the scan stops at the first
        /// such group.
        /// </summary>
        public bool IsFFBInDmaTrigger(CyPkFFBLocation.FFBType ffbType, int inst, string signal, int wire)
        {
            for (int i = 0; i < TriggerMap.Count; ++i)
            {
                if (IsFFBInDmaTrigger(i, ffbType, inst, signal, wire))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A group counts when at least one output entry belongs to the CPUSS block and at least
        /// one input matches block name, instance, signal and wire. The input scan does not depend
        /// on which output matched, so extra CPUSS outputs do not change the result.
        /// </summary>
        public bool IsFFBInDmaTrigger(int groupIdx, CyPkFFBLocation.FFBType ffbType, int inst, string signal, int wire)
        {
            CyTriggerGroup group = TriggerMap[groupIdx];

            //dma trigger requires
            // a) DMA in the group output
            // and b) the input to be this device.
            foreach (var output in group.Outputs)
            {
                foreach (var index in output)
                {
                    // has to be the dma to be a dma trigger
                    if (index.Item1.FFB != ((object)CyPkFFBLocation.FFBType.CPUSS).ToString())
                    {
                        continue;
                    }

                    foreach (var input in group.Inputs)
                    {
                        CyFixedFunction ff = input.Item1;
                        if (ff.FFB == ((object)ffbType).ToString() && ff.Inst == inst && ff.Signal == signal && ff.Wire == wire)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Collects, in ascending order, the index of each group with a matching input; the break
        /// stops a group being added twice when several of its inputs match.
        /// </summary>
        public System.Collections.Generic.ICollection<int> FindTriggerGroupsForInput(CyPkFFBLocation.FFBType ffbType, int inst, string signal, int wire)
        {
            var result = new System.Collections.Generic.List<int>();
            for (int i = 0; i < TriggerMap.Count; i++)
            {
                CyTriggerGroup group = TriggerMap[i];
                foreach (var input in group.Inputs)
                {
                    CyFixedFunction ff = input.Item1;
                    if (ff.FFB == ((object)ffbType).ToString() && ff.Inst == inst && ff.Signal == signal && ff.Wire == wire)
                    {
                        result.Add(i);
                        break;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Unlike the instance-based lookups, this ignores the instance: any input in any group
        /// with the same block type, signal and wire counts as valid.
        /// </summary>
        public bool IsValidTriggerInput(CyPkFFBLocation.FFBType ffbType, String signal, int wire)
        {
            for (int i = 0; i < TriggerMap.Count; i++)
            {
                CyTriggerGroup trig = TriggerMap[i];

                foreach (var ff in trig.Inputs)
                {
                    CyFixedFunction fft=ff.Item1;
                    if (fft.FFB == ((object)ffbType).ToString() && fft.Signal == signal && fft.Wire == wire)
                    {
                        return true;
                    }
                }
            }

            // not found
            return false;
        }


        /// <summary>
        /// Same match as IsValidTriggerInput, but returns the first matching input entry, which
        /// pairs the fixed function with its trigger type, or null.
        /// </summary>
        public Tuple<CyFixedFunction, CyTriggerGroup.TriggerType> GetTriggerInput(CyPkFFBLocation.FFBType ffbType, String signal, int wire)
        {
            for (int i = 0; i < TriggerMap.Count; i++)
            {
                CyTriggerGroup trig = TriggerMap[i];

                foreach (var ff in trig.Inputs)
                {
                    CyFixedFunction fft=ff.Item1;
                    if (fft.FFB == ((object)ffbType).ToString() && fft.Signal == signal && fft.Wire == wire)
                    {
                        return ff;
                    }
                }
            }

            // not found
            return null;
        }

        /// <summary>
        /// Searches every output list of every group in map order for the first entry matching
        /// block type, signal and wire, ignoring the instance; null if none.
        /// </summary>
        public Tuple<CyFixedFunction, CyTriggerGroup.TriggerType> GetTriggerOutput(CyPkFFBLocation.FFBType ffbType, String signal, int wire)
        {
            for (int i = 0; i < TriggerMap.Count; i++)
            {
                CyTriggerGroup trig = TriggerMap[i];

                foreach (var output in trig.Outputs)
                {
                    foreach (var ff in output)
                    {
                        CyFixedFunction fft=ff.Item1;
                        if (fft.FFB == ((object)ffbType).ToString() && fft.Signal == signal && fft.Wire == wire)
                        {
                            return ff;
                        }
                    }
                }
            }

            // not found
            return null;
        }

        // wire index IS drqIdx
        public int TriggerGroupForDrq(int drqIdx)
        {
            // Returns the first group with an output on CPUSS instance 0 whose wire equals drqIdx,
            // or -1; e.g. drqIdx 3 finds the group listing CPUSS instance 0, wire 3 among its
            // outputs.
            for (int i = 0; i < TriggerMap.Count; i++)
            {
                CyTriggerGroup trig = TriggerMap[i];

                foreach (var output in trig.Outputs)
                {
                    foreach (var ff in output)
                    {
                        CyFixedFunction fft=ff.Item1;
                        if (fft.FFB == ((object)CyPkFFBLocation.FFBType.CPUSS).ToString() && fft.Inst == 0 && fft.Wire == drqIdx)
                        {
                            return i;
                        }
                    }
                }
            }

            // not found
            return -1;
        }

        /// <summary>
        /// Splits DMA location idx into a block string and a pin string, each a name with an
        /// optional bracketed index: no block index gives 0, no pin index gives -1. An idx past the
        /// list, a null entry or any parse error, such as a name that is no FFBType member (case
        /// ignored), ends in false.
        /// </summary>
        public bool FFBConnectedToDMA(int idx, out CyPkFFBLocation.FFBType block, out int blkIndex, out string pinName, out int pinIdx)
        {
            IList<CyPair<String, String>> dmaLocs = DmaLocations;
            if (dmaLocs != null && idx < dmaLocs.Count && dmaLocs[idx] != null)
            {
                try
                {
                    string[] toks = dmaLocs[idx].First.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                    block = (CyPkFFBLocation.FFBType)System.Enum.Parse(typeof(CyPkFFBLocation.FFBType), toks[0], true);
                    blkIndex = 0;
                    // Only exactly two tokens set the index; any other count keeps the default.
                    if (toks.Length == 2)
                    {
                        blkIndex = System.Convert.ToInt32(toks[1]);
                    }

                    toks = dmaLocs[idx].Second.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                    pinName = toks[0];
                    pinIdx = -1;
                    if (toks.Length == 2)
                    {
                        pinIdx = System.Convert.ToInt32(toks[1]);
                    }
                    return true;
                }
                catch
                {
                }
            }
            // Out parameters need a value on every path, so failure fills them with OpAmp, -1, ""
            // and -1, which carry no meaning once false is returned.
            block = CyPkFFBLocation.FFBType.OpAmp;
            blkIndex = -1;
            pinName = "";
            pinIdx = -1;
            return false;
        }

        /// <summary>
        /// Builds the strings FFBConnectedToTermin parses and returns the first terminal whose pair
        /// matches exactly, or -1; a null pin returns -1 at once. The block index is always
        /// bracketed, e.g. CPUSS, 0, "sig", 2 gives "CPUSS&lt;0&gt;" and "sig&lt;2&gt;", while
        /// pinIndex -1 leaves the pin bare.
        /// </summary>
        public int LocateFFBinTermin(CyPkFFBLocation.FFBType block, int blkIndex, String pin, int pinIndex)
        {
            if (pin != null)
            {
                string ffb = ((object)block).ToString() + "<" + blkIndex.ToString() + ">";
                string terminal = pin;
                if (pinIndex > -1)
                {
                    terminal = terminal + "<" + pinIndex + ">";
                }

                IList<CyPair<String, String>> terms = TerminLocations;
                for (int i = 0; i < terms.Count; i++)
                {
                    if (terms[i] != null && terms[i].First == ffb && terms[i].Second == terminal)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Parses terminal idx only when it has no DSI location but does have a location entry, so
        /// only terminals tied to a fixed-function block are decoded; parsing and fallback values
        /// follow FFBConnectedToDMA. idx is not range-checked, so it must index both lists.
        /// </summary>
        public bool FFBConnectedToTermin(int idx, out CyPkFFBLocation.FFBType block, out int blkIndex, out string pinName, out int pinIdx)
        {
            IList<CyDSILocation> dsis = TerminDSIMap;
            IList<CyPair<String, String>> terms = TerminLocations;
            if (dsis[idx] == null && terms[idx] != null)
            {
                try
                {
                    string[] toks = terms[idx].First.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                    block = (CyPkFFBLocation.FFBType)System.Enum.Parse(typeof(CyPkFFBLocation.FFBType), toks[0], true);
                    blkIndex = 0;
                    if (toks.Length == 2)
                    {
                        blkIndex = System.Convert.ToInt32(toks[1]);
                    }

                    toks = terms[idx].Second.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                    pinName = toks[0];
                    pinIdx = -1;
                    if (toks.Length == 2)
                    {
                        pinIdx = System.Convert.ToInt32(toks[1]);
                    }
                    return true;
                }
                catch 
                {
                }
            }
            block = CyPkFFBLocation.FFBType.OpAmp;
            blkIndex = -1;
            pinName = "";
            pinIdx = -1;
            return false;
        }

        /// <summary>
        /// Same string building as LocateFFBinTermin, matched against each interrupt entry's FFB
        /// and FFBSig fields; returns the first matching index or -1.
        /// </summary>
        public int LocateFFBinIRQ(CyPkFFBLocation.FFBType block, int blkIndex, String pin, int pinIndex)
        {
            if (pin != null)
            {
                string ffb = ((object)block).ToString() + "<" + blkIndex.ToString() + ">";
                string terminal = pin;
                if (pinIndex > -1)
                {
                    terminal = terminal + "<" + pinIndex + ">";
                }

                IList<CyIrqConnectionInfo> irqs = IrqLocations;
                for (int i = 0; i < irqs.Count; i++)
                {
                    if (irqs[i] != null && irqs[i].FFB == ffb && irqs[i].FFBSig == terminal)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Reverse of LocateFFBinIRQ for interrupt idx; the entry needs a non-null FFB string. A
        /// null FFBSig makes Split throw, and the catch turns that into false with the fallback
        /// values.
        /// </summary>
        public bool FFBConnectedToIRQ(int idx, out CyPkFFBLocation.FFBType block, out int blkIndex, out string pinName, out int pinIdx)
        {
            IList<CyIrqConnectionInfo> irqs = IrqLocations;
            if (idx < irqs.Count && irqs[idx] != null && irqs[idx].FFB != null)
            {
                try
                {
                    string[] toks = irqs[idx].FFB.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                    block = (CyPkFFBLocation.FFBType)System.Enum.Parse(typeof(CyPkFFBLocation.FFBType), toks[0], true);
                    blkIndex = 0;
                    if (toks.Length == 2)
                    {
                        blkIndex = System.Convert.ToInt32(toks[1]);
                    }

                    toks = irqs[idx].FFBSig.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                    pinName = toks[0];
                    pinIdx = -1;
                    if (toks.Length == 2)
                    {
                        pinIdx = System.Convert.ToInt32(toks[1]);
                    }
                    return true;
                }
                catch
                {
                }
            }
            block = CyPkFFBLocation.FFBType.OpAmp;
            blkIndex = -1;
            pinName = "";
            pinIdx = -1;
            return false;
        }
    }
}
