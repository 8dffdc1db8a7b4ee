/*
 * Builds the rows of the four-column field table (name, type, length, value), where CyFieldView
 * defines the value column as index 3. Each static Create…Row method makes a new row that starts
 * read-only and expanded, then appends cells left to right through the instance helpers, so the
 * order of the calls fixes which column each cell lands in. Field and bit rows keep their source
 * object in Tag. Sub-rows pad their type and length columns with blank cells so that their
 * checkbox, combo or text ends up in the value column. DisableCell and EnableCell later switch a
 * cell's Readonly flag and its background.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Toolkit.TableView_v1;
using BLE_v3_64.Profiles;


namespace BLE_v3_64.Controls
{
    /// <summary>
    /// Every instance builds its own style objects, so restyling through one row does not reach
    /// other rows, but cells within one row can share a single style object.
    /// </summary>
    public class CyFieldBaseRow : CyTableViewRow
    {

        // colors

        public static readonly Color m_headerColor = Color.FromArgb(180, 180, 180);
        /// <summary>
        /// Shared lavender used by every read-only style and by DisableCell.
        /// </summary>
        public static readonly Color m_readonlyColor = Color.Lavender;
        /// <summary>
        /// Background that EnableCell restores.
        /// </summary>
        public static readonly Color m_defaultColor = Color.White;

        public CyTableViewStyle EmptyCellStyle{ get { return m_emptyCellStyle; } }
        public CyTableViewStyle ReadonlyBackColorCellStyle{ get { return m_readonlyBackColorCellStyle; } }
        public CyTableViewStyle BitfieldHeaderCellStyle{ get { return m_bitfieldHeaderCellStyle; } }
        public CyTableViewStyle ReadonlyForeColorCellStyle { get { return m_readonlyForeColorCellStyle; } }
        public CyTableViewStyle CenteredStyle { get { return m_centeredStyle; } }

        private readonly CyTableViewStyle m_emptyCellStyle = new CyTableViewStyle();
        private readonly CyTableViewStyle m_readonlyBackColorCellStyle = new CyTableViewStyle();
        private readonly CyTableViewStyle m_bitfieldHeaderCellStyle = new CyTableViewStyle();
        private readonly CyTableViewStyle m_readonlyForeColorCellStyle = new CyTableViewStyle();
        private readonly CyTableViewStyle m_centeredStyle = new CyTableViewStyle();
        private readonly CyTableViewStyle m_checkboxStyle = new CyTableViewStyle();

        public CyFieldBaseRow()
            : base()
        {
            m_readonlyBackColorCellStyle.BackColor = m_readonlyColor;
            m_bitfieldHeaderCellStyle.BackColor = m_readonlyColor;
            m_readonlyForeColorCellStyle.BackColor = m_readonlyColor;
            // Only the left border side is drawn for this style, which the sub-row factories use
            // for their name cell and blank type cell.
            m_emptyCellStyle.BorderSides = CyTableViewBorderSides.Left;
            m_emptyCellStyle.BackColor = m_readonlyColor;
            m_centeredStyle.BackColor = m_readonlyColor;
            m_checkboxStyle.Alignment = System.Drawing.StringAlignment.Near;
            // The row starts read-only; each editable cell below opts out by setting its own
            // Readonly to false.
            this.Readonly = true;
            this.Expanded = true;
        }

        /// <summary>
        /// Labels come from a dictionary built out of the EnumFormats resource; editable gives a
        /// combo, otherwise a read-only text cell.
        /// </summary>
        private void CreateTypeCell(CyFieldExt field, bool editable)
        {
            Dictionary<CyEFormats, string> dict = CyUtils.GetEnumDictionary<CyEFormats>(ResourceGen.EnumFormats);
            if (editable)
            {
                // No font is passed, so the drop-down keeps its default width; the value is
                // selected afterwards on the cell just appended.
                CreateComboCell<CyEFormats>(dict, null);
                CyUtils.SetCellValueEnum<CyEFormats>(this.Cells[this.Cells.Count - 1] as CyTableViewComboBoxCell, field.DataFormat);
            }
            else
            {
                // Looking up the label throws KeyNotFoundException if DataFormat has no entry in
                // the dictionary.
                CyTableViewTextCell cell = new CyTableViewTextCell(false, dict[field.DataFormat]);
                cell.CellStyle = ReadonlyForeColorCellStyle;
                this.Cells.Add(cell);
            }

        }

        /// <summary>
        /// The cell is editable only when the format has a variable length or the value is an
        /// array, and the requirement is not C1. For example, an ARRAY field with requirement C1
        /// gets read-only text. The cell is returned so callers can keep it.
        /// </summary>
        public CyTableViewCell CreateLengthCell(CyFieldExt field)
        {
            CyTableViewCell cell;
            bool isCellEditable = CyUtils.IsFormatDataLengthVariable(field.DataFormat) ||
                field.ValueType == CyEFieldValueType.ARRAY;
            isCellEditable = isCellEditable && field.FillRequirement != CyERequirement.C1;
            if (isCellEditable)
            {
                CyTableViewNumericUpDownCell upDown = new CyTableViewNumericUpDownCell(false, (decimal)field.ByteLength);
                upDown.MinValue = 0;
                // Editable lengths are limited to 0–512.
                upDown.MaxValue = 512;
                upDown.Readonly = false;
                this.Cells.Add(upDown);
                cell = upDown;
            }
            else
            {
                CyTableViewTextCell textCell = new CyTableViewTextCell(false, field.ByteLength.ToString());
                textCell.CellStyle = ReadonlyForeColorCellStyle;
                this.Cells.Add(textCell);
                cell = textCell;
            }
            return cell;
        }

        public void CreateNumericCell()
        {
            // A free numeric cell with the same 0–512 range as the length cell, starting at 0.
            CyTableViewNumericUpDownCell cell = new CyTableViewNumericUpDownCell(false, 0);
            this.Cells.Add(cell);
            cell.MinValue = 0;
            cell.MaxValue = 512;
            cell.Readonly = false;
        }

        /// <summary>
        /// A numeric cell for a 16-bit company identifier.
        /// </summary>
        public void CreateCompanyIdNumericCell()
        {
            CyTableViewNumericUpDownCell cell = new CyTableViewNumericUpDownCell(false, 0);
            this.Cells.Add(cell);
            cell.MinValue = 0;
            cell.MaxValue = ushort.MaxValue;
            cell.Readonly = false;
        }

        /// <summary>
        /// Read-only cells get the lavender style; editable cells get no style here.
        /// </summary>
        public void CreateTextCell(string value, bool isEditable)
        {
            CyTableViewTextCell cell = new CyTableViewTextCell(false, value);
            cell.Readonly = !isEditable;
            if (!isEditable)
            {
                cell.CellStyle = ReadonlyBackColorCellStyle;
            }
            this.Cells.Add(cell);
        }

        /// <summary>
        /// Unlike the generic overload, this overload always computes the drop-down width from fnt
        /// and selects value itself.
        /// </summary>
        private void CreateComboCell(
            Dictionary<int, string> items, 
            int value,
            Font fnt)
        {
            CyTableViewComboBoxCell cell = new CyTableViewComboBoxCell(false);
            foreach (KeyValuePair<int, string> kvp in items)
            {
                // Whole key/value pairs are stored, and DisplayMember "Value" shows the string
                // half.
                cell.Items.Add(kvp);
            }
            cell.DisplayMember = "Value";
            cell.Readonly = false;
            // update cell drop down width
            cell.DropDownWidth = Math.Max(CyUtils.CalculateDropDownWidth<int>(cell, fnt), cell.DropDownWidth);
            CyUtils.SetCellValueEnum<int>(cell, value);
            this.Cells.Add(cell);
        }

        /// <summary>
        /// Does not select a value; callers pick it afterwards on the last cell in Cells.
        /// </summary>
        public void CreateComboCell<T>(
            Dictionary<T, string> items,
            Font fnt)
        {
            CyTableViewComboBoxCell cell = new CyTableViewComboBoxCell(false);
            foreach (KeyValuePair<T, string> kvp in items)
            {
                cell.Items.Add(kvp);
            }
            cell.DisplayMember = "Value";
            cell.Readonly = false;
            // update cell drop down width
            if (fnt != null)
            {
                cell.DropDownWidth = Math.Max(CyUtils.CalculateDropDownWidth<T>(cell, fnt), cell.DropDownWidth);
            }
            this.Cells.Add(cell);
        }

        /// <summary>
        /// Creates the header row.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="backcolor">Backcolor.</param>
        /// <returns></returns>
        public static CyFieldBaseRow CreateHeaderRow(string displayName, Color backcolor)
        {
            // A single-cell row whose style object is created here, so its back color belongs to
            // that cell alone.
            CyFieldBaseRow row = new CyFieldBaseRow();
            CyTableViewTextCell textCell = new CyTableViewTextCell(true, displayName);
            textCell.CellStyle = new CyTableViewStyle();
            textCell.CellStyle.BackColor = backcolor;
            row.Cells.Add(textCell);
            return row;
        }

        /// <summary>
        /// Creates the field row.
        /// </summary>
        /// <param name="displayName">The display name.</param>
        /// <param name="field"></param>
        /// <param name="isCustom"> characteristic is custom</param>
        /// <returns></returns>
        public static CyFieldBaseRow CreateFieldRow(string displayName, CyFieldExt field, bool isCustom)
        {
            CyFieldBaseRow row = new CyFieldBaseRow();
            // Tag lets later code map the row back to its field.
            row.Tag = field;

            // The value is editable unless the requirement is C1, while the name and type are
            // editable only for a custom characteristic.
            bool isValueCellEditable = field.FillRequirement != CyERequirement.C1;
            row.CreateTextCell(displayName, isCustom);
            row.CreateTypeCell(field, isCustom);
            row.CreateLengthCell(field);
            row.CreateTextCell(field.GeneralValue, isValueCellEditable);
            return row;
        }

        public static CyFieldBaseRow CreateEnumRow(string displayName, Dictionary<int, string> items, Font fnt, 
            CyFieldExt field, bool isCustom)
        {
            CyFieldBaseRow row = new CyFieldBaseRow();
            row.Tag = field;

            bool isValueCellEditable = field.FillRequirement != CyERequirement.C1;

            row.CreateTextCell(displayName, isCustom);
            // The type is always read-only for enum rows, whatever isCustom is.
            row.CreateTypeCell(field, false);
            row.CreateLengthCell(field);
            if (isValueCellEditable)
            {
                row.CreateComboCell(items, field.EnumValue, fnt);
            }
            else
            {
                // A value with no matching item is shown as empty text instead of throwing.
                string value = items.ContainsKey(field.EnumValue) ? items[field.EnumValue] : string.Empty;
                row.CreateTextCell(value, false);
            }
            return row;
        }
 
        public static CyFieldBaseRow CreateBitfieldHeaderRow(string displayName, CyFieldExt field, bool isCustom)
        {
            CyFieldBaseRow row = new CyFieldBaseRow();
            row.Tag = field;

            // The whole row takes the lavender style, and its value cell is left blank.
            row.Style = row.BitfieldHeaderCellStyle;
            row.CreateTextCell(displayName, false);
            row.CreateTypeCell(field, false);
            row.CreateLengthCell(field);
            row.CreateTextCell("", false);
            return row;
        }

        /// <summary>
        /// The name cell is followed by blank type and length cells, so the bit's combo lands in
        /// the value column.
        /// </summary>
        public static CyFieldBaseRow CreateBitfieldRow(string displayName, Font fnt, CyBitExt bit, bool isCustom)
        {
            CyFieldBaseRow row = new CyFieldBaseRow();

            CyTableViewTextCell textCell = new CyTableViewTextCell(false, displayName);
            textCell.CellStyle = row.EmptyCellStyle;
            row.Cells.Add(textCell);

            for (int i = 0; i < 2; i++)
            {
                textCell = new CyTableViewTextCell(false, "");
                row.Cells.Add(textCell);
                if (i == 0)
                {
                    textCell.CellStyle = row.EmptyCellStyle;
                }
                else
                {
                    textCell.CellStyle = row.m_readonlyBackColorCellStyle;
                }
            }
            row.CreateComboCell(bit.EnumDictionary, bit.Value, fnt);

            // Tag holds the bit rather than a field, so code reading Tag must handle both types.
            row.Tag = bit;
            return row;
        }

        /// <summary>
        /// Uses the same layout as the bitfield row: an editable checkbox when not mandatory,
        /// otherwise fixed read-only "mandatory" text.
        /// </summary>
        public static CyFieldBaseRow CreatePropertyRow(string displayName, bool value, bool mandatory)
        {
            CyFieldBaseRow row = new CyFieldBaseRow();
            CyTableViewTextCell textCell = new CyTableViewTextCell(false, displayName);
            textCell.CellStyle = row.EmptyCellStyle;
            row.Cells.Add(textCell);
            for (int i = 0; i < 2; i++)
            {
                textCell = new CyTableViewTextCell(false, "");
                row.Cells.Add(textCell);
                textCell.CellStyle = (i == 0) ? row.EmptyCellStyle : row.ReadonlyBackColorCellStyle;
            }

            if (!mandatory)
            {
                CyTableViewCheckBoxCell cb = new CyTableViewCheckBoxCell(false, value);
                cb.Readonly = false;
                row.Cells.Add(cb);
            }
            else
            {
                row.CreateTextCell(ResourceGen.CellTextMandatory, false);
                // CenteredStyle sets only the lavender background in the constructor.
                row.Cells[row.Cells.Count - 1].CellStyle = row.CenteredStyle;
            }
            return row;
        }


        /// <summary>
        /// Editable rows get a combo with value selected; otherwise the item's text is shown
        /// read-only.
        /// </summary>
        public static CyFieldBaseRow CreatePermissionRow<T>(string displayName, T value, 
            Dictionary<T, string> items, bool editable)
        {
            CyFieldBaseRow row = new CyFieldBaseRow();

            CyTableViewTextCell textCell = new CyTableViewTextCell(false, displayName);
            textCell.CellStyle = row.EmptyCellStyle;
            row.Cells.Add(textCell);

            for (int i = 0; i < 2; i++)
            {
                textCell = new CyTableViewTextCell(false, "");
                row.Cells.Add(textCell);
                if (i == 0)
                {
                    textCell.CellStyle = row.EmptyCellStyle;
                }
                else
                {
                    textCell.CellStyle = row.ReadonlyBackColorCellStyle;
                }
            }

            if (editable)
            {
                row.CreateComboCell<T>(items, null);
                CyUtils.SetCellValueEnum(row.Cells[row.Cells.Count - 1] as CyTableViewComboBoxCell, value);
            }
            else
            {
                // Throws KeyNotFoundException if value is not a key of items, unlike
                // CreateEnumRow's empty-text fallback.
                row.CreateTextCell(items[value], false);
                row.Cells[row.Cells.Count - 1].CellStyle = row.ReadonlyBackColorCellStyle;
            }
            return row;
        }

        /// <summary>
        /// An existing style is changed in place, so every cell sharing that style object turns
        /// lavender too. A cell with no style gets a new one of its own.
        /// </summary>
        public static void DisableCell(CyTableViewCell cell)
        {
            cell.Readonly = true;
            if (cell.CellStyle != null)
            {
                cell.CellStyle.BackColor = m_readonlyColor;
            }
            else
            {
                cell.CellStyle = new CyTableViewStyle();
                cell.CellStyle.BackColor = m_readonlyColor;
            }
        }

         /// <summary>
         /// A cell without a style only becomes writable, and its look is left as it was. A shared
         /// style turns white for every cell that uses it.
         /// </summary>
         public static void EnableCell(CyTableViewCell cell)
        {
            cell.Readonly = false;
            if (cell.CellStyle != null)
            {
                cell.CellStyle.BackColor = m_defaultColor;
            }
        }
    }
}
