/*
 * Keeps the tuner's view, layout, option and touchpad display settings as objects. It mirrors each
 * one as an XML string, stored through the base class's GetValue and SetValue under the four key
 * constants. Load rebuilds the objects from those strings, Save writes the objects back into them,
 * and Commit copies the strings into a tuner parameter set. The order is Load, edit the objects,
 * then Save before Commit, because Commit reads only the strings and never the objects.
 */
using CapSense.Tuner.Controls.Options;
using System;

namespace CapSense.Tuner.Preferences
{
    public class CyPreferences : CyParamInteraction
    {
        internal const string TUNER_VIEW_PREFERENCES = "TunerViewPreferences";
        internal const string TUNER_LAYOUT_PREFERENCES = "TunerLayoutPreferences";
        internal const string TUNER_OPTIONS_PREFERENCES = "TunerOptionsPreferences";

        internal const string TOUCHPAD_DISPLAY_SETTINGS = "TouchpadDisplaySettings";

        #region Ctors
        /// <summary>
        /// Passes a null instance to the base; the four objects still start with their defaults.
        /// </summary>
        public CyPreferences() : this(null)
        {
        }

        public CyPreferences(ICyInstParameters inst)
            : base(inst)
        {
            View = new CyViewPreferences();
            Layout = new CyLayoutPreferences();
            Options = new CyOptionsPreferences();
            TouchpadDisplaySettings = new CyTouchpadDisplaySettings();
        }
        #endregion

        #region Properties
        public CyViewPreferences View { get; set; }
        public CyLayoutPreferences Layout { get; set; }
        public CyOptionsPreferences Options { get; set; }
        public CyTouchpadDisplaySettings TouchpadDisplaySettings { get; set; }

        public string TunerViewPreferences
        {
            get
            {
                return GetValue<string>(TUNER_VIEW_PREFERENCES);
            }
            set
            {
                SetValue(TUNER_VIEW_PREFERENCES, value);
            }
        }

        public string TunerLayoutPreferences
        {
            get
            {
                return GetValue<string>(TUNER_LAYOUT_PREFERENCES);
            }
            set
            {
                SetValue(TUNER_LAYOUT_PREFERENCES, value);
            }
        }

        public string TunerOptionsPreferences
        {
            get
            {
                return GetValue<string>(TUNER_OPTIONS_PREFERENCES);
            }
            set
            {
                SetValue(TUNER_OPTIONS_PREFERENCES, value);
            }
        }

        public string TunerTouchpadDisplaySettings
        {
            get
            {
                return GetValue<string>(TOUCHPAD_DISPLAY_SETTINGS);
            }
            set
            {
                SetValue(TOUCHPAD_DISPLAY_SETTINGS, value);
            }
        }
        #endregion

        #region Members
        /// <summary>
        /// Replaces all four objects with newly deserialized ones. Unsaved edits are discarded, and
        /// anything still holding an old instance will not see later changes.
        /// </summary>
        public void Load()
        {
            View = CySerializer.Deserialize<CyViewPreferences>(TunerViewPreferences, false);
            Layout = CySerializer.Deserialize<CyLayoutPreferences>(TunerLayoutPreferences, false);
            Options = CySerializer.Deserialize<CyOptionsPreferences>(TunerOptionsPreferences, false);
            TouchpadDisplaySettings = CySerializer.Deserialize<CyTouchpadDisplaySettings>(TunerTouchpadDisplaySettings, false);
        }

        /// <summary>
        /// Serializes each object, turns line breaks into spaces, and compares the result with the
        /// stored string before overwriting it. Returns true if any of the four differed. Example:
        /// if only Layout changed, the layout comparison alone is true and the result is true. All
        /// four strings are written either way.
        /// </summary>
        public bool Save()
        {
            bool isModified = false;

            string strValue = CySerializer.Serialize(View);
            strValue = strValue.Replace(Environment.NewLine, " ");
            // The comparison has to come before the assignment on the next line, or it would
            // always see equal strings.
            isModified |= TunerViewPreferences != strValue;
            TunerViewPreferences = strValue;

            strValue = CySerializer.Serialize(Layout);
            strValue = strValue.Replace(Environment.NewLine, " ");
            isModified |= TunerLayoutPreferences != strValue;
            TunerLayoutPreferences = strValue;

            strValue = CySerializer.Serialize(Options);
            strValue = strValue.Replace(Environment.NewLine, " ");
            isModified |= TunerOptionsPreferences != strValue;
            TunerOptionsPreferences = strValue;

            strValue = CySerializer.Serialize(TouchpadDisplaySettings);
            strValue = strValue.Replace(Environment.NewLine, " ");
            isModified |= TunerTouchpadDisplaySettings != strValue;
            TunerTouchpadDisplaySettings = strValue;

            return isModified;
        }

        /// <summary>
        /// Writes the stored strings under the same keys they are read from.
        /// </summary>
        public void Commit(NorleNo.Extensions.Tuner.CyTunerParams_v1 parameters)
        {
            parameters.SetParameter(TUNER_VIEW_PREFERENCES, TunerViewPreferences);
            parameters.SetParameter(TUNER_LAYOUT_PREFERENCES, TunerLayoutPreferences);
            parameters.SetParameter(TUNER_OPTIONS_PREFERENCES, TunerOptionsPreferences);
            parameters.SetParameter(TOUCHPAD_DISPLAY_SETTINGS, TunerTouchpadDisplaySettings);
        }
        #endregion
    }
}
