using System;
using System.Windows.Forms;

namespace NorleNo.Toolkit.TableView_v1
{
    /// <summary>
    /// Specifies behaviors of a CyTableView
    /// </summary>
    [Flags]
    public enum CyTableViewEditMode
    {
        /// <summary>
        /// A cell can be edited as soon as entered.
        /// </summary>
        OnEnter = 1,
        
        /// <summary>
        /// A cell can be edited when F2 is pressed on it.
        /// </summary>
        OnF2 = 2,
        
        /// <summary>
        /// A cell can be edited when doubleclick is generated for it.
        /// </summary>
        OnDoubleClick = 4,

        /// <summary>
        /// A cell can be edited when a KeyUp event is generated for it.
        /// </summary>
        OnKeyStroke = 8,

        /// <summary>
        /// Editing can still be initiated with a call to the BeginCellEdit method.
        /// </summary>
        Programmatically = 16,
    }

    /// <summary>
    /// Indicates the mode that is used to determine new sorted order of row when user clicks on a column header.
    /// </summary>
    public enum CyTableViewSortDirection
    {
        /// <summary>
        /// No Sort
        /// </summary>
        None = 0,
        /// <summary>
        /// Sort Ascending
        /// </summary>
        Ascending = 1,
        /// <summary>
        /// sort Descending
        /// </summary>
        Descending = 2,
    }

    /// <summary>
    /// Indicates the selection behavior of a CyTableView
    /// </summary>
    public enum CyTableViewSelectionMode
    {
        /// <summary>
        /// Individual Cells
        /// </summary>
        Cell,
        /// <summary>
        /// Entire Rows
        /// </summary>
        Row,
        /// <summary>
        /// Entire Columns
        /// </summary>
        Column
    }

    /// <summary>
    /// Specifies the rule along which the actual size of a cell is determined
    /// </summary>
    public enum CyTableViewSizeMode
    {
        /// <summary>
        /// The width of each cell is automatically adjusted every time a cell's contents change.
        /// </summary>
        AutoSizeAllCells = 0,
        /// <summary>
        /// The width of each cell is automatically adjusted every time a cell's contents change, not taking the header into account.
        /// </summary>
        AutoSizeAllCellsExceptHeader,
        /// <summary>
        /// The cells fill up the space that is assigned to the TableView.
        /// </summary>
        Fill,
        /// <summary>
        /// The width of cells is not automatically changed.
        /// </summary>
        Fixed,
        /// <summary>
        /// The width of each cell is automatically adjusted to its contents or the cells fill up the space assigned to the TableView.
        /// </summary>
        AutoSizeAllCellsOrFill,
        /// <summary>
        /// The width of each cell is automatically adjusted to its contents, not taking the header into account, or the cells fill up the space assigned to the TableView.
        /// </summary>
        AutoSizeAllCellsExceptHeaderOrFill,
        /// <summary>
        /// The width of each cell is adjusted to the column header alone.
        /// </summary>
        AutoSizeToAllHeaders,
        // Names the component editors use for the modes above.
        AutoSize = AutoSizeAllCells,
        Automatic = AutoSizeAllCells,
        AutoFit = AutoSizeAllCells,
        AutoSizeToContent = AutoSizeAllCells,
        AutoSizeToAllRows = AutoSizeAllCells,
        GrowToAllRows = AutoSizeAllCells,
        DisplayedCellsHeader = AutoSizeAllCells,
        ColumnFillMode = Fill,
        FillRemaining = Fill,
        AutoFill = Fill,
        Percent = Fill,
    }
    
    /// <summary>
    /// The borders to be drawn around a CyTableView's cells. Border bitmasks can be combined with the
    /// or operator.
    /// </summary>
    [Flags]
    public enum CyTableViewBorderSides
    {
        /// <summary>
        /// No Border has to be drawn around cells.
        /// </summary>
        None = 0,
        /// <summary>
        /// Border is to be drawn on the left.
        /// </summary>
        Left = 1,
        /// <summary>
        /// Border is to be drawn on the right.
        /// </summary>
        Right = 2,
        /// <summary>
        /// Border is to be drawn at the bottom.
        /// </summary>
        Bottom = 4,
    }

    /// <summary>
    /// Where a cell's error icon is placed.
    /// </summary>
    public enum CyErrorIconAlignment
    {
        Left,
        Right,
        TopLeft,
    }

