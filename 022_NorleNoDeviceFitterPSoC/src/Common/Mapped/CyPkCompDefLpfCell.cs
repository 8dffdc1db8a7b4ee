#region Using declarations

using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// CyPkCompDefLpfCell is a CyPkCompDef for the "LPF" cell.
    /// </summary>
    [CySerializable(Version=1)]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("C731A152-9BD4-489a-8ED6-5376038419D4")]
    internal class CyPkCompDefLpfCell : CyPkFFBCompDef
    {
        #region Constructors
        
        /// <summary>
        /// Constructor used for building custom archives.
        /// </summary>
        /// <param name="ar">The archiver to use.</param>
        protected CyPkCompDefLpfCell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Vin is an analog input and Vout an analog output; the cell class gathers them into the
        /// inputs and outputs sets to match.
        /// </summary>
        public CyPkCompDefLpfCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.LPF)
        {
            Vin = AddPortDef("vin", CyDirection.INPUT, CySignalType.ANALOG);
            Vout = AddPortDef("vout", CyDirection.OUTPUT, CySignalType.ANALOG);
        }

        #endregion

        #region Constants

        /// <summary>
        /// The raw name used in .rdl and .cydwr files.
        /// </summary>
        public const string RawName = "lpfcell";

        #endregion

        #region Port Defs

        public readonly CyPortDef Vin;
        public readonly CyPortDef Vout;
        #endregion
    }
}
