/*
 * Models one placed instance of the analog mux definition, located by its registered name. It
 * stores the bus widths, a per-channel differential mask, per-channel port/pin pairs for the plus
 * and minus inputs, and negative-input selections, all of which code generation later reads. For
 * routing, GatherRoutableAnalogSignals reports every input bit and the plus output, and
 * PassThrough maps each output port to its input bits and each input bus back to its output.
 * GenerateHeader picks the register block by BlockIndex and writes register-address defines
 * through GenerateSharedDefines. It then writes the injection registers and finally the
 * per-channel port, pin and VNEG values. RunDRC reports a mask shorter than the input width.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.Runtime.InteropServices;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
	[CyTypeMapper]
	[Guid("B3E4E3D7-412F-4b9c-B4EB-10084DA2088F")]
	[CySerializable(Version = 1)]
	class CyP4SarMuxCell : CyHOBTOCell, ICyPkAnalogRoutingInfo, ICyPkCgSpecialCell, ICyPkAnalogMuxCell, ICyPkDRC
	{
		/// <summary>
		/// These widths are fixed at construction. They bound the offset checks in GetMuxinPlus,
		/// GetMuxinMinus and GetCmnNeg, and the loops in routing and PassThrough.
		/// </summary>
		private int m_muxinWidth;
		private int m_cmnNegWidth;

		/// <summary>
		/// Holds one flag per mux input channel. RunDRC requires at least MuxinWidth entries, and
		/// extra entries are not reported.
		/// </summary>
		public CyVector<bool> DifferentialMask
		{
			get;
			private set;
		}

        /// <summary>
        /// Starts empty. Entry i becomes the defines CH_i_PORT (First) and CH_i_PIN (Second) in
        /// GenerateSequencerChannelDefines.
        /// </summary>
        public CyVector<CyPair<int, int>> PlusPortPinByChannel
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts empty. Entries may be null, and a null entry produces no MINUS defines for that
        /// channel index.
        /// </summary>
        public CyVector<CyPair<int, int>> MinusPortPinByChannel
        {
            get;
            private set;
        }

        // If non-empty, Vneg will have these configurations.
        // Refers to the index on the CmnNeg port that will be assigned.
        public int[] VNegSelByChannel
        {
            get;
            set;
        }

        // If false, we just use VNeg#
        // If true, the codegen uses commonVNeg for all
        private readonly bool m_onlyOneVneg;

        /// <summary>
        /// Selects which numbered SAR register block GenerateHeader reads. It is 0 after
        /// construction.
        /// </summary>
        public int BlockIndex
        {
            get;
            set;
        }

		protected CyP4SarMuxCell(CyArchiver ar) : base(ar)
		{
		}

		/// <summary>
		/// Binds to the mux definition through its RawName. onlyOneVneg defaults to true, which
		/// makes code generation emit a single unnumbered VNEG define.
		/// </summary>
		public CyP4SarMuxCell(DralaLix design, CyName name, int width, int cmnNegWidth, CyVector<bool> differentialMask, bool onlyOneVneg = true)
            : this(design, name, CyP4CompDefSarMuxCell.RawName, width, cmnNegWidth, differentialMask, onlyOneVneg)
		{

		}

        /// <summary>
        /// Derived cells pass their own definition name here. The located definition must be a
        /// CyP4CompDefSarMuxCell or a subclass, because MyCompDef casts to that type.
        /// </summary>
        protected CyP4SarMuxCell(DralaLix design, CyName name, string compdefName, int width, int cmnNegWidth, CyVector<bool> differentialMask, bool onlyOneVneg = true)
            : base(design, design.CompDefMgr.Locate(compdefName), name)
		{
            m_muxinWidth = width;
            m_cmnNegWidth = cmnNegWidth;
            m_onlyOneVneg = onlyOneVneg;
            DifferentialMask = differentialMask;
            PlusPortPinByChannel = new CyVector<CyPair<int, int>>();
            MinusPortPinByChannel = new CyVector<CyPair<int, int>>();
            // The array is sized by cmnNegWidth, not by the channel count, and every entry starts
            // at 0. GenerateSequencerChannelDefines emits one VNEG value per entry.
            VNegSelByChannel = new int[cmnNegWidth];
            BlockIndex = 0;
		}

        /// <summary>
        /// The explicit cast throws InvalidCastException if CompDef is of another type.
        /// </summary>
        public CyP4CompDefSarMuxCell MyCompDef
        {
            get
            {
                return (CyP4CompDefSarMuxCell)CompDef;
            }
		}

		public CySignal VoutPlus
		{
			get
			{
                return GetSignal(MyCompDef.VoutPlus);
			}
		}

		public CySignal VoutMinus
		{
			get
			{
                return GetSignal(MyCompDef.VoutMinus);
			}
		}
		
		/// <summary>
		/// An offset outside 0..MuxinWidth-1 returns null instead of reaching GetSignal. For
		/// example, with width 4, offsets -1 and 4 both give null.
		/// </summary>
		public CySignal GetMuxinPlus(int off)
		{
			if(off < 0 || off >= MuxinWidth)
				return null;
            return GetSignal(MyCompDef.MuxinPlus, off);
		}

        public CySignal GetMuxinMinus(int off)
        {
            if (off < 0 || off >= MuxinWidth)
                return null;
            return GetSignal(MyCompDef.MuxinMinus, off);
        }

        /// <summary>
        /// The bound is CmnNegWidth, not MuxinWidth, because the common negative bus has its own
        /// width.
        /// </summary>
        public CySignal GetCmnNeg(int off)
        {
            if (off < 0 || off >= CmnNegWidth)
                return null;
            return GetSignal(MyCompDef.CmnNeg, off);
        }

		public int MuxinWidth
		{
			get
			{
				return m_muxinWidth;
			}
		}

        public int CmnNegWidth
        {
            get
            {
                return m_cmnNegWidth;
            }
        }

		/// <summary>
		/// This property and the two after it return constants, the same for every instance of this
		/// cell.
		/// </summary>
		public bool IsHardwareControl
		{
			get
			{
				return true;
			}
		}

		public CyPkAmuxCell.SwitchType MuxSwitchType
		{
			get
			{
				return CyPkAmuxCell.SwitchType.DOUBLE_DYNAMIC;
			}
		}

		public bool OnlyOneInputActive
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Each character maps to one entry in order: '1' gives true and any other character gives
		/// false. For example, "1001" gives [true, false, false, true], an empty string gives an
		/// empty vector, and a null string throws on Length.
		/// </summary>
		internal static CyVector<bool> ParseDifferentialMask(string differentialMaskStr)
		{
			CyVector<bool> differentialMask = new CyVector<bool>();
			for(int i = 0; i < differentialMaskStr.Length; i++)
			{
				char bit = differentialMaskStr[i];
				bool diffBit = bit == '1';
				differentialMask.Add(diffBit);
			}
			return differentialMask;
		}

        /// <summary>
        /// Inputs receive every muxin_plus and muxin_minus bit up to MuxinWidth and every cmn_neg
        /// bit up to CmnNegWidth. The only output added is VoutPlus.
        /// </summary>
        public override void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            for (int i = 0; i < MuxinWidth; ++i)
            {
                CyPkRoutingUtils.AddSignalToSet(inputs, GetMuxinPlus(i));
                CyPkRoutingUtils.AddSignalToSet(inputs, GetMuxinMinus(i));
            }
            for (int i = 0; i < CmnNegWidth; ++i)
            {
                CyPkRoutingUtils.AddSignalToSet(inputs, GetCmnNeg(i));
            }
            CyPkRoutingUtils.AddSignalToSet(outputs, VoutPlus);
		}

		public override bool IsValidForAnalogPlaceAndRoute
		{
			get
			{
				return true;
			}
		}

		#region CyP4SarMuxCell Codegen
        /// <summary>
        /// Every key has the form instName + "__SAR_" + register name, and every value is that
        /// register's ShortDefineAddress. Each named register must exist in inst, because the
        /// result of GetRegisterByName is used without a null check. Dictionary.Add throws on a key
        /// already present, so cgDict must not already hold these keys.
        /// </summary>
        public static void GenerateSharedDefines(Dictionary<string, string> cgDict, CyBlockInst inst, ICyDcDevice dev, string instName)
        {
            string regName;
            CyRegister reg;
           
            regName = "CHAN_EN";
            reg = inst.GetRegisterByName(regName);
            cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);

            regName = "START_CTRL";
            reg = inst.GetRegisterByName(regName);
            cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);

            // This device-family test only changes how channel register names are looked up. It
            // does not change the keys written.
            bool isNewG4G5G6 = CyDcUtils.IsPSoC4A(dev) || CyDcUtils.IsPSoC4Gen4(dev);
            // A non-zero count of this IP block selects the UPDATED/NEWVALUE registers written
            // below instead of the VALID ones.
            bool isEdgeNoDB =  dev.IpBlocks.GetIPBlockInfo("m0s8pass4b").HwCount > 0;
            // Sequencer Channels
            int chanIdx = 0;
            // The channel count comes from the register map. The loop stops at the first index
            // whose CHAN_CONFIG register is missing, so a gap ends the scan.
            while (true)
            {
                string portDefine = chanIdx.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                // For example, chanIdx 3 gives portDefine "3" and chanNum "03". On the newer
                // families the lookup uses "CHAN_CONFIG03", otherwise "CHAN_CONFIG3", but the key
                // is always built with chanNum, such as instName__SAR_CHAN_CONFIG03.
                string chanNum = portDefine.PadLeft(2, '0');
                if (isNewG4G5G6)
                {
                    portDefine = chanNum;
                }
                regName = "CHAN_CONFIG";
                string shortName = regName + portDefine;

                reg = inst.GetRegisterByName(shortName);
                if (reg == null)
                {
                    break;
                }

                regName = "CHAN_CONFIG";
                shortName = regName + portDefine;
                reg = inst.GetRegisterByName(shortName);
                cgDict.Add(instName + "__SAR_" + regName + chanNum, reg.ShortDefineAddress);
                
                // CHAN_WORK and CHAN_RESULT must exist with the same suffix for every index where
                // CHAN_CONFIG was found.
                regName = "CHAN_WORK";
                shortName = regName + portDefine;
                reg = inst.GetRegisterByName(shortName);
                cgDict.Add(instName + "__SAR_" + regName + chanNum, reg.ShortDefineAddress);

                regName = "CHAN_RESULT";
                shortName = regName + portDefine;
                reg = inst.GetRegisterByName(shortName);
                cgDict.Add(instName + "__SAR_" + regName + chanNum, reg.ShortDefineAddress);

                chanIdx++;
            }
            if (isEdgeNoDB)
            {
                regName = "CHAN_WORK_UPDATED";
                reg = inst.GetRegisterByName(regName);
                cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);

                regName = "CHAN_WORK_NEWVALUE";
                reg = inst.GetRegisterByName(regName);
                cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);

                regName = "CHAN_RESULT_UPDATED";
                reg = inst.GetRegisterByName(regName);
                cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);

                regName = "CHAN_RESULT_NEWVALUE";
                reg = inst.GetRegisterByName(regName);
                cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);
            }
            else
            {
                regName = "CHAN_WORK_VALID";
                reg = inst.GetRegisterByName(regName);
                cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);

                // Result is Valid Bit
                regName = "CHAN_RESULT_VALID";
                reg = inst.GetRegisterByName(regName);
                cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);
            }

            regName = "MUX_SWITCH0";
            reg = inst.GetRegisterByName(regName);
            cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);

            regName = "MUX_SWITCH_HW_CTRL";
            reg = inst.GetRegisterByName(regName);
            cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);

            regName = "AVG_STAT";
            reg = inst.GetRegisterByName(regName);
            cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);

            regName = "MUX_SWITCH_CLEAR0";
            reg = inst.GetRegisterByName(regName);
            cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);

            regName = "MUX_SWITCH1";
            reg = inst.GetRegisterByName(regName);
            cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);

            regName = "MUX_SWITCH_CLEAR1";
            reg = inst.GetRegisterByName(regName);
            cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);

            regName = "MUX_SWITCH_STATUS";
            reg = inst.GetRegisterByName(regName);
            cgDict.Add(instName + "__SAR_" + regName, reg.ShortDefineAddress);
        }

		/// <summary>
		/// The name is converted from the RTL form to the hierarchical form before use, and the
		/// same converted name prefixes every key written here.
		/// </summary>
		public virtual void GenerateHeader(Dictionary<string, string> cgDict)
		{
			string name = CyRTLUtils.ConvertRTLNameToHierName(Name);
            // BlockIndex 1 looks up "SAR1". The `as` cast yields null if the element is missing or
            // is not a CyBlockInst.
            CyBlockInst inst = ((CyPkChip)Chip).Params.Device.RegisterMap.GetElementByFullName("SAR" + BlockIndex) as CyBlockInst;
            // Only index 0 falls back to an element named plain "SAR". A missing numbered block at
            // any other index leaves inst null.
            if (inst == null && BlockIndex == 0)
            {
                inst = (CyBlockInst)((CyPkChip)Chip).Params.Device.RegisterMap.GetElementByFullName("SAR");
            }
            GenerateSharedDefines(cgDict, inst, Chip.DeviceNode, name);
            string regName = "INJ_CHAN_CONFIG";
            CyRegister reg = inst.GetRegisterByName(regName);
            cgDict.Add(name + "__SAR_" + regName, reg.ShortDefineAddress);
            regName = "INJ_RESULT";
            reg = inst.GetRegisterByName(regName);
            cgDict.Add(name + "__SAR_" + regName, reg.ShortDefineAddress);

            // This runs last, so the channel values are added after all register-address defines.
            GenerateSequencerChannelDefines(cgDict, name);
		}

        /// <summary>
        /// Channel numbers in the keys are list indexes, not hardware channel numbers. For example,
        /// PlusPortPinByChannel[2] = (1, 5) yields name__CH_2_PORT = "1" and name__CH_2_PIN = "5".
        /// </summary>
        protected void GenerateSequencerChannelDefines(Dictionary<string, string> cgDict, string name)
        {
            for (int i = 0; i < PlusPortPinByChannel.Count; i++)
            {
                CyPair<int, int> portPin = PlusPortPinByChannel[i];
                int port = portPin.First;
                int pin = portPin.Second;

                string plusPortName = name + "__CH_" + i + "_PORT";
                string plusPinName = name + "__CH_" + i + "_PIN";
                cgDict.Add(plusPortName, port.ToString());
                cgDict.Add(plusPinName, pin.ToString());
            }
            for (int i = 0; i < MinusPortPinByChannel.Count; i++)
            {
                CyPair<int, int> minusPortPin = MinusPortPinByChannel[i];
                if (minusPortPin != null)
                {
                    int minusPort = minusPortPin.First;
                    int minusPin = minusPortPin.Second;

                    string minusPortName = name + "__CH_" + i + "_MINUS_PORT";
                    string minusPinName = name + "__CH_" + i + "_MINUS_PIN";
                    cgDict.Add(minusPortName, minusPort.ToString());
                    cgDict.Add(minusPinName, minusPin.ToString());
                }
            }
            // When m_onlyOneVneg is true, every iteration builds the same key name__VNEG, and
            // Dictionary.Add accepts it only once. In that case VNegSelByChannel must hold at most
            // one entry.
            for (int i = 0; i < VNegSelByChannel.Length; i++)
            {
                // If only one is set, we have to use the base Vneg
                string vNegName = name + "__VNEG" + (m_onlyOneVneg ? string.Empty : i.ToString());
                cgDict.Add(vNegName, VNegSelByChannel[i].ToString());
            }
        }

        #endregion

        #region ICyPkAnalogMuxCell Members

        /// <summary>
        /// These explicit interface members simply return the cell's own Name and PropSet.
        /// </summary>
        CyName ICyPkAnalogMuxCell.Name
        {
            get { return Name; }
        }

        CyPropSet ICyPkAnalogMuxCell.PropSet
        {
            get { return PropSet; }
        }
        #endregion

        #region ICyPkAnalogMuxCell Members

        /// <summary>
        /// Given a port (CyIOPort), returns a list of sigs that must be pass-through
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public IEnumerable<CySignal> PassThrough(CyPort port)
        {
            // An output port yields every non-null input bit of its side. An input bus yields its
            // single output. CmnNeg yields its own bits, and any other port yields nothing.
            if (port.PortDef == MyCompDef.VoutPlus)
            {
                for (int i = 0; i < MuxinWidth; ++i)
                {
                    CySignal sig = GetMuxinPlus(i);
                    if (sig != null)
                    {
                        yield return sig;
                    }
                }
            }
            else if (port.PortDef == MyCompDef.VoutMinus)
            {
                for (int i = 0; i < MuxinWidth; ++i)
                {
                    CySignal sig = GetMuxinMinus(i);
                    if (sig != null)
                    {
                        yield return sig;
                    }
                }
            }
            else if (port.PortDef == MyCompDef.CmnNeg)
            {
                for (int i = 0; i < CmnNegWidth; ++i)
                {
                    CySignal sig = GetCmnNeg(i);
                    if (sig != null)
                    {
                        yield return sig;
                    }
                }
            }
            else if (port.PortDef == MyCompDef.MuxinPlus)
            {
                yield return VoutPlus;
            }
            else if (port.PortDef == MyCompDef.MuxinMinus)
            {
                yield return VoutMinus;
            }
        }
        #endregion

        #region ICyPkDRC Members

        /// <summary>
        /// Only a mask shorter than m_muxinWidth is reported. A longer mask passes, and nothing
        /// here checks the individual entries.
        /// </summary>
        public void RunDRC(CyStsMsgMgr msgMgr, string appName)
        {
            if (DifferentialMask.Count < m_muxinWidth)
            {
                apr.SarMuxInvalidDifferentialMask(msgMgr, appName, Name);
            }
        }

        #endregion
    }
}
