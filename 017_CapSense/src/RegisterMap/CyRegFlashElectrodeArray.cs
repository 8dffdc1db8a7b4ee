using System.Collections.Generic;

namespace CapSense.RegisterMap
{
    /// <summary>
    /// FLASH registers describing an array of electrodes.
    /// </summary>
    public class CyRegFlashElectrodeArray : CyRegGroupList<CyRegFlashElectrode>
    {
        #region Fields
        /// <summary>
        /// The widget to which this array of electrode structures belongs
        /// </summary>
        private readonly CyWidget m_widget;
        #endregion

        #region Constructors
        public CyRegFlashElectrodeArray(CyParameters parameters, CyWidget widget) :
            base(parameters)
        {
            m_widget = widget;
            BaseName = "FLASH_SNS_STRUCT";
            ApiType = string.Format("{0}_{1}", m_instanceName, "FLASH_SNS_STRUCT");
            Description = string.Format("{0} FLASH electrodes array", widget.Name);
            Initialize();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The widget to which this array of electrode structures belongs
        /// </summary>
        public CyWidget Widget
        {
            get { return m_widget; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates one flash structure per electrode, in the widget's electrode order. That order
        /// must match the order used for the RAM capacitance arrays.
        /// </summary>
        protected override void Collect()
        {
            List<CyElectrode> eltds = m_widget.Electrodes;
            // The array is replaced on every Collect, so its length always matches the current
            // electrode count.
            m_regGroups = new CyRegFlashElectrode[eltds.Count];
            for (int i = 0; i < eltds.Count; ++i)
            {
                CyElectrode eltd = eltds[i];
                m_regGroups[i] = new CyRegFlashElectrode(m_parameters, eltd);
                Append(m_regGroups[i]);
            }
        }

        #endregion
    }
}
