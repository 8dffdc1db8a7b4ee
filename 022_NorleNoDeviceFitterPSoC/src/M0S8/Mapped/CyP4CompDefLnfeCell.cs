/*
 * Defines the component type p4lnfecell for the P4LNFECELL fixed-function block. Its design
 * constructor creates three analog output ports, lc, lb and le, and keeps them in read-only
 * fields, while the archiver constructor adds none.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
	[CyTypeMapper]
	[CySerializable(Version=1)]
	[Guid("3904D9FF-00C5-491E-BBB4-BF6508C14E15")]
	internal class CyP4CompDefLnfeCell : CyHOBTOCompDef
	{
		#region Static

		/// <summary>
		/// Key under which this definition is found; CyP4LnfeCell passes it to CompDefMgr.Locate.
		/// </summary>
		public const string RawName = "p4lnfecell";

		#endregion

		public readonly CyPortDef Lc;
		public readonly CyPortDef Lb;
		public readonly CyPortDef Le;
		
		#region Constructors

		protected CyP4CompDefLnfeCell(CyArchiver ar)
			: base(ar)
		{
		}
	
		#endregion

		#region Constructors

		public CyP4CompDefLnfeCell(DralaLix d)
			: base(d, RawName, CyPkFFBLocation.FFBType.P4LNFECELL)
		{
			this.Lc = this.AddPortDef("lc", CyDirection.OUTPUT, CySignalType.ANALOG);
			this.Lb = this.AddPortDef("lb", CyDirection.OUTPUT, CySignalType.ANALOG);
			this.Le = this.AddPortDef("le", CyDirection.OUTPUT, CySignalType.ANALOG);
		}

		#endregion
	}
}
