using NorleNo.Common.Db.DeviceDb.Arch;
using System.Drawing;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System;
using NorleNo.Common.Base;
using System.Diagnostics;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    /// <summary>
    /// Row of same-type fixed-function blocks that share the given width equally.
    /// </summary>
    [DebuggerDisplay("{FFBType} Side={Side}")]
    internal class CyDvFFHod : CyDvElementContainer<CyPkChip, CyPkFixedFunctionBlockBox>
    {
        public CyDvFFHod(CyPkFFBLocation.FFBType rsc, bool top, int blockCount, int dsiConnections, RectangleF bounds)
        {
            FFBType = rsc;

            // figure out the jacks per block and create the shapes
            int jacks = (dsiConnections < blockCount) ? 1 : dsiConnections / blockCount;
            Elements = new CyDvFFBoxShape[blockCount];

            RectangleF elementsBounds = new RectangleF(bounds.Left, bounds.Top, bounds.Width / blockCount, bounds.Height);

            for (int i = 0; i < Elements.Length; i++)
            {
                // Append the instance number if there is more than one FFB of this type
                // For example there are 3 i2cs - I2C 0, I2C 1, I2C 2
                // For example there is one LCD - LCD
                string boxName = blockCount > 1 ? FFBType.ToString() + " " + i : FFBType.ToString();

                // Blocks past the number of connections get no jacks.
                Elements[i] = new CyDvFFBoxShape(boxName, top, (i < dsiConnections) ? jacks : 0, elementsBounds);

                elementsBounds.X += elementsBounds.Width;
            }
        }

        #region Public Properties
        public CyPkFFBLocation.FFBType FFBType { get; private set; }
        #endregion

        #region CyDvElementContainer<CyPkChip,CyPkFixedFunctionBlockBox> Members
        public override void UpdateUsed(CyPkChip chip, ref SortedDictionary<String, CyNetInfo> nets)
        {
            int i = 0;

            // Relies on the chip returning blocks of this type in the same order and number as the
            // shapes created.
            foreach (CyPkFixedFunctionBlockBox rbox in chip.GetFFBsOfType(FFBType))
            {
                Elements[i++].UpdateUsed(rbox, ref nets);
            }
        }
        #endregion
    }
}