    /// <summary>
    /// Handles a click on a button cell of a CyTableView
    /// </summary>
    public delegate void CyTableViewButtonClickedDelegate(CyTableViewButtonCell cellClicked);

    /// <summary>
    /// Specifies the state of a CyTableViewElement
    /// </summary>
    [Flags]
    public enum CyTableViewState
    {
        /// <summary>
        /// Indicates state wher elements is not Resizeable, Displayed, selectable, visible and reorderable.
        /// </summary>
        None = 0,
        /// <summary>
        /// Indicates that an ancestor of the element is collapsed.
        /// </summary>
        AncestorCollapsed = 1,
        /// <summary>
        /// Speciifies whether the element is displayed or not.
        /// </summary>
        Displayed = 2,
        /// <summary>
        /// Indicates whether the element is frozen.
        /// </summary>
        Frozen = 4,
        /// <summary>
        /// Indicates whether the element can be modified by the user.
        /// </summary>
        Readonly = 8,
        /// <summary>
        /// Indicates whether the element is selected in the TableView
        /// </summary>
        Selected = 16,
        /// <summary>
        /// Indicates whether the element is visible or not.
        /// </summary>
        Visible = 32,
        /// <summary>
        /// Indicates whether the element can be resized by the user.
        /// </summary>
        Resizable = 64,
        /// <summary>
        /// Indicates whether the element can be reordered (Drag and Drop) by the user.
        /// </summary>
        Reorderable = 128,
        /// <summary>
        /// Indicates whether the element can be selected by the user.
        /// </summary>
        Selectable = 256,
        /// <summary>
        /// Indicates whether the element is a placeholder.
        /// </summary>
        IsPlaceholder = 512
    }

    /// <summary>
    /// Specifies the Display Style of combo and Drop Down Button; Could be - Nothing, ComboBox, or DropDown.
    /// </summary>
    public enum CyTableViewComboBoxDisplayStyle
    {
        /// <summary>
        /// Indicates DropDown button to display nothing.
        /// </summary>
        Nothing,

        /// <summary>
        /// Indicates DropDown button to display a down arrow button with combo (look like a combobox).
        /// </summary>
        ComboBox,

        /// <summary>
        /// Indicates DropDown button to display down arrow button.
        /// </summary>
        DropDown
    }

    /// <summary>
    /// Accesscontrol for CyTableViewEditing Controls
    /// <define>ICyTabelViewEditingControl</define>
    /// </summary>
    public interface ICyTabelViewEditingControl
    {
        /// <summary>
        /// Returns the Editing Control
        /// <define>Control</define>
        /// </summary>
        Control EditingControl { get; }

        /// <summary>
        /// Gets and Sets the EditingControl formatted value
        /// <define>Object</define>
        /// </summary>
        object EditingControlFormattedValue { get; set; }

        /// <summary>
        /// Applies the Style to the editing control.
        /// <define>Void</define> 
        /// </summary>
        void ApplyCellStyleToEditingControl(CyTableViewStyle style);

        /// <summary>
        /// Prepares the EditingControl for editing. 
        /// <define>Void</define>
        /// </summary>
        void PrepareEditingControlForEdit(bool selectAll);

        /// <summary>
        /// Selects all the text in the editingControl
        /// <define>Void</define>
        /// </summary>
        void SelectAll();
    }

    /// <summary>
    /// Accesscontrol for CyTableView EditingCell
    /// <define>ICyTableViewEditingCell</define>
    /// </summary>
    public interface ICyTableViewEditingCell
    {
        /// <summary>
        /// Create a new intsatnce of the editing control
        /// <define>ICyTabelViewEditingControl</define>
        /// </summary>
        ICyTabelViewEditingControl CreateEditingControl();

        /// <summary>
        /// Gets and Sets the CellEditValue
        /// <define>Object</define>
        /// </summary>
        object CellEditValue { get; set; }

        /// <summary>
        /// Indicates whether the editing control wants the key
        /// <define>bool</define>
        /// </summary>
        bool EditingControlWantsKey(Keys keyData);

        /// <summary>
        /// Indicates whether the key starts editing the cell
        /// <define>bool</define>
        /// </summary>
        bool KeyEntersEditMode(KeyEventArgs e);

        /// <summary>
        /// Posistions the editing control at its correct position
        /// <define>void</define>
        /// </summary>
        void PositionEditingControl();

        /// <summary>
        /// Called when the editing control is shown
        /// <define>void</define>
        /// </summary>
        void EditingControlShowing();
    }
}
