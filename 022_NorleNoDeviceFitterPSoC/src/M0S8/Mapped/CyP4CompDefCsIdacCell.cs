/*
 * Defines capacitive-sensing IDAC cells in two resolutions, 8 and 7. Each resolution has a pair of
 * classes: a component definition that adds an en input and an analog iout output, and a cell that
 * the Create factory builds from the resolution. Each concrete cell finds its definition through
 * the definition's raw-name constant. When placed in a fixed-function block, a cell writes C
 * header defines for its IDAC number and for the address and bit shift of its fields in the CSD
 * block's IDAC, TRIM1, TRIM2 and CONFIG registers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;


namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    #region Comp Def                
    /// <summary>
    /// Abstract base for both IDAC definitions; the subclasses differ only in raw name and FFB
    /// type.
    /// </summary>
    [CyTypeMapper, CySerializable(Version = 1)]
    [Guid("3EB5E34C-B477-4a77-89B7-5FCCFDE0FFBE")]
    abstract class CyP4CompDefCsIdacCell : CyHOBTOCompDef
    {
        public readonly CyPortDef En;
        public readonly CyPortDef Iout;

        protected CyP4CompDefCsIdacCell(CyArchiver ar) : base(ar) { }
        protected CyP4CompDefCsIdacCell(DralaLix d, string rawName, CyPkFFBLocation.FFBType type)
            : base(d, rawName, type)
        {
            this.Iout = this.AddPortDef("iout", CyDirection.OUTPUT, null, 0, CySignalType.ANALOG);
            this.En = this.AddPortDef("en", CyDirection.INPUT, null, 0, CySignalType.DIGITAL);
        }


    }
    #endregion

    #region New Cell
    /// <summary>
    /// Abstract IDAC cell; GenerateHeader uses Resolution to pick which of the two IDAC slots per
    /// block the cell maps to.
    /// </summary>
    [CyTypeMapper, CySerializable(Version = 1)]
    [Guid("7D4B539B-B581-45fc-8A2E-2FB52E330F04")]
    abstract class CyP4CsIdacCell : CyHOBTOCell, ICyPkAnalogRoutingInfo, ICyPartitionPlacementInfo, ICyPkCgSpecialCell
    {
        /// <summary>
        /// Set by the design constructor from the concrete class, to 8 or 7.
        /// </summary>
        public readonly int Resolution;

        protected CyP4CsIdacCell(CyArchiver ar)
            : base(ar)
        {
        }

        protected CyP4CsIdacCell(DralaLix design, string rawName, CyName name, int resolution)
            : base(design, design.CompDefMgr.Locate(rawName), name)
        {
            this.Resolution = resolution;
        }

        /// <summary>
        /// Returns null for any resolution other than 8 or 7, so callers must check the result.
        /// </summary>
        public static CyP4CsIdacCell Create(DralaLix d, CyName nm, int resolution)
        {
            switch (resolution)
            {
                case  8: return new CyP4CsIdac8Cell(d, nm);
                case  7: return new CyP4CsIdac7Cell(d, nm);
                default: return null;
            }
        }

        public CyP4CompDefCsIdacCell MyCompDef { get { return (CyP4CompDefCsIdacCell)this.CompDef; } }

        public CySignal Iout { get { return this.GetSignal(this.MyCompDef.Iout); } }
        public CySignal En { get { return this.GetSignal(this.MyCompDef.En); } set { this.SetSignal(value, this.MyCompDef.En); } }

        #region ICyPkAnalogRoutingInfo members 
        /// <summary>
        /// Reports only the iout signal, as an output, and leaves the inputs set unchanged.
        /// </summary>
        public override void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            CyPkRoutingUtils.AddSignalToSet(outputs, this.Iout);
        }
        #endregion

        #region ICyPartitionPlacementInfo Interface 
        public bool ValidForPartitioning { get { return true; } }
        #endregion

        #region ICyPkCgSpecialCell Interface 
        /// <summary>
        /// Picks one of two IDAC slots per block from the FFB block id and Resolution, then writes
        /// defines under the cell's hierarchical short name. Every key is added with
        /// Dictionary.Add, so a short name that is already present makes it throw.
        /// </summary>
        public void GenerateHeader(System.Collections.Generic.Dictionary<string, string> cgDict)
        {
            // Currently this is only valid for FFBs.
            if (!(this.Carrier is CyPkFixedFunctionBlockBox)) return;

            // Get the IDAC register map
            var chip = this.Carrier.Chip as CyPkChip;
            int folBlkId   = ((CyPkFixedFunctionBlockBox)this.Carrier).Location.BlkId;
            // There are two slots per block, with the 8-bit one first. Resolution 8 at block 0
            // gives 1 - 1 + 0 = 0, Resolution 7 at block 0 gives 1, and Resolution 8 at block 1
            // gives 2.
            int cellIdacId = 1 - (Resolution - 7) + 2 * folBlkId;
            // The slot's parity picks the lower half (0) or upper half (1) of each shared
            // register.
            int shift      = cellIdacId % 2;
            string shortName = CyRTLUtils.ConvertRTLNameToHierName(this.Name);

            string cfgBaseName = "CSD";
            // Uses "CSD" alone when the device has one m0s8csd block, and "CSD" plus the block id
            // when it has more.
            if (chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8csd").HwCount > 1)
                cfgBaseName += folBlkId;

            var inst = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName(cfgBaseName);


            // Makes the slot number one-based, e.g. slot 1 gives "2u".
            cgDict.Add(shortName + "__IDAC_NUMBER", String.Format("{0}u", cellIdacId + 1));

            // cell IDAC occupies lower 8-bits for FOL channel 0 and upper 8-bits for FOL channel 1.
            int shiftAmount = 16;

            string regName = "IDAC";
            var reg = inst.GetRegisterByName(regName);
            cgDict.Add(shortName + "__CSD_" + regName, reg.ShortDefineAddress );
            // The shift is 0 for even slots and 16 for odd ones.
            cgDict.Add(shortName + "__CSD_" + regName + "_SHIFT", String.Format("{0}u", (shift * shiftAmount).ToString() ) );

            // cell IDAC occupies lower 4-bits for FOL channel 0 and upper 4-bits for FOL channel 1.
            shiftAmount = 4;

            regName = "TRIM1";
            reg = inst.GetRegisterByName(regName);
            cgDict.Add(shortName + "__CSD_" + regName, reg.ShortDefineAddress );
            // With a step of 4, the TRIM shifts are 0 or 4, and TRIM2 below uses the same value.
            cgDict.Add(shortName + "__CSD_" + regName + "_SHIFT", String.Format("{0}u", (shift * shiftAmount).ToString() ) );

            regName = "TRIM2";
            reg = inst.GetRegisterByName(regName);
            cgDict.Add(shortName + "__CSD_" + regName, reg.ShortDefineAddress );
            cgDict.Add(shortName + "__CSD_" + regName + "_SHIFT", String.Format("{0}u", (shift * shiftAmount).ToString() ) );


            // get the CONFIG reg
            reg = inst.GetRegisterByName("CONFIG");

            // The polarity bit is 16 for even slots and 17 for odd ones.
            shiftAmount = 16 + shift;
            cgDict.Add(shortName + "__POLARITY", reg.ShortDefineAddress );
            cgDict.Add(shortName + "__POLARITY_SHIFT", String.Format("{0}u", shiftAmount.ToString() ) );


            // control is always bit 0
            reg = inst.GetRegisterByName("CONFIG");
            cgDict.Add(shortName + "__CONTROL", reg.ShortDefineAddress);
        }
        #endregion
    }
    #endregion

    #region CyP4CompDefCsIdac8Cell

    /// <summary>
    /// 8-bit IDAC definition, registered under its raw name with FFB type IDAC_8.
    /// </summary>
    [CyTypeMapper, CySerializable(Version = 1)]
    [Guid("BB6950CE-B5AE-4a1a-983F-797F0F82CF42")]
    class CyP4CompDefCsIdac8Cell : CyP4CompDefCsIdacCell
    {
        public const string RawName = "p4csidac8cell";

        protected CyP4CompDefCsIdac8Cell(CyArchiver ar) : base(ar) { }
        public CyP4CompDefCsIdac8Cell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.IDAC_8) { }
    }
    #endregion

    #region CyP4CsIdac8Cell
    /// <summary>
    /// Builds its cell from the 8-bit definition's raw name, with Resolution 8.
    /// </summary>
    [CyTypeMapper, CySerializable(Version = 1)]
    [Guid("0B74A20B-2BC0-4934-95BB-FE7ABD8D8547")]
    class CyP4CsIdac8Cell : CyP4CsIdacCell
    {
        public CyP4CsIdac8Cell(CyArchiver ar) : base(ar) { }
        public CyP4CsIdac8Cell(DralaLix design, CyName name)
            : base(design, CyP4CompDefCsIdac8Cell.RawName, name, 8) { }
    }
    #endregion
    #region CyP4CompDefCsIdac7Cell

    /// <summary>
    /// 7-bit IDAC definition, registered under its raw name with FFB type IDAC_7.
    /// </summary>
    [CyTypeMapper, CySerializable(Version = 1)]
    [Guid("B9CE4D10-5815-4385-8091-F6A02A2A5483")]
    class CyP4CompDefCsIdac7Cell : CyP4CompDefCsIdacCell
    {
        public const string RawName = "p4csidac7cell";

        protected CyP4CompDefCsIdac7Cell(CyArchiver ar) : base(ar) { }
        public CyP4CompDefCsIdac7Cell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.IDAC_7) { }
    }
    #endregion

    #region CyP4CsIdac7Cell
    /// <summary>
    /// Builds its cell from the 7-bit definition's raw name, with Resolution 7.
    /// </summary>
    [CyTypeMapper, CySerializable(Version = 1)]
    [Guid("81CB9B59-E47D-424a-A92C-FB190B5604FA")]
    class CyP4CsIdac7Cell : CyP4CsIdacCell
    {
        public CyP4CsIdac7Cell(CyArchiver ar) : base(ar) { }
        public CyP4CsIdac7Cell(DralaLix design, CyName name)
            : base(design, CyP4CompDefCsIdac7Cell.RawName, name, 7) { }
    }
    #endregion

}
