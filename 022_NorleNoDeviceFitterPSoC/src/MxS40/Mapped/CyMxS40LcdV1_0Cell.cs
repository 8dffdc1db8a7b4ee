/*
 * Represents an LCD instance as a mapped cell bound to the "LCD" comp def, carrying the common and
 * segment widths given at creation.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CySerializable]
    [Guid("9A8C610F-89FC-521D-A788-A15219EF81A4")]
    [CyTypeMapper]
    class CyMxS40LcdV1_0Cell : CyMxS40Cell
    {
        protected CyMxS40LcdV1_0Cell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// The widths are stored as given; nothing here checks them against MAX_COM or MAX_SEG.
        /// </summary>
        public CyMxS40LcdV1_0Cell(DralaLix design, CyName name, int commonWidth, int segmentWidth) :
            base(design, (design.CompDefMgr).Locate("LCD"), name)
        {
            CommonWidth = commonWidth;
            SegmentWidth = segmentWidth;
        }

        public CyCompDefMxS40LcdV1_0 MyCompDef
        {
            get { return (CyCompDefMxS40LcdV1_0) CompDef; }
        }

        /// <summary>
        /// Upper limits of 64 for the common and segment counts, exposed as public constants.
        /// </summary>
        public const int MAX_COM = 64;
        public const int MAX_SEG = 64;

        /// <summary>
        /// Set only by the design constructor; the archive constructor does not assign them.
        /// </summary>
        public readonly int CommonWidth;
        public readonly int SegmentWidth;
    }
}
