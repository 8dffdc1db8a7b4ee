/*
 * Pairs a definition of FFB type LP_COMP, named "p4lpcompblockcell", with a cell that wraps it.
 * The definition's constructor declares a single output port, "interrupt". The cell finds the
 * definition through CompDefMgr using RawName and routes its Interrupt property to that port via
 * GetSignal and SetSignal, so the signal itself is held by the base cell.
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
    [Guid("8ADCA58A-0A5B-4e52-85CA-AC9156DE5A90")]
    [NorleNo.Common.Base.CyTypeMapper(CyArchTypes.Device_M0S8)]
    internal class CyP4CompDefLPCompBlockCell : CyPkFFBCompDef
	{
        // Constructor
        #region Constructor

        public CyP4CompDefLPCompBlockCell(DralaLix d)
            : base(d, CyP4CompDefLPCompBlockCell.RawName, CyPkFFBLocation.FFBType.LP_COMP)
        {
            // An output of signal type PWM. Its port name is the plain "interrupt", unlike the
            // prefixed names used by the other blocks.
            Interrupt = base.AddPortDef("interrupt", CyDirection.OUT, CySignalType.PWM);
        }

        protected CyP4CompDefLPCompBlockCell(CyArchiver ar) : base(ar)
        {
        }

        #endregion

        // Public
		#region Public

		public const string RawName = "p4lpcompblockcell";
        
        public readonly CyPortDef Interrupt;

		#endregion
	}

    [NorleNo.Common.Base.CyTypeMapper(CyArchTypes.Device_M0S8)]
    [Guid("76EFB669-D904-4f6a-AE6F-E8A897EFC150")]
    [CySerializable(Version = 1)]
    internal class CyP4LPCompBlockCell : CyPkFFBCell
    {
        public CyP4LPCompBlockCell(DralaLix design, CyName name) : base(design, design.CompDefMgr.Locate(CyP4CompDefLPCompBlockCell.RawName), name)
        {
        }

        /// <summary>
        /// Restores the cell from an archive and leaves all of the restoring to the CyPkFFBCell
        /// constructor.
        /// </summary>
        public CyP4LPCompBlockCell(CyArchiver ar) : base(ar)
        {
        }

        public CyP4CompDefLPCompBlockCell MyCompDef
        {
            get
            {
                return (CyP4CompDefLPCompBlockCell)CompDef;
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
