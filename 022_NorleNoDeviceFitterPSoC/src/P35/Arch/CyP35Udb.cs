/*
 * Represents one UDB cell of this chip family in the fitter. It works out the cell's bank and
 * in-bank number from its grid location, then builds the hardware register names from them. The
 * constructor calls the two static helpers first and then caches name strings that the overrides
 * return or that other code formats further. GetUdbNum depends on GetBankNum, because the bank's
 * parity chooses which lookup table it reads. CreateUdbClockInputs adds input ports and nets for
 * the clock bus and for each digital clock to a given block type.
 */
#region Using Directives

using System.Diagnostics;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Mapped;

#endregion

namespace NorleNo.Device.FitterPSoC.P35.Arch
{
    [CySerializable]
    [DebuggerDisplay("Name={Name}")]
    [CyTypeMapperAttribute]
    [Guid("A7FF8AA0-C39F-495a-8C32-9EB8C98F634C")]
    internal class CyP35Udb : CyPkUdb
    {
        public CyP35Udb(CyHod owner, CyPkUdbLocation loc, CyPkChipParams parms, string udbName)
            : base(owner, loc, udbName)
        {
            // These come first because every name string below is formatted from Bank and
            // UdbNumber.
            m_bank = GetBankNum(parms, loc);
            m_udbNumber = GetUdbNum(parms, loc);

            m_udbUwrkDPBits = string.Format("UWRK_B{0}_WRK_DP_BITS", Bank);
            m_udbUwrkStatCtlBits = string.Format("UWRK_B{0}_WRK_STATCTL_BITS", Bank);
            // The doubled braces leave a literal {0} in the stored string, so it is a template for
            // a later format call; e.g. bank 1, UDB 3 gives "UWRK_UWRK8_B1_UDB03_{0}".
            m_udbUwrk8BitName = string.Format("UWRK_UWRK8_B{0}_UDB{1:d2}_{{0}}", Bank, UdbNumber);
            m_udbUwrk16CatName = string.Format("UWRK_UWRK16_CAT_B{0}_UDB{1:d2}_{{0}}", Bank, UdbNumber);
            // UDB 15 has no partner, so m_udbUwrk16DefName is not assigned for it.
            if (UdbNumber + 1 < 16) // last UDB doesn't have group
            {
                // E.g. bank 0, UDB 4 gives "UWRK_UWRK16_DEF_B0_UDB04_05_{0}".
                m_udbUwrk16DefName = string.Format("UWRK_UWRK16_DEF_B{0}_UDB{1:d2}_{2:d2}_{{0}}", Bank, UdbNumber, UdbNumber + 1);
            }
            m_blockName = string.Format("UCFG_B{0}_P{1}_U{2}", Bank, PairNumber, PairIndex);
        }

        #region CyPkUdb Overrides

        public override string BankControlPrefix()
        {
            return "UCFG_BCTL" + Bank;
        }

        public override string Wrk8BaseName()
        {
            return "UWRK_UWRK8_B" + Bank;
        }

        public override string GetUDBNameForHW()
        {
            return m_blockName;
        }

        public override string GetUDBPairRouteNameForHW()
        {
            return string.Format("UCFG_B{0}_P{1}_ROUTE", Bank, PairNumber);
        }

        public override string GetUDBWrk16CatName(UDBWrk16CatName req)
        {
            // Uses the enum's integer value as a position in WRK16CAT_NAMES; a value at or past
            // the array length returns null.
            return ((int)req < WRK16CAT_NAMES.Length) ? WRK16CAT_NAMES[(int)req] : null;
        }

        protected internal override void CreateUdbClockInputs(CySjBlockType udb, out CySjNet clkBusNet,
                                                              out CyPair<string, CySjNet> clkBus, out CySjNet[] dclkGlb)
        {
            // The cast throws if the mapped design is not a CyPkDesignMapped.
            CyPkDesignMapped mDesign = (CyPkDesignMapped) DB.MappedDesign;
            CyP3CompDefClockBlockCell clkDef = mDesign.CompDefClockBlockCell;

            clkBusNet = udb.CreatePortAndNet(clkDef.ClkBusGlb.Name, CyDirection.Input).Net;
            clkBus = new CyPair<string, CySjNet>(clkDef.ClkBusGlb.Name, clkBusNet);

            // One input port per digital clock, named with the clock name plus "_" and its index.
            dclkGlb = new CySjNet[mDesign.Chip.Params.NumDigitalClocks];
            for (int i = 0; i < dclkGlb.Length; ++i)
            {
                dclkGlb[i] = udb.CreatePortAndNet(clkDef.DclkGlb.Name + "_" + i, CyDirection.Input).Net;
            }
        }

        #endregion

        public static int GetBankNum(CyDcDeviceParams chipParams, CyPkUdbLocation loc)
        {
            // Convert to DB coordinates
            int row = 8 - (chipParams.UDBChopStartRow + loc.RowId) - 1;
            // Both axes are mirrored within an 8-wide grid; e.g. chop start 0 and ColId 1 give col
            // 6, so colSect 1.
            int col = 8 - (chipParams.UDBChopStartColumn + loc.ColId) - 1;
            int colSect = col / 4;
            int rowSect = row / 4;
            int bankNum = -1;

            // Each 4x4 quadrant is one bank: (col 0, row 0) is 0, (1, 0) is 1, (0, 1) is 2 and (1,
            // 1) is 3.
            if (colSect == 0 && rowSect == 0)
            {
                bankNum = 0;
            }
            else if (colSect == 0 && rowSect == 1)
            {
                bankNum = 2;
            }
            else if (colSect == 1 && rowSect == 0)
            {
                bankNum = 1;
            }
            else if (colSect == 1 && rowSect == 1)
            {
                bankNum = 3;
            }
            // Any other section combination returns -1.
            return bankNum;
        }

        public static int GetUdbNum(CyDcDeviceParams chipParams, CyPkUdbLocation loc)
        {
            int bankNum = GetBankNum(chipParams, loc);
            int col = chipParams.UDBChopStartColumn + loc.ColId;
            int row = chipParams.UDBChopStartRow + loc.RowId;
            // Unlike GetBankNum, this uses the unmirrored coordinates modulo 4, which gives the
            // position inside the quadrant.
            int rowSect = row % 4;
            int colSect = col % 4;
            // E.g. start 0, RowId 0, ColId 0: GetBankNum mirrors these to row 7, col 7, which is
            // bank 3, so the result is m_oddUdbNumArr[0,0], which is 14.
            if (bankNum % 2 != 0)
            {
                return m_oddUdbNumArr[rowSect, colSect];
            }
            return m_evnUdbNumArr[rowSect, colSect];
        }

        /// <summary>
        /// The order must follow the UDBWrk16CatName values.
        /// </summary>
        static string[] WRK16CAT_NAMES = { "A0_A1", "D0_D1", "F0_F1", "ST_CTL", "MSK_ACTL", "MC_00" };

        /// <summary>
        /// Indexed as [row % 4, col % 4]; each number from 0 to 15 appears exactly once.
        /// </summary>
        static int[,] m_evnUdbNumArr =
            {
                {9, 10, 13, 14},
                {8, 11, 12, 15},
                {7, 4, 3, 0},
                {6, 5, 2, 1}
            };
        /// <summary>
        /// Each row is the matching row of the even table reversed.
        /// </summary>
        static int[,] m_oddUdbNumArr =
           {
                {14, 13, 10, 9},
                {15, 12, 11, 8},
                {0, 3, 4, 7},
                {1, 2, 5, 6}
           };
    }
}
