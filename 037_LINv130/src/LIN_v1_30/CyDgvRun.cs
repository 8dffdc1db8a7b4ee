using System;
using System.Windows.Forms;

namespace LIN_v5_0
{
    /// <summary>
    /// Utilities for Dgv, frame and signal forms
    /// </summary>
    public static class CyDgvRun
    {
        #region globals
        /// <summary>
        /// Shared switch read by the frame and signal forms; nothing in this class reads it.
        /// </summary>
        public static bool m_lin20Compability = false;
        /// <summary>
        /// Every helper here works on this grid, so it must be assigned before any call or they
        /// throw on null.
        /// </summary>
        public static DataGridView m_dgv;

        #endregion globals

        /// <summary>
        /// Returns selected datagridview row or frist if no selected
        /// </summary>
        /// <returns>datagridview row</returns>
        public static DataGridViewRow GetSelectedRow()
        {
            DataGridViewRow gvRow;

            // With no selection and no rows, Rows[0] throws; callers must ensure the grid has at
            // least one row.
            if (m_dgv.SelectedRows.Count > 0)
                gvRow = m_dgv.SelectedRows[0];
            else// no selected return first row
                gvRow = m_dgv.Rows[0];

            return gvRow;
        }

        /// <summary>
        /// Returns selected datagridview row index, if no selected frist
        /// </summary>
        /// <returns></returns>
        public static int GetSelectedRowIndex()
        {
            // Falls back to 0 when nothing is selected, so move operations then act on the first
            // row.
            int iRowIndex = 0;

            if (m_dgv.SelectedRows.Count > 0)
                iRowIndex = m_dgv.SelectedRows[0].Index;

            return iRowIndex;
        }

        /// <summary>
        /// Checks if datagridview is empty
        /// </summary>
        /// <returns>true if datagridview is empty</returns>
        public static bool IsDgvEmpty()
        {
            // An empty grid, or one whose rows hold only blank or whitespace text, counts as
            // empty.
            foreach (DataGridViewRow row in m_dgv.Rows)
                if (!IsRowEmpty(row))
                    return false;

            return true;//no filled row found
        }

        /// <summary>
        /// Checks if row is empty
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static bool IsRowEmpty(DataGridViewRow row)
        {
            // A cell holding only spaces counts as empty, so "  " and null are treated alike.
            foreach (DataGridViewCell cell in row.Cells)
                if (cell.Value != null && cell.Value.ToString().Trim() != string.Empty)
                    return false;

            return true;
        }

        /// <summary>
        /// Checks empty values in cell, selected by columnIndex
        /// </summary>
        /// <param name="columnIndex">Column to check</param>
        /// <param name="bChngBackColor">Change background color for empty cells (Default false)</param>
        /// <param name="selBackColor">Background cell color (Default LightCoral)</param>
        /// <returns>true if errors found</returns>
        public static bool ValidateColumnOnEmptyCell(int columnIndex, bool bChngBackColor, System.Drawing.Color selBackColor)
        {
            DataGridViewCell cell;
            // Returns true on the first null cell unless colouring is requested, in which case
            // every null cell is marked. Cells with whitespace text are not null and pass.
            bool bErrorFound = false; ;

            for (int i = 0; i < m_dgv.RowCount; i++)
            {
                cell = m_dgv.Rows[i].Cells[columnIndex];

                // Only null counts as empty here, unlike IsRowEmpty, which also treats whitespace
                // as empty.
                if (cell.Value == null)
                {
                    bErrorFound = true;
                    if (bChngBackColor)
                    {
                        cell.Style.BackColor = selBackColor;
                        cell.Style.SelectionBackColor = selBackColor;
                    }
                    else
                        break;// if bChngBackColor == false then we need exit by first matching
                }
            }

            return bErrorFound;
        }

        /// <summary>
        /// Checks for  duplications in chekCell by columnIndex
        /// </summary>
        /// <param name="chekCell">Cell to check </param>
        /// <param name="columnIndex">Column index</param>
        /// <param name="bChngBackColor">Change background color for duplication (Default false)</param>
        /// <param name="selBackColor">Background cell color (Default LightCoral)</param>
        /// <returns>true if dublication(s) found</returns>
        public static bool CheckCellOnDuplicInColumn(DataGridViewCell chekCell, int columnIndex, bool bChngBackColor, System.Drawing.Color selBackColor)
        {
            DataGridViewCell cell;
            bool bErrorFound = false;

            // chekCell.Value is used below without a null check, so callers pass only cells whose
            // value is set.
            if (chekCell == null)
                return false;

            for (int i = 0; i < m_dgv.RowCount; i++)
            {
                // Skips the checked cell's own row so a value never matches itself.
                if (i != chekCell.RowIndex)
                {
                    cell = m_dgv.Rows[i].Cells[columnIndex];
                    // Values are compared as text, so "0x01" and "1" are not duplicates.
                    if (cell.Value != null && cell.Value.ToString() == chekCell.Value.ToString())
                    {
                        bErrorFound = true;
                        if (bChngBackColor)
                        {
                            cell.Style.BackColor = selBackColor;
                            cell.Style.SelectionBackColor = selBackColor;

                            chekCell.Style.BackColor = selBackColor;
                            chekCell.Style.SelectionBackColor = selBackColor;
                        }
                        else
                            break;// if bChngBackColor == false then we need exit by first matching
                    }
                }
            }

            return bErrorFound;
        }

