/*
 * Defines the NZCL noise-canceler block of an MFT unit: it registers the block's user-editable
 * settings and turns their values into C configuration code for the target device. The constructor
 * adds a different set of properties depending on the device family, and GenerateImplCode checks
 * the same family conditions so the emitted struct fields match the registered properties.
 * Property values are read back through GetProperty using the same key constants that were used to
 * create the descriptors. Every generation method does nothing unless ShouldConfigure is true;
 * otherwise it emits PDL enable defines, a header include, a header declaration, the struct
 * initializer and one DTTIX input pin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterFM.DesignWideResources.MFT
{
	internal class CyNzclBlock : CyMftBlock
	{
		#region Constants

		internal const string BLOCK_NAME = "NZCL";

		/// <summary>
		/// Each string is both the descriptor's last constructor argument and the key later passed
		/// to GetProperty, so a property's registration and every read of it must use the same
		/// constant.
		/// </summary>
		private const string B_EN_DIGITAL_FILTER_PROP_INSEN_NAME = "boolean_t bEnDigitalFilter";
		private const string EN_DIGITAL_FILTER_WIDTH_PROP_INSEN_NAME = "en_nzcl_filter_width_t enDigitalFilterWidth";
		private const string B_EN_ANALOG_FILTER_PROP_INSEN_NAME = "boolean_t bEnAnalogFilter";
		private const string B_HOLD_RTO_PROP_INSEN_NAME = "boolean_t bHoldRto";
		private const string B_SWITCH_TO_GPIO_PROP_INSEN_NAME = "boolean_t bSwitchToGpio";
		private const string B_DTIF_DIGITAL_FILTER_IRQ_MASK_PROP_INSEN_NAME = "boolean_t bDtifDigitalFilterIrqMask";
		private const string B_DTIF_ANALOG_FILTER_IRQ_MASK_PROP_INSEN_NAME = "boolean_t bDtifAnalogFilterIrqMask";
		private const string PFN_DTIF_DIGITAL_FILTER_IRQ_CALLBACK_PROP_INSEN_NAME = "func_ptr_t pfnDtifDigtalFilterIrqCallback";
		private const string PFN_DTIF_ANALOG_FILTER_IRQ_CALLBACK_PROP_INSEN_NAME = "func_ptr_t pfnDtifAnalogFilterIrqCallback";
		private const string B_TOUCH_NVIC_PROP_INSEN_NAME = "boolean_t bTouchNvic";
        
		#endregion Constants

		/// <summary>
		/// Member names are written verbatim into generated C by ToString() in GenerateImplCode, so
		/// renaming or reordering members changes the emitted code; the order follows the C typedef
		/// quoted in the width property's description.
		/// </summary>
		private enum en_nzcl_filter_width
		{
            NzlcNoFilter,     
            NzlcWidth4Cycle,  
            NzlcWidth8Cycle,  
            NzlcWidth16Cycle, 
            NzlcWidth32Cycle, 
            NzlcWidth64Cycle,
            NzlcWidth128Cycle, 
            NzlcWidth256Cycle
		}

        /// <summary>
        /// Decides which properties are registered, which widths are legal and which struct fields
        /// are emitted.
        /// </summary>
        private readonly ICyDcDevice Device;

		public CyNzclBlock(ICyDcDevice device, CyMftData mft)
            : base(BLOCK_NAME, mft)
		{
            Device = device;

            CyPropDescriptor bEnDigitalFilterPd = new CyPropDescriptor(typeof(Boolean), "bEnDigitalFilter", false,
                "Enable Digital Filter", Category, B_EN_DIGITAL_FILTER_PROP_INSEN_NAME);
            AddProperty(bEnDigitalFilterPd, null);

            // The default NzlcNoFilter is first in this list for every device, so the initial
            // value is always legal.
            List<en_nzcl_filter_width> legalDigitalFilterWidths = GetLegalDigitalFilterWidths(Device);
            CyPropDescriptor enDigitalFilterWidthPd = new CyPropDescriptor(typeof(en_nzcl_filter_width), "enDigitalFilterWidth", en_nzcl_filter_width.NzlcNoFilter,
                "Configures the noise canceling width for a digital noise-canceler.\r\n\r\n" +
                "/* noise canceling width for a digital noise-canceler */\r\n" +
                "typedef enum en_nzcl_filter_width\r\n" +
                "{\r\n" +
                "    NzlcNoFilter,      // no noise-canceling\r\n" +
                "    NzlcWidth4Cycle,   // 4 PCLK cycles\r\n" +
                "    NzlcWidth8Cycle,   // 8 PCLK cycles\r\n" +
                "    NzlcWidth16Cycle,  // 16 PCLK cycles\r\n" +
                "    NzlcWidth32Cycle,  // 32 PCLK cycles\r\n" +
                "#if (PDL_MCU_CORE == PDL_FM4_CORE) || (PDL_MCU_CORE == PDL_FM0P_CORE)       \r\n" +
                "    NzlcWidth64Cycle,  // 64 PCLK cycles\r\n" +
                "    NzlcWidth128Cycle, // 128 PCLK cycles\r\n" +
                "    #if (PDL_MCU_TYPE >= PDL_FM4_TYPE3)\r\n" +
                "    NzlcWidth256Cycle, // 256 PCLK cycles\r\n" +
                "    #endif\r\n" +
                "#endif     \r\n" +
                "}en_nzcl_filter_width_t;",
                Category, null, new CyEnumDisplayNameTypeConverter<en_nzcl_filter_width>(), null, true, legalDigitalFilterWidths, CySerializationMode.CONFIG_HEADER, EN_DIGITAL_FILTER_WIDTH_PROP_INSEN_NAME);
            // Validation recomputes the legal list from Device rather than reusing
            // legalDigitalFilterWidths.
            CyPropValidator enDigitalFilterWidthValidator = new CyPropValidator(ValidateDigitalFilterWidths);            
            AddProperty(enDigitalFilterWidthPd, enDigitalFilterWidthValidator);

            CyPropDescriptor bSoftWfgrBrownoutPd = new CyPropDescriptor(typeof(Boolean), "bSwitchToGpio", false,
                "Switch to GPIO.", Category, B_SWITCH_TO_GPIO_PROP_INSEN_NAME);
            AddProperty(bSoftWfgrBrownoutPd, null);
            
            // An empty string means no callback; IrqEnabled and GenerateHeaderCode treat empty as
            // absent.
            CyPropDescriptor pfnDtifDigtalFilterIrqCallback = new CyPropDescriptor(typeof(String), "pfnDtifDigtalFilterIrqCallback", string.Empty,
                "Callback function for the digital interrupt.", Category, null, null, null, false, null, CySerializationMode.CONFIG_HEADER, PFN_DTIF_DIGITAL_FILTER_IRQ_CALLBACK_PROP_INSEN_NAME);
            CyPropValidator pfnDtifDigtalFilterIrqCallbackValidator = new CyPropValidator(ValidateDigitalFilterInterruptCallback);
            AddProperty(pfnDtifDigtalFilterIrqCallback, pfnDtifDigtalFilterIrqCallbackValidator);

            // Properties in this branch exist only on FM4 and FM0 devices; GenerateImplCode tests
            // the same condition before writing the matching fields, so the two checks must stay
            // in step.
            if (CyDcUtils.IsFM4(Device) || CyDcUtils.IsFM0(Device))
            {
                CyPropDescriptor pfnDtifAnalogFilterIrqCallback = new CyPropDescriptor(typeof(String), "pfnDtifAnalogFilterIrqCallback", string.Empty,
                    "Callback function for the analog interrupt.", Category, null, null, null, false, null, CySerializationMode.CONFIG_HEADER, PFN_DTIF_ANALOG_FILTER_IRQ_CALLBACK_PROP_INSEN_NAME);
                CyPropValidator pfnDtifAnalogFilterIrqCallbackValidator = new CyPropValidator(ValidateAnalogFilterInterruptCallback);
                AddProperty(pfnDtifAnalogFilterIrqCallback, pfnDtifAnalogFilterIrqCallbackValidator);

                CyPropDescriptor bEnAnalogFilterPd = new CyPropDescriptor(typeof(Boolean), "bEnAnalogFilter", false,
                    "Enable Analog Filter", Category, B_EN_ANALOG_FILTER_PROP_INSEN_NAME);
                AddProperty(bEnAnalogFilterPd, null);

                // Nested inside the FM4/FM0 branch, so bHoldRto needs both conditions, exactly as
                // in GenerateImplCode.
                if (GreaterThanEqualToPdlFm4Type3(device))
                {
                    CyPropDescriptor bHoldRtoPd = new CyPropDescriptor(typeof(Boolean), "bHoldRto", false,
                        "TRUE: hold RTO when DTIF interrupt occurs, FALSE: don't hold RTO when DTIF interrupt occurs.", Category, B_HOLD_RTO_PROP_INSEN_NAME);
                    AddProperty(bHoldRtoPd, null);
                }

                CyPropDescriptor bDtifDigitalFilterIrqMask = new CyPropDescriptor(typeof(Boolean), "bDtifDigitalFilterIrqMask", false,
                    "Digital filter interrupt selection.", Category, B_DTIF_DIGITAL_FILTER_IRQ_MASK_PROP_INSEN_NAME);
                AddProperty(bDtifDigitalFilterIrqMask, null);

                CyPropDescriptor bDtifAnalogFilterIrqMask = new CyPropDescriptor(typeof(Boolean), "bDtifAnalogFilterIrqMask", false,
                    "Analog filter interrupt selection.", Category, B_DTIF_ANALOG_FILTER_IRQ_MASK_PROP_INSEN_NAME);
                AddProperty(bDtifAnalogFilterIrqMask, null);
            }

            // Registered for every device, after the conditional ones.
            CyPropDescriptor bTouchNvicPd = new CyPropDescriptor(typeof(Boolean), "bTouchNvic", false,
                "TRUE: Enable NVIC, FALSE: don't enable NVIC.", Category, B_TOUCH_NVIC_PROP_INSEN_NAME);
            AddProperty(bTouchNvicPd, null);
		}

        /// <summary>
        /// Builds the list in enum order, extending it by family. Example: a device that is neither
        /// FM0 nor FM4 gets five widths, NzlcNoFilter to NzlcWidth32Cycle; an FM0 or FM4 device
        /// below the type-3 check gets seven, adding 64 and 128; one passing
        /// GreaterThanEqualToPdlFm4Type3 gets all eight.
        /// </summary>
        private static List<en_nzcl_filter_width> GetLegalDigitalFilterWidths(ICyDcDevice device)
        {
            List<en_nzcl_filter_width> widths = new List<en_nzcl_filter_width>();
            widths.Add(en_nzcl_filter_width.NzlcNoFilter);
            widths.Add(en_nzcl_filter_width.NzlcWidth4Cycle);
            widths.Add(en_nzcl_filter_width.NzlcWidth8Cycle);
            widths.Add(en_nzcl_filter_width.NzlcWidth16Cycle);
            widths.Add(en_nzcl_filter_width.NzlcWidth32Cycle);
            if (CyDcUtils.IsFM0(device) || CyDcUtils.IsFM4(device))
            {
                widths.Add(en_nzcl_filter_width.NzlcWidth64Cycle);
                widths.Add(en_nzcl_filter_width.NzlcWidth128Cycle);
                if (CyMftBlock.GreaterThanEqualToPdlFm4Type3(device))
                {
                    widths.Add(en_nzcl_filter_width.NzlcWidth256Cycle);
                }
            }
            return widths;
        }

        /// <summary>
        /// Rejects a width that the current device does not list, with ValidateLegalOption
        /// supplying the message.
        /// </summary>
        private bool ValidateDigitalFilterWidths(PropertyDescriptor pd, object value, out string msg)
        {
            List<en_nzcl_filter_width> legalWidths = GetLegalDigitalFilterWidths(Device);
            return ValidateLegalOption<en_nzcl_filter_width>(legalWidths, value, out msg);
        }

        /// <summary>
        /// Each accessor reads the current value by its key constant and casts it to the type given
        /// in its descriptor; a mismatched key or type shows up as a cast failure here.
        /// </summary>
        private bool BEnDigitalFilter
	    {	
            get { return (bool)GetProperty(B_EN_DIGITAL_FILTER_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_nzcl_filter_width EnDigitalFilterWidth
        {
            get { return (en_nzcl_filter_width)GetProperty(EN_DIGITAL_FILTER_WIDTH_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BEnAnalogFilter
        {
            get { return (bool)GetProperty(B_EN_ANALOG_FILTER_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BHoldRto
        {
            get { return (bool)GetProperty(B_HOLD_RTO_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BSwitchToGpio
        {
            get { return (bool)GetProperty(B_SWITCH_TO_GPIO_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BDtifDigitalFilterIrqMask
        {
            get { return (bool)GetProperty(B_DTIF_DIGITAL_FILTER_IRQ_MASK_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BDtifAnalogFilterIrqMask
        {
            get { return (bool)GetProperty(B_DTIF_ANALOG_FILTER_IRQ_MASK_PROP_INSEN_NAME).GetValue(null); }
        }

        private string PfnDtifDigtalFilterIrqCallback
        {
            get { return (string)GetProperty(PFN_DTIF_DIGITAL_FILTER_IRQ_CALLBACK_PROP_INSEN_NAME).GetValue(null); }
        }

        private string PfnDtifAnalogFilterIrqCallback
        {
            get { return (string)GetProperty(PFN_DTIF_ANALOG_FILTER_IRQ_CALLBACK_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BTouchNvic
        {
            get { return (bool)GetProperty(B_TOUCH_NVIC_PROP_INSEN_NAME).GetValue(null); }
        }

		/// <summary>
		/// True when at least one callback name is non-empty. Example: digital callback "MyCb" with
		/// analog "" gives true; both empty gives false.
		/// </summary>
		internal bool IrqEnabled
		{
			get
			{
				CyPropDescriptor digitalPropDesc = GetProperty(PFN_DTIF_DIGITAL_FILTER_IRQ_CALLBACK_PROP_INSEN_NAME);
				string digitalCallback = (string)digitalPropDesc.GetValue(null);

				CyPropDescriptor analogPropDesc = GetProperty(PFN_DTIF_ANALOG_FILTER_IRQ_CALLBACK_PROP_INSEN_NAME);
				string analogCallback = (string)analogPropDesc.GetValue(null);

                return (!string.IsNullOrEmpty(digitalCallback) || !string.IsNullOrEmpty(analogCallback));
			}
		}

        private bool ValidateDigitalFilterInterruptCallback(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateInterruptCallback("NZCL digital filter", value, out msg);
        }

        private bool ValidateAnalogFilterInterruptCallback(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateInterruptCallback("NZCL analog filter", value, out msg);
        }

        /// <summary>
        /// Adds defines into a shared set, where adding one already present has no effect. Example:
        /// Mft.Number 1 adds PDL_PERIPHERAL_ENABLE_MFT1_WFG, and also PDL_INTERRUPT_ENABLE_MFT1_WFG
        /// when IrqEnabled is true.
        /// </summary>
        internal override void EnableDefinesInPdlUserFile(HashSet<string> defines)
		{
			if (!ShouldConfigure)
			{
				return;
			}

			string peripheralDefine = string.Format("PDL_PERIPHERAL_ENABLE_MFT{0}_WFG", Mft.Number);
			defines.Add(peripheralDefine);
			
			// The interrupt define depends only on whether a callback name was entered, not on the
			// mask or NVIC settings.
			if (IrqEnabled)
			{
				string irqDefine = string.Format("PDL_INTERRUPT_ENABLE_MFT{0}_WFG", Mft.Number);
				defines.Add(irqDefine);
			}
		}

        internal override void GetHeaderIncludes(HashSet<string> includes)
        {
            if (!ShouldConfigure)
            {
                return;
            }

            // Only the WFG header is included for this block.
            includes.Add("#include \"mft/mft_wfg.h\"");
        }

		internal override void GenerateHeaderCode(StringBuilder sb)
		{
			if (!ShouldConfigure)
			{
				return;
			}

			// IsConfigurationConstant is handed to the writer, which formats the declaration from
			// it.
			CyCodeWriter codeWriter = new CyCodeWriter(sb, IsConfigurationConstant);
			// GenerateImplCode builds its struct name from the same "Nzcl_Config" base, so the
			// declaration and the definition name the same variable.
			string configInstance = GenerateVarName("Nzcl_Config");
			codeWriter.AddHeaderVarDecl("stc_wfg_nzcl_config_t", configInstance);

			// A callback declaration is written only for a non-empty name, bound to the matching
			// field of the config struct.
			if (!string.IsNullOrEmpty(PfnDtifDigtalFilterIrqCallback))
			{
				codeWriter.AddHeaderIrqCallbackDecl(configInstance + "->pfnDtifDigtalFilterIrqCallback", PfnDtifDigtalFilterIrqCallback);
			}
			if (!string.IsNullOrEmpty(PfnDtifAnalogFilterIrqCallback))
			{
				codeWriter.AddHeaderIrqCallbackDecl(configInstance + "->pfnDtifAnalogFilterIrqCallback", PfnDtifAnalogFilterIrqCallback);
			}

			sb.AppendLine();
		}

		internal override void GenerateImplCode(StringBuilder sb)
		{
			if (!ShouldConfigure)
			{
				return;
			}
            
            CyCodeWriter codeWriter = new CyCodeWriter(sb, IsConfigurationConstant);
			// One padding value is passed to every AddStructImplValue call below, keeping the
			// field entries uniform.
			int padding = 31;
            codeWriter.AddStructImplStart("stc_wfg_nzcl_config_t", GenerateVarName("Nzcl_Config"));
            codeWriter.AddStructImplValue("bEnDigitalFilter", padding, GetBoolean_t(BEnDigitalFilter));
            // Emits the enumerator name, e.g. NzlcWidth8Cycle, which must match the C enum in the
            // target library.
            codeWriter.AddStructImplValue("enDigitalFilterWidth", padding, EnDigitalFilterWidth.ToString());

            // Same family test as the constructor; bHoldRto again also needs the type-3 check.
            if (CyDcUtils.IsFM4(Device) || CyDcUtils.IsFM0(Device))
            {
                codeWriter.AddStructImplValue("bEnAnalogFilter", padding, GetBoolean_t(BEnAnalogFilter));
                if (GreaterThanEqualToPdlFm4Type3(Device))
                {
                    codeWriter.AddStructImplValue("bHoldRto", padding, GetBoolean_t(BHoldRto));
                }
            }

            codeWriter.AddStructImplValue("bSwitchToGpio", padding, GetBoolean_t(BSwitchToGpio));
			// Opens a preprocessor guard over the interrupt-related fields that tests MFT0 to MFT2
			// whatever Mft.Number is; it is closed by the #endif written before the struct ends,
			// so bTouchNvic also falls inside it.
			codeWriter.AddLine("#if (PDL_INTERRUPT_ENABLE_MFT0_WFG == PDL_ON) || \\", false);
			codeWriter.AddLine("\t(PDL_INTERRUPT_ENABLE_MFT1_WFG == PDL_ON) || \\", false);
			codeWriter.AddLine("\t(PDL_INTERRUPT_ENABLE_MFT2_WFG == PDL_ON)", false);
            if (CyDcUtils.IsFM4(Device) || CyDcUtils.IsFM0(Device))
            {
                codeWriter.AddStructImplValue("bDtifDigitalFilterIrqMask", padding, GetBoolean_t(BDtifDigitalFilterIrqMask));
                codeWriter.AddStructImplValue("bDtifAnalogFilterIrqMask", padding, GetBoolean_t(BDtifAnalogFilterIrqMask));
            }

			// GetIrqCallbackValue turns the stored name, possibly empty, into the initializer text
			// for the pointer field.
			codeWriter.AddStructImplValue("pfnDtifDigtalFilterIrqCallback", padding, GetIrqCallbackValue(PfnDtifDigtalFilterIrqCallback));
            if (CyDcUtils.IsFM4(Device) || CyDcUtils.IsFM0(Device))
            {
                // The analog callback field is written only where its property was registered.
                codeWriter.AddStructImplValue("pfnDtifAnalogFilterIrqCallback", padding, GetIrqCallbackValue(PfnDtifAnalogFilterIrqCallback));
            }

            // Last field inside the interrupt guard.
            codeWriter.AddStructImplValue("bTouchNvic", padding, GetBoolean_t(BTouchNvic));
			// Must come before AddEndStruct so the guard closes inside the initializer.
			codeWriter.AddLine("#endif", false);
            codeWriter.AddEndStruct();
			sb.AppendLine();
		}
        
		/// <summary>
		/// As an iterator, ShouldConfigure is checked when the result is enumerated, not when the
		/// method is called. It yields at most one instance, a digital input pin named DTTIX on
		/// dttixSignalName; the other signal names are not used by this block.
		/// </summary>
		internal override IEnumerable<CyInst> GenerateInsts(CySchematic topSchematic, CyInst mftInst, GarreTecName dttixSignalName, GarreTecName icSignalName, GarreTecName rtoSignalName)
		{
			if (ShouldConfigure)
			{
                yield return CreatePin(topSchematic, "DTTIX", CyPinType.digital_in, dttixSignalName, 0);
			}
		}

        /// <summary>
        /// Lists the same single pin that GenerateInsts creates, under the same ShouldConfigure
        /// condition, so the two must be changed together.
        /// </summary>
        internal override IEnumerable<string> GetPins()
        {
            if (ShouldConfigure)
            {
                yield return "DTTIX";
            }
        }
	}
}
