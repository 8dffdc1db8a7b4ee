using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// How CyCanvas.SetSelectedItems treats the shapes it is given. The editor's other names are
    /// kept as aliases of the four operations the canvas performs.
    /// </summary>
    public enum CySelectionTypes
    {
        ADD = 0,
        REMOVE = 1,
        REPLACE = 2,
        TOGGLE = 3,
        NORMAL = REPLACE,
        ShowTransform = REPLACE,
        Layer = REPLACE,
        Unknown = REPLACE,
        cyWholeItems = REPLACE,
        cyAnyHandleOnOneDrawOrder = REPLACE,
        ReplaceDescendants = REPLACE,
        SetExactVisitedShapes = REPLACE,
        ForceReplacement = REPLACE,
        ReplaceOriginalAndDescendants = TOGGLE,
        Add = ADD,
        Remove = REMOVE,
        Replace = REPLACE,
    }

    /// <summary>The status a shape's style is drawn for (CyShape.SetStyle).</summary>
    public enum CyStyleType
    {
        Normal,
        Selected,
        Active,
        Editing,
        Disabled,
        Editable = Editing,
        Highlight = Active,
    }

    /// <summary>A shape status whose change is reported through pvt_OnStatusChanged.</summary>
    public enum CyStatus
    {
        ACTIVE,
        SELECTED,
        CY_SELECTED_STATUS = SELECTED,
        ENABLED,
        VISIBLE,
        EDITING,
    }

    public class CyStatusChangedEventArgs : EventArgs
    {
        public CyStatusChangedEventArgs(CyStatus changedStatus)
        {
            ChangedStatus = changedStatus;
        }

        public CyStatus ChangedStatus { get; private set; }
    }

    /// <summary>How CyGfxMethods.SnapToGrid rounds a coordinate to the grid.</summary>
    public enum CySnapMode
    {
        NONE,
        Normal,
        BALANCED = Normal,
        CENTER = Normal,
        BoundsCenter = Normal,
        ContentAlignment = Normal,
        Infinite = Normal,
        NEGATIVE,
        Vector2 = NEGATIVE,
        POSITIVE,
        TWO_POINT_FIVE_PERCENT,
    }

    /// <summary>Where a shape stands with respect to its layer's quad tree.</summary>
    public enum CyQuadTreeStatus
    {
        OK,
        PROPERLY_PLACED = OK,
        ADDING_TO_TREE,
        MOVING_IN_TREE,
        IMPROPERLY_PLACED,
    }

    /// <summary>A handle a shape offers for local editing (a vertex, a corner, a wire bend).</summary>
    public interface ICyEditHandle
    {
    }

    /// <summary>The canvas' scroll state as seen by code that maps screen points.</summary>
    public interface ICyCanvasQuery
    {
        Point PointToClient(Point a);
        Point AutoScrollPosition { get; }
        HScrollProperties HorizontalScroll { get; }
        VScrollProperties VerticalScroll { get; }
    }

    /// <summary>An object that can check its own internal consistency.</summary>
    public interface ICyValidator
    {
        bool Validate();
    }

    /// <summary>Raised on a shape before the canvas shows its context menu.</summary>
    public class BeforeShowContextMenuStripEventArgs : EventArgs
    {
        public BeforeShowContextMenuStripEventArgs(ContextMenuStrip menu)
        {
            ContextMenuStrip = menu;
        }

        public ContextMenuStrip ContextMenuStrip { get; private set; }
    }

    /// <summary>Event data a handler can mark as handled.</summary>
    public class CyHandlableEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    /// <summary>The kinds of shapes a canvas holds apart from the model's: previews that come and go.</summary>
    public enum CyShapeCollectionType
    {
        ShapeTransient,
    }

    /// <summary>The layer keys of a canvas: previews are drawn on the foreground layer.</summary>
    public enum CyCanvasLayer
    {
        PreviewLayer = CyCanvas.ForegroundLayerKey,
    }

    /// <summary>The arrow keys held down while the selection is moved with them.</summary>
    public static class CyArrowKeysEditMove
    {
        public const System.Windows.Forms.Keys None = System.Windows.Forms.Keys.None;
    }
}
