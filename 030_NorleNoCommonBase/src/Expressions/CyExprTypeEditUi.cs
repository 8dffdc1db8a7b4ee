/*
 * Runs a modal editor for named enumeration types: a list box holds the types, and a three-column
 * table holds the name, integer value and display name of each item in the selected type. The
 * constructor copies the caller's sets into m_types, and edits go to that copy, which callers read
 * back through UpdatedList together with IsUserChanged. Table rows and the current set stay in
 * step through m_DGVMap, which maps each row index to the item name that row stands for. Cell
 * validation sets a row's ErrorText, and value changes reach the set only when that text is empty.
 * Switching types, adding a type and closing with OK first run ValidateFullTV, and they stop while
 * the current type is empty or any row has an error. Flags such as m_changingEnumSet,
 * m_ignoreIndexChange and m_isRemoving mute handlers while the code itself clears the table,
 * restores a selection or removes a type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common;
using NorleNo.Common.Base.Controls;


namespace NorleNo.Common.Base.Expressions
{
    /// <summary>
    /// Dialog that edits a working copy of enumeration sets. Its list box items are the
    /// CySimpleEnumSet objects themselves, shown through DisplayMember "Name".
    /// </summary>
    public class CyExprTypeEditUi : CyDialog
    {
        /// <summary>
        /// Column indices used by CellValidating. They must match the order in which InitTV adds
        /// the Name, Value and Display Name columns.
        /// </summary>
        private const       int IDX_NAME        = 0;
        private const       int IDX_VALUE       = 1;
        private const       int IDX_DISPLAY     = 2;

        /// <summary>
        /// Placeholder item name used when the user starts a new row by typing into the Name cell.
        /// CellValueChanged later renames it through m_DGVMap to the text the user entered.
        /// </summary>
        private const string    TEMP_NAME       = "TEMP_ENUM_NAME";

        /// <summary>
        /// Working copy of the types. Renaming a type removes its set and appends a new one, so
        /// this order can differ from the list box order.
        /// </summary>
        private CyVector<CySimpleEnumSet>    m_types;
        private readonly bool                m_readonly;
        private bool                         isUserChanged;
        private readonly string              m_symbolName;
        /// <summary>
        /// Item name for each table row, in row order. Rows are added, inserted and removed
        /// together with entries here, and handlers read m_DGVMap[row.Index] to find which set item
        /// a row edits.
        /// </summary>
        private                             List<string> m_DGVMap;

        
        private CyTableView<CyTableViewMultiRowSelector>    m_tableView;

        /// <summary>
        /// Set whose items are shown in the table. It is null when no type is selected, and then
        /// ValidateFullTV reports no error.
        /// </summary>
        private CySimpleEnumSet m_curEnumSet;
        /// <summary>
        /// True while the rename edit box has focus. ThisFormClosing uses it to refuse an OK close
        /// until the rename has been committed or rejected.
        /// </summary>
        private bool            m_editBoxEnter;
        /// <summary>
        /// Set while ListBox_SelectedIndexChanged restores the previous selection, so that the
        /// restore does not run the handler again.
        /// </summary>
        private bool            m_ignoreIndexChange;
        /// <summary>
        /// True only while Close runs from the OK button, so that ThisFormClosing validates on OK
        /// but not on Cancel or other closes.
        /// </summary>
        private bool            m_okButtonClicked;
        /// <summary>
        /// Set during RemoveButton_Click so that EditBox_Leave, triggered by the focus move to the
        /// list box, skips its rename handling.
        /// </summary>
        private bool            m_isRemoving;
        /// <summary>
        /// Set while the code itself clears or refills the table. RowPreRemoved then leaves the set
        /// and m_DGVMap untouched.
        /// </summary>
        private bool            m_changingEnumSet;

        /// <summary>
        /// Selection seen at the end of the last SelectedIndexChanged, or -1 before the first one.
        /// A change is validated only when this index is non-negative and differs from the new one.
        /// </summary>
        private int             m_oldListIndex = -1;
        

        public CyExprTypeEditUi( ICyEnumerable<CySimpleEnumSet> types, bool isReadonly, string symbolName, string helpTopic )
        {
            // Order matters below. m_symbolName must be set before CopyTypes uses it. InitTV needs
            // the designer controls, and LoadTypes needs the table that InitTV creates.
            isUserChanged   = false;
            m_readonly      = isReadonly;
            m_symbolName    = symbolName;
            m_DGVMap        = new List<string>();
            m_types         = new CyVector<CySimpleEnumSet>();
            
            CopyTypes( types );
            
            InitializeComponent();
            AddHelp( helpTopic );
            InitTV();

            // Event handlers are attached only after this call, so the initial SelectedIndex = 0
            // in LoadTypes does not reach ListBox_SelectedIndexChanged.
            LoadTypes();
            if ( m_listBox.Items.Count == 0 )
            {
                m_removeButton.Enabled    = false;
                m_tableView.Enabled   = false;
            }

            // In read-only mode the add and remove buttons are hidden. InitTV also leaves out the
            // placeholder row and row deletion.
            if ( m_readonly )
            {
                m_removeButton.Enabled          = false;
                m_removeButton.Visible          = false;
                m_addButton.Enabled             = false;
                m_addButton.Visible             = false;
                m_listBox.IntegralHeight        = false;
            }

            m_listBox.DisplayMember = "Name";
            // Lets Cancel close the form without first running validation on the focused control.
            m_cyCancelButton.CausesValidation = false;
            m_editBox.Hide();

            m_editBox.Leave         += EditBox_Leave;
            m_editBox.Enter         += EditBox_Enter;
            m_listBox.KeyPress      += ListBox_KeyPress;
            m_listBox.DoubleClick   += ListBox_DoubleClick;
            m_listBox.KeyDown       += ListBox_KeyDown;
            m_listBox.SelectedIndexChanged += ListBox_SelectedIndexChanged;
            m_addButton.Click       += AddButton_Click;
            m_removeButton.Click    += RemoveButton_Click;
            m_cyOkButton.Click      += CyOkButton_Click;
            m_cyCancelButton.Click  += CyCancelButton_Click;
            FormClosing             += ThisFormClosing;
        }

        /// <summary>
        /// Returns the working copy, including edits made before a Cancel. Callers use
        /// IsUserChanged, which Cancel resets, to decide whether to take it.
        /// </summary>
        public ICyEnumerable<CySimpleEnumSet>
        UpdatedList
        {
            get { return m_types; }
        }

        public bool
        IsUserChanged
        {
            get { return isUserChanged; }
        }

        /// <summary>
        /// Builds the item table inside splitContainer2.Panel1. With Dock set to Fill, the panel
        /// sets the final size, whatever the initial Size says.
        /// </summary>
        private void
        InitTV()
        {
            // create table view
            m_tableView = new CyTableView<CyTableViewMultiRowSelector>();
            m_tableView.Size = new Size( 265, 215 );
            m_tableView.Dock = DockStyle.Fill;
            m_tableView.CellEditMode    = CyTableViewEditMode.OnEnter;
            m_tableView.Location        = new Point( 0, 0 );
            // Header selection colour is set equal to its normal background, so selected headers
            // are not drawn highlighted.
            m_tableView.DefaultColumnHeadersStyle.SelectionBackColor = m_tableView.DefaultColumnHeadersStyle.BackColor;
            this.splitContainer2.Panel1.Controls.Add( m_tableView );

            // create columns
            // column 0: Names
            CyTableViewColumn col = new CyTableViewColumn();
            col.HeaderCell.Text                 = "Name";
            col.HeaderCell.ToolTipText          = "The enumeration name";
            col.SizeMode                        = CyTableViewSizeMode.Fill;
            // All three columns have fill weight 30, so each takes one third of the width.
            col.FillWeight                      = 30;
            col.SortAutomatically               = false;

            m_tableView.Columns.Add( col );

            // column 1: Values
            col                         = new CyTableViewColumn();
            col.HeaderCell.Text         = "Value";
            col.HeaderCell.ToolTipText  = "The enumeration value";
            col.SizeMode                = CyTableViewSizeMode.Fill;
            col.FillWeight              = 30;
            col.SortAutomatically       = false;

            m_tableView.Columns.Add( col );

            // column 2: Display Names
            col = new CyTableViewColumn();
            col.HeaderCell.Text             = "Display Name";
            col.HeaderCell.ToolTipText      = "The display name for this value";
            col.SizeMode                    = CyTableViewSizeMode.Fill;
            col.FillWeight                  = 30;
            col.SortAutomatically           = false;
                     
            m_tableView.Columns.Add( col );

            m_tableView.UserAddedRow            += m_tableView_UserAddedRow;
            m_tableView.CellValueChanged        += m_tableView_CellValueChanged;
            m_tableView.CellValidating          += m_tableView_CellValidating;
            m_tableView.CurrentCellChanged      += m_tableView_CurrentCellChanged;
            m_tableView.MouseClickedTable       += m_tableView_MouseClickedTable;
            m_tableView.UserDeletingRows        += m_tableView_UserDeletingRows;
            m_tableView.RowPreRemoved           += m_tableView_RowPreRemoved;
            m_tableView.MouseDoubleClickedTable += m_tableView_MouseDoubleClickedTable;

            // Without a placeholder creator the table offers no new-row line, so read-only dialogs
            // cannot add items.
            if ( !m_readonly )
            {
                m_tableView.UserAddRowPlaceHolderCreator = RowCreator;
                m_tableView.AllowUserToDeleteRows        = true;
            }
        }

        /// <summary>
        /// Fills the list box from m_types and shows the first type. m_oldListIndex is not updated
        /// here, so it stays -1 until ListBox_SelectedIndexChanged first runs.
        /// </summary>
        private void
        LoadTypes()
        {
            foreach ( CySimpleEnumSet st in m_types )
            {
                m_listBox.Items.Add( st );
            }

            // set initial selection if types exist
            if ( m_listBox.Items.Count > 0 )
            {
                m_listBox.SelectedIndex = 0;
                m_curEnumSet = (CySimpleEnumSet) m_listBox.Items[0];
                PopulateTV( m_curEnumSet );
            }
        }

        // Creates a new type then selects that type along
        // with an editbox for the user to name it...
        private void
        AddButton_Click( object sender, EventArgs e )
        {
            // A new type is added only if the type now shown passes ValidateFullTV. This also
            // blocks adding while the current type has no items.
            isUserChanged = true;
            CyErr err = ValidateFullTV();
            if ( err.IsOk )
            {
                // GetDefaultEnumName picks the first free name of the form EnumType_N. The new set
                // starts empty.
                CySimpleEnumSet newSet = new CySimpleEnumSet( GetDefaultEnumName(), m_symbolName );
                m_types.Add( newSet );
                m_listBox.Items.Add( newSet );

                // set selection and edit box on new item
                m_listBox.SelectedIndex = m_listBox.Items.Count - 1;
                
                if ( m_listBox.Items.Count > 0 )
                {
                    m_removeButton.Enabled = true;
                }

                // Opens the rename box over the new item, so the user can type its name straight
                // away.
                CreateEditBox();
                m_tableView.Enabled = true;
            }
            else
            {
                bse.InvalidEnum( CyApp.CurrentMsgMgr, "Errors in the current enum need to be corrected first: "+err.Message );
            }
        }

        // Removes the current type from the type list
        private void
        RemoveButton_Click( object sender, EventArgs e )
        {
            // isUserChanged is set even when no item is selected and nothing is removed.
            isUserChanged = true;

            // prevent double invokation of leave() by setting flag
            m_isRemoving = true;
            // Moving focus to the list box triggers EditBox_Leave if a rename was open.
            // m_isRemoving makes that call skip the rename check.
            m_listBox.Focus();

            if ( m_listBox.SelectedIndex >= 0 )
            {
                int oldSel = m_listBox.SelectedIndex;
                CySimpleEnumSet enumSet = (CySimpleEnumSet) m_listBox.Items[oldSel];

                // If this removal leaves nothing selected, the -1 branch of
                // ListBox_SelectedIndexChanged clears the table and sets m_curEnumSet to null.
                // With m_oldListIndex then -1, the new selection below is not validated.
                m_listBox.Items.RemoveAt( oldSel );
                m_types.Remove( enumSet );

                // set new selection to the item before the one just deleted
                // unless there are no items left...
                if ( m_listBox.Items.Count > 0 )
                {
                    // UNLESS the last item was deleted, in which case we select the new last item
                    if ( oldSel == m_listBox.Items.Count )
                    {
                        m_listBox.SelectedIndex = oldSel - 1;
                    }
                    else
                    {
                        m_listBox.SelectedIndex = oldSel;
                    }
                }
                else
                {
                    m_tableView.Enabled = false;
                }
            }
            
            if ( m_listBox.Items.Count == 0 )
            {
                m_removeButton.Enabled = false;
            }

            m_isRemoving = false;
        }

        // If the user presses enter, create an equivalent edit box
        private void
        ListBox_KeyPress( object sender, KeyPressEventArgs e )
        {
            // Pressing Enter (character code 13) on a type in an editable, non-empty list opens
            // the rename box.
            if ( m_readonly ) return;

            // if the list is empty, return
            if ( m_listBox.Items.Count == 0 )
            {
                return;
            }

            if ( e.KeyChar == 13 )
            {
                CreateEditBox();
            }
        }

        // user double-clicks an item to create an edit box
        private void
        ListBox_DoubleClick( object sender, EventArgs e )
        {
            if ( m_readonly ) return;

            // if the list is empty, return
            if ( m_listBox.Items.Count == 0 )
            {
                return;
            }

            CreateEditBox();
        }

        /// <summary>
        /// F2 is a third way, besides Enter and double-click, to open the rename box. It has the
        /// same read-only and empty-list guards.
        /// </summary>
        private void 
        ListBox_KeyDown( object sender, KeyEventArgs e )
        {
            if ( m_readonly ) return;

            // if the list is empty, return
            if ( m_listBox.Items.Count == 0 )
            {
                return;
            }

            // if the user presses F2, create editbox
            if ( e.KeyData == Keys.F2 )
            {
                CreateEditBox();
            }
        }

        /***************************************
        // Function: ListBox_SelectedIndexChanged
        // Description: Fires when the selected item in the list box is changed
        //              new selection. If the new selection is -1, then the current item has 
        //              been removed or the list is empty, so we clear the table.
        //              If the new selection is not -1, then only types that have
        //              no errors are populated -- otherwise, we restore the old
        //              index.
        // Parameters: IN :     object sender
        //                      EventArgs e
        // Returns: void
        ***************************************/
        private void
        ListBox_SelectedIndexChanged( object sender, EventArgs e )
        {
            // if bool flag is set, do nothing and return
            if ( m_ignoreIndexChange == true )
            {
                // Reached on the nested change made by the restore just below.
                return;
            }

            // if index >= 0, then valid item is being selected,
            int newSel = m_listBox.SelectedIndex;
            if ( newSel >= 0 )
            {
                CyErr err = CyErr.OK;

                // don't validate if user pressed 'Enter'.
                if ( m_oldListIndex >= 0 && m_oldListIndex != newSel )
                {
                    err = ValidateFullTV();
                    if ( err.IsNotOk )
                    {
                        // only show error message if user clicks a different enum set.
                        m_ignoreIndexChange = true;

                        bse.InvalidEnum( CyApp.CurrentMsgMgr, "One or more values have errors:" + err.Message );
                        // Putting the old index back raises this event again. m_ignoreIndexChange
                        // makes that nested call return early. m_oldListIndex then keeps the old
                        // value because of the assignment at the end.
                        m_listBox.SelectedIndex = m_oldListIndex;
                        m_ignoreIndexChange = false;
                    }
                }

                if ( err.IsOk )
                {
                    m_curEnumSet = (CySimpleEnumSet) m_listBox.Items[newSel];
                    // Rows.Clear fires RowPreRemoved for each row. The flag stops those removals
                    // from deleting items from the newly selected set.
                    m_changingEnumSet = true;
                    m_tableView.Rows.Clear();
                    PopulateTV( m_curEnumSet );
                    m_changingEnumSet = false;
                }
            }
            else
            {
                // it was a removal! 
                m_changingEnumSet = true;
                m_tableView.Rows.Clear();
                m_changingEnumSet = false;
                m_curEnumSet = null;
            }

            m_oldListIndex = m_listBox.SelectedIndex;
        }

        /// <summary>
        /// Places m_editBox over the selected list item. With skew -2, an item rectangle of (0, 16,
        /// 190, 16) gives location (-2, 14) and size 192 x 14. Callers ensure the list is not
        /// empty. The method itself still reads the selected item, so it needs a selection.
        /// </summary>
        private void 
        CreateEditBox()
        {
            int skew = -2;

            int index = m_listBox.SelectedIndex;
            Rectangle itemRect = m_listBox.GetItemRectangle( index );
            string text = GetItemName( m_listBox.Items[ m_listBox.SelectedIndex ] );

            m_editBox.Location = new System.Drawing.Point( itemRect.X + skew, itemRect.Y + skew );
            m_editBox.Size = new System.Drawing.Size( itemRect.Width - skew, itemRect.Height + skew );
            m_editBox.Show();
            // Reparents the edit box from panel3 into the list box, so the item-rectangle
            // coordinates apply directly.
            m_listBox.Controls.AddRange( new Control[] { m_editBox } );

            m_editBox.Text = text;
            m_editBox.Focus();
            m_editBox.SelectAll();
        }

        /// <summary>
        /// Commits a rename when the edit box loses focus. Valid, unused names replace the selected
        /// set with a new one that has the new name and copied items. Rejected names keep the box
        /// shown and focused.
        /// </summary>
        private void 
        EditBox_Leave( object sender, EventArgs e )
        {
            bool doNotProceed = false;

            // prevent double invokation by conditioning on flag
            if ( m_listBox.Items.Count > m_listBox.SelectedIndex && !m_isRemoving )
            {
                // if the type name doesn't match the text in the editbox,
                // make the item in the list box match (for consistency)
                CySimpleEnumSet oldEnumSet = (CySimpleEnumSet) m_listBox.Items[m_listBox.SelectedIndex];
                // Comparison is made before trimming. An untrimmed name that trims to the current
                // name then reaches the TypeNameTaken check and is reported as taken.
                if ( !oldEnumSet.Name.Equals( m_editBox.Text ) )
                {
                    m_editBox.Text = m_editBox.Text.Trim();
                    CyErr err = CyBasic.IsValidIdentifierName( m_editBox.Text );
                    // valid type name, but is it taken?
                    if ( err.IsOk )
                    {
                        if ( !TypeNameTaken( m_editBox.Text ) )
                        {
                            // un-taken and valid, so replace old set with new one
                            CySimpleEnumSet newSet = new CySimpleEnumSet( m_editBox.Text, m_symbolName );
                            newSet.CopyItems( oldEnumSet );
                            m_types.Remove( oldEnumSet );
                            m_types.Add( newSet );
                            m_listBox.Items[m_listBox.SelectedIndex] = newSet;
                            isUserChanged = true;
                        }
                        else
                        {
                            bse.InvalidEnum( CyApp.CurrentMsgMgr, string.Format ("Enumeration type already exists. {0}", m_editBox.Text ) );
                            m_editBox.Focus();
                            // Skips hiding the box below, so m_editBoxEnter stays true and an OK
                            // close keeps being refused.
                            doNotProceed = true;
                        }
                    }
                    else
                    {
                        bse.InvalidEnum( CyApp.CurrentMsgMgr, string.Format( "Invalid enumeration type: {0} ", err.Message ) );
                        m_editBox.Focus();
                        doNotProceed = true;
                    }
                }
            }

            // only hide the edit box if the type name has been accepted
            if ( !doNotProceed )
            {
                m_editBox.Hide();
                m_editBoxEnter = false;
            }
        }

        // turns on a bool so we can detect a user clicking on the listbox instead of the editbox
        private void 
        EditBox_Enter( object sender, EventArgs e )
        {
            // Cleared only in EditBox_Leave when the name is accepted or unchanged.
            m_editBoxEnter = true;
        }

        // populates the table with the items of the current type
        // m_DGVMap is used to record position of eachvalue in the table for easy retrieval upon value change
        // the keys in m_DGVMap correspond to row indices in the datagridview
        private void 
        PopulateTV( CySimpleEnumSet enumset )
        {
            // Rebuilds m_DGVMap together with the rows, so entry i is the IdName of row i. Callers
            // clear the rows first, under m_changingEnumSet.
            m_DGVMap.Clear();
            string name;
            int value;
            string dpyName;
            CyTableViewRow row;
            foreach ( CySimpleEnumItem item in enumset.Items )
            {
                name = item.IdName;
                value = item.Value;
                dpyName = item.RealDisplayName;

                row = new CyTableViewRow();
                row.Cells.Add( new CyTableViewTextCell( false, name ));
                row.Cells.Add( new CyTableViewTextCell( false, value.ToString() ));
                row.Cells.Add( new CyTableViewTextCell( false, dpyName ));
                        
                this.m_tableView.Rows.Add( row );
                m_DGVMap.Add( name );
            }
        }

        /// <summary>
        /// Supplies the empty three-cell placeholder row that the table shows for adding items. It
        /// is wired only when the dialog is not read-only.
        /// </summary>
        private CyTableViewRow
        RowCreator()
        {

            CyTableViewRow row = new CyTableViewRow();
            row.Cells.Add( new CyTableViewTextCell( false ) );
            row.Cells.Add( new CyTableViewTextCell( false ) );
            row.Cells.Add( new CyTableViewTextCell( false ) );
            return row;
        }

        private void
        m_tableView_UserAddedRow( object sender, CyTableViewRowEventArgs e )
        {
            // Runs when the user starts a new row in the placeholder. It adds an item to the
            // current set at once, filling every cell the user is not editing with a default.
            if(this.m_listBox.Items.Count>0){
                CyTableViewRow row = e.Row;
                string name;
                int val;
                string dpy;
                // that's id name
                if( row.Cells[0].IsInEditMode ){
                    name = TEMP_NAME;
                }else{
                    // Picks the first KEY_n name not already in the current set. If KEY_0 and
                    // KEY_1 exist, the new item gets KEY_2.
                    int numl = 0;
                    string prefName = "KEY_";
                    string keyName = prefName + numl.ToString();
                    while( this.m_curEnumSet.IsKnownItem( keyName ) ){
                        numl++;
                        keyName = prefName+numl.ToString();
                    }
                    name = keyName;
                }
                if( row.Cells[1].IsInEditMode ){
                    ICyTableViewEditingCell cell = row.Cells[1] as ICyTableViewEditingCell;
                    // A value typed into the cell is used if it parses as an integer. Otherwise
                    // NextIntVal supplies one.
                    if( !CyBasic.ParseIntegerStrict( cell.CellEditValue.ToString(), out val ) ){
                        val = this.m_curEnumSet.NextIntVal();
                    }
                }else{
                    val = this.m_curEnumSet.NextIntVal();
                }
                if( row.Cells[2].IsInEditMode ){
                    ICyTableViewEditingCell cell = row.Cells[2] as ICyTableViewEditingCell;
                    dpy = cell.CellEditValue.ToString();
                }else{
                    dpy = String.Empty;
                }
                this.m_curEnumSet.AddItem( name, val, dpy );
                // Inserted at the row's own index, not appended, so the map stays aligned with the
                // rows.
                this.m_DGVMap.Insert( row.Index, name );

                // While the name cell is being edited, only the other two cells are written, so
                // the user's typing in the name cell is kept.
                if( row.Cells[0].IsInEditMode ){
                    row.Cells[1].Value = val;
                    row.Cells[2].Value = dpy;
                }else{
                    row.SetValues( name, val, dpy );
                }
            }
        }

        // this will change the value of the item(s) that correspond to the row(s) in TV
        private void 
        m_tableView_CellValueChanged( object sender, CyTableViewCellEventArgs e )
        {
            // Applies an edited cell to m_curEnumSet through the row's m_DGVMap name. It does
            // nothing when CellValidating has left an error on the row.
            isUserChanged = true;

            CyTableViewRow row = e.Cell.OwningRow;
            if( row.ErrorText == String.Empty ){
                    
                // valid name
                string oldName = this.m_DGVMap[ row.Index ];
                string name;
                int val;
                if( row.Cells[0].Value != null ){
                    name = row.Cells[0].Value.ToString();
                    // A rename is done as read value, remove old item, add new item. The display
                    // name is not carried over here; it is set again from cell 2 at the end.
                    if ( !oldName.Equals( name ) )
                    {
                        this.m_DGVMap[ row.Index ] = name;
                        this.m_curEnumSet.GetValueForItem( oldName, out val );
                        this.m_curEnumSet.RemoveItem( oldName );
                        this.m_curEnumSet.AddItem( name, val );
                    }
                }

                // valid value
                if( row.Cells[1].Value != null ){
                    string valString = row.Cells[1].Value.ToString();
                    // The parse result is not checked here, since CellValidating has already
                    // rejected non-integers. The cell text is then rewritten to the parsed
                    // number's own string form if it differs.
                    CyBasic.ParseIntegerStrict( valString, out val );
                    valString = val.ToString();
                    if( valString != row.Cells[1].Value.ToString() ){
                        row.Cells[1].Value = valString;
                    }
                    this.m_curEnumSet.SetValue( this.m_DGVMap[ row.Index ], val );
                }

                // Uses TEMP_NAME when the name cell is empty, to match the item that UserAddedRow
                // created for a row started from the Name column.
                string deswrowname = row.Cells[2].OwningRow.Cells[0].Value!=null?
                    row.Cells[2].OwningRow.Cells[0].Value.ToString(): TEMP_NAME;
                string desw = row.Cells[2].Value as string;
                this.m_curEnumSet.SetDisplayName( deswrowname, desw);
            }
        }

        // this will be called whenever there is a modification to a TV row, including
        // when there is a user addition (row==null).  If a row is validated, we check
        // the column index that the value resides in and set value and color accordingly
        private void
        m_tableView_CellValidating( object sender, CyTableViewCellValidatingEventArgs e )
        {
            // Builds the row as it would look after the edit: the proposed text for the edited
            // column, and current values for the others. It then stores the result of
            // ValidateSingleValue in the row's ErrorText, which CellValueChanged and
            // ValidateFullTV read.
            CyTableViewCell cell = e.Info.Cell;
            if ( cell.IsPlaceholder == false )
            {
                string name = cell.ColumnIndex == IDX_NAME ? e.FormattedValue.ToString() : e.Info.Row.Cells[IDX_NAME].Value as string;
                string trimmedName = name.Trim();
                if ( name != trimmedName )
                {
                    // Writes the trimmed text back into the cell being validated, which is the
                    // name cell only when that column is the one being edited.
                    e.Info.Cell.Value   = trimmedName;
                    name = trimmedName;
                }
                string value = cell.ColumnIndex == IDX_VALUE ? e.FormattedValue.ToString() : e.Info.Row.Cells[IDX_VALUE].Value.ToString();
                string dpyName = cell.ColumnIndex == IDX_DISPLAY ? e.FormattedValue.ToString() :
                                 e.Info.Row.Cells[IDX_DISPLAY].Value as string;

                CyErr err = ValidateSingleValue( e.Info.Row.Index, name, value, dpyName );
                if ( err.IsOk )
                {
                    cell.OwningRow.ErrorText =  String.Empty;
                }
                else
                {
                    cell.OwningRow.ErrorText = err.Message;
                }

                SetDescriptionText( name, value, cell.OwningRow.ErrorText, false );
            }
        }
            
        // this event is invoked when user clicks on a different cell.
        private void
        m_tableView_CurrentCellChanged( object sender, CyTableViewCellEventArgs e )
        {
            // Shows the new current row in the description box. The new-row prompt is used only
            // for the placeholder and only when the row has no error.
            CyTableViewRow currentRow = e.Cell.OwningRow;
            string name     = currentRow.Cells[0].Value as string;
            string value    = currentRow.Cells[1].Value as string;
            string errorText = currentRow.ErrorText;
            if ( currentRow.IsPlaceholder == true )
            {
                SetDescriptionText( name, value, errorText, true );
            }
            else
            {
                SetDescriptionText( name, value, errorText, false );
            }
        }

        private void
        m_tableView_UserDeletingRows( object sender, CyTableViewCancelableRowsEventArgs e )
        {
            // Cancels deletion in read-only mode, or when the user does not confirm with OK.
            if ( m_readonly || DisplayRemoveRowConfirmationDialog() != System.Windows.Forms.DialogResult.Yes )
            {
                e.Cancel = true;
            }
        }

        // remove from set and from m_DGVMap
        private void
        m_tableView_RowPreRemoved( object sender, CyTableViewRowCollectionEventArgs e )
        {
            // Keeps the set and m_DGVMap in step with user deletions. Row clears done by the code
            // itself run under m_changingEnumSet and are skipped.
            if ( !this.m_changingEnumSet )
            {
                isUserChanged = true;
                string oldName = m_DGVMap[ e.Row.Index ];
                m_curEnumSet.RemoveItem( oldName );
                m_DGVMap.RemoveAt( e.Row.Index );
            }
        }

        private void
        m_tableView_MouseDoubleClickedTable( object sender, CyTableViewMouseEventArgs e )
        {
            // only allow row removal if user can change types
            if ( !m_readonly )
            {
                // check if the hit was in the row header and the row is not a place holder
                // don't check if user actually placed a double click on the row header
                // simply respond if it's a mouse action on a row header
                if ( e.Info.Type == CyTableViewBase.CyHitTestType.RowHeader && !e.Info.Row.IsPlaceholder )
                {
                    // Each Rows.Remove below fires RowPreRemoved, which removes the item from the
                    // set and its entry from m_DGVMap.
                    if ( DisplayRemoveRowConfirmationDialog() == System.Windows.Forms.DialogResult.Yes )
                    {
                        // check which rows have been selected
                        foreach ( CyTableViewRow row in m_tableView.Selection.SelectedItems )
                        {
                            // remove the rows from the table
                            m_tableView.Rows.Remove( row );
                        }
                    }
                }
            }
        }


        // this method will set the current cell to the first cell in the clicked row
        // purpose: ease of deleting rows.  
        private void
        m_tableView_MouseClickedTable( object sender, CyTableViewMouseEventArgs e )
        {
            // check if the hit was in the row header
            // Note: If a user clicks on a row header we want to change the current selected cell to some cell
            // within the selected row (Cells[0])
            // This allows the user to easily remove a row when right clicking on a row.
            if ( e.Info.Type == CyTableViewBase.CyHitTestType.RowHeader )
            {
                // Making a cell in that row current lets the row header act as a handle for
                // removing the row.
                m_tableView.CurrentCell = e.Info.Row.Cells[0];
            }
        }
        
        // This function iterates through the table view, collecting the error text
        // of each row in the table.  It returns the error results as a CyErr.  
        private CyErr
        ValidateFullTV( )
        {
            // message S.B. only 1 unless an error was missed
            string errs = string.Empty;
            // Reads only the ErrorText already stored on rows. Rows are not validated again here.
            if ( m_curEnumSet != null )
            {
                if ( m_curEnumSet.Count == 0 )
                {
                    // An empty set counts as an error, so a type must keep at least one item
                    // before the user can switch away or close with OK.
                    errs = errs + string.Format("\nType {0} has an empty enumeration set.", m_curEnumSet.Name);
                }

                foreach ( CyTableViewRow row in m_tableView.Rows )
                {
                    if ( row.ErrorText != string.Empty )
                    {
                        errs = errs + "\n" + row.ErrorText;
                    }
                }
            }

            if (errs != string.Empty)
            {
                // Each error is prefixed with a newline. One bad row with a non-empty set gives
                // "\n" followed by that row's text.
                return new CyErr(errs);
            }

            return CyErr.OK;
        }

        // Validates the name, value and display name of a single row against
        // the other items of the enumeration types.
        private CyErr
        ValidateSingleValue( int rowIndex, string newName, string value, string dpyName )
        {
            // Checks run in order, and the first failure wins: name (only when it differs from the
            // row's current name), then integer value, then display-name clash.
            CyErr err = CyErr.OK;

            string curName = m_DGVMap[rowIndex];
            if ( curName != newName )
            {
                CyErr est = CyBasic.IsValidIdentifierName(newName);

                if ( newName == string.Empty )
                {
                    err = new CyErr( "Empty name. Please enter a valid name." );
                }
                else if ( TypeKeyTaken( newName ) )
                {
                    err = new CyErr( "Key name in use. Please enter a different name." );
                }
                else if ( est.IsNotOK )
                {
                    err = new CyErr( "Invalid key: {0}", est.Message );
                }
            }

            if ( err.IsOk )
            {
                int enumVal;
                if ( !CyBasic.ParseIntegerStrict( value, out enumVal ) )
                {
                    err = new CyErr( "Not an integer. Please enter a valid value." );
                }
            }

            if( err.IsOk){



                //check if display name has conflict with identifiers and display names.
                foreach ( CySimpleEnumItem item in this.m_curEnumSet.Items) {
                    if( curName != item.IdName ){
                        if (item.IdName == dpyName || item.DisplayName == dpyName ) {
                            err = new CyErr( "Display name conflicts with another name. Choose an available name." );
                            break;
                        }
                    }
                }
            }

            return err;
        }


        // Shows the error text, a prompt for a new row, or the name and value of the row
        // in the description box.
        private void
        SetDescriptionText( string name, string value, string errorText, bool newRow )
        {
            // An error takes priority over the new-row prompt. Otherwise the box shows the name
            // and value given.
            if ( errorText != string.Empty )
            {
                m_descBox.Rtf = "{\\rtf1\\fbidis\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fswiss\\fprq2\\fcharset0 Microsoft Sans Serif;}" + @"{\f1\fnil\fcharset0 Microsoft Sans Serif;}}" + "\r\n" + @"{\colortbl ;\red255\green0\blue0;}" + "\r\n" + @"\viewkind4\uc1\pard\ltrpar\cf1\f0\fs16Error: " + errorText + @"\f1\fs16\par" + "\r\n}\r\n";
            }
            else if ( newRow )
            {
                m_descBox.Rtf = "{\\rtf1\\fbidis\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fswiss\\fprq2\\fcharset0 Microsoft Sans Serif;}" + @"{\f1\fnil\fcharset0 Microsoft Sans Serif;}}" + "\r\n" + @"\viewkind4\uc1\pard\ltrpar\f0\fs16Enter a new type " + "\n" + @"\f1\fs16\par" + "\r\n}\r\n";
            }
            else
            {
                m_descBox.Rtf = "{\\rtf1\\fbidis\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fswiss\\fprq2\\fcharset0 Microsoft Sans Serif;}" + @"{\f1\fnil\fcharset0 Microsoft Sans Serif;}}" + "\r\n" + @"\viewkind4\uc1\pard\ltrpar\f0\fs16Name: " + name + @"\par" + "\r\n" + @"Value: " + value + @"\f1\fs16}" + "\r\n";
            }
        }

        /// <summary>
        /// Close raises FormClosing synchronously, so the flag is true while ThisFormClosing runs.
        /// It is cleared afterwards in case that handler cancels the close.
        /// </summary>
        private void
        CyOkButton_Click( object sender, EventArgs e )
        {
            m_okButtonClicked = true;
            this.Close();
            m_okButtonClicked = false;
        }

        private void
        CyCancelButton_Click( object sender, EventArgs e )
        {
            // Clearing the flag on Cancel makes IsUserChanged false even though m_types may
            // already hold edits.
            if ( isUserChanged )
            {
                isUserChanged = false;
            }
            this.Close();
        }

        /// <summary>
        /// Turns the message manager's OK result into DialogResult.Yes. Any other result becomes
        /// No.
        /// </summary>
        private DialogResult
        DisplayRemoveRowConfirmationDialog()
        {
            return ( CyStsMsgDisp.CyDialogResult.OK == bse.ConfirmDeleteEnum( CyApp.CurrentMsgMgr, "Deleting Enumeration Value." ) ) ? DialogResult.Yes : DialogResult.No;
        }

        /// <summary>
        /// Tries EnumType_1, EnumType_2 and so on. The loop stops after 100 tries, so EnumType_100
        /// is returned even if it is taken.
        /// </summary>
        private string
        GetDefaultEnumName()
        {
            string res = "EnumType_N";
            int count = 0;
            int max = 100;
            do
            {
                count++;
                res = "EnumType_" + count.ToString();
            }
            while ( TypeNameTaken( res ) && count < max );
            return res;
        }

        /// <summary>
        /// Compares with case-sensitive Equals against every type in m_types, including the one
        /// being renamed.
        /// </summary>
        private bool
        TypeNameTaken( string name )
        {
            bool taken = false;
			foreach( CySimpleEnumSet setName in this.m_types){
                if (setName.Name.Equals(name)) {
                    taken = true;
                    break;
                }
            }
            return taken;
        }

        // key may not be null or empty
        private bool
        TypeKeyTaken( string key )
        {
            // Returns true if any type, including the current one, already has an item with this
            // key.
            bool taken = false;
			foreach( CySimpleEnumSet es in m_types )
			{
                if ( es.IsKnownItem( key ) )
                {
                    taken = true;
                    break;
                }
            }
            return taken;
        }


        // Function:
        // Description:
        //      Copies an IEnumerable( Collection ), filling m_types with copies of its sets (deep copy)
        // Parameters:
        //      IN  ICyEnumerable<CySimpleEnumSet> src    : source collection to be copied
        // Return Value:
        //      void
        private void
        CopyTypes( ICyEnumerable<CySimpleEnumSet> src )
        {
            // Each copy is a new CySimpleEnumSet that takes the dialog's symbol name, so edits
            // change the copies held in m_types rather than the source sets.
            CySimpleEnumSet simpSet;
            foreach ( CySimpleEnumSet type in src )
            {
                simpSet = new CySimpleEnumSet( type.Name, m_symbolName );
                simpSet.CopyItems( type );
                m_types.Add( simpSet );
            }
        }

        /// <summary>
        /// Returns the name of either a CyExprType or a CySimpleEnumSet. Anything else is cast to
        /// CySimpleEnumSet.
        /// </summary>
        private string
        GetItemName( object item )
        {
            string name = "";

            CyExprType type = item as CyExprType;
            if ( type != null )
            {
                name = type.Name;
            }
            else
            {
                CySimpleEnumSet enumSet = item as CySimpleEnumSet;
                name = enumSet.Name;
            }

            return name;
        }


        /// <summary>
        /// Checks run only on an OK close. Cancel and the window's close box close without
        /// validation.
        /// </summary>
        private void
        ThisFormClosing( object sender, FormClosingEventArgs e )
        {
            if ( m_okButtonClicked )
            {
                if ( m_editBoxEnter )
                {
                    // Moving focus triggers EditBox_Leave, which commits or rejects the rename.
                    // The close is still cancelled, so the user must press OK again.
                    m_listBox.Focus();
                    e.Cancel = true;
                }

                if ( !e.Cancel )
                {
                    // A close is refused while the type shown has errors or no items. Other types
                    // were checked when the user switched away from them.
                    CyErr err = ValidateFullTV();
                    if ( err.IsNotOk )
                    {
                        e.Cancel = true;
                        bse.InvalidEnum( CyApp.CurrentMsgMgr, "One or more values have errors:" + err.Message );
                    }
                }
            }
        }

        #region Member Variables

        #region Hidden Members

        #region Resource Handlers

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void
        Dispose( bool disposing )
        {
            // Releases the designer's component container before the base form is disposed.
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer Generated Code
        /// <summary>
        /// Controls created by InitializeComponent. The list box and the rename edit box share
        /// panel3, and the item table is added to splitContainer2 by InitTV.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListBox m_listBox;
        private System.Windows.Forms.Label m_typesLabel;
        private System.Windows.Forms.Label m_valLabel;
        private CyCancelButton m_cyCancelButton;
        private CyOkButton m_cyOkButton;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Hidden by the constructor. CreateEditBox moves it into the list box over the selected
        /// item.
        /// </summary>
        private System.Windows.Forms.TextBox m_editBox;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.RichTextBox m_descBox;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton m_addButton;
        private System.Windows.Forms.ToolStripButton m_removeButton;
        private System.Windows.Forms.Panel panel3;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void
        InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( CyExprTypeEditUi ) );
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_cyCancelButton = new CyCancelButton();
            this.m_cyOkButton = new CyOkButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_addButton = new System.Windows.Forms.ToolStripButton();
            this.m_removeButton = new System.Windows.Forms.ToolStripButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.m_listBox = new System.Windows.Forms.ListBox();
            this.m_editBox = new System.Windows.Forms.TextBox();
            this.m_typesLabel = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.m_descBox = new System.Windows.Forms.RichTextBox();
            this.m_valLabel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add( groupBox1 );
            this.panel1.Controls.Add( m_cyCancelButton );
            this.panel1.Controls.Add( m_cyOkButton );
            this.panel1.Location = new System.Drawing.Point( -2, 235 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(634, 159);
            this.panel1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(10, 110);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(610, 2);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // m_cyCancelButton
            // 
            this.m_cyCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cyCancelButton.AutoSize = true;
            this.m_cyCancelButton.CausesValidation = false;
            this.m_cyCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cyCancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_cyCancelButton.Location = new System.Drawing.Point(522, 117);
            this.m_cyCancelButton.Name = "m_cyCancelButton";
            this.m_cyCancelButton.Size = new System.Drawing.Size(100, 28);
            this.m_cyCancelButton.TabIndex = 1;
            this.m_cyCancelButton.Text = "Cancel";
            this.m_cyCancelButton.UseVisualStyleBackColor = true;
            // 
            // m_cyOkButton
            // 
            this.m_cyOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cyOkButton.AutoSize = true;
            this.m_cyOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_cyOkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_cyOkButton.Location = new System.Drawing.Point(416, 117);
            this.m_cyOkButton.Name = "m_cyOkButton";
            this.m_cyOkButton.Size = new System.Drawing.Size(100, 28);
            this.m_cyOkButton.TabIndex = 0;
            this.m_cyOkButton.Text = "OK";
            this.m_cyOkButton.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add( splitContainer1);
            this.panel2.Location = new System.Drawing.Point(-2, -2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(634, 334);
            this.panel2.TabIndex = 1;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add( toolStrip1 );
            this.splitContainer1.Panel1.Controls.Add( panel3 );
            this.splitContainer1.Panel1.Controls.Add( m_typesLabel );
            this.splitContainer1.Panel1MinSize = 153;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add( splitContainer2 );
            this.splitContainer1.Panel2.Controls.Add( m_valLabel );
            this.splitContainer1.Size = new System.Drawing.Size(634, 334);
            this.splitContainer1.SplitterDistance = 210;
            this.splitContainer1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.m_addButton,
                this.m_removeButton});
            this.toolStrip1.Location = new System.Drawing.Point(165, 11);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(49, 25);
            this.toolStrip1.TabIndex = 5;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_addButton
            // 
            this.m_addButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_addButton.Image = ((System.Drawing.Image)(resources.GetObject( "m_addButton.Image" )));
            this.m_addButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_addButton.Name = "m_addButton";
            this.m_addButton.Size = new System.Drawing.Size(23, 22);
            this.m_addButton.Text = "Add";
            // 
            // m_removeButton
            // 
            this.m_removeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_removeButton.Image = ((System.Drawing.Image)( resources.GetObject( "m_removeButton.Image" ) ));
            this.m_removeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_removeButton.Name = "m_removeButton";
            this.m_removeButton.Size = new System.Drawing.Size(23, 22);
            this.m_removeButton.Text = "Remove";
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.Controls.Add( m_listBox );
            this.panel3.Controls.Add( m_editBox );
            this.panel3.Location = new System.Drawing.Point(17, 36);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(190, 295);
            this.panel3.TabIndex = 6;
            // 
            // m_listBox
            // 
            this.m_listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_listBox.FormattingEnabled = true;
            this.m_listBox.HorizontalScrollbar = true;
            this.m_listBox.ItemHeight = 16;
            this.m_listBox.Location = new System.Drawing.Point(0, 0);
            this.m_listBox.Name = "m_listBox";
            this.m_listBox.Size = new System.Drawing.Size(190, 292);
            this.m_listBox.TabIndex = 1;
            // 
            // m_editBox
            // 
            this.m_editBox.Location = new System.Drawing.Point(0, 0);
            this.m_editBox.Name = "m_editBox";
            this.m_editBox.Size = new System.Drawing.Size(238, 22);
            this.m_editBox.TabIndex = 4;
            // 
            // m_typesLabel
            // 
            this.m_typesLabel.AutoSize = true;
            this.m_typesLabel.Location = new System.Drawing.Point(14, 11);
            this.m_typesLabel.Name = "m_typesLabel";
            this.m_typesLabel.Size = new System.Drawing.Size(92, 17);
            this.m_typesLabel.TabIndex = 0;
            this.m_typesLabel.Text = "Type Names:";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.Location = new System.Drawing.Point(6, 36);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add( this.m_descBox );
            this.splitContainer2.Size = new System.Drawing.Size(402, 298);
            this.splitContainer2.SplitterDistance = 241;
            this.splitContainer2.TabIndex = 2;
            // 
            // m_descBox
            // 
            this.m_descBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_descBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_descBox.Location = new System.Drawing.Point(0, 0);
            this.m_descBox.Name = "m_descBox";
            this.m_descBox.ReadOnly = true;
            this.m_descBox.Size = new System.Drawing.Size(402, 53);
            this.m_descBox.TabIndex = 0;
            this.m_descBox.Text = "";
            // 
            // m_valLabel
            // 
            this.m_valLabel.AutoSize = true;
            this.m_valLabel.Location = new System.Drawing.Point(3, 11);
            this.m_valLabel.Name = "m_valLabel";
            this.m_valLabel.Size = new System.Drawing.Size(73, 17);
            this.m_valLabel.TabIndex = 0;
            this.m_valLabel.Text = "Enum Set:";
            // 
            // CyExprTypeEditUi
            // 
            this.AcceptButton = this.m_cyOkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cyCancelButton;
            this.ClientSize = new System.Drawing.Size( 632, 392 );
            this.Controls.Add( panel2 );
            this.Controls.Add( panel1 );
            this.MinimumSize = new System.Drawing.Size(258, 331);
            this.Name = "CyExprTypeEditUi";
            this.Text = "Enumeration Types";
            this.Load += new System.EventHandler(this.CyExprTypeEditUi_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Load handler wired in InitializeComponent. It does nothing; all setup happens in the
        /// constructor.
        /// </summary>
        private void CyExprTypeEditUi_Load( object sender, EventArgs e )
        {

        }
        #endregion

        #endregion

        #endregion
    }
}
