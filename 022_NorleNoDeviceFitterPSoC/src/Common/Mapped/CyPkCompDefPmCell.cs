/*
 * Defines the component definition for the PM cell, a fixed function block of type PM, with five
 * digital output ports. The matching cell type locates this definition by RawName and reads each
 * port through the public readonly fields set here.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using System.Diagnostics.CodeAnalysis;


namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("9307F1FB-BC3C-41aa-A08C-EEE41082E1B6")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1)]
	internal class CyPkCompDefPmCell : CyPkFFBCompDef
	{
		// This is the internal native mapper name.
		public new const string RawName = "pmcell";

        /// <summary>
        /// Hands RawName and FFBType.PM to the base definition before adding the ports.
        /// </summary>
        public CyPkCompDefPmCell(DralaLix d)
			: base(d, RawName, CyPkFFBLocation.FFBType.PM)
		{
			// All five ports are OUT and DIGITAL, and each port name ends in _int; the fields keep
			// the port definitions so cell properties need not look ports up by name.
			Ctw = base.AddPortDef("ctw_int", CyDirection.OUT, CySignalType.DIGITAL);
			Ftw = base.AddPortDef("ftw_int", CyDirection.OUT, CySignalType.DIGITAL);
			LimAct = base.AddPortDef("limact_int", CyDirection.OUT, CySignalType.DIGITAL);
			OnePPS = base.AddPortDef("onepps_int", CyDirection.OUT, CySignalType.DIGITAL);
			PmInterrupt = base.AddPortDef("pm_int", CyDirection.OUT, CySignalType.DIGITAL);
		}


        /// <summary>
        /// Unlike the other constructor, this one assigns none of the port fields.
        /// </summary>
        protected CyPkCompDefPmCell(CyArchiver ar)
            : base(ar)
		{
		}
		
		// Interface Signals
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef Ctw;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef Ftw;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef LimAct;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef OnePPS;

        /// <summary>
        /// The cell exposes this port through its PMInterrupt property, whose name differs in case
        /// from this field.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Ship with this code")]
        public readonly CyPortDef PmInterrupt;
	
	}
	
}
