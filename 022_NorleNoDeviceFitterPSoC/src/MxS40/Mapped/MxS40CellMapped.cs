/*
 * Defines the mapped cells for MxS40 hardware blocks: TCPWM, SmartIO, SMIF, BLE, SCB, USB, IPC,
 * CRYPTO, PROFILE, I2S, PDM, LPCOMP, SAMPLEHOLD and CSIDAC7. Every cell derives from CyMxS40Cell
 * and passes a fixed name string to the design's CompDefMgr.Locate to get its component
 * definition. Each cell also has a MyCompDef property that casts CompDef to that cell's definition
 * type, and a protected CyArchiver constructor that only forwards to the base. Once placement has
 * set Location, some cells turn the placed block into register block names, code-generation header
 * entries or extra bitstream sections. Other cells answer placement, pin and DRC queries that the
 * fitter makes through the interfaces they implement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.MxS40.DeviceDb;


using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Analog;


using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CyTypeMapper]
    [CySerializable]
    [Guid("48548D47-2D73-53DF-A4C4-2FCC4835EA1E")]
    internal class CyMxS40TcpwmV1_0Cell : CyMxS40Cell
    {
        /// <summary>
        /// Counter width and exact-width flag, set only by the design constructor and readonly
        /// after that.
        /// </summary>
        public readonly int Width;
        public readonly bool ExactWidth;
        protected CyMxS40TcpwmV1_0Cell(CyArchiver ar)
            : base(ar) { }
        public CyMxS40TcpwmV1_0Cell(DralaLix design, CyName name, int width, bool exactWidth)
            : base(design, design.CompDefMgr.Locate("TCPWM"), name)
        {
            Width = width;
            ExactWidth = exactWidth;
        }
        public CyCompDefMxS40TcpwmV1_0 MyCompDef { get { return (CyCompDefMxS40TcpwmV1_0)CompDef; } }

        /// <summary>
        /// Turns a flat counter index into an (IP instance number, counter within that instance)
        /// pair. It walks the "mxtcpwm" instances in enumeration order and subtracts each
        /// instance's CNT_NR until the index falls inside one. Example: instances 0 and 1 with
        /// CNT_NR 8 and 24; instId 10 is at least 8, so it becomes 2; at instance 1, 2 is below 24,
        /// giving (1, 2). If instId is at least the total of all counters, the loop ends without a
        /// match and (0, 0) is returned.
        /// </summary>
        public static Tuple<int, int> ConvertToHwIds(ICyDcDevice device, int instId)
        {
            int hw = 0;
            int cnt = 0;

            ICyHardwareIPBlock tcpwmIp = device.IpBlocks.GetIPBlockInfo("mxtcpwm");
            foreach (int hwId in tcpwmIp.InstanceNumbers)
            {
                // int.Parse throws if the CNT_NR parameter text is not an integer.
                int countersPerInst = int.Parse(tcpwmIp.GetParameterValue(hwId, "CNT_NR"));

                // Counters are zero-based, so an index equal to the count already belongs to the
                // next instance.
                if (instId >= countersPerInst)
                {
                    instId -= countersPerInst;
                    continue;
                }
                else
                {
                    hw = hwId;
                    cnt = instId;
                    break;
                }
            }


            return Tuple.Create(hw, cnt);
        }

        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            string compName = CyRTLUtils.ConvertRTLNameToHierName(Name);
            CyPkFFBLocation loc = (CyPkFFBLocation)Location;

            // A null Location passes the cast above and ends here with no entries added. A
            // non-null Location of another type makes that cast throw.
            if (loc == null)
                return;

            // BlkId is treated as the flat counter index across all TCPWM instances and is split
            // by ConvertToHwIds.
            Tuple<int, int> HwAndCntInstIds = ConvertToHwIds(Design.Chip.DeviceNode, loc.BlkId);

            int hwId = HwAndCntInstIds.Item1;
            int cntId = HwAndCntInstIds.Item2;


            string hwType = loc.BlkType.ToString();

            string hwIdStr = hwId.ToString(CultureInfo.InvariantCulture);
            string cntIdStr = cntId.ToString(CultureInfo.InvariantCulture);

            // Dictionary.Add throws on a duplicate key, so each component name can produce its
            // entries only once per dictionary. Example: with hwId 1, cntId 2 and block type text
            // T, the entries are __IDX "1u", __CNT_IDX "2u", __HW "T1" and __CNT_HW "T1_CNT2".
            cgDict.Add(compName + "__IDX", hwIdStr + "u");
            cgDict.Add(compName + "__CNT_IDX", cntIdStr + "u");

            cgDict.Add(compName + "__HW", hwType + hwIdStr);
            cgDict.Add(compName + "__CNT_HW", String.Format("{0}{1}_CNT{2}", hwType, hwIdStr, cntIdStr));
        }

        public override CyConfigBits GeneratePhysicalBitstream()
        {
            // Bitstream generation is delegated to the CyM0S8TCPWMHod helper, which receives this
            // cell.
            return CyM0S8TCPWMHod.GeneratePhysicalBitstream(this);
        }
    }

    [CySerializable]
    [CyTypeMapper]
    [Guid("C79F8C22-6E6F-5E31-823B-4B8EC11AC05A")]
    internal class CyMxS40SmartioV1_0Cell : CyMxS40Cell, ICyPkSmartIOCell
    {
        /// <summary>
        /// Port number given at construction; header generation and the register block name use the
        /// placed BlkId instead.
        /// </summary>
        public readonly int PortId;
        protected CyMxS40SmartioV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40SmartioV1_0Cell(DralaLix design, CyName name, int portId)
            : base(design, design.CompDefMgr.Locate("SmartIO"), name)
        {
            this.PortId = portId;
        }
        public CyCompDefMxS40SmartioV1_0 MyCompDef { get { return (CyCompDefMxS40SmartioV1_0)CompDef; } }
        /// <summary>
        /// Requires a placed CyPkFFBLocation: the cast throws on any other location type, and a
        /// null Location fails when BlkId is read.
        /// </summary>
        private int GetSmartIoIndex()
        {
            CyPkFFBLocation ffbLoc = (CyPkFFBLocation)Location;
            return ffbLoc.BlkId;
        }
        protected override string GetRegisterBlockName()
        {
            // Example: BlkId 3 gives "SMARTIO_PRT3".
            return "SMARTIO_PRT" + GetSmartIoIndex().ToString(CultureInfo.InvariantCulture);
        }
        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            string compName = CyRTLUtils.ConvertRTLNameToHierName(Name);
            CyPkFFBLocation ffbLoc = (CyPkFFBLocation)Location;

            // Both indices come from the same BlkId, so __IDX and __PORT_IDX always hold the same
            // text. Unlike the TCPWM header, no "u" suffix is added.
            string portIdx = ffbLoc.BlkId.ToString(CultureInfo.InvariantCulture);
            string hwIdx = GetSmartIoIndex().ToString(CultureInfo.InvariantCulture);

            cgDict.Add(compName + "__IDX", hwIdx);
            cgDict.Add(compName + "__HW", GetRegisterBlockName());
            cgDict.Add(compName + "__PORT_IDX", portIdx);
        }
        /// <summary>
        /// Signal names are built from the index, so GetDataIn(2) looks up "data2_i"; the index is
        /// not range-checked here.
        /// </summary>
        public CySignal GetDataIn(int i) { return GetSignal("data" + i + "_i"); }
        public CySignal GetDataOut(int i) { return GetSignal("data" + i + "_o"); }
        public CySignal GetGpioIn(int i) { return GetSignal("gpio" + i + "_i"); }
        public CySignal GetGpioOut(int i) { return GetSignal("gpio" + i + "_o"); }

        #region ICyPkSmartIOCell Members

        /// <summary>
        /// The explicit interface members forward to the inherited Location and Name, so code using
        /// ICyPkSmartIOCell reads and writes the same state as the cell itself.
        /// </summary>
        CyPkLocation ICyPkSmartIOCell.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        CyName ICyPkSmartIOCell.Name
        {
            get { return Name; }
        }

        #endregion
    }

    [CySerializable]
    [CyTypeMapper]
    [Guid("C90E443B-FDE3-5534-8ECA-49CA7DC21129")]
    internal class CyMxS40SmifV1_0Cell : CyMxS40Cell
    {
        protected CyMxS40SmifV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40SmifV1_0Cell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("SMIF"), name)
        {
        }
        public CyCompDefMxS40SmifV1_0 MyCompDef { get { return (CyCompDefMxS40SmifV1_0)CompDef; } }
        /// <summary>
        /// The name is the block type text followed by the invariant-culture BlkId, so block type T
        /// with BlkId 0 gives "T0".
        /// </summary>
        protected override string GetRegisterBlockName()
        {
            CyPkFFBLocation ffbLoc = (CyPkFFBLocation)Location;
            string regBlkName = ffbLoc.BlkType.ToString();
            string regBlkId = ffbLoc.BlkId.ToString(CultureInfo.InvariantCulture);

            return regBlkName + regBlkId;
        }
    }

    [CyTypeMapper]
    [CySerializable]
    [Guid("F4694F1D-974A-5892-A4E7-48213300D89D")]
    internal class CyMxS40BleV1_0Cell : CyMxS40Cell, ICyPkDRC
    {
        /// <summary>
        /// Set at construction; RunDRC checks the clock source only when this is true.
        /// </summary>
        public readonly bool LowPower;

        protected CyMxS40BleV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40BleV1_0Cell(DralaLix design, CyName name, bool lowPower)
            : base(design, design.CompDefMgr.Locate("BLE"), name)
        {
            LowPower = lowPower;
        }
        public CyCompDefMxS40BleV1_0 MyCompDef { get { return (CyCompDefMxS40BleV1_0)CompDef; } }

        /// <summary>
        /// Only when LowPower is set, it fetches the clock model from the design-wide resource
        /// manager and the LFCLK info by its fixed id. If that clock's SrcClkID is neither of the
        /// two accepted source ids, BLEDeepSleepRequiresPiloWco is reported.
        /// </summary>
        public void RunDRC(CyStsMsgMgr msgMgr, string appName)
        {
            if (LowPower)
            {
                CyMxS40ClockModel clockModel = (DB as CyPkDB).DWRMgr.GetResourceModel<CyMxS40ClockModel>(CyResourceType.Clock);
                CyMxS40ClockInfoLFCLK clkLFCLK = clockModel.GetClockInfo<CyMxS40ClockInfoLFCLK>("1BBDCBF8-BEDC-475F-91D6-B7000D3ACFC0");

                if (clkLFCLK.SrcClkID != "3A033BA1-EB59-48AA-A483-E956063B58F7" && clkLFCLK.SrcClkID != "5B1637F6-006C-4FD5-94A0-99A2269F6E18")
                {
                    pft.BLEDeepSleepRequiresPiloWco(msgMgr, appName);
                }
            }
        }
    }

    [CySerializable]
    [CyTypeMapper]
    [Guid("1F2EF871-CEF7-5DC3-98A3-09DF760E8770")]
    internal class CyMxS40ScbV1_0Cell : CyMxS40Cell, ICyPermutableTerminal, ICyConstrainedPlacement
    {
        /// <summary>
        /// Mode selects which capability IsValidPlacement checks; Master picks the master or slave
        /// variant for modes 0 and 1. RequiresIoPreconfigure adds the CTRL and TX_CTRL sections to
        /// the bitstream.
        /// </summary>
        public readonly bool RequiresIoPreconfigure;
        public readonly int Mode;
        public readonly bool Master;

        protected CyMxS40ScbV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40ScbV1_0Cell(DralaLix design, CyName name, bool requiresIoPreconfigure, int mode, bool master)
            : base(design, design.CompDefMgr.Locate("SCB"), name)
        {
            RequiresIoPreconfigure = requiresIoPreconfigure;
            Mode = mode;
            Master = master;
        }
        public CyCompDefMxS40ScbV1_0 MyCompDef { get { return (CyCompDefMxS40ScbV1_0)CompDef; } }

        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            // The base entries go in first; then slave-select position entries are added for the
            // SpiSelect port using the "__SS{0}_POSITION" key pattern.
            base.GenerateHeader(cgDict);

            CyHOBTOScbCell.GenerateSlaveSelectHeader(cgDict, this, MyCompDef.SpiSelect, "__SS{0}_POSITION");
        }

        /// <summary>
        /// SpiSelect terminals may be moved to any of indices 0, 1, 2 or 3; every other port may
        /// only keep the index it was given.
        /// </summary>
        public IEnumerable<int> GetValidIndices(CyPortDef portDef, int index)
        {
            if (portDef == MyCompDef.SpiSelect)
            {
                return Enumerable.Range(0, 4);
            }
            else
            {
                return new int[] { index };
            }
        }

        public override CyConfigBits GeneratePhysicalBitstream()
        {
            // The base bitstream is kept, and the two preconfigure sections are appended after it.
            CyConfigBits bits = base.GeneratePhysicalBitstream();

            if (RequiresIoPreconfigure)
            {
                // The block is looked up by the name that GetRegisterBlockName returns for this
                // cell, in the chip's register map.
                CyBlockInst regBlk = ((DralaLix)this.DB.MappedDesign).Chip.DeviceNode.RegisterMap.GetBlockByName(GetRegisterBlockName());

                
                CyRegister ctrlReg = regBlk.GetRegisterByName("CTRL");
                CyRegField ctrlMode = ctrlReg.GetFieldByName("MODE");
                // Starting from the reset value and changing only MODE keeps every other CTRL
                // field at its reset default. For example, Mode 1 writes 1 into MODE.
                uint ctrlValue = ctrlReg.GetResetValue();
                ctrlValue = ctrlReg.SetField(ctrlValue, ctrlMode, (uint)Mode);

                CyRegister txCtrlReg = regBlk.GetRegisterByName("TX_CTRL");
                CyRegField openDrain = txCtrlReg.GetFieldByName("OPEN_DRAIN");
                uint txctrlValue = txCtrlReg.GetResetValue();
                // Same approach for TX_CTRL: only OPEN_DRAIN changes, and it is set to 1.
                txctrlValue = txCtrlReg.SetField(txctrlValue, openDrain, 1);

                // Each section is named after the block plus a suffix and sized in 8-bit words
                // from the register's Size. It is marked InitRam, and the full 32-bit value is
                // written at word 0.
                CyConfigBitsSection ctrlSection = new CyConfigBitsSection(regBlk.Name + "_CTRL", ctrlReg, 0, ConfigBitsWordSize.Size8Bits, (int)ctrlReg.Size);
                ctrlSection.InitializationType = CyConfigBitsSection.InitType.InitRam;
                ctrlSection.SetWords(0, ctrlValue, ConfigBitsWordSize.Size32Bits);
                
                CyConfigBitsSection txSection = new CyConfigBitsSection(regBlk.Name + "_TX", txCtrlReg, 0, ConfigBitsWordSize.Size8Bits, (int)txCtrlReg.Size);
                txSection.InitializationType = CyConfigBitsSection.InitType.InitRam;
                txSection.SetWords(0, txctrlValue, ConfigBitsWordSize.Size32Bits);

                // The CTRL section is appended before the TX section.
                bits.Append(ctrlSection);
                bits.Append(txSection);
            }

            return bits;
        }

        /// <summary>
        /// Returns true as soon as any target of the interrupt signal is an interrupt cell with
        /// DeepsleepRequired set. Targets of other types are skipped, and a missing interrupt
        /// signal gives false.
        /// </summary>
        bool RequiresDeepSleep()
        {
            CySignal interrupt = GetSignal(MyCompDef.Interrupt);
            if (interrupt != null)
            {
                foreach (CyPort sink in interrupt.Targets)
                {
                    CyPkInterruptCell irq = sink.Comp as CyPkInterruptCell;
                    if (irq != null)
                    {
                        if (irq.DeepsleepRequired)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #region ICyConstrainedPlacement Members

        /// <summary>
        /// Checks the candidate SCB instance in a fixed order and returns the first failure.
        /// Deep-sleep support is checked first, then the capability for Mode. Each parameter must
        /// equal exactly 1, so 0 or any other value fails.
        /// </summary>
        public CyErr IsValidPlacement(int ffbIdx)
        {
            ICyDcIpBlocks scbFFBs = ((DralaLix)DB.MappedDesign).Chip.DeviceNode.IpBlocks;

            if (this.RequiresDeepSleep())
            {
                if (scbFFBs.GetIPBlockParamValue("mxscb", ffbIdx, "DEEPSLEEP") != 1)
                {
                    return new CyErr(cyp3fit.MxS40_DRC_SCBDeepSleepRequired, this.Name, ffbIdx);
                }
            }

            // Mode 0 is checked as I2C, 1 as SPI and 2 as UART, going by the reported text. Any
            // other Mode value skips the capability check and returns Ok.
            switch (this.Mode)
            {
                case 0x00:
                    // The Master and !Master checks exclude each other, so only one capability
                    // parameter is read per mode.
                    if (this.Master)
                    {
                        if (scbFFBs.GetIPBlockParamValue("mxscb", ffbIdx, "I2C_M") != 1)
                        {
                            return new CyErr(cyp3fit.MxS40_DRC_SCBModeNotPresent, this.Name, "I2C master", ffbIdx);
                        }
                    }
                    if (!this.Master)
                    {
                        if (scbFFBs.GetIPBlockParamValue("mxscb", ffbIdx, "I2C_S") != 1)
                        {
                            return new CyErr(cyp3fit.MxS40_DRC_SCBModeNotPresent, this.Name, "I2C slave", ffbIdx);
                        }
                    }
                    break;

                case 0x01:
                    if (this.Master)
                    {
                        if (scbFFBs.GetIPBlockParamValue("mxscb", ffbIdx, "SPI_M") != 1)
                        {
                            return new CyErr(cyp3fit.MxS40_DRC_SCBModeNotPresent, this.Name, "SPI master", ffbIdx);
                        }
                    }
                    if (!this.Master)
                    {
                        if (scbFFBs.GetIPBlockParamValue("mxscb", ffbIdx, "SPI_S") != 1)
                        {
                            return new CyErr(cyp3fit.MxS40_DRC_SCBModeNotPresent, this.Name, "SPI slave", ffbIdx);
                        }
                    }
                    break;

                case 0x02:
                    {
                        if (scbFFBs.GetIPBlockParamValue("mxscb", ffbIdx, "UART") != 1)
                        {
                            return new CyErr(cyp3fit.MxS40_DRC_SCBModeNotPresent, this.Name, "UART", ffbIdx);
                        }
                        break;
                    }
            }

            return CyErr.Ok;
        }

        #endregion
    }

    [CyTypeMapper]
    [CySerializable]
    [Guid("976DCFE9-E38C-50E7-B6F3-0ED8B3F867B9")]
    internal class CyMxS40UsbV1_0Cell : CyMxS40Cell
    {
        protected CyMxS40UsbV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40UsbV1_0Cell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("USB"), name)
        { }
        public CyCompDefMxS40UsbV1_0 MyCompDef { get { return (CyCompDefMxS40UsbV1_0)CompDef; } }


        /// <summary>
        /// Looks only at the signal's source port. The D+ pad needs UsbDp and the D- pad needs
        /// UsbDm; any other port gets no capability (0).
        /// </summary>
        public override CyIOCapability RequiredIOFeatures(CySignal sig)
        {
            CyIOCapability capabilities = 0;

            if (sig.Source.PortDef == MyCompDef.UsbDpPad)
            {
                capabilities |= CyIOCapability.UsbDp;
            }
            else if (sig.Source.PortDef == MyCompDef.UsbDmPad)
            {
                capabilities |= CyIOCapability.UsbDm;
            }

            return capabilities;
        }

        protected override string GetRegisterBlockName()
        {
            // Example: BlkId 0 gives "USBFS0". This also needs a placed CyPkFFBLocation.
            return "USBFS" + ((CyPkFFBLocation)Location).BlkId;
        }
    }

    [CySerializable]
    [CyTypeMapper]
    [Guid("C3E5B614-E9CF-52DF-9530-18955B5540F0")]
    internal class CyMxS40IpcV1_0Cell : CyMxS40Cell
    {
        protected CyMxS40IpcV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40IpcV1_0Cell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("IPC"), name)
        { }
        public CyCompDefMxS40IpcV1_0 MyCompDef { get { return (CyCompDefMxS40IpcV1_0)CompDef; } }
    }

    [CyTypeMapper]
    [CySerializable]
    [Guid("8A3E4399-9CB3-512F-8BAD-DF4E8B96AB6B")]
    internal class CyMxS40CryptoV1_0Cell : CyMxS40Cell
    {
        protected CyMxS40CryptoV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40CryptoV1_0Cell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("CRYPTO"), name)
        {
        }
        public CyCompDefMxS40CryptoV1_0 MyCompDef { get { return (CyCompDefMxS40CryptoV1_0)CompDef; } }
    }

    [CyTypeMapper]
    [CySerializable]
    [Guid("15D76F29-9167-5413-9796-B64CB3A3EBA3")]
    internal class CyMxS40ProfileV1_0Cell : CyMxS40Cell
    {
        protected CyMxS40ProfileV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40ProfileV1_0Cell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("PROFILE"), name)
        {
        }
        public CyCompDefMxS40ProfileV1_0 MyCompDef { get { return (CyCompDefMxS40ProfileV1_0)CompDef; } }
    }

    [CyTypeMapper]
    [CySerializable]
    [Guid("41008DEC-C1B5-5AA8-8F75-6CF4EE08986F")]
    internal class CyMxS40I2sV1_0Cell : CyMxS40Cell
    {
        protected CyMxS40I2sV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40I2sV1_0Cell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("I2S"), name)
        {
        }
        public CyCompDefMxS40I2sV1_0 MyCompDef { get { return (CyCompDefMxS40I2sV1_0)CompDef; } }
    }

    [CyTypeMapper]
    [CySerializable]
    [Guid("26333C31-CC88-5995-A376-08396D803186")]
    internal class CyMxS40PdmV1_0Cell : CyMxS40Cell
    {
        protected CyMxS40PdmV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40PdmV1_0Cell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("PDM"), name)
        {
        }
        public CyCompDefMxS40PdmV1_0 MyCompDef { get { return (CyCompDefMxS40PdmV1_0)CompDef; } }
    }

    [CyTypeMapper]
    [CySerializable]
    [Guid("2BBB472E-6256-5D48-A8B9-B155B3F6F486")]
    internal class CyMxS40LpcompV1_0Cell : CyMxS40Cell, ICyDedicatedPinUser
    {
        protected CyMxS40LpcompV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40LpcompV1_0Cell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("LPCOMP"), name)
        {
        }
        public CyCompDefMxS40LpcompV1_0 MyCompDef { get { return (CyCompDefMxS40LpcompV1_0)CompDef; } }

        protected override string GetRegisterBlockName()
        {
            CyPkFFBLocation ffbLoc = (CyPkFFBLocation)Location;

            // The name is built by the shared ConstructRegisterBlockName helper from the "LPCOMP"
            // prefix, the placed BlkId, the number 2 and the "mxlpcomp" IP name.
            return ConstructRegisterBlockName("LPCOMP", ffbLoc.BlkId, 2, "mxlpcomp");
        }

        #region ICyDedicatedPinUser Members

        /// <summary>
        /// Only the Inp and Inn inputs demand dedicated pins; every other port needs none.
        /// </summary>
        public CyDedicatedPinNeed NeedsDedicatedPin(CyPortDef port)
        {
            if (port == MyCompDef.Inp || port == MyCompDef.Inn)
                return CyDedicatedPinNeed.Required;
            else
                return CyDedicatedPinNeed.No;
        }

        #endregion
    }

    [CyTypeMapper]
    [CySerializable]
    [Guid("BD65ADF9-D03C-54F6-9E60-D12F5FF74295")]
    internal class CyMxS40SampleholdV1_0Cell : CyMxS40Cell
    {
        protected CyMxS40SampleholdV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40SampleholdV1_0Cell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("SAMPLEHOLD"), name)
        {
        }
        public CyCompDefMxS40SampleholdV1_0 MyCompDef { get { return (CyCompDefMxS40SampleholdV1_0)CompDef; } }
        /// <summary>
        /// Only ctbmSarmCount from GetCtbCount is used: above zero selects the "CTBM" prefix,
        /// otherwise "CTB". The HodId of the hierarchical location is appended, so HodId 1 with
        /// ctbmSarmCount 2 gives "CTBM1". Location must be a CyHierarchicalFFBLocation or the cast
        /// throws.
        /// </summary>
        protected override string GetRegisterBlockName()
        {
            int ctbmCount, ctbmSarmCount, ctbCount;
            CyPkAnalogUtils.GetCtbCount(((DralaLix)DB.MappedDesign).Chip.DeviceNode, out ctbmCount, out ctbmSarmCount, out ctbCount);

            CyHierarchicalFFBLocation hierLoc = (CyHierarchicalFFBLocation)Location;
            string nIdx = hierLoc.HodId.ToString(CultureInfo.InvariantCulture);

            return (ctbmSarmCount > 0 ? "CTBM" : "CTB") + nIdx;
        }
    }

    [CyTypeMapper]
    [CySerializable]
    [Guid("3D35347F-1005-59E5-A6C1-92725D7D2C43")]
    internal class CyMxS40CsidacV1_0Cell : CyMxS40Cell, ICyPkDRC
    {
        /// <summary>
        /// Set at construction; when false, RunDRC checks that the leg-3 enable input cannot turn
        /// the leg on.
        /// </summary>
        public readonly bool Leg3Needed;
        protected CyMxS40CsidacV1_0Cell(CyArchiver ar) : base(ar) { }
        public CyMxS40CsidacV1_0Cell(DralaLix design, CyName name, bool leg3Needed)
            : base(design, design.CompDefMgr.Locate("CSIDAC7"), name)
        {
            Leg3Needed = leg3Needed;
        }
        public CyCompDefMxS40CsidacV1_0 MyCompDef { get { return (CyCompDefMxS40CsidacV1_0)CompDef; } }

        protected override string GetRegisterBlockName()
        {
            // A null Location passes this cast. The is check below is then false, and the method
            // returns plain "CSD".
            CyPkFFBLocation ffbLoc = (CyPkFFBLocation)Location;

            if (ffbLoc is CyPkFFBLocation)
            {
                // Two block ids share one CSD block through integer division: BlkId 2 and 3 both
                // give "CSD1", and BlkId 0 and 1 give "CSD0".
                int nIdx = ffbLoc.BlkId / 2;
                return "CSD" + nIdx.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                return "CSD";
            }
        }

        /// <summary>
        /// Applies only when leg 3 is not needed. An unconnected or sourceless enable input passes,
        /// and so does one tied to constant false. A non-constant input, or one tied to constant
        /// true, reports IDACLeg3NotEnabled for this cell.
        /// </summary>
        public void RunDRC(CyStsMsgMgr msgMgr, string appName)
        {
            if (!Leg3Needed)
            {
                CySignal leg3En = GetSignal(MyCompDef.DsiIdacLeg3En);
                if ((leg3En != null) && (leg3En.Source != null))
                {
                    if (!leg3En.IsConstant || leg3En.ConstantValue)
                    {
                        apr.IDACLeg3NotEnabled(CyApp.Current.MessageManager, CyApp.Current.ExecutableName, Name);
                    }
                }
            }
        }
    }
}
