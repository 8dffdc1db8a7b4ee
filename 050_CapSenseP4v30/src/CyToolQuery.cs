/*
 * Fills the base class's device information from the tool's instance, device and terminal queries,
 * all at construction time. The constructor reads the clock frequency, device family flags, CSD
 * block count, the REF9P6UA_EN parameter and VDDA, then calls UpdateDeviceInfo. Later calls give
 * pin counts and the component directory. GetVDDA is a static expression function that returns
 * VDDA, or 5.0 when it cannot be read.
 */
using System;
using System.IO;

using NorleNo.Extensions.Gde;

namespace CapSense_P4_v3_0
{
    public class CyToolQuery : CyToolQueryBase
    {
        #region Constants
        /// <summary>
        /// These are feature names passed to GetFeatureCount and GetFeatureParameter. The total
        /// count of both features becomes BlockCount.
        /// </summary>
        internal const string M0S8_CSD = "m0s8csd";
        internal const string M0S8_CSDv2 = "m0s8csdv2";
        internal const string M0S8_CSDv2_REF9P6UA_EN = "REF9P6UA_EN";

        internal const string PSOC4AS0_ARCHMEMBER_NAME = "PSoC4_1";
        internal const string PSOC4A_ARCHMEMBER_NAME = "PSoC4A";
        internal const string PSOC4AM_ARCHMEMBER_NAME = "PSoC4_4";
        internal const string PSOC4100_PART_PATTERN = "CY8C41";

        internal const string MOD_CLK = "or_ModClk";
        /// <summary>
        /// The mod clock frequency is multiplied by this factor, 255, to get the HF clock value.
        /// </summary>
        internal const byte MOD_CLK_DIV = 0xFF;

        internal const string CSD_RESOURCE = "CSD";
        internal const string CSD_FUNCTION = "sense";
        #endregion

        #region Fields
        private readonly ICyInstQuery_v1 m_instQuery;
        private readonly ICyDeviceQuery_v1 m_deviceQuery;
        private readonly ICyTerminalQuery_v1 m_termQuery;
        #endregion

        #region Constructor
        public CyToolQuery(ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery) : base()
        {
            m_instQuery = instQuery;
            m_deviceQuery = instQuery.DeviceQuery;
            m_termQuery = termQuery;

            m_devInfo.HfClkFreq = GetHfClkFreq();
            m_devInfo.IsPSoC4S0 = m_deviceQuery.ArchFamilyMember == PSOC4AS0_ARCHMEMBER_NAME;
            m_devInfo.IsPSoC4A = m_deviceQuery.ArchFamilyMember == PSOC4A_ARCHMEMBER_NAME;
            // True only for the PSoC4A family member with a known part number that starts with the
            // prefix. The && stops before PartNumber is read when no part number is available.
            m_devInfo.IsPSoC4100 = m_deviceQuery.ArchFamilyMember == PSOC4A_ARCHMEMBER_NAME &&
                m_deviceQuery.PartNumberAvailable && m_deviceQuery.PartNumber.StartsWith(PSOC4100_PART_PATTERN);
            m_devInfo.IsPSoC4200M = m_deviceQuery.ArchFamilyMember == PSOC4AM_ARCHMEMBER_NAME;
            m_devInfo.IsCsdV2_REF9P6UA_EN = GetIsCsdV2_REF9P6UA_EN();

            int csdV1Count = m_deviceQuery.GetFeatureCount(M0S8_CSD);
            int csdV2Count = m_deviceQuery.GetFeatureCount(M0S8_CSDv2);
            // The counts of both CSD versions are added together, except on PSoC4200M, where the
            // count is forced to 1. For example, one v1 block and one v2 block give 2.
            m_devInfo.BlockCount = csdV1Count + csdV2Count;
            if (m_devInfo.IsPSoC4200M)
            {
                m_devInfo.BlockCount = 1;
            }
            m_devInfo.IsCsdV2 = csdV2Count >= 1;

            // Get VDDA info
            VDDA = m_instQuery.VoltageQuery != null ? m_instQuery.VoltageQuery.VDDA : 5;

            // Runs last, after every m_devInfo field and VDDA have been set.
            UpdateDeviceInfo();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Converts the reported frequency to kHz using its unit exponent. For example, 24 with
        /// exponent 6 gives 24*10^3 = 24000 kHz. Any exception, no clock data or an unknown
        /// frequency gives -1.
        /// </summary>
        private double GetClockFrequencyInKHz(string clkName)
        {
            double freq = -1;

            try
            {
                var clkData = m_termQuery.GetClockData(clkName, "term1", 0);
                if (clkData.Count > 0)
                {
                    if (clkData[0].IsFrequencyKnown)
                        freq = clkData[0].Frequency * Math.Pow(10, clkData[0].UnitAsExponent - 3); // in KHz
                }
            }
            catch { }

            return freq;
        }

        /// <summary>
        /// For example, a 200 kHz mod clock gives 200*255 = 51000 kHz. An unknown clock stays -1,
        /// which GetDeviceID encodes as 0.
        /// </summary>
        private double GetHfClkFreq()
        {
            double freq = GetClockFrequencyInKHz(MOD_CLK);

            if (freq < 0)
                return -1;

            return freq * MOD_CLK_DIV; // in KHz
        }
        
        /// <summary>
        /// Without the CSD v2 feature, the answer is false, even though CyDeviceInfo defaults to
        /// true. With it, a parameter of 0 means false and any other value means true.
        /// </summary>
        private bool GetIsCsdV2_REF9P6UA_EN()
        {
            if (m_deviceQuery.GetFeatureCount(M0S8_CSDv2) > 0)
            {
                switch (m_deviceQuery.GetFeatureParameter(M0S8_CSDv2, M0S8_CSDv2_REF9P6UA_EN))
                {
                    case 0: return false;
                    default: return true; // 1 or any other value means enabled
                }
            }

            return false;
        }

        /// <summary>
        /// Stores the sense pin counts of CSD blocks 0 and 1 in fields held by the base class.
        /// </summary>
        public override void QueryPinCounts()
        {
            m_csd0PinCount = m_deviceQuery.GetResourcePinCount(CSD_RESOURCE, 0, CSD_FUNCTION);
            m_csd1PinCount = m_deviceQuery.GetResourcePinCount(CSD_RESOURCE, 1, CSD_FUNCTION);
        }

        public override string GetComponentDirectory()
        {
            return System.IO.Path.GetDirectoryName(m_instQuery.SymbolFileName);
        }
        #endregion

        #region Expression Functions

        /// <summary>
        /// The arguments other than custArgs are not used. The result is 5.0 when there is no
        /// instance or voltage query, or when reading VDDA throws.
        /// </summary>
        public static object GetVDDA(string exprFuncName, object[] args, ICyExprEvalArgs_v2 custArgs, ICyExprTypeConverter typeConverter)
        {
            double result = 5.0;

            try
            {
                if (custArgs.InstQuery != null && custArgs.InstQuery.VoltageQuery != null)
                    result = custArgs.InstQuery.VoltageQuery.VDDA;
            }
            catch
            {
                result = 5.0;
            }

            return result;
        }

        #endregion
    }
}
