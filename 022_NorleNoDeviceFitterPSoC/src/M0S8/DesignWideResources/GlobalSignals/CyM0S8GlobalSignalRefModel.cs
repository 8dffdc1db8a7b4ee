/*
 * Gives the M0S8 device family its set of global interrupt signals by pairing each CyGlobalSignals
 * value with GSR entries and handing that table to the shared CyGlobalSignalRefModel. Create is
 * the only entry point. It passes the static Signals dictionary together with WDT_INT_ID to
 * CyGlobalSignalRefModel.Create and returns the model that call builds. The ID constants are
 * shared between the table and that call. The table itself is built once, when the type is first
 * used.
 */
using System.Collections.Generic;
using NorleNo.Device.FitLib.DesignWideResources.GlobalSignals;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;


namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.GlobalSignals
{
    /// <summary>
    /// Declares no instance members; everything is static, so callers go through Create rather than
    /// holding an instance.
    /// </summary>
    internal class CyM0S8GlobalSignalRefModel
    {
        /// <summary>
        /// Each ID string below is the first argument of a GSR entry in Signals. CTB_INT_ID is used
        /// by both the CTB entry and the PASS0 CTBm entry, so changing it affects both. WDT_INT_ID
        /// is also passed to CyGlobalSignalRefModel.Create.
        /// </summary>
        public const string SPCIF_INT_ID = "8B1C52E8-24D9-4f49-85F1-A0F232A9EAD9";
        public const string PWR_INT_ID = "F6FE8012-9DE3-4570-93F9-DA5FFB29BBD9";
        public const string WDT_INT_ID = "1563FAA8-0748-4a1c-9785-CED309984BE3";
        public const string LPCOMP_INT_ID = "C8E58364-D9E8-4b54-A65E-DECBB1C89736";
        public const string CTB_INT_ID = "2DA17229-2DBE-4028-94E8-28BEFC935140";
        public const string GANGED_PICU_INT_ID = "E13172CA-1BE9-4749-8DFE-60554B72AF87";
        public const string DMA_INT_ID = "DC586B87-FEC3-48AA-B2AE-2993C7E7B16F";
        public const string UAB_INT_ID = "2811FB11-39BA-4428-B32C-B81D30913CBE";
        public const string WCO_INT_ID = "7B2E145C-E366-4278-8F1E-F71F55A2C199";
        public const string EXCO_INT_ID = "8A5D328C-7128-4AAA-8E13-20993AD0776E";
        public const string CTBM_PASS1_INT_ID = "88F3F3B6-0A64-4849-B7B6-FC8ADA1C3746";
        /// <summary>
        /// Signals is declared further down, but it is a static field filled by the type
        /// initializer, which runs before this method's body. The dictionary is therefore already
        /// populated here. The const IDs are compile-time values, so their order does not matter.
        /// </summary>
        public static CyGlobalSignalRefModel Create(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
        {
            // The extra WDT_INT_ID argument is the same ID carried by the WATCHDOG_TIMER_INTERRUPT
            // entry, so changing that constant changes both uses together.
            return CyGlobalSignalRefModel.Create(dwrMgr, framework, Signals, WDT_INT_ID);
        }
        
        /// <summary>
        /// Keys must stay unique. The collection initializer calls Add for each pair, and a
        /// repeated CyGlobalSignals key would throw while the type initializes, making every later
        /// use of the class fail. Each value is a one-element GSR array stored through the IList
        /// interface. The comment above each pair names the hardware block the entry belongs to.
        /// </summary>
        static readonly Dictionary<CyGlobalSignals, IList<CyGlobalSignalRefModel.GSR>> Signals = new Dictionary<CyGlobalSignals, IList<CyGlobalSignalRefModel.GSR>>()
        {
            {   //SPCIF
                CyGlobalSignals.SPCIF_INTERRUPT, 
                new CyGlobalSignalRefModel.GSR[] { new CyGlobalSignalRefModel.GSR(SPCIF_INT_ID, "System Performance Controller Interface interrupt", "SPCIFInt", "Triggers when the SPCIF timer expires.") } },
            {   //PWR
                CyGlobalSignals.POWER_SYSTEM_INTERRUPT, 
                new CyGlobalSignalRefModel.GSR[] { new CyGlobalSignalRefModel.GSR(PWR_INT_ID, "Power system interrupt", "PWRInt", "Triggers on low voltage detect.") } },
            {   //WDT
                CyGlobalSignals.WATCHDOG_TIMER_INTERRUPT, 
                new CyGlobalSignalRefModel.GSR[] { new CyGlobalSignalRefModel.GSR(WDT_INT_ID, "Watch Dog Timer interrupt", "WDTInt", "Triggers when any enabled Watch Dog timer expires.") } },
            {   //LPCOMP
                CyGlobalSignals.LPCOMP_INTERRUPT, 
                new CyGlobalSignalRefModel.GSR[] { new CyGlobalSignalRefModel.GSR(LPCOMP_INT_ID, "Combined low power comparator interrupt", "LPCompInt", "Triggers when any enabled low power comparator generates an interrupt.") } },
            {   //CTB
                CyGlobalSignals.CTB_INTERRUPT, 
                new CyGlobalSignalRefModel.GSR[] { new CyGlobalSignalRefModel.GSR(CTB_INT_ID, "Combined CTB interrupt", "CTBInt", "Triggers when any enabled CTB generates an interrupt.") } },
            {   //CTBm PASS0
                CyGlobalSignals.CTBM_INTERRUPT,
                new CyGlobalSignalRefModel.GSR[] { new CyGlobalSignalRefModel.GSR(CTB_INT_ID, "Combined CTBm interrupt for PASS0", "CTBmInt", "Triggers when any enabled CTBm in PASS0 generates an interrupt.") } },
            {   //AllPorts
                CyGlobalSignals.GANGED_PICU_INTERRUPT, 
                new CyGlobalSignalRefModel.GSR[] { new CyGlobalSignalRefModel.GSR(GANGED_PICU_INT_ID, "Combined port interrupt", "AllPortInt", "Triggers when any pin or port generates an interrupt.") } },
            {   //DMA
                CyGlobalSignals.DMAC_INTERRUPT, 
                new CyGlobalSignalRefModel.GSR[] { new CyGlobalSignalRefModel.GSR(DMA_INT_ID, "DMA interrupt", "DMAInt", "Triggers when all DMA transfers for a channel have finished.") } },
            {   //UAB
                CyGlobalSignals.UAB_INTERRUPT,
                new CyGlobalSignalRefModel.GSR[] { new CyGlobalSignalRefModel.GSR(UAB_INT_ID, "Combined UAB interrupt", "UABInt", "Triggers when any enabled UAB generates an interrupt.") } },
            {   //WCO
                CyGlobalSignals.WCO_INTERRUPT,
                new CyGlobalSignalRefModel.GSR[] { new CyGlobalSignalRefModel.GSR(WCO_INT_ID, "WCO Timer interrupt", "WCOInt", "Triggers when any enabled WCO based Timer generates an interrupt.") } },
            {   //Exocore
                CyGlobalSignals.EXCO_INTERRUPT,
                new CyGlobalSignalRefModel.GSR[] { new CyGlobalSignalRefModel.GSR(EXCO_INT_ID, "External clock interrupt", "EXCOInt", "Triggers when the external clock block generates an interrupt.") } },
            {   //CTBm PASS1
                CyGlobalSignals.CTBM_PASS1_INTERRUPT,
                new CyGlobalSignalRefModel.GSR[] { new CyGlobalSignalRefModel.GSR(CTBM_PASS1_INT_ID, "Combined CTBm interrupt for PASS1", "CTBmIntPass1", "Triggers when any enabled CTBm in PASS1 generates an interrupt.") } },
        };
    }    
}
