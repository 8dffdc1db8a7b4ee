/*
 * Builds the PASS routing muxes for the half UABs, their decimators and the SAR sample-and-hold
 * trigger, and turns their selected values into configuration bits and header entries. The
 * constructor sizes each decimator and half-UAB mux array at two entries per UAB, and
 * InitializeMuxs creates each array together with a demux bus. Once mux values are set,
 * GeneratePhysicalBitstream writes them into per-UAB registers, and GenerateHeader exports the
 * same values keyed by each placed cell's hierarchical name. Both index the same arrays, so a
 * block id must match the array index that the bitstream maps to UAB i / 2 and decimator i % 2.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows.Forms;

    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitterPSoC.Common.Analog;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.BitStream;
    using NorleNo.Device.FitterPSoC.M0S8.Mapped;

    // A Pass HOD bundles all the PASS muxes:

    [DebuggerDisplay("Name={Name}")]
    internal class CyM0S8PassHod : CyPkFFbHod, ICyPhysicalBitstreamGenerator
    {
        #region Constants

        // Number of decimators per UAB
        public const int DECIMATORS_PER_UAB = 2;

        // Decimator muls select from 4 inputs in 3 groups
        public const int DECIMATOR_INPUTS_INCR = 4;
        // the first group spans 8-32 and are the selectable triggers
        public const int PASS_INPUTS_TRIGGER = 32;
        // the second group is NULL (internal) or a valid signal from the decimator
        public const int DECIMATOR_INPUTS_VALID = 2;
        // The third group is 8-31, with 25-31 being valid signals from the decimator
        public const int DECIMATOR_INPUTS_TRIGGER_UAB = 8;  // trigger that is enabled per UAB via the SRAMn_CTRL register
        public const int DECIMATOR_INPUTS_TRIGGER_OTHER = 23; // always enabled trigger

        // UAB Strobe reset mux selects from 32 inputs for Strobe Reset
        public const int UAB_STROBE_INPUTS_COMP_OTHER = 24;
        // UAB Mod capture muxes selects from 32 inputs
        public const int UAB_INPUTS_MODBIT = 32;
        public const int UAB_INPUTS_STROBE = 32;
        public const int UAB_INPUTS_COMP_UAB = 8;   // UAB Triggers mux selects from 8 inputs
        public const int UAB_INPUTS_DEC_RESET = 8;  // The Strobe Reset mux selects from 8 inputs also

        #endregion

        #region Members

        /// <summary>
        /// Typed owner chip kept from the constructor; the methods below reach the chip through the
        /// base Chip property instead.
        /// </summary>
        private CyM0S8Chip m_chip;

        /// <summary>
        /// Entry i of each of these arrays maps to UAB i / 2 and decimator or half i % 2 when
        /// register bits are generated.
        /// </summary>
        private CyMuxBox[] m_decIncrMuxes;
        private CyMuxBox[] m_decCompMuxes;
        private CyMuxBox[] m_decValdMuxes;

        private CyMuxBox[] m_uabStrbMuxes;
        private CyMuxBox[] m_uabTrigMuxes;
        private CyMuxBox[] m_uabModAMuxes;
        private CyMuxBox[] m_uabModCMuxes;

        private CyMuxBox[] m_sarTrigMuxes;

        /// <summary>
        /// Demux buses created with each mux array, each 2 * count wide; for example, 4 UABs give 8
        /// muxes and a 16-wide bus.
        /// </summary>
        private CyPkBus m_decIncrBus;
        private CyPkBus m_decCompBus;
        private CyPkBus m_decValdBus;
        private CyPkBus m_uabStrbBus;
        private CyPkBus m_uabTrigBus;
        private CyPkBus m_uabModABus;
        private CyPkBus m_uabModCBus;
        private CyPkBus m_sarTrigBus;

        #endregion

        #region Constructor

        public CyM0S8PassHod(CyM0S8Chip owner, CyPkFFbHodLocation loc) : base(owner, loc)
        {
            m_chip = owner;

            int passCount  = CyPkAnalogUtils.GetPassCount ( owner.DeviceNode );
            int uabCount   = CyPkAnalogUtils.GetUabCount  ( owner.DeviceNode );

            // Two muxes per UAB; for example, 3 UABs give 6 entries in every decimator and
            // half-UAB array.
            int uabDecCount = uabCount * DECIMATORS_PER_UAB;

            // Each pass iteration reassigns every bus and mux array through the out parameters, so
            // the fields end up holding the ones built for the last pass index, which also appears
            // in their names.
            for ( int passIdx = 0; passIdx < passCount; passIdx++ )
            {
                // Decimators
                InitializeMuxs ( out m_decIncrBus, out m_decIncrMuxes, DECIMATOR_INPUTS_INCR,
                    uabDecCount, "passhoddecimatormux_{0}_{1}.{2}[{3}]",
                    "p4decimatorcell", "incr", passIdx );

                // The valid mux has only DECIMATOR_INPUTS_VALID (2) inputs, the increment mux has
                // 4, and the other muxes have PASS_INPUTS_TRIGGER (32).
                InitializeMuxs ( out m_decValdBus, out m_decValdMuxes, DECIMATOR_INPUTS_VALID,
                    uabDecCount, "passhoddecimatormux_{0}_{1}.{2}[{3}]",
                    "p4decimatorcell", "valid", passIdx );

                InitializeMuxs ( out m_decCompBus, out m_decCompMuxes, PASS_INPUTS_TRIGGER,
                    uabDecCount, "passhoddecimatormux_{0}_{1}.{2}[{3}]",
                    "p4decimatorcell", "trigger", passIdx );

                // UAB Triggers
                InitializeMuxs ( out m_uabTrigBus, out m_uabTrigMuxes, PASS_INPUTS_TRIGGER,
                    uabDecCount, "passhodmux_{0}_{1}.{2}[{3}]",
                    "p4halfuabcell", "trigger", passIdx );

                // UAB Strobe Resets
                InitializeMuxs ( out m_uabStrbBus, out m_uabStrbMuxes, PASS_INPUTS_TRIGGER,
                    uabDecCount, "passhodmux_{0}_{1}.{2}[{3}]",
                    "p4halfuabcell", "strobe", passIdx );

                // UAB Mod Bits
                InitializeMuxs ( out m_uabModABus, out m_uabModAMuxes, PASS_INPUTS_TRIGGER,
                    uabDecCount, "passhodmux_{0}_{1}.{2}[{3}]",
                    "p4halfuabcell", "modbitab", passIdx );

                // modbitab and modbitc later fill the MODBIT0 and MODBIT1 fields respectively.
                InitializeMuxs ( out m_uabModCBus, out m_uabModCMuxes, PASS_INPUTS_TRIGGER,
                    uabDecCount, "passhodmux_{0}_{1}.{2}[{3}]",
                    "p4halfuabcell", "modbitc", passIdx );

                // Sample and Hold Triggers
                InitializeMuxs ( out m_sarTrigBus, out m_sarTrigMuxes, PASS_INPUTS_TRIGGER, 1, // Only for 1 output in the SAR
                    "passhodmux_{0}.{2}[{3}]", "p4sarcell",
                    "tr_sar_in", passIdx );
            }       // For each Pass Cell
        }

        /// <summary>
        /// Allocates count muxes, each with the given number of inputs and one output, plus one
        /// demux bus; name is a format string where {0} is the block name, {1} the mux index, {2}
        /// the signal and {3} the pass index.
        /// </summary>
        private void InitializeMuxs(out CyPkBus bus, out CyMuxBox[] muxes, int inputs, int count,
            string name, string blkName, string sigName, int passIdx)
        {
            muxes = new CyMuxBox[count];
            // The bus name fills {1} with an empty string, e.g.
            // "passhoddecimatormux_p4decimatorcell_.incr[0]"; the SAR format leaves out {1}, so
            // its bus and its single mux get the same name.
            string decIncrName = string.Format(name, blkName, string.Empty, sigName, passIdx);
            bus = new CyPkBus(
                this, new CyPkBusLocation(0, 0, Location),
                2 * count,
                0,
                0,
                CyPkBus.BusType.DEMUX,
                decIncrName);
            // r also becomes the mux location index, e.g. r = 3 gives
            // "passhoddecimatormux_p4decimatorcell_3.incr[0]".
            for (byte r = 0; r < muxes.Length; r++)
            {
                string name2 = string.Format(name, blkName, r, sigName, passIdx);
                CyPkFFbHodMuxLocation decIncrAdd = new CyPkFFbHodMuxLocation(
                    Location.ChipId, Location.BlkType, r);
                // Initialize runs on each mux as soon as it is created and stored.
                muxes[r] = new CyMuxBox(this, decIncrAdd, name2, inputs, 1);
                muxes[r].Initialize();
            }
        }

        #endregion

        /// <summary>
        /// Appends PASS register sections to the base result only when the device reports hardware
        /// for the m0s8pass4b IP block; otherwise the base bits are returned unchanged.
        /// </summary>
        public override CyConfigBits GeneratePhysicalBitstream()
        {
            CyConfigBits result = base.GeneratePhysicalBitstream();

            var hwCount =
                ((CyPkChip)Chip).DeviceNode.IpBlocks.GetIPBlockInfo("m0s8pass4b").HwCount;
            if (hwCount > 0)
            {
                CyPkChip chip = (CyPkChip)Chip;
                CyBlockRegMap regmap = chip.DeviceNode.RegisterMap;

                // Decimator 0 and 1 for each of the UABS
                int uabDecCount = m_decIncrMuxes.Length;

                string regName, fieldName;

                for (int i = 0; i < uabDecCount; i++)
                {
                    // Entry i splits into a UAB and a decimator; e.g. i = 3 gives UAB1 and DC1, so
                    // register UAB1_DC1_TRIG with fields DC1_TRIG_SEL and DC1_DSI_TRIG_EN.
                    var uabIdx = i / 2;
                    var decIdx = i % 2;

                    // Select the right decimator for the trigger in the UAB and whether it is combinatorial or it is delay synchronized
                    regName = string.Format("UAB{0}_DC{1}_TRIG", uabIdx, decIdx);
                    // Two fields share this register, so one section is created and SetField
                    // merges both into it; SetReg would instead create a fresh section that starts
                    // from zero.
                    var regInfo = CreateRegSection(result, regmap, regName);

                    fieldName = string.Format("DC{0}_TRIG_SEL", decIdx);
                    SetField(regInfo.Item2, regInfo.Item1, fieldName, this.m_decCompMuxes[i]);
                    fieldName = string.Format("DC{0}_DSI_TRIG_EN", decIdx);
                    SetField(regInfo.Item2, regInfo.Item1, fieldName, this.m_decValdMuxes[i]);

                    // Select the clock to the decimator
                    regName = string.Format("UAB{0}_DC{1}_CTRL", uabIdx, decIdx);
                    fieldName = string.Format("DC{0}_SEL", decIdx);
                    // Registers that hold a single mux field use SetReg, which writes that field
                    // into an otherwise zero word.
                    SetReg(result, regmap, regName, fieldName, this.m_decIncrMuxes[i]);

                    // Select the trigger among the decimators for the SRAM
                    regName = string.Format("UAB{0}_SRAM{1}_CTRL", uabIdx, decIdx);
                    fieldName = string.Format("TRIG_SEL{0}", decIdx);
                    SetReg(result, regmap, regName, fieldName, this.m_uabTrigMuxes[i]);

                    // Select the Vssalog resetting of strobe from the specific decimator
                    regName = string.Format("UAB{0}_SW_STATIC{1}", uabIdx, decIdx);
                    fieldName = string.Format("STRB_RST{0}_SEL", decIdx);
                    SetReg(result, regmap, regName, fieldName, this.m_uabStrbMuxes[i]);

                    // Select the modulation bits
                    regName = string.Format("UAB{0}_SW_MODBIT_SRC{1}", uabIdx, decIdx);
                    // The two modulation-bit fields share one register and are merged into one
                    // section, as above.
                    regInfo = CreateRegSection(result, regmap, regName);
                    fieldName = string.Format("MODBIT0_SRC{0}_SEL", decIdx);
                    SetField(regInfo.Item2, regInfo.Item1, fieldName, this.m_uabModAMuxes[i]);
                    fieldName = string.Format("MODBIT1_SRC{0}_SEL", decIdx);
                    SetField(regInfo.Item2, regInfo.Item1, fieldName, this.m_uabModCMuxes[i]);
                }

                // Select the Sample and Hold Trigger
                SetReg(result, regmap, "PASS_SAR_TRIG_SEL", "TRIG_SEL", this.m_sarTrigMuxes[0]);
            }

            return result;
        }

        /// <summary>
        /// Exports the mux selections of each placed half UAB and decimator into cgDict, keyed by
        /// the cell's hierarchical name plus a suffix; values are written as GetValue returns them,
        /// without the clamp to zero used for the bitstream.
        /// </summary>
        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            base.GenerateHeader(cgDict);

            var chip = (CyPkChip)Chip;

            // Boxes that do not carry a half-UAB cell are skipped, and the block id of each
            // carried cell indexes the mux arrays directly.
            foreach (CyPkFixedFunctionBlockBox ffb in chip.GetFFBsOfType(CyPkFFBLocation.FFBType.HALFUAB))
            {
                var cell = ffb.Carrying as CyP4HalfUabCell;
                if (cell != null)
                {
                    var name = CyRTLUtils.ConvertRTLNameToHierName(cell.Name);
                    var id = ffb.Location.BlkId;

                    // Dictionary.Add throws if the key already exists, so two cells that convert
                    // to the same hierarchical name stop header generation.
                    cgDict.Add(name + "__TRIG_SEL",     this.m_uabTrigMuxes[id].GetValue().ToString());
                    cgDict.Add(name + "__STRB_RST_SEL", this.m_uabStrbMuxes[id].GetValue().ToString());
                    cgDict.Add(name + "__MODBIT0_SEL",  this.m_uabModAMuxes[id].GetValue().ToString());
                    cgDict.Add(name + "__MODBIT1_SEL",  this.m_uabModCMuxes[id].GetValue().ToString());
                }
            }

            foreach (CyPkFixedFunctionBlockBox ffb in chip.GetFFBsOfType(CyPkFFBLocation.FFBType.Decimator))
            {
                var cell = ffb.Carrying as CyP4DecimatorCell;
                if (cell != null)
                {
                    var name = CyRTLUtils.ConvertRTLNameToHierName(cell.Name);
                    var id = ffb.Location.BlkId;

                    cgDict.Add(name + "__DC_TRIG_SEL",  this.m_decCompMuxes[id].GetValue().ToString());
                    cgDict.Add(name + "__DC_TRIG_EN",   this.m_decValdMuxes[id].GetValue().ToString());
                    cgDict.Add(name + "__DC_SEL",       this.m_decIncrMuxes[id].GetValue().ToString());
                }
            }
        }

        /// <summary>
        /// Reads the section's current first word, replaces only the named field with the mux value
        /// and writes the word back, so repeated calls on one section accumulate fields.
        /// </summary>
        private static void SetField(CyConfigBitsSection sec, CyRegister reg, string regField, CyMuxBox mux)
        {
            uint bits = (uint)sec.GetIntWord(0);
            // A negative mux value is written as 0.
            uint val = (uint)Math.Max(mux.GetValue(), 0);
            bits = reg.SetField(bits, reg.GetFieldByName(regField), val);
            sec.SetWords(0, bits, ConfigBitsWordSize.WORD_SIZE_32);
        }

        /// <summary>
        /// Appends a new section for the register and sets its word to the named field's value,
        /// with every other bit zero.
        /// </summary>
        private static void SetReg(CyConfigBits result, CyBlockRegMap regMap, string regName, string regField,
            CyMuxBox mux)
        {
            var regInfo = CreateRegSection(result, regMap, regName);
            uint val = (uint)Math.Max(mux.GetValue(), 0);
            var regF = regInfo.Item1.GetFieldByName(regField);
            val = regInfo.Item1.SetField(0, regF, val);
            regInfo.Item2.SetWords(0, val, ConfigBitsWordSize.WORD_SIZE_32);
        }

        /// <summary>
        /// Looks up the register by full name, appends a fitter-initialized section for it in
        /// device section S40B_ACFG, and returns both so that callers can set fields; each call
        /// appends another section.
        /// </summary>
        private static Tuple<CyRegister, CyConfigBitsSection> CreateRegSection(CyConfigBits result,
            CyBlockRegMap regMap, string regName)
        {
            var reg = regMap.GetElementByFullName(regName) as CyRegister;
            var section = new CyConfigBitsSection(regName, reg, CyDevSection.S40B_ACFG, 0, 4);
            section.InitializationType = CyConfigBitsSection.InitType.FITTER;
            result.Append(section);
            return Tuple.Create(reg, section);
        }
    }
}
