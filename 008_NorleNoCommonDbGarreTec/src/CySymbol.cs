using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Containers;
using NorleNo.Common.Db.GarreTec.Properties;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

namespace NorleNo.Common.Db.GarreTec
{
	[Guid("675B1A46-8EF4-4346-BCE2-9067E7354380")]
	[CyTypeMapper]
	[DebuggerDisplay("Symbol: CompName={CompName} *TermCount={TerminalCount} ParamDefCount={ParamDefCount}")]
	[CySerializable(Version = 31)]
	public class CySymbol : CySsModel, ICyUndoHost<CyParamDefSet>, ICyUndoHost<CySymbolTerminal>, ICyUndoHost<CyUndoVector<CySimpleEnumSet>>, ICyUndoHost
    {
		private const string param_defs = "param_defs";

		#region The Cyq way of doing symbols prior to version 9

		[CyNonSerializable]
		public const string BuiltInDefaultVal = "<:default:>";

        private const string NAME_VALIDATION_EXPR = @"IsAssignableName($CY_INSTANCE_SHORT_NAME)";
        private const string NAME_VALIDATION_MSG = @"`=UnAssignableNameErrorMsg($INSTANCE_NAME)`";
        private const string FILE_VALIDATION_EXPR_FMT = "IsValidFileName(${0})";
        private const string FILE_VALIDATION_MSG_FMT = @"`=InvalidFileNameErrorMsg(${0})`";

		private const string TABNAME_BUILTIN = "Built-in";
		private const string CATEGORY_MISC = "Misc";

		public const string BUILTIN_VERSION = "CY_VERSION";
		public const string BUILTIN_MAJOR_VERSION = "CY_MAJOR_VERSION";
		public const string BUILTIN_MINOR_VERSION = "CY_MINOR_VERSION";
		public const string BUILTIN_COMP_NAME = "CY_COMPONENT_NAME";
		public const string BUILTIN_SHORT_INST_NAME = "CY_INSTANCE_SHORT_NAME";
        public const string BUILTIN_API_CALLBACK_HEADER_INCLUDE = "CY_API_CALLBACK_HEADER_INCLUDE";
        public const string BUILTIN_PDL_DRIVER_NAME = "CY_PDL_DRIVER_NAME";
        public const string BUILTIN_PDL_DRIVER_REQ_VERSION = "CY_PDL_DRIVER_REQ_VERSION";
        public const string BUILTIN_PDL_DRIVER_VARIANT = "CY_PDL_DRIVER_VARIANT";
        public const string BUILTIN_PDL_DRIVER_SUBGROUP = "CY_PDL_DRIVER_SUBGROUP";
		public const string BUILTIN_REMOVE = "CY_REMOVE";
		public const string BUILTIN_SUPPRESS_API_GEN = "CY_SUPPRESS_API_GEN";
		public const string BUILTIN_CONTROL_FILE = "CY_CONTROL_FILE";
        public const string BUILTIN_DATASHEET_FILE = "CY_DATASHEET_FILE";
        public const string BUILTIN_CONST_CONFIG = "CY_CONST_CONFIG";
		
		#endregion

		#region Serializable data

		private CyDictionary<string, CySymbolTerminal> m_terminals;
		private CyParamDefSet m_paramDefs;
		private CyUndoVector<CySimpleEnumSet> m_types = null;

		#endregion

		#region NonSerializable data & compile-time constants

		[CyNonSerializable]
		private bool m_isVisible = false;

        [CyNonSerializable]
        private string m_catalogVisibilityExpression = null;

		[CyNonSerializable]
		private bool m_isAnnotation = false;

		[CyNonSerializable]
		private CySymbol m_superMaster;

		[CyNonSerializable]
		private uint m_deserializedVersion = 0;

		[CyNonSerializable]
		private string m_substituteFonts = null;

		[CyNonSerializable]
		private string m_replaceFont = null;

        [CyNonSerializable]
        private CySymbolDRC m_symbolDrc;

		[CyNonSerializable]
		private object m_agent_missingFonts = new object();

		[CyNonSerializable]
        public const float SheetHeight = 4.0f;

		[CyNonSerializable]
        public const float SheetWidth = 6.0f;

        [CyNonSerializable]
        public const string CatalogPlacementKey = "Doc.CatalogPlacement";

        [CyNonSerializable]
        public const string SymbolSummaryKey = "Doc.SymbolSummary";

        [CyNonSerializable]
        public const string SymbolVisibleKey = "Doc.SymbolVisibleInCatalog";

        [CyNonSerializable]
        public const string CatalogVisibilityExpressionKey = "Doc.CatalogVisibilityExpression";
        
        [CyNonSerializable]
        public const string DefaultInstanceNameKey = "Doc.DefaultInstanceName";

        [CyNonSerializable]
        public const string APIPrefixKey = "Doc.APIPrefix";

        [CyNonSerializable]
        public const string IsAnnotationKey = "Doc.AnnotationComponent";

        [CyNonSerializable]
        public const string AnnotationDisplayName = "Doc.ExternalComponent";

        [CyNonSerializable]
        public const string URLKey = "Doc.URL";

        [CyNonSerializable]
        public const string CustomContextMenuItemsKey = "Doc.CustomContextMenuItems";

		#endregion

		/// <summary>
		/// Only use a ctor if you *actually* want an empty (non-blank!) symbol.
		/// </summary>
		/// <param name="compName"></param>
		/// <param name="project"></param>
		/// <param name="canonicalFileName"></param>
		public CySymbol(string compName, ICyComponentManager project, string canonicalFileName)
			: base(compName, project, canonicalFileName)
		{
			m_terminals = new CyDictionary<string, CySymbolTerminal>();

            InsertTypesList(new CyUndoVector<CySimpleEnumSet>());

            SetupDocProps();

			InsertParamDefSet(new CyParamDefSet(this));

			AddBuiltins();

			m_superMaster = null;

			m_isVisible = true;

            m_catalogVisibilityExpression = "true";
            
            m_symbolDrc = new CySymbolDRC(this);
            m_symbolDrc.Check();
		}

		protected CySymbol(CySymbol src, ICyCloneHelper helper)
			: base(src, helper)
		{
			InitNonSerializable();
			m_terminals = new CyDictionary<string, CySymbolTerminal>(src.m_terminals.Count);
			foreach (KeyValuePair<string, CySymbolTerminal> kvp in src.m_terminals)
			{
				m_terminals.Add(kvp.Key, (CySymbolTerminal)helper.GetClonedItem(kvp.Value));
			}

			m_paramDefs = (CyParamDefSet)helper.GetClonedItem(src.m_paramDefs);

			{
				CyVector<CySimpleEnumSet> srcTypes = new CyVector<CySimpleEnumSet>(src.m_types.Vector.Count);
				foreach (CySimpleEnumSet e in (List<CySimpleEnumSet>)src.m_types.Vector)
				{
					srcTypes.Add((CySimpleEnumSet)helper.GetClonedItem(e));
				}

				m_types = new CyUndoVector<CySimpleEnumSet>(srcTypes);
			}
		}

		[CyClonerV2]
		private CySymbol Cloner(ICyCloneHelper helper)
		{
			CySymbol srcClone = new CySymbol(this, helper);
			return srcClone;
		}

