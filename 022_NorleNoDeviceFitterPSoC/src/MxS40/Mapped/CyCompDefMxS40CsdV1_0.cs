/*
 * Describes a sensing hardware block to the fitter in two parts. The first is a component
 * definition registered as mxs40_csd, which adds one voltage input and two digital outputs to its
 * base definition. The second is a mapped cell that finds that definition by the same name through
 * the design's CompDefMgr. At code generation the cell turns its placed block location into header
 * entries for the block index and hardware name, then adds dedicated IO defines.
 */
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using System.Runtime.InteropServices;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [Guid("69D68466-5462-572a-8935-b69145721ea6")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyCompDefMxS40CsdV1_0 : CyHOBTOCompDefCSDv2Cell, ICyResourceMeterHelper
    {
        #region serialization

        protected CyCompDefMxS40CsdV1_0(CyArchiver ar) : base(ar) { }

        #endregion

        #region constructors

        /// <summary>
        /// The cell constructor below looks this definition up with the literal "mxs40_csd", so the
        /// two strings must stay equal.
        /// </summary>
        public const string RAW_NAME = "mxs40_csd";

        #region Ports

        public readonly CyPortDef VrefPass;
        public readonly CyPortDef CsdTx;
        public readonly CyPortDef CsdTxN;

        #endregion

        public CyCompDefMxS40CsdV1_0(DralaLix design)
            : base(design, RAW_NAME)
        {
            VrefPass = AddPortDef("vref_pass", CyDirection.INPUT, CySignalType.VOLTAGE);
            CsdTx = AddPortDef("csd_tx", CyDirection.OUTPUT, CySignalType.DIGITAL);
            CsdTxN = AddPortDef("csd_tx_n", CyDirection.OUTPUT, CySignalType.DIGITAL);  
        }

        #endregion

        /// <summary>
        /// Supplies the prefix the base class uses for sample-sense DSI names; this block uses
        /// "dsi_".
        /// </summary>
        protected override string GetSampleSenseDsiPrefix()
        {
            return "dsi_";
        }
    }

    [Guid("503DAB7A-2CBD-59DC-90B0-28EE42CA2660")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyMxS40CsdV1_0Cell : CyHOBTOCSDv2Cell
    {
        #region serialization
        protected CyMxS40CsdV1_0Cell(CyArchiver ar) : base(ar) { }
        #endregion

        public const string CSD_BLOCK_NAME = "CSD";

        #region constructors
        public CyMxS40CsdV1_0Cell(DralaLix design, CyName name, bool isComparator)
            : base(design, name, design.CompDefMgr.Locate("mxs40_csd"), isComparator, true)
        {
        }

        public CyCompDefMxS40CsdV1_0 MyCompDef
        {
            get { return (CyCompDefMxS40CsdV1_0)CompDef; }
        }

        public override void GenerateHeader(System.Collections.Generic.Dictionary<string, string> cgDict)
        {
            string prefix = CyRTLUtils.ConvertRTLNameToHierName(Name);
            CyPkFFBLocation loc = (CyPkFFBLocation)Location;
            // A cell that has no location yet adds nothing, not even the dedicated IO defines.
            if (loc == null)
                return;

            string idStr = loc.BlkId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            cgDict.Add(prefix + "__IDX", idStr);
            // For BlkId 2 this adds prefix__IDX = "2" and prefix__HW = "CSD2"; Dictionary.Add
            // throws if either key is already present.
            cgDict.Add(prefix + "__HW", CSD_BLOCK_NAME + idStr);
            GenerateDedicatedIODefines(cgDict);
        }

        #endregion
    }
}
