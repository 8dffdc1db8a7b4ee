/*
 * Describes one UDB of an M0S8 chip for the fitter and produces the names used to reach its
 * hardware registers. The constructor works out bank and UDB numbers with the CyP35Udb helpers,
 * then builds name templates for the working registers. The template layout depends on whether the
 * device predates the Hobto architecture. The overrides return fixed prefixes, block and route
 * names and category names. CreateUdbClockInputs adds the high-frequency clock and eight
 * clock-tree input ports to a UDB block.
 */
using System;
using System.CodeDom;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.Tools.Router;
using System.Diagnostics;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
    [Guid("1A0E1459-BB48-4e8d-8966-9FD99E12F6B8"), 
    DebuggerDisplay("Name={Name}"), CySerializable, CyTypeMapper]
    class CyM0S8Udb : CyPkUdb
    {
        #region Static BITFILES variables

        /// <summary>
        /// Indexed by the UDBWrk16CatName value cast to a byte; index 3 gives "CTL_ST".
        /// </summary>
        private static string[] WRK16CAT_NAMES = new[] { "A", "D", "F", "CTL_ST", "ACTL_MSK", "MC" };

        public const string BANK_CONTROL_PREFIX = "UDB_BCTL0";

        public const string WRK8_BASE_NAME = "UDB_W8";

        #endregion
        
        #region Public methods

        /// <summary>
        /// Creates the UDB and derives the names of its hardware registers.
        /// </summary>
        public CyM0S8Udb(CyHod owner, CyPkUdbLocation loc, CyPkChipParams parms, String udbName)
            : base(owner, loc, udbName)
        {
            // Bank and UDB number come from the chip parameters and location, and the name formats
            // below depend on both.
            m_bank = CyP35Udb.GetBankNum(parms, loc);
            m_udbNumber = CyP35Udb.GetUdbNum(parms, loc);

            // Bank 2 gives "UWRK_B2_WRK_DP_BITS".
            m_udbUwrkDPBits = String.Format("UWRK_B{0}_WRK_DP_BITS", Bank);
            m_udbUwrkStatCtlBits = String.Format("UWRK_B{0}_WRK_STATCTL_BITS", Bank);

            // See if this is pre-Hobto architecture
            if (CyDcUtils.IsPreHobto(parms.Device))
            {
                // Doubled braces keep a literal {0} for later formatting, so UDB 3 gives
                // "UDB_W8_{0}_03".
                m_udbUwrk8BitName = String.Format("UDB_W8_{{0}}_{0:d2}", UdbNumber);
                m_udbUwrk32BitName = String.Format("UDB_W32_{{0}}_{0:d2}", UdbNumber);
                m_udbUwrk16CatName = String.Format("UDB_CAT16_{{0}}_{0:d2}", UdbNumber);

                // to keep array names UDB_w16_0_0.UDB_w16_0_15 rather than UDB_w16_0_0.UDB_w16_0_16.
                if (UdbNumber + 1 < 16)
                {
                    // Assigned only for UDB numbers below 15; for others this constructor leaves
                    // the name untouched.
                    m_udbUwrk16DefName = String.Format("UDB_W16_{{0}}_{0:d2}", UdbNumber);
                }
            }
            else
            {
                // Plain concatenation without padding: UDB 3 gives "UDB_W8_{0}3".
                m_udbUwrk8BitName = "UDB_W8_{0}" + UdbNumber;
                m_udbUwrk32BitName = "UDB_W32_{0}";
                // The number is appended only when a chop holds more than 4 UDBs; a 2 by 2 chop
                // keeps "UDB_W32_{0}".
                if (parms.UDBColumnsInChop * parms.UDBRowsInChop > 4)
                    m_udbUwrk32BitName += UdbNumber;

                m_udbUwrk16CatName = "UDB_CAT16_{0}" + UdbNumber;

                // to keep array names UDB_w16_0_0.UDB_w16_0_15 rather than UDB_w16_0_0.UDB_w16_0_16.
                if (UdbNumber + 1 < 16)
                {
                    m_udbUwrk16DefName = "UDB_W16_{0}" + UdbNumber;
                }
            }
            // Pair 1, index 0 gives "UDB_P1_U0".
            m_blockName = String.Format("UDB_P{0}_U{1}", PairNumber, PairIndex);
        }

        // Common methods

        public override string BankControlPrefix()
        {
            return BANK_CONTROL_PREFIX;
        }

        public override string Wrk8BaseName()
        {
            return WRK8_BASE_NAME;
        }

        public override String GetUDBNameForHW()
        {
            return m_blockName;
        }

        public override String GetUDBPairRouteNameForHW()
        {
            return String.Format("UDB_P{0}_ROUTE", PairNumber);
        }

        public override String GetUDBWrk16CatName(UDBWrk16CatName req)
        {
            // Values past the end of WRK16CAT_NAMES return null rather than throwing.
            if ((byte)req < CyM0S8Udb.WRK16CAT_NAMES.Length)
                return CyM0S8Udb.WRK16CAT_NAMES[(byte)req];
            return null;
        }

        protected internal override void CreateUdbClockInputs(
            CySjBlockType udb, out CySjNet clkBusNet, out CyPair<string, CySjNet> clkBus, out CySjNet[] dclkGlb)
        {
            // The clock bus port is named after the HFCLK of the mapped design's clock block cell.
            CyM0S8CompDefClockBlockCell cdcb = ((CyPkDesignMapped) DB.MappedDesign).M0S8CompDefClockBlockCell;

            clkBusNet = udb.CreatePortAndNet(cdcb.ClkHFCLK.Name, CyDirection.INPUT).Net;
            clkBus = new CyPair<string, CySjNet>(cdcb.ClkHFCLK.Name, clkBusNet);

            // Eight global clock inputs are created, named clktree_input_0 to clktree_input_7.
            dclkGlb = new CySjNet[8];
            for (int i = 0; i < 8; i++)
                dclkGlb[i] = udb.CreatePortAndNet("clktree_input_" + i, CyDirection.INPUT).Net;
        }
        #endregion
    }
}
