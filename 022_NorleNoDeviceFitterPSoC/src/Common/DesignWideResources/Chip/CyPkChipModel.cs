/*
 * Exposes the fitted chip as a resource model by lazily restoring the fitter database from a path
 * taken from the owning project, and caching it in m_pkDB. GetPkDB is the single place that fills
 * that cache; if the file is missing, unreadable or built for another part, it builds an empty
 * chip for the selected device instead. The mapped design, device, device parameters and usage
 * figures are all read through that cache. FitterDataChanged clears the cache and swaps the path
 * so the next query reloads. GetPinDetails walks a pin's pads and their port IO boxes to build the
 * display strings for one pin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.Models;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using PK = NorleNo.Device.FitterPSoC.Common;
using PadCapabilities = NorleNo.Common.Db.DeviceDb.Catalog.CyIOCapability;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Chip
{
    /// <summary>
    /// Most resource-model overrides below do nothing, because the chip data comes from the fitter
    /// database rather than from DWR or design reloads; the query interface members read device
    /// parameters derived from that database.
    /// </summary>
    internal class CyPkChipModel : CyResourceModel, ICyChipModel, IGarreTecChipQuery
    {
        #region Public Interface

        /// <summary>
        /// Write time of the fitter database file at its last genuine load; it is DateTime.MinValue
        /// before any load and whenever the empty-chip fallback is in use.
        /// </summary>
        private DateTime m_lastWriteTimeUtc = DateTime.MinValue;

        /// <summary>
        /// Only the database path is recorded here and nothing is loaded; if mgr or the project is
        /// null the path stays null, File.Exists then returns false, and the first query falls back
        /// to the empty chip.
        /// </summary>
        public CyPkChipModel(ICyResourceModelMgr mgr) : base(mgr)
        {
            if (mgr != null)
            {
                var prj = mgr.GetOwningProject<NorleNo.Common.ProjMgmt.Model.LanlaToProjectPSoCExe>();
                if (prj != null)
                {
                    m_fitterDbPath = prj.GetFitterDBCanonicalName();
                }
            }
        }

        #region Handy methods

        /// <summary>
        /// Goes through GetPkDB, so the first call may trigger the database load; GetPkDB always
        /// leaves a non-null database, either restored or empty.
        /// </summary>
        private CyPkChip GetChip()
        {
            CyPkDB db = GetPkDB();
            return db.MappedDesign.Chip;
        }

        #endregion

        #region Public methods

        public CyPkDesignMapped GetMappedDesign()
        {
            CyPkDB db = GetPkDB();
            return db.MappedDesign;
        }

        /// <summary>
        /// GetPkDB runs before the timestamp is read, so a load triggered by this very call reports
        /// the new file time rather than a stale one.
        /// </summary>
        public CyPkDesignMapped GetMappedDesign(out DateTime lastWriteTimeUtc)
        {
            CyPkDB db = GetPkDB();
            lastWriteTimeUtc = m_lastWriteTimeUtc;
            return db.MappedDesign;
        }

        /// <summary>
        /// True only before the first load or after FitterDataChanged has cleared the cache; an
        /// empty-chip fallback counts as loaded, so it returns false then.
        /// </summary>
        public bool IsReloadNeeded()
        {
            return m_pkDB == null;
        }

        #endregion

        #region ICyChipModel Members

        /// <summary>
        /// Cached after the first read, and InitializeDeviceInfo can also set it; FitterDataChanged
        /// does not reset it, so a cached device stays in place across database reloads.
        /// </summary>
        public ICyDcDevice Device
        {
            get
            {
                if (m_device == null)
                {
                    CyPkChip chip = GetChip();
                    m_device = chip.DeviceNode;
                }

                return m_device;
            }
        }

        public CyDcDeviceParams DeviceParams
        {
            get
            {
                // Stays null while Device is null, so the IGarreTecChipQuery members that
                // dereference DeviceParams would throw in that case.
                if (m_deviceParams == null && Device != null)
                {
                    m_deviceParams = Device.DeviceParams;
                }

                return m_deviceParams;
            }
        }

        /// <summary>
        /// Each output is a set joined with ", ", so identical values from several pads of the same
        /// pin appear once; the result is always CyErr.Ok.
        /// </summary>
        public CyErr GetPinDetails(CyPin pin, out string pinFunction, out string pinDomain, out string pinResetState, out string pinDriveMode, out string capabilities)
        {
            CyErr ret = CyErr.Ok;

            CyPkChip chip = GetChip();
            NorleNo.Device.FitLib.DesignWideResources.ICyPinModel model = DWRMgr.GetResourceModel<NorleNo.Device.FitLib.DesignWideResources.ICyPinModel>(CyResourceType.Pins);
            HashSet<string> pinFuncSet = new HashSet<string>();
            HashSet<string> domainSet = new HashSet<string>();
            HashSet<string> prSet = new HashSet<string>();
            HashSet<string> driveSet = new HashSet<string>();
            HashSet<string> capSet = new HashSet<string>();
            HashSet<CyLogicalPin> logicalPins = new HashSet<CyLogicalPin>();
            // Each pad contributes its own function or reason, domain, reset state, drive mode and
            // capability strings to the shared sets.
            foreach (CyPad pad in pin.Pads)
            {
                // The display features serve both as the capabilities list and as the last
                // fallback for the function name when no burn reason applies.
                HashSet<string> funcSet = new HashSet<string>(pad.GetDisplayFeatures(false, Device));
                string burnReason = null;
                string portResetState = null;
                string portDriveMode = null;
                string portDomain = null;
                // A port pad whose port or IO box cannot be found is skipped entirely by the
                // continue statements, so even its capabilities are left out; non-port pads go
                // straight to the fallback naming below.
                if (pad.IsPortPin)
                {
                    CyPkIOPort port = chip.GetPortAt(chip.GetInternalPortId(pad.Port));
                    if (port != null)
                    {
                        CyPkIOBox io = port.GetIo(pad.PortPin);
                        if (io != null)
                        {
                            // Any burned IO is shown as Reserved; an unburned one starts empty and
                            // gets its domain from the IO cell it carries.
                            portDomain = io.Burned != CyPkIOBox.BurnReason.NotBurned ? "Reserved" : string.Empty;
                            switch (io.Burned)
                            {
                                // Only unburned pads add assigned logical pins, a drive mode and a
                                // reset state.
                                case CyPkIOBox.BurnReason.NotBurned:
                                    var lp = model.GetLogicalPinsAssignedTo(pad);
                                    logicalPins.UnionWith(lp);

                                    // Domain from the cell's connections: Input and FB both set
                                    // gives "Digital In/Out", Input alone "Digital Output", FB
                                    // alone "Digital Input"; with UsesAnalog also set the first
                                    // becomes "Analog / Digital In/Out".
                                    var cell = io.Carrying as CyPkIOCell;
                                    if (cell != null)
                                    {
                                        portDriveMode = CyPkIOCell.UserFriendlyName(cell.DriveMode);
                                        if (cell.Input != null)
                                        {
                                            portDomain = cell.FB != null ? "Digital In/Out" : "Digital Output";
                                        }
                                        else if (cell.FB != null)
                                        {
                                            portDomain = "Digital Input";
                                        }

                                        if (cell.UsesAnalog)
                                        {
                                            portDomain = portDomain != string.Empty ? "Analog / " + portDomain : "Analog";
                                        }

                                        // Analog only HSIOM is not selected
                                        if (string.IsNullOrEmpty(portDomain))
                                        {
                                            // Checked in order, so a pin mode with INOUT or
                                            // BIDIRECTIONAL wins over INPUT or OUTPUT bits, and
                                            // ANALOG is used only when none of the others is set.
                                            if ((cell.PinMode & CyPkLogicalPort.PortMode.INOUT) != 0 || (cell.PinMode & CyPkLogicalPort.PortMode.BIDIRECTIONAL) != 0)
                                            {
                                                portDomain = "Software In/Out";
                                            }
                                            else if ((cell.PinMode & CyPkLogicalPort.PortMode.INPUT) != 0)
                                            {
                                                portDomain = "Software Input";
                                            }
                                            else if ((cell.PinMode & CyPkLogicalPort.PortMode.OUTPUT) != 0)
                                            {
                                                portDomain = "Software Output";
                                            }
                                            else if ((cell.PinMode & CyPkLogicalPort.PortMode.ANALOG) != 0)
                                            {
                                                portDomain = "Analog";
                                            }
                                        }
                                    }
                                    // The reset state is recorded for every unburned pad, even
                                    // when no IO cell is carried.
                                    portResetState = CyPkIOPort.GetPORStrRep(port.PORMode);
                                    break;
                                // The crystal cases pick the side from the pad's capability flags;
                                // if neither flag is set, burnReason stays null and the pad type
                                // fallback below supplies the name.
                                case CyPkIOBox.BurnReason.MhzXtalEnabled:
                                    if ((pad.IOCapabilities & PadCapabilities.XMHZ_IN) > 0)
                                    {
                                        burnReason = "XTAL:Xi";
                                    }
                                    else if ((pad.IOCapabilities & PadCapabilities.XMHZ_OUT) > 0)
                                    {
                                        burnReason = "XTAL:Xo";
                                    }
                                    break;
                                case CyPkIOBox.BurnReason.KhzXtalEnabled:
                                    if ((pad.IOCapabilities & PadCapabilities.XKHZ_IN) > 0)
                                    {
                                        burnReason = "XTAL 32kHz:Xi";
                                    }
                                    else if ((pad.IOCapabilities & PadCapabilities.XKHZ_OUT) > 0)
                                    {
                                        burnReason = "XTAL 32kHz:Xo";
                                    }
                                    break;
                                case CyPkIOBox.BurnReason.XresEnabled:
                                    burnReason = "Debug:XRES";
                                    break;
                                case CyPkIOBox.BurnReason.UsbEnabled:
                                    if ((pad.IOCapabilities & PadCapabilities.USB_N) > 0)
                                    {
                                        burnReason = "USB:D-";
                                    }
                                    else if ((pad.IOCapabilities & PadCapabilities.USB_P) > 0)
                                    {
                                        burnReason = "USB:D+";
                                    }
                                    break;
                                case CyPkIOBox.BurnReason.SWDDebugEnabled:
                                    // Pad functions from either the SWD block or CPUSS are
                                    // matched, and the first match wins; a pad matching none gets
                                    // the generic "Debug: SWD" label.
                                    if (pad.HasRequiredFunctions("SWD", "ck") || pad.HasRequiredFunctions("SWD", "clk")
                                        || pad.HasRequiredFunctions("CPUSS", "swd_clk") || pad.HasRequiredFunctions("CPUSS", "swj_swclk_tclk"))
                                    {
                                        burnReason = "Debug:SWD_CK";
                                    }
                                    else if (pad.HasRequiredFunctions("SWD", "io") || pad.HasRequiredFunctions("CPUSS", "swd_data")
                                        || pad.HasRequiredFunctions("CPUSS", "swj_swdio_tms"))
                                    {
                                        burnReason = "Debug:SWD_IO";
                                    }
                                    else if (pad.HasRequiredFunctions("SWD", "swv") || pad.HasRequiredFunctions("CPUSS", "swj_swo_tdo"))
                                    {
                                        burnReason = "Debug:SWV";
                                    }
                                    else
                                    {
                                        burnReason = "Debug: SWD";
                                    }
                                    break;
                                case CyPkIOBox.BurnReason.JTAGDebugEnabled:
                                    // CPUSS swj_swclk_tclk, swj_swdio_tms and swj_swo_tdo also
                                    // appear in the SWD checks, so the burn reason alone decides
                                    // whether such a pad is named as SWD or JTAG.
                                    if (pad.HasRequiredFunctions("JTAG", "ntrst") || pad.HasRequiredFunctions("CPUSS", "swj_trstn"))
                                    {
                                        burnReason = "Debug:JTAG_NTRST";
                                    }
                                    else if (pad.HasRequiredFunctions("JTAG", "tck") || pad.HasRequiredFunctions("CPUSS", "swj_swclk_tclk"))
                                    {
                                        burnReason = "Debug:JTAG_TCK";
                                    }
                                    else if (pad.HasRequiredFunctions("JTAG", "tdi") || pad.HasRequiredFunctions("CPUSS", "swj_swdoe_tdi"))
                                    {
                                        burnReason = "Debug:JTAG_TDI";
                                    }
                                    else if (pad.HasRequiredFunctions("JTAG", "tdo") || pad.HasRequiredFunctions("CPUSS", "swj_swo_tdo"))
                                    {
                                        burnReason = "Debug:JTAG_TDO";
                                    }
                                    else if (pad.HasRequiredFunctions("JTAG", "tms") || pad.HasRequiredFunctions("CPUSS", "swj_swdio_tms"))
                                    {
                                        burnReason = "Debug:JTAG_TMS";
                                    }
                                    else
                                    {
                                        burnReason = "Debug: JTAG";
                                    }
                                    break;
                                case CyPkIOBox.BurnReason.TraceEnabled:
                                    burnReason = "Debug:TRACE";
                                    break;
                                case CyPkIOBox.BurnReason.ExtClkEnabled:
                                    burnReason = "External Clock";
                                    break;
                                // These two reasons take their display text from the IO box's own
                                // name lookup instead of a fixed string.
                                case CyPkIOBox.BurnReason.AnalogAbuf:
                                case CyPkIOBox.BurnReason.ExtWakeup:
                                    burnReason = CyPkIOBox.GetBurnReasonName(io.Burned);
                                    break;
                                case CyPkIOBox.BurnReason.ExtAref:
                                    burnReason = "External AREF";
                                    break;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                // Fallback when no burn reason produced a name. The pad type checks run in order
                // and the first true one wins, so for example a power pad is named as power before
                // the NC pin check is reached; a dedicated pad gets the dedicated label only when
                // it has no display features.
                if (string.IsNullOrEmpty(burnReason))
                {
                    if (pad.IsOVTIO)
                    {
                        burnReason = sellania.DatasheetPinOVTIO;
                    }
                    else if (pad.IsGPIO)
                    {
                        burnReason = sellania.DatasheetPinGPIO;
                    }
                    else if (pad.IsSIO)
                    {
                        burnReason = sellania.DatasheetPinSIO;
                    }
                    else if (pad.IsUSBIO)
                    {
                        burnReason = sellania.DatasheetPinUSBIO;
                    }
                    else if (pad.IsSenseIO)
                    {
                        burnReason = sellania.DatasheetPinTT;
                    }
                    else if (pad.IsPowerPad)
                    {
                        burnReason = sellania.DatasheetPinPower;
                    }
                    else if (pin.IsNCPin)
                    {
                        burnReason = sellania.DatasheetPinNC;
                    }
                    else if (pad.IsDedicatedPad && funcSet.Count == 0)
                    {
                        burnReason = sellania.DatasheetPinDedicated;
                    }
                    else
                    {
                        burnReason = string.Join(", ", funcSet);
                    }
                }

                if (!string.IsNullOrEmpty(burnReason))
                {
                    // remove all , in the burnreason, this to remain backwards compatible
                    // FirstOut & FirstIn for both ssc0 and scb0 will have , in them
                    // this will break the copy datasheet function
                    pinFuncSet.UnionWith(burnReason.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                }

                if (!string.IsNullOrEmpty(portDomain))
                {
                    domainSet.Add(portDomain);
                }

                if (!string.IsNullOrEmpty(portResetState))
                {
                    prSet.Add(portResetState);
                }

                if (!string.IsNullOrEmpty(portDriveMode))
                {
                    driveSet.Add(portDriveMode);
                }

                // Capabilities are added whatever the burn state, so reserved pads still list what
                // they can do.
                capSet.UnionWith(funcSet);
            }

            // When any unburned pad has assigned logical pins, their display names replace the
            // function and reason list completely.
            pinFunction = (logicalPins.Count == 0) ? string.Join(", ", pinFuncSet) : string.Join(", ", logicalPins.Select((CyLogicalPin logicalPin) => { return logicalPin.DisplayName; }));
            pinDomain = string.Join(", ", domainSet);
            pinResetState = string.Join(", ", prSet);
            pinDriveMode = string.Join(", ", driveSet);
            capabilities = string.Join(", ", capSet);

            return ret;
        }
        /// <summary>
        /// hasMappedData is false when the empty-chip fallback is in use; the usage is computed
        /// from the mapped design either way.
        /// </summary>
        public List<CyUsedResourceData> CalculateTotalResourceUsage(out bool hasMappedData)
        {
            CyPkDesignMapped mapped = GetMappedDesign();
            hasMappedData = !CyPkDesignMappedEmpty.IsEmpty(mapped);

            return CyResourceUsage.CalculateTotalResourceUsage(mapped, DWRMgr.GetOwningProject<NorleNo.Common.ProjMgmt.Model.LanlaToProjectPSoCExe>());
        }

        public CyHardwareResourceUsage CalculateHardwareResourceUsage()
        {
            CyPkDesignMapped mapped = GetMappedDesign();
            return CyResourceUsage.CalculateHardwareResourceUsage(mapped);
        }
        #endregion

        /// <summary>
        /// Loads at most once per cache clear. The empty chip is used when the file is missing, the
        /// restore is not OK, the restored part number differs from the project's selected device,
        /// any exception is thrown, the mapped design is null, or the stored device name does not
        /// match the DWR manager's selected device.
        /// </summary>
        private CyPkDB GetPkDB()
        {
            if (m_pkDB == null)
            {
                if (File.Exists(m_fitterDbPath))
                {
                    try
                    {
                        // The casts of DWRMgr sit inside the try block, so a manager of another
                        // type ends up in the catch and gives the empty chip rather than an
                        // exception.
                        var result = CyP3Fit.RestoreDB(m_fitterDbPath, (CyDWRMgr)DWRMgr);
                        var device = DWRMgr.GetOwningProject<NorleNo.Common.ProjMgmt.Model.LanlaToProjectPSoCExe>().SelectedDevice;

                        //Make sure an empty DB file is not causing SellaNia to get stuck in an invalid  state, where non of the information displays correctly.
                        if (result.IsNotOk || result.Value.MappedDesign.Chip.DeviceNode.PartNumber != device.PartNumber)
                        {
                            m_pkDB = null;
                        }
                        else
                        {
                            m_pkDB = result.Value;
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure during restore is treated the same as no database file.
                        m_pkDB = null;
                    }
                }
                if (m_pkDB == null || m_pkDB.MappedDesign == null)
                {
                    _setPkDbToEmptyChip();
                }
                else if (!CyBasic.StringEqual(DWRMgr.SelectedDevice.PartNumber, m_pkDB.Options.DeviceName))
                {
                    // A second device check, against the options stored in the restored database
                    // rather than its chip node; either mismatch rebuilds the empty chip.
                    _setPkDbToEmptyChip();
                }
                else
                {
                    // The file time is recorded only on this successful path, so GetMappedDesign
                    // with a time reports a real time only for a genuinely loaded database.
                    CyFile.GetLastWriteTimeUtc(m_fitterDbPath, out m_lastWriteTimeUtc);
                }
            }

            return m_pkDB;
        }

        /// <summary>
        /// InitializeTypes runs before the database is constructed, and Initialize runs before the
        /// empty mapped design is attached; the options carry no arguments and the device name
        /// "unknown". Resetting the timestamp marks the data as not coming from a file.
        /// </summary>
        private void _setPkDbToEmptyChip()
        {
            CyP3Fit.InitializeTypes();
            m_pkDB = new CyPkDB((CyDWRMgr)DWRMgr, DWRMgr.GetOwningProject<NorleNo.Common.ProjMgmt.Model.LanlaToProjectPSoCExe>());
            m_pkDB.Initialize(new CyOptions(new string[0], "unknown", null));
            m_pkDB.MappedDesign = new CyPkDesignMappedEmpty(m_pkDB, DWRMgr.SelectedDevice);
            m_lastWriteTimeUtc = DateTime.MinValue;
        }

        /// <summary>
        /// Clearing m_pkDB makes the next query restore from the new path; the cached device and
        /// device parameters are not cleared here.
        /// </summary>
        public override void FitterDataChanged(string fitterDBPath)
        {
            m_pkDB = null;
            m_fitterDbPath = fitterDBPath;
            base.FitterDataChanged(fitterDBPath);
        }
        #endregion

        #region Properties

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.Chip; }
        }

        public override string ResourceLocalizedName
        {
            get { return cyfitlib.Chip; }
        }
        #endregion

        #region Load/Save design and DWR logic
        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
            m_device = device;
        }

        protected override bool DoRequireReload(List<CyResourceType> resources)
        {
            // Chip model will never need to be reloaded, it is being handled separately
            return false;
        }

        protected override void ReloadDWRInfo(CyDWRChangeType changeType)
        {
        }

        protected override void ReloadDesignInfo(CyFullDesign design)
        {
        }
        #endregion

        #region Error handling
        /// <summary>
        /// The chip model keeps no error ids of its own, so every lookup returns null.
        /// </summary>
        public override string GetErrorMsg(string id)
        {
            return null;
        }

        protected override void UpdateErrors()
        {
        }
        #endregion

        #region IDWRRefactorSupport Members

        /// <summary>
        /// No instance keys are kept here, so a rename never changes anything and the method
        /// reports false.
        /// </summary>
        public override bool UpdateInstGuidKey(string oldInstGuidPath, string newInstGuidPath)
        {
            return false;
        }

        public override void SaveAllDataInDWRMgr()
        {
        }

        #endregion

        #region Private members

        private ICyDcDevice m_device;
        /// <summary>
        /// Null means the next access through GetPkDB restores from m_fitterDbPath.
        /// </summary>
        private PK.Arch.CyPkDB m_pkDB;
        private CyDcDeviceParams m_deviceParams;
        /// <summary>
        /// Set by the constructor from the project and replaced by FitterDataChanged.
        /// </summary>
        private string m_fitterDbPath;

        #endregion

        #region IGarreTecChipQuery members

        /// <summary>
        /// True as soon as any clock divider has at least one fractional bit; false when there is
        /// no clock distribution or no such divider.
        /// </summary>
        bool IGarreTecChipQuery.ClkHasFractionalDividers
        {
            get
            {
                CyDcDeviceParams devParams = DeviceParams;
                if (devParams.ClockDistribution != null)
                {
                    foreach (CyPClkDivider divider in devParams.ClockDistribution.Dividers)
                    {
                        if (divider.FractionalDividerBits > 0)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        bool IGarreTecChipQuery.HasPhaseAlignClock
        {
            get
            {
                // Looks up the IP block by this name and reports whether the device has any
                // instance of it.
                return Device.IpBlocks.GetIPBlockInfo("m0s8peri").DeviceCount != 0;
            }
        }

        double IGarreTecChipQuery.BandgapReference
        {
            get
            {
                return DeviceParams.BandgapVoltage;
            }
        }

        /// <summary>
        /// Uses the first divider that has fractional bits; the denominator is two to the power of
        /// its bit count, for example 5 bits gives 1 &lt;&lt; 5 = 32. Returns 0 when no divider has
        /// fractional bits. The shift is meaningful for 1 to 31 bits, since C# masks a uint shift
        /// count to five bits.
        /// </summary>
        uint IGarreTecChipQuery.ClkFractDividerDenominator
        {
            get
            {
                CyDcDeviceParams devParams = DeviceParams;
                if (devParams.ClockDistribution != null)
                {
                    foreach (CyPClkDivider divider in devParams.ClockDistribution.Dividers)
                    {
                        if (divider.FractionalDividerBits > 0)
                        {
                            return 1u << divider.FractionalDividerBits;
                        }
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Passed straight through from the device parameters, as is the DMA channel count below.
        /// </summary>
        int IGarreTecChipQuery.NumInterruptVectors
        {
            get
            {
                return DeviceParams.NumInterruptVectors;
            }
        }

        int IGarreTecChipQuery.NumDmaChannels
        {
            get
            {
                return DeviceParams.NumDmaChannels;
            }
        }

        #endregion
    }
}
