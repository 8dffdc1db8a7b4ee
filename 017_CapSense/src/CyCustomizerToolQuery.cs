/*
 * Gathers device facts from the design tool's instance, device and terminal queries and stores
 * them into the m_devInfo fields. The constructor reads clock data, architecture member names,
 * part-number prefixes and feature counts to set the family flags, the block count and the CSD
 * version flags. It also records the analog supply voltage, and the last step is UpdateDeviceInfo,
 * once every field has been filled. The overrides report the component's directory and per-block
 * sense pin counts, and GetVDDA supplies the supply voltage to expression evaluation with a
 * fallback of 5.0.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using NorleNo.Extensions.Gde;

namespace CapSense
{
    /// <summary>
    /// The tool query.
    /// </summary>
    public class CyCustomizerToolQuery : CyToolQuery
    {
        /// <summary>
        /// Feature names passed to GetFeatureCount, GetFeatureCountDie and GetFeatureVersion; which
        /// of them is queried depends on CyParameters.IsP4.
        /// </summary>
        internal const string M0S8_CSD  = "m0s8csd";
        internal const string M0S8_CSDv2 = "m0s8csdv2";
        internal const string MX_CSDv2 = "mxcsdv2";
        /// <summary>
        /// Feature parameter name read by GetIsCsdV2_REF9P6UA_EN.
        /// </summary>
        internal const string M0S8_CSDv2_REF9P6UA_EN = "REF9P6UA_EN";

        /// <summary>
        /// Exact ArchFamilyMember values that the constructor compares with ==.
        /// </summary>
        internal const string PSOC4AS0_ARCHMEMBER_NAME  = "PSoC4_1";
        internal const string PSOC4A_ARCHMEMBER_NAME = "PSoC4A";
        internal const string PSOC4IND_ARCHMEMBER_NAME = "PSoC4_9";
        internal const string PSOC4AM_ARCHMEMBER_NAME = "PSoC4_4";

        /// <summary>
        /// Part number prefixes tested with StartsWith; both the old and the new prefix count as a
        /// match for the IND check.
        /// </summary>
        internal const string PSOC4100_PART_PATTERN = "CY8C41";
        internal const string PSOC4IND_PART_OLDPATTERN = "CY8CIND";
        internal const string PSOC4IND_PART_PATTERN = "CY8C47";

        /// <summary>
        /// Committed instance parameter read as bool in the constructor.
        /// </summary>
        internal const string IS_GESTURE_SUPPORTED = "IsGestureSupported";

        /// <summary>
        /// Clock terminal name looked up by GetClockFrequencyInKHz; the divider below multiplies
        /// that clock's frequency in GetHfClkFreq.
        /// </summary>
        internal const string MOD_CLK = "or_ModClk";
        internal const byte MOD_CLK_DIV = 0xFF;
        
        readonly ICyInstQuery_v1 m_instQuery;
        readonly ICyDeviceQuery_v1 m_deviceQuery;
        readonly ICyTerminalQuery_v1 m_termQuery;

        //
        // constructors
        //

        public CyCustomizerToolQuery(ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery)
        {
            // Used only to read the IndSenseCount parameter for the IND check.
            CyInstParameters cyParam = new CyInstParameters(instQuery);
            m_instQuery = instQuery;
            m_deviceQuery = instQuery.DeviceQuery;
            m_termQuery = termQuery;

            // Needs m_termQuery, which is why the query fields are assigned before this line.
            m_devInfo.HfClkFreq = GetHfClkFreq();
            m_devInfo.IsPSoC4S0 = (m_deviceQuery.ArchFamilyMember == PSOC4AS0_ARCHMEMBER_NAME);
            m_devInfo.IsPSoC4A = (m_deviceQuery.ArchFamilyMember == PSOC4A_ARCHMEMBER_NAME);
            // True if any of three tests passes: IndSenseCount above zero, a MagSense feature, or
            // the IND architecture member together with an available part number that starts with
            // either IND prefix. The && chain checks PartNumberAvailable before PartNumber is
            // read.
            m_devInfo.IsPSoC4IND = (cyParam.GetValue<int>("IndSenseCount") > 0)
                || (m_deviceQuery.GetFeatureCount("MagSense") > 0)
                  || ((m_deviceQuery.ArchFamilyMember == PSOC4IND_ARCHMEMBER_NAME)
                        && m_deviceQuery.PartNumberAvailable
                          && (m_deviceQuery.PartNumber.StartsWith(PSOC4IND_PART_PATTERN)
                            || m_deviceQuery.PartNumber.StartsWith(PSOC4IND_PART_OLDPATTERN))); 
            // Takes the smaller of the SmartIO pin count and the part-number limit, so 6 pins with
            // a limit of 4 gives 4.
            m_devInfo.GetIsxMaxSensors = Math.Min(CyUtils.GetIsxSmartIOPins(m_deviceQuery).Count, CapSense.Utils.CySegmentation.GetIsxMaxSensorsByPartNumber(m_deviceQuery.PartNumber));
            
            // Requires the PSoC4A member as well as the CY8C41 prefix, so a CY8C41 part under
            // another member stays false.
            m_devInfo.IsPSoC4100 = (m_deviceQuery.ArchFamilyMember == PSOC4A_ARCHMEMBER_NAME)
                && m_deviceQuery.PartNumberAvailable
                && m_deviceQuery.PartNumber.StartsWith(PSOC4100_PART_PATTERN);

            m_devInfo.IsPSoC4200M = (m_deviceQuery.ArchFamilyMember == PSOC4AM_ARCHMEMBER_NAME);

            // Reads the feature parameter only on P4; on other devices the flag is simply true.
            m_devInfo.IsCsdV2_REF9P6UA_EN = CyParameters.IsP4 ? GetIsCsdV2_REF9P6UA_EN() : true;

            // Either the committed instance parameter or the feature set can turn gestures on.
            m_devInfo.IsGestureSupported = m_instQuery.GetCommittedParam(IS_GESTURE_SUPPORTED).GetValueAs<bool>() ||
                                           CyFeatureSet.IsFeatureSupported(CyEFeature.Gestures);

            // On P4 both the older and the v2 feature names are counted, but otherwise only the MX
            // v2 name, and the version stays 0.
            int csd = CyParameters.IsP4 ? m_deviceQuery.GetFeatureCount(M0S8_CSD) : 0;
            int csdV2 = CyParameters.IsP4 ? m_deviceQuery.GetFeatureCount(M0S8_CSDv2)
                                            : m_deviceQuery.GetFeatureCount(MX_CSDv2);
            int csdV2Die = CyParameters.IsP4 ? m_deviceQuery.GetFeatureCountDie(M0S8_CSDv2)
                                            : m_deviceQuery.GetFeatureCountDie(MX_CSDv2);
            int version = CyParameters.IsP4 ? m_deviceQuery.GetFeatureVersion(M0S8_CSDv2) : 0;

            // Sum of both kinds, so one older block and one v2 block give 2; the next step forces
            // 1 for 4200M parts regardless of the counts.
            m_devInfo.BlockCount = csd + csdV2;
            if (m_devInfo.IsPSoC4200M)
            {
                // Special treatment of 42 AM devices
                m_devInfo.BlockCount = 1;
            }

            m_devInfo.IsCsdV2 = (csdV2 >= 1);
            m_devInfo.IsCsdV2Die = (csdV2Die >= 1);

            // Falls back to 5.0 when there is no voltage query, the same default that GetVDDA
            // uses.
            VDDA = m_instQuery.VoltageQuery != null ? m_instQuery.VoltageQuery.VDDA : 5.0;

            // The version is 0 off P4, so this flag can only be true on P4.
            m_devInfo.IsPSoC4AS3 = (version == 2);
            UpdateDeviceInfo();
        }
        
        /// <summary>
        /// Returns kHz, or -1.0 when there is no clock data, the frequency is unknown or the lookup
        /// throws. Frequency is scaled by 10^(UnitAsExponent - 3), so 24 with an exponent of 6
        /// gives 24 × 10^3 = 24000.
        /// </summary>
        private double GetClockFrequencyInKHz(string clkName)
        {
            double result = -1.0;
            try
            {
                List<CyClockData> clk = m_termQuery.GetClockData(clkName, "term1", 0);
                if (clk.Count > 0 && clk[0].IsFrequencyKnown)
                {
                    result = clk[0].Frequency * Math.Pow(10.0, clk[0].UnitAsExponent - 3);
                }
            }
            catch
            {
            }
            return result;
        }

        //
        // private methods
        //

        private double GetHfClkFreq()
        {
            // A negative result is the not-found value from the lookup and is passed on as -1.0
            // without being scaled.
            double modClk = GetClockFrequencyInKHz(MOD_CLK);
            if (modClk < 0)
            {
                return -1.0;
            }
            // Multiplies by 255, so a 100 kHz clock gives 25500.
            return modClk * MOD_CLK_DIV;
        }

        private bool GetIsCsdV2_REF9P6UA_EN()
        {
            // False when the v2 feature is absent; otherwise any nonzero parameter value counts as
            // enabled.
            if (0 < m_deviceQuery.GetFeatureCount(M0S8_CSDv2))
            {
                switch (m_deviceQuery.GetFeatureParameter(M0S8_CSDv2, M0S8_CSDv2_REF9P6UA_EN))
                {
                    case 0: return false;
                    default: return true;
                }
            }
            return false;
        }

        private int GetCsdBlockPinCount(CyECsdBlock block)
        {
            // The block enum's integer value is passed as the resource index.
            return m_deviceQuery.GetResourcePinCount("CSD", (int)block, "sense");
        }

        //
        // overriden methods
        //

        /// <summary>
        /// Grabs the pin counts for each block and
        /// assigns class wide private fields
        /// </summary>
        public override void QueryPinCounts()
        {
            m_csd0PinCount = GetCsdBlockPinCount(CyECsdBlock.CSD0);
            m_csd1PinCount = GetCsdBlockPinCount(CyECsdBlock.CSD1);
        }

        /// <summary>
        /// The directory that contains the instance's symbol file.
        /// </summary>
        public override string GetComponentDirectory()
        {
            return Path.GetDirectoryName(m_instQuery.SymbolFileName);
        }

        /// <summary>
        /// Has the signature of an expression function. It returns the tool's VDDA when the
        /// instance and voltage queries exist, and otherwise 5.0, including when reading them
        /// throws.
        /// </summary>
        public static object GetVDDA(string exprFuncName, object[] args, ICyExprEvalArgs_v2 custArgs, ICyExprTypeConverter typeConverter)
        {
            double result = 5.0;
            try
            {
                if (custArgs.InstQuery != null && custArgs.InstQuery.VoltageQuery != null)
                {
                    result = custArgs.InstQuery.VoltageQuery.VDDA;
                }
            }
            catch
            {
                result = 5.0;
            }
            return result;
        }
    }//class CyCustomizerToolQuery
}
