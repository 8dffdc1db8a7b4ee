/*
 * Models three mapped atoms of the fitter: a component definition for a clock control cell, a
 * carry-chain cell that owns an ordered list of macrocells, and an abstract clock-block cell that
 * turns register settings into configuration bits. The carry chain keeps each macrocell's CChain
 * back-reference, its NextInCC link and its carry-in signal in step with the list order as cells
 * are seeded, appended, inserted, removed or split into a new chain. Clock-block subclasses build
 * ordered register settings with IncludeRegSetting or WriteRegSetting inside GetConfigRegisters.
 * GeneratePhysicalBitstream then packs runs of adjacent registers into single CLK sections and
 * adds one section per divider enable register after them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;

using NorleNo.Device.FitterPSoC.Common.Arch; // CyPkChipParams
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
        /// <summary>
        /// Component definition with two single-bit input ports, "clk" and "adig_clk". The design
        /// constructor creates both port definitions and keeps them in the read-only fields.
        /// </summary>
        [NorleNo.Common.Base.CyTypeMapper]
        [CySerializable(Version = 1)]
        [Guid("A024124A-0AA3-4e02-B0CD-DD503D48C6C7")]
        internal class CyPkCompDefClockCtrlCell : CyCompDef
        {
            public const string RawName = "clockctrlcell";

            public readonly CyPortDef Clock;
            public readonly CyPortDef AdigClock;

            protected CyPkCompDefClockCtrlCell(CyArchiver ar)
                : base(ar)
            {
            }

            public CyPkCompDefClockCtrlCell(DralaLix design)
                : base(design, RawName)
            {
                Clock = AddPortDef("clk", CyDirection.INPUT, CySignalType.SIGNAL);
                AdigClock = AddPortDef("adig_clk", CyDirection.INPUT, CySignalType.SIGNAL);
            }
        }

        /// <summary>
        /// Carry-chain cell. It builds each new macrocell through MakeCarryChain with the current
        /// last cell as predecessor, and it records itself in every cell it adds.
        /// </summary>
        [NorleNo.Common.Base.CyTypeMapper]
        [CySerializable]
        [Guid("C1FB2274-0CA9-4b45-8BA0-289D589527AE")]
        internal class CyPkCCCell : CyPkCell
        {
            /// <summary>
            /// List order is chain order: index 0 is the head, and Last is the tail behind which
            /// AddToChain links new cells.
            /// </summary>
            protected CyVector<CyPkMacroCell> m_macroCells;
            /// <summary>
            /// Chain this one was split from by BreakAt. It is null for a chain built directly.
            /// </summary>
            protected CyPkCCCell m_prevCC;

            public CyPkCCCell(DralaLix design, CyName name)
                : base(design, design.CompDefMgr.Locate(CyPkCompDefCCCell.RawName), name)
            {
                m_macroCells = new CyVector<CyPkMacroCell>();
                m_prevCC = null;
            }

            protected CyPkCCCell(CyArchiver ar)
                : base(ar)
            {
            }

            public static CyPkCCCell Create(DralaLix d, CyName nm)
            {
                return new CyPkCCCell(d, nm);
            }

            /// <summary>
            /// Seeds an empty chain with a cell whose first product term is the constant-one
            /// equation. It does nothing if the chain already has cells or cin is false, so
            /// repeated calls add at most one seed cell.
            /// </summary>
            public void StartCarryChain(bool cin)
            {
                if (!IsEmpty)
                    return;

                if (!cin)
                    return;

                // add a dummy mc to generate cin=high
                CyName name = Design.NameMgr.GetUniqueName("CINHIGH_");
                CyEqn one = Design.EqnMgr.One;
                CyPkMacroCell mc = new CyPkMacroCell(Design, name);
                mc.CChain = this;
                // Passing no predecessor and no carry out makes this cell the head of the chain.
                mc.MakeCarryChain(null, null, false);
                mc.Cpt0 = one;
                m_macroCells.Add(mc);
            }

            /// <summary>
            /// Seeds an empty chain with a cell whose first product term is a single-term equation
            /// of cin. The cell is named from a unique "CIN_" prefix plus cin's name. It returns
            /// null and changes nothing if the chain has cells or cin is null; otherwise it returns
            /// the new head.
            /// </summary>
            public CyPkMacroCell StartCarryChain(CySignal cin)
            {
                if (!IsEmpty)
                    return null;
                if (cin == null)
                    return null;

                CyName name = Design.NameMgr.GetUniqueName("CIN_", cin.Name);
                CyEqn cpt0 = Design.EqnMgr.CreateEqn(Design.EqnMgr.PtermMgr.CreatePterm(cin));
                CyPkMacroCell mc = new CyPkMacroCell(Design, name);
                mc.CChain = this;
                mc.MakeCarryChain(null, null, false);
                mc.Cpt0 = cpt0;
                m_macroCells.Add(mc);
                return mc;
            }

            /// <summary>
            /// Appends a macrocell behind the current last cell (no predecessor for an empty chain)
            /// and returns it. The cell takes outSig's name when outSig is given, else a fresh
            /// unique name, and the flag passed to MakeCarryChain is true only in that case. A null
            /// product term or output leaves the cell's own value in place rather than clearing it.
            /// </summary>
            public CyPkMacroCell AddToChain(CyEqn cpt0, CyEqn cpt1, CySignal cout, CySignal outSig)
            {
                CyName name;
                if (outSig != null)
                    name = outSig.Name;
                else
                    name = Design.NameMgr.GetUniqueName();

                CyPkMacroCell prv = (IsEmpty) ? null : GetAt(Size - 1);
                CyPkMacroCell mc = new CyPkMacroCell(Design, name);
                mc.CChain = this;
                mc.MakeCarryChain(prv, cout, outSig != null);
                if (cpt0 != null)
                    mc.Cpt0 = cpt0;
                if (cpt1 != null)
                    mc.Cpt1 = cpt1;
                if (outSig != null)
                    mc.Output = outSig;
                m_macroCells.Add(mc);

                return mc;
            }

            /// <summary>
            /// An append is an insert at index Size, so the spacer has the last cell as predecessor
            /// and no successor.
            /// </summary>
            public CyPkMacroCell AddSpacer()
            {
                return InsertSpacer(Size);
            }

            /// <summary>
            /// Inserts a filler macrocell at position at and rewires both neighbours. Example: for
            /// chain [A, B], InsertSpacer(1) gives prv = A and nxt = B. The spacer is linked after
            /// A, B's carry input is switched to the spacer's carry out, and the list becomes [A,
            /// S, B]. With at = 0 the spacer becomes the head and the old head follows it.
            /// </summary>
            public CyPkMacroCell InsertSpacer(int at)
            {
                CyName name = Design.NameMgr.GetUniqueName();
                CyPkMacroCell spacer = new CyPkMacroCell(Design, name);
                spacer.CChain = this;

                // Neighbours are read before the insert, so nxt is the cell currently at index at
                // and prv the one just before it.
                int prvi = at - 1, nxti = at;
                CyPkMacroCell prv = (prvi < 0) ? null : GetAt(prvi);
                CyPkMacroCell nxt = (nxti < Size) ? GetAt(nxti) : null;

                spacer.MakeCarryChain(prv, null, false);
                if (prv != null)
                {
                    // When the spacer receives a carry input from its predecessor, both of its
                    // product terms are set to the zero equation.
                    if (spacer.Cin != null)  
                    {
                        spacer.Cpt0 = Design.EqnMgr.Zero;
                        spacer.Cpt1 = Design.EqnMgr.Zero;
                    }                
                }

                // Points the follower's carry input at the spacer's carry out so the chain runs
                // through the new cell without a gap.
                if (nxt != null)
                    nxt.SetSignal(spacer.Cout, spacer.MyCompDef.Cin);
                if (prv != null)
                    prv.NextInCC = spacer;
                if (nxt != null)
                    spacer.NextInCC = nxt;
                if (at < Size)
                    m_macroCells.Insert(at, spacer);
                else
                    m_macroCells.Add(spacer);
                
                return spacer;
            }
        
            /// <summary>
            /// Removes and returns the cell at index at, handing its carry input to its follower so
            /// the rest of the chain stays connected. Example: for [A, B, C], RemoveAt(1) gives C
            /// the carry input B had and sets A.NextInCC to C. B is left with no carry input, no
            /// successor and no chain.
            /// </summary>
            public CyPkMacroCell RemoveAt(int at)
            {
                CyPkMacroCell removed = GetAt(at);
                // prv and nxt are captured before the list shrinks, because after the removal the
                // follower sits at index at.
                CyPkMacroCell prv = (at > 0) ? GetAt(at-1) : null;
                CyPkMacroCell nxt = (at+1 < Size) ? GetAt(at+1) : null;

                CySignal cin = removed.Cin;
                removed.SetSignal(null, removed.MyCompDef.Cin);
                if (nxt != null)
                    nxt.SetSignal(cin, removed.MyCompDef.Cin);
                removed.NextInCC = null;
                removed.CChain = null;
                m_macroCells.RemoveAt(at);
                if (prv != null)
                    prv.NextInCC = nxt;

                return removed;
            }

            /// <summary>
            /// Creates a new chain named from this chain's name and links it back to this one
            /// through PrevCC. An at of zero or less returns this chain unchanged.
            /// </summary>
            public CyPkCCCell BreakAt(int at, bool connected)
            {
                if (at <= 0)
                    return this;

                string prefix = Name.Value;
                CyName cn = Design.NameMgr.GetUniqueName(prefix);
                CyPkCCCell cc = CyPkCCCell.Create(Design, cn);
                // When not connected, the link from prv onward is cut. The product terms of the
                // new chain's first cell move into a cell appended to this chain that drives a
                // fresh signal. The first cell is then rebuilt to read that signal as its first
                // product term, with no carry input and FIRST carry mode.
                if (!connected)
                {
                    CyPkMacroCell prv = GetAt(at-1);
                    prv.DisconnectNext();
                    CyPkMacroCell nxt = cc.GetAt(0);

                    CyEqn cpt0 = nxt.Cpt0;
                    CyEqn cpt1 = nxt.Cpt1;
                    CyName iname = Design.NameMgr.GetUniqueName(prefix);
                    CySignal cin = Design.SigMgr.Create(iname, CySignalType.SIGNAL);

                    AddToChain(cpt0, cpt1, null, cin);
                    nxt.Cpt0 = Design.EqnMgr.CreateEqn(cin);
                    nxt.Cpt1 = null;
                    nxt.SetSignal(null, nxt.MyCompDef.Cin);
                    // Keeps the cell's existing inversion mode while changing only its carry mode.
                    nxt.SetCCMode(CyPkMacroCell.CCMode.FIRST, nxt.InvMode);
                }

                cc.m_prevCC = this;
                return cc;
            }

            public CyPkMacroCell GetAt(int indx)
            {
                return m_macroCells[indx];
            }

            IEnumerable<CyPkMacroCell> MacroCells { get { return m_macroCells; } }

            public override void PrintUser(TextWriter dst, CyPrintStyle style)
            {
            }

            /// <summary>
            /// True when no cell's output signal has any targets, so an empty chain counts as
            /// unused. The scan runs from last to first and stops at the first used output.
            /// </summary>
            public override bool IsUnused
            {
                get
                {
                    int i = Size;
                    while (i-- > 0)
                    {
                        CyPkMacroCell mc = GetAt(i);
                        CySignal sig = mc.Output;
                        if (sig != null && sig.NumTargets  > 0)
                            return false;
                    }
                    return true;
                }
            }

            public CyPkMacroCell Last
            {
                get
                {
                    if (!IsEmpty)
                        return GetAt(Size - 1);
                    return null;
                }
            }

            public int Count
            {
                get { return m_macroCells.Count; }
            }
            public int Size
            {
                get { return m_macroCells.Count; }
            }
            public bool IsEmpty
            {
                get { return Size == 0; }
            }


            /// <summary>
            /// Chain that follows this one: the chain owning the successor of this chain's last
            /// cell. It is null when the chain is empty or the tail has no successor.
            /// </summary>
            public CyPkCCCell NextCC
            {
                get
                {
                    CyPkMacroCell mc = Last;
                    CyPkCCCell n = null;
                    if (mc != null)
                        mc = mc.NextInCC;
                    if (mc != null)
                        n = mc.CChain;
                    return n;
                }
            }

            /// <summary>
            /// Unlike NextCC, which is derived from cell links, this is the stored back-reference
            /// that BreakAt sets.
            /// </summary>
            public CyPkCCCell PrevCC
            {
                get
                {
                    return m_prevCC;
                }
            }

            /// <summary>
            /// Returns the reset equation and polarity of the first non-null cell that has one.
            /// When no cell has a reset, pol stays POSITIVE and null is returned. The first call
            /// only tests for a reset, and its polarity goes to a throwaway variable.
            /// </summary>
            public CyEqn GetReset(out CyPolarity pol)
            {
                pol = CyPolarity.POSITIVE;
                CyPolarity p;
                foreach (CyPkMacroCell mc in MacroCells) {
                    if ((mc != null) && (mc.GetReset(out p) != null)) {
                        return mc.GetReset(out pol);
                    }
                }
                return null;
            }

            /// <summary>
            /// Uses the same first-match search, but the test calls GetClock while the returned
            /// equation and polarity come from GetClockEqn.
            /// </summary>
            public CyEqn GetClock(out CyPolarity pol)
            {
                pol = CyPolarity.POSITIVE;
                CyPolarity p;
                foreach (CyPkMacroCell mc in MacroCells) {
                    if ((mc != null) && (mc.GetClock(out p) != null)) {
                        return mc.GetClockEqn(out pol);
                    }
                }
                return null;
            }

            /// <summary>
            /// Uses the same first-match rule for the preset equation.
            /// </summary>
            public CyEqn GetPreset(out CyPolarity pol)
            {
                pol = CyPolarity.POSITIVE;
                CyPolarity p;
                foreach (CyPkMacroCell mc in MacroCells) {
                    if ((mc != null) && (mc.GetPreset(out p) != null)) {
                        return mc.GetPreset(out pol);
                    }
                }
                return null;
            }

            /// <summary>
            /// Returns the clock enable of the first cell in list order that has one, or null if
            /// none does.
            /// </summary>
            public CySignal ClkEnable()
            {
                CySignal sig = null;
                foreach (CyPkMacroCell mc in MacroCells) {
                    if ((mc != null) && (mc.ClkEnable != null)) {
                        sig = mc.ClkEnable;
                        break;
                    }
                }
                return sig;
            }

            /// <summary>
            /// Returns the polarity of the same first cell that ClkEnable picks, or POSITIVE when
            /// no cell has a clock enable.
            /// </summary>
            public CyPolarity ClkEnablePolarity()
            {
                CyPolarity pol = CyPolarity.POSITIVE;
                foreach (CyPkMacroCell mc in MacroCells) {
                    if ((mc != null) && (mc.ClkEnable != null)) {
                        pol = mc.ClkEnablePolarity;
                        break;
                    }
                }
                return pol;
            }

            /// <summary>
            /// Returns the first enable mode other than NONE, in list order. It returns NONE when
            /// the chain is empty or every cell has NONE.
            /// </summary>
            public CyEnableType EnableMode()
            {
                CyEnableType enMode = CyEnableType.NONE;
                foreach (CyPkMacroCell mc in MacroCells) {
                    if ((mc != null) && (mc.EnableMode != CyEnableType.NONE)) {
                        enMode = mc.EnableMode;
                        break;
                    }
                }
                return enMode;
            }
        }

        /// <summary>
        /// Abstract clock-block cell. Subclasses supply divider counts, clock ports and register
        /// contents. This base answers synchronism queries and assembles the configuration
        /// bitstream from the subclass's register lists.
        /// </summary>
        [NorleNo.Common.Base.CyTypeMapper]
        [CySerializable(Version=1)]
        [Guid("3B265C19-A5DC-46da-BA2F-8E9F6BAAB270")]
        internal abstract class CyPkClockBlockCell : CyPkCell, ICyPhysicalBitstreamGenerator
        {
            public abstract int NumDigitalDividersUsed(CyPkChipParams chipParams);
            public abstract int NumAnalogDividersUsed(CyPkChipParams chipParams);
            public abstract ICyClockInfoQuery GetClockInfo(CyPort clock);
            /// <summary>
            /// A clock is synchronous only when the subclass returns info for the port and that
            /// info reports it synchronous under the design-wide clock model. No info means false.
            /// </summary>
            public bool IsClockSynchronous(CyPort clock)
            {
                CyDWRMgr mgr = ((CyPkDB)DB).DWRMgr;
                ICyClockModel model = mgr.GetResourceModel<ICyClockModel>(CyResourceType.Clock);
                ICyClockInfoQuery info = GetClockInfo(clock);
                return info != null && info.IsSynchronous(model);
            }
            public abstract CyPort GetClkBusGlbPort();
            /// <summary>
            /// Returns the signal on the global clock bus port, or null when the subclass has no
            /// such port.
            /// </summary>
            public CySignal GetClkBusGlb()
            {
                CyPort port = GetClkBusGlbPort();
                if (port == null) return null;

                return port.Signal;
            }

            public abstract int GetDGlbClkPortWidth();
            public abstract CyPort GetDGlbClkPort(int off);
            public CyPkClockBlockCell(DralaLix design, CyCompDef cDef, CyName name)
                : base(design, cDef, name)
            {
            }

            protected CyPkClockBlockCell(CyArchiver ar)
                : base(ar)
            {
            }

            // Method for subclass.
            public virtual void UpdateFFClockAssignments()
            {
            }

            /// <summary>
            /// Ordered register settings. An entry with a null register, as WriteRegSetting adds
            /// for an empty instance name, forces a section break.
            /// </summary>
            protected abstract IEnumerable<KeyValuePair<CyRegister, byte[]>> GetConfigRegisters();

            public abstract IEnumerable<CySignal> DividerOutputs { get; }

            protected abstract IEnumerable<KeyValuePair<CyRegister, byte[]>> GetDividerEnables();

            /// <summary>
            /// Initialization type given to each section, chosen per register by the subclass.
            /// </summary>
            protected abstract CyConfigBitsSection.InitType ClockSectionInitType(CyRegister reg);

            // ICyPhysicalBitstreamGenerator generates ClkBlock configuration
            public virtual CyConfigBits GeneratePhysicalBitstream()
            {
                // A register whose address is the byte right after the end of the current run
                // joins that run; any other register commits the run and starts a new one keyed to
                // itself. Example: registers at 0x40 (size 1), 0x41 (size 2), 0x43 and 0x50. 0x41
                // - 0x40 - 0 = 1, so 0x41 joins and lastSectionAddress becomes 0x41 + 2 - 1 - 0x40
                // = 2. 0x43 - 0x40 - 2 = 1, so 0x43 joins too. 0x50 fails the test, so one 4-byte
                // section for 0x40 is committed.
                IEnumerable<KeyValuePair<CyRegister, byte[]>> settings;
                CyConfigBits bitstream = new CyConfigBits();
                
                settings = GetConfigRegisters();

                List<byte> values = new List<byte>();

                // Order rises by one per committed section, so register runs come first in order
                // and divider enables after them.
                int order = 0;

                // simple optimization. When a register is missing in the middle of the proper block add dummy
                // configuration for it rather than creating another config section. 
                uint lastSectionAddress = 0;
                
                // Address of the last register in the last setting.    
                uint lastRegAddress = 0;

                CyRegister lastRegister = null;
                foreach (KeyValuePair<CyRegister, byte[]> setting in settings)
                {
                    CyRegister register = setting.Key;
                    byte[] regValue = setting.Value;

                    // A null entry always closes the current run.
                    if (register == null || (register.Address - lastRegAddress - lastSectionAddress != 1))
                    {
                        // Commits the bytes gathered so far under the run's first register. With
                        // an empty buffer this does nothing.
                        CommitValuesToBitStream(values, bitstream, lastRegister, ref order);
                        if (register == null)
                        {
                            lastRegAddress = 0;
                            lastRegister = null;
                        }
                        else
                        {
                            lastRegAddress = (uint)register.Address;
                            lastRegister = register;
                        }
                    }
                    
                    if (register == null)
                    {
                        lastSectionAddress = 0;
                    }
                    else
                    {
                        values.AddRange(regValue);
                        // Offset from the run's first address to the last byte of this register.
                        // The next register joins only if its address is one past that byte.
                        lastSectionAddress = (uint)(register.Address + register.Size - 1 - lastRegAddress);
                    }
                }
                // Flushes the final run still in the buffer after the loop.
                CommitValuesToBitStream(values, bitstream, lastRegister, ref order);


                // Divider enable registers are never merged: each one gets its own section,
                // appended after all configuration sections.
                IEnumerable<KeyValuePair<CyRegister, byte[]>> dividerSettings = GetDividerEnables();
                foreach (KeyValuePair<CyRegister, byte[]> divideSetting in dividerSettings)
                {
                    CyRegister register = divideSetting.Key;
                    byte[] regValue = divideSetting.Value;

                    CyConfigBitsSection section = new CyConfigBitsSection(register.DefineAddress, register,
                                               CyDevSection.CLK, ConfigBitsWordSize.SINGLE_WORD,
                                               regValue.Length, Carrier);
                    section.Order = order++;
                    section.InitializationType = ClockSectionInitType(register);

                    for (int j = 0; j < regValue.Length; j++)
                    {
                        section.SetWord(j, regValue[j]);
                    }
                    bitstream.Append(section);
                }
                return bitstream;
            }

            /// <summary>
            /// Writes the buffered bytes as one CLK section named by reg's define address, one byte
            /// per single-size word. The section takes the next order number, and the buffer is
            /// cleared so the next run starts empty. Nothing happens when the buffer is empty.
            /// </summary>
            private void CommitValuesToBitStream(List<byte> values, CyConfigBits bitstream, CyRegister reg, ref int order)
            {
                if (values.Count > 0)
                {
                    CyConfigBitsSection section = new CyConfigBitsSection(reg.DefineAddress, reg,
                                                                           CyDevSection.CLK, ConfigBitsWordSize.SINGLE_WORD,
                                                                           values.Count, Carrier);
                    section.Order = order++;
                    section.InitializationType = ClockSectionInitType(reg);

                    for (int j = 0; j < values.Count; j++)
                    {
                        section.SetWord(j, values[j]);
                    }

                    bitstream.Append(section);
                    values.Clear();
                }
            }

            /// <summary>
            /// Builds placeholder config bits: a single one-word CLK section with no register,
            /// named "&lt;location&gt; -- &lt;name&gt;". A null or empty name becomes "ClockBlock"
            /// and a null location "*unplaced*", so GetDefaultConfigBits() names its section
            /// "*unplaced* -- ClockBlock".
            /// </summary>
            public static CyConfigBits GetDefaultConfigBits(CyLocation loc, string name)
            {
                if (name == null || name == "") name = "ClockBlock";
                string str = (loc != null) ? loc.ToString() : "*unplaced*";
                name = str + " -- " + name;
                CyConfigBitsSection section =
                    new CyConfigBitsSection(name, null, CyDevSection.CLK, ConfigBitsWordSize.SINGLE_WORD, 1);
                CyConfigBits ret = new CyConfigBits(section);
                return ret;
            }

            public static CyConfigBits GetDefaultConfigBits(string name)
            {
                return GetDefaultConfigBits(null, name);
            }
            
            public static CyConfigBits GetDefaultConfigBits(CyLocation loc)
            {
                return GetDefaultConfigBits(loc, null);
            }
            public static CyConfigBits GetDefaultConfigBits()
            {
                return GetDefaultConfigBits(null, null);
            }

            /// <summary>
            /// Adds a setting for the named register of the named block instance, OR-merging it
            /// with any earlier value for the same register. Example: a first call with {0x01}
            /// stores and appends {0x01}, and a second call for that register with {0x04} stores
            /// and appends {0x05}. Unknown instances or registers are skipped silently.
            /// </summary>
            protected void IncludeRegSetting(string instName, string regName, byte[] value, IList<KeyValuePair<CyRegister, byte[]>> orderedSettings, CyDictionary<CyRegister, byte[]> sharedSettings)
            {
                CyPkChip chip = Design.Chip as CyPkChip;
                CyBlockInst blockInst = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(instName);
                if (blockInst != null)
                {
                    CyRegister cyRegister = blockInst.GetRegisterByName(regName);
                    if (cyRegister != null)
                    {
                        if (sharedSettings.ContainsKey(cyRegister))
                        {
                            for (int j = 0; j < value.Length; j++)
                                sharedSettings[cyRegister][j] |= value[j];
                        }
                        else
                        {
                            // Cloned so later OR merges never change the caller's array.
                            sharedSettings.Add(cyRegister, (byte[]) value.Clone());
                        }
                        // Each ordered entry gets its own copy, so later merges into
                        // sharedSettings leave entries already in the list unchanged.
                        orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(cyRegister,
                                                                                 (byte[]) sharedSettings[cyRegister].Clone
                                                                                              ()));
                    }
                }
            }

            /// <summary>
            /// Adds the named register with a copy of value, with no merging. A null or empty
            /// instance name adds a (null, null) entry, which GeneratePhysicalBitstream treats as a
            /// section break.
            /// </summary>
            protected void WriteRegSetting(string instName, string regName, byte[] value, IList<KeyValuePair<CyRegister, byte[]>> orderedSettings)
            {
                if (string.IsNullOrEmpty(instName))
                {
                    orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(null, null));
                    return;
                }
                CyPkChip chip = Design.Chip as CyPkChip;
                CyBlockInst blockInst = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(instName);
                if (blockInst != null)
                {
                    CyRegister cyRegister = blockInst.GetRegisterByName(regName);
                    if (cyRegister != null)
                    {
                        orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(cyRegister, (byte[]) value.Clone()));
                    }
                }
            }
        }
}