        private void SetupDocProps()
        {
            this.DocProps.Add(new CyPlacementDocProp(CatalogPlacementKey, string.Empty, false, GarreTecResource.SymbolDocPropsCategory, this));
            this.DocProps.Add(new CyDocProp<string>(SymbolSummaryKey, string.Empty, string.Empty, false, GarreTecResource.SymbolDocPropsCategory));
            AddDocPropSymbolVisible();
            AddDocPropInstanceDefaultName();
            AddDocPropAPIPrefx();
            AddDocPropIsAnnotation();
            AddDocPropUrl();
            AddDocPropCatalogVisibilityExpression();
            AddDocPropCustomContextMenuItems();
        }

        private void AddDocPropSymbolVisible()
        {
            this.DocProps.Add(new CyDocProp<bool>(SymbolVisibleKey, "Define symbol visibility in Component Catalog", true, false, GarreTecResource.SymbolDocPropsCategory));
        }

        private void AddDocPropCatalogVisibilityExpression()
        {
            this.DocProps.Add(new CyDocProp<string>(CatalogVisibilityExpressionKey, "Define symbol visibility in Component Catalog", "true", false, GarreTecResource.SymbolDocPropsCategory));
        }

        private void AddDocPropCustomContextMenuItems()
        {
            DocProps.Add(new CySymContextMenuDocProp(this, CustomContextMenuItemsKey,
                "Defines custom items to be added to the right-click context menu for instances of this component.",
                new CySymContextMenuItems(new CySymContextMenuItem[] { }),
                false, GarreTecResource.SymbolDocPropsCategory));
        }

        public CySymContextMenuItems GetCustomContextMenuItems()
        {
            return ((CySymContextMenuDocProp)DocProps.Lookup(CustomContextMenuItemsKey)).TypeSpecificValue;
        }

        #region Component Documentation

        private void AddDocPropInstanceDefaultName()
        {
            CyDocProp<string> docProp = new CyDocProp<string>(DefaultInstanceNameKey,
                "Define default instance name for components", "", false, GarreTecResource.SymbolDocPropsCategory);
            docProp.Validator = DefaultInstanceNameValidator;
            DocProps.Add(docProp);
        }

        private static bool DefaultInstanceNameValidator(PropertyDescriptor pd, object value, out string msg)
        {
            return CyBasic.IsValidCCppIdentifierName(value.ToString(), out msg);
        }

        private void AddDocPropAPIPrefx()
        {
            DocProps.Add(new CyDocProp<string>(APIPrefixKey,
                "Specifies a prefix on all API files in the component that will be stripped before generating " +
                "the final user visible file name during the build process. E.g., an API file named UART_INT.c with an API prefix " +
                "of UART will become _INT.c. This " +
                "will have the instance name pre-pended. The user will see MyUART_INT.c",
                "", false, GarreTecResource.SymbolDocPropsCategory));
        }

		private void AddDocPropIsAnnotation()
        {
			CyDocProp<bool> isAnnotationProp = new CyDocProp<bool>(CySymbol.IsAnnotationKey,
				"Specifies whether this component is an external component.  " +
				"External components have no implementation, and can only have " +
				"external terminals.",
				false, false, GarreTecResource.SymbolDocPropsCategory);
			isAnnotationProp.DisplayName = CySymbol.AnnotationDisplayName;
            DocProps.Add(isAnnotationProp);
        }

        private void AddOrSwapDocProp(ICyDocProp temp)
        {
            ICyDocProp oldDocProp;
            if ((oldDocProp = DocProps.Lookup(temp.Name)) != null)
            {
                object tempVal =  oldDocProp.Value;
                DocProps.Remove(temp.Name);
                temp.Value = tempVal;
                DocProps.Add(temp);
            }
            else
                DocProps.Add(temp);
        }

		private void ChangeAnnotationNameToExternal()
		{
			ICyDocProp lastProp = DocProps.Lookup(AnnotationDisplayName);
			if (lastProp != null)
			{
				DocProps.Remove(AnnotationDisplayName);
				AddDocPropIsAnnotation();
				ICyDocProp newProp = DocProps.Lookup(IsAnnotationKey);
				newProp.Value = lastProp.Value;
			}
			else
			{
				lastProp = DocProps.Lookup(IsAnnotationKey);
				if (lastProp != null)
				{
					if (!lastProp.Name.Equals(IsAnnotationKey, StringComparison.OrdinalIgnoreCase))
					{
						DocProps.Remove(IsAnnotationKey);
						AddDocPropIsAnnotation();
						ICyDocProp newProp = DocProps.Lookup(IsAnnotationKey);
						newProp.Value = lastProp.Value;
					}
					else
					{
						lastProp.DisplayName = AnnotationDisplayName;
					}
				}
				else
				{
					AddDocPropIsAnnotation();
				}
			}
		}

        private void AddDocPropUrl()
        {
            DocProps.Add(new CyDocProp<string>(URLKey,
                "This is a URL that refers to external documentation for the component.  " +
                "When there is a value in this field then the menu option to view external "
                + "documentation is activated.",
                String.Empty, false, GarreTecResource.SymbolDocPropsCategory));
        }
        #endregion

        #region Trivial properties

        public string Summary
        {
            get
            {
                return DocProps.Lookup(SymbolSummaryKey).Value.ToString();
            }
            set
            {
                DocProps.Lookup(SymbolSummaryKey).Value = value;

            }
        }

        #endregion


		#region IX2CatalogSymbol Members

		public bool IsVisible
		{
			get
			{
				return m_isVisible;
			}
            set
            {
                m_isVisible = value;
            }
		}

        public string CatalogVisibilityExpression
        {
            get
            {
                return m_catalogVisibilityExpression;
            }
        }

		public bool IsAnnotation
		{
			get
			{
                return m_isAnnotation;
			}
		}

        #endregion

		public string URL
		{
			get
			{
				return DocProps.Lookup(URLKey).Value.ToString();
			}
			set
			{
				DocProps.Lookup(URLKey).Value = value;
			}
		}

		public void pvt_SetIsAnnotation(bool value)
        {
            DocProps.Lookup(IsAnnotationKey).Value = value;
        }

		public string SubstituteFonts
		{
			get
			{
				return m_substituteFonts;
			}
		}

		public string ReplaceFont
		{
			get
			{
				return m_replaceFont;
			}
		}

		public object MissingFontsAgent
		{
			get
			{
				return m_agent_missingFonts;
			}
		}

		public string DefaultInstanceName
		{
			get
			{
				string instName = DocProps.Lookup(DefaultInstanceNameKey).Value.ToString();
				if (!string.IsNullOrEmpty(instName))
				{
					return instName;
				}
				return CompName;
			}
			set
			{
				DocProps.Lookup(DefaultInstanceNameKey).Value = value;
			}
		}

		public string DefaultInstNameDocPropValue
		{
			get
			{
				return DocProps.Lookup(DefaultInstanceNameKey).Value.ToString();
			}
		}

        protected override void UpdateCachedValues(ICyDocProp changedProperty)
        {
            string name = changedProperty.Name;
			switch (name)
			{
                case CatalogPlacementKey:
                    CyDictionary<string, CyDictionary<string, string>> placements = (CyDictionary<string, CyDictionary<string, string>>)changedProperty.Value;
                    string hierStr = string.Empty;
                    foreach (string hier in placements.Keys)
                    {
                        hierStr = hierStr + hier + ";";
                    }
                    DisplayHierarchies = hierStr;
                    break;

                case SymbolVisibleKey:
                    m_isVisible = (bool)changedProperty.Value;
                    break;

                case CatalogVisibilityExpressionKey:
                    m_catalogVisibilityExpression = (string)changedProperty.Value;
                    break;

                case IsAnnotationKey:
                    m_isAnnotation = (bool)changedProperty.Value;
                    break;

                case SymbolSummaryKey:
                case DefaultInstanceNameKey:
                case APIPrefixKey:
				case URLKey:
                case CustomContextMenuItemsKey:
                    break;

				default:
                    base.UpdateCachedValues(changedProperty);
                    break;
			}

		}

