using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;
namespace NorleNo.Device.FitterPSoC.MxS40.Analog
{
    /// <summary>
    /// Adds MXS40-only constraints on top of those shared with M0S8.
    /// </summary>
    internal class CyMxS40AnalogPlacer : NorleNo.Device.FitterPSoC.M0S8.Analog.CyHOBTOAnalogPlacer
    {
        #region Constructors
        public CyMxS40AnalogPlacer(CyMxS40AnalogMgr mgr)
            : base(mgr)
        {
        }
        #endregion
        
        /// <summary>
        /// Overridden so that we can do some MXS40-specific things.
        /// </summary>
        protected override void InitializeConstraints()
        {
            // the base class has some common constraints between Mxs40 and M0S8
            base.InitializeConstraints();

            ICyDcIpBlocks ipBlocks = m_mgr.MappedDesign.Chip.DeviceNode.IpBlocks;
            // The opamp vref constraint exists only on devices that have the mxs40pass IP block.
            if (ipBlocks.GetIPBlockInfo("mxs40pass").DeviceCount > 0)
            {
                // we have some Mxs40 only constraints
                CyPkPlcConstraint constraint = new CyMxS40OpampVrefConstraint(m_mgr, this);
                constraint.RegisterWithPlacer();
            }
        }
    }

    /// <summary>
    /// I am currently only writing this constraint for the mxs40 case.  It can be expanded to help
    ///  with M0S8 as well, but it would need generalized to handle the different versions of ports between
    ///  the two archs.
    /// </summary>
    class CyMxS40OpampVrefConstraint : CyPkPlcConstraint
    {
        #region Constructors
        internal CyMxS40OpampVrefConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer) : base(mgr, placer)
        {
        }
        #endregion
        #region Properties

        /// <summary>
        /// Governs what component definitions are eligible
        /// </summary>
        public override IEnumerable<string> ApplicableCompDefs
        {
            get
            {
                yield return "mxs40_opamp";
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Called by the placer prior to placement on each cell. 
        /// </summary>
        /// <param name="cell">The cell being considered to Constrain</param>
        /// <returns>CyErr indicating success.  Anything other than CyErr.Ok will halt placement as a failure.</returns>
        public override CyErr Constrain(CyPkPlcCell cell)
        {
            // already fixed, don't bother
            if (cell.InnerCell.IsFixed)
            {
                return CyErr.Ok;
            }

            // find an opamp cell
            CyMxS40OpampV1_0Cell inner = (CyMxS40OpampV1_0Cell)cell.InnerCell;
            
            bool connectedToVdda = false;
            bool connectedToVref = false;
            // see what it is connected to
            foreach (CyPkCell otherCell in FindMatchingCells(inner, inner.Vplus, true, IsMatchingPort))
            {
                CyPkVrefCell vref = otherCell as CyPkVrefCell;
                // Only the vref with this exact id counts. The guid string is upper-cased so the
                // match does not depend on letter case.
                connectedToVref |= vref != null && vref.Id.Guid.ToString().ToUpperInvariant() == "6E0C5DC9-D531-4D01-9B49-536487FE4A82";
                connectedToVdda |= otherCell is CyMxS40OpampV1_0Cell;
            }

            // A path to another opamp on the same net leaves the cell free for the placer to
            // choose.
            if (connectedToVref && !connectedToVdda)
            {
                // fix this cell to a ffb where vref's can be
                cell.InnerCell.FixedByAnalogPR = true;
                // this is the FFB looked at by the new fitter just in case it needed to route
                CyHierarchicalFFBLocation loc = CyHierarchicalFFBLocation.CreateFromFFBLoc(tr.MappedDesign.Chip.Location.ChipId, CyPkFFBLocation.FFBType.OA, 1);
                cell.InnerCell.Location = loc;
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Tell us whether this is a matching port for our arch.
        /// Dig down into the mapped and arch cells in a concrete
        /// fashion so our base class doesn't have to.
        /// </summary>
        /// <param name="port">The port being investigated</param>
        /// <returns>true if they are compatible ports in our arch, false otherwise</returns>
        private bool IsMatchingPort(CyPort port)
        {
            CyPkVrefCell portVref = port.Comp as CyPkVrefCell;
            CyMxS40OpampV1_0Cell portOpamp = port.Comp as CyMxS40OpampV1_0Cell;
            bool retval = (portOpamp != null && (port.PortDef == portOpamp.MyCompDef.Vplus || port.PortDef == portOpamp.MyCompDef.Vminus));
            // a vref connects to a vddio, and we could see that port too, and we don't care about that port
            if (portVref == null)
            {
                // not a vref, so this must be a mxs40 opamp port
                return retval;
            }

            return true;
        }
        #endregion
    }
}
