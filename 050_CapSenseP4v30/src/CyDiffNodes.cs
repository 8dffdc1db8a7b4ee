/*
 * Builds a tree that compares two sets of widget data, property by property, and copies the chosen
 * differences from source to destination. A CyDiffRootNode pairs widgets by index into
 * CyDiffWidgetNode children. Each widget node pairs its sensors into CyDiffSensorNode children,
 * and every node holds one CyDiffItem per merge-candidate property. Each item decides once, at
 * construction, whether its two values differ. A node counts as active when any child is, and
 * Merge walks the tree writing source values into the destination objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CapSense_P4_v3_0
{
	public abstract class CyDiffItemBase
	{
		/// <summary>
		/// Initial check state of every item; IsChecked still reports false while the item is
		/// inactive.
		/// </summary>
		public const bool CHECKED_DEF = true;

		private bool m_isChecked = true;
		protected readonly object m_srcObj;
		protected readonly object m_destObj;

		protected CyDiffItemBase(object srcObj, object destObj)
		{
			m_srcObj = srcObj;
			m_destObj = destObj;
			m_isChecked = CHECKED_DEF;
		}

		public bool IsChecked
		{
			// An unchanged item never counts as checked, so Merge and the text listing skip it
			// whatever the user ticked.
			get { return m_isChecked && IsActive; }
			set { m_isChecked = value; }
		}

		public abstract string DisplayName
		{
			get;
		}

		public abstract bool IsActive
		{
			get;
		}
	}

	public class CyDiffItem : CyDiffItemBase
	{
		private readonly PropertyDescriptor m_pd;
		private bool m_isActive;
		
		/// <summary>
		/// Evaluate runs here, so IsActive reflects the values at construction and stays stale
		/// after a Merge until Evaluate is called again.
		/// </summary>
		public CyDiffItem(object srcObj, object destObj, PropertyDescriptor pd)
			: base(srcObj, destObj)
		{
			m_pd = pd;
			Evaluate();
		}

		public override string DisplayName
		{
			get { return m_pd.DisplayName; }
		}

		public override bool IsActive
		{
			get { return m_isActive; }
		}

		public string SrcValue
		{
			get { return CyPropertyUtils.GetDisplayValue(m_pd, m_srcObj); }
		}

		public string DestValue
		{
			get { return CyPropertyUtils.GetDisplayValue(m_pd, m_destObj); }
		}

		public void Evaluate()
		{
			object srcValue = m_pd.GetRealValue(m_srcObj);
			object destValue = m_pd.GetRealValue(m_destObj);
			// object.Equals treats two nulls as equal and tolerates a null on one side, so a null
			// versus a value counts as a difference.
			m_isActive = !object.Equals(srcValue, destValue);
		}

		/// <summary>
		/// Writes in one direction only, from source to destination; it does not check IsChecked
		/// itself, since the owning node filters on it.
		/// </summary>
		public void Merge()
		{
			object srcValue = m_pd.GetRealValue(m_srcObj);
			m_pd.SetValue(m_destObj, srcValue);
		}
	}

	public abstract class CyDiffNodeBase : CyDiffItemBase
	{
		protected readonly List<CyDiffItem> m_subItems;
		protected List<CyDiffNodeBase> m_subNodes;
		
		protected CyDiffNodeBase(object srcObj, object destObj)
			: base(srcObj, destObj)
		{
			m_subItems = new List<CyDiffItem>();
			m_subNodes = new List<CyDiffNodeBase>();
		}

		public override bool IsActive
		{
			get
			{
				// Recomputed on every call from the children's cached flags, so a node with no
				// children is inactive.
				return m_subItems.Exists(item => item.IsActive)
					|| m_subNodes.Exists(node => node.IsActive);
			}
		}

		public IEnumerable<CyDiffItem> SubItems
		{
			get { return m_subItems; }
		}

		public IEnumerable<CyDiffItem> ActiveSubItems
		{
			get { return m_subItems.FindAll(item => item.IsActive); }
		}
		
		public IEnumerable<CyDiffNodeBase> SubNodes
		{
			get { return m_subNodes; }
		}

		public IEnumerable<CyDiffNodeBase> ActiveSubNodes
		{
			get { return m_subNodes.FindAll(node => node.IsActive); }
		}

		public bool HasSubElements
		{
			get { return m_subItems.Count > 0 || m_subNodes.Count > 0; }
		}

		public bool HasCheckedItems
		{
			get
			{
				// Goes through IsChecked and the recursion, so it is true only if some changed
				// item somewhere below is still ticked.
				return m_subItems.Find(item => item.IsChecked) != null
					|| m_subNodes.Find(node => node.HasCheckedItems) != null;
			}
		}

		/// <summary>
		/// Only this node's own items are filtered by IsChecked; sub-nodes are always visited and
		/// apply their own filter, so a node's check box has no effect here.
		/// </summary>
		public void Merge()
		{
			foreach (CyDiffItem item in m_subItems)
			{
				if (item.IsChecked)
				{
					item.Merge();
				}
			}
			foreach (CyDiffNodeBase node in m_subNodes)
			{
				node.Merge();
			}
		}
	}

	public class CyDiffSensorNode : CyDiffNodeBase
	{
		private readonly string m_sensorName;

		public CyDiffSensorNode(CySensor srcSensor, CySensor destSensor, CyEMergeStrategy strategy)
			: base(srcSensor.Properties, destSensor.Properties)
		{
			// Sensors are paired by position, so a name mismatch means the lists are out of step
			// and the pair cannot be diffed.
			if (srcSensor.Name != destSensor.Name)
			{
				throw new ArgumentException("Sensors don't match");
			}
			m_sensorName = destSensor.Name;
			CyDiffItem item;
			// Candidates come from the destination's property set, filtered by the merge strategy;
			// both objects are then read through the same descriptor.
			foreach (PropertyDescriptor pd in destSensor.Properties.GetMergeCandidates(strategy))
			{
				item = new CyDiffItem(m_srcObj, m_destObj, pd);
				m_subItems.Add(item);
			}
		}

		public override string DisplayName
		{
			get { return m_sensorName; }
		}
	}

	public class CyDiffWidgetNode : CyDiffNodeBase
	{
		private readonly string m_widgetName;

		public CyDiffWidgetNode(CyWidget srcWidget, CyWidget destWidget, CyEMergeStrategy strategy)
			: base(srcWidget.Properties, destWidget.Properties)
		{
			// Name, type and sensing mode must all agree, or the property sets are not comparable.
			if (srcWidget.Name != destWidget.Name
				|| srcWidget.Type != destWidget.Type
				|| srcWidget.Mode != destWidget.Mode)
			{
				throw new ArgumentException("Widgets don't match");
			}
			m_widgetName = destWidget.Name;

			CyDiffItem item;
			foreach (PropertyDescriptor pd in destWidget.Properties.GetMergeCandidates(strategy))
			{
				item = new CyDiffItem(m_srcObj, m_destObj, pd);
				m_subItems.Add(item);
			}

			// With unequal sensor counts no sensor nodes are built, so only widget-level
			// properties take part in the diff.
			if (srcWidget.Sensors.Count == destWidget.Sensors.Count)
			{
				CyDiffSensorNode node;
				for (int i = 0; i < srcWidget.Sensors.Count; ++i)
				{
					node = new CyDiffSensorNode(srcWidget.Sensors[i], destWidget.Sensors[i], strategy);
					m_subNodes.Add(node);
				}
			}
		}

		public override string DisplayName
		{
			get { return m_widgetName; }
		}
	}

	public class CyDiffRootNode : CyDiffNodeBase
	{
		public CyDiffRootNode(CyWidgetData srcWidgets, CyWidgetData destWidgets, CyEMergeStrategy strategy)
			: base(srcWidgets, destWidgets)
		{
			// Widgets are paired by index, and any mismatch in a pair makes the CyDiffWidgetNode
			// constructor throw.
			if (srcWidgets.Count != destWidgets.Count)
			{
				throw new ArgumentException("Widget count differs in source and destination");
			}
			m_subNodes = new List<CyDiffNodeBase>();
			for (int i = 0; i < destWidgets.Count; ++i)
			{
				CyWidget srcWidget = srcWidgets[i];
				CyWidget destWidget = destWidgets[i];
				CyDiffWidgetNode node = new CyDiffWidgetNode(srcWidget, destWidget, strategy);
				m_subNodes.Add(node);
			}
		}

		public override string DisplayName
		{
			get { return "Widgets"; }
		}
	}
}
