/*
 * Describes one threshold line entry for a checked combo box, whose Name is a short label built
 * from the widget name and line type. ToString returns Name, so that label is the item's text.
 */
using System;
using CapSense.Tuner.Controls.Charts;

namespace CapSense.Tuner.Utils.DataStructures
{
    public class CyCheckedComboBoxItem
    {
        public CyCheckedComboBoxItem()
        {
        }

        public CyCheckedComboBoxItem(string widgetName, CyEThresholdLineType itemType, bool isProx = false)
            : this()
        {
            ThresholdType = itemType;
            WidgetName = widgetName;

            // None matches no case, so Name stays null; the parameterless constructor leaves every
            // property unset.
            switch (ThresholdType)
            {
                case CyEThresholdLineType.FingerThreshold:
                    // With isProx a finger threshold for "Btn0" reads "Btn0 PT" instead of "Btn0
                    // FT"; both hysteresis kinds give "Btn0 H", so Plus and Minus items show the
                    // same text.
                    Name = isProx ? String.Format("{0} PT", widgetName) : String.Format("{0} FT", widgetName);
                    break;
                case CyEThresholdLineType.ProxTouchThreshold:
                    Name = String.Format("{0} TT", widgetName);
                    break;
                case CyEThresholdLineType.NoiseThreshold:
                    Name = String.Format("{0} NT", widgetName);
                    break;
                case CyEThresholdLineType.PlusHysteresis:
                case CyEThresholdLineType.MinusHysteresis:
                    Name = String.Format("{0} H", widgetName);
                    break;
            }
        }

        public string Name { get; set; }
        public CyEThresholdLineType ThresholdType { get; set; }
        public string WidgetName { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
