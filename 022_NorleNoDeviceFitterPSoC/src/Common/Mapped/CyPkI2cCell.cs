/*
 * Models the I2C fixed-function block in the mapped design. It exposes SCL/SDA inputs and outputs,
 * an interrupt and a clock, and takes part in design rule checks, clock gathering,
 * power-management registration and bitstream output. ApplyPropSet must run before
 * RequiredIOFeatures or GenerateBitstream, because both read the wakeup flag it caches. With
 * wakeup on, GenerateBitstream traces the SDA signal to an I/O cell, or the SCL signal when SDA is
 * unset. It then looks up that cell's pad and sets wakeup bits in the block's CFG register from
 * the pad's capabilities.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using System.Linq;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CyTypeMapper]
    [Guid("7CAA9CB4-FB70-457a-BBAB-FA8FDD637449")]
    [CySerializable(Version = 1U)]
    internal class CyPkI2cCell : CyPkFFBCell, ICyPkCgCell, ICyPkPmCell, ICyPkClkdItem, ICyPkDRC
    {
        /// <summary>
        /// Stays false until ApplyPropSet reads the use_wakeup property. It controls both the extra
        /// pin capabilities and the CFG wakeup bits.
        /// </summary>
        private bool m_useWakeup;
        /// <summary>
        /// Stored beside the clock signal, because the base class keeps only the signal and not its
        /// polarity.
        /// </summary>
        private CyPolarity m_clkPol = CyPolarity.POS;

        // Used to support data deserialization.
        protected CyPkI2cCell(CyArchiver ar) : base(ar)
        {
        }

        public CyPkI2cCell(DralaLix design, CyName name) : base(design, design.CompDefMgr.Locate("i2ccell"), name)
        {
        }

        public CyPkCompDefI2cCell MyCompDef
        {
            get
            {
                return (CyPkCompDefI2cCell) CompDef;
            }
        }

        public CySignal SclIn
        {
            get
            {
                return GetSignal(MyCompDef.SclIn);
            }
            set
            {
                SetSignal(value, MyCompDef.SclIn);
            }
        }

        public CySignal SdaIn
        {
            get
            {
                return GetSignal(MyCompDef.SdaIn);
            }
            set
            {
                SetSignal(value, MyCompDef.SdaIn);
            }
        }

        public CySignal SclOut
        {
            get
            {
                return GetSignal(MyCompDef.SclOut);
            }
            set
            {
                SetSignal(value, MyCompDef.SclOut);
            }
        }

        public CySignal SdaOut
        {
            get
            {
                return GetSignal(MyCompDef.SdaOut);
            }
            set
            {
                SetSignal(value, MyCompDef.SdaOut);
            }
        }

        public CySignal Interrupt
        {
            get
            {
                return GetSignal(MyCompDef.Interrupt);
            }
            set
            {
                SetSignal(value, MyCompDef.Interrupt);
            }
        }

        public void SetClock(CySignal sig)
        {
            SetClock(sig, CyPolarity.POS);
        }

        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // A cleared clock (null) always resets the polarity to POS, so IsClockInverted reports
            // false once no clock is set.
            m_clkPol = sig == null ? CyPolarity.POS : pol;
            SetSignal(sig, MyCompDef.Clock);
        }

        public CySignal GetClock()
        {
            return GetSignal(MyCompDef.Clock);
        }

        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return GetClock();
        }

        public bool IsClockInverted
        {
            get
            {
                return CyArchBasic.IsNegativePol(m_clkPol);
            }
        }

        public bool UseWakeup
        {
            get
            {                
                return m_useWakeup;
            }
        }

        public void ApplyPropSet()
        {
            // The flag is reset to false before the lookup, so a missing or non-integer property
            // clears any earlier value. Any non-zero integer, for example 2, turns wakeup on.
            CyName use_wakeup = Design.NameMgr.FindName("use_wakeup");            
            CyProp use_wakeupProp = GetProp(use_wakeup);
            m_useWakeup = false;
            if (use_wakeupProp != null && use_wakeupProp.IsType<int>())
            {
                m_useWakeup = use_wakeupProp.GetAs<int>() != 0 ? true : false;
            }
        }

        #region ICyPkDRC Members
        public override CyIOCapability RequiredIOFeatures(CySignal sig)
        {
            CyIOCapability retval = base.RequiredIOFeatures(sig);
            // Only with wakeup on: SCL pins must offer negative-edge wakeup and SDA pins
            // positive-edge wakeup. These flags are OR-ed onto whatever the base class requires.
            if (UseWakeup && (sig == SclIn || sig == SclOut))
            {
                retval |= CyIOCapability.IO_CAP_WAKEUP_NEGATIVE;
            }
            else if (UseWakeup && (sig == SdaIn || sig == SdaOut))
            {
                retval |= CyIOCapability.IO_CAP_WAKEUP_POSITIVE;
            }
            return retval;
        }
        public void RunDRC(CyStsMsgMgr msgMgr, string appName)
        {
            CyPolarity pol;
            CySignal i2cClock = GetClock(out pol);
            CySignal busClock = (DB.MappedDesign as CyPkDesignMapped).ClkBus;
            // An unconnected clock passes this check. Any connected clock other than the design's
            // bus clock is reported as an error.
            if (i2cClock != null && i2cClock != busClock)
            {
                mpr.InvalidClockOnlyBusClock(msgMgr, appName, i2cClock.Name, this.Name, this.MyCompDef.Clock.Name);
            }
        }
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CyPolarity pol;
            // The polarity and routeableOnly are ignored, so the clock is handed to AddSignalToSet
            // whatever it is.
            CySignal clock = GetClock(out pol);
            CyPkRoutingUtils.AddSignalToSet(inputs, clock);
        }
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            GatherClockSignals(inputs, routeableOnly); // no other clocks in this component
        }
        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            // no clock enables in the i2c
        }
        #endregion ICyPkDRC Members

        #region ICyPkPmCell Members

        public IEnumerable<string> RDLNames
        {
            get
            {
                // Yields a single name, "I2C", which is the same block name GenerateBitstream
                // looks up in the register map.
                yield return "I2C"; // I2C cell name
            }
        }

        public IEnumerable<string> TrimPrefixes
        {
            get { yield break; }
        }

        public int PmRegister()
        {
            return 5; 
        }

        public int PmMask()
        {
            return 0x04; // global wakeup bit
        }

        #endregion

        /// <summary>
        /// Builds one section over the I2C block's CFG register. The section is appended even when
        /// wakeup is off, in which case bits 6 and 7 stay unset.
        /// </summary>
        public override CyConfigBits GenerateBitstream()
        {
            CyConfigBits bits = new CyConfigBits();
            // Configure the CFG register for wakeup
            string i2c_name = "I2C";
            var pkSilPlugin = this.Carrier.Chip as CyPkChip;
            CyBlockRegMap blockRegMap = pkSilPlugin.Params.Device.RegisterMap;
            CyBlockInst i2cBlock = blockRegMap.GetBlockByName(i2c_name);
            CyRegister i2cCfg = i2cBlock.GetRegisterByName("CFG");

            CyConfigBitsSection section = new CyConfigBitsSection(i2cBlock.Name, i2cCfg, CyDevSection.IO, 0, 1, this.Carrier);

            if (UseWakeup)
            {
                CySignal wakeupSource = SdaIn;
                if (wakeupSource == null)
                {
                    wakeupSource = SclIn;
                }

                if (wakeupSource != null)
                {
                    // The pin is taken from the signal's source when that is an I/O cell.
                    // Otherwise the first I/O cell among the non-null targets is used. If none is
                    // found, nothing is set.
                    CyPkIOCell ioCell = wakeupSource.Source.Comp as CyPkIOCell;
                    if(ioCell == null)
                    {
                        foreach(CyPort target in wakeupSource.Targets.NonNull)
                        {
                            if (target.Comp is CyPkIOCell)
                            {
                                ioCell = target.Comp as CyPkIOCell;
                                break; //only 1 pin wakeup config support, so use the 1st one we find, maybe more if old style binary signals
                            }
                        }
                    }
                    if (ioCell != null)
                    {
                        CyPkIOBoxLocation loc = ioCell.Carrier.AsBox.Location as CyPkIOBoxLocation;
                        CyDWRMgr dwrMgr = ((CyPkDB)this.Design.DB).DWRMgr;
                        CyPkPinModel pinModel = dwrMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pins);

                        // The fitter port id of the location is converted to the real port id
                        // before the pad is looked up.
                        CyPad pad = pinModel.GetPadFromPackageOrFitter(pkSilPlugin.GetRealPortId(loc.PortId), (int)loc.IoId);

                        // Bit 6 is set only when the pad supports positive wakeup. Bit 7 is added
                        // only if, in addition, the pad's I2C fixed function has AltID 1.
                        if ((pad.IOCapabilities & CyIOCapability.IO_CAP_WAKEUP_POSITIVE) != 0)
                        {
                            section.SetBit(0, 6, true);
                            CyFixedFunction i2cFFB = pad.GetFFBFromPad(CyPkFFBLocation.FFBType.I2C.ToString());
                            if (i2cFFB != null && i2cFFB.AltID == 1)
                            {
                                section.SetBit(0, 7, true); //port pair 1
                            }
                        }
                    }
                }
            }
            bits.Append(section);
            return bits;

        } 


    }
}
