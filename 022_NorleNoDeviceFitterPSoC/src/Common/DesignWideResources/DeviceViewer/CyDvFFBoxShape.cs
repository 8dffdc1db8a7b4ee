/*
 * Block element shape for fixed-function block boxes; its jacks run along the top side when isTop
 * is set and along the bottom side otherwise.
 */
using NorleNo.Common.Db.DeviceDb.Arch;
using System.Drawing;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    internal class CyDvFFBoxShape : CyDvBlockElementShape<CyPkFixedFunctionBlockBox>
    {
        public CyDvFFBoxShape(string name, bool isTop, int jacks, RectangleF bounds)
            : base(name,
            isTop ? CyPinLocation.TOP : CyPinLocation.BOTTOM,
            jacks, bounds)
        {
        }
    }
}
