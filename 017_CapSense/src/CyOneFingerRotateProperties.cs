/*
 * Settings for the one-finger rotate gesture: a debounce value and a position threshold, both
 * serialised to XML. Which of them the grid shows depends on the widget kind, after a tuner-mode
 * gate that matches the other gestures. Each property has its own range, and two views give the
 * rotation directions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Windows.Forms;
using PdfSharpCore.Pdf;
using NorleNo.Extensions.Gde;

namespace CapSense
{
    [Serializable]
    public class CyOneFingerRotateProperties : CyGestureProperties
    {
        #region Properties

        [XmlElement("RotateDebounce")]
        [DisplayName("Debounce (Rotate)")]
        [CyDefaultValue(0)]
        [CyCategory("Rotate", 1)]
        [CyPropertyId(CyEPropertyId.F1_Rotate_RotateDebounce)]
        public int F1_Rotate_RotateDebounce { get; set; }

        [XmlElement("PosThreshold")]
        [DisplayName("Position threshold (Rotate)")]
        [CyDefaultValue(8)]
        [CyCategory("Rotate", 1)]
        [CyPropertyId(CyEPropertyId.F1_Rotate_PosThreshold)]
        public int F1_Rotate_PosThreshold { get; set; }       

        #endregion

        #region Base class overrides

        /// <summary>
        /// Overridden so the enable flag is written as its own XML element and hidden from the
        /// grid.
        /// </summary>
        [XmlElement("Enabled")]
        [Browsable(false)]
        public override bool Enabled { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name { get { return GestureResources.OneFingerRotate; } }

        [XmlIgnore]
        [Browsable(false)]
        public override CyEGestureGroupId Id { get { return CyEGestureGroupId.OneFingerRotate; } }

        /// <summary>
        /// Outside the tuner, or inside it while rotate is enabled, descriptors are filtered by
        /// widget kind. Otherwise the collection is empty. With no widget, the input is returned
        /// unchanged.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            if (Widget == null) return input;
            PropertyDescriptorCollection coll = new PropertyDescriptorCollection(null);

            if (!m_parameters.IsTuner || m_settings.OneFingerRotateEnable)
            {
                foreach (PropertyDescriptor pd in input)
                {
                    var propId = CyPropertyIdAttribute.GetPropertyId(pd);
                    switch (propId)
                    {
                        case CyEPropertyId.F1_Rotate_RotateDebounce:
                            // Debounce appears only for touchpads and the position threshold only
                            // for radial sliders. For example, a radial slider that is not a
                            // touchpad shows just the threshold. Any other descriptor passes
                            // through.
                            if (!m_isTouchpad)
                            {
                                continue;
                            }
                            break;
                        case CyEPropertyId.F1_Rotate_PosThreshold:
                            if (!m_isRadialSlider)
                            {
                                continue;
                            }
                            break;
                    }

                    var newPd = ApplyAttributes(pd, false, null, null, null);
                    coll.Add(newPd);
                }  
            }

            return coll;
        }

        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            // Debounce and the position threshold use different range constants. Other ids get
            // null.
            switch (propId)
            {
                case CyEPropertyId.F1_Rotate_RotateDebounce:
                    return CyConst.R_GES_0_255;                
                case CyEPropertyId.F1_Rotate_PosThreshold:
                    return CyConst.R_GES_1_65535;
                default:
                    return null;
            }
        }

        public override IEnumerable<CyGestureView> GetViews()
        {
            // Yields clockwise first, then counter-clockwise.
            yield return CyTextConst.GESTURE_VIEW_F1_ROTATE_CW;
            yield return CyTextConst.GESTURE_VIEW_F1_ROTATE_CCW;
        }       

        #endregion       
    }
}
