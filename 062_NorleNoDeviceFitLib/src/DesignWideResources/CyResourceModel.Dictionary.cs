// Written from its callers (022's analog device model and its data fix-up, the pin and clock models): a model's
// settings as the design-wide resources file stores them under one section, with sections of entries nested in it
// by name; the model's notices shown.
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    public abstract partial class CyResourceModel
    {
        /// <summary>Shows the model's notices (its messages for the user) as they stand now.</summary>
        protected void PublishErrors()
        {
            NoticeSet.Publish();
        }

        /// <summary>The model's settings stored under one section of the file (Dict), read when made.</summary>
        public class CyDWRDictionary
        {
            public CyDWRDictionary(CyResourceDWRKey key, CyResourceModel model)
            {
                Key = key;
                Dict = model.GetStoredData(key);
            }

            public CyResourceDWRKey Key { get; private set; }
            public CyDictionary<string, CyResourceEntry> Dict { get; private set; }

            /// <summary>The section of entries under the name; null when there is none.</summary>
            public CyDictionary<string, CyResourceEntry> GetDictionary(string key)
            {
                return GetDictionary(Dict, key);
            }

            /// <summary>The section under subKey in the section under key; null when either is absent.</summary>
            public CyDictionary<string, CyResourceEntry> GetDictionary(string key, string subKey)
            {
                CyDictionary<string, CyResourceEntry> section = GetDictionary(Dict, key);
                return section != null ? GetDictionary(section, subKey) : null;
            }

            /// <summary>Puts the section under the name (replacing what was there).</summary>
            public void SetDictionary(CyDictionary<string, CyResourceEntry> value, string key)
            {
                SetDictionary(Dict, value, key);
            }

            public static CyDictionary<string, CyResourceEntry> GetDictionary(CyDictionary<string, CyResourceEntry> dict, string key)
            {
                CyResourceEntry entry;
                return dict.TryGetValue(key, out entry) && entry != null && entry.IsType<CyDictionary<string, CyResourceEntry>>()
                    ? entry.GetValueAs<CyDictionary<string, CyResourceEntry>>() : null;
            }

            public static void SetDictionary(CyDictionary<string, CyResourceEntry> dict, CyDictionary<string, CyResourceEntry> value, string key)
            {
                dict[key] = new CyResourceEntry((object)value);
            }

            /// <summary>The text stored under the name; false when there is none.</summary>
            public static bool GetStringValue(CyDictionary<string, CyResourceEntry> dict, string key, out string value)
            {
                CyResourceEntry entry;
                value = dict != null && dict.TryGetValue(key, out entry) && entry != null ? entry.Value : null;
                return value != null;
            }
        }

        /// <summary>The name a model's own settings class derives from (the same stored section).</summary>
        public class CyResourceDictionary : CyDWRDictionary
        {
            public CyResourceDictionary(CyResourceDWRKey key, CyResourceModel model)
                : base(key, model)
            {
            }
        }
    }
}
