/*
 * Answers capability questions about either one concrete device or, when no device is chosen, a
 * marketing family, series, architecture and die. The two initializers fill the same fields: the
 * device path also fills the silicon revision, JTAG ID, member name and a PSoC 4 info object,
 * while the container path leaves these at -1, 0, empty and a device-less info object. Device-only
 * queries check m_device and return -1 or empty without it. The feature queries first call
 * FindApplicableDevices, which builds and caches a device list once, and then take the largest
 * value across that list. Pin and resource counts walk the device's pin package, pads and HSIOM
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Most interface members are implemented explicitly, so callers reach them only through an
    /// ICyDeviceQuery_v1 reference. The feature and resource count methods are public on the class
    /// itself.
    /// </summary>
    public class CyDeviceQuery : ICyDeviceQuery_v1
    {
        /// <summary>
        /// The container fields hold whatever the caller passed, including null, when no device is
        /// given. They are derived by navigation when a device is given.
        /// </summary>
        private ICyDcMarketingFamily m_devFamily;
        private ICyDcMarketingSeries m_devSeries;
        private ICyDcHardwareArchitecture m_devArch;
        private ICyDcHardwareDie m_devDie;

        /// <summary>
        /// Null means the query was built from containers. Every device-specific member tests this
        /// before touching the pin package or resources.
        /// </summary>
        private ICyDcDevice m_device;

        private string m_archMemberName;

        /// <summary>
        /// -1 is the sentinel for an unknown silicon revision, and 0 for an unknown JTAG ID. The
        /// *Available properties test exactly these values.
        /// </summary>
        private int m_siRev;
        private uint m_jTagID;

        /// <summary>
        /// Set by both initializers, so the three info-query properties never return null after
        /// construction.
        /// </summary>
        private CyDeviceInfoQuery m_deviceInfoQuery;
        /// <summary>
        /// Filled on first use by FindApplicableDevices and never cleared. Later feature queries
        /// reuse the same list.
        /// </summary>
        private IEnumerable<ICyDcDevice> m_ipBlockDevices = null;

        /// <summary>
        /// A device on the selector takes precedence. Only when it is null are the four container
        /// fields used.
        /// </summary>
        public CyDeviceQuery(DralaZaelector sel)
        {
            if (sel.Device == null)
            {
                InitializeFromContainerObjects(sel.DeviceFamily, sel.DeviceSeries, sel.DeviceArchitecture, sel.DeviceDie);
            }
            else
            {
                InitializeFromDevice(sel.Device);
            }
        }

        internal CyDeviceQuery(ICyDcMarketingFamily family, ICyDcMarketingSeries series, ICyDcHardwareArchitecture arch, ICyDcHardwareDie die)
        {
            InitializeFromContainerObjects(family, series, arch, die);
        }

        public CyDeviceQuery(ICyDcDevice device)
        {
            InitializeFromDevice(device);
        }

        /// <summary>
        /// Resets the device-specific fields to their sentinels. Passing null to CyDeviceInfoQuery
        /// leaves every PSoC 4 flag false, so its methods report the not-PSoC 4 error.
        /// </summary>
        private void InitializeFromContainerObjects(ICyDcMarketingFamily family, ICyDcMarketingSeries series, ICyDcHardwareArchitecture arch, ICyDcHardwareDie die)
        {
            m_devFamily = family;
            m_devSeries = series;
            m_devArch = arch;
            m_devDie = die;

            m_device = null;
            m_siRev = -1;
            m_jTagID = 0;
            m_archMemberName = string.Empty;
            m_deviceInfoQuery = new CyDeviceInfoQuery(null);
        }

        /// <summary>
        /// Navigates from the device to its series, family, die and architecture. MarketingSeries
        /// and HardwareDie are dereferenced with no null check, so the device must carry both.
        /// </summary>
        private void InitializeFromDevice(ICyDcDevice device)
        {
            m_device = device;

            m_devSeries = device.MarketingSeries;
            m_devFamily = device.MarketingSeries.MarketingFamily;

            m_devDie = device.HardwareDie;
            m_devArch = device.HardwareDie.HardwareArchitecture;

            m_siRev = device.GetSiliconRevMapping();
            m_jTagID = device.GetSiliconID();
            m_archMemberName = device.HardwareDie.ArchMemberName;

            m_deviceInfoQuery = new CyDeviceInfoQuery(device);
        }

        // Matches the desired architecture based on the marketing family name
        // PSoC3, PSoC4 or PSoC5
        private bool MatchesDesiredArchitecture(String desired)
        {
            // With no family the answer is false for any name. The comparison with LegacyName is
            // exact and case-sensitive.
            if (m_devFamily != null)
            {
                if (m_devFamily.LegacyName == desired)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads through the interface so it tests the same value SiliconRevision returns. It is
        /// false exactly when m_siRev is the -1 sentinel.
        /// </summary>
        bool ICyDeviceQuery_v1.SiliconRevisionAvailable { 
            get { return ((ICyDeviceQuery_v1)this).SiliconRevision != -1; }
        } 
        int ICyDeviceQuery_v1.SiliconRevision {
            get { return m_siRev; }
        } 

        bool ICyDeviceQuery_v1.DeviceFamilyAvailable 
        { 
            // False both when there is no family and when the family's legacy name is empty.
            get { return (false == string.IsNullOrEmpty(((ICyDeviceQuery_v1)this).DeviceFamily)); }
        } 
        string ICyDeviceQuery_v1.DeviceFamily 
        {
            get 
            {
                if (null != m_devFamily)
                {
                    return(m_devFamily.LegacyName);
                }
                
                return (string.Empty);
            } 
        } 

        /// <summary>
        /// IsPSoC3, IsPSoC4 and IsPSoC5 test the family legacy name, not the device or die.
        /// </summary>
        bool ICyDeviceQuery_v1.IsPSoC3 {
            get { return MatchesDesiredArchitecture("PSoC3"); }
        } 
        bool ICyDeviceQuery_v1.IsPSoC4 { 
            get { return MatchesDesiredArchitecture("PSoC4"); }
        } 
        bool ICyDeviceQuery_v1.IsPSoC5 { 
            get { return MatchesDesiredArchitecture("PSoC5"); }
        } 
        bool ICyDeviceQuery_v1.IsTSG4 {
            // Unlike the other Is* checks, this tests the series name, and is false when no series
            // is set.
            get { return m_devSeries != null && m_devSeries.Name == "CY8CTMA4"; }
        }

        bool ICyDeviceQuery_v1.PartNumberAvailable { 
            get { return (null != m_device); }
        } 
        string ICyDeviceQuery_v1.PartNumber { 
            get 
            {
                if (null != m_device)
                {
                    return (m_device.PartNumber);
                }

                return (string.Empty);
            } 
        } 

        /// <summary>
        /// Returns the same value as DeviceFamily, the family legacy name or empty.
        /// </summary>
        string ICyDeviceQuery_v1.Architecture 
        {
            get 
            {
                if (null != m_devFamily)
                {
                    return (m_devFamily.LegacyName);
                }

                return (string.Empty);
            } 
        } 

        string ICyDeviceQuery_v1.ArchFamilyMember {
            get { return m_archMemberName; }
        } 

        /// <summary>
        /// A JTAG ID of 0 is treated as unknown.
        /// </summary>
        bool ICyDeviceQuery_v1.JTagIDAvailable { 
            get { return (0 != ((ICyDeviceQuery_v1)this).JTagID); }
        } 
        uint ICyDeviceQuery_v1.JTagID { 
            get 
            {
                return m_jTagID;
            }
        }

        /// <summary>
        /// Only the "CSD" resource is handled. "sense" and "shield" are counted by HSIOM signal
        /// names, "cmod" and "csh" by fixed-function lookup, and any other resource or function
        /// gives -1, as does a query with no device.
        /// </summary>
        int ICyDeviceQuery_v1.GetResourcePinCount(string resource, int blockIndex, string function)
        {
            string ffbType = null;
            string fixedFunctionName = null;

            if (null == m_device)
            {
                return (-1);
            }

            switch (resource)
            {
                case "CSD":
                    string targetValue = null;
                    switch (function)
                    {
                        case "sense":
                            // The enum name string is later compared with the ToString of each
                            // HSIOM key in FindCSDNumFromPad.
                            targetValue = CyHsiomPortSelectValues.Anapod.ToString();
                            break;
                        case "shield":
                            targetValue = CyHsiomPortSelectValues.Ctsdrv.ToString();
                            break;
                        case "cmod":
                        case "csh":
                            ffbType = "CSD";
                            fixedFunctionName = function;
                            break;
                    }

                    // sense and shield return here. cmod and csh leave targetValue null and fall
                    // through with ffbType and fixedFunctionName set.
                    if (targetValue != null)
                        return FindCSDPinsFromHSIOM(blockIndex, targetValue, m_device);
                    break;

                default:
                    break;
            }

            if (ffbType != null && fixedFunctionName != null)
            {
                return (FindPinsForFixedFunction(ffbType, blockIndex, fixedFunctionName, m_device));
            }

            return -1;
        }

        /// <summary>
        /// An iterator, so nothing runs until the result is enumerated. It yields nothing when
        /// there is no device or no pad at that port and pin, and otherwise yields one tuple per
        /// fixed function on the pad.
        /// </summary>
        System.Collections.Generic.IEnumerable<System.Tuple<string, CyCompDevTermType>> ICyDeviceQuery_v1.GetPinFixedFunctionConnections(int port, int pin)
        {
            var device = CyDcPlugin.GetAppPlugin().DeviceCatalog;

            if (null != m_device)
            {
                CyPad pad = m_device.PinPackage.GetPad(port, pin);

                if (pad != null)
                {
                    foreach (CyFixedFunction ff in pad.FixedFunctions)
                    {
                        CyCompDevTermType termType = CyCompDevTermType.Unknown;
                        // When the HSIOM lookup fails, the tuple keeps the Unknown term type.
                        CyRsltOrErr<CyHsiomPortSelectValues> hsiom = m_device.DeviceParams.TryGetFfbHsiomInfo(pad, ff);
                        if (hsiom.IsOk)
                        {
                            CyHsiomPortSelectValues hsiomValue = hsiom.Value;
                            // Numeric enum values 4 through 7 inclusive are classed as Sarmux.
                            // Every other successful value is Other.
                            if (((int)hsiomValue >= 4) && ((int)hsiomValue <= 7))
                            {
                                termType = CyCompDevTermType.Sarmux;
                            }
                            else
                            {
                                termType = CyCompDevTermType.Other;
                            }
                        }
                        yield return new Tuple<string, CyCompDevTermType>(ff.ToString(), termType);
                    }
                }
            }
        }

        /// <summary>
        /// Counts pads, not pins, so a pin with two matching pads adds two.
        /// </summary>
        private int FindPinsForFixedFunction(string ffbType, int blockIndex, string signalName, ICyDcDevice dev)
        {
            int count = 0;

            foreach (CyPin pin in dev.PinPackage.Pins)
            {
                foreach (CyPad pad in pin.Pads)
                {
                    if (pad.HasRequiredFunctions(ffbType, signalName, blockIndex))
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Resolves each pad's CSD block number from its HSIOM entries and counts the pads whose
        /// number equals blockIndex.
        /// </summary>
        public static int FindCSDPinsFromHSIOM(int blockIndex, string hsiomName, ICyDcDevice dev)
        {
            int count = 0;

            foreach (CyPin pin in dev.PinPackage.Pins)
            {
                foreach (CyPad pad in pin.Pads)
                {
                    int matchingBlock = FindCSDNumFromPad(pad.Number, hsiomName, dev);
                    if (matchingBlock == blockIndex)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Returns the block number of the first HSIOM entry whose select value matches. Later
        /// matching entries are ignored.
        /// </summary>
        public static int FindCSDNumFromPad(int padNum, string hsiomName, ICyDcDevice dev)
        {
            // Find the matching block index given the padNum and the HSIOM Port Select Value.
            foreach (var pair in dev.DeviceParams.GetHsiomForPad(padNum))
            {
                CyHsiomPortSelectValues key = pair.First;
                // Lower-casing lets the lowercase regex in ExtractCapSenseNumber match signal
                // names of any case.
                string hsiomSignal = pair.Second.ToLowerInvariant();

                // Entries with an empty signal name are skipped even when the select value
                // matches.
                if ((key.ToString() == hsiomName) && !string.IsNullOrEmpty(hsiomSignal))
                {
                    int csNum = ExtractCapSenseNumber(hsiomSignal);

                    return csNum;
                }
            }

            return (-1); // There was no match.
        }

        /// <summary>
        /// Example: "csd[1].sense" gives 1 and "csd[0].shield" gives 0. A signal with no
        /// csd[n].sense or csd[n].shield part gives -1. The pattern is unanchored, so it may appear
        /// anywhere in the string.
        /// </summary>
        private static int ExtractCapSenseNumber(string hsiomSignal)
        {
            // Extract the block index from the CapSense HSIOM signal name.
            System.Text.RegularExpressions.Regex regex =
                new System.Text.RegularExpressions.Regex(@"csd\[(\d+)\]\.(sense|shield)",
                                                         System.Text.RegularExpressions.RegexOptions.Compiled);
            System.Text.RegularExpressions.Match match = regex.Match(hsiomSignal);
            if (match.Success && match.Groups.Count > 0)
            {
                // Group 1 is the digits inside the brackets.
                string matchedValue = match.Groups[1].Value;
                int retVal;
                // Digits too large for an int fail to parse and fall through to -1.
                if (int.TryParse(matchedValue, NumberStyles.Integer, CultureInfo.InvariantCulture,
                                 out retVal))
                {
                    return retVal;
                }
            }
            return (-1); // no match
        }

        /// <summary>
        /// All three version properties return the same object, which implements the PSoC 3, 4 and
        /// 5 info interfaces at once.
        /// </summary>
        ICyPSoC3DeviceInfoQuery_v1 ICyDeviceQuery_v1.PSoC3DeviceInfoQueryV1
        {
            get
            {
                return m_deviceInfoQuery;
            }
        }

        ICyPSoC4DeviceInfoQuery_v1 ICyDeviceQuery_v1.PSoC4DeviceInfoQueryV1
        {
            get
            {
                return m_deviceInfoQuery;
            }
        }

        ICyPSoC5DeviceInfoQuery_v1 ICyDeviceQuery_v1.PSoC5DeviceInfoQueryV1
        {
            get
            {
                return m_deviceInfoQuery;
            }
        }

        /// <summary>
        /// Computes PSoC 4 facts once at construction. For a null or non-PSoC 4 device every field
        /// keeps its default: false, or 0.0 for the sample rate.
        /// </summary>
        internal class CyDeviceInfoQuery :
            ICyPSoC3DeviceInfoQuery_v1,
            ICyPSoC4DeviceInfoQuery_v1,
            ICyPSoC5DeviceInfoQuery_v1
        {
            private readonly bool IsPSoC4;
            private readonly double P4SarAdcMaxSampleRate_KSPS;
            private readonly bool IsP4SarAdcExtVrefDedicated;
            private readonly bool P4HasAllPortsInterrupt;
            internal CyDeviceInfoQuery(ICyDcDevice device)
            {
                if (device != null)
                {
                    IsPSoC4 = device.IsPSoC4();
                    if (IsPSoC4)
                    {
                        // If the device has no sample-rate resource, the rate stays 0.0.
                        CyDcResource sarAdcRsc = device.GetResource(CyDevCatRsc.CyDcAuxRscSarAdcMaxSampleRate_KSPS);
                        if(sarAdcRsc != null)
                        {
                            P4SarAdcMaxSampleRate_KSPS = sarAdcRsc.DoubleValue;
                        }
                        // The external Vref counts as dedicated if any pin has a SARMUX-capable
                        // pad and no IO pin pad. The |= keeps it true once any pin qualifies.
                        foreach(CyPin pin in device.PinPackage.Pins)
                        {
                            bool hasSarMuxCap = pin.Pads.Any(pad => 
                                pad.HasIoCapability(CyIOCapability.CY_IO_CAP_SARMUX));
                            bool hasIoCap = pin.Pads.Any(pad => pad.IsIoPinPad);
                            IsP4SarAdcExtVrefDedicated |= (hasSarMuxCap && (false == hasIoCap));
                        }
                        // Tests the GPIO interrupt bit within the device's global signal flags.
                        P4HasAllPortsInterrupt = ((device.DeviceParams.GlobalSignals & CyGlobalSignals.CY_GLOBAL_SIG_GPIO_INTR) > 0);
                    }
                }
            }

            /// <summary>
            /// Gets the sar ADC max sample rate ksps.
            /// </summary>
            CyCustErr ICyPSoC4DeviceInfoQuery_v1.GetSarAdcMaxSampleRateKSPS(out double sampleRate)
            {
                // The out value is always assigned. For a non-PSoC 4 device it is the default
                // value and comes with an error result.
                sampleRate = P4SarAdcMaxSampleRate_KSPS;
                return IsPSoC4
                    ? CyCustErr.OK
                    : new CyCustErr("Device is not a member of the PSoC 4 architecture.");
            }

            CyCustErr ICyPSoC4DeviceInfoQuery_v1.IsSarAdcExtVrefDedicated(out bool isDedicated)
            {
                isDedicated = IsP4SarAdcExtVrefDedicated;
                return IsPSoC4
                    ? CyCustErr.OK
                    : new CyCustErr("Device is not a member of the PSoC 4 architecture.");
            }

            CyCustErr ICyPSoC4DeviceInfoQuery_v1.HasAllPortsInterrupt(out bool hasAllPorts)
            {
                hasAllPorts = P4HasAllPortsInterrupt;
                return IsPSoC4
                    ? CyCustErr.OK
                    : new CyCustErr("Device is not a member of the PSoC 4 architecture.");
            }
        }

        /// <summary>
        /// The device list is built before the null check, so even a null feature fills the cache.
        /// Example: a family whose series defaults report versions 2 and 3 gives 3, and an empty
        /// list gives -1.
        /// </summary>
        public int GetFeatureVersion(string feature)
        {
            FindApplicableDevices();
            if (feature == null) { return (-1); }

            return (Max<ICyDcDevice>(m_ipBlockDevices,
                dev => dev.IpBlocks.GetIPBlockInfo(feature).Version, -1));
        }

        /// <summary>
        /// Same as GetFeatureVersion, but takes the largest DeviceCount across the applicable
        /// devices.
        /// </summary>
        public int GetFeatureCount(string feature)
        {
            FindApplicableDevices();
            if (feature == null) { return (-1); }

            return (Max<ICyDcDevice>(m_ipBlockDevices,
                dev => dev.IpBlocks.GetIPBlockInfo(feature).DeviceCount, -1));
        }

        /// <summary>
        /// Takes the largest HwCount, the die-level count, across the applicable devices.
        /// </summary>
        public int GetFeatureCountDie(string feature)
        {
            FindApplicableDevices();
            if (feature == null) { return (-1); }

            return (Max<ICyDcDevice>(m_ipBlockDevices,
                dev => dev.IpBlocks.GetIPBlockInfo(feature).HwCount, -1));
        }

        /// <summary>
        /// Each device contributes -1 when the block is absent or its value is not an integer. A
        /// device with a real value therefore wins the maximum over one that lacks it.
        /// </summary>
        public int GetFeatureParameter(string feature, string parameter)
        {
            FindApplicableDevices();
            if (feature == null || parameter == null) { return (-1); }

            return (Max<ICyDcDevice>(m_ipBlockDevices,
                dev => GetIntParameter(dev, feature, parameter), -1));
        }

        public int GetFeatureParameterDie(string feature, string parameter)
        {
            FindApplicableDevices();
            if (feature == null || parameter == null) { return (-1); }

            return (Max<ICyDcDevice>(m_ipBlockDevices,
                dev => GetIntParameterDie(dev, feature, parameter), -1));
        }

        /// <summary>
        /// A block with HwCount 0 is treated as absent, and its parameters are not read.
        /// </summary>
        private static int GetIntParameter(ICyDcDevice device, string feature, string parameter)
        {
            ICyHardwareIPBlock info = device.IpBlocks.GetIPBlockInfo(feature);
            if (info.HwCount != 0)
            {
                string str = info.GetParameterValue(parameter);
                int retVal;

                // Parsing uses invariant number formats, so values like "12" or "-3" parse the
                // same under any culture.
                if (!string.IsNullOrEmpty(str) &&
                    int.TryParse(str, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out retVal))
                {
                    return (retVal);
                }
            }

            return (-1);
        }

        /// <summary>
        /// Same rules as GetIntParameter, but reads the die-level parameter value.
        /// </summary>
        private static int GetIntParameterDie(ICyDcDevice device, string feature, string parameter)
        {
            ICyHardwareIPBlock info = device.IpBlocks.GetIPBlockInfo(feature);
            if (info.HwCount != 0)
            {
                string str = info.GetParameterValueDie(parameter);
                int retVal;

                if (!string.IsNullOrEmpty(str) &&
                    int.TryParse(str, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out retVal))
                {
                    return (retVal);
                }
            }

            return (-1);
        }

        /// <summary>
        /// Chooses in priority order: the device itself, then the series default device, then the
        /// default device of each series in the family, skipping nulls. With only an architecture
        /// or die, the list is empty and every feature query returns -1.
        /// </summary>
        private void FindApplicableDevices()
        {
            if (m_ipBlockDevices == null)
            {
                if (m_device != null)
                {
                    m_ipBlockDevices = new ICyDcDevice[] { m_device };
                }
                else if (m_devSeries != null)
                {
                    m_ipBlockDevices = new ICyDcDevice[] { m_devSeries.DefaultDevice };
                }
                else if (m_devFamily != null)
                {
                    var list = new List<ICyDcDevice>();
                    foreach (ICyDcMarketingSeries series in m_devFamily.MarketingSeries)
                    {
                        ICyDcDevice dev = series.DefaultDevice;
                        if (dev != null)
                        {
                            list.Add(series.DefaultDevice);
                        }
                    }

                    m_ipBlockDevices = list;
                }
                else
                {
                    m_ipBlockDevices = new ICyDcDevice[] { };
                }
            }
        }

        /// <summary>
        /// Starts at Int32.MinValue and counts items, so an empty sequence is told apart from one
        /// whose values are all Int32.MinValue. Example: values -1, 4, 2 give 4, and no items give
        /// defaultValue.
        /// </summary>
        private static int Max<T>(IEnumerable<T> collection, Func<T, int> valueSelector, int defaultValue)
        {
            int max = Int32.MinValue;

            int count = 0;
            foreach (T item in collection)
            {
                count++;

                int value = valueSelector(item);

                if (value > max)
                {
                    max = value;
                }
            }

            if (count == 0)
            {
                return defaultValue;
            }

            return max;
        }

        /// <summary>
        /// The type name is compared upper-cased, so "smartio" and "SmartIO" match the same case.
        /// Unknown names and a missing device give -1.
        /// </summary>
        public int GetResourceCount(string ffbType)
        {
            if (null == m_device)
            {
                return (-1);
            }

            switch (ffbType.ToUpperInvariant())
            {
                case "CSIDAC7":
                    {
                        int dac7;
                        int dac8;
                        GetMaxP4Dacs(m_device, out dac7, out dac8);
                        return dac7;
                    }
                case "CSIDAC8":
                    {
                        int dac7;
                        int dac8;
                        GetMaxP4Dacs(m_device, out dac7, out dac8);
                        return dac8;
                    }
                case "P4CSDCOMP":
                    {
                        // A missing minimum-comparator resource reads as 0.
                        CyDcResource rsc = m_device.GetResource(CyDevCatRsc.CyDcCommonResourceCapsenseCompMin);
                        if (rsc == null)
                        {
                            return 0;
                        }
                        return rsc.IntValue;
                    }
                case "CAPSENSECSD":
                    {
                        CyDcResource rsc = m_device.GetResource(CyDevCatRsc.CyDcCommonResourceCapsenseCsd);
                        // The CapSense resources are boolean, so these cases return only 0 or 1.
                        if (rsc == null || !rsc.BoolValue)
                        {
                            return 0;
                        }
                        return 1; // There's no resource for the number of CapSense blocks; what you see is what you get.
                    }
                case "CAPSENSEGESTURE":
                    {
                        CyDcResource rsc = m_device.GetResource(CyDevCatRsc.CyDcCommonResourceCapsenseGesture);
                        if (rsc == null || !rsc.BoolValue)
                        {
                            return 0;
                        }
                        return 1;
                    }
                case "CAPSENSEADC":
                    {
                        CyDcResource rsc = m_device.GetResource(CyDevCatRsc.CyDcCommonResourceCapsenseCsa);
                        if (rsc == null || !rsc.BoolValue)
                        {
                            return 0;
                        }
                        return 1;
                    }
                case "SMARTIO":
                    {
                        int numSmartPins = 0;
                        // Only bonded pads are counted, each one that carries the SmartIO "io"
                        // function.
                        foreach (CyPad pad in m_device.PinPackage.BondedPads)
                        {
                            if (pad.HasRequiredFunctions("SmartIO", "io"))
                            {
                                numSmartPins++;
                            }
                        }
                        return numSmartPins;
                    }
            }
            return (-1);
        }

        /// <summary>
        /// Example: with no "m0s8csd" block and an "m0s8csdv2" HwCount of 1, DAC7 starts at 2 and
        /// DAC8 at 0. One removed entry then leaves DAC7 at 1.
        /// </summary>
        private static void GetMaxP4Dacs(ICyDcDevice device, out int maxDac7, out int maxDac8)
        {
            CyDcResource csidacRsc = device.GetResource(CyDevCatRsc.CyDcCommonResourceCapsenseVidac);
            int m0s8_design4_count = device.IpBlocks.GetIPBlockInfo("m0s8csd").HwCount;
            if (m0s8_design4_count == 0)
            {
                m0s8_design4_count = device.IpBlocks.GetIPBlockInfo("m0s8csdv2").HwCount;
                maxDac7 = 2 * m0s8_design4_count;
                maxDac8 = 0; // DAC8 is a Design 4_0 feature only
                if (m0s8_design4_count != 0)
                {
                    if (csidacRsc != null)
                    {
                        // In this branch only the number of removed entries matters. Their
                        // positions are not inspected.
                        foreach (int pos in csidacRsc.RemovedListValue)
                        {
                            maxDac7--;
                        }
                    }
                }
            }
            else
            {
                // Example: an "m0s8csd" HwCount of 2 with removed positions 1 and 2. Odd position
                // 1 lowers DAC7 to 1, and even position 2 lowers DAC8 to 1.
                maxDac7 = m0s8_design4_count;
                maxDac8 = m0s8_design4_count;
                if (m0s8_design4_count != 0)
                {
                    if (csidacRsc != null)
                    {
                        foreach (int pos in csidacRsc.RemovedListValue)
                        {
                            if (1 == (pos & 0x01))
                            {
                                maxDac7--;
                            }
                            else
                            {
                                maxDac8--;
                            }
                        }
                    }
                }
            }
        }
    }
}
