#region Using declarations

using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// CyPkCompDefSIORef is a CyPkCompDef for the "SIORef" cell.
    /// </summary>
    [CySerializable(Version=1)]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("D34FCDA9-F4FF-4a18-9BA3-6C5DE2F3E8B2")]
    internal class CyPkCompDefSIORef : CyCompDef
    {
        #region Constructors

        /// <summary>
        /// Constructor used for building custom archives.
        /// </summary>
        /// <param name="ar">The archiver to use.</param>
        protected CyPkCompDefSIORef(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Builds the single port definition for the cell; the cell class reaches it through the
        /// Ref field, so that field must be set here.
        /// </summary>
        public CyPkCompDefSIORef(DralaLix d)
            : base(d, RawName)
        {
            // The port is bidirectional analog, so analog routing can treat the reference net as
            // one that both drives and receives.
            Ref = AddPortDef("sioref", CyDirection.INOUT, CySignalType.ANALOG);
        }

        #endregion

        #region Constants

        /// <summary>
        /// The raw name used in .rdl and .cydwr files.
        /// </summary>
        public const string RawName = "siorefcell";

        #endregion

        #region Port Defs

        public readonly CyPortDef Ref;

        #endregion
    }
}
