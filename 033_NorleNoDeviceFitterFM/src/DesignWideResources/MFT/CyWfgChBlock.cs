/*
 * Models one waveform generator channel of a multi-function timer unit as a set of editable
 * properties. It turns those settings into generated C configuration code, pin instances and
 * readable descriptions of the channel's outputs. The constructor registers each setting under a
 * key made of the C type and field name, and attaches validators that limit the prescaler, PSEL
 * and DMOD choices by device family and require the paired OCU channels to be configured. The
 * typed getters and the code generators read values back through those same keys, and every
 * generator returns early unless ShouldConfigure is set. GetGateOutput, GetRto0Output and
 * GetRto1Output build text from the mode, GTEN, PGEN, DMOD and PSEL values, using the channel
 * number to map the RTO outputs onto RT indices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterFM.DesignWideResources.MFT
{
    // This block represents the Waveform Generator (WFG)
    internal class CyWfgChBlock : CyChBlock
    {
        #region Public Interface

        internal const string BLOCK_NAME = "WFG"; // same as caption in register map

        /// <summary>
        /// Registers the properties in a fixed order: mode, clock, PSEL, PGEN, GTEN, DMOD, the
        /// interrupt mask (FM4 and FM0 only), the callback and the NVIC switch. Each descriptor's
        /// last argument is the key that the getters, validators and generators later pass to
        /// GetProperty, so changing one of the key constants changes the lookup everywhere at once.
        /// </summary>
        public CyWfgChBlock(byte channelNum, ICyDcDevice device, CyMftData mft)
            : base(BLOCK_NAME, channelNum, device, mft)
        {
            // Attaches ValidateOcuEnabled to the base class's configure property, so switching
            // this channel on is checked against the paired OCU channels rather than against any
            // WFG setting.
            AddValidator(GetProperty(CONFIGURE_PROP_INSEN_NAME), ValidateOcuEnabled);

            CyPropDescriptor enMode = new CyPropDescriptor(
                typeof(en_mft_wfg_mode),
                "enMode",
                en_mft_wfg_mode.WfgThroughMode,
                "Selects WFG operation mode.\r\n\r\n/* WFG operation mode */\r\ntypedef enum en_mft_wfg_mode\r\n{\r\n    WfgThroughMode            = 0u, // through mode\r\n    WfgRtPpgMode              = 1u, // RT-PPG mode\r\n    WfgTimerPpgMode           = 2u, // Timer-PPG mode\r\n    WfgRtDeadTimerMode        = 4u, // RT-dead timer mode\r\n    WfgRtDeadTimerFilterMode  = 5u, // RT-dead timer filter mode\r\n    WfgPpgDeadTimerFilterMode = 6u, // PPG-dead timer filter mode\r\n    WfgPpgDeadTimerMode       = 7u, // PPG-dead timer mode\r\n}en_mft_wfg_mode_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_mft_wfg_mode>(),
                null,
                true,
                Enum.GetValues(typeof(en_mft_wfg_mode)),
                CySerializationMode.Normal,
                EN_MODE_PROP_INSEN_NAME
            );
            // Added without a validator, so any listed mode is accepted.
            AddProperty(enMode);
            CyPropDescriptor enClk = new CyPropDescriptor(
                typeof(en_wfg_timer_clock),
                "enClk",
                en_wfg_timer_clock.WfgPlckDiv1,
                "Clock division of WFG timer.\r\n\r\n/* Enumeration to set count clock prescaler */\r\ntypedef enum en_wfg_timer_clock\r\n{\r\n    WfgPlckDiv1    = 0u, // Prescaler: None\r\n    WfgPlckDiv2    = 1u, // Prescaler: 1/2\r\n    WfgPlckDiv4    = 2u, // Prescaler: 1/4\r\n    WfgPlckDiv8    = 3u, // Prescaler: 1/8\r\n    WfgPlckDiv16   = 4u, // Prescaler: 1/16\r\n    WfgPlckDiv32   = 5u, // Prescaler: 1/32\r\n    WfgPlckDiv64   = 6u, // Prescaler: 1/64\r\n#if (PDL_MCU_CORE == PDL_FM4_CORE) || (PDL_MCU_CORE == PDL_FM0P_CORE)     \r\n    WfgPlckDiv128  = 7u, // Prescaler: 1/128\r\n#endif  \r\n}en_wfg_timer_clock_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_wfg_timer_clock>(),
                null,
                true,
                Enum.GetValues(typeof(en_wfg_timer_clock)),
                CySerializationMode.Normal,
                EN_CLK_PROP_INSEN_NAME
            );
            // The clock list offers every prescaler, including 1/128, and ValidatePClkDiv then
            // rejects any value that GetLegalPclkDivOptions drops for the current device.
            AddProperty(enClk, ValidatePClkDiv);
            // Unlike the other enum properties, the offered PSEL values come from
            // GetLegalPselOptions, which leaves out PselBits11B, and ValidatePsel checks against
            // that same list.
            CyPropDescriptor enPselBits = new CyPropDescriptor(
                typeof(en_psel_bits),
                "enPselBits",
                en_psel_bits.PselBits00B,
                "Selects CH_PPG signal input source.\r\n\r\n/* Enumeration of PSEL bits setting */\r\ntypedef enum en_psel_bits\r\n{\r\n    PselBits00B = 0u, // PSEL == b'00\r\n    PselBits01B = 1u, // PSEL == b'01\r\n    PselBits10B = 2u, // PSEL == b'10\r\n    PselBits11B = 3u, // PSEL == b'11\r\n  \r\n}en_psel_bits_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_psel_bits>(),
                null,
                true,
                GetLegalPselOptions(),
                CySerializationMode.Normal,
                EN_PSEL_BITS_PROP_INSEN_NAME
            );
            AddProperty(enPselBits, ValidatePsel);
            CyPropDescriptor enPgenBits = new CyPropDescriptor(
                typeof(en_pgen_bits),
                "enPgenBits",
                en_pgen_bits.PgenBits00B,
                "Selects CH_PPG signal input apply conditions.\r\n\r\n/* Enumeration of PGEN bits setting */\r\ntypedef enum en_pgen_bits\r\n{\r\n    PgenBits00B  = 0u, // PGEN == b'00\r\n    PgenBits01B  = 1u, // PGEN == b'01 \r\n    PgenBits10B  = 2u, // PGEN == b'10\r\n    PgenBits11B  = 3u, // PGEN == b'11\r\n    \r\n}en_pgen_bits_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_pgen_bits>(),
                null,
                true,
                Enum.GetValues(typeof(en_pgen_bits)),
                CySerializationMode.Normal,
                EN_PGEN_BITS_PROP_INSEN_NAME
            );
            // PGEN and GTEN accept every enum value, and neither has a validator.
            AddProperty(enPgenBits);
            CyPropDescriptor enGtenBits = new CyPropDescriptor(
                typeof(en_gten_bits),
                "enGtenBits",
                en_gten_bits.GtenBits00B,
                "Selects CH_GATE signal output conditions.\r\n\r\n/* Enumeration of GTEN bits setting */\r\ntypedef enum en_gten_bits\r\n{\r\n    GtenBits00B = 0u, // GTEN == b'00\r\n    GtenBits01B = 1u, // GTEN == b'01\r\n    GtenBits10B = 2u, // GTEN == b'10 \r\n    GtenBits11B = 3u, // GTEN == b'11\r\n  \r\n}en_gten_bits_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_gten_bits>(),
                null,
                true,
                Enum.GetValues(typeof(en_gten_bits)),
                CySerializationMode.Normal,
                EN_GTEN_BITS_INSEN_NAME
            );
            AddProperty(enGtenBits);
            CyPropDescriptor enDmodBits = new CyPropDescriptor(
                typeof(en_dmod_bits),
                "enDmodBits",
                en_dmod_bits.DmodBits00B,
                "Selects RTO output signal polarity.\r\n\r\n/* Enumeration of DMOD bit setting */\r\ntypedef enum en_dmod_bits\r\n{\r\n    DmodBits00B = 0u, // output RTO(1) and RTO(0) signals without changing the level\r\n    DmodBits01B = 1u, // output both RTO(1) and RTO(0) signals reversed\r\n#if (PDL_MCU_CORE == PDL_FM4_CORE) ||  (PDL_MCU_CORE == PDL_FM0P_CORE)   \r\n    DmodBits10B = 2u, // Outputs the RTO(0) signal reversed, outputs the RTO(1) signal without changing the level.\r\n    DmodBits11B = 3u, // Outputs the RTO(0) signal without changing the level, Outputs the RTO(1) signal reversed.\r\n#endif    \r\n}en_dmod_bits_t;",
                Category,
                null,
                new CyEnumDisplayNameTypeConverter<en_dmod_bits>(),
                null,
                true,
                Enum.GetValues(typeof(en_dmod_bits)),
                CySerializationMode.Normal,
                EN_DMOD_BITS_PROP_INSEN_NAME
            );
            // DMOD offers all four values, and ValidateDmod rejects 10B and 11B on devices that
            // are neither FM4 nor FM0.
            AddProperty(enDmodBits, ValidateDmod);

            // The interrupt mask property is created only for FM4 and FM0. GenerateImplCode
            // repeats this device check before reading BWfgimerIrqMask, so the two checks must
            // stay in step.
            if (CyDcUtils.IsFM4(Device) || CyDcUtils.IsFM0(Device))
            {
                CyPropDescriptor bWfgimerIrqMask = new CyPropDescriptor(
                    typeof(bool),
                    "bWfgimerIrqMask",
                    false,
                    "TRUE: mask timer interrupt, FALSE: don't mask timer interrupt.",
                    Category,
                    B_WFG_IMER_IRQ_MASK_PROP_INSEN_NAME
                );
                AddProperty(bWfgimerIrqMask);
            }

            // An empty callback name means no interrupt. IrqEnabled and GenerateHeaderCode both
            // test this string for null or empty.
            CyPropDescriptor pfnWfgTimerIrqCallback = new CyPropDescriptor(
                typeof(String),
                "pfnWfgTimerIrqCallback",
                String.Empty,
                "Callback function for the WFG timer interrupt.",
                Category,
                null,
                null,
                null,
                false,
                null,
                CySerializationMode.Normal,
                PFN_WFG_TIMER_IRQ_CALLBACK_PROP_INSEN_NAME
            );
            AddProperty(pfnWfgTimerIrqCallback, ValidateWfgTimerInterruptCallback);

            // bTouchNvic defaults to false and is written to the initializer inside the interrupt
            // preprocessor block.
            CyPropDescriptor bTouchNvic = new CyPropDescriptor(
                typeof(bool),
                "bTouchNvic",
                false,
                "TRUE: Enable NVIC, FALSE: don't enable NVIC.",
                Category,
                B_TOUCH_NVIC_PROP_INSEN_NAME
            );
            AddProperty(bTouchNvic);
        }

        /// <summary>
        /// Returns a new list of PSEL values 00B, 01B and 10B on every call. Unlike the DMOD and
        /// clock lists, it does not depend on the device.
        /// </summary>
        private List<en_psel_bits> GetLegalPselOptions()
        {
            return
                new List<en_psel_bits> { en_psel_bits.PselBits00B, en_psel_bits.PselBits01B, en_psel_bits.PselBits10B };
        }

        /// <summary>
        /// Builds the DMOD list from every enum value, then removes the two single-side reversal
        /// values unless the device is FM0 or FM4. For example, a device that is neither keeps only
        /// 00B and 01B.
        /// </summary>
        private static List<en_dmod_bits> GetLegalDmodOptions(ICyDcDevice device)
        {
            var options = new List<en_dmod_bits>();
            foreach (en_dmod_bits option in Enum.GetValues(typeof(en_dmod_bits)))
            {
                options.Add(option);
            }

            // remove the invalid options for devices that don't support them
            if (!CyDcUtils.IsFM0(device) && !CyDcUtils.IsFM4(device))
            {
                options.Remove(en_dmod_bits.DmodBits10B);
                options.Remove(en_dmod_bits.DmodBits11B);
            }

            return options;
        }

        /// <summary>
        /// Starts from all eight prescalers and removes WfgPlckDiv128 unless the device is FM0 or
        /// FM4, so other devices keep 1/1 through 1/64.
        /// </summary>
        private static List<en_wfg_timer_clock> GetLegalPclkDivOptions(ICyDcDevice device)
        {
            var options = new List<en_wfg_timer_clock>();
            foreach (en_wfg_timer_clock option in Enum.GetValues(typeof(en_wfg_timer_clock)))
            {
                options.Add(option);
            }

            // remove the invalid options for devices that don't support them
            if (!CyDcUtils.IsFM0(device) && !CyDcUtils.IsFM4(device))
            {
                options.Remove(en_wfg_timer_clock.WfgPlckDiv128);
            }

            return options;
        }

        /// <summary>
        /// Passes the label "WFG timer" to the shared ValidateInterruptCallback so that its message
        /// names this interrupt.
        /// </summary>
        private bool ValidateWfgTimerInterruptCallback(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateInterruptCallback("WFG timer", value, out msg);
        }

        /// <summary>
        /// Checks against the same fixed list that supplied the PSEL options.
        /// </summary>
        private bool ValidatePsel(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateLegalOption(GetLegalPselOptions(), value, out msg);
        }

        /// <summary>
        /// These validators rebuild the legal list each time they run and hand it to
        /// ValidateLegalOption. The device is therefore read when the value is checked, not when
        /// the property was created.
        /// </summary>
        private bool ValidateDmod(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateLegalOption(GetLegalDmodOptions(Device), value, out msg);
        }

        private bool ValidatePClkDiv(PropertyDescriptor pd, object value, out string msg)
        {
            return ValidateLegalOption(GetLegalPclkDivOptions(Device), value, out msg);
        }

        /// <summary>
        /// Channel numbers 10, 32 and 54 each pair with two OCU blocks (0 and 1, 2 and 3, 4 and 5).
        /// Any other channel number leaves the list empty, and the check passes. For example,
        /// channel 32 looks up OCU 2 and OCU 3 and fails on the first one that exists but is not
        /// configured. A block that GetBlock does not return is skipped rather than reported.
        /// </summary>
        private bool ValidateOcuEnabled(PropertyDescriptor pd, object value, out string msg)
        {
            var referencedBlockIds = new List<int>();
            byte channelNumber = ChannelNumber;
            switch (channelNumber)
            {
                case 10:
                    referencedBlockIds.Add(0);
                    referencedBlockIds.Add(1);
                    break;
                case 32:
                    referencedBlockIds.Add(2);
                    referencedBlockIds.Add(3);
                    break;
                case 54:
                    referencedBlockIds.Add(4);
                    referencedBlockIds.Add(5);
                    break;
            }
            foreach (var referencedId in referencedBlockIds)
            {
                var ocuBlock = Mft.GetBlock(CreateDataKey("OCU", referencedId));
                if ((ocuBlock != null) && !ocuBlock.ShouldConfigure)
                {
                    msg = String.Format("Referenced channel, {0}, is not configured.", ocuBlock.DataKey);
                    return false;
                }
            }
            // msg is an out parameter, so the success path must also assign it.
            msg = String.Empty;
            return true;
        }

        #endregion

        #region Private Interface

        /// <summary>
        /// Each key is the C field declaration, type then name. It serves as the descriptor's key
        /// in the constructor and as the GetProperty lookup everywhere else.
        /// </summary>
        private const string EN_MODE_PROP_INSEN_NAME = "en_mft_wfg_mode_t enMode";
        private const string EN_GTEN_BITS_INSEN_NAME = "en_gten_bits_t enGtenBits";
        private const string EN_PSEL_BITS_PROP_INSEN_NAME = "en_psel_bits_t enPselBits";
        private const string EN_PGEN_BITS_PROP_INSEN_NAME = "en_pgen_bits_t enPgenBits";
        private const string EN_DMOD_BITS_PROP_INSEN_NAME = "en_dmod_bits_t enDmodBits";
        private const string EN_CLK_PROP_INSEN_NAME = "en_wfg_timer_clock_t enClk";
        private const string B_WFG_IMER_IRQ_MASK_PROP_INSEN_NAME = "boolean_t bWfgimerIrqMask";
        private const string PFN_WFG_TIMER_IRQ_CALLBACK_PROP_INSEN_NAME = "func_ptr_t pfnWfgTimerIrqCallback";
        private const string B_TOUCH_NVIC_PROP_INSEN_NAME = "boolean_t bTouchNvic";

        /// <summary>
        /// GenerateImplCode writes these members by name with ToString(), so each name must match
        /// the C enumerator in the description text. No mode has the value 3.
        /// </summary>
        private enum en_mft_wfg_mode : uint
        {
            WfgThroughMode = 0x0u,// through mode
            WfgRtPpgMode = 0x1u,// RT-PPG mode
            WfgTimerPpgMode = 0x2u,// Timer-PPG mode
            WfgRtDeadTimerMode = 0x4u,// RT-dead timer mode
            WfgRtDeadTimerFilterMode = 0x5u,// RT-dead timer filter mode
            WfgPpgDeadTimerFilterMode = 0x6u,// PPG-dead timer filter mode
            WfgPpgDeadTimerMode = 0x7u,// PPG-dead timer mode
        }

        private enum en_gten_bits : uint
        {
            GtenBits00B = 0x0u,// GTEN == b'00
            GtenBits01B = 0x1u,// GTEN == b'01
            GtenBits10B = 0x2u,// GTEN == b'10 
            GtenBits11B = 0x3u,// GTEN == b'11
        }

        /// <summary>
        /// GetPpgInput uses the PSEL number as the PPG index, so these values must stay 0 to 3.
        /// </summary>
        private enum en_psel_bits : uint
        {
            PselBits00B = 0x0u,// PSEL == b'00
            PselBits01B = 0x1u,// PSEL == b'01
            PselBits10B = 0x2u,// PSEL == b'10
            PselBits11B = 0x3u,// PSEL == b'11
        }

        private enum en_pgen_bits : uint
        {
            PgenBits00B = 0x0u,// PGEN == b'00
            PgenBits01B = 0x1u,// PGEN == b'01 
            PgenBits10B = 0x2u,// PGEN == b'10
            PgenBits11B = 0x3u,// PGEN == b'11
        }

        /// <summary>
        /// DMOD 10B reverses only RTO0 and 11B reverses only RTO1. GetRto0Output and GetRto1Output
        /// each add "[Reversed]" for 01B and for their own single-side value.
        /// </summary>
        private enum en_dmod_bits : uint
        {
            DmodBits00B = 0x0u, // output RTO(1) and RTO(0) signals without changing the level
            DmodBits01B = 0x1u, // output both RTO(1) and RTO(0) signals reversed
            DmodBits10B = 0x2u, // Outputs the RTO(0) signal reversed, outputs the RTO(1) signal without changing the level.
            DmodBits11B = 0x3u, // Outputs the RTO(0) signal without changing the level, Outputs the RTO(1) signal reversed.
        }

        /// <summary>
        /// Values run by prescaler step, from 0 for no division up to 7 for 1/128.
        /// GetLegalPclkDivOptions removes the last one on devices other than FM0 and FM4.
        /// </summary>
        private enum en_wfg_timer_clock : uint
        {
            WfgPlckDiv1 = 0x0u,// Prescaler: None
            WfgPlckDiv2 = 0x1u,// Prescaler: 1/2
            WfgPlckDiv4 = 0x2u,// Prescaler: 1/4
            WfgPlckDiv8 = 0x3u,// Prescaler: 1/8
            WfgPlckDiv16 = 0x4u,// Prescaler: 1/16
            WfgPlckDiv32 = 0x5u,// Prescaler: 1/32
            WfgPlckDiv64 = 0x6u,// Prescaler: 1/64
            WfgPlckDiv128 = 0x7u,// Prescaler: 1/128
        }

        /// <summary>
        /// True once a callback name has been entered. EnableDefinesInPdlUserFile uses it to decide
        /// whether to add the unit's WFG interrupt define.
        /// </summary>
        internal bool IrqEnabled
        {
            get
            {
                return !String.IsNullOrEmpty(PfnWfgTimerIrqCallback);
            }
        }

        /// <summary>
        /// These getters read the stored value through the key constants on every call, so they
        /// reflect the latest edit and keep no copy of their own.
        /// </summary>
        private en_mft_wfg_mode EnMode
        {
            get { return (en_mft_wfg_mode)GetProperty(EN_MODE_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_gten_bits EnGtenBits
        {
            get { return (en_gten_bits)GetProperty(EN_GTEN_BITS_INSEN_NAME).GetValue(null); }
        }

        private en_psel_bits EnPselBits
        {
            get { return (en_psel_bits)GetProperty(EN_PSEL_BITS_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_pgen_bits EnPgenBits
        {
            get { return (en_pgen_bits)GetProperty(EN_PGEN_BITS_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_dmod_bits EnDmodBits
        {
            get { return (en_dmod_bits)GetProperty(EN_DMOD_BITS_PROP_INSEN_NAME).GetValue(null); }
        }

        private en_wfg_timer_clock EnClk
        {
            get { return (en_wfg_timer_clock)GetProperty(EN_CLK_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BWfgimerIrqMask
        {
            get { return (bool)GetProperty(B_WFG_IMER_IRQ_MASK_PROP_INSEN_NAME).GetValue(null); }
        }

        private string PfnWfgTimerIrqCallback
        {
            get { return (string)GetProperty(PFN_WFG_TIMER_IRQ_CALLBACK_PROP_INSEN_NAME).GetValue(null); }
        }

        private bool BTouchNvic
        {
            get { return (bool)GetProperty(B_TOUCH_NVIC_PROP_INSEN_NAME).GetValue(null); }
        }

        /// <summary>
        /// Describes which signals drive CH_GATE. GTEN 00B gives "0" in every mode, and so do
        /// through mode and both RT dead-timer modes. RT-PPG and both PPG dead-timer modes map GTEN
        /// 01B, 10B and 11B to the channel's first RT name, its second or both. Timer-PPG maps them
        /// to the timer active flags. For example, channel 32 in RT-PPG mode with GTEN 11B returns
        /// RT2 and RT3.
        /// </summary>
        internal string[] GetGateOutput()
        {
            var pdEnMode = GetProperty(EN_MODE_PROP_INSEN_NAME);
            var enMode = (en_mft_wfg_mode)pdEnMode.GetValue(null);
            var pdEnGtenBits = GetProperty(EN_GTEN_BITS_INSEN_NAME);
            var enGtenBits = (en_gten_bits)pdEnGtenBits.GetValue(null);

            // GTEN == 0b00 : output between CH_GATE_0 and CH_GATE_1 is disconnected
            if (0 == enGtenBits)
            {
                return new[] { "0" };
            }

            // otherwise, use the EN_MODE to determine which options are available for the GTEN selection
            switch (enMode)
            {
                case en_mft_wfg_mode.WfgThroughMode:
                case en_mft_wfg_mode.WfgRtDeadTimerMode:
                case en_mft_wfg_mode.WfgRtDeadTimerFilterMode:
                    return new[] { "0" };
                // GTEN == 0b01
                // GTEN == 0b10
                // GTEN == 0b11
                case en_mft_wfg_mode.WfgRtPpgMode:
                case en_mft_wfg_mode.WfgPpgDeadTimerFilterMode:
                case en_mft_wfg_mode.WfgPpgDeadTimerMode:
                    switch (enGtenBits)
                    {
                        case en_gten_bits.GtenBits01B:
                            return new[] { "RT" + RT_0 };
                        case en_gten_bits.GtenBits10B:
                            return new[] { "RT" + RT_1 };
                        case en_gten_bits.GtenBits11B:
                            return new[] { "RT" + RT_0, "RT" + RT_1 };
                    }
                    break;
                case en_mft_wfg_mode.WfgTimerPpgMode:
                    switch (enGtenBits)
                    {
                        case en_gten_bits.GtenBits01B:
                            return new[] { "WFG timer active flag 0" };
                        case en_gten_bits.GtenBits10B:
                            return new[] { "WFG timer active flag 1" };
                        case en_gten_bits.GtenBits11B:
                            return new[] { "WFG timer active flag 0", "WFG timer active flag 1" };
                    }
                    break;
            }
            // Reached only when the mode and GTEN values match none of the cases above. It returns
            // an empty array rather than null.
            return new string[0];
        }

        /// <summary>
        /// Builds a text description of RTO0 from the mode, PGEN, PSEL and DMOD. In through, RT-PPG
        /// and Timer-PPG modes, PGEN 01B or 11B (low bit set) brings in the PPG signal, and the
        /// dead-timer modes ignore PGEN. For example, channel 10 in through mode with PGEN 01B,
        /// PSEL 10B and DMOD 01B yields "[Reversed] PPG2".
        /// </summary>
        internal string GetRto0Output()
        {
            var pdEnMode = GetProperty(EN_MODE_PROP_INSEN_NAME);
            var enMode = (en_mft_wfg_mode)pdEnMode.GetValue(null);
            var pdPgenBits = GetProperty(EN_PGEN_BITS_PROP_INSEN_NAME);
            var enPgenBits = (en_pgen_bits)pdPgenBits.GetValue(null);
            var pdDmodBits = GetProperty(EN_DMOD_BITS_PROP_INSEN_NAME);
            var enDmodBits = (en_dmod_bits)pdDmodBits.GetValue(null);

            string usageDescription = String.Empty;
            switch (enMode)
            {
                // RTO_0 == RT0
                case en_mft_wfg_mode.WfgThroughMode:
                    switch (enPgenBits)
                    {
                        // output RT0
                        case en_pgen_bits.PgenBits00B:
                        case en_pgen_bits.PgenBits10B:
                            usageDescription = "RT" + RT_0;
                            break;
                        // output PPG
                        case en_pgen_bits.PgenBits01B:
                        case en_pgen_bits.PgenBits11B:
                            usageDescription = "PPG" + GetPpgInput();
                            break;
                    }
                    break;
                // Path input: RT0 (RTI0)
                case en_mft_wfg_mode.WfgRtPpgMode:
                    switch (enPgenBits)
                    {
                        // output RT0
                        case en_pgen_bits.PgenBits00B:
                        case en_pgen_bits.PgenBits10B:
                            usageDescription = "RT" + RT_0;
                            break;
                        // output PPG(output on RT0 path)
                        case en_pgen_bits.PgenBits01B:
                        case en_pgen_bits.PgenBits11B:
                            usageDescription = String.Format("{0} & {1}", "RT" + RT_0, "PPG" + GetPpgInput());
                            break;
                    }
                    break;
                // Path input: Timer (waveform generator timer output)
                case en_mft_wfg_mode.WfgTimerPpgMode:
                    switch (enPgenBits)
                    {
                        // output Timer
                        case en_pgen_bits.PgenBits00B:
                        case en_pgen_bits.PgenBits10B:
                            usageDescription = "WFG timer active flag 0";
                            break;
                        // output Timer AND PPG(output on RT0 path)
                        case en_pgen_bits.PgenBits01B:
                        case en_pgen_bits.PgenBits11B:
                            usageDescription = String.Format(
                                "{0} & {1}",
                                "WFG timer active flag 0",
                                "PPG" + GetPpgInput()
                                );
                            break;
                    }
                    break;
                case en_mft_wfg_mode.WfgRtDeadTimerMode:
                    usageDescription = String.Format("Start WFG timer from RT{0} signal and outputs the generated non-overlap signal.", RT_1);
                    break;
                case en_mft_wfg_mode.WfgRtDeadTimerFilterMode:
                    usageDescription = String.Format(
                            "Performs pulse width filtering process via pulse counter to RT{0}" +
                            "signal. Starts WFG timer from the processed signal, and outputs the generated non-overlap signal.",
                            RT_1
                            );
                    break;
                case en_mft_wfg_mode.WfgPpgDeadTimerFilterMode:
                    usageDescription = String.Format(
                            "Performs pulse width filtering process via pulse counter to PPG{0}" +
                            "signal. Starts WFG timer from the processed signal, and outputs the generated non-overlap signal.",
                            GetPpgInput()
                            );
                    break;
                case en_mft_wfg_mode.WfgPpgDeadTimerMode:
                    usageDescription = "Start WFG timer from PPG" + GetPpgInput() + " signal and outputs the generated non-overlap signal.";
                    break;
            }
            // en_dmod_bits_t
            if (!String.IsNullOrEmpty(usageDescription))
            {
                // The prefix is added only when a description was produced, so an unmatched mode
                // still returns an empty string. RTO0 is reversed by DMOD 01B and 10B.
                switch (enDmodBits)
                {
                    case en_dmod_bits.DmodBits01B:
                    case en_dmod_bits.DmodBits10B:
                        usageDescription = "[Reversed] " + usageDescription;
                        break;
                }
            }
            return usageDescription;
        }

        /// <summary>
        /// Mirrors GetRto0Output for RTO1, using PGEN's high bit instead: 10B or 11B brings in the
        /// PPG signal, and timer active flag 1 replaces flag 0. For example, channel 54 in RT-PPG
        /// mode with PGEN 10B and PSEL 00B yields "RT5 &amp; PPG0".
        /// </summary>
        internal string GetRto1Output()
        {
            var pdEnMode = GetProperty(EN_MODE_PROP_INSEN_NAME);
            var enMode = (en_mft_wfg_mode)pdEnMode.GetValue(null);
            var pdPgenBits = GetProperty(EN_PGEN_BITS_PROP_INSEN_NAME);
            var enPgenBits = (en_pgen_bits)pdPgenBits.GetValue(null);
            var pdDmodBits = GetProperty(EN_DMOD_BITS_PROP_INSEN_NAME);
            var enDmodBits = (en_dmod_bits)pdDmodBits.GetValue(null);

            // en_mft_wfg_mode_t
            string usageDescription = String.Empty;
            switch (enMode)
            {
                // RTO_1 == RT1
                case en_mft_wfg_mode.WfgThroughMode:
                    switch (enPgenBits)
                    {
                        // output RT1
                        case en_pgen_bits.PgenBits00B:
                        case en_pgen_bits.PgenBits01B:
                            usageDescription = "RT" + RT_1;
                            break;
                        // output PPG
                        case en_pgen_bits.PgenBits10B:
                        case en_pgen_bits.PgenBits11B:
                            usageDescription = "PPG" + GetPpgInput();
                            break;
                    }
                    break;
                // Path input: RT1 (RTI1)
                case en_mft_wfg_mode.WfgRtPpgMode:
                    switch (enPgenBits)
                    {
                        // output RT1
                        case en_pgen_bits.PgenBits00B:
                        case en_pgen_bits.PgenBits01B:
                            usageDescription = "RT" + RT_1;
                            break;
                        // output PPG(output on RT1 path)
                        case en_pgen_bits.PgenBits10B:
                        case en_pgen_bits.PgenBits11B:
                            usageDescription = String.Format("{0} & {1}", "RT" + RT_1, "PPG" + GetPpgInput());
                            break;
                    }
                    break;
                // Path input: Timer (waveform generator timer output)
                case en_mft_wfg_mode.WfgTimerPpgMode:
                    switch (enPgenBits)
                    {
                        // output Timer
                        case en_pgen_bits.PgenBits00B:
                        case en_pgen_bits.PgenBits01B:
                            usageDescription = "WFG timer active flag 1";
                            break;
                        // output Timer AND PPG(output on RT1 path)
                        case en_pgen_bits.PgenBits10B:
                        case en_pgen_bits.PgenBits11B:
                            usageDescription = String.Format(
                                "{0} & {1}",
                                "WFG timer active flag 1",
                                "PPG" + GetPpgInput()
                                );
                            break;
                    }
                    break;
                case en_mft_wfg_mode.WfgRtDeadTimerMode:
                    usageDescription = String.Format("Start WFG timer from RT{0} signal and outputs the generated non-overlap signal.", RT_1);
                    break;
                case en_mft_wfg_mode.WfgRtDeadTimerFilterMode:
                    usageDescription = String.Format(
                        "Performs pulse width filtering process via pulse counter to RT{0}" +
                        "signal. Starts WFG timer from the processed signal, and outputs the generated non-overlap signal.",
                        RT_1
                        );
                    break;
                case en_mft_wfg_mode.WfgPpgDeadTimerFilterMode:
                    usageDescription = String.Format(
                        "Performs pulse width filtering process via pulse counter to PPG{0}" +
                        "signal. Starts WFG timer from the processed signal, and outputs the generated non-overlap signal.",
                        GetPpgInput()
                        );
                    break;
                case en_mft_wfg_mode.WfgPpgDeadTimerMode:
                    usageDescription = "Start WFG timer from PPG" + GetPpgInput() + " signal and outputs the generated non-overlap signal.";
                    break;
            }
            // en_dmod_bits_t
            if (!String.IsNullOrEmpty(usageDescription))
            {
                // RTO1 is reversed by DMOD 01B and 11B, the counterpart of RTO0's 01B and 10B.
                switch (enDmodBits)
                {
                    case en_dmod_bits.DmodBits01B:
                    case en_dmod_bits.DmodBits11B:
                        usageDescription = "[Reversed] " + usageDescription;
                        break;
                }
            }
            return usageDescription;
        }

        /// <summary>
        /// Casts the PSEL enum to its number, so PselBits01B gives 1 and the callers print PPG1.
        /// </summary>
        internal uint GetPpgInput()
        {
            var pdPselBits = GetProperty(EN_PSEL_BITS_PROP_INSEN_NAME);
            var enPselBits = (en_psel_bits)pdPselBits.GetValue(null);
            return (uint)enPselBits; // same as the names 
        }

        /// <summary>
        /// The RT index behind RTO0 is the units digit of the channel number: 0, 2 and 4 for
        /// channels 10, 32 and 54. Any other channel gives -1.
        /// </summary>
        private int RT_0
        {
            get
            {
                switch (ChannelNumber)
                {
                    case 10:
                        return 0; // CH 10 : RTO 0 = RT 0
                    case 32:
                        return 2; // CH 32 : RTO 0 = RT 2
                    case 54:
                        return 4; // CH 54 : RTO 0 = RT 4
                    default:
                        return -1;
                }
            }
        }

        /// <summary>
        /// The RT index behind RTO1 is the tens digit of the channel number: 1, 3 and 5 for
        /// channels 10, 32 and 54, and -1 for any other channel.
        /// </summary>
        private int RT_1
        {
            get
            {
                switch (ChannelNumber)
                {
                    case 10:
                        return 1; // CH 10 : RTO 1 = RT 1
                    case 32:
                        return 3; // CH 32 : RTO 1 = RT 3
                    case 54:
                        return 5; // CH 54 : RTO 1 = RT 5
                    default:
                        return -1;
                }
            }
        }

        /// <summary>
        /// Adds the WFG driver header only for configured channels. The set keeps one copy when
        /// several channels add the same line.
        /// </summary>
        internal override void GetHeaderIncludes(HashSet<string> includes)
        {
            if (!ShouldConfigure)
            {
                return;
            }
            includes.Add("#include \"mft/mft_wfg.h\"");
        }

        /// <summary>
        /// Defines are made per MFT unit, not per channel. With Mft.Number 1 the peripheral define
        /// is PDL_PERIPHERAL_ENABLE_MFT1_WFG, and the set keeps one copy however many channels of
        /// that unit are configured. The interrupt define is added only when this channel has a
        /// callback.
        /// </summary>
        internal override void EnableDefinesInPdlUserFile(HashSet<string> defines)
        {
            if (!ShouldConfigure)
            {
                return;
            }

            string define = String.Format("PDL_PERIPHERAL_ENABLE_MFT{0}_WFG", Mft.Number);
            defines.Add(define);

            if (IrqEnabled)
            {
                define = String.Format("PDL_INTERRUPT_ENABLE_MFT{0}_WFG", Mft.Number);
                defines.Add(define);
            }
        }

        /// <summary>
        /// Declares the channel's stc_wfg_config_t variable in the header. When a callback name is
        /// set, it also declares that callback against the variable's pfnWfgTimerIrqCallback
        /// member. The trailing blank line separates one channel's output from the next.
        /// </summary>
        internal override void GenerateHeaderCode(StringBuilder sb)
        {
            if (!ShouldConfigure)
            {
                return;
            }

            var code = new CyCodeWriter(sb, IsConfigurationConstant);
            var varName = GenerateChannelVarName("Config");
            code.AddHeaderVarDecl("stc_wfg_config_t", varName);

            string pfnIrqCallback = PfnWfgTimerIrqCallback;
            if (!String.IsNullOrEmpty(pfnIrqCallback))
            {
                code.AddHeaderIrqCallbackDecl(varName + "->pfnWfgTimerIrqCallback", pfnIrqCallback);
            }

            sb.AppendLine();
        }

        /// <summary>
        /// Writes the stc_wfg_config_t initializer under the same variable name as
        /// GenerateHeaderCode, since both call GenerateChannelVarName("Config"). Enum fields are
        /// written by member name through ToString().
        /// </summary>
        internal override void GenerateImplCode(StringBuilder sb)
        {
            if (!ShouldConfigure)
            {
                return;
            }

            var code = new CyCodeWriter(sb, IsConfigurationConstant);
            // The same alignment value is passed to every field so that the initializer's values
            // line up.
            const int alignVal = 23; // for: bWfgimerIrqMask

            // struc and var name
            code.AddStructImplStart("stc_wfg_config_t", GenerateChannelVarName("Config"));

            code.AddStructImplValue("enMode", alignVal, EnMode.ToString());
            code.AddStructImplValue("enGtenBits", alignVal, EnGtenBits.ToString());
            code.AddStructImplValue("enPselBits", alignVal, EnPselBits.ToString());
            code.AddStructImplValue("enPgenBits", alignVal, EnPgenBits.ToString());
            code.AddStructImplValue("enDmodBits", alignVal, EnDmodBits.ToString());
            code.AddStructImplValue("enClk", alignVal, EnClk.ToString());

            // The interrupt-related fields sit inside a preprocessor block that tests the WFG
            // interrupt switches of units 0, 1 and 2. They are therefore compiled when any of
            // those units turns its switch on, not only this channel's unit.
            code.AddLine("#if (PDL_INTERRUPT_ENABLE_MFT0_WFG == PDL_ON) || \\", false);
            code.AddLine("\t(PDL_INTERRUPT_ENABLE_MFT1_WFG == PDL_ON) || \\", false);
            code.AddLine("\t(PDL_INTERRUPT_ENABLE_MFT2_WFG == PDL_ON)", false);

            // Matches the constructor's device check. On other devices the mask property was never
            // added, so it must not be read.
            if (CyDcUtils.IsFM4(Device) || CyDcUtils.IsFM0(Device))
            {
                code.AddStructImplValue("bWfgimerIrqMask", alignVal, GetBoolean_t(BWfgimerIrqMask));
            }

            // The stored callback name may be empty when no callback was entered, and
            // GetIrqCallbackValue turns it into the initializer value.
            code.AddStructImplValue("pfnWfgTimerIrqCallback", alignVal, GetIrqCallbackValue(PfnWfgTimerIrqCallback));
            code.AddStructImplValue("bTouchNvic", alignVal, GetBoolean_t(BTouchNvic));
            code.AddLine("#endif", false);

            // Closes the initializer opened by AddStructImplStart, so every field line, including
            // the preprocessor lines, must come between the two.
            code.AddEndStruct();

            sb.AppendLine();
        }

        /// <summary>
        /// Creates two digital output pins named after the channel's RT indices, both on the RTO
        /// signal. For channel 32 these are RTO2 and RTO3. Because this is an iterator,
        /// ShouldConfigure is tested when enumeration begins, not when the method is called.
        /// </summary>
        internal override IEnumerable<CyInst> GenerateInsts(
            CySchematic topSchematic,
            CyInst mftInst,
            GarreTecName dttixSignalName,
            GarreTecName icSignalName,
            GarreTecName rtoSignalName)
        {
            if (ShouldConfigure)
            {
                const CyMftBlock.CyPinType digitalOut = CyMftBlock.CyPinType.digital_out;
                yield return CreatePin(topSchematic, "RTO" + RT_0, digitalOut, rtoSignalName, RT_0);
                yield return CreatePin(topSchematic, "RTO" + RT_1, digitalOut, rtoSignalName, RT_1);
            }
        }

        /// <summary>
        /// Lists the same pin names as GenerateInsts, so the two must change together.
        /// </summary>
        internal override IEnumerable<string> GetPins()
        {
            if (ShouldConfigure)
            {
                yield return "RTO" + RT_0;
                yield return "RTO" + RT_1;
            }
        }

        #endregion
    }

}
