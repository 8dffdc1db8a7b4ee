/*
 * Models one ICU channel of an MFT unit for a configuration tool: the constructor registers four
 * editable properties (FRT source, edge mode, interrupt callback name, NVIC flag), and typed
 * getters read them back. The FRT choice is checked against the FRT block of the same MFT, and a
 * non-empty callback name turns the channel's interrupt on. When the channel is configured, the
 * overrides add include lines and enable defines to shared sets, write C declarations and
 * initializers into shared builders, and name one digital input pin "IC<n>". When ShouldConfigure
 * is false, each override yields or writes nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Device.FitterFM.DesignWideResources.MFT
{
    internal class CyIcuChBlock : CyChBlock
    {
        /// <summary>
        /// Passed to the base constructor as the block name and reused by the callback validator.
        /// </summary>
        internal const string BLOCK_NAME = "ICU";

        #region Property names
        /// <summary>
        /// Keys that tie each descriptor to its getter: the same string is given as the
        /// descriptor's last argument and later to GetProperty, so the two uses must stay
        /// identical.
        /// </summary>
        private const string EN_FRT_PROP_INSEN_NAME = "en_mft_icu_frt_t enFrt";
        private const string EN_MODE_PROP_INSEN_NAME = "en_mft_icu_mode_t enMode";
        private const string PFN_IRQ_CB_PROP_INSEN_NAME = "func_ptr_t pfnIrqCb";
        private const string B_TOUCH_NVIC_PROP_INSEN_NAME = "boolean_t bTouchNvic";
        #endregion

        #region ICU Enums
        /// <summary>
        /// To select FRT channel to connect to ICU
        /// </summary>
        private enum en_mft_icu_frt : uint
        {
            Frt0ToIcu = 0u,  //< connect Frt channel 0 to Icu
            Frt1ToIcu = 1u,   //< connect Frt channel 1 to Icu
            Frt2ToIcu = 2u,   //< connect Frt channel 2 to Icu
        }

        /// <summary>
        /// To select Icu edge detection mode
        /// </summary>
        private enum en_mft_icu_mode : uint
        {
            IcuDisable = 0u, //< disable Icu edge detection
            IcuRisingDetect = 1u, //< detect Icu rising edge
            IcuFallingDetect = 2u, //< detect Icu falling edge
            IcuBothDetect = 3u, //< detect Icu rising/falling edge
        }
        #endregion

        #region Constructors
        public CyIcuChBlock(byte channelNum, NorleNo.Common.Db.DeviceDb.Catalog.ICyDcDevice device, CyMftData mft)
            : base(BLOCK_NAME, channelNum, device, mft)
        {
            // Defaults to Frt0ToIcu; ValidateFrtEnabled runs on each new value to check that the
            // chosen FRT channel is configured.
            CyPropDescriptor frt = new CyPropDescriptor(typeof(en_mft_icu_frt), "enFrt", en_mft_icu_frt.Frt0ToIcu,
                "Select the FRT to connect to the ICU.\r\n\r\n" +
                            "/* To select FRT channel to connect to ICU */\r\n" +
                            "typedef enum en_mft_icu_frt\r\n" +
                            "{\r\n" +
                            "    Frt0ToIcu    = 0u, // connect Frt channel 0 to Icu\r\n" +
                            "    Frt1ToIcu    = 1u, // < connect Frt channel 1 to Icu\r\n" +
                            "    Frt2ToIcu    = 2u, // < connect Frt channel 2 to Icu\r\n" +
                            "    IcuFrtToExt0 = 3u, // < connect extern Frt channel 0 to Icu\r\n" +
                            "    IcuFrtToExt1 = 4u, // < connect extern Frt channel 1 to Icu\r\n" +
                            "  \r\n" +
                            "}en_mft_icu_frt_t;\r\n\r\n" +
                            "/* Clock */\r\n" +
                            "en_result_t Mft_Icu_SelFrt(volatile stc_mftn_icu_t*pstcMft, uint8_t u8Ch, en_mft_icu_frt_t enFrt);",
                Category, null, new CyEnumDisplayNameTypeConverter<en_mft_icu_frt>(), null, true, Enum.GetValues(typeof(en_mft_icu_frt)),
                default(CySerializationMode), EN_FRT_PROP_INSEN_NAME);
            AddProperty(frt, ValidateFrtEnabled);

            CyPropDescriptor mode = new CyPropDescriptor(typeof(en_mft_icu_mode), "enMode", en_mft_icu_mode.IcuDisable,
                "Select the ICU edge detection mode.\r\n\r\n" +
                            "/* To select Icu edge detection mode */\r\n" +
                            "typedef enum en_mft_icu_mode\r\n" +
                            "{\r\n" +
                            "    IcuDisable       = 0u, // disable Icu edge detection\r\n" +
                            "    IcuRisingDetect  = 1u, // detect Icu rising edge\r\n" +
                            "    IcuFallingDetect = 2u, // detect Icu falling edge\r\n" +
                            "    IcuBothDetect    = 3u, // detect Icu rising/falling edge\r\n\r\n" +
                            "}en_mft_icu_mode_t;\r\n\r\n" +
                            "/* mode set */\r\n" +
                            "en_result_t Mft_Icu_ConfigDetectMode(volatile stc_mftn_icu_t*pstcMft, uint8_t u8Ch, en_mft_icu_mode_t enMode);",
                Category, null, new CyEnumDisplayNameTypeConverter<en_mft_icu_mode>(), null, true, Enum.GetValues(typeof(en_mft_icu_mode)),
                default(CySerializationMode), EN_MODE_PROP_INSEN_NAME);
            AddProperty(mode, null);

            // Stored as a plain string with an empty default; an empty name leaves BIrqEnable
            // false, so no interrupt define or callback declaration is produced.
            CyPropDescriptor pfnIrqCb = new CyPropDescriptor(typeof(string), "pfnIrqCb", string.Empty,
                "Callback function for the ICU interrupt.\r\n\r\n" +
                            "en_result_t Mft_Icu_EnableIrq(\r\n" +
                            "    volatile stc_mftn_icu_t*pstcMft, \r\n" +
                            "    uint8_t u8Ch, \r\n" +
                            "    func_ptr_t pfnIrqCb,\r\n" +
                            "    boolean_t bTouchNvic);",
                Category, null, null, null, false, null, default(CySerializationMode), PFN_IRQ_CB_PROP_INSEN_NAME);
            AddProperty(pfnIrqCb, ValidateInterruptCallback);

            CyPropDescriptor bTouchNvic = new CyPropDescriptor(typeof(bool), "bTouchNvic", false,
                "TRUE: Enable NVIC, FALSE: don't enable NVIC.\r\n\r\n" +
                            "en_result_t Mft_Icu_EnableIrq(\r\n" +
                            "    volatile stc_mftn_icu_t*pstcMft, \r\n" +
                            "    uint8_t u8Ch, \r\n" +
                            "    func_ptr_t pfnIrqCb,\r\n" +
                            "    boolean_t bTouchNvic);\r\n\r\n" +
                            "en_result_t Mft_Icu_DisableIrq(\r\n" +
                            "    volatile stc_mftn_icu_t*pstcMft, \r\n" +
                            "    uint8_t u8Ch,\r\n" +
                            "    boolean_t bTouchNvic)",
                Category, B_TOUCH_NVIC_PROP_INSEN_NAME);
            AddProperty(bTouchNvic, null);
        }

        #endregion

        #region Display property validation
        /// <summary>
        /// Maps the enum to an FRT channel number and looks up that block by data key, e.g.
        /// Frt2ToIcu gives CreateDataKey("FRT", 2). The check fails only when that block exists but
        /// is not configured; an absent block passes, and any value outside the three members maps
        /// to -1.
        /// </summary>
        private bool ValidateFrtEnabled(PropertyDescriptor pd, object value, out string msg)
        {
            en_mft_icu_frt frt = (en_mft_icu_frt)value;
            int frtNumber;
            switch (frt)
            {
                case en_mft_icu_frt.Frt0ToIcu:
                    frtNumber = 0;
                    break;
                case en_mft_icu_frt.Frt1ToIcu:
                    frtNumber = 1;
                    break;
                case en_mft_icu_frt.Frt2ToIcu:
                    frtNumber = 2;
                    break;
                default:
                    frtNumber = -1;
                    break;
            }

            CyMftBlock frtBlock = Mft.GetBlock(CyChBlock.CreateDataKey("FRT", frtNumber));
            if (frtBlock != null && !frtBlock.ShouldConfigure)
            {
                msg = string.Format("Referenced channel, {0}, is not configured.", frtBlock.DataKey);
                return false;
            }

            msg = string.Empty;
            return true;
        }

        /// <summary>
        /// Delegates to the base overload, passing BLOCK_NAME so that the shared check knows which
        /// block type it is validating.
        /// </summary>
        private bool ValidateInterruptCallback(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateInterruptCallback(BLOCK_NAME, value, out msg);
        }
        #endregion

        #region Properties
        private en_mft_icu_frt EnFrt
        {
            // Each getter casts the stored value straight to its type, so the descriptor's
            // registered type must match the cast or the read throws.
            get { return (en_mft_icu_frt)GetProperty(EN_FRT_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_mft_icu_mode EnMode
        {
            get { return (en_mft_icu_mode)GetProperty(EN_MODE_PROP_INSEN_NAME).GetValue(null); }
        }

        /// <summary>
        /// Interrupt support follows from the callback name alone: any non-empty string enables it,
        /// and there is no separate flag.
        /// </summary>
        internal bool BIrqEnable
        {
            get { return !string.IsNullOrEmpty(this.PfnIrqCb); }
        }

        internal string PfnIrqCb
        {
            get { return (string)GetProperty(PFN_IRQ_CB_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BTouchNvic
        {
            get { return (bool)GetProperty(B_TOUCH_NVIC_PROP_INSEN_NAME).GetValue(null); }
        }

        internal bool IsFrt0
        {
            // Exactly one of IsFrt0, IsFrt1 and IsFrt2 is true for any value the property allows.
            get { return EnFrt == en_mft_icu_frt.Frt0ToIcu; }
        }
        internal bool IsFrt1
        {
            get { return EnFrt == en_mft_icu_frt.Frt1ToIcu; }
        }
        internal bool IsFrt2
        {
            get { return EnFrt == en_mft_icu_frt.Frt2ToIcu; }
        }
        #endregion

        #region Overrides
        internal override void GetHeaderIncludes(HashSet<string> includes)
        {
            // The set collapses duplicates, so several configured ICU channels add this include
            // only once.
            if (!ShouldConfigure) { return; }

            includes.Add("#include \"mft/mft_icu.h\"");
        }

        /// <summary>
        /// For MFT number 1 with a callback set, this adds PDL_PERIPHERAL_ENABLE_MFT1_ICU and
        /// PDL_INTERRUPT_ENABLE_MFT1_ICU; the set keeps one copy when several channels of the same
        /// MFT add them.
        /// </summary>
        internal override void EnableDefinesInPdlUserFile(HashSet<string> defines)
        {
            if (!ShouldConfigure) { return; }

            string val = string.Format("PDL_PERIPHERAL_ENABLE_MFT{0}_ICU", this.Mft.Number); ;
            defines.Add(val);

            if (BIrqEnable)
            {
                val = string.Format("PDL_INTERRUPT_ENABLE_MFT{0}_ICU", this.Mft.Number);
                defines.Add(val);
            }
        }

        /// <summary>
        /// Declarations here pair one-to-one with the definitions written by GenerateImplCode, so
        /// both methods must change together.
        /// </summary>
        internal override void GenerateHeaderCode(StringBuilder sb)
        {
            if (!ShouldConfigure) { return; }

            CyCodeWriter cyWriter = new CyCodeWriter(sb, this.IsConfigurationConstant);
            cyWriter.AddHeaderVarDecl("en_mft_icu_frt_t", this.GenerateChannelVarName("Frt"));
            cyWriter.AddHeaderVarDecl("en_mft_icu_mode_t", this.GenerateChannelVarName("Mode"));
            // The guard tests the interrupt define of MFT units 0 to 2 rather than this unit only,
            // so the NVIC and callback declarations appear whenever any of those ICU interrupts is
            // on.
            cyWriter.AddLine("#if (PDL_INTERRUPT_ENABLE_MFT0_ICU == PDL_ON) || \\", false);
            cyWriter.AddLine("\t(PDL_INTERRUPT_ENABLE_MFT1_ICU == PDL_ON) || \\", false);
            cyWriter.AddLine("\t(PDL_INTERRUPT_ENABLE_MFT2_ICU == PDL_ON)", false);
            cyWriter.AddHeaderVarDecl("boolean_t", this.GenerateChannelVarName("TouchNvic"));

            string target = this.PfnIrqCb;
            if (!string.IsNullOrEmpty(target))
            {
                // Targets the per-channel callback field of the ICU internal data, e.g. channel 2
                // gives "<var>->pfnIcu2IrqCb", and binds it to the user-entered function name.
                cyWriter.AddHeaderIrqCallbackDecl(string.Format("{0}->pfnIcu{1}IrqCb", this.GenerateVarName("ICU_InternData"), this.ChannelNumber), target);
            }

            cyWriter.AddLine("#endif", false);
            sb.AppendLine();
        }

        internal override void GenerateImplCode(StringBuilder sb)
        {
            if (!ShouldConfigure) { return; }

            CyCodeWriter cyWriter = new CyCodeWriter(sb, this.IsConfigurationConstant);
            // The enum member name, such as "Frt1ToIcu", is written directly as the C initializer,
            // so these C# names must match the C enumerators.
            cyWriter.AddVarImpl("en_mft_icu_frt_t", this.GenerateChannelVarName("Frt"), this.EnFrt.ToString());
            cyWriter.AddVarImpl("en_mft_icu_mode_t", this.GenerateChannelVarName("Mode"), this.EnMode.ToString());
            cyWriter.AddLine("#if (PDL_INTERRUPT_ENABLE_MFT0_ICU == PDL_ON) || \\", false);
            cyWriter.AddLine("\t(PDL_INTERRUPT_ENABLE_MFT1_ICU == PDL_ON) || \\", false);
            cyWriter.AddLine("\t(PDL_INTERRUPT_ENABLE_MFT2_ICU == PDL_ON)", false);
            // Sits under the same multi-unit interrupt guard as its header declaration, so the
            // definition and declaration appear or vanish together.
            cyWriter.AddVarImpl("boolean_t", this.GenerateChannelVarName("TouchNvic"), GetBoolean_t(this.BTouchNvic));
            cyWriter.AddLine("#endif", false);

            sb.AppendLine();
        }
        #endregion

        #region Generate Instances
        /// <summary>
        /// Add the ICU input pin
        /// </summary>
        internal override IEnumerable<CyInst> GenerateInsts(CySchematic topSchematic, CyInst mftInst, GarreTecName dttixSignalName, GarreTecName icSignalName, GarreTecName rtoSignalName)
        {
            // The pin is named "IC" plus the channel number, e.g. "IC0" for channel 0, and wired
            // to the supplied IC signal; the other signal names are not used here.
            if (ShouldConfigure)
            {
                yield return CreatePin(topSchematic, "IC" + ChannelNumber, CyMftBlock.CyPinType.digital_in, icSignalName, ChannelNumber);
            }
        }

        /// <summary>
        /// Must return the same names that GenerateInsts creates, so both use the "IC" +
        /// ChannelNumber form under the same ShouldConfigure condition.
        /// </summary>
        internal override IEnumerable<string> GetPins()
        {
            if (ShouldConfigure)
            {
                yield return "IC" + ChannelNumber;
            }
        }

        #endregion
    }
}
