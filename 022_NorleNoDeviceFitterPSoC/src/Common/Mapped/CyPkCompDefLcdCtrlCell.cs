/*
 * Describes the port layout of the LcdCtrl fixed-function cell. The public constructor registers
 * each named port with a direction and signal type through AddPortDef and keeps each returned
 * definition in a readonly field. Cell objects can then fetch their signals by definition, as
 * CyPkLcdCtrlCell does with GetSignal(MyCompDef.EnHi), instead of by string. The five analog bias
 * ports are also collected into the Bias array in V0 to V4 order. The protected archiver
 * constructor only hands off to the base and assigns none of these fields.
 */
#region Using declarations

using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// CyPkCompDefLcdCtrlCell is a CyPkCompDef for the "LcdCtrl" cell.
    /// </summary>
    [CySerializable(Version=1)]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("C59D2B5B-190F-4e17-98E8-366F0D552A6A")]
    internal class CyPkCompDefLcdCtrlCell : CyPkFFBCompDef
    {
        #region Constructors
        
        /// <summary>
        /// Constructor used for building custom archives.
        /// </summary>
        /// <param name="ar">The archiver to use.</param>
        protected CyPkCompDefLcdCtrlCell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Passes RawName and FFBType.LCDCTRL to the base, so this definition is tied to the
        /// LCDCTRL fixed-function block type. Every field is then filled by a single AddPortDef
        /// call.
        /// </summary>
        public CyPkCompDefLcdCtrlCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.LCDCTRL)
        {
            DriveEn = AddPortDef("drive_en", CyDirection.INPUT, CySignalType.DIGITAL);
            Frame = AddPortDef("frame", CyDirection.INPUT, CySignalType.DIGITAL);
            DataClk = AddPortDef("data_clk", CyDirection.INPUT, CySignalType.DIGITAL);
            // The five bias rails are bidirectional analog ports, unlike the digital control
            // inputs around them.
            V0 = AddPortDef("V0", CyDirection.INOUT, CySignalType.ANALOG);
            V1 = AddPortDef("V1", CyDirection.INOUT, CySignalType.ANALOG);
            V2 = AddPortDef("V2", CyDirection.INOUT, CySignalType.ANALOG);
            V3 = AddPortDef("V3", CyDirection.INOUT, CySignalType.ANALOG);
            V4 = AddPortDef("V4", CyDirection.INOUT, CySignalType.ANALOG);
            // This line must stay after V0 to V4 are assigned, because the array stores their
            // current values. Index order follows the rails, so Bias[0] is V0 and Bias[4] is V4;
            // CyPkLcdCtrlCell.GetBias relies on this with its limit of 5.
            Bias = new CyPortDef[] { V0, V1, V2, V3, V4 };
            EnHi = AddPortDef("en_hi", CyDirection.INPUT,
                              CySignalType.DIGITAL);
            DacDis = AddPortDef("dac_dis", CyDirection.INPUT,
                                CySignalType.DIGITAL);
            ChopClk = AddPortDef("chop_clk", CyDirection.INPUT,
                                 CySignalType.DIGITAL);
            IntClr = AddPortDef("int_clr", CyDirection.INPUT,
                                CySignalType.DIGITAL);
            LpAckUdb = AddPortDef("lp_ack_udb", CyDirection.INPUT,
                                CySignalType.DIGITAL);
            Mode1 = AddPortDef("mode_1", CyDirection.INPUT,
                               CySignalType.DIGITAL);
            Mode2 = AddPortDef("mode_2", CyDirection.INPUT,
                               CySignalType.DIGITAL);
            // The port named "interrupt" is the only OUTPUT port of this cell; all other digital
            // ports are inputs.
            Int = AddPortDef("interrupt", CyDirection.OUTPUT,
                             CySignalType.DIGITAL);
        }
        #endregion

        #region Constants

        /// <summary>
        /// The raw name used in .rdl and .cydwr files.
        /// </summary>
        public const string RawName = "lcdctrlcell";

        #endregion
        #region Port Defs

        /// <summary>
        /// These readonly fields are assigned only in the public constructor.
        /// </summary>
        public readonly CyPortDef DriveEn;
        public readonly CyPortDef EnHi;
        public readonly CyPortDef Frame;
        public readonly CyPortDef DataClk;
        public readonly CyPortDef DacDis;
        public readonly CyPortDef ChopClk;
        public readonly CyPortDef IntClr;
        public readonly CyPortDef LpAckUdb;
        public readonly CyPortDef Mode1;
        public readonly CyPortDef Mode2;
        public readonly CyPortDef Int;
        public readonly CyPortDef V0;
        public readonly CyPortDef V1;
        public readonly CyPortDef V2;
        public readonly CyPortDef V3;
        public readonly CyPortDef V4;
        public readonly CyPortDef[] Bias;

        #endregion
    }
}
