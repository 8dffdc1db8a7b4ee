/*
 * Defines the component for a reference cell with one analog output, vout, and the mapped cell
 * built on it. The cell offers vout to the analog router as an output and declines partition
 * placement. Its design rule check walks everything reached from vout and reports any load that is
 * not one of a short list of reference-capable inputs. When the cell sits in a fixed function
 * block box, it adds one header define that points at that block's reference register.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
	using NorleNo.Common.Base;
	using NorleNo.Common.Db.DeviceDb.Arch;
	using NorleNo.Device.FitterPSoC.Common.Arch;
	using NorleNo.Device.FitterPSoC.Common.Mapped;
	using NorleNo.Device.FitterPSoC.Common.Mapper;
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;

	[CyTypeMapper]
	[CySerializable(Version = 1)]
	[Guid("F460A8C2-CBCF-47f4-A822-57536DC9DBB1")]
	internal class CyP4CompDefPRefCell : CyHOBTOCompDef
	{
		public const string RawName = "p4prefcell";

		public readonly CyPortDef Vout;

		/// <summary>
		/// Declares the only port, an analog output named vout; the cell's Vout property reads and
		/// writes its signal through this field.
		/// </summary>
		public CyP4CompDefPRefCell(DralaLix d)
			: base(d, RawName, FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType.PREF_CELL)
		{
			Vout = base.AddPortDef("vout", CyDirection.OUTPUT, null, 0, CySignalType.ANALOG);
		}

		protected CyP4CompDefPRefCell(CyArchiver ar)
			: base(ar)
		{
			// Empty on purpose
		}
	}

	[CyTypeMapper]
	[CySerializable(Version = 1)]
	[Guid("EB411A83-CE93-4b0d-9100-E9641EC8E8A6")]
	internal class CyP4PRefCell : CyHOBTOCell, ICyPkAnalogRoutingInfo, ICyPartitionPlacementInfo, ICyPkDRC, ICyPkCgSpecialCell
	{
		/// <summary>
		/// Finds its definition by the string "p4prefcell", which must stay equal to
		/// CyP4CompDefPRefCell.RawName.
		/// </summary>
		public CyP4PRefCell(DralaLix design, CyName name)
			: base(design, design.CompDefMgr.Locate("p4prefcell"), name)
		{
			// Empty on purpose
		}

		protected CyP4PRefCell(CyArchiver ar)
			: base(ar)
		{
			// Empty on purpose
		}

		#region ICyChildCell Members

		public CyP4CompDefPRefCell MyCompDef => (CyP4CompDefPRefCell)CompDef;

		public CySignal Vout { get { return GetSignal(MyCompDef.Vout); } set { SetSignal(value, MyCompDef.Vout); } }

		public override void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
		{
			CyPkRoutingUtils.AddSignalToSet(outputs, Vout);
		}
		#endregion

		#region ICyPartitionPlacementInfo implementation
		/// <summary>
		/// Unlike the SAR and temperature cells, this cell reports itself as not valid for
		/// partitioning.
		/// </summary>
		public bool ValidForPartitioning => false;
		#endregion

		#region ICyPkDRC Members
		public void RunDRC(CyStsMsgMgr msgMgr, string appName)
		{
			CheckConnections(Vout, CheckValidCompOnPort, msgMgr, appName);
		}

		/// <summary>
		/// Sorts each port that CheckConnections reaches from vout. The cell's own port and the
		/// buffer, UAB and SAR reference inputs are accepted with null. An amux returns its
		/// pass-through signals, a connector returns an empty list, and anything else raises an
		/// unbuffered-reference message.
		/// </summary>
		private IEnumerable<CySignal> CheckValidCompOnPort(CyPort port, CyStsMsgMgr msgMgr, string appName)
		{
			var mapped = DB.MappedDesign as CyPkDesignMapped;
			if (port.Comp == this)
				return null;

			// ok if connected to a buffer input
			if (port.PortDef == mapped.CompDefP4AbufCell.Vplus || port.PortDef == mapped.CompDefP4AbufCell.Vminus)
			{
				return null;
			}

			// ok if connected to agnd, could be on either the opamp or bridget
			if (port.PortDef == mapped.CompDefP4UabCell.AGnd || port.PortDef == mapped.CompDefP4UabCell.Ref)
			{
				return null;
			}

			// if it is a vref connected to the sar, also allowable
			if (port.PortDef == mapped.CompDefP4SarCell.Vref)
			{
				return null;
			}

			if (port.Comp is CyPkAmuxCell)
			{
				// these will need to be checked again before making it down here.
				CyPkAmuxCell amux = port.Comp as CyPkAmuxCell;
				return amux.PassThrough(port);
			}

			if (port.Comp is CyPkConnectorCell)
			{
				// connectors are accepted without following them
				return new List<CySignal>();
			}

			// what did we forget
			NorleNo.Device.FitterPSoC.Common.Analog.apr.UnbufferedVRef(msgMgr, appName, this.Name, port.Name);
			// Reporting the message does not stop the check, because null is returned just as for
			// an accepted port.
			return null;
		}

		#endregion

		#region ICyPkCgSpecialCell Members

		public void GenerateHeader(Dictionary<string, string> cgDict)
		{
			// Without a fixed function block box there is no block id to build the register name
			// from, so no define is written.
			if (Carrier is CyPkFixedFunctionBlockBox == false)
				return;

			CyPkChip chip = Carrier.Chip as CyPkChip;
			int id = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
			string hierName = CyRTLUtils.ConvertRTLNameToHierName(Name);
			CyBlockRegMap regMap = chip.Params.Device.RegisterMap;

			// For example, block id 1 looks up "PASS_PRB_REF1" and stores it under hierName +
			// "_PRB_REF". Dictionary.Add throws if that key is already present.
			var elem = regMap.GetElementByFullName("PASS_PRB_REF" + id);

			cgDict.Add(hierName + "_PRB_REF", elem.ShortDefineAddress);
		}

		#endregion
	}
}