        protected override void OnDocPropSetSwapped(EventArgs e)
        {
            if (DocProps != null)
            {
                ((CyPlacementDocProp)DocProps.Lookup(CatalogPlacementKey)).Symbol = this;
            }
            base.OnDocPropSetSwapped(e);
        }

        #region ICyAnnotationHost
        //
        // Annotation evaluation
        //
        // Note that symbols cannot get file notifications.
        //
        // evaluateAll works for Text, Placement, and Type formatting.

        public override void Evaluate(CyAnnotation annotation)
        {
            if (!DoEvaluateAnnotations)
            {
                return;
            }

            CyExprTypeMgr typeMgr = Project.AggTypeMgr;
            ICyExprEval eval = CyExprEval.Create(typeMgr);
            ICyExprContext ctxt = new CySymbolAnnotationChain(this);
            string displayText = eval.Interpolate(annotation.EditText, ctxt);
            annotation.JamDisplayText(displayText);
        }

		public override string Evaluate(string text)
		{
			CyExprTypeMgr typeMgr = Project.AggTypeMgr;
			ICyExprEval eval = CyExprEval.Create(typeMgr);
			ICyExprContext ctxt = new CySymbolAnnotationChain(this);
			string result = eval.Interpolate(text, ctxt);
			return result;
		}

		#endregion

		#region Data accessors

		public CyParamDefSet ParamDefSet {
			get { 
				return m_paramDefs; 
			}
			set {
				RemoveParamDefSet(m_paramDefs);
				InsertParamDefSet(value);
			}
		}

		public CyParamSet DefaultParams {
			get {
                return m_paramDefs.DefaultValueParams;
            }
        }

		public CySymbol SuperMaster {
			get {
				return m_superMaster;
			}
		}

		#endregion

		#region Getting/Setting Variant types data accessors

		/// <summary>
		/// Get the symbol-local user-defined types list as an IEnumerable of CyEnumSets.
		/// </summary>
		public ICyEnumerable<CySimpleEnumSet> Types {
			get {
				return m_types.Vector;
			}
		}

		/// <summary>
		/// Get/set the undo vector of undo-able CyEnumSets.
		/// Setting will delete anything that is currently in the list.
		/// </summary>
		public CyUndoVector<CySimpleEnumSet> UndoTypes {
			get {
				return m_types;
			}
			set {
                RemoveTypesList(m_types);
				InsertTypesList(value);
			}
		}

        #endregion

		public CySymbol CreateMaster()
		{
			CyLogMgr logMgr = CyApp.GetCurrentApp().LogMgr;
			logMgr.Starting(CyLogAction.CLONING_COMPONENT);
			MemoryStream m = new MemoryStream();
			m.Seek(0L, SeekOrigin.Begin);
			logMgr.Latching(CyLogAction.CLONING_COMPONENT, "PrepMemoryStream");
			CyArchiver.CreateAndSerialize(m, this, CyArchiveType.NET_SERIALIZATION);
			logMgr.Latching(CyLogAction.CLONING_COMPONENT, "CreateAndSerialize");
			m.Seek(0L, SeekOrigin.Begin);
			CySymbol clone = (CySymbol)CyArchiver.CreateAndDeserialize(m);
			logMgr.Latching(CyLogAction.CLONING_COMPONENT, "CreateAndDeserialize");
			clone.PostDeserializeFixup(FileName, null, null);
			logMgr.Latching(CyLogAction.CLONING_COMPONENT, "PostDeserializeFixup");

			clone.m_superMaster = this;
			logMgr.Finished(CyLogAction.CLONING_COMPONENT);
			return clone;
		}

        #region Terminal Management

		public IEnumerable<string> TerminalNames
		{
			get	{
				return m_terminals.Keys;
			}
		}

		public bool TerminalNameExists(string name){
			return m_terminals.ContainsKey(name);
		}

		public int TerminalCount
        {
            get
            {
                return m_terminals.Count;
            }
        }

        public IEnumerable<CySymbolTerminal> Terminals
        {
            get
            {
                return m_terminals.Values;
            }
        }

		public bool TryGetTerminal(string canonicalName, out CySymbolTerminal term)
		{
			return m_terminals.TryGetValue(canonicalName, out term);
		}

		public CySymbolTerminal GetTerminal(string canonicalName)
		{
			CySymbolTerminal ret;
			TryGetTerminal(canonicalName, out ret);
			return ret;
		}

		public CySymbolTerminal GetTerminalByBaseName(string baseName)
		{
			foreach (CySymbolTerminal term in this.Terminals)
			{
				if (term.BaseName == baseName)
				{
					return term;
				}
			}
			return null;
		}

		public void InsertTerminal(CySymbolTerminal term)
		{
            SetUndoObj(term);
			InsertCommon(term);
            term.AcceptOwner();
		}

        public void RemoveTerminal(CySymbolTerminal term) {
            term.RejectOwner();
            RemoveCommon(term);
            UnsetUndoObj(term);
        }

		public void pvt_ClearTerminals()
		{
			m_terminals.Clear();
		}

		internal void InsertCommon(CySymbolTerminal term) {
			Debug.Assert(!m_terminals.ContainsKey(term.CanonicalName));
			m_terminals.Add(term.CanonicalName, term);
			term.Model = this;
			term.InsertSignalCreator();
		}

		internal void RemoveCommon(CySymbolTerminal term) {
            term.RemoveSignalCreator();
			bool success = m_terminals.Remove(term.CanonicalName);
			Debug.Assert(success);
		}

		#endregion

        #region Param Def Set Management

        private void InsertParamDefSet(CyParamDefSet pds)
        {
			SetUndoObj(pds);
			InsertCommon(pds);
        }

        private void RemoveParamDefSet(CyParamDefSet pds)
        {
			RemoveCommon(pds);
			UnsetUndoObj(pds);
        }

		private void InsertCommon(CyParamDefSet pds)
		{
			m_paramDefs = pds;
			EvaluateAllAnnotations();
		}

		internal void RemoveCommon(CyParamDefSet pds)
		{
			m_paramDefs = null;
		}

        #endregion Param Def Set Management

        #region Data type list management

		private void InsertTypesList(CyUndoVector<CySimpleEnumSet> typeList)
        {
			SetUndoObj(typeList);
			InsertCommon(typeList);
        }

		private void RemoveTypesList(CyUndoVector<CySimpleEnumSet> typeList)
        {
			RemoveCommon(typeList);
			UnsetUndoObj(typeList);
        }

		#region Internal insert/remove methods for types

		private void InsertCommon(CyUndoVector<CySimpleEnumSet> undoVect)
		{
			m_types = undoVect;
		}

		internal void RemoveCommon(CyUndoVector<CySimpleEnumSet> undoVect)
		{
			m_types = null;	
		}

		#endregion

		#endregion Data type list management

		#region ICyUndoHost<CyParamDefSet> Members

        CyParamDefSet ICyUndoHost<CyParamDefSet>.UndoInsert(CyParamDefSet obj)
        {
   			obj = UndoInsertPrep<CyParamDefSet>(obj);
			RemoveCommon(obj);
            UndoInsertPost(obj);
			return obj;
        }

        CyParamDefSet ICyUndoHost<CyParamDefSet>.UndoRemove(CyParamDefSet obj)
        {
            UndoRemovePrep(obj);
			InsertCommon(obj);
            UndoRemovePost(obj);
			return obj;
        }

