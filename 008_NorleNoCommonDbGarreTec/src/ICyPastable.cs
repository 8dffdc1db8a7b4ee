/*
 * Paste support: SerializeForPaste writes to a CyArchiver, CanPasteIntoTarget tests a target,
 * PasteIntoTarget places the item offset by delta using a CyNameChangeMap and CyPasteType, and
 * PastedItemsRenamed receives the name map.
 */
using System;
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [Guid("37DE6E4E-6C33-44b4-A568-1EC7E347DF99")]
    public interface ICyPastable
    {
        void SerializeForPaste(CyArchiver ar);

        CyErr PasteIntoTarget(ICyPasteTarget tgt, PointF delta, CyNameChangeMap nameMap, CyPasteType type);

        bool CanPasteIntoTarget(ICyPasteTarget tgt);

        void PastedItemsRenamed(CyNameChangeMap nameMap);

        CyShape GetTemporaryShape(ICyPasteTarget tgt);

        ICyUndoObj UndoObj { get; }
    }
}
