// Written from its callers (022's fitter, 043's Feedback page): the components a user's designs
// used, how often, and whether the user has rated them; kept in <app data>/FeedbackPage.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;

namespace NorleNo.Device.FitLib.Models
{
    /// <summary>A component's feedback record.</summary>
    public class CyFeedbackCompData
    {
        public CyFeedbackCompData(string componentName, string url)
        {
            ComponentName = componentName;
            URL = url;
        }

        public CyFeedbackCompData(CyFeedbackCompData other)
        {
            ComponentName = other.ComponentName;
            URL = other.URL;
            Count = other.Count;
            IsSurveyed = other.IsSurveyed;
        }

        public string ComponentName { get; private set; }
        public string URL { get; set; }
        /// <summary>How many builds used the component.</summary>
        public uint Count { get; set; }
        public bool IsSurveyed { get; set; }
    }

    /// <summary>The feedback file: one record per component used, the survey category and when the page last opened by itself.</summary>
    public class CyFeedbackPageModel
    {
        /// <summary>The page opens by itself again this long after the last time.</summary>
        static readonly TimeSpan AUTO_OPEN_INTERVAL = TimeSpan.FromDays(90);

        readonly Dictionary<string, CyFeedbackCompData> m_comps = new Dictionary<string, CyFeedbackCompData>();

        public static string FilePath
        {
            get { return Path.Combine(CyApp.AppDataPath, "FeedbackPage.xml"); }
        }

        public CyAutoComponentNpsCategory SurveyCategory { get; private set; }

        /// <summary>When the surveyed flags were last cleared; a new file starts the interval.</summary>
        public DateTime LastSurveyAutoOpenedTime { get; private set; } = DateTime.UtcNow;

        public IEnumerable<string> ComopnentSurveyDataNames
        {
            get { return m_comps.Keys; }
        }

        public IEnumerable<CyFeedbackCompData> ComopnentSurveyDataValues
        {
            get { return m_comps.Values; }
        }

        public bool TryGetValue(string compName, out CyFeedbackCompData data)
        {
            return m_comps.TryGetValue(compName, out data);
        }

        /// <summary>The model the file holds (empty when there is no file); null when the file can't be read.</summary>
        public static CyFeedbackPageModel Create()
        {
            CyFeedbackPageModel model = new CyFeedbackPageModel();
            if (!File.Exists(FilePath))
            {
                return model;
            }
            try
            {
                XElement root = XDocument.Load(FilePath).Root;
                model.SurveyCategory = (CyAutoComponentNpsCategory)(int)root.Attribute("SurveyCategory");
                model.LastSurveyAutoOpenedTime = DateTime.Parse((string)root.Attribute("LastSurveyAutoOpenedTime"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                foreach (XElement comp in root.Elements("Component"))
                {
                    CyFeedbackCompData data = new CyFeedbackCompData((string)comp.Attribute("Name"), (string)comp.Attribute("URL"));
                    data.Count = (uint)comp.Attribute("Count");
                    data.IsSurveyed = (bool)comp.Attribute("IsSurveyed");
                    model.m_comps[data.ComponentName] = data;
                }
                return model;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Xml.XmlException
                                      || e is FormatException || e is ArgumentNullException || e is NullReferenceException)
            {
                return null;
            }
        }

        void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            new XDocument(new XElement("FeedbackPage",
                new XAttribute("SurveyCategory", (int)SurveyCategory),
                new XAttribute("LastSurveyAutoOpenedTime", LastSurveyAutoOpenedTime.ToString("o", CultureInfo.InvariantCulture)),
                m_comps.Values.Select(d => new XElement("Component", new XAttribute("Name", d.ComponentName), new XAttribute("URL", d.URL ?? string.Empty),
                                                        new XAttribute("Count", d.Count), new XAttribute("IsSurveyed", d.IsSurveyed)))))
                .Save(FilePath);
        }

        /// <summary>Loads the file, changes it and saves it; nothing when it can't be read.</summary>
        static void Update(Action<CyFeedbackPageModel> change)
        {
            CyFeedbackPageModel model = Create();
            if (model != null)
            {
                change(model);
                model.Save();
            }
        }

        /// <summary>Counts one more use of each component (name to its datasheet URL).</summary>
        public static void AddUsages(IDictionary<string, string> comps)
        {
            Update(model =>
            {
                foreach (KeyValuePair<string, string> comp in comps)
                {
                    CyFeedbackCompData data;
                    if (!model.m_comps.TryGetValue(comp.Key, out data))
                    {
                        model.m_comps[comp.Key] = data = new CyFeedbackCompData(comp.Key, comp.Value);
                    }
                    data.URL = comp.Value;
                    data.Count++;
                }
            });
        }

        public static void MarkAsSurveyed(IEnumerable<string> compNames)
        {
            Update(model =>
            {
                foreach (string name in compNames)
                {
                    CyFeedbackCompData data;
                    if (model.m_comps.TryGetValue(name, out data))
                    {
                        data.IsSurveyed = true;
                    }
                }
            });
        }

        /// <summary>Every component may be rated again; the interval starts anew.</summary>
        public static void ClearSurveyedFlags()
        {
            Update(model =>
            {
                foreach (CyFeedbackCompData data in model.m_comps.Values)
                {
                    data.IsSurveyed = false;
                }
                model.LastSurveyAutoOpenedTime = DateTime.UtcNow;
            });
        }

        /// <summary>True once the interval has passed since the flags were last cleared, for a file that has components.</summary>
        public static bool GetIsTimeToAutoOpenSurvey()
        {
            CyFeedbackPageModel model = Create();
            return model != null && model.m_comps.Count > 0 && model.LastSurveyAutoOpenedTime + AUTO_OPEN_INTERVAL < DateTime.UtcNow;
        }
    }
}
