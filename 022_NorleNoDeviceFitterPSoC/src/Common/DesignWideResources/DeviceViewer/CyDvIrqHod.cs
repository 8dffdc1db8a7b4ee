/*
 * Lays out one IRQ box for each interrupt of a controller side by side across the given bounds,
 * and refreshes each box's wire styles from the carrier's interrupt box with the same index.
 */
using System;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;
using System.Drawing;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    class CyDvIrqHod : CyDvElementContainer<CyPkIntrHod, CyPkIntrBox>
    {
        public const int M_JACKS = 1;
        public const int N_JACKS = 0;

        public CyDvIrqHod(CyPkChipParams chipParams, RectangleF bounds)
        {
            // create the interrupts with the correct sizes
            float w = bounds.Width / chipParams.NumInterruptsPerController;
            // Each slot takes an equal share of the width: 32 interrupts across 320 units makes
            // each box 10 wide.
            RectangleF intrBounds = new RectangleF(bounds.X, bounds.Y, w, bounds.Height);

            Elements = new CyDvIDBoxShape<CyPkIntrBox>[chipParams.NumInterruptsPerController];
            for (int i = 0; i < chipParams.NumInterruptsPerController; i++)
            {
                // M_JACKS + N_JACKS gives each box a single jack.
                Elements[i] = new CyDvIDBoxShape<CyPkIntrBox>(CyDvResource.IRQName, M_JACKS, N_JACKS, "IRQ:", i, intrBounds);

                // Advancing this local copy only positions the next box; boxes already made keep
                // their own RectangleF value.
                intrBounds.X += intrBounds.Width;
            }
        }

        #region CyDvElementContainer<CyPkIntrHod> Members
        public override void UpdateUsed(CyPkIntrHod carrier, ref SortedDictionary<String, CyNetInfo> nets)
        {
            for (int i = 0; i < Elements.Length; i++)
            {
                Elements[i].UpdateUsed(carrier.GetInterruptBox(i), ref nets);
            }
        }
        #endregion

    }
}
