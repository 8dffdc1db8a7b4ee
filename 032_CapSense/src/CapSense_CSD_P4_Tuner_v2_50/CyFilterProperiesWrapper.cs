/*
 * Narrows the property grid for a selected CyTouchPad to its nine filter settings and reports
 * validation text for one column. FilterProperties keeps a descriptor only when its DisplayName
 * exactly matches one of the listed names, so a renamed display name silently drops that row. Any
 * other selection yields an empty collection. The indexer hands the checks to
 * GatherAdaptiveFilterPropertiesErrors, which can create the builder through the ref argument.
 */
using System.ComponentModel;
using System.Text;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    /// <summary>
    /// Wrapper over CyTouchPad filter properties to enable / disable properties and validate values.
    /// </summary>
    public class CyFilterProperiesWrapper : CyBaseFilterPropertiesWrapper
    {
        public CyFilterProperiesWrapper(CyCSParameters parameters)
            : base(parameters)
        {
        }

        public override string this[string columnName]
        {
            get
            {
                // Stays null unless the gather call creates it. Null here becomes a null result,
                // meaning no error for the column.
                StringBuilder error = null;
                GatherAdaptiveFilterPropertiesErrors(ref error, columnName);

                if (error != null)
                {
                    return error.ToString();
                }
                return null;
            }
        } /* this[string columnName] */

        public override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection pb)
        {
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);

            CyTouchPad trackpad = SelectedObject as CyTouchPad;

            // A missing or non-touchpad selection hides every property rather than showing the
            // grid unfiltered.
            if (trackpad == null)
            {
                return pdc;
            }

            for (int i = 0; i < pb.Count; i++)
            {
                if (pb[i].DisplayName == "XY jitter filter"
                    || pb[i].DisplayName == "First order IIR filter"
                    || pb[i].DisplayName == "Adaptive IIR filter"
                    || pb[i].DisplayName == "Max filter coefficient"
                    || pb[i].DisplayName == "Min filter coefficient"
                    || pb[i].DisplayName == "Large movement threshold"
                    || pb[i].DisplayName == "Little movement threshold"
                    || pb[i].DisplayName == "No movement threshold"
                    || pb[i].DisplayName == "Divisor")
                {
                    pdc.Add(pb[i]);
                }

            }

            return pdc;
        }
    } /* CyFilterProperiesWrapper */
} /* namespace CapSense_CSD_P4_Tuner_v2_50 */
