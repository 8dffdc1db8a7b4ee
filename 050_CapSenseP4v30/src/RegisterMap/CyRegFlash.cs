/*
 * Root register group for the flash-resident structure, marked read-only for host access. It
 * collects a widget list and, only when ganged sensors exist, an electrode list, then indexes the
 * widget entries by widget name. SetValues forwards to both lists only on recursive calls, and
 * GetValues does nothing.
 */
using System.Collections.Generic;

namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegFlash : CyRegGroup
    {
        public CyRegFlash(CyParameters parameters)
            : base(parameters)
        {
            BaseName = "FLASH_STRUCT";
            FieldName = string.Format("{0}_dsFlash", m_instanceName);
            ApiType = string.Format(
                "{0}_{1}", m_instanceName, "FLASH_STRUCT");
            HostAccess = CyEAccess.RO;

            this.Initialize();

            // Built after Initialize from WdgtArray, which Collect assigns; Dictionary.Add throws
            // if two widgets share a name.
            this.WidgetDict = new Dictionary<string, CyRegFlashWidget>(this.WdgtArray.Count);
            foreach (CyRegFlashWidget widget in this.WdgtArray)
            {
                this.WidgetDict.Add(widget.Widget.Name, widget);
            }
        }

        public Dictionary<string, CyRegFlashWidget> WidgetDict { get; private set; }

        public CyRegFlashWidgetList WdgtArray { get; private set; }

        public CyRegFlashElectrodeList EltdList { get; private set; }

        public bool HasEltdList { get { return m_widgets.HasGangedSensors; } }

        public override CyERegLocation Location { get { return CyERegLocation.Flash; } }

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
            if (recursive)
            {
                WdgtArray.SetValues();

                if (HasEltdList)
                    EltdList.SetValues();
            }
        }

        protected override void GetValues(bool recursive)
        {
        }
    }
}
