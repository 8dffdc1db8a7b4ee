/*
 * Defines a temperature cell component with an analog output, temp, and an analog input,
 * vssa_kelvin, typed as a TEMP_CELL block. The mapped cell exposes both ports as signals, gives
 * the router temp as an output and vssa_kelvin as an input, and allows partitioning.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
	using NorleNo.Common.Base;
	using NorleNo.Common.Db.DeviceDb.Arch;
	using NorleNo.Device.FitterPSoC.Common.Mapped;
	using System;
	using System.Runtime.InteropServices;

	[CyTypeMapper]
	[CySerializable(Version = 1)]
	[Guid("72DAC87E-DAB1-47ee-8F53-F6C5E2461D05")]
	internal class CyP4CompDefTempCell : CyHOBTOCompDef
	{
		public const string RawName = "p4tempcell";

		public readonly CyPortDef Temp;
		public readonly CyPortDef Vssa_kelvin;

		/// <summary>
		/// Port order matters only for lookup through these fields. The cell always reaches its
		/// signals through Temp and Vssa_kelvin.
		/// </summary>
		public CyP4CompDefTempCell(DralaLix d)
			: base(d, RawName, FitterPSoC.Common.Arch.CyPkFFBLocation.FFBType.TEMP_CELL)
		{
			Temp = base.AddPortDef("temp", CyDirection.OUTPUT, null, 0, CySignalType.ANALOG);
			Vssa_kelvin = base.AddPortDef("vssa_kelvin", CyDirection.INPUT, null, 0, CySignalType.ANALOG);
		}

		protected CyP4CompDefTempCell(CyArchiver ar)
			: base(ar)
		{
			// Empty on purpose
		}
	}

	[CyTypeMapper]
	[CySerializable(Version = 1)]
	[Guid("1C3B8535-8583-41c5-A204-4AF5535B8019")]
	internal class CyP4TempCell : CyHOBTOCell, ICyPkAnalogRoutingInfo, ICyPartitionPlacementInfo
	{
		/// <summary>
		/// Finds its definition by "p4tempcell", which must stay equal to
		/// CyP4CompDefTempCell.RawName.
		/// </summary>
		public CyP4TempCell(DralaLix design, CyName name)
			: base(design, design.CompDefMgr.Locate("p4tempcell"), name)
		{
			// Empty on purpose
		}

		protected CyP4TempCell(CyArchiver ar)
			: base(ar)
		{
			// Empty on purpose
		}

		#region ICyChildCell Members

		public CyP4CompDefTempCell MyCompDef => (CyP4CompDefTempCell)CompDef;

		public CySignal Vssa_kelvin => GetSignal(MyCompDef.Vssa_kelvin);

		public CySignal Temp => GetSignal(MyCompDef.Temp);

		#endregion

		#region ICyPkAnalogRoutingInfo Members

		/// <summary>
		/// The routing direction follows each port's declared CyDirection.
		/// </summary>
		public override void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
		{
			CyPkRoutingUtils.AddSignalToSet(outputs, Temp);
			CyPkRoutingUtils.AddSignalToSet(inputs, Vssa_kelvin);
		}
		#endregion
		#region ICyPartitionPlacementInfo implementation
		public bool ValidForPartitioning => true;
		#endregion
	}
}
