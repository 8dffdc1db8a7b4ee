/*
 * Models one chip family's device for the fitter: it builds the chip's DMA request hods, UDBs, IO
 * ports and interrupt hods through overridden factory methods, and loads an analog routing graph
 * whose fixed-function nodes become FFB boxes. Before a fit, InitializeFromCompDefs must run so
 * that the analog graph exists before boxes are made from it and before fixed pins are found. The
 * burn methods mark IO boxes reserved for crystal, reset, debug and trace use, using pads from the
 * design-wide pin model. The remaining overrides report clock placement and domains, fill UDB
 * bank-controller bits into the bitstream, and emit C initialisation text and header defines from
 * the register map.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Systems;

using CyCell = NorleNo.Common.Db.DeviceDb.Arch.CyCell;
using CyCarrier = NorleNo.Common.Db.DeviceDb.Arch.CyCarrier;
using CyBox = NorleNo.Common.Db.DeviceDb.Arch.CyBox;
using CyJack = NorleNo.Common.Db.DeviceDb.Arch.CyJack;
using CyPad = NorleNo.Common.Db.DeviceDb.Catalog.CyPad;
using CyHod = NorleNo.Common.Db.DeviceDb.Arch.CyHod;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;
using CyWire = NorleNo.Common.Db.DeviceDb.Arch.CyWire;
using CyPkBus = NorleNo.Device.FitterPSoC.Common.Arch.CyPkBus;
using DralaLix = NorleNo.Common.Db.DeviceDb.Arch.DralaLix;
using CyFFBCompDef = NorleNo.Device.FitterPSoC.Common.Mapped.CyPkFFBCompDef;
using CyRegister = NorleNo.Common.Base.CyRegister;
using CyRegField = NorleNo.Common.Base.CyRegField;
using CyConfigBits = NorleNo.Common.Db.DeviceDb.Arch.CyConfigBits;
using CyConfigBitsSection = NorleNo.Common.Db.DeviceDb.Arch.CyConfigBitsSection;
using CyDevSection = NorleNo.Common.Db.DeviceDb.Arch.CyDevSection;
using CyPkFFBLocation = NorleNo.Device.FitterPSoC.Common.Arch.CyPkFFBLocation;
using CyClockBlockCell = NorleNo.Device.FitterPSoC.P35.Mapped.CyP3ClockBlockCell;
using CyClockDivInfo = NorleNo.Device.FitterPSoC.P35.Mapped.CyP3ClockDivInfo;
using CyClockInfoBus = NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks.CyClockInfoBus;
using CyClockInfoUSB = NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks.CyClockInfoUSB;
using CyP35ClockModel = NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks.CyP35ClockModel;
using CyP35ClockInfo = NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks.CyP35ClockInfo;
using CyCompDef = NorleNo.Common.Db.DeviceDb.Arch.CyCompDef;
using CyCompDefMgr = NorleNo.Common.Db.DeviceDb.Arch.CyCompDefMgr;
using CyClockPlacement = NorleNo.Common.Db.GarreTec.CyClockPlacement;
using CyClockDomains = NorleNo.Common.Db.GarreTec.CyClockDomains;
using CyDWRMgr = NorleNo.Common.ProjMgmt.DWR.CyDWRMgr;
using CyPkPinModel = NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins.CyPkPinModel;


namespace NorleNo.Device.FitterPSoC.P35.Arch
{
    /// <summary>
    /// Chip object for this family; pins, clocks, UDB banks and analog routing are resolved against
    /// DeviceNode's register map and the chip parameters held in Params.
    /// </summary>
    [DebuggerDisplay("Name={Name}")]
    class CyP3Chip : CyPkChip
    {
        /// <summary>
        /// Slot in the inherited m_pumpSettings array read and written by the pump properties
        /// below; NumPumpTypes reports two pump kinds.
        /// </summary>
        public const int PUMP_AMUXBUS = 0;
        public const int PUMP_GLOBAL = 0;

        /// <summary>
        /// Analog cells exposed through AnalogBlocks; the constructor starts it empty and nothing
        /// in this class adds to it.
        /// </summary>
        private CyVector<CyCell> m_analogBlocks;
        /// <summary>
        /// Analog routing graph, null from construction until LoadAnalogRoutingGraph parses the
        /// place-and-route file, so AddFFBoxFromAnalogGraph and AnalogGraph depend on that load
        /// having run.
        /// </summary>
        private CyHyperGraph<Analog.CyAspNodeData, Analog.CyAspEdgeData> m_analogGraph;
        /// <summary>
        /// Named analog wire edges returned by the same parse as m_analogGraph, keyed by wire name.
        /// </summary>
        private CyDictionary<string, Analog.CyAspEdgeData> m_analogWires;

        /// <summary>
        /// Passes the fixed block name "cyp3chip" to the base; the analog graph is left null here
        /// and is built later by InitializeFromCompDefs.
        /// </summary>
        protected internal CyP3Chip(DralaLix design, CyPkChipLocation loc, CyPkChipParams chipParams, NorleNo.Common.Db.DeviceDb.Catalog.ICyDcDevice devNode)
            : base("cyp3chip", design, loc, chipParams, devNode)
        {
            m_analogBlocks = new CyVector<CyCell>();
            m_analogGraph = null;
        }

        /// <summary>
        /// Factory hook called by the base when it builds the UDB array; each UDB gets this chip,
        /// its location, the shared Params and the name "udb".
        /// </summary>
        protected override CyPkUdb CreateUDB(CyPkUdbLocation loc)
        {
            return new CyP35Udb(this, loc, this.Params, "udb");
        }

        /// <summary>
        /// Hides the base Location with the chip-specific location type by casting the inherited
        /// m_location.
        /// </summary>
        public new CyPkChipLocation Location
        {
            get
            {
                return (CyPkChipLocation)m_location;
            }
        }

        /// <summary>
        /// Factory hook so that ports the base creates are this family's IO port type.
        /// </summary>
        protected override CyPkIOPort CreatePort(CyPkIOPortLocation loc, string name)
        {
            return new CyP3IoPort(this, loc, name);
        }

        /// <summary>
        /// Factory hook for interrupt hods; the owner argument is not passed on, only this chip,
        /// the location and the interrupt name.
        /// </summary>
        protected override CyPkIntrHod CreateInterruptHod(CyHod owner, CyPkIntrHodLocation loc, string ioInterruptName)
        {
            return new CyP3IntrHod(this, loc, ioInterruptName);
        }

        /// <summary>
        /// Creates one DMA request hod per instance that the device's "P3_DMA" IP block reports,
        /// named "dmac_0", "dmac_1" and so on, and stores them in m_drqs by index.
        /// </summary>
        protected override void CreateHodsAndBusesDMA()
        {
            int instanceCount = this.DeviceNode.IpBlocks.GetIPBlockInfo("P3_DMA").DeviceCount;
            m_drqs = new CyPkDrqHod[instanceCount];
            for (int drqID = 0; drqID < m_drqs.Length; ++drqID)
            {
                CyPkDrqHodLocation locD = new CyPkDrqHodLocation(this.Location, (byte)drqID);
                CyPkDrqHod drq = new CyP3DrqHod(this, locD, this.Params, "dmac_" + drqID);
                m_drqs[drqID] = drq;
            }
        }

        /// <summary>
        /// Collects every pad that has analog IO capability, keyed like "GPIO P12[3]" with a
        /// placeholder of -1, and hands the set to the XML parser together with the analog
        /// place-and-route file named in Params.
        /// </summary>
        private void LoadAnalogRoutingGraph()
        {
            CyDictionary<string, int> analogIOs = new CyDictionary<string, int>();
            // Loops over internal port indexes; each is mapped to the real port number before the
            // pad lookup, because the package addresses pads by real port.
            for (int internalIOId = 0; internalIOId < this.Params.NumPorts; internalIOId++)
            {
                for (int ioBox = 0; ioBox < this.Params.NumIoBoxesPerPort; ioBox++)
                {
                    int realPortId = this.GetRealPortId(internalIOId);
                    CyPad pad = this.PinPackage.GetPad(realPortId, ioBox);
                    // Ports or pins absent from the package yield a null pad and are skipped.
                    if (pad != null && pad.HasIoCapability(CyIOCapability.IO_ANALOG))
                    {
                        analogIOs.Add(string.Format("GPIO P{0}[{1}]", realPortId, ioBox), -1);
                    }
                }
            }
            // The parser returns the graph and, through the out argument, fills m_analogWires in
            // the same call.
            m_analogGraph = NorleNo.Device.FitterPSoC.P35.Analog.AnalogXmlParser.ParseFile(this.Params.AnalogPlaceRouteFile,
                analogIOs, out m_analogWires);
        }

        /// <summary>
        /// Maps the dense internal port index to the device's real port number: 0 to 6 map to
        /// themselves, 7 to 12 and 8 to 15, so port 7 resolves to 12. Any other index returns -1.
        /// </summary>
        public override int GetRealPortId(int internalPortId)
        {
            switch (internalPortId)
            {
                case 0: // P0
                case 1: // P1
                case 2: // P2
                case 3: // P3
                case 4: // P4
                case 5: // P5
                case 6: // P6
                    return internalPortId;

                case 7: // P12
                    return 12;

                case 8: // P15
                    return 15;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Inverse of GetRealPortId: real ports 0 to 6 keep their number, 12 becomes 7 and 15
        /// becomes 8; any other real port, such as 9, returns -1.
        /// </summary>
        public override int GetInternalPortId(int realPortId)
        {
            switch (realPortId)
            {
                case 0: // P0
                case 1: // P1
                case 2: // P2
                case 3: // P3
                case 4: // P4
                case 5: // P5
                case 6: // P6
                    return realPortId;

                case 12: // P12
                    return 7;

                case 15: // P15
                    return 8;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Accepts an FFB component definition only when its name ends in "cell" and starts with
        /// none of the listed prefixes. For example, "p4sarcell" fails on its prefix, "ssccell" is
        /// refused by name, and a name without the "cell" suffix fails the suffix test.
        /// </summary>
        public override bool IsValidFFBCompForArch(CyPkFFBCompDef ffbCompDef)
        {
            // Prefix tests run first, so any name carrying one of these prefixes is refused even
            // when it also ends in "cell".
            if (ffbCompDef.Name.StartsWith("m0s8"))
            {
                return false;
            }
            if (ffbCompDef.Name.StartsWith("p4"))
            {
                return false;
            }
            if (ffbCompDef.Name.StartsWith("mx"))
            {
                return false;
            }
            if (ffbCompDef.Name.StartsWith("m4"))
            {
                return false;
            }
            if (ffbCompDef.Name.StartsWith("p6"))
            {
                return false;
            }
            if (ffbCompDef.Name.StartsWith("psoc6"))
            {
                return false;
            }
            if (ffbCompDef.Name.Equals("ssccell"))
            {
                return false;
            }

            // After the prefix and name checks, a name must end in "cell" to go on to the family
            // checks.
            if (!ffbCompDef.Name.EndsWith("cell"))
            {
                return false;
            }

            // Some fixed function blocks and the SAR block are not available on PSoC 3
            if (CyDcUtils.IsPSoC3(DeviceNode) == true)
            {
                // On PSoC 3 devices the DelaySideA and SAR block types are refused; CreateFFB
                // applies the same SAR rule when boxes are made.
                if (ffbCompDef.FFBType == CyPkFFBLocation.FFBType.DelaySideA
                    || ffbCompDef.FFBType == CyPkFFBLocation.FFBType.SAR)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// This method should be called at least once per design before attempting a fit.
        /// </summary>
        public void InitializeFromCompDefs()
        {
            // Order matters: the analog graph must be parsed before AddFFBoxFromAnalogGraph walks
            // its nodes, which would otherwise find m_analogGraph null.
            LoadAnalogRoutingGraph();
            // Turns analog graph nodes that name FFB component definitions into FFB boxes, using
            // the design's component definition manager.
            AddFFBoxFromAnalogGraph(this.Design.CompDefMgr);
            // Fixed pins are found only after the analog FFB boxes exist.
            FindFixedPins();
        }

        /// <summary>
        /// Returns the device node of the given device.
        /// </summary>
        public static void GetDevice(NorleNo.Common.Db.DeviceDb.Catalog.ICyDcCatalog devCat, String device, out NorleNo.Common.Db.DeviceDb.Catalog.ICyDcDevice devNode)
        {
            // The current application is needed only for its executable name in the message
            // reported when the device is missing.
            CyApp app = CyApp.GetCurrentApp();
            devNode = null;

            // devNode is returned as null when the catalog has no such device; the message is
            // reported through the fitter's message manager and the method returns normally.
            devNode = devCat.GetDevice(device);
            if (devNode == null)
            {
                pft.CantFindDevice(NorleNo.Device.FitLib.Tools.CyFitter.DsFitMsgMgr, app.ExecutableName, device);
            }
        }

        /// <summary>
        /// Scans ports in internal index order and returns the first whose IO box 0 pad is marked
        /// SIO; only pad 0 of each port is checked. Returns null when no port qualifies.
        /// </summary>
        public CyPkIOPort GetSIOPort()
        {
            for (int internalId = 0; internalId < this.PortCount; internalId++)
            {
                // Pads are looked up by real port number, so the internal index is mapped first.
                int realId = GetRealPortId(internalId);

                NorleNo.Common.Db.DeviceDb.Catalog.CyPad pad = PinPackage.GetPad(realId, 0);
                if (pad != null && pad.IsSIO == true)
                {
                    return this.GetPortAt(internalId);
                }
            }
            return null;
        }

        public CyVector<CyCell> AnalogBlocks
        {
            get { return m_analogBlocks; }
        }

        public NorleNo.Common.Base.CyHyperGraph<Analog.CyAspNodeData, Analog.CyAspEdgeData> AnalogGraph
        {
            get { return m_analogGraph; }
        }

        public NorleNo.Common.Base.CyDictionary<string, Analog.CyAspEdgeData> AnalogWires
        {
            get { return m_analogWires; }
        }

        /// <summary>
        /// Builds a placement per clock ID: clock-block digital and analog divider outputs are
        /// placed on the chip, then every other model clock is placed on the chip when its scope is
        /// global and given a routed allocation otherwise. Returns null when the design has no
        /// clock model.
        /// </summary>
        public override CyDictionary<string, CyClockPlacement> GetClockResults()
        {
            CyDWRMgr dwrMgr = (Chip.DB as CyPkDB).DWRMgr;
            Device.FitLib.DesignWideResources.ICyClockModel clkModel = dwrMgr.GetResourceModel<Device.FitLib.DesignWideResources.ICyClockModel>(Device.FitterPSoC.Common.DesignWideResources.CyResourceTypePkInfo.cyClockResourceType);
            if (clkModel == null)
            {
                return null;
            }
            CyDictionary<string, CyClockPlacement> ret = new CyDictionary<string, CyClockPlacement>();

            // get clock block output clocks
            CyPkFixedFunctionBlockBox clkBlock = GetFFBAt(CyPkFFBLocation.FFBType.ClockBlock, 0);
            // Divider outputs are read only when the clock block FFB exists and carries a cell;
            // otherwise only the model's clocks are listed.
            if (clkBlock != null && clkBlock.IsCarryingCell == true)
            {
                CyClockBlockCell cell = clkBlock.CarriedAsCell as CyClockBlockCell;
                for (int clkIdx = 0; clkIdx < Params.NumDigitalClocks; clkIdx++)
                {
                    CyClockDivInfo divInfo = cell.GetDigitalClockInfo(clkIdx);
                    // A null divider info means that digital clock slot is unused and gets no
                    // entry.
                    if (divInfo != null)
                    {
                        ret.Add(divInfo.Info.Id, CyClockPlacement.Chip);
                    }
                }
                for (int clkIdx = 0; clkIdx < Params.NumAnalogClocks; clkIdx++)
                {
                    CyClockDivInfo divInfo = cell.GetAnalogClockInfo(clkIdx);
                    if (divInfo != null)
                    {
                        ret.Add(divInfo.Info.Id, CyClockPlacement.Chip);
                    }
                }
            }

            // add other global clocks (not unroutable)
            foreach (string clkId in clkModel.ClockIDs)
            {
                // Clock IDs already added from the clock block are skipped, so each ID has a
                // single entry and divider outputs keep their chip placement.
                if (ret.ContainsKey(clkId) == false)
                {
                    Device.FitLib.DesignWideResources.Clocks.ICyClockInfoQuery info = clkModel.GetClockInfoQueryByID(clkId);
                    if (info.Scope == NorleNo.Common.Db.GarreTec.CyClockScope.Global)
                    {
                        ret.Add(clkId, CyClockPlacement.Chip);
                    }
                    else
                    {
                        ret.Add(clkId, CyClockPlacement.AllocateRoute);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Assigns a clock domain to each clock ID by the same scheme as GetClockResults: digital
        /// dividers map to Digital and analog dividers to AnalogPump, then remaining global clocks
        /// map to Digital and all others to CpuClock. Returns null without a clock model.
        /// </summary>
        public override CyDictionary<string, CyClockDomains> GetClockDomainResults()
        {
            CyDWRMgr dwrMgr = (Chip.DB as CyPkDB).DWRMgr;
            CyP35ClockModel clkModel = dwrMgr.GetResourceModel<CyP35ClockModel>(Device.FitterPSoC.Common.DesignWideResources.CyResourceTypePkInfo.cyClockResourceType);

            if (clkModel == null)
            {
                return null;
            }
            CyDictionary<string, CyClockDomains> ret = new CyDictionary<string, CyClockDomains>();

            // get clock block output clocks
            CyPkFixedFunctionBlockBox clkBlock = GetFFBAt(CyPkFFBLocation.FFBType.ClockBlock, 0);
            if (clkBlock != null && clkBlock.IsCarryingCell == true)
            {
                CyClockBlockCell cell = clkBlock.CarriedAsCell as CyClockBlockCell;
                for (int clkIdx = 0; clkIdx < Params.NumDigitalClocks; clkIdx++)
                {
                    CyClockDivInfo divInfo = cell.GetDigitalClockInfo(clkIdx);
                    if (divInfo != null)
                    {
                        ret.Add(divInfo.Info.Id, CyClockDomains.Digital);
                    }
                }
                for (int clkIdx = 0; clkIdx < Params.NumAnalogClocks; clkIdx++)
                {
                    CyClockDivInfo divInfo = cell.GetAnalogClockInfo(clkIdx);
                    if (divInfo != null)
                    {
                        ret.Add(divInfo.Info.Id, CyClockDomains.AnalogPump);
                    }
                }
            }

            // add other global clocks (not unroutable)
            foreach (string clkId in clkModel.ClockIDs)
            {
                // The ContainsKey test keeps the divider domains set above and gives each ID one
                // entry.
                if (ret.ContainsKey(clkId) == false)
                {
                    CyP35ClockInfo info = clkModel.pvt_GetClockById(clkId);
                    if (info.Scope == NorleNo.Common.Db.GarreTec.CyClockScope.Global)
                    {
                        ret.Add(clkId, CyClockDomains.Digital);
                    }
                    else
                    {
                        ret.Add(clkId, CyClockDomains.CpuClock);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// This method looks up and burns XTALop-enabled IO pins for MHz crystal
        /// </summary>
        public void BurnMhzXtalPins()
        {
            // The pin model is taken from the design-wide resource manager so that pads reflect
            // the package or fitter view for the current design.
            CyDWRMgr dwrMgr = this.Design.DB != null ? ((CyPkDB)this.Design.DB).DWRMgr : null;
            CyPkPinModel pinModel = dwrMgr.GetResourceModel<CyPkPinModel>(Device.FitterPSoC.Common.DesignWideResources.CyResourceTypePkInfo.cyPinResourceType);
            foreach (CyPkIOPort port in this.Ports)
            {
                int realPortId = this.GetRealPortId(port.Location.PortId);
                for (int ioIdx = 0; ioIdx < this.Params.NumIoBoxesPerPort; ioIdx++)
                {
                    // A null pad means no pad sits at this port and index, so nothing is burned.
                    NorleNo.Common.Db.DeviceDb.Catalog.CyPad pad = pinModel.GetPadFromPackageOrFitter(realPortId, ioIdx);
                    if (pad != null)
                    {
                        if (pad.HasIoCapability(CyIOCapability.IO_XTALOP_ENABLED_MHz) == true
                            || pad.HasIoCapability(CyIOCapability.IO_XTAL_ENABLED_MHz) == true)
                        {
                            CyPkIOBox box = port.GetIo(ioIdx);
                            // A port may lack an IO box at an index the pad table lists; such
                            // entries are skipped.
                            if (box != null)
                            {
                                box.Burned = CyPkIOBox.BurnReason.MhzXtalEnabled;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scan as BurnMhzXtalPins but for pads with either kHz crystal capability, marking
        /// their IO boxes as burned for kHz crystal use.
        /// </summary>
        public void BurnKhzXtalPins()
        {
            CyDWRMgr dwrMgr = this.Design.DB != null ? ((CyPkDB)this.Design.DB).DWRMgr : null;
            CyPkPinModel pinModel = dwrMgr.GetResourceModel<CyPkPinModel>(Device.FitterPSoC.Common.DesignWideResources.CyResourceTypePkInfo.cyPinResourceType);

            foreach (CyPkIOPort port in this.Ports)
            {
                int realPortId = this.GetRealPortId(port.Location.PortId);
                for (int ioIdx = 0; ioIdx < this.Params.NumIoBoxesPerPort; ioIdx++)
                {
                    NorleNo.Common.Db.DeviceDb.Catalog.CyPad pad = pinModel.GetPadFromPackageOrFitter(realPortId, ioIdx);
                    if (pad != null)
                    {
                        if (pad.HasIoCapability(CyIOCapability.IO_XTALOP_ENABLED_kHz) == true
                            || pad.HasIoCapability(CyIOCapability.IO_XTAL_ENABLED_kHz) == true)
                        {
                            CyPkIOBox box = port.GetIo(ioIdx);
                            if (box != null)
                            {
                                box.Burned = CyPkIOBox.BurnReason.KhzXtalEnabled;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the IO box of every pad with external reset capability as burned for reset use.
        /// </summary>
        public void BurnXresPin()
        {
            CyDWRMgr dwrMgr = this.Design.DB != null ? ((CyPkDB)this.Design.DB).DWRMgr : null;
            CyPkPinModel pinModel = dwrMgr.GetResourceModel<CyPkPinModel>(Device.FitterPSoC.Common.DesignWideResources.CyResourceTypePkInfo.cyPinResourceType);

            foreach (CyPkIOPort port in Ports)
            {
                int realPortId = GetRealPortId(port.Location.PortId);
                for (int ioIdx = 0; ioIdx < Params.NumIoBoxesPerPort; ioIdx++)
                {
                    NorleNo.Common.Db.DeviceDb.Catalog.CyPad pad = pinModel.GetPadFromPackageOrFitter(realPortId, ioIdx);
                    if (pad != null && pad.HasIoCapability(CyIOCapability.IO_XRES_ENABLED))
                    {
                        CyPkIOBox box = port.GetIo(ioIdx);
                        if (box != null)
                        {
                            box.Burned = CyPkIOBox.BurnReason.XresEnabled;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks SWD debug pins as burned. A pad with the SWDIO-enabled capability is burned only
        /// when the system model reports SWV enabled; a pad with the SWDIO USB capability is burned
        /// only when burnUSB equals the pad's IsUSBIO flag, so burnUSB true selects USB pads and
        /// false selects non-USB pads.
        /// </summary>
        public void BurnSWDPins(bool burnUSB)
        {
            CyDWRMgr dwrMgr = Design.DB != null ? ((CyPkDB)Design.DB).DWRMgr : null;
            CyPkPinModel pinModel = dwrMgr.GetResourceModel<CyPkPinModel>(Device.FitterPSoC.Common.DesignWideResources.CyResourceTypePkInfo.cyPinResourceType);
            CySystemModel systemModel = dwrMgr.GetResourceModel<CySystemModel>(Device.FitterPSoC.Common.DesignWideResources.CyResourceTypePkInfo.cySystemResourceType);
            bool swvEnabled = false;
            // swvEnabled starts false and is then set from the system model before the port scan
            // uses it.
            systemModel.GetSWVEnabled(out swvEnabled);
            foreach (CyPkIOPort port in Ports)
            {
                int realPortId = GetRealPortId(port.Location.PortId);
                for (int ioIdx = 0; ioIdx < Params.NumIoBoxesPerPort; ioIdx++)
                {
                    NorleNo.Common.Db.DeviceDb.Catalog.CyPad pad = pinModel.GetPadFromPackageOrFitter(realPortId, ioIdx);
                    if (pad != null)
                    {
                        if ((pad.HasIoCapability(CyIOCapability.IO_SWDIO_ENABLED) && swvEnabled == true)
                            || (pad.HasIoCapability(CyIOCapability.IO_SWDIO_USB) && burnUSB == pad.IsUSBIO))
                        {
                            CyPkIOBox box = port.GetIo(ioIdx);
                            if (box != null)
                            {
                                box.Burned = CyPkIOBox.BurnReason.SWDDebugEnabled;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks JTAG pins as burned: pads with JTAG enabled always, and pads that merely support
        /// JTAG only when burnAll is true.
        /// </summary>
        public void BurnJTAGPins(bool burnAll)
        {
            CyDWRMgr dwrMgr = this.Design.DB != null ? ((CyPkDB)this.Design.DB).DWRMgr : null;
            CyPkPinModel pinModel = dwrMgr.GetResourceModel<CyPkPinModel>(Device.FitterPSoC.Common.DesignWideResources.CyResourceTypePkInfo.cyPinResourceType);
            foreach (CyPkIOPort port in this.Ports)
            {
                int realPortId = this.GetRealPortId(port.Location.PortId);
                for (int ioIdx = 0; ioIdx < Params.NumIoBoxesPerPort; ioIdx++)
                {
                    NorleNo.Common.Db.DeviceDb.Catalog.CyPad pad = pinModel.GetPadFromPackageOrFitter(realPortId, ioIdx);
                    if (pad != null)
                    {
                        if (pad.HasIoCapability(CyIOCapability.IO_JTAG_ENABLED)
                            || (burnAll && pad.HasIoCapability(CyIOCapability.IO_JTAG_SUPPORTED)))
                        {
                            CyPkIOBox box = port.GetIo(ioIdx);
                            if (box != null)
                            {
                                box.Burned = CyPkIOBox.BurnReason.JTAGDebugEnabled;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the IO box of every pad with trace capability as burned for trace use.
        /// </summary>
        public void BurnTracePins()
        {
            CyDWRMgr dwrMgr = this.Design.DB != null ? ((CyPkDB)this.Design.DB).DWRMgr : null;
            CyPkPinModel pinModel = dwrMgr.GetResourceModel<CyPkPinModel>(Device.FitterPSoC.Common.DesignWideResources.CyResourceTypePkInfo.cyPinResourceType);
            foreach (CyPkIOPort port in this.Ports)
            {
                int realPortId = this.GetRealPortId(port.Location.PortId);
                for (int ioIdx = 0; ioIdx < Params.NumIoBoxesPerPort; ioIdx++)
                {
                    NorleNo.Common.Db.DeviceDb.Catalog.CyPad pad = pinModel.GetPadFromPackageOrFitter(realPortId, ioIdx);
                    if (pad != null && pad.HasIoCapability(CyIOCapability.IO_TRACE_ENABLED))
                    {
                        CyPkIOBox box = port.GetIo(ioIdx);
                        if (box != null)
                        {
                            box.Burned = CyPkIOBox.BurnReason.TraceEnabled;
                        }
                    }
                }
            }
        }

        #region Analog Routing Pumps

        /// <summary>
        /// Whether the analog mux bus pump is needed, stored in the inherited m_pumpSettings at
        /// index PUMP_AMUXBUS; GenInitializeAnalogPumps and GenAnalogPumpEnableAPI read it to
        /// choose force bits.
        /// </summary>
        public bool IsNeedAnalogMuxBusPump
        {
            set { m_pumpSettings[PUMP_AMUXBUS] = value; }
            get { return m_pumpSettings[PUMP_AMUXBUS]; }
        }

        /// <summary>
        /// Whether the analog global pump is needed; read by the same C generation methods as
        /// IsNeedAnalogMuxBusPump.
        /// </summary>
        public bool IsNeedAnalogGlobalPump
        {
            set { m_pumpSettings[PUMP_GLOBAL] = value; }
            get { return m_pumpSettings[PUMP_AMUXBUS]; }
        }

        /// <summary>
        /// Tells the base how many pump settings slots to keep.
        /// </summary>
        protected override int NumPumpTypes { get { return 2; } }

        #region C Files generation
        /// <summary>
        /// Emits one C statement writing the pump control register. Both select-clock bits are
        /// always set, and the force bits for needed pumps are added only when Vdda is below the
        /// chip's disable-pump voltage. If the two select fields sat at bits 1 and 3, the base
        /// value would be 0x0A.
        /// </summary>
        public override string GenInitializeAnalogPumps(string prefix)
        {
            // Generate global abus/hvi pump control values
            bool disabledAnalogGlobalPump = this.SystemModel.GetVoltageConfigurationVdda() < Params.DisableAnalogGlobalPumpVoltage;

            int value = 0;

            // With no device node there is no register map, so no statement is generated.
            if (DeviceNode == null)
            {
                return string.Empty;
            }

            // The register and field lookups assume the register map defines ANAIF_CFG_PUMP_CR0
            // with these four field names.
            CyRegister reg = DeviceNode.RegisterMap.GetElementByFullName("ANAIF_CFG_PUMP_CR0") as CyRegister;
            CyRegField field_ag_selclk = reg.GetFieldByName("pump_ag_selclk");
            CyRegField field_amx_selclk = reg.GetFieldByName("pump_amx_selclk");
            CyRegField field_ag_force = reg.GetFieldByName("pump_ag_force");
            CyRegField field_amx_force = reg.GetFieldByName("pump_amx_force");

            value |= 1 << (int)field_amx_selclk.Offset | 1 << (int)field_ag_selclk.Offset;

            if (disabledAnalogGlobalPump == true)
            {
                if (IsNeedAnalogMuxBusPump == true)
                {
                    value |= 1 << (int)field_amx_force.Offset;
                }
                if (IsNeedAnalogGlobalPump == true)
                {
                    value |= 1 << (int)field_ag_force.Offset;
                }
            }

            // An address with any bit set above the low 16 needs the extended-address macro and
            // far pointer; otherwise the short XDATA form is used.
            bool isLarge = (reg.Address & 0xFFFF0000u) != 0;
            string formatToUse = isLarge == true ? "CY_SET_XTND_REG8((void CYFAR *){0}, 0x{1:X2}u);" : "CY_SET_REG8((void CYXDATA *){0}, 0x{1:X2}u);";

            // The value is printed as two hex digits, so only the low byte of the built mask
            // reaches the generated C.
            return  prefix + string.Format(formatToUse, reg.ShortDefineAddress, value) + Environment.NewLine;
        }

        /// <summary>
        /// Emits a C function named by SetAnalogRoutingPumpsMethodName that does a
        /// read-modify-write of the pump control register, setting the force bits when called with
        /// a non-zero argument and clearing them otherwise; headerInfo receives the matching extern
        /// prototype. Returns empty strings when there is no device node.
        /// </summary>
        public override string GenAnalogPumpEnableAPI(string prefix, string indent, out string headerInfo)
        {
            if (DeviceNode == null)
            {
                headerInfo = string.Empty;
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            CyRegister reg = DeviceNode.RegisterMap.GetElementByFullName("ANAIF_CFG_PUMP_CR0") as CyRegister;

            CyRegField field_ag_force = reg.GetFieldByName("pump_ag_force");
            CyRegField field_amx_force = reg.GetFieldByName("pump_amx_force");
            // The force mask is fixed when the code is generated, from the current pump needs, so
            // the emitted function only toggles the pumps this design uses.
            int forceBits = 0;
            if (IsNeedAnalogMuxBusPump == true)
            {
                forceBits |= 1 << (int)field_amx_force.Offset;
            }
            if (IsNeedAnalogGlobalPump == true)
            {
                forceBits |= 1 << (int)field_ag_force.Offset;
            }

            // The same address width test as in GenInitializeAnalogPumps picks matching read and
            // write macros so the generated read and write use the same pointer type.
            bool isLarge = (reg.Address & 0xFFFF0000u) != 0;
            string formatToUseRead = isLarge == true ? "CY_GET_XTND_REG8((void CYFAR *){0});" : "CY_GET_REG8((void CYXDATA *){0});";
            string formatToUseWrite = isLarge == true ? "CY_SET_XTND_REG8((void CYFAR *){0}, regValue);" : "CY_SET_REG8((void CYXDATA *){0}, regValue);";

            string methodSig = string.Format("void {0}(uint8 enabled)", SetAnalogRoutingPumpsMethodName);
            headerInfo = string.Format("extern {0};{1}", methodSig, Environment.NewLine);
            sb.AppendFormat(@"
/*******************************************************************************
* Function Name: {0}
********************************************************************************
*
* Summary:
* Enables or disables the analog pumps feeding analog routing switches.
* Intended to be called at startup, based on the Vdda system configuration;
* may be called during operation when the user informs us that the Vdda voltage
* crossed the pump threshold.
*
* Parameters:
*  enabled - 1 to enable the pumps, 0 to disable the pumps
*
* Return:
*  void
*
*******************************************************************************/
", SetAnalogRoutingPumpsMethodName);
            sb.AppendFormat("{0}{1}{2}", prefix, methodSig, Environment.NewLine);
            sb.AppendLine(prefix + "{");
            sb.AppendLine(prefix + indent + "uint8 regValue = " + string.Format(formatToUseRead, reg.ShortDefineAddress));

            sb.AppendLine(prefix + indent + "if (enabled != 0u)");
            sb.AppendLine(prefix + indent + "{");
            sb.AppendLine(prefix + indent + indent + string.Format("regValue |= 0x{0:X2}u;", forceBits));
            sb.AppendLine(prefix + indent + "}");
            sb.AppendLine(prefix + indent + "else");
            sb.AppendLine(prefix + indent + "{");
            sb.AppendLine(prefix + indent + indent + string.Format("regValue &= (uint8)~0x{0:X2}u;", forceBits));
            sb.AppendLine(prefix + indent + "}");
            sb.AppendLine(prefix + indent + string.Format(formatToUseWrite, reg.ShortDefineAddress));
            // The closing brace has no prefix, unlike the opening one, and a blank line follows
            // the function.
            sb.AppendLine("}").AppendLine();

            return sb.ToString();
        }
        #endregion

        #endregion

        #region P3 Active and Standby Mode Settings methods
        /// <summary>
        /// Digital routing enable code is always produced; the UDB array enable is appended after a
        /// blank line only when AreUdbsUsed reports UDBs in use.
        /// </summary>
        public override string GenUDBArrayEnable(string indent)
        {
            StringBuilder sb = new StringBuilder();

            AppendDigitalRoutingEnable(sb, indent);
            if (AreUdbsUsed() == true)
            {
                sb.AppendLine();
                AppendUDBEnable(sb, indent);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Emits one read-modify-write per UDB bank that ORs the ROUTE_ENABLE mask into
        /// UCFG_BCTLn.BANK_CTL, for n from 0 up to MaxUdbBanks minus one.
        /// </summary>
        private void AppendDigitalRoutingEnable(StringBuilder sb, String indent)
        {
            CyBlockRegMap map = Params.Device.RegisterMap;
            int udbCount = Params.UDBRowsInChop * Params.UDBColumnsInChop;
            // The explanatory C comment is written only when the chip has UDBs, but the bank loop
            // still runs at least once because MaxUdbBanks never returns less than 1.
            if (udbCount != 0)
            {
                sb.Append(indent).AppendLine("/* Enable digital routing */");
            }
            // foreach DigitalRouting bank we may have UDBs; P3 can have 4 columns, although CG and register map do not give us
            // the maximum chip number of UDB columns.  Manually calculate the maximum number of banks in use, although it
            // is over-estimated in small device cases.
            for (int bank = 0; bank < CyP3Chip.MaxUdbBanks(this.Params); bank++)
            {
                String blockName = "UCFG_BCTL" + bank;
                CyBlockInst bankCtlInst = map.GetElementByFullName(blockName) as CyBlockInst;
                CyRegister bankRegister = bankCtlInst.GetRegisterByName("BANK_CTL");
                CyRegField bankRouteField = bankRegister.GetFieldByName("ROUTE_ENABLE");
                sb.Append(indent);
                // Format slots: {0} adds "_XTND" for addresses above 16 bits, {1} is the
                // register's short define, {2} the field mask in hex and {3} the matching pointer
                // cast.
                sb.AppendFormat("CY_SET{0}_REG8({3}{1}, CY_GET{0}_REG8({3}{1}) | 0x{2:X2}u);",
                                ((bankRegister.Address & 0xFFFF0000u) != 0) ? "_XTND" : String.Empty,
                                bankRegister.ShortDefineAddress, bankRouteField.Mask,
                                ((bankRegister.Address & 0xFFFF0000u) != 0) ? "(void CYFAR *)" : "(void CYXDATA *)");
                sb.AppendLine();
            }
        }

        /// <summary>
        /// Emits read-modify-writes that set the UDB array bit in PM_ACT_CFG0 and the UDB
        /// availability bit in PM_AVAIL_CR2.
        /// </summary>
        private void AppendUDBEnable(StringBuilder sb, String indentString)
        {
            CyBlockRegMap map = DeviceNode.RegisterMap;

            sb.Append(indentString).AppendLine("/* Enable UDB array */");
            CyRegister pmActCfg = (CyRegister)map.GetElementByFullName("PM_ACT_CFG0");
            CyRegField pmActField = pmActCfg.GetFieldByName("en_udbarray");
            sb.Append(indentString);
            sb.AppendFormat("CY_SET{0}_REG8((void {3} *){1}, CY_GET{0}_REG8((void {3} *){1}) | 0x{2:X2}u);",
                            ((pmActCfg.Address & 0xFFFF0000u) != 0) ? "_XTND" : String.Empty,
                            pmActCfg.ShortDefineAddress, pmActField.Mask,
                            ((pmActCfg.Address & 0xFFFF0000u) != 0) ? "CYFAR" : "CYXDATA");
            sb.AppendLine();

            CyRegister availCr2 = (CyRegister)map.GetElementByFullName("PM_AVAIL_CR2");
            // The availability field is looked up as "avail_udb" first and "en_udb" when that name
            // is absent, so either register map naming works.
            CyRegField availUdb = availCr2.GetFieldByName("avail_udb") ?? availCr2.GetFieldByName("en_udb");
            sb.Append(indentString);
            sb.AppendFormat("CY_SET{0}_REG8((void {3} *){1}, CY_GET{0}_REG8((void {3} *){1}) | 0x{2:X2}u);",
                            ((availCr2.Address & 0xFFFF0000u) != 0) ? "_XTND" : String.Empty,
                            availCr2.ShortDefineAddress, availUdb.Mask,
                            ((availCr2.Address & 0xFFFF0000u) != 0) ? "CYFAR" : "CYXDATA");
            sb.AppendLine();
        }

        /// <summary>
        /// Emits C that copies the active power-mode configuration into the standby block, then
        /// clears the CPU enable bit in standby CFG0 when that field exists.
        /// </summary>
        public override string GenStbyInit(String indent)
        {
            StringBuilder sb = new StringBuilder();
            CyBlockRegMap map = DeviceNode.RegisterMap;
            CyBlockElement act = map.GetElementByFullName("PM_ACT");
            CyBlockInst stby = (CyBlockInst)map.GetElementByFullName("PM_STBY");

            // Determine the size of the PM_STBY block from the extent of its registers.
            uint stby_size = stby.Address;
            // The block size is the span from the block address to the last byte of its furthest
            // register: for a block at 0x100 whose highest register ends at 0x10B, the copy length
            // is 0x10B - 0x100 + 1 = 12 bytes.
            foreach (CyRegister reg in stby.Registers)
            {
                uint address = reg.Address + reg.Size - 1;
                if (address > stby_size)
                    stby_size = address;
            }

            // set alternate active mode configuration
            sb.Append(indent).AppendLine("/* Configure alternate active mode */");
            sb.AppendFormat("{0}CYCONFIGCPY((void CYFAR *){1}, (const void CYFAR *){2}, {3}u);",
                indent, stby.ShortDefineAddress,
                act.ShortDefineAddress, stby_size - stby.Address + 1);
            sb.AppendLine();

            // configure CPU to run from digital clock in standby
            CyRegister cfg0 = stby.GetRegisterByName("CFG0");
            CyRegField cfg0EnCpu = cfg0.GetFieldByName("en_cpu");
            // Without an en_cpu field only the configuration copy is emitted.
            if (cfg0EnCpu != null)
            {
                uint oldval = cfg0EnCpu.Mask;
                sb.AppendFormat("{0}CY_SET_{3}REG8({4}{1}, CY_GET_{3}REG8({4}{1}) & (uint8)~0x{2:X2}u);\t/* Disable CPU */",
                                indent,
                                cfg0.ShortDefineAddress, oldval,
                                ((cfg0.Address & 0xFFFF0000u) != 0) ? "XTND_" : String.Empty,
                                ((cfg0.Address & 0xFFFF0000u) != 0) ? "(void CYFAR *)" : "(void CYXDATA *)");
                sb.AppendLine();
            }
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Adds header defines naming the debug register and its enable mask; the field is
        /// debug_enable on PSoC 3 and dis_dbg_prt on other devices.
        /// </summary>
        public override void GenerateChipDebugHeaders(Dictionary<string, string> cgDict)
        {
            CyBlockRegMap map = DeviceNode.RegisterMap;
            CyBlockInst mfgcfg = map.GetBlockByName("MFGCFG");
            CyBlockInst mlogic = mfgcfg.GetBlockByName("MLOGIC");
            CyRegister mlogicdebug = mlogic.GetRegisterByName("DEBUG");
            CyRegField dbgEnable = CyDcUtils.IsPSoC3(DeviceNode) == true ? mlogicdebug.GetFieldByName("debug_enable") : mlogicdebug.GetFieldByName("dis_dbg_prt");
            // Setting the field to 1 in an all-zero byte yields just that field's bit pattern,
            // which becomes the mask define such as "0x01u".
            byte val = mlogicdebug.SetField(0, dbgEnable, 1);
            cgDict.Add("CYDEV_DEBUG_ENABLE_REGISTER", mlogicdebug.ShortDefineAddress);
            cgDict.Add("CYDEV_DEBUG_ENABLE_MASK", "0x" + val.ToString("X2") + "u");
        }

        /// <summary>
        /// Adds bus clock frequency defines and the USB oscillator locking define, each only when
        /// the clock model knows the fixed clock ID used for it.
        /// </summary>
        public override void GenerateChipClockHeaders(Dictionary<string, string> cgDict)
        {
            CyDWRMgr dwrMgr = this.Design.DB != null ? ((CyPkDB)this.Design.DB).DWRMgr : null;
            CyP35ClockModel model = dwrMgr.GetResourceModel<CyP35ClockModel>(Device.FitterPSoC.Common.DesignWideResources.CyResourceTypePkInfo.cyClockResourceType);

            if (model.IsKnownClockID("75C2148C-3656-4d8a-846D-0CAE99AB6FF7") == true)
            {
                AddBusClkHeader(model.pvt_GetClockById("75C2148C-3656-4d8a-846D-0CAE99AB6FF7") as CyClockInfoBus, cgDict);
            }
            if (model.IsKnownClockID("96816ED8-BCFA-4aad-B6AF-0E41C02E8C31") == true)
            {
                AddUSBClkHeader(model.pvt_GetClockById("96816ED8-BCFA-4aad-B6AF-0E41C02E8C31") as CyClockInfoUSB, model, cgDict);
            }
        }

        /// <summary>
        /// For an enabled bus clock, writes its frequency in Hz, kHz and MHz, each by integer
        /// division of the previous value: 24576000 Hz gives 24576 kHz and 24 MHz. A disabled clock
        /// adds nothing.
        /// </summary>
        private static void AddBusClkHeader(CyClockInfoBus clk, Dictionary<string, string> cgDict)
        {
            if (clk.Enabled)
            {
                NorleNo.Common.Base.CyFrequency freq = NorleNo.Common.Base.CyFrequency.PeriodToFreq(clk.ActualPeriod);
                UInt32 value = (UInt32)freq.GetFrequencyIn(NorleNo.Common.Base.CyFrequencyUnits.HZ);
                cgDict.Add("BCLK__BUS_CLK__HZ", value.ToString() + "U");
                value = (value / 1000);
                cgDict.Add("BCLK__BUS_CLK__KHZ", value.ToString() + "U");
                value = (value / 1000);
                cgDict.Add("BCLK__BUS_CLK__MHZ", value.ToString() + "U");
            }
        }

        /// <summary>
        /// Adds a valueless define when the USB clock is enabled and its oscillator locking
        /// function is on; otherwise nothing is added.
        /// </summary>
        private static void AddUSBClkHeader(CyClockInfoUSB clk, CyP35ClockModel clkModel, Dictionary<string, string> cgDict)
        {
            if (clk.Enabled)
            {
                bool value = clk.GetOscillatorLockingFunctionEnabled(clkModel);

                if (value == true)
                {
                    cgDict.Add("CYDEV_USB_CLK_OSC_LOCKING_ENABLED_AT_PWR_UP", string.Empty);
                }
            }
        }

        /// <summary>
        /// This function looks up the CLKDIST block in the register map.
        /// </summary>
        /// <returns>The short define of the address of the CLKDIST block (or null if none found)</returns>
        public string GetPeripheralBase()
        {
            // Returns null rather than failing when the register map has no CLKDIST block.
            CyBlockRegMap map = this.Params.Device.RegisterMap;
            CyBlockInst mainIomux = map.GetBlockByName("CLKDIST");
            return (mainIomux != null) ? mainIomux.ShortDefineAddress : null;
        }

        /// <summary>
        /// DSI block names follow the register map pattern "UCFG_DSI" plus the index, so 3 gives
        /// "UCFG_DSI3".
        /// </summary>
        public override string GetDSIBlockName(int dsi)
        {
            return "UCFG_DSI" + dsi;
        }

        /// <summary>
        /// The bank control write-to-config pipeline delay (default 0) is set to 1 if the bus
        /// clock frequency is above the UDB write config wait cutoff, to ensure no logic activity
        /// occurs in the DSI or UDBs during config data writes.
        /// The read-to-write wait state needs to be equal to the write-to-config-write pipeline
        /// delay except if the status clock is asynchronous to the main clock. In that case, it
        /// should be one more than the write to config write pipeline delay.
        /// </summary>
        protected override void GenerateUdbBankCtrl(CyConfigBits bitstream)
        {
            // Builds one config section per bank controller prefix, appended to the bitstream on
            // first sight, and fills it from every in-use UDB in that bank: clock enable bits for
            // the clocks the UDB uses and the wait-state byte.
            CyBlockRegMap map = this.Params.Device.RegisterMap;
            CyDictionary<string, CyConfigBitsSection> bankControlSections = new CyDictionary<string, CyConfigBitsSection>();
            byte delay = 0;
            byte wait = 0;
            CyDWRMgr dwrMgr = this.Design.DB != null ? ((CyPkDB)this.Design.DB).DWRMgr : null;
            CyP35ClockModel clkModel = dwrMgr.GetResourceModel<CyP35ClockModel>(Device.FitterPSoC.Common.DesignWideResources.CyResourceTypePkInfo.cyClockResourceType);

            CyClockInfoBus busClk = null;
            // get the clock source for the UBC Clock and determine the frequency.
            foreach (string clkId in clkModel.ClockIDs)
            {
                CyP35ClockInfo clkInfo = clkModel.pvt_GetClockById(clkId);
                if (clkInfo is CyClockInfoBus)
                {
                    busClk = clkInfo as CyClockInfoBus;
                    break;
                }
            }

            NorleNo.Common.Base.CyFrequency freq = null;
            if (busClk != null)
            {
                freq = NorleNo.Common.Base.CyFrequency.PeriodToFreq(busClk.ActualPeriod);
            }

            // Above the cutoff both the write-to-config delay and the read wait become 1; at or
            // below it both stay 0.
            if (freq.FreqValue > Params.UDBWriteCfgWaitCutoff.FreqValue)
            {
                delay = 1;
                wait = 1;
            }

            // Walks the full two-dimensional UDB array using each dimension's upper bound, so
            // every UDB position is visited.
            for (int chopRow = 0; chopRow < m_udbs.GetUpperBound(0) + 1; chopRow++)
            {
                for (int chopColumn = 0; chopColumn < m_udbs.GetUpperBound(1) + 1; chopColumn++)
                {
                    CyPkUdb chopUdb = m_udbs[chopRow, chopColumn];

                    String chopPrefix = chopUdb.BankControlPrefix();
                    CyBlockInst bankCtlInst = map.GetElementByFullName(chopPrefix) as CyBlockInst;
                    CyRegister bankRegister, clkRegister, waitRegister;
                    bankRegister = bankCtlInst.GetRegisterByName("MDCLK_EN");
                    // Register offsets are taken relative to the bank controller block, because
                    // config sections address bytes from the block start.
                    int bankOffset = (int)(bankRegister.Address - bankCtlInst.Address);
                    clkRegister = bankCtlInst.GetRegisterByName("MBCLK_EN");
                    int mbclkOffset = (int)(clkRegister.Address - bankCtlInst.Address);
                    waitRegister = bankCtlInst.GetRegisterByName("WAIT_CFG");
                    int waitOffset = (int)(waitRegister.Address - bankCtlInst.Address);
                    CyRegField cfgWaitField = waitRegister.GetFieldByName("WR_CFG_WAIT");
                    CyRegField readWaitField = waitRegister.GetFieldByName("RD_WRK_WAIT");
                    // if the section hasn't been created for the UDB's bank controller, create it
                    if (bankControlSections.ContainsKey(chopPrefix) == false)
                    {
                        // Sections span the whole bank controller block and are appended even when
                        // none of its UDBs is used, so each bank controller has a section in the
                        // bitstream.
                        bankControlSections.Add(chopPrefix, new CyConfigBitsSection(chopPrefix,
                            bankRegister, CyDevSection.UDB, 0, (int)bankCtlInst.Size));
                        // Add this section to the bitstream
                        bitstream.Append(bankControlSections[chopPrefix]);
                    }

                    // Do not generate the UDB Bank Controller System Bus Latch Data if the UDB is not used
                    if (chopUdb.InUse == true)
                    {
                        // save the section out
                        CyConfigBitsSection bankSection = bankControlSections[chopPrefix];

                        // unlike the back controller, which routes all possible clocks and sets appropriate dclk mask,
                        // bclk mask is routed dynamically based on what clocks are used for bank connections
                        int udbGroupNo = chopUdb.UdbNumber / 4;
                        // Four UDBs share each DCLK_EN and BCLK_EN register pair: UDB 5 gives
                        // group 1, so DCLK_EN1 and BCLK_EN1 are used.
                        string regName = "DCLK_EN" + udbGroupNo.ToString();
                        clkRegister = bankCtlInst.GetRegisterByName(regName);
                        int dclkOffset = (int)(clkRegister.Address - bankCtlInst.Address); // offset differs by whether DCLK_EN0 or DCLK_EN1

                        regName = "BCLK_EN" + udbGroupNo.ToString();
                        clkRegister = bankCtlInst.GetRegisterByName(regName);
                        int bclkOffset = (int)(clkRegister.Address - bankCtlInst.Address); // offset differs by whether BCLK_EN0 or BCLK_EN1

                        // always enable the counter high; even though this should match the same
                        // bit in the DCLK mask, further bits of the enable register cannot be set.
                        bankSection.SetBit(bclkOffset, 3, false);

                        // let's find out all the clocks used by this UDB
                        CySet<NorleNo.Common.Db.DeviceDb.Arch.CySignal> clocksUsed = chopUdb.ClocksUsed();

                        // The design's bus clock sets bit 0 of MBCLK_EN and BCLK_EN; any other
                        // global digital clock sets the bit at its ClockId in both MDCLK_EN and
                        // the group's DCLK_EN. Analog and non-global clocks set nothing.
                        foreach (NorleNo.Common.Db.DeviceDb.Arch.CySignal clkSignal in clocksUsed)
                        {
                            if ((Design.DB.MappedDesign as CyPkDesignMapped).ClkBus == clkSignal)
                            {
                                bankSection.SetBit(mbclkOffset, 0, true);
                                bankSection.SetBit(bclkOffset, 0, true);
                            }
                            else if (clkSignal.IsGlobalClock && !clkSignal.IsAnalogClock)
                            {
                                // not the bus clock, but else just a global clock
                                bankSection.SetBit(bankOffset, clkSignal.ClockId, true);
                                bankSection.SetBit(dclkOffset, clkSignal.ClockId, true);
                            }
                        }

                        byte tmp;
                        tmp = waitRegister.SetField(0, cfgWaitField, delay);
                        // A status clock that is asynchronous to the main clock needs one more
                        // read wait than the config write delay, so the read field gets wait + 1.
                        if (chopUdb.StatusClockIsAsync())
                        {
                            tmp = waitRegister.SetField(tmp, readWaitField, (byte)(wait + 1));
                        }
                        else
                        {
                            tmp = waitRegister.SetField(tmp, readWaitField, wait);
                        }
                        // set the bank controller RD_WRK_WAIT and WR_CFG_WAIT pipeline delays
                        if (tmp > bankSection.GetWord(waitOffset))
                        {
                            // only set if the fields are greater than a previous UDB
                            bankSection.SetWord(waitOffset, tmp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each analog graph node naming a component definition that resolves to an FFB
        /// definition, creates an FFB box at that definition's type and the node's item index, once
        /// per type and index, with no DSI connections.
        /// </summary>
        internal void AddFFBoxFromAnalogGraph(CyCompDefMgr cdMgr)
        {
            foreach (CyHGraphNode<Analog.CyAspNodeData, Analog.CyAspEdgeData> node in m_analogGraph.Nodes)
            {
                if (node.Data.CompdefName != null)
                {
                    CyCompDef compDef = cdMgr.Locate(node.Data.CompdefName);
                    if (compDef is CyPkFFBCompDef)
                    {
                        CyPkFFBLocation.FFBType ffbType = ((CyPkFFBCompDef)compDef).FFBType;
                        if (WasFFBCreated(ffbType, node.Data.ItemIdx) == false)
                        {
                            CyPkFFBLocation loc = new CyPkFFBLocation(this.Location.ChipId, ffbType, node.Data.ItemIdx);
                            this.CreateFFB(loc, new CySortedDictionary<string, NorleNo.Common.Db.DeviceDb.Catalog.CyDSILocation>());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refuses SAR boxes on PSoC 3 devices, matching IsValidFFBCompForArch, and otherwise
        /// defers to the base creation.
        /// </summary>
        protected override void CreateFFB(CyPkFFBLocation boxLoc, CySortedDictionary<string, NorleNo.Common.Db.DeviceDb.Catalog.CyDSILocation> dsiCon)
        {
            // SAR not available until PSoC5
            if (boxLoc.BlkType == CyPkFFBLocation.FFBType.SAR && CyDcUtils.IsPSoC3(DeviceNode) == true)
            {
                return;
            }
            base.CreateFFB(boxLoc, dsiCon);
        }

        /// <summary>
        /// A null argument starts the check from the chip's own hod.
        /// </summary>
        private bool ValidateConstruction(CyHod hod_in)
        {
            if (hod_in == null)
                return this.ValidateConstruction(this.AsHod);

            // The first owned hod ends the loop: its recursive result is returned directly, so
            // carriers after it are not examined. Boxes before it are checked jack by jack.
            foreach (CyCarrier producer in hod_in.Owned)
            {
                if (producer.IsHod)
                {
                    return this.ValidateConstruction(producer.AsHod);
                }
                else if (producer.IsBox)
                {
                    // we need to verify that each input is used once and once only
                    foreach (CyJack input in producer.AsBox)
                    {
                        // Every box input must be attached to a wire; an unattached input fails
                        // the check.
                        CyWire interested = input.Wire;
                        if (interested == null)
                        {
                            return false;
                        }

                        // For an input that is not its wire's source, the wire must list the input
                        // and every jack on the wire must point back to that same wire.
                        if (interested.Source != input)
                        {
                            // the source is different, check that we're on this wire
                            int found = 0;
                            foreach (CyJack jack in interested)
                            {
                                if (jack == input)
                                    ++found;

                                if (jack.Wire != interested) // no inconsistencies
                                    return false;
                            }

                            if (found == 0) // should have been found on the wire
                                return false;
                        }
                        // else we're the source
                    }
                }
            }

            return true;
        }

        #region Analog results
        /// <summary>
        /// Entry point that walks the whole chip hierarchy, starting at this chip.
        /// </summary>
        internal void AnnotateAnalogEdges(Analog.CyVeraMgr mgr)
        {
            this.AnnotateAnalogEdges(mgr, this);
        }

        /// <summary>
        /// Recurses through owned hods and asks each box that implements the analog box interface
        /// to annotate its edges from the manager; other boxes are skipped.
        /// </summary>
        private void AnnotateAnalogEdges(Analog.CyVeraMgr mgr, CyHod hod)
        {
            foreach (CyCarrier c in hod.Owned)
            {

                // we're not a direct loop, since boxes just get skipped by this process.
                if (c.IsBox)
                {
                    Analog.ICyAnalogBox box = c as Analog.ICyAnalogBox;
                    if (box != null)
                    {
                        box.AnnotateEdges(mgr);
                    }
                }
                else if (c.IsHod)
                {
                    this.AnnotateAnalogEdges(mgr, c.AsHod);
                }
            }
        }
        #endregion



        /// <summary>
        /// Supplies the family's router architecture generator, built over this chip's database as
        /// a CyPkDB.
        /// </summary>
        protected internal override ICySjArchGenerator GetSjArchGen()
        {
            return new NorleNo.Device.FitterPSoC.P35.Router.CyP3SjArchGenerator(this.DB as CyPkDB);
        }

        /// <summary>
        /// Signature for a callback that creates a bus of the requested bus type.
        /// </summary>
        public delegate CyPkBus BusCreator(CyPkBus.BusType busType);

        /// <summary>
        /// Maps the chip's UDB count, rows times columns, to a bank count: 2 to 16 UDBs give 1
        /// bank, 20 to 32 give 2 and 48 or 64 give 4. A grid of 4 rows by 6 columns gives 24 UDBs
        /// and 2 banks; counts not listed, such as 6, keep the default of 1.
        /// </summary>
        public static int MaxUdbBanks(CyPkChipParams chipParams)
        {
            // P3 can have 4 columns, although CG and register map do not give us the maximum chip number of UDB columns.
            // manually calculate the maximum number of banks in use, although it is over-estimated in small device cases.
            int MaxBanks = 1;
            int UDBCount = chipParams.UDBRowsInChop * chipParams.UDBColumnsInChop;
            switch (UDBCount)
            {
                case 2:
                case 3:
                case 4:
                case 8:
                case 12:
                case 16:
                    {
                        MaxBanks = 1;
                        break;
                    }
                case 20:
                case 24:
                case 28:
                case 32:
                    {
                        MaxBanks = 2;
                        break;
                    }
                case 48:
                case 64:
                    {
                        MaxBanks = 4;
                        break;
                    }
                default:
                    break;
            }
            return MaxBanks;
        }
    }
}
