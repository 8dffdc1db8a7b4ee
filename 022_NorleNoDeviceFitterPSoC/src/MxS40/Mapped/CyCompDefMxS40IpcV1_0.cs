/*
 * Registers the IPC block as a fitter component definition, reported as "Interprocessor
 * Communication" in the communication category. The design constructor binds it to the IPC FFB
 * type and adds one output port, interrupt. The archiver constructor forwards to the base only.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CySerializable]
    [CyTypeMapper]
    [Guid("6E8C2494-932E-5EF3-A5F8-02DF7E29B402")]
    internal class CyCompDefMxS40IpcV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
    {
        public const string RAW_NAME = "IPC";
        public string FriendlyName { get { return "Interprocessor Communication"; } }
        public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.CommunicationIntfPeripheral; } }
        #region Port definition
        public readonly CyPortDef Interrupt;
        #endregion

        #region Constructors
        protected CyCompDefMxS40IpcV1_0(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompDefMxS40IpcV1_0(DralaLix design)
            : base(design, RAW_NAME, CyPkFFBLocation.FFBType.IPC) // no need to call Update, since no controls etc
        {
            // This port is kept in a readonly field, which only a constructor can assign.
            Interrupt = AddPortDef("interrupt", CyDirection.Output, CySignalType.ANALOG);
        }
        #endregion
    }
}
