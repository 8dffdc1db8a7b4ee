/*
 * Models one GPIO port of an MxS40 chip for the fitter and turns its placed IO cells into routing
 * architecture, C init code and header defines. The shared state is m_hsiomConfig, one HSIOM
 * select per io box, which starts as GPIO and is changed by three paths: ApplySwitch as routed
 * switches are applied, SetHsiomForAnalog for amuxbus connections, and AppendInitString for boxes
 * still at GPIO when it runs. AppendInitString and GenerateHeader both read these selects, so they
 * only reflect routing and analog choices made before they are called. The architecture side
 * builds one shared "ioport" block type (pins, HSIOM permutes, optional SmartIO), instantiates it
 * per port, and then wires fixed-function signals from the device database per bonded pad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;
using pt = NorleNo.Device.FitterPSoC.MxS40.Router.CyMxS40SjArchGenerator;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    /// <summary>
    /// Implements the port-level interfaces for architecture generation (ICySjArchMember) and code
    /// generation (ICyCodeGenerator) on top of the common CyPkIOPort.
    /// </summary>
    internal class CyMxS40IOPort : CyPkIOPort, ICySjArchMember, ICyCodeGenerator
    {
        #region Registers

        /// <summary>
        /// The numeric value of each member is the index into both the register array filled by
        /// GetRegisters and the mask array built by AppendInitString. OUT through CFG_SIO are also
        /// looked up by their enum names, so those names must match the register suffixes in the
        /// register map.
        /// </summary>
        private enum Reg
        {
            OUT,         // GPIO output          CyGpio_OUT 
            INTR_MASK,   // INT_MASK             CyGpio_INTR_MASK
            INTR_CFG,    // INT_CFG_TYPE         CyGpio_INTR_CFG       *** CY_GPIO_INTR_CFG ***
            CFG,         // DRIVE_MODE, IN_EN    CyGpio_CFG
            CFG_IN,      // VTRIP_SELn_n         CyGpio_CFG_IN
            CFG_OUT,     // SLOW, DRIVE_SEL      CyGpio_CFG_OUT
            CFG_SIO,     // Unique SIO bits      CyGpio_CFG_SIO
            PORT_SEL0,   // HSIOM[3:0]           *** From GPIO_HSIOML | GPIO_PRTx_PORT_SEL0
            PORT_SEL1,   // HSIOM[7:4]           *** From GPIO_HSIOMH | GPIO_PRTx_PORT_SEL1
        }

        #endregion

        /// <summary>
        /// Name of the shared block type created once per architecture by GetOrCreatePortDef and
        /// reused by every port instance.
        /// </summary>
        private const string IO_PORT_BLOCK = "ioport";
        /// <summary>
        /// Block type and component definition name for a single pin inside the port block.
        /// </summary>
        private const string IO_PIN_BLOCK = "iocell";
        /// <summary>
        /// Pin instances inside the port block are named this base plus the pin index, and
        /// ApplySwitch parses the index back from such a name.
        /// </summary>
        private const string PIN_NAME_BASE = "pin";

        /// <summary>
        /// Prefix of the per-pin HSIOM permute on the input side; ApplySwitch recognises routed
        /// terminals by this prefix and parses the pin index from the remainder.
        /// </summary>
        internal const string HSIOM_IN_PORT_NAME = "hsiomIn";
        /// <summary>
        /// Prefix of the per-pin HSIOM permute on the output side, used the same way by
        /// ApplySwitch.
        /// </summary>
        internal const string HSIOM_OUT_PORT_NAME = "hsiomOut";
        private const string SMARTIO_IN_PORT_NAME = "smartioIn";
        private const string SMARTIO_OUT_PORT_NAME = "smartioOut";
        private const string SMARTIO_DATA_OUT_NAME = "smartioGpioOut";
        private const string SMARTIO_GPIO_OUT_NAME = "smartioDataOut";
        /// <summary>
        /// Clock, clock-enable and reset inputs created on the port block in GetOrCreatePortDef.
        /// </summary>
        internal const string PA_IN_CLOCK_EN = "in_clock_en";
        internal const string PA_IN_RESET = "in_reset";
        internal const string PA_OUT_CLOCK_EN = "out_clock_en";
        internal const string PA_OUT_RESET = "out_reset";
        internal const string PA_IN_CLOCK = "in_clock";
        internal const string PA_OUT_CLOCK = "out_clock";
        /// <summary>
        /// Per-pin prefixes of the port block's DSI input, DSI output and output-enable ports.
        /// </summary>
        private const string DSI_IN_BASE_NAME = "dsiIn";
        private const string DSI_OUT_BASE_NAME = "dsiOut";
        private const string DSI_OE_BASE_NAME = "oe";


        /// <summary>
        /// hsiom selects for each io box in this port
        /// </summary>
        private CyMxS40HsiomSel[] m_hsiomConfig;

        /// <summary>
        /// The Register Definition Language (RDL) prefix of this block. This is created 
        /// by the owning chip in the constructor.
        /// </summary>
        protected readonly string ParentRdlPrefix;

        /// <summary>
        /// The Register Definition Language (RDL) prefix of this block. Use this member
        /// instead of ParentRdlPrefix.
        /// </summary>
        protected string m_rdlPrefix;

        #region Construction

        /// <summary>
        /// IO Ports.
        /// </summary>
        public CyMxS40IOPort(CyMxS40SrssChip owner, CyPkIOPortLocation loc, string ioPortName, string parentRdlBlock)
            : base(owner, loc, ioPortName)
        {
            // Only the parent prefix is stored here; the port-specific prefix is built on first
            // use by RdlPrefix.
            ParentRdlPrefix = parentRdlBlock;

            // One select per io box; every pin starts as GPIO until code generation or routing
            // changes it.
            m_hsiomConfig = new CyMxS40HsiomSel[NumIoBoxesPerPort];
            for (int i = 0; i < m_hsiomConfig.Length; ++i)
            {
                m_hsiomConfig[i] = CyMxS40HsiomSel.GPIO;
            }
        }

        #endregion

        /// <summary>
        /// Lazily caches the parent prefix followed by "PRT" and the real port id, so port 3 gets
        /// the parent prefix plus "PRT3".
        /// </summary>
        private string RdlPrefix
        {
            get
            {
                if (m_rdlPrefix == null)
                {
                    m_rdlPrefix = ParentRdlPrefix + "PRT" + Location.RealPortId;
                }

                return m_rdlPrefix;
            }
        }

        private bool IsUsed
        {
            get
            {
                // A port counts as used when any non-null box carries a cell or has been burned
                // for any reason.
                foreach (CyPkIOBox ioBox in IoBoxes.NonNull)
                {
                    if (ioBox.IsCarryingCell || (ioBox.Burned
                                                 != CyPkIOBox.BurnReason.NotBurned))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the list of headers to be included by a source code file in order to
        /// access the functionality of this class.
        /// </summary>
        public IEnumerable<string> GetRequiredHeaderIncludes()
        {
            // For an unused port the sequence is empty, so no GPIO driver header is requested.
            if (IsUsed)
            {
                yield return "gpio/cy_gpio.h";
            }
        }

        /// <summary>
        /// Fills regs by Reg index; regs must have room for every Reg member. The casts throw if
        /// the map holds a non-register element under that name.
        /// </summary>
        private void GetRegisters(int portNum, CyRegister[] regs)
        {
            // Port registers are in order
            for (int i = (int) Reg.OUT; i <= (int) Reg.CFG_SIO; i++)
            {
                // Builds names such as the RDL prefix plus "_OUT" or "_CFG_SIO" from the enum
                // names, which is why OUT to CFG_SIO must stay contiguous and in this order.
                regs[i] = (CyRegister) Chip.DeviceNode.RegisterMap.GetElementByFullName(RdlPrefix + "_" + (Reg)i);
            }

            // The HSIOM regs are not in order, get one by one
            regs[(int) Reg.PORT_SEL0] = (CyRegister) Chip.DeviceNode.RegisterMap.GetElementByFullName("HSIOM_PORT_SEL0" + portNum);
            // The HSIOM registers are named by the real port number, so port 3 uses
            // "HSIOM_PORT_SEL03" and "HSIOM_PORT_SEL13".
            regs[(int)Reg.PORT_SEL1] = (CyRegister)Chip.DeviceNode.RegisterMap.GetElementByFullName("HSIOM_PORT_SEL1" + portNum);
        }

        /// <summary>
        /// Builds the port's register values in mask, one uint per Reg, from each carried cell.
        /// Writes a Cy_GPIO_Pin_Init block into init for each fixed analog pin, and a single
        /// Cy_GPIO_Port_Init block into postInit when the port has any configuration. As a side
        /// effect it fills in HSIOM selects for boxes still at GPIO.
        /// </summary>
        public void AppendInitString(StringBuilder init, StringBuilder postInit, string indent)
        {
            var dwrMgr = (Design.DB as CyPkDB).DWRMgr;
            var pinModel = dwrMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pins);
            var chip = (CyPkChip)Chip;
            CyPkChipParams param = chip.Params;

            int portNum = Location.RealPortId;
            bool hasUserConfiguration = false;

            // Sized by the number of Reg members, so adding a register to the enum grows both regs
            // and mask.
            var regs = new CyRegister[Enum.GetNames(typeof(Reg)).Length];
            GetRegisters(portNum, regs);

            // Grab a pad from package or fitter pad db. As long as the boxes aren't being 
            // dumb, this attribute will be the same for all the boxes.
            bool isSio = false;
            // The pad type of the first pad found decides SIO and USBIO handling for the whole
            // port.
            bool isUsbio = false;
            // The loop ends at the first non-null pad because of the break, so if pad 0 is missing
            // but pad 1 exists, pad 1's flags are used.
            for (int ioId = 0; ioId < IoBoxes.Count && !isSio; ++ioId)
            {
                CyPad p = pinModel.GetPadFromPackageOrFitter(portNum, ioId);
                if (p != null)
                {
                    isSio |= p.IsSIO;
                    isUsbio |= p.IsUSBIO;

                    break;
                }
            }

            // Default values for registers
            uint[] mask = new uint[regs.Length];

            // Boxes that carry no cell add nothing to mask but still keep their HSIOM select,
            // which is packed further down.
            foreach (CyPkIOBox ioBox in IoBoxes.NonNull)
            {
                int ioId = ioBox.Location.IoId;
                CyPad pad = pinModel.GetPadFromPackageOrFitter(portNum, ioId);

                // Common (non-SIO) fields in analog and digital modes
                var cfg_drive_mode = regs[(int)Reg.CFG].GetFieldByName("DRIVE_MODE" + ioId);
                var cfg_in_en = regs[(int)Reg.CFG].GetFieldByName("IN_EN" + ioId);

                if (ioBox.IsCarryingCell)
                {
                    hasUserConfiguration = true;
                    var cell = ((CyPkIOCell)ioBox.CarriedAsCell);

                    // Maps the cell's threshold setting to the VTRIP field value: AUTO gives 2,
                    // LVTTL gives 1, any other setting gives 0.
                    uint vt = (uint)(cell.VTrip == CyPkIOCell.VTripSetting.AUTO ? 2 :
                        cell.VTrip == CyPkIOCell.VTripSetting.LVTTL ? 1 : 0);

                    // Any interrupt mode other than NONE sets the per-pin EDGE bit in INTR_MASK.
                    uint isIntrEdge = (uint)(cell.InterruptMode == CyPkIOCell.InterruptModes.NONE ? 0 : 1);

                    // A user-fixed pin in analog high-Z mode also gets its own pin init, emitted
                    // straight into init ahead of the port init in postInit.
                    if (cell.FixedByUserBurned &&
                        cell.DriveMode == CyPkIOCell.DriveModes.HI_Z_ANALOG)
                    {
                        // Without an analog terminal but with an input or feedback signal, the
                        // HSIOM constant comes from the cell's display name minus its first three
                        // characters (the length of "CY_"); otherwise it is GPIO.
                        string pinConstant =
                            (cell.AnalogTerminal == null && (cell.Input != null || cell.FB != null))
                            ? cell.DisplayName.Substring("CY_".Length)
                            : "GPIO";

                        // With port 2, pin 5 and no digital signal this gives "P2_5_GPIO".
                        pinConstant = string.Format("P{0}_{1}_{2}", portNum, ioId, pinConstant);

                        init.AppendLine(string.Format("{0}/* Pin{1}_{2} configuration */", indent, portNum, ioId));
                        init.AppendLine(string.Format("{0}{{", indent));
                        init.AppendLine(string.Format("{0}    const cy_stc_gpio_pin_config_t pin{1}_{2}_cfg =",
                            indent, portNum, ioId));
                        init.AppendLine(string.Format("{0}    {{", indent));
                        init.AppendLine(string.Format("{0}        .outVal    = 0x{1:X2}u,",
                            indent, cell.InitValue));
                        init.AppendLine(string.Format("{0}        .driveMode = 0x{1:X2}u,",
                            indent, (uint)cell.DriveMode | (cell.DisableInput ? 0U : 1U << 3)));
                        init.AppendLine(string.Format("{0}        .hsiom     = {1},",
                            indent, pinConstant));
                        init.AppendLine(string.Format("{0}    }};", indent));
                        init.AppendLine(string.Format("{0}    (void)Cy_GPIO_Pin_Init(GPIO_PRT{1}, {2}, &pin{1}_{2}_cfg);",
                            indent, portNum, ioId));
                        init.AppendLine(string.Format("{0}}}", indent));
                        init.AppendLine();
                    }

                    // mask[0] is the OUT register; InitValue 1 on pin 5 sets bit 5, giving 0x20.
                    mask[0] |= ((uint)cell.InitValue << ioId);

                    var cfg_intr_type = regs[(int)Reg.INTR_MASK].GetFieldByName("EDGE" + ioId);
                    mask[(int)Reg.INTR_MASK] = regs[(int)Reg.INTR_MASK].SetField(mask[(int)Reg.INTR_MASK], cfg_intr_type, isIntrEdge);

                    var cfg_intr_mode = regs[(int)Reg.INTR_CFG].GetFieldByName("EDGE" + ioId + "_SEL");
                    // The raw InterruptMode enum value goes into the pin's EDGEn_SEL field.
                    mask[(int)Reg.INTR_CFG] = regs[(int)Reg.INTR_CFG].SetField(mask[(int)Reg.INTR_CFG], cfg_intr_mode, (uint)cell.InterruptMode);

                    mask[(int)Reg.CFG] = regs[(int)Reg.CFG].SetField(mask[(int)Reg.CFG], cfg_drive_mode, (uint)cell.DriveMode);
                    mask[(int)Reg.CFG] = regs[(int)Reg.CFG].SetField(mask[(int)Reg.CFG], cfg_in_en, (byte)(cell.DisableInput ? 0 : 1));

                    // USBIO pads skip the input threshold and the slew and drive-strength fields,
                    // so CFG_IN and CFG_OUT keep zero for those pins.
                    if (!isUsbio)
                    {
                        var cfg_vtrip_sel = regs[(int)Reg.CFG_IN].GetFieldByName("VTRIP_SEL" + ioId + "_0");
                        mask[(int)Reg.CFG_IN] = regs[(int)Reg.CFG_IN].SetField(mask[(int)Reg.CFG_IN], cfg_vtrip_sel, vt);

                        var cfg_slew_rate = regs[(int)Reg.CFG_OUT].GetFieldByName("SLOW" + ioId);
                        mask[(int)Reg.CFG_OUT] = regs[(int)Reg.CFG_OUT].SetField(mask[(int)Reg.CFG_OUT], cfg_slew_rate, (byte)cell.Slew);
                        var cfg_drive_sel = regs[(int)Reg.CFG_OUT].GetFieldByName("DRIVE_SEL" + ioId);
                        mask[(int)Reg.CFG_OUT] = regs[(int)Reg.CFG_OUT].SetField(mask[(int)Reg.CFG_OUT], cfg_drive_sel, (byte)cell.DriveSel);
                    }

                    // SIO fields
                    if (isSio && cell.SIOPairIdx == 0)
                    {
                        // Pin 5 gives halfIdx 2, leftIdx 4 and rightIdx 5, so field names end in
                        // "45", such as "VREG_EN45".
                        int halfIdx = ioId / 2;
                        int leftIdx = halfIdx * 2;
                        int rightIdx = halfIdx * 2 + 1;
                        var cfg_hyst_en = regs[(int)Reg.CFG_SIO].GetFieldByName("VREG_EN" + leftIdx + rightIdx);
                        var cfg_ibuf_sel = regs[(int)Reg.CFG_SIO].GetFieldByName("IBUF_SEL" + leftIdx + rightIdx);
                        var cfg_vtrip_sel = regs[(int)Reg.CFG_SIO].GetFieldByName("VTRIP_SEL" + leftIdx + rightIdx);
                        var cfg_vref_sel = regs[(int)Reg.CFG_SIO].GetFieldByName("VREF_SEL" + leftIdx + rightIdx);
                        var cfg_vout_sel = regs[(int)Reg.CFG_SIO].GetFieldByName("VOH_SEL" + leftIdx + rightIdx);

                        mask[(int)Reg.CFG_SIO] = regs[(int)Reg.CFG_SIO].SetField(mask[(int)Reg.CFG_SIO], cfg_hyst_en, (byte)(cell.SioOutputBuf == CyPkIOCell.SioOutputBuffer.REGULATED ? 1 : 0));
                        mask[(int)Reg.CFG_SIO] = regs[(int)Reg.CFG_SIO].SetField(mask[(int)Reg.CFG_SIO], cfg_ibuf_sel, (byte)(cell.SioInputBuf == CyPkIOCell.SioInputBuffer.DIFFERENTIAL ? 1 : 0));
                        mask[(int)Reg.CFG_SIO] = regs[(int)Reg.CFG_SIO].SetField(mask[(int)Reg.CFG_SIO], cfg_vtrip_sel, (byte)(cell.SioVtripSetting == CyPkIOCell.SioVtrip.MULTIPLIER_0_4_OR_1 ? 1 : 0));
                        mask[(int)Reg.CFG_SIO] = regs[(int)Reg.CFG_SIO].SetField(mask[(int)Reg.CFG_SIO], cfg_vref_sel, (byte)cell.SioRefSelSetting);
                        mask[(int)Reg.CFG_SIO] = regs[(int)Reg.CFG_SIO].SetField(mask[(int)Reg.CFG_SIO], cfg_vout_sel, (byte)cell.SioVohSel);
                    }

                    // HSIOM in port registers
                    if (m_hsiomConfig[ioId] == CyMxS40HsiomSel.GPIO)
                    {
                        bool oneInputs = false;
                        CySignal fixedFunction = cell.Input;
                        // When the input comes from a SmartIO cell, its data input for this pin is
                        // used in its place, and oneInputs records that this substitution
                        // happened.
                        if (fixedFunction != null &&
                            fixedFunction.Source.Comp is CyMxS40SmartioV1_0Cell)
                        {
                            // This is the smart input
                            fixedFunction = (fixedFunction.Source.Comp as CyMxS40SmartioV1_0Cell).GetDataIn(ioId);
                            oneInputs = true;
                        }

                        bool inputSelect;
                        if (fixedFunction != null)
                        {
                            bool forceSelect = (cell.HasRoutedAnalogControl & CyPkIOCell.AnalogControl.INPUT_FORCED) > 0;

                            // DSI is chosen on the input side when the signal is not constant one
                            // or the box has no amuxbus index, unless the input is forced by
                            // routed analog control.
                            inputSelect = (!fixedFunction.IsOne || ioBox.AmuxbusIndex < 0) && !forceSelect;
                        }
                        else
                        {
                            // With no input signal, DSI input is chosen for a clock output or for
                            // a visible hardware output, but not after a SmartIO substitution.
                            inputSelect = ((cell.OutputMode == CyPkIOCell.OutModeSetting.CLOCK)
                                           || (cell.HWOutVisible && !oneInputs));
                        }

                        // An output enable signal or a visible OE makes the pin use DSI on the
                        // output side, unless OE is routed as analog control.
                        var outputHigh = cell.GetOE(out bool unused) != null || cell.OEVisible;
                        outputHigh &= ((cell.HasRoutedAnalogControl & CyPkIOCell.AnalogControl.OE) == 0);

                        // outputHigh and inputSelect choose one of four selects: neither gives
                        // GPIO, input only gives DSI_GPIO, output only gives GPIO_DSI, both give
                        // DSI_DSI.
                        CyMxS40HsiomSel port_hsiom;
                        if (outputHigh)
                        {
                            if (!inputSelect)
                            {
                                port_hsiom = CyMxS40HsiomSel.GPIO_DSI;
                            }
                            else
                            {
                                port_hsiom = CyMxS40HsiomSel.DSI_DSI;
                            }
                        }
                        else
                        {
                            if (!inputSelect)
                            {
                                port_hsiom = CyMxS40HsiomSel.GPIO;
                            }
                            else
                            {
                                port_hsiom = CyMxS40HsiomSel.DSI_GPIO;
                            }
                        }

                        m_hsiomConfig[ioId] = port_hsiom;
                    }
                }
            }


            {
                // Having gathered all the information for the registers,
                // pack the HSIOM selects of the lower and upper 4 pins
                uint port_hsiml = 0;
                uint port_hsiomh = 0;

                // Each pin's select takes one byte: pins 0 to 3 go into SEL0 and pins 4 to 7 into
                // SEL1, so a value on pin 5 is shifted left by 8 within SEL1.
                for (int i = 0; i < m_hsiomConfig.Length; ++i)
                {
                    uint value = (uint)m_hsiomConfig[i];

                    // Any nonzero select counts as configuration, so a port whose pins are only
                    // routed through HSIOM still gets a port init.
                    hasUserConfiguration |= value != 0;

                    if (i < 4)
                    {
                        port_hsiml |= value << (8 * i);
                    }
                    else
                    {
                        port_hsiomh |= value << (8 * (i - 4));
                    }
                }

                mask[(int)Reg.PORT_SEL0] = port_hsiml;
                mask[(int)Reg.PORT_SEL1] = port_hsiomh;

                // Port overall configuration structure
                if (hasUserConfiguration)
                {
                    postInit.AppendLine(string.Format("{0}/* Port{1} configuration */", indent, portNum));
                    postInit.AppendLine(string.Format("{0}{{", indent));
                    postInit.AppendLine(string.Format("{0}    const cy_stc_gpio_prt_config_t port{1}_cfg =",
                        indent, portNum));
                    postInit.AppendLine(string.Format("{0}    {{", indent));
                    postInit.AppendLine(string.Format("{0}        .out        = 0x{1:X8}u,",
                        indent, mask[(int)Reg.OUT]));
                    postInit.AppendLine(string.Format("{0}        .intrMask   = 0x{1:X8}u,",
                        indent, mask[(int)Reg.INTR_MASK]));
                    postInit.AppendLine(string.Format("{0}        .intrCfg    = 0x{1:X8}u,",
                        indent, mask[(int)Reg.INTR_CFG]));
                    postInit.AppendLine(string.Format("{0}        .cfg        = 0x{1:X8}u,",
                        indent, mask[(int)Reg.CFG]));
                    postInit.AppendLine(string.Format("{0}        .cfgIn      = 0x{1:X8}u,",
                        indent, mask[(int)Reg.CFG_IN]));
                    postInit.AppendLine(string.Format("{0}        .cfgOut     = 0x{1:X8}u,",
                        indent, mask[(int)Reg.CFG_OUT]));
                    postInit.AppendLine(string.Format("{0}        .cfgSIO     = 0x{1:X8}u,",
                        indent, mask[(int)Reg.CFG_SIO]));
                    postInit.AppendLine(string.Format("{0}        .sel0Active = 0x{1:X8}u,",
                        indent, mask[(int)Reg.PORT_SEL0]));
                    postInit.AppendLine(string.Format("{0}        .sel1Active = 0x{1:X8}u,",
                        indent, mask[(int)Reg.PORT_SEL1]));
                    postInit.AppendLine(string.Format("{0}    }};",
                        indent));
                    postInit.AppendLine(string.Format("{0}    (void)Cy_GPIO_Port_Init(GPIO_PRT{1}, &port{1}_cfg);",
                        indent, portNum));
                    postInit.AppendLine(string.Format("{0}}}",
                        indent));
                    postInit.AppendLine();
                }
            }
        }
        
        /// <summary>
        /// Adds header defines for each box carrying an IO cell that belongs to a logical port.
        /// Names are the hierarchical logical port name plus the pin's index in that port. A
        /// width-one port also gets the same defines under the bare port name.
        /// </summary>
        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            for (int i = 0; i < IoBoxes.Count; i++)
            {
                CyPkIOBox ioBox = IoBoxes[i];
                if (ioBox.IsCarryingCell)
                {
                    CyPkIOCell io = ioBox.CarriedAsCell as CyPkIOCell;
                    if (io != null)
                    {
                        int realPortId = Location.RealPortId;
                        if (io.LogicalPort != null)
                        {
                            string logPortName = CyRTLUtils.ConvertRTLNameToHierName(io.LogicalPort.Name);
                            int pinIdx = io.LogicalPort.PinIdx(io);
                            string pinName = string.Format("{0}_{1}", logPortName, pinIdx);

                            // cgDict.Add throws on a key that already exists, so the generated
                            // names must be unique across the design.
                            GeneratePinDefines(cgDict, io, realPortId, i, pinName);
                            // For a one-pin logical port "LED" this adds both "LED_0_PORT" and
                            // "LED_PORT", along with their sibling keys.
                            if ((pinIdx == 0) && (1 == io.LogicalPort.Width))
                            {
                                GeneratePinDefines(cgDict, io, realPortId, i, logPortName);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Fills in one pin's defines: port, physical index, HSIOM select as currently stored in
        /// m_hsiomConfig, drive mode, initial state, input buffer, input sync, interrupt mode,
        /// threshold and slew. Enumerated values are turned into driver macro names through
        /// GetValue and the tables below.
        /// </summary>
        private void GeneratePinDefines(Dictionary<string, string> cgDict, CyPkIOCell io, int realPortId, int physicalIdx, string pinName)
        {
            cgDict.Add(pinName + "_PORT", string.Format("GPIO_PRT{0}", realPortId));
            cgDict.Add(pinName + "_NUM", string.Format("{0}u", physicalIdx));

            cgDict.Add(pinName + "_INIT_MUXSEL", string.Format("{0}u", (int)m_hsiomConfig[physicalIdx]));

            {
                // Digital high-Z is reported with the analog high-Z numeric value before the
                // input-enable bit is added.
                var drive = io.DriveMode == CyPkIOCell.DriveModes.HI_Z_DIGITAL ? (int)CyPkIOCell.DriveModes.HI_Z_ANALOG : (int)io.DriveMode;
                int driveMode = (int)drive;
                if (!io.DisableInput)
                    driveMode = driveMode | 0x8;
                cgDict.Add(pinName + "_DRIVEMODE", GetValue(driveMode, 0, m_gpio_drive_mode));
            }
            cgDict.Add(pinName + "_INIT_DRIVESTATE", string.Format("{0}u", io.InitValue));
            cgDict.Add(pinName + "_INBUF_ENABLED", string.Format("{0}u", io.DisableInput ? 0 : 1));
            cgDict.Add(pinName + "_INPUT_SYNC", string.Format("{0}u", (int)io.InSyncMode));
            cgDict.Add(pinName + "_INTERRUPT_MODE", GetValue((int)io.InterruptMode, 0, m_gpio_intr_mode));
            {
                // EITHER is reported as the first table entry (CMOS); other settings use their
                // enum value, and values past the table end fall back to "0u".
                var thres = io.VTrip == CyPkIOCell.VTripSetting.EITHER ? 0 : (int)io.VTrip;
                cgDict.Add(pinName + "_THRESHOLD_LEVEL", GetValue((int)thres, 0, m_gpio_vtrip));
            }
            cgDict.Add(pinName + "_SLEWRATE", GetValue((int)io.Slew, 0, m_gpio_slew_rate));
        }

        /// <summary>
        /// Returns the table entry when value is below the table length, otherwise defaultValue
        /// formatted as an unsigned literal, such as "0u". An entry that is null is returned as
        /// null.
        /// </summary>
        private static string GetValue(int value, int defaultValue, string[] macroTable)
        {
            string result = string.Format("{0}u", defaultValue);
            if (value < macroTable.Length)
                result = macroTable[value];
            return result;
        }
        
        /// <summary>
        /// Indexed by drive mode with bit 3 set when input is enabled; entries 0 to 7 are the
        /// input-off variants and 8 to 15 the input-on ones, and indices 1 and 9 hold null.
        /// </summary>
        private static readonly string[] m_gpio_drive_mode = new string[]
        {
            "CY_GPIO_DM_ANALOG",
            null,
            "CY_GPIO_DM_PULLUP_IN_OFF",
            "CY_GPIO_DM_PULLDOWN_IN_OFF",
            "CY_GPIO_DM_OD_DRIVESLOW_IN_OFF",
            "CY_GPIO_DM_OD_DRIVESHIGH_IN_OFF",
            "CY_GPIO_DM_STRONG_IN_OFF",
            "CY_GPIO_DM_PULLUP_DOWN_IN_OFF",
            "CY_GPIO_DM_HIGHZ",
            null,
            "CY_GPIO_DM_PULLUP",
            "CY_GPIO_DM_PULLDOWN",
            "CY_GPIO_DM_OD_DRIVESLOW",
            "CY_GPIO_DM_OD_DRIVESHIGH",
            "CY_GPIO_DM_STRONG",
            "CY_GPIO_DM_PULLUP_DOWN"
        };

        /// <summary>
        /// Indexed by the InterruptMode enum value; values 4 and above fall back to "0u".
        /// </summary>
        private static readonly string[] m_gpio_intr_mode = new string[]
        {
            "CY_GPIO_INTR_DISABLE",
            "CY_GPIO_INTR_RISING",
            "CY_GPIO_INTR_FALLING",
            "CY_GPIO_INTR_BOTH"
        };

        /// <summary>
        /// Indexed by the slew enum value; 0 maps to fast and 1 to slow.
        /// </summary>
        private static readonly string[] m_gpio_slew_rate = new string[]
        {
            "CY_GPIO_SLEW_FAST",
            "CY_GPIO_SLEW_SLOW"
        };

        /// <summary>
        /// Indexed by the adjusted threshold value from GeneratePinDefines.
        /// </summary>
        private static readonly string[] m_gpio_vtrip = new string[]
        {
            "CY_GPIO_VTRIP_CMOS",
            "CY_GPIO_VTRIP_TTL"
        };

        /// <summary>
        /// Set the hsiom filed for a pin for amuxbus mux connections.
        /// </summary>
        /// <param name="pin">The pin whose hsiom needs to be set</param>
        /// <param name="sel">The desired hsiom select value of the pin</param>
        internal void SetHsiomForAnalog(int pin, CyMxS40HsiomSel sel)
        {
            // Overwrites the select without the conflict checks that ApplySwitch performs;
            // AppendInitString later keeps it unless it equals GPIO.
            m_hsiomConfig[pin] = sel;
        }


        /// <summary>
        /// Generates the actual bit stream for the given I/O port.
        /// </summary>
        public override CyConfigBits GeneratePhysicalBitstream()
        {
            // Not support
            return null;
        }

        /// <summary>
        /// Gives "pin" plus the index, the name of the pin instance inside the port block.
        /// </summary>
        private static string GetPinName(int idx)
        {
            return PIN_NAME_BASE + idx;
        }

        /// <summary>
        /// DSI-side port names on the port block, for example "dsiIn2", "dsiOut2" and "oe2" for pin
        /// 2.
        /// </summary>
        internal static string GetPortInputName(int idx)
        {
            return DSI_IN_BASE_NAME + idx;
        }

        internal static string GetPortOutputName(int idx)
        {
            return DSI_OUT_BASE_NAME + idx;
        }

        internal static string GetPortOeName(int idx)
        {
            return DSI_OE_BASE_NAME + idx;
        }

        internal static string GetHsiomInName(int idx)
        {
            // This is the hsiom_in net on the port block.
            return HSIOM_IN_PORT_NAME + idx;
        }

        private static string GetHsiomOutName(int idx)
        {
            // This is the hsiom_out net on the port block
            return HSIOM_OUT_PORT_NAME + idx;
        }

        private static string GetSmartIoInName(int idx)
        {
            // This is the smartio_in net on the port block.
            return SMARTIO_IN_PORT_NAME + idx;
        }

        private static string GetSmartIoOutName(int idx)
        {
            // This is the smartio_out net on the port block.
            return SMARTIO_OUT_PORT_NAME + idx;
        }

        private static string GetSmartIoDataOutName(int idx)
        {
            // This is the smartio_data net on the port block.
            return SMARTIO_DATA_OUT_NAME + idx;
        }

        private static string GetSmartIoGpioOutName(int idx)
        {
            // This is the smartio_gpio_out net on the port block.
            return SMARTIO_GPIO_OUT_NAME + idx;
        }

        /// <summary>
        /// Name of the port block output that carries a pin's pa_out terminal.
        /// </summary>
        internal static string GetPAOutSigName(int idx)
        {
            return "pa_out" + idx;
        }

        /// <summary>
        /// Pin 2 with ACT_0 gives "fixedOut2_ACT_0"; these names are outputs of the hsiomIn
        /// permute.
        /// </summary>
        internal static string GetHsiomIn_OutSigName(int idx, CyMxS40HsiomSel sel)
        {
            // This is the HSIOM_IN to HSIOM_OUT signal send to the pin block
            return string.Format("fixedOut{0}_{1}", idx, sel);
        }

        /// <summary>
        /// These names are inputs of the hsiomOut permute and are ports on the port block.
        /// </summary>
        internal static string GetHsiomOut_InSigName(int idx, CyMxS40HsiomSel sel)
        {
            // This is the HSIOM_OUT to HSIOM_IN signal send to the pin block
            return string.Format("fixedIn{0}_{1}", idx, sel);
        }

        /// <summary>
        /// A fixed-function output drives the pin, so it connects to the pin's fixedIn input; a
        /// fixed-function input connects to the pin's fixedOut output.
        /// </summary>
        private static string GetHsiomSigName(bool isOutput, int pinIdx, CyMxS40HsiomSel sel)
        {
            return isOutput ? GetHsiomOut_InSigName(pinIdx, sel) : GetHsiomIn_OutSigName(pinIdx, sel);
        }

        /// <summary>
        /// Determine whether a  chip supports smart io.
        /// </summary>
        /// <param name="device">The device family. </param>
        internal static bool ChipSupportsSmartIo(ICyDcDevice device)
        {
            // SmartIO is present when instance 0 of the mxs40ioss IP block has a SMARTIO_MASK
            // parameter greater than zero; a missing parameter counts as no support.
            var ipBlocks = device.IpBlocks;
            var value = ipBlocks.GetIPBlockParamValue("mxs40ioss", 0, "SMARTIO.SMARTIO_MASK");
            return value.HasValue && value > 0;
        }

        /// <summary>
        /// Inserts a SmartIO instance between each pin and its HSIOM chain. It rewires each pin's
        /// fb and pin_input to new nets and adds two permutes per pin, so the router can pass a
        /// signal through SmartIO or take the direct path. It must run after the pin and HSIOM nets
        /// exist, since it looks them up by name.
        /// </summary>
        private void MakeSmartIoBlock(CySjArch arch, CySjBlockType ioPortBlk)
        {
            CySjBlockType smartBlk = arch.CreateBlockType(CyPkFFBLocation.FFBType.SmartIO.ToString());

            CyCompDef def = DB.MappedDesign.CompDefMgr.Locate("SmartIO");
            CyPkSjArchGeneratorBase.AddPortsForBlock(smartBlk, def, null);

            string smartBlkName = CyPkSjArchGeneratorBase.CreateInstanceName(smartBlk.Name, -1);
            var inst = ioPortBlk.CreateInst(smartBlkName, smartBlk);
            // The SmartIO instance is given row and column -1 rather than a grid position.
            inst.CompRow = -1;
            inst.CompCol = -1;

            // The SmartIO clock is exposed as an input port on the port block.
            string portName = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(smartBlk.Name, "clock");
            var sjPort = ioPortBlk.CreatePortAndNet(portName, CyDirection.INPUT);
            inst.CreateTerm(smartBlk.Ports["clock"], sjPort.Net);

            for (int i = 0; i < NumIoBoxesPerPort; i++)
            {
                var netGpioOut = ioPortBlk.CreateNet(GetSmartIoGpioOutName(i));
                var netDataOut = ioPortBlk.CreateNet(GetSmartIoDataOutName(i));
                var netGpioIn = ioPortBlk.CreateNet(GetSmartIoInName(i));
                var netDataIn = ioPortBlk.CreateNet(GetSmartIoOutName(i));

                var hsiomIn = ioPortBlk.Nets[GetHsiomInName(i)];
                var hsiomOut = ioPortBlk.Nets[GetHsiomOutName(i)];

                // The pin's feedback and pin input move off the HSIOM nets onto the new SmartIO
                // nets, which are then fed from either path by the permutes below.
                ioPortBlk.Insts[GetPinName(i)].Terminals["fb"].Net = netGpioIn;
                ioPortBlk.Insts[GetPinName(i)].Terminals["pin_input"].Net = netDataIn;

                inst.CreateTerm(smartBlk.Ports["data" + i + "_o"], netDataOut);
                inst.CreateTerm(smartBlk.Ports["data" + i + "_i"], hsiomOut);
                inst.CreateTerm(smartBlk.Ports["gpio" + i + "_o"], netGpioOut);
                inst.CreateTerm(smartBlk.Ports["gpio" + i + "_i"], netGpioIn);

                // Output-side mux: the pin input comes from either the SmartIO gpio output or
                // straight from the hsiomOut net.
                var smartioMuxIn = ioPortBlk.CreatePermute("smartio_mux_in" + i, 1);

                smartioMuxIn.AddInput("smartio_out", netGpioOut);
                smartioMuxIn.AddInput("direct_out", hsiomOut);
                smartioMuxIn.AddOutput("smartio_mux_in", netDataIn);

                // Input-side mux: the hsiomIn net is driven by either the SmartIO data output or
                // straight from the pin feedback.
                var smartioMuxOut = ioPortBlk.CreatePermute("smartio_mux_out" + i, 1);

                smartioMuxOut.AddInput("smartio_in", netDataOut);
                smartioMuxOut.AddInput("direct_in", netGpioIn);
                smartioMuxOut.AddOutput("smartio_mux_out", hsiomIn);
            }
        }
        /// <summary>
        /// Builds the pin block type from the component definition's ports.
        /// </summary>
        private CySjBlockType CreatePortPinDef(CySjArch arch)
        {
            CySjBlockType blkRoot = arch.CreateBlockType(IO_PIN_BLOCK);
            CyCompDef def = DB.MappedDesign.CompDefMgr.Locate(IO_PIN_BLOCK);
            CyPkSjArchGeneratorBase.AddPortsForBlock(blkRoot, def, null);

            return blkRoot;
        }
        /// <summary>
        /// Create a pin block model definition if it doesn't already exist in the SJIL.
        /// </summary>
        /// <param name="arch">The SJIL.</param>
        /// <returns>The pin block definition.</returns>
        private CySjBlockType GetOrCreatePortDef(CySjArch arch)
        {
            CySjBlockType blk;
            if (!arch.TryGetBlockType(IO_PORT_BLOCK, out blk))
            {
                var pinDef = CreatePortPinDef(arch);

                blk = arch.CreateBlockType(IO_PORT_BLOCK);
                // Clock, clock-enable and reset inputs shared by the port, created as block ports
                // with nets.
                blk.CreatePortAndNet(PA_IN_CLOCK, CyDirection.INPUT);
                blk.CreatePortAndNet(PA_IN_CLOCK_EN, CyDirection.INPUT);
                blk.CreatePortAndNet(PA_IN_RESET, CyDirection.INPUT);
                blk.CreatePortAndNet(PA_OUT_CLOCK, CyDirection.INPUT);
                blk.CreatePortAndNet(PA_OUT_CLOCK_EN, CyDirection.INPUT);
                blk.CreatePortAndNet(PA_OUT_RESET, CyDirection.INPUT);

                for (int i = 0; i < DB.MappedDesign.Chip.DeviceNode.DeviceParams.NumIoBoxesPerPort; i++) 
                {
                    //Generating pin instance
                    var inst = blk.CreateInst(GetPinName(i), pinDef);
                    var sjPort = blk.CreatePortAndNet(GetPAOutSigName(i), CyDirection.OUTPUT);
                    inst.CreateTerm(inst.Block.Ports["pa_out"], sjPort.Net);
                    // CompIdx records the physical pin index for this pin instance.
                    inst.CompIdx = i;

                    // Instantiate the HSIOM chain for this pin
                    sjPort = blk.CreatePortAndNet(GetPortOeName(i), CyDirection.INPUT);
                    inst.CreateTerm(pinDef.Ports["oe"], sjPort.Net);
                    sjPort = blk.CreatePortAndNet(GetPortInputName(i), CyDirection.INPUT);

                    // Each pin gets two one-wide permutes: hsiomIn fans the pin feedback out to
                    // possible destinations, and hsiomOut picks which source drives the pin input.
                    var hsiomIn = blk.CreatePermute(GetHsiomInName(i), 1);
                    var hsiomOut = blk.CreatePermute(GetHsiomOutName(i), 1);

                    // the HSIOM_IN_PORT permute outputs the hsiom_in net and to 32 possible routed connections
                    var fbNet = blk.CreateNet(hsiomIn.Name);
                    inst.CreateTerm(pinDef.Ports["fb"], fbNet);
                    hsiomIn.AddInput(hsiomIn.Name, fbNet);

                    // make a port pin for the fb connection on the port block
                    blk.CreatePort(GetPortOutputName(i), CyDirection.OUTPUT).Net = fbNet;

                    // the HSIOM_OUT_PORT permute takes inputs from 32 possible routed connections and outputs the hsiom_out net
                    var pinInput = blk.CreateNet(hsiomOut.Name);
                    inst.CreateTerm(pinDef.Ports["pin_input"], pinInput);
                    hsiomOut.AddOutput(hsiomOut.Name, pinInput);

                    // The port input is the raw input destined for DSI
                    var inputNet = blk.Nets[GetPortInputName(i)];
                    // The raw DSI input is one hsiomOut source, named with the DSI_GPIO select.
                    hsiomOut.AddInput(GetHsiomOut_InSigName(i, CyMxS40HsiomSel.DSI_GPIO), inputNet);

                    // Iterate over all 32 HSIOM selects adding input and outputs to the port permutes
                    for (CyMxS40HsiomSel val = CyMxS40HsiomSel.ACT_0; (int)val < 32; val++)
                    {
                        var signal = GetHsiomIn_OutSigName(i, val);
                        sjPort = blk.CreatePortAndNet(signal, CyDirection.OUTPUT);
                        hsiomIn.AddOutput(signal, sjPort.Net);

                        signal = GetHsiomOut_InSigName(i, val);
                        sjPort = blk.CreatePortAndNet(signal, CyDirection.INPUT);
                        hsiomOut.AddInput(signal, sjPort.Net);
                    }
                }

                // Fit is always happy providing smartio ports even if they're not used in the netlist.
                // Just check whether the chip has a smartio selected. 
                if (ChipSupportsSmartIo(Chip.DeviceNode))
                {
                    MakeSmartIoBlock(arch, blk);
                }

            }
            return blk;
        }


        /// <summary>
        /// Adds this port as an instance of the shared block, named by BaseName and indexed by the
        /// real port id, and returns that instance name.
        /// </summary>
        public IEnumerable<string> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent)
        {
            var ioPortBlk = GetOrCreatePortDef(arch);
            var inst = parent.CreateInst(BaseName.ToString(), ioPortBlk);
            inst.CompIdx = Location.RealPortId;

            return new string[] { inst.Name };
        }


        /// <summary>
        /// For each bonded pad on this port, attaches every fixed function the device database
        /// lists for that pad to the matching HSIOM port of this port's instance. The instance is
        /// looked up in parent by the name CyPkIOPort.GetPortName gives for the port number.
        /// </summary>
        public void GenerateConnectionsForArch(CySjArch arch, CySjBlockType parent)
        {
            var device = DB.MappedDesign.Chip.DeviceNode;
            var package = device.PinPackage;
            foreach (var pad in package.BondedPads)
            {
                if (pad.Port == this.Location.RealPortId)
                {
                    var portName = CyPkIOPort.GetPortName(pad.Port);
                    var inst = parent.Insts[portName];

                    // Each group pairs a select value with a fixed-function description string.
                    var ffGroup = device.DeviceParams.GetHsiomForPad(pad.Number);
                    foreach (var g in ffGroup)
                    {
                        // The device database's select is the value the port's HSIOM register takes.
                        var sel = (CyMxS40HsiomSel)(int)g.First;
                        var ff = CyFixedFunction.Parse(g.Second);
                        CySjNet blkNet;
                        bool isOutput;
                        string hsiomSignalName;
                        // PERI functions connect to a direct net on the chip block, and their
                        // direction comes from whether the signal name ends in "output".
                        if ("PERI" == ff.FFB)
                        {
                            blkNet = pt.GetDirectNet(arch, ff, "chip");
                            isOutput = ff.Signal.EndsWith("output");
                            hsiomSignalName = GetHsiomSigName(isOutput, pad.PortPin, sel);
                        }
                        else
                        {
                            var ffTerm = pt.GetFFBTerm(arch, ff);
                            isOutput = ffTerm.Port.Direction == CyDirection.OUTPUT;
                            hsiomSignalName = GetHsiomSigName(isOutput, pad.PortPin, sel);
                            // A fixed-function input gets its own net named from the port name and
                            // HSIOM signal, added as a source of that input's permute, so several
                            // pins can offer the same function.
                            if (!isOutput)
                            {
                                var perm = pt.GetOrCreateFfbInputPermute(ffTerm, parent);
                                blkNet = parent.CreateNet(GetPinPermuteInputName(portName, hsiomSignalName));
                                perm.AddInput(blkNet.Name, blkNet);
                            }
                            else
                            {
                                blkNet = ffTerm.Net;
                            }
                        }

                        // The port must exist on the block; GetOrCreatePortDef created fixedIn and
                        // fixedOut ports for selects from ACT_0 up to 31.
                        var port = inst.Block.Ports[hsiomSignalName];
                        inst.CreateTerm(port, blkNet);
                    }

                }
            }
        }

        /// <summary>
        /// For example port "P1" and signal "fixedOut2_ACT_0" give "P1_fixedOut2_ACT_0".
        /// </summary>
        private static string GetPinPermuteInputName(string portName, string portPortName)
        {
            return portName + "_" + portPortName;
        }

        /// <summary>
        /// Reads a routed switch for this port and records the HSIOM select it implies in
        /// m_hsiomConfig. It returns true when the switch was handled, either as a recognised HSIOM
        /// route or a plain port route. It returns false when a route from an hsiomOut terminal to
        /// an hsiomIn terminal fails all earlier cases.
        /// </summary>
        public bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw, bool from, bool routeSuccess)
        {
            bool result = false;

            int pinIdx = -1;
            string hsiom = null;
            // The last path element is the terminal name; paths shorter than two give an empty
            // string, which matches no prefix.
            string fromTerm = (sw.FromPath.Length >= 2 ? sw.FromPath[sw.FromPath.Length - 1] : string.Empty);
            string toTerm = (sw.ToPath.Length >= 2 ? sw.ToPath[sw.ToPath.Length - 1] : string.Empty);

            if (from && fromTerm.StartsWith(HSIOM_IN_PORT_NAME))
            {
                // Process HSIOM_IN from PERI routing
                pinIdx = int.Parse(fromTerm.Substring(HSIOM_IN_PORT_NAME.Length));
                // The select is the text after the first underscore, so "fixedOut3_ACT_1" yields
                // "ACT_1".
                hsiom = sw.From.Substring(sw.From.IndexOf('_') + 1);

                // A DSI_GPIO route leaving the input side is accepted without changing the select.
                if (hsiom == CyMxS40HsiomSel.DSI_GPIO.ToString())
                {
                    result = true;
                    hsiom = null;
                }
            }
            else if (!from && toTerm.StartsWith(HSIOM_OUT_PORT_NAME))
            {
                // Process HSIOM_OUT to PERI routing (set the pinIdx & hsiom bits)
                pinIdx = int.Parse(toTerm.Substring(HSIOM_OUT_PORT_NAME.Length));
                hsiom = sw.To.Substring(sw.To.IndexOf('_') + 1);
            }
            else if (!from && sw.ToPath.Length >= 2 && sw.To == "oe")
            {
                // Process HSIOM_OUT being routed to the pins OE signal
                pinIdx = int.Parse(toTerm.Substring(PIN_NAME_BASE.Length));
                hsiom = CyMxS40HsiomSel.GPIO_DSI.ToString();
            }
            else if (!toTerm.StartsWith(HSIOM_IN_PORT_NAME) || !fromTerm.StartsWith(HSIOM_OUT_PORT_NAME))
            {
                // just a port routing, dont mark the nets involved...
                result = true;
            }

            if (pinIdx >= 0 && hsiom != null)
            {
                var location = string.Format("P{0}[{1}]", Location.RealPortId, pinIdx);
                var newHsiomRouted = (CyMxS40HsiomSel)Enum.Parse(typeof(CyMxS40HsiomSel), hsiom);
                var oldHsiomRouted = m_hsiomConfig[pinIdx];

                var cell = (m_ioBoxes[pinIdx].Carrying as CyMxS40IOCell);
                // Without a carried MxS40 cell there is no forced analog control, which is 0.
                var forcedConfigIfAny = (cell != null) ? cell.HasRoutedAnalogControl : 0;

                // Routing to DSI combines with an existing DSI_GPIO into DSI_DSI; GPIO, AMUXA_DSI
                // and AMUXB_DSI are replaced without a message, and any other earlier select is
                // reported as a conflict.
                if (newHsiomRouted == CyMxS40HsiomSel.GPIO_DSI)
                {
                    // To DSI routing
                    if (forcedConfigIfAny != CyPkIOCell.AnalogControl.OE)
                    {
                        if (oldHsiomRouted == CyMxS40HsiomSel.DSI_GPIO)
                        {
                            // Case DSI->GPIO combined with GPIO->DSI => HSIOM DSI->DSI
                            newHsiomRouted = CyMxS40HsiomSel.DSI_DSI;
                        }
                        else if (oldHsiomRouted != CyMxS40HsiomSel.GPIO &&
                                 oldHsiomRouted != CyMxS40HsiomSel.AMUXA_DSI &&
                                 oldHsiomRouted != CyMxS40HsiomSel.AMUXB_DSI)
                        {
                            pft.ConflictingHSIOM(CyApp.CurrentMsgMgr,
                                location, string.Format("{0}, {1}", oldHsiomRouted, newHsiomRouted));
                        }
                    }
                    else
                    {
                        // When OE is forced by analog control the earlier select is kept.
                        newHsiomRouted = oldHsiomRouted;
                    }
                }
                else if (newHsiomRouted == CyMxS40HsiomSel.DSI_GPIO)
                {
                    // From DSI routing
                    if (forcedConfigIfAny != CyPkIOCell.AnalogControl.OUTPUT)
                    {
                        if (oldHsiomRouted == CyMxS40HsiomSel.GPIO_DSI || 
                            oldHsiomRouted == CyMxS40HsiomSel.DSI_DSI)
                        {
                            // Case DSI->GPIO combined with GPIO->DSI => HSIOM DSI->DSI
                            newHsiomRouted = CyMxS40HsiomSel.DSI_DSI;
                        }
                        else if (oldHsiomRouted != CyMxS40HsiomSel.GPIO &&
                                 oldHsiomRouted != CyMxS40HsiomSel.DSI_GPIO)
                        {
                            pft.ConflictingHSIOM(CyApp.CurrentMsgMgr, 
                                location, string.Format("{0}, {1}", oldHsiomRouted, newHsiomRouted));
                        }
                    }
                    else
                    {
                        newHsiomRouted = oldHsiomRouted;
                    }
                }
                else if ((oldHsiomRouted != CyMxS40HsiomSel.GPIO) && (oldHsiomRouted != newHsiomRouted))
                {
                    pft.ConflictingHSIOM(CyApp.CurrentMsgMgr,
                        location, string.Format("{0}, {1}", oldHsiomRouted, newHsiomRouted));
                }

                // The new select is stored even after a conflict is reported, so the last route
                // applied wins.
                m_hsiomConfig[pinIdx] = newHsiomRouted;

                result = true;
            }

            return result;
        }


        /// <summary>
        /// True only for the four amuxbus selects, with or without DSI.
        /// </summary>
        private bool IsAmuxbusSel(CyMxS40HsiomSel sel)
        {
            switch (sel)
            {
                case CyMxS40HsiomSel.AMUXA:
                case CyMxS40HsiomSel.AMUXA_DSI:
                case CyMxS40HsiomSel.AMUXB:
                case CyMxS40HsiomSel.AMUXB_DSI:
                    return true;
            }

            return false;
        }



        /// <summary>
        /// Every routed terminal is accepted without changes.
        /// </summary>
        public bool ApplyTerminal(CySignal sig, CySjRoutedTerminal term, bool routeSuccess)
        {
            return true;
        }
    }
}
