/*
 * Two read-only, expanded rows for the advertisement packet table: a header row that holds one
 * text cell painted with the given back color, and a data row that holds the display name followed
 * by one text cell for each value string.
 */
using NorleNo.Toolkit.TableView_v1;
using System.Drawing;

namespace BLE_PDL_v2_10.Controls
{
    public class BelmeRixAdvertisementPacketTypeRow : CyTableViewRow
    {
        public BelmeRixAdvertisementPacketTypeRow(string displayName, Color backcolor)
        {
            this.Readonly = true;
            this.Expanded = true;
            CyTableViewTextCell cell = new CyTableViewTextCell(true, displayName);
            cell.CellStyle = new CyTableViewStyle();
            cell.CellStyle.BackColor = backcolor;
            this.Cells.Add(cell);
        }
    }

    public class BelmeRixAdvertisementPacketRow : CyTableViewRow
    {
        public BelmeRixAdvertisementPacketRow(string displayName, params string[] value)
        {
            this.Readonly = true;
            this.Expanded = true;
            CyTableViewTextCell cell = new CyTableViewTextCell(false, displayName);
            this.Cells.Add(cell);

            // Values fill the cells after the name in argument order; with no values the row has
            // only the name cell.
            for (int v = 0; v < value.Length; v++)
            {
                cell = new CyTableViewTextCell(false, value[v]);
                this.Cells.Add(cell);
            }
        }
    }
}
