/*
 * Numbered block element shape with all numMJacks plus numNJacks jacks on the bottom side, named
 * rootName followed by boxNumber, so "IRQ:" and 3 give the name "IRQ:3".
 */
using System.Drawing;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using System.Diagnostics.CodeAnalysis;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    class CyDvIDBoxShape<T> : CyDvBlockElementShape<T> where T : CyBox
    {
        private readonly int m_boxNumber;
        private readonly int NumMJacks;
        private readonly int NumNJacks;
        private readonly string m_typeName;

        public CyDvIDBoxShape(string typeName, int numMJacks, int numNJacks, string rootName, int boxNumber, RectangleF bounds)
            : base(rootName + boxNumber, CyPinLocation.BOTTOM, numMJacks + numNJacks, bounds)
        {
            m_typeName = typeName;
            m_boxNumber = boxNumber;

            this.NumMJacks = numMJacks;
            this.NumNJacks = numNJacks;
        }

    }
}
