/*
 * Defines the analog location cell's component definition: one bidirectional analog port whose
 * name comes from TerminalName, registered under RawName so cells can locate it.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System.Diagnostics.CodeAnalysis;


namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("FCDB4E32-E34B-4c9c-BF59-9D0B0E2FCA6C")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1)]
	internal class CyPkCompDefAnalogLocationCell : CyCompDef
	{
		// This is the internal native mapper name.
		public const string RawName = "analoglocationcell";
        /// <summary>
        /// Public so other code can name the port by the same string the constructor registers.
        /// </summary>
        public const string TerminalName = "connect";
		// Construction
		protected CyPkCompDefAnalogLocationCell(CyArchiver ar)
			: base (ar)
		{
		}
		
		// Constructor
		public CyPkCompDefAnalogLocationCell(DralaLix d)
			: base(d, RawName)
		{
			// Only this constructor creates the port; the archive constructor does not assign
			// Connect.
			Connect = base.AddPortDef(TerminalName, CyDirection.INOUT,
											CySignalType.ANALOG);
		}
		
		// Interface Signals

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef Connect;

	}
    
}
