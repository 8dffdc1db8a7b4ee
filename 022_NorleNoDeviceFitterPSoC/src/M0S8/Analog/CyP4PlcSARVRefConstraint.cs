using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
 
namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    /// <summary>
    /// P4 SAR Vref placement constraint
    /// The goal here is to prevent placement of SAV Vref at F(REF,3) location
    /// So then router could select other instance for SAR and do not conflict 
    /// with F(REF,3)
    /// </summary>
    class CyP4PlcSARVRefConstraint : CyPkPlcConstraint
    {
        #region Construction
        public CyP4PlcSARVRefConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer) : base(mgr, placer)
        {
        }
        #endregion

        #region Base overrides
        public override IEnumerable<string> ApplicableCompDefs
        {
            get { yield return "p4prefcell"; }
        }

        public override CyErr Constrain(CyPkPlcCell cell)
        {
            CyP4PRefCell refCell = cell.InnerCell as CyP4PRefCell;
            // A REF with no Vout signal is left unconstrained.
            if (refCell.Vout != null)
            {
                // True when any target of Vout belongs to a SAR cell.
                bool isSarAvailable = FindMatchingCells(refCell, refCell.Vout, true, port => port.Comp is CyP4SarCell).Any();
                if (isSarAvailable)
                {
                    // P4 F(REF,3) is when one of SAR-Vrefs is directly connected to SAR
                    CyHierarchicalFFBLocation unavailableLoc =
                        CyHierarchicalFFBLocation.CreateFromString("F(REF,3)", fc.MappedDesign.Chip.Location.ChipId);
                    // A user who fixed the REF at F(REF,3) gets an error because the placer cannot
                    // move it.
                    if (refCell.FixedByUser && refCell.Location.Equals(unavailableLoc))
                    {
                        return new CyErr("Cannot place REF {0} at location {1} because that location cannot connect to the SAR",
                            refCell.Name, refCell.Location.LocationForCtl);
                    }
                    // preventing placer to place REF to F(REF,3)
                    CyPkPlcSlot vrefslot;
                    // The slot is blacklisted only if the placer has one for that location.
                    if (m_placer.LocToSlot.TryGetValue(unavailableLoc, out vrefslot))
                    {
                        vrefslot.Blacklist.Add(refCell);
                    }
                }                
            }
            return CyErr.Ok;
        }
        #endregion
    }
}
