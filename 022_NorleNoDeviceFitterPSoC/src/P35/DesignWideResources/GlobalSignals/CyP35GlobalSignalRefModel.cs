/*
 * Builds the global-signal reference model for this device family from fixed tables keyed by
 * signal ID strings. One static factory fills a three-slot list of ID lists and three lookup
 * tables for display names, abbreviated names and descriptions. It then passes them, with the
 * manager and framework, to the CyGlobalSignalRefModel constructor. No state is kept between
 * calls: each call builds fresh collections from the constants.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.GlobalSignals;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.GlobalSignals
{
    class CyP35GlobalSignalRefModel
    {
        /// <summary>
        /// Public signal ID strings that serve as keys in every table built in
        /// CreateGlobalSigRefModel. A signal appears in a table only if its ID is added to that
        /// table, so a new ID must be added to each table where it should show up.
        /// </summary>
        public const string GBLSIG_ID_CACHE_STATUS_INT = "48EFDBDE-F7B6-436f-B598-D6C0FB7CFE11";
        public const string GBLSIG_ID_SPC_IDLE = "28F128ED-33F1-4674-8FAF-C63A28288460";
        public const string GBLSIG_ID_LVD_INT = "CF63F473-E630-4b90-A357-B77A2DCD2AD7";
        public const string GBLSIG_ID_CTW_INT = "0335EFD7-9943-4db5-B556-454A5AD8A118";
        public const string GBLSIG_ID_FTW_INT = "0FDD9333-9242-4d94-A97E-88EFDA407451";
        public const string GBLSIG_ID_OPPS_INT = "2C8B7907-32C2-4035-8A12-D819F94023EF";
        public const string GBLSIG_ID_PM_STATUS_INT = "AC211BA2-7FC0-488c-92BF-8E5626F95D45";
        public const string GBLSIG_ID_XMHZ_ERR = "98E1ED23-C91C-4719-863E-4ED628F95DF7";
        public const string GBLSIG_ID_PLL_LOCK_INT = "4DEC183C-ECAB-4e11-B84E-CCF47AFE0ABF";
        
        /// <summary>
        /// Display names, paired one by one with the IDs above in the idNames table.
        /// </summary>
        private const string GBLSIG_NAME_CACHE_STATUS_INT = "Cache Interrupt";
        private const string GBLSIG_NAME_SPC_IDLE = "SPC Idle";
        private const string GBLSIG_NAME_LVD_INT = "Low/High Voltage Detect";
        private const string GBLSIG_NAME_CTW_INT = "Central Time Wheel Interrupt";
        private const string GBLSIG_NAME_FTW_INT = "Fast Time Wheel Interrupt";
        private const string GBLSIG_NAME_OPPS_INT = "One Pulse Per Second Interrupt";
        private const string GBLSIG_NAME_PM_STATUS_INT = "Power Manager Status Register Interrupt";
        private const string GBLSIG_NAME_XMHZ_ERR = "XMHz Error";
        private const string GBLSIG_NAME_PLL_LOCK_INT = "PLL Lock";
        
        /// <summary>
        /// Short labels, keyed by the same IDs in idAbbrNames.
        /// </summary>
        private const string GBLSIG_ABBR_NAME_CACHE_STATUS_INT = "CacheInt";
        private const string GBLSIG_ABBR_NAME_SPC_IDLE = "SPCIdle";
        private const string GBLSIG_ABBR_NAME_LVD_INT = "LVI/HVI";
        private const string GBLSIG_ABBR_NAME_CTW_INT = "CTW";
        private const string GBLSIG_ABBR_NAME_FTW_INT = "FTW";
        private const string GBLSIG_ABBR_NAME_OPPS_INT = "OPPS";
        private const string GBLSIG_ABBR_NAME_PM_STATUS_INT = "PwrMS";
        private const string GBLSIG_ABBR_NAME_XMHZ_ERR = "XMHzErr";
        private const string GBLSIG_ABBR_NAME_PLL_LOCK_INT = "PLLLock";
        
        /// <summary>
        /// Longer help text, keyed by the same IDs in idDescriptions and passed through unchanged.
        /// </summary>
        private const string GBLSIG_DESCRIPTION_CACHE_STATUS_INT = "Indicates either a single or multi-bit error in the ECC.";
        private const string GBLSIG_DESCRIPTION_SPC_IDLE = "Indicates SPC left active mode.";
        private const string GBLSIG_DESCRIPTION_LVD_INT = "Used to detect that the voltage is outside of a settable range.";
        private const string GBLSIG_DESCRIPTION_CTW_INT = "An asynchronous pulse that can be set to trigger at regular intervals from 2 ms - 4096 ms.";
        private const string GBLSIG_DESCRIPTION_FTW_INT = "An asynchronous pulse that can be set to trigger at regular intervals from 10 us - 2560 us.";
        private const string GBLSIG_DESCRIPTION_OPPS_INT = "Triggers every second.  The OPPS requires that the external 32 kHz crystal be enabled. It also requires that the OPPS be properly configured, either by using the RTC component, or by manually configuring bits 4 and 5 in the PM_TW_CFG2 register. In PSoC 5LP, the RTC component must be used.";
        private const string GBLSIG_DESCRIPTION_PM_STATUS_INT = "Triggers if the Central Time Wheel, Fast Time Wheel or One Pulse per Second is enabled and the timer expires.  Stays high until the status register is read.";
        private const string GBLSIG_DESCRIPTION_XMHZ_ERR = "Indicates an error was detected with the external crystal.";
        private const string GBLSIG_DESCRIPTION_PLL_LOCK_INT = "Indicates the PLL has a lock.";
        
        // Unused signals.
        public const string GBLSIG_ID_SPC_DATA_READY = "50EF088E-2FC9-4e13-A300-8AD042D749F6";
        public const string GBLSIG_ID_PM_LA_INT = "2A49CA63-5CBB-40d3-9FF7-6BAC0BEC3E0D";
        public const string GBLSIG_ID_TFAULT_INT = "1764CFF9-C801-4dd7-B5AC-B486290A501C";
        private const string GBLSIG_NAME_SPC_DATA_READY = "SPC Data Ready";
        private const string GBLSIG_NAME_PM_LA_INT = "Limited Active";
        private const string GBLSIG_NAME_TFAULT_INT = "Timing Fault";
        private const string GBLSIG_ABBR_NAME_SPC_DATA_READY = "SPCReady";
        private const string GBLSIG_ABBR_NAME_PM_LA_INT = "PMLimAct";
        private const string GBLSIG_ABBR_NAME_TFAULT_INT = "TimingFault";

        /// <summary>
        /// Creates a new model on each call. dwrMgr and framework are not used here; they are only
        /// forwarded to the CyGlobalSignalRefModel constructor.
        /// </summary>
        public static CyGlobalSignalRefModel CreateGlobalSigRefModel(ICyResourceModelMgr dwrMgr,
                                                                     NorleNoFramework framework)
        {
            // The outer list is indexed by slot number. The loop creates three empty inner lists
            // so that indexes 0 to 2 exist before the Add calls below index into them.
            CyVector<CyVector<string>> signalTypes = new CyVector<CyVector<string>>();

            for (int i = 0; i < 3; i++)
            {
                signalTypes.Add(new CyVector<string>());
            }

            // Slot 0 stays empty. Slot 1 gets four IDs: OPPS, CTW, FTW and PM status, in that
            // order.
            signalTypes[1].Add(GBLSIG_ID_OPPS_INT);
            signalTypes[1].Add(GBLSIG_ID_CTW_INT);
            signalTypes[1].Add(GBLSIG_ID_FTW_INT);
            signalTypes[1].Add(GBLSIG_ID_PM_STATUS_INT);

            // Slot 2 repeats the four IDs of slot 1 in the same order and adds five more, for
            // nine. These nine are exactly the IDs that get names, abbreviations and descriptions
            // below.
            signalTypes[2].Add(GBLSIG_ID_OPPS_INT);
            signalTypes[2].Add(GBLSIG_ID_CTW_INT);
            signalTypes[2].Add(GBLSIG_ID_FTW_INT);
            signalTypes[2].Add(GBLSIG_ID_PM_STATUS_INT);
            signalTypes[2].Add(GBLSIG_ID_SPC_IDLE);
            signalTypes[2].Add(GBLSIG_ID_CACHE_STATUS_INT);
            signalTypes[2].Add(GBLSIG_ID_LVD_INT);
            signalTypes[2].Add(GBLSIG_ID_PLL_LOCK_INT);
            signalTypes[2].Add(GBLSIG_ID_XMHZ_ERR);

            // Maps each of the nine IDs in slot 2 to its display name. The tables add their keys
            // in slightly different orders: SPC idle and PM status swap places in the abbreviation
            // and description tables.
            CyDictionary<string, string> idNames = new CyDictionary<string, string>();

            idNames.Add(GBLSIG_ID_OPPS_INT, GBLSIG_NAME_OPPS_INT);
            idNames.Add(GBLSIG_ID_CTW_INT, GBLSIG_NAME_CTW_INT);
            idNames.Add(GBLSIG_ID_FTW_INT, GBLSIG_NAME_FTW_INT);
            idNames.Add(GBLSIG_ID_PM_STATUS_INT, GBLSIG_NAME_PM_STATUS_INT);
            idNames.Add(GBLSIG_ID_SPC_IDLE, GBLSIG_NAME_SPC_IDLE);
            idNames.Add(GBLSIG_ID_CACHE_STATUS_INT, GBLSIG_NAME_CACHE_STATUS_INT);
            idNames.Add(GBLSIG_ID_LVD_INT, GBLSIG_NAME_LVD_INT);
            idNames.Add(GBLSIG_ID_PLL_LOCK_INT, GBLSIG_NAME_PLL_LOCK_INT);
            idNames.Add(GBLSIG_ID_XMHZ_ERR, GBLSIG_NAME_XMHZ_ERR);

            // Same nine keys as idNames, each paired with its abbreviated label.
            CyDictionary<string, string> idAbbrNames
                = new CyDictionary<string, string>();

            idAbbrNames.Add(GBLSIG_ID_OPPS_INT, GBLSIG_ABBR_NAME_OPPS_INT);
            idAbbrNames.Add(GBLSIG_ID_CTW_INT, GBLSIG_ABBR_NAME_CTW_INT);
            idAbbrNames.Add(GBLSIG_ID_FTW_INT, GBLSIG_ABBR_NAME_FTW_INT);
            idAbbrNames.Add(GBLSIG_ID_SPC_IDLE, GBLSIG_ABBR_NAME_SPC_IDLE);
            idAbbrNames.Add(GBLSIG_ID_PM_STATUS_INT, GBLSIG_ABBR_NAME_PM_STATUS_INT);
            idAbbrNames.Add(GBLSIG_ID_CACHE_STATUS_INT, GBLSIG_ABBR_NAME_CACHE_STATUS_INT);
            idAbbrNames.Add(GBLSIG_ID_LVD_INT, GBLSIG_ABBR_NAME_LVD_INT);
            idAbbrNames.Add(GBLSIG_ID_PLL_LOCK_INT, GBLSIG_ABBR_NAME_PLL_LOCK_INT);
            idAbbrNames.Add(GBLSIG_ID_XMHZ_ERR, GBLSIG_ABBR_NAME_XMHZ_ERR);

            // Same nine keys again, each paired with its description text.
            CyDictionary<string, string> idDescriptions 
                = new CyDictionary<string, string>();

            idDescriptions.Add(GBLSIG_ID_OPPS_INT, GBLSIG_DESCRIPTION_OPPS_INT);
            idDescriptions.Add(GBLSIG_ID_CTW_INT, GBLSIG_DESCRIPTION_CTW_INT);
            idDescriptions.Add(GBLSIG_ID_FTW_INT, GBLSIG_DESCRIPTION_FTW_INT);
            idDescriptions.Add(GBLSIG_ID_SPC_IDLE, GBLSIG_DESCRIPTION_SPC_IDLE);
            idDescriptions.Add(GBLSIG_ID_PM_STATUS_INT, GBLSIG_DESCRIPTION_PM_STATUS_INT);
            idDescriptions.Add(GBLSIG_ID_CACHE_STATUS_INT, GBLSIG_DESCRIPTION_CACHE_STATUS_INT);
            idDescriptions.Add(GBLSIG_ID_LVD_INT, GBLSIG_DESCRIPTION_LVD_INT);
            idDescriptions.Add(GBLSIG_ID_PLL_LOCK_INT, GBLSIG_DESCRIPTION_PLL_LOCK_INT);
            idDescriptions.Add(GBLSIG_ID_XMHZ_ERR, GBLSIG_DESCRIPTION_XMHZ_ERR);

            // The collections are handed over as built. The CTW interrupt ID is passed as the
            // final constructor argument, separately from the tables.
            return new CyGlobalSignalRefModel(dwrMgr, framework, signalTypes, idNames,
                                              idAbbrNames, idDescriptions, GBLSIG_ID_CTW_INT);
        }
    }
}
