/*
 * Groups a widget's advanced centroid output as a position list followed by a one-byte touch
 * count. SetValues and GetValues act only when recursive is true, and then only on the position
 * list. TouchNum is never written or read here.
 */
using System.Linq;
using NorleNo.Extensions.Gde;

namespace CapSense.RegisterMap
{
    public class CyRegCentroidTouch : CyRegWidgetBase
    {
        #region Construction
        public CyRegCentroidTouch(CyParameters parameters, CyWidget widget)
            : base(parameters, widget)
        {
            BaseName = "ADV_POSITION";
            FieldName = "position";
            ApiType = "ADVANCED_CENTROID_TOUCH_STRUCT";
            HostAccess = CyEAccess.RO;

            Initialize();
        }
        #endregion

        #region Properties
        /// <summary>
        /// These are public fields rather than properties, and Collect assigns them.
        /// </summary>
        public CyRegCentroidPosList Pos;
        public CyRegister TouchNum;
        #endregion

        #region Methods
        protected override void Collect()
        {
            Pos = new CyRegCentroidPosList(m_parameters, Widget);
            this.Append(Pos);

            TouchNum = new CyRegister(CyERegSize.UInt8, "TOUCH_NUM", "touchNum");
            this.Append(TouchNum);
        }
        protected override void GetValues(bool recursive)
        {
            // A non-recursive call does nothing at all.
            if (recursive)
            {
                this.Pos.GetValues();

                // nothing to get since this is readonly register with TOUCH_NUM set by firmware
            }
        }
        protected override void SetValues(bool recursive)
        {
            if (recursive)
            {
                // Only the position entries are filled, each with 0xFFFF. TouchNum is left as
                // Collect created it.
                this.Pos.SetValues();
            }
        }
        #endregion
    }
}
