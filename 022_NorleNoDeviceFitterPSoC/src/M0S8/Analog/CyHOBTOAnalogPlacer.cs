/*
 * Places analog blocks on HOBTO fixed-function blocks. Before handing off to the base placer,
 * Place checks that the analog buffer cells can be paired onto the available HOBTO blocks. If that
 * check fails, it reports an error and stops, so base placement never starts on a design that
 * cannot fit. When constraints are set up, it adds at most one reference-voltage constraint,
 * chosen by which analog IP block the device has.
 */
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    internal class CyHOBTOAnalogPlacer : CyM0S8AnalogPlacer
    {
        #region Constructors
        public CyHOBTOAnalogPlacer(CyHOBTOAnalogMgr mgr)
            : base(mgr)
        {
        }
        #endregion

        #region Virtual Method Overrides
        public override bool Place()
        {
            // check to see that we don't have too many analog blocks that need DSI Abus's
            //  versus ones that don't
            if (!DSABCountsAreSane())
            {
                // Reports the invalid combination through the fitter message manager, then returns
                // false without running base placement.
                NorleNo.Device.FitterPSoC.Common.Analog.apr.InvalidDSABCombination(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName);
                return false;
            }

            return base.Place();
        }

        private bool DSABCountsAreSane()
        {
            // The highest index plus one gives the block count; for example, a highest index of 3
            // means 4 blocks.
            int totalFFBs = m_mgr.MappedDesign.Chip.GetMaxFFBIndex(CyPkFFBLocation.FFBType.HOBTO, true) + 1;
            // count up the number of LHS, RHS abufs left over
            int countDsabs = 0;
            int countNonDsabs = 0;
            foreach (CyComp comp in m_mgr.MappedDesign.CompMgr)
            {
                CyP4AbufCell bufComp = comp as CyP4AbufCell;
                if (bufComp == null)
                {
                    continue;
                }
                if (bufComp.NeedsDSAB)
                {
                    countDsabs++;
                }
                else
                {
                    countNonDsabs++;
                }
            }
            // round up both counts to an even number cause we need two HOBTO's at a time for LHS, RHS pairing
            countDsabs += (countDsabs % 2);
            countNonDsabs += (countNonDsabs % 2);
            // Example: 3 DSAB buffers and 2 others round up to 4 and 2, so 6 blocks are needed;
            // with only 4 available, the check fails.
            int required = (countDsabs + countNonDsabs);
            return (!(totalFFBs < required));
        }

        protected override void InitializeConstraints()
        {
            base.InitializeConstraints();
            ICyDcIpBlocks ipBlocks = m_mgr.MappedDesign.Chip.DeviceNode.IpBlocks;
            CyPkPlcConstraint constraint = null;
            // This is checked first, so a device with both IP blocks gets only the m0s8pass4b
            // constraint; a device with neither gets no extra constraint.
            if (ipBlocks.GetIPBlockInfo("m0s8pass4b").DeviceCount > 0)
            {
                constraint = new CyP4PlcVRefConstraint(m_mgr, this);
            }
            else if (ipBlocks.GetIPBlockInfo("mxs40pass").DeviceCount > 0)
            {
                constraint = new CyMxS40PlcVRefConstraint(m_mgr, this);
            }
            if (constraint != null)
            {
                constraint.RegisterWithPlacer();
            }
        }
        #endregion
    }
}
