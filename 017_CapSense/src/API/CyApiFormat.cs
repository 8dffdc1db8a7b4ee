/*
 * Converts configuration enum values, and one integer bit size, into fixed uppercase token
 * strings. Every method is a standalone switch that returns one constant string for each case it
 * lists. Anything else throws System.ArgumentException, including an integer cast to the enum type
 * that matches no member. The class has no fields, so the methods share no state and can be called
 * in any order. Several methods map different inputs onto the same token, so a token cannot always
 * be turned back into the value that produced it.
 */
namespace CapSense.API
{
    /// <summary>
    /// Static so callers use the methods without an instance. Each method's string argument to
    /// ArgumentException becomes the exception Message, not ParamName, so the failing method is
    /// told apart only by that text.
    /// </summary>
    public static class CyApiFormat
    {
        /// <summary>
        /// The switch matches members by name, not by number. SmartSenseAuto is declared as 3, yet
        /// it still maps to the hardware-plus-threshold token. An integer 2 cast to
        /// CyECsdTuningMode matches no case and falls to the throw.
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
                    // The message names the method as well as the argument, because other methods
                    // in this class also throw with a bare "mode"-style text.
                    throw new System.ArgumentException("CsdTuningModeFormat mode");
            }
        }

        /// <summary>
        /// Takes a plain int, so the compiler does not narrow the input. Only 8 and 16 are
        /// accepted; for example 32, 0 or -8 all throw.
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
                    throw new System.ArgumentException("bitSize");
            }
        }

        /// <summary>
        /// The LFSR sources are folded into four SSC tokens in pairs of different widths. Ssc2 and
        /// Ssc6 give SSC1, Ssc3 and Ssc7 give SSC2, Ssc4 and Ssc9 give SSC3, and Ssc5 and Ssc10
        /// give SSC4. A caller therefore cannot tell Ssc2 from Ssc6 by the returned string.
        /// </summary>
        public static string ClockSourceFormat(CyEClockSource source)
        {
            switch (source)
            {
                case CyEClockSource.Direct:
                    return "CLK_SOURCE_DIRECT";
                // Stacked case labels with no statement between them share the return below.
                // Moving a label changes which SSC token that source produces.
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
                // Prs8 and Prs12 keep their own tokens, and PrsAuto has a separate one. Every PRS
                // choice remains distinguishable, unlike the paired LFSR sources above.
                case CyEClockSource.Prs8:
                    return "CLK_SOURCE_PRS8";
                case CyEClockSource.Prs12:
                    return "CLK_SOURCE_PRS12";
                case CyEClockSource.PrsAuto:
                    return "CLK_SOURCE_PRSAUTO";
                default:
                    throw new System.ArgumentException("source");
            }
        }

        /// <summary>
        /// This is the first of four overloads chosen by the compile-time enum type of the
        /// argument. All four emit the same SNS_CONNECTION_ tokens for Ground and HighZ. Only this
        /// overload and the CyESensorCsdConnection one accept Shield.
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
                    throw new System.ArgumentException("sensorConnection");
            }
        }

        /// <summary>
        /// This overload lists no Shield case. Only Ground and HighZ produce a token here; any
        /// other value throws.
        /// </summary>
        public static string SensorConnectionFormat(CyCsxEltdConnection sensorConnection)
        {
            switch (sensorConnection)
            {
                case CyCsxEltdConnection.Ground:
                    return "SNS_CONNECTION_GROUND";
                case CyCsxEltdConnection.HighZ:
                    return "SNS_CONNECTION_HIGHZ";
                default:
                    // The message suffix differs per overload, so a stack-free log message still
                    // shows which connection enum was rejected.
                    throw new System.ArgumentException("sensorConnectionCsx");
            }
        }

        public static string SensorConnectionFormat(CyESensorCsdConnection sensorConnection)
        {
            switch (sensorConnection)
            {
                case CyESensorCsdConnection.Ground:
                    return "SNS_CONNECTION_GROUND";
                case CyESensorCsdConnection.HighZ:
                    return "SNS_CONNECTION_HIGHZ";
                case CyESensorCsdConnection.Shield:
                    return "SNS_CONNECTION_SHIELD";
                default:
                    throw new System.ArgumentException("sensorConnectionD");
            }
        }

        /// <summary>
        /// Like the CyCsxEltdConnection overload, this one lists only Ground and HighZ, so the
        /// result set is identical for both enums.
        /// </summary>
        public static string SensorConnectionFormat(CyESensorCsxConnection sensorConnection)
        {
            switch (sensorConnection)
            {
                case CyESensorCsxConnection.Ground:
                    return "SNS_CONNECTION_GROUND";
                case CyESensorCsxConnection.HighZ:
                    return "SNS_CONNECTION_HIGHZ";
                default:
                    throw new System.ArgumentException("sensorConnectionX");
            }
        }

        public static string IdacConfigFormat(CyEIdacConfig idacConfig)
        {
            switch (idacConfig)
            {
                case CyEIdacConfig.IdacSourcing:
                    return "IDAC_SOURCING";
                case CyEIdacConfig.IdacSinking:
                    return "IDAC_SINKING";
                default:
                    throw new System.ArgumentException("idacConfig");
            }
        }

        /// <summary>
        /// Matches CyEIdacGainV1 members whose numeric values are 4 and 8. The token follows the
        /// member, so casting the int 4 to the enum yields IDAC_GAIN_4X, while any other int
        /// throws.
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
                    throw new System.ArgumentException("idacGain");
            }
        }

        /// <summary>
        /// Handles only the three CyEIdacGainV2 members (Low, Medium, High, numbered 0 to 2).
        /// CyEIdacGainV2Prop is a different type and is not accepted here.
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
                    throw new System.ArgumentException("idacGain");
            }
        }

        public static string ShieldPrechargeSourceFormat(CyEShieldPrechargeSource source)
        {
            switch (source)
            {
                case CyEShieldPrechargeSource.Vref:
                    return "CSH_PRECHARGE_VREF";
                case CyEShieldPrechargeSource.IoBuffer:
                    return "CSH_PRECHARGE_IO_BUF";
                default:
                    throw new System.ArgumentException("source");
            }
        }

        /// <summary>
        /// Three shield-delay variants exist, each with its own enum and unit. This one counts
        /// cycles, V1 uses 10 and 50 ns, and V2 uses 5, 10 and 20 ns. All three emit the bare
        /// NO_DELAY token for their no-delay member.
        /// </summary>
        public static string ShieldDelayV1Ver1Format(CyEShieldDelayV1Ver1 shieldDelay)
        {
            switch (shieldDelay)
            {
                case CyEShieldDelayV1Ver1.NoDelayVer1:
                    // Unlike the delay tokens, this value carries no SH_ prefix, and the same text
                    // is returned by ShieldDelayV1Format and ShieldDelayV2Format.
                    return "NO_DELAY";
                case CyEShieldDelayV1Ver1.Delay1CyclesV1:
                    return "SH_DELAY_1CYCLES";
                case CyEShieldDelayV1Ver1.Delay2CyclesV1:
                    return "SH_DELAY_2CYCLES";
                default:
                    throw new System.ArgumentException("shieldDelay");
            }
        }

        public static string ShieldDelayV1Format(CyEShieldDelayV1 shieldDelay)
        {
            switch (shieldDelay)
            {
                case CyEShieldDelayV1.NoDelay:
                    return "NO_DELAY";
                case CyEShieldDelayV1.Delay10ns:
                    // SH_DELAY_10NS is also produced by ShieldDelayV2Format, so both enum versions
                    // converge on this token for 10 ns.
                    return "SH_DELAY_10NS";
                case CyEShieldDelayV1.Delay50ns:
                    return "SH_DELAY_50NS";
                default:
                    throw new System.ArgumentException("shieldDelay");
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
                    throw new System.ArgumentException("shieldDelay");
            }
        }

        public static string BaselineTypeFormat(CyEBaselineType baselineType)
        {
            switch (baselineType)
            {
                case CyEBaselineType.Iir:
                    return "IIR_BASELINE";
                case CyEBaselineType.Bucket:
                    return "BUCKET_BASELINE";
                default:
                    throw new System.ArgumentException("baselineType");
            }
        }

        /// <summary>
        /// Uses the same IIR_FILTER_ tokens as IirRawCountTypeFormat for the standard and
        /// performance members. The enum values are 1 and 2, so 0 cast to the enum throws.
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
                    throw new System.ArgumentException("filter");
            }
        }

        /// <summary>
        /// Adds IIR_FILTER_MEMORY, which only the raw-count filter can produce; the baseline filter
        /// has no matching member.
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
                    throw new System.ArgumentException("filter");
            }
        }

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
                    throw new System.ArgumentException("res");
            }
        }

        public static string ScanSwitchResFormat(CyEScanSwitchRes res)
        {
            switch (res)
            {
                case CyEScanSwitchRes.ScanSwitchLow:
                    return "SCAN_SW_RES_LOW";
                case CyEScanSwitchRes.ScanSwitchMedium:
                    return "SCAN_SW_RES_MEDIUM";
                case CyEScanSwitchRes.ScanSwitchHigh:
                    return "SCAN_SW_RES_HIGH";
                default:
                    throw new System.ArgumentException("res");
            }
        }

        /// <summary>
        /// The low-EMI member gets a _LOW_EMI suffix in its token. It is declared as 3, after High,
        /// so the token order follows the member, not the resistance level.
        /// </summary>
        public static string ShieldSwitchResFormat(CyEShieldSwitchRes res)
        {
            switch (res)
            {
                case CyEShieldSwitchRes.ShieldSwitchLow:
                    return "SHIELD_SW_RES_LOW";
                case CyEShieldSwitchRes.ShieldSwitchMedium:
                    return "SHIELD_SW_RES_MEDIUM";
                case CyEShieldSwitchRes.ShieldSwitchHigh:
                    return "SHIELD_SW_RES_HIGH";
                case CyEShieldSwitchRes.ShieldSwitchLowEMI:
                    return "SHIELD_SW_RES_LOW_EMI";
                default:
                    throw new System.ArgumentException("res");
            }
        }

        public static string InitShieldSwitchResFormat(CyEInitShieldSwitchRes res)
        {
            switch (res)
            {
                case CyEInitShieldSwitchRes.InitShieldSwitchLow:
                    return "INIT_SHIELD_SW_RES_LOW";
                case CyEInitShieldSwitchRes.InitShieldSwitchMedium:
                    return "INIT_SHIELD_SW_RES_MEDIUM";
                case CyEInitShieldSwitchRes.InitShieldSwitchHigh:
                    return "INIT_SHIELD_SW_RES_HIGH";
                case CyEInitShieldSwitchRes.InitShieldSwitchLowEMI:
                    return "INIT_SHIELD_SW_RES_LOW_EMI";
                default:
                    throw new System.ArgumentException("res");
            }
        }

        /// <summary>
        /// The low-EMI case comes first here, mirroring its declaration order in the enum. Case
        /// order in a C# switch does not affect which string is returned.
        /// </summary>
        public static string ScanShieldSwitchResFormat(CyEScanShieldSwitchRes res)
        {
            switch (res)
            {
                case CyEScanShieldSwitchRes.ScanShieldSwitchLowEMI:
                    return "SCAN_SHIELD_SW_RES_LOW_EMI";
                case CyEScanShieldSwitchRes.ScanShieldSwitchLow:
                    return "SCAN_SHIELD_SW_RES_LOW";
                case CyEScanShieldSwitchRes.ScanShieldSwitchMedium:
                    return "SCAN_SHIELD_SW_RES_MEDIUM";
                case CyEScanShieldSwitchRes.ScanShieldSwitchHigh:
                    return "SCAN_SHIELD_SW_RES_HIGH";
                default:
                    throw new System.ArgumentException("res");
            }
        }

        /// <summary>
        /// Matches members whose values are 8 and 10. Any other resolution, such as 12 cast to the
        /// enum, throws instead of producing a token.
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
                    throw new System.ArgumentException("res");
            }
        }

        public static string AdcMeasureModeFormat(CyEAdcMeasureModeType mode)
        {
            switch (mode)
            {
                case CyEAdcMeasureModeType.FullRangeMode:
                    return "ADC_FULLRANGE_MODE";
                case CyEAdcMeasureModeType.VrefMode:
                    return "ADC_VREF_MODE";
                default:
                    throw new System.ArgumentException("AdcMeasureModeFormat mode");
            }
        }

        /// <summary>
        /// Shares the CyEArefSrcType input with IrefSourceFormat. The same Srss or Pass value
        /// yields a VREF_ token here and an IREF_ token there, so the caller picks the method, not
        /// the value, to choose the reference kind.
        /// </summary>
        public static string VrefSourceFormat(CyEArefSrcType source)
        {
            switch (source)
            {
                case CyEArefSrcType.Srss:
                    return "VREF_SRSS";
                case CyEArefSrcType.Pass:
                    return "VREF_PASS";
                default:
                    throw new System.ArgumentException("source");
            }
        }

        public static string IrefSourceFormat(CyEArefSrcType source)
        {
            switch (source)
            {
                case CyEArefSrcType.Srss:
                    return "IREF_SRSS";
                case CyEArefSrcType.Pass:
                    return "IREF_PASS";
                default:
                    throw new System.ArgumentException("source");
            }
        }
    }
}
