/*
 * Fixes each Vref cell to the Vref location whose index is the position of its instance GUID in a
 * per-family list. The abstract base does the lookup and placement, and the P4 and MxS40
 * subclasses only supply their GUID lists, so the order of each list defines the location indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    /// <summary>
    /// The Vref placement constraint
    /// </summary>
    class CyP4PlcVRefConstraint : CyPkPlcVRefConstraint
    {
        #region Construction
        public CyP4PlcVRefConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer)
            : base(mgr, placer)
        {
        }
        #endregion

        /// <summary>
        /// Position in this array is the Vref location index: the first GUID maps to index 0, the
        /// second to index 1.
        /// </summary>
        protected override string[] VrefInsts
        {
            get
            {
                return new[]
                {
                    "B74D6918-8667-4120-BC06-4E4570AA7C06",
                    "27E55207-D708-4E0A-9CA9-208BEFB90B23"
                };
            }
        }
    }

    /// <summary>
    /// Fixes each known Vref to the location given by its position in the Vref list.
    /// </summary>
    abstract class CyPkPlcVRefConstraint : CyPkPlcConstraint
    {
        /// <summary>
        /// Entries must be upper case, because Constrain upper-cases the cell's GUID before
        /// comparing, so a lowercase entry could never match.
        /// </summary>
        protected abstract string[] VrefInsts { get; }

        public CyPkPlcVRefConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer)
            : base(mgr, placer)
        { }

        public override IEnumerable<string> ApplicableCompDefs { get { yield return "vrefcell"; } }
        public override CyErr Constrain(CyPkPlcCell cell)
        {
            CyPkVrefCell vref = (CyPkVrefCell)cell.InnerCell;
            // Guid.ToString() gives lowercase hex, so the GUID is upper-cased to match the list; a
            // GUID not in the list gives -1.
            int vrefIdx = Array.IndexOf(VrefInsts, vref.Id.Guid.ToString().ToUpperInvariant());
            if (vrefIdx >= 0)
            {
                // get index from id, must be same than AM via crossreference exported data below
                var loc = CyHierarchicalFFBLocation.CreateFromFFBLoc(fc.MappedDesign.Chip.Location.ChipId,
                    CyPkFFBLocation.FFBType.Vref, vrefIdx);
                // A Vref not fixed by the user is moved to the location for its index and marked
                // as fixed by analog placement.
                if (!vref.FixedByUser)
                {
                    vref.Location = loc;
                    vref.FixedByAnalogPR = true;
                }
                else if (!vref.Location.Equals(loc))
                {
                    // A user-fixed Vref passes only if it already sits at that same location.
                    return new CyErr("Cannot place Vref {0} at location {1} because that location does not support the requested voltage",
                            vref.Name, vref.Location.LocationForName);
                }
                return CyErr.Ok;
            }
            // Any Vref whose GUID is missing from the list fails placement.
            return new CyErr("Unknown vref " + vref.Name);
        }

    }

    /// <summary>
    /// The MxS40 Vref placement constraint
    /// </summary>
    class CyMxS40PlcVRefConstraint : CyPkPlcVRefConstraint
    {
        public CyMxS40PlcVRefConstraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer)
            : base(mgr, placer)
        {
        }

        /// <summary>
        /// The same index rule applies as in the P4 list; the GUID shared by both lists maps to
        /// index 1 on either family.
        /// </summary>
        protected override string[] VrefInsts
        {
            get
            {
                return new[]
                {
                    "1E164CFE-B999-4516-9839-7C8BC427A6EC",
                    "27E55207-D708-4E0A-9CA9-208BEFB90B23",
                    "6E0C5DC9-D531-4D01-9B49-536487FE4A82",
                    "8408A747-4554-498C-ACA5-BB04E8D2C5E0",
                    "2178F763-9747-4434-BF5C-2344D5E8431C",
                    "A74A229D-E18B-4A00-BEEC-CCDCB446AC07"
                };
            }
        }
    }
}
