/*
 * Declares the port set of the version-2 CSD cell's component definition, registered under the raw
 * name "p4csdcell". The constructor adds each port with its direction and signal type, and the
 * fields are readonly, so the set is fixed per definition. The cell class reads DedicatedIO,
 * ShieldPad, VRefExt and AdcChannel for routing capabilities, bus flattening and dedicated-IO
 * capture.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CySerializable(Version=1), CyTypeMapper]
    [Guid("DACEF6DA-57A8-4C7F-8723-13B7786A1596")]
    class CyHOBTOCompDefCSDv2Cell : CyHOBTOCompDefCSDCell
    {
        #region Data Members
        //inputs
        public readonly CyPortDef Clk;

        /// <summary>
        /// ShieldPad and VRefExt, like DedicatedIO, each give the cell a block-tagged routing
        /// capability string.
        /// </summary>
        public readonly CyPortDef ShieldPad;
        public readonly CyPortDef VRefExt;
        /// <summary>
        /// The cell records the components this port's signal drives and uses them to build its
        /// dedicated-IO defines.
        /// </summary>
        public readonly CyPortDef DedicatedIO;
        /// <summary>
        /// The signal on this port is paired with the cell's ADC-channel bus list for flattening.
        /// </summary>
        public readonly CyPortDef AdcChannel;
        public readonly CyPortDef CshTankEn;
        public readonly CyPortDef CModEn;
        public readonly CyPortDef Hscmp;

        //dsi
        public readonly CyPortDef Start;
        public readonly CyPortDef Sampling;
        public readonly CyPortDef AdcOn;
        public readonly CyPortDef Count;
        public readonly CyPortDef CompPlus;
        public readonly CyPortDef CompMinus;
        public readonly CyPortDef CountValSel;
        public readonly CyPortDef AdcDone;

        //raw name
        public const string RawName = "p4csdcell";
        #endregion

        #region Constructors
        protected CyHOBTOCompDefCSDv2Cell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Uses RawName, the same name the cell's public constructor passes to CompDefMgr.Locate,
        /// so the two must stay in step.
        /// </summary>
        public CyHOBTOCompDefCSDv2Cell(DralaLix d) : this(d, RawName) { }

        /// <summary>
        /// Accepts another raw name while adding the same ports.
        /// </summary>
        protected CyHOBTOCompDefCSDv2Cell(DralaLix d, string rawName)
            : base(d, rawName)
        {
            this.Clk = this.AddPortDef("clk", CyDirection.INPUT, null, 0, CySignalType.DIGITAL);
            // The clock input is the only port here that is given clock flags.
            this.Clk.ClockFlags = PortDefClockFlags.ClkSync | PortDefClockFlags.Clock | PortDefClockFlags.ClockSmart | PortDefClockFlags.DigitalDest;


            this.CompPlus = this.AddPortDef("comp_p", CyDirection.INPUT, null, 0, CySignalType.ANALOG);
            this.CompMinus = this.AddPortDef("comp_n", CyDirection.INPUT, null, 0, CySignalType.ANALOG);          

            this.ShieldPad = this.AddPortDef("shield_pad", CyDirection.INPUT, null, 0, CySignalType.ANALOG);
            this.VRefExt = this.AddPortDef("vref_ext", CyDirection.INPUT, null, 0, CySignalType.ANALOG);
            this.DedicatedIO = this.AddPortDef("dedicated_io", CyDirection.INPUT, null, 0, CySignalType.ANALOG);
            this.AdcChannel = this.AddPortDef("adc_channel", CyDirection.INPUT, null, 0, CySignalType.ANALOG);

            //CSHIELD
            this.CshTankEn = this.AddPortDef("dsi_csh_tank", CyDirection.OUTPUT, null, 0, CySignalType.DIGITAL);

            //CMOD
            this.CModEn = this.AddPortDef("dsi_cmod", CyDirection.OUTPUT, null, 0, CySignalType.DIGITAL);

            //HSCMP
            this.Hscmp = this.AddPortDef("dsi_hscmp", CyDirection.OUTPUT, CySignalType.DIGITAL);

            // ctsctrl_5v dsi
            this.Start = this.AddPortDef("dsi_start", CyDirection.INPUT, CySignalType.DIGITAL);
            // These DSI ports use the AddPortDef overload without the null and numeric arguments.
            this.Sampling = this.AddPortDef("dsi_sampling", CyDirection.OUTPUT, CySignalType.DIGITAL);
            this.AdcOn = this.AddPortDef("dsi_adc_on", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // Count is the only port here created with 16 in place of 0 for the numeric argument.
            this.Count = this.AddPortDef("dsi_count", CyDirection.OUTPUT, null, 16, CySignalType.DIGITAL);
            this.CountValSel = this.AddPortDef("dsi_count_val_sel", CyDirection.INPUT, CySignalType.DIGITAL);
            this.AdcDone = this.AddPortDef("tr_adc_done", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
        #endregion
    }
}
