/*
 * Holds a widget's centroid positions as a fixed list of two CyRegCentroidPos entries, indices 0
 * and 1, under the field name "pos". The full field name reports the array size through a C macro
 * name rather than a number.
 */
using System.Linq;

namespace CapSense.RegisterMap
{
    public class CyRegCentroidPosList : CyRegGroupList<CyRegCentroidPos>
    {
        #region Construction
        public CyRegCentroidPosList(CyParameters parameters, CyWidget widget)
            : base(parameters)
        {
            // Widget is assigned before Initialize and is handed to every position entry that
            // Collect creates.
            Widget = widget;

            BaseName = "POS";
            FieldName = "pos";
            ApiType = "ADVANCED_CENTROID_POSITION_STRUCT";
            HostAccess = CyEAccess.RO;

            Initialize();
        }
        #endregion

        #region Properties
        public CyWidget Widget { get; private set; }
        public override string FullFieldName
        {
            // The result is "pos [ADVANCED_CENTROID_MAX_TOUCHES]".
            get { return string.Format("{0} [{1}]", FieldName, "ADVANCED_CENTROID_MAX_TOUCHES"); }
        }
        #endregion

        #region Methods
        protected override void Collect()
        {
            // The length is fixed at two, and each loop index becomes the entry's array subscript
            // in its ApiAddress.
            m_regGroups = new CyRegCentroidPos[2];
            for (int i = 0; i < m_regGroups.Length; ++i)
            {
                m_regGroups[i] = new CyRegCentroidPos(m_parameters, Widget, i);
                this.Append(m_regGroups[i]);
            }
        }
        #endregion
    }
}
