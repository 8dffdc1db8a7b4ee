/*
 * Maps a widget's ballistic multiplier settings to a group of 8-bit registers. A leading unnamed
 * touch-number register, fixed by macro to 0u, comes first. It is followed by the acceleration
 * coefficient, speed coefficient, divisor and the X and Y speed thresholds. SetValues copies those
 * five settings from Widget.Properties into the registers, and GetValues copies the register
 * values back. The five named registers therefore round-trip, while the touch number is never set
 * or read.
 */
using System;

namespace CapSense.RegisterMap
{
    public class CyRegRamTmgBallisticMult : CyRegWidgetBase
    {
        #region Constructors

        public CyRegRamTmgBallisticMult(CyParameters parameters, CyWidget widget) :
            base(parameters, widget)
        {
            #region Type Determination

            BaseName = "TMG_BALLISTIC_MULT";
            FieldName = "ballisticConfig";
            ApiType = string.Format("{0}_{1}", m_instanceName, "TMG_BALLISTIC_MULT");
            // SkipMacro is set false on the group itself, while the touch-number register inside
            // sets its own SkipMacro to true.
            SkipMacro = false;

            #endregion

            Initialize();
        }

        #endregion

        #region Properties

        public CyRegister TouchNumber
        {
            get;
            private set;
        }

        public CyRegister AccelerationCoeff
        {
            get;
            private set;
        }

        public CyRegister SpeedCoeff
        {
            get;
            private set;
        }

        public CyRegister DivisorValue
        {
            get;
            private set;
        }

        public CyRegister SpeedThresholdX
        {
            get;
            private set;
        }

        public CyRegister SpeedThresholdY
        {
            get;
            private set;
        }

        #endregion

        #region Methods

        protected override void Collect()
        {
            TouchNumber = new CyRegister(CyERegSize.UInt8, "", "");
            // Its text comes from the fixed macro 0u instead of a stored value. It is left out of
            // both SetValues and GetValues.
            TouchNumber.Macro = "0u";
            TouchNumber.SkipMacro = true;
            Append(TouchNumber);

            AccelerationCoeff = new CyRegister(CyERegSize.UInt8, "BALLISTIC_CONFIG_ACCELERATION_COEFF", "accelerationCoeff");
            Append(AccelerationCoeff);

            SpeedCoeff = new CyRegister(CyERegSize.UInt8, "BALLISTIC_CONFIG_SPEED_COEFF", "speedCoeff");
            Append(SpeedCoeff);

            DivisorValue = new CyRegister(CyERegSize.UInt8, "BALLISTIC_CONFIG_DIVISOR", "divisorValue");
            Append(DivisorValue);

            SpeedThresholdX = new CyRegister(CyERegSize.UInt8, "BALLISTIC_CONFIG_SPEED_TH_X", "speedThresholdX");
            Append(SpeedThresholdX);

            SpeedThresholdY = new CyRegister(CyERegSize.UInt8, "BALLISTIC_CONFIG_SPEED_TH_Y", "speedThresholdY");
            Append(SpeedThresholdY);
        }

        protected override void SetValues(bool recursive)
        {
            AccelerationCoeff.SetValue(Widget.Properties.AccelerationCoeff);
            SpeedCoeff.SetValue(Widget.Properties.SpeedCoeff);
            DivisorValue.SetValue(Widget.Properties.DivisorValue);
            SpeedThresholdX.SetValue(Widget.Properties.SpeedThresholdX);
            SpeedThresholdY.SetValue(Widget.Properties.SpeedThresholdY);
        }

        protected override void GetValues(bool recursive)
        {
            // Each read passes the current property value into GetValue. The same five properties
            // are written back in the same order that SetValues reads them.
            Widget.Properties.AccelerationCoeff = AccelerationCoeff.GetValue(Widget.Properties.AccelerationCoeff);
            Widget.Properties.SpeedCoeff = SpeedCoeff.GetValue(Widget.Properties.SpeedCoeff);
            Widget.Properties.DivisorValue = DivisorValue.GetValue(Widget.Properties.DivisorValue);
            Widget.Properties.SpeedThresholdX = SpeedThresholdX.GetValue(Widget.Properties.SpeedThresholdX);
            Widget.Properties.SpeedThresholdY = SpeedThresholdY.GetValue(Widget.Properties.SpeedThresholdY);
        }

        #endregion
    }
}
