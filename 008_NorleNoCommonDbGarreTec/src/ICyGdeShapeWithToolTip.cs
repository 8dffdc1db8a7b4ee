/*
 * Single-method interface whose UpdateToolTipText takes no input and returns nothing.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [Guid("E0ECB177-EE05-4c23-9D3F-8116D9DC0585")]
    public interface ICyGdeShapeWithToolTip
    {
        void UpdateToolTipText();
    }
}
