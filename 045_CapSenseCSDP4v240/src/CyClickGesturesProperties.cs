/*
 * Holds the click-gesture tuning values as typed properties grouped under one property-grid
 * category: the single, double and two-finger click timeouts, the double-click radius, and the X
 * and Y click radii. No value is kept in a field of this class. Each getter reads a named entry
 * through the inherited GetValue. Each setter runs the value through the CheckRange method of a
 * matching CyCsConst entry and calls SetValue only when that check returns true. The entries live
 * in the parameter set held by the base class, which comes from the CyCSParameters constructor or,
 * for instances built without one, is assigned later by CyGestures.
 */
namespace CapSense_CSD_P4_v2_40
{
    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Marked Serializable so instances can go through binary serialization; the class declares no
    /// fields of its own, so what it carries is whatever the base class holds.
    /// </summary>
    [Serializable]
    public class CyClickGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {
        #region Properties

        /// <summary> Single click minimum timeout. </summary>
        [DisplayName("Single click min timeout")]
        [Description("This parameter sets the maximum duration that a finger can be on the trackpad for a single click event is considered to be valid.")]
        [Category("\t\t\t\t\t\tClick Parameters")]
        public ushort SingleClickMinTimeout
        {
            get
            {
                // The ushort type limits the value to 0 through 65535 on its own; the narrower
                // bounds come from the CyCsConst entry checked in the setter.
                return this.GetValue<ushort>("Gestures_SingleClickMinTimeout");
            }
            set
            {
                // A value that fails CheckRange is dropped without an exception, so after a
                // rejected assignment the getter keeps returning the earlier value; every setter
                // in this class follows this pattern.
                if (CyCsConst.C_SINGLE_CLICK_MIN_TIMEOUT.CheckRange(value, true))
                {
                    this.SetValue<ushort>("Gestures_SingleClickMinTimeout", value);
                }
            }
        }

        /// <summary> Single click maximum timeout. </summary>
        [DisplayName("Single click max timeout")]
        [Description("This parameter sets the maximum duration that a finger can be on the trackpad for a single click event is considered to be valid.")]
        [Category("\t\t\t\t\t\tClick Parameters")]
        public ushort SingleClickMaxTimeout
        {
            get
            {
                // Uses the key Gestures_SingleClickMaxTimeout; getter and setter must name the
                // same key, or reads and writes would go to different entries.
                return this.GetValue<ushort>("Gestures_SingleClickMaxTimeout");
            }
            set
            {
                // Each bound is checked only against its own constant entry, so this setter does
                // not compare the new maximum with the current minimum.
                if (CyCsConst.C_SINGLE_CLICK_MAX_TIMEOUT.CheckRange(value, true))
                {
                    this.SetValue<ushort>("Gestures_SingleClickMaxTimeout", value);
                }
            }
        }

        /// <summary> Double click minimum timeout. </summary>
        [DisplayName("Double click min timeout")]
        [Description("This parameter sets the minimum duration between two sequential clicks before a double click operation is considered valid.")]
        [Category("\t\t\t\t\t\tClick Parameters")]
        public ushort DoubleClickMinTimeout
        {
            get
            {
                return this.GetValue<ushort>("Gestures_DoubleClickMinTimeout");
            }
            set
            {
                // An accepted value goes straight to SetValue with no rounding or clamping, so the
                // stored value is exactly what the caller assigned.
                if (CyCsConst.C_DOUBLE_CLICK_MIN_TIMEOUT.CheckRange(value, true))
                {
                    this.SetValue<ushort>("Gestures_DoubleClickMinTimeout", value);
                }
            }
        }

        /// <summary> Double click maximum timeout. </summary>
        [DisplayName("Double click max timeout")]
        [Description("This parameter is the maximum time allowed between two sequential clicks such that a double click gesture will be reported.")]
        [Category("\t\t\t\t\t\tClick Parameters")]
        public ushort DoubleClickMaxTimeout
        {
            get
            {
                return this.GetValue<ushort>("Gestures_DoubleClickMaxTimeout");
            }
            set
            {
                if (CyCsConst.C_DOUBLE_CLICK_MAX_TIMEOUT.CheckRange(value, true))
                {
                    this.SetValue<ushort>("Gestures_DoubleClickMaxTimeout", value);
                }
            }
        }

