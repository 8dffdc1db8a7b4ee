/*
 * Builds the RAM sensor Cp section. It holds one 8-bit array per CSD widget, with one element
 * named after each of that widget's electrodes. Widgets come from the given RAM widget list in its
 * order, and non-CSD widgets get no array. Each array is sized in C by the widget's sensor-count
 * macro.
 */
using System;

namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegRamSnsCp : CyRegGroup
    {
        private CyRegRamWidgetList m_regWidgets;

        /// <summary>
        /// Constructs a new instance of <see cref="CyRegRamSnsCp"/>.
        /// </summary>
        public CyRegRamSnsCp(CyParameters parameters, CyRegRamWidgetList regWidgets)
            : base(parameters)
        {
            // Stored so that Collect, which runs during Initialize, can walk the RAM widgets.
            m_regWidgets = regWidgets;

            BaseName = "SNS_CP_STRUCT";
            FieldName = "snsCp";
            ApiType = string.Format("{0}_{1}", m_instanceName, "SNS_CP_STRUCT");
            SkipMacro = true;

            Initialize();
        }

        protected override void Collect()
        {
            // Only CSD widgets get a Cp array. CSX widgets are skipped, so a design with no CSD
            // widgets produces an empty group.
            foreach (CyRegRamWidget regWd in m_regWidgets)
            {
                CyWidget wd = regWd.Widget;
                if (!wd.IsCsd)
                {
                    continue;
                }

                // Widget "Btn0" gives the array name "BTN0_SNS_CP" and field "btn0". The declared
                // size is that widget's sensor-count macro, while the element count is its
                // electrode count.
                CyRegArray cpArr = new CyRegArray(
                    CyERegSize.UInt8, 
                    wd.ElectrodeCount, 
                    string.Format("{0}_SNS_CP", wd.Name.ToUpperInvariant()),
                    wd.Name.ToLowerInvariant(), 
                    regWd.GetNumSensorsMacro());

                for (int i = 0; i < wd.ElectrodeCount; i++)
                {
                    CyElectrode eltd = wd.Electrodes[i];
                    // Each element takes its electrode's name in upper case for the register and
                    // lower case for the field.
                    cpArr[i] = new CyRegister(
                        CyERegSize.UInt8, 
                        eltd.Name.ToUpperInvariant(), 
                        eltd.Name.ToLowerInvariant());
                }
                Append(cpArr);
            }
        }

        protected override void SetValues(bool recursive)
        {
            // no settings for arrays of snsCp
        }

        protected override void GetValues(bool recursive)
        {
        }
    }
}
