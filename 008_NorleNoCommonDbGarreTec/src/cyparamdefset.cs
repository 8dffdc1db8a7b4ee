using System;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Encapsulate a set of parameter definitions.
    /// </summary>
    [Guid("B1807A24-9C66-4c3a-A656-DEF85BDA2254")]
    [CySerializable(Version=2)]
    [CyTypeMapper]
    public class CyParamDefSet : CyUndoObjImpl, ICyCloneable<CyParamDefSet>, ICloneable, ICyHdlNameProvider
    {
        #region Members

        /// <summary>
        /// Keys are each definition's CanonicalName. Lookups by name go through this dictionary's
        /// own key comparison, so IsInUseHdlNameInParamDefSet is what catches names that differ
        /// only in case or surrounding spaces.
        /// </summary>
        CySortedDictionary<string, CyParamDef> m_paramDefs;     // by canonical name
        CySsModel m_document;                    // The document that this parameter applies to (transient)
        /// <summary>
        /// Not serialized. PostDeserializeFixup must rebuild this and m_eval after loading or deep
        /// cloning, or both stay null.
        /// </summary>
        [CyNonSerializable]
        CyParamSet m_defaultValues;              // Transient list of default values evaluated for current parameters.
        [CyNonSerializable]
        ICyExprEval m_eval;                      // Evaluator

        #endregion

        #region Constructors

        /// <summary>
        /// The document must already belong to a project, because the evaluator is built from its
        /// project's aggregate type manager.
        /// </summary>
        public CyParamDefSet(CySsModel document)
        {
            m_paramDefs = new CySortedDictionary<string, CyParamDef>();
            m_document = document;
            m_defaultValues = new CyParamSet();
            m_eval = CyExprEval.Create(document.Project.AggTypeMgr);
        }

        /// <summary>
        /// Serialization Constructor
        /// </summary>
        /// <param name="ar"></param>
        protected CyParamDefSet(CyArchiver ar)
            : base(ar)
        {

        }

        /// <summary>
        /// Fast clone constructor
        /// </summary>
        /// <param name="src"></param>
        /// <param name="helper"></param>
        protected CyParamDefSet(CyParamDefSet src, ICyCloneHelper helper)
            : base(src, helper)
        {
            // Each definition is cloned through the helper, so clones that are shared elsewhere in
            // the same clone graph resolve to one copy. The default values and the evaluator are
            // not copied here.
            m_paramDefs = new CySortedDictionary<string,CyParamDef>();
            foreach(KeyValuePair<string, CyParamDef> kvp in src.m_paramDefs)
            {
                m_paramDefs.Add(kvp.Key, (CyParamDef) helper.GetClonedItem(kvp.Value));
            }
            // The document goes through the helper too, so a clone points at the cloned document
            // when that document is part of the same clone.
            m_document = (CySsModel) helper.GetClonedItem(src.m_document);
        }

        [CyClonerV2]
        CyParamDefSet Cloner(ICyCloneHelper helper)
        {
            CyParamDefSet candidate = new CyParamDefSet(this, helper);
            return candidate;
        }

        #endregion

        #region Private

        private CyParamSet CreateParamSetWithDefaultValues()
        {
            CyParamSet paramSet = new CyParamSet();
            RepopulateWithDefaultValues(paramSet);
            return paramSet;
        }

        /// <summary>
        /// The set is cleared first, so calling this again never leaves duplicates or entries for
        /// definitions that have since been removed.
        /// </summary>
        private void RepopulateWithDefaultValues(CyParamSet paramSet)
        {
            // clear params
            paramSet.ClearParams();

            // populate
            foreach (CyParamDef def in m_paramDefs.Values)
            {
                // This only creates the entries. Unlike AddDefaultValueParam, it does not evaluate
                // the default expressions.
                CyParam.Create(paramSet, def);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Create an expression context for evaluating expressions in the context of this parameter def set.
        /// </summary>
        /// <returns></returns>
        internal ICyExprContext CreateContext()
        {
            // Every call returns a new context for this set.
            return new CyParamDefChain(this);
        }

        /// <summary>
        /// Enumerate parameter definitions. DONT USE THI SFUNCTION FOR CHECKING WHETHER A GIVEN
        /// PARAMETER DEF NAME IS IN USE OR NOT. USE IsNameAvailable() instead.
        /// </summary>
        public IEnumerable<CyParamDef> ParamDefs
        {
            get { return m_paramDefs.Values; }
        }

        /// <summary>
        /// Enumerate parameter definition names
        /// </summary>
        public IEnumerable<string> ParamDefNames
        {
            get { return m_paramDefs.Keys; }
        }

        /// <summary>
        /// Return count of ParamDefs
        /// </summary>
        public int ParamDefCount
        {
            get { return m_paramDefs.Count; }
        }

        /// <summary>
        /// Get default params with values evaluated from default expressions of parameter definitions. 
        /// This is useful for resetting params to defaults.
        /// </summary>
        public CyParamSet DefaultValueParams
        {
            get { return m_defaultValues; }
        }

        /// <summary>
        /// Get Project
        /// </summary>
        public ICyComponentManager Project
        {
            get { return m_document.Project; }
        }

        /// <summary>
        /// Get document.
        /// </summary>
        public CySsModel Document
        {
            get { return m_document; }
        }

        /// <summary>
        /// Remove parameter
        /// </summary>
        /// <param name="paramDefName"></param>
        public void Remove(string paramDefName)
        {
            // If the name is absent, both removals are expected to do nothing. Definitions and
            // default values are kept in step by name.
            m_paramDefs.Remove(paramDefName);
            RemoveDefaultValueParam(paramDefName);
        }

        /// <summary>
        /// Get parameter definition by name
        /// </summary>
        /// <param name="paramDefName"></param>
        /// <returns></returns>
        public CyParamDef this[string paramDefName]
        {
            get
            {
                CyParamDef result;
                if (TryGetValue(paramDefName, out result))
                {
                    return result;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Determine if parameter collection contains the named parameter definition.
        /// </summary>
        /// <param name="paramDefName"></param>
        /// <returns></returns>
        public bool ContainsParamDef(string paramDefName)
        {
            CyParamDef def;
            return TryGetValue(paramDefName, out def);
        }

        /// <summary>
        /// Try to get the named param def.
        /// </summary>
        /// <param name="paramDefName">Name of param def</param>
        /// <param name="def">else NULL</param>
        /// <returns>true if found param def with named, false otherwise</returns>
        private bool TryGetValue(string paramDefName, out CyParamDef def)
        {
            return m_paramDefs.TryGetValue(paramDefName, out def);
        }

        /// <summary>
        /// The name check runs before insertion. The dictionary Add would throw on an exact
        /// duplicate key but would accept a name that differs only in case.
        /// </summary>
        internal CyErr Add(CyParamDef def)
        {
            // already in use?
            CyErr err = IsNameAvailable(def.CanonicalName);
            if (err.IsNotOK)
            {
                return err;
            }

            m_paramDefs.Add(def.CanonicalName, def);
            // An error from evaluating the default expression is dropped here. The definition is
            // still added with a default entry that holds no evaluated value.
            AddDefaultValueParam(def);
            return CyErr.Ok;
        }

        public string GenerateDefaultParamName()
        {
            string baseName = "param";
            // The definition count is passed in, presumably as a starting suffix. The helper
            // checks availability through this class's IsNameAvailable.
            return CyCentralHdlNameHelper.GetAvailableHdlName(this, baseName, ParamDefCount);
        }

        private void RemoveDefaultValueParam(string paramName)
        {
            m_defaultValues.Remove(paramName);
        }

        private CyErr AddDefaultValueParam(CyParamDef def)
        {
            // The entry is created before evaluation, so it exists even when evaluation fails and
            // the value assignment below is skipped.
            CyParam.Create(m_defaultValues, def);

            CyErr err = CyErr.OK;  // initially no error
            CyExprItem exprItem;
            var context = CreateContext();

            // String defaults are treated as text with embedded expressions and interpolated.
            // Other types are parsed and evaluated as one expression of the definition's type.
            if (def.ExprType.IsStringType)
            {
                // If this is a string type, interpolate
                exprItem = new CyExprItem(def.ExprType, def.DefaultExpr);
                exprItem.SetValue(m_eval.Interpolate(def.DefaultExpr, context));
            }
            else
            {
                // Evaluate default expression with empty env
                exprItem = m_eval.Evaluate(def.ExprType, def.DefaultExpr, context);
            }

            // On error the entry keeps its freshly created state, and the caller receives the
            // error.
            if (exprItem.ValueType.IsErrorType)
            {
                // report error
                err = exprItem.GetValueAsError();
            }
            else
            {
                // assign param type.
                m_defaultValues[def.CanonicalName].SetValue(exprItem);
            }

            // Assign default value
            return err;
        }

        #region Setters

        public CyErr SetParamDefUserGivenName(string oldName, string newName)
        {
            CyErr err = CyErr.Ok;

            // anything changed?
            if (newName != oldName)
            {
                // Throws KeyNotFoundException if oldName is not a current key.
                CyParamDef def = m_paramDefs[oldName];

                // name change in case?
                if (!oldName.Equals(newName, StringComparison.OrdinalIgnoreCase))
                {
                    // is name usable?
                    err = IsNameAvailable(newName);
                }

                // If the name is rejected, nothing is changed.
                if (err.IsOk)
                {
                    // Set name
                    def.pvt_SetUserGivenName(newName);

                    // update default values
                    // remove old and add new since didn't bother trying to determine if only changed in case
                    m_paramDefs.Remove(oldName);
                    // The definition is re-keyed under its new canonical name, so later lookups
                    // must use the new name. The removal has to come first, or a case-only rename
                    // would be left under its stale key.
                    m_paramDefs.Add(def.CanonicalName, def);

                    // default values
                    RemoveDefaultValueParam(oldName);
                    // The returned error is ignored, so a rename always succeeds once the name has
                    // been accepted.
                    AddDefaultValueParam(def);
                }
            }

            return err;
        }

        public void SetParamDefExprType(string pdName, CyExprType type)
        {
            // The default must be re-evaluated after any type change, because the evaluation path
            // depends on the type.
            m_paramDefs[pdName].pvt_SetExprType(type);
            RemoveDefaultValueParam(pdName);
            AddDefaultValueParam(m_paramDefs[pdName]);
        }

        public void SetParamDefExprTypeOnly(string pdName, CyExprType type)
        {
            m_paramDefs[pdName].pvt_SetExprTypeOnly(type);
            RemoveDefaultValueParam(pdName);
            AddDefaultValueParam(m_paramDefs[pdName]);
        }

        public void SetParamDefTypeName(string pdName, CyExprTypeMgr typeMgr, string value)
        {
            CyExprType type = typeMgr.GetExprType(value);

            // This should never happen as the value for expr type is populated from the CyExprTypeMgr
            if (type == null)
            {
                // Trace.Fail does not stop execution, so a null type still goes on to
                // SetParamDefExprType.
                Trace.Fail(String.Format("Unable to find expr type: '{0}'.", value));
            }

            SetParamDefExprType(pdName, type);
        }

        public CyErr SetParamDefDefaultExpr(string pdName, string expr)
        {
            m_paramDefs[pdName].pvt_SetDefaultExpr(expr);
            RemoveDefaultValueParam(pdName);

            // This is the only setter that returns the evaluation error of the new default to its
            // caller.
            return AddDefaultValueParam(m_paramDefs[pdName]);
        }

        public void SetParamDefTabName(string pdName, string tabName)
        {
            m_paramDefs[pdName].pvt_SetTabName(tabName);
        }

        public void SetParamDefCategoryName(string pdName, string catName)
        {
            m_paramDefs[pdName].pvt_SetCategoryName(catName);
        }

        public void SetParamDefDisplayOnHover(string pdName, bool disOnHov)
        {
            m_paramDefs[pdName].pvt_SetDisplayOnHover(disOnHov);
        }

        public void SetParamDefIsReadOnly(string pdName, bool readOnly)
        {
            m_paramDefs[pdName].pvt_SetIsReadOnly(readOnly);
        }

        public void SetParamDefIsHardware(string pdName, bool hardware)
        {
            m_paramDefs[pdName].pvt_SetIsHardware(hardware);
        }

        public void SetParamDefIsVisibleExpr(string pdName, string visibleExpr)
        {
            m_paramDefs[pdName].pvt_SetIsVisibleExpr(visibleExpr);
        }

        public void SetParamDefIsRangeCheck(string pdName, bool rangeCheck)
        {
            m_paramDefs[pdName].pvt_IsSetRangeCheck(rangeCheck);
        }

        public void SetParamDefIsFormal(string pdName, bool formal)
        {
            m_paramDefs[pdName].pvt_SetIsFormal(formal);
        }

        public void SetParamDefDescription(string pdName, string descr)
        {
            m_paramDefs[pdName].pvt_SetDescription(descr);
        }

        #endregion

        /// <summary>
        /// The order matters. The evaluator must exist and every definition must be fixed up
        /// against the type manager before the defaults are rebuilt, because rebuilding reads each
        /// definition's type.
        /// </summary>
        public void PostDeserializeFixup(CyExprTypeMgr mgr)
        {
            // Must reinitialize since we skipped default deserialization for it.
            m_defaultValues = new CyParamSet();
            // This assumes m_document has already been set and belongs to a project.
            m_eval = CyExprEval.Create(m_document.Project.AggTypeMgr);

            // Ensure param defs are fixed up.
            foreach (CyParamDef def in m_paramDefs.Values)
            {
                def.PostDeserializeFixup(mgr);
            }

            // Populate
            m_defaultValues = CreateParamSetWithDefaultValues();
        }

        /// <summary>
        /// Perform any fixup after default deserialization
        /// </summary>
        /// <param name="inst"></param>
        /// <param name="oldCD"></param>
        [CyOnDeserializationFixup]
        void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            // Version 1 files held this name. It is removed during the read itself, because
            // removing it later in PostDeserializeFixup crashes on a second read.
            if(oldCD.Version < 2)
            {
                // Remove this parameter here for backward compatibility during deserialization. The remove happens
                // in PostDeserializeFixup which is performed once the component definition that holds this value
                // is added to the project - which may be after this call; this is causing a crash when we attempt to 
                // read in the version 1 file and the param is removed in PostDeserializeFixup on the second
                // read operation.
                m_paramDefs.Remove("CY_COMPONENT_FULL_NAME");
            }
        }

        /// <summary>
        /// Unit test
        /// </summary>
        /// <param name="h"></param>
        public void pvt_RunFastClonerUnitTest(ICyTestHarness h)
        {
            // Temporarily clear the document
            CySsModel model = m_document;
            // The document is detached so the clone tests cover only this set and its definitions.
            // The document is reattached afterwards, but an exception here would leave it null.
            m_document = null;

            // Test fast cloner
            CyArchiverTester.TestFastCloner(h, this);

            // test each param def
            foreach (CyParamDef def in ParamDefs)
            {
                CyArchiverTester.TestFastCloner(h, def);
            }

            // restore doc
            m_document = model;
        }

        #endregion

        #region Undoable Members

        /// <summary>
        /// Apply transactions
        /// </summary>
        /// <param name="host"></param>
        /// <returns></returns>
        public override ICyUndoObj UndoInsert(ICyUndoHost host)
        {
            // The host must implement ICyUndoHost<CyParamDefSet>. Any other host gives a null
            // reference on the next line.
            ICyUndoHost<CyParamDefSet> major = host as ICyUndoHost<CyParamDefSet>;
            CyParamDefSet obj = major.UndoInsert(this);
            return obj;
        }

        /// <summary>
        /// Unapply transactions
        /// </summary>
        /// <param name="host"></param>
        /// <returns></returns>
        public override ICyUndoObj UndoRemove(ICyUndoHost host)
        {
            ICyUndoHost<CyParamDefSet> major = host as ICyUndoHost<CyParamDefSet>;
            CyParamDefSet obj = major.UndoRemove(this);
            return obj;
        }

        /// <summary>
        /// Apply changes in entirety for undo.
        /// </summary>
        /// <param name="host"></param>
        public override ICyUndoObj UndoModify(ICyUndoHost host)
        {
            ICyUndoHost<CyParamDefSet> major = host as ICyUndoHost<CyParamDefSet>;
            CyParamDefSet obj = major.UndoModify(this);
            return obj;
        }

        /// <summary>
        /// No copy is made for undo modify purposes.
        /// </summary>
        /// <returns></returns>
        public override ICyUndoObj CopyForUndo()
        {
            // Returning null means no snapshot is kept. Undo of a modify relies on the host
            // holding its own copy.
            return null;
        }

        /// <summary>
        /// Remove this object from host that owns it
        /// </summary>
        /// <param name="host"></param>
        public override void RemoveFromHost(ICyUndoHost host)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region Editing Support Methods and Members

        public CyParamDefSet CopyForEdit()
        {
            // First temporarily clear document reference since the cloner will complain otherwise
            CySsModel document = m_document;
            // The document is detached so the deep clone does not pull in the whole document. It
            // is restored on both objects right after cloning.
            m_document = null;

            // clone
            CyParamDefSet editor = (CyParamDefSet)CyArchiver.DeepClone(this);

            // Restore doc
            m_document = document;
            editor.m_document = document;

            // Must reinitialize since we skipped default deserialization for it.
            editor.PostDeserializeFixup(document.Project.AggTypeMgr);

            return editor;
        }

        #endregion

        #region Interface ICyCloneable<CyParamDefSet>

        public CyParamDefSet Clone()
        {
            // Unlike CopyForEdit, this clones with the document still attached and does not run
            // PostDeserializeFixup, so the clone's defaults and evaluator are null.
            return (CyParamDefSet)CyArchiver.DeepClone((CyParamDefSet)(this));
        }

        #endregion

        #region Interface ICloneable

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region ICyHdlNameProvider

        /// <summary>
        /// Check if canonicalBaseName is available to be used as a new laebl name.
        /// </summary>
        /// <param name="canonicalBaseName"></param>
        /// <returns></returns>
        public CyErr IsNameAvailable(string canonicalBaseName) 
        {
            // The central helper is expected to call back into ICyHdlNameProvider.IsInUseHdlName
            // below.
            return CyCentralHdlNameHelper.IsAvailableHdlName(this, canonicalBaseName); 
        }
        
        /// <summary>
        /// This function returns an error if the name is used by some other param def. The name could be 
		/// in used or be reserved - CASE INSENSITIVE.
        /// </summary>
        /// <param name="canonicalBaseName"></param>
        /// <returns></returns>
        public CyErr IsInUseHdlNameInParamDefSet(string canonicalBaseName) 
        {                                                                                       
            foreach (string defName in m_paramDefs.Keys)
            {
                // An exact or case-only match is reported first. The white-space check applies
                // only when the names differ ignoring case.
                if (string.Compare(defName, canonicalBaseName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (canonicalBaseName == defName)
                    {
                        return new CyErr(7, "The name '{0}' is already in use as a parameter name.", canonicalBaseName);
                    }
                    else
                    {
                        return new CyErr(7, "The name '{0}' differs only in case from an already in use parameter name, '{1}'.", canonicalBaseName, defName);
                    }
                }
                else
                {
                    // Only the candidate is trimmed. For example, " param1" is rejected when
                    // "param1" exists, but "param1" is not rejected when " param1" exists.
                    if (canonicalBaseName.Trim() == defName)
                    {
                        return new CyErr(7, "The name '{0}' differs only in white space from an already in use parameter name, '{1}'.", canonicalBaseName, defName);
                    }
                }
            }

            return CyErr.Ok;
        }
        
        /// <summary>
        /// This function returns an error if the name is used by some other device element OR a parameter
		/// in the Param Defs. Used in the central HDL name family.
        /// </summary>
        /// <param name="canonicalBaseName"></param>
        /// <returns></returns>
        CyErr ICyHdlNameProvider.IsInUseHdlName(string canonicalBaseName)
        {
            // Parameter names are checked first, so a clash with a parameter is reported before
            // any clash with a symbol element.
            CyErr err = IsInUseHdlNameInParamDefSet(canonicalBaseName);
            if (err.IsNotOk)
            {
                return err;
            }

            // Other names in the document are checked only when it is a CySymbol. For any other
            // document type, only parameter names count.
            CySymbol symbol = m_document as CySymbol;
            if (symbol != null)
            {
                return symbol.IsInUseHdlNameExcludingParamDefs(canonicalBaseName);
            }

            return err;
        }

        #endregion
    }
}
