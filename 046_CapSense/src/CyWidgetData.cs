/*
 * Holds the ordered widget list and answers questions about it: whether any widget has a given
 * feature, mode or sensor kind, how many electrodes each sensing mode uses, and how widget names
 * are generated, validated and propagated. The list is XML-serialized under the type name
 * WidgetData, and ExecutePostDeserialization passes that call on to each widget. Widget names are
 * compared ignoring case throughout. List order matters both to MoveWidget and to the diff code,
 * which pairs widgets by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CapSense
{
    [System.Xml.Serialization.XmlType("WidgetData")]
    public class CyWidgetData : List<CyWidget>, ICyPostDeserialization
    {
        #region Easy access properties

        public bool HasCentroids
        {
            get
            {
                return this.Any(widget => widget.IsCentroid);
            }
        }

        public bool HasDualWidgets
        {
            get
            {
                return this.Any(widget => widget.IsDual);
            }
        }

        public bool HasTouchpads
        {
            get
            {
                return this.Any(widget => widget.IsTouchpad);
            }
        }

        public bool HasCsdTouchpads
        {
            get
            {
                return this.Any(widget => widget.IsCsdTouchpad);
            }
        }

        public bool HasCsxTouchpads
        {
            get
            {
                return this.Any(widget => widget.IsCsxTouchpad);
            }
        }

        private bool HasWidgetsOfMode(CyESensingMode mode)
        {
            return this.Any(widget => widget.Mode == mode);
        }


        /// <summary>
        /// CSD is tested by comparing the mode directly, while the CSX and ISX checks use widget
        /// flags.
        /// </summary>
        public bool HasCsdWidgets
        {
            get
            {
                return this.HasWidgetsOfMode(CyESensingMode.CSD);
            }
        }

        public bool HasCsxWidgets
        {
            get
            {
                return this.Any(widget => widget.IsCsx);
            }
        }

        public bool HasIsxWidgets
        {
            get
            {
                return this.Any(widget => widget.IsIsx);
            }
        }

        public bool HasRegularSensors
        {
            get
            {
                return HasSensorsByProxKind(CyESensorProxKind.Regular);
            }
        }

        public bool HasProxSensors
        {
            get
            {
                return HasSensorsByProxKind(CyESensorProxKind.Proximity);
            }
        }

        public bool HasDiplexedWidgets
        {
            get
            {
                return this.Any(widget => widget.IsDiplexed);
            }
        }

        public bool HasGangedSensors
        {
            get
            {
                return this.Any(widget => widget.HasGangedSensors);
            }
        }

        public bool HasMultiphaseCsxTxWidgets
        {
            get
            {
                return this.Any(widget => widget.IsMultiphaseCsxTx);
            }
        }

        public bool HasGestureWidgets
        {
            get
            {
                return this.Any(widget => widget.Gestures.Enabled);
            }
        }

        public bool HasAIIRFilterEnabledWidgets
        {
            get
            {
                return this.Any(w => 
                    w.Properties.HasAIIrFilter
                && w.Properties.AIirFilter);
            }
        }

        public bool HasAdvancedCentroidWidgets
        {
            get
            {
                // CentroidType is read only for widgets that expose one, as HasCentroidType is
                // checked first.
                return this.Any(w => 
                    w.Properties.HasCentroidType
                    &&w.Properties.CentroidType == CyECentroidType.Csd5x5);
            }
        }
        #endregion

        /// <summary>
        /// Returns as soon as two different modes have been seen. Example: for modes CSD, CSD, CSX
        /// the sum reaches 2 at the third widget and true is returned; an empty list or a single
        /// mode gives false. A widget with any other mode throws ArgumentException unless two modes
        /// were already found before it.
        /// </summary>
        public bool HasMultipleSensingMethods()
        {
            bool csdFound = false;
            bool csxFound = false;
            bool isxFound = false;
            foreach (CyWidget widget in this)
            {
                switch (widget.Mode)
                {
                    case CyESensingMode.CSD:
                        csdFound = true;
                        break;
                    case CyESensingMode.CSX:
                        csxFound = true;
                        break;
                    case CyESensingMode.ISX:
                        isxFound = true;
                        break;
                    default:
                        throw new ArgumentException("HasMultipleSensingMethods mode");
                }
                if (Convert.ToInt32(csdFound) + Convert.ToInt32(csxFound) + Convert.ToInt32(isxFound) > 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Classifies each widget by its type through CyCsUtils.GetFilterSensorType and stops at
        /// the first match.
        /// </summary>
        private bool HasSensorsByProxKind(CyESensorProxKind type)
        {
            foreach (CyWidget widget in this)
            {
                if (CyCsUtils.GetFilterSensorType(widget.Type) == type)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sums ElectrodeCount over the widgets of one mode; returns 0 when none match.
        /// </summary>
        private int GetElectrodeCount(CyESensingMode mode)
        {
            int count = 0;
            foreach (CyWidget widget in this)
            {
                if (widget.Mode == mode)
                {
                    count += widget.ElectrodeCount;
                }
            }
            return count;
        }

        public int GetCsdElectrodeCount()
        {
            return GetElectrodeCount(CyESensingMode.CSD);
        }

        public int GetCsxElectrodeCount()
        {
            return GetElectrodeCount(CyESensingMode.CSX);
        }

        public int GetIsxElectrodeCount()
        {
            return GetElectrodeCount(CyESensingMode.ISX);
        }

        /// <summary>
        /// Tries the base name followed by 0, 1, 2 and so on, and returns the first name not
        /// already in use, ignoring case. Example: if the base name is Button and widgets Button0
        /// and button1 exist, the result is Button2.
        /// </summary>
        public string GetDefaultWidgetName(CyEWidgetType type)
        {
            string baseName = CyTextConst.GetWidgetBaseName(type);
            string resName;
            int idx = 0;
            while (true)
            {
                resName = string.Format("{0}{1}", baseName, idx);
                if (FindWidgetByName(resName) == null)
                {
                    break;
                }
                ++idx;
            }
            return resName;
        }

        /// <summary>
        /// Returns the first match ignoring case, or null when there is none.
        /// </summary>
        public CyWidget FindWidgetByName(string widgetName)
        {
            return this.Find(
                widget => string.Equals(widget.Name, widgetName, StringComparison.OrdinalIgnoreCase));
        }

        public int FindWidgetIndexByName(string widgetName)
        {
            return this.FindIndex(
                widget => string.Equals(widget.Name, widgetName, StringComparison.OrdinalIgnoreCase));
        }

        public List<CyWidget> GetAllWidgets(Predicate<CyWidget> match)
        {
            return this.FindAll(match);
        }
        
        /// <summary>
        /// A widget may keep its own current name, even in different case. A clash with another
        /// widget returns WidgetNameExists before the name's own format is checked.
        /// </summary>
        public NorleNo.Extensions.Common.CyCustErr ValidateWidgetName(CyWidget widget, string newName)
        {
            var foundWidget = this.FindWidgetByName(newName);
            if ((foundWidget != null) && (foundWidget != widget))
            {
                return new NorleNo.Extensions.Common.CyCustErr(Resources.WidgetNameExists);
            }
            return CyWidget.ValidateName(newName);
        }

        /// <summary>
        /// Ganged pin IDs are read as "&lt;widget&gt;_&lt;ref&gt;" and split at the last
        /// underscore. Example: renaming Button0 to Key0 turns "Button0_Sns1" or "button0_Sns1"
        /// into "Key0_Sns1". IDs with no underscore, or ending in one, are left unchanged.
        /// </summary>
        public void OnWidgetNameChanged(string oldName, string newName)
        {
            foreach (CyWidget widget in this)
            {
                foreach (CyElectrode el in widget.Electrodes)
                {
                    for (int i = 0; i < el.Properties.GangedPins.Count; i++)
                    {
                        string pinId = el.Properties.GangedPins[i];
                        int underscoreIdx = pinId.LastIndexOf('_');
                        if (underscoreIdx >= 0 
                            && string.Equals(pinId.Substring(0, underscoreIdx), oldName, StringComparison.OrdinalIgnoreCase))
                        {
                            int newIdx = underscoreIdx + 1;
                            if (newIdx < pinId.Length)
                            {
                                string pinRef = pinId.Substring(newIdx);
                                el.Properties.GangedPins[i] = string.Format("{0}_{1}", newName, pinRef);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves a widget.
        /// </summary>
        public void MoveWidget(int indexOld, int indexNew)
        {
            // indexNew applies after the removal, so moving index 0 to 2 in [A, B, C] gives [B, C,
            // A].
            CyWidget widgetToMove = this[indexOld];
            this.RemoveAt(indexOld);
            this.Insert(indexNew, widgetToMove);
        }

        public Int32 GetMaxWidgetNameLength()
        {
            // Returns 0 for an empty list.
            int maxLen = 0;
            foreach (CyWidget widget in this)
            {
                if (widget.Name.Length > maxLen)
                {
                    maxLen = widget.Name.Length;
                }
            }
            return maxLen;
        }

        public bool IsNewWidgetAllowed()
        {
            // New widgets are allowed while the list holds fewer than 126.
            return (Count < 126);
        }

        public void ExecutePostDeserialization()
        {
            ForEach(widget =>
            {
                widget.ExecutePostDeserialization();
            });
        }
    }
}
