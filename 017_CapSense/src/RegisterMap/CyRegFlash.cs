/*
 * Root group for flash-resident data, read-only to the host. Construction runs Initialize, whose
 * Collect builds the widget list and, only when some widget has ganged sensors, the electrode
 * list. The name-keyed widget lookup is then built from the finished list. Children report the
 * Flash location through CyRegGroup.Location.
 */
using System.Collections.Generic;

namespace CapSense.RegisterMap
{
    public class CyRegFlash : CyRegGroup
    {
        public CyRegFlash(CyParameters parameters) : base(parameters)
        {
            BaseName = "FLASH_STRUCT";
            FieldName = string.Format("{0}_dsFlash", m_instanceName);

            ApiType = string.Format("{0}_{1}", m_instanceName, "FLASH_STRUCT");

            HostAccess = CyEAccess.RO;

            Initialize();
            // Must follow Initialize, which creates WdgtArray. Dictionary.Add throws if two
            // widgets share a name.
            WidgetDict = new Dictionary<string, CyRegFlashWidget>(WdgtArray.Count);
            foreach (CyRegFlashWidget paramWidget in WdgtArray)
            {
                WidgetDict.Add(paramWidget.Widget.Name, paramWidget);
            }
        }

        public Dictionary<string, CyRegFlashWidget> WidgetDict { get; private set; }
        public CyRegFlashWidgetList WdgtArray { get; private set; }
        public CyRegFlashElectrodeList EltdList { get; private set; }
        public bool HasEltdList
        {
            get { return m_widgets.HasGangedSensors; }
        }

        public override CyERegLocation Location
        {
            get { return CyERegLocation.Flash; }
        }

        protected override void Collect()
        {
            WdgtArray = new CyRegFlashWidgetList(m_parameters);
            Append(WdgtArray);

            if (HasEltdList)
            {
                EltdList = new CyRegFlashElectrodeList(m_parameters);
                Append(EltdList);
            }
        }

        protected override void SetValues(bool recursive)
        {
            // Initialize calls this with false, so child values are filled only by an explicit
            // SetValues() call.
            if (recursive)
            {
                WdgtArray.SetValues();

                if (HasEltdList)
                {
                    EltdList.SetValues();
                }
            }
        }

        /// <summary>
        /// Nothing is read back into these registers.
        /// </summary>
        protected override void GetValues(bool recursive)
        {
        }
    }
}
