/*
 * Builds three-cell rows for a HID table: a read-only name cell, then a value cell, then a blank
 * read-only cell. It uses CyFieldBaseRow.m_readonlyColor for backgrounds and keeps its cell
 * helpers private, so only its own static factories fill rows. Every row starts read-only and
 * expanded, and each editable value cell sets Readonly to false on itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using NorleNo.Toolkit.TableView_v1;

namespace BLE_PDL_v2_10.Controls
{
    public class CyHidBaseRow : CyTableViewRow
    {
        #region members
        readonly CyTableViewStyle m_emptyCellStyle = new CyTableViewStyle();
        readonly CyTableViewStyle m_readonlyBackColorCellStyle = new CyTableViewStyle();
        readonly CyTableViewStyle m_centeredStyle = new CyTableViewStyle();
        #endregion

        #region ctor
        public CyHidBaseRow() : base()
        {
            m_readonlyBackColorCellStyle.BackColor = CyFieldBaseRow.m_readonlyColor;

            m_emptyCellStyle.BorderSides = CyTableViewBorderSides.Right;
            m_emptyCellStyle.BackColor = CyFieldBaseRow.m_readonlyColor;

            // Centre alignment with a right border, used for the fixed mandatory text in property
            // rows.
            m_centeredStyle.Alignment = StringAlignment.Center;
            m_centeredStyle.BorderSides = CyTableViewBorderSides.Right;
            m_centeredStyle.BackColor = CyFieldBaseRow.m_readonlyColor;

            Readonly = true;
            Expanded = true;
        }
        #endregion

        #region helpers
        /// <summary>
        /// Read-only cells share this row's read-only style object; editable cells keep the default
        /// style.
        /// </summary>
        private void CreateTextCell(string value, bool isEditable)
        {
            CyTableViewTextCell cell = new CyTableViewTextCell(false, value);
            cell.Readonly = !isEditable;
            if (!isEditable)
            {
                cell.CellStyle = m_readonlyBackColorCellStyle;
            }
            Cells.Add(cell);
        }

        /// <summary>
        /// Selects value immediately and, unlike CyFieldBaseRow, does not widen the drop-down to
        /// fit the items.
        /// </summary>
        private void CreateComboCell<T>(Dictionary<T, string> items, T value)
        {
            CyTableViewComboBoxCell cell = new CyTableViewComboBoxCell(false);
            foreach (KeyValuePair<T, string> pair in items)
            {
                cell.Items.Add(pair);
            }
            cell.DisplayMember = "Value";
            cell.Readonly = false;
            CyUtils.SetCellValueEnum(cell, value);
            Cells.Add(cell);
        }


        public static CyHidBaseRow CreateHeaderRow(string displayName, Color backcolor)
        {
            CyHidBaseRow row = new CyHidBaseRow();

            // Each header gets a new style object, so the given colour affects only this header.
            CyTableViewTextCell cell = new CyTableViewTextCell(true, displayName);
            cell.CellStyle = new CyTableViewStyle();
            cell.CellStyle.BackColor = backcolor;
            row.Cells.Add(cell);
            
            return row;
        }


        public static CyHidBaseRow CreatePropertyRow(string displayName, bool value, bool mandatory)
        {
            CyHidBaseRow row = new CyHidBaseRow();

            // first cell
            CyTableViewTextCell cell = new CyTableViewTextCell(false, displayName);
            cell.CellStyle = row.m_readonlyBackColorCellStyle;
            row.Cells.Add(cell);

            // second cell
            if (!mandatory)
            {
                CyTableViewCheckBoxCell chkCell = new CyTableViewCheckBoxCell(false, value);
                cell.CellStyle = row.m_readonlyBackColorCellStyle;
                chkCell.Readonly = false;
                row.Cells.Add(chkCell);
            }
            else
            {
                row.CreateTextCell(ResourceGen.CellTextMandatory, false);
                row.Cells[row.Cells.Count - 1].CellStyle = row.m_centeredStyle;
            }

            // third cell
            cell = new CyTableViewTextCell(false, "");
            cell.CellStyle = row.m_readonlyBackColorCellStyle;
            row.Cells.Add(cell);

            return row;
        }

        /// <summary>
        /// When editable is false, value must be a key of items, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public static CyHidBaseRow CreatePermissionRow<T>(string displayName, T value, Dictionary<T, string> items, bool editable)
        {
            CyHidBaseRow row = new CyHidBaseRow();

            // first cell
            CyTableViewTextCell cell = new CyTableViewTextCell(false, displayName);
            cell.CellStyle = row.m_readonlyBackColorCellStyle;
            row.Cells.Add(cell);

            // second cell
            if (editable)
            {
                // Builds the combo from items with value already selected.
                row.CreateComboCell(items, value);
            }
            else
            {
                row.CreateTextCell(items[value], false);
                row.Cells[row.Cells.Count - 1].CellStyle = row.m_readonlyBackColorCellStyle;
            }

            // third cell
            cell = new CyTableViewTextCell(false, "");
            cell.CellStyle = row.m_readonlyBackColorCellStyle;
            row.Cells.Add(cell);

            return row;
        }
        #endregion
    }
}
