using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;

namespace NorleNo.Gde.Common
{
    /// <summary>
    /// A document's editor of one sheet (ValleRixSheetEditor&lt;,&gt;), as the document drives it:
    /// shown and hidden with its sheet's tab, printed, asked for and given its selection, and
    /// told before and after an undo or redo.
    /// </summary>
    public interface IValleRixSheetEditor : IDisposable
    {
        bool SupportsPrinting { get; }
        void Print(System.Drawing.Printing.PrintPageEventArgs e);
        Control DisplayControl { get; }
        ValleRixUndoHelper UndoHelper { get; }
        Image TabImage { get; }
        string HelpTopic { get; }
        bool SupportsEnableDisableSheet { get; }
        void DisableSheet();
        void EnableSheet();

        List<string> GetSelectedShapeIds();
        void SetSelection(IEnumerable<string> shapeIDs);
        void Hidden();
        void Shown();
        bool IsCommandValid(ICyGdeShape shape);
        void PutAnnotationInEditMode(CyAnnotation annotation);
        Rectangle SelectionScreenBounds { get; }
        bool SelectionIsEmpty { get; }
        void PreUndoRedo();
        void PostUndoRedo();
        void UpdateZoom();
        void InitializeSheetGraphics();
        bool WantsToHandleCmdInsteadOfParent(CyCommandID id);
        void ClearSelection();
        void GoTo(List<CyShape> shapes);
        void BeginPasteOperation(IEnumerable<ICyPastable> pasteItems);
    }
}
