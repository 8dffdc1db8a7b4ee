// ReSharper disable SuggestVarOrType_Elsewhere
// ReSharper disable SuggestVarOrType_SimpleTypes

using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;

using NorleNo.Device.FitterPSoC.MxS40.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;

using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;

using NorleNo.Device.FitterPSoC.M0S8.Analog;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Pins;


namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    /// <summary>
    /// Analog manager whose factory overrides supply a CyHOBTOAnalogCodeGen, a CyHOBTOAnalogPlacer,
    /// a CyHOBTOAnalogRouter and a CyM0S8AnalogRrg, with its own PASS detection and IDAC placement
    /// rule.
    /// </summary>
    internal class CyHOBTOAnalogMgr : CyM0S8AnalogMgr
    {
        internal CyHOBTOAnalogMgr(CyPkDesignMapped mapped, System.IO.TextWriter rptOutput, CyOptions options)
            : base(mapped, rptOutput, options)
        {
        }


        /// <summary>
        /// Uses an "as" cast, so it is null while m_graph is unset or is not a CyM0S8AnalogRrg;
        /// CreateRouter passes it straight to the router.
        /// </summary>
        private CyM0S8AnalogRrg MyGraph
        {
            get { return m_graph as CyM0S8AnalogRrg; }
        }

        private CyHOBTOAnalogPlacer MyPlacer
        {
            get { return m_placer as CyHOBTOAnalogPlacer; }
        }





        protected override CyPkCodeGen CreateCodeGenerator()
        {
            // The flag is true only at verbose level 4 or higher.
            return new CyHOBTOAnalogCodeGen(this, Options.VerboseLevel >= 4);
        }

        protected override CyPkAnalogPlacer CreatePlacer()
        {
            return new CyHOBTOAnalogPlacer(this);
        }

        protected override CyPkAnalogRouter CreateRouter()
        {
            return new CyHOBTOAnalogRouter(this, MyGraph, MyPlacer);
        }

        protected override CyPkAnalogRrg CreateRrg()
        {
            return new CyM0S8AnalogRrg(this);
        }


        internal override string CTB_PREFIX
        {
            get
            {
                // The {0} slot is a format placeholder; formatting with 0, for example, gives
                // "PASS0.CTB".
                return "PASS{0}.CTB";
            }
        }

        internal override bool HasPASS
        {
            get
            {
                ICyDcIpBlocks ips = MappedDesign.Chip.DeviceNode.IpBlocks;
                // True when any one of the three named IP blocks has at least one hardware
                // instance on the device.
                return ips.GetIPBlockInfo("s8pass4al").HwCount > 0 || ips.GetIPBlockInfo("m0s8pass4a").HwCount > 0 ||
                    ips.GetIPBlockInfo("m0s8pass4b").HwCount > 0;
            }
        }

        internal override bool IsValidPlacement(CyPkFFBCell cell, CyPkFFBLocation ffbLoc)
        {
            var idac = cell as CyP4CsIdacV2Cell;
            var m0IdacV1 = cell as CyMxS40CsidacV1_0Cell;
            // && binds tighter than ||, so any cell is accepted at an odd BlkId, and elsewhere
            // only if it is not an IDAC needing leg 3; a leg-3 IDAC is rejected at BlkId 2 but
            // accepted at BlkId 3, while cells of other types pass both null checks.
            return (idac == null || !idac.IsLeg3Needed) && (m0IdacV1 == null || !m0IdacV1.Leg3Needed) || ffbLoc.BlkId % 2 == 1;
        }
    }
}
