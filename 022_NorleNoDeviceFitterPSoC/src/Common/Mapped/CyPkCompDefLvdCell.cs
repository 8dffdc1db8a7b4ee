#region Using declarations

using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// CyPkCompDefLvdCell is a CyPkCompDef for the "LVD" cell.
    /// </summary>
    [CySerializable(Version=1)]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("825263F9-4AA0-4487-873C-33D6F1D50C5F")]
    internal class CyPkCompDefLvdCell : CyPkFFBCompDef
    {
        #region Constructors
        
        /// <summary>
        /// Constructor used for building custom archives.
        /// </summary>
        /// <param name="ar">The archiver to use.</param>
        protected CyPkCompDefLvdCell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// The only port is the digital interrupt output; the cell class reads and writes it
        /// through Interrupt.
        /// </summary>
        public CyPkCompDefLvdCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.LVD)
        {
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
        #endregion

        #region Constants

        /// <summary>
        /// The raw name used in .rdl and .cydwr files.
        /// </summary>
        public const string RawName = "lvdcell";

        #endregion
        #region Port Defs

        public readonly CyPortDef Interrupt;

        #endregion
    }
}
