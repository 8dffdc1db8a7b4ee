/*
 * Models the EMIF fixed-function block. CyPkCompDefEmifCell declares ten digital outputs and two
 * digital inputs, udb_stall and udb_ready. CyPkEmifCell is built with a udb_mode flag and writes
 * that flag, inverted, into the block's NO_UDB register when GenerateBitstream runs. The cell also
 * reports "EMIF" as its register block name and returns fixed register and mask values from
 * PmRegister and PmMask.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    #region CyPkCompDefEmifCell
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("25F417C2-9E22-4483-9151-7415766EE7A9")]
    [CySerializable(Version = 1)]
    internal class CyPkCompDefEmifCell : CyPkFFBCompDef
    {
        public const string RawName = "emifcell";

        public readonly CyPortDef UDBStall;
        public readonly CyPortDef UDBReady;
        public readonly CyPortDef Clock;
        public readonly CyPortDef CE;
        public readonly CyPortDef OE;
        public readonly CyPortDef ADSC;
        public readonly CyPortDef Sleep;
        public readonly CyPortDef WR;
        public readonly CyPortDef DataOE;
        public readonly CyPortDef DataOEn;
        public readonly CyPortDef XmemWR;
        public readonly CyPortDef XmemRD;

        protected CyPkCompDefEmifCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkCompDefEmifCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.EMIF)
        {
            // EM_clock is declared as an output and gets no clock flags, unlike the clock input
            // ports on other cells.
            Clock = AddPortDef("EM_clock", CyDirection.OUTPUT, CySignalType.DIGITAL);
            CE = AddPortDef("EM_CEn", CyDirection.OUTPUT, CySignalType.DIGITAL);
            OE = AddPortDef("EM_OEn", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ADSC = AddPortDef("EM_ADSCn", CyDirection.OUTPUT, CySignalType.DIGITAL);
            Sleep = AddPortDef("EM_sleep", CyDirection.OUTPUT, CySignalType.DIGITAL);
            WR = AddPortDef("EM_WRn", CyDirection.OUTPUT, CySignalType.DIGITAL);
            DataOE = AddPortDef("dataport_OE", CyDirection.OUTPUT, CySignalType.DIGITAL);
            DataOEn = AddPortDef("dataport_OEn", CyDirection.OUTPUT, CySignalType.DIGITAL);
            XmemWR = AddPortDef("wr", CyDirection.OUTPUT, CySignalType.DIGITAL);
            XmemRD = AddPortDef("rd", CyDirection.OUTPUT, CySignalType.DIGITAL);
            UDBStall = AddPortDef("udb_stall", CyDirection.INPUT, CySignalType.DIGITAL);
            UDBReady = AddPortDef("udb_ready", CyDirection.INPUT, CySignalType.DIGITAL);
        }
    }
    #endregion CyPkCompDefEmifCell

    #region CyPkEmifCell
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("4BBE0B19-7E1C-4f63-A168-6203E5FB73F0")]
    [CySerializable(Version = 1)]
    internal class CyPkEmifCell : CyPkFFBCell, ICyPkCgCell, ICyPkPmCell
    {               
        protected CyPkEmifCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// udb_mode is stored once here and read only by GenerateBitstream.
        /// </summary>
        public CyPkEmifCell(DralaLix design, CyName name, bool udb_mode)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefEmifCell.RawName), name)
        {
            m_udb_mode = udb_mode;
        }

        #region Override Methods
        public override CyConfigBits GenerateBitstream()
        {
            CyConfigBits bits = new CyConfigBits();
            CyPkChip chip = Carrier.Chip as CyPkChip;
            CyBlockRegMap blockRegMap = chip.Params.Device.RegisterMap;

            // The EMIF block is found by name in the device register map, and the NO_UDB register
            // is then found within that block.
            CyBlockInst blockEMIF = blockRegMap.GetBlockByName("EMIF");

            CyRegister noUdbReg = blockEMIF.GetRegisterByName("NO_UDB");
            CyPkFFBLocation loc = Carrier.Location as CyPkFFBLocation;
            // The section is named after loc.BlkType as a string and covers one 32-bit word of the
            // NO_UDB register.
            CyConfigBitsSection noUdbSection = new CyConfigBitsSection(loc.BlkType.ToString(), (CyBlockElement)noUdbReg,
                CyDevSection.EMIFCELL, ConfigBitsWordSize.BITS32, 1, Carrier);
            // Bit 0 of word 0 is the inverse of udb_mode: a cell built with udb_mode true writes
            // 0, and one built with false writes 1.
            noUdbSection.SetBit(0, 0, m_udb_mode == false);
            bits.Append(noUdbSection);

            return bits;
        }

        #endregion Override Methods
        #region Data Members
        /// <summary>
        /// Assigned only in the public constructor; the archive constructor's body does not set it.
        /// </summary>
        private bool m_udb_mode;
        #endregion Data Members
        #region PM hooks

        #region ICyPkCellDevViewerHelper Members
        /// <summary>
        /// Yields the single name "EMIF", the same block name GenerateBitstream looks up.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> RDLNames
        {
            get
            {
                yield return "EMIF";
            }
        }

        public System.Collections.Generic.IEnumerable<string> TrimPrefixes
        {
            get
            {
                // Yields an empty sequence.
                yield break;
            }
        }
        #endregion ICyPkCellDevViewerHelper Members

        #region ICyPmUsageItem Members

        /// <summary>
        /// Returns the constant 5 whatever the cell's state or placement; PmMask likewise returns
        /// 0x40, which is bit 6.
        /// </summary>
        public int PmRegister()
        {
            return 5;
        }

        public int PmMask()
        {
            return 0x40;
        }
        #endregion ICyPmUsageItem

        #endregion
    }
    #endregion CyPkEmifCell
}
