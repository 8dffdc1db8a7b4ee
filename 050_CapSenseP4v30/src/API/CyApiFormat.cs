/*
 * Maps the component's configuration enums, plus one integer bit size, to the fixed text tokens
 * that the generated API uses. Each method is a stateless switch from one value to one string. Any
 * value a switch does not list ends in an ArgumentException whose message is the parameter's name,
 * so an enum member missing from its switch throws instead of producing text. Some methods send
 * several inputs to one token, and some tokens are shared between methods, so a token alone does
 * not always tell which input produced it.
 */
using System;

#pragma warning disable 1591

namespace CapSense_P4_v3_0.API
{
    public static class CyApiFormat
    {
        /// <summary>
        /// Three tuning modes map to three tokens, one each. Any other mode value, such as an
        /// integer cast to the enum, throws.
        /// </summary>
        public static string CsdTuningModeFormat(CyECsdTuningMode mode)
        {
            switch (mode)
            {
                case CyECsdTuningMode.Manual:
                    return "CSD_SS_DIS";
                case CyECsdTuningMode.SmartSenseManual:
                    return "CSD_SS_HW_EN";
                case CyECsdTuningMode.SmartSenseAuto:
                    return "CSD_SS_HWTH_EN";
                default:
                    throw new ArgumentException("mode");
            }
        }

        /// <summary>
        /// Takes a width in bits, not in bytes. Only 8 and 16 are accepted, so 32, 0 or a negative
        /// number throws.
        /// </summary>
        public static string BitSizeFormat(int bitSize)
        {
            switch (bitSize)
            {
                case 8:
                    return "SIZE_8BITS";
                case 16:
                    return "SIZE_16BITS";
                default:
                    throw new ArgumentException("bitSize");
            }
        }

        /// <summary>
        /// Several clock sources collapse to one token. The two members in each case pair share a
        /// token, and the numeral in the token is not the numeral in the member name: Ssc7 gives
        /// CLK_SOURCE_SSC2 and Ssc10 gives CLK_SOURCE_SSC4. Direct and the three PRS members each
        /// keep a token of their own.
        /// </summary>
        public static string ClockSourceFormat(CyEClockSource source)
        {
            switch (source)
            {
                case CyEClockSource.Direct:
                    return "CLK_SOURCE_DIRECT";

                case CyEClockSource.Ssc2:
                case CyEClockSource.Ssc6:
                    return "CLK_SOURCE_SSC1";

                case CyEClockSource.Ssc3:
                case CyEClockSource.Ssc7:
                    return "CLK_SOURCE_SSC2";

                case CyEClockSource.Ssc4:
                case CyEClockSource.Ssc9:
                    return "CLK_SOURCE_SSC3";

                case CyEClockSource.Ssc5:
                case CyEClockSource.Ssc10:
                    return "CLK_SOURCE_SSC4";

                case CyEClockSource.Prs8:
                    return "CLK_SOURCE_PRS8";

                case CyEClockSource.Prs12:
                    return "CLK_SOURCE_PRS12";

                case CyEClockSource.PrsAuto:
                    return "CLK_SOURCE_PRSAUTO";

                default:
                    throw new ArgumentException("source");
            }
        }

        /// <summary>
        /// Each of the three connection kinds has its own token, and any other value throws.
        /// </summary>
        public static string SensorConnectionFormat(CyESensorConnection sensorConnection)
        {
            switch (sensorConnection)
            {
                case CyESensorConnection.Ground:
                    return "SNS_CONNECTION_GROUND";
                case CyESensorConnection.HighZ:
                    return "SNS_CONNECTION_HIGHZ";
                case CyESensorConnection.Shield:
                    return "SNS_CONNECTION_SHIELD";
                default:
                    throw new ArgumentException("sensorConnection");
            }
        }

        /// <summary>
        /// Only the two current directions, sourcing and sinking, are handled.
        /// </summary>
        public static string IdacConfigFormat(CyEIdacConfig idacConfig)
        {
            switch (idacConfig)
            {
                case CyEIdacConfig.IdacSourcing:
                    return "IDAC_SOURCING";
                case CyEIdacConfig.IdacSinking:
                    return "IDAC_SINKING";
                default:
                    throw new ArgumentException("idacConfig");
            }
        }

        /// <summary>
        /// The V1 and V2 gain enums are separate types with different token sets. V1 has the two
        /// multiplier tokens and V2 has the three level tokens below, and neither method accepts
        /// the other's enum.
        /// </summary>
        public static string IdacGainV1Format(CyEIdacGainV1 idacGain)
        {
            switch (idacGain)
            {
                case CyEIdacGainV1.IdacGain4x:
                    return "IDAC_GAIN_4X";
                case CyEIdacGainV1.IdacGain8x:
                    return "IDAC_GAIN_8X";
                default:
                    throw new ArgumentException("idacGain");
            }
        }

        /// <summary>
        /// Low, medium and high map one to one onto their level tokens.
        /// </summary>
        public static string IdacGainV2Format(CyEIdacGainV2 idacGain)
        {
            switch (idacGain)
            {
                case CyEIdacGainV2.IdacGainLow:
                    return "IDAC_GAIN_LOW";
                case CyEIdacGainV2.IdacGainMedium:
                    return "IDAC_GAIN_MEDIUM";
                case CyEIdacGainV2.IdacGainHigh:
                    return "IDAC_GAIN_HIGH";
                default:
                    throw new ArgumentException("idacGain");
            }
        }

