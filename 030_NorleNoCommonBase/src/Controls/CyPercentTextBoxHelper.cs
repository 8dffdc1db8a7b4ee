// Written from its callers (part 022's clock panels and dialogs): the text of a clock's accuracy range.
using System;
using System.Globalization;

namespace NorleNo.Common.Base.Controls
{
    public static class CyPercentTextBoxHelper
    {
        /// <summary>
        /// The accuracy range in the given number format: one figure when both bounds are the same (e.g. "0.25"),
        /// else "-minus/+plus" (e.g. "-50/+100"); the caller adds the unit.
        /// </summary>
        public static string GetPercentRangeDisplay(double minus, double plus, string format)
        {
            string minusText = Math.Abs(minus).ToString(format, CultureInfo.InvariantCulture);
            string plusText = Math.Abs(plus).ToString(format, CultureInfo.InvariantCulture);
            return minusText == plusText ? plusText : "-" + minusText + "/+" + plusText;
        }
    }
}