        CyParamDefSet ICyUndoHost<CyParamDefSet>.UndoModify(CyParamDefSet newActive)
        {
			// not supported
			return null;
        }

	    #endregion

        #region ICyUndoHost<CySymbolTerminal> Members

        CySymbolTerminal ICyUndoHost<CySymbolTerminal>.UndoInsert(CySymbolTerminal obj)
        {
			obj = UndoInsertPrep(obj);
			obj.RejectOwner();
            RemoveCommon(obj);
			UndoInsertPost(obj);
			return obj;
        }

        CySymbolTerminal ICyUndoHost<CySymbolTerminal>.UndoRemove(CySymbolTerminal obj)
        {
            UndoRemovePrep(obj);
			InsertCommon(obj);
			obj.AcceptOwner();
            UndoRemovePost(obj);
			return obj;
        }

        CySymbolTerminal ICyUndoHost<CySymbolTerminal>.UndoModify(CySymbolTerminal newActive)
        {
            CySymbolTerminal oldActive = UndoModifyPrep(newActive);

			// Before you muck around with changing things, do this...
			oldActive.RejectOwner();
			RemoveCommon(oldActive);
			UndoModifyPost(oldActive, newActive);

			InsertCommon(newActive);
			newActive.AcceptOwner();

			return oldActive;
        }

	    #endregion

        #region ICyUndoHost<CyUndoVector<CySimpleEnumSet>> Members

        CyUndoVector<CySimpleEnumSet> ICyUndoHost<CyUndoVector<CySimpleEnumSet>>.UndoInsert(CyUndoVector<CySimpleEnumSet> obj)
		{
			obj = UndoInsertPrep(obj);
			RemoveCommon(obj);
			UndoInsertPost(obj);
			return obj;
		}

		CyUndoVector<CySimpleEnumSet> ICyUndoHost<CyUndoVector<CySimpleEnumSet>>.UndoRemove(CyUndoVector<CySimpleEnumSet> obj)
		{
			UndoRemovePrep(obj);
			InsertCommon(obj);
			UndoRemovePost(obj);
			return obj;
		}

		CyUndoVector<CySimpleEnumSet> ICyUndoHost<CyUndoVector<CySimpleEnumSet>>.UndoModify(CyUndoVector<CySimpleEnumSet> newActive)
		{
			// Not supported.
			return null;
		}

	    #endregion

        #region ICyUndoHost Members

        public override CyErr IsInUseHdlName(string canonicalBaseName)
        {
            if (m_paramDefs != null)
            {
                CyErr err1 = m_paramDefs.IsInUseHdlNameInParamDefSet(canonicalBaseName);
                if (err1.IsNotOk)
                {
                    return err1;
                }
            }

            return IsInUseHdlNameExcludingParamDefs(canonicalBaseName);
        }

        internal CyErr IsInUseHdlNameExcludingParamDefs(string canonicalBaseName)
        {
            return base.IsInUseHdlName(canonicalBaseName);
        }

		#endregion

		protected CySymbol(CyArchiver ar)
            :base(ar)
        {
			InitNonSerializable();
		}

		/// <summary>
		/// This should be called from all ctors.
		/// </summary>
		private void InitNonSerializable()
		{
			m_symbolDrc = new CySymbolDRC(this);
		}

		private IEnumerable<CyTerminal> GetTerminals() {
			foreach (CySymbolTerminal t in this.Terminals) {
				yield return t;
			}
		}

		[CyOnDeserializationFixupV2]
		private void DeserializationFixupV2(CyInstanceDesc inst, CyClassDesc oldCD)
		{
			m_deserializedVersion = oldCD.Version;

			FinishFixup();
		}

        [CyOnDeserializationFixup]
		private void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
			m_deserializedVersion = oldCD.Version;

            if (oldCD.Version < 2)
			{
				SetupDocProps();
			}

            if (oldCD.Version < 3)
            {
				CyTerminal.FixImproperlyCreatedTerminalAnnotations(GetTerminals());
			}

            if (oldCD.Version < 5)
            {
				m_isVisible = true;
                AddDocPropSymbolVisible();
            }

			if (oldCD.Version < 6)
			{
                AddDocPropInstanceDefaultName();
			}

			if (oldCD.Version < 7)
			{
				m_types = new CyUndoVector<CySimpleEnumSet>();
			}
			if (oldCD.Version == 7)
			{
				CyVector<CySimpleEnumSet> theUserTypes = (CyVector<CySimpleEnumSet>)inst.GetFieldValue("m_types", oldCD);
				m_types = new CyUndoVector<CySimpleEnumSet>(theUserTypes);
			}
			if (oldCD.Version < 9)
            {
                AddDocPropAPIPrefx();
			}

            FinishFixup();
        }

		private void FinishFixup()
		{
			if (m_deserializedVersion < 11 && DocProps.Lookup(IsAnnotationKey) == null)
			{
				AddDocPropIsAnnotation();
			}

			if (m_deserializedVersion > 10 && m_deserializedVersion < 22)
			{
				ChangeAnnotationNameToExternal();
			}

			if (m_deserializedVersion < 12)
			{
				AddDocPropUrl();
			}
			
			m_isAnnotation = (bool)DocProps.Lookup(IsAnnotationKey).Value;
			m_isVisible = (bool)DocProps.Lookup(SymbolVisibleKey).Value;
			SetUndoObj(m_paramDefs);

			SetUndoObj(m_types);

			Dictionary<string, int> fonts = new Dictionary<string, int>();
			if (this.Terminals != null)
			{
				foreach (CyTerminal t in this.Terminals)
				{
					if (t.TermShape != null && t.TermShape.Annotation != null)
					{
						string substFonts = t.TermShape.Annotation.SubstitutedFonts;
						this.m_replaceFont = t.TermShape.Annotation.ReplaceFont;
						if (substFonts != null && !fonts.ContainsKey(substFonts))
						{
							fonts.Add(substFonts, 0);
						}
					}
				}
			}
			if (fonts.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				foreach (string fontStr in fonts.Keys)
				{
					sb.Append(fontStr);
					sb.Append(',');
				}
				sb.Remove(sb.Length - 1, 1);// remove trailing ','
				m_substituteFonts = sb.ToString();
			}

			//Patch up assumptions about the INSTANCE_NAME builtin
			if (m_paramDefs.ContainsParamDef("INSTANCE_NAME"))
			{
				if (!m_paramDefs["INSTANCE_NAME"].IsFormal)
				{
					m_paramDefs["INSTANCE_NAME"].pvt_SetIsFormal(true);
				}
			}

			DocProps.Lookup(DefaultInstanceNameKey).Validator = DefaultInstanceNameValidator;
		}

