/*
 * Builds the settings for one output-compare channel of an MFT, checks them against the device in
 * use, and writes the matching C configuration code. The constructor registers each setting with
 * the base class through AddProperty, some paired with a validator. The allowed buffer modes
 * depend on whether the device is FM0 or FM4 and on its FM4 type. Typed getters read the values
 * back by the same key strings used at registration. The code-generation methods use those getters
 * and return at once when ShouldConfigure is false: the header gets a variable declaration, and
 * the implementation gets a struct initializer whose interrupt fields sit inside a preprocessor
 * condition.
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
    internal class CyOcuChBlock : CyChBlock
    {
        /// <summary>
        /// GenerateImplCode writes member names into C source through ToString, so these names must
        /// match the C enum identifiers. ValidateFrtEnabled maps the numeric value to the FRT
        /// channel it checks.
        /// </summary>
        internal enum en_mft_ocu_frt : uint
        {
            Frt0ToOcu = 0u,
            Frt1ToOcu = 1u,
            Frt2ToOcu = 2u,
        }

        /// <summary>
        /// Holds every OCCP mode. Each device gets only the subset returned by
        /// GetLegalOccpBufferFunctions, and the implementation code emits these member names as C
        /// identifiers.
        /// </summary>
        private enum en_ocu_occp_buf : uint
        {
            OccpBufDisable = 0u,
            OccpBufTrsfByFrtZero = 1u,
            OccpBufTrsfByFrtPeak = 2u,
            OccpBufTrsfByFrtZeroPeak = 3u,
            OccpBufTrsfByFrtZeroMszcZero = 4u,
            OccpBufTrsfByFrtPeakMspcZero = 5u,
            OccpBufTrsfByFrtZeroMszcZeroOrFrtPeakMspcZero = 6u,
        }

        /// <summary>
        /// This property is registered only for FM0 and FM4 devices. The subset a device may use
        /// comes from GetLegalOcseBufferFunctions.
        /// </summary>
        private enum en_ocu_ocse_buf : uint
        {
            OcseBufDisable = 0u,
            OcseBufTrsfByFrtZero = 1u,
            OcseBufTrsfByFrtPeak = 2u,
            OcseBufTrsfByFrtZeroPeak = 3u,
            OcseBufTrsfByFrtZeroMszcZero = 4u,
            OcseBufTrsfByFrtPeakMspcZero = 5u,
            OcseBufTrsfByFrtZeroMszcZeroOrFrtPeakMspcZero = 6u,
        }

        /// <summary>
        /// Member names are written unchanged into the generated struct as the enPinState value.
        /// </summary>
        private enum en_ocu_rt_out_state : uint
        {
            RtLowLevel = 0u,
            RtHighLevel = 1u,
        }

        /// <summary>
        /// Passed to the base constructor and to the interrupt-callback validator, so it names this
        /// block in both places.
        /// </summary>
        internal const string BLOCK_NAME = "OCU";

        /// <summary>
        /// These keys register each descriptor and are later passed to GetProperty by the getters.
        /// B_IRQ_ENABLE is also handed to the callback validator, so any change must keep every use
        /// identical.
        /// </summary>
        private const string EN_FRT_CONNECT_PROP_INSEN_NAME = "en_mft_ocu_frt_t enFrtConnect";
        private const string EN_OCCP_BUF_MODE_PROP_INSEN_NAME = "en_ocu_occp_buf_t enOccpBufMode";
        private const string EN_OCSE_BUF_MODE_PROP_INSEN_NAME = "en_ocu_ocse_buf_t enOcseBufMode";
        private const string B_FM4_PROP_INSEN_NAME = "boolean_t bFm4";
        private const string EN_PIN_STATE_PROP_INSEN_NAME = "en_ocu_rt_out_state_t enPinState";
        private const string B_IRQ_ENABLE_PROP_INSEN_NAME = "boolean_t bIrqEnable";
        private const string PFN_IRQ_CALLBACK_PROP_INSEN_NAME = "func_ptr_t pfnIrqCallback";
        private const string B_TOUCH_NVIC_PROP_INSEN_NAME = "boolean_t bTouchNvic";

        /// <summary>
        /// Properties are registered in the order shown. The OCSE buffer mode and bFm4 exist only
        /// on FM0/FM4 devices, and the legal buffer-mode lists are fixed from the device passed in.
        /// </summary>
        public CyOcuChBlock(byte channelNum, ICyDcDevice device, CyMftData mft)
            : base(BLOCK_NAME, channelNum, device, mft)
        {
            CyPropDescriptor enFrtConnectProp = new CyPropDescriptor(
                typeof(en_mft_ocu_frt),
                "enFrtConnect",
                en_mft_ocu_frt.Frt0ToOcu,
                "Select the FRT to connect to the OCU.\r\n\r\n" +
                  "/* select the FRT to be connected to OCU */\r\n" +
                  "typedef enum en_mft_ocu_frt\r\n" +
                  "{\r\n" +
                  "    Frt0ToOcu   = 0u, // connect FRT0 to OCU\r\n" +
                  "    Frt1ToOcu   = 1u, // connect FRT1 to OCU\r\n" +
                  "    Frt2ToOcu   = 2u, // connect FRT2 to OCU\r\n\r\n" +
                  "}en_mft_ocu_frt_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_mft_ocu_frt>(),
                null,
                true,
                Enum.GetValues(typeof (en_mft_ocu_frt)),
                CySerializationMode.Nested,
                EN_FRT_CONNECT_PROP_INSEN_NAME);
            // The validator rejects a selection whose FRT channel exists but is not configured.
            AddProperty(enFrtConnectProp, ValidateFrtEnabled);

            // The list is computed here for the descriptor's choices. The validator builds it
            // again from Device on each call.
            var legalOccpBufFuncts = GetLegalOccpBufferFunctions(device);
            CyPropDescriptor enOccpBufModeProp = new CyPropDescriptor(
                typeof(en_ocu_occp_buf),
                "enOccpBufMode",
                en_ocu_occp_buf.OccpBufDisable,
                "Buffer register function of OCCP.\r\n\r\n" +
                  "/* buffer register function of OCCP */\r\n" +
                  "typedef enum en_ocu_occp_buf\r\n" +
                  "{\r\n" +
                  "    OccpBufDisable           = 0u, // disable the buffer function\r\n" +
                  "    OccpBufTrsfByFrtZero     = 1u, // buffer transfer when counter value is 0x0000\r\n" +
                  "    OccpBufTrsfByFrtPeak     = 2u, // buffer transfer when counter value is TCCP\r\n" +
                  "#if (PDL_MCU_CORE == PDL_FM4_CORE) || (PDL_MCU_CORE == PDL_FM0P_CORE)     \r\n" +
                  "    OccpBufTrsfByFrtZeroPeak = 3u, // buffer transfer when the value is both 0 and TCCP\r\n" +
                  "#endif    \r\n" +
                  "#if (PDL_MCU_CORE == PDL_FM4_CORE)\r\n" +
                  "    #if(PDL_MCU_TYPE >= PDL_FM4_TYPE3)\r\n" +
                  "    OccpBufTrsfByFrtZeroMszcZero = 4u, // buffer transfer when counter value is 0x0000 and zero value detection mask counter value is 0\r\n" +
                  "    OccpBufTrsfByFrtPeakMspcZero = 5u, // buffer transfer when counter value is TCCP and peak value detection mask counter value is 0\r\n" +
                  "    OccpBufTrsfByFrtZeroMszcZeroOrFrtPeakMspcZero = 6u, // buffer transfer when counter value is 0x0000 and zero value detection mask counter value is 0 or                                                        \r\n" +
                  "                                                        // when counter value is TCCP and peak value detection mask counter value is 0\r\n" +
                  "    #endif\r\n" +
                  "#endif\r\n" +
                  "}en_ocu_occp_buf_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_ocu_occp_buf>(),
                null,
                true,
                legalOccpBufFuncts,
                CySerializationMode.Nested,
                EN_OCCP_BUF_MODE_PROP_INSEN_NAME);
            AddProperty(enOccpBufModeProp, ValidateLegalOccpBufferFunct);

            // GenerateImplCode reads EnOcseBufMode and BFm4 only under the same FM4/FM0 test. The
            // two conditions must stay in step, or the getters would look up keys that were never
            // registered.
            if (CyDcUtils.IsFM0(Device) || CyDcUtils.IsFM4(Device))
            {
                var legalOcseBufFuncts = GetLegalOcseBufferFunctions(device);
                CyPropDescriptor enOcseBufModeProp = new CyPropDescriptor(
                    typeof(en_ocu_ocse_buf),
                    "enOcseBufMode",
                    en_ocu_ocse_buf.OcseBufDisable,
                    "Buffer register function of OCSE.\r\n\r\n" +
                      "/* buffer register function of OCSE */\r\n" +
                      "typedef enum en_ocu_ocse_buf\r\n" +
                      "{\r\n" +
                      "    OcseBufDisable           = 0u, // disable the buffer function\r\n" +
                      "    OcseBufTrsfByFrtZero     = 1u, // buffer transfer when counter value is 0x0000\r\n" +
                      "    OcseBufTrsfByFrtPeak     = 2u, // buffer transfer when counter value is TCCP\r\n" +
                      "    OcseBufTrsfByFrtZeroPeak = 3u, // buffer transfer when the value is both 0 and TCCP\r\n" +
                      "#if (PDL_MCU_CORE == PDL_FM4_CORE)\r\n" +
                      "    #if(PDL_MCU_TYPE >= PDL_FM4_TYPE3)\r\n" +
                      "    OcseBufTrsfByFrtZeroMszcZero     = 4u, // buffer transfer when FRT counter value is 0x0000 and zero value detection mask counter value is 0\r\n" +
                      "    OcseBufTrsfByFrtPeakMspcZero     = 5u, // buffer transfer when FRT counter value is TCCP and peak value detection mask counter value is 0    \r\n" +
                      "    OcseBufTrsfByFrtZeroMszcZeroOrFrtPeakMspcZero = 6u, // buffer transfer when FRT counter value is 0x0000 and zero value detection mask counter value is 0 or\r\n" +
                      "                                                        // when FRT counter value is TCCP and peak value detection mask counter value is 0 \r\n" +
                      "    #endif\r\n" +
                      "#endif\r\n" +
                      "}en_ocu_ocse_buf_t;",
                    Category,
                    null,
                    new CyEnumDisplayNameTypeConverter<en_ocu_ocse_buf>(),
                    null,
                    true,
                    legalOcseBufFuncts,
                    CySerializationMode.Nested,
                    EN_OCSE_BUF_MODE_PROP_INSEN_NAME);
                AddProperty(enOcseBufModeProp, ValidateLegalOcseBufferFunct);

                CyPropDescriptor bFm4Prop = new CyPropDescriptor(
                    typeof(bool),
                    "bFm4",
                    false,
                    "TRUE: set the compare mode of used channels with Mft_Ocu_SetEvenChCompareMode() and Mft_Ocu_SetOddChCompareMode().\r\n" +
                    "FALSE: set the compare mode of used channels with Mft_Ocu_SetCompareMode_Fm3().",
                    Category,
                    B_FM4_PROP_INSEN_NAME);
                // A plain boolean needs no validator. It only chooses which compare-mode API the
                // generated C code is documented to use.
                AddProperty(bFm4Prop, null);
            }

            CyPropDescriptor enStatusPinStateProp = new CyPropDescriptor(
                typeof (en_ocu_rt_out_state),
                "enPinState",
                en_ocu_rt_out_state.RtLowLevel,
                "RT output level state.\r\n\r\n" +
                  "/* output level of the RT pin state */\r\n" +
                  "typedef enum en_ocu_rt_out_state\r\n" +
                  "{\r\n" +
                  "    RtLowLevel  = 0u, // output low level to RT pin\r\n" +
                  "    RtHighLevel = 1u, // output high level to RT pin\r\n" +
                  "}en_ocu_rt_out_state_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_ocu_rt_out_state>(),
                null,
                true,
                Enum.GetValues(typeof (en_ocu_rt_out_state)),
                CySerializationMode.Nested,
                EN_PIN_STATE_PROP_INSEN_NAME);
            AddProperty(enStatusPinStateProp, null);

            CyPropDescriptor enIrqMaskProp = new CyPropDescriptor(
                typeof(bool),
                "bIrqEnable",
                false,
                "TRUE: enable OCU interrupt, FALSE: disable OCU interrupt",
                Category,
                B_IRQ_ENABLE_PROP_INSEN_NAME);
            AddProperty(enIrqMaskProp, null);

            // The default is an empty string. GenerateHeaderCode skips the callback declaration
            // when the value is null or empty.
            CyPropDescriptor pfnIrqCallbackProp = new CyPropDescriptor(
                typeof (string),
                "pfnIrqCallback",
                string.Empty,
                "Pointer to OCU interrupt callback function.",
                Category,
                null,
                null,
                null,
                false,
                null,
                CySerializationMode.Nested,
                PFN_IRQ_CALLBACK_PROP_INSEN_NAME);
            // Validation goes to the base overload, with the irq-enable key and block name, so the
            // callback is judged together with that setting.
            AddProperty(pfnIrqCallbackProp, ValidateInterruptCallback);

            CyPropDescriptor bNVICEnableProp = new CyPropDescriptor(
                typeof (bool),
                "bTouchNvic",
                false,
                "TRUE: Enable NVIC, FALSE: don't enable NVIC.",
                Category,
                B_TOUCH_NVIC_PROP_INSEN_NAME);
            AddProperty(bNVICEnableProp, null);
        }

        /// <summary>
        /// The four basic modes are always present, and the three mask-counter modes are added only
        /// for FM4 devices at or above type 3. For example, an FM0 device gets 4 entries (Disable
        /// through ZeroPeak) and an FM4 type 3 device gets all 7.
        /// </summary>
        private static List<en_ocu_ocse_buf> GetLegalOcseBufferFunctions(ICyDcDevice device)
        {
            List<en_ocu_ocse_buf> legalBufFunctOptions = new List<en_ocu_ocse_buf>();
            legalBufFunctOptions.Add(en_ocu_ocse_buf.OcseBufDisable);
            legalBufFunctOptions.Add(en_ocu_ocse_buf.OcseBufTrsfByFrtZero);
            legalBufFunctOptions.Add(en_ocu_ocse_buf.OcseBufTrsfByFrtPeak);
            legalBufFunctOptions.Add(en_ocu_ocse_buf.OcseBufTrsfByFrtZeroPeak);
            // This matches the nested #if on the FM4 core and FM4 type in the property's
            // description text.
            if (CyDcUtils.IsFM4(device) && GreaterThanEqualToPdlFm4Type3(device))
            {
                legalBufFunctOptions.Add(en_ocu_ocse_buf.OcseBufTrsfByFrtZeroMszcZero);
                legalBufFunctOptions.Add(en_ocu_ocse_buf.OcseBufTrsfByFrtPeakMspcZero);
                legalBufFunctOptions.Add(en_ocu_ocse_buf.OcseBufTrsfByFrtZeroMszcZeroOrFrtPeakMspcZero);
            }

            return legalBufFunctOptions;
        }

        /// <summary>
        /// Three modes are always allowed, ZeroPeak is added for FM0 or FM4, and the mask-counter
        /// modes only for FM4 type 3 or later. So a device that is neither FM0 nor FM4 gets 3
        /// entries, FM0 gets 4 and FM4 type 3+ gets 7, matching the description's #if blocks.
        /// </summary>
        private static List<en_ocu_occp_buf> GetLegalOccpBufferFunctions(ICyDcDevice device)
        {
            List<en_ocu_occp_buf> legalBufFunctOptions = new List<en_ocu_occp_buf>();
            legalBufFunctOptions.Add(en_ocu_occp_buf.OccpBufDisable);
            legalBufFunctOptions.Add(en_ocu_occp_buf.OccpBufTrsfByFrtZero);
            legalBufFunctOptions.Add(en_ocu_occp_buf.OccpBufTrsfByFrtPeak);
            if (CyDcUtils.IsFM0(device) || CyDcUtils.IsFM4(device))
            {
                legalBufFunctOptions.Add(en_ocu_occp_buf.OccpBufTrsfByFrtZeroPeak);
            }

            if (CyDcUtils.IsFM4(device) && GreaterThanEqualToPdlFm4Type3(device))
            {
                legalBufFunctOptions.Add(en_ocu_occp_buf.OccpBufTrsfByFrtZeroMszcZero);
                legalBufFunctOptions.Add(en_ocu_occp_buf.OccpBufTrsfByFrtPeakMspcZero);
                legalBufFunctOptions.Add(en_ocu_occp_buf.OccpBufTrsfByFrtZeroMszcZeroOrFrtPeakMspcZero);
            }

            return legalBufFunctOptions;
        }

        /// <summary>
        /// The legal list is rebuilt from Device on each call, so validation follows the current
        /// device rather than a list captured at construction.
        /// </summary>
        private bool ValidateLegalOcseBufferFunct(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateLegalOption<en_ocu_ocse_buf>(GetLegalOcseBufferFunctions(Device), value, out msg);
        }

        /// <summary>
        /// This works like the OCSE check but uses the OCCP list, which has no ZeroPeak entry
        /// unless the device is FM0 or FM4.
        /// </summary>
        private bool ValidateLegalOccpBufferFunct(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateLegalOption<en_ocu_occp_buf>(GetLegalOccpBufferFunctions(Device), value, out msg);
        }

        private bool ValidateInterruptCallback(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateInterruptCallback(B_IRQ_ENABLE_PROP_INSEN_NAME, BLOCK_NAME, value, out msg);
        }

        /// <summary>
        /// This maps the chosen FRT to a channel number and looks up that FRT block in the parent
        /// MFT. It fails only when the block is found and has ShouldConfigure false. A missing
        /// (null) block passes, and msg is empty on success.
        /// </summary>
        private bool ValidateFrtEnabled(PropertyDescriptor pd, object value, out string msg)
        {
            var newValue = (en_mft_ocu_frt) value;
            int frtChannelNum;
            switch (newValue)
            {
                case en_mft_ocu_frt.Frt0ToOcu:
                    {
                        frtChannelNum = 0;
                        break;
                    }

                case en_mft_ocu_frt.Frt1ToOcu:
                    {
                        frtChannelNum = 1;
                        break;
                    }

                case en_mft_ocu_frt.Frt2ToOcu:
                    {
                        frtChannelNum = 2;
                        break;
                    }

                // This branch ensures frtChannelNum is assigned on every path before it builds the
                // data key.
                default:
                    {
                        frtChannelNum = -1;
                        break;
                    }
            }

            // The key combines "FRT" with the channel number. For example, Frt2ToOcu gives channel
            // 2 and the FRT key for channel 2.
            var frt = Mft.GetBlock(CreateDataKey("FRT", frtChannelNum));
            if (frt != null && !frt.ShouldConfigure)
            {
                msg = string.Format("Referenced channel, {0}, is not configured.", frt.DataKey);
                return false;
            }

            msg = string.Empty;
            return true;
        }

        /// <summary>
        /// Each getter reads the current value from the registered descriptor and casts it to the
        /// type given at registration.
        /// </summary>
        private en_mft_ocu_frt EnFrtConnect
        {
            get { return (en_mft_ocu_frt) GetProperty(EN_FRT_CONNECT_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_ocu_occp_buf EnOccpBufMode
        {
            get { return (en_ocu_occp_buf) GetProperty(EN_OCCP_BUF_MODE_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_ocu_ocse_buf EnOcseBufMode
        {
            get { return (en_ocu_ocse_buf) GetProperty(EN_OCSE_BUF_MODE_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BFm4
        {
            get { return (bool) GetProperty(B_FM4_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_ocu_rt_out_state EnPinState
        {
            get { return (en_ocu_rt_out_state) GetProperty(EN_PIN_STATE_PROP_INSEN_NAME).GetValue(null); }
        }

        internal bool BIrqEnable
        {
            get { return (bool) GetProperty(B_IRQ_ENABLE_PROP_INSEN_NAME).GetValue(null); }
        }

        private string PfnIrqCallback
        {
            get { return (string) GetProperty(PFN_IRQ_CALLBACK_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BTouchNvic
        {
            get { return (bool) GetProperty(B_TOUCH_NVIC_PROP_INSEN_NAME).GetValue(null); }
        }

        /// <summary>
        /// These flags compare the stored selection, so for the three defined values exactly one of
        /// IsFrt0, IsFrt1 and IsFrt2 is true.
        /// </summary>
        internal bool IsFrt0
        {
            get { return EnFrtConnect == en_mft_ocu_frt.Frt0ToOcu; }
        }

        internal bool IsFrt1
        {
            get { return EnFrtConnect == en_mft_ocu_frt.Frt1ToOcu; }
        }

        internal bool IsFrt2
        {
            get { return EnFrtConnect == en_mft_ocu_frt.Frt2ToOcu; }
        }

        internal override void GetHeaderIncludes(HashSet<string> includes)
        {
            if (!ShouldConfigure)
            {
                return;
            }

            // The set removes duplicates, so several configured OCU channels add this include only
            // once.
            includes.Add("#include \"mft/mft_ocu.h\"");
        }

        /// <summary>
        /// Defines are per MFT, not per channel. For example, Mft.Number 1 adds
        /// "PDL_PERIPHERAL_ENABLE_MFT1_OCU", and the HashSet merges repeats from sibling channels.
        /// </summary>
        internal override void EnableDefinesInPdlUserFile(HashSet<string> defines)
        {
            if (!ShouldConfigure)
            {
                return;
            }

            var on = string.Format("PDL_PERIPHERAL_ENABLE_MFT{0}_OCU", Mft.Number);
            defines.Add(on);

            // The interrupt define is added only when this channel enables interrupts, but any one
            // such channel turns it on for the whole MFT.
            if (BIrqEnable)
            {
                on = string.Format("PDL_INTERRUPT_ENABLE_MFT{0}_OCU", Mft.Number);
                defines.Add(on);
            }
        }

        internal override void GenerateHeaderCode(StringBuilder sb)
        {
            if (!ShouldConfigure)
            {
                return;
            }

            // The declaration gets its name from GenerateChannelVarName("Config"), the same name
            // GenerateImplCode uses for the struct, so header and implementation refer to one
            // variable.
            CyCodeWriter writer = new CyCodeWriter(sb, IsConfigurationConstant);
            var varName = GenerateChannelVarName("Config");
            writer.AddHeaderVarDecl("stc_mft_ocu_config_t", varName);
            var irqCallback = PfnIrqCallback;
            // The callback prototype is declared only when a name was entered, so the default
            // empty value produces no declaration.
            if (!string.IsNullOrEmpty(irqCallback))
            {
                writer.AddHeaderIrqCallbackDecl(varName + "->pfnIrqCallback", irqCallback);
            }

            sb.AppendLine();
        }

        internal override void GenerateImplCode(StringBuilder sb)
        {
            if (!ShouldConfigure)
            {
                return;
            }

            CyCodeWriter writer = new CyCodeWriter(sb, IsConfigurationConstant);
            // The width pads field names so the initializer lines align. Enum fields are written
            // as their member names through ToString, for example "OccpBufDisable".
            const int fieldWidth = 15;
            writer.AddStructImplStart("stc_mft_ocu_config_t", GenerateChannelVarName("Config"));
            writer.AddStructImplValue("enFrtConnect", fieldWidth, EnFrtConnect.ToString());
            writer.AddStructImplValue("enOccpBufMode", fieldWidth, EnOccpBufMode.ToString());
            // This mirrors the constructor's FM0/FM4 test. On other devices these two fields are
            // neither registered nor written.
            if (CyDcUtils.IsFM4(Device) || CyDcUtils.IsFM0(Device))
            {
                writer.AddStructImplValue("enOcseBufMode", fieldWidth, EnOcseBufMode.ToString());
                writer.AddStructImplValue("bFm4", fieldWidth, GetBoolean_t(BFm4));
            }

            writer.AddStructImplValue("enPinState", fieldWidth, EnPinState.ToString());
            
            // The condition tests MFT0 to MFT2 whatever this block's Mft.Number is. The interrupt
            // fields therefore compile whenever any MFT has OCU interrupts on, which depends on
            // the defines from EnableDefinesInPdlUserFile. The doubled backslash writes one
            // trailing backslash to continue the #if line.
            writer.AddLine("#if (PDL_INTERRUPT_ENABLE_MFT0_OCU == PDL_ON) || \\", false);
            writer.AddLine("\t(PDL_INTERRUPT_ENABLE_MFT1_OCU == PDL_ON) || \\", false);
            writer.AddLine("\t(PDL_INTERRUPT_ENABLE_MFT2_OCU == PDL_ON)", false);
            writer.AddStructImplValue("bIrqEnable", fieldWidth, GetBoolean_t(BIrqEnable));
            // The callback string is turned into its C initializer by
            // CyMftBlock.GetIrqCallbackValue, not written raw.
            writer.AddStructImplValue("pfnIrqCallback", fieldWidth, CyMftBlock.GetIrqCallbackValue(PfnIrqCallback));
            writer.AddStructImplValue("bTouchNvic", fieldWidth, GetBoolean_t(BTouchNvic));
            writer.AddLine("#endif", false);
            // The struct is closed after the #endif, so the fields before the #if are always
            // present.
            writer.AddEndStruct();
            sb.AppendLine();
        }

        /// <summary>
        /// The OCU adds no schematic instances, so this returns an empty sequence.
        /// </summary>
        internal override IEnumerable<CyInst> GenerateInsts(CySchematic topSchematic, CyInst mftInst, GarreTecName dttixSignalName, GarreTecName icSignalName, GarreTecName rtoSignalName)
        {
            return new CyInst[0];
        }

        /// <summary>
        /// No pins are reported for this block, so this returns an empty array.
        /// </summary>
        internal override IEnumerable<string> GetPins()
        {
            return new string[0];
        }
    }
}
