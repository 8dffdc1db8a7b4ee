/*
 * Builds the RAM sensor CP group as one 32-bit register array per widget, in the order of the
 * widget register list. Each array holds one register per electrode, named after that electrode.
 * The array length uses the widget's electrode-count macro, and no values are set or read back.
 */
using System;

namespace CapSense.RegisterMap
{
    /// <summary>
    /// RAM register describing CP array.
    /// </summary>
    public class CyRegRamSnsCp : CyRegGroup
    {
        #region Types

        #endregion

        #region Fields

        private CyRegRamWidgetList m_regWidgets;

        #endregion

        #region Constructors
        public CyRegRamSnsCp(CyParameters parameters, CyRegRamWidgetList regWidgets)
            : base(parameters)
        {
            m_regWidgets = regWidgets;
            BaseName = "RAM_SNS_CP_STRUCT";
            FieldName = "snsCp";
            ApiType = string.Format("{0}_{1}", m_instanceName, "RAM_SNS_CP_STRUCT");
            SkipMacro = true;
            Initialize();
        }

        #endregion

        #region Methods
        protected override void Collect()
        {
            foreach (CyRegRamWidget regWidget in m_regWidgets)
            {
                CyWidget widget = regWidget.Widget;
                // Example: widget Button0 with two electrodes gives an array named BUTTON0_SNS_CP
                // with field button0. Its entries use each electrode's upper- and lower-case name.
                // The loop needs Electrodes to hold at least ElectrodeCount items.
                CyRegArray arr = new CyRegArray(CyERegSize.UInt32, widget.ElectrodeCount, string.Format("{0}_SNS_CP", widget.Name.ToUpperInvariant()), widget.Name.ToLowerInvariant(), regWidget.GetNumElectrodesMacro());
                for (int i = 0; i < widget.ElectrodeCount; ++i)
                {
                    CyElectrode eltd = widget.Electrodes[i];
                    arr[i] = new CyRegister(CyERegSize.UInt32, eltd.Name.ToUpperInvariant(), eltd.Name.ToLowerInvariant());
                }

                Append(arr);
            }
        }

        protected override void SetValues(bool recursive)
        {
        }

        protected override void GetValues(bool recursive)
        {
        }

        #endregion
    }
}
