/*
 * Holds the ordered list of widgets, serialized as the XML type "WidgetData". It answers yes/no
 * questions about which kinds of widget and sensor exist and counts electrodes per sensing mode.
 * It also picks unused default names, validates renames, reorders widgets and caps how many can be
 * added. After deserialization it passes the post-deserialization call on to every widget in list
 * order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;

namespace CapSense_P4_v3_0
{
	[XmlType(TypeName = "WidgetData")]
	public class CyWidgetData : List<CyWidget>, ICyPostDeserialization
	{
		public bool HasCentroids
		{
			get { return this.Find(widget => widget.IsCentroid) != null; }
		}

		public bool HasDualWidgets
		{
			get { return this.Find(widget => widget.IsDual) != null; }
		}

		public bool HasTouchpads
		{
			get { return this.Find(widget => widget.IsTouchpad) != null; }
		}

		public bool HasCsdTouchpads
		{
			get { return this.Find(widget => widget.IsCsdTouchpad) != null; }
		}

		public bool HasCsxTouchpads
		{
			get { return this.Find(widget => widget.IsCsxTouchpad) != null; }
		}

		private bool HasWidgetsOfMode(CyESensingMode mode)
		{
			return this.Find(widget => widget.Mode == mode) != null;
		}

		public bool HasCsdWidgets
		{
			get { return HasWidgetsOfMode(CyESensingMode.CSD); }
		}

		public bool HasCsxWidgets
		{
			get { return this.Find(widget => widget.IsCsx) != null; }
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
			get { return this.Find(widget => widget.IsDiplexed) != null; }
		}

		public bool HasGangedSensors
		{
			get { return this.Find(widget => widget.HasGangedSensors) != null; }
		}

		public bool HasMultiphaseTxWidgets
		{
			get { return this.Find(widget => widget.IsMultiphaseTx) != null; }
		}

		/// <summary>
		/// Returns as soon as both modes have been seen; a mode other than CSD or CSX throws, even
		/// when both were already found earlier in the list.
		/// </summary>
		public bool HasMultipleSensingMethods()
		{
			bool hasCsd = false;
			bool hasCsx = false;
			foreach (CyWidget widget in this)
			{
				switch (widget.Mode)
				{
					case CyESensingMode.CSD:
						hasCsd = true;
						break;
					case CyESensingMode.CSX:
						hasCsx = true;
						break;
					default:
						throw new ArgumentException("mode");
				}
				if (hasCsd && hasCsx)
				{ return true; }
			}
			return false;
		}

		/// <summary>
		/// Decides by each widget's type through GetFilterSensorType, not by its individual
		/// sensors; an empty list gives false.
		/// </summary>
		private bool HasSensorsByProxKind(CyESensorProxKind type)
		{
			foreach (CyWidget widget in this)
			{
				if (widget.Type.GetFilterSensorType() == type)
				{ return true; }
			}
			return false;
		}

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

		/// <summary>
		/// Tries suffixes from 0 upward, matching names without regard to case; if the base name is
		/// "Button" and "Button0" and "button1" exist, the result is "Button2".
		/// </summary>
		public string GetDefaultWidgetName(CyEWidgetType type)
		{
			string baseName = type.GetWidgetBaseName();
			string widgetName;
			int suffix = 0;
			while (true)
			{
				widgetName = string.Format("{0}{1}", baseName, suffix);
				if (FindWidgetByName(widgetName) == null)
				{ break; }
				++suffix;
			}
			return widgetName;
		}

		public CyWidget FindWidgetByName(string widgetName)
		{
			// Case-insensitive, so "Button0" and "BUTTON0" are treated as the same name; returns
			// the first match or null.
			return Find(widget => string.Equals(widget.Name, widgetName, StringComparison.OrdinalIgnoreCase));
		}

		public int FindWidgetIndexByName(string widgetName)
		{
			return FindIndex(widget => string.Equals(widget.Name, widgetName, StringComparison.OrdinalIgnoreCase));
		}

		public CyCustErr ValidateWidgetName(CyWidget widget, string newName)
		{
			// Custom error if newName is same as another widget name
			CyWidget other = FindWidgetByName(newName);
			// A widget may keep its own name (case changes included); only a clash with a
			// different widget is reported, and the format check runs only when there is no clash.
			if (other != null && other != widget)
			{
				return new CyCustErr(ResourceGen.WidgetNameExists);
			}
			else
			{
				return CyWidget.ValidateName(newName);
			}
		}

		/// <summary>
		/// indexNew counts positions after the removal: for A,B,C, MoveWidget(0, 2) gives B,C,A.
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
			int maxLength = 0;
			foreach (CyWidget widget in this)
			{
				if (widget.Name.Length > maxLength)
				{ maxLength = widget.Name.Length; }
			}
			return maxLength;
		}

		/// <summary>
		/// Adding is allowed only while fewer than 126 widgets exist.
		/// </summary>
		public bool IsNewWidgetAllowed()
		{
			return (Count < 126);
		}

		#region ICyPostDeserialization Members

		public void ExecutePostDeserialization()
		{
			ForEach(delegate(CyWidget widget)
			{
				widget.ExecutePostDeserialization();
			});
		}
		#endregion
	}
}
