/*
 * Defines port layouts for several hardware blocks as subclasses of CyCompDef, each tied to a
 * RAW_NAME string that is handed to the base constructor. The public constructor of each class
 * takes the design and registers every port through AddPortDef with a port name, a direction and a
 * signal type (Analog or Pin). It keeps each returned CyPortDef in a readonly field, so callers
 * reach ports through fields instead of strings. Bus-shaped ports also get a name looked up
 * through the design's NameMgr. The protected CyArchiver constructors only forward to the base and
 * assign no port fields themselves.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// The Guid attribute fixes this type's Type.GUID; every class here carries a different value.
    /// </summary>
    [Guid("3EE8AEC8-84FC-458A-A157-67F0B70A8106")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4CSD2V12Rtl : CyCompDef
    {
        /// <summary>
        /// Passed to the base constructor as this definition's raw name; it and the TrAdcDone port
        /// are all that set this class apart from CyCompDefP4CSD2V13Rtl.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4_csd2_v1_20";

        /// <summary>
        /// Forwards the archiver to the base; unlike the public constructor, it makes no AddPortDef
        /// calls and sets none of the readonly fields below.
        /// </summary>
        protected CyCompDefP4CSD2V12Rtl(CyArchiver ar) : base(ar) {}
        public CyCompDefP4CSD2V12Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // Each FindName result is wrapped in a new CyName. All six lookups run before any port
            // is added, and their results are used only by the ports added with the five-argument
            // AddPortDef overload.
            CyName sensorName = new CyName(design.NameMgr.FindName("sensors_count"));
            CyName rxName = new CyName(design.NameMgr.FindName("rx_count"));
            CyName txName = new CyName(design.NameMgr.FindName("tx_count"));
            CyName shieldName = new CyName(design.NameMgr.FindName("shield_count"));
            CyName adcName = new CyName(design.NameMgr.FindName("adc_channel_count"));
            CyName dedName = new CyName(design.NameMgr.FindName("dedicated_io_count"));

            // Sense, Rx, Tx, Shield, DedicatedIO and AdcChannel use the overload that also takes a
            // looked-up name and the integer -1. The other analog ports pass only direction and
            // signal type.
            Sense = AddPortDef("sense", CyDirection.Input, sensorName, -1, CySignalType.Analog);
            Rx = AddPortDef("rx", CyDirection.Input, rxName, -1, CySignalType.Analog);
            // Tx and Shield are the only analog ports this class declares as outputs; every other
            // analog port is an input.
            Tx = AddPortDef("tx", CyDirection.Output, txName, -1, CySignalType.Analog);
            Shield = AddPortDef("shield", CyDirection.Output, shieldName, -1, CySignalType.Analog);            
            AmuxA = AddPortDef("amuxa", CyDirection.Input, CySignalType.Analog);
            AmuxB = AddPortDef("amuxb", CyDirection.Input, CySignalType.Analog);
            Csh = AddPortDef("csh", CyDirection.Input, CySignalType.Analog);
            CMod = AddPortDef("cmod", CyDirection.Input, CySignalType.Analog);
            ShieldPad = AddPortDef("shield_pad", CyDirection.Input, CySignalType.Analog);            
            VrefExt = AddPortDef("vref_ext", CyDirection.Input, CySignalType.Analog);           
            // DedicatedIO and AdcChannel are registered after VrefExt, in a different order than
            // their fields are declared. Field declaration order does not decide which port each
            // field holds; the assignment here does.
            DedicatedIO = AddPortDef("dedicated_io", CyDirection.Input, dedName, -1, CySignalType.Analog);
            AdcChannel = AddPortDef("adc_channel", CyDirection.Input, adcName, -1, CySignalType.Analog);

            // From here on every port uses CySignalType.Pin. Sample and sense each get both an
            // input port and an output port.
            SampleIn = AddPortDef("sample_in", CyDirection.Input, CySignalType.Pin);            
            SenseIn = AddPortDef("sense_in", CyDirection.Input, CySignalType.Pin);
            SampleOut = AddPortDef("sample_out", CyDirection.Output, CySignalType.Pin);
            SenseOut = AddPortDef("sense_out", CyDirection.Output, CySignalType.Pin);
            CshTankEn = AddPortDef("csh_tank_en", CyDirection.Output, CySignalType.Pin);  
            CmodEn = AddPortDef("cmod_en", CyDirection.Output, CySignalType.Pin);
            Hscmp = AddPortDef("hscmp", CyDirection.Output, CySignalType.Pin); 
            Start = AddPortDef("start", CyDirection.Input, CySignalType.Pin);            
            Sampling = AddPortDef("sampling", CyDirection.Output, CySignalType.Pin);
            AdcOn = AddPortDef("adc_on", CyDirection.Output, CySignalType.Pin);
            // Count is the only port here given a null name and the literal 16, instead of a
            // looked-up name and -1.
            Count = AddPortDef("count", CyDirection.Output, null, 16, CySignalType.Pin);
            CountValSel = AddPortDef("count_val_sel", CyDirection.Input, CySignalType.Pin);
            Clk = AddPortDef("clk", CyDirection.Input, CySignalType.Pin);            
            Irq = AddPortDef("irq", CyDirection.Output, CySignalType.Pin);            
        }

        // Analog
        public readonly CyPortDef Sense;
        /// <summary>
        /// Being readonly, these fields can only be assigned in a constructor. The public
        /// constructor fills each one from its own AddPortDef call.
        /// </summary>
        public readonly CyPortDef Rx;
        public readonly CyPortDef Tx;
        public readonly CyPortDef Shield;
        public readonly CyPortDef AmuxA;
        public readonly CyPortDef AmuxB;
        public readonly CyPortDef Csh;
        public readonly CyPortDef CMod;
        public readonly CyPortDef ShieldPad;
        public readonly CyPortDef DedicatedIO;
        public readonly CyPortDef VrefExt;
        public readonly CyPortDef AdcChannel;

        // Digital
        public readonly CyPortDef SampleIn;
        public readonly CyPortDef SenseIn;
        public readonly CyPortDef SampleOut;
        public readonly CyPortDef SenseOut;
        public readonly CyPortDef CshTankEn;
        public readonly CyPortDef CmodEn;
        public readonly CyPortDef Hscmp;
        public readonly CyPortDef Start;
        public readonly CyPortDef Sampling;
        public readonly CyPortDef AdcOn;
        /// <summary>
        /// Holds the port registered with null and 16 rather than a looked-up name.
        /// </summary>
        public readonly CyPortDef Count;
        public readonly CyPortDef CountValSel;
        public readonly CyPortDef Clk;
        public readonly CyPortDef Irq;
     
    }

    /// <summary>
    /// Same port set as CyCompDefP4CSD2V12Rtl, with a different RAW_NAME and one extra output port,
    /// TrAdcDone.
    /// </summary>
    [Guid("42B374EC-08F2-42A2-AA4F-2A7A3EF44D63")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4CSD2V13Rtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc4_csd2_v1_30";

        /// <summary>
        /// As in the V12 class, only forwards the archiver and assigns no port field itself.
        /// </summary>
        protected CyCompDefP4CSD2V13Rtl(CyArchiver ar) : base(ar) {}
        public CyCompDefP4CSD2V13Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // These lookups use the same six name strings as CyCompDefP4CSD2V12Rtl, so both
            // versions attach the same design names to their bus-shaped ports.
            CyName sensorName = new CyName(design.NameMgr.FindName("sensors_count"));
            CyName rxName = new CyName(design.NameMgr.FindName("rx_count"));
            CyName txName = new CyName(design.NameMgr.FindName("tx_count"));
            CyName shieldName = new CyName(design.NameMgr.FindName("shield_count"));
            CyName adcName = new CyName(design.NameMgr.FindName("adc_channel_count"));
            CyName dedName = new CyName(design.NameMgr.FindName("dedicated_io_count"));

            Sense = AddPortDef("sense", CyDirection.Input, sensorName, -1, CySignalType.Analog);
            Rx = AddPortDef("rx", CyDirection.Input, rxName, -1, CySignalType.Analog);
            Tx = AddPortDef("tx", CyDirection.Output, txName, -1, CySignalType.Analog);
            Shield = AddPortDef("shield", CyDirection.Output, shieldName, -1, CySignalType.Analog);
            AmuxA = AddPortDef("amuxa", CyDirection.Input, CySignalType.Analog);
            AmuxB = AddPortDef("amuxb", CyDirection.Input, CySignalType.Analog);
            Csh = AddPortDef("csh", CyDirection.Input, CySignalType.Analog);
            CMod = AddPortDef("cmod", CyDirection.Input, CySignalType.Analog);
            ShieldPad = AddPortDef("shield_pad", CyDirection.Input, CySignalType.Analog);
            VrefExt = AddPortDef("vref_ext", CyDirection.Input, CySignalType.Analog);
            DedicatedIO = AddPortDef("dedicated_io", CyDirection.Input, dedName, -1, CySignalType.Analog);
            AdcChannel = AddPortDef("adc_channel", CyDirection.Input, adcName, -1, CySignalType.Analog);

            SampleIn = AddPortDef("sample_in", CyDirection.Input, CySignalType.Pin);
            SenseIn = AddPortDef("sense_in", CyDirection.Input, CySignalType.Pin);
            SampleOut = AddPortDef("sample_out", CyDirection.Output, CySignalType.Pin);
            SenseOut = AddPortDef("sense_out", CyDirection.Output, CySignalType.Pin);
            CshTankEn = AddPortDef("csh_tank_en", CyDirection.Output, CySignalType.Pin);
            CmodEn = AddPortDef("cmod_en", CyDirection.Output, CySignalType.Pin);
            Hscmp = AddPortDef("hscmp", CyDirection.Output, CySignalType.Pin);
            Start = AddPortDef("start", CyDirection.Input, CySignalType.Pin);
            Sampling = AddPortDef("sampling", CyDirection.Output, CySignalType.Pin);
            AdcOn = AddPortDef("adc_on", CyDirection.Output, CySignalType.Pin);
            // TrAdcDone is registered between AdcOn and Count. It is the only port this class adds
            // that CyCompDefP4CSD2V12Rtl does not.
            TrAdcDone = AddPortDef("tr_adc_done", CyDirection.Output, CySignalType.Pin);
            Count = AddPortDef("count", CyDirection.Output, null, 16, CySignalType.Pin);
            CountValSel = AddPortDef("count_val_sel", CyDirection.Input, CySignalType.Pin);
            Clk = AddPortDef("clk", CyDirection.Input, CySignalType.Pin);
            Irq = AddPortDef("irq", CyDirection.Output, CySignalType.Pin);
        }

        // Analog
        public readonly CyPortDef Sense;
        public readonly CyPortDef Rx;
        public readonly CyPortDef Tx;
        public readonly CyPortDef Shield;
        public readonly CyPortDef AmuxA;
        public readonly CyPortDef AmuxB;
        public readonly CyPortDef Csh;
        public readonly CyPortDef CMod;
        public readonly CyPortDef ShieldPad;
        public readonly CyPortDef DedicatedIO;
        public readonly CyPortDef VrefExt;
        public readonly CyPortDef AdcChannel;

        // Digital
        public readonly CyPortDef SampleIn;
        public readonly CyPortDef SenseIn;
        public readonly CyPortDef SampleOut;
        public readonly CyPortDef SenseOut;
        public readonly CyPortDef CshTankEn;
        public readonly CyPortDef CmodEn;
        public readonly CyPortDef Hscmp;
        public readonly CyPortDef Start;
        public readonly CyPortDef Sampling;
        public readonly CyPortDef AdcOn;
        /// <summary>
        /// Field for the one port that has no counterpart in CyCompDefP4CSD2V12Rtl.
        /// </summary>
        public readonly CyPortDef TrAdcDone;
        public readonly CyPortDef Count;
        public readonly CyPortDef CountValSel;
        public readonly CyPortDef Clk;
        public readonly CyPortDef Irq;
    }


    /// <summary>
    /// Three-port definition: one analog input, one Pin input and one Pin output. It has no vminus
    /// port, unlike CyCompDefP4CSDCompV2Rtl.
    /// </summary>
    [Guid("039DB4F6-80B8-495b-92B2-9A6F1C69BCD9")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4CSDCompRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc4_csd_comp_v1_0";
        /// <summary>
        /// Forwards the archiver only; the three port fields are set just by the public
        /// constructor.
        /// </summary>
        protected CyCompDefP4CSDCompRtl(CyArchiver ar) : base(ar) {}
        public CyCompDefP4CSDCompRtl(DralaLix design)
            : base(design, RAW_NAME) {
            // None of these ports takes a looked-up name, so all use the overload with only
            // direction and signal type.
            VPlus = AddPortDef("vplus", CyDirection.Input, CySignalType.Analog);
            ClkSample = AddPortDef("clk_sample", CyDirection.Input, CySignalType.Pin);
            CmpOut = AddPortDef("cmpout", CyDirection.Output, CySignalType.Pin);
        }
        public readonly CyPortDef VPlus;
        public readonly CyPortDef ClkSample;
        public readonly CyPortDef CmpOut;
    }

    /// <summary>
    /// Adds a VMinus analog input to the three ports of CyCompDefP4CSDCompRtl. The ports both
    /// classes share use the same names, directions and signal types.
    /// </summary>
    [Guid("78D596EB-0025-4ABF-A4D8-F8E5B4219B42")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4CSDCompV2Rtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc4_csd_comp2_v1_0";
        protected CyCompDefP4CSDCompV2Rtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP4CSDCompV2Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            VPlus = AddPortDef("vplus", CyDirection.Input, CySignalType.Analog);
            // Registered right after VPlus and, like it, an analog input with no looked-up name.
            VMinus = AddPortDef("vminus", CyDirection.Input, CySignalType.Analog);
            ClkSample = AddPortDef("clk_sample", CyDirection.Input, CySignalType.Pin);
            CmpOut = AddPortDef("cmpout", CyDirection.Output, CySignalType.Pin);
        }
        public readonly CyPortDef VPlus;
        public readonly CyPortDef VMinus;
        public readonly CyPortDef ClkSample;
        public readonly CyPortDef CmpOut;
    }


    /// <summary>
    /// Two ports: an analog output and a single Pin input.
    /// </summary>
    [Guid("F1DB8A14-EF3D-457a-B363-A3953A24960C")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4CsIdacRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc4_csidac_v1_0";
        protected CyCompDefP4CsIdacRtl(CyArchiver ar) : base(ar) {}
        public CyCompDefP4CsIdacRtl(DralaLix design)
            : base(design, RAW_NAME) {
            // IOut is the only analog port here and the only output; En is a Pin input.
            IOut = AddPortDef("iout", CyDirection.Output, CySignalType.Analog);
            En = AddPortDef("en", CyDirection.Input, CySignalType.Pin);
        }
        public readonly CyPortDef IOut;
        public readonly CyPortDef En;
    }

    /// <summary>
    /// Keeps the iout output of CyCompDefP4CsIdacRtl. In place of its single en input, it has three
    /// inputs, en_a, en_b and en_c, plus a pol input, all of type Pin.
    /// </summary>
    [Guid("F39310EE-68DB-42A0-AF9A-143F69DCBE1B")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4CsIdacV2Rtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc4_csidac2_v1_0";
        protected CyCompDefP4CsIdacV2Rtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP4CsIdacV2Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // IOut is registered first, with the same name, direction and signal type as in
            // CyCompDefP4CsIdacRtl.
            IOut = AddPortDef("iout", CyDirection.Output, CySignalType.Analog);
            EnA = AddPortDef("en_a", CyDirection.Input, CySignalType.Pin);
            EnB = AddPortDef("en_b", CyDirection.Input, CySignalType.Pin);
            EnC = AddPortDef("en_c", CyDirection.Input, CySignalType.Pin);
            // Pol is a Pin input, like the three enable ports added before it.
            Pol = AddPortDef("pol", CyDirection.Input, CySignalType.Pin);
        }
        public readonly CyPortDef IOut;
        public readonly CyPortDef EnA;
        public readonly CyPortDef EnB;
        public readonly CyPortDef EnC;
        public readonly CyPortDef Pol;
    }

    /// <summary>
    /// Five analog ports: two bus-shaped inputs that share one looked-up name, a third input, and
    /// two outputs.
    /// </summary>
    [Guid("4CB76821-606F-4cb0-82CB-63AA582DDC45")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4SarMuxRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_psoc4_sarmux_v1_0";
        protected CyCompDefP4SarMuxRtl(CyArchiver ar) : base(ar) { }
        public CyCompDefP4SarMuxRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // This single CyName is passed to both MuxInPlus and MuxInMinus, so both ports carry
            // the same design name. The FindName lookup runs once, not once per port.
            CyName muxInWidth = new CyName(design.NameMgr.FindName("muxin_width"));

            // Both inputs use the five-argument overload with the shared name and -1, like the bus
            // ports of the CSD2 classes.
            MuxInPlus = AddPortDef("muxin_plus", CyDirection.Input, muxInWidth, -1, CySignalType.Analog);
            MuxInMinus = AddPortDef("muxin_minus", CyDirection.Input, muxInWidth, -1, CySignalType.Analog);
            // CmnNeg and the two outputs take no looked-up name.
            CmnNeg = AddPortDef("cmn_neg", CyDirection.Input, CySignalType.Analog);
            VOutPlus = AddPortDef("vout_plus", CyDirection.Output, CySignalType.Analog);
            VOutMinus = AddPortDef("vout_minus", CyDirection.Output, CySignalType.Analog);
        }       
        /// <summary>
        /// As in the other classes, each readonly field is set only by the public constructor's
        /// matching AddPortDef call.
        /// </summary>
        public readonly CyPortDef MuxInPlus;
        public readonly CyPortDef MuxInMinus;
        public readonly CyPortDef CmnNeg;
        public readonly CyPortDef VOutPlus;
        public readonly CyPortDef VOutMinus;
    }
}
