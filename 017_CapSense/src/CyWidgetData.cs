/*
 * Holds the design's widget list, serialized as WidgetData, and answers questions about it. These
 * include whether any widget has a given mode, kind or property, electrode totals per sensing
 * mode, name lookup and validation, and default names. Name lookups ignore case. Renaming a widget
 * rewrites the ganged-pin references in all electrodes, and after deserialization each widget runs
 * its own post-deserialization step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using CapSense.Controls;
using NorleNo.Extensions.Common;

namespace CapSense
{
    [XmlType("WidgetData")]
    public class CyWidgetData : List<CyWidget>, ICyPostDeserialization
    {
        #region General

        public Boolean HasCentroids { get { return this.Any(widget => widget.IsCentroid); } }

        public Boolean HasDualWidgets { get { return this.Any(widget => widget.IsDual); } }

        public Boolean HasTouchpads { get { return this.Any(widget => widget.IsTouchpad); } }

        public Boolean HasCsdTouchpads { get { return this.Any(widget => widget.IsCsdTouchpad); } }

        public Boolean HasCsxTouchpads { get { return this.Any(widget => widget.IsCsxTouchpad); } }

        private Boolean HasWidgetsOfMode(CyESensingMode mode)
        {
            return this.Any(widget => widget.Mode == mode);
        }

        /// <summary>
        /// HasCsdWidgets compares Mode directly, whereas the CSX and ISX checks use the widget's
        /// own flags.
        /// </summary>
        public Boolean HasCsdWidgets { get { return this.HasWidgetsOfMode(CyESensingMode.CSD); } }

        public Boolean HasCsxWidgets { get { return this.Any(widget => widget.IsCsx); } }

        public Boolean HasIsxWidgets { get { return this.Any(widget => widget.IsIsx); } }

        /// <summary>
        /// Uses the same test as HasIsxWidgets.
        /// </summary>
        public Boolean HasModIsxClk { get { return this.Any(widget => widget.IsIsx); } }

        public Boolean HasRegularSensors { get { return HasSensorsByProxKind(CyESensorProxKind.Regular); } }

        public bool HasProxSensors { get { return HasSensorsByProxKind(CyESensorProxKind.Proximity); } }

        public Boolean HasDiplexedWidgets { get { return this.Any(widget => widget.IsDiplexed); } }

        public bool HasGangedSensors { get { return this.Any(widget => widget.HasGangedSensors); } }

        public bool HasMultiphaseCsxTxWidgets { get { return this.Any(widget => widget.IsMultiphaseCsxTx); } }

        public bool HasGestureWidgets { get { return this.Any(widget => widget.Gestures.Enabled); } }

        public bool HasAIIRFilterEnabledWidgets
        {
            get
            {
                // A widget counts only when it has the AIIR filter property and that filter is
                // switched on. Likewise, below, the centroid type is read only where the widget
                // has one.
                return this.Any(w => w.Properties.HasAIIrFilter && w.Properties.AIirFilter);
            }
        }

        public bool HasAdvancedCentroidWidgets
        {
            get
            {
                return this.Any(w => w.Properties.HasCentroidType && (w.Properties.CentroidType == CyECentroidType.Csd5x5));
            }
        }

        public bool HasNumberOfTargets
        {
            get
            {
                return this.Any(w => w.Properties.HasNumberOfTargets); 
            }
        }

        /// <summary>
        /// Stops at the first widget that brings the number of distinct modes above one. For CSD,
        /// CSD, CSX it returns true at the third widget. An empty list gives false, and a mode
        /// outside the three throws.
        /// </summary>
        public Boolean HasMultipleSensingMethods()
        {
            Boolean hasCsd = false;
            Boolean hasCsx = false;
            Boolean hasIsx = false;

            foreach (var widget in this)
            {
                switch (widget.Mode)
                {
                    case CyESensingMode.CSD:
                        hasCsd = true;
                        break;

                    case CyESensingMode.CSX:
                        hasCsx = true;
                        break;

                    case CyESensingMode.ISX:
                        hasIsx = true;
                        break;

                    default:
                        throw new ArgumentException("HasMultipleSensingMethods mode");
                }

                if ((hasCsd ? 1 : 0) + (hasCsx ? 1 : 0) + (hasIsx ? 1 : 0) > 1)
                    return true;
            }

            return false;
        }

        Boolean HasSensorsByProxKind(CyESensorProxKind type)
        {
            foreach (var widget in this)
            {
                // Classification goes by widget type through CyCsUtils, not by individual sensor.
                if (CyCsUtils.GetFilterSensorType(widget.Type) == type)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Adds up ElectrodeCount over the widgets in the given mode, giving 0 when none match.
        /// </summary>
        Int32 GetElectrodeCount(CyESensingMode mode)
        {
            Int32 total = 0;

            foreach (var widget in this)
            {
                if (widget.Mode == mode)
                    total += widget.ElectrodeCount;
            }

            return total;
        }

        public Int32 GetCsdElectrodeCount()
        {
            return GetElectrodeCount(CyESensingMode.CSD);
        }

        public Int32 GetCsxElectrodeCount()
        {
            return GetElectrodeCount(CyESensingMode.CSX);
        }

        public Int32 GetIsxElectrodeCount()
        {
            return GetElectrodeCount(CyESensingMode.ISX);
        }

        /// <summary>
        /// Tries the type's base name with the suffixes 0, 1, 2 and so on, and returns the first
        /// free one. If base0 and base1 are taken, base2 is returned. Because lookup ignores case,
        /// a widget whose name differs only in case also occupies the name.
        /// </summary>
        public String GetDefaultWidgetName(CyEWidgetType type)
        {
            var baseName = CyTextConst.GetWidgetBaseName(type);
            int index = 0;

            while (true)
            {
                var name = String.Format("{0}{1}", baseName, index);

                if (this.FindWidgetByName(name) == null)
                    return name;

                ++index;
            }
        }

        public CyWidget FindWidgetByName(String widgetName)
        {
            return this.Find(widget => String.Equals(widget.Name, widgetName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Finds the widget index by widget name.
        /// </summary>
        /// <param name="widgetName">Name of the widget.</param>
        public int FindWidgetIndexByName(String widgetName)
        {
            return this.FindIndex(widget => String.Equals(widget.Name, widgetName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Finds all widgets that match the predicate.
        /// </summary>
        /// <param name="match">Condition the widgets must meet.</param>
        public List<CyWidget> GetAllWidgets(Predicate<CyWidget> match)
        {
            return this.FindAll(match);
        }

        /// <summary>
        /// A name already used by another widget fails, compared without case. The widget itself
        /// may keep its name or change its case. The general name rules in CyWidget.ValidateName
        /// then apply.
        /// </summary>
        public CyCustErr ValidateWidgetName(CyWidget widget, String newName)
        {
            var w = this.FindWidgetByName(newName);

            if (w != null && !ReferenceEquals(w, widget))
                return new CyCustErr(Resources.WidgetNameExists);

            return CyWidget.ValidateName(newName);
        }

        public void OnWidgetNameChanged(String oldName, String newName)
        {
            foreach (var widget in this)
            {
                foreach (var elect in widget.Electrodes)
                {
                    for (var index = 0; index < elect.Properties.GangedPins.Count; index++)
                    {
                        var gang = elect.Properties.GangedPins[index];
                        // Ganged pin entries are read as widget name, underscore, sensor name.
                        // They are split at the last underscore, so widget names may contain
                        // underscores.
                        var name = gang.LastIndexOf('_');

                        // With oldName "Old", the entry "Old_S0" becomes newName followed by
                        // "_S0". An entry that ends in an underscore or has none is left as it is.
                        if (name >= 0 && (String.Equals(gang.Substring(0, name), oldName, StringComparison.OrdinalIgnoreCase)))
                        {
                            var pos = name + 1;

                            if (pos < gang.Length)
                            {
                                var sensorName = gang.Substring(pos);

                                elect.Properties.GangedPins[index] = String.Format("{0}_{1}", newName, sensorName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// indexNew refers to the list after removal, so moving index 0 to index 2 in A, B, C gives
        /// B, C, A.
        /// </summary>
        public void MoveWidget(int indexOld, int indexNew)
        {
            var tmp = this[indexOld];
            RemoveAt(indexOld);
            Insert(indexNew, tmp);
        }

        public Int32 GetMaxWidgetNameLength()
        {
            // Returns 0 for an empty list.
            int namesMaxLen = 0;

            foreach (CyWidget widget in this)
            {
                if (widget.Name.Length > namesMaxLen)
                    namesMaxLen = widget.Name.Length;
            }

            return namesMaxLen;
        }

        public Boolean IsNewWidgetAllowed()
        {
            // Adding a widget is allowed while fewer than 126 widgets exist.
            return (Count < 126);
        }
        #endregion

        #region ICyPostDeserialization members

        public void ExecutePostDeserialization()
        {
            // Forwards to every widget so each one finishes its own setup after XML loading.
            this.ForEach(widget => widget.ExecutePostDeserialization());
        }
        #endregion
    }
}
