using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;
 
namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
	/// <summary>
	/// The csIdac constraint forces Idacs to be placed with idacs of the same config
	/// </summary>
	class CyP4PlcIDACv2Constraint : CyPkPlcConstraint
	{
		/// <summary>
		/// We need to make sure that we limit placement of CSD idacs to the same HOD blocks as normal CSD Opamps
		/// to make sure that we have access to the diagmux
		/// </summary>
		private readonly bool m_designContainsCSD;

		#region Construction
		public CyP4PlcIDACv2Constraint(CyPkAnalogMgr mgr, CyPkAnalogPlacer placer)
			: base(mgr, placer)
		{
			// Worked out once when the constraint is built, from all components in the mapped
			// design.
			m_designContainsCSD = mgr.MappedDesign.CompMgr.Any(comp =>
				comp is CyHOBTOCSDv2Cell && (comp as CyHOBTOCSDv2Cell).IsCapSense);
		}
		#endregion
        public override IEnumerable<string> ApplicableCompDefs
        {
            // Covers both IDAC kinds; the cast below that matches the cell is the one that is not
            // null.
            get { return new []{ "p4csidacV2cell", "CSIDAC7" }; }
        }

        public override CyErr Constrain(CyPkPlcCell cell)
		{
			CyPkCell c = cell.InnerCell;
			CyP4CsIdacV2Cell idac = cell.InnerCell as CyP4CsIdacV2Cell;
		    CyMxS40CsidacV1_0Cell csIdac = cell.InnerCell as CyMxS40CsidacV1_0Cell;
            // Takes Iout from whichever of the two cell types this is; it stays null if neither
            // gives one.
            var iOutSig= idac?.Iout ?? csIdac?.GetSignal(csIdac.MyCompDef.Iout);

			// -1 means no blacklisting; 0 blacklists the even indices and 1 the odd ones, as the
			// loop below steps by 2.
			int reqIdacType = -1;
			if ((idac != null && idac.IsLeg3Needed) || (csIdac != null && csIdac.Leg3Needed))
			{
				// high voltage idac; preplace
				if (!c.FixedByUser)
				{
					reqIdacType = 0;	// Blacklist the even IDACs
				}
				else if (((CyPkFFBLocation)c.Location).BlkId % 2 != 1)
				{
					return new CyErr("Cannot place IDAC {0} at location {1} because that location does not support leg3",
						c.Name, c.Location.LocationForName);
                }
			}
			else if (iOutSig != null && !c.FixedByUser)
			{
				// Counts how many IDACs of either type share this Iout.
				int numIdacs = iOutSig.Targets.Count(port => port.Comp is CyP4CsIdacV2Cell || port.Comp is CyMxS40CsidacV1_0Cell);
				bool haveHobCsd = iOutSig.Targets.Any(port => port.Comp is CyHOBTOCSDv2Cell);
				if (numIdacs == 1 && haveHobCsd)
				{
					reqIdacType = 1;		// Blacklist the odd IDACs
				}
				else if (!haveHobCsd && m_designContainsCSD)
				{
					reqIdacType = 0;		// This idac does not drive CSX, and there is CSX on this device, but the HOBTOCSD from the CX hasn't been placed so blacklist the even IDACs
				}
			}
            if (reqIdacType >= 0)
			{
				byte chip = fc.MappedDesign.Chip.Location.ChipId;
                // With reqIdacType 0 and a maximum index of 3, indices 0 and 2 are blacklisted;
                // the bound is inclusive.
                for (int i = reqIdacType; i <= fc.MappedDesign.Chip.GetMaxFFBIndex(CyPkFFBLocation.FFBType.CSIDAC7); i += 2)
				{
                    var idacLoc = CyHierarchicalFFBLocation.CreateFromFFBLoc(chip, CyPkFFBLocation.FFBType.CSIDAC7, i);
					CyPkPlcSlot slot;
					// Locations with no placer slot are skipped.
					if (m_placer.LocToSlot.TryGetValue(idacLoc, out slot))
					{
						slot.Blacklist.Add(c);
					}
				}
			}
			return CyErr.Ok;
		}
	}
}
