/*
 * Extends the shared DRC model with this fitter's checks, registering the bootloader validator and
 * the code-sharing validator as soon as the model is constructed.
 */
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.DRC;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DRC
{
    internal class CyPkDRCModel : CyDRCModel
    {
        #region Construction

        public CyPkDRCModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework) :
            base(dwrMgr, framework)
        {
            AddDRCGenerators();
        }

        private void AddDRCGenerators()
        {
            AddDRCGenerator(new CyBootloaderValidator());
            AddDRCGenerator(new CyCodeSharingValidator());
        }
        #endregion
    }
}
