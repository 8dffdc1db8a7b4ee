namespace NorleNo.Gde.Common
{
    /// <summary>What a mouse action on the editor's canvas does now: the tool in use or the edit in progress.</summary>
    public enum CyInteractionMode
    {
        None,
        Ready,
        Select,
        Move,
        ZoomSelect,
        PasteMove,
        EditingTextShape,
        CreatingRect,
        CreatingEllipse,
        CreatingLine,
        CreatingAnnotation,
        CreatingAttachedAnnotation,
        CreatingArc,
        DrawWire,
        AddingTerminal,
        AddingSheetConn,
        InsertPicture
    }

    /// <summary>
    /// How a design-element-palette tool adds: Normal adds once and goes back to Ready (the older
    /// names DepDropAddCurrent and DepDropAddForDep mean the same), Sticky (a double click on the
    /// tool) keeps the tool for further adds.
    /// </summary>
    public enum CyAddElementsMode
    {
        Normal,
        Sticky,
        DepDropAddCurrent = Normal,
        DepDropAddForDep = Normal
    }

    /// <summary>A drag from the design element palette: Ready, the button down on a tool, Dragging.</summary>
    public enum CyDEPState
    {
        Ready,
        MouseDown,
        Dragging
    }
}
