/*
 * Models one datapath box inside a UDB. It creates six input jacks and six output jacks, ties them
 * to consecutive tracks of the owning UDB's bus, and reports which jacks serve the ports of a
 * placed datapath cell. When a cell is carried, GeneratePhysicalBitstream packs three groups of
 * data into three config-bit sections: the cell's input jack selections, output selections and
 * polarity, and its static control, control store and initial register values. AddToHeader looks
 * up working-register addresses in the device register map and writes them into a code-generation
 * dictionary. It picks 8-, 16- and 32-bit register views according to how many UDBs are chained
 * after the owner. Clock and reset queries are passed on to the carried cell.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Models;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [Guid("47F558EC-ACD4-474b-8EDC-05540D0D756A")]
    [DebuggerDisplay("Name={Name}")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyPkDPBox : CyBox, ICyPhysicalBitstreamGenerator, ICyPkClkdItem
    {
        #region Static

        /// <summary>
        /// Jacks 0..5 are inputs and jacks 6..11 are outputs. CreateJacks, GatherInputJackMap,
        /// GatherOutputJackMap and GetOwnedJacksForPort all rely on this numbering.
        /// </summary>
        public const int IN_WIDTH = 6;
        public const int OUT_WIDTH = 6;
        public const int PIN_WIDTH = 8;
        public const int POUT_WIDTH = 8;
        private const string AUX_CTL_REGISTER_SUFFIX = "DP_AUX_CTL_REG";

        /// <summary>
        /// Header suffixes for the 8-bit working-register view. Each entry pairs by index with
        /// REGISTER_08BIT_OFFSET, and the private AddToHeader asserts that the two arrays have the
        /// same length.
        /// </summary>
        private static string[] REGISTER_08BIT_SUFFIX = new string[]
            {
                "A0_REG", 
                "A1_REG", 
                "D0_REG", 
                "D1_REG",
                "F0_REG",
                "F1_REG",
                AUX_CTL_REGISTER_SUFFIX
            };

        private static string[] REGISTER_16BITDEF_SUFFIX = new string[]
            {
                "16BIT_A0_REG", 
                "16BIT_A1_REG", 
                "16BIT_D0_REG", 
                "16BIT_D1_REG",
                "16BIT_F0_REG",
                "16BIT_F1_REG"
            };

        /// <summary>
        /// Suffixes for the concatenated 16-bit view. They pair by index with the enum values in
        /// REGISTER_16BITCAT_OFFSET, which GetUDBWrk16CatName turns into the text placed in the
        /// register name.
        /// </summary>
        private static string[] REGISTER_16BITCAT_SUFFIX = new string[]
            {
                "A0_A1_REG", 
                "D0_D1_REG",
                "F0_F1_REG"
            };

        private static string[] REGISTER_16BITDEF_AUX_SUFFIX = new string[]
            {
                "16BIT_DP_AUX_CTL_REG"
            };

        private static string[] REGISTER_16BITCAT_AUX_SUFFIX = new string[]
            {
                "MSK_DP_AUX_CTL_REG", 
                "PER_DP_AUX_CTL_REG"
            };

        private static string[] REGISTER_32BIT_SUFFIX = new string[]
            {
                "32BIT_A0_REG", 
                "32BIT_A1_REG", 
                "32BIT_D0_REG", 
                "32BIT_D1_REG",
                "32BIT_F0_REG",
                "32BIT_F1_REG",
                "32BIT_DP_AUX_CTL_REG"
            };

        //  corresponds to REGISTER_08BIT
        private static string[] REGISTER_08BIT_OFFSET = new string[]
            {
                "A0",
                "A1",
                "D0",
                "D1",
                "F0",
                "F1",
                "ACTL"
            };

        //  corresponds to REGISTER_16BITDEF
        private static string[] REGISTER_16BITDEF_OFFSET = new string[]
            {
                "A0",
                "A1",
                "D0",
                "D1",
                "F0",
                "F1",
            };

        //  corresponds to REGISTER_16BITCAT
        private static CyPkUdb.UDBWrk16CatName[] REGISTER_16BITCAT_OFFSET = new CyPkUdb.UDBWrk16CatName[]
            {
                CyPkUdb.UDBWrk16CatName.A0_A1,
                CyPkUdb.UDBWrk16CatName.D0_D1,
                CyPkUdb.UDBWrk16CatName.F0_F1
            };

        //  corresponds to REGISTER_16BITDEF_AUX
        private static string[] REGISTER_16BITDEF_AUX_OFFSET = new string[]
            {
                "ACTL"
            };

        //  corresponds to REGISTER_16BITCAT_AUX
        private static CyPkUdb.UDBWrk16CatName[] REGISTER_16BITCAT_AUX_OFFSET = new CyPkUdb.UDBWrk16CatName[]
            {
                CyPkUdb.UDBWrk16CatName.MSK_ACTL,
                CyPkUdb.UDBWrk16CatName.MSK_ACTL
            };

        //  corresponds to REGISTER_32BIT
        private static string[] REGISTER_32BIT_OFFSET = new string[]
            {
                "A0",
                "A1",
                "D0",
                "D1",
                "F0",
                "F1",
                "ACTL"
            };


        #endregion

        public CyPkDPBox(CyHod owner, CyPkDPLocation loc, string boxName)
            : base(owner, loc, boxName)
        {
        }

        protected CyPkDPBox(CyArchiver ar)
            : base(ar)
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            // parent is used right after the `as` cast, so this box must be owned by a CyPkUdb.
            CyPkUdb parent = Owner as CyPkUdb;

            CyPkUdbBus produces = parent.UdbBus;
            // Jacks take bus tracks starting at 32, in the order the box enumerates them. Jack 0
            // lands on track 32 and the twelfth jack on track 43.
            int start_track = 32;

            int cnt = 0;
            foreach (CyJack jack in this)
            {
                CyWire p_w = produces.GetOwnedWireAt(start_track + cnt++, 0);
                // Wires driven by output jacks are flagged Dedicated; wires used by input jacks
                // get the flag set to false.
                p_w.Dedicated = (jack.Direction == CyDirection.OUT);

                jack.ConnectToWire(p_w);
            }
        }

        public CyPkDPLocation Location
        {
            get
            {
                return (CyPkDPLocation)m_location;
            }
        }

        /// <summary>
        /// Inputs are created first, so jack numbers 0..5 are named "ina_0".."ina_5" and 6..11 are
        /// named "outs_0".."outs_5". The new jacks are not assigned to anything here; each
        /// constructor call receives this box as its owner.
        /// </summary>
        protected override void CreateJacks()
        {
            int num = 0;
            for (int i = 0; i < IN_WIDTH; ++i)
            {
                String jackName = "ina_" + i;
                new CyJack(this, CyDirection.IN, num++, jackName);
            }

            for (int i = 0; i < OUT_WIDTH; ++i)
            {
                String jackName = "outs_" + i;
                new CyJack(this, CyDirection.OUT, num++, jackName);
            }
        }

        /// <summary>
        /// Packs two input selections into one word: pd0's value from signalMap goes in the low
        /// nibble and pd1's goes in bits 4..7. A port with no signal leaves its nibble at zero. For
        /// example, values 3 and 5 give 0x53. Any signal that is present must have an entry in
        /// signalMap.
        /// </summary>
        private static void SetBSSignal(CyDictionary<CySignal, int> signalMap, CyPkDatapathCell cell,
            CyConfigBitsSection sec, int itemId, CyPortDef pd0, CyPortDef pd1)
        {
            CySignal sig0 = cell.GetSignal(pd0);
            CySignal sig1 = cell.GetSignal(pd1);
            uint word = 0;

            if (sig0 != null)
            {
                word = (uint)signalMap[sig0];
            }

            if (sig1 != null)
            {
                word |= (uint)(signalMap[sig1] << 4);
            }

            sec.SetWord(itemId, word);
        }

        #region Codegen support

        /// <summary>
        /// Acts only when a cell is carried. In that case the 8-bit and concatenated 16-bit defines
        /// are always added. The MSK/PER auxiliary defines also need the UDB's control block to
        /// carry a cell. The default 16-bit defines need at least one chained UDB, and the 32-bit
        /// defines need three chained UDBs after this one.
        /// </summary>
        public void AddToHeader(Dictionary<string, string> cgDict)
        {

            // DP has the same words used to build w8 and w16
            // the w8 may not be used but we want the reg value to appear in
            // the header anyway
            if (IsCarryingCell)
            {
                CyPkUdb owningUDB = (CyPkUdb)m_owner;
                CyCell datapath = CarriedAsCell;

                AddToHeader(cgDict, datapath.Name, REGISTER_08BIT_SUFFIX, REGISTER_08BIT_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_8, false);
                AddToHeader(cgDict, datapath.Name, REGISTER_16BITCAT_SUFFIX, REGISTER_16BITCAT_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, true);
                if (owningUDB.Control.IsCarryingCell)
                {
                    AddToHeader(cgDict, datapath.Name, REGISTER_16BITCAT_AUX_SUFFIX, REGISTER_16BITCAT_AUX_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, true);
                }

                if (owningUDB.NextInChain != null)
                {
                    // The default 16-bit and 32-bit defines use the hierarchical form of the cell
                    // name. The 8-bit and concatenated defines use the name unchanged.
                    AddToHeader(cgDict, CyRTLUtils.ConvertRTLNameToHierName(datapath.Name), REGISTER_16BITDEF_SUFFIX, REGISTER_16BITDEF_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, false);
                    AddToHeader(cgDict, CyRTLUtils.ConvertRTLNameToHierName(datapath.Name), REGISTER_16BITDEF_AUX_SUFFIX, REGISTER_16BITDEF_AUX_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, false);
                }

                if (owningUDB.NextInChain != null && owningUDB.NextInChain.NextInChain != null && owningUDB.NextInChain.NextInChain.NextInChain != null)
                {
                    AddToHeader(cgDict, CyRTLUtils.ConvertRTLNameToHierName(datapath.Name), REGISTER_32BIT_SUFFIX, REGISTER_32BIT_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_32, false);
                }
            }
        }

        /// <summary>
        /// Builds each register's full name by formatting the UDB's working-register name pattern
        /// for the chosen width with the offset text, for example "A0". The register's
        /// ShortDefineAddress becomes the value, stored under the header name built from the cell
        /// name and the suffix.
        /// </summary>
        private void AddToHeader(Dictionary<string, string> cgDict, string name, string[] regSuffixArray, string[] regOffsetArray, CyPkUdb.UDBWrkAddrSpace width, bool isCat)
        {
            Trace.Assert(regSuffixArray.Length == regOffsetArray.Length);

            CyDictionary<string, string> values = new CyDictionary<string, string>();
            string udbWrkName;
            if (width == CyPkUdb.UDBWrkAddrSpace.BITS_8)
            {
                udbWrkName = ((CyPkUdb)Owner).Udb8BitUwrkName;
            }
            else if (width == CyPkUdb.UDBWrkAddrSpace.BITS_32)
            {
                udbWrkName = ((CyPkUdb)Owner).Udb32BitUwrkName;
            }
            else
            {
                // For the 16-bit width, isCat chooses between the concatenated and the default
                // name pattern.
                udbWrkName = isCat ? ((CyPkUdb)Owner).Udb16CatUwrkName : ((CyPkUdb)Owner).Udb16DefUwrkName;
            }

            // If the UDB has no pattern for this width, nothing is written.
            if (!string.IsNullOrEmpty(udbWrkName))
            {
                CyBlockRegMap blockRegMap = (Chip as CyPkChip).Params.Device.RegisterMap;
                // get the defines from the array using the offsets
                for (int i = 0; i < regSuffixArray.Length; ++i)
                {
                    // The `as` result is used without a check, so every formatted name must
                    // resolve to a CyRegister in the map.
                    CyRegister reg = blockRegMap.GetElementByFullName(String.Format(udbWrkName, regOffsetArray[i])) as CyRegister;
                    values.Add(regSuffixArray[i], reg.ShortDefineAddress);
                }

                foreach (KeyValuePair<string, string> pair in values)
                {
                    string regSuffix = pair.Key;
                    string value = pair.Value;
                    string hierName = CyReadonlyCodeGenDict.PerformNameFixup(name, regSuffix);
                    // Uses indexer assignment, so a later call that produces the same header name
                    // overwrites the earlier value instead of failing.
                    cgDict[hierName] = value;
                }
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "isCat")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "width")]
        private void AddToHeader(Dictionary<string, string> cgDict, string name, string[] regSuffixArray, CyPkUdb.UDBWrk16CatName[] regOffsetArray, CyPkUdb.UDBWrkAddrSpace width, bool isCat)
        {
            Trace.Assert(regSuffixArray.Length == regOffsetArray.Length);

            CyDictionary<string, string> values = new CyDictionary<string, string>();
            string udbWrkName = ((CyPkUdb)Owner).Udb16CatUwrkName;
            CyBlockRegMap blockRegMap = (Chip as CyPkChip).Params.Device.RegisterMap;
            // get the defines from the array using the offsets
            for (int i = 0; i < regSuffixArray.Length; ++i)
            {
                CyRegister reg = blockRegMap.GetElementByFullName(String.Format(udbWrkName, ((CyPkUdb)Owner).GetUDBWrk16CatName(regOffsetArray[i]))) as CyRegister;
                values.Add(regSuffixArray[i], reg.ShortDefineAddress);
            }

            foreach (KeyValuePair<string, string> pair in values)
            {
                string regSuffix = pair.Key;
                string value = pair.Value;
                string hierName = CyReadonlyCodeGenDict.PerformNameFixup(name, regSuffix);
                cgDict[hierName] = value;
            }
        }

        #endregion

        #region ICyPhysicalBitstreamGenerator Members

        /// <summary>
        /// Uses the carried datapath cell if there is one. Without a cell, the static overload
        /// returns the three sections with no words set.
        /// </summary>
        public CyConfigBits GeneratePhysicalBitstream()
        {
            CyPkDatapathCell dp = IsCarryingCell ? CarriedAsCell as CyPkDatapathCell : null;

            CyDictionary<CySignal, int> inMap = GatherInputJackMap();
            CySignal[] outMap = GatherOutputJackMap();



            return GeneratePhysicalBitstream(dp, inMap, outMap, Name, this);
        }

        /// <summary>
        /// Appends three sections in a fixed order: an 18-word base, a 16-word datapath config RAM
        /// and a 4-word working-register section. Base layout as the code fills it: words 0-1 hold
        /// the three CS address selections, words 2-4 hold the load and route pairs, words 5-7 hold
        /// the output selections, word 8 holds the output polarity, and words 9-17 hold the static
        /// control words.
        /// </summary>
        public static CyConfigBits GeneratePhysicalBitstream(CyPkDatapathCell cell,CyDictionary<CySignal, int> inputSignalJackMap, CySignal[] outputJackSignalMap, string name,CyCarrier dpBox)
        {
            CyConfigBits bits = new CyConfigBits();

            // Base instance
            CyConfigBitsSection basis = new CyConfigBitsSection(name, null, CyDevSection.UDB_MACROCELL, ConfigBitsWordSize.Size_16_Bits, 18, dpBox);

            // Datapath RAM
            CyConfigBitsSection dataPathConfigRam = new CyConfigBitsSection(name + CyPkUdb.UDBDataPathRamSecSuffix, null, CyDevSection.UDB_MACROCELL, ConfigBitsWordSize.Size_16_Bits, 16, dpBox);

            // Working Registers
            CyConfigBitsSection wrkRegRAM = new CyConfigBitsSection(name + CyPkUdb.UDBWrkRegSecSuffix, null, CyDevSection.UDB_WRK, ConfigBitsWordSize.Size_16_Bits, 4, dpBox);

            bits.Append(basis);
            bits.Append(dataPathConfigRam);
            bits.Append(wrkRegRAM);

            // With no cell the sections are still appended, so callers always receive all three,
            // left empty.
            if (cell == null)
            {
                return bits;
            }


            CyPkCompDefDatapathCell compdef = cell.MyCompDef;

            int jumpIndex = 0;

            // (6 jacks per BS group) 2 groups.. 3 nibbles each... all we need is the low nibble per nibble

            for (int i = 0; i < 3; ++i)
            {
                // CS address signal i=0 writes the low nibble of word 0, i=1 ORs into bits 4..7 of
                // word 0, and i=2 writes the low nibble of word 1. Even indices overwrite the
                // whole word, so the loop order must stay ascending.
                CySignal s = cell.GetSignal(compdef.CSAddr, i);

                if (s != null)
                {
                    if ((i & 1) == 0)
                    {
                        basis.SetWord(i / 2, (uint)inputSignalJackMap[s]);
                    }
                    else
                    {
                        basis.SetWord(i / 2, basis.GetWord(i / 2) | (uint)(inputSignalJackMap[s] << 4));
                    }
                }
            }

            // Word 2 follows the two CS address words. The three calls below fill words 2, 3 and 4
            // and leave jumpIndex at 5.
            jumpIndex = 2;

            SetBSSignal(inputSignalJackMap, cell, basis, jumpIndex++, compdef.F0Load, compdef.F1Load);
            SetBSSignal(inputSignalJackMap, cell, basis, jumpIndex++, compdef.D0Load, compdef.D1Load);
            SetBSSignal(inputSignalJackMap, cell, basis, jumpIndex++, compdef.RouteSi, compdef.RouteCi);

            CyDictionary<CySignal, int> signalPositionInMap = null;
            CyDictionary<CySignal, bool> invertValueMap = null;
            // Fills both maps for the cell's outputs. The loop below reads them for every signal
            // found on an output jack.
            cell.OutputSignalPosition(out signalPositionInMap, out invertValueMap);

            uint gpsel = 0;

            // Output Bits
            for (int i = 0; i < 6; ++i)
            {
                CySignal s = outputJackSignalMap[i];

                if (s != null)
                {
                    // Bit i of gpsel is 1 when the signal on output jack i is not inverted, and 0
                    // when it is inverted or the jack is empty. For example, non-inverted signals
                    // on jacks 0 and 2 give 0x05.
                    gpsel |= (uint)(invertValueMap[s] ? 0 : 1) << i;

                    if ((i & 1) == 0)
                    {
                        // Two outputs share each word: jacks 0 and 1 go to word 5, jacks 2 and 3
                        // to word 6, jacks 4 and 5 to word 7. The even jack sets the low nibble
                        // and the odd jack ORs its value into bits 4..7.
                        basis.SetWord(jumpIndex + (i >> 1), (uint)signalPositionInMap[s]);
                    }
                    else
                    {
                        basis.SetWord(jumpIndex + (i >> 1), basis.GetWord(jumpIndex + (i >> 1)) | (uint)(signalPositionInMap[s] << 4));
                    }
                }
            }

            //  Jump over the other registers 
            jumpIndex += 3;
            // After skipping the three output words, jumpIndex is 8, so the polarity mask lands in
            // word 8.
            basis.SetWord(jumpIndex++, gpsel);

            // The nine static control words fill words 9 through 17, the last slots of the 18-word
            // base section.
            for (int i = 0; i < 9; ++i)
            {
                basis.SetWord(jumpIndex++, (uint)cell.m_staticControl[i]);
            }

            int ramIndex = 0;


            // The 16 control-store entries each take one word of the RAM section.
            for (int i = 0; i < 16; ++i)
            {
                dataPathConfigRam.SetWord(ramIndex++, (uint)cell.m_controlStore[i]);
            }

            int wrkRegIndex = 0;
            // Initial values are written in the order A0, A1, D0, D1 into words 0..3.
            wrkRegRAM.SetWord(wrkRegIndex++, (uint)cell.m_a0_init);
            wrkRegRAM.SetWord(wrkRegIndex++, (uint)cell.m_a1_init);
            wrkRegRAM.SetWord(wrkRegIndex++, (uint)cell.m_d0_init);
            wrkRegRAM.SetWord(wrkRegIndex++, (uint)cell.m_d1_init);

            return bits;
        }

        /// <summary>
        /// Maps each signal on input jacks 0..5 to a number. index is incremented before it is
        /// stored, so a signal on jack 0 maps to 1 and one on jack 5 maps to 6. These are the
        /// values packed into the nibbles above.
        /// </summary>
        private CyDictionary<CySignal, int> GatherInputJackMap()
        {
            CyDictionary<CySignal, int> inputMap = new CyDictionary<CySignal, int>();
            int index = 0;

            for (int i = 0; i < IN_WIDTH; ++i)
            {
                CySignal s = GetOwnedJackAt(index++).Signal;

                if (s != null)
                {
                    inputMap.AddOrReplace(s, index);
                }
            }

            return inputMap;
        }

        /// <summary>
        /// Slot i holds the signal on jack IN_WIDTH + i, or null when that jack is unconnected. The
        /// bitstream code skips null slots.
        /// </summary>
        private CySignal[] GatherOutputJackMap()
        {
            CySignal[] results = new CySignal[OUT_WIDTH];

            for (int i = 0; i < results.Length; ++i)
            {
                CySignal s = GetOwnedJackAt(i + IN_WIDTH).Signal;

                results[i] = s;
            }

            return results;
        }

        #endregion

        #region ICyPkClkdItem Members

        /// <summary>
        /// Passes the call to the carried cell only when a cell is carried. Otherwise inputs is
        /// left unchanged; the two methods below follow the same rule.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            if (IsCarryingCell)
            {
                ((ICyPkClkdItem)CarriedAsCell).GatherClockResetSignals(inputs, routeableOnly);
            }
        }

        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            if (IsCarryingCell)
            {
                ((ICyPkClkdItem)CarriedAsCell).GatherClockSignals(inputs, routeableOnly);
            }
        }

        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            if (IsCarryingCell)
            {
                ((ICyPkClkdItem)CarriedAsCell).GatherClockEnableSignal(inputs);
            }
        }
        #endregion
        /// <summary>
        /// Returns an empty list when no datapath cell is carried. Clock, clock-enable and reset
        /// ports resolve to jacks of the UDB's clock/reset block. PIn and POut ports resolve to the
        /// jack at the same offset on the UDB's status and control blocks. Any other port matches
        /// every input or output jack of this box that carries its signal, so several jacks can be
        /// returned.
        /// </summary>
        public override ICollection<CyJack> GetOwnedJacksForPort(CyPort port)
        {
            List<CyJack> results = new List<CyJack>();

            CyPkDatapathCell cell = Carrying as CyPkDatapathCell;
            if (cell == null)
            {
                return results;
            }

            CyPkUdb Parent = (CyPkUdb)Owner;
            CyPkCompDefDatapathCell compDef = (CyPkCompDefDatapathCell)cell.CompDef;
            // The clock and reset test comes first, so those ports never reach the direction-based
            // jack scans below.
            if (port == cell.GetPort(compDef.Clock) ||
                port == cell.GetPort(compDef.ClkEnable) ||
                port == cell.GetPort(compDef.Reset))
            {
                // The clocks and reset connect to the clkrst system below
                CyPkClkReset clkRst = ((CyPkUdb)Owner).ClkReset;
                results.AddRange(clkRst.FindFirstJackBySignal(port.Signal, 0, 4));
            }
            else if (port == cell.GetPort(compDef.PIn, port.Offset))
            {
                results.Add(Parent.Status.GetOwnedJackAt(port.Offset));
            }
            else if (port == cell.GetPort(compDef.POut, port.Offset))
            {
                results.Add(Parent.Control.GetOwnedJackAt(port.Offset));
            }
            else if (port.Direction == CyDirection.IN)
            {
                for (int i = 0; i < IN_WIDTH; ++i)
                {
                    CyJack jack = GetOwnedJackAt(i);
                    if (jack.Signal == port.Signal)
                    {
                        results.Add(jack);
                    }
                }
            }
            else if (port.Direction == CyDirection.OUT)
            {
                // Walk through the output jacks looking for the ports we were seeking and add them to the results
                for (int i = IN_WIDTH; i < IN_WIDTH + OUT_WIDTH; ++i)
                {
                    CyJack jack = GetOwnedJackAt(i);
                    if (jack.Signal == port.Signal)
                    {
                        results.Add(jack);

                    }
                }
            }

            return results;
        }
    }
}
