/*
 * Disposable source of CySheet objects that gives an Image for a given sheet.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarbeRiaSheetProvider : IDisposable
    {
        IEnumerable<CySheet> Sheets { get; }
        Image GetImage(CySheet sheet);
    }
}
