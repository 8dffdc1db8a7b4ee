/*
 * Models one macrocell of a mapped design. It holds a main equation, clock, reset, preset and two
 * carry-term equations (Cpt0, Cpt1), plus register, invert and carry-chain modes, and packs them
 * into one configuration word. Each setter stores its equation in a field and then binds it to the
 * matching component port through SetEqn. While a carry chain is active, the main equation is not
 * stored but rebuilt from Cpt0 and Cpt1, so mode changes and equation assignments interact.
 * MakeCarryChain links cells into chains, the Gather and RCInNeeded methods collect the clock,
 * enable and reset signals that routing needs, and PrintUser and Print write text reports.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using System.IO;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using System.Runtime.InteropServices;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    using CyPkCell = NorleNo.Device.FitterPSoC.Common.Arch.CyPkCell;
    
    /// <summary>
    /// Serialized at version 3; DeserializationFixup fills in fields for data written by versions 1
    /// and 2. The component definition is looked up by the name "macrocell", and MyCompDef casts it
    /// to reach the macrocell's port definitions.
    /// </summary>
    [CySerializable(Version= 3)]
    [CyTypeMapper]
    [Guid("7674C710-D079-4ac5-9076-F85657DC19AD")]
    internal class CyPkMacroCell
        : CyPkCell,
        ICyPkClkdItem, ICyPkUdbContent
    {
        #region Enums
        /// <summary>
        /// Register kind of the cell. OFF has the same underlying value as COMB (0), so the two
        /// cannot be told apart when compared or printed.
        /// </summary>
        [CyTypeMapper]
        [Guid("F3F8D7CC-3C3E-4980-975B-6EA07373B1CC")]
        public enum RegisterMode : byte
        {
            COMB,
            DTYPE,
            TTYPE,
            // No register: the macrocell passes its equation through, as COMB.
            OFF = COMB,
        }

        /// <summary>
        /// ON sets the output OR/inverter bit in GetConfigBits. MakeCarryChain sets CC when the
        /// chain uses the output. SetCCMode writes this same mode as the carry-chain XOR input.
        /// </summary>
        [CyTypeMapper]
        [Guid("B5DBBF34-2C1A-4b66-9EA4-14C9012CAD28")]
        public enum InvertMode : byte
        {
            OFF,
            ON,
            CC,
        }

        /// <summary>
        /// Position of the cell in a carry chain. MakeCarryChain always marks the newly added cell
        /// LAST, and it promotes the previous cell to FIRST or NEXT depending on whether that cell
        /// already has a Cin.
        /// </summary>
        [CyTypeMapper]
        [Guid("68DD5135-C46B-44cb-8D98-7F6A31E612B4")]
        public enum CCMode : byte
        {
            OFF,
            FIRST,
            NEXT,
            LAST,
        }

        /// <summary>
        /// The implicit values give XORFB = 1, SSEL = 4, CONST = 5 and CEN = 6. CEN equals the
        /// CEN_POS bit index used in GetConfigBits.
        /// </summary>
        public enum MCConfig
        {
            BYP = 0,
            XORFB,
            RSEL = 3,
            SSEL,
            CONST,
            CEN,
        }
        #endregion

        #region Members
        /// <summary>
        /// Forward link to the next cell of the carry chain. MakeCarryChain sets it on the previous
        /// cell, and DisconnectNext clears it.
        /// </summary>
        private CyPkMacroCell m_nextInChain;

        private CyEqn m_mainEqn;
        private CyEqn m_clkEqn;
        private CyEqn m_arEqn;
        private CyEqn m_apEqn;
        /// <summary>
        /// Carry product-term equations. When the carry-chain mode is not OFF, GetMainEqn builds
        /// the main equation from these two instead of from m_mainEqn.
        /// </summary>
        private CyEqn m_cpt0;
        private CyEqn m_cpt1;
        private RegisterMode m_regMode = RegisterMode.COMB;
        private InvertMode m_invMode = InvertMode.OFF;
        private CCMode m_ccMode = CCMode.OFF;
        private CyPkCCCell m_cChain;
        /// <summary>
        /// Each polarity defaults to NEG_POL. The setters put it back to NEG_POL whenever their
        /// equation becomes null.
        /// </summary>
        private CyPolarity m_clkPol = CyPolarity.NEG_POL;
        private CyPolarity m_clkEnPol = CyPolarity.NEG_POL;
        private CyPolarity m_arPol = CyPolarity.NEG_POL;
        private CyPolarity m_apPol = CyPolarity.NEG_POL;
        /// <summary>
        /// Points at the root of a duplication chain, never at an intermediate copy. The
        /// DupedSource setter enforces this.
        /// </summary>
        private CyPkMacroCell m_dupedFrom = null;
        private bool m_extClkUsed = false;
        private CyEnableType m_enableMode = CyEnableType.SYNC;
        #endregion

        #region Cons
        /// <summary>
        /// Deserialization constructor. Fields are filled in by the archiver, then by
        /// DeserializationFixup.
        /// </summary>
        protected CyPkMacroCell(CyArchiver ar)
            : base(ar) { }

        public CyPkMacroCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("macrocell"), name)
        {
            m_mainEqn = null;
            m_clkEqn = null;
            m_arEqn = null;
            m_apEqn = null;
        }
        #endregion

        /// <summary>
        /// Builds a configuration holding one PLD section named "&lt;location&gt; -- &lt;name&gt;".
        /// For example, a null location with a null or empty name gives "*unplaced* -- *unused
        /// mc*". The three overloads below pass null for whichever argument they omit.
        /// </summary>
        public static CyConfigBits GetDefaultConfigBits(CyLocation loc, string name)
        {
            if (name == null || name == "")
                name = "*unused mc*";
            string locStr = loc != null ? loc.ToString() : "*unplaced*";
            name = locStr + " -- " + name;
            CyConfigBitsSection section = new CyConfigBitsSection(name, null,
                CyDevSection.PLD, ConfigBitsWordSize.word_4, 1);
            CyConfigBits config = new CyConfigBits(section);
            return config;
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
        /// Hides the base Location so callers get the macrocell-specific type. The getter casts the
        /// stored value, so a location of any other type makes the getter throw
        /// InvalidCastException.
        /// </summary>
        public new CyPkMacroCellLocation Location
        {
            get { return (CyPkMacroCellLocation)base.Location; }
            set { base.SetLocation(value); }
        }

        /// <summary>
        /// Packs the modes into word 0 of a fresh default section. Example: a DTYPE cell that is
        /// FIRST in a chain clears bits 0, 1 and 2 and sets bits 5 and 6. A TTYPE cell with InvMode
        /// ON sets bits 1 and 2 and leaves bit 5 as the fresh section had it. Bits 3 and 4 are set
        /// only when a reset or preset equation exists and are never cleared here.
        /// </summary>
        public override CyConfigBits GetConfigBits()
        {
            CyConfigBits config = GetDefaultConfigBits(Location, "MC: " + (string)this.Name);
            CyConfigBitsSection section = config.GetSectionAt(0);

            InvertMode invMode;
            // GetCCMode also returns the invert mode, but the branches below read InvMode
            // directly.
            CCMode ccMode = GetCCMode(out invMode);
            const byte CEN_POS = 6;

            // << 0 == Output is combinatorial
            section.SetBit(0, 0, this.RegMode == RegisterMode.COMB);

            // << 1-2 are carry enable and T-bit
            if (RegMode == RegisterMode.COMB || RegMode == RegisterMode.DTYPE)
            {
                // NEXT and LAST cells take the carry input, so only they set the carry-enable bit.
                // A FIRST cell starts the chain and leaves it clear.
                section.SetBit(0, 1, ccMode == CCMode.NEXT || ccMode == CCMode.LAST);
                section.SetBit(0, 2, false);

                // << 5 is 1 for OR gate on the output
                if (ccMode == CCMode.FIRST)
                {
                    section.SetBit(0, 5, true);
                }
                else
                {
                    section.SetBit(0, 5, !(InvMode == InvertMode.OFF));
                }
            }
            else if (RegMode == RegisterMode.TTYPE)
            {
                // !bit1 controls inverter on T input (cpt0)
                section.SetBit(0, 1, !(InvMode == InvertMode.OFF));
                section.SetBit(0, 2, true); //bit2 must be true for TTYPE
            }

            // << 3-4 indicates whether there is an AR/AP pin
            CyPolarity pol;
            // Only the presence of the equation matters here; the polarity returned in pol is
            // ignored.
            if (GetReset(out pol) != null)
                section.SetBit(0, 3, true);

            if (GetPreset(out pol) != null)
                section.SetBit(0, 4, true);

            // << 6 is for carry chain on first block, for other blocks it's -clk bypass
            section.SetBit(0, CEN_POS, ccMode == CCMode.FIRST || ccMode == CCMode.NEXT);

            return config;
        }

        /// <summary>
        /// Creates a separate equation through the source equation's own manager, so the copy and
        /// the original do not share an object. Null is returned unchanged.
        /// </summary>
        private static CyEqn DupEqn(CyEqn eqn)
        {
            if (eqn != null)
                return eqn.EqnMgr.Create(eqn);

            return null;
        }

        public CyPkMacroCell Dup(CySignal outSig)
        {
            //
            // <outSig> had better be an orphan, as this DUP routine
            // doesn't contain any way of setting its input signals [if
            // outSig has inputs, the new MC will NOT have the same (or
            // any) inputs]
            //
            if (outSig == null || outSig.Source != null)
                return null;

            // The new cell takes the output signal's name, made unique first if a component
            // already uses that name.
            CyName name = outSig.Name;

            if (Design.CompMgr.Locate(name) != null)
                name = Design.NameMgr.GetUniqueName(name);

            CyPkMacroCell mc = new CyPkMacroCell(Design, name);

            // The mode fields are copied before the equations. SetMainEqn ignores its argument
            // whenever the carry-chain mode is not OFF, so this order decides whether the main
            // equation is copied.
            mc.m_regMode = this.m_regMode;
            mc.m_invMode = this.m_invMode;
            mc.m_ccMode  = this.m_ccMode;

            // Each equation is duplicated, so later edits to this cell's equations do not reach
            // the copy.
            mc.SetMainEqn(DupEqn(this.m_mainEqn));
            mc.SetClock(DupEqn(this.m_clkEqn));
            mc.SetReset(DupEqn(this.m_arEqn));
            mc.SetPreset(DupEqn(this.m_apEqn));
            mc.ClkEnable = this.ClkEnable;
            mc.ClkEnablePolarity = this.ClkEnablePolarity;
            mc.EnableMode = this.EnableMode;
            mc.Output = outSig;

            return mc;
        }

        /// <summary>
        /// Every equation that contains `from` is edited in place and then passed back to its
        /// setter. The setter binds the equation to its port again, so the port connections follow
        /// the new signal. The clock is changed only when clockAlso is true. Reset and preset are
        /// passed the polarity values stored in their fields.
        /// </summary>
        public void ReplaceInput(CySignal from, CySignal to, bool clockAlso)
        {
            if (m_mainEqn != null && m_mainEqn.Exists(from))
            {
                m_mainEqn.ReplaceSignal(from, to);
                SetMainEqn(m_mainEqn);
            }
            if (m_arEqn != null && m_arEqn.Exists(from))
            {
                m_arEqn.ReplaceSignal(from, to);
                SetReset(m_arEqn, m_arPol);
            }
            if (m_apEqn != null && m_apEqn.Exists(from))
            {
                m_apEqn.ReplaceSignal(from, to);
                SetPreset(m_apEqn, m_apPol);
            }
            if (clockAlso && m_clkEqn != null && m_clkEqn.Exists(from))
            {
                m_clkEqn.ReplaceSignal(from, to);
                SetClock(m_clkEqn, m_clkPol);
            }
            if (this.ClkEnable == from)
                this.ClkEnable = to;
            if (m_cpt0 != null && m_cpt0.Exists(from))
            {
                m_cpt0.ReplaceSignal(from, to);
                // Assigning Cpt0 or Cpt1 also rebinds the main port from GetMainEqn, so the
                // derived main equation picks up the change.
                Cpt0 = m_cpt0;
            }
            if (m_cpt1 != null && m_cpt1.Exists(from))
            {
                m_cpt1.ReplaceSignal(from, to);
                Cpt1 = m_cpt1;
            }
        }

        /// <summary>
        /// Same as above, with the clock equation included.
        /// </summary>
        public void ReplaceInput(CySignal from, CySignal to)
        {
            ReplaceInput(from, to, true);
        }
        
        /// <summary>
        /// Reassigns each equation to itself so that its setter rebinds the port and applies its
        /// normalizing rules. For example, a zero reset with positive polarity is dropped, and a
        /// null clock has its polarity reset to NEG_POL.
        /// </summary>
        public override void CleanUpEqnsPorts()
        {
            CyEqn eqn;
            CyPolarity pol;

            eqn = GetClockEqn(out pol);
            SetClock(eqn, pol);
            eqn = GetReset(out pol);
            SetReset(eqn, pol);
            eqn = GetPreset(out pol);
            SetPreset(eqn, pol);
            eqn = this.Cpt0;
            this.Cpt0 = eqn;
            eqn = this.Cpt1;
            this.Cpt1 = eqn;

            // SetMainEqn does nothing while a carry chain is active, so the main equation is
            // refreshed only when the mode is OFF.
            if (IsCCModeOff)
            {
                // re-order main eqn and clear invert pterms
                SetMainEqn(GetMainEqn());
            }
        }

        /// <summary>
        /// Turns a constant main equation into a constant output. Example: a COMB cell with main =
        /// 1 and InvMode OFF becomes main = 0 with InvMode ON, and then its output is made the
        /// constant true. A DTYPE cell gets the same swap to main = 0 and a flipped invert mode,
        /// but its output is not made constant.
        /// </summary>
        public void OptimizeConstantMain()
        {
            if (IsCCModeOn)
                return;

            // if MC is combinational output with a constant on the
            // main equation, change it to a constant on the output

            CyEqn mainEqn = this.GetMainEqn();

            if (mainEqn != null && mainEqn.IsOne &&
                this.RegMode != RegisterMode.TTYPE)
            {
                // top-level MC outputting 1
                this.SetMainEqn(mainEqn.EqnMgr.Zero);
                // Any mode other than OFF, including CC, becomes OFF.
                this.InvMode =
                    this.InvMode == InvertMode.OFF ?
                    InvertMode.ON :
                    InvertMode.OFF;
            }

            // Read again because the step above may have replaced the main equation with Zero.
            mainEqn = this.GetMainEqn();
            CySignal sigOut = this.Output;

            if (sigOut != null && mainEqn != null &&
                mainEqn.IsZero && this.RegMode == RegisterMode.COMB)
            {
                // top-level MC outputting 0 or 1
                sigOut.MakeConstant(this.InvMode == InvertMode.ON);
            }
        }

        #region Private Members
        public RegisterMode RegMode
        {
            get { return m_regMode; }
            set { m_regMode = value; }
        }

        public InvertMode InvMode
        {
            get { return m_invMode; }
            set { m_invMode = value; }
        }

        public void SetClock(CyEqn eqn)
        {
            SetClock(eqn, CyPolarity.NEG_POL);
        }

        /// <summary>
        /// A null clock forces NEG_POL, so IsClockInverted and GetClock see a consistent default.
        /// </summary>
        public void SetClock(CyEqn eqn, CyPolarity pol)
        {
            m_clkPol = eqn == null ? CyPolarity.NEG_POL : pol;
            m_clkEqn = eqn;
            SetEqn(eqn, this.MyCompDef.Clk);
        }

        public void SetReset(CyEqn eqn)
        {
            SetReset(eqn, CyPolarity.NEG_POL);
        }

        /// <summary>
        /// Normalizes constant inputs first. Zero with positive polarity, or one with negative
        /// polarity, removes the reset entirely. Zero with negative polarity becomes one with
        /// NEG_POL. The stored polarity is the opposite of the one passed: SetReset(e, NEG_POL)
        /// makes GetReset report POS_POL. SetPreset does not flip its polarity.
        /// </summary>
        public void SetReset(CyEqn eqn, CyPolarity pol)
        {
            if (eqn != null)
            {
                if (eqn.IsZero && CyArchBasic.IsPositivePol(pol) ||
                    eqn.IsOne && CyArchBasic.IsNegativePol(pol))
                {
                    eqn = null;
                    pol = CyPolarity.NEG_POL;
                }
                else if (eqn.IsZero && CyArchBasic.IsNegativePol(pol))
                {
                    // pol is negative, we need to force manipulation of
                    // eqn so that the polarity changes from positive to
                    // negative without modifying any ports
                    eqn = eqn.EqnMgr.One;
                    pol = CyPolarity.NEG_POL;
                }
            }

            m_arEqn = eqn;
            m_arPol = m_arEqn != null && CyArchBasic.IsNegativePol(pol) ?
                CyPolarity.POS_POL : CyPolarity.NEG_POL;
            SetEqn(eqn, this.MyCompDef.AR);
        }

        public void SetPreset(CyEqn eqn)
        {
            SetPreset(eqn, CyPolarity.NEG_POL);
        }

        /// <summary>
        /// Applies the same constant normalization as SetReset, but stores pol unchanged, or
        /// NEG_POL when the equation ends up null.
        /// </summary>
        public void SetPreset(CyEqn eqn, CyPolarity pol)
        {
            if (eqn != null)
            {
                if (eqn.IsZero && CyArchBasic.IsPositivePol(pol) ||
                    eqn.IsOne  && CyArchBasic.IsNegativePol(pol))
                {
                    eqn = null;
                    pol = CyPolarity.NEG_POL;
                }
                else if (eqn.IsZero && CyArchBasic.IsNegativePol(pol))
                {
                    // pol is negative, we need to force manipulation of
                    // eqn so that the polarity changes from positive to
                    // negative without modifying any ports
                    eqn = eqn.EqnMgr.One;
                    pol = CyPolarity.NEG_POL;
                }
            }

            m_apEqn = eqn;
            m_apPol = m_apEqn != null ? pol : CyPolarity.NEG_POL;
            SetEqn(eqn, this.MyCompDef.AP);
        }

        /// <summary>
        /// While a carry chain is active the call is ignored. The main port is then driven from
        /// GetMainEqn through the Cpt0 and Cpt1 setters.
        /// </summary>
        public void SetMainEqn(CyEqn eqn)
        {
            if (IsCCModeOff)
            {
                m_mainEqn = eqn;
                SetEqn(eqn, this.MyCompDef.Main);
            }
        }

        /// <summary>
        /// These getters return the stored equation and polarity without any normalization.
        /// </summary>
        public CyEqn GetClockEqn(out CyPolarity pol)
        {
            pol = m_clkPol; return m_clkEqn;
        }

        public CyEqn GetReset(out CyPolarity pol)
        {
            pol = m_arPol;
            return m_arEqn;
        }

        public CyEqn GetPreset(out CyPolarity pol)
        {
            pol = m_apPol;
            return m_apEqn;
        }

        /// <summary>
        /// The setter binds the Cpt0 port and then rebinds the main port from GetMainEqn. Without
        /// the second step, a cell in carry-chain mode would keep a main equation built from the
        /// old Cpt0.
        /// </summary>
        public CyEqn Cpt0
        {
            get { return m_cpt0; }
            set
            {
                m_cpt0 = value;
                SetEqn(value, this.MyCompDef.Cpt0);
                SetEqn(GetMainEqn(), this.MyCompDef.Main);
            }
        }

        /// <summary>
        /// Null unless Cpt0 holds exactly one product term.
        /// </summary>
        public CyPterm Cpt0Pterm
        {
            get { return GetSinglePterm(m_cpt0); }
        }

        public CyEqn Cpt1
        {
            get { return m_cpt1; }
            set
            {
                m_cpt1 = value;
                SetEqn(value, this.MyCompDef.Cpt1);
                SetEqn(GetMainEqn(), this.MyCompDef.Main);
            }
        }

        public CyPterm Cpt1Pterm
        {
            get { return GetSinglePterm(m_cpt1); }
        }

        /// <summary>
        /// With the carry chain OFF, returns the stored equation. Otherwise it builds a new
        /// equation on every call. It starts from a copy of Cpt0, or an empty equation if there is
        /// none. If Cpt1 is the constant one, the whole result becomes One. A non-constant Cpt1
        /// adds its single product term, and a zero Cpt1 adds nothing.
        /// </summary>
        public CyEqn GetMainEqn()
        {
            if (IsCCModeOff)
                return m_mainEqn;

            CyEqn eqn;
            CyEqn piece = this.Cpt0;

            if (piece != null)
                eqn = Design.EqnMgr.Create(piece);
            else
                eqn = Design.EqnMgr.Create();

            piece = this.Cpt1;

            if (piece != null)
            {
                if (piece.IsOne)
                {
                    eqn = this.Design.EqnMgr.One;
                }
                else if (!piece.IsConstant)
                {
                    eqn.Insert(GetSinglePterm(piece));
                }
            }

            return eqn;
        }

        /// <summary>
        /// Returns a term only when the equation has exactly one. Null and multi-term equations
        /// give null, which the pterm getters below and PrintUser treat as absent.
        /// </summary>
        private CyPterm GetSinglePterm(CyEqn eqn)
        {
            if (eqn != null && eqn.PtermCount == 1)
                return eqn.GetPterm(0);

            return null;
        }
        public CyPterm GetClockPterm(out CyPolarity pol)
        {
            return GetSinglePterm(GetClockEqn(out pol));
        }

        public CyPterm GetResetPterm(out CyPolarity pol)
        {
            return GetSinglePterm(GetReset(out pol));
        }

        public CyPterm GetPresetPterm(out CyPolarity pol)
        {
            return GetSinglePterm(GetPreset(out pol));
        }

        public CySignal Output
        {
            get { return GetSignal(this.MyCompDef.Q); }
            set { SetSignal(value, this.MyCompDef.Q); }
        }

        /// <summary>
        /// False when there is no clock equation, even though the default stored polarity is
        /// negative.
        /// </summary>
        public bool IsClockInverted
        {
            get { return m_clkEqn != null && CyArchBasic.IsNegativePol(m_clkPol); }
        }

        /// <summary>
        /// True only when the clock equation reduces to a single wire and that signal is a global
        /// clock. A clock built from logic gives false.
        /// </summary>
        public bool IsGlobalClock
        {
            get
            {
                if (m_clkEqn == null)
                    return false;

                CyPolarity pol = default(CyPolarity);
                CySignal clk = m_clkEqn.IsWire(ref pol);

                if (clk != null && clk.IsGlobalClock)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// True if the signal is driven from this definition's Cout port. Otherwise it must have
        /// exactly one target, and that target must be a Cin port. A signal with zero targets or
        /// with several targets gives false.
        /// </summary>
        public static bool IsCinCout(CyPkCompDefMacroCell cDef, CySignal sig)
        {         
            CyPort srcPort = sig.Source;
            if (srcPort != null && srcPort.PortDef == cDef.Cout)
                return true;

            int ntargets = sig.NumTargets;
            if (ntargets == 0)
                return false;
            else if (ntargets > 1)
                return false; // a Cin is special

            // it better be a Cin port at this point
            CyPort cinPort = sig.GetTarget(0);
            return cinPort.PortDef == cDef.Cin;
        }

        public bool IsCinCout(CySignal s)
        {
            return IsCinCout(this.MyCompDef, s);
        }

        public CySignal Cout
        {
            get { return GetSignal(this.MyCompDef.Cout); }
        }

        public CySignal Cin
        {
            get { return GetSignal(this.MyCompDef.Cin); }
        }

        /// <summary>
        /// The carry-chain mode and the XOR input share InvMode, so calling this overwrites the
        /// register's invert mode.
        /// </summary>
        public void SetCCMode(CCMode arg, InvertMode xorinp)
        {
            m_ccMode = arg;
            InvMode = xorinp;
        }

        public CCMode GetCCMode(out InvertMode xorinp)
        {
            xorinp = InvMode;
            return m_ccMode;
        }

        public bool IsCCModeOff
        {
            get { return m_ccMode == CCMode.OFF; }
        }

        public bool IsCCModeOn
        {
            get { return !IsCCModeOff; }
        }

        public bool IsCCModeLast
        {
            get { return m_ccMode == CCMode.LAST; }
        }

        public bool IsCCModeFirst
        {
            get { return m_ccMode == CCMode.FIRST; }
        }

        public bool IsCCModeNext
        {
            get { return m_ccMode == CCMode.NEXT; }
        }

        /// <summary>
        /// Plain storage; no code shown here reads or writes it besides the accessor.
        /// </summary>
        public CyPkCCCell CChain
        {
            get { return m_cChain; }
            set { m_cChain = value; }
        }

        public CyPkMacroCell NextInCC
        {
            get { return m_nextInChain; }
            set { m_nextInChain = value; }
        }
        
        /// <summary>
        /// Clears only this cell's forward link. The ports and modes on both cells stay as
        /// MakeCarryChain left them.
        /// </summary>
        public void DisconnectNext()
        {
            this.NextInCC = null;
        }

        /// <summary>
        /// A cell in the NEXT or LAST position always takes 2 terms for the carry logic. A FIRST
        /// cell takes at least 1: with a zero main equation it still counts 1. A cell with the
        /// chain OFF uses its main term count.
        /// </summary>
        public int PtermCount
        {
            get
            {
                switch (m_ccMode)
                {
                    case CCMode.OFF:
                        return MainPtermCount;
                    case CCMode.LAST:
                    case CCMode.NEXT:
                        return 2; // carry logic
                    case CCMode.FIRST:
                        {
                            int n = MainPtermCount;
                            return n > 0 ? n : 1;
                        }
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Padding needed to reach the counts above. FIRST with no main terms needs 1. NEXT or LAST
        /// needs 2 − n, for example 1 when the main equation has one term and 2 when it has none.
        /// </summary>
        public int ReqNullPtermCount
        {
            get
            {
                int n;
                switch (m_ccMode)
                {
                    default: 
                    case CCMode.OFF: 
                        return 0; // no null pterms needed
                    case CCMode.FIRST:
                        n = MainPtermCount;
                        return n > 0 ? 0 : 1;
                    case CCMode.NEXT:
                    case CCMode.LAST:
                        n = MainPtermCount;
                        if (n > 0)
                            return 2 - n;
                        return 2;
                }
            }
        }

        /// <summary>
        /// A zero main equation counts as 0 terms whatever its internal form, and so does a null
        /// one.
        /// </summary>
        public int MainPtermCount
        {
            get
            {
                CyEqn eqn = GetMainEqn();

                if (eqn != null && !eqn.IsZero)
                    return eqn.PtermCount;

                return 0;
            }
        }

        public CyPkCompDefMacroCell MyCompDef
        {
            get { return (CyPkCompDefMacroCell)CompDef; }
        }
        #endregion
        #region Carry Chain Builder
        /// <summary>
        /// Creates an internal signal named from this cell's name with a "_cout" suffix, made
        /// unique by the name manager.
        /// </summary>
        private CySignal CreateCoutSig()
        {
            string baseName = Name.Value;
            CyNameMgr nMgr = this.Design.NameMgr;
            CyName name = nMgr.GetUniqueName(baseName, "_cout");
            CySigMgr sMgr = this.Design.SigMgr;
            CySignal sig = sMgr.Create(name, CySignalType.INTERNAL_TYPE);
            return sig;
        }
        /// <summary>
        /// Appends this cell after prev. Trace for cells A, B and C: A.MakeCarryChain(null) makes A
        /// LAST. B.MakeCarryChain(A) makes A FIRST, because A has no Cin, and B LAST.
        /// C.MakeCarryChain(B) makes B NEXT, because B has a Cin, and C LAST. When prev is not null
        /// and its mode is OFF, no branch runs, so this cell's ports and modes are left unchanged.
        /// </summary>
        public void MakeCarryChain(CyPkMacroCell prev, CySignal coutSig,
            bool useOutput)
        {
            // useOutput switches the XOR input to CC. Otherwise the current invert mode is kept.
            InvertMode invMode = InvMode;

            if (useOutput)
                invMode = InvertMode.CC;

            if (coutSig == null)
                coutSig = CreateCoutSig();

            if (prev == null)
            {
                this.SetSignal(coutSig, this.MyCompDef.Cout);
                SetCCMode(CCMode.LAST, invMode);
                this.NextInCC = null;
            }
            else if (prev.m_ccMode != CCMode.OFF)
            {
                // The previous cell's Cout signal becomes this cell's Cin, which is how the carry
                // passes down the chain.
                CySignal cinSig = prev.Cout;
                prev.m_ccMode = prev.Cin == null ? 
                    CCMode.FIRST : CCMode.NEXT;
                this.SetSignal(cinSig, this.MyCompDef.Cin);
                this.SetSignal(coutSig, this.MyCompDef.Cout);
                SetCCMode(CCMode.LAST, invMode);
                prev.NextInCC = this;
            }
        }
        #endregion
        #region Logic & UDB Implementation
        /// <summary>
        /// Writes a readable report: the mode line, input and term counts, any special equations,
        /// the clock enable, the main equation, the connected signals and the properties. The
        /// indentation increases and decreases are balanced, so the style ends at the level it
        /// started.
        /// </summary>
        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            style.PrintIndent(dst);
            dst.Write("MacroCell: Name={0}, Mode=(", Name.Value);
            switch (m_regMode)
            {
                case RegisterMode.COMB:  dst.Write("Combinatorial");  break;
                case RegisterMode.DTYPE: dst.Write("D-Register");  break;
                case RegisterMode.TTYPE: dst.Write("T-Register"); break;
            }

            if (m_ccMode != CCMode.OFF)
            {
                dst.Write(", Carry-Chain");
                if (m_ccMode == CCMode.FIRST)
                    dst.Write("-Start");
                else
                    if (m_ccMode == CCMode.LAST)
                        dst.Write("-Last");
                    else
                        dst.Write("-Continue");
                if (NextInCC != null && NextInCC.Location != null)
                {
                    dst.Write(" (next @ ");
                    NextInCC.Location.Print(dst);
                    dst.Write(")");
                }
            }

            dst.Write(")");
            if (Location != null)
            {
                dst.Write(" @ ");
                Location.Print(dst);
            }
            dst.WriteLine();

            style.IncrIndent();
            // Inputs are counted from the main equation only; clock, reset and carry-term signals
            // are not included.
            CySet<CySignal> inputs = new CySet<CySignal>();
            CyEqn eqn = GetMainEqn();
            if (eqn != null)
            {
                eqn.GatherSignals(inputs);
            }
            style.PrintIndent(dst);
            dst.WriteLine("Total # of inputs        : {0}", inputs.Count);
            style.PrintIndent(dst);
            dst.WriteLine("Total # of product terms : {0}", this.PtermCount);

            style.IncrIndent();
            bool firstTime = true;
            //Print special Equations: Clock, Reset, Preset, CPT0, CPT1 if any exist
            for (int i = 0; i < 5; ++i)
            {
                CyEqn specialEqn = null;
                CyPterm pterm = null;
                string eqnTitle = null;
                bool clockIsGlobal = false;
                CyPolarity pterm_pol = CyPolarity.NEG_POL;
                switch (i)
                {
                    case 0:
                        pterm = GetClockPterm(out pterm_pol);
                        eqnTitle = "Clock  = ";
                        clockIsGlobal = IsGlobalClock;
                        break;
                    case 1:
                        pterm = GetResetPterm(out pterm_pol);
                        eqnTitle = "Reset  = ";
                        break;
                    case 2:
                        pterm = GetPresetPterm(out pterm_pol);
                        eqnTitle = "Preset = ";
                        break;
                    case 3:
                        pterm = Cpt0Pterm;
                        specialEqn = Cpt0;
                        eqnTitle = "Cpt0 Equation   = ";
                        break;
                    case 4:
                        pterm = Cpt1Pterm;
                        specialEqn = Cpt1;
                        eqnTitle = "Cpt1 Equation   = ";
                        break;
                }

                if (pterm != null || specialEqn != null)
                {
                    if (firstTime)
                    {
                        // The header is written one level out from the equations listed beneath
                        // it.
                        style.DecrIndent();
                        style.PrintIndent(dst);
                        dst.WriteLine("List of special equations: ");
                        style.IncrIndent();
                        firstTime = false;
                    }
                    style.PrintIndent(dst);
                    dst.Write("{0}", eqnTitle);
                    if (CyArchBasic.IsNegativePol(pterm_pol))
                        dst.Write("!");
                    dst.Write("(");
                    if (pterm != null)
                        pterm.PrintSingleLine(dst);
                    else
                        dst.Write("0");
                    dst.Write(")");
                    if (clockIsGlobal)
                        dst.Write(" => Global");
                    dst.WriteLine();
                }
            }
            style.DecrIndent();

            style.IncrIndent();
            style.PrintIndent(dst);
            // An absent enable is reported as always true, and a constant-zero enable as false.
            if (ClkEnable != null)
            {
                if (ClkEnable.IsZero)
                {
                    dst.WriteLine("Clock Enable: False");
                }
                else if (CyArchBasic.IsNegativePol(ClkEnablePolarity))
                {
                    dst.WriteLine(
                        string.Format("Clock Enable: NegEdge({0})",
                        ClkEnable.Name));
                }
                else
                {
                    dst.WriteLine(
                        string.Format("Clock Enable: PosEdge({0})",
                        ClkEnable.Name));
                }
            }
            else
            {
                dst.WriteLine("Clock Enable: True");
            }

            style.DecrIndent();

            style.PrintIndent(dst);
            // The count comes from the equation GetMainEqn returned, which is the derived one
            // while a carry chain is active.
            int numMainPterms = eqn != null ? eqn.PtermCount : 0;
            dst.WriteLine("Main Equation            : {0} {1}",
                numMainPterms,
                numMainPterms == 1 ? "pterm" : "pterms");

            style.PrintIndent(dst);
            if (m_invMode == InvertMode.ON)
                dst.Write("!");
            dst.WriteLine("(");
            style.IncrIndent();
            if (eqn == null)
            {
                style.PrintIndent(dst);
                dst.WriteLine("0");
            }
            else
            {
                eqn.PrintUser(dst, style);
            }
            style.DecrIndent();
            style.PrintIndent(dst);
            dst.WriteLine(");");


            if (Cin != null)
            {
                style.PrintIndent(dst);
                dst.WriteLine("Cin = {0}", Cin.Name.Value);
            }
            if (Cout != null)
            {
                style.PrintIndent(dst);
                dst.WriteLine("Cout = {0}", Cout.Name.Value);
            }
            if (Output != null)
            {
                style.PrintIndent(dst);
                dst.WriteLine("Output = {0} (fanout={1})", Output.Name.Value, Output.NumTargets);
            }

            if (IsPropSet)
            {
                style.PrintIndent(dst);
                dst.WriteLine("Properties               : ");
                style.PrintIndent(dst);
                PropSet.PrintNested(dst, style);
            }
            
            style.DecrIndent();
        }

        /// <summary>
        /// Compact debug dump: the name, a short mode tag, the connected signals, each present
        /// equation indented one level deeper through subStyle, and then the ports and generics.
        /// </summary>
        public override void Print(TextWriter dst, CyPrintStyle style)
        {
            style.PrintIndent(dst);
            dst.Write("{0}:{1}", Name.Value, CompDef.Name);

            switch (m_regMode)
            {
                case RegisterMode.COMB: dst.Write(" CMB"); break;
                case RegisterMode.DTYPE: dst.Write(" D"); break;
                case RegisterMode.TTYPE: dst.Write(" T"); break;
                default: dst.Write(" ??"); break;
            }
            switch (m_invMode)
            {
                case InvertMode.ON: dst.Write('-'); break;
                case InvertMode.CC: dst.Write("+CC"); break;
                case InvertMode.OFF: break;
                default: dst.Write("??"); break;
            }
            switch (m_ccMode)
            {
                case CCMode.FIRST: dst.Write(": CC begin"); break;
                case CCMode.NEXT: dst.Write(": CC continue"); break;
                case CCMode.LAST: dst.Write(": CC end"); break;
                case CCMode.OFF: break;
                default: dst.Write(": CC-?"); break;
            }
            dst.WriteLine();

            style.IncrIndent();

            CyPrintStyle subStyle = new CyPrintStyle(style);
            subStyle.IncrIndent();

            CySignal sig = Output;

            if (sig != null)
            {
                style.PrintIndent(dst);
                dst.WriteLine("Q: {0}", sig.Name.Value);
            }
            sig = Cout;

            if (sig != null)
            {
                style.PrintIndent(dst);
                dst.WriteLine("CIN: {0}", sig.Name.Value);
            }
            sig = Cin;

            if (sig != null)
            {
                style.PrintIndent(dst);
                dst.WriteLine("COUT: {0}", sig.Name.Value);
            }

            if (m_clkEqn != null)
            {
                style.PrintIndent(dst);
                dst.Write("CLK: ");
                if (IsClockInverted)
                    dst.Write("INV ");
                dst.WriteLine();
                m_clkEqn.Print(dst, subStyle);
            }
            if (m_arEqn != null)
            {
                style.PrintIndent(dst);
                dst.Write("AR: ");
                if (CyArchBasic.IsNegativePol(m_arPol)) dst.Write("INV ");
                dst.WriteLine();
                m_arEqn.Print(dst, subStyle);
            }
            if (m_apEqn != null)
            {
                style.PrintIndent(dst);
                dst.Write("AP: ");
                if (CyArchBasic.IsNegativePol(m_apPol)) dst.Write("INV ");
                dst.WriteLine();
                m_apEqn.Print(dst, subStyle);
            }
            if (m_cpt0 != null)
            {
                style.PrintIndent(dst);
                dst.Write("CPT0: ");
                m_cpt0.Print(dst, subStyle);
            }
            if (m_cpt1 != null)
            {
                style.PrintIndent(dst);
                dst.Write("CPT1: ");
                m_cpt1.Print(dst, subStyle);
            }

            style.PrintIndent(dst);
            dst.Write("Main: ");
            // GetMainEqn is used here instead of the field, so carry-chain cells show their
            // derived main equation.
            CyEqn eqn = GetMainEqn();

            if (eqn != null)
            {
                dst.WriteLine();
                eqn.Print(dst, subStyle);
            }
            else
            {
                dst.WriteLine("0");
            }

            PrintPorts(dst, style);
            PrintGenerics(dst, style);

            style.DecrIndent();
        }

        /// <summary>
        /// Wraps the lab location and the cell index into a macrocell location before storing it.
        /// </summary>
        public void SetLocation(CyPkLabLocation loc, byte index)
        {
            base.SetLocation(
                  new CyPkMacroCellLocation(loc, index));
        }
            
        /// <summary>
        /// The setter follows the chain of m_dupedFrom links starting at value and stores the last
        /// cell it reaches. Example: B came from A and A came from nothing, so setting
        /// C.DupedSource = B stores A. Assigning this, or a value whose chain reaches this or
        /// returns to value, is ignored, which keeps the links free of cycles.
        /// </summary>
        public CyPkMacroCell DupedSource
        {
            get { return m_dupedFrom;  }
            set
            {
                if (value == this)
                    return;

                CyPkMacroCell first = value;
                CyPkMacroCell to = value;
                while ((value = to.m_dupedFrom) != null)
                {
                    if (value == this || value == first)
                        return;
                    to = value;
                }

                m_dupedFrom = to;
            }
        }

        /// <summary>
        /// Adds the clock equation's signals to inputs. When routeableOnly is true, global digital
        /// clocks are left out, while global analog clocks are still added. When routeableOnly is
        /// false, the external clock bus is added as well if the equation uses it and ExtClkUsed is
        /// false.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CyPolarity pol;
            CyEqn eqn = GetClockEqn(out pol);
            if (eqn != null)
            {
                CySignal extClk =
                    (DB.MappedDesign as CyPkDesignMapped)
                        .ClkBus;
                CySet<CySignal> sigs = new CySet<CySignal>();
                eqn.GatherSignals(sigs, routeableOnly, true);
                bool foundExtClk = false;
                foreach (CySignal sig in sigs)
                {
                    bool skipInput = sig != null &&
                        sig.IsGlobalClock && !sig.IsAnalogClock;
                    if (sig != null && (!skipInput || (!routeableOnly)))
                        CyPkRoutingUtils.AddSignalToSet(inputs, sig);
                    if (sig == extClk && !routeableOnly && !ExtClkUsed)
                    {
                        foundExtClk = true;
                    }
                }

                if (foundExtClk)
                {
                    CyPkRoutingUtils.AddSignalToSet(inputs, extClk);
                }
            }
        }

        /// <summary>
        /// Reset signals take priority. Preset signals are gathered only when there is no reset
        /// equation.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs,
                                                          bool routeableOnly)
        {
            GatherClockSignals(inputs, routeableOnly);
            
            CyPolarity pol;

            CyEqn eqn = GetReset(out pol);

            if (eqn != null)
            {
                eqn.GatherSignals(inputs, routeableOnly, true);
            }
            else
            {
                eqn = GetPreset(out pol);

                if (eqn != null)
                    eqn.GatherSignals(inputs, routeableOnly, true);
            }
        }

        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            if (this.ClkEnable != null)
                CyPkRoutingUtils.AddSignalToSet(inputs, this.ClkEnable);
        }

        /// <summary>
        /// Lists the signals that need routed inputs: the non-global clock signals when
        /// RoutedClockUsed is true, a non-constant clock enable, and the non-constant signals of
        /// the reset equation, or of the preset equation when there is no reset.
        /// </summary>
        public CyBag<CySignal> RCInNeeded()
        {
            CyBag<CySignal> bag = new CyBag<CySignal>();

            if (this.RoutedClockUsed)
            {            
                CySet<CySignal> sigs = new CySet<CySignal>();

                this.GatherClockSignals(sigs, true);

                foreach (CySignal sig in sigs)
                {
                    if (sig != null)
                    {
                        bool skipInput = sig != null &&
                        sig.IsGlobalClock && !sig.IsAnalogClock;
                        if (sig != null && !skipInput)
                        {
                            bag.Add(sig);
                        }
                    }
                }
            }

            if (this.ClkEnable != null && !this.ClkEnable.IsConstant)
                bag.Add(this.ClkEnable);

            {
                CyPolarity pol;
                CySet<CySignal> local = new CySet<CySignal>();

                CyEqn eqn = GetReset(out pol);

                if (eqn != null)
                {
                    eqn.GatherSignals(local, true, true);
                }
                else
                {
                    eqn = GetPreset(out pol);

                    if (eqn != null)
                        eqn.GatherSignals(local, true, true);
                }

                foreach (CySignal sig in local)
                    if (sig != null && !sig.IsConstant)
                        bag.Add(sig);
            }

            return bag;
        }

        public bool ExtClkUsed
        {
            get { return m_extClkUsed; }
            set { m_extClkUsed = value; }
        }

        public CyEnableType EnableMode
        {
            get { return m_enableMode; }
            set { m_enableMode = value; }
        }

        /// <summary>
        /// Gathers the routeable clock signals and reports whether any of them is a global,
        /// non-analog clock.
        /// </summary>
        public bool RoutedClockUsed
        {
            get
            {
                CySet<CySignal> clkSigs = new CySet<CySignal>();
                GatherClockSignals(clkSigs, true);
                foreach (CySignal s in clkSigs)
                {
		            if ((s != null) && s.IsGlobalClock && 
                      !s.IsAnalogClock)
		            {
		                return true;
		            }
		        }
		        return false;
            }
        }

        /// <summary>
        /// The enable signal lives on the ClkEnable port, while its polarity is kept in a field, so
        /// Dup copies the two separately.
        /// </summary>
        public CySignal ClkEnable
        {
            get { return GetSignal(this.MyCompDef.ClkEnable); }
            set { SetSignal(value, this.MyCompDef.ClkEnable); }
        }

        public CyPolarity ClkEnablePolarity
        {
            get { return m_clkEnPol; }
            set { m_clkEnPol = value; }
        }

        /// <summary>
        /// Returns the signal only when the clock equation is a single wire, and null otherwise.
        /// The reported polarity is always the stored m_clkPol, overwriting whatever IsWire wrote
        /// into pol.
        /// </summary>
        public CySignal GetClock(out CyPolarity pol)
        {
            CySignal rval = null;
            pol = m_clkPol;
            if (m_clkEqn != null)
                rval = m_clkEqn.IsWire(ref pol);

            pol = m_clkPol;
            return rval;
        }
        #endregion

        #region Backwards Compatability
        /// <summary>
        /// Fills in fields that older archives lack. Example: data at version 1 passes both checks,
        /// getting ExtClkUsed false, a SYNC enable mode and a NEG_POL clock-enable polarity. Data
        /// at version 2 gets only the polarity.
        /// </summary>
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            CyDebug.SuppressUnused(inst);

            if (oldCD.Version < 2)
            {
                this.ExtClkUsed = false;
                this.EnableMode = CyEnableType.SYNC;
            }

            if (oldCD.Version < 3)
                m_clkEnPol = CyPolarity.NEG_POL;
        }
        #endregion
    }
}
