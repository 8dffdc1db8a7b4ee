#region File_Header

// A class for abuf component
#endregion File_Header

using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [global::System.Runtime.InteropServices.Guid("576401B8-5F54-4da4-BDCC-1173FC8BB110")]
    internal class CyPkCompDefAbufCell : CyPkFFBCompDef
    {
        #region Instance vars

        /// <summary>
        /// Name under which CompDefMgr.Locate finds this definition when a CyPkAbufCell is
        /// constructed.
        /// </summary>
        public const string RawName = "abufcell";

        /// <summary>
        /// These port definitions let CyPkAbufCell get and set its signals; IsIntendedTarget also
        /// compares Vplus by reference.
        /// </summary>
        public readonly CyPortDef Vplus;
        public readonly CyPortDef Vminus;
        public readonly CyPortDef Vout;

        #endregion Instance vars

        #region Construction

        protected CyPkCompDefAbufCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Registers the definition as FFB type Abuf, which CyPkFFBCell.FFBType later reports for
        /// its cells.
        /// </summary>
        public CyPkCompDefAbufCell(DralaLix d) :
            base(d, RawName, CyPkFFBLocation.FFBType.Abuf)
        {
            // Two analog inputs and one analog output, which GatherRoutableAnalogSignals puts into
            // its input and output sets.
            Vplus = AddPortDef("vplus", CyDirection.Input, (string)null, 0, CySignalType.Analog);
            Vminus = AddPortDef("vminus", CyDirection.Input, (string)null, 0, CySignalType.Analog);
            Vout = AddPortDef("vout", CyDirection.Output, (string)null, 0, CySignalType.Analog);
        }

        #endregion Construction
    }
}
