/*
 * Registers the CRYPTO block as a fitter component definition with a fixed raw name, display name
 * and resource category, the latter two exposed through ICyResourceMeterHelper. The design
 * constructor passes the raw name and the CRYPTO FFB type to the base, then adds a single output
 * port, interrupt. The archiver constructor only forwards to the base and assigns no port itself.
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
    [Guid("18DAD4F8-E389-5305-8F3C-00274CD3A904")]
    internal class CyCompDefMxS40CryptoV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
    {
        public const string RAW_NAME = "CRYPTO";
        public string FriendlyName { get { return "Crypto Accelerator"; } }
        public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.CommunicationIntfPeripheral; } }
        #region Port definition
        public readonly CyPortDef Interrupt;
        #endregion

        #region Constructors
        protected CyCompDefMxS40CryptoV1_0(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompDefMxS40CryptoV1_0(DralaLix design)
            : base(design, RAW_NAME, CyPkFFBLocation.FFBType.CRYPTO) // no need to call Update, since no controls etc
        {
            // AddPortDef hands back the port it creates, and the readonly field keeps it for other
            // code to reach; only a constructor may assign that field, so the port must be added
            // here.
            Interrupt = AddPortDef("interrupt", CyDirection.Output, CySignalType.ANALOG);
        }
        #endregion
    }
}