        /// <summary>
        /// Two precharge sources are handled. The token prefix here is CSH_, not the SHIELD_ used
        /// by the shield switch-resistance tokens.
        /// </summary>
        public static string ShieldPrechargeSourceFormat(CyEShieldPrechargeSource source)
        {
            switch (source)
            {
                case CyEShieldPrechargeSource.Vref:
                    return "CSH_PRECHARGE_VREF";
                case CyEShieldPrechargeSource.IoBuffer:
                    return "CSH_PRECHARGE_IO_BUF";
                default:
                    throw new ArgumentException("source");
            }
        }

        /// <summary>
        /// Both shield-delay methods return NO_DELAY and SH_DELAY_10NS for their matching members,
        /// so those two tokens do not tell which enum produced them. Only V1 has a 50 ns delay, and
        /// only V2 has 5 ns and 20 ns.
        /// </summary>
        public static string ShieldDelayV1Format(CyEShieldDelayV1 shieldDelay)
        {
            switch (shieldDelay)
            {
                case CyEShieldDelayV1.NoDelay:
                    return "NO_DELAY";
                case CyEShieldDelayV1.Delay10ns:
                    return "SH_DELAY_10NS";
                case CyEShieldDelayV1.Delay50ns:
                    return "SH_DELAY_50NS";
                default:
                    throw new ArgumentException("shieldDelay");
            }
        }

        public static string ShieldDelayV2Format(CyEShieldDelayV2 shieldDelay)
        {
            switch (shieldDelay)
            {
                case CyEShieldDelayV2.NoDelayV2:
                    return "NO_DELAY";
                case CyEShieldDelayV2.Delay5nsV2:
                    return "SH_DELAY_5NS";
                case CyEShieldDelayV2.Delay10nsV2:
                    return "SH_DELAY_10NS";
                case CyEShieldDelayV2.Delay20nsV2:
                    return "SH_DELAY_20NS";
                default:
                    throw new ArgumentException("shieldDelay");
            }
        }

        /// <summary>
        /// Chooses between the two baseline kinds. The IIR filter variant is formatted on its own
        /// by IirBaselineTypeFormat.
        /// </summary>
        public static string BaselineTypeFormat(CyEBaselineType baselineType)
        {
            switch (baselineType)
            {
                case CyEBaselineType.Iir:
                    return "IIR_BASELINE";
                case CyEBaselineType.Bucket:
                    return "BUCKET_BASELINE";
                default:
                    throw new ArgumentException("baselineType");
            }
        }

        /// <summary>
        /// Covers the standard and performance filters only; the memory filter exists only for raw
        /// counts.
        /// </summary>
        public static string IirBaselineTypeFormat(CyEIirBaselineFilter filter)
        {
            switch (filter)
            {
                case CyEIirBaselineFilter.BaselineStandard:
                    return "IIR_FILTER_STANDARD";
                case CyEIirBaselineFilter.BaselinePerformance:
                    return "IIR_FILTER_PERFORMANCE";
                default:
                    throw new ArgumentException("filter");
            }
        }

        /// <summary>
        /// Returns the same STANDARD and PERFORMANCE tokens as the baseline filter method, and adds
        /// the MEMORY token that only the raw-count filter has.
        /// </summary>
        public static string IirRawCountTypeFormat(CyEIirRawCountFilter filter)
        {
            switch (filter)
            {
                case CyEIirRawCountFilter.RawCountStandard:
                    return "IIR_FILTER_STANDARD";
                case CyEIirRawCountFilter.RawCountPerformance:
                    return "IIR_FILTER_PERFORMANCE";
                case CyEIirRawCountFilter.RawCountMemory:
                    return "IIR_FILTER_MEMORY";
                default:
                    throw new ArgumentException("filter");
            }
        }

        /// <summary>
        /// Three resistance levels for the initialisation switches. ShieldSwitchResFormat below
        /// adds a fourth, low-EMI level that has no counterpart here.
        /// </summary>
        public static string InitSwitchResFormat(CyEInitSwitchRes res)
        {
            switch (res)
            {
                    case CyEInitSwitchRes.InitSwitchLow:
                    return "INIT_SW_RES_LOW";
                    case CyEInitSwitchRes.InitSwitchMedium:
                    return "INIT_SW_RES_MEDIUM";
                    case CyEInitSwitchRes.InitSwitchHigh:
                    return "INIT_SW_RES_HIGH";
                    default:
                    throw new ArgumentException("res");
            }
        }

        public static string ShieldSwitchResFormat(CyEShieldSwitchRes res)
        {
            switch (res)
            {
                case CyEShieldSwitchRes.ShieldSwitchLowEMI:
                    return "SHIELD_SW_RES_LOW_EMI";
                case CyEShieldSwitchRes.ShieldSwitchLow:
                    return "SHIELD_SW_RES_LOW";
                case CyEShieldSwitchRes.ShieldSwitchMedium:
                    return "SHIELD_SW_RES_MEDIUM";
                case CyEShieldSwitchRes.ShieldSwitchHigh:
                    return "SHIELD_SW_RES_HIGH";
                default:
                    throw new ArgumentException("res");
            }
        }

        /// <summary>
        /// Only the 8-bit and 10-bit ADC resolutions map to a token; any other member throws.
        /// </summary>
        public static string AdcResolutionFormat(CyEAdcResolution res)
        {
            switch (res)
            {
                case CyEAdcResolution.AdcResolution_8bits:
                    return "ADC_RES8BIT";
                case CyEAdcResolution.AdcResolution_10bits:
                    return "ADC_RES10BIT";
                default:
                    throw new ArgumentException("res");
            }
        }
    }
}
