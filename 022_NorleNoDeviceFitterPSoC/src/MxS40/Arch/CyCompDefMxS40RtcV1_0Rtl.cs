/*
 * Declares the RTL component definition for an MxS40 RTC block and turns RTL instances of it into
 * mapped cells. The public constructor hands the design and RAW_NAME to the base and adds one
 * digital output port. CreateMappedComp builds the mapped cell and hands both components to the
 * mapper's general mapping.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    [CySerializable]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("d4ed938e-3b6c-58c6-8459-cef314b09fbd")]
    internal class CyCompDefMxS40RtcV1_0Rtl : CyCompDef, ICyMappable
    {
        #region Constructors

        /// <summary>
        /// Used when restoring from an archive, so it adds no port itself.
        /// </summary>
        protected CyCompDefMxS40RtcV1_0Rtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefMxS40RtcV1_0Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // The port is named "interrupt" and drives out of the block.
            this.Interrupt = base.AddPortDef("interrupt", CyDirection.Out, CySignalType.Digital);
        }

        #endregion

        #region RTL parameters names

        public const string RAW_NAME = "cy_mxs40_rtc_v1_0";

        #endregion

        #region Public members

        public readonly CyPortDef Interrupt;

        #endregion

        #region ICyMappable
        #region CommonMapper

        public CyComp CreateMappedComp(CyPkMapInternal mapper, CyComp rtlComp)
        {
            // The cell goes into the mapper's mapped design and takes the RTL component's name.
            CyMxS40RtcV1_0Cell mappedComp = new CyMxS40RtcV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);

            // Both extra arguments are null, so only the general mapping is applied.
            mapper.MapGeneral(rtlComp, mappedComp, null, null);

            return mappedComp;
        }

        #endregion
        #endregion
    }
}
