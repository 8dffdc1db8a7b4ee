/*
 * Holds one mapped design for a chosen device and builds the objects the fitter works on. The
 * constructor records the database, the architecture parameter substitutions and the device node,
 * but it creates neither the chip nor the component definitions. `Init` must be called next: it
 * links the design into the database, builds the chip from the device node, and then creates every
 * component definition, passing each one this design. A reloaded design takes a different path.
 * `PostDeserializationFixup` finds the device again by its saved part number and rebuilds the
 * chip. The clock-bus helpers at the end share a registered clock block and a lazily created clock
 * finder to decide whether a port is synchronous to the global clock bus or to a given signal.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;

using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Device.FitterPSoC.P35.Mapped;

using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// Fields marked CyNonSerializable (the device node and the clock finder) are not persisted, so
    /// after loading they are rebuilt from the part number or created again on demand.
    /// </summary>
    [Guid("776536BF-585B-429e-B7E3-24369B1C1A0C")]
    [CyTypeMapper]
    [CySerializable(Version = 2)]
    internal class CyPkDesignMapped : DralaLixMapped
    {
        #region private variables
        // The CompDefs below are used for creating datapath and macrocells by the PhB transform
        CyPkCompDefMacroCell m_compDefMacroCell;
        /// <summary>
        /// Each definition below is created in Init with this design as its owner. The public
        /// accessors further down return null until Init has run on a freshly constructed design.
        /// </summary>
        CyPkCompDefIOCell m_compDefIOCell;
        CyPkCompDefDatapathCell m_compDefDPCell;
        CyPkCompDefStatusCell m_compDefStatusCell;
        CyPkCompDefStatusICell m_compDefStatusICell;
        CyPkCompDefControlCell m_compDefControlCell;
        CyPkCompDefCount7Cell m_compDefCount7Cell;
        CyPkCompDefStatusCount7Cell m_compDefStatusC7Cell;
        CyPkCompDefSyncCell m_compDefSyncCell;
        CyPkCompDefUdbClockEnableCell m_compDefUdbClockEnableCell;
        CyPkCompDefDrqCell m_compDefDrqCell;
        CyPkCompDefInterruptCell m_compDefInterruptCell;
        CyPkCompDefArmCell m_compDefArmCell;
        CyPkCompDefCCCell m_compDefCCCell;
        CyPkCompDefStatusPICell m_compDefStatusPICell;
        CyPkCompDefControlPOCell m_compDefControlPOCell;
        CyPkCompDefDsModCell m_compDefDsModCell;
        CyPkCompDefVidacCell m_compDefVidacCell;
        CyPkCompDefScblockCell m_compDefScblockCell;
        CyPkCompDefComparatorCell m_compDefComparatorCell;
        CyPkCompDefConnectorCell m_compDefConnectorCell;
        CyPkCompDefAmuxCell m_compDefAmuxCell;
        CyPkCompDefAbufCell m_compDefAbufCell;
        CyPkCompDefCsAbufCell m_compDefCsAbufCell;
        CyPkCompDefVrefCell m_compDefVrefCell;
        CyPkCompDefCanCell m_compDefCanCell;
        CyPkCompDefDecimatorCell m_compDefDecimatorCell;
        CyPkCompDefI2cCell m_compDefI2cCell;
        CyPkCompDefTimerCell m_compDefTimerCell;
        CyPkCompDefDfbCell m_compDefDfbCell;
        CyPkCompDefUsbCell m_compDefUsbCell;
        CyPkCompDefLcdCtrlCell m_compDefLcdCtrlCell;
        CyPkCompDefClockCtrlCell m_compDefClockCtrlCell;
        CyPkCompDefLogicalPort m_compDefLogicalPortCell;
        CyPkCompDefSIORef m_compDefSIORefCell;
        CyP3CompDefClockBlockCell m_compDefClockBlockCell;
        CyPkCompDefEmifCell m_compDefEmifCell;
        CyPkCompDefLpfCell m_compDefLpfCell;
        CyPkCompDefSarCell m_compDefSarCell;
        CyPkCompDefBoostCell m_compDefBoostCell;
        CyPkCompDefCacheCell m_compDefCacheCell;
        CyPkCompDefSpcCell m_compDefSpcCell;
        CyPkCompDefPmCell m_compDefPmCell;
        CyPkCompDefLvdCell m_compDefLvdCell;
        CyPkCompDefTFaultCell m_compDefTFaultCell;
        CyPkCompDefCapSenseCell m_compDefCapSenseCell;
        CyPkCompDefAnalogNoconnectCell m_compDefAnalogNoconnectCell;
        CyPkCompDefAnalogLocationCell m_compDefAnalogLocationCell;
        CyPkCompDefTerminalReserveCell m_compDefTerminalReserveCell;
        CyPkCompDefStayAwakeCell m_compDefStayAwakeCell;
        CyPkCompDefAnnotationUniversalCell m_compDefAnnotationUniversalCell;
        CyPkCompDefAnnotationNoconnectCell m_compDefAnnotationNoconnectCell;
        /// <summary>
        /// Init creates the M0S8, P4 and MxS40 definitions below for every device, not only for
        /// devices of that family. The CSD definition is the one exception: Init picks it per
        /// device.
        /// </summary>
        CyM0S8CompDefSscCell m_compDefSscCell;

        CyM0S8CompDefClockBlockCell m_m0s8CompDefClockBlockCell;
        CyM0S8CompDefClockGenBlockCell m_m0s8CompDefClockGenBlockCell;
        CyM0S8CompDefSrssCell m_m0s8CompDefSrssCell;
        CyM0S8CompDefCpussCell m_m0s8CompDefCpussCell;
        CyM0S8CompDefIossCell m_m0s8CompDefIossCell;
        CyM0S8CompDefTssCell m_m0s8CompDefTssCell;
 
        CyP4CompDefAbufCell m_compDefP4AbufCell;
        CyP4CompDefSarCell m_compDefP4SarCell;
        CyP4CompDefHalfUabCell m_compDefP4UabCell;
        CyP4CompDefDecimatorCell m_compDefP4DecimatorCell;
        CyP4CompDefPRefCell m_compDefP4PrbCell;
        CyP4CompDefSarMuxCell m_compDefP4SarMuxCell;
        CyP4CompDefCsIdac7Cell m_compDefP4CsIdac7Cell;
        CyP4CompDefCsIdac8Cell m_compDefP4CsIdac8Cell;
        /// <summary>
        /// The declared type is the common base, but Init stores one of three subclasses here,
        /// chosen from the device node's family and its IP blocks.
        /// </summary>
        CyHOBTOCompDefCSDCell m_compDefP4CSDCell;
        CyP4CompDefCsIdacV2Cell m_compDefP4CsIdacV2Cell;
        CyP4CompDefTempCell m_compDefP4TempCell;
        CyP4CompDefLPCompCell m_compDefP4LPCompCell;
        CyP4CompDefLPCompBlockCell m_compDefP4LPCompBlockCell;
        CyP4CompDefPassBlockCell m_compDefP4PassBlockCell;
        CyP4CompDefResistorStringCell m_compDefP4ResistorStringCell;
        CyP4CompDefLnfeCell m_compDefP4LnfeCell;
        CyP4CompDefTcpwmCell m_compDefP4TcpwmCell;
        CyP4CompDefScbCell m_compDefP4ScbCell;
        CyP4CompDefLcdCell m_compDefP4LcdCell;
        CyP4CompDefBleCell m_compDefP4BleCell;
        CyP4CompDefWcoCell m_compDefP4WcoCell;
        CyP4CompDefExcoCell m_compDefP4ExcoCell;
        CyP4CompDefSmartIoCell _compDefP4SmartIoCell;
        CyP4CompDefCryptoCell m_compDefP4CryptoCell;

        CyMxS40CompDefClockBlockCell m_mxs40CompDefClockBlockCell;
        CyMxS40CompDefClockGenBlockCell m_mxs40CompDefClockGenBlockCell;
        CyMxS40CompDefSrssCell m_mxs40CompDefSrssCell;
        CyMxS40CompDefCpussCell m_mxs40CompDefCpussCell;
        CyMxS40CompDefIossCell m_mxs40CompDefIossCell;

        /// <summary>
        /// Substitution table handed in by the creator of the design. It is stored as given, and
        /// this class does not copy it.
        /// </summary>
        CyDictionary<string, object> m_archParamSubs;
        /// <summary>
        /// Not persisted. After loading, PostDeserializationFixup looks it up again from
        /// m_partNumber, and until then it is null.
        /// </summary>
        [CyNonSerializable]
        ICyDcDevice m_devNode;
        /// <summary>
        /// Copied from the device node at construction, so it survives serialization and is the key
        /// used to find the device in the catalog after loading.
        /// </summary>
        private string m_partNumber;
        #endregion

        #region Created by VerilogParser during mapping process
        #region Stuff I don't know what to do with
        /// <summary>
        /// Blocks handed in through AddOrphanedBlock. This class only ever appends to the list.
        /// </summary>
        private CyVector<CyBlock> m_orphanedBlocks;
        #endregion

        #endregion

        #region Constructor and De-serialization constructors

        /// <summary>
        /// The device node must be non-null here, because its PartNumber is read at once. Callers
        /// still need to call Init before using the chip or any component definition.
        /// </summary>
        public CyPkDesignMapped(CyPkDB db, int startingSigId, CyDictionary<string, object> archParamSubs, ICyDcDevice devNode)
               : base(db, startingSigId)
        {
            m_archParamSubs = archParamSubs;
            m_devNode = devNode;
            m_orphanedBlocks = new CyVector<CyBlock>();

            m_partNumber = devNode.PartNumber;
        }

        /// <summary>
        /// Used by the archiver. The device node and chip stay unset until PostDeserializationFixup
        /// runs.
        /// </summary>
        protected CyPkDesignMapped(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        /// <summary>
        /// Returns null when no device node is set; otherwise the factory builds the chip from the
        /// device node and this design. When the MP_DUMP_CHIP custom argument is present, a textual
        /// dump is written as well.
        /// </summary>
        private CyPkChip CreateChip()
        {
            // A non-null value turns the dump on, and the same value names the print detail level.
            string dumpStyle = DB.Options.GetCustomArgValue(CyP3FitOptions.MP_DUMP_CHIP);

            CyPkChip chip = m_devNode != null ? CyPkFactory.CreateChip(m_devNode, this) : null;


            if (dumpStyle != null && Chip != null)
            {
                // DETAIL is the fallback: Enum.Parse ignores case, so "detail" matches, while an
                // unknown name throws ArgumentException, which is swallowed and leaves DETAIL in
                // place.
                CyPrintStyleLevel level = CyPrintStyleLevel.DETAIL;
                try
                {
                    level = (CyPrintStyleLevel)Enum.Parse(typeof(CyPrintStyleLevel), dumpStyle, true);
                }
                catch (ArgumentException) { }
                // StreamWriter opened on a path replaces any existing file, so each dump
                // overwrites the previous one.
                using (System.IO.TextWriter fp = new System.IO.StreamWriter("C:\\chip.dump"))
                {
                    Chip.Print(fp, new CyPrintStyle(CyPrintStyleOption.INDENT_IN_LIST_ITEM, level));
                }
            }

            return chip;
        }
        #region CyXmlPersistence

        /// <summary>
        /// Hook for per-instance fixup during loading. It does no work; the SuppressUnused calls
        /// only mark the parameters as used.
        /// </summary>
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            CyDebug.SuppressUnused(inst);
            CyDebug.SuppressUnused(oldCD);
        }

        /// <summary>
        /// The order matters: the device must be found before the chip can be built, the chip must
        /// exist before the P35 step, and the base fixup runs last. If the part number is no longer
        /// in the catalog, an error is returned and the base fixup is skipped.
        /// </summary>
        public override CyErr PostDeserializationFixup()
        {
            CyDcPlugin plugin = CyDcPlugin.GetAppPlugin();
            ICyDcDevice deviceNode = plugin.DeviceCatalog.GetDevice(m_partNumber);
            m_devNode = deviceNode;

            if (m_devNode == null)
                return new CyErr("Unable to load mapped design. Selected device does not exist: " + m_partNumber);
            
            // CreateChip returns null without a device node, which is why the null check above has
            // to come first.
            Chip = CreateChip();
            // Same step that Init performs once the shared definitions exist, repeated here
            // because the chip has just been rebuilt.
            ApplyP35ChipWorkaround();

            return base.PostDeserializationFixup();
        }

        /// <summary>
        /// Does something only for CyP3Chip chips, asking them to initialize from the component
        /// definitions; every other chip type is left alone.
        /// </summary>
        void ApplyP35ChipWorkaround()
        {
            var chip = Chip as CyP3Chip;
            if (chip != null)
                chip.InitializeFromCompDefs();
        }

        #endregion

        #region CyBase.DralaLixMapped implementation

        /// <summary>
        /// Hides the base property with the more specific chip type. The getter casts, and the
        /// setter stays protected so only this class and its subclasses replace the chip.
        /// </summary>
        public new CyPkChip Chip
        {
            get { return (CyPkChip)base.Chip; }
            protected set { base.Chip = value; }
        }
        /// <summary>
        /// Casts the base database to CyPkDB; the constructor only accepts a CyPkDB, so the cast
        /// matches what was passed in.
        /// </summary>
        public new CyPkDB DB
        {
            get { return (CyPkDB)base.DB; }
        }

        /// <summary>The design's pins (its logical ports), whose SIO references the analog device editor lists.</summary>
        internal System.Collections.Generic.IEnumerable<CyPkLogicalPort> Pins
        {
            // Filters CompMgr to its logical-port entries. The query is lazy, so every enumeration
            // reflects the component manager's current contents.
            get { return System.Linq.Enumerable.OfType<CyPkLogicalPort>(CompMgr); }
        }

        #region Methods

        /// <summary>
        /// Appends without checking, so adding the same block twice stores it twice.
        /// </summary>
        public void AddOrphanedBlock(CyBlock blk)
        {
            m_orphanedBlocks.Add(blk);
        }
        
        /// <summary>
        /// Returns whether a chip was built. Even when the factory returns no chip, all component
        /// definitions are still created.
        /// </summary>
        public bool Init()
        {
            DB.MappedDesign = this; // DO NOT REMOVE - needed for linking up on deserialize
            Chip = CreateChip();

            // move this here so that chip is created first 
            m_compDefMacroCell = new CyPkCompDefMacroCell(this);
            m_compDefIOCell = new CyPkCompDefIOCell(this);
            m_compDefDPCell = new CyPkCompDefDatapathCell(this);
            m_compDefStatusCell = new CyPkCompDefStatusCell(this);
            m_compDefStatusICell = new CyPkCompDefStatusICell(this);
            m_compDefControlCell = new CyPkCompDefControlCell(this);
            m_compDefCount7Cell = new CyPkCompDefCount7Cell(this);
            m_compDefStatusC7Cell = new CyPkCompDefStatusCount7Cell(this);
            m_compDefSyncCell = new CyPkCompDefSyncCell(this);
            m_compDefUdbClockEnableCell = new CyPkCompDefUdbClockEnableCell(this);
            m_compDefDrqCell = new CyPkCompDefDrqCell(this);
            m_compDefArmCell = new CyPkCompDefArmCell(this);
            m_compDefInterruptCell = new CyPkCompDefInterruptCell(this);
            m_compDefCCCell = new CyPkCompDefCCCell(this);
            m_compDefStatusPICell = new CyPkCompDefStatusPICell(this);
            m_compDefControlPOCell = new CyPkCompDefControlPOCell(this);
            m_compDefDsModCell = new CyPkCompDefDsModCell(this);
            m_compDefVidacCell = new CyPkCompDefVidacCell(this);
            m_compDefScblockCell = new CyPkCompDefScblockCell(this);
            m_compDefComparatorCell = new CyPkCompDefComparatorCell(this);
            m_compDefConnectorCell = new CyPkCompDefConnectorCell(this);
            m_compDefAmuxCell = new CyPkCompDefAmuxCell(this);
            m_compDefAbufCell = new CyPkCompDefAbufCell(this);
            m_compDefCsAbufCell = new CyPkCompDefCsAbufCell(this);
            m_compDefVrefCell = new CyPkCompDefVrefCell(this);
            m_compDefCanCell = new CyPkCompDefCanCell(this);
            m_compDefDecimatorCell = new CyPkCompDefDecimatorCell(this);
            m_compDefI2cCell = new CyPkCompDefI2cCell(this);
            m_compDefTimerCell = new CyPkCompDefTimerCell(this);
            m_compDefDfbCell = new CyPkCompDefDfbCell(this);
            m_compDefUsbCell = new CyPkCompDefUsbCell(this);
            m_compDefLcdCtrlCell = new CyPkCompDefLcdCtrlCell(this);
            m_compDefClockCtrlCell = new CyPkCompDefClockCtrlCell(this);
            m_compDefLogicalPortCell = new CyPkCompDefLogicalPort(this);
            m_compDefSIORefCell = new CyPkCompDefSIORef(this);
            m_compDefClockBlockCell = new CyP3CompDefClockBlockCell(this);
            m_compDefEmifCell = new CyPkCompDefEmifCell(this);
            m_compDefLpfCell = new CyPkCompDefLpfCell(this);
            m_compDefSarCell = new CyPkCompDefSarCell(this);
            m_compDefBoostCell = new CyPkCompDefBoostCell(this);
            m_compDefCacheCell = new CyPkCompDefCacheCell(this);
            m_compDefSpcCell = new CyPkCompDefSpcCell(this);
            m_compDefPmCell = new CyPkCompDefPmCell(this);
            m_compDefLvdCell = new CyPkCompDefLvdCell(this);
            m_compDefTFaultCell = new CyPkCompDefTFaultCell(this);
            m_compDefCapSenseCell = new CyPkCompDefCapSenseCell(this);

            m_compDefAnalogNoconnectCell = new CyPkCompDefAnalogNoconnectCell(this);
            m_compDefAnalogLocationCell = new CyPkCompDefAnalogLocationCell(this);
            m_compDefTerminalReserveCell = new CyPkCompDefTerminalReserveCell(this);
            m_compDefStayAwakeCell = new CyPkCompDefStayAwakeCell(this);
            m_compDefAnnotationUniversalCell = new CyPkCompDefAnnotationUniversalCell(this);
            m_compDefAnnotationNoconnectCell = new CyPkCompDefAnnotationNoconnectCell(this);
            // Placed after the shared definitions and before the M0S8 ones, so a CyP3Chip
            // initializes from the definitions created so far.
            ApplyP35ChipWorkaround();
            
            m_compDefSscCell = new CyM0S8CompDefSscCell(this);

            m_m0s8CompDefClockBlockCell = new CyM0S8CompDefClockBlockCell(this);
            // Only this clock-gen definition is given an explicit name string at construction.
            m_m0s8CompDefClockGenBlockCell = new CyM0S8CompDefClockGenBlockCell(this, "m0s8clockgenblockcell");
            m_m0s8CompDefSrssCell = new CyM0S8CompDefSrssCell(this);
            m_m0s8CompDefCpussCell = new CyM0S8CompDefCpussCell(this);
            m_m0s8CompDefIossCell = new CyM0S8CompDefIossCell(this);
            m_m0s8CompDefTssCell = new CyM0S8CompDefTssCell(this);

            m_compDefP4AbufCell = new CyP4CompDefAbufCell(this);
            m_compDefP4SarCell = new CyP4CompDefSarCell(this);
            m_compDefP4UabCell = new CyP4CompDefHalfUabCell(this);
            m_compDefP4DecimatorCell = new CyP4CompDefDecimatorCell(this);
            m_compDefP4PrbCell = new CyP4CompDefPRefCell(this);
            m_compDefP4SarMuxCell = new CyP4CompDefSarMuxCell(this);
           
            // The CSD choice is made here: an MxS40 device gets the MxS40 CSD, another device with
            // at least one m0s8csdv2 block (HwCount 2, say) gets v2, and the rest get v1.
            if (CyDcUtils.IsMxS40(m_devNode))
                m_compDefP4CSDCell = new CyCompDefMxS40CsdV1_0(this);
            else if (m_devNode.IpBlocks.GetIPBlockInfo("m0s8csdv2").HwCount > 0)
                m_compDefP4CSDCell = new CyHOBTOCompDefCSDv2Cell(this);
            else
                m_compDefP4CSDCell = new CyP4CompDefCSDv1Cell(this);

            m_compDefP4CsIdac8Cell = new CyP4CompDefCsIdac8Cell(this);
            m_compDefP4CsIdac7Cell = new CyP4CompDefCsIdac7Cell(this);
            m_compDefP4CsIdacV2Cell = new CyP4CompDefCsIdacV2Cell(this);
            m_compDefP4TempCell = new CyP4CompDefTempCell(this);
            m_compDefP4LPCompCell = new CyP4CompDefLPCompCell(this);
            m_compDefP4LPCompBlockCell = new CyP4CompDefLPCompBlockCell(this);
            m_compDefP4PassBlockCell = new CyP4CompDefPassBlockCell(this);
            m_compDefP4ResistorStringCell = new CyP4CompDefResistorStringCell(this);
            m_compDefP4LnfeCell = new CyP4CompDefLnfeCell(this);
            m_compDefP4TcpwmCell = new CyP4CompDefTcpwmCell(this);
            m_compDefP4ScbCell = new CyP4CompDefScbCell(this);
            m_compDefP4LcdCell = new CyP4CompDefLcdCell(this);
            m_compDefP4BleCell = new CyP4CompDefBleCell(this);

            // Uses the mxusbpd block info only when the device has no m0s8usbpd hardware (HwCount
            // 0); otherwise it uses m0s8usbpd.
            var usbPd = m_devNode.IpBlocks.GetIPBlockInfo("m0s8usbpd").HwCount == 0
                        ? m_devNode.IpBlocks.GetIPBlockInfo("mxusbpd")
                        : m_devNode.IpBlocks.GetIPBlockInfo("m0s8usbpd");
            int ccg6_en;
            // The flag is true only if the CCG6_EN parameter of instance 0 parses as an integer
            // equal to 1: "1" gives true, while "0", "2" or a non-numeric value gives false.
            bool ccg6Val = int.TryParse(usbPd.GetParameterValue(0, "CCG6_EN"), out ccg6_en) && ccg6_en == 1;
            // The created object is not kept in a field; whatever links it to the design comes
            // from its constructor receiving this.
            new CyP4CompDefUsbPdCell(this, usbPd.Version, ccg6Val);
            CompDefP4UsbCell = new CyP4CompDefUsbCell(this);
            m_compDefP4WcoCell = new CyP4CompDefWcoCell(this);
            m_compDefP4ExcoCell = new CyP4CompDefExcoCell(this);
            _compDefP4SmartIoCell = new CyP4CompDefSmartIoCell(this);
            m_compDefP4CryptoCell = new CyP4CompDefCryptoCell(this);

            m_mxs40CompDefClockBlockCell    = new CyMxS40CompDefClockBlockCell(this);    
            m_mxs40CompDefClockGenBlockCell = new CyMxS40CompDefClockGenBlockCell(this); 
            m_mxs40CompDefSrssCell          = new CyMxS40CompDefSrssCell(this);          
            m_mxs40CompDefCpussCell         = new CyMxS40CompDefCpussCell(this);
            m_mxs40CompDefIossCell          = new CyMxS40CompDefIossCell(this);

            // Like the USB PD definition above, these MxS40 definitions are built without being
            // stored in fields here.
            new CyMxS40CompDefPassBlockCell(this);
            new CyMxS40CompDefLPCompBlockCell(this);
            new CyCompDefMxS40SarmuxV1_0(this);
            new CyCompDefMxS40OpampV1_0(this);
            new CyCompDefMxS40ScbV1_0(this);
            new CyCompDefMxS40I2sV1_0(this);

            // Runs after every MxS40 definition above has been created.
            CyCompDefHelper_MxS40.InitCompdefs(this);

            // Success means only that a chip exists; the component definitions are created either
            // way.
            return Chip != null;
        }

        #endregion
        #endregion

        #region Public member to interface with compdefs
        public CyPkCompDefMacroCell CompDefMacroCell { get { return m_compDefMacroCell; } }
        public CyPkCompDefIOCell CompDefIOCell { get { return m_compDefIOCell; } }
        public CyPkCompDefDatapathCell CompDefDPCell { get { return m_compDefDPCell; } }
        public CyPkCompDefStatusCell CompDefStatusCell { get { return m_compDefStatusCell; } }
        public CyPkCompDefStatusICell CompDefStatusICell { get { return m_compDefStatusICell; } }
        public CyPkCompDefControlCell CompDefControlCell { get { return m_compDefControlCell; } }
        public CyPkCompDefCount7Cell CompDefCount7Cell { get { return m_compDefCount7Cell; } }
        public CyPkCompDefDrqCell CompDefDrqCell { get { return m_compDefDrqCell; } }
        public CyPkCompDefInterruptCell CompDefInterruptCell { get { return m_compDefInterruptCell; } }
        public CyPkCompDefCCCell CompDefCCCell { get { return m_compDefCCCell; } }
        public CyPkCompDefControlPOCell CompDefControlPOCell { get { return m_compDefControlPOCell; } }
        public CyPkCompDefStatusCount7Cell CompDefStatusC7Cell { get { return m_compDefStatusC7Cell; } }
        public CyPkCompDefSyncCell CompDefSyncCell { get { return m_compDefSyncCell; } }
        public CyPkCompDefUdbClockEnableCell CompDefUdbClockEnableCell { get { return m_compDefUdbClockEnableCell; } }
        public CyPkCompDefDsModCell CompDefDsModCell { get { return m_compDefDsModCell; } }
        public CyPkCompDefVidacCell CompDefVidacCell { get { return m_compDefVidacCell; } }
        public CyPkCompDefScblockCell CompDefScblockCell { get { return m_compDefScblockCell; } }
        public CyPkCompDefComparatorCell CompDefComparatorCell { get { return m_compDefComparatorCell; } }
        public CyPkCompDefConnectorCell CompDefConnectorCell { get { return m_compDefConnectorCell; } }
        public CyPkCompDefAmuxCell CompDefAmuxCell { get { return m_compDefAmuxCell; } }
        public CyPkCompDefAbufCell CompDefAbufCell { get { return m_compDefAbufCell; } }
        public CyPkCompDefCsAbufCell CompDefCsAbufCell { get { return m_compDefCsAbufCell; } }
        public CyPkCompDefVrefCell CompDefVrefCell { get { return m_compDefVrefCell; } }
        public CyPkCompDefCanCell CompDefCanCell { get { return m_compDefCanCell; } }
        public CyPkCompDefDecimatorCell CompDefDecimatorCell { get { return m_compDefDecimatorCell; } }
        public CyPkCompDefI2cCell CompDefI2cCell { get { return m_compDefI2cCell; } }
        public CyPkCompDefTimerCell CompDefTimerCell { get { return m_compDefTimerCell; } }
        public CyPkCompDefUsbCell CompDefUsbCell { get { return m_compDefUsbCell; } }
        public CyPkCompDefLcdCtrlCell CompDefLcdCtrlCell { get { return m_compDefLcdCtrlCell; } }
        public CyPkCompDefLogicalPort CompDefLogicalPortCell { get { return m_compDefLogicalPortCell; } }
        public CyP3CompDefClockBlockCell CompDefClockBlockCell { get { return m_compDefClockBlockCell; } }
        public CyPkCompDefSarCell CompDefSarCell { get { return m_compDefSarCell; } }

        public CyPkCompDefAnalogNoconnectCell CompDefAnalogNoconnectCell { get { return m_compDefAnalogNoconnectCell; } }
        public CyPkCompDefAnalogLocationCell CompDefAnalogLocationCell { get { return m_compDefAnalogLocationCell; } }
        public CyPkCompDefTerminalReserveCell CompDefTerminalReserveCell { get { return m_compDefTerminalReserveCell; } }

        public CyM0S8CompDefClockBlockCell M0S8CompDefClockBlockCell { get { return m_m0s8CompDefClockBlockCell; } }
        public CyM0S8CompDefSrssCell M0S8CompDefSrssCell { get { return m_m0s8CompDefSrssCell; } }
        public CyM0S8CompDefTssCell M0S8CompDefTssCell { get { return m_m0s8CompDefTssCell; } }

        public CyP4CompDefAbufCell CompDefP4AbufCell { get { return m_compDefP4AbufCell; } }
        public CyP4CompDefSarCell CompDefP4SarCell { get { return m_compDefP4SarCell; } }
        public CyP4CompDefHalfUabCell CompDefP4UabCell { get { return m_compDefP4UabCell; } }
        public CyP4CompDefPRefCell CompDefP4PrbCell { get { return m_compDefP4PrbCell; } }
        public CyP4CompDefPassBlockCell CompDefPassBlockCell { get { return m_compDefP4PassBlockCell; } }
        public CyP4CompDefSarMuxCell CompDefP4SarMuxCell { get { return m_compDefP4SarMuxCell; } }
        public CyHOBTOCompDefCSDCell CompDefP4CSDCell { get { return m_compDefP4CSDCell; } }
        public CyP4CompDefSmartIoCell CompDefP4SmartIoCell { get { return _compDefP4SmartIoCell; } }
        public CyP4CompDefLPCompCell CompDefP4LPCompCell { get { return m_compDefP4LPCompCell; } }
        public CyP4CompDefResistorStringCell CompDefP4ResistorStringCell { get { return m_compDefP4ResistorStringCell; } }
        public CyP4CompDefTcpwmCell CompDefP4TcpwmCell { get { return m_compDefP4TcpwmCell; } }
        public CyP4CompDefScbCell CompDefP4ScbCell { get { return m_compDefP4ScbCell; } }
        public CyP4CompDefLcdCell CompDefP4LcdCell { get { return m_compDefP4LcdCell; } }
        /// <summary>
        /// Auto-property rather than a backing field; its private setter is assigned only in Init.
        /// </summary>
        public CyP4CompDefUsbCell CompDefP4UsbCell { get; private set; }

        public CyMxS40CompDefClockBlockCell MxS40CompDefClockBlockCell { get { return m_mxs40CompDefClockBlockCell; } }
        #endregion Public member to interface with compdefs

        #region Misc methods that used to be global
        #region Clock Bus methods
        /*
         * PortSyncToBus: Figure if a port is allowed to be synchonous to
         * the clock bus.
         *
         * Several details:
         * The port signal has to be synced directly with a source clock
         * or it has to share a common sync clock with a clock block output
         * Constants are treated special and allowed to key off the bus.
        */
        public void RegisterClockBlock(CyPkClockBlockCell clkCell)
        {
            // The first registered clock block wins. Later calls leave it in place, so ClkBus and
            // ClkCell keep pointing at that first cell.
            if (m_clkCell == null)
                m_clkCell = clkCell;
        }
        /// <summary>
        /// Null until a clock block is registered; otherwise it is the global bus signal of the
        /// registered cell.
        /// </summary>
        public CySignal ClkBus
        {
            get
            {
                if (m_clkCell != null)
                    return m_clkCell.GetClkBusGlb();
                return null;
            }
        }

        CyPkClockBlockCell m_clkCell;
        public CyPkClockBlockCell ClkCell
        {
            get { return m_clkCell; }
        }
        /// <summary>
        /// Not persisted, and built lazily by both port checks below, so a loaded design creates a
        /// fresh finder on first use.
        /// </summary>
        [CyNonSerializable] CyP3ClockFinder m_clkFinder;
        /// <summary>
        /// Constant ports always pass and report ClkBus, which may be null. Any other port passes
        /// only if its common clock is a global, non-analog clock that is either the bus itself or
        /// a clock the clock cell calls synchronous, judged from the clock's source.
        /// </summary>
        public bool IsPortSyncToBus(CyPort port, out CySignal syncClock)
        {
            if (m_clkFinder == null)
                m_clkFinder = new CyP3ClockFinder(this);
            
            if (port.Signal.IsConstant)
            {
                syncClock = ClkBus;
                return true;
            }

            syncClock = m_clkFinder.CommonClock(port);

            if ((syncClock != null) &&
                (syncClock != null) &&
                syncClock.IsGlobalClock &&
                !syncClock.IsAnalogClock &&
                ((syncClock == ClkBus) || ClkCell.IsClockSynchronous(syncClock.Source)))
            {
                // A port whose own signal is the synchronous clock reports the bus instead. For
                // example, a port carrying global clock X, where X is synchronous to the bus,
                // returns ClkBus rather than X.
                if( port.Signal == syncClock && syncClock != ClkBus)
                    syncClock = ClkBus;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Constant ports always pass and report syncTo. Otherwise the finder decides whether
        /// syncTo clocks the port; syncClock is set to syncTo when it does and stays null when it
        /// does not.
        /// </summary>
        public bool IsPortSyncToSignal(CyPort port, CySignal syncTo, out CySignal syncClock)
        {
            if (m_clkFinder == null)
                m_clkFinder = new CyP3ClockFinder(this);
            syncClock = null;

            if (port.Signal.IsConstant)
            {
                syncClock = syncTo;
                return true;
            }

            var isClocked = m_clkFinder.IsClockedBy(port, syncTo);
            if (isClocked)
                syncClock = syncTo;

            return isClocked;
        }
        #endregion Clock Bus methods
        #endregion Misc methods that use to be global
    }
}
