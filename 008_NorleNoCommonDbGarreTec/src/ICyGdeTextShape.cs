/*
 * Text shape on top of ICyGdeShape: font style and alignment flags, a settable Font, and the
 * underlying CyTextShape.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [Guid("F44FD4DE-611F-4938-9D2B-CF064C845A28")]
    public interface ICyGdeTextShape : ICyGdeShape, ICyPropEdit
    {
        bool EditorControlsFontStyle { get; }

        bool EditorControlsFontAlignment { get; }

        Font FontSettings { get; set; }

        CyTextShape TextShape { get; }
    }
}
