/*
 * Abstract clock block cell that keeps a clock generator reference and leaves the UDB, UAB and
 * fixed-function global clock arrays, port definitions and clock info to subclasses. Router-chosen
 * UDB clocks are staged in UdbTmpClocks by ApplyRouterChosenClock and copied into UdbClocks once
 * the call count reaches SetUdbClocksCnt. UpdateFFClockAssignments reorders the fixed-function
 * clocks so that a signal that can reach several block instances takes the clock slot of the
 * instance actually carrying its cell, then fills empty slots with clocks not yet in use. It also
 * adds DDFT clock defines and reports analog targets of fractional-divider clocks.
 */
using System;
using System.Collections.Generic;
// ReSharper disable SuggestVarOrType_Elsewhere
// ReSharper disable SuggestVarOrType_SimpleTypes

using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks;

using NorleNo.Common;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;


namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CyTypeMapper]
    [CySerializable(Version=1)]
    [System.Runtime.InteropServices.Guid("19872333-DBC6-4921-B283-A1D8AB157CE1")]
    internal abstract class CyHOBTOClockBlockCell : CyPkClockBlockCell
    {
        /// <summary>
        /// Counts ApplyRouterChosenClock calls; the staged copy happens when it equals
        /// SetUdbClocksCnt.
        /// </summary>
        private int m_rtrAssignedClkCnt;

        protected CyM0S8ClockGenBlockCell m_clockGenBlock;

        public abstract string PeriClockRootClkId { get; }
        /// <summary>
        /// The number of ApplyRouterChosenClock calls expected before UdbTmpClocks is copied back.
        /// </summary>
        protected abstract int SetUdbClocksCnt { get; }
        protected abstract ICyM0S8GlobalClock[] UdbClocks { get; }
        /// <summary>
        /// Staging array indexed by chosen slot; Array.Copy needs it to be at least as long as
        /// UdbClocks.
        /// </summary>
        protected abstract ICyM0S8GlobalClock[] UdbTmpClocks { get; }
        protected abstract ICyM0S8GlobalClock[] UabClocks { get; }
        public abstract CyPortDef ClkUDB { get; }
        public abstract CyPortDef ClkUAB { get; }
        public abstract CyPortDef ClkFF { get; }
        protected abstract ICyM0S8GlobalClock[] FFClocks { get; }
        public abstract CyHobtoClockInfo GetDigitalClockInfo(int pos);
        public abstract CyHobtoClockInfo GetAnalogClockInfo(int pos);
        public abstract CyHobtoClockInfo GetFixedFunctionClockInfo(int pos);

        protected CyHOBTOClockBlockCell(DralaLix design, CyCompDef compdef, CyName name, CyM0S8ClockGenBlockCell clkGen)
            : base(design, compdef, name)
        {
            m_clockGenBlock = clkGen;
            m_rtrAssignedClkCnt = 0;
        }

        /// <summary>
        /// Sets neither field here, so m_rtrAssignedClkCnt keeps its default of zero.
        /// </summary>
        protected CyHOBTOClockBlockCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkChipParams ChipParams
        {
            // The cast throws InvalidCastException if Chip is not a CyPkChip.
            get { return ((CyPkChip)Chip).Params; }
        }

        public CyM0S8ClockGenBlockCell ClockGenBlockCell
        {
            get { return m_clockGenBlock; }
        }

        public void GenerateDdftClkDefines(Dictionary<string, string> cgDict)
        {
            CyPClkDistribution clockDistribution = ((CyPkChip)Chip).Params.ClockDistribution;
            for (int i = 0; i < clockDistribution.DDFTIndexes.Length; ++i)
            {
                // Keys run CYDEV_DFT_SELECT_CLK0, CYDEV_DFT_SELECT_CLK1 and so on; an index of 5
                // becomes "5u". Dictionary.Add throws if a key already exists, so the defines can
                // be added only once per dictionary.
                cgDict.Add("CYDEV_DFT_SELECT_CLK" + i, clockDistribution.DDFTIndexes[i] + "u");
            }
        }

        public void VerifyTargetsValidForFractionalDivider(CyM0S8ClockSignalInfo clk)
        {
            CySignal sig = clk.ClockInfo.OutSignal;
            foreach (CyPort target in sig.Targets)
            {
                // At the first analog clock port among the targets, one error is reported and the
                // scan stops.
                if (target.PortDef.IsAnalogClockPort)
                {
                    CyApp currApp = CyApp.GetCurrentApp();
                    CyStsMsgMgr msgMgr = CyFitter.DsFitMsgMgr;
                    string programName = currApp.ExecutableName;
                    mpr.InvalidFractionalClockConnection(msgMgr, programName, clk.ClockInfo.Info.DisplayName);
                    break;
                }
            }
        }

        public void ApplyRouterChosenClock(int chosenIdx, int origIdx, CySignal clkSig)
        {
            //Data in UdbTmpClocks will be copied back to UdbClocks at the end of assign UDB clocks
            UdbTmpClocks[chosenIdx] = UdbClocks[origIdx];

            //Disconnect the original clock selection and connect the selected (chosen) clock
            if (GetSignal(ClkUDB, origIdx) == clkSig)
            {
                // The original slot is cleared only while it still holds this signal, so a slot
                // already given to another routed clock keeps its signal.
                SetSignal(null, ClkUDB, origIdx);
            }

            // The chosen slot loses whatever it held before clkSig is attached.
            SetSignal(null, ClkUDB, chosenIdx);
            SetSignal(clkSig, ClkUDB, chosenIdx);

            ++m_rtrAssignedClkCnt;
            // Sync up both arrays when all selections are assigned
            if (m_rtrAssignedClkCnt == SetUdbClocksCnt)
            {
                // With SetUdbClocksCnt 3, the third call copies; later calls raise the count past
                // 3 and never copy again.
                Array.Copy(UdbTmpClocks, UdbClocks, UdbClocks.Length);
            }
        }

        public override void UpdateFFClockAssignments()
        {
            CyPkChip chip = (CyPkChip)Chip;
            CyPClkDistribution dist = chip.Params.ClockDistribution;
            // The enumeration order of these locations also sets the slot numbers counted by
            // capturedIndex below.
            IEnumerable<CyPClkLocation> ffWires = dist.GetFFClockLocations(CyPClkDistribution.ClockType.Fixed);

            // A Dict<BlockTypeNameSignalName, GlobalClockAvailableForQuery#>
            Dictionary<string, List<int>> clockAssignableFFB = new Dictionary<string, List<int>>();
            foreach (CyPClkLocation loc in ffWires)
            {
                // Locations sharing block type and signal name go into one list, so two blocks of
                // one type using the same clock signal at indexes 0 and 1 give [0, 1].
                string key = loc.BlockType.ToString() + loc.SignalName;
                clockAssignableFFB.AddToList(key, (int)loc.BlockIndex);
            }

            ICyM0S8GlobalClock[] newFFClocks = new ICyM0S8GlobalClock[FFClocks.Length]; // all clocks
            ICyM0S8GlobalClock[] availableFFClocks = new ICyM0S8GlobalClock[FFClocks.Length]; // clock that hasn't been used
            CySignal[] newSignals = new CySignal[FFClocks.Length]; // all signals

            // Unused clocks are packed to the front in their original order, for the slots left
            // empty later.
            int availableFFKount = 0;
            for (int i = 0; i < FFClocks.Length; ++i)
            {
                if (FFClocks[i].IsUsed) continue;
                availableFFClocks[availableFFKount] = FFClocks[i];
                ++availableFFKount;
            }

            for (int i = 0; i < FFClocks.Length; ++i)
            {
                CyPClkLocation loc = dist.GetClockLocationInfo(CyPClkDistribution.ClockType.Fixed, i);
                CyPort clkPort = GetPort(ClkFF, i);
                string key = loc.BlockType.ToString() + loc.SignalName;
                List<int> fobestIndexes = clockAssignableFFB[key];
                // With more than one candidate block, the search looks for the instance whose cell
                // has a port of this signal name carrying the same signal.
                if (clkPort?.Signal != null && fobestIndexes.Count > 1) // multiple choices.
                {
                    CyPkFFBLocation.FFBType type;
                    // The parse result is ignored; on failure the type keeps its default value.
                    Enum.TryParse(loc.BlockType, out type);
                    for (var j = 0; j < fobestIndexes.Count; ++j)
                    {
                        int chosenFFBIdx = fobestIndexes[j];
                        CyPkFixedFunctionBlockBox fobestBox = chip.GetFFBAt(type, chosenFFBIdx);
                        if (fobestBox == null) continue;

                        CyCell cell = fobestBox.Carrying as CyCell;
                        if (cell == null) continue;

                        CyPort portOnCell = cell.GetPort(Design.NameMgr.FindName(loc.SignalName));
                        if (portOnCell != null && portOnCell.Signal == clkPort.Signal)
                        {
                            // capturedIndex is the position of the matching (type, signal, block)
                            // location; with locations [(T,clk,0),(T,clk,1)] and the signal found
                            // on block 1, clock i moves to slot 1 and the signal's global clock id
                            // is reset to 1.
                            int capturedIndex = 0;
                            foreach (CyPClkLocation pclkLoc in dist.GetFFClockLocations(CyPClkDistribution.ClockType.Fixed))
                            {
                                if (pclkLoc.BlockType == loc.BlockType && pclkLoc.SignalName == loc.SignalName && pclkLoc.BlockIndex == chosenFFBIdx)
                                {
                                    portOnCell.Signal.ResetFFGlobalClockId(capturedIndex);
                                    newFFClocks[capturedIndex] = FFClocks[i];
                                    newSignals[capturedIndex] = clkPort.Signal;
                                    break;
                                }
                                ++capturedIndex;
                            }
                            // Only the first candidate carrying the signal is used.
                            break;
                        }
                    }
                }
                else if(clkPort != null && clkPort.Signal != null)
                {
                    // A connected port with a single candidate keeps its clock in the same slot.
                    newFFClocks[i] = FFClocks[i];
                }
            }

            // The second pass writes the new layout, reusing the counter to hand out unused
            // clocks.
            availableFFKount = 0;
            for (var i = 0; i < FFClocks.Length; ++i)
            {
                if (newSignals[i] != null) // The signal has been assigned an FFClock thru the swap algo above.
                {
                    if (newSignals[i].Source != null)
                    {
                        // There is only 1 source.
                        // This is a work around to get around check in SetSignal.
                        // The check prevents setting a signal if it has a source.
                        newSignals[i].Source.Signal = null;
                    }
                    // Moves a signal found by the search above into its new slot.
                    SetSignal(newSignals[i], ClkFF, i);
                }
                if (newFFClocks[i] != null) // This clock was assigned to a signal
                {
                    FFClocks[i] = newFFClocks[i];
                }
                else // Unassigned clock, assign unassigned FF clock.
                {
                    // Slots with no assigned clock take the unused clocks in order.
                    FFClocks[i] = availableFFClocks[availableFFKount];
                    ++availableFFKount;
                }
            }
        }
    }
}
