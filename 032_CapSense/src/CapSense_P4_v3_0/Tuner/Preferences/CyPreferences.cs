/*
 * Keeps four preference groups as objects and mirrors each one as an XML string in a named
 * instance parameter through the base class's GetValue and SetValue. Load rebuilds all four
 * objects from their strings; Save writes all four back and reports whether any string differed.
 * Edits made to the objects reach the parameters only after Save.
 */
using System;

using System.Xml.Serialization;

namespace CapSense_P4_v3_0.Tuner.Preferences
{
    using Options = Tuner.Preferences.Options;

    public class CyPreferences : CyParamInteraction
    {
        /// <summary>
        /// Parameter names under which each group's XML text is kept.
        /// </summary>
        internal const string TUNER_VIEW_PREFERENCES = "TunerViewPreferences";
        internal const string TUNER_LAYOUT_PREFERENCES = "TunerLayoutPreferences";
        internal const string TUNER_OPTIONS_PREFERENCES = "TunerOptionsPreferences";
        internal const string TUNER_TOUCHPAD_PREFERENCES = "TunerTouchpadPreferences";

        public CyPreferences() : this(null)
        {
        }

        public CyPreferences(ICyInstParameters inst) : base(inst)
        {
            // Defaults are built here so Save has objects to serialize even if Load never runs.
            View = new CyViewPreferences();
            Layout = new CyLayoutPreferences();
            Options = new CyOptionsPreferences();
            TouchpadDisplaySettings = new CyTunerTouchpadPreferences();
        }

        public CyViewPreferences View { get; set; }
        public CyLayoutPreferences Layout { get; set; }
        public CyOptionsPreferences Options { get; set; }

        public CyTunerTouchpadPreferences TouchpadDisplaySettings { get; set; }

        /// <summary>
        /// The raw string stored in the parameter; the objects above are its parsed form.
        /// </summary>
        public string TunerViewPreferences
        {
            get { return GetValue<string>(TUNER_VIEW_PREFERENCES); }
            set { SetValue(TUNER_VIEW_PREFERENCES, value); }
        }

        public string TunerLayoutPreferences
        {
            get { return GetValue<string>(TUNER_LAYOUT_PREFERENCES); }
            set { SetValue(TUNER_LAYOUT_PREFERENCES, value); }
        }

        public string TunerOptionsPreferences
        {
            get { return GetValue<string>(TUNER_OPTIONS_PREFERENCES); }
            set { SetValue(TUNER_OPTIONS_PREFERENCES, value); }
        }
        public string TunerTouchpadPreferences
        {
            get { return GetValue<string>(TUNER_TOUCHPAD_PREFERENCES); }
            set { SetValue(TUNER_TOUCHPAD_PREFERENCES, value); }
        }

        public void Load()
        {
            // Every group is replaced by a new object, so references taken to the old View,
            // Layout, Options or touchpad list no longer track the current state.
            View = CySerializer.Deserialize<Preferences.CyViewPreferences>(this.TunerViewPreferences, false);
            Layout = CySerializer.Deserialize<Preferences.CyLayoutPreferences>(this.TunerLayoutPreferences, false);
            Options = CySerializer.Deserialize<Preferences.CyOptionsPreferences>(this.TunerOptionsPreferences, false);
            TouchpadDisplaySettings = CySerializer.Deserialize<CyTunerTouchpadPreferences>(this.TunerTouchpadPreferences, false);
        }

        public bool Save()
        {
            bool isChanged = false;
            string serialized = CySerializer.Serialize(View);

            //New lines block the parameter value stach, so all new lines should be removed
            serialized = serialized.Replace(Environment.NewLine, " ");
            // The old parameter text is compared before it is overwritten; with |=, one differing
            // group is enough, e.g. a change only in Layout still returns true.
            isChanged |= this.TunerViewPreferences != serialized;
            this.TunerViewPreferences = serialized;

            serialized = CySerializer.Serialize(this.Layout);
            serialized = serialized.Replace(Environment.NewLine, " ");
            isChanged |= this.TunerLayoutPreferences != serialized;
            this.TunerLayoutPreferences = serialized;
            
            serialized = CySerializer.Serialize(this.Options);
            serialized = serialized.Replace(Environment.NewLine, " ");
            isChanged |= this.TunerOptionsPreferences != serialized;
            this.TunerOptionsPreferences = serialized;
            
            serialized = CySerializer.Serialize(TouchpadDisplaySettings);
            serialized = serialized.Replace(Environment.NewLine, " ");
            isChanged |= this.TunerTouchpadPreferences != serialized;
            this.TunerTouchpadPreferences = serialized;

            // False means all four strings already equalled the fresh serialization, though they
            // are still rewritten.
            return isChanged;
        }
    }
}
