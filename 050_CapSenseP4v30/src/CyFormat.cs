/*
 * Turns configuration enum values into user-facing text and lists selectable values in display
 * order. Each Format method is a switch that returns a ResourceGen string for a known value.
 * Anything else throws ArgumentException, such as an integer cast to the enum outside its named
 * members. The two Get methods yield exactly the values their matching Format methods accept, so a
 * caller can enumerate one and format each item without reaching the exception. Only the
 * resolution and finger capacitance formatters build their text themselves instead of reading
 * resources.
 */
using System;
using System.Collections.Generic;
using CapSense_P4_v3_0.Properties;

namespace CapSense_P4_v3_0
{
    public static class CyFormat
    {
        /// <summary>
        /// Only CSD and CSX have labels; any other value throws.
        /// </summary>
        public static String SensingModeFormat(CyESensingMode mode)
        {
            switch (mode)
            {
                case CyESensingMode.CSD: return ResourceGen.CsdSensingMode;
                case CyESensingMode.CSX: return ResourceGen.CsxSensingMode;
                default:
                    throw new ArgumentException("mode");
            }
        }        

        public static String CsdTuningModeFormat(CyECsdTuningMode tuningMode)
        {
            switch (tuningMode)
            {
                case CyECsdTuningMode.Manual: return ResourceGen.CsdTuningModeManual;
                case CyECsdTuningMode.SmartSenseManual: return ResourceGen.CsdTuningModeSmartSenseManual;
                case CyECsdTuningMode.SmartSenseAuto: return ResourceGen.CsdTuningModeSmartSenseAuto;
                default:
                    throw new ArgumentException("tuningMode");
            }
        }

        /// <summary>
        /// Lazy iterator yielding the three tuning modes with SmartSenseAuto first, an order unlike
        /// the switch above; a list filled from it shows this order, and each new enumeration
        /// starts again from the first item.
        /// </summary>
        public static IEnumerable<CyECsdTuningMode> GetCsdTuningModes()
        {
            yield return CyECsdTuningMode.SmartSenseAuto;
            yield return CyECsdTuningMode.SmartSenseManual;
            yield return CyECsdTuningMode.Manual;
        }

        /// <summary>
        /// Twelve clock sources each map to their own resource string; PrsAuto takes its label from
        /// the ClockSourceAuto entry.
        /// </summary>
        public static String ClockSourceFormat(CyEClockSource clockSource)
        {
            switch (clockSource)
            {
                case CyEClockSource.Direct: return ResourceGen.ClockSourceDirect;
                case CyEClockSource.PrsAuto: return ResourceGen.ClockSourceAuto;
                case CyEClockSource.Ssc2: return ResourceGen.ClockSourceSsc2;
                case CyEClockSource.Ssc3: return ResourceGen.ClockSourceSsc3;
                case CyEClockSource.Ssc4: return ResourceGen.ClockSourceSsc4;
                case CyEClockSource.Ssc5: return ResourceGen.ClockSourceSsc5;
                case CyEClockSource.Ssc6: return ResourceGen.ClockSourceSsc6;
                case CyEClockSource.Ssc7: return ResourceGen.ClockSourceSsc7;
                case CyEClockSource.Ssc9: return ResourceGen.ClockSourceSsc9;
                case CyEClockSource.Ssc10: return ResourceGen.ClockSourceSsc10;
                case CyEClockSource.Prs8: return ResourceGen.ClockSourcePrs8;
                case CyEClockSource.Prs12: return ResourceGen.ClockSourcePrs12;
                default:
                    throw new ArgumentException("clockSource");
            }
        }

        /// <summary>
        /// Yields the same twelve values ClockSourceFormat handles, with PrsAuto first and Direct
        /// second, so a list built from it opens on PrsAuto.
        /// </summary>
        public static IEnumerable<CyEClockSource> GetClockSources()
        {
            yield return CyEClockSource.PrsAuto;
            yield return CyEClockSource.Direct;
            yield return CyEClockSource.Ssc2;
            yield return CyEClockSource.Ssc3;
            yield return CyEClockSource.Ssc4;
            yield return CyEClockSource.Ssc5;
            yield return CyEClockSource.Ssc6;
            yield return CyEClockSource.Ssc7;
            yield return CyEClockSource.Ssc9;
            yield return CyEClockSource.Ssc10;
            yield return CyEClockSource.Prs8;
            yield return CyEClockSource.Prs12;
        }

