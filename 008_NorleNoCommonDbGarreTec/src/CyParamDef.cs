/*
 * Holds the definition of one named parameter: its expression type, default expression, visibility
 * expression, display placement (tab, category, description), validators and a set of boolean
 * flags. The Create overloads all funnel into the full-argument Create. That overload constructs
 * the object, gives it a parsed GarreTecName, adds it to the owning CyParamDefSet and returns that
 * set's error. Cloning copies every field except the resolved type object, and maps the parent set
 * through the clone helper. When loading from an archive, DeserializationFixup records the stored
 * class version and upgrades flags and names. PostDeserializeFixup then resolves the type from its
 * stored name and uses that recorded version, so it must run after DeserializationFixup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Defines a parameter by name, default value, and visibility.</summary>
    [DebuggerDisplay("CanonicalName={CanonicalName}")]
    [Guid("7DF94FFC-66DC-41f8-B883-0DE7A950B4E9")]
    [CyTypeMapper]
    [CySerializable(Version = 13)]
    public class CyParamDef
    {
        /// <summary>
        /// The constructors leave this null. Create assigns it through pvt_SetUserGivenName, the
        /// clone constructor copies it, and otherwise it comes from the archive, since it is not
        /// marked non-serializable.
        /// </summary>
        private GarreTecName m_name;

        /// <summary>
        /// Not archived, so after loading it is rebuilt from m_typeName in PostDeserializeFixup;
        /// the clone constructor also leaves it null.
        /// </summary>
        [CyNonSerializable]
        private CyExprType m_type;

        /// <summary>
        /// Optional display name for the type; when non-empty, DisplayTypeName prefers it over
        /// m_typeName.
        /// </summary>
        private string m_simpleTypeName;
        
        /// <summary>
        /// Class version found in the archive, set only by DeserializationFixup; it stays zero on
        /// objects that were never deserialized.
        /// </summary>
        [CyNonSerializable]
        private uint m_deserializedVersion;

        /// <summary>
        /// Archived name of the expression type, kept in step with m_type by the constructor and
        /// pvt_SetExprType but not by pvt_SetExprTypeOnly.
        /// </summary>
        private string m_typeName;
        private string m_defaultExpr;
        private string m_tabName;
        private string m_categoryName;
        private string m_description;
        private CyVector<CyParamValidator> m_validators;
        private bool m_displayOnHover;
        private bool m_isReadOnly;
        private bool m_isHardware;        // A GUI hint referring to design-time parameters that will have run-time affects.
        /// <summary>
        /// Visibility is held as an expression string rather than a bool; the Create overloads fill
        /// it from CyExprTypeBool.GetBoolStr, and DeserializationFixup converts older archives'
        /// bool visibility into this form.
        /// </summary>
        private string m_isVisibleExpr;
        private bool m_isFormal;
        private bool m_isBuiltin;
        private bool m_isFrozenDefinition;
        private bool m_isDisplayEvaluated;
        private bool m_isEvalOnCopy;
        private bool m_isRangeCheck;

        private CyParamDefSet m_paramDefSet;        // Pointer back to parent.  May be NULL in some cases.

        public static CyErr Create(CyParamDefSet paramDefSet, string name, CyExprType type, string expr, bool isFormal)
        {
            // The short form sets every flag false except range checking, derives visibility from
            // isFormal, and puts the parameter on the "Basic" tab in the "Misc" category with an
            // empty description and no validators.
            return Create(paramDefSet, name, type, expr, false, false, false, CyParamDef.GetDefaultIsVisibleExpr(isFormal), isFormal, false, false, false, false, true, "Basic", "Misc", "", null);
        }

        public static CyErr Create(CyParamDefSet paramDefSet, string name, CyExprType expType, string defaultExpr, CyParamAttr attributes, string tabName, string categoryName, string description, IEnumerable<CyParamValidator> validators)
        {
            // Each flag is a single bit test on attributes; for example ReadOnly | Formal yields
            // isReadOnly and isFormal true and all other flags false, and the Visible bit is
            // turned into the string form of a bool for the visibility expression.
            return Create(paramDefSet,
                           name,
                           expType,
                           defaultExpr,
                           (attributes & CyParamAttr.DisplayOnHover) == CyParamAttr.DisplayOnHover,
                           (attributes & CyParamAttr.ReadOnly) == CyParamAttr.ReadOnly,
                           (attributes & CyParamAttr.Hardware) == CyParamAttr.Hardware,
                           CyExprTypeBool.GetBoolStr((attributes & CyParamAttr.Visible) == CyParamAttr.Visible),
                           (attributes & CyParamAttr.Formal) == CyParamAttr.Formal,
                           (attributes & CyParamAttr.Builtin) == CyParamAttr.Builtin,
                           (attributes & CyParamAttr.FrozenDefinition) == CyParamAttr.FrozenDefinition,
                           (attributes & CyParamAttr.DisplayEvaluated) == CyParamAttr.DisplayEvaluated,
                           (attributes & CyParamAttr.EvalOnCopy) == CyParamAttr.EvalOnCopy,
                           (attributes & CyParamAttr.RangeCheck) == CyParamAttr.RangeCheck,
                           tabName,
                           categoryName,
                           description,
                           validators);
        }

        // The bulk of all Create methods.
        //
        public static CyErr Create(CyParamDefSet paramDefSet,
                                    string name,
                                    CyExprType expType,
                                    string defaultExpr,
                                    bool displayOnHover,
                                    bool isReadOnly,
                                    bool isHardware,
                                    string isVisibleExpr,
                                    bool isFormal,
                                    bool isBuiltin,
                                    bool isFrozenDefinition,
                                    bool isDisplayEvaluated,
                                    bool isEvalOnCopy,
                                    bool isRangeCheck,
                                    string tabName,
                                    string categoryName,
                                    string description,
                                    IEnumerable<CyParamValidator> validators)
        {
            // The name is set after construction because the constructors leave m_name null.
            CyErr pvt_err;
            CyParamDef newParam = new CyParamDef(paramDefSet,
                                   expType,
                                   defaultExpr,
                                   displayOnHover,
                                   isReadOnly,
                                   isHardware,
                                   isVisibleExpr,
                                   isFormal,
                                   isBuiltin,
                                   isFrozenDefinition,
                                   isDisplayEvaluated,
                                   isEvalOnCopy,
                                   isRangeCheck,
                                   tabName,
                                   categoryName,
                                   description,
                                   validators);
            // Parsing happens inside GarreTecName in base-name mode; an empty, malformed or
            // indexed name is not rejected here but recorded in the name's Error.
            newParam.pvt_SetUserGivenName(name);

            // paramDefSet must be non-null here, since Add is called on it; the caller gets only
            // the set's error back and no reference to the new definition.
            pvt_err = paramDefSet.Add(newParam);
            return pvt_err;
        }

        /// <summary>
        /// 'copy' Must not be null.  Creates a new parameter from 'copy' and adds it
        /// to 'paramDefSet'.</summary>
        public static CyErr Create(CyParamDefSet paramDefSet, CyParamDef copy)
        {
            // The validator vector goes through CyVector.Clone and is passed on as an array, and
            // the constructor then builds its own vector from that array.
            CyVector<CyParamValidator> cloneValidators = CyVector<CyParamValidator>.Clone(copy.m_validators);

            // Only the user-given name string is passed, so the new definition parses a fresh
            // GarreTecName; copy.m_type is passed as-is, so both definitions refer to the same
            // type object.
            return Create(paramDefSet,
                           copy.m_name.UserGivenName,
                           copy.m_type,
                           copy.m_defaultExpr,
                           copy.m_displayOnHover,
                           copy.m_isReadOnly,
                           copy.m_isHardware,
                           copy.m_isVisibleExpr,
                           copy.m_isFormal,
                           copy.m_isBuiltin,
                           copy.m_isFrozenDefinition,
                           copy.m_isDisplayEvaluated,
                           copy.m_isEvalOnCopy,
                           copy.m_isRangeCheck,
                           copy.TabName,
                           copy.CategoryName,
                           copy.Description,
                           cloneValidators.ToArray());
        }

        // ========================================
        // Main operations: Constructor, accessors.
        // ========================================
        protected CyParamDef(CyParamDefSet paramDefSet,
                              CyExprType expType,
                              string defaultExpr,
                              bool displayOnHover,
                              bool isReadOnly,
                              bool isHardware,
                              string isVisibleExpr,
                              bool isFormal,
                              bool isBuiltin,
                              bool isFrozenDefinition,
                              bool isDisplayEvalutated,
                              bool isEvalOnCopy,
                              bool isRangeCheck,
                              string tabName,
                              string categoryName,
                              string description,
                              IEnumerable<CyParamValidator> validators)
        {
            // Callers must assign a name before any name accessor is used, as those dereference
            // m_name.
            m_name = null;
            m_type = expType;
            m_simpleTypeName = "";
            // A null type leaves the type name null too, as happens in the serialization
            // constructor before archived values are loaded.
            m_typeName = (expType != null) ? expType.Name : null;
            m_defaultExpr = defaultExpr;
            // A fresh vector is always created so the object never holds the caller's collection;
            // null validators just leave it empty.
            m_validators = new CyVector<CyParamValidator>();
            if (validators != null)
                m_validators.AddRange(validators);
            m_displayOnHover = displayOnHover;
            m_isReadOnly = isReadOnly;
            m_isHardware = isHardware;
            m_isVisibleExpr = isVisibleExpr;
            m_isFormal = isFormal;
            m_isBuiltin = isBuiltin;
            m_isFrozenDefinition = isFrozenDefinition;
            m_isDisplayEvaluated = isDisplayEvalutated;
            m_isEvalOnCopy = isEvalOnCopy;
            m_isRangeCheck = isRangeCheck;
            m_tabName = tabName;
            m_categoryName = categoryName;
            m_description = description;
            m_paramDefSet = paramDefSet;
        }

        /// <summary>Serialization.</summary>
        protected CyParamDef(CyArchiver ar)
            : this(null, null, null, false, false, false, "false", false, false, false, false, false, true, "Basic", "Misc", "", null)
        {
        }

        protected CyParamDef(CyParamDef src, ICyCloneHelper helper)
        {
            // Records src and this copy in the helper's map before any field is copied.
            helper.AddToMap(src, this);
            // ExprType returns null on the copy until pvt_SetExprType or pvt_SetExprTypeOnly is
            // called; only the type name is carried over.
            m_type = null;
            // GarreTecName's copy constructor copies the parsed fields directly, without parsing
            // the name again.
            m_name = new GarreTecName(src.m_name);
            m_simpleTypeName = src.m_simpleTypeName;
            m_typeName = src.m_typeName;
            m_defaultExpr = src.m_defaultExpr;
            m_tabName = src.m_tabName;
            m_categoryName = src.m_categoryName;
            m_description = src.m_description;

            // Each validator is cloned.
            //
            m_validators = new CyVector<CyParamValidator>(src.m_validators.Count);
            // The vector is sized to src's count up front, and each entry is that validator's own
            // Clone result.
            foreach (CyParamValidator pv in src.m_validators)
                m_validators.Add(pv.Clone());

            m_displayOnHover = src.m_displayOnHover;
            m_isReadOnly = src.m_isReadOnly;
            m_isHardware = src.m_isHardware;     // A GUI hint only for design-time parameters that will have run-time affects.
            m_isVisibleExpr = src.m_isVisibleExpr;
            m_isFormal = src.m_isFormal;
            m_isBuiltin = src.m_isBuiltin;
            m_isFrozenDefinition = src.m_isFrozenDefinition;
            m_isDisplayEvaluated = src.m_isDisplayEvaluated;
            m_isEvalOnCopy = src.m_isEvalOnCopy;
            m_isRangeCheck = src.m_isRangeCheck;
            // The parent is whatever the helper returns for src's set, so the copy points into the
            // cloned structure the helper maintains.
            m_paramDefSet = (CyParamDefSet)helper.GetClonedItem(src.m_paramDefSet);
        }

        /// <summary>
        /// Entry point for the clone framework; it only delegates to the clone constructor.
        /// </summary>
        [CyClonerV2]
        private CyParamDef Cloner(ICyCloneHelper helper)
        {
            CyParamDef cloned = new CyParamDef(this, helper);
            return cloned;
        }

        public GarreTecName Name
        {
            get { return m_name; }
        }

        public string UserGivenName
        {
            // Throws NullReferenceException if no name has been assigned, since m_name starts
            // null.
            get { return m_name.UserGivenName; }
        }

        internal void pvt_SetUserGivenName(string name)
        {
            // A new GarreTecName replaces the old one rather than changing it, so anyone holding
            // the previous name object keeps it unchanged.
            GarreTecName newName = new GarreTecName(name);
            m_name = newName;
        }

        /// <summary>The canonical name of this parameter.</summary>
        public string CanonicalName
        {
            get { return m_name.CanonicalName; }
        }

        public string LowerCasedName
        {
            // GarreTecName computes this lazily and only when the name has no error and is not
            // empty; otherwise it is null.
            get { return m_name.LowerCasedName; }
        }

        public string SimpleTypeName
        {
            get { return m_simpleTypeName; }
            set { m_simpleTypeName = value; }
        }

        public string DisplayTypeName
        {
            // Example: simple name "Color" with type name "int" shows "Color"; a null or empty
            // simple name falls back to the type name.
            get { return HasSimpleTypeName() ? m_simpleTypeName : m_typeName; }
        }

        public bool HasSimpleTypeName()
        {
            bool retVal = true;
            if (string.IsNullOrEmpty(m_simpleTypeName))
            {
                retVal = false;
            }
            return retVal;
        }

        public CyExprType ExprType
        {
            get { return m_type; }
        }

        /// <summary>
        /// Replaces the type and keeps the archived type name in step; a null type clears the name.
        /// </summary>
        internal void pvt_SetExprType(CyExprType type)
        {
            m_type = type;
            m_typeName = (type != null) ? type.Name : null;
        }
        /// <summary>
        /// Changes only the resolved type, leaving m_typeName, and so TypeName and DisplayTypeName,
        /// as they were.
        /// </summary>
        internal void pvt_SetExprTypeOnly(CyExprType type)
        {
            m_type = type;
        }

        public string DefaultExpr
        {
            get { return m_defaultExpr; }
            set { m_defaultExpr = value; }
        }

        internal void pvt_SetDefaultExpr(string expr)
        {
            m_defaultExpr = expr;
        }

        /// <summary>The name of the expression type of this parameter.</summary>
        public string TypeName
        {
            get { return m_typeName; }
        }

        /// <summary>Was: "Tab" or "DisplayTab".</summary>
        public string TabName
        {
            get { return m_tabName; }
        }

        internal void pvt_SetTabName(string tabName)
        {
            m_tabName = tabName;
        }

        /// <summary>Was: "Category" or "DisplayCategory".</summary>
        public string CategoryName
        {
            get { return m_categoryName; }
        }

        internal void pvt_SetCategoryName(string catName)
        {
            m_categoryName = catName;
        }

        /// <summary>The validators that come along with this parameter.</summary>
        public IEnumerable<CyParamValidator> Validators
        {
            // Returns the internal vector itself, not a copy.
            get { return m_validators; }
        }

        public int ValidatorCount
        {
            get { return m_validators.Count; }
        }

        public void AddValidator(CyParamValidator validator)
        {
            m_validators.Add(validator);
        }

        public void ClearValidators()
        {
            m_validators.Clear();
        }

        /// <summary>
        /// Takes the given vector as the internal list instead of copying it, so changes made
        /// through either reference are shared.
        /// </summary>
        public void pvt_SetValidators(CyVector<CyParamValidator> validators)
        {
            m_validators = validators;
        }


        /// <summary>Was: "DisplaySetting == "Hover"" .  Sometimes, parameters want to be
        /// specified somewhere other than their normal place (e.g.: via a hover-dialog that
        /// is created on-the-fly.</summary>
        public bool IsDisplayOnHover
        {
            get { return m_displayOnHover; }
        }

        internal void pvt_SetDisplayOnHover(bool disOnHov)
        {
            m_displayOnHover = disOnHov;
        }

        public bool IsReadOnly
        {
            get { return m_isReadOnly; }
        }

        internal void pvt_SetIsReadOnly(bool readOnly)
        {
            m_isReadOnly = readOnly;
        }

        public bool IsHardware	// A GUI hint referring to design-time parameters that will have run-time affects.
        {
            get { return m_isHardware; }
        }

        internal void pvt_SetIsHardware(bool hardware)
        {
            m_isHardware = hardware;
        }

        /// <summary>
        /// For example, isFormal true yields the string form of true, so formal parameters default
        /// to a true visibility expression and others to false.
        /// </summary>
        public static string GetDefaultIsVisibleExpr(bool isFormal)
        {
            return CyExprTypeBool.GetBoolStr(isFormal);
        }

        public string IsVisibleExpr
        {
            get
            { 
                return m_isVisibleExpr;
            }
        }

        internal void pvt_SetIsVisibleExpr(string visibleExpr)
        {
            m_isVisibleExpr = visibleExpr;
        }

        /// <summary>(formal-call-parameter):  Was: "Visible" property.  Both build/hover and generic.  Also "Builtin" + this = "Preset"</summary>
        public bool IsFormal
        {
            get { return m_isFormal; }
        }

        internal void pvt_SetIsFormal(bool formal)
        {
            m_isFormal = formal;
        }

        /// <summary>Was "BuiltinDynamic" and "BuiltinStore."</summary>
        public bool IsBuiltin
        {
            get { return m_isBuiltin; }
        }

        internal void pvt_SetIsBuiltin(bool builtin)
        {
            m_isBuiltin = builtin;
        }

        /// <summary>Was "BuiltInStore += BuiltinFrozen".</summary>
        public bool IsFrozenDefinition
        {
            get { return m_isFrozenDefinition; }
        }

        internal void pvt_SetIsFrozenDefinition(bool frozenDefinition)
        {
            m_isFrozenDefinition = frozenDefinition;
        }

        /// <summary>Was: m_isEvaluating "BuiltinDynamic += BuiltinDisplayEvaluated".</summary>
        public bool IsDisplayEvaluated
        {
            get { return m_isDisplayEvaluated; }
        }

        internal void pvt_SetIsDisplayEvaluated(bool displayEvaluated)
        {
            m_isDisplayEvaluated = displayEvaluated;
        }

        /// <summary>Was "BuiltinDynamic += BuildinEvalOnCopy"</summary>
        public bool IsEvalOnCopy
        {
            get { return m_isEvalOnCopy; }
        }

        internal void pvt_SetIsEvalOnCopy(bool evalOnCopy)
        {
            m_isEvalOnCopy = evalOnCopy;
        }

        /// <summary>Was "BuiltinDynamic += BuildinRangeCheck"</summary>
        public bool IsRangeCheck
        {
            get { return m_isRangeCheck; }
        }

        internal void pvt_IsSetRangeCheck(bool rangeCheck)
        {
            m_isRangeCheck = rangeCheck;
        }

        /// <summary>Was: "Description" or "DisplayDescription".</summary>
        public string Description
        {
            get { return m_description; }
        }

        internal void pvt_SetDescription(string descr)
        {
            m_description = descr;
        }

        public CyParamDefSet ParamDefSet
        {
            get { return m_paramDefSet; }
        }

        /// <summary>Resolves the expression type after deserialization and upgrades
        /// values stored by older versions.</summary>
        public void PostDeserializeFixup(CyExprTypeMgr typeMgr)
        {
            // The type is looked up by the archived type name.
            m_type = typeMgr.GetExprType(m_typeName);
            if (m_type == null)
            {
                // An unknown type name falls back to the manager's IntType.
                m_type = typeMgr.IntType;

                // For archives before version 9, the unresolved stored name moves to
                // m_simpleTypeName and the type name becomes the integer type's. For example, a
                // stored "Color" then still shows as "Color" through DisplayTypeName.
                if (m_deserializedVersion < 9)
                {
                    m_simpleTypeName = m_typeName;
                    m_typeName = m_type.Name;
                }
            }

            // m_type has to be resolved above before this check, since the string-type test
            // depends on it; defaults saved before version 7 go through
            // CyParam.MigrateStringParam.
            if (m_type.IsStringType)
            {
                if (m_deserializedVersion < 7)
                {
                    m_defaultExpr = CyParam.MigrateStringParam(m_defaultExpr);
                }
            }

            // A null description becomes empty, so Description returns non-null after this call.
            if (m_description == null)
                m_description = "";
        }

        /// <summary>
        /// Each block runs when the archive's class version is below its threshold, so an old
        /// archive passes through every later step in order. For example, a version 4 archive gets
        /// the 5, 6, 8, 9, 10 and 13 steps.
        /// </summary>
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            // Stored for PostDeserializeFixup, which upgrades the type and the default expression
            // based on it.
            m_deserializedVersion = oldCD.Version;

            // Before version 3 these four flags are forced false whatever was read.
            if (oldCD.Version < 3)
            {
                m_isBuiltin = false;
                m_isFrozenDefinition = false;
                m_isDisplayEvaluated = false;
                m_isEvalOnCopy = false;
            }

            if (oldCD.Version < 4)
            {
                // Only the INSTANCE_NAME parameter gains a validator that calls IsAssignableName
                // on its own value.
                if (m_name.CanonicalName == "INSTANCE_NAME")
                    m_validators.Add(new CyParamValidator("IsAssignableName($INSTANCE_NAME)", "Illegal instance name -- malformed or already in use"));
            }

            if (oldCD.Version < 5)
            {
                // These five names have hover display switched off.
                if (m_name.CanonicalName == "INSTANCE_NAME"
                    || m_name.CanonicalName == "CY_MAJOR_VERSION"
                    || m_name.CanonicalName == "CY_MINOR_VERSION"
                    || m_name.CanonicalName == "CY_COMPONENT_NAME"
                    || m_name.CanonicalName == "CY_COMPONENT_FULL_NAME")
                {
                    m_displayOnHover = false;
                }
            }

            if (oldCD.Version < 6)
            {
                // Only built-in definitions on a tab named "Builtin" are renamed to "Built-in".
                if (m_isBuiltin && m_tabName == "Builtin")
                    m_tabName = "Built-in";
            }

            if (oldCD.Version < 8)
            {
                // Applies the version 5 rule again, so archives at versions 5 to 7 also lose hover
                // display for these five names.
                if (m_name.CanonicalName == "INSTANCE_NAME"
                    || m_name.CanonicalName == "CY_MAJOR_VERSION"
                    || m_name.CanonicalName == "CY_MINOR_VERSION"
                    || m_name.CanonicalName == "CY_COMPONENT_NAME"
                    || m_name.CanonicalName == "CY_COMPONENT_FULL_NAME")
                {
                    m_displayOnHover = false;
                }
            }

            if (oldCD.Version < 9)
            {
                if (m_name.CanonicalName == "INSTANCE_NAME") {
                    // INSTANCE_NAME's default becomes an expression calling GetShortInstanceName.
                    m_defaultExpr = "`=GetShortInstanceName()`";
                }
            }

            if (oldCD.Version < 10)
            {
                // Range checking is turned on, the same default that the serialization constructor
                // passes.
                m_isRangeCheck = true;
            }

            // Uses the recorded version, which equals oldCD.Version at this point.
            if (m_deserializedVersion < 13)
            {
                // Older versions stored visibility as a plain bool field.
                //
                bool isInvisible = inst.HasField(oldCD, "m_isVisible") ? (bool)inst.GetFieldValue("m_isVisible", oldCD) : m_isFormal;

                if (oldCD.Version < 12)
                {
                    // Before version 12, definitions that are not built-in ignore the stored value
                    // and take the formal flag; for example, a formal non-built-in parameter ends
                    // up with the string for true.
                    if (!m_isBuiltin)
                        isInvisible = m_isFormal;
                }

                // The bool is stored in string form to fit the expression-based visibility field.
                m_isVisibleExpr = CyExprTypeBool.GetBoolStr(isInvisible);
            }
        }
    }
};
