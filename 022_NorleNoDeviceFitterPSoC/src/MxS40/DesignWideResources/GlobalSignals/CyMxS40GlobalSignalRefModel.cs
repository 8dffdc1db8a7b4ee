/*
 * Builds the table of global interrupt signals that MxS40 design-wide resources offer, then hands
 * it to the shared CyGlobalSignalRefModel.Create. A fixed static table maps signal kinds to one or
 * more GSR entries with hard-coded IDs. Create copies that table and, when the selected device has
 * per-port GPIO interrupt locations, adds them under the Port key. CyMxS40GSRHelper walks the
 * device's IRQ locations and picks the IOSS interrupt_port signals. For each port number it
 * derives a stable GUID, then either turns the port into a GSR or checks whether its GUID matches
 * a given one.
 */
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.GlobalSignals;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Framework;
using System.Text.RegularExpressions;
using Logos.Utility;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Diagnostics;
using System.Globalization;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.GlobalSignals
{
    /// <summary>
    /// Holds no state of its own; its only behaviour is the static Create, which combines the fixed
    /// Signals table with device-specific port entries.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    internal class CyMxS40GlobalSignalRefModel
    {
        /// <summary>
        /// Public so other code can refer to a particular global signal; the entries in Signals
        /// carry these as the first GSR constructor argument.
        /// </summary>
        public const string FM_INT_ID = "8B1C52E8-24D9-4f49-85F1-A0F232A9EAD9";
        public const string PWR_INT_ID = "F6FE8012-9DE3-4570-93F9-DA5FFB29BBD9";
        public const string LPCOMP_INT_ID = "C8E58364-D9E8-4b54-A65E-DECBB1C89736";
        public const string CTB_INT_ID = "2DA17229-2DBE-4028-94E8-28BEFC935140";
        public const string CTDAC_INT_ID = "67373773-A8EC-4E91-9CBE-FA0D4C5BD8C3";
        public const string GANGED_PICU_INT_ID = "E13172CA-1BE9-4749-8DFE-60554B72AF87";
        public const string UAB_INT_ID = "2811FB11-39BA-4428-B32C-B81D30913CBE";
        public const string IO_VDD_INT_ID = "E84CA995-5B63-498B-9DC3-8351A4D16AFB";
        public const string BACKUP_INT_ID = "B240CAAC-CB2F-485E-AC95-88DA0BF8A1AA";
        public const string CTI_CM0_0_INT_ID = "EA5413E2-4FF7-4158-8D60-09DC3ACF3C3C";
        public const string CTI_CM0_1_INT_ID = "CE0DC252-5904-46D7-8822-64CC06295D72";
        public const string CTI_CM4_0_INT_ID = "062C0C4D-5DC9-400A-81E5-3C64EFA26686";
        public const string CTI_CM4_1_INT_ID = "80340024-AE32-4F81-9A5C-8F665CAD0601";
        public const string FAULT_0_INT_ID = "DA590356-CB16-4C37-8273-E7354928CB90";
        public const string FAULT_1_INT_ID = "9642063C-B5F1-498F-8299-22350397274C";
        public const string FAULT_2_INT_ID = "6FBC4BCD-F0AA-46DE-B9B1-360C2CBD1EF4";
        public const string FAULT_3_INT_ID = "77E64994-F7F0-4765-9114-09AF2B94DD8B";

        /// <summary>
        /// Static and shared across calls, so Create copies it before adding anything. Ten keys map
        /// to a single entry, cySystemFaultIsr to two and cy_isrs_cti to four. CTB_INT_ID appears
        /// under both CTBm_LowPower and OpAmpAbsLegacy__CTBm, with different names and
        /// descriptions.
        /// </summary>
        private static readonly Dictionary<CyGlobalSignals, IList<CyGlobalSignalRefModel.GSR>>
            Signals = new Dictionary<CyGlobalSignals, IList<CyGlobalSignalRefModel.GSR>>
            {
                {
                    CyGlobalSignals.FM,
                    new[]
                    {
                        new CyGlobalSignalRefModel.GSR(FM_INT_ID,
                            "Flash macro interrupt",
                            "FMInt",
                            "Triggers when the Flash Macro timer expires (cpuss.interrupt_fm).")
                    }
                },
                {
                    CyGlobalSignals.Power,
                    new[]
                    {
                        new CyGlobalSignalRefModel.GSR(PWR_INT_ID,
                            "SRSS combined interrupts",
                            "SRSSInt",
                            "SRSS combined interrupts: LVD, WDT, CLKCAL (srss.interrupt).")
                    }
                },
                {
                    CyGlobalSignals.Backup,
                    new[]
                    {
                        new CyGlobalSignalRefModel.GSR(BACKUP_INT_ID,
                            "Backup domain interrupt",
                            "BackupInt",
                            "Triggered by backup domain (srss.interrupt_backup).")
                    }
                },
                {
                    CyGlobalSignals.LPComp,
                    new[]
                    {
                        new CyGlobalSignalRefModel.GSR(LPCOMP_INT_ID,
                            "Combined low power comparator interrupt",
                            "LPCompInt",
                            "Triggers when any enabled low power comparator generates an interrupt " +
                            "(lpcomp.interrupt).")
                    }
                },
                {
                    CyGlobalSignals.CTBm_LowPower,
                    new[]
                    {
                        new CyGlobalSignalRefModel.GSR(CTB_INT_ID,
                            "Combined CTB interrupt",
                            "CTBInt",
                            "Triggers when any enabled CTB generates an interrupt (pass.interrupt_ctbs).")
                    }
                },
                {
                    CyGlobalSignals.OpAmpAbsLegacy__CTBm,
                    new[]
                    {
                        new CyGlobalSignalRefModel.GSR(CTB_INT_ID,
                            "Combined CTBm interrupt",
                            "CTBmInt",
                            "Triggers when any enabled CTBm generates an interrupt (pass.interrupt_ctbs).")
                    }
                },
                {
                    CyGlobalSignals.DAC_CTDAC,
                    new[]
                    {
                        new CyGlobalSignalRefModel.GSR(CTDAC_INT_ID,
                            "Combined CTDAC interrupt",
                            "DACInt",
                            "Triggers when any enabled CTDAC generates an interrupt (pass.interrupt_dacs).")
                    }
                },
                {
                    CyGlobalSignals.GangedPICU,
                    new[]
                    {
                        new CyGlobalSignalRefModel.GSR(GANGED_PICU_INT_ID,
                            "Combined port interrupt",
                            "AllPortInt",
                            "Triggers when any pin or port generates an interrupt (ioss.interrupt_gpio).")
                    }
                },
                {
                    CyGlobalSignals.IO_VDD,
                    new[]
                    {
                        new CyGlobalSignalRefModel.GSR(IO_VDD_INT_ID,
                            "GPIO supply detect interrupt",
                            "IOSupplyInt",
                            "Triggers when the VDD supply is interrupted (ioss.interrupt_vdd).")
                    }
                },
                {
                    CyGlobalSignals.LegacyCapSense_SenseCombinedInt_PU,
                    new[]
                    {
                        new CyGlobalSignalRefModel.GSR(UAB_INT_ID,
                            "Combined UAB interrupt",
                            "UABInt",
                            "Triggers when any enabled UAB generates an interrupt (pass.interrupt_uabs).")
                    }
                },
                {
                    CyGlobalSignals.cySystemFaultIsr,
                    new[]
                    {
                        new CyGlobalSignalRefModel.GSR(FAULT_0_INT_ID,
                            "Fault 0 interrupt",
                            "Fault0Int",
                            "System wide fault interrupt 0 (cpuss.fault[0])."),
                        new CyGlobalSignalRefModel.GSR(FAULT_1_INT_ID,
                            "Fault 1 interrupt",
                            "Fault1Int",
                            "System wide fault interrupt 1 (cpuss.fault[1]).")
                    }
                },
                {
                    CyGlobalSignals.cy_isrs_cti,
                    new[]
                    {
                        new CyGlobalSignalRefModel.GSR(CTI_CM0_0_INT_ID,
                            "CM0+ CTI 0 interrupt",
                            "CM0p_CTI0Int",
                            "Cross trigger from CM0+ (cpuss.interrupts_cm0_cti[0])."),
                        new CyGlobalSignalRefModel.GSR(CTI_CM0_1_INT_ID,
                            "CM0+ CTI 1 interrupt",
                            "CM0p_CTI1Int",
                            "Cross trigger from CM0+ (cpuss.interrupts_cm0_cti[1])."),
                        new CyGlobalSignalRefModel.GSR(CTI_CM4_0_INT_ID,
                            "CM4 CTI 0 interrupt",
                            "CM4_CTI0Int",
                            "Cross trigger from CM4 (cpuss.interrupts_cm4_cti[0])."),
                        new CyGlobalSignalRefModel.GSR(CTI_CM4_1_INT_ID,
                            "CM4 CTI 1 interrupt",
                            "CM4_CTI1Int",
                            "Cross trigger from CM4 (cpuss.interrupts_cm4_cti[1]).")
                    }
                }
            };

        /// <summary>
        /// Returns the shared model built from the fixed signals plus, when the selected device has
        /// them, one entry per GPIO port interrupt; PWR_INT_ID is passed through as the last
        /// argument.
        /// </summary>
        public static CyGlobalSignalRefModel Create(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
        {
            // The copy constructor puts the key/entry pairs into a new dictionary, so adding Port
            // below never changes the static table; the GSR arrays themselves are shared, not
            // copied.
            var signals = new Dictionary<CyGlobalSignals, IList<CyGlobalSignalRefModel.GSR>>(Signals);

            var gsrList = CyMxS40GSRHelper.GetGSRList(dwrMgr.SelectedDevice);
            // Port is left out entirely when no per-port interrupts are found, rather than mapped
            // to an empty list. Signals has no Port key, so this Add cannot hit a duplicate key.
            if (gsrList.Count > 0)
            {
                signals.Add(CyGlobalSignals.Port, gsrList);
            }

            return CyGlobalSignalRefModel.Create(dwrMgr, framework, signals, PWR_INT_ID);
        }
    }

    /// <summary>
    /// Stateless: both public methods rescan the device's IRQ locations on every call rather than
    /// caching the result.
    /// </summary>
    public static class CyMxS40GSRHelper
	{
        /// <summary>
        /// Returned by FindIDFromPICUGuid when no port GUID matches; the regex in ExtractPortNumber
        /// accepts only digits, so a parsed port number is never negative.
        /// </summary>
        public const int GUID_NOT_FOUND = -1;
        /// <summary>
        /// Namespace GUID from which every per-port GUID is derived; changing it changes every
        /// generated port ID.
        /// </summary>
        public const string INDIVIDUAL_PICU_INT_ID = "75ba8f9c-dc82-4e83-a1e3-dc2ed17d7559";
        
        /// <summary>
        /// Collects one GSR per matching IRQ location, in the order the device lists them; the
        /// callback always returns false, so the scan never stops early. A device with no IOSS port
        /// interrupts yields an empty list.
        /// </summary>
        public static IList<CyGlobalSignalRefModel.GSR> GetGSRList(ICyDcDevice device)
        {
            var gsrList = new List<CyGlobalSignalRefModel.GSR>();

            FindPicuInterrupts(device, (portNum, guid) =>
            {
                gsrList.Add(GenerateGSRForIndividualInterrupt(portNum, guid));
                return false;
            });

            return gsrList;
        }

        /// <summary>
        /// Maps a GUID back to its port number, e.g. the GUID generated for port 5 returns 5.
        /// Because the compare ignores case, a lower-case form of the upper-case generated GUID
        /// still matches.
        /// </summary>
        public static int FindIDFromPICUGuid(ICyDcDevice device, string guidLookup)
        {
            var id = GUID_NOT_FOUND;

            FindPicuInterrupts(device, (portNum, guid) =>
            {
                // guidLookup is dereferenced here, so it must be non-null whenever the device has
                // at least one port interrupt.
                if (guidLookup.Equals(guid, StringComparison.OrdinalIgnoreCase))
                {
                    id = portNum;
                    // Returning true stops the scan, so the first matching location wins.
                    return true;
                }
                return false;
            });

            return id;
        }

        /// <summary>
        /// Drives both public methods: it calls action with each port number and its GUID, and
        /// stops as soon as action returns true.
        /// </summary>
        private static void FindPicuInterrupts(ICyDcDevice device, Func<int, string, bool> action)
        {
            var irqLocations = device.DeviceParams.IrqLocations;
            foreach (var info in irqLocations)
            {
                // A location counts only when its block name starts with the IOSS enum name and
                // its signal name starts with interrupt_port; other IOSS signals are skipped.
                if (info.FFB.StartsWith(CyPkFFBLocation.FFBType.IOSS.ToString()) &&
                    info.FFBSig.StartsWith("interrupt_port"))
                {
                    var portNum = ExtractPortNumber(info.FFBSig);
                    var guid = GenerateGuidFromPortNum(portNum);
                    var stop = action(portNum, guid);
                    if (stop)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Pulls the digits between angle brackets, e.g. interrupt_port&lt;12&gt; gives 12. Without
        /// a match it asserts in debug builds and returns 0; a digit run too large for int makes
        /// int.Parse throw.
        /// </summary>
        private static int ExtractPortNumber(string s)
        {
            var match = Regex.Match(s, @"<(\d+)>");
            if (match.Success)
            {
                return int.Parse(match.Groups[1].Value);
            }

            Debug.Fail("Signal name should be formatted like interrupt_port<#>");
            return 0;
        }

        private static CyGlobalSignalRefModel.GSR GenerateGSRForIndividualInterrupt(int portNum, string guid)
        {
            // For port 2 this gives the name PICU[2], the description Port interrupt 2, and a
            // tooltip that repeats 2 as the register index.
            var refName = string.Format("PICU[{0}]", portNum);
            var refDesc = string.Format("Port interrupt {0}", portNum);
            var tooltip = string.Format("GPIO port interrupt {0} (ioss.interrupts_gpio[{0}])", portNum);

            // Argument order is GUID, description, name, tooltip, the same as the entries in
            // Signals.
            return new CyGlobalSignalRefModel.GSR(guid, refDesc, refName, tooltip);
        }

        private static string GenerateGuidFromPortNum(int portNum)
        {
            var baseUid = new Guid(INDIVIDUAL_PICU_INT_ID);
            // The invariant culture keeps the digit text, and so the derived GUID, independent of
            // the machine's locale.
            var portStr = portNum.ToString(CultureInfo.InvariantCulture);

            // GuidUtility.Create makes a name-based GUID from the namespace GUID and the port
            // text, so the same port always maps to the same ID; upper-casing matches the format
            // of the hard-coded IDs.
            return GuidUtility.Create(baseUid, portStr).ToString().ToUpperInvariant();
        }
    }
}
