namespace NorleNo.Toolkit.TableView_v1
{
    /// <summary>
    /// 030's spin box (buttons within UserMinimum..UserMaximum; the owner checks a typed number
    /// against that range itself), under the name the table view's users import.
    /// </summary>
    public class CyNumericUpDown : NorleNo.Common.Base.Controls.CyNumericUpDown
    {
    }
}