		public override CyErr PostDeserializeFixup_DoWork(string path, CyInstBindContext bindContext, CyParamSet schDocParams)
		{
			SuspendAnnotationEvaluation();

            foreach (CySymbolTerminal term in this.Terminals)
            {
                term.Model = this;
                SetUndoObj(term);
                term.AcceptOwner();
            }

			if (ComponentSelector == null)
                return new CyErr("Unable to find component selector for file: '{0}'\n", path);

			CyErr err = base.PostDeserializeFixup_DoWork(path, bindContext, schDocParams);
			if (err.IsNotOK)
			{
                return err;
			}

			m_paramDefs.PostDeserializeFixup(Project.AggTypeMgr);

			if (m_deserializedVersion < 13)
            {
                AddBuiltins();

				if (m_deserializedVersion < 6)
				{
					CyParamValidator v = new CyParamValidator(NAME_VALIDATION_EXPR, NAME_VALIDATION_MSG);
					m_paramDefs["INSTANCE_NAME"].AddValidator(v);
				}

				if (m_deserializedVersion < 10)
				{
					m_paramDefs[CySymbol.BUILTIN_MAJOR_VERSION].DefaultExpr = "`=GetMajorVersion()`";
					m_paramDefs[CySymbol.BUILTIN_MINOR_VERSION].DefaultExpr = "`=GetMinorVersion()`";
				}
            }
            //end if (m_deserializedVersion < 13)

            if (m_deserializedVersion < 14)
            {
                m_paramDefs[CySymbol.BUILTIN_VERSION].pvt_SetIsVisibleExpr("false");
            }
            //end if (m_deserializedVersion < 14)

			if (m_deserializedVersion < 16)
			{
				m_paramDefs["INSTANCE_NAME"].ClearValidators();
				CyParamValidator v = new CyParamValidator(NAME_VALIDATION_EXPR, NAME_VALIDATION_MSG);
				m_paramDefs["INSTANCE_NAME"].AddValidator(v);
			}

            if (m_deserializedVersion < 17)
            {
                m_paramDefs.SetParamDefIsFormal("CY_FITTER_NAME", true);
            }
            //end if (m_deserializedVersion < 17)


            if (m_deserializedVersion < 20)
            {
                AddDocPropCatalogVisibilityExpression();
            }
			//end if (m_deserializedVersion < 20)

            if (m_deserializedVersion < 22)
            {
                AddControlDatasheetBuiltins();
            }


			if (m_deserializedVersion < 23)
			{
				DocProps.Remove("doc.blockdiagramsupported");
				DocProps.Remove("doc.blockdiagramcatalogplacement");
				DocProps.Remove("doc.blockdiagramtitlecolor");
				DocProps.Remove("doc.blockdiagrambodytext");
			}

			if (m_deserializedVersion < 24)
			{
				CyPlacementDocProp placementProp = (CyPlacementDocProp)DocProps.Lookup(CatalogPlacementKey);
				CyDictionary<string, CyDictionary<string, string>> replacementPlacementValue = new CyDictionary<string, CyDictionary<string, string>>();
				CyDictionary<string, CyDictionary<string,string>> oldPlacement = placementProp.TypeSpecificValue;
				CyParamDefValueExtractor defValueExtractor = new CyParamDefValueExtractor(this, null);
				foreach (string key in oldPlacement.Keys)
				{
					CyDictionary<string, string> placementHierData = new CyDictionary<string, string>();
					CyDictionary<string, string> oldValue = placementProp.TypeSpecificValue[key];
					foreach (string colName in oldValue.Keys)
					{
						placementHierData[colName] = CyCatalogPlacementEditor.GetValueToStore(this, colName, oldValue[colName], defValueExtractor);
					}
					replacementPlacementValue[key] = placementHierData;
				}
				placementProp.Value = replacementPlacementValue;
			}

            if (m_deserializedVersion < 25)
            {
                AddApiCallbackBuiltins();
            }

            if (m_deserializedVersion < 26)
            {
                AddConstConfigBuiltin();
            }

            if (m_deserializedVersion < 27)
            {
                AddDocPropCustomContextMenuItems();
            }

            if (m_deserializedVersion < 28)
            {
                m_paramDefs["INSTANCE_NAME"].ClearValidators();
                CyParamValidator v = new CyParamValidator(NAME_VALIDATION_EXPR, NAME_VALIDATION_MSG);
                m_paramDefs["INSTANCE_NAME"].AddValidator(v);
            }

            if (m_deserializedVersion < 31)
            {
                AddPdlDriverBuiltins();
            }

            m_catalogVisibilityExpression = (string)DocProps.Lookup(CatalogVisibilityExpressionKey).Value;

			if (string.IsNullOrEmpty(CompName))
			{
                return new CyErr("Symbol is not in a component.");
			}

            foreach (CySymbolTerminal term in this.Terminals)
            {
                term.PostDeserializeFixup();
            }

            ((CyPlacementDocProp)DocProps.Lookup(CatalogPlacementKey)).Symbol = this;
            ((CySymContextMenuDocProp) DocProps.Lookup(CustomContextMenuItemsKey)).Symbol = this;

            m_symbolDrc.Check();
            ResumeAnnotationEvaluation();
            return CyErr.Ok;
		}

        protected override void GatherShapes(CyShapeShifter ss)
        {
			base.GatherShapes(ss);

            foreach (CySymbolTerminal sym in m_terminals.Values)
            {
                if (sym.Carton != null)
                {
                    ss.AddShape(sym.Carton, sym.TermShape);
                }
            }
        }

		public static CySymbol LoadSymbol(string path, out bool isReadOnly,
										  out CyErr err)
		{
			byte[] md5;
			CySymbol sym
				= Load(path, out md5, out isReadOnly, out err) as CySymbol;
			
			return sym;
		}

		public override IDrateZaupporter EditorSupporter {
			get {
				return base.EditorSupporter;
			}
			set {
				base.EditorSupporter = value;
				SetPreferenceDrivenStyles();
			}
		}

		public override void SetPreferenceDrivenStyles()
		{
			foreach (CySymbolTerminal term in this.Terminals) {
				CySymbolTermShape termShape = term.TermShape as CySymbolTermShape;
				termShape.SetupStyles();
			}
		}

        public CyVersion GetVersion()
        {
            CyCompName tempCompName = new CyCompName(this.CompName);
            return tempCompName.Version;
        }

        protected override void Dispose(bool wasUser) {
			if (wasUser) {
				NoticeSet.Purge(null, m_agent_missingFonts, null);

				foreach (CySymbolTerminal term in Terminals) {
					term.Dispose();
				}

                if (m_symbolDrc != null)
                {
                    m_symbolDrc.Dispose();
                }
			}

			base.Dispose(wasUser);
        }

        #region Verilog

