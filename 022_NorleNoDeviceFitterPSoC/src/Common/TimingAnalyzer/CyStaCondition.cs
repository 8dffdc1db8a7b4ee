/*
 * Represents one named operating condition used to select timing parameters: core and input
 * voltage, temperature, speed grade and an optional liberty file. It is built either from a bare
 * name or from a Condition XML element. Matching and ordering look only at the name and ignore
 * case, so an instance built from a name alone can find the full Condition element it refers to.
 */
using System;
using System.Globalization;
using System.Xml;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyStaCondition : IComparable<CyStaCondition>
    {
        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public double? CoreVoltage { get; set; }
        public double? InputVoltage { get; set; }
        public double? Temperature { get; set; }
        public string DisplayTemperature { get; set; }
        public int? SpeedGrade { get; set; }

        // Generally will be 'true' and only rarely (pretty rare corner cases) will we want to turn this off.
        // The scenario would be that 2 conditions were almost equal, but we want to use only for specific situations.
        public bool EnableByDefault { get; private set; }

        public string StaticLibFile { get; private set; }

        # region CyStaCondition constructors
        /// <summary>
        /// Shared defaults for both public constructors: enabled, with an empty display temperature
        /// so the Temperature case below can tell whether it was already set.
        /// </summary>
        private CyStaCondition()
        {
            EnableByDefault = true;
            DisplayTemperature = string.Empty;
        }


        public CyStaCondition(string name) : this()
        {
            Name = name;
        }

        /// <summary>
        /// A missing display name falls back to the name. Child elements other than the five listed
        /// are ignored. Numbers are parsed with the invariant culture, so "1.8" reads the same on
        /// any locale, and malformed text throws.
        /// </summary>
        public CyStaCondition(XmlElement condElem) : this()
        {
            Name = condElem.GetAttribute("name");
            DisplayName = condElem.GetAttribute("displayname");
            if (string.IsNullOrEmpty(DisplayName))
                DisplayName = Name;
            StaticLibFile = condElem.GetAttribute("liberty");

            // An absent or empty attribute keeps the default of true. bool.Parse accepts only
            // "true" or "false" in any letter case and throws on anything else.
            string val = condElem.GetAttribute("enableByDefault");
            if (!string.IsNullOrEmpty(val))
                EnableByDefault = bool.Parse(val);

            foreach (XmlNode node in condElem.ChildNodes)
            {
                val = node.InnerText.Trim();
                if (node.NodeType == XmlNodeType.Element)
                {
                    switch (node.Name)
                    {
                        case "Voltage":
                            CoreVoltage = double.Parse(val, CultureInfo.InvariantCulture);
                            break;
                        case "InputVoltage":
                            InputVoltage = double.Parse(val, CultureInfo.InvariantCulture);
                            break;
                        case "Temperature":
                            Temperature = double.Parse(val, CultureInfo.InvariantCulture);
                            // This fills the display text only when nothing has set it yet. A
                            // DisplayTemperature element always overwrites it, so it wins
                            // whichever element comes first. A lone <Temperature>85</Temperature>
                            // shows "85".
                            if (string.IsNullOrEmpty(DisplayTemperature))
                                DisplayTemperature = val;
                            break;
                        case "DisplayTemperature":
                            DisplayTemperature = val;
                            break;
                        case "SpeedGrade":
                            SpeedGrade = int.Parse(val, CultureInfo.InvariantCulture);
                            break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// The comparison is ordinal and case-insensitive, so "TYP" matches "typ".
        /// </summary>
        public bool IsMatch(string name)
        {
            return String.Compare(this.Name, name, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public bool IsMatch(CyStaCondition cond)
        {
            return IsMatch(cond.Name);
        }

        public bool IsMatch(XmlElement condElem)
        {
            return IsMatch(condElem.GetAttribute("name"));
        }

        #region object override methods

        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region IComparable<CyStaCondition> Members

        /// <summary>
        /// A null compares lower than any instance. Unlike IsMatch, this comparison ignores case
        /// using the current culture rather than ordinal rules.
        /// </summary>
        public int CompareTo(CyStaCondition other)
        {
            if (other == null)
                return 1;
            else
                return String.Compare(Name, other.Name, true);
        }

        #endregion
    }
}
