/*
 * Holds the tunable settings of the one-finger scroll gesture: four graded levels of position
 * thresholds with their scroll steps, a debounce value, and an inertial group with a count level.
 * Each setting carries an XML element name, a display name, a default, a category and a property
 * id. The property grid reaches them through FilterProperties, which drops settings that don't fit
 * the widget kind, and GetPropertyRange, which gives the allowed range for each id. GetViews lists
 * the gesture views, adding up and down only on a touchpad. Widget, m_parameters, m_settings,
 * m_isTouchpad and m_isSlider are inherited and only read here.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CapSense
{
    /// <summary>
    /// Only the tuner values are written to XML; Enabled, Name and Id are marked XmlIgnore and kept
    /// out of the serialized form.
    /// </summary>
    [Serializable]
    public class CyOneFingerScrollProperties : CyGestureProperties
    {
		#region Tuner properties (specified by design)

		#region One-finger Scroll gesture
		/// <summary>
		/// Defaults to 3 with a range of 0 to 255. Whenever the group is visible it is shown on
		/// both touchpads and sliders.
		/// </summary>
		[XmlElement("Debounce")]
		[DisplayName("Debounce (One-finger Scroll)")]
		[CyDefaultValue(3)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_Debounce)]
		public int F1_Scroll_Debounce { get; set; }

		/// <summary>
		/// The X and Y thresholds of each level are shown only on a touchpad, and the single
		/// position threshold only on a slider. All of them range from 1 to 255, so zero is not
		/// allowed.
		/// </summary>
		[XmlElement("XPosThreshold1")]
		[DisplayName("X-axis position threshold 1")]
		[CyDefaultValue(20)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_XPosThreshold1)]
		public int F1_Scroll_XPosThreshold1 { get; set; }

		[XmlElement("YPosThreshold1")]
		[DisplayName("Y-axis position threshold 1")]
		[CyDefaultValue(20)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_YPosThreshold1)]
		public int F1_Scroll_YPosThreshold1 { get; set; }

		[XmlElement("PosThreshold1")]
		[DisplayName("Position threshold 1")]
		[CyDefaultValue(20)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_PosThreshold1)]
		public int F1_Scroll_PosThreshold1 { get; set; }

		/// <summary>
		/// Across levels 1 to 4 the step defaults rise 3, 5, 7, 9 while the axis thresholds rise
		/// 20, 24, 30, 40. Steps range from 0 to 255 and are never hidden by widget kind.
		/// </summary>
		[XmlElement("ScrollStep1")]
		[DisplayName("Scroll step 1")]
		[CyDefaultValue(3)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_ScrollStep1)]
		public int F1_Scroll_ScrollStep1 { get; set; }

		[XmlElement("XPosThreshold2")]
		[DisplayName("X-axis position threshold 2")]
		[CyDefaultValue(24)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_XPosThreshold2)]
		public int F1_Scroll_XPosThreshold2 { get; set; }

		[XmlElement("YPosThreshold2")]
		[DisplayName("Y-axis position threshold 2")]
		[CyDefaultValue(24)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_YPosThreshold2)]
		public int F1_Scroll_YPosThreshold2 { get; set; }

		/// <summary>
		/// This level's XML tag is "F1_Scroll_PosThreshold2", while levels 1, 3 and 4 use
		/// "PosThreshold1/3/4". Changing the tag changes which element is read from and written to
		/// saved XML.
		/// </summary>
		[XmlElement("F1_Scroll_PosThreshold2")]
		[DisplayName("Position threshold 2")]
		[CyDefaultValue(20)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_PosThreshold2)]
		public int F1_Scroll_PosThreshold2 { get; set; }

		[XmlElement("ScrollStep2")]
		[DisplayName("Scroll step 2")]
		[CyDefaultValue(5)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_ScrollStep2)]
		public int F1_Scroll_ScrollStep2 { get; set; }

		[XmlElement("XPosThreshold3")]
		[DisplayName("X-axis position threshold 3")]
		[CyDefaultValue(30)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_XPosThreshold3)]
		public int F1_Scroll_XPosThreshold3 { get; set; }

		[XmlElement("YPosThreshold3")]
		[DisplayName("Y-axis position threshold 3")]
		[CyDefaultValue(30)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_YPosThreshold3)]
		public int F1_Scroll_YPosThreshold3 { get; set; }

		[XmlElement("PosThreshold3")]
		[DisplayName("Position threshold 3")]
		[CyDefaultValue(20)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_PosThreshold3)]
		public int F1_Scroll_PosThreshold3 { get; set; }

		[XmlElement("ScrollStep3")]
		[DisplayName("Scroll step 3")]
		[CyDefaultValue(7)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_ScrollStep3)]
		public int F1_Scroll_ScrollStep3 { get; set; }

		[XmlElement("XPosThreshold4")]
		[DisplayName("X-axis position threshold 4")]
		[CyDefaultValue(40)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_XPosThreshold4)]
		public int F1_Scroll_XPosThreshold4 { get; set; }

		[XmlElement("YPosThreshold4")]
		[DisplayName("Y-axis position threshold 4")]
		[CyDefaultValue(40)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_YPosThreshold4)]
		public int F1_Scroll_YPosThreshold4 { get; set; }

		[XmlElement("PosThreshold4")]
		[DisplayName("Position threshold 4")]
		[CyDefaultValue(20)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_PosThreshold4)]
		public int F1_Scroll_PosThreshold4 { get; set; }

		[XmlElement("ScrollStep4")]
		[DisplayName("Scroll step 4")]
		[CyDefaultValue(9)]
		[CyCategory("One-finger Scroll", 6)]
		[CyPropertyId(CyEPropertyId.F1_Scroll_ScrollStep4)]
		public int F1_Scroll_ScrollStep4 { get; set; }
		#endregion

		#region One-finger Scroll Inertial (Touchpad only)
		/// <summary>
		/// The inertial thresholds use unnumbered tags (XPosThreshold, YPosThreshold,
		/// PosThreshold), so they don't collide with the numbered level tags.
		/// </summary>
		[XmlElement("XPosThreshold")]
		[DisplayName("X-axis position inertial threshold")]
        [CyDefaultValue(50)]
        [CyCategory("One-finger Scroll Inertial", 5)]
		[CyPropertyId(CyEPropertyId.F1_ScrollInt_XPosThreshold)]
		public int F1_ScrollInt_XPosThreshold { get; set; }

		[XmlElement("YPosThreshold")]
		[DisplayName("Y-axis position inertial threshold")]
        [CyDefaultValue(50)]
        [CyCategory("One-finger Scroll Inertial", 5)]
		[CyPropertyId(CyEPropertyId.F1_ScrollInt_YPosThreshold)]
		public int F1_ScrollInt_YPosThreshold { get; set; }

		[XmlElement("PosThreshold")]
		[DisplayName("Position inertial threshold")]
        [CyDefaultValue(50)]
        [CyCategory("One-finger Scroll Inertial", 5)]
		[CyPropertyId(CyEPropertyId.F1_ScrollInt_PosThreshold)]
		public int F1_ScrollInt_PosThreshold { get; set; }

		/// <summary>
		/// Uses an enum shown through CyEnumConverter. GetPropertyRange has no case for it and
		/// returns null, so no numeric range is applied.
		/// </summary>
		[XmlElement("CountLevel")]
		[DisplayName("Count level")]
        [CyDefaultValue(CyEInertialScrollCountLevelOptions.Inert_Low)]
        [CyCategory("One-finger Scroll Inertial", 5)]
		[TypeConverter(typeof(CyEnumConverter))]
		[CyPropertyId(CyEPropertyId.F1_ScrollInt_CountLevel)]
		public CyEInertialScrollCountLevelOptions F1_ScrollInt_CountLevel { get; set; }
		#endregion
		#endregion

        #region Project parameters properties (AKA "All known portions")
        /// <summary>
        /// Hidden from the grid and left out of XML.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override bool Enabled { get; set; }
        #endregion

        #region Service properties
        [XmlIgnore]
        [Browsable(false)]
        public override string Name { get { return GestureResources.OneFingerScroll; } }

        [XmlIgnore]
        [Browsable(false)]
        public override CyEGestureGroupId Id { get { return CyEGestureGroupId.OneFingerScroll; } }
        #endregion

        #region Overrides
		protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
		{
			// With no widget there is nothing to filter on, so the input collection is returned as
			// it is and ApplyAttributes is not run.
			if (Widget == null)
			{
				return input;
			}

            PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
			// In tuner mode with one-finger scroll switched off, the loop is skipped and an empty
			// collection is returned, which hides the whole group. Outside tuner mode the enable
			// setting is not checked.
			if (!m_parameters.IsTuner || m_settings.OneFingerScrollEnable)
			{
				foreach (PropertyDescriptor pd in input)
				{
					CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(pd);
					// A `continue` skips the property, and a `break` falls through to adding it.
					// On a slider that is not a touchpad, for example, XPosThreshold1 is skipped
					// and PosThreshold1 is kept. Ids not listed here, such as the scroll steps,
					// are always kept.
					switch (propId)
					{
						// Hide 'one-finger scroll' properties
						case CyEPropertyId.F1_Scroll_XPosThreshold1:
						case CyEPropertyId.F1_Scroll_YPosThreshold1:
						case CyEPropertyId.F1_Scroll_XPosThreshold2:
						case CyEPropertyId.F1_Scroll_YPosThreshold2:
						case CyEPropertyId.F1_Scroll_XPosThreshold3:
						case CyEPropertyId.F1_Scroll_YPosThreshold3:
						case CyEPropertyId.F1_Scroll_XPosThreshold4:
						case CyEPropertyId.F1_Scroll_YPosThreshold4:
						case CyEPropertyId.F1_ScrollInt_XPosThreshold:
						case CyEPropertyId.F1_ScrollInt_YPosThreshold:
							if (!m_isTouchpad) continue;
							break;

						case CyEPropertyId.F1_Scroll_PosThreshold1:
						case CyEPropertyId.F1_Scroll_PosThreshold2:
						case CyEPropertyId.F1_Scroll_PosThreshold3:
						case CyEPropertyId.F1_Scroll_PosThreshold4:
						case CyEPropertyId.F1_ScrollInt_PosThreshold:
							if (!m_isSlider) continue;
							break;

						case CyEPropertyId.F1_Scroll_Debounce:
						case CyEPropertyId.F1_ScrollInt_CountLevel:
							// this properties are always shown if F1_Scroll_Enable is true
							break;
					}

					// Each kept descriptor passes through ApplyAttributes, so the result holds the
					// returned descriptors rather than the originals.
					PropertyDescriptor newPd = ApplyAttributes(pd, false);
					properties.Add(newPd);
				}
			}
			return properties;
        }

		protected override CyRange GetPropertyRange(CyEPropertyId propId)
		{
			// The position thresholds map to the 1 to 255 constant. Debounce and the scroll steps
			// map to the 0 to 255 constant.
			switch (propId)
			{
				// 1...255
				case CyEPropertyId.F1_Scroll_XPosThreshold1:
				case CyEPropertyId.F1_Scroll_YPosThreshold1:
				case CyEPropertyId.F1_Scroll_PosThreshold1:
				case CyEPropertyId.F1_Scroll_XPosThreshold2:
				case CyEPropertyId.F1_Scroll_YPosThreshold2:
				case CyEPropertyId.F1_Scroll_PosThreshold2:
				case CyEPropertyId.F1_Scroll_XPosThreshold3:
				case CyEPropertyId.F1_Scroll_YPosThreshold3:
				case CyEPropertyId.F1_Scroll_PosThreshold3:
				case CyEPropertyId.F1_Scroll_XPosThreshold4:
				case CyEPropertyId.F1_Scroll_YPosThreshold4:
				case CyEPropertyId.F1_Scroll_PosThreshold4:
				case CyEPropertyId.F1_ScrollInt_XPosThreshold:
				case CyEPropertyId.F1_ScrollInt_YPosThreshold:
				case CyEPropertyId.F1_ScrollInt_PosThreshold:
					return CyConst.R_GES_1_255;

				// 0...255
				case CyEPropertyId.F1_Scroll_Debounce:
				case CyEPropertyId.F1_Scroll_ScrollStep1:
				case CyEPropertyId.F1_Scroll_ScrollStep2:
				case CyEPropertyId.F1_Scroll_ScrollStep3:
				case CyEPropertyId.F1_Scroll_ScrollStep4:
					return CyConst.R_GES_0_255;
			}

			// Any id not listed, such as the inertial count level, gets null.
			return null;
		}

		/// <summary>
		/// As an iterator, this reads m_isTouchpad only when it is enumerated. A touchpad yields
		/// eight views in this order: up, down, left, right, then inertial up, down, left, right.
		/// Any other widget yields only the four left and right views.
		/// </summary>
		public override IEnumerable<CyGestureView> GetViews()
        {
			if (m_isTouchpad)
			{
				yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_UP;
				yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_DOWN;
			}

			yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_LEFT;
			yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_RIGHT;

			if (m_isTouchpad)
			{
				yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_INT_UP;
				yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_INT_DOWN;
			}
			yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_INT_LEFT;
			yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_INT_RIGHT;
		}
        #endregion Overrides
    }
}