        /// <summary> Two finger click minimum timeout. </summary>
        [DisplayName("Two finger click min timeout")]
        [Description("This parameter sets the minimum duration two fingers need to be on the trackpad before a two finger click event is registered.")]
        [Category("\t\t\t\t\t\tClick Parameters")]
        public ushort TwoFingerClickMinTimeout
        {
            get
            {
                return this.GetValue<ushort>("Gestures_TwoFingerClickMinTimeout");
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_CLICK_MIN_TIMEOUT.CheckRange(value, true))
                {
                    this.SetValue<ushort>("Gestures_TwoFingerClickMinTimeout", value);
                }
            }
        }

        /// <summary> Two finger click maximum timeout. </summary>
        [DisplayName("Two finger click max timeout")]
        [Description("This parameter sets the maximum time two fingers can be placed on the trackpad before being disqualified as a two finger click event.")]
        [Category("\t\t\t\t\t\tClick Parameters")]
        public ushort TwoFingerClickMaxTimeout
        {
            get
            {
                return this.GetValue<ushort>("Gestures_TwoFingerClickMaxTimeout");
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_CLICK_MAX_TIMEOUT.CheckRange(value, true))
                {
                    this.SetValue<ushort>("Gestures_TwoFingerClickMaxTimeout", value);
                }
            }
        }

        /// <summary> Double click maximum radius. </summary>
        [DisplayName("Double click max radius")]
        [Description("This parameter sets the maximum pixel radius that the second click in a double click sequence can extend.")]
        [Category("\t\t\t\t\t\tClick Parameters")]
        public byte DoubleClickMaxRadius
        {
            get
            {
                // The radius values are bytes, so the type alone caps them at 255 before the
                // CyCsConst range check applies.
                return this.GetValue<byte>("Gestures_DoubleClickMaxRadius");
            }
            set
            {
                if (CyCsConst.C_DOUBLE_CLICK_MAX_RADIUS.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_DoubleClickMaxRadius", value);
                }
            }
        }

        /// <summary> Maximum X-axis displacement for clicks. </summary>
        [DisplayName("Click X radius pixels")]
        [Description("This parameter sets the maximum X-Axis displacement for click gestures.")]
        [Category("\t\t\t\t\t\tClick Parameters")]
        public byte ClickXRadiusPX
        {
            get
            {
                // The stored key ends in Pixels while the property name ends in PX; the key
                // string, not the property name, identifies the entry.
                return this.GetValue<byte>("Gestures_ClickXRadiusPixels");
            }
            set
            {
                if (CyCsConst.C_CLICK_X_RADIUS_PX.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_ClickXRadiusPixels", value);
                }
            }
        }

        /// <summary> Maximum Y-axis displacement for clicks. </summary>
        [DisplayName("Click Y radius pixels")]
        [Description("This parameter sets the maximum Y-Axis displacement for click gestures.")]
        [Category("\t\t\t\t\t\tClick Parameters")]
        public byte ClickYRadiusPX
        {
            get
            {
                return this.GetValue<byte>("Gestures_ClickYRadiusPixels");
            }
            set
            {
                if (CyCsConst.C_CLICK_Y_RADIUS_PX.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_ClickYRadiusPixels", value);
                }
            }
        }

        #endregion

        /// <summary> Constructor. </summary>
        public CyClickGesturesProperties() { }

        /// <summary> Constructor. </summary>
        public CyClickGesturesProperties(CyCSParameters parameters)
            : base(parameters) { }

        /// <summary> Get's additional custom properties. </summary>
        public object[] GetAdditionalProperties()
        {
            // Returns a one-element array holding this instance, so the caller receives the
            // wrapper itself as its extra property object; a new array is built on each call.
            return new object[] { this };
        }
    }
}
