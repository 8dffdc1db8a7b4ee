/*
 * Models a capacitive-sense analog block as a mapped cell, with two versioned subclasses that add
 * clock ports. The cell reads its port signals through its component definition. PerformFixup
 * reshapes the netlist in a fixed order. First it merges each list of bus signals into one port
 * signal. Next it removes analog capability from the CMod and CshTank pins. Last it creates
 * placeholder Sense and Shield signals and inserts two-input analog muxes. Other members report
 * routing tags, dedicated-pin needs, chained IDAC cells, header register defines and a
 * power-register bitstream section.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{

    /// <summary>
    /// Cell whose ports come from a CyHOBTOCompDefCSDCell; the public constructor creates the bus
    /// vectors and flags, while the archiver constructor assigns none of them itself.
    /// </summary>
    [CySerializable(Version = 1)]
    [Guid("8EB7B296-AF16-4ed9-B503-55D62027FAB0")]
    [CyTypeMapperAttribute]
    class CyHobtoCSDCell : CyHOBTOCell, ICyPkAnalogRoutingInfo, ICyPartitionPlacementInfo, ICyPkCgSpecialCell, ICyPkChainedCell, ICyPkAnalogModeRequired, ICyDedicatedPinUser, ICyPostMappingFixup
    {
        /// <summary>
        /// Flags set from outside through the properties below; within this class only IsCapSense,
        /// SenseAsShield and ShieldAsSense are read, by RoutingCapabilities and
        /// InsertSenseShieldMuxes.
        /// </summary>
        private bool m_isCModCharge;
        private bool m_isCshTankCharge;
        private bool m_isComparator;
        // NOTE: CapSense is default over comparator support       
        private bool m_isCapSense;
        private bool m_gangedCsx;
        private bool m_senseAsShield;
        private bool m_shieldAsSense;

        protected CyHobtoCSDCell(CyArchiver ar)
            : base(ar)
        { }

        /// <summary>
        /// Comparator and CapSense start as opposites: isComparator true gives IsCapSense false, so
        /// RoutingCapabilities then yields no "CSD" tag for ordinary ports.
        /// </summary>
        public CyHobtoCSDCell(DralaLix design, CyCompDef cDef, CyName name, bool isComparator)
            : base(design, cDef, name)
        {
            // Bus vectors start empty, so FixupSourceShield has nothing to merge until other code
            // fills them.
            SenseBusContents = new CyVector<CySignal>();
            TxBusContents = new CyVector<CySignal>();
            RxBusContents = new CyVector<CySignal>();
            ShieldBusContents = new CyVector<CySignal>();

            m_isComparator = isComparator;
            m_isCapSense = !isComparator;
            m_gangedCsx = false;
            m_senseAsShield = false;
            m_shieldAsSense = false;
        }

        #region Component Def Interconnect Properties

        /// <summary>
        /// Explicit cast; throws InvalidCastException if the cell's CompDef is not a
        /// CyHOBTOCompDefCSDCell.
        /// </summary>
        public CyHOBTOCompDefCSDCell MyCompDef
        {
            get
            {
                return (CyHOBTOCompDefCSDCell)CompDef;
            }
        }

        /// <summary>
        /// Port signal getters may return null when nothing is attached; InsertSenseShieldMuxes and
        /// CoutCells check for that.
        /// </summary>
        internal CySignal AMuxA
        {
            get
            {
                return (GetSignal(MyCompDef.AMuxA));
            }
        }

        /// <summary>
        /// AMuxB is the only port signal here with a setter.
        /// </summary>
        internal CySignal AMuxB
        {
            get
            {
                return (GetSignal(MyCompDef.AMuxB));
            }
            set
            {
                this.SetSignal(value, MyCompDef.AMuxB);
            }
        }

        public CySignal Sense
        {
            get
            {
                return (GetSignal(MyCompDef.Sense));
            }
        }

        public CySignal Rx
        {
            get
            {
                return (GetSignal(MyCompDef.Rx));
            }
        }

        public CySignal Tx
        {
            get
            {
                return (GetSignal(MyCompDef.Tx));
            }
        }

        public CySignal Shield
        {
            get
            {
                return (GetSignal(MyCompDef.Shield));
            }
        }

        public CySignal SenseOut
        {
            get
            {
                return (GetSignal(MyCompDef.SenseOut));
            }
        }

        public CySignal SenseIn
        {
            get
            {
                return (GetSignal(MyCompDef.SenseIn));
            }
        }

        public bool IsCModCharge
        {
            get
            {
                return m_isCModCharge;
            }
            set
            {
                m_isCModCharge = value;
            }
        }

        public CySignal CMod
        {
            get
            {
                return (GetSignal(MyCompDef.CMod));
            }
        }

        public bool IsCshTankCharge
        {
            get
            {
                return m_isCshTankCharge;
            }
            set
            {
                m_isCshTankCharge = value;
            }
        }

        public CySignal CshTank
        {
            get
            {
                return (GetSignal(MyCompDef.CshTank));
            }
        }

        public bool IsComparator
        {
            get
            {
                return m_isComparator;
            }
        }

        public bool IsCapSense
        {
            get
            {
                return m_isCapSense;
            }
            set
            {
                m_isCapSense = value;
            }
        }

        public bool GangedCsx
        {
            get
            {
                return m_gangedCsx;
            }
            set
            {
                m_gangedCsx = value;
            }
        }

        public bool SenseAsShield
        {
            get
            {
                return m_senseAsShield;
            }
            set
            {
                m_senseAsShield = value;
            }
        }

        public bool ShieldAsSense
        {
            get
            {
                return m_shieldAsSense;
            }
            set
            {
                m_shieldAsSense = value;
            }
        }

        /// <summary>
        /// Each bus list is merged into its matching single port signal by FixupSourceShield, using
        /// the pairs from GetBusSignalsToFlatten.
        /// </summary>
        public CyVector<CySignal> SenseBusContents { get; private set; }

        public CyVector<CySignal> RxBusContents { get; private set; }

        public CyVector<CySignal> TxBusContents { get; private set; }

        public CyVector<CySignal> ShieldBusContents { get; private set; }

        #endregion

        /// <summary>
        /// Merging runs before mux insertion, so the target counts InsertMux checks already include
        /// ports moved from the bus signals.
        /// </summary>
        public virtual void PerformFixup()
        {
            FixupSourceShield();

            // Remove Analog capabilities that the user doesn't need to enter
            RemoveAnalogCapabilityFromPins(CMod);
            RemoveAnalogCapabilityFromPins(CshTank);

            InsertSenseShieldMuxes();
        }

        /// <summary>
        /// Placeholders come first so that InsertMux always receives a non-null other signal for
        /// Shield or Sense.
        /// </summary>
        private void InsertSenseShieldMuxes()
        {
            // Shield will get put into another signal later on,
            // create a unique signal to make sure a placeholder is it
            if (Shield == null)
            {
                // The name manager makes the name unique, e.g. a cell named "csd" gets
                // "csd_shield" or a variant of it if that name is taken.
                var shieldName = DB.NameMgr.GetUniqueName(base.Name + "_shield");
                this.SetSignal(base.DB.MappedDesign.SigMgr.Create(shieldName, CySignalType.GOO), MyCompDef.Shield);
            }

            if (Sense == null)
            {
                var senseName = DB.NameMgr.GetUniqueName(base.Name + "_sense");
                this.SetSignal(base.DB.MappedDesign.SigMgr.Create(senseName, CySignalType.GOO), MyCompDef.Sense);
            }
            
            
            // For each of the Sense, Rx and Tx signals with at least two targets, every other
            // target gets a mux that selects between that signal and Shield.
            if (SenseAsShield)
            {
                this.InsertMux(this.Shield, new[] { MyCompDef.Sense, MyCompDef.Rx, MyCompDef.Tx });
            }

            if (ShieldAsSense)
            {
                this.InsertMux(this.Sense, new[] { MyCompDef.Shield });
            }
        }

        /// <summary>
        /// For each listed port whose signal has two or more targets, every target that is not that
        /// port def and not an analog mux is moved onto a new signal driven by a new mux. Example:
        /// Sense signal S feeds this cell and pin P. P gets new signal "name_P", and mux
        /// "name_sensormux_P" drives it, with input 0 = S and input 1 = otherSig.
        /// </summary>
        private void InsertMux(CySignal otherSig, params CyPortDef[] portsToProcess)
        {
            foreach (var portToProcess in portsToProcess)
            {
                var signal = this.GetSignal(portToProcess);
                if (signal != null && GetActualTargetCount(signal) >= 2)
                {
                    // Targets are copied to an array so the loop is not disturbed when SetSignal
                    // moves a port off this signal.
                    foreach (var port in signal.Targets.ToArray())
                    {
                        // Need to check if its a mux      
                        
                        if (port.PortDef != portToProcess && !(port.Comp is CyPkAmuxCell))
                        {
                            // The comparison uses only the port definition, so the same port def
                            // on another cell is also left in place.
                            var intermediateName = DB.NameMgr.GetUniqueName(base.Name + "_" + port.Comp.Name);
                            var newSig = base.DB.MappedDesign.SigMgr.Create(intermediateName, CySignalType.GOO);
                            port.Comp.SetSignal(newSig, port.PortDef);

                            var muxName = DB.NameMgr.GetUniqueName(base.Name + "_sensormux_" + port.Comp.Name);
                            // Input 0 keeps the original signal and input 1 the alternative, as
                            // wired below.
                            var newAMux = new CyPkAmuxCell(base.DB.MappedDesign, muxName, 2, false, 2, true, CyPkAmuxCell.SwitchType.SINGLE, true);

                            newAMux.Vout = newSig;
                            newAMux.SetMuxin(signal, 0);
                            newAMux.SetMuxin(otherSig, 1);
                        }                  
                    }
                }
            }
        }

        /// <summary>
        /// Every port targeted by a non-null bus member is reassigned to the paired signal, and the
        /// member is then removed from the signal manager. Example: SenseBusContents = [s1, null,
        /// s2] moves all targets of s1 and s2 onto Sense and removes s1 and s2.
        /// </summary>
        private void FixupSourceShield()
        {
            IEnumerable<Tuple<IList<CySignal>, CySignal>> busData = GetBusSignalsToFlatten();
            foreach (var selectedBusData in busData)
            {
                var signalBus = selectedBusData.Item1;
                var targetSignal = selectedBusData.Item2;
                foreach (var sourceSignal in signalBus.Where(s => s != null))
                {
                    // The target list is copied first because assigning currentPort.Signal changes
                    // sourceSignal.Targets.
                    var targetPortsToProcess = new List<CyPort>(sourceSignal.Targets);
                    foreach (var currentPort in targetPortsToProcess)
                    {
                        currentPort.Signal = targetSignal;
                    }

                    this.Chip.DB.MappedDesign.SigMgr.Remove(sourceSignal);
                }
            }
        }

        /// <summary>
        /// Virtual so subclasses can change which bus/signal pairs get merged; each tuple is (bus
        /// list, destination signal).
        /// </summary>
        protected virtual IEnumerable<Tuple<IList<CySignal>, CySignal>> GetBusSignalsToFlatten() 
        {
            var aBusData = new Tuple<IList<CySignal>, CySignal>[4];
            aBusData[0] = new Tuple<IList<CySignal>, CySignal>(this.SenseBusContents, this.Sense);
            aBusData[1] = new Tuple<IList<CySignal>, CySignal>(this.RxBusContents, this.Rx);
            aBusData[2] = new Tuple<IList<CySignal>, CySignal>(this.TxBusContents, this.Tx);
            aBusData[3] = new Tuple<IList<CySignal>, CySignal>(this.ShieldBusContents, this.Shield);
            return aBusData;
        }

        /// <summary>
        /// Sense is reported as a routable analog input and Shield as an output.
        /// </summary>
        public override void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, this.Sense);
            CyPkRoutingUtils.AddSignalToSet(outputs, this.Shield);
        }

        #region ICyPartitionPlacementInfo

        /// <summary>
        /// Always true, so the cell is never excluded from partitioning.
        /// </summary>
        public bool ValidForPartitioning
        {
            get
            {
                return true;
            }
        }

        #endregion

        /// <summary>
        /// Adds C header defines only when the carrier is a fixed-function block box, and adds
        /// nothing otherwise. ID, COUNTER and PWM are optional. CONFIG, STATUS, INTR and INTR_SET
        /// are looked up without a null check, so they must exist in the register map.
        /// Dictionary.Add throws on a duplicate key, so each hierarchical name may be added only
        /// once.
        /// </summary>
        public virtual void GenerateHeader(Dictionary<string, string> cgDict)
        {
            if (this.Carrier is CyPkFixedFunctionBlockBox == false)
            {
                return;
            }

            var ffbBox = this.Carrier as CyPkFixedFunctionBlockBox;
            // The block ID both selects the register instance and is written as the CSD number,
            // e.g. block 1 gives "1u".
            int blockID = ((CyPkFixedFunctionBlockBox)ffbBox).Location.BlkId;

            string hierName = NorleNo.Common.Base.CyRTLUtils.ConvertRTLNameToHierName(base.Name);

            string regTypeName = "CSD";

            // when the device has more than one CSD block, the block number is used
            // as a suffix on the register names
            var chip = this.Carrier.Chip as CyPkChip;
            if (chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8csd").HwCount > 1 ||
                    chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8csdv2").HwCount > 1)
            {
                // Example: block 1 on a device with two CSD blocks looks up "CSD1"; with a single
                // block the name stays "CSD".
                regTypeName += blockID;
            }
            CyBlockInst regs = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(regTypeName);
            
            //ID
            cgDict.Add(hierName + "__CSD_NUMBER", String.Format("{0}u", blockID));

            string regName = "ID";
            var reg = regs.GetRegisterByName(regName);
            if (reg != null)
            {
                cgDict.Add(hierName + "__CSD_" + regName, reg.ShortDefineAddress);
            }
            
            //CONFIG
            regName = "CONFIG";
            reg = regs.GetRegisterByName(regName);
            cgDict.Add(hierName + "__CSD_" + regName, reg.ShortDefineAddress);
            
            //COUNTER
            regName = "COUNTER";
            reg = regs.GetRegisterByName(regName);
            if (reg != null)
            {
                cgDict.Add(hierName + "__CSD_" + regName, reg.ShortDefineAddress);
            }

            //STATUS 
            regName = "STATUS";
            reg = regs.GetRegisterByName(regName);
            cgDict.Add(hierName + "__CSD_" + regName, reg.ShortDefineAddress);

            //PWM
            regName = "PWM";
            reg = regs.GetRegisterByName(regName);
            if (reg != null)
            {
                cgDict.Add(hierName + "__CSD_" + regName, reg.ShortDefineAddress);
            }

            //INTR 
            regName = "INTR";
            reg = regs.GetRegisterByName(regName);
            cgDict.Add(hierName + "__CSD_" + regName, reg.ShortDefineAddress);

            //INTR_SET
            regName = "INTR_SET";
            reg = regs.GetRegisterByName(regName);
            cgDict.Add(hierName + "__CSD_" + regName, reg.ShortDefineAddress);
        }

        #region Optional Physical Bit Overrides
                
        
        /// <summary>
        /// Returns an empty CyConfigBits unless the device passes IsPSoC4ABLE. On those devices it
        /// adds one section for the PWR_BG_CONFIG register of the root register block, found by an
        /// empty full name. It writes 4 into that register's VREF_EN field, and the result is
        /// stored as one dword at offset 0.
        /// </summary>
        public override CyConfigBits GeneratePhysicalBitstream()
        {
            CyConfigBits cfgBits = new CyConfigBits();
            var chip = DB.MappedDesign.Chip.DeviceNode;
            if (CyDcUtils.IsPSoC4ABLE(chip))
            {
                var ffbBox = this.Carrier.Chip as CyPkChip;
                CyBlockRegMap registerMap = ffbBox.Params.Device.RegisterMap;
                var regs = registerMap.GetElementByFullName(string.Empty) as CyBlockInst;
                var srcBGPower = regs.GetRegisterByName("PWR_BG_CONFIG");
                var srcBGPowerFieldVREF = srcBGPower.GetFieldByName("VREF_EN");
                var section = new CyConfigBitsSection(srcBGPower.FullName,
                                                      (CyBlockElement)srcBGPower,
                                                      CyDevSection.Other,
                                                      ConfigBitsWordSize.Byte,
                                                      (int)srcBGPower.Size,
                                                      this.Carrier);

                section.InitializationType = CyConfigBitsSection.InitType.SUPERSET;
                section.Order = -1;
                cfgBits.Append(section);

                // Only VREF_EN is set; the other bits of the word stay zero.
                uint bits = 0;
                // Power on the Vref
                bits = srcBGPower.SetField(bits, srcBGPowerFieldVREF, 4u);

                section.SetWords(0, bits, ConfigBitsWordSize.DWord);
            }
            return cfgBits;
        }
        
        #endregion

        #region ICyPkChainedCell Members

        /// <summary>
        /// Yields every IDAC cell of either version found among the AMuxA targets, each paired with
        /// an empty string; yields nothing when AMuxA is null.
        /// </summary>
        IEnumerable<Tuple<string, CyComp>> ICyPkChainedCell.CoutCells
        {
            get
            {
                if (null != AMuxA)
                {
                    foreach (CyPort port in (List<CyPort>)AMuxA.Targets)
                    {
                        if (port.Comp is CyP4CsIdacCell || port.Comp is CyP4CsIdacV2Cell)
                        {
                            yield return Tuple.Create(String.Empty, port.Comp);
                        }
                    }
                }
            }
        }

        #endregion
        #region ICyPkAnalogModeRequired Members

        /// <summary>
        /// Empty sequence: this cell requires no partition-wide analog mode.
        /// </summary>
        public IEnumerable<CyPkPartitionWideMode> PlacementModes
        {
            get { yield break; }
        }

        #endregion

        /// <summary>
        /// Lazy iterator that tags ports with a capability plus the block ID. Example at block 0:
        /// CMod gives "CMOD0", CshTank gives "CSH0", and any other port gives "CSD0" only while
        /// IsCapSense is true. It yields nothing when the cell is not at a CyPkFFBLocation.
        /// </summary>
        public virtual IEnumerable<string> RoutingCapabilities(CyPortDef port)
        {
            CyPkFFBLocation loc = Location as CyPkFFBLocation;
            if (loc != null)
            {
                string cap = String.Empty;
                if (port == MyCompDef.CMod)
                {
                    cap = "CMOD";
                }
                else if (port == MyCompDef.CshTank)
                {
                    cap = "CSH";
                }
                else if (IsCapSense)
                {
                    cap = "CSD";
                }

                if (!String.IsNullOrEmpty(cap))
                {
                    yield return cap + loc.BlkId;
                }
            }
        }
        #region ICyDedicatedPinUser Members

        /// <summary>
        /// CMod and CshTank each need a dedicated pin that is both analog-open and high-impedance;
        /// all other ports need none.
        /// </summary>
        public CyDedicatedPinNeed NeedsDedicatedPin(CyPortDef port)
        {
            if (port == MyCompDef.CMod || port == MyCompDef.CshTank)
            {
                return (CyDedicatedPinNeed.ANALOG_OPEN | CyDedicatedPinNeed.HI_Z);
            }
            return CyDedicatedPinNeed.NONE;
        }

        #endregion
    }

    /// <summary>
    /// Component definition that adds two required clock inputs and two clock-type outputs to the
    /// base CSD ports.
    /// </summary>
    [Guid("60E85BB0-9998-4D55-8434-1C2BE2037F5E")]
    [CySerializable(Version = 1)]
    [CyTypeMapperAttribute]
    class CyP4CompDefCSDv1Cell : CyHOBTOCompDefCSDCell
    {
        /// <summary>
        /// Key that CyP4CSDv1Cell uses to find this definition in the design's component definition
        /// manager.
        /// </summary>
        public const string RawName = "p4csdcell";

        public readonly CyPortDef Clk1;
        public readonly CyPortDef Clk2;
        public readonly CyPortDef CapLoEn;
        public readonly CyPortDef CapHiEn;

        protected CyP4CompDefCSDv1Cell(CyArchiver ar)
            : base(ar)
        { }

        public CyP4CompDefCSDv1Cell(DralaLix d)
            : base(d, RawName)
        {
            Clk1 = AddPortDef("clk1", CyDirection.IN, null, 0, CySignalType.CLOCK);
            Clk1.ClockFlags = (PortDefClockFlags.RIGHT | PortDefClockFlags.LEFT | PortDefClockFlags.IS_REQUIRED);

            Clk2 = AddPortDef("clk2", CyDirection.IN, null, 0, CySignalType.CLOCK);
            Clk2.ClockFlags = (PortDefClockFlags.RIGHT | PortDefClockFlags.LEFT | PortDefClockFlags.IS_REQUIRED);

            CapLoEn = AddPortDef("cap_lo_en", CyDirection.OUT, null, 0, CySignalType.CLOCK);
            CapHiEn = AddPortDef("cap_hi_en", CyDirection.OUT, null, 0, CySignalType.CLOCK);
        }
    }

    [CySerializable(Version = 1)]
    [Guid("AE14831C-6221-4F5D-802E-230141FEF02E")]
    [CyTypeMapperAttribute]
    class CyP4CSDv1Cell : CyHobtoCSDCell
    {
        protected CyP4CSDv1Cell(CyArchiver ar) : base(ar)
        { }

        /// <summary>
        /// The definition is found by RawName, so a CyP4CompDefCSDv1Cell must already be registered
        /// in the design before this constructor runs.
        /// </summary>
        public CyP4CSDv1Cell(DralaLix design, CyName name, bool isComparator)
            : base(design, design.CompDefMgr.Locate(CyP4CompDefCSDv1Cell.RawName), name, isComparator)
        {

        }

        #region Component Def Interconnect Properties

        /// <summary>
        /// Hides the base MyCompDef without overriding it, so code in CyHobtoCSDCell keeps using
        /// the base cast; that still works because this definition derives from the base one.
        /// </summary>
        public CyP4CompDefCSDv1Cell MyCompDef
        {
            get
            {
                return (CyP4CompDefCSDv1Cell)CompDef;
            }
        }
       
        /// <summary>
        /// Clock signals are null when no clock is attached to the port.
        /// </summary>
        public CySignal Clk1
        {
            get
            {
                return (GetSignal(MyCompDef.Clk1));
            }
        }

        public CySignal Clk2
        {
            get
            {
                return (GetSignal(MyCompDef.Clk2));
            }
        }
        
        #endregion

    }
}
