/*
 * Models the FRT channel of an MFT resource as a set of editable properties and turns them into
 * generated C configuration code. The constructor registers each property descriptor with the base
 * block, adding validators for the clock divider, the external clock and the two interrupt
 * callbacks. The typed getters read the current values back by the same insensitive-name keys. The
 * code-generation overrides use those getters to emit an include, header declarations, struct
 * initializers and PDL enable defines, and each does nothing unless ShouldConfigure is true.
 * Because the getters look up descriptors registered here, the FM3-only ADC trigger properties
 * exist only on FM3 devices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;

namespace NorleNo.Device.FitterFM.DesignWideResources.MFT
{
    class CyFrtChBlock : CyChBlock
    {
        /// <summary>
        /// Block name passed to the base constructor along with the channel number.
        /// </summary>
        internal const string BLOCK_NAME = "FRT";

        /// <summary>
        /// Each getter passes one of these strings to GetProperty, and the constructor gives the
        /// same constant as insensitiveName, so each property is stored and read under one shared
        /// key; the zero and peak enable keys are also handed to ValidateInterruptCallback.
        /// </summary>
        private const string EN_FRT_CLOCK_DIV_PROP_INSEN_NAME                    = "en_mft_frt_clock_t enFrtClockDiv";
        private const string B_EN_EXT_CLOCK_PROP_INSEN_NAME                      = "boolean_t bEnExtClock";
        private const string EN_FRT_MODE_PROP_INSEN_NAME                         = "en_mft_frt_mode_t enFrtMode";
        private const string B_EN_BUFFER_PROP_INSEN_NAME                         = "boolean_t bEnBuffer";
        private const string B_TRIGGER_ADC0_PROP_INSEN_NAME                      = "boolean_t bTriggerAdc0";
        private const string B_TRIGGER_ADC1_PROP_INSEN_NAME                      = "boolean_t bTriggerAdc1";
        private const string B_TRIGGER_ADC2_PROP_INSEN_NAME                      = "boolean_t bTriggerAdc2";
        private const string B_FRT_ZERO_MATCH_IRQ_PROP_INSEN_NAME                = "boolean_t bFrtZeroMatchIrq";
        private const string B_FRT_PEAK_MATCH_IRQ_PROP_INSEN_NAME                = "boolean_t bFrtPeakMatchIrq";
        private const string PFN_FRT_ZERO_IRQ_CB_PROP_INSEN_NAME                 = "func_ptr_t  pfnFrtZeroIrqCb";
        private const string PFN_FRT_PEAK_IRQ_CB_PROP_INSEN_NAME                 = "func_ptr_t pfnFrtPeakIrqCb";
        private const string B_TOUCH_NVIC_PROP_INSEN_NAME                        = "boolean_t bTouchNvic;";

        #region enums
        /// <summary>
        /// GenerateImplCode writes a member's ToString() straight into the C initializer, so member
        /// names must match the C enumerator identifiers listed in the property description, and
        /// the numeric values mirror that C enum.
        /// </summary>
        private enum en_mft_frt_clock : uint
        {
            /**< FRT uses PCLK */
            FrtPclkDiv1 = 0x0u,
            /**< FRT uses PCLK/2 */
            FrtPclkDiv2 = 0x1u,
            /**< FRT uses PCLK/4 */
            FrtPclkDiv4 = 0x2u,
            /**< FRT uses PCLK/8 */
            FrtPclkDiv8 = 0x3u,
            /**< FRT uses PCLK/16 */
            FrtPclkDiv16 = 0x4u,
            /**< FRT uses PCLK/32 */
            FrtPclkDiv32 = 0x5u,
            /**< FRT uses PCLK/64 */
            FrtPclkDiv64 = 0x6u,
            /**< FRT uses PCLK/128 */
            FrtPclkDiv128 = 0x7u,
            /**< FRT uses PCLK/256 */
            FrtPclkDiv256 = 0x8u,
            FrtPclkDiv512 = 0x9u,    /**< FRT uses PCLK/512 */
            FrtPclkDiv1024 = 0xAu,   /**< FRT uses PCLK/1024 */
        }

        /// <summary>
        /// Also emitted by name through ToString(), so these names must match the C identifiers
        /// FrtUpCount and FrtUpDownCount.
        /// </summary>
        private enum en_mft_frt_mode : uint
        {
            FrtUpCount = 0x00,      /**< FRT up-count mode */
            FrtUpDownCount = 0x01      /**< FRT up-/down-count mode */
        }
        #endregion
        /// <summary>
        /// Properties are registered in display order, and all of them must be added before any
        /// getter is used.
        /// </summary>
        public CyFrtChBlock(byte num, ICyDcDevice device, CyMftData mft)
            : base(BLOCK_NAME, num, device, mft)
        {
            // Sets the list of allowed values for the editor once, from the constructor's device;
            // ValidateFrtClockDiv rebuilds the same list from Device when it checks a value.
            List<en_mft_frt_clock> legalClocks = GetLegalFrtClockDivs(device);
            CyPropDescriptor frtClockDiv = new CyPropDescriptor(typeof(en_mft_frt_clock),
                "enFrtClockDiv", en_mft_frt_clock.FrtPclkDiv1,
                "FRT clock divide\r\n\r\n" +
                "/* Mft Clock Setting */\r\n" +
                "typedef enum en_mft_frt_clock\r\n" +
                "{\r\n" +
                "    FrtPclkDiv1   = 0u,   // PCLK\r\n" +
                "    FrtPclkDiv2   = 1u,   // PCLK/2\r\n" +
                "    FrtPclkDiv4   = 2u,   // PCLK/4\r\n" +
                "    FrtPclkDiv8   = 3u,   // PCLK/8\r\n" +
                "    FrtPclkDiv16  = 4u,   // PCLK/16\r\n" +
                "    FrtPclkDiv32  = 5u,   // PCLK/32\r\n" +
                "    FrtPclkDiv64  = 6u,   // PCLK/64\r\n" +
                "    FrtPclkDiv128 = 7u,   // PCLK/128\r\n" +
                "    FrtPclkDiv256 = 8u,   // PCLK/256\r\n" +
                "#if (PDL_MCU_CORE == PDL_FM0P_CORE) || (PDL_MCU_CORE == PDL_FM4_CORE)      \r\n" +
                "    FrtPclkDiv512 =  9u,  // PCLK/512\r\n" +
                "    FrtPclkDiv1024 = 10u, // PCLK/1024\r\n" +
                "#endif    \r\n" +
                "} en_mft_frt_clock_t;", Category,
                typeConverter: new CyEnumDisplayNameTypeConverter<en_mft_frt_clock>(),
                allowedVals: legalClocks, insensitiveName: EN_FRT_CLOCK_DIV_PROP_INSEN_NAME);
            // Rejects a divider that is not in the device's legal list, for example FrtPclkDiv512
            // on a device that is neither FM0 nor FM4.
            AddProperty(frtClockDiv, new CyPropValidator(ValidateFrtClockDiv));
            CyPropDescriptor extClock = new CyPropDescriptor(typeof(bool), "bEnExtClock", false,
                "Enable external clock", Category, insensitiveName: B_EN_EXT_CLOCK_PROP_INSEN_NAME);
            // Validation of this flag depends on clock state held by the design-wide resource
            // manager, not on the flag alone.
            AddProperty(extClock, new CyPropValidator(ValidateExtClock));
            CyPropDescriptor mode = new CyPropDescriptor(typeof(en_mft_frt_mode), "enFrtMode", en_mft_frt_mode.FrtUpCount,
                "Configures the count mode for the 16-bit Up/Down counter.\r\n\r\n" +
                "/* FRT count mode */\r\n" +
                "typedef enum en_mft_frt_mode\r\n" +
                "{\r\n" +
                "    FrtUpCount     = 0u, // FRT up-count mode\r\n" +
                "    FrtUpDownCount = 1u  // FRT up-/down-count mode\r\n" +
                "} en_mft_frt_mode_t;", Category, typeConverter: new CyEnumDisplayNameTypeConverter<en_mft_frt_mode>(), allowedVals: Enum.GetValues(typeof(en_mft_frt_mode)), insensitiveName: EN_FRT_MODE_PROP_INSEN_NAME);
            // No validator is attached because the allowed values are every member of
            // en_mft_frt_mode.
            AddProperty(mode);
            CyPropDescriptor enBuffer = new CyPropDescriptor(typeof(bool), "bEnBuffer", false,
                "Enables/Disables the buffer register function of the TCCP register.", Category, insensitiveName: B_EN_BUFFER_PROP_INSEN_NAME);
            AddProperty(enBuffer);

            // FM3 only
            if (CyDcUtils.IsFM3(device))
            {
                CyPropDescriptor trigAdc0 = new CyPropDescriptor(typeof(bool), "bTriggerAdc0", false,
                    "TRUE: Output AD conversion start signal to ADC uint 0 upon FRT zero match event.\r\n" +
                    "FALSE: Don't output AD conversion start signal to ADC uint 0 upon FRT zero match event.",
                    Category, insensitiveName: B_TRIGGER_ADC0_PROP_INSEN_NAME);
                AddProperty(trigAdc0);

                CyPropDescriptor trigAdc1 = new CyPropDescriptor(typeof(bool), "bTriggerAdc1", false,
                    "TRUE: Output AD conversion start signal to ADC uint 1 upon FRT zero match event.\r\n" +
                    "FALSE: Don't output AD conversion start signal to ADC uint 1 upon FRT zero match event.",
                    Category, insensitiveName: B_TRIGGER_ADC1_PROP_INSEN_NAME);
                AddProperty(trigAdc1);

                CyPropDescriptor trigAdc2 = new CyPropDescriptor(typeof(bool), "bTriggerAdc2", false,
                    "TRUE: Output AD conversion start signal to ADC uint 2 upon FRT zero match event.\r\n" +
                    "Don't output AD conversion start signal to ADC uint 2 upon FRT zero match event.",
                    Category,
                    insensitiveName: B_TRIGGER_ADC2_PROP_INSEN_NAME);

                AddProperty(trigAdc2);
            }
            
            //IRQ
            CyPropDescriptor irqZeroCountEn = new CyPropDescriptor(typeof(bool), "pstcIrqEn->bFrtZeroMatchIrq", false,
                "Enables the zero match interrupt.", Category, insensitiveName: B_FRT_ZERO_MATCH_IRQ_PROP_INSEN_NAME);
            AddProperty(irqZeroCountEn);

            // The default is an empty string; GenerateHeaderCode skips the callback declaration
            // when the name is null or empty.
            CyPropDescriptor irqZeroCountCb = new CyPropDescriptor(typeof(string), "pstcIrqCb->pfnFrtZeroIrqCb", string.Empty,
                "Callback function for the zero match interrupt.", Category,
                null, null, null, false, null, default(CySerializationMode),
                PFN_FRT_ZERO_IRQ_CB_PROP_INSEN_NAME);
            // Checks this callback against the zero-match enable property through the shared base
            // helper.
            AddProperty(irqZeroCountCb, new CyPropValidator(ValidateZeroCountInterruptCallback));

            CyPropDescriptor irqPeakCountEn = new CyPropDescriptor(typeof(bool), "pstcIrqEn->bFrtPeakMatchIrq", false,
                "Enables the peak match interrupt.", Category,
                insensitiveName: B_FRT_PEAK_MATCH_IRQ_PROP_INSEN_NAME);
            AddProperty(irqPeakCountEn);

            CyPropDescriptor irqPeakCountCb = new CyPropDescriptor(typeof(string), "pstcIrqCb->pfnFrtPeakIrqCb", string.Empty,
                "Callback function for the peak match interrupt.", Category,
                null, null, null, false, null, default(CySerializationMode),
                PFN_FRT_PEAK_IRQ_CB_PROP_INSEN_NAME);
            // Same check as the zero callback, tied to the peak-match enable key.
            AddProperty(irqPeakCountCb, new CyPropValidator(ValidatePeakCountInterruptCallback));

            CyPropDescriptor enableNvic = new CyPropDescriptor(typeof(bool), "bTouchNvic", false,
                "TRUE: Enable NVIC, FALSE: don't enable NVIC.", Category, insensitiveName: B_TOUCH_NVIC_PROP_INSEN_NAME);
            AddProperty(enableNvic);
        }

        #region util

        /// <summary>
        /// Copies every enum value in declaration order and then removes only FrtPclkDiv512 on
        /// devices that are neither FM0 nor FM4. For example, on an FM0 or FM4 device the list
        /// holds all 11 members, and on an FM3 device it holds 10.
        /// </summary>
        private static List<en_mft_frt_clock> GetLegalFrtClockDivs(ICyDcDevice device)
        {
            List<en_mft_frt_clock> allVals = new List<en_mft_frt_clock>();
            foreach (en_mft_frt_clock val in Enum.GetValues(typeof(en_mft_frt_clock)))
            {
                allVals.Add(val);
            }
            // The list is fresh on each call, so removing an item never changes a shared list.
            if (!CyDcUtils.IsFM0(device) && !CyDcUtils.IsFM4(device))
            {
                allVals.Remove(en_mft_frt_clock.FrtPclkDiv512);
            }
            return allVals;
        }

        /// <summary>
        /// Uses the Device property rather than the constructor argument, so the list reflects the
        /// block's current device.
        /// </summary>
        bool ValidateFrtClockDiv(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateLegalOption(GetLegalFrtClockDivs(Device), value, out msg);
        }

        /// <summary>
        /// Expects value to be a boxed bool, because the cast throws for any other type.
        /// </summary>
        bool ValidateExtClock(PropertyDescriptor pd, object value, out string msg)
        {
            bool ext = (bool)value;
            const string SEC_CLK_ID = "464EAFF0-0B36-455A-92C3-A302779DAAC5";
            const string SYS_CLK_ID = "53D5F46C-0C11-46A8-846A-68DC93FC8703";
            // A true value checks the clock under SEC_CLK_ID, and a false value checks the clock
            // under SYS_CLK_ID.
            string clkId = ext ? SEC_CLK_ID : SYS_CLK_ID;
            // The clock model is fetched on every validation, so enabling a clock on the Clocks
            // tab is picked up the next time validation runs.
            ICyClockModel clockModel = Mft.ResModel.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clocks);

            // Fails with a message that names the disabled clock twice through the {0}
            // placeholder; when the clock is enabled, msg is empty and the result is true.
            if (!clockModel.GetClockEnabled(clkId))
            {
                msg = string.Format("{0} is disabled. {0} can be enabled from the Clocks tab of the .cydwr file."
                    , clockModel.GetClockDisplayName(clkId));
                return false;
            }

            msg = string.Empty;
            return true;
        }
        /// <summary>
        /// Hands the zero-match enable key and a label to the base helper, which makes the final
        /// decision.
        /// </summary>
        bool ValidateZeroCountInterruptCallback(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateInterruptCallback(B_FRT_ZERO_MATCH_IRQ_PROP_INSEN_NAME, "FTM zero count", value, out msg);
        }

        /// <summary>
        /// Same as the zero-count callback check, using the peak-match enable key.
        /// </summary>
        bool ValidatePeakCountInterruptCallback(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateInterruptCallback(B_FRT_PEAK_MATCH_IRQ_PROP_INSEN_NAME, "FTM peak count", value, out msg);
        }
        
        /// <summary>
        /// Each getter reads the live value on every call, and its cast assumes the stored value
        /// has the descriptor's declared type.
        /// </summary>
        en_mft_frt_clock EnFrtClockDiv
        {
            get { return (en_mft_frt_clock)GetProperty(EN_FRT_CLOCK_DIV_PROP_INSEN_NAME).GetValue(null); }
        }

        en_mft_frt_mode EnFrtMode
        {
            get { return (en_mft_frt_mode)GetProperty(EN_FRT_MODE_PROP_INSEN_NAME).GetValue(null); }
        }

        bool BEnBuffer
        {
            get { return (bool)GetProperty(B_EN_BUFFER_PROP_INSEN_NAME).GetValue(null); }
        }

        /// <summary>
        /// Internal so that other MFT code can see which clock source this channel uses.
        /// </summary>
        internal bool BEnExtClock
        {
            get { return (bool)GetProperty(B_EN_EXT_CLOCK_PROP_INSEN_NAME).GetValue(null); }
        }

        bool BTriggerAdc0
        {
            get { return (bool)GetProperty(B_TRIGGER_ADC0_PROP_INSEN_NAME).GetValue(null); }
        }

        bool BTriggerAdc1
        {
            get { return (bool)GetProperty(B_TRIGGER_ADC1_PROP_INSEN_NAME).GetValue(null); }
        }

        bool BTriggerAdc2
        {
            get { return (bool)GetProperty(B_TRIGGER_ADC2_PROP_INSEN_NAME).GetValue(null); }
        }

        bool BTouchNvic
        {
            get { return (bool)GetProperty(B_TOUCH_NVIC_PROP_INSEN_NAME).GetValue(null); }
        }

        /// <summary>
        /// Internal, and also read by EnableDefinesInPdlUserFile to decide on the interrupt define.
        /// </summary>
        internal bool BFrtZeroMatchIrq
        {
            get { return (bool)GetProperty(B_FRT_ZERO_MATCH_IRQ_PROP_INSEN_NAME).GetValue(null); }
        }

        internal bool BFrtPeakMatchIrq
        {
            get { return (bool)GetProperty(B_FRT_PEAK_MATCH_IRQ_PROP_INSEN_NAME).GetValue(null); }
        }

        string PfnFrtZeroIrqCb
        {
            get { return (string)GetProperty(PFN_FRT_ZERO_IRQ_CB_PROP_INSEN_NAME).GetValue(null); }
        }

        string PfnFrtPeakIrqCb
        {
            get { return (string)GetProperty(PFN_FRT_PEAK_IRQ_CB_PROP_INSEN_NAME).GetValue(null); }
        }

        /// <summary>
        /// True exactly when the external clock is off.
        /// </summary>
        internal bool UsingPCLK
        {
            get { return !BEnExtClock; }
        }
        #endregion

        #region implementation of properties independent api

        /// <summary>
        /// Because includes is a HashSet, several channels adding the same line leave one entry.
        /// </summary>
        internal override void GetHeaderIncludes(HashSet<string> includes)
        {
            if (!ShouldConfigure)
            {
                return;
            }

            includes.Add("#include \"mft/mft_frt.h\"");
        }

        /// <summary>
        /// Declares the config, IrqEn and IrqCb variables, which use the names that
        /// GenerateImplCode defines and links by address.
        /// </summary>
        internal override void GenerateHeaderCode(StringBuilder sb)
        {
            if (!ShouldConfigure)
            {
                return;
            }
            // IsConfigurationConstant is passed to the writer, which formats the declarations to
            // match it.
            CyCodeWriter writer = new CyCodeWriter(sb, IsConfigurationConstant);

            string config = GenerateChannelVarName("Config");
            writer.AddHeaderVarDecl("stc_mft_frt_config_t", config);
            writer.AddHeaderVarDecl("stc_frt_irq_en_t", GenerateChannelVarName("IrqEn"));
            writer.AddHeaderVarDecl("stc_frt_irq_cb_t", GenerateChannelVarName("IrqCb"));

            // A callback prototype is declared only when a name was entered, so an empty property
            // adds nothing to the header.
            string zeroCountCb = PfnFrtZeroIrqCb;
            if (!string.IsNullOrEmpty(zeroCountCb))
            {
                writer.AddHeaderIrqCallbackDecl(config + "->pfnFrtZeroIrqCb", zeroCountCb);
            }
            string peakCountCb = PfnFrtPeakIrqCb;
            if (!string.IsNullOrEmpty(peakCountCb))
            {
                writer.AddHeaderIrqCallbackDecl(config + "->pfnFrtPeakIrqCb", peakCountCb);
            }

            sb.AppendLine();
        }

        /// <summary>
        /// Emits the three struct initializers only for FM0 or FM4 devices; for any other device
        /// this method writes nothing.
        /// </summary>
        internal override void GenerateImplCode(StringBuilder sb)
        {
            if (!ShouldConfigure)
            {
                return;
            }
            CyCodeWriter writer = new CyCodeWriter(sb, IsConfigurationConstant);
            if (CyDcUtils.IsFM0(Device) || CyDcUtils.IsFM4(Device))
            {
                // Each maxLength is one more than the longest field name in its struct:
                // enFrtClockDiv has 13 characters, so this struct uses 14.
                int maxLength = 14;
                // config struct
                writer.AddStructImplStart("stc_mft_frt_config_t", GenerateChannelVarName("Config"));
                // ToString() gives the member name, for example FrtPclkDiv8, which is written as
                // the C enumerator.
                writer.AddStructImplValue("enFrtClockDiv", maxLength, EnFrtClockDiv.ToString());
                writer.AddStructImplValue("enFrtMode", maxLength, EnFrtMode.ToString());
                writer.AddStructImplValue("bEnBuffer", maxLength, GetBoolean_t(BEnBuffer));
                writer.AddStructImplValue("bEnExtClock", maxLength, GetBoolean_t(BEnExtClock));
                // FM3 only
                if (CyDcUtils.IsFM3(Device))
                {
                    writer.AddStructImplValue("bTriggerAdc0", maxLength, GetBoolean_t(BTriggerAdc0));
                    writer.AddStructImplValue("bTriggerAdc1", maxLength, GetBoolean_t(BTriggerAdc1));
                    writer.AddStructImplValue("bTriggerAdc2", maxLength, GetBoolean_t(BTriggerAdc2));
                }
                // Points the config struct at the IrqEn and IrqCb variables, so those names must
                // match the ones declared in GenerateHeaderCode and defined below.
                writer.AddStructImplValue("pstcIrqEn", maxLength, writer.GetTextForAddressOf("stc_frt_irq_en_t", GenerateChannelVarName("IrqEn")));
                writer.AddStructImplValue("pstcIrqCb", maxLength, writer.GetTextForAddressOf("stc_frt_irq_cb_t", GenerateChannelVarName("IrqCb")));
                writer.AddStructImplValue("bTouchNvic", maxLength, GetBoolean_t(BTouchNvic));
                writer.AddEndStruct();
                sb.AppendLine();

                // irq enable struct
                maxLength = 17;
                writer.AddStructImplStart("stc_frt_irq_en_t", GenerateChannelVarName("IrqEn"));
                writer.AddStructImplValue("bFrtZeroMatchIrq", maxLength, GetBoolean_t(BFrtZeroMatchIrq));
                writer.AddStructImplValue("bFrtPeakMatchIrq", maxLength, GetBoolean_t(BFrtPeakMatchIrq));
                writer.AddEndStruct();
                sb.AppendLine();

                // irq callback struct
                maxLength = 16;
                writer.AddStructImplStart("stc_frt_irq_cb_t", GenerateChannelVarName("IrqCb"));
                // The stored callback name goes through CyMftBlock.GetIrqCallbackValue before it
                // is written.
                writer.AddStructImplValue("pfnFrtZeroIrqCb", maxLength, CyMftBlock.GetIrqCallbackValue(PfnFrtZeroIrqCb));
                writer.AddStructImplValue("pfnFrtPeakIrqCb", maxLength, CyMftBlock.GetIrqCallbackValue(PfnFrtPeakIrqCb));
                writer.AddEndStruct();
                sb.AppendLine();
            }
        }
		
		/// <summary>
		/// Adds the peripheral define whenever the channel is configured, and the interrupt define
		/// only when at least one match interrupt is enabled. For example, with Mft.Number 1 and
		/// only the zero-match interrupt on, it adds PDL_PERIPHERAL_ENABLE_MFT1_FRT and
		/// PDL_INTERRUPT_ENABLE_MFT1_FRT.
		/// </summary>
		internal override void EnableDefinesInPdlUserFile(HashSet<string> defines)
		{
			if (!ShouldConfigure)
			{
				return;
			}
			
			string def = string.Format("PDL_PERIPHERAL_ENABLE_MFT{0}_FRT", Mft.Number);
			defines.Add(def);
			// With both interrupts off, the interrupt define is left out.
			if (BFrtZeroMatchIrq || BFrtPeakMatchIrq)
			{
				def = string.Format("PDL_INTERRUPT_ENABLE_MFT{0}_FRT", Mft.Number);
				defines.Add(def);
			}
		}

        #endregion

        #region non-properties independent api

        /// <summary>
        /// Returns an empty sequence, so this channel adds no schematic instances, and none of the
        /// signal arguments are used.
        /// </summary>
        internal override IEnumerable<CyInst> GenerateInsts(CySchematic topSchematic, CyInst mftInst, GarreTecName dttixSignalName, GarreTecName icSignalName, GarreTecName rtoSignalName)
        {
            return new CyInst[] { };
        }

        /// <summary>
        /// Returns an empty sequence, so this channel reserves no pins.
        /// </summary>
        internal override IEnumerable<string> GetPins()
        {
            return new string[] { };
        }
        #endregion
    }
}
