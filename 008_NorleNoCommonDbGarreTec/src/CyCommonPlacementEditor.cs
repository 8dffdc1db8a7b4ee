using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Immutable data carried when a catalog entry is dragged; the values are set only through the
    /// constructor.
    /// </summary>
    public class CyCompCatalogDragDropObj
    {
        public bool IsMacro { get; private set; }
        public bool IsAnnotation { get; private set; }
        public string CanonicalName { get; private set; }
        public string ComponentCatalogPlacement { get; private set; }
        public string ComponentName { get; private set; }

        public CyCompCatalogDragDropObj(bool isMacro, bool isAnnotation, string canonicalName,
                                 string catalogPlacement, string componentName)
        {
            IsMacro = isMacro;
            IsAnnotation = isAnnotation;
            CanonicalName = canonicalName;
            ComponentCatalogPlacement = catalogPlacement;
            ComponentName = componentName;
        }
    }

    public class CyCommonPlacementEditor : CyDialog
    {
        #region Constants

        //constants
        const int MAXPARTS = 100;
        
        private const char PATH_LIST_SEPERATOR = ';';
        private const char PATH_ITEM_SEPERATOR = '/';
        private const char ESCAPE_CHAR = '\\';
        /// <summary>
        /// The negative lookbehind skips separators preceded by a backslash, so "a\;b" stays one
        /// item. It checks only one preceding character, so "\\;" is not split either.
        /// </summary>
        private const string UNESCAPED_PATH_LIST_SEPERATOR_PATTERN = @"(?<!\\);";
        private const string UNESCAPED_PATH_ITEM_SEPERATOR_PATTERN = @"(?<!\\)/";

        #endregion

        #region Protected Fields

        /// <summary>
        /// Member that will be set by derived objects to the table view that will be housing the placement information for a component
        /// </summary>
        protected CyTableView<CyTableViewRowSelector> m_placementTableView;

        protected CySsModel m_model;
        protected CyPropBag m_defaultBag;
        /// <summary>
        /// Records whether the cell under the mouse was already selected when the button went down;
        /// the click handler uses it to decide whether to start editing.
        /// </summary>
        private bool m_selectedWhenClicked;

        #endregion

        #region Constructor

        public CyCommonPlacementEditor(CySsModel model, string helpTopic)
            : base()
        {
            m_model = model;
            m_defaultBag = new CyPropBag();
            m_selectedWhenClicked = false;
            AddHelp(helpTopic);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// This method creates a new table view row with one text cell.
        /// </summary>
        /// <returns>The new row</returns>
        protected CyTableViewRow NewRowCreator()
        {
            //construct the row then add the text cell for the table row
            CyTableViewRow row = new CyTableViewRow();
            // A single text cell per row, because every placement check reads cell 0.
            row.Cells.Add(new CyTableViewTextCell(false));
            return row;
        }

        /// <summary>
        /// Event handler for when a cell is bring validated.  Needed in order to check if the catalog
        /// placement is correct.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Arguments regarding the cell validating event</param>
        protected void m_placementTableView_CellValidating(object sender, CyTableViewCellValidatingEventArgs e)
        {            
            string hierPath;

           //For each row in the placement view:
            foreach( CyTableViewRow row in m_placementTableView.Rows)
            {
                //therefore this event was called because the user changed a cell, need to revalidate the format
                //of the placement view.
                if (!row.IsPlaceholder)
                {
                    if (row == e.Info.Row)
                    {//strange the object is containing the pre-changed value so we'll construct a string out of the formatted value
                     //so we can check it for any errory (theFormattedValue object is an Object).
                        hierPath = e.FormattedValue.ToString();
                    }
                    else
                    {//since this is not the cell performing the change it doesnt need to be a string object to grab its value
                     //so just grab the value from the cell.
                        hierPath = row.Cells[0].Value.ToString();
                    }
                    CheckForValidPlacement(row.Index, 0, hierPath);                
                }
            }
        }

        /// <summary>
        /// Event handler for when the user has added a row to the placement table view control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void m_placementTableView_UserAddedRow(object sender, CyTableViewRowEventArgs e)
        {
            // Each new row gets its own clone of the default bag, so editing one row's properties
            // never changes the defaults or another row.
            e.Row.Tag = m_defaultBag.Clone();
            m_placementTableView.Selection.SelectedItem = e.Row;
        }

        /// <summary>
        /// Supposed to be an override to do somethign special when the selection changes in the placement
        /// table view.  Not currently doing anything but maybe we will use it some day.
        /// </summary>
        /// <param name="sender">The sender of the selection changed event</param>
        /// <param name="e">Arguments for the event</param>
        protected virtual void Selection_SelectionChanged(object sender, CyTableViewSelectionEventArgs<CyTableViewRow> e)
        {
        }

        /// <summary>
        /// Event handler for doing special things when the table view is double clicked.  In this case
        /// we are wanting to check if its a place holder row because we dont allow placeholder rows to be
        /// deleted.
        /// </summary>
        /// <param name="sender">The sender of the mouse double click</param>
        /// <param name="e">Arguments for the mouse double clicked event</param>
        protected void m_placementTableView_MouseDoubleClickedTable(object sender, CyTableViewMouseEventArgs e)
        {
            //If the mouse click is over the table view and NOT the placeholder row, then call the  
            //method to delete the selected rows
            if (e.Info.Type == CyTableViewBase.CyHitTestType.Cell && !e.Info.Row.IsPlaceholder)
            {
                m_placementTableView.DeleteSelectedRows(true);
            }
        }

        /// <summary>
        /// Event handler for when the user is trying to delete a row.  In this case we want to pop
        /// up an annoying confirmation dialog.
        /// </summary>
        /// <param name="sender">The sender of the user is deleting row event</param>
        /// <param name="e">Arguments for the event</param>
        protected void m_placementTableView_UserDeletingRows(object sender, CyTableViewCancelableRowsEventArgs e)
        {
            //get user acceptance to delete the row
            if (sdb.ConfirmDeleteRow(CyApp.CurrentMsgMgr) != CyStsMsgDisp.CyDialogResult.OK)
            {
                //cancel the deletion
                e.Cancel = true;
                // After a cancelled delete, ending the edit takes the row out of any pending edit
                // state.
                m_placementTableView.EndEdit();
            }
        }

        /// <summary>
        /// Event handler for when the user has deleted a row.  Validation is being performed to 
        /// provide the correct warning messages and turn on/off the appropriate controls.
        /// </summary>
        /// <param name="sender">The sender of the user is deleting a row event</param>
        /// <param name="e">Arguments for the event</param>
        protected void m_placementTableView_UserDeletedRow(object sender, CyTableViewRowEventArgs e)
        {
            string hierPath;
            // Deleting a row can clear a duplicate error on another row, so all rows are checked
            // again.
            foreach (CyTableViewRow row in m_placementTableView.Rows)
            {
                //since we arent messing with the place holder we dont need to check it
                if (!row.IsPlaceholder)
                {//validate the location of the hierchiecal placements given
                    hierPath = row.Cells[0].Value.ToString();
                    CheckForValidPlacement(row.Index, 0, hierPath);
                }
            }
        }

        /// <summary>
        /// Used to keep track if the item clicked was selected.  This is because a mouse down event
        /// will cause a cell to be selected so we need to know before the mouse down occurs and after 
        /// to see if we should put the cell in edit mode when clicked.
        /// </summary>
        /// <param name="sender">The sender of the mouse down event</param>
        /// <param name="e">Arguemnts for the mouse down event</param>
        protected void m_placementTableView_MouseDownTable(object sender, CyTableViewMouseEventArgs e)
        {            
            if (e.Info.Cell != null)
            {
                //get the current selection state of the cell that had the mouse down event
                m_selectedWhenClicked = e.Info.Cell.Selected;
            }
            else
            {//Not a cell thats selected so its false
                m_selectedWhenClicked = false;
            }
        }

        /// <summary>
        /// Event handler for when the mouse click happens over the placement table view.  I am checking to
        /// make sure the cell was already selected and is the current cell before the user enters edit mode.
        /// </summary>
        /// <param name="sender">The sender of the mouse clicked over table event</param>
        /// <param name="e">Arguments for the event</param>
        protected void m_placementTableView_MouseClickedTable(object sender, CyTableViewMouseEventArgs e)
        {
            // Editing starts only on a click on a cell that was already selected before the mouse
            // went down and is the current cell, so the first click on a cell just selects it.
            if (m_selectedWhenClicked && e.Info.Cell != null
                && e.Info.Cell.Selected
                && e.Info.Cell == m_placementTableView.CurrentCell)
            {                
                m_placementTableView.BeginEdit(true);
            }
        }

        #endregion

        #region Static Methods

        #region Public/Internal

        /// <summary>
        /// This method will check if the submitted placement is valid for a component and what placement is being removed.
        /// </summary>
        /// <param name="placementExpression">string - the placement hierarchical path plus any extra parameters.</param>
        /// <param name="canOnlyBeOne">bool - true if there cannot be more than one placement (multiple placements separated by ; are not allowed).</param>
        /// <param name="cleanedUpPlacementExpression">the placement expression split, cleaned and then merged back together</param>
        /// <returns>A CyErr object containing error text to display to the user and a false flag or a CyErr object with a true flag and no message
        /// when the item is valid.</returns>
        public static CyErr ValidateCatalogPlacement(string placementExpression, bool canOnlyBeOne, out string cleanedUpPlacementExpression)
        {
            cleanedUpPlacementExpression = string.Empty;
            bool trailingSlash;
            string[] splitArray;

            //split into the separate placements
            string[] placementHierList = SplitPathList(placementExpression);

            // The multiple-placement check comes before the empty check, so "a/b;c/d" with
            // canOnlyBeOne gives the multiple-placements error.
            if (canOnlyBeOne && placementHierList.Length > 1)
            {
                return new CyErr(GarreTecResource.MultiplePlacementsNotAllowed);
            }

            if (placementHierList.Length == 0)
            {
                return new CyErr(GarreTecResource.NoPlacementSpecified);
            }

            foreach(string hierPath in placementHierList)
            {
                // Checked on the raw path, because splitting drops the empty piece that a trailing
                // slash would leave behind.
                trailingSlash = HasTrailingSlash(hierPath);
                //since there is no way to weed this out via the regular expression alone we must remove the trailing slash
                //and then split it so we can determine if it makes sense to use a wildcard with it.
                splitArray = SplitPath(hierPath, true);

                //if only a single item was given, then only the tab is named, this is an error since we can't place at that location in the tree.
                if (splitArray.Length == 1)
                {
                    return new CyErr(GarreTecResource.OnlyTabGiven);
                }
                
                /* It makes no sense to have something like: abc/@Name or @Name and not have a trailing slash
                 * since it won't show up within the app.  BUT, if they specify more that is fine, like abc/@Name/blah.
                 * This only applies if there are is only one item in the placement hier and the user would want
                 * to make a wildcard.
                 */
                if (splitArray.Length == 2 && !trailingSlash)
                {
                   return new CyErr(GarreTecResource.NoTrailingSlash);
                }

                //tree can only be so big
                if (splitArray.Length > MAXPARTS)
                {
                    return new CyErr(GarreTecResource.TooManyParts);
                }

                foreach (string pathPiece in splitArray)
                {
                    // Catches pieces that are all whitespace; truly empty pieces were already
                    // removed by the split.
                    if (string.IsNullOrEmpty(pathPiece.Trim()))
                    {
                        return new CyErr(GarreTecResource.PartOfPathIsEmpty);
                    }

                    CyErr err = CheckForInvalidCharacters(pathPiece);
                    if (err != CyErr.OK)
                    {
                        return err;
                    }
                }
            }

            // Rebuilds the expression from the still-escaped list items joined by ';'; the
            // unescaped pieces produced above are not used for it.
            cleanedUpPlacementExpression = CreatePath(placementHierList);
            return CyErr.OK;
        }

        #endregion

        #region Private/Internal/Protected

        /// <summary>
        /// Check if there are any invalid characters within a string mainly the xml known invalid characters will
        /// be determined.  If any invalid characters are found return an error object with an error message
        /// which states which character is invalid.
        /// </summary>
        /// <param name="str">The string containing the admissible characters that will be searched</param>
        /// <returns>CyErr object if an invalid character was found otherwise a okay error object.</returns>
        private static CyErr CheckForInvalidCharacters(string str)
        {
            // This works on UTF-16 code units, so surrogate halves (D800 to DFFF) pass, while the
            // code units FFFE and FFFF are rejected.
            for (int i = 0; i < str.Length; i++)
            {
                //from 0000 to d7ff, e000 to fffd, or 10000 to 10ffff
                //according to spec this are the only characters we should allow, but windows xml 
                //parser calls any char less that 0x20 an ERROR, so 0x09-0x0d are also allowed
                if (str[i] > 0xfffd)
                {
                    return new CyErr(GarreTecResource.InvalidCharacter);
                }
                else if (str[i] < 0x20 && !(str[i] == 9) && !(str[i] == 0xa) && !(str[i] == 0xd))
                {
                    return new CyErr(GarreTecResource.InvalidCharacter);
                }
            }
            return CyErr.OK;
        }
        /// <summary>
        /// Checks a newly entered hierarchical path to the placement view to make sure it doesnt already "exist".
        /// If it does, its an error condition since we cant have duplicates in the placement view.
        /// </summary>
        /// <param name="rowIndex">The index of the current row being changed</param>
        /// <param name="cellIndex">The index of the current cell being changed</param>
        /// <param name="newPlacementHier">The new hierarchical placement information being entered</param>
        protected void CheckForValidPlacement(int rowIndex, int cellIndex, string newPlacementHier)
        {
            //get the new placement value that the user entered
            string newPlacementValue = newPlacementHier;
            string cleanedUpPath = string.Empty;

            //get the row that is being edited
            CyTableViewRow row = m_placementTableView.Rows[rowIndex];
            // The error is cleared first, so the row shows only errors found by this pass. A
            // duplicate flag set on it while another row was checked is also dropped, until that
            // row is checked again.
            row.ErrorText = string.Empty;

            //check if we arent the placeholder row, if we are a placeholder row dont check.
            if (!row.IsPlaceholder)
            {
                //OK, check if the placement given is correct
                CyErr err = CyErr.Ok;

                // Always validated as a single placement, since each table row holds exactly one
                // path.
                err = ValidateCatalogPlacement(newPlacementValue, true, out cleanedUpPath);
                if (err.IsNotOk)
                {
                    //if they are not correct set the error text
                    row.ErrorText = GarreTecResource.InvalidCatalogPlacement + " " + err.Message;
                }
            }

            //clean up the path to get rid of empty parts.
            string possiblePath = CleanUpPath(newPlacementHier);
            // A trailing slash means the component sits under that folder by its own name, so the
            // name is added here to compare against rows that spell out the full path, e.g.
            // "Tab/Sub/" plus CompName.
            if (HasTrailingSlash(possiblePath))
            {
                //same check for a trailing slash was done in isValidPlacement but we need to do it here too
                //so we can check if one already exists by matching on the canon name which will happen below
                //when we call to check for duplicate placements.
                possiblePath += m_model.CompName;
            }

            // Runs even when validation failed, so a duplicate is still flagged on the other row.
            _checkForDuplicatePlacement(newPlacementHier, possiblePath, rowIndex, cellIndex);
        }

        /// <summary>
        /// Helper method of checkForValidPlacement.  It is just a nifty helper method to cleanup code.
        /// </summary>
        /// <param name="newPlacementValue">The new placement straight from the placement table view</param>
        /// <param name="possiblePlacementVal">Same as newPlacementValue but cleaned up.</param>
        /// <param name="rowIndex">The index of the row that is being compared</param>
        /// <param name="cellIndex">The index of the cell that is being compared</param>
        protected void _checkForDuplicatePlacement(string newPlacementValue, string possiblePlacementVal, int rowIndex, int cellIndex)
        {
            //iterate through rows in the placement view
            string placementValue = string.Empty;
            foreach (CyTableViewRow row in m_placementTableView.Rows)
            {
                //Dont check against itself, its place holder and is not null for the placement value
                if (!row.IsPlaceholder && rowIndex != row.Index
                    && row.Cells[cellIndex].Value != null)
                {
                    placementValue = row.Cells[cellIndex].Value.ToString();
                    //compare with the orginal value entered or the cleaned up submitted value
                    if (placementValue.Equals(newPlacementValue) || placementValue.Equals(possiblePlacementVal))
                    {
                        row.ErrorText = GarreTecResource.PlacementAlreadyExists;
                    }
                }
            }
        }       
        /// <summary>
        /// This method validates all the rows at time of calling it.  Easiest way is to check for anyone
        /// containing an ErrorText which is reserved for when it is considered invalid.
        /// </summary>
        /// <returns>CyErr object with OK status if all rows are okay or that an error has been detected.</returns>
        protected CyErr ValidateAllRows()
        {
            string error = string.Empty;
            string errorText = string.Empty;

            //for each row check if there is an error
            foreach (CyTableViewRow row in m_placementTableView.Rows)
            {
                errorText = row.ErrorText;
                //if there is an error concatenate the error
                if (!errorText.Equals(String.Empty))
                {
                    // Errors are separated by "\r", e.g. two bad rows give "err1\rerr2\r".
                    error = error + errorText + "\r";
                }
            }

            //return the appropriate condition
            if (error.Equals(String.Empty))
            {
                return CyErr.Ok;
            }
            else
            {
                return new CyErr(error);
            }
        }

        /// <summary>
        /// Returns the first two characters of the match; a match shorter than two characters would
        /// throw.
        /// </summary>
        private static string MatchFound(Match match)
        {
            char c = match.Value[0];
            return c.ToString() + match.Value[1].ToString();
        }

        /// <summary>
        /// Just splits apart the path and removes any empty parts, keeping the escape characters.
        /// </summary>
        /// <param name="path">Hierarchical path containing escaped characters (they still exist)</param>
        /// <returns>The cleaned up path</returns>
        private static string CleanUpPath(string path)
        {
            // Splits without unescaping, so escaped separators survive when the pieces are joined
            // again.
            string[] pathPieces = SplitPath(path, false);
            return CreatePath(pathPieces);
        }

        /// <summary>
        /// Cheap check to determine if a path has a trailing slash.
        /// </summary>
        /// <param name="path">The path to be checked</param>
        /// <returns>True if it has a trailing slash, false if it doesnt</returns>
        public static bool HasTrailingSlash(string path)
        {
            // True when the last unescaped '/' is followed only by whitespace, e.g. "a/b/ " is
            // true and "a/b\/" is false.
            if (Regex.IsMatch(path, UNESCAPED_PATH_ITEM_SEPERATOR_PATTERN + @"\s*$"))
            {
                return true;
            }
            else
                return false;
        }     
        
        /// <summary>
        /// Since there is no way to weed this out via the regular expression alone we must remove the trailing slash
        /// and then split it so we can determine if it makes sense to use a wildcard with it
        /// </summary>
        /// <param name="path"></param>
        /// <param name="unescapeChars"></param>
        /// <returns></returns>
        public static string[] SplitPath(string path, bool unescapeChars)
        {
            return Split(path, UNESCAPED_PATH_ITEM_SEPERATOR_PATTERN, unescapeChars);
        }

        public static string[] SplitPathList(string pathList)
        {
            return Split(pathList, UNESCAPED_PATH_LIST_SEPERATOR_PATTERN, false);
        }

        private static string[] Split(string path, string splitPattern, bool unescapeChars)
        {
            //split on the unescaped seperators
            string[] strStringList = Regex.Split(path, splitPattern);

            //drop empty pieces
            List<string> list = new List<string>();
            foreach (string s in strStringList)
            {
                string newString = s;
                // Only the '/' and ';' escapes are removed; other backslashes are left as they
                // are.
                if (unescapeChars)
                {
                    //remove any escaped path item seperators
                    newString = newString.Replace(@"\" + PATH_LIST_SEPERATOR.ToString(), PATH_LIST_SEPERATOR.ToString());
                    newString = newString.Replace(@"\" + PATH_ITEM_SEPERATOR.ToString(), PATH_ITEM_SEPERATOR.ToString());
                }
                
                // Empty pieces are dropped, but whitespace-only pieces are kept so that callers
                // can reject them.
                if (String.IsNullOrEmpty(newString) == false)
                    list.Add(newString);
            }

            return list.ToArray();            
        }

        /// <summary>
        /// The inverse of unescaping in Split. Existing backslashes are not escaped, so a piece
        /// ending in '\' can merge with the following separator.
        /// </summary>
        public static string[] EscapePath(string[] path)
        {
            List<string> escapedPieces = new List<string>();

            for (int i = 0; i < path.Length; i++)
            {
                string escapedPath = path[i].Replace(PATH_LIST_SEPERATOR.ToString(), @"\" + PATH_LIST_SEPERATOR);
                escapedPath = escapedPath.Replace(PATH_ITEM_SEPERATOR.ToString(), @"\" + PATH_ITEM_SEPERATOR);
                escapedPieces.Add(escapedPath);
            }

            return escapedPieces.ToArray();
            
        }

        /// <summary>
        /// Creates a path by connecting all the pathPieces to the path seperator.
        /// </summary>
        /// <param name="pathPieces">Containing the pieces of the hierarchical path</param>
        /// <returns>The full path</returns>
        public static string CreatePath(string[] pathPieces)
        {
            return string.Join(PATH_ITEM_SEPERATOR.ToString(), pathPieces);
        }

        public static string CreatePathList(string[] paths)
        {
            return string.Join(PATH_LIST_SEPERATOR.ToString(), paths);
        }
        #endregion

        #endregion

        #region Components made by manual editor

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CyCommonPlacementEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.ClientSize = new System.Drawing.Size(398, 350);
            this.MinimumSize = new System.Drawing.Size(416, 395);
            this.Name = "CyCommonPlacementEditor";
            this.ResumeLayout(false);
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Escape cancels and closes the dialog before any child control, including a cell being
        /// edited, can handle the key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
