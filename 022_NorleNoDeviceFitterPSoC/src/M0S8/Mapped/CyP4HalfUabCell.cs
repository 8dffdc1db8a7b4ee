/*
 * Models one half of a UAB analog block as a mapped cell with four X inputs, Ref, AGnd, Vout and
 * Couple signals. It tells the analog router that Vout is its only output and that every other
 * signal is an input. The DRC check reports any IO cell that Vout drives. CoutCells lists the
 * partner cells linked through Couple. GenerateHeader writes code-generation entries that hold the
 * source selection for each X input and reference, plus the per-half register and shift defines.
 * The source selection comes from m_inputMapping together with m_referenceMapping, so any write
 * made through InputMapping changes what GenerateHeader emits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using CyPkAnalogDRCMessages = NorleNo.Device.FitterPSoC.Common.Analog.apr;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [
        Guid("922E0456-4090-483d-85EB-AF0492E9864C"),
        CyTypeMapper,
        CySerializable(Version = 1),
    ]
    internal class CyP4HalfUabCell : CyHOBTOCell, ICyPkAnalogRoutingInfo, ICyPartitionPlacementInfo, ICyPkDRC, ICyPkChainedCell, ICyPkCgSpecialCell
    {
        // reference indexes
        const int REF_ID_VREF = 0;
        /// <summary>
        /// REF_ID values are indexes into m_referenceMapping: 0 for the voltage reference, 1 for
        /// analog ground.
        /// </summary>
        const int REF_ID_AGND = 1;

        // special references indexes if AGND or REF is not connected
        const int REF_INPUT_VREF = 4;
        /// <summary>
        /// Values 4 and 5 come right after the four X input indexes 0 to 3, so GetInputDefine turns
        /// them into the buffer source names rather than a VIN name.
        /// </summary>
        const int REF_INPUT_AGND = 5;

        /// <summary>
        /// Holds one entry for each X input, giving the index of its source; -1 means no source,
        /// and GetInputDefine renders that as the text "-1".
        /// </summary>
        int[] m_inputMapping;
        /// <summary>
        /// Holds one entry for each reference; a value below 4 is followed through m_inputMapping,
        /// while 4 or 5 selects a buffer source directly.
        /// </summary>
        int[] m_referenceMapping;

        #region Construction

        protected CyP4HalfUabCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyP4HalfUabCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("p4halfuabcell"), name)
        {
            // Four entries, one per X input, each starting unmapped at -1.
            m_inputMapping = new int[4];
            for (int i = 0; i < m_inputMapping.Length; i++)
            {
                m_inputMapping[i] = -1;
            }
            // By default both references point at their special buffer inputs, VREF at 4 and AGND
            // at 5.
            m_referenceMapping = new int[2] { REF_INPUT_VREF, REF_INPUT_AGND };
        }

        #endregion

        #region Properties

        /// <summary>
        /// The cast throws InvalidCastException if CompDef is not a half-UAB definition.
        /// </summary>
        public new CyP4CompDefHalfUabCell MyCompDef
        {
            get
            {
                return (CyP4CompDefHalfUabCell)CompDef;
            }
        }

        /// <summary>
        /// Each signal property looks up the signal bound to the matching port definition on
        /// MyCompDef.
        /// </summary>
        public CySignal X0
        { get { return GetSignal(MyCompDef.X0); } }

        public CySignal X1
        { get { return GetSignal(MyCompDef.X1); } }

        public CySignal X2
        { get { return GetSignal(MyCompDef.X2); } }

        public CySignal X3
        { get { return GetSignal(MyCompDef.X3); } }

        public CySignal Ref
        { get { return GetSignal(MyCompDef.Ref); } }

        public CySignal AGnd
        { get { return GetSignal(MyCompDef.AGnd); } }

        public CySignal Vout
        { get { return GetSignal(MyCompDef.Vout); } }

        public CySignal Couple
        { get { return GetSignal(MyCompDef.Couple); } }

        public int[] InputMapping { get { return m_inputMapping; } }

        #endregion

        #region ICyPkAnalogRoutingInfo

        /// <summary>
        /// Couple counts as a routable input; Vout is the only signal put in outputs.
        /// </summary>
        public override void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, this.X0);
            CyPkRoutingUtils.AddSignalToSet(inputs, this.X1);
            CyPkRoutingUtils.AddSignalToSet(inputs, this.X2);
            CyPkRoutingUtils.AddSignalToSet(inputs, this.X3);
            CyPkRoutingUtils.AddSignalToSet(inputs, this.Ref);
            CyPkRoutingUtils.AddSignalToSet(inputs, this.AGnd);
            CyPkRoutingUtils.AddSignalToSet(outputs, this.Vout);
            CyPkRoutingUtils.AddSignalToSet(inputs, this.Couple);
        }

        /// <summary>
        /// Worked cases: -1 returns "-1", 2 returns name + "__SRC_VIN2", 4 returns "__SRC_REFBUF",
        /// 5 returns "__SRC_AGNDBUF", and any value above 5 returns an empty string.
        /// </summary>
        private string GetInputDefine(int i)
        {
            string fullName = CyRTLUtils.ConvertRTLNameToHierName((string)this.Name);
            if (i < 0)
            {
                return i.ToString();
            }
            else if (i < 4)
            {
                return fullName + "__SRC_VIN" + i;
            }
            else if (i == REF_INPUT_VREF)
            {
                return fullName + "__SRC_REFBUF";
            }
            else if (i == REF_INPUT_AGND)
            {
                return fullName + "__SRC_AGNDBUF";
            }
            return string.Empty;
        }

        /// <summary>
        /// Resolves a reference in two steps, e.g. refId 0 reads 4, which is not below 4, so it
        /// resolves to the REFBUF source; an entry of 2 would resolve to m_inputMapping[2], which
        /// gives "-1" while that input is unmapped.
        /// </summary>
        private string GetReferenceDefine(int refId)
        {
            int indexInMapping = m_referenceMapping[refId];
            if (indexInMapping < m_inputMapping.Length)
            {
                indexInMapping = m_inputMapping[indexInMapping];
            }
            return GetInputDefine(indexInMapping);
        }
        #endregion

        #region ICyPartitionPlacementInfo Members

        public bool ValidForPartitioning
        {
            get { return true; }
        }

        #endregion

        #region ICyPkDRC Members

        /// <summary>
        /// Raises one message for every Vout target that belongs to an IO cell, and nothing at all
        /// when Vout is null.
        /// </summary>
        public void RunDRC(CyStsMsgMgr msgMgr, string appName)
        {
            if (Vout != null)
            {
                foreach (CyPort p in Vout.Targets)
                {
                    if (p.Comp is CyPkIOCell)
                    {
                        CyPkAnalogDRCMessages.UABOutputDrivingPin(msgMgr, appName, (string)this.Name, (string)p.Comp.Name);
                    }
                }
            }
        }

        #endregion

        #region ICyPkChainedCell Members

        /// <summary>
        /// Yields other cells that share this Couple net through their own Couple port and whose
        /// name sorts after this one under invariant culture, skipping no-connect cells; for cells
        /// "a" and "b", only "a" yields "b", so each pair comes out once.
        /// </summary>
        public IEnumerable<System.Tuple<String, CyComp>> CoutCells
        {
            get
            {
                if (this.Couple != null)
                {
                    foreach (CyPort p in this.Couple.Targets)
                    {
                        if (p.Comp != this && !(p.Comp is CyPkAnalogNoconnectCell) &&
                            p.PortDef == this.MyCompDef.Couple &&
                            string.Compare((string)p.Comp.Name, this.Name.Value, StringComparison.InvariantCulture) > 0)
                        {
                            yield return new Tuple<String, CyComp>(String.Empty, p.Comp);
                        }
                    }
                }
            }
        }
        #endregion

        #region ICyPkCgSpecialCell Members

        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            // Follows the same early return and location decoding as the decimator cell's
            // GenerateHeader.
            CyPkFixedFunctionBlockBox fb = this.Carrier as CyPkFixedFunctionBlockBox;
            if (fb == null)
            {
                return;
            }

            CyPkChip chip = this.Carrier.Chip as CyPkChip;
            Debug.Assert(chip != null);
            CyHierarchicalFFBLocation loc = fb.Location as CyHierarchicalFFBLocation;
            Debug.Assert(loc != null);
            int halfUABOffset = loc.IdInHod;
            int uabIndex = loc.HodId;
            int position = loc.BlkId;
            string fullName = CyRTLUtils.ConvertRTLNameToHierName((string)this.Name);

            string blockName = "UAB";
            CyBlockInst blockInst = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(blockName);
            if (blockInst == null)
            {
                blockInst = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(blockName + uabIndex);
            }

            cgDict.Add(fullName + "__UAB_NUMBER", string.Format("{0}u", uabIndex));
            cgDict.Add(fullName + "__HALF_UAB_NUMBER", string.Format("{0}u", halfUABOffset));
            cgDict.Add(fullName + "__POSITION", string.Format("{0}u", position));

            // "1" is written when GetActualTargetCount reports more than one target on Couple,
            // otherwise "0".
            cgDict.Add(fullName + "__ISPAIRED", GetActualTargetCount(this.Couple) > 1 ? "1" : "0");

            // Maps each source name to its index, e.g. name + "__SRC_VIN2" to "2"; the two special
            // inputs then map to "4" and "5".
            for (int i = 0; i < 4; i++)
            {
                cgDict.Add(GetInputDefine(i), i.ToString());
            }

            // add special inputs
            cgDict.Add(GetInputDefine(REF_INPUT_VREF), REF_INPUT_VREF.ToString());
            cgDict.Add(GetInputDefine(REF_INPUT_AGND), REF_INPUT_AGND.ToString());

            // Each X entry holds a source name, not a number, e.g. X1 mapped to source 3 gives
            // name + "__SRC_VIN3"; an unmapped input gives "-1".
            for (int i = 0; i < m_inputMapping.Length; i++)
            {
                cgDict.Add(fullName + "__X" + i, GetInputDefine(m_inputMapping[i]));
            }
            cgDict.Add(fullName + "__VREF_SRC", GetReferenceDefine(REF_ID_VREF));
            cgDict.Add(fullName + "__VAGND_SRC", GetReferenceDefine(REF_ID_AGND));

            // corresponding UAB block registers
            GenerateRegisterDefine("UAB_CTRL", blockInst, cgDict);

            // The register returned here is passed to GenerateShiftDefine for the COMP and VDAC
            // bits of this half, e.g. COMP1 when halfUABOffset is 1.
            CyRegister reg = this.GenerateRegisterDefine("INTR", blockInst, cgDict);
            this.GenerateShiftDefine("COMP" + halfUABOffset, "INTR_COMP", reg, cgDict);
            this.GenerateShiftDefine("VDAC" + halfUABOffset + "_EMPTY", "INTR_VDAC_EMPTY", reg, cgDict);
            reg = this.GenerateRegisterDefine("INTR_SET", blockInst, cgDict);
            this.GenerateShiftDefine("COMP" + halfUABOffset + "_SET", "INTR_COMP_SET", reg, cgDict);
            this.GenerateShiftDefine("VDAC" + halfUABOffset + "_EMPTY_SET", "INTR_VDAC_EMPTY_SET", reg, cgDict);
            reg = this.GenerateRegisterDefine("INTR_MASK", blockInst, cgDict);
            this.GenerateShiftDefine("COMP" + halfUABOffset + "_MASK", "INTR_COMP_MASK", reg, cgDict);
            this.GenerateShiftDefine("VDAC" + halfUABOffset + "_EMPTY_MASK", "INTR_VDAC_EMPTY_MASK", reg, cgDict);
            reg = this.GenerateRegisterDefine("INTR_MASKED", blockInst, cgDict);
            this.GenerateShiftDefine("COMP" + halfUABOffset + "_MASKED", "INTR_COMP_MASKED", reg, cgDict);
            this.GenerateShiftDefine("VDAC" + halfUABOffset + "_EMPTY_MASKED", "INTR_VDAC_EMPTY_MASKED", reg, cgDict);

            // Trim registers are numbered per half: three OA_TRIM registers each, so offset 1 uses
            // OA_TRIM3 to OA_TRIM5, and two CAP_TRIM registers each, so offset 1 uses CAP_TRIM2
            // and CAP_TRIM3.
            this.GenerateRegisterDefine("OA" + halfUABOffset + "_CTRL", "OA_CTRL", blockInst, cgDict);
            this.GenerateRegisterDefine("OA_TRIM" + (3 * halfUABOffset), "OA_TRIM_OA", blockInst, cgDict);
            this.GenerateRegisterDefine("OA_TRIM" + (1 + 3 * halfUABOffset), "OA_TRIM_REF", blockInst, cgDict);
            this.GenerateRegisterDefine("OA_TRIM" + (2 + 3 * halfUABOffset), "OA_TRIM_AGND", blockInst, cgDict);
            this.GenerateRegisterDefine("CAP_TRIM" + (2 * halfUABOffset), "CAP_TRIM_CBTC", blockInst, cgDict);
            this.GenerateRegisterDefine("CAP_TRIM" + (1 + 2 * halfUABOffset), "CAP_TRIM_CCTC", blockInst, cgDict);
            // AGND_TIED always uses OA0_CTRL, whichever half this is, just as SW_AA, SW_BB and
            // SW_CC below always use the 0-indexed IN1 registers.
            reg = this.GenerateRegisterDefine("OA0_CTRL", "AGND_TIED", blockInst, cgDict);
            this.GenerateShiftDefine("SW_GG", "AGND_TIED", reg, cgDict);

            this.GenerateRegisterDefine("CAP_CTRL" + halfUABOffset, "CAP_CTRL", blockInst, cgDict);
            this.GenerateRegisterDefine("RC_CTRL" + halfUABOffset, "RC_CTRL", blockInst, cgDict);
            this.GenerateRegisterDefine("CAP_ABCF" + halfUABOffset + "_VAL", "CAP_ABCF_VAL", blockInst, cgDict);
            this.GenerateRegisterDefine("CAP_AB" + halfUABOffset + "_VAL_NXT", "CAP_AB_VAL_NXT", blockInst, cgDict);
            this.GenerateRegisterDefine("CAP_CF" + halfUABOffset + "_VAL_NXT", "CAP_CF_VAL_NXT", blockInst, cgDict);
            this.GenerateRegisterDefine("SW_STATIC" + halfUABOffset, "SW_STATIC", blockInst, cgDict);
            this.GenerateRegisterDefine("SW_MODBIT_SRC" + halfUABOffset, "SW_MODBIT_SRC", blockInst, cgDict);
            this.GenerateRegisterDefine("SW_CA" + halfUABOffset + "_IN0", "SW_CA_IN0", blockInst, cgDict);
            this.GenerateRegisterDefine("SW_CA" + halfUABOffset + "_IN1", "SW_CA_IN1", blockInst, cgDict);
            this.GenerateRegisterDefine("SW_CA" + halfUABOffset + "_TOP", "SW_CA_TOP", blockInst, cgDict);

            reg = this.GenerateRegisterDefine("SW_CA0_IN1", "SW_AA", blockInst, cgDict);
            this.GenerateShiftDefine("SW_AA", "SW_AA", reg, cgDict);

            this.GenerateRegisterDefine("SW_CB" + halfUABOffset + "_IN0", "SW_CB_IN0", blockInst, cgDict);
            this.GenerateRegisterDefine("SW_CB" + halfUABOffset + "_IN1", "SW_CB_IN1", blockInst, cgDict);
            this.GenerateRegisterDefine("SW_CB" + halfUABOffset + "_TOP", "SW_CB_TOP", blockInst, cgDict);

            reg = this.GenerateRegisterDefine("SW_CB0_IN1", "SW_BB", blockInst, cgDict);
            this.GenerateShiftDefine("SW_BB", "SW_BB", reg, cgDict);

            this.GenerateRegisterDefine("SW_CC" + halfUABOffset + "_IN0", "SW_CC_IN0", blockInst, cgDict);
            this.GenerateRegisterDefine("SW_CC" + halfUABOffset + "_IN1", "SW_CC_IN1", blockInst, cgDict);
            this.GenerateRegisterDefine("SW_CC" + halfUABOffset + "_TOP", "SW_CC_TOP", blockInst, cgDict);

            reg = this.GenerateRegisterDefine("SW_CC0_IN1", "SW_CC", blockInst, cgDict);
            this.GenerateShiftDefine("SW_CC", "SW_CC", reg, cgDict);

            this.GenerateRegisterDefine("SW_CF" + halfUABOffset + "_BOT", "SW_CF_BOT", blockInst, cgDict);
            this.GenerateRegisterDefine("SW_OTHER" + halfUABOffset, "SW_OTHER", blockInst, cgDict);
            this.GenerateRegisterDefine("SW_BOOST_CTRL" + halfUABOffset, "SW_BOOST_CTRL", blockInst, cgDict);
            this.GenerateRegisterDefine("STARTUP_DELAY" + halfUABOffset, "STARTUP_DELAY", blockInst, cgDict);
            this.GenerateRegisterDefine("SUBSAMPLE_CTRL" + halfUABOffset, "SUBSAMPLE_CTRL", blockInst, cgDict);
            this.GenerateRegisterDefine("SRAM" + halfUABOffset + "_CTRL", "SRAM_CTRL", blockInst, cgDict);
            this.GenerateRegisterDefine("STAT" + halfUABOffset, "STAT", blockInst, cgDict);
            // The 16 SRAM names are built by joining the offset and the index, e.g. offset 1 with
            // i 5 gives "SRAM15", paired with the suffix "SRAM5".
            for (int i = 0; i < 16; i++)
            {
                this.GenerateRegisterDefine("SRAM" + halfUABOffset + i, "SRAM" + i, blockInst, cgDict);
            }

            // REF_TIED is read from OA1_CTRL and its SW_RR field, again fixed rather than chosen
            // by halfUABOffset.
            reg = this.GenerateRegisterDefine("OA1_CTRL", "REF_TIED", blockInst, cgDict);
            this.GenerateShiftDefine("SW_RR", "REF_TIED", reg, cgDict);
        }
        #endregion
    }
}
