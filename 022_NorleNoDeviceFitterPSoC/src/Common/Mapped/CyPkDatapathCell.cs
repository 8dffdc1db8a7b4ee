/*
 * Represents one datapath cell in a mapped design. Its signals hang off ports that are defined by
 * the component definition returned by MyCompDef. Each accessor reads or writes a port signal
 * through GetSignal and SetSignal, while clock, reset and clock-enable polarities are kept in
 * fields beside those ports. Neighbouring cells are found by following the carry-chain ports.
 * Routing code calls OutputSignalPosition and the Gather methods to learn which output slot each
 * signal uses and which clock, reset and enable signals must be routed. Raw configuration bytes
 * sit in public arrays, and the FIFO and parallel-input flags decode them. DeserializationFixup
 * upgrades cells saved by older serializer versions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
	/// <summary>
	/// The serializer version is 3, and DeserializationFixup has one upgrade step for each earlier
	/// version.
	/// </summary>
	[Guid("F31DBC7D-DADC-41a8-9946-30952CF3EDD9")]
	[CyTypeMapper, CySerializable(Version=3)]
    internal class CyPkDatapathCell : CyPkCell, ICyPkClkdItem, ICyPkUdbContent, ICyPkResetableCell
	{
        /// <summary>
        /// ADDR_WIDTH and FIFO_DEPTH are not read in this class; CONTROL_STORE_DEPTH sizes
        /// m_controlStore and STATIC_CONTROL_NUM_BYTES sizes m_staticControl.
        /// </summary>
        public const int ADDR_WIDTH = 3;
        public const int FIFO_DEPTH = 4;
        public const int CONTROL_STORE_DEPTH = 8;
        public const int STATIC_CONTROL_NUM_BYTES = 9;
        public const int INIT_NUM_BYTES = 4;
		/// <summary>
		/// CFG9 through CFG17 are indexes 0 to 8 into the nine-byte m_staticControl array, so the
		/// register numbered N sits at index N minus 9.
		/// </summary>
		private const int CFG9 = 0;
		private const int CFG10 = 1;
		private const int CFG11 = 2;
		private const int CFG12 = 3;
		private const int CFG13 = 4;
		private const int CFG14 = 5;
		private const int CFG15 = 6;
		private const int CFG16 = 7;
		private const int CFG17 = 8;

		#region enums

		// output bits on asic
		[CyTypeMapper]
		[Guid("F4F7284D-9091-457c-B5B2-57FE5E3B1006")]
		public enum DatapathOutputIndex
		{
			/// <summary>
			/// These values run from 0 to 15. OutputSignalPosition stores them as the position of
			/// each routable output signal, and the registered and combinational port of a pair map
			/// to the same value.
			/// </summary>
			CE0 = 0,
			CL0 = 1,
			Z0 = 2,
			FF0 = 3,
			CE1 = 4,
			CL1 = 5,
			Z1 = 6,
			FF1 = 7,
			OVMSB = 8,
			COMSB = 9,
			CMSB = 10,
			SO = 11,
			F0BLK = 12,
			F1BLK = 13,
			F0BUS = 14,
			F1BUS = 15,
		}

        /// <summary>
        /// Because this is a Flags enum, PIN_USED and POUT_USED can be combined; a value of 3 means
        /// both are used, and UsesParallelIn and UsesParallelOut test each bit on its own.
        /// </summary>
        [CyTypeMapper, Flags]
        [Guid("7A0BDABB-8C35-41ef-914C-CE59E5FA1B76")]
        public enum PinPoutModes
        {
            NONE = 0,
            PIN_USED = 1,
            POUT_USED = 2
        }

		#endregion

        /// <summary>
        /// This constructor is used when the cell is rebuilt from an archive. Its fields are
        /// restored by the serializer and may then be upgraded by DeserializationFixup.
        /// </summary>
        protected CyPkDatapathCell(CyArchiver ar)
			: base(ar)
		{

		}

        /// <summary>
        /// Looks up the "datapathcell" component definition from the design, which fixes the port
        /// set every accessor relies on. It then starts with no parallel in or out, no external
        /// clock and no enable mode.
        /// </summary>
        public CyPkDatapathCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("datapathcell"), name)
		{
            m_pinpoutMode = PinPoutModes.NONE;
            m_extClkUsed = false;
            m_enableMode = CyEnableType.NONE;
		}

		public CyPkCompDefDatapathCell MyCompDef
		{
            // The cast throws InvalidCastException if the component definition is not a
            // CyPkCompDefDatapathCell.
            get { return (CyPkCompDefDatapathCell)CompDef; }
		}

		/// <summary>
		/// Returns the signal on the chain-out port, or null when the port does not exist;
		/// GetNextInChain uses it to walk forward along the carry chain.
		/// </summary>
		public CySignal GetCarryChainOutSignal()
		{
            CyPkCompDefDatapathCell compDef = MyCompDef;

			CyPort port = GetPort(compDef.ChainOut);

			if (port == null)
			{
				return null;
			}
			return port.Signal;
		}

		/// <summary>
		/// Returns the signal on the chain-in port, or null when the port does not exist;
		/// GetPrevInChain uses it to walk backward along the carry chain.
		/// </summary>
		public CySignal GetCarryChainInSignal()
		{
            CyPkCompDefDatapathCell compDef = MyCompDef;

			CyPort port = GetPort(compDef.ChainIn);

			if (port == null)
			{
				return null;
			}

			return port.Signal;
		}

		/// <summary>
		/// Follows the chain-out signal to the cell it drives. A next cell is returned only when
		/// that signal has exactly one target and the target port belongs to a datapath cell.
		/// </summary>
		public CyPkDatapathCell GetNextInChain()
		{
			CySignal sig;
			CyVector<CyPort> portList;
			CyPort port;
			CyPkDatapathCell cell;

			sig = GetCarryChainOutSignal();

			if (sig != null)
			{
				portList = sig.Targets;

				if (portList != null)
				{
					// A fanout of zero, or of two or more targets, is not treated as a chain link,
					// so the method returns null in those cases.
					if (portList.Count == 1)
					{
						port = portList[0];
						CyComp comp = port.Comp;
						if (comp != null)
						{
							if (comp is CyPkDatapathCell)
							{
								cell = comp as CyPkDatapathCell;
								return cell;
							}
						}
					}

				}
			}

			return null;
		}

		/// <summary>
		/// Follows the chain-in signal back to its source port. It returns the owning cell only if
		/// that component is a datapath cell, and null otherwise.
		/// </summary>
		public CyPkDatapathCell GetPrevInChain()
		{
			CySignal sig;
			CyPort port;
			CyPkDatapathCell cell;

			sig = GetCarryChainInSignal();

			if (sig != null)
			{
                port = sig.Source;
                if (port != null)
                {
                    CyComp comp = port.Comp;
                    if (comp != null)
                    {
                        if (comp is CyPkDatapathCell)
                        {
                            cell = comp as CyPkDatapathCell;
                            return cell;
                        }
                    }
                }
			}

			return null;
		}

        /// <summary>
        /// Connects the reset with positive polarity.
        /// </summary>
        public void SetReset(CySignal sig)
        {
            SetReset(sig, CyPolarity.POSITIVE);
        }

        public void SetReset(CySignal sig, CyPolarity pol)
        {
            // Negative polarity is kept only while a reset signal is attached. Passing null with
            // NEGATIVE therefore stores POSITIVE, so a cleared reset never keeps a stale
            // inversion.
            m_resetPol = sig != null && CyArchBasic.IsNegativePol(pol) ? 
                CyPolarity.NEGATIVE : 
                CyPolarity.POSITIVE;

            SetSignal(sig, MyCompDef.Reset);
        }

        /// <summary>
        /// Returns the signal on the Reset port together with the polarity stored by the last
        /// SetReset call.
        /// </summary>
        public CySignal GetReset(out CyPolarity pol)
        {
            pol = m_resetPol;
            return GetSignal(MyCompDef.Reset);
        }

        public void SetClock(CySignal sig)
        {
            SetClock(sig, CyPolarity.POSITIVE);
        }

        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // The given polarity is stored only when a clock is attached. Clearing the clock puts
            // the polarity back to POSITIVE, which IsClockInverted and PrintUser report.
            m_clkPol = sig != null ? pol : CyPolarity.POSITIVE;
            SetSignal(sig, MyCompDef.Clock);
        }

        /// <summary>
        /// Runs after the fields of an older archive have been loaded. Both version checks apply to
        /// a version 1 cell, so every missing field is filled in one pass.
        /// </summary>
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            CyDebug.SuppressUnused(inst);
            // Archives older than version 2 have no external clock flag or enable mode and carry a
            // shorter static control array. The old bytes are kept at the start of the new array,
            // and the bytes after them stay zero.
            if (oldCD.Version < 2)
            {
                ExtClkUsed = false;
                this.EnableMode = CyEnableType.NONE;
                byte[] oldStaticControl = m_staticControl;
                m_staticControl = new byte[9]; // creates a new blank array of 9 bytes
                oldStaticControl.CopyTo(m_staticControl, 0); // overrides the first values in the new array with old contents.
            }
            // Before version 3 the clock-enable polarity was not stored, so it is given its
            // default.
            if (oldCD.Version < 3)
            {
                // This is the clock enable polarity
                m_clkEnPol = CyPolarity.POSITIVE;
            }
        }

        #region CyPkClkdItem Members

        public bool IsClockInverted
        {
            // True when the stored clock polarity is negative. After a SetClock call without a
            // signal this is always false.
            get { return CyArchBasic.IsNegativePol(m_clkPol); }
        }

        /// <summary>
        /// Prints the base description, then the clock polarity, the clock enable and any
        /// carry-chain neighbours, all one indent level deeper.
        /// </summary>
        public override void PrintUser(System.IO.TextWriter tw, CyPrintStyle style)
        {
            base.PrintUser(tw, style);

            style.IncrIndent();
            
            style.PrintIndent(tw);
            if (CyArchBasic.IsNegativePol(m_clkPol))
            {
                tw.WriteLine("Clock Polarity: Active Low");
            }
            else
            {
                tw.WriteLine("Clock Polarity: Active High");
            }

            style.PrintIndent(tw);
            // A missing enable prints as True, meaning the cell is always enabled. A constant-zero
            // enable prints as False. Any other enable prints as PosEdge or NegEdge around the
            // signal name, depending on ClkEnablePolarity.
            if (ClkEnable != null)
            {
                if (ClkEnable.IsZero)
                {
                    tw.WriteLine("Clock Enable: False");
                }
                else if (CyArchBasic.IsNegativePol(ClkEnablePolarity))
                {
                    tw.WriteLine(string.Format("Clock Enable: NegEdge({0})", ClkEnable.Name));
                }
                else
                {
                    tw.WriteLine(string.Format("Clock Enable: PosEdge({0})", ClkEnable.Name));
                }
            }
            else
            {
                tw.WriteLine("Clock Enable: True");
            }

            // The chain neighbours are printed only when GetPrevInChain or GetNextInChain finds a
            // datapath cell; the same local variable is reused for the next cell.
            CyPkDatapathCell prevDatapath = this.GetPrevInChain();
            if(prevDatapath != null)
            {
                style.PrintIndent(tw);
                tw.WriteLine("Previous in chain : {0}", prevDatapath.Name.Value);
            }
            prevDatapath = this.GetNextInChain();
            if (prevDatapath != null)
            {
                style.PrintIndent(tw);
                tw.WriteLine("Next in chain : {0}", prevDatapath.Name.Value);
            }

            style.DecrIndent();
        }
        #endregion

        #region ICyPkConfigcachedItem Members

        /// <summary>
        /// Builds an empty config-bit section whose name is made from the location and the label.
        /// For example, a cell placed at location L with label "DP: foo" gives "L -- DP: foo". A
        /// null or empty label and a null location are replaced with placeholder text.
        /// </summary>
        private static CyConfigBits GetDefaultConfigBits(CyLocation loc, string name)
        {
            if (name == null || name == "")
            {
                name = "*unused dp*";
            }

            string locStr = loc != null ? loc.ToString() : "*unplaced*";
            name = locStr + " -- " + name;

            // The section is created in the SPR device section with 4-byte words and a count of
            // 16.
            CyConfigBitsSection section = new CyConfigBitsSection(name, null,
                CyDevSection.SPR, ConfigBitsWordSize.WORD_4BYTE, 16);

            CyConfigBits bits = new CyConfigBits(section);

            return bits;
        }

        /// <summary>
        /// Return the device db config bit sections for this component.
        /// </summary>
        public override CyConfigBits GetConfigBits()
        {
            // The label is "DP: " followed by the cell name, so the placeholder for an empty name
            // is never used from here.
            CyConfigBits bits = GetDefaultConfigBits(Location, "DP: " + (string)Name);

            CyConfigBitsSection section = bits.GetSectionAt(0);

            return bits;
        }

        #endregion

		public bool UsesParallelIn
		{
			get
			{
                // Tests the PIN_USED bit alone, so the result is also true when both flags are
                // set.
                return (this.m_pinpoutMode & PinPoutModes.PIN_USED) == PinPoutModes.PIN_USED;
			}
		}

		public bool UsesParallelOut
		{
			get
			{
				// Tests the POUT_USED bit alone, so the result is also true when both flags are
				// set.
				return (m_pinpoutMode & PinPoutModes.POUT_USED) == PinPoutModes.POUT_USED;
			}
		}

		public bool FifoAsync
		{
			get
			{

				// Reads bit 0x04 of the byte at CFG16, which is index 7.
				if ((m_staticControl[CFG16] & 0x04) != 0x00)
				{
					return true;
				}

				return false;
			}
		}

		public bool FifoAddSync
		{
			get
			{
				// Reads bit 0x10 of the byte at CFG17, which is index 8.
				if ((m_staticControl[CFG17] & 0x10) != 0x00)
				{
					return true;
				}

				return false;
			}
		}

		public bool FifoFast
		{
			get
			{
				// Reads bit 0x20 of the byte at CFG16.
				if ((m_staticControl[CFG16] & 0x20) != 0x00)
				{
					return true;
				}

				return false;
			}
		}

		public bool Fifo0Dyn
		{
			get
			{
				// Fifo0Dyn and Fifo1Dyn read bits 0x01 and 0x02 of the same CFG17 byte.
				if ((m_staticControl[CFG17] & 0x01) != 0x00)
				{
					return true;
				}

				return false;
			}
		}

		public bool Fifo1Dyn
		{
			get
			{
				if ((m_staticControl[CFG17] & 0x02) != 0x00)
				{
					return true;
				}

				return false;
			}
		}

		public bool ParallelInFixed
		{
			get
			{
				// Reads bit 0x80 of the byte at CFG15, which is index 6; ForceParallelInFixed sets
				// the same bit.
				if ((m_staticControl[CFG15] & 0x80) != 0x00)
				{
					return true;
				}

				return false;
			}
		}

		public bool ParallelInDyn
		{
			get
			{
				// Reads bit 0x20 of the byte at CFG15, which ForceParallelInFixed leaves
				// unchanged.
				if ((m_staticControl[CFG15] & 0x20) != 0x00)
				{
					return true;
				}

				return false;
			}
		}

		public void ForceParallelInFixed()
		{
             // ORs in only bit 0x80, so ParallelInFixed returns true afterwards and every other
             // bit of CFG15 stays as it was.
             m_staticControl[CFG15] |= 0x80;
		}

		#region port accessors

		/// <summary>
		/// Every accessor in this region reads or writes the signal on one port of the component
		/// definition. Each output has a registered (Reg) port and a combinational (Comb) port, and
		/// OutputSignalPosition pairs them by output position.
		/// </summary>
		public CySignal ce0Reg
		{
			get
			{
				return GetSignal(MyCompDef.ce0Reg);
			}
			set
			{
				SetSignal(value, MyCompDef.ce0Reg);
			}
		}

		public CySignal cl0Reg
		{
			get
			{
				return GetSignal(MyCompDef.cl0Reg);
			}
			set
			{
				SetSignal(value, MyCompDef.cl0Reg);
			}
		}

		public CySignal z0Reg
		{
			get
			{
				return GetSignal(MyCompDef.z0Reg);
			}
			set
			{
				SetSignal(value, MyCompDef.z0Reg);
			}
		}

		public CySignal ff0Reg
		{
			get
			{
				return GetSignal(MyCompDef.ff0Reg);
			}
			set
			{
				SetSignal(value, MyCompDef.ff0Reg);
			}
		}

		public CySignal ce1Reg
		{
			get
			{
				return GetSignal(MyCompDef.ce1Reg);
			}
			set
			{
				SetSignal(value, MyCompDef.ce1Reg);
			}
		}

		public CySignal cl1Reg
		{
			get
			{
				return GetSignal(MyCompDef.cl1Reg);
			}
			set
			{
				SetSignal(value, MyCompDef.cl1Reg);
			}
		}


		public CySignal z1Reg
		{
			get
			{
				return GetSignal(MyCompDef.z1Reg);
			}
			set
			{
				SetSignal(value, MyCompDef.z1Reg);
			}
		}

		public CySignal ff1Reg
		{
			get
			{
				return GetSignal(MyCompDef.ff1Reg);
			}
			set
			{
				SetSignal(value, MyCompDef.ff1Reg);
			}
		}


		public CySignal ovMsbReg
		{
			get
			{
				return GetSignal(MyCompDef.ovMsbReg);
			}
			set
			{
				SetSignal(value, MyCompDef.ovMsbReg);
			}
		}

		public CySignal coMsbReg
		{
			get
			{
				return GetSignal(MyCompDef.coMsbReg);
			}
			set
			{
				SetSignal(value, MyCompDef.coMsbReg);
			}
		}

		public CySignal cMsbReg
		{
			get
			{
				return GetSignal(MyCompDef.cMsbReg);
			}
			set
			{
				SetSignal(value, MyCompDef.cMsbReg);
			}
		}

		public CySignal soReg
		{
			get
			{
				return GetSignal(MyCompDef.soReg);
			}
			set
			{
				SetSignal(value, MyCompDef.soReg);
			}
		}

		public CySignal f0BusStatReg
		{
			get
			{
				return GetSignal(MyCompDef.f0BusStatReg);
			}
			set
			{
				SetSignal(value, MyCompDef.f0BusStatReg);
			}
		}

		public CySignal f0BlkStatReg
		{
			get
			{
				return GetSignal(MyCompDef.f0BlkStatReg);
			}
			set
			{
				SetSignal(value, MyCompDef.f0BlkStatReg);
			}
		}

		public CySignal f1BusStatReg
		{
			get
			{
				return GetSignal(MyCompDef.f1BusStatReg);
			}
			set
			{
				SetSignal(value, MyCompDef.f1BusStatReg);
			}
		}

		public CySignal f1BlkStatReg
		{
			get
			{
				return GetSignal(MyCompDef.f1BlkStatReg);
			}
			set
			{
				SetSignal(value, MyCompDef.f1BlkStatReg);
			}
		}

		/// <summary>
		/// The Comb ports mirror the Reg ports above. OutputSignalPosition gives a signal on one of
		/// them the same position as its Reg twin, but marks it as not registered.
		/// </summary>
		public CySignal ce0Comb
		{
			get
			{
				return GetSignal(MyCompDef.ce0Comb);
			}
			set
			{
				SetSignal(value, MyCompDef.ce0Comb);
			}
		}

		public CySignal cl0Comb
		{
			get
			{
				return GetSignal(MyCompDef.cl0Comb);
			}
			set
			{
				SetSignal(value, MyCompDef.cl0Comb);
			}
		}

		public CySignal z0Comb
		{
			get
			{
				return GetSignal(MyCompDef.z0Comb);
			}
			set
			{
				SetSignal(value, MyCompDef.z0Comb);
			}
		}

		public CySignal ff0Comb
		{
			get
			{
				return GetSignal(MyCompDef.ff0Comb);
			}
			set
			{
				SetSignal(value, MyCompDef.ff0Comb);
			}
		}

		public CySignal ce1Comb
		{
			get
			{
				return GetSignal(MyCompDef.ce1Comb);
			}
			set
			{
				SetSignal(value, MyCompDef.ce1Comb);
			}
		}

		public CySignal cl1Comb
		{
			get
			{
				return GetSignal(MyCompDef.cl1Comb);
			}
			set
			{
				SetSignal(value, MyCompDef.cl1Comb);
			}
		}


		public CySignal z1Comb
		{
			get
			{
				return GetSignal(MyCompDef.z1Comb);
			}
			set
			{
				SetSignal(value, MyCompDef.z1Comb);
			}
		}

		public CySignal ff1Comb
		{
			get
			{
				return GetSignal(MyCompDef.ff1Comb);
			}
			set
			{
				SetSignal(value, MyCompDef.ff1Comb);
			}
		}


		public CySignal ovMsbComb
		{
			get
			{
				return GetSignal(MyCompDef.ovMsbComb);
			}
			set
			{
				SetSignal(value, MyCompDef.ovMsbComb);
			}
		}

		public CySignal coMsbComb
		{
			get
			{
				return GetSignal(MyCompDef.coMsbComb);
			}
			set
			{
				SetSignal(value, MyCompDef.coMsbComb);
			}
		}

		public CySignal cMsbComb
		{
			get
			{
				return GetSignal(MyCompDef.cMsbComb);
			}
			set
			{
				SetSignal(value, MyCompDef.cMsbComb);
			}
		}

		public CySignal soComb
		{
			get
			{
				return GetSignal(MyCompDef.soComb);
			}
			set
			{
				SetSignal(value, MyCompDef.soComb);
			}
		}

		public CySignal f0BusStatComb
		{
			get
			{
				return GetSignal(MyCompDef.f0BusStatComb);
			}
			set
			{
				SetSignal(value, MyCompDef.f0BusStatComb);
			}
		}

		public CySignal f0BlkStatComb
		{
			get
			{
				return GetSignal(MyCompDef.f0BlkStatComb);
			}
			set
			{
				SetSignal(value, MyCompDef.f0BlkStatComb);
			}
		}

		public CySignal f1BusStatComb
		{
			get
			{
				return GetSignal(MyCompDef.f1BusStatComb);
			}
			set
			{
				SetSignal(value, MyCompDef.f1BusStatComb);
			}
		}

		public CySignal f1BlkStatComb
		{
			get
			{
				return GetSignal(MyCompDef.f1BlkStatComb);
			}
			set
			{
				SetSignal(value, MyCompDef.f1BlkStatComb);
			}
		}



		#endregion

		/// <summary>
		/// Holds the PinPoutModes flags as a whole value; UsesParallelIn and UsesParallelOut decode
		/// them bit by bit.
		/// </summary>
		public PinPoutModes PinPoutMode
		{
			get
			{
				return m_pinpoutMode;
			}

			set
			{
				m_pinpoutMode = value;
			}
		}


		#region hack functions

		/// <summary>
		/// Builds two fresh maps over this cell's ports. Only ports that have a signal, point
		/// outward and are routable according to the component definition are included. Each signal
		/// is mapped to its DatapathOutputIndex position and to whether it comes from a Reg port.
		/// </summary>
		public void OutputSignalPosition(out CyDictionary<CySignal, int> positionMap, out CyDictionary<CySignal, bool> registeredMap)
		{
			positionMap = new CyDictionary<CySignal,int>();
			registeredMap = new CyDictionary<CySignal,bool>();

			foreach (CyPort port in this)
			{
				if (port.Signal != null && port.PortDef.Direction == CyDirection.OUT &&
					MyCompDef.IsRoutable(port.PortDef))
				{
					// Every included signal starts out as registered. The branch below sets it to
					// false only when the port is the Comb member of its pair, so a signal on
					// ce0Comb ends at position 0 and false.
					registeredMap.Add(port.Signal, true);

					if (port.PortDef == MyCompDef.ce0Comb || port.PortDef == MyCompDef.ce0Reg)
					{
						positionMap.Add(port.Signal, 
							(int)DatapathOutputIndex.CE0);
						if (port.PortDef == MyCompDef.ce0Comb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.cl0Comb || port.PortDef == MyCompDef.cl0Reg)
					{
						positionMap.Add(port.Signal, 
							(int)DatapathOutputIndex.CL0);
						if (port.PortDef == MyCompDef.cl0Comb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.z0Comb || port.PortDef == MyCompDef.z0Reg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.Z0);
						if (port.PortDef == MyCompDef.z0Comb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.ff0Comb || port.PortDef == MyCompDef.ff0Reg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.FF0);
						if (port.PortDef == MyCompDef.ff0Comb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.ce1Comb || port.PortDef == MyCompDef.ce1Reg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.CE1);
						if (port.PortDef == MyCompDef.ce1Comb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.cl1Comb || port.PortDef == MyCompDef.cl1Reg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.CL1);
						if (port.PortDef == MyCompDef.cl1Comb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.z1Comb || port.PortDef == MyCompDef.z1Reg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.Z1);
						if (port.PortDef == MyCompDef.z1Comb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.ff1Comb || port.PortDef == MyCompDef.ff1Reg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.FF1);
						if (port.PortDef == MyCompDef.ff1Comb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.ovMsbComb || port.PortDef == MyCompDef.ovMsbReg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.OVMSB);
						if (port.PortDef == MyCompDef.ovMsbComb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.coMsbComb || port.PortDef == MyCompDef.coMsbReg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.COMSB);
						if (port.PortDef == MyCompDef.coMsbComb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.cMsbComb || port.PortDef == MyCompDef.cMsbReg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.CMSB);
						if (port.PortDef == MyCompDef.cMsbComb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.soComb || port.PortDef == MyCompDef.soReg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.SO);
						if (port.PortDef == MyCompDef.soComb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.f0BusStatComb || port.PortDef == MyCompDef.f0BusStatReg)
					{
						// The bus status outputs map to positions 14 and 15. The block status
						// outputs below map to 12 and 13, so the order of these branches does not
						// follow the index order.
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.F0BUS);
						if (port.PortDef == MyCompDef.f0BusStatComb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.f1BusStatComb || port.PortDef == MyCompDef.f1BusStatReg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.F1BUS);
						if (port.PortDef == MyCompDef.f1BusStatComb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.f0BlkStatComb || port.PortDef == MyCompDef.f0BlkStatReg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.F0BLK);
						if (port.PortDef == MyCompDef.f0BlkStatComb)
						{
							registeredMap[port.Signal] = false;
						}
					}
					else if (port.PortDef == MyCompDef.f1BlkStatComb || port.PortDef == MyCompDef.f1BlkStatReg)
					{
						positionMap.Add(port.Signal, (int)DatapathOutputIndex.F1BLK);
						if (port.PortDef == MyCompDef.f1BlkStatComb)
						{
							registeredMap[port.Signal] = false;
						}
					}
				}
			}
		}

		#endregion

        /// <summary>
        /// With routeableOnly true, only a clock that is not a global digital clock is added. With
        /// routeableOnly false, any attached clock is added, plus the design's clock bus when the
        /// clock is that bus and no external clock is used.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CyPolarity polarity;
            CySignal clock = this.GetClock(out polarity);

            // Relies on the mapped design being a CyPkDesignMapped; with the as cast, any other
            // type gives null here.
            var digCell = DB.MappedDesign as CyPkDesignMapped;
            CySignal globalClk = digCell.ClkBus;

            // An analog clock counts as non-global even if it is flagged as a global clock, so it
            // is treated as routable, matching RoutedClockUsed.
            bool clockIsGlobal = clock != null && clock.IsGlobalClock && !clock.IsAnalogClock;

            if (clock != null && (!clockIsGlobal || routeableOnly == false))
            {
                CyPkRoutingUtils.AddSignalToSet(inputs, clock);

                if (!routeableOnly && clock == globalClk && !ExtClkUsed)
                {
                    CyPkRoutingUtils.AddSignalToSet(inputs, globalClk);
                }
            }
        }

        /// <summary>
        /// Adds the clock signals by the same rules as GatherClockSignals, then adds whatever
        /// signal sits on the Reset port.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            this.GatherClockSignals(inputs, routeableOnly);

            CyPkRoutingUtils.AddSignalToSet(inputs, this.GetSignal(MyCompDef.Reset));
        }

        /// <summary>
        /// Adds the clock enable only when one is attached, whether or not it is constant.
        /// </summary>
        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            if (ClkEnable != null)
            {
                CyPkRoutingUtils.AddSignalToSet(inputs, ClkEnable);
            }
        }

        /// <summary>
        /// Collects the signals this cell needs routed in. These are the clock when RoutedClockUsed
        /// is true, the clock enable unless it is missing or constant, and the reset unless it is
        /// missing or constant.
        /// </summary>
        public CyBag<CySignal> RCInNeeded()
        {
            CyBag<CySignal> ret = new CyBag<CySignal>();

            // Done as a property of Datapath
            if (RoutedClockUsed)
            {
                CyPolarity polarity;
                CySignal clock = this.GetClock(out polarity);
                // The clock cannot be null here, because RoutedClockUsed is false when no clock is
                // attached.
                ret.Add(clock);
            }

            if (ClkEnable != null && !ClkEnable.IsConstant)
            {
                ret.Add(ClkEnable);
            }

            CyPolarity resetpolarity;
            CySignal reset = GetReset(out resetpolarity);
            if(reset != null && !reset.IsConstant)
            {
                ret.Add(reset);
            }

            return ret;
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
        /// True only when a clock is attached and it is either not a global clock or an analog
        /// clock. For example, a global digital clock gives false, while a global analog clock
        /// gives true.
        /// </summary>
        public bool RoutedClockUsed
        {
            get
            {
                CyPolarity polarity;
                CySignal clock = this.GetClock(out polarity);
                bool clockIsGlobal = clock != null && clock.IsGlobalClock && !clock.IsAnalogClock;

                return (clock != null && !clockIsGlobal); 
            }
        }

        /// <summary>
        /// Goes straight to the ClkEnable port; its polarity is kept apart in ClkEnablePolarity,
        /// and setting the signal leaves that polarity as it is.
        /// </summary>
        public CySignal ClkEnable
        {
            get
            {   
                return GetSignal(MyCompDef.ClkEnable); 
            }
            set
            {
                SetSignal(value, MyCompDef.ClkEnable);
            }
        }

        public CyPolarity ClkEnablePolarity
        {
            get
            { 
                return  m_clkEnPol;
            }
            set
            {
                m_clkEnPol = value;
            }
        }

        /// <summary>
        /// Returns the signal on the Clock port together with the polarity kept by the last
        /// SetClock call.
        /// </summary>
        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return GetSignal(MyCompDef.Clock);
        }

        #region private member vars

        private PinPoutModes m_pinpoutMode;

        private bool m_extClkUsed;

        /// <summary>
        /// The three polarities default to POSITIVE, and SetReset and SetClock return them to that
        /// value whenever the signal is cleared.
        /// </summary>
        private CyPolarity m_clkPol = CyPolarity.POSITIVE;
        private CyPolarity m_resetPol = CyPolarity.POSITIVE;
        private CyPolarity m_clkEnPol = CyPolarity.POSITIVE;

        private CyEnableType m_enableMode;

        /// <summary>
        /// Holds CONTROL_STORE_DEPTH times two bytes, which is 16, for the eight control store
        /// entries.
        /// </summary>
        public byte [] m_controlStore = new byte[CyPkDatapathCell.CONTROL_STORE_DEPTH * 2];
        /// <summary>
        /// Holds nine bytes, indexed by the CFG9 to CFG17 constants, which the FIFO and
        /// parallel-input properties decode; DeserializationFixup grows shorter arrays from older
        /// archives to this size.
        /// </summary>
        public byte[] m_staticControl = new byte[CyPkDatapathCell.STATIC_CONTROL_NUM_BYTES];
        public byte m_d0_init;
        public byte m_d1_init;
        public byte m_a0_init;
        public byte m_a1_init;

        #endregion

        // end class CyPkDatapathCell
    }
}
