/*
 * Defines a block of FFB type IOSS for M0S8 devices as a pair: a definition and a cell that wraps
 * it. The definition is named by RawName and declares one output port, "interrupt_gpio". The cell
 * finds that definition by the same RawName and maps its Interrupt property onto the port through
 * GetSignal and SetSignal.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CySerializable(Version = 1)]
    [Guid("0BC05F0B-A06F-4e5d-A928-5F68E89D0858")]
    [NorleNo.Common.Base.CyTypeMapper(CyArchTypes.Device_M0S8)]
    internal class CyM0S8CompDefIossCell : CyPkFFBCompDef
    {
        // Constructor
		#region Constructor

        public CyM0S8CompDefIossCell(DralaLix d)
            : base(d, CyM0S8CompDefIossCell.RawName, CyPkFFBLocation.FFBType.IOSS)
        {
            // This is the definition's only port, an output of signal type PWM.
            Interrupt = base.AddPortDef("interrupt_gpio", CyDirection.OUT, CySignalType.PWM);
        }

        protected CyM0S8CompDefIossCell(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        // Public
		#region Public

		public const string RawName = "m0s8iosscell";

        public readonly CyPortDef Interrupt;

		#endregion
	}

    [NorleNo.Common.Base.CyTypeMapper(CyArchTypes.Device_M0S8)]
    [CySerializable(Version=1)]
    [Guid("0CB8C195-F4D1-478b-977F-395137B4BDF8")]
    internal class CyM0S8IossCell : CyPkFFBCell
    {
        public CyM0S8IossCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyM0S8CompDefIossCell.RawName), name)
        {
        }

		protected CyM0S8IossCell(CyArchiver ar)
		    : base(ar)
		{
		}

        public CyM0S8CompDefIossCell MyCompDef
        {
            get 
            {
                // Throws InvalidCastException if the cell was built around a different definition
                // type, and the Interrupt property depends on this cast.
                return (CyM0S8CompDefIossCell)CompDef; 
            }
        }

        public CySignal Interrupt
        {
            get
            {
                return GetSignal(MyCompDef.Interrupt);
            }
            set
            {
                SetSignal(value, MyCompDef.Interrupt);
            }
        }
    }
}
