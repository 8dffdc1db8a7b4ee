/*
 * Implements the PM cell, a fixed function block cell whose five digital output signals map one to
 * one onto the port definitions of the PM component definition, found by RawName in the design's
 * CompDefMgr.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("23213EA5-C1BF-4807-B21E-60D4FECDE89A")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1)]
	internal class CyPkPmCell : CyPkFFBCell
	{
		public CyPkPmCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefPmCell.RawName), name)
		{
		}

		// Construction
		protected CyPkPmCell(CyArchiver ar)
			: base(ar)
		{ }

		/// <summary>
		/// Factory that only calls the public constructor and returns the result; it adds no setup
		/// of its own.
		/// </summary>
		public static CyPkPmCell Create(DralaLix d, CyName nm)
		{
			CyPkPmCell cell = new CyPkPmCell(d, nm);
			return cell;
		}

		// Properties
		public CyPkCompDefPmCell MyCompDef
		{
			get
			{
				// The cast throws if CompDef is some other kind of definition.
				return (CyPkCompDefPmCell)CompDef;
			}
		}

		// Interface Signals
		public CySignal Ctw
		{
			get
			{
                return GetSignal(MyCompDef.Ctw);
			}
			set
			{
				SetSignal(value, MyCompDef.Ctw);
			}
		}

		public CySignal Ftw
		{
			get
			{
                return GetSignal(MyCompDef.Ftw);
			}
			set
			{
				SetSignal(value, MyCompDef.Ftw);
			}
		}

		public CySignal LimAct
		{
			get
			{
                return GetSignal(MyCompDef.LimAct);
			}
			set
			{
				SetSignal(value, MyCompDef.LimAct);
			}
		}

		public CySignal OnePPS
		{
			get
			{
                return GetSignal(MyCompDef.OnePPS);
			}
			set
			{
				SetSignal(value, MyCompDef.OnePPS);
			}
		}

		/// <summary>
		/// Named PMInterrupt, but it reads and writes the port held in the PmInterrupt field,
		/// registered as pm_int.
		/// </summary>
		public CySignal PMInterrupt
		{
			get
			{
                return GetSignal(MyCompDef.PmInterrupt);
			}
			set
			{
				SetSignal(value, MyCompDef.PmInterrupt);
			}
		}
	}
}
