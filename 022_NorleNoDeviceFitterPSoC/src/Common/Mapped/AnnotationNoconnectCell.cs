/*
 * Follows the same pattern as the analog no-connect cell, but for annotation: a definition named
 * by RawName with one bidirectional analog "noconnect" port, and a cell that locates that
 * definition by name and exposes the port's signal through one property. Unlike the analog
 * variant, it has no Create helper and does not override IsVeraAnalogControl.
 */
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CySerializable(Version = 1), CyTypeMapper(), Guid("E56D3A12-E0D9-4c01-99EC-54F31F70BFDC")]
    class CyPkCompDefAnnotationNoconnectCell : CyCompDef
    {
        public const string RawName = "annotationnoconnectcell";

        public readonly CyPortDef Noconnect;

        protected CyPkCompDefAnnotationNoconnectCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkCompDefAnnotationNoconnectCell(DralaLix d)
            : base(d, RawName)
        {
            Noconnect = AddPortDef("noconnect", CyDirection.INOUT, CySignalType.ANALOG);
        }
    }

    [CySerializable(Version = 1), CyTypeMapper(), Guid("03D5B020-DD56-4eb7-B48E-1D3228A41E00")]
    class CyPkAnnotationNoconnectCell : CyPkCell
    {
        protected CyPkAnnotationNoconnectCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Locate uses the definition's RawName, which is what lets MyCompDef cast CompDef to
        /// CyPkCompDefAnnotationNoconnectCell.
        /// </summary>
        public CyPkAnnotationNoconnectCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefAnnotationNoconnectCell.RawName), name)
        {
        }

        #region Helpers

        public CyPkCompDefAnnotationNoconnectCell MyCompDef { get { return (CyPkCompDefAnnotationNoconnectCell)this.CompDef; } }

        /// <summary>
        /// Reads and writes go through the single noconnect port def of the located definition.
        /// </summary>
        public CySignal Noconnect
        {
            get
            {
                return GetSignal(MyCompDef.Noconnect);
            }
            set
            {
                SetSignal(value, MyCompDef.Noconnect);
            }
        }

        #endregion
    }
}
