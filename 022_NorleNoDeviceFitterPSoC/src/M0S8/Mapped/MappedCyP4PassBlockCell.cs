/*
 * Pairs a definition of FFB type SAPT_PASS_MOD, named "p4passblockcell", with a cell that wraps
 * its instances. The definition's constructor declares nine ports in a fixed order. Some use the
 * short AddPortDef overload, and the rest use a longer overload that also takes null and a number.
 * The cell finds the definition by RawName through the design's CompDefMgr and exposes five of
 * those ports as CySignal properties that forward to GetSignal and SetSignal on the base cell.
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
	[Guid("8FD442BC-2A2C-4e17-9A2E-6F148654D358")]
    [NorleNo.Common.Base.CyTypeMapper(CyArchTypes.Device_M0S8)]
    internal class CyP4CompDefPassBlockCell : CyPkFFBCompDef
	{
        // Constructor
        #region Constructor

        public CyP4CompDefPassBlockCell(DralaLix d)
            : base(d, CyP4CompDefPassBlockCell.RawName, CyPkFFBLocation.FFBType.SAPT_PASS_MOD)
        {
            // The two interrupt ports, lnfe_base and lnfe_emitter, use the short overload, and all
            // four are outputs of signal type PWM.
            InterruptCtbs = base.AddPortDef("interrupt_ctbs", CyDirection.OUT, CySignalType.PWM);
            InterruptUabs = base.AddPortDef("interrupt_uabs", CyDirection.OUT, CySignalType.PWM);
            // Triggers is an input built with the longer overload, passing null and 6. Its name
            // comes from PORT_NAME_TRIG_IN so that other code can use the same string.
            Triggers = base.AddPortDef(PORT_NAME_TRIG_IN, CyDirection.IN, null, 6, CySignalType.PWM);
            LnefBase = base.AddPortDef("lnfe_base", CyDirection.OUT, CySignalType.PWM);
            LnfeEmitter = base.AddPortDef("lnfe_emitter", CyDirection.OUT, CySignalType.PWM);
            // Each CTB gets a data-out input with 8 as the numeric argument and an output-enable
            // input with 4. CTB0 and CTB1 are declared the same way.
            Ctb0DataOut = base.AddPortDef("ctb0_data_out", CyDirection.IN, null, 8, CySignalType.PWM);
            Ctb0DataOe = base.AddPortDef("ctb0_data_oe", CyDirection.IN, null, 4, CySignalType.PWM);
            Ctb1DataOut = base.AddPortDef("ctb1_data_out", CyDirection.IN, null, 8, CySignalType.PWM);
            Ctb1DataOe = base.AddPortDef("ctb1_data_oe", CyDirection.IN, null, 4, CySignalType.PWM);
        }

        protected CyP4CompDefPassBlockCell(CyArchiver ar) : base(ar)
        {
        }

        #endregion

        //Public
		#region Public

		public const string RawName = "p4passblockcell";
        /// <summary>
        /// Declared internal, so the trigger port name can be shared within the assembly but not
        /// outside it.
        /// </summary>
        internal const string PORT_NAME_TRIG_IN = "tr_gen_trig_in";

        public readonly CyPortDef InterruptCtbs;
        public readonly CyPortDef InterruptUabs;
        public readonly CyPortDef Triggers;
        public readonly CyPortDef LnefBase;
        public readonly CyPortDef LnfeEmitter;
        public readonly CyPortDef Ctb0DataOut;
        public readonly CyPortDef Ctb0DataOe;
        public readonly CyPortDef Ctb1DataOut;
        public readonly CyPortDef Ctb1DataOe;

		#endregion
	}

    [Guid("D406A995-215C-4945-8C97-A4A07CA6BD32")]
    [NorleNo.Common.Base.CyTypeMapper(CyArchTypes.Device_M0S8)]
    [CySerializable(Version = 1)]
    internal class CyP4PassBlockCell : CyPkFFBCell
    {
        public CyP4PassBlockCell(DralaLix design, CyName name) : base(design, design.CompDefMgr.Locate(CyP4CompDefPassBlockCell.RawName), name)
        {
        }

        public CyP4PassBlockCell(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>
        /// Throws InvalidCastException if CompDef is not a CyP4CompDefPassBlockCell, and every
        /// signal property of this cell goes through this cast.
        /// </summary>
        public CyP4CompDefPassBlockCell MyCompDef
        {
            get
            {
                return (CyP4CompDefPassBlockCell)CompDef;
            }
        }

        public CySignal InterruptCtbs
        {
            get
            {
                return GetSignal(MyCompDef.InterruptCtbs);
            }
            set
            {
                SetSignal(value, MyCompDef.InterruptCtbs);
            }
        }

        public CySignal InterruptUabs
        {
            get
            {
                return GetSignal(MyCompDef.InterruptUabs);
            }
            set
            {
                SetSignal(value, MyCompDef.InterruptUabs);
            }
        }

        public CySignal Triggers
        {
            get
            {
                return GetSignal(MyCompDef.Triggers);
            }
            set
            {
                SetSignal(value, MyCompDef.Triggers);
            }
        }

        /// <summary>
        /// Wraps the port whose definition field is LnefBase but whose port name is "lnfe_base".
        /// </summary>
        public CySignal LnefBase
        {
            get
            {
                return GetSignal(MyCompDef.LnefBase);
            }
            set
            {
                SetSignal(value, MyCompDef.LnefBase);
            }
        }

        public CySignal LnfeEmitter
        {
            get
            {
                return GetSignal(MyCompDef.LnfeEmitter);
            }
            set
            {
                SetSignal(value, MyCompDef.LnfeEmitter);
            }
        }

    }
}
