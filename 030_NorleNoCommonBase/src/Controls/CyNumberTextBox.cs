// Written from its callers (part 022's crystal oscillator dialog): a text box that takes a number within a range.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>
    /// A text box whose text must be a number between MinValue and MaxValue (a whole number, decimal or "0x" hex,
    /// when RequireInteger is set); other text is refused when the box is left, before the owner's own checks run.
    /// </summary>
    public class CyNumberTextBox : TextBox
    {
        private readonly ErrorProvider m_errorProvider = new ErrorProvider();

        public CyNumberTextBox()
        {
            MinValue = double.MinValue;
            MaxValue = double.MaxValue;
        }

        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        public bool RequireInteger { get; set; }

        /// <summary>The number the text gives, if it is one the box takes.</summary>
        public bool TryGetValue(out double value)
        {
            string text = Text.Trim();
            value = 0;
            if (RequireInteger)
            {
                long number;
                bool ok = text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                    ? long.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out number)
                    : long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
                value = number;
                return ok && value >= MinValue && value <= MaxValue;
            }
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) &&
                value >= MinValue && value <= MaxValue;
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            double value;
            if (!TryGetValue(out value))
            {
                e.Cancel = true;
                m_errorProvider.SetError(this, string.Format(CultureInfo.InvariantCulture, "Enter {0} from {1} to {2}.",
                    RequireInteger ? "a whole number" : "a number", MinValue, MaxValue));
            }
            else
            {
                m_errorProvider.SetError(this, string.Empty);
            }
            base.OnValidating(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_errorProvider.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