        /// <summary>
        /// Labels the three sensor connection options; other values throw.
        /// </summary>
        public static String SensorConnectionFormat(CyESensorConnection sensorConnection)
        {
            switch (sensorConnection)
            {
                case CyESensorConnection.Ground: return ResourceGen.SensorConnectionGround;
                case CyESensorConnection.HighZ: return ResourceGen.SensorConnectionHighZ;
                case CyESensorConnection.Shield: return ResourceGen.SensorConnectionShield;
                default:
                    throw new ArgumentException("sensorConnection");
            }
        }

        /// <summary>
        /// Labels the two IDAC directions; other values throw.
        /// </summary>
        public static String CsdIdacConfigFormat(CyEIdacConfig config)
        {
            switch (config)
            {
                case CyEIdacConfig.IdacSourcing: return ResourceGen.IdacSourcing;
                case CyEIdacConfig.IdacSinking: return ResourceGen.IdacSinking;
                default:
                    throw new ArgumentException("config");
            }
        }

        public static String ShieldPrechargeSourceFormat(CyEShieldPrechargeSource source)
        {
            switch (source)
            {
                case CyEShieldPrechargeSource.Vref: return ResourceGen.ShieldPrechargeVref;
                case CyEShieldPrechargeSource.IoBuffer: return ResourceGen.ShieldPrechargeIoBuffer;
                default:
                    throw new ArgumentException("source");
            }
        }

        /// <summary>
        /// The V1 delays are none, 10 ns and 50 ns; other values throw.
        /// </summary>
        public static String ShieldDelayV1Format(CyEShieldDelayV1 shieldDelay)
        {
            switch (shieldDelay)
            {
                case CyEShieldDelayV1.NoDelay: return ResourceGen.ShieldElectrodeNoDelay;
                case CyEShieldDelayV1.Delay10ns: return ResourceGen.ShieldElectrodeDelay10ns;
                case CyEShieldDelayV1.Delay50ns: return ResourceGen.ShieldElectrodeDelay50ns;
                default:
                    throw new ArgumentException("shieldDelay");
            }
        }

        /// <summary>
        /// The V2 enum shares the no-delay and 10 ns strings with ShieldDelayV1Format, so both
        /// variants show identical text for those settings, while 5 ns and 20 ns have their own
        /// entries.
        /// </summary>
        public static String ShieldDelayV2Format(CyEShieldDelayV2 shieldDelay)
        {
            switch (shieldDelay)
            {
                case CyEShieldDelayV2.NoDelayV2: return ResourceGen.ShieldElectrodeNoDelay;
                case CyEShieldDelayV2.Delay5nsV2: return ResourceGen.ShieldElectrodeDelay5ns;
                case CyEShieldDelayV2.Delay10nsV2: return ResourceGen.ShieldElectrodeDelay10ns;
                case CyEShieldDelayV2.Delay20nsV2: return ResourceGen.ShieldElectrodeDelay20ns;
                default:
                    throw new ArgumentException("shieldDelay");
            }
        }

        /// <summary>
        /// Four switch resistance levels, each with its own resource string.
        /// </summary>
        public static String ShieldSwitchResFormat(CyEShieldSwitchRes res)
        {
            switch (res)
            {
                case CyEShieldSwitchRes.ShieldSwitchLowEMI: return ResourceGen.ShieldSwitchLowEMI;
                case CyEShieldSwitchRes.ShieldSwitchLow: return ResourceGen.ShieldSwitchLow;
                case CyEShieldSwitchRes.ShieldSwitchMedium: return ResourceGen.ShieldSwitchMedium;
                case CyEShieldSwitchRes.ShieldSwitchHigh: return ResourceGen.ShieldSwitchHigh;
                default:
                    throw new ArgumentException("res");
            }
        }

        /// <summary>
        /// Returns the bit count as plain digits, "8" or "10", from Int32.ToString rather than from
        /// a resource.
        /// </summary>
        public static String AdcResolutionFormat(CyEAdcResolution resolution)
        {
            switch (resolution)
            {
                case CyEAdcResolution.AdcResolution_8bits: return ((Int32)(8)).ToString();
                case CyEAdcResolution.AdcResolution_10bits: return ((Int32)(10)).ToString();
                default:
                    throw new ArgumentException("resolution");
            }
        }

        public static String FingerCapFormat(Double fingerCap)
        {
            // The 0.### pattern keeps at most three decimals and drops trailing zeros, so 2.0
            // gives "2 pF", 1.5 gives "1.5 pF" and 0.1234 gives "0.123 pF"; the decimal separator
            // follows the current culture.
            return String.Format("{0:0.###} pF", fingerCap);
        }
    }    
}