        public CyErr GenerateVerilog(StringWriter current, out StringWriter merged)
        {
            StringReader len_sr = new StringReader(@"
//`#start header` -- edit after this line, do not edit this line
//`#end` -- edit above this line, do not edit this line
`@VERILOG_MODULE`
//`#start body` -- edit after this line, do not edit this line
//`#end` -- edit above this line, do not edit this line
`@VERILOG_ENDMODULE`
//`#start footer` -- edit after this line, do not edit this line
//`#end` -- edit above this line, do not edit this line
");
            string curStr = current.GetStringBuilder().ToString();
            StringReader curSr = new StringReader(curStr);

            StringWriter verilogModuleCommentedIn = new StringWriter();

            GenerateVerilogModuleHeader(verilogModuleCommentedIn);
            GenerateVerilogParameters(verilogModuleCommentedIn);

            CyDictionary<string, string> key_to_expansion = new CyDictionary<string, string>();
            key_to_expansion["VERILOG_MODULE"] = verilogModuleCommentedIn.ToString();
            key_to_expansion["VERILOG_ENDMODULE"] = "endmodule";
            merged = new StringWriter();
            CyTemplate.ExpandAndMerge(len_sr, curSr, merged, CyCommentStyle.VERILOG,
                key_to_expansion, null);

            return CyErr.OK;
        }

        private void GenerateVerilogModuleHeader(TextWriter dst)
        {
            List<GarreTecName> inputTerms = new List<GarreTecName>();
            List<GarreTecName> outputTerms = new List<GarreTecName>();
            List<GarreTecName> inoutTerms = new List<GarreTecName>();

            dst.WriteLine("// Generated on {0} at {1}",
                DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString());
            dst.WriteLine("// Component: {0}", CompName);
            dst.Write("module {0} ", CompName);
            if (m_terminals.Count > 0)
            {
                dst.WriteLine("(");

                // Parse through terminals, categorize them, and 
                // alphabetize them within their category.
                foreach (CySymbolTerminal term in this.Terminals)
                {
                    if (term.Direction == CyTermDir.INPUT)
                    {
                        inputTerms.Add(term.FullName);
                    }
                    if (term.Direction == CyTermDir.OUTPUT)
                    {
                        outputTerms.Add(term.FullName);
                    }
                    if (term.Direction == CyTermDir.INOUT)
                    {
                        inoutTerms.Add(term.FullName);
                    }
                }

                inputTerms.Sort(CompareCyNames);
                outputTerms.Sort(CompareCyNames);
                inoutTerms.Sort(CompareCyNames);

                StringBuilder sb = new StringBuilder();
                if (outputTerms.Count > 0)
                {
                    WriteTerminals(sb, "output", outputTerms);
                }
                if (inoutTerms.Count > 0)
                {
                    WriteTerminals(sb, "inout ", inoutTerms);
                }
                if (inputTerms.Count > 0)
                {
                    WriteTerminals(sb, "input ", inputTerms);
                }

                dst.Write(sb.ToString());

                dst.WriteLine();
                dst.Write(")");
            }
            dst.WriteLine(";");
        }

        private void WriteTerminals(StringBuilder dst, string termDirString, IEnumerable<GarreTecName> termNames)
        {
            string term_concat = "";
            if (dst.ToString().Length > 0)
            {
                term_concat = ",\r\n";
            }

            foreach (GarreTecName t in termNames)
            {
                dst.Append(term_concat);
                dst.AppendFormat("\t{0} {1} {2}",
                    termDirString, t.Suffix, t.BaseName);
                term_concat = ",\r\n";
            }
        }

        private int CompareCyNames(GarreTecName a, GarreTecName b)
        {
            return string.Compare(a.BaseName, b.BaseName);
        }

        private void GenerateVerilogParameters(TextWriter dst)
        {
            foreach (CyParamDef p in this.ParamDefSet.ParamDefs)
            {
                if (!p.IsHardware)
                {
                    continue;
                }
                string param_string_val = CyParam.GetVerilogValue(p, Project.AggTypeMgr);
                dst.WriteLine("\tparameter {0} = {1};",
                    p.CanonicalName, param_string_val);
            }
        }
        #endregion Verilog

        private void AddBuiltins()
        {
			m_paramDefs.Remove(BUILTIN_VERSION);
            CyParamDef.Create(m_paramDefs, BUILTIN_VERSION, Project.AggTypeMgr.StringType, "`=GetMarketingNameWithVersion()`",
                CyParamAttr.ReadOnly | CyParamAttr.Formal | CyParamAttr.Builtin |
                CyParamAttr.FrozenDefinition | CyParamAttr.DisplayEvaluated | CyParamAttr.RangeCheck,
                TABNAME_BUILTIN, CATEGORY_MISC, String.Empty, null);

			m_paramDefs.Remove(BUILTIN_MAJOR_VERSION);
            CyParamDef.Create(m_paramDefs, BUILTIN_MAJOR_VERSION, Project.AggTypeMgr.StringType, "`=GetMajorVersion()`",
				CyParamAttr.ReadOnly | CyParamAttr.Visible | CyParamAttr.Formal | CyParamAttr.Builtin |
				CyParamAttr.FrozenDefinition | CyParamAttr.DisplayEvaluated | CyParamAttr.RangeCheck,
				TABNAME_BUILTIN, CATEGORY_MISC, "Major Version", null);

			m_paramDefs.Remove(BUILTIN_MINOR_VERSION);
            CyParamDef.Create(m_paramDefs, BUILTIN_MINOR_VERSION, Project.AggTypeMgr.StringType, "`=GetMinorVersion()`",
				CyParamAttr.ReadOnly | CyParamAttr.Visible | CyParamAttr.Formal | CyParamAttr.Builtin |
				CyParamAttr.FrozenDefinition | CyParamAttr.DisplayEvaluated | CyParamAttr.RangeCheck,
				TABNAME_BUILTIN, CATEGORY_MISC, "Minor Version", null);

			m_paramDefs.Remove(BUILTIN_COMP_NAME);
            CyParamDef.Create(m_paramDefs, BUILTIN_COMP_NAME, Project.AggTypeMgr.StringType, "`=GetComponentName()`",
				CyParamAttr.ReadOnly | CyParamAttr.Visible | CyParamAttr.Builtin |
				CyParamAttr.FrozenDefinition | CyParamAttr.EvalOnCopy | CyParamAttr.RangeCheck,
				TABNAME_BUILTIN, CATEGORY_MISC, "Component name", null);

			m_paramDefs.Remove(BUILTIN_SHORT_INST_NAME);
            CyParamDef.Create(m_paramDefs, BUILTIN_SHORT_INST_NAME, Project.AggTypeMgr.StringType, "`=GetShortInstanceName()`",
				CyParamAttr.ReadOnly | CyParamAttr.Builtin |
				CyParamAttr.FrozenDefinition | CyParamAttr.RangeCheck,
				"--NOT ON A TAB--", "-- NOT IN A CATEGORY--", "Short name of the schematic instance", null);

			m_paramDefs.Remove("CY_FITTER_NAME");
			CyParamDef.Create(m_paramDefs, "CY_FITTER_NAME", Project.AggTypeMgr.StringType, "`=GetShortInstanceName()`",
				CyParamAttr.ReadOnly | CyParamAttr.Formal | CyParamAttr.Builtin | CyParamAttr.FrozenDefinition | CyParamAttr.RangeCheck,
				"--NOT ON A TAB--", "-- NOT IN A CATEGORY--", "Hierarchical name in fitter format", null);

			if (!m_paramDefs.ContainsParamDef("INSTANCE_NAME"))
			{
				CyParamValidator[] validators = new CyParamValidator[] { 
                    new CyParamValidator(NAME_VALIDATION_EXPR, NAME_VALIDATION_MSG) };
				CyParamDef.Create(m_paramDefs, "INSTANCE_NAME", Project.AggTypeMgr.StringType, "`=GetShortInstanceName()`",
					CyParamAttr.Formal | CyParamAttr.Builtin | CyParamAttr.FrozenDefinition | CyParamAttr.EvalOnCopy | CyParamAttr.RangeCheck,
					TABNAME_BUILTIN, CATEGORY_MISC, "Name of the schematic instance", validators);
			}
			else
			{
				m_paramDefs.SetParamDefIsVisibleExpr("INSTANCE_NAME", "false");
			}

            if (!m_paramDefs.ContainsParamDef(BUILTIN_REMOVE))
            {
                CyParamDef.Create(m_paramDefs, BUILTIN_REMOVE, Project.AggTypeMgr.BoolType, "false",
                    CyParamAttr.Visible | CyParamAttr.Formal | CyParamAttr.Builtin | CyParamAttr.FrozenDefinition | CyParamAttr.RangeCheck,
                    TABNAME_BUILTIN, CATEGORY_MISC, "Determines whether or not the component should be removed during net listing.", null);
            }
            else
            {
                m_paramDefs.SetParamDefDescription(BUILTIN_REMOVE, "Determines whether or not the component should be removed during net listing.");
            }

			if (!m_paramDefs.ContainsParamDef(BUILTIN_SUPPRESS_API_GEN))
            {
                CyParamDef.Create(m_paramDefs, BUILTIN_SUPPRESS_API_GEN, Project.AggTypeMgr.BoolType, "false",
                    CyParamAttr.Visible | CyParamAttr.Formal | CyParamAttr.Builtin | CyParamAttr.FrozenDefinition | CyParamAttr.RangeCheck,
                    TABNAME_BUILTIN, CATEGORY_MISC, "Determines whether or not an API file should be generated for this instance.", null);
            }
			AddControlDatasheetBuiltins();
            AddPdlDriverBuiltins();
            AddApiCallbackBuiltins();
            AddConstConfigBuiltin();
        }

        private void AddConstConfigBuiltin()
        {
            if (!m_paramDefs.ContainsParamDef(BUILTIN_CONST_CONFIG))
            {
                CyParamDef.Create(
                    m_paramDefs,
                    BUILTIN_CONST_CONFIG,
                    Project.AggTypeMgr.BoolType,
                    "true",
                    CyParamAttr.Visible | CyParamAttr.Formal | CyParamAttr.Builtin | CyParamAttr.FrozenDefinition | CyParamAttr.RangeCheck,
                    TABNAME_BUILTIN,
                    CATEGORY_MISC,
                    "Controls whether the configuration structure is stored in flash (const, true) or SRAM (not const, false).",
                    null);
                m_paramDefs[BUILTIN_CONST_CONFIG].pvt_SetIsVisibleExpr("UsesDriverStyleApis()");
                
            }
        }

		private void AddControlDatasheetBuiltins()
		{
		    CyParamValidator[] controlValidators = new[]
		                                               {
		                                                   new CyParamValidator(
		                                                       string.Format(FILE_VALIDATION_EXPR_FMT, BUILTIN_CONTROL_FILE),
		                                                       string.Format(FILE_VALIDATION_MSG_FMT, BUILTIN_CONTROL_FILE))
		                                               };
            
            CyParamValidator[] datasheetValidators = new[]
                                                         {
                                                             new CyParamValidator(
                                                                 string.Format(FILE_VALIDATION_EXPR_FMT,
                                                                               BUILTIN_DATASHEET_FILE),
                                                                 string.Format(FILE_VALIDATION_MSG_FMT,
                                                                               BUILTIN_DATASHEET_FILE))
                                                         };

		    if (!m_paramDefs.ContainsParamDef(BUILTIN_CONTROL_FILE))
		    {
		        CyParamDef.Create(m_paramDefs, BUILTIN_CONTROL_FILE, Project.AggTypeMgr.StringType, BuiltInDefaultVal,
		                          CyParamAttr.Visible | CyParamAttr.Builtin,
		                          TABNAME_BUILTIN, CATEGORY_MISC, "Specifies the file name [excluding directory names] to use as a control file.",
		                          controlValidators);
		    }
		    if (!m_paramDefs.ContainsParamDef(BUILTIN_DATASHEET_FILE))
		    {
		        CyParamDef.Create(m_paramDefs, BUILTIN_DATASHEET_FILE, Project.AggTypeMgr.StringType, BuiltInDefaultVal,
		                          CyParamAttr.Visible | CyParamAttr.Builtin,
		                          TABNAME_BUILTIN, CATEGORY_MISC, "Specifies the file name [excluding directory names] to use as a datasheet file.",
		                          datasheetValidators);
		    }
		}

        private void AddPdlDriverBuiltins()
        {
            if (!m_paramDefs.ContainsParamDef(BUILTIN_PDL_DRIVER_NAME))
            {
                CyParamDef.Create(m_paramDefs, BUILTIN_PDL_DRIVER_NAME, Project.AggTypeMgr.StringType, string.Empty,
                    false, true, false, "false", false, true, false, false, false, false, TABNAME_BUILTIN, "[Hidden]",
                    "Name of the PDL driver that this component generates code for. Corresponds to Pack cGroup by default.  If the name is prefixed with 'bundle:' it will be treated as a bundle name (cBundle).",
                    null);
            }

            if (!m_paramDefs.ContainsParamDef(BUILTIN_PDL_DRIVER_REQ_VERSION))
            {
                CyParamDef.Create(m_paramDefs, BUILTIN_PDL_DRIVER_REQ_VERSION, Project.AggTypeMgr.StringType, string.Empty,
                    false, true, false, "false", false, true, false, false, false, false, TABNAME_BUILTIN, "[Hidden]",
                    "Required version of the driver this component is compatible with in the form Major.Minor.Patch. Major version number must be an exact match for the PDL driver. Minor and Patch are minimum versions within a major version. Corresponds to Pack cVersion",
                    null);
            }

            if (!m_paramDefs.ContainsParamDef(BUILTIN_PDL_DRIVER_VARIANT))
            {
                CyParamDef.Create(m_paramDefs, BUILTIN_PDL_DRIVER_VARIANT, Project.AggTypeMgr.StringType, string.Empty,
                    false, true, false, "false", false, true, false, false, false, false, TABNAME_BUILTIN, "[Hidden]",
                    "Optional special variant of the driver name. Corresponds to Pack cVariant",
                    null);
            }

            if (!m_paramDefs.ContainsParamDef(BUILTIN_PDL_DRIVER_SUBGROUP))
            {
                CyParamDef.Create(m_paramDefs, BUILTIN_PDL_DRIVER_SUBGROUP, Project.AggTypeMgr.StringType, string.Empty,
                    false, true, false, "false", false, true, false, false, false, false, TABNAME_BUILTIN, "[Hidden]",
                    "Optoinal subgroup of the driver name.  Corresponds to Pack cSub.",
                    null);
            }
        }

        private void AddApiCallbackBuiltins()
        {
            //We want to overwrite changes to this param def, so do a remove first
            m_paramDefs.Remove(BUILTIN_API_CALLBACK_HEADER_INCLUDE);
            CyParamDef.Create(m_paramDefs, BUILTIN_API_CALLBACK_HEADER_INCLUDE, Project.AggTypeMgr.StringType, "`=GetApiCallbackHeaderInclude()`",
                CyParamAttr.ReadOnly | CyParamAttr.Builtin | CyParamAttr.FrozenDefinition,
                "--NOT ON A TAB--", "-- NOT IN A CATEGORY--", "Expands to the string “#include \"cyapicallbacks.h\"” if that header is present in the design, and expands to the empty string if that header is not present.", null);
        }

		#region Symbol Def file Writing helpers

		public override CySsModelHeader CreateHeader()
		{
			return new CySymbolHeader(this);
		}

		protected override Dictionary<int, List<CyCarton>> GatherCartonsBySheet()
		{
            Dictionary<int, List<CyCarton>> result = base.GatherCartonsBySheet();

			AddCartonsTo(result, m_terminals.Values);

            return result;
		}

        public override bool SupportsShapeFormatProperty(ICyGdeShape shape, CySsModel.CyShapeFormatProperty property)
        {
            switch (property)
            {
                // Suppported by all shapes.
                case CySsModel.CyShapeFormatProperty.VISIBILITY_EXPR:
                    return true;
                case CySsModel.CyShapeFormatProperty.REQUIRES_CONNECTION:
                case CySsModel.CyShapeFormatProperty.IS_BURIED_PIN:
                case CySsModel.CyShapeFormatProperty.DEFAULT_VERILOG_VALUE:
					if (shape is CySymbolTermShape)
					{
						return true;
					}
					break;
                case CySsModel.CyShapeFormatProperty.SHAPE_TAGS:
					if (! (shape is CySymbolTermShape))
					{
						return true;
					}
					break;
            }

            return base.SupportsShapeFormatProperty(shape, property);
        }

        protected override void GenerateSemanticDescriptionFile(XmlWriter writer)
        {
            SemanticDescriptionFile_WriteParamDefs(writer);
            SemanticDescriptionFile_WriteEnumTypes(writer);

            base.GenerateSemanticDescriptionFile(writer);
        }

        private void SemanticDescriptionFile_WriteEnumTypes(XmlWriter writer)
        {
            writer.WriteStartElement("EnumerationTypes");
            writer.WriteAttributeString("count", m_types.Vector.Count.ToString());
            foreach (CySimpleEnumSet enumSet in (List<CySimpleEnumSet>)m_types.Vector)
            {
                writer.WriteStartElement("EnumerationType");
                writer.WriteAttributeString("name", enumSet.Name);
                writer.WriteAttributeString("itemCount", enumSet.Items.Count.ToString());
                foreach (CySimpleEnumItem item in (List<CySimpleEnumItem>)enumSet.Items)
                {
                    writer.WriteStartElement("Item");
                    writer.WriteAttributeString("name", item.IdName);
                    writer.WriteAttributeString("value", item.Value.ToString());
					writer.WriteAttributeString("displayName", item.DisplayName);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private void SemanticDescriptionFile_WriteParamDefs(XmlWriter writer)
        {
            writer.WriteStartElement("ParameterDefinitions");
            writer.WriteAttributeString("count", m_paramDefs.ParamDefCount.ToString());

            List<CyParamDef> formals = new List<CyParamDef>();
            List<CyParamDef> locals = new List<CyParamDef>();
			foreach (CyParamDef param in m_paramDefs.ParamDefs) {
				if (param.IsFormal)
					formals.Add(param);
				else
					locals.Add(param);
			}

			formals.Sort(Compare);
			locals.Sort(Compare);

			foreach (CyParamDef param in formals) {
				SemanticDescriptionFile_WriteParamDef(writer, param);
			}
			foreach (CyParamDef param in locals) {
				SemanticDescriptionFile_WriteParamDef(writer, param);
			}

            writer.WriteEndElement();
        }

		private static int Compare(CyParamDef def1, CyParamDef def2) {
			return CyBasic.CompareAlphaNumericStrings(def1.CanonicalName, def2.CanonicalName);
		}

        private void SemanticDescriptionFile_WriteParamDef(XmlWriter writer, CyParamDef def)
        {
            if (def.IsFormal)
            {
                writer.WriteStartElement("FormalParamDef");
            }
            else
            {
                writer.WriteStartElement("LocalParamDef");
            }
            writer.WriteAttributeString("name", def.CanonicalName);
            writer.WriteAttributeString("type", def.DisplayTypeName);
            writer.WriteAttributeString("builtin", CyDescriptionFileWriter.ConvertBool(def.IsBuiltin));
            writer.WriteAttributeString("visible", def.IsVisibleExpr);
            writer.WriteAttributeString("tab", def.TabName);
            writer.WriteAttributeString("category", def.CategoryName);
            writer.WriteAttributeString("checkRange", CyDescriptionFileWriter.ConvertBool(def.IsRangeCheck));
            writer.WriteAttributeString("displayOnHover", CyDescriptionFileWriter.ConvertBool(def.IsDisplayOnHover));
            writer.WriteAttributeString("hardware", CyDescriptionFileWriter.ConvertBool(def.IsHardware));
            writer.WriteAttributeString("readonly", CyDescriptionFileWriter.ConvertBool(def.IsReadOnly));

            CyDescriptionFileWriter.WriteElementStringOrCData(writer, "Value", def.DefaultExpr);
            CyDescriptionFileWriter.WriteElementStringOrCData(writer, "Description", def.Description);

            writer.WriteStartElement("Validators");
            writer.WriteAttributeString("count", def.ValidatorCount.ToString());
            foreach (CyParamValidator v in def.Validators)
            {
                writer.WriteStartElement("Validator");
                CyDescriptionFileWriter.WriteElementStringOrCData(writer, "Expression", v.Predicate);
                CyDescriptionFileWriter.WriteElementStringOrCData(writer, "ErrorMessage", v.FailureMessage);
                writer.WriteEndElement();
            }
            writer.WriteEndElement(); // end validators
            writer.WriteEndElement(); // end def object
        }

		protected override SortedDictionary<ICyDocProp, TypeConverter> GetSemanticDescriptionFileDocProps()
        {
			SortedDictionary<ICyDocProp, TypeConverter> result = base.GetSemanticDescriptionFileDocProps();

			result[this.DocProps.Lookup(CatalogPlacementKey)] = new CyCatalogPlacementConverter();
			result[this.DocProps.Lookup(CustomContextMenuItemsKey)] = new CySymContextMenuTypeConverter();

			return result;
        }
        
		public override bool Save(string path, bool overwrite, out CyErr err)
		{
			bool result = base.Save(path, overwrite, out err);

            m_symbolDrc.Check();

			CyRfrMgr refMgr = CyApp.GetCurrentApp().RfrMgr;
            refMgr.RaiseEvent(CyRfrMgrAction.SYMBOL_RENAMED, Project.Project.GetAsMarker(), CompName, string.Empty, true);

			return result;
		}

		#endregion

		#region Methods like GetToolchainType()) built in symbols need

		public bool IsKnownEnumSetName(string name)
		{
			CySimpleEnumSet typeToSearch = FindEnumSet(name);
			return (typeToSearch != null);
		}

		// if an enum set is found by the specified name than return the default value.  Otherwise, return null.
		public CySimpleEnumItem GetDefaultEnumItem(string name)
		{
			CySimpleEnumSet typeToSearch = FindEnumSet(name);
			CySimpleEnumItem defaultVal = null;
			if (typeToSearch != null)
			{
				defaultVal = typeToSearch.First;
			}

			return defaultVal;
		}

		/// <summary>
		/// Combines the search for a type of a symbol that has a type-set local to the symbol or for a type-set that is
		/// defined in device_types.cydtxml
		/// </summary>
		/// <param name="name">The name of the type set to be searched for</param>
		/// <returns>The enum set that was found that has the specified name.  null if nothing is found </returns>
		public CySimpleEnumSet FindEnumSet(string name)
		{
			CySimpleEnumSet match = null;
			foreach (CySimpleEnumSet eSet in (List<CySimpleEnumSet>)m_types.Vector)
			{
				if (eSet.Name.Equals(name))
				{
					match = eSet;
				}
			}

			if (match == null)
			{
				match = Project.DesignTypeCache.GetEnum(name);
			}

			return match;
		}

		/// <summary>
		/// Given a name of an enum item this will find an the local enum
		/// by the specified name and then return true and the value associated with it.  
		/// Otherwise, it returns false and a value of 0.
		/// </summary>
		/// <param name="name">The name of the enum</param>
		/// <param name="intVal">The value of the enum</param>
		/// <returns></returns>
		public bool FindLocalEnumValue(string name, out int intVal)
		{
			intVal = 0;
			bool ret = false;
			foreach (CySimpleEnumSet local in (List<CySimpleEnumSet>)m_types.Vector)
			{
				if (local.GetValueForItem(name, out intVal))
				{
					ret = true;
					break;
				}
			}

			return ret;
		}
        #endregion

        public IDralaLixEntryPrefs_v1 Preferences
        {
            get
            {
                return CyApp.AquireSettings<GarreTecSettings>();
            }
        }

        public CyDocLoc CreateDocLoc(CySymbolTerminal term)
        {
            CyDocLoc result = term.TermShape == null ? null : CreateDocLoc(term.TermShape.ShapeName, "SymTerm:" + term.BaseName);
            return result;
        }
    }
}