        /// <summary>
        /// Checks column for duplications 
        /// </summary>
        /// <param name="columnIndex">Columin to check</param>
        /// <param name="bChngBackColor">Change background color for duplication (Default false)</param>
        /// <param name="selBackColor">Background cell color (Default LightCoral)</param>
        /// <returns>true if duplication(s) found</returns>
        public static bool ValidateColumnOnDuplicCells(int columnIndex, bool bChngBackColor, System.Drawing.Color selBackColor)
        {
            bool bErrorFound = false;
            DataGridViewCell cell;

            // Clear cell backcolor in the checked column
            if (bChngBackColor)
                for (int i = 0; i < m_dgv.RowCount; i++)
                {
                    cell = m_dgv.Rows[i].Cells[columnIndex];
                    if (cell.Value != null)
                        cell.Style = null;
                }

            // Each duplicate pair is found twice, once from each side; the result is the same,
            // only slower.
            for (int i = 0; i < m_dgv.RowCount; i++)
            {
                cell = m_dgv.Rows[i].Cells[columnIndex];
                if (cell.Value != null)
                    if (CheckCellOnDuplicInColumn(cell, columnIndex, bChngBackColor, selBackColor))
                        bErrorFound = true;
            }

            return bErrorFound;
        }

        /// <summary>
        /// Moves row to destIndex row
        /// </summary>
        /// <param name="sourceIndex"> Row index to be moved </param>
        /// <param name="destIndex"> Destination row </param>
        /// <param name="makeSelected"> make selected </param>
        public static void MoveRow(int sourceIndex, int destIndex, bool makeSelected)
        {
            // Fetched before RemoveAt so the same row object can be reinserted at destIndex.
            DataGridViewRow row = m_dgv.Rows[sourceIndex];

            // Only destIndex is range checked; sourceIndex must be valid or the row lookup throws.
            if ((destIndex >= 0) && (destIndex < m_dgv.Rows.Count))
            {
                m_dgv.Rows.RemoveAt(sourceIndex);
                m_dgv.Rows.Insert(destIndex, row);

                // Earlier selections are kept; this only adds the moved row to the selection.
                if (makeSelected == true)
                    m_dgv.Rows[destIndex].Selected = true;
            }//else - do nothing destIndex is out of range
        }

        /// <summary>
        /// Moves selected row to destIndex
        /// </summary>
        /// <param name="destIndex">new destIndex</param>
        public static void MoveSelectedRow(int destIndex)
        {
            MoveRow(GetSelectedRowIndex(), destIndex, true);
        }

        /// <summary>
        /// Moves selected row up
        /// </summary>
        public static void MoveSelectedRowUp()
        {
            int sourceIndex = GetSelectedRowIndex();
            int destIndex = sourceIndex - 1;

            if (destIndex >= 0)
                MoveRow(sourceIndex, destIndex, true);
        }

        /// <summary>
        /// Moves selected row down
        /// </summary>
        public static void MoveSelectedRowDown()
        {
            int sourceIndex = GetSelectedRowIndex();
            int destIndex = sourceIndex + 1;

            // Always true for a valid index; the upper bound is enforced in MoveRow, so the last
            // row stays put.
            if (destIndex >= 0)
                MoveRow(sourceIndex, destIndex, true);
        }

        /// <summary>
        /// Calculate minimal free ID 
        /// </summary>
        /// <param name="dgwColumnIndex">dgv column index for ID</param>
        /// <returns></returns>
        public static int CalculateNextID(int dgwColumnIndex)
        {
            // Every row must hold a non-null ID, or ToString throws; text with "0x" is parsed as
            // hex, anything else as decimal.
            int[] arr = new int[m_dgv.Rows.Count];

            // load IDs and convert to int
            for (int i = 0; i < m_dgv.Rows.Count; i++)
                arr[i] = (m_dgv.Rows[i].Cells[dgwColumnIndex].Value.ToString().Contains("0x")) ? Convert.ToInt32(m_dgv.Rows[i].Cells[dgwColumnIndex].Value.ToString(), 16) : Convert.ToInt32(m_dgv.Rows[i].Cells[dgwColumnIndex].Value);

            Array.Sort(arr); // sort them
            // check 0 ID
            if (arr.Length == 0 || arr[0] != 0)
                return 0;

            // Returns the first gap after a used ID. Example: IDs 0,1,3 give 2; IDs 0,1,2 fall
            // through and give 3. Duplicates give a difference of 0 and are passed over.
            for (int i = 0; i < (arr.Length - 1); i++)
            {
                int dif = (arr[i + 1] - arr[i]);

                if ((dif != 1) && (dif > 1))
                    return arr[i] + 1;
            }

            // arr is never empty here, since the empty case returned above.
            if (arr.Length > 0)
                return arr[arr.Length - 1] + 1;
            else
                return 0;
        }

        /// <summary>
        /// Converts integer to string in Hex format
        /// </summary>
        /// <param name="value"></param>
        /// <returns>String</returns>
        public static string ConvertIntToHexFormat(int value)
        {
            // Pads to at least four hex digits, e.g. 26 gives "0x001A"; negatives print as eight
            // digits.
            return "0x" + string.Format("{0:X4}", value);
        }

        public static string ConvertByteToHexFormat(int value)
        {
            // Pads to at least two digits, e.g. 5 gives "0x05"; values above 0xFF print with more
            // digits.
            return "0x" + string.Format("{0:X2}", value);
        }
    }
}
