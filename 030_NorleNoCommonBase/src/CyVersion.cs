/*
 * Represents a version made of major, minor and either a build number or a single letter suffix,
 * parses it from four text forms and prints it in matching forms. Create picks a regular
 * expression by the first character of the trimmed text. It returns null when the text is null or
 * empty, starts with another character, or does not match. int.MinValue and the zero character
 * mark no build and no suffix. Comparison, hashing and equality treat a missing build as 0, so 1.2
 * and 1.2.0 are equal.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace NorleNo.Common.Base
{
    [CyTypeMapper]
    [CySerializable(Version = 2)]
    [Guid("716EB76F-F4F3-4b20-83EC-528E39D4F25B")]
    public class CyVersion : IComparable<CyVersion>
    {
        /// <summary>
        /// The zero character means no suffix; it also sorts below every letter in CompareTo, so
        /// 1.2 orders before 1.2a.
        /// </summary>
        private const char DEFAULT_SUFFIX = (char)0x0;
        /// <summary>
        /// Marks that no build number was given; the string forms then omit the third part.
        /// </summary>
        private const int DEFAULT_BUILD = int.MinValue;
        private readonly int m_major;
        private readonly int m_minor;
        private readonly int m_build;
        private readonly char m_suffix;

        public int Major
        {
            get { return m_major; }
        }

        public int Minor
        {
            get { return m_minor; }
        }

        public int Build
        {
            get { return m_build; }
        }

        /// <summary>The third number (1.0.2 gives 2); 0 when there is none.</summary>
        public int Patch
        {
            get { return m_build == DEFAULT_BUILD ? 0 : m_build; }
        }

        public char Suffix
        {
            get { return m_suffix; }
        }

        public string MajorString
        {
            get { return m_major.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The suffix is appended here only when there is no build, and in BuildString only when
        /// there is one, so it is printed once. For 1.2b this gives "2b", and for 1.2.5 it gives
        /// "2".
        /// </summary>
        public string MinorString
        {
            get
            {
                string retString = m_minor.ToString(CultureInfo.InvariantCulture);
                if ((Suffix != DEFAULT_SUFFIX) && (Build == DEFAULT_BUILD))
                    retString += Suffix;
                return retString;
            }
        }

        public string BuildString
        {
            get
            {
                if (m_build == DEFAULT_BUILD)
                    return String.Empty;
                else
                {
                    string retString = m_build.ToString(CultureInfo.InvariantCulture);
                    if (Suffix != DEFAULT_SUFFIX)
                        retString += Suffix;
                    return retString;
                }
            }
        }

        // v1.2b
        private static readonly Regex m_reDotted = new Regex(@"^v ?(\d+)\.(\d+)(\.(\d+)|[a-zA-Z])?", RegexOptions.Compiled);
        // _v1_2
        private static readonly Regex m_reComponent = new Regex(@"^_v(\d+)(?:_(\d+))?", RegexOptions.Compiled);
        // [1.2b]
        private static readonly Regex m_reBracketed = new Regex(@"^\[(\d+).(\d+)([a-zA-Z])?\]", RegexOptions.Compiled);
        // 1.2b
        private static readonly Regex m_reNumeric = new Regex(@"^(\d+)\.(\d+)(\.(\d+)|[a-zA-Z])?", RegexOptions.Compiled);

        public CyVersion()
            : this(0, 0, DEFAULT_BUILD, DEFAULT_SUFFIX)
        { }

        public CyVersion(int major)
            : this(major, 0, DEFAULT_BUILD, DEFAULT_SUFFIX)
        { }

        public CyVersion(int major, int minor)
            : this(major, minor, DEFAULT_BUILD, DEFAULT_SUFFIX)
        { }

        public CyVersion(int major, int minor, char suffix)
            : this(major, minor, DEFAULT_BUILD, suffix)
        { }

        public CyVersion(int major, int minor, int build)
            : this(major, minor, build, DEFAULT_SUFFIX)
        { }

        /// <summary>
        /// Every constructor ends here; the suffix is stored lowercased, so 'B' and 'b' give equal
        /// versions.
        /// </summary>
        private CyVersion(int major, int minor, int build, char suffix)
        {
            m_major = major;
            m_minor = minor;
            m_build = build;
            m_suffix = Char.ToLowerInvariant(suffix);
        }

        /// <summary>
        /// "v1.2b" and "v 1.2b" give 1, 2, suffix b, and "1.2.5" gives build 5. "_v3_4" gives 3.4,
        /// "_v3" gives 3.0, and "[1.2B]" gives 1, 2, suffix b. Only the start of the text must
        /// match, so "1.2.5-rc" still gives 1.2.5.
        /// </summary>
        public static CyVersion Create(string versionString)
        {
            CyVersion version = null;
            Regex reg = null;

            if (versionString != null)
            {
                versionString = versionString.Trim();

                if (!versionString.Equals(String.Empty))
                {
                    switch (versionString[0])
                    {
                        case 'v':
                            reg = m_reDotted;
                            break;
                        case '_':
                            reg = m_reComponent;
                            break;
                        case '[':
                            reg = m_reBracketed;
                            break;
                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                            reg = m_reNumeric;
                            break;
                    }

                    if (reg != null)
                    {
                        Match match = reg.Match(versionString);
                        if (match.Success)
                        {
                            int major;
                            int minor = 0;
                            int build = DEFAULT_BUILD;
                            char suffix = DEFAULT_SUFFIX;

                            // Group 1 always succeeds on a match. A number too large for int makes
                            // int.Parse throw OverflowException instead of returning null.
                            major = int.Parse(match.Groups[1].ToString());
                            // Groups.Count depends on the pattern: the component pattern has only
                            // two groups, so it never sets build or suffix.
                            if (match.Groups.Count > 2 && match.Groups[2].Success)
                            {
                                minor = int.Parse(match.Groups[2].ToString());
                            }

                            // In the dotted and numeric patterns group 3 is either ".N" or one
                            // letter; in the bracketed pattern it is a letter. A letter becomes
                            // the suffix. Otherwise the leading dot is dropped and the rest
                            // parsed, and a failed parse leaves no build.
                            if (match.Groups.Count > 3 && match.Groups[3].Success && match.Groups[3].Length > 0)
                            {
                                var suffixOrBuildStr = match.Groups[3].ToString();
                                if (suffixOrBuildStr.Length >= 1 && Char.IsLetter(suffixOrBuildStr[0]))
                                    suffix = suffixOrBuildStr[0];
                                else
                                {
                                    // if the remain character then it should
                                    // be an integer or else the version string
                                    // cannot be evaluated
                                    suffixOrBuildStr = suffixOrBuildStr.Remove(0, 1);
                                    if (!int.TryParse(suffixOrBuildStr, out build))
                                        build = DEFAULT_BUILD;
                                }
                            }

                            version = new CyVersion(major, minor, build, suffix);
                        }
                    }
                }
            }

            return version;
        }

        /// <summary>
        /// Leaves major, minor and build at zero, so Build is 0 rather than the no-build marker,
        /// and AsNumber prints "0.0.0".
        /// </summary>
        protected CyVersion(CyArchiver ar)
        {
            m_suffix = DEFAULT_SUFFIX;
        }

        /// <summary>
        /// Starts with a space and has no space after the v: 1.2.5 gives " [v1.2.5]" and 1.2b gives
        /// " [v1.2b]".
        /// </summary>
        public string AsBracketedString
        {
            get
            {
                StringBuilder builder = new StringBuilder(" [v");

                builder.Append(MajorString);
                builder.Append(".").Append(MinorString);
                if (Build != DEFAULT_BUILD)
                {
                    builder.Append(".").Append(BuildString);
                }
                builder.Append("]");

                return builder.ToString();
            }
        }

        /// <summary>
        /// Used by ToString. 1.2.5 gives "v 1.2.5", with a space after the v that m_reDotted
        /// accepts.
        /// </summary>
        public string AsDottedString
        {
            get
            {
                StringBuilder builder = new StringBuilder("v ");

                builder.Append(MajorString);
                builder.Append(".").Append(MinorString);
                if (Build != DEFAULT_BUILD)
                {
                    builder.Append(".").Append(BuildString);
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// Never includes the build: 1.2.5 gives "_v1_2", while 1.2b gives "_v1_2b" because
        /// MinorString carries the suffix.
        /// </summary>
        public string AsComponentVersion
        {
            get
            {
                StringBuilder builder = new StringBuilder("_v");

                builder.Append(MajorString);
                builder.Append("_").Append(MinorString);
                return builder.ToString();
            }
        }

        /// <summary>
        /// 1.2.5 gives "1.2.5" and 1.2b gives "1.2b", the form m_reNumeric reads.
        /// </summary>
        public string AsNumber
        {
            get
            {
                StringBuilder builder = new StringBuilder(MajorString);

                builder.Append(".").Append(MinorString);
                if (Build != DEFAULT_BUILD)
                {
                    builder.Append(".").Append(BuildString);
                }

                return builder.ToString();
            }
        }

        #region IComparable Members

        /// <summary>
        /// Orders by major, then minor, then build (a missing build counts as 0), then the suffix
        /// character; a null other gives -1. Results are differences rather than just -1, 0 or 1:
        /// 1.5 against 1.2 gives 3.
        /// </summary>
        public int CompareTo(CyVersion other)
        {
            int retVal = (other != null) ? Major - other.Major : -1;

            if (retVal == 0)
            {
                retVal = Minor - other.Minor;

                int thisBuild = (Build == CyVersion.DEFAULT_BUILD) ? 0 : Build;
                int otherBuild = (other.Build == CyVersion.DEFAULT_BUILD) ? 0 : other.Build;

                if (retVal == 0)
                {
                    retVal = thisBuild - otherBuild;
                }
                
                if (retVal == 0)
                {
                    retVal = Suffix - other.Suffix;
                }
            }

            return retVal;
        }
        #endregion

        #region Object Overrides
        /// <summary>
        /// Uses the same build-as-0 rule as CompareTo, so equal versions hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int thisBuild = (Build == CyVersion.DEFAULT_BUILD) ? 0 : Build;
            return Major.GetHashCode() ^ Minor.GetHashCode() ^ thisBuild.GetHashCode() ^ Suffix.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            bool equal = (obj != null) && (obj is CyVersion);

            if (equal)
            {
                equal = (this.CompareTo(obj as CyVersion) == 0);
            }

            return equal;
        }

        /// <summary>
        /// Compares by value through CompareTo, so two separate 1.2 instances are ==; null equals
        /// only null.
        /// </summary>
        public static bool operator ==(CyVersion a, CyVersion b)
        {
            // If both are null, or both are same instance, return true.
            if (Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (Object.ReferenceEquals(a, null) || Object.ReferenceEquals(b, null))
            {
                return false;
            }

            // Return true if the fields match:
            return a.CompareTo(b) == 0;
        }

        public static bool operator !=(CyVersion a, CyVersion b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return (AsDottedString);
        }
        #endregion
    } // class CyVersion
} // namespace NorleNo.Common.Base
