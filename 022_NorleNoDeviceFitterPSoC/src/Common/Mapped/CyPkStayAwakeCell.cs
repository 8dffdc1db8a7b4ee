/*
 * Defines the stay-awake cell: a component definition with one bidirectional analog port named
 * connect, and a cell that locates that definition by RawName and reads and writes the signal on
 * it. IsVeraAnalogControl returns true here as in the other analog cells shown, but unlike the
 * terminal reserve cell this one carries no design rule check.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System.Diagnostics.CodeAnalysis;


namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("B527D676-5BEF-433b-84C5-D4505C2639CC")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1)]
	internal class CyPkCompDefStayAwakeCell : CyCompDef
	{
		// This is the internal native mapper name.
		public new const string RawName = "stayawakecell";
		
		// Construction
		protected CyPkCompDefStayAwakeCell(CyArchiver ar)
			: base (ar)
		{
		}
		
		// Constructor
		public CyPkCompDefStayAwakeCell(DralaLix d)
			: base(d, RawName)
		{
			// The same single port shape as the terminal reserve and analog location definitions:
			// an INOUT ANALOG port named connect.
			Connect = base.AddPortDef("connect", CyDirection.INOUT,
											CySignalType.ANALOG);
		}
		
		// Interface Signals

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
			Justification="Ship with this code")]
        public readonly CyPortDef Connect;
		
	}
	
    [Guid("B15684C8-FF79-434c-A2F8-2B9660DD75D4")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1)]
	internal class CyPkStayAwakeCell : CyPkCell
	{

		protected CyPkStayAwakeCell(CyArchiver ar)
			: base(ar)
		{
		}
		
		// Constructor
		public CyPkStayAwakeCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefStayAwakeCell.RawName), name)
		{
		}

		// Properties
		public CyPkCompDefStayAwakeCell MyCompDef
		{
			get
			{
				return (CyPkCompDefStayAwakeCell)CompDef;
			}
		}

		// Interface Signals
		public CySignal Connect
		{
			get
			{
				return GetSignal(MyCompDef.Connect);
			}
			set
			{
                SetSignal(value, MyCompDef.Connect);
			}
		}

        /// <summary>
        /// Always true for this cell type, with no dependence on its signal or placement.
        /// </summary>
        public override bool IsVeraAnalogControl
        {
            get
            {
                return true;
            }
        }


    }
}
