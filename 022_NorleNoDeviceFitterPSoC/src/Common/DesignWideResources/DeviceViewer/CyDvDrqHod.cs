/*
 * Lays out one DRQ box for each DRQ of a controller across the given bounds, and refreshes each
 * box's wire styles from the carrier's DRQ box with the same index.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    class CyDvDrqHod : CyDvElementContainer<CyPkDrqHod, CyPkDrqBox>
    {
        public const int M_JACKS = 2;
        public const int N_JACKS = 1;

        public CyDvDrqHod(CyPkChipParams chipParams, RectangleF bounds)
        {
            // create the DRQs with the correct sizes
            float w = bounds.Width / chipParams.NumDrqsPerController;
            // The width is split evenly: 160 units across 4 DRQs gives 40-unit slots.
            RectangleF drqBounds = new RectangleF(bounds.X, bounds.Y, w, bounds.Height);

            Elements = new CyDvIDBoxShape<CyPkDrqBox>[chipParams.NumDrqsPerController];
            for (int i = 0; i < chipParams.NumDrqsPerController; i++)
            {
                // M_JACKS + N_JACKS gives each box 3 jacks on its bottom edge.
                Elements[i] = new CyDvIDBoxShape<CyPkDrqBox>(CyDvResource.DRQName, M_JACKS, N_JACKS, "DRQ:", i, drqBounds);

                // RectangleF is a struct, so each box keeps the copy it received, and moving X
                // here only places the next one.
                drqBounds.X += drqBounds.Width;
            }
        }

        #region CyDvElementContainer<CyPkDrqHod> Members
        public override void UpdateUsed(CyPkDrqHod carrier, ref SortedDictionary<String, CyNetInfo> nets)
        {
            for (int i = 0; i < Elements.Length; i++)
            {
                Elements[i].UpdateUsed(carrier.GetDrqBox(i), ref nets);
            }
        }
        #endregion

    }
}
