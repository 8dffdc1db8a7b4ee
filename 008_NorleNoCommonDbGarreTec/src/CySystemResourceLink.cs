/*
 * Exposes a fixed set of expression functions, taking zero or one argument, that describe the
 * current project's device and design-wide resources as strings. CallFunction answers only when
 * the host's project casts to the expected project type. It matches the function name against the
 * constants and computes the string from the selected device or from a resource model fetched from
 * the project's DWR manager. MartialToExprItem then checks the result against the expected
 * argument count and wraps it. Each string is built by a public static helper that can also be
 * called on its own.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    public class CySystemResourceLink : CyContextChainLink
    {
        #region Members
        /// <summary>
        /// Function names that the switch in CallFunction matches exactly; each constant's value
        /// equals its identifier.
        /// </summary>
        private const string GetDesignWideResourceFile = "GetDesignWideResourceFile";
        private const string GetCpuResourceString = "GetCpuResourceString";
        private const string GetSramResourceString = "GetSramResourceString";
        private const string GetFlashResourceString = "GetFlashResourceString";
        private const string GetInterruptResourceString = "GetInterruptResourceString";
        private const string GetPinResourceString = "GetPinResourceString";
        private const string GetDmaResourceString = "GetDmaResourceString";
        private const string GetEepromResourceString = "GetEepromResourceString";
        private const string GetVoltageResourceString = "GetVoltageResourceString";
        private const string GetClockResourceString = "GetClockResourceString";

        /// <summary>
        /// Host whose project supplies the device and resource models; it is read on every call, so
        /// no project data is cached here.
        /// </summary>
        private readonly ICyInstHost m_host;
        #endregion

        #region Constructor
        public CySystemResourceLink(ICyInstHost sch)
        {
            m_host = sch;
        }
        #endregion

        #region CyContextChainLink
        public override CyExprItem CallFunction(string name, CyExprTypeMgr typeMgr, params CyExprItem[] args)
        {
            // A project of any other type, or a name outside the switch, returns null.
            var prj = m_host.Project.Project as LanlaToProjectPSoCExe;
            if (prj != null)
            {
                var dwrMgr = prj.DWRMgr;
                switch (name)
                {
                    // Each case computes its string before MartialToExprItem checks the arguments,
                    // so the device or model is queried even when the call is then rejected.
                    case GetDesignWideResourceFile:
                        return MartialToExprItem(0, GetDesignWideResourceFile, typeMgr, args, prj.DWRMgr.CanonicalName);

                    case GetCpuResourceString:
                        ICyDcDevice dev1 = prj.SelectedDevice;
                        return MartialToExprItem(0, GetCpuResourceString, typeMgr, args, GetCpuResourceStringFcn(dev1));

                    case GetSramResourceString:
                        ICyDcDevice dev2 = prj.SelectedDevice;
                        return MartialToExprItem(0, GetSramResourceString, typeMgr, args, GetSramResourceStringFcn(dev2));

                    case GetFlashResourceString:
                        ICyDcDevice dev3 = prj.SelectedDevice;
                        return MartialToExprItem(0, GetFlashResourceString, typeMgr, args, GetFlashResourceStringFcn(dev3));

                    case GetInterruptResourceString:
                        IGarreTecChipQuery chipModel4 = dwrMgr.GetResourceModel(CyResourceType.Chip) as IGarreTecChipQuery;
                        return MartialToExprItem(0, GetInterruptResourceString, typeMgr, args, GetInterruptResourceStringFcn(chipModel4));

                    case GetPinResourceString:
                        ICyDcDevice dev5 = prj.SelectedDevice;
                        return MartialToExprItem(0, GetPinResourceString, typeMgr, args, GetPinResourceStringFcn(dev5));

                    case GetDmaResourceString:
                        IGarreTecChipQuery chipModel6 = dwrMgr.GetResourceModel(CyResourceType.Chip) as IGarreTecChipQuery;
                        return MartialToExprItem(0, GetDmaResourceString, typeMgr, args, GetDmaResourceStringFcn(chipModel6));

                    case GetEepromResourceString:
                        ICyDcDevice dev7 = prj.SelectedDevice;
                        return MartialToExprItem(0, GetEepromResourceString, typeMgr, args, GetEepromResourceStringFcn(dev7));

                    case GetVoltageResourceString:
                        ICyDcDevice dev8 = prj.SelectedDevice;
                        IGarreTecSystemQuery systemModel8 = dwrMgr.GetResourceModel(CyResourceType.System) as IGarreTecSystemQuery;
                        // A missing argument becomes an empty string, and the call still reaches
                        // MartialToExprItem with an expected count of 1.
                        string voltageArg = args.Length > 0 ? args[0].GetValueAsString() : string.Empty;
                        return MartialToExprItem(1, GetVoltageResourceString, typeMgr, args, GetVoltageResourceStringFcn(voltageArg, systemModel8));

                    case GetClockResourceString:
                        IGarreTecClockQuery clockModel9 = dwrMgr.GetResourceModel(CyResourceType.Clock) as IGarreTecClockQuery;
                        string clockArg = args.Length > 0 ? args[0].GetValueAsString() : string.Empty;
                        return MartialToExprItem(1, GetClockResourceString, typeMgr, args, GetClockResourceStringFcn(clockArg, clockModel9)); 
                }
            }
            return null;
        }

       /// <summary>
       /// Returns the item that GetFuncCallError produces for this expected count and these
       /// arguments, if any. Otherwise it returns a StringType item displayed as the name followed
       /// by "()" and holding value.
       /// </summary>
       private static CyExprItem MartialToExprItem(int expectedArgs, string name, CyExprTypeMgr typeMgr,
            CyExprItem[] args, string value)
        {
            CyExprItem item = GetFuncCallError(expectedArgs, name, typeMgr, args);
            if (item == null)
            {
                item = new CyExprItem(typeMgr.StringType, name + "()");
                item.SetValue(value);
            }
            return item;
        }
        #endregion
    
        #region Member Functions
       public static string GetCpuResourceStringFcn(ICyDcDevice dev)
       {
           return CyDcUtils.GetProcessorName(dev.HardwareDie.ProcessorType);
       }

       /// <summary>
       /// Returns an empty string when the device reports no RAM size resource; a size of 32 gives
       /// "32 kB". The flash, pin and EEPROM helpers follow the same pattern with their own
       /// resource and suffix.
       /// </summary>
       public static string GetSramResourceStringFcn(ICyDcDevice dev)
       {
           var rsrcRamSize = dev.GetResource(CyDevCatRsc.RamSize);
           return rsrcRamSize != null ? rsrcRamSize.IntValue + " kB" : string.Empty;
       }

       public static string GetFlashResourceStringFcn(ICyDcDevice dev)
       {
           var rsrcFlashSize = dev.GetResource(CyDevCatRsc.FlashSize);
           return rsrcFlashSize != null ? rsrcFlashSize.IntValue + " kB" : string.Empty;
       }

       public static string GetInterruptResourceStringFcn(IGarreTecChipQuery chipModel)
       {
           // Uses the invariant culture, so the count is formatted the same whatever the current
           // culture.
           return chipModel.NumInterruptVectors.ToString(System.Globalization.CultureInfo.InvariantCulture);
       }

       public static string GetPinResourceStringFcn(ICyDcDevice dev)
       {
           var rsrcIo = dev.GetResource(CyDevCatRsc.GpioCount);
           return rsrcIo != null ? rsrcIo.IntValue + " I/Os" : string.Empty;
       }

       public static string GetDmaResourceStringFcn(IGarreTecChipQuery chipModel)
       {
           // With 8 DMA channels the result is "8 channels".
           return chipModel.NumDmaChannels + " channels";
       }

       public static string GetEepromResourceStringFcn(ICyDcDevice dev)
       {
           var rsrcEeprom = dev.GetResource(CyDevCatRsc.EepromSize);
           if (rsrcEeprom != null)
           {
               // The integer size is widened to float before formatting, so whole values print
               // without a decimal part; 2 becomes "2 kB".
               float numKB = rsrcEeprom.IntValue;
               return numKB + " kB";
           }
           return string.Empty;
       }
       /// <summary>
       /// First looks the argument up as a key of the pin supply voltage map. Failing that, it
       /// compares the argument case-insensitively with each entry's ID, so "abc" matches a stored
       /// "ABC". The voltage is returned in invariant culture, and an empty string means nothing
       /// matched.
       /// </summary>
       public static string GetVoltageResourceStringFcn(string givenNameOrId, 
            IGarreTecSystemQuery systemModel)
        {
            var voltages = systemModel.GetPinSupplyVoltages();
            CyPair<string, decimal> pair;
            if (voltages.TryGetValue(givenNameOrId, out pair))
            {
                decimal f = pair.Second;
                return f.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else
                foreach (var kvp in voltages)
                {
                    string id = kvp.Value.First; // ID
                    decimal f = kvp.Value.Second; // Voltage
                    if (string.Equals(id, givenNameOrId, StringComparison.OrdinalIgnoreCase))
                        return f.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            return string.Empty;
        }

        /// <summary>
        /// Accepts either a clock ID or a display name. A known ID is used directly; otherwise the
        /// first clock whose display name matches case-insensitively is used. No match gives an
        /// empty string.
        /// </summary>
        public static string GetClockResourceStringFcn(string givenNameOrID, IGarreTecClockQuery clockModel)
        {
            if (clockModel.IsKnownClockID(givenNameOrID))
                return GetClockResourceStringFcnByID(givenNameOrID, clockModel);

            foreach (var clockID in clockModel.ClockIDs)
            {
                var displayName = clockModel.GetClockDisplayName(clockID);
                if (string.Equals(displayName, givenNameOrID, StringComparison.OrdinalIgnoreCase))
                    return GetClockResourceStringFcnByID(clockID, clockModel);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the default string form of the actual frequency, but only for an enabled clock;
        /// a disabled clock yields an empty string.
        /// </summary>
        public static string GetClockResourceStringFcnByID(string clockID, IGarreTecClockQuery clockModel)
        {
            string clockFreqString = string.Empty;
            if (clockModel.GetClockEnabled(clockID))
                clockFreqString = clockModel.GetClockActualFreq(clockID).ToString();
            return clockFreqString;
        }
        #endregion
    }
}
