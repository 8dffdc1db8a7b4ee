/*
 * Defines three fixed component definitions, one per raw name, each recording a set of named ports
 * on a CyCompDef through AddPortDef. The design-taking constructor of each class first looks up
 * count names in the design's name manager. It then registers analog bus ports whose width comes
 * from those names, followed by single-signal analog and digital ports, and stores each returned
 * CyPortDef in a readonly field so callers can reach a port without searching by its string name.
 * The archiver-taking constructors only pass the archiver to the base class.
 */
#region Auto-Generated Code

using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using System.Runtime.InteropServices;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    ///////////////////////////
    // CyCompDefP4CSDV12Rtl //
    ///////////////////////////
    [Guid("469434AE-67D3-4525-B41B-FB8C31C0D3CD"), CyTypeMapper, CySerializable]
    internal class CyCompDefP4CSDV12Rtl : CyCompDef
    {
        /// <summary>
        /// Passed to the base constructor as the definition's raw name; each of the three classes
        /// here uses a different string, which is what separates them.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4_csd_v1_20";

        /// <summary>
        /// These eight ports are registered as analog. The first four take a width name from the
        /// design, and the last four are single analog signals.
        /// </summary>
        public readonly CyPortDef Sense;
        public readonly CyPortDef Rx;
        public readonly CyPortDef Tx;
        public readonly CyPortDef Shield;
        public readonly CyPortDef AmuxA;
        public readonly CyPortDef AmuxB;
        public readonly CyPortDef Csh;
        public readonly CyPortDef CMod;

        /// <summary>
        /// These four are registered without a signal type argument, so they take whatever
        /// AddPortDef uses by default, unlike the analog group above.
        /// </summary>
        public readonly CyPortDef SampleIn;
        public readonly CyPortDef SenseIn;
        public readonly CyPortDef SampleOut;
        public readonly CyPortDef SenseOut;

        /// <summary>
        /// This first definition has two clock inputs; the two later definitions replace them with
        /// a single clk port.
        /// </summary>
        public readonly CyPortDef Clk1;
        public readonly CyPortDef Clk2;

        public readonly CyPortDef Irq;

        /// <summary>
        /// Calls the base constructor with the archiver. Its body assigns none of the port fields.
        /// </summary>
        protected CyCompDefP4CSDV12Rtl(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>
        /// Builds a definition from scratch: it resolves four count names in the design and then
        /// registers fifteen ports.
        /// </summary>
        public CyCompDefP4CSDV12Rtl(DralaLix design) : base(design, RAW_NAME)
        {
            // Each count name is looked up by its literal key in design.NameMgr and wrapped in a
            // CyName. The cast to string in the calls below turns it back into the text given to
            // AddPortDef as the bus width, so that width follows a design name rather than a fixed
            // number.
            CyName sensors_count = new CyName(design.NameMgr.FindName("sensors_count"));
            CyName rx_count = new CyName(design.NameMgr.FindName("rx_count"));
            CyName tx_count = new CyName(design.NameMgr.FindName("tx_count"));
            CyName shield_count = new CyName(design.NameMgr.FindName("shield_count"));

            // Argument order is name, direction, width name, -1, signal type. sense and rx are
            // inputs while tx and shield are outputs, so a direction change here flips how the
            // port is declared.
            Sense = AddPortDef("sense", CyDirection.In, (string)sensors_count, -1, CySignalType.Analog);
            Rx = AddPortDef("rx", CyDirection.In, (string)rx_count, -1, CySignalType.Analog);
            Tx = AddPortDef("tx", CyDirection.Out, (string)tx_count, -1, CySignalType.Analog);
            Shield = AddPortDef("shield", CyDirection.Out, (string)shield_count, -1, CySignalType.Analog);

            // This overload takes no width arguments, unlike the four bus ports above.
            AmuxA = AddPortDef("amuxa", CyDirection.In, CySignalType.Analog);
            AmuxB = AddPortDef("amuxb", CyDirection.In, CySignalType.Analog);
            Csh = AddPortDef("csh", CyDirection.In, CySignalType.Analog);
            CMod = AddPortDef("cmod", CyDirection.In, CySignalType.Analog);

            // sample and sense each get a matching In/Out pair.
            SampleIn = AddPortDef("sample_in", CyDirection.In);
            SenseIn = AddPortDef("sense_in", CyDirection.In);
            SampleOut = AddPortDef("sample_out", CyDirection.Out);
            SenseOut = AddPortDef("sense_out", CyDirection.Out);

            // irq is the only output among these last three.
            Clk1 = AddPortDef("clk1", CyDirection.In);
            Clk2 = AddPortDef("clk2", CyDirection.In);
            Irq = AddPortDef("irq", CyDirection.Out);
        }
    }
    
    ///////////////////////////
    // CyCompDefP4CSDV2Rtl //
    ///////////////////////////
    [Guid("515E391E-D529-4984-AAA5-59530401A419"), CyTypeMapper, CySerializable]
    internal class CyCompDefP4CSDV2Rtl : CyCompDef
    {
        /// <summary>
        /// Differs from the first definition's raw name; this class adds the shield pad, reference,
        /// ADC, enable, comparator, counter and timing ports listed below.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4_csd2_v1_0";

        public readonly CyPortDef Sense;
        public readonly CyPortDef Rx;
        public readonly CyPortDef Tx;
        public readonly CyPortDef Shield;
        public readonly CyPortDef AmuxA;
        public readonly CyPortDef AmuxB;
        public readonly CyPortDef Csh;
        public readonly CyPortDef CMod;

        /// <summary>
        /// Declared in this order, but registered with vref_ext before dedicated_io in the
        /// constructor; field order and registration order need not match.
        /// </summary>
        public readonly CyPortDef ShieldPad;
        public readonly CyPortDef DedicatedIO;
        public readonly CyPortDef VrefExt;
        public readonly CyPortDef AdcChannel;
        public readonly CyPortDef SampleIn;
        public readonly CyPortDef SenseIn;
        public readonly CyPortDef SampleOut;
        public readonly CyPortDef SenseOut;

        /// <summary>
        /// The two enables are registered as outputs.
        /// </summary>
        public readonly CyPortDef CshTankEn;
        public readonly CyPortDef CmodEn;

        public readonly CyPortDef Hscmp;
        public readonly CyPortDef Start;
        public readonly CyPortDef Sampling;
        public readonly CyPortDef AdcOn;

        public readonly CyPortDef Count;
        public readonly CyPortDef CountValSel;

        public readonly CyPortDef Clk;

        public readonly CyPortDef Irq;

        /// <summary>
        /// Calls the base constructor with the archiver and assigns no port fields in its body, as
        /// in the first class.
        /// </summary>
        protected CyCompDefP4CSDV2Rtl(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>
        /// Resolves five count names, adding adc_channel_count to the four used by the first
        /// definition, and then registers twenty-six ports.
        /// </summary>
        public CyCompDefP4CSDV2Rtl(DralaLix design) : base(design, RAW_NAME)
        {
            CyName sensors_count = new CyName(design.NameMgr.FindName("sensors_count"));
            CyName rx_count = new CyName(design.NameMgr.FindName("rx_count"));
            CyName tx_count = new CyName(design.NameMgr.FindName("tx_count"));
            CyName shield_count = new CyName(design.NameMgr.FindName("shield_count"));
            // Gives the width name for the adc_channel bus, the only bus port here beyond the four
            // shared with the first definition.
            CyName adc_channel_count = new CyName(design.NameMgr.FindName("adc_channel_count"));

            Sense = AddPortDef("sense", CyDirection.In, (string)sensors_count, -1, CySignalType.Analog);
            Rx = AddPortDef("rx", CyDirection.In, (string)rx_count, -1, CySignalType.Analog);
            Tx = AddPortDef("tx", CyDirection.Out, (string)tx_count, -1, CySignalType.Analog);
            Shield = AddPortDef("shield", CyDirection.Out, (string)shield_count, -1, CySignalType.Analog);

            AmuxA = AddPortDef("amuxa", CyDirection.In, CySignalType.Analog);
            AmuxB = AddPortDef("amuxb", CyDirection.In, CySignalType.Analog);
            Csh = AddPortDef("csh", CyDirection.In, CySignalType.Analog);
            CMod = AddPortDef("cmod", CyDirection.In, CySignalType.Analog);

            ShieldPad = AddPortDef("shield_pad", CyDirection.In, CySignalType.Analog);
            VrefExt = AddPortDef("vref_ext", CyDirection.In, CySignalType.Analog);
            DedicatedIO = AddPortDef("dedicated_io", CyDirection.In, CySignalType.Analog);
            // adc_channel is an analog input bus sized by adc_channel_count, in the same way the
            // sense bus is sized by sensors_count.
            AdcChannel = AddPortDef("adc_channel", CyDirection.In, (string)adc_channel_count, -1, CySignalType.Analog);
            SampleIn = AddPortDef("sample_in", CyDirection.In);
            SenseIn = AddPortDef("sense_in", CyDirection.In);
            SampleOut = AddPortDef("sample_out", CyDirection.Out);
            SenseOut = AddPortDef("sense_out", CyDirection.Out);

            CshTankEn = AddPortDef("csh_tank_en", CyDirection.Out);
            CmodEn = AddPortDef("cmod_en", CyDirection.Out);

            Hscmp = AddPortDef("hscmp", CyDirection.Out);
            Start = AddPortDef("start", CyDirection.In);
            Sampling = AddPortDef("sampling", CyDirection.Out);
            AdcOn = AddPortDef("adc_on", CyDirection.Out);

            // Unlike every other call here, this passes null in the width-name slot and 16 in the
            // slot where the bus ports pass -1.
            Count = AddPortDef("count", CyDirection.Out, null, 16);
            CountValSel = AddPortDef("count_val_sel", CyDirection.In);

            Clk = AddPortDef("clk", CyDirection.In);

            Irq = AddPortDef("irq", CyDirection.Out);
        }
    }

    ///////////////////////////
    // CyCompDefP4CSD2V11Rtl //
    ///////////////////////////
    [Guid("25A26014-DE1A-4692-8F95-3113EC8222A7"), CyTypeMapper, CySerializable]
    internal class CyCompDefP4CSD2V11Rtl : CyCompDef
    {
        /// <summary>
        /// Only this raw name and the Guid distinguish this class's identity from the second
        /// definition; both declare the same port fields.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4_csd2_v1_10";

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

        public readonly CyPortDef Count;
        public readonly CyPortDef CountValSel;

        public readonly CyPortDef Clk;

        public readonly CyPortDef Irq;

        protected CyCompDefP4CSD2V11Rtl(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>
        /// Registers the same names, directions and signal types as the second definition's
        /// constructor, from the same five count names.
        /// </summary>
        public CyCompDefP4CSD2V11Rtl(DralaLix design) : base(design, RAW_NAME)
        {
            CyName sensors_count = new CyName(design.NameMgr.FindName("sensors_count"));
            CyName rx_count = new CyName(design.NameMgr.FindName("rx_count"));
            CyName tx_count = new CyName(design.NameMgr.FindName("tx_count"));
            CyName shield_count = new CyName(design.NameMgr.FindName("shield_count"));
            CyName adc_channel_count = new CyName(design.NameMgr.FindName("adc_channel_count"));

            Sense = AddPortDef("sense", CyDirection.In, (string)sensors_count, -1, CySignalType.Analog);
            Rx = AddPortDef("rx", CyDirection.In, (string)rx_count, -1, CySignalType.Analog);
            Tx = AddPortDef("tx", CyDirection.Out, (string)tx_count, -1, CySignalType.Analog);
            Shield = AddPortDef("shield", CyDirection.Out, (string)shield_count, -1, CySignalType.Analog);

            AmuxA = AddPortDef("amuxa", CyDirection.In, CySignalType.Analog);
            AmuxB = AddPortDef("amuxb", CyDirection.In, CySignalType.Analog);
            Csh = AddPortDef("csh", CyDirection.In, CySignalType.Analog);
            CMod = AddPortDef("cmod", CyDirection.In, CySignalType.Analog);

            ShieldPad = AddPortDef("shield_pad", CyDirection.In, CySignalType.Analog);
            VrefExt = AddPortDef("vref_ext", CyDirection.In, CySignalType.Analog);
            // Here adc_channel is registered before dedicated_io, the reverse of the second
            // definition. Keep this order in mind when comparing the two classes or changing
            // either.
            AdcChannel = AddPortDef("adc_channel", CyDirection.In, (string)adc_channel_count, -1, CySignalType.Analog);
            DedicatedIO = AddPortDef("dedicated_io", CyDirection.In, CySignalType.Analog);
            SampleIn = AddPortDef("sample_in", CyDirection.In);
            SenseIn = AddPortDef("sense_in", CyDirection.In);
            SampleOut = AddPortDef("sample_out", CyDirection.Out);
            SenseOut = AddPortDef("sense_out", CyDirection.Out);

            CshTankEn = AddPortDef("csh_tank_en", CyDirection.Out);
            CmodEn = AddPortDef("cmod_en", CyDirection.Out);

            Hscmp = AddPortDef("hscmp", CyDirection.Out);
            Start = AddPortDef("start", CyDirection.In);
            Sampling = AddPortDef("sampling", CyDirection.Out);
            AdcOn = AddPortDef("adc_on", CyDirection.Out);

            Count = AddPortDef("count", CyDirection.Out, null, 16);
            CountValSel = AddPortDef("count_val_sel", CyDirection.In);

            Clk = AddPortDef("clk", CyDirection.In);

            Irq = AddPortDef("irq", CyDirection.Out);
        }
    }
}

#endregion
