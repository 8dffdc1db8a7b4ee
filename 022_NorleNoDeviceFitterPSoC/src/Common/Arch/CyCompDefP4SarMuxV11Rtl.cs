/*
 * Defines a multiplexer component definition with three input buses, whose widths follow named
 * parameters, and two single outputs. Every port uses the MIXED signal type, where the other
 * components here use DIGITAL. The width names are resolved from the design's name manager before
 * the ports that use them are added.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using Design = NorleNo.Common.Db.DeviceDb.Arch;
using DeviceDb = NorleNo.Common.Db.DeviceDb;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// This corresponds to cy_psoc4_sarmux rtl file
    /// Design 'Cy_PSoC4_SARMUX_v1_10'
    /// </summary>
    [Guid("632C0CA5-9114-4F7C-9D5E-686EA94EFEAB")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefP4SarMuxV11Rtl : Design.CyCompDef
    {
        protected CyCompDefP4SarMuxV11Rtl(CyArchiver ar) : base(ar) { }

        public const string RAW_NAME = @"cy_psoc4_sarmux_v1_10";
        internal const string WIDTH_NAME_MUXIN = @"muxin_width";
        internal const string WIDTH_NAME_CMN_NEG = @"cmn_neg_width";

        public readonly Design.CyPortDef MuxInPlus;
        public readonly Design.CyPortDef MuxInMinus;
        public readonly Design.CyPortDef CmnNeg;
        public readonly Design.CyPortDef VOutPlus;
        public readonly Design.CyPortDef VOutMinus;

        //-------------------------
        // CyCompDefP4SarMuxV11Rtl Constructor
        //-------------------------
        public CyCompDefP4SarMuxV11Rtl(Design.DralaLix design) : base(design, RAW_NAME)
        {
            // Looks up the two width parameter names once; muxinWidthName is then shared by both
            // muxin buses.
            Design.CyName muxinWidthName = new Design.CyName(design.NameMgr.FindName(CyCompDefP4SarMuxV11Rtl.WIDTH_NAME_MUXIN));
            Design.CyName negWidthName = new Design.CyName(design.NameMgr.FindName(CyCompDefP4SarMuxV11Rtl.WIDTH_NAME_CMN_NEG));

            //
            // PORT DEFS
            //
            this.MuxInPlus = AddPortDef("muxin_plus", Design.CyDirection.IN, muxinWidthName, -1, DeviceDb.Arch.CySignalType.MIXED);
            // Uses the same muxinWidthName as muxin_plus, so both inputs follow the same width
            // parameter.
            this.MuxInMinus = AddPortDef("muxin_minus", Design.CyDirection.IN, muxinWidthName, -1, DeviceDb.Arch.CySignalType.MIXED);
            // cmn_neg has its own width parameter, cmn_neg_width, independent of the muxin width.
            this.CmnNeg = AddPortDef("cmn_neg", Design.CyDirection.IN, negWidthName, -1, DeviceDb.Arch.CySignalType.MIXED);
            // The outputs carry no width argument, unlike the three inputs above.
            this.VOutPlus = AddPortDef("vout_plus", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.MIXED);
            this.VOutMinus = AddPortDef("vout_minus", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.MIXED);
        }
    }
}
