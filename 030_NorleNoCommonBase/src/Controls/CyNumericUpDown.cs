// Written from its callers (part 022's clock configure dialogs): the spin box those dialogs use for
// dividers and multipliers.
using System;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>
    /// A NumericUpDown whose up and down buttons stay within UserMinimum..UserMaximum; the owner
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

        /// <summary>The value rounded to the decimal places shown.</summary>
        public decimal GetRoundedValue()
        {
            return Math.Round(Value, DecimalPlaces);
        }

        /// <summary>Shows the value, clamped to the control's range.</summary>
        public void SetValue(decimal value)
        {
            Value = Math.Max(Minimum, Math.Min(Maximum, value));
        }

        public override void UpButton()
        {
            if (Value + Increment <= UserMaximum)
            {
                base.UpButton();
            }
        }

        public override void DownButton()
        {
            if (Value - Increment >= UserMinimum)
            {
                base.DownButton();
            }
        }
    }
}
