using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.GdeGfxlib;
using System.Diagnostics;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Kept only so archives that contain this type can still be loaded; it adds nothing to its
    /// composite base.
    /// </summary>
    [Guid("90D7D3F4-AC61-4242-9EA5-5DF35441676F")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    public class CyInstProxyShape_OBSOLETE : CyCompositeShape
    {
        /// <summary>
        /// The archiver constructor does no work of its own; the base restores the shape's
        /// contents.
        /// </summary>
        protected CyInstProxyShape_OBSOLETE(CyArchiver ar)
            : base(ar)
        {
        }
    }

    /// <summary>
    /// This represents a possibly indexed name.
    /// Any name given is processed and validated on assignment.</summary>
    [Guid("F0FDDBED-A9E0-4045-96D8-3A5D2BAEF314")]
    [DebuggerDisplay("CanonicalName={CanonicalName} UserGivenName={UserGivenName} Error={Error.Message}")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    public class GarreTecName : ICyCloneable<GarreTecName>, ICloneable
    {
        /// <summary>
        /// This is the only name field that is serialized apart from m_isBaseOnly; every other
        /// parsed field is rebuilt from it by MyInitialize during the deserialization fixup.
        /// </summary>
        private string m_userGivenName;

        // The m_lowerCasedName only used when comparing names.
        //
        [CyNonSerializable]
        private string m_lowerCasedName;

        /* AND NOW THE SEMANTIC VALUES: */
        //
        private bool m_isBaseOnly;

        /// <summary>
        /// Null when the name is a bare suffix such as "[3]", which only a net name may be.
        /// </summary>
        [CyNonSerializable]
        private string m_userGivenBaseName;

        [CyNonSerializable]
        private GarreTecNameIndexType m_indexType;

        [CyNonSerializable]
        private int m_leftIndex;

        [CyNonSerializable]
        private int m_rightIndex;

        /// <summary>
        /// Any value other than CyErr.OK means the parsed fields past the failure point hold their
        /// reset values and should not be trusted.
        /// </summary>
        [CyNonSerializable]
        private CyErr m_pvt_err;

        /// <summary>
        /// IsNameMissing compares by reference, so this shared instance must be the one assigned
        /// whenever the name is null or empty.
        /// </summary>
        [CyNonSerializable]
        static readonly CyErr m_errNameIsMissing = new CyErr(9, "name is empty");

        /// <summary>
        /// A cyName represents a legal NorleNo name.  Along with its contents
        /// it also contains whether it represents a scalar signal, a vector of signals, or a bus (specific signal in a bus).
        ///
        /// The constructor takes one of these two types of signals: netname or basename</summary>
        public GarreTecName(string name, GarreTecNameType type)
        {
            // This must be set before UserGivenName is assigned, because the parse that the setter
            // runs reads it.
            m_isBaseOnly = (type == GarreTecNameType.BASENAME);

            // Assigning through the property, rather than the field, runs the parse and fills in
            // every derived field and the error.
            UserGivenName = name;
        }

        /// <summary>
        /// A cyName represents a legal NorleNo name.  Along with its contents
        /// it also contains whether it represents a scalar signal, a vector of signals, or a bus (specific signal in a bus).
        ///
        /// The constructor takes a base name as input, but will detect whether it is indexed or not.</summary>
        public GarreTecName(string name) : this(name, GarreTecNameType.BASENAME) { }

        public GarreTecName() : this(null, GarreTecNameType.BASENAME) { }

        public GarreTecName(GarreTecNameType type) : this(null , type) { }

        /// <summary>
        /// This copies the parsed state field by field without parsing again, so the copy also
        /// keeps the source's error.
        /// </summary>
        public GarreTecName(GarreTecName copy)
        {
            m_userGivenName = copy.m_userGivenName;

            m_isBaseOnly = copy.m_isBaseOnly;
            m_lowerCasedName = copy.m_lowerCasedName;
            m_userGivenBaseName = copy.m_userGivenBaseName;
            m_indexType = copy.m_indexType;
            m_leftIndex = copy.m_leftIndex;
            m_rightIndex = copy.m_rightIndex;
            m_pvt_err = copy.m_pvt_err;
        }

        /// <summary>
        /// This clones an existing object, but assigns it a new base name.
        /// This lets a base name be used repeatedly.
        /// 
        /// For example, in a ReplaceNet edit, the new name is given through the
        /// GUI as a base name.  In order to create a new bus name, this call
        /// will be used:
        /// 
        ///   new_name = GarreTecName.CreateWithNewBaseName(old_name, new_base_name);</summary>
        public static GarreTecName CreateWithNewBaseName (GarreTecName oldName, string newBaseName)
        {
            // The result is always parsed as a base name, so a non-empty suffix makes it fail with
            // NAME_NOT_SCALAR. For example, old "d[7:0]" with new base "q" gives "q[7:0]", which
            // is indexed and therefore rejected.
            return new GarreTecName(newBaseName + oldName.Suffix);
        }

        /* SERIALIZES */
        protected GarreTecName(CyArchiver ar)
        {
        }

        /* Main operations: Contructor, properties, accessors, operators. */
        //
        public bool IsBaseOnly
        {
            get
            {
                return m_isBaseOnly;
            }
        }

        public string UserGivenName
        {
            get
            {
                return m_userGivenName;
            }

            set
            {
                m_userGivenName = value;
                // Every assignment resets and parses again, so the index fields and the error
                // never go stale relative to the stored text.
                MyInitialize();
            }
        }

        // specializations of UserGivenName
        //
        public string LowerCasedName
        {
            get
            {
                // Lazy evaluation.
                //
                if (m_lowerCasedName == null && Error.IsOk && !string.IsNullOrEmpty(m_userGivenName))
                    m_lowerCasedName = m_userGivenName.ToLower();

                return m_lowerCasedName;
            }
        }

        // It is what the user provided as the net-name, but with all indexes removed.  The user
        // might have given all lower case names, or not, however.
        // It contains the base names as the user provided them.
        //
        public string UserGivenBaseName
        {
            get
            {
                return m_userGivenBaseName;
            }
        }

        /// <summary>The parsed canonical form of the underlying user-given name.  This is generated by lexing
        /// and parsing the name.</summary>		
        public string CanonicalName
        {
            get
            {
                // On success, MyInitialize rewrites m_userGivenName into canonical form, so the
                // raw name and the canonical name are the same field. For example, "a[ 3 : 1 ] "
                // becomes "a[3:1]".
                return m_userGivenName;
            }
        }

        public string BaseName
        {
            get
            {
                return m_userGivenBaseName;
            }
        }

        /// <summary>The parsed suffix string.  For example, if the user name was "foo[4:2]", this would return "[4:2]".</summary>
        public string Suffix
        {
            get
            {
                switch (IndexType)
                {
                    case GarreTecNameIndexType.SCALAR:
                            return string.Empty;
                    case GarreTecNameIndexType.INDEX:
                            return string.Format("[{0}]", m_leftIndex);
                    case GarreTecNameIndexType.RANGE:
                            return string.Format("[{0}:{1}]", m_leftIndex, m_rightIndex);
                    default:
                            // This is reached only for an index type outside the three parsed
                            // kinds.
                            return string.Empty;
                }
            }
        }

        public int LeftIndex
        {
            get { return m_leftIndex; }
        }

        public int RightIndex
        {
            get { return m_rightIndex; }
        }

        public bool IsDownTo
        {
            // A single index counts as down-to, because its left and right indexes are equal.
            get { return m_leftIndex >= m_rightIndex; }
        }

        public GarreTecNameIndexType IndexType
        {
            get { return m_indexType; }
        }

        public CyErr Error
        {
            get { return m_pvt_err; }
        }

        public int MinIndex { get { return (m_leftIndex <= m_rightIndex) ? m_leftIndex : m_rightIndex; } }
        public int MaxIndex { get { return (m_leftIndex <= m_rightIndex) ? m_rightIndex : m_leftIndex; } }
        /// <summary>
        /// This is inclusive and independent of direction. For example, "[7:0]" and "[0:7]" both
        /// give 8, and a scalar gives 1 because both indexes are 0.
        /// </summary>
        public int Width { get { return MaxIndex - MinIndex + 1; } }

        public bool IsScalar { get { return IndexType == GarreTecNameIndexType.SCALAR; } }
        public bool IsNotScalar { get { return !(IndexType == GarreTecNameIndexType.SCALAR); } }

        public bool IsNameMissing
        {
            // This is a reference comparison against the shared static error, and it works only
            // because MyInitialize assigns that exact instance.
            get { return (m_pvt_err == m_errNameIsMissing); }
        }

        public bool IsValidOrMissing { get { return Error.IsOK || IsNameMissing; } }
        public bool IsUnnamed { get { return null == UserGivenName; } }

        public bool IsValidIndex(int sigIx)
        {
            return (MinIndex <= sigIx && sigIx <= MaxIndex);
        }

        /* Private helpers */
        //
        private void MySetErr(CyErrorId id, string msg)
        {
            m_pvt_err = new CyErr((int)id, // num
                                   "{0}", msg);
        }

        private int MySkipWhiteSpace(int here)
        {
            // Whitespace is skipped only around index parts, never inside the base name.
            while (here < UserGivenName.Length && char.IsWhiteSpace(UserGivenName[here]))
                here++;
            return here;
        }

        private int MyGetBaseName(int here)
        {
            // An empty base is allowed only for net names; a base-only name falls through and is
            // rejected below. At end of input the indexer would throw, but MyInitialize never
            // calls this with an empty name.
            if (here == UserGivenName.Length || UserGivenName[here] == '[')
            {
                if (!IsBaseOnly)
                {
                    m_userGivenBaseName = null;
                    return here;
                }
            }

            int markBaseNameStart = here;

            // An underscore is accepted as the first character as well as a letter.
            if (!char.IsLetter(UserGivenName[here]) && UserGivenName[here] != '_')
            {
                MySetErr(CyErrorId.INVALID_NAME, string.Format("'{0}' does not start with a letter.", UserGivenName));
                return here;
            }

            here++;

            while (here < UserGivenName.Length)
            {
                char c = UserGivenName[here];
                if (char.IsLetterOrDigit(c) || c == '_')
                {
                    here++;
                    continue;
                }
                else // will name include a delim char?
                {
                    // The scan stops at the first character that cannot be part of an identifier,
                    // and MyInitialize then decides whether that character is legal.
                    break;
                }
            }

            m_userGivenBaseName = UserGivenName.Substring(markBaseNameStart, here - markBaseNameStart);

            //test the base name to see if its a valid identifier (compiles to a verilog ident)
            CyErr ce = CyBasic.IsValidIdentifierName(m_userGivenBaseName);
            if (ce.IsNotOK)
            {
                this.MySetErr(CyErrorId.INVALID_NAME, ce.Message);
            }

            return here;
        }

        private int MyGetInteger(int here, out int result)
        {
            here = MySkipWhiteSpace(here);
            if (here >= UserGivenName.Length)
            {
                MySetErr(CyErrorId.INVALID_NETNAME_SUFFIX, string.Format("'{0}' is missing an index.", UserGivenName));
                // -1 is written only to satisfy the out parameter; the caller checks Error before
                // using it.
                result = -1;
                return here;
            }

            int markStart = here;

            if (!char.IsDigit(UserGivenName[here]))
            {
                MySetErr(CyErrorId.INVALID_INTEGER_INDEX, string.Format("'{0}' contains a malformed index. It does not start with a digit.", UserGivenName));
                result = -1;
                return here;
            }
            here++;

            while (here < UserGivenName.Length && char.IsDigit(UserGivenName[here]))
                here++;

            // Only digits reach this point, so the parse cannot hit a format error. A run of
            // digits too long to fit in an int still throws OverflowException instead of setting
            // an error.
            result = int.Parse(UserGivenName.Substring(markStart, here - markStart));

            return here;
        }

        /// <summary>Matches a single character at 'here' and advances past it on a match.
        /// The check is case-sensitive.</summary>
        /// <param name="skipLeadingWhitespace">When set, whitespace before the character is skipped first.</param>
        /// <returns>True if the character was found.</returns>
        private bool MyMatchChar(ref int here, char ch, bool skipLeadingWhitespace)
        {
            bool result = false;
            if (skipLeadingWhitespace)
                here = MySkipWhiteSpace(here);

            if (here < UserGivenName.Length && UserGivenName[here] == ch)
            {
                result = true;
                here++;
            }
            return result;
        }

        /// <summary>
        /// The fields are reset first so that a parse that stops early leaves defaults rather than
        /// values from the previous name. This method also runs after every assignment and after
        /// deserialization.
        /// </summary>
        private void MyInitialize()
        {
            m_userGivenBaseName = null;
            m_lowerCasedName = null;
            m_indexType = GarreTecNameIndexType.SCALAR;
            m_leftIndex = 0;
            m_rightIndex = 0;
            m_pvt_err = CyErr.OK;

            int idx = 0;

            // Allow a null string to signal that everything is known except the name.
            //
            if (m_userGivenName == null || m_userGivenName.Length == 0 || m_userGivenName.Length == idx)
            {
                m_userGivenName = null;
                m_pvt_err = m_errNameIsMissing;
                return;
            }

            idx = MyGetBaseName(idx);
            if (Error.IsNotOK)
                return;

            // No whitespace is allowed between the base name and '[', so "a [1]" is rejected later
            // as having trailing characters.
            if (MyMatchChar(ref idx, '[', false))
            {
                //must be an index because left bracket present
                idx = MyGetInteger(idx, out m_leftIndex);
                if (Error.IsNotOK)
                    return;

                if (MyMatchChar(ref idx, ']', true))
                {
                    // A single index is stored as a degenerate range, so Min, Max and Width behave
                    // the same way as for a range.
                    m_rightIndex = m_leftIndex;
                    m_indexType = GarreTecNameIndexType.INDEX;
                }
                else if (MyMatchChar(ref idx, ':', true))
                {
                    idx = MyGetInteger(idx, out m_rightIndex);
                    if (Error.IsNotOK)
                        return;

                    if (MyMatchChar(ref idx, ']', true))
                    {
                        m_indexType = GarreTecNameIndexType.RANGE;
                    }
                    else
                    {
                        MySetErr(CyErrorId.INVALID_RIGHT_INDEX, string.Format("'{0}' contains unrecognized characters in the right index or is missing a right bracket.", UserGivenName));
                        return;
                    }
                }
                else
                {
                    MySetErr(CyErrorId.INVALID_LEFT_INDEX, string.Format("'{0}' either contains unrecognized characters in the left index, is missing colon, or is missing a right bracket", UserGivenName));
                    return;
                }
            }

            if (IsNotScalar)
            {
                // Trailing whitespace is allowed only after an index suffix. For a scalar such as
                // "a ", it is reported as trailing characters.
                idx = MySkipWhiteSpace(idx);
            }

            if (idx != UserGivenName.Length)
            {
                MySetErr(CyErrorId.INVALID_NETNAME_SUFFIX, string.Format("'{0}' contains the unexpected trailing characters '{1}'.", UserGivenName, UserGivenName.Substring(idx)));
                return;
            }

            // Base names cannot be indexed.
            if (Error.IsOK && IsBaseOnly && IndexType != GarreTecNameIndexType.SCALAR)
            {
                MySetErr(CyErrorId.NAME_NOT_SCALAR, "Only a scalar (non-indexed) name is allowed.");
                return;
            }

            if (Error.IsOK)
            {
                // The name is rebuilt from its parts, which removes whitespace and leading zeros.
                // For example, "x[007]" becomes "x[7]".
                if (m_userGivenBaseName != null)
                    m_userGivenName = m_userGivenBaseName + Suffix;
                else
                    m_userGivenName = Suffix;
            }
        }

        /// <summary>Fixup the key after deserialization.</summary>
        [CyOnDeserializationFixup]
        protected void Fixup(CyInstanceDesc oldID, CyClassDesc oldCD)
        {
            // Deserialization restores only the raw name and m_isBaseOnly, so everything derived
            // from them is rebuilt here.
            MyInitialize();
        }

        // =========================================================================
        // A set of useful static routines related to valid names.
        // =========================================================================

        private static bool IsValidName(string name, bool isBaseName, out CyErr err)
        {
            // Disregard the results here; the routine will populate 'err'.
            //
            GetNormalName(name, isBaseName, out err);
            return err.IsOK;
        }

        // Used when a name MUST not have any indexes.
        //
        public static bool IsValidBaseName(string name)
        {
            CyErr err;
            return IsValidBaseName(name, out err);
        }

        public static bool IsValidBaseName(string name, out CyErr err)
        {
            return IsValidName(name, true, out err);
        }

        // Used when a path is given, possibly indexed.
        //
        public static bool IsValidNetName(string name)
        {
            CyErr err;
            return IsValidNetName(name, out err);
        }

        public static bool IsValidNetName(string name, out CyErr err)
        {
            return IsValidName(name, false, out err);
        }

        /// <summary>
        /// The value is fixed here; nothing in this class enforces it while parsing.
        /// </summary>
        public static int MaxBusSize { get { return 1023; } }


        // ----------------------------------------
        // Support normalization, too.
        // ----------------------------------------
        //

        private static bool IsNormalName(string name, bool isBaseName, out CyErr err)
        {
            string normal_name = GetNormalName(name, isBaseName, out err);
            // The Trim comparison lets a name that differs from its normal form only by
            // surrounding whitespace still count as normal.
            return err.IsOK && (normal_name == name || normal_name == name.Trim());
        }

        public static bool IsNormalBaseName(string name)
        {
            CyErr err;
            return IsNormalBaseName(name, out err);
        }

        public static bool IsNormalBaseName(string name, out CyErr err)
        {
            return IsNormalName(name, true, out err);
        }

        public static bool IsNormalNetName(string name)
        {
            CyErr err;
            return IsNormalNetName(name, out err);
        }

        public static bool IsNormalNetName(string name, out CyErr err)
        {
            return IsNormalName(name, false, out err);
        }

        /// <summary>If valid (in the error sense), returns NormalName, otherwise returns null.</summary>
        private static string GetNormalName(string name, bool isBaseName, out CyErr err)
        {
            // The name is always parsed as a net name so that indexes are accepted; the base-name
            // restriction is applied separately below, which gives a different error message.
            GarreTecName cyname = new GarreTecName(name, GarreTecNameType.NETNAME);	// does all the validation work at its constructor.
            if (cyname.Error.IsNotOK)
            {
                err = cyname.Error;
                return null;
            }

            if (isBaseName && cyname.IsNotScalar)
            {
                err = new CyErr("'{0}' is an indexed name, not a simple name."
                                , name);
                return null;
            }

            err = CyErr.OK;
            return cyname.CanonicalName;
        }

        public static string GetNormalBaseName(string name)
        {
            CyErr err;
            return GetNormalBaseName(name, out err);
        }

        public static string GetNormalBaseName(string name, out CyErr err)
        {
            return GetNormalName(name, true, out err);
        }

        public static string GetNormalNetName(string name)
        {
            CyErr err;
            return GetNormalNetName(name, out err);
        }

        public static string GetNormalNetName(string name, out CyErr err)
        {
            return GetNormalName(name, false, out err);
        }

        public int CompareSpecificity(GarreTecName otherName)
        {
            int compare = 0;

            // A name that has a base counts as more specific (-1) than one that is only a suffix;
            // in every other case the result is 0.
            if (UserGivenBaseName != null && otherName.UserGivenBaseName == null)
                compare = -1;
            if (UserGivenBaseName == null && otherName.UserGivenBaseName != null)
                compare = 1;

            return compare;
        }

        /// <summary>
        /// Creates a deep copy of this object.
        /// </summary>
        /// <returns>
        /// A new, separate copy of this object.
        /// </returns>
        public GarreTecName Clone()
        {
            return new GarreTecName(this);
        }

        /// <summary>
        /// Overrides System.ICloneable.Clone
        /// </summary>
        /// <returns>
        /// A new, separate copy of this object.
        /// </returns>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Overrides System.Object.ToString
        /// </summary>
        /// <returns>
        /// The canonical name of this object as a string.
        /// </returns>
        public override string ToString()
        {
            return CanonicalName;
        }
    }
};
