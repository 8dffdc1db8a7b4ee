/*
 * Represents one instance of the component definition named "m0s8srsscell" within a DralaLix
 * design, and exposes its ports as typed signal properties. Each property takes the matching port
 * field from the definition returned by MyCompDef and passes it to the base class's GetSignal or
 * SetSignal, so this class keeps no signal state of its own.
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
    [NorleNo.Common.Base.CyTypeMapper(CyArchTypes.Device_M0S8)]
    [Guid("D3F0CFEA-1B3F-4A82-9617-7098D567DADE")]
    [CySerializable(Version = 1)]
    internal class CyM0S8SrssCell : CyPkFFBCell
    {
        #region Constructor

        /// <summary>
        /// Finds the definition by the literal "m0s8srsscell" rather than through a RawName
        /// constant, which is how the other cells in this namespace do it.
        /// </summary>
        public CyM0S8SrssCell(DralaLix design, CyName name) : base(design, design.CompDefMgr.Locate("m0s8srsscell"), name)
        {
        }

        protected CyM0S8SrssCell(CyArchiver ar) : base(ar)
        {
        }

        #endregion

        public CyM0S8CompDefSrssCell MyCompDef
        {
            get
            {
                // This is an explicit cast, so it throws InvalidCastException if CompDef holds any
                // other definition type, and every signal property below goes through it.
                return (CyM0S8CompDefSrssCell)CompDef;
            }
        }

        /// <summary>
        /// SsClk has a getter only: the clock can be read through this cell but not assigned.
        /// </summary>
        public CySignal SsClk
        {
            get
            {
                return GetSignal(MyCompDef.SsClk);
            }
        }

        public CySignal PumpClock
        {
            get
            {
                return GetSignal(MyCompDef.PumpClock);
            }
            set
            {
                SetSignal(value, MyCompDef.PumpClock);
            }
        }

		public CySignal WdtInterrupt
        {
            get
            {
                return GetSignal(MyCompDef.WdtInterrupt);
            }
            set
            {
                SetSignal(value, MyCompDef.WdtInterrupt);
            }
        }

        public CySignal PwrInterrupt
        {
            get
            {
                return GetSignal(MyCompDef.PwrInterrupt);
            }
            set
            {
                SetSignal(value, MyCompDef.PwrInterrupt);
            }
        }
    }
}
