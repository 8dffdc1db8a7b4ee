using System;
using System.Windows.Forms;

namespace NorleNo.Toolkit.TableView_v1
{
    /// <summary>
    /// A NumericUpDown whose up/down buttons stay within UserMinimum..UserMaximum; the owner
    /// checks a typed number against that range itself.
    /// </summary>
    public class CyNumericUpDown : NumericUpDown
    {
        public CyNumericUpDown()
        {
            UserMinimum = decimal.MinValue;
            UserMaximum = decimal.MaxValue;
        }

        public decimal UserMinimum { get; set; }

        public decimal UserMaximum { get; set; }

        /// <summary>
        /// Shows the value, clamped to the control's range.
        /// </summary>
        public void SetValue(decimal value)
        {
            Value = Math.Max(Minimum, Math.Min(Maximum, value));
        }

        public override void UpButton()
        {
            if (Value + Increment <= UserMaximum) base.UpButton();
        }

        public override void DownButton()
        {
            if (Value - Increment >= UserMinimum) base.DownButton();
        }
    }
}
