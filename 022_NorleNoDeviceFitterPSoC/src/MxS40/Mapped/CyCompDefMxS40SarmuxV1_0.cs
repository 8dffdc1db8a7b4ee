/*
 * Supplies the fitter's definition and mapped cell for the SAR analog multiplexer. The definition,
 * registered as mxs40_sarmux, hands its two output port names to its base and appears in the
 * resource meter as SarMux under ADC. The cell locates that definition by the same literal name
 * and converts its input-mode string to a differential mask before the base constructor runs. At
 * code generation it writes the hardware name and the sequencer channel defines.
 */
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CySerializable]
    [Guid("BB236E8D-93FE-5FF7-9325-8C41F070C2EC")]
    [CyTypeMapper]
    internal class CyCompDefMxS40SarmuxV1_0 : CyP4CompDefSarMuxCell, ICyResourceMeterHelper
    {
        #region serialization
        
        protected CyCompDefMxS40SarmuxV1_0(CyArchiver ar)
            : base(ar)
        { }

        #endregion

        #region constructors

        public const string RAW_NAME = "mxs40_sarmux";

        #region Properties

        public string FriendlyName
        {
            get { return @"SarMux"; }
        }

        public CyUsedResourceCategory Category
        {
            get { return CyUsedResourceCategory.ADC; }
        }

        #endregion

        public CyCompDefMxS40SarmuxV1_0(DralaLix design)
            : base(design, RAW_NAME, "muxout_plus", "muxout_minus")
        { }

        #endregion
    }

    [Guid("66588893-03CF-57E0-B590-D56F629D20CA")]
    [CySerializable]
    [CyTypeMapper]
    internal class CyMxS40SarmuxV1_0Cell : CyP4SarMuxCell
    {
        #region serialization
        protected CyMxS40SarmuxV1_0Cell(CyArchiver ar) : base(ar) {}
        #endregion

        #region constructors

        /// <summary>
        /// inputMode is parsed inside the base-constructor call because a derived constructor body
        /// runs only after the base has been built.
        /// </summary>
        public CyMxS40SarmuxV1_0Cell(DralaLix design, CyName name, int muxinWidth, int cmnNegWidth, string inputMode)
            : base(design, name, "mxs40_sarmux", muxinWidth, cmnNegWidth, ParseDifferentialMask(inputMode), false)
        {}

        public CyCompDefMxS40SarmuxV1_0 MyCompDef
        {
            get { return (CyCompDefMxS40SarmuxV1_0)CompDef; }
        }

        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            string prefix = CyRTLUtils.ConvertRTLNameToHierName(Name);
            // __HW is always "SAR" wherever the cell was placed, so no location is read here.
            cgDict.Add(prefix + @"__HW", @"SAR");

            GenerateSequencerChannelDefines(cgDict, prefix);
        }
        #endregion
    }
}
