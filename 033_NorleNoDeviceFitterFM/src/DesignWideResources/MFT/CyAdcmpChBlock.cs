/*
 * Models one ADCMP channel of an MFT unit as editable properties, checks them, and writes the
 * matching C configuration. The constructor registers five enum properties on every device, plus
 * three more on FM4 Type3 or later. Each property is stored under a C declaration string, and the
 * private getters read the value back through that same string. Every code generation method first
 * checks ShouldConfigure and does nothing when it is false. Otherwise the methods add the
 * mft_adcmp.h include, the header declaration of the Config struct, its initializer and the MFT
 * enable define; the channel adds no schematic instances and no pins.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterFM.DesignWideResources.MFT
{
    internal class CyAdcmpChBlock : CyChBlock
    {
        /// <summary>
        /// Passed to the base constructor as the block name of every ADCMP channel.
        /// </summary>
        internal const string BLOCK_NAME = "ADCMP";

        /// <summary>
        /// These strings are handed to each descriptor as its last argument and are also the keys
        /// that the getters pass to GetProperty, so a value must stay the same in both places or
        /// the lookup will not find the property.
        /// </summary>
        private const string EN_FRT_PROP_INSEN_NAME = "en_adcmp_frt_t enFrt";
        private const string EN_BUF_PROP_INSEN_NAME = "en_adcmp_buf_t enBuf";
        private const string EN_TRIG_SEL_PROP_INSEN_NAME = "en_adcmp_trig_sel_t enTrigSel";
        private const string EN_MODE_PROP_INSEN_NAME = "en_adcmp_mode_t enMode";
        private const string EN_OCCP_SEL_PROP_INSEN_NAME = "en_adcmp_occp_sel_t enOccpSel";
        private const string B_COMPARE_FRT_ZERO_MASK_CNT_VAL_PROP_INSEN_NAME = "boolean_t bCompareFrtZeroMaskCntVal";
        private const string B_COMPARE_FRT_PEAK_MASK_CNT_VAL_PROP_INSEN_NAME = "boolean_t bCompareFrtPeakMaskCntVal";
        private const string U8_COMPARE_VAL_PROP_INSEN_NAME = "uint8_t u8CompareVal";

        /* Define Frt channel connect to Acmp */  
        private enum en_adcmp_frt : uint
        {
            /// <summary>
            /// Enum member names are written into the generated C through ToString(), so each name
            /// must match the C enumerator exactly; for example, Frt2ToAdcmp is written as the text
            /// "Frt2ToAdcmp".
            /// </summary>
            Frt0ToAdcmp = 0u,      // connect Frt channel 0 to Acmp
            Frt1ToAdcmp = 1u,      // connect Frt channel 1 to Acmp
            Frt2ToAdcmp = 2u,      // connect Frt channel 2 to Acmp
        }

        /* Define Adcmp buffer type */ 
        private enum en_adcmp_buf : uint
        {
            AdcmpBufDisable     = 0u,   // disable Adcmp buffer function.
            AdcmpBufFrtZero     = 1u,   // Transfer buffer of ACMP and ACMC when counter value of Frt connected= 0x0000.
            AdcmpBufFrtPeak     = 2u,   // Transfer buffer of ACMP and ACMC when counter value of Frt connected= TCCP.
            AdcmpBufFrtZeroPeak = 3u,   // Transfer buffer of ACMP and ACMC both when counter value of Frt connected= 0x0000 and TCCP.
            /// <summary>
            /// Values 4 to 6 are offered and accepted only on FM4 Type3 or later devices, as
            /// decided by GetLegalBufOptions.
            /// </summary>
            AdcmpBufFrtZeroMszcZero = 4u,   // Transfer buffer of ACMP and ACMC when counter value of Frt connected= 0x0000 and zero value detection mask counter value is 0
            AdcmpBufFrtPeakMspcZero = 5u,   // Transfer buffer of ACMP and ACMC when counter value of Frt connected= peak and peak value detection mask counter value is 0
            AdcmpBufFrtZeroMszcZeroOrFrtPeakMspcZero = 6u,  // Transfer buffer of ACMP and ACMC when counter value of Frt connected= 0x0000 and zero value detection mask counter value is 0
                                                            // or counter value of Frt connected= peak and peak value detection mask counter value is 0
        }

        /* Define Mft Adcmp trig mode */ 
        private enum en_adcmp_trig_sel : uint
        {
            AdcmpTrigAdc0Scan = 0u, //AdcmpStartTrig0
            AdcmpTrigAdc0Prio = 1u,  //AdcmpStartTrig1
            AdcmpTrigAdc1Scan = 2u,  //AdcmpStartTrig2
            AdcmpTrigAdc1Prio = 3u,  //AdcmpStartTrig3
            AdcmpTrigAdc2Scan = 4u,  //AdcmpStartTrig4
            AdcmpTrigAdc2Prio = 5u  //AdcmpStartTrig5
        }

        /* Define Adcmp running mode */ 
        private enum en_adcmp_mode : uint
        {
            AdcmpNormalMode = 0u,   // Select Adcmp Normal mode
            AdcmpOffsetMode = 1u,    // Select Adcmp Offset mode
        }

        /* Define Occp channel */ 
        private enum en_adcmp_occp_sel : uint
        {
            AdcmpSelOccp0 = 0u, // select Occp0 channel
            AdcmpSelOccp1 = 1u, // select Occp1 channel
        }

        /// <summary>
        /// Properties are registered in a fixed order: FRT, buffer, trigger, mode, OCCP, and then,
        /// only on FM4 Type3 or later, the two mask-counter flags and the compare value.
        /// </summary>
        public CyAdcmpChBlock(byte channelNum, ICyDcDevice device, CyMftData mft)
            : base(BLOCK_NAME, channelNum, device, mft)
        {
            // The help text shows the C typedef for the user. The list of offered values is passed
            // in the same argument slot where enBuf passes its device-filtered list.
            var enFrtProp = new CyPropDescriptor(
                typeof(en_adcmp_frt),
                "enFrt",
                en_adcmp_frt.Frt0ToAdcmp, // default value
                "Configure Adcmp Frt channel.\r\n\r\n" +
                     "/* Define Frt channel connect to Adcmp */  \r\n" +
                     "typedef enum en_adcmp_frt\r\n" +
                     "{\r\n" +
                         "    Frt0ToAdcmp = 0u, // connect Frt channel 0 to Icu\r\n" +
                         "    Frt1ToAdcmp = 1u, // connect Frt channel 1 to Icu\r\n" +
                         "    Frt2ToAdcmp = 2u, // connect Frt channel 2 to Icu\r\n" +
                     "}en_adcmp_frt_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_adcmp_frt>(),
                null,
                true,
                Enum.GetValues(typeof(en_adcmp_frt)),
                CySerializationMode.H,
                EN_FRT_PROP_INSEN_NAME
            );
            // The FRT choice is checked by ValidateFrtEnabled, which rejects a choice that points
            // at an FRT channel that exists but is not configured.
            AddProperty(enFrtProp, ValidateFrtEnabled);

            // The same helper also runs inside ValidateBufferType, so the choices shown and the
            // values accepted come from one rule. On a device other than FM4 Type3 or later this
            // gives four options, values 0 to 3.
            var legalBufs = GetLegalBufOptions(Device);
            var enBufProp = new CyPropDescriptor(
                typeof(en_adcmp_buf),
                "enBuf",
                en_adcmp_buf.AdcmpBufDisable, // default value
                "Configure Adcmp buffer type.\r\n\r\n" +
                     "/* Define Adcmp buffer type */ \r\n" +
                     "typedef enum en_adcmp_buf\r\n" +
                     "{\r\n" +
                        "    AdcmpBufDisable     = 0u, // disable Adcmp buffer function\r\n" +
                        "    AdcmpBufFrtZero     = 1u, // transfer buffer of ACMP and ACMC when counter value of Frt connected= 0x0000\r\n" +
                        "    AdcmpBufFrtPeak     = 2u, // transfer buffer of ACMP and ACMC when counter value of Frt connected= TCCP\r\n" +
                        "    AdcmpBufFrtZeroPeak = 3u, // transfer buffer of ACMP and ACMC both when counter value of Frt connected= 0x0000 and TCCP\r\n" +
    "#if (PDL_MCU_CORE == PDL_FM4_CORE)\r\n" +
    "    #if (PDL_MCU_TYPE >= PDL_FM4_TYPE3)    \r\n" +
                        "    AdcmpBufFrtZeroMszcZero = 4u,   // transfer buffer of ACMP and ACMC when counter value of Frt connected= 0x0000 and zero value detection mask counter value is 0\r\n" +
                        "    AdcmpBufFrtPeakMspcZero = 5u,   // transfer buffer of ACMP and ACMC when counter value of Frt connected= peak and peak value detection mask counter value is 0\r\n" +
                        "    AdcmpBufFrtZeroMszcZeroOrFrtPeakMspcZero = 6u,  // transfer buffer of ACMP and ACMC when counter value of Frt connected= 0x0000 and zero value detection mask counter value is 0 \r\n" +
                                                        "                                                    // or counter value of Frt connected= peak and peak value detection mask counter value is 0\r\n" +
    "    #endif\r\n" +
    "#endif\r\n" +
                     "}en_adcmp_buf_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_adcmp_buf>(),
                null,
                true,
                legalBufs,
                CySerializationMode.H,
                EN_BUF_PROP_INSEN_NAME
            );
            // A stored buffer value outside the device's legal list, such as 5 on an FM0 device,
            // fails validation.
            AddProperty(enBufProp, ValidateBufferType);

            var enTrigSelProp = new CyPropDescriptor(
                typeof(en_adcmp_trig_sel),
                "enTrigSel",
                en_adcmp_trig_sel.AdcmpTrigAdc0Scan, // default value 
                "Configure Adcmp Trigger type.\r\n\r\n" +
                     "/* Define Mft Adcmp trig mode */\r\n" +
                     "typedef enum en_adcmp_trig_sel\r\n" +
                     "{\r\n" +
                         "    AdcmpTrigAdc0Scan = 0u, // AdcmpStartTrig0\r\n" +
                         "    AdcmpTrigAdc0Prio = 1u, // AdcmpStartTrig1\r\n" +
                         "    AdcmpTrigAdc1Scan = 2u, // AdcmpStartTrig2\r\n" +
                         "    AdcmpTrigAdc1Prio = 3u, // AdcmpStartTrig3\r\n" +
                         "    AdcmpTrigAdc2Scan = 4u, // AdcmpStartTrig4\r\n" +
                         "    AdcmpTrigAdc2Prio = 5u, // AdcmpStartTrig5\r\n" +
                         "    \r\n" +
                     "}en_adcmp_trig_sel_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_adcmp_trig_sel>(),
                null,
                true,
                Enum.GetValues(typeof(en_adcmp_trig_sel)),
                CySerializationMode.H,
                EN_TRIG_SEL_PROP_INSEN_NAME
            );
            // No validator is attached here, and none is attached to mode or OCCP: every enum
            // value is accepted.
            AddProperty(enTrigSelProp);

            var enModeProp = new CyPropDescriptor(
                typeof(en_adcmp_mode),
                "enMode",
                en_adcmp_mode.AdcmpNormalMode, // select Adcmp Normal mode
                "Configure Adcmp Running mode.\r\n\r\n" +
                     "/* Define Adcmp running mode */ \r\n" +
                     "typedef enum en_adcmp_mode\r\n" +
                     "{\r\n" +
                         "    AdcmpNormalMode = 0u, // select Adcmp Normal mode\r\n" +
                         "    AdcmpOffsetMode = 1u, // select Adcmp Offset mode\r\n" +
                     "}en_adcmp_mode_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_adcmp_mode>(),
                null,
                true,
                Enum.GetValues(typeof(en_adcmp_mode)),
                CySerializationMode.H,
                EN_MODE_PROP_INSEN_NAME
            );
            AddProperty(enModeProp);

            var enOccpSelProp = new CyPropDescriptor(
                typeof(en_adcmp_occp_sel),
                "enOccpSel",
                en_adcmp_occp_sel.AdcmpSelOccp0, // select Occp0 channel 
                "Select Adcmp Occp channel.\r\n\r\n" +
                     "/* Define Occp channel */ \r\n" +
                      "typedef enum en_adcmp_occp_sel\r\n" +
                     "{\r\n" +
                         "    AdcmpSelOccp0 = 0u, // select Occp0 channel\r\n" +
                         "    AdcmpSelOccp1 = 1u, // select Occp1 channel\r\n" +
                     "}en_adcmp_occp_sel_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_adcmp_occp_sel>(),
                null,
                true,
                Enum.GetValues(typeof(en_adcmp_occp_sel)),
                CySerializationMode.H,
                EN_OCCP_SEL_PROP_INSEN_NAME
            );
            AddProperty(enOccpSelProp);

            // FM4-Type3 properties
            if (CyDcUtils.IsFM4(Device) && GreaterThanEqualToPdlFm4Type3(Device))
            {
                // These three properties exist only under this device condition. GenerateImplCode
                // reads their getters only under the same condition, so the two checks must stay
                // in step.
                var bCompareFrtZeroMaskCntValProp = new CyPropDescriptor(
                typeof(bool),
                "bCompareFrtZeroMaskCntVal",
                false, // default value
                "TRUE: Comparison is performed with the FRT zero interrupt mask counter.\r\nFALSE: Comparison is not performed with the FRT zero interrupt mask counter.",
                Category,
                B_COMPARE_FRT_ZERO_MASK_CNT_VAL_PROP_INSEN_NAME
                );
                AddProperty(bCompareFrtZeroMaskCntValProp);

                var bCompareFrtPeakMaskCntValProp = new CyPropDescriptor(
                typeof(bool),
                "bCompareFrtPeakMaskCntVal",
                false, // default value
                "TRUE: Comparison is performed with the FRT peak interrupt mask counter.\r\nFALSE: Comparison is not performed with the FRT peak interrupt mask counter.",
                Category,
                B_COMPARE_FRT_PEAK_MASK_CNT_VAL_PROP_INSEN_NAME
                );
                AddProperty(bCompareFrtPeakMaskCntValProp);

                // Defaults to 0. It is written to the C file as a decimal number with a "u"
                // suffix, so 12 becomes "12u".
                var u8CompareValProp = new CyPropDescriptor(
                typeof(byte),
                "u8CompareVal",
                (byte)0x00, // default value
                "Specifies the AD conversion start time by the value to be compared with the FRT interrupt mask counter.",
                Category,
                U8_COMPARE_VAL_PROP_INSEN_NAME
                );
                AddProperty(u8CompareValProp);
            }
        }

        /// <summary>
        /// Builds a new list on each call. Values 0 to 3 are always included. Values 4, 5 and 6 are
        /// added only for FM4 at Type3 or later, which gives seven entries in that case.
        /// </summary>
        private static List<en_adcmp_buf> GetLegalBufOptions(ICyDcDevice device)
        {
            var legalBufOptions = new List<en_adcmp_buf>();

            legalBufOptions.Add(en_adcmp_buf.AdcmpBufDisable);
            legalBufOptions.Add(en_adcmp_buf.AdcmpBufFrtZero);
            legalBufOptions.Add(en_adcmp_buf.AdcmpBufFrtPeak);
            legalBufOptions.Add(en_adcmp_buf.AdcmpBufFrtZeroPeak);

            if (CyDcUtils.IsFM4(device) && GreaterThanEqualToPdlFm4Type3(device))
            {
                legalBufOptions.Add(en_adcmp_buf.AdcmpBufFrtZeroMszcZero);
                legalBufOptions.Add(en_adcmp_buf.AdcmpBufFrtPeakMspcZero);
                legalBufOptions.Add(en_adcmp_buf.AdcmpBufFrtZeroMszcZeroOrFrtPeakMspcZero);
            }

            return legalBufOptions;
        }

        /// <summary>
        /// Rebuilds the legal list for the current Device and leaves the membership check and the
        /// message to the base ValidateLegalOption.
        /// </summary>
        private bool ValidateBufferType(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateLegalOption<en_adcmp_buf>(GetLegalBufOptions(Device), value, out msg);
        }

        /// <summary>
        /// Maps the selected FRT to channel index 0, 1 or 2 and looks up that FRT block in the same
        /// MFT through its data key. For example, Frt1ToAdcmp gives the key for FRT channel 1. If
        /// that block is found and its ShouldConfigure is false, validation fails.
        /// </summary>
        private bool ValidateFrtEnabled(PropertyDescriptor pd, object value, out string msg)
        {
            en_adcmp_frt enFrt = (en_adcmp_frt)value;
            int frtIndex;

            switch (enFrt)
            {
                case en_adcmp_frt.Frt0ToAdcmp:
                    frtIndex = 0;
                    break;

                case en_adcmp_frt.Frt1ToAdcmp:
                    frtIndex = 1;
                    break;

                case en_adcmp_frt.Frt2ToAdcmp:
                    frtIndex = 2;
                    break;

                // An enum value outside the three named members becomes index -1, and the lookup
                // below is still made with it.
                default:
                    frtIndex = -1;
                    break;
            }

            CyMftBlock frtChannel = Mft.GetBlock(CyChBlock.CreateDataKey("FRT", frtIndex));

            // When no block is returned for the key, the check passes without a message.
            if (frtChannel != null)
            {
                if(frtChannel.ShouldConfigure == false)
                {
                    msg = string.Format("Referenced channel, {0}, is not configured.", frtChannel.DataKey);
                    return false;
                }
            }

            // The out parameter must be assigned on every path that returns, so a passing check
            // returns an empty message.
            msg = string.Empty;
            return true;
        }

        #region Properties
        /// <summary>
        /// Each getter reads the current stored value on every access and casts it back to its
        /// declared type. Nothing is cached, so edits show up in the next code generation.
        /// </summary>
        private en_adcmp_frt EnFrt
        {
            get { return (en_adcmp_frt)GetProperty(EN_FRT_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_adcmp_buf EnBuf
        {
            get { return (en_adcmp_buf)GetProperty(EN_BUF_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_adcmp_trig_sel EnTrigSel
        {
            get { return (en_adcmp_trig_sel)GetProperty(EN_TRIG_SEL_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_adcmp_mode EnMode
        {
            get { return (en_adcmp_mode)GetProperty(EN_MODE_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_adcmp_occp_sel EnOccpSel
        {
            get { return (en_adcmp_occp_sel)GetProperty(EN_OCCP_SEL_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BCompareFrtZeroMaskCntVal
        {
            get { return (bool)GetProperty(B_COMPARE_FRT_ZERO_MASK_CNT_VAL_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BCompareFrtPeakMaskCntVal
        {
            get { return (bool)GetProperty(B_COMPARE_FRT_PEAK_MASK_CNT_VAL_PROP_INSEN_NAME).GetValue(null); }
        }

        private byte U8CompareVal
        {
            get { return (byte)GetProperty(U8_COMPARE_VAL_PROP_INSEN_NAME).GetValue(null); }
        }

        /// <summary>
        /// The IsFrt properties give other code a true/false answer for which FRT channel this
        /// ADCMP is tied to.
        /// </summary>
        internal bool IsFrt0
        {
            get { return EnFrt == en_adcmp_frt.Frt0ToAdcmp; }
        }

        internal bool IsFrt1
        {
            get { return EnFrt == en_adcmp_frt.Frt1ToAdcmp; }
        }

        internal bool IsFrt2
        {
            get { return EnFrt == en_adcmp_frt.Frt2ToAdcmp; }
        }
        #endregion

        /// <summary>
        /// The include goes into a set, so several configured ADCMP channels add it only once.
        /// </summary>
        internal override void GetHeaderIncludes(HashSet<string> includes)
        {
            Debug.Assert(Mft != null);

            if (!ShouldConfigure)
                return;

            includes.Add("#include \"mft/mft_adcmp.h\"");
        }

        internal override void GenerateHeaderCode(StringBuilder sb)
        {
            Debug.Assert(Mft != null);

            if (!ShouldConfigure)
                return;

            // The writer receives the base flag IsConfigurationConstant together with the target
            // builder.
            CyCodeWriter writer = new CyCodeWriter(sb, IsConfigurationConstant);
            // The variable name comes from GenerateChannelVarName("Config"), the same call
            // GenerateImplCode uses, so the declaration and the definition name the same struct.
            writer.AddHeaderVarDecl("stc_mft_adcmp_config_t", GenerateChannelVarName("Config"));

            sb.AppendLine();
        }

        internal override void GenerateImplCode(StringBuilder sb)
        {
            Debug.Assert(Mft != null);

            if (!ShouldConfigure)
                return;

            CyCodeWriter writer = new CyCodeWriter(sb, IsConfigurationConstant);


            // Only FM0 and FM4 devices get a struct initializer. On other devices this method
            // writes nothing.
            if (CyDcUtils.IsFM0(Device) || CyDcUtils.IsFM4(Device))
            {
                // Each width is one more than the longest member name written in that case:
                // bCompareFrtZeroMaskCntVal has 25 characters, giving 26, and enTrigSel or
                // enOccpSel has 9, giving 10.
                int maxMemberWidth = CyDcUtils.IsFM4(Device) && GreaterThanEqualToPdlFm4Type3(Device) ? 26 : 10;

                writer.AddStructImplStart("stc_mft_adcmp_config_t", GenerateChannelVarName("Config"));
                
                // ToString() gives the enum member name, and that name becomes the C initializer
                // text.
                writer.AddStructImplValue("enFrt", maxMemberWidth, EnFrt.ToString());
                writer.AddStructImplValue("enBuf", maxMemberWidth, EnBuf.ToString());
                writer.AddStructImplValue("enTrigSel", maxMemberWidth, EnTrigSel.ToString());
                writer.AddStructImplValue("enMode", maxMemberWidth, EnMode.ToString());
                writer.AddStructImplValue("enOccpSel", maxMemberWidth, EnOccpSel.ToString());
                
                // Same condition as the constructor, so the three getters below are read only when
                // their properties were registered.
                if (CyDcUtils.IsFM4 (Device) && GreaterThanEqualToPdlFm4Type3(Device))
                {
                    // GetBoolean_t turns the C# bool into the text written for a boolean_t member.
                    writer.AddStructImplValue("bCompareFrtZeroMaskCntVal", maxMemberWidth, GetBoolean_t(BCompareFrtZeroMaskCntVal));
                    writer.AddStructImplValue("bCompareFrtPeakMaskCntVal", maxMemberWidth, GetBoolean_t(BCompareFrtPeakMaskCntVal));
                    // Adding the byte to a string yields its decimal digits plus "u", so 0 becomes
                    // "0u".
                    writer.AddStructImplValue("u8CompareVal", maxMemberWidth, U8CompareVal + "u");
                }

                writer.AddEndStruct();

                sb.AppendLine();
            } 
        }

        /// <summary>
        /// Builds the define from the MFT unit number; for example, unit 1 gives
        /// PDL_PERIPHERAL_ENABLE_MFT1_ADCMP. The define goes into a set, so several ADCMP channels
        /// on one MFT add it once.
        /// </summary>
        internal override void EnableDefinesInPdlUserFile(HashSet<string> defines)
        {
            if (!ShouldConfigure)
                return;

            var define = String.Format("PDL_PERIPHERAL_ENABLE_MFT{0}_ADCMP", Mft.Number);
            defines.Add(define);
        }

        /// <summary>
        /// Always returns an empty array: this channel adds no schematic instances, and the signal
        /// arguments are not used.
        /// </summary>
        internal override IEnumerable<CyInst> GenerateInsts(CySchematic topSchematic, 
            CyInst mftInst, GarreTecName dttixSignalName, GarreTecName icSignalName, GarreTecName rtoSignalName)
        {
            Debug.Assert(Device != null);

            return new CyInst[0];
        }

        /// <summary>
        /// This channel adds no pins, so the result is always empty.
        /// </summary>
        internal override IEnumerable<string> GetPins()
        {
            return new string[0];
        }
    }
}
