/*
 * Builds the CSX touch array for one widget, with one touch group per finger up to the
 * CsxMaxFingers setting. Each group gets its slot index.
 */
namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegCsxTouchList : CyRegGroupList<CyRegCsxTouch>
    {
        public CyRegCsxTouchList(CyParameters parameters, CyWidget widget)
            : base(parameters)
        {
            Widget = widget;
            BaseName = "TOUCH"; 
            FieldName = "touch";
            ApiType = string.Format("{0}_{1}", m_instanceName, "CSX_TOUCHPAD_TOUCH_STRUCT");
            HostAccess = CyEAccess.RO;

            Initialize();
        }

        public CyWidget Widget
        {
            get;
            private set;
        }

        public override string FullFieldName
        {
            get
            {
                // Declares the field with the max-fingers macro as its array size. For example,
                // "touch [CapSense_CSX_MAX_FINGERS]" when the instance is "CapSense".
                return string.Format("{0} [{1}_{2}]", FieldName, m_instanceName, "CSX_MAX_FINGERS");
            }
        }

        protected override void Collect()
        {
            // Index i becomes the slot's index, so slot 0 is addressed as element [0u]. A maximum
            // of zero gives an empty array.
            int maxFingers = m_settings.CsxMaxFingers;

            m_regGroups = new CyRegCsxTouch[maxFingers];
            for (int i = 0; i < maxFingers; i++)
            {
                m_regGroups[i] = new CyRegCsxTouch(m_parameters, Widget, i);
                Append(m_regGroups[i]);
            }

        }
    }
}
