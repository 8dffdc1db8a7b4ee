/*
 * Describes a decimator cell, which has three digital inputs and two digital outputs, and a
 * resistor-string cell, which has six analog inout ports, and maps a placed decimator to
 * code-generation entries. The decimator cell finds its definition through CompDefMgr.Locate using
 * the definition's RawName. Its GenerateHeader reads the UAB index, half-UAB offset and position
 * from the fixed-function block location. It then adds those numbers and the per-half register
 * defines to a dictionary, keyed by the cell's hierarchical name or passed to
 * GenerateRegisterDefine.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CySerializable(Version = 1), Guid("A7C7158F-00C6-4A6A-BC61-C13722BAFCE2")]
    [CyTypeMapper]
    internal class CyP4CompDefDecimatorCell : CyHOBTOCompDef
    {
        /// <summary>
        /// The cell constructor looks up the definition by this exact string, so the two must stay
        /// identical.
        /// </summary>
        public const string RawName = "p4decimatorcell";

        internal const string PORT_NAME_TRIGGER = "trigger";
        internal const string PORT_NAME_VALID = "valid";
        internal const string PORT_NAME_INCR = "incr";
        internal const string PORT_NAME_RESET = "reset";
        internal const string PORT_NAME_INTR = "intr";

        /// <summary>
        /// These fields are assigned only in the public constructor, in the order the ports are
        /// added there; the archiver constructor assigns none of them.
        /// </summary>
        public readonly CyPortDef Trigger;
        public readonly CyPortDef Valid;
        public readonly CyPortDef Incr;
        public readonly CyPortDef Reset;
        public readonly CyPortDef Intr;

        /// <summary>
        /// Constructor that takes a CyArchiver and adds no ports, unlike the constructor that takes
        /// a design.
        /// </summary>
        protected CyP4CompDefDecimatorCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyP4CompDefDecimatorCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.DECIMATOR)
        {
            // The three inputs are added first, then the two outputs, all of them digital.
            Trigger = base.AddPortDef(PORT_NAME_TRIGGER, CyDirection.INPUT, CySignalType.DIGITAL);
            Valid = base.AddPortDef(PORT_NAME_VALID, CyDirection.INPUT, CySignalType.DIGITAL);
            Incr = base.AddPortDef(PORT_NAME_INCR, CyDirection.INPUT, CySignalType.DIGITAL);
            Reset = base.AddPortDef(PORT_NAME_RESET, CyDirection.OUTPUT, CySignalType.DIGITAL);
            Intr = base.AddPortDef(PORT_NAME_INTR, CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }

    [
        Guid("FB5070CE-994A-45F9-A815-FA77F013C7F2"),
        CyTypeMapper,
        CySerializable(Version = 1),
    ]
    internal class CyP4DecimatorCell : CyHOBTOCell, ICyPartitionPlacementInfo, ICyPkCgSpecialCell
    {
        #region Construction

        protected CyP4DecimatorCell(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>
        /// The definition is found by CyP4CompDefDecimatorCell.RawName, so this cell always carries
        /// the decimator port set.
        /// </summary>
        public CyP4DecimatorCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyP4CompDefDecimatorCell.RawName), name)
        {
        }
        #endregion

        #region ICyPartitionPlacementInfo Members

        public bool ValidForPartitioning
        {
            get { return true; }
        }
        #endregion

        #region ICyPkCgSpecialCell Members

        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            // Only a cell carried by a fixed-function block box has a location to report; in any
            // other case the method returns and adds nothing to cgDict.
            CyPkFixedFunctionBlockBox fb = this.Carrier as CyPkFixedFunctionBlockBox;
            if (fb == null)
            {
                return;
            }

            // Debug.Assert checks only in debug builds; in other builds a null chip or location
            // reaches the member accesses below.
            CyPkChip chip = this.Carrier.Chip as CyPkChip;
            Debug.Assert(chip != null);
            CyHierarchicalFFBLocation loc = fb.Location as CyHierarchicalFFBLocation;
            Debug.Assert(loc != null);
            // The location supplies three numbers: IdInHod picks the half of the UAB, HodId the
            // UAB itself, and BlkId the position.
            int halfUABOffset = loc.IdInHod;
            int uabIndex = loc.HodId;
            int position = loc.BlkId;
            string fullName = CyRTLUtils.ConvertRTLNameToHierName((string)this.Name);

            // The register map is searched for a single element named "UAB" first; when that is
            // absent, the indexed name is used, e.g. uabIndex 1 looks up "UAB1".
            string blockName = "UAB";
            CyBlockInst blockInst = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(blockName);
            if (blockInst == null)
            {
                blockInst = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(blockName + uabIndex);
            }

            // Each value gets a "u" suffix, so uabIndex 1 becomes "1u"; Dictionary.Add throws if a
            // key already exists, so one cgDict cannot take the same cell twice.
            cgDict.Add(fullName + "__UAB_NUMBER", string.Format("{0}u", uabIndex));
            cgDict.Add(fullName + "__HALF_UAB_NUMBER", string.Format("{0}u", halfUABOffset));
            cgDict.Add(fullName + "__POSITION", string.Format("{0}u", position));

            // DECM_CTRL is passed only as a register name, while each DC register below pairs a
            // per-half name with a fixed suffix; e.g. halfUABOffset 1 gives "DC1_CTRL" with
            // "DC_CTRL".
            GenerateRegisterDefine("DECM_CTRL", blockInst, cgDict);
            this.GenerateRegisterDefine("DC" + halfUABOffset + "_CTRL", "DC_CTRL", blockInst, cgDict);
            this.GenerateRegisterDefine("DC" + halfUABOffset + "_TRIG", "DC_TRIG", blockInst, cgDict);
            this.GenerateRegisterDefine("DC" + halfUABOffset + "_OVR", "DC_OVR", blockInst, cgDict);
            this.GenerateRegisterDefine("DC" + halfUABOffset + "_A0", "DC_A0", blockInst, cgDict);
            this.GenerateRegisterDefine("DC" + halfUABOffset + "_A1", "DC_A1", blockInst, cgDict);
            this.GenerateRegisterDefine("DC" + halfUABOffset + "_DEC_CNT", "DC_DEC_CNT", blockInst, cgDict);
            this.GenerateRegisterDefine("DC" + halfUABOffset + "_TMP", "DC_TMP", blockInst, cgDict);
            this.GenerateRegisterDefine("DC" + halfUABOffset + "_D0", "DC_D0", blockInst, cgDict);
            this.GenerateRegisterDefine("DC" + halfUABOffset + "_D1", "DC_D1", blockInst, cgDict);
            this.GenerateRegisterDefine("DC" + halfUABOffset + "_RES", "DC_RES", blockInst, cgDict);

        }
        #endregion
    }

    [CySerializable(Version = 1), Guid("B9F33B91-4D36-4c01-8152-84C686F8F028")]
    [CyTypeMapper]
    internal class CyP4CompDefResistorStringCell : CyHOBTOCompDef
    {
        public const string RawName = "p4rsbcell";

        public readonly CyPortDef R0_top;
        public readonly CyPortDef R0_tap;
        public readonly CyPortDef R0_bot;
        public readonly CyPortDef R1_top;
        public readonly CyPortDef R1_tap;
        public readonly CyPortDef R1_bot;

        protected CyP4CompDefResistorStringCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyP4CompDefResistorStringCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.RESISTORSTRING)
        {
            // The two groups, r0 and r1, each get a top, tap and bottom terminal, all analog and
            // bidirectional.
            R0_top = base.AddPortDef("r0_top", CyDirection.INOUT, CySignalType.ANALOG);
            R0_tap = base.AddPortDef("r0_tap", CyDirection.INOUT, CySignalType.ANALOG);
            R0_bot = base.AddPortDef("r0_bot", CyDirection.INOUT, CySignalType.ANALOG);
            R1_top = base.AddPortDef("r1_top", CyDirection.INOUT, CySignalType.ANALOG);
            R1_tap = base.AddPortDef("r1_tap", CyDirection.INOUT, CySignalType.ANALOG);
            R1_bot = base.AddPortDef("r1_bot", CyDirection.INOUT, CySignalType.ANALOG);
        }
    }
}
