/*
 * Holds the ordered widget list that is serialized under the name WidgetData, and answers
 * questions about the whole collection. These include whether any widget has a given feature,
 * electrode totals per sensing mode, and whether a new widget may be added. Name lookup and
 * validation ignore case, and renaming a widget also rewrites the ganged-pin references that begin
 * with its name. After deserialization, each widget gets its own post-deserialization step, in
 * list order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;
using CapSense.Controls;

namespace CapSense
{
    /// <summary>
    /// XmlType gives the serialized element the name WidgetData rather than the class name.
    /// </summary>
    [XmlType("WidgetData")]
	public class CyWidgetData : List<CyWidget>, ICyPostDeserialization
	{
        public bool HasCentroids
        {
            get { return Any(widget => widget.IsCentroid); }
        }

        public bool HasDualWidgets
        {
            get { return Any(widget => widget.IsDual); }
        }

        public bool HasTouchpads
        {
            get { return Any(widget => widget.IsTouchpad); }
        }

        public bool HasCsdTouchpads
        {
            get { return Any(widget => widget.IsCsdTouchpad); }
        }

        public bool HasCsxTouchpads
        {
            get { return Any(widget => widget.IsCsxTouchpad); }
        }

        private bool HasWidgetsOfMode(CyESensingMode mode)
        {
            return Any(widget => (widget.Mode == mode));
        }
        public bool HasCsdWidgets
        {
            get { return HasWidgetsOfMode(CyESensingMode.CSD); }
        }

        public bool HasCsxWidgets
        {
            get { return Any(widget => widget.IsCsx); }
        }

        public bool HasIsxWidgets
        {
            get { return Any(widget => widget.IsIsx); }
        }

        /// <summary>
        /// Uses the same test as HasIsxWidgets, so both return the same value.
        /// </summary>
        public bool HasModIsxClk
        {
            get { return Any(widget => widget.IsIsx); }
        }

        public bool HasRegularSensors
        {
            get { return HasSensorsByProxKind(CyESensorProxKind.Regular); }
        }

        public bool HasProxSensors
        {
            get { return HasSensorsByProxKind(CyESensorProxKind.Proximity); }
        }

        public bool HasDiplexedWidgets
        {
            get { return Any(widget => widget.IsDiplexed); }
        }

        public bool HasGangedSensors
        {
            get { return Any(widget => widget.HasGangedSensors); }
        }

        public bool HasMultiphaseCsxTxWidgets
        {
            get { return Any(widget => widget.IsMultiphaseCsxTx); }
        }

        public bool HasGestureWidgets
        {
            get
            {
                return Any(widget => widget.Gestures.Enabled);
            }
        }

        public bool HasAIIRFilterEnabledWidgets
        {
            get
            {
                return Any(w => w.Properties.HasAIIrFilter
                                && w.Properties.AIirFilter);
            }
        }

        public bool HasAdvancedCentroidWidgets
        {
            get
            {
                return Any(w => w.Properties.HasCentroidType
                        && w.Properties.CentroidType == CyECentroidType.Csd5x5);
            }
        }

        public bool HasNumberOfTargets
        {
            get { return Any(w => w.Properties.HasNumberOfTargets); }
        }

        /// <summary>
        /// Records which modes have been seen and returns true as soon as two differ. Example: CSD
        /// then CSX returns true on the second widget. Any mode other than CSD, CSX or ISX throws
        /// ArgumentException, and an empty list returns false.
        /// </summary>
        public bool HasMultipleSensingMethods()
        {
            bool ft = false;
            bool cs = false;
            bool sh = false;
            foreach (CyWidget widget in this)
            {
                switch (widget.Mode)
                {
                    case CyESensingMode.CSD:
                        ft = true;
                        break;
                    case CyESensingMode.CSX:
                        cs = true;
                        break;
                    case CyESensingMode.ISX:
                        sh = true;
                        break;
                    default:
                        throw new ArgumentException("HasMultipleSensingMethods mode");
                }

                int n = 0;
                if (ft) n++;
                if (cs) n++;
                if (sh) n++;

                if (n > 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps each widget type to a proximity kind through CyCsUtils and stops at the first
        /// match.
        /// </summary>
        private bool HasSensorsByProxKind(CyESensorProxKind type)
        {
            foreach (CyWidget widget in this)
            {
                CyESensorProxKind sensorType = CyCsUtils.GetFilterSensorType(widget.Type);
                if (sensorType == type)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sums ElectrodeCount over the widgets of the given mode; the result is 0 when there are
        /// none.
        /// </summary>
        private int GetElectrodeCount(CyESensingMode mode)
        {
            int result = 0;
            foreach (CyWidget widget in this)
            {
                if (widget.Mode == mode)
                {
                    result += widget.ElectrodeCount;
                }
            }
            return result;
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
        /// Tries suffixes 0, 1, 2 and so on. Example: with base name B, when B0 and B1 exist (in
        /// any letter case), it returns B2.
        /// </summary>
        public string GetDefaultWidgetName(CyEWidgetType type)
        {
            string baseName = CyTextConst.GetWidgetBaseName(type);
            string ret;
            int suffix = 0;
            while (true)
            {
                ret = string.Format("{0}{1}", baseName, suffix);
                if (FindWidgetByName(ret) == null)
                {
                    break;
                }
                suffix++;
            }
            return ret;
        }

        public CyWidget FindWidgetByName(string widgetName)
        {
            // Ordinal case-insensitive match; Find returns the first match, or null when there is
            // none.
            return Find(
                (widget) => string.Equals(
                    widget.Name, widgetName, StringComparison.OrdinalIgnoreCase));
        }

        public int FindWidgetIndexByName(string widgetName)
        {
			return FindIndex((widget) => string.Equals(
                    widget.Name, widgetName, StringComparison.OrdinalIgnoreCase));
        }

		public List<CyWidget> GetAllWidgets(Predicate<CyWidget> match)
		{
			return FindAll(match);
		}

		public CyCustErr ValidateWidgetName(CyWidget widget, string newName)
		{
			CyWidget tempWidget = FindWidgetByName(newName);

			// Another widget holding the name in any letter case is an error, while a widget may
			// keep its own name or change only its letter case.
			if (tempWidget != null && tempWidget != widget)
			{
				return new CyCustErr(Resources.WidgetNameExists);
			}

			return CyWidget.ValidateName(newName);
		}

		/// <summary>
		/// Ganged pin entries have the form widget_sensor and are split at the last underscore, so
		/// widget names that contain underscores still match. Example: "old_Sns0" with oldName
		/// "OLD" becomes newName + "_Sns0". Entries with no underscore, or nothing after it, stay
		/// unchanged.
		/// </summary>
		public void OnWidgetNameChanged(string oldName, string newName)
		{
			foreach (CyWidget widget in this)
			{
				foreach (CyElectrode electrode in widget.Electrodes)
				{
					for (int i = 0; i < electrode.Properties.GangedPins.Count; i++)
					{
						string pinName = electrode.Properties.GangedPins[i];
						int sep = pinName.LastIndexOf('_');
						if (sep >= 0)
						{
							string widgetName = pinName.Substring(0, sep);
							if (string.Equals(widgetName, oldName, StringComparison.OrdinalIgnoreCase))
							{
								int pos = sep + 1;
								if (pos < pinName.Length)
								{
									string sensorName = pinName.Substring(pos);
									electrode.Properties.GangedPins[i] = string.Format("{0}_{1}", newName, sensorName);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// indexNew applies after the removal. Example: moving index 0 to 2 in [A,B,C,D] gives
		/// [B,C,A,D].
		/// </summary>
		public void MoveWidget(int indexOld, int indexNew)
		{
			CyWidget widget = this[indexOld];
			RemoveAt(indexOld);
			Insert(indexNew, widget);
		}

		/// <summary>
		/// Returns 0 for an empty list.
		/// </summary>
		public int GetMaxWidgetNameLength()
		{
			int result = 0;
			foreach (CyWidget widget in this)
			{
				if (widget.Name.Length > result)
				{
					result = widget.Name.Length;
				}
			}
			return result;
		}

        public bool IsNewWidgetAllowed()
        {
            // New widgets are allowed only while fewer than 126 are present.
            return Count < 126;
        }

		#region ICyPostDeserialization Members

		public void ExecutePostDeserialization()
		{
			ForEach((widget) => widget.ExecutePostDeserialization());
		}

		#endregion
	}
}
