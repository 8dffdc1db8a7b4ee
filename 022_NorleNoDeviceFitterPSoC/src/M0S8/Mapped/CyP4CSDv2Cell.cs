/*
 * Models two mapped fixed-function cells for a PSoC 4 fitter: a version-2 CSD cell, and an analog
 * pump cell with its component definition. The CSD cell names routing capabilities for its
 * dedicated IO, shield pad and external reference ports. It adds its ADC channel bus to the buses
 * the base flattens, and records which components its dedicated IO signal drives. Header
 * generation then emits register defines and a dedicated-pad define from that record, so
 * CaptureDedicatedIOTargets has to run before GenerateHeader. The pump definition declares one
 * clock input port, which the pump cell exposes as a signal property.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [Guid("5BB43025-FA85-4C88-9306-21B112C12478")]
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    class CyP4CSDv2Cell : CyP4CSDCell
    {
        /// <summary>
        /// Used when restoring from an archive; it only forwards to the base.
        /// </summary>
        protected CyP4CSDv2Cell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Casts the base definition, so it throws InvalidCastException if the cell was built from
        /// any other definition type.
        /// </summary>
        public CyP4CompDefCSDv2Cell MyCompDef
        {
            get
            {
                CyComponentDef def = CompDef;
                return (CyP4CompDefCSDv2Cell)def;
            }
        }

        /// <summary>
        /// Signals held on the ADC channel bus; GetBusSignalsToFlatten pairs them with the signal
        /// on the AdcChannel port.
        /// </summary>
        public CyVector<CySignal> AdcChannelBusContents { get; private set; }

        /// <summary>
        /// Locates the definition registered as "p4csdcell". MyCompDef casts that definition, so it
        /// must be a CyP4CompDefCSDv2Cell.
        /// </summary>
        public CyP4CSDv2Cell(DralaLix design, CyName name, bool isComparator)
            : base(design, design.CompDefMgr.Locate("p4csdcell"), name, isComparator)
        {
            m_dedicatedIOConnections = new CyVector<CyComp>();
            AdcChannelBusContents = new CyVector<CySignal>();
        }

        /// <summary>
        /// The dedicated IO capability only exists once the cell is placed at an FFB location, and
        /// its name carries the block id, e.g. block 1 gives "CSD_DEDICATED1". Base capabilities
        /// are yielded after this cell's own.
        /// </summary>
        public override IEnumerable<string> RoutingCapabilities(
            CyPortDef port)
        {
            CyPkFFBLocation loc = Location as CyPkFFBLocation;
            if (loc != null)
            {
                if (port == MyCompDef.DedicatedIO)
                    yield return "CSD_DEDICATED" + loc.BlkId;

            }

            if (port == MyCompDef.ShieldPad)
                yield return "CSHIELD";

            if (port == MyCompDef.VRefExt)
                yield return "CSD_VREF";

            foreach (string cap in base.RoutingCapabilities(port))
                yield return cap;
        }

        protected override IEnumerable<Tuple<IList<CySignal>, CySignal>> GetBusSignalsToFlatten()
        {
            foreach (Tuple<IList<CySignal>, CySignal> tuple in base.GetBusSignalsToFlatten())
                yield return tuple;

            // The ADC channel pair comes after all base pairs.
            yield return new Tuple<IList<CySignal>, CySignal>(AdcChannelBusContents, GetSignal(MyCompDef.AdcChannel));
        }

        /// <summary>
        /// Components reached from the dedicated IO signal. CaptureDedicatedIOTargets fills this
        /// list and GenerateHeader reads it.
        /// </summary>
        CyVector<CyComp> m_dedicatedIOConnections;
        public void CaptureDedicatedIOTargets()
        {
            // A null signal means the port is unconnected and nothing is added. Each call appends
            // and never clears the list.
            CySignal sig = GetSignal(MyCompDef.DedicatedIO);
            if (sig != null)
                m_dedicatedIOConnections.AddRange(sig.Targets.Select(port => port.Comp));
        }

        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            // Base header building finished first
            base.GenerateHeader(cgDict);

            // Generate CSD register defines
            string blockPrefix = "CSD";
            // Both casts assume the cell sits in a fixed-function block box on a CyPkChip.
            CyPkChip chip = (CyPkChip)Carrier.Chip;
            int instNum = ((CyPkFixedFunctionBlockBox)(Carrier)).Location.BlkId;
            // The instance number is added only when the device has more than one csdv2 block. For
            // example, two blocks and BlkId 1 give "CSD1", while a single block gives "CSD".
            if (chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8csdv2").HwCount > 1)
            {
                blockPrefix = blockPrefix + instNum;
            }
           
            CyBlockInst inst = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(blockPrefix);

            GenerateRegisterDefine("REFGEN", inst, cgDict);
            GenerateRegisterDefine("CSDCMP", inst, cgDict);
            GenerateRegisterDefine("SW_CMP_P_SEL", inst, cgDict);
            GenerateRegisterDefine("SW_CMP_N_SEL", inst, cgDict);
            GenerateRegisterDefine("SW_REFGEN_SEL", inst, cgDict);
            GenerateRegisterDefine("SW_AMUXBUF_SEL", inst, cgDict);
            GenerateRegisterDefine("SENSE_PERIOD", inst, cgDict);
            GenerateRegisterDefine("SENSE_DUTY", inst, cgDict);
            GenerateRegisterDefine("RESULT_VAL1", inst, cgDict);
            GenerateRegisterDefine("RESULT_VAL2", inst, cgDict);
            GenerateRegisterDefine("INTR_MASK", inst, cgDict);
            GenerateRegisterDefine("SEQ_TIME", inst, cgDict);
            GenerateRegisterDefine("SEQ_INIT_CNT", inst, cgDict);
            GenerateRegisterDefine("SEQ_NORM_CNT", inst, cgDict);
            GenerateRegisterDefine("SEQ_START", inst, cgDict);
            GenerateRegisterDefine("HSCMP", inst, cgDict);
            GenerateRegisterDefine("SW_BYP_SEL", inst, cgDict);
            GenerateRegisterDefine("SW_RES", inst, cgDict);
            GenerateRegisterDefine("SW_HS_P_SEL", inst, cgDict);
            GenerateRegisterDefine("SW_HS_N_SEL", inst, cgDict);
            GenerateRegisterDefine("SW_SHIELD_SEL", inst, cgDict);
            GenerateRegisterDefine("SW_FW_MOD_SEL", inst, cgDict);
            GenerateRegisterDefine("SW_FW_TANK_SEL", inst, cgDict);
            GenerateRegisterDefine("SW_DSI_SEL", inst, cgDict);
            GenerateRegisterDefine("ADC_CTL", inst, cgDict);

            // Pad defines are written only when more than one dedicated IO target was captured.
            // The three values 1u, 2u and 4u are distinct bits, one for each pad kind.
            if( m_dedicatedIOConnections.Count > 1 )
            {
                string nameHier = CyRTLUtils.ConvertRTLNameToHierName(Name);
                // Dictionary.Add throws if any of these keys is already present.
                cgDict.Add(nameHier + "__CMOD_PAD", "1u");
                cgDict.Add(nameHier + "__CSH_TANK_PAD", "2u");
                cgDict.Add(nameHier + "__CSHIELD_PAD", "4u");

                foreach (CyComp comp in m_dedicatedIOConnections)
                {
                    // Targets that are not IO cells have no pad and are skipped.
                    CyPkIOCell cell = comp as CyPkIOCell;
                    if (cell == null)
                        continue;

                    CyPkIOBoxLocation ioLoc = (CyPkIOBoxLocation)cell.Location;
                    CyPad pad =
                        ((DralaLix)DB.MappedDesign).Chip.DeviceNode.PinPackage.GetPad( ioLoc.PortId, ioLoc.IoId );

                    // Pad functions are checked in the order cmod, csh, shield_pad, and the first
                    // match names the define.
                    string defineParamName = null;
                    if (pad.HasRequiredFunctions("CSD", "cmod"))
                    {
                        defineParamName = "CMOD_PAD";
                    }
                    else if (pad.HasRequiredFunctions("CSD", "csh"))
                    {
                        defineParamName = "CSH_TANK_PAD";
                    }
                    else if (pad.HasRequiredFunctions("CSD", "shield_pad"))
                    {
                        defineParamName = "CSHIELD_PAD";
                    }
                      
                    if( defineParamName != null)
                    {
                        // The value is the name of another define, e.g. "<name>__CMOD_PAD". The
                        // loop stops at the first IO cell whose pad matched a function.
                        cgDict.Add(nameHier + "__DEDICATED_IO", nameHier + "__" + defineParamName);
                        break;
                    }
                }
            }
        }
    }

    [Guid("ED73238B-6417-44a5-AD28-779BD9265D9D"), CySerializable(Version = 1)]
    [CyTypeMapper]
    class CyP4CompDefAnaPumpCell : CyPkFFBCompDef
    {
        /// <summary>
        /// CyP4AnaPumpCell looks up its definition by this name.
        /// </summary>
        public const string RawName = "p4anapumpcell";
        public readonly CyPortDef PumpClock;
        protected CyP4CompDefAnaPumpCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyP4CompDefAnaPumpCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.CpuTick)
        {
            // One single-bit input clock, which has to sync to the system clock, may sync to the
            // IO clock, and is fixed.
            PumpClock = AddPortDef("pump_clock", CyDirection.Input, null, 0, CySignalType.Single);
            PumpClock.ClockFlags = PortDefClockFlags.SyncToSysClock | PortDefClockFlags.CanSyncToIOClock | PortDefClockFlags.Fixed;
        }
    }

    [Guid("9B681394-A5B9-4015-B88A-027690E3E389"), CySerializable(Version = 1)]
    [CyTypeMapper]
    class CyP4AnaPumpCell : CyPkFFBCell
    {
        public CyP4AnaPumpCell(CyArchiver ar)
            : base(ar)
        {
        }
        public CyP4AnaPumpCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyP4CompDefAnaPumpCell.RawName), name)
        {
        }

        public CyP4CompDefAnaPumpCell MyCompDef
        {
            get
            {
                CyComponentDef def = CompDef;
                return (CyP4CompDefAnaPumpCell)def;
            }
        }

        /// <summary>
        /// Reads and writes the signal attached to the pump_clock port of the definition.
        /// </summary>
        public CySignal PumpClock
        {
            get { return GetSignal(MyCompDef.PumpClock); }
            set { SetSignal(value, MyCompDef.PumpClock); }
        }
    }
}
