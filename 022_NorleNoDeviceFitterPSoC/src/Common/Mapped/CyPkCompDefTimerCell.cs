/*
 * Defines the fixed-function timer component and the cell placed on a timer block. The cell
 * reports its clock to routing through the clocked-item methods, gives a power-management register
 * and a one-bit mask for its block position, and names its TMR block for RDL. GenerateBitstream
 * needs a placed Carrier. It finds the TMR block by the carrier's block id in the device register
 * map and writes the clock choice into CFG1. It packs which input line drives reset, enable,
 * capture and kill into RT0, and writes a per-line sync mask into RT1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Placer;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// This serves as the definition of the timer cell.  
    /// </summary>
    [Guid("2BE80230-27D1-4072-999C-68F8EA0CB0AB")]
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    internal class CyPkCompDefTimerCell : CyPkFFBCompDef
    {
        #region Serialization Routines

        [Obsolete, CySerializationCtorWorkAround]
        protected CyPkCompDefTimerCell(CyArchiver ar) : base(ar) { }

        #endregion

        #region Ports

        public readonly CyPortDef Clock;
        public readonly CyPortDef Kill;
        public readonly CyPortDef Enable;
        public readonly CyPortDef Capture;
        public readonly CyPortDef Timer_reset;
        public readonly CyPortDef TC;
        public readonly CyPortDef Compare;
        public readonly CyPortDef Interrupt;
        
        #endregion

        #region Constructors

        public CyPkCompDefTimerCell(DralaLix d) :
            base(d, RawName, CyPkFFBLocation.FFBType.Timercell)
        {
            // Make the ports
            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.STD);
            Clock.ClockFlags = PortDefClockFlags.CLASSIFIED_AS_CLOCK | PortDefClockFlags.CREATE_SEPARATE_PORT;

            Kill = AddPortDef("kill", CyDirection.INPUT, CySignalType.STD);

            Enable = AddPortDef("enable", CyDirection.INPUT, CySignalType.STD);

            Capture = AddPortDef("capture", CyDirection.INPUT, CySignalType.STD);

            Timer_reset = AddPortDef("timer_reset", CyDirection.INPUT, CySignalType.STD);

            TC = AddPortDef("tc", CyDirection.OUTPUT, CySignalType.STD);

            Compare = AddPortDef("cmp", CyDirection.OUTPUT, CySignalType.STD);

            Interrupt = AddPortDef("irq", CyDirection.OUTPUT, CySignalType.STD);
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Because RawName is const, the base-constructor call above can use it even though it is
        /// declared later; the cell finds this definition by the same name.
        /// </summary>
        public const string RawName = "timercell";

        #endregion
    }


    /// <summary>
    /// This is the timer definition
    /// </summary>
    [Guid("2861ABF6-7096-4b01-A336-6178539366C0")]
    [CyTypeMapper, CySerializable(Version = 1)]
    internal class CyPkTimerCell : CyPkFFBCell, ICyPkClkdItem, ICyPkCgCell, ICyPkPmCell
    {
        #region Serialization Routines

        [Obsolete, CySerializationCtorWorkAround]
        protected CyPkTimerCell(CyArchiver ar) : base(ar) { }

        #endregion

        #region Ivars

        /// <summary>
        /// Private and only set by this initializer, so GetClock(out pol) reports positive
        /// polarity.
        /// </summary>
        private CyPolarity m_clkPol = CyPolarity.POS;
        
        #endregion

        #region Constructors

        public CyPkTimerCell(DralaLix design, CyName name) :
            base(design, design.CompDefMgr.Locate(CyPkCompDefTimerCell.RawName), name)
        {

        }

        #endregion



        #region Basic

        public CyPkCompDefTimerCell MyCompDef
        {
            get { return (CyPkCompDefTimerCell)CompDef; }
        }

        #endregion
        #region Public Properties

        public CySignal Kill
        {
            get { return GetSignal(MyCompDef.Kill); }
        }

        public CySignal Enable
        {
            get { return GetSignal(MyCompDef.Enable); }
        }

        public CySignal Capture
        {
            get { return GetSignal(MyCompDef.Capture); }
        }

        public CySignal Timer_reset
        {
            get { return GetSignal(MyCompDef.Timer_reset); }
        }

        #endregion
        #region Public Methods

        public CySignal GetClock()
        {
            return GetSignal(MyCompDef.Clock);
        }

        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return GetClock();
        }

        #endregion
        
        #region ICyPkClkdItem Members

        /// <summary>
        /// Adds the clock signal whatever routeableOnly says; the polarity returned by GetClock is
        /// not used.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CyPolarity pol;
            CySignal clockSignal = GetClock(out pol);

            CyPkRoutingUtils.AddSignalToSet(inputs, clockSignal);
        }

        /// <summary>
        /// Clock-reset gathering is the same as clock gathering, so both calls add the same signal.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            GatherClockSignals(inputs, routeableOnly);
        }

        /// <summary>
        /// Contributes nothing: the timer has no clock-enable signal to report.
        /// </summary>
        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
        }

        #endregion

        #region ICyPkCell Overrides
        
        /// <summary>
        /// Builds one configuration section covering the whole TMR block and fills three registers
        /// in it; CFG1, RT0 and RT1 must exist in the block.
        /// </summary>
        public override CyConfigBits GenerateBitstream()
        {
            CyConfigBits section = new CyConfigBits();

            CyPkFFBLocation loc = Carrier.Location as CyPkFFBLocation;

            // For example BlkId 2 gives TMR2, which must be present in the device register map.
            string name = string.Format("TMR{0}", loc.BlkId);

            CyPkChip chip = Carrier.Chip as CyPkChip;
            CyBlockRegMap map = chip.Params.Device.RegisterMap;

            CyBlockInst block = map.GetElementByFullName(name) as CyBlockInst;

            // The register at the block's base address is handed to the section; if none matches,
            // reg stays null.
            CyRegister reg = null;
            foreach (CyRegister tempReg in block.Registers)
            {
                if (tempReg.Address == block.Address)
                {
                    reg = tempReg;
                    break;
                }
            }

            // The section uses 32-bit words and block.Size for its length; each register below is
            // written at the offset of its address from the block base.
            CyConfigBitsSection cfgSection =
                new CyConfigBitsSection(block.Name, reg, CyDevSection.FixedFunction, ConfigBitsWordSize.UINT_32, (int)block.Size, Carrier);

            // CFG1 register
            reg = block.GetElementByName("CFG1") as CyRegister;
            int wordOffset = (int)(reg.Address - block.Address);

            CyPolarity pol;
            CySignal clkSig = GetClock(out pol);
            CySignal clkBus = (DB.MappedDesign as CyPkDesignMapped).ClkBus;

            byte regValue = 0;
            CyRegField field;

            // Only a global clock with a source selects a clock; any other clock, or none, leaves
            // CFG1 at 0.
            if (clkSig != null && clkSig.IsGlobalClock && clkSig.Source != null)
            {
                // The design's clock bus sets BUS_CLK_SEL to 1; any other global clock writes its
                // ClockId into CLK_BUS_EN_SEL.
                if (clkSig == clkBus)
                {
                    field = reg.GetFieldByName("BUS_CLK_SEL");

                    // Only value is 1
                    regValue = reg.SetField(regValue, field, 1);
                }
                else
                {
                    field = reg.GetFieldByName("CLK_BUS_EN_SEL");

                    regValue = reg.SetField(regValue, field, (byte)clkSig.ClockId);
                }
            }

            cfgSection.SetWord(wordOffset, regValue);

            // RT0 holds a two-bit input-line index per function: kill in bits 0-1, capture 2-3,
            // enable 4-5, reset 6-7. For example, reset on in2 and kill on in1 start fnvalue at (2
            // << 6) | 1 = 0x81 before the spare lines are added.
            uint fnvalue = 0;

            // Every connected input jack must be named in0 to in3; any other name makes these
            // dictionary lookups throw.
            Dictionary<string, uint> nameToIndex = new Dictionary<string, uint>
                                                        {
                                                            { "in0", 0 },
                                                            { "in1", 1 },
                                                            { "in2", 2 },
                                                            { "in3", 3 }
                                                        };

            // Marks which functions got a connected line; those still false receive spare lines
            // after the loop.
            Dictionary<string, bool> foundInput = new Dictionary<string, bool>
                                                        {
                                                            { "reset", false },
                                                            { "enable", false },
                                                            { "capture", false },
                                                            { "kill", false }
                                                        };

            // Line indices not yet taken by a connected function, starting as 0 to 3.
            CySet<int> unConnectedOutputs = new CySet<int> { 0, 1, 2, 3 };

            // Bit i is set when the IO cell driving line i uses AUTO or SYNC and reports no input
            // sync needed; for example, such a cell on in3 sets 0x8.
            uint inSync = 0;

            foreach (CyJack jack in Carrier.AsBox)
            {
                if (jack.Direction == CyDirection.IN && jack.Signal != null)
                {

                    if (jack.Signal.Source.Comp is CyPkIOCell)
                    {
                        CyPkIOCell ioCell = jack.Signal.Source.Comp as CyPkIOCell;

                        if (ioCell.InSyncOption == CyPkIOCell.SyncSetting.AUTO
                            || ioCell.InSyncOption == CyPkIOCell.SyncSetting.SYNC)
                        {
                            if (!ioCell.InSyncNeeded)
                            {
                                inSync |= 1U << (int)nameToIndex[jack.NameTag];
                            }
                        }
                    }

                    // Stays -1 when this jack's signal drives none of the four functions.
                    int index = -1;

                    // The four checks are not exclusive: a signal feeding several functions gives
                    // each the same line, and index holds the last match.
                    if (jack.Signal == Timer_reset)
                    {
                        index = (int)nameToIndex[jack.NameTag];
                        fnvalue |= (uint)(index << 6);
                        foundInput["reset"] = true;
                    }

                    if (jack.Signal == Enable)
                    {
                        index = (int)nameToIndex[jack.NameTag];
                        fnvalue |= (uint)(index << 4);
                        foundInput["enable"] = true;
                    }

                    if (jack.Signal == Capture)
                    {
                        index = (int)nameToIndex[jack.NameTag];
                        fnvalue |= (uint)(index << 2);
                        foundInput["capture"] = true;
                    }

                    if (jack.Signal == Kill)
                    {
                        index = (int)nameToIndex[jack.NameTag];
                        fnvalue |= (uint)index;
                        foundInput["kill"] = true;
                    }

                    // Only a matched line leaves the spare pool; an unmatched jack leaves it
                    // unchanged.
                    if (index < 0)
                    {
                        // Default connection to in0
                        index = 0;
                    }
                    else
                    {
                        if (unConnectedOutputs.Contains(index))
                        {
                            unConnectedOutputs.Remove(index);
                        }
                    }
                }
            }

            // Connect remaining to unconnected outputs
            foreach (var key in foundInput.Keys)
            {
                // The pool cannot run out: k connected functions remove at most k lines, leaving
                // at least 4 - k spares for the 4 - k missing ones. Each missing function takes
                // the first remaining spare; with only reset on in2, the other three get in0, in1
                // and in3 in key enumeration order.
                if (foundInput[key] == false)
                {
                    int output = unConnectedOutputs[0];
                    unConnectedOutputs.RemoveAt(0);
                    switch (key)
                    {
                        case "reset":
                            fnvalue |= (uint) (output << 6);
                            break;

                        case "enable":
                            fnvalue |= (uint) (output << 4);
                            break;

                        case "capture":
                            fnvalue |= (uint) (output << 2);
                            break;

                        case "kill":
                            fnvalue |= (uint) (output);
                            break;
                    }

                }
            }

            // RT0 register
            reg = block.GetElementByName("RT0") as CyRegister;
            // RT0 receives the packed function-to-line indices and RT1 the sync mask, each at its
            // offset from the block base.
            wordOffset = (int)(reg.Address - block.Address);
            cfgSection.SetWord(wordOffset, fnvalue);

            // RT1 register
            reg = block.GetElementByName("RT1") as CyRegister;
            wordOffset = (int)(reg.Address - block.Address);
            cfgSection.SetWord(wordOffset, inSync);

            section.Append(cfgSection);

            return section;
        }

        #endregion

        #region ICyPkReqRDL Members

        /// <summary>
        /// Yields TMR plus the block id once placed, e.g. TMR2, and nothing while Carrier is null.
        /// </summary>
        public IEnumerable<string> RDLNames
        {
            get
            {
                if (Carrier != null)
                {
                    int pos = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
                   yield return "TMR" + pos;
                }
            }
        }

        public IEnumerable<string> TrimPrefixes
        {
            get
            {
                yield break;
            }
        }
        #endregion

        #region ICyPkPmCell Members

        /// <summary>
        /// Fixed register index 3 for every timer cell; PmMask picks the bit within it.
        /// </summary>
        public int PmRegister()
        {
            return 3;
        }

        /// <summary>
        /// One bit per block position, e.g. BlkId 2 gives 0x4; returns 0 when the carrier is not a
        /// fixed-function block box, including when it is null.
        /// </summary>
        public int PmMask()
        {
            if (!(Carrier is CyPkFixedFunctionBlockBox))
            {
                return 0;
            }

            int pos = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;

            int result = 1 << pos;
            return result;
        }

        #endregion
    }
}
