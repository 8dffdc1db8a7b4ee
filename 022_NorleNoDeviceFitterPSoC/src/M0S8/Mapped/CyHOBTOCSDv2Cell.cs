/*
 * Models a version-2 CSD fixed-function cell in a mapped design. It reports block-specific routing
 * capabilities, adds its ADC-channel and dedicated-IO buses to the signals the base class
 * flattens, and writes C header defines. PerformFixup records, for the dedicated-IO signal and
 * each later dedicated-IO bus entry, the components those signals drive. GenerateHeader then reads
 * that record to choose a DEDICATED_IO define for each connection group. The record is filled only
 * by PerformFixup, so the header output depends on PerformFixup running first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    /// <summary>
    /// MyCompDef casts CompDef to CyHOBTOCompDefCSDv2Cell, so this cell must be built on that
    /// definition. The two bus lists hold the per-index signals that GetBusSignalsToFlatten hands
    /// to the base class.
    /// </summary>
    [CySerializable(Version = 1), CyTypeMapper]
    [Guid("5BB43025-FA85-4C88-9306-21B112C12478")]
    class CyHOBTOCSDv2Cell : CyHobtoCSDCell
    {
        #region Data Members
        /// <summary>
        /// When true, each dedicated-IO define key gets its connection-group index as a suffix, so
        /// several groups can each add their own key.
        /// </summary>
        private readonly bool m_supportsMultipleDedicatedIO;
        /// <summary>
        /// Holds one entry per captured dedicated-IO signal, in capture order, and each entry lists
        /// the components that signal drives. An entry's position is the index used in the
        /// generated key.
        /// </summary>
        private CyVector<CyVector<CyComp>> m_dedicatedIOConnections;
        #endregion

        #region Properties
        public CyHOBTOCompDefCSDv2Cell MyCompDef { get { return (CyHOBTOCompDefCSDv2Cell)this.CompDef; } }

        public CyVector<CySignal> AdcChannelBusContents { get; private set; } // bus index is ADC channel number

        /// <summary>
        /// Per-index signals of the dedicated-IO bus; CaptureDedicatedIOTargets reads the entries
        /// from index 1 up.
        /// </summary>
        public CyVector<CySignal> DedicatedIOBusContents { get; private set; }
        #endregion

        /// <summary>
        /// Looks up the component definition by its raw name in the design's CompDefMgr, so that
        /// definition must already be registered there.
        /// </summary>
        public CyHOBTOCSDv2Cell(DralaLix design, CyName name, bool isComparator, bool multipleDedicatedIO)
            : this(design, name, design.CompDefMgr.Locate(CyHOBTOCompDefCSDv2Cell.RawName), isComparator, multipleDedicatedIO)
        {
         }

        protected CyHOBTOCSDv2Cell(DralaLix design, CyName name, CyCompDef compDef, bool isComparator, bool multipleDedicatedIO)
            : base(design, compDef, name, isComparator)
        {
            m_supportsMultipleDedicatedIO = multipleDedicatedIO;
            this.m_dedicatedIOConnections = new CyVector<CyVector<CyComp>>();
            this.AdcChannelBusContents = new CyVector<CySignal>();
            this.DedicatedIOBusContents = new CyVector<CySignal>();
        }

        /// <summary>
        /// Archive constructor; it assigns none of this class's fields itself.
        /// </summary>
        protected CyHOBTOCSDv2Cell(CyArchiver ar)
            : base(ar)
        {
        }


        /// <summary>
        /// Block-tagged capabilities come before the base ones and are added only when the cell
        /// sits at an FFB location. For example, BlkId 1 with the dedicated-IO port yields
        /// "CSD_DEDICATED1". Cells at other location types get only the base capabilities.
        /// </summary>
        public override IEnumerable<string> RoutingCapabilities(CyPortDef port)
        {
            var hloc = this.Location as CyPkFFBLocation;
            if (hloc != null)
            {
                if (port == MyCompDef.DedicatedIO)
                {
                    yield return "CSD_DEDICATED" + hloc.BlkId;
                }
                if (port == MyCompDef.ShieldPad)
                {
                    yield return "CSHIELD" + hloc.BlkId;
                }
                if (port == MyCompDef.VRefExt)
                {
                    yield return "CSD_VREF" + hloc.BlkId;
                }
            }
            foreach (var cap in base.RoutingCapabilities(port))
            {
                yield return cap;
            }
        }

        #region Signal manipulations
        /// <summary>
        /// Appends two (bus list, bus signal) pairs after the base pairs, pairing each bus list
        /// with the signal currently on the matching port.
        /// </summary>
        protected override IEnumerable<System.Tuple<IList<CySignal>, CySignal>> GetBusSignalsToFlatten()
        {
            foreach(var tuple in base.GetBusSignalsToFlatten())
            {
                yield return tuple;
            }
            yield return new System.Tuple<IList<CySignal>, CySignal>(AdcChannelBusContents, GetSignal(MyCompDef.AdcChannel));
            yield return new System.Tuple<IList<CySignal>, CySignal>(DedicatedIOBusContents, GetSignal(MyCompDef.DedicatedIO));
        }
        #endregion


        /// <summary>
        /// Targets are captured before the base fixup runs, so the record shows the connections as
        /// they stand at that point.
        /// </summary>
        public override void PerformFixup()
        {
            this.CaptureDedicatedIOTargets();
            base.PerformFixup();
        }

        /// <summary>
        /// Appends to the record without clearing it, so each call adds more entries. The port's
        /// own signal, if present, becomes the first entry. Bus entries are read from index 1, so
        /// bus entry 0 is never read here, and null entries add nothing.
        /// </summary>
        private void CaptureDedicatedIOTargets()
        {
            var backshiftAdcMuxSok = this.GetSignal(MyCompDef.DedicatedIO);
            if (backshiftAdcMuxSok != null)
            {
                // Keeps only the component of each target port, in target order.
                m_dedicatedIOConnections.Add(new CyVector<CyComp>(backshiftAdcMuxSok.Targets.Select<CyPort, CyComp>(port => port.Comp)));
            }
            for (int index = 1; index < this.DedicatedIOBusContents.Count; index++)
            {
                var signal = this.DedicatedIOBusContents[index];
                if (signal != null)
                {
                    m_dedicatedIOConnections.Add(new CyVector<CyComp>(signal.Targets.Select<CyPort, CyComp>(port => port.Comp)));
                }
            }
        }

        #region Code generation
        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            base.GenerateHeader(cgDict);

            // The register block name is "CSD" when the device has one m0s8csdv2 block, and "CSD"
            // plus the block id when it has more, e.g. "CSD1".
            string cfgBaseName = "CSD";
            var chip = (CyPkChip)this.Carrier.Chip;
            int blkId = ((CyPkFixedFunctionBlockBox)this.Carrier).Location.BlkId;
            if (chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8csdv2").HwCount > 1)
                cfgBaseName += blkId;

            var inst = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(cfgBaseName);

            string[] regNames =
            {
                "REFGEN", "CSDCMP", "SW_CMP_P_SEL", "SW_CMP_N_SEL", "SW_REFGEN_SEL",
                "SW_AMUXBUF_SEL", "SENSE_PERIOD", "SENSE_DUTY", "RESULT_VAL1", "RESULT_VAL2",
                "INTR_MASK", "SEQ_TIME", "SEQ_INIT_CNT", "SEQ_NORM_CNT", "SEQ_START",
                "HSCMP", "SW_BYP_SEL", "SW_RES", "SW_HS_P_SEL", "SW_HS_N_SEL",
                "SW_SHIELD_SEL", "SW_FW_MOD_SEL", "SW_FW_TANK_SEL", "SW_DSI_SEL", "ADC_CTL",
            };
            // Each register name is passed to GenerateRegisterDefine together with the block
            // instance found above.
            foreach (string regName in regNames)
            {
                GenerateRegisterDefine(regName, inst, cgDict);
            }

            GenerateDedicatedIODefines(cgDict);
        }

        /// <summary>
        /// Always adds the four pad-kind defines, with bit values 1, 2, 4 and 8. Then, for each
        /// recorded connection group, the first driven IO cell whose pad has one of the CSD
        /// functions gets a DEDICATED_IO define naming the matching pad kind.
        /// </summary>
        protected void GenerateDedicatedIODefines(Dictionary<string, string> cgDict)
        {
            string shortName = CyRTLUtils.ConvertRTLNameToHierName(this.Name);
            cgDict.Add(shortName + "__CMOD_PAD", "1u");
            cgDict.Add(shortName + "__CSH_TANK_PAD", "2u");
            cgDict.Add(shortName + "__CSHIELD_PAD", "4u");
            cgDict.Add(shortName + "__VREF_EXT_PAD", "8u");

            for (int ioIndex = 0; ioIndex < m_dedicatedIOConnections.Count; ioIndex++)
            {
                var targets = m_dedicatedIOConnections[ioIndex];
                if (targets == null)
                    continue;

                foreach (CyComp comp in targets)
                {
                    var ioCell = comp as CyPkIOCell;
                    if (ioCell == null)
                        continue;

                    // The IO cell's location supplies the port and pin ids used to find its
                    // package pad.
                    var ioLoc = (CyPkIOBoxLocation)ioCell.Location;
                    CyPad pad = ((DralaLix)this.DB.MappedDesign).Chip.DeviceNode.PinPackage.GetPad(ioLoc.PortId, (int)ioLoc.IoId);

                    string padDefine = null;
                    // The check order sets priority: a pad with both cmod and csh functions maps
                    // to CMOD_PAD.
                    if (pad.HasRequiredFunctions("CSD", "cmod"))
                        padDefine = "CMOD_PAD";
                    else if (pad.HasRequiredFunctions("CSD", "csh"))
                        padDefine = "CSH_TANK_PAD";
                    else if (pad.HasRequiredFunctions("CSD", "shield_pad"))
                        padDefine = "CSHIELD_PAD";
                    else if (pad.HasRequiredFunctions("CSD", "vref_ext"))
                        padDefine = "VREF_EXT_PAD";

                    if (padDefine != null)
                    {
                        // Without the suffix every group uses the same key, and Dictionary.Add
                        // throws on a key already present, so in that mode only one group may
                        // match. With the suffix, group 0 gives "<name>__DEDICATED_IO0".
                        string key = shortName + "__DEDICATED_IO";
                        if (m_supportsMultipleDedicatedIO)
                            key += ioIndex.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        cgDict.Add(key, shortName + "__" + padDefine);
                        // Stops at the first matching pad, so each group adds at most one define.
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
