using System.Collections.Generic;

namespace NorleNo.Common.Base {
    /// <summary>
    /// A utility class for converting names into the shortest unique name for each name.
    /// Example: [ cystat.cys, cybasic.cys ] -> [ cystat, cybasic ]
    ///          [ @.C:\work\PSoC\Project1.ralvolin, @.C:\work\PSoC\Project2.ralvolin ] ->
    ///          [ Project1, Project2 ]
    /// </summary>
    public class CyShortestUniqueIdentifier {
        /// <summary>
        /// Creates a blank instance of the CyShortestUniqueIdentifier class.
        /// </summary>
        public CyShortestUniqueIdentifier() {
            m_prettyNames = new Dictionary<string, string>();
        }

        /// <summary>
        /// Initializes this instance with a collection of unique names.
        /// </summary>
        /// <param name="fullNames">A collection of unique names</param>
        /// <param name="delimitors">A collection of characters to use as delimitors.</param>
        /// <param name="remove">A collection of characters to trim from the ends of each name before
        /// operating</param>
        /// <returns>CyErr - ok or failed.</returns>
        public CyErr Initialize(IEnumerable<string> fullNames, char[] delimitors, char[] remove) {
            // Returns early on an empty name, leaving the table empty.
            m_prettyNames.Clear();
            List<string> fullUniqueNames = new List<string>();
            foreach (string name in fullNames) {
                if (name.Length == 0)
                    return new CyErr("Passed a zero-length string");
                // Trimmed duplicates are counted once, so identical names do not hide each other.
                string fullName = name.Trim(remove);
                if (fullUniqueNames.Contains(fullName) == false)
                    fullUniqueNames.Add(fullName);
            }
            // Counts how many names share each leading run of parts; e.g. "a.b" and "a.c" give
            // a=2, a.b=1, a.c=1.
            Dictionary<string, int> nameRepeatCounts = new Dictionary<string, int>();
            foreach (string unique in fullUniqueNames) {
                string increasingName = string.Empty;
                string[] parts = unique.Split(delimitors);
                foreach (string name in parts) {
                    // Parts are rejoined with the first delimiter only, so mixed delimiters come
                    // out normalized.
                    increasingName = increasingName == string.Empty ? name : increasingName + delimitors[0] + name;
                    if (nameRepeatCounts.ContainsKey(increasingName) == true)
                        nameRepeatCounts[increasingName] = nameRepeatCounts[increasingName] + 1;
                    else
                        nameRepeatCounts.Add(increasingName, 1);
                }
            }
            // The first prefix used by exactly one name is its short form; e.g. "a.b" maps to
            // "a.b", since "a" is shared.
            foreach (string fullName in fullNames) {
                string[] parts = fullName.Trim(remove).Split(delimitors);
                string increasingName = string.Empty;
                bool found = false;
                foreach (string name in parts) {
                    increasingName = increasingName == string.Empty ? name : increasingName + delimitors[0] + name;
                    if (nameRepeatCounts[increasingName] == 1) {
                        m_prettyNames[fullName] = increasingName;
                        found = true;
                        break;
                    }
                }
                // A name that is a whole prefix of another never reaches count 1, so it keeps its
                // full trimmed form.
                if (found == false)
                    m_prettyNames[fullName] = fullName.Trim(remove);
            }
            return CyErr.OK;
        }

        /// <summary>
        /// Given the original full name, this lookup function returns the shortest unique
        /// identifier.
        /// </summary>
        /// <param name="fullName">The full name to look up.</param>
        /// <returns>The shortest unique identifier.</returns>
        public string LookupShortName(string fullName) {
            // Keys are the untrimmed original names; an unknown name gives an empty string.
            if (m_prettyNames.ContainsKey(fullName) == false)
                return string.Empty;
            return m_prettyNames[fullName];
        }

        private Dictionary<string, string> m_prettyNames;
    }
}
