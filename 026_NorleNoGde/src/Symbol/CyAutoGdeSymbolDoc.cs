/*
 * Lets automation callers read and edit a symbol document: its enumeration types, its formal and
 * local parameter definitions, its catalog placement and visibility properties, its custom
 * context-menu items and its terminal default Verilog values. Every member runs its work inside
 * SafeCall or SafeCallCustom and reaches the live model through GetSymbolDoc or GetGdeDocument.
 * Most edits never change the model's collections in place. They build a copy
 * (CreateTypesVectorCopy, ParamDefSet.CopyForEdit or DocProps.Export), change the copy, and hand
 * it to UpdateParamDefsAndUndoStack or UpdateDocPropsAndUndoStack. Results go back to callers
 * either as detached snapshots (the nested enum classes) or as weak-reference wrappers
 * (CyAutoGdeParamDef).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using NorleNo.Common;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Containers;
using NorleNo.Common.Db.GarreTec;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using NorleNo.Gde.Common;

namespace NorleNo.Gde.Symbol
{
    /// <summary>
    /// Automation facade over one symbol editor document; the interface members are implemented
    /// explicitly, so callers reach them only through ICyAutoGdeSymbolDoc, while
    /// ChangeTerminalDefVerilogValue is also public on the class.
    /// </summary>
    public class CyAutoGdeSymbolDoc : CyAutoGdeDoc<CySymbol>, ICyAutoGdeSymbolDoc
    {
        /// <summary>
        /// The editor is typed CySymbolDocument here, and that is the type GetSymbolDoc's cast
        /// expects the base document to have.
        /// </summary>
        public CyAutoGdeSymbolDoc(NorleNoFramework fwk, CySymbolDocument editor) : base(fwk, editor)
        {
        }

        /// <summary>
        /// Downcasts the base's generic document so that the symbol-specific update calls
        /// (UpdateParamDefsAndUndoStack, UpdateDocPropsAndUndoStack) can be reached.
        /// </summary>
        private CySymbolDocument GetSymbolDoc()
        {
            return (CySymbolDocument)GetGdeDocument();
        }

        #region ICyAutoGdeSymbolDoc Members
        /// <summary>
        /// Counts the enum sets in symbol.Types with LINQ Count; only Model is needed, so the
        /// generic base document is enough.
        /// </summary>
        int ICyAutoGdeSymbolDoc.EnumTypeCount
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    ValleRixDocument<CySymbol> gdeDoc = GetGdeDocument();
                    CySymbol symbol = gdeDoc.Model;
                    return symbol.Types.Count();
                });
            }
        }

        /// <summary>
        /// Returns a fresh list with one snapshot per enum set; the snapshots copy names and
        /// values, so they do not follow later edits to the symbol.
        /// </summary>
        IEnumerable<ICyAutoGdeEnumType> ICyAutoGdeSymbolDoc.EnumTypes
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CySymbolDocument gdeDoc = GetSymbolDoc();
                    CySymbol symbol = gdeDoc.Model;
                    var list = new List<CyAutoGdeEnumType>();
                    foreach(CySimpleEnumSet set in symbol.Types)
                    {
                        list.Add(CyAutoGdeEnumType.Create(set));
                    }
                    return list;
                });
            }
        }

        /// <summary>
        /// Appends a new enum set to a copy of the types and commits that copy together with an
        /// edit copy of the parameter definitions. The out value is set from the captured local
        /// after SafeCall returns, so it is null if the delegate never reached Create.
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.AddEnumType(string typeName, out ICyAutoGdeEnumType enumType)
        {
            CyAutoGdeEnumType _enumType = null;
            CyAutoErr err = SafeCall(() =>
            {
                CySymbolDocument doc = GetSymbolDoc();
                CySymbol symbol = doc.Model;
                // The copy is what gets changed and committed; the model's current types stay
                // untouched until UpdateParamDefsAndUndoStack receives the new vector.
                CyUndoVector<CySimpleEnumSet> types = CreateTypesVectorCopy(symbol);
                // The new set takes the symbol's component name, the same owner name that
                // CreateTypesVectorCopy gives every copied set.
                var typeEnum = new CySimpleEnumSet(typeName, symbol.CompName);
                types.Vector.Add(typeEnum);
                // The update call takes both the parameter definitions and the types, so an
                // unchanged edit copy of the parameter set is passed along with the changed types.
                doc.UpdateParamDefsAndUndoStack(symbol.ParamDefSet.CopyForEdit(), types);
                _enumType = CyAutoGdeEnumType.Create(typeEnum);
                return CyAutoErr.OK;
            });
            enumType = _enumType;
            return err;
        }

        /// <summary>
        /// Removes an enum type by name from a copy of the types and commits it. Returns an error
        /// without committing if no set has that name or if the removal fails.
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.RemoveEnumType(ICyAutoGdeEnumType enumType)
        {
            CyAutoErr err = SafeCall(delegate()
            {
                CySymbolDocument doc = GetSymbolDoc();
                CySymbol symbol = doc.Model;
                CyUndoVector<CySimpleEnumSet> types = CreateTypesVectorCopy(symbol);
                // The caller's enumType is a detached snapshot and not an element of this copied
                // vector, so its TypeName is the only way to find the set; Find returns the first
                // set with that name.
                CySimpleEnumSet remove = types.Vector.Find(t => t.Name == enumType.TypeName);
                if(null == remove)
                {
                    return new CyAutoErr("Cannot file enum type: " + enumType.TypeName);
                }
                if(!types.Vector.Remove(remove))
                {
                    return new CyAutoErr("Failed to remove enum type: " + enumType.TypeName);
                }
                doc.UpdateParamDefsAndUndoStack(symbol.ParamDefSet.CopyForEdit(), types);
                return CyAutoErr.OK;
            });
            return err;
        }

        /// <summary>
        /// Adds a value to the named set in a copy of the types and commits it. The caller's
        /// enumType snapshot does not change; a new read of EnumTypes shows the added value.
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.AddEnumValue(ICyAutoGdeEnumType enumType, string enumValueName, string enumDisplay, int enumValue)
        {
            CyAutoGdeEnumType _enumType = null;
            CyAutoErr err = SafeCall(delegate()
            {
                CySymbolDocument doc = GetSymbolDoc();
                CySymbol symbol = doc.Model;
                CyUndoVector<CySimpleEnumSet> types = CreateTypesVectorCopy(symbol);
                CySimpleEnumSet typeEnum = types.Vector.Find(t => t.Name == enumType.TypeName);
                if(null == typeEnum)
                {
                    return new CyAutoErr("Cannot file enum type: " + enumType.TypeName);
                }

                // AddItem takes name, value, display, which is a different order from this
                // method's parameters (name, display, value).
                typeEnum.AddItem(enumValueName, enumValue, enumDisplay);
                doc.UpdateParamDefsAndUndoStack(symbol.ParamDefSet.CopyForEdit(), types);
                return CyAutoErr.OK;
            });
            enumType = _enumType;
            return err;
        }

        /// <summary>
        /// Finds the named set in a copy of the types and removes the item named by enumValue.Name.
        /// If either lookup fails it returns an error and commits nothing.
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.RemoveEnumValue(ICyAutoGdeEnumType enumType, ICyAutoGdeEnumValue enumValue)
        {
            CyAutoGdeEnumType _enumType = null;
            CyAutoErr err = SafeCall(delegate()
            {
                CySymbolDocument doc = GetSymbolDoc();
                CySymbol symbol = doc.Model;
                CyUndoVector<CySimpleEnumSet> types = CreateTypesVectorCopy(symbol);
                CySimpleEnumSet typeEnum = types.Vector.Find(t => t.Name == enumType.TypeName);
                if(null == typeEnum)
                {
                    return new CyAutoErr("Cannot file enum type: " + enumType.TypeName);
                }

                if(!typeEnum.RemoveItem(enumValue.Name))
                {
                    return new CyAutoErr("Cannot remove enum value: " + enumValue.Name);
                }
                doc.UpdateParamDefsAndUndoStack(symbol.ParamDefSet.CopyForEdit(), types);
                return CyAutoErr.OK;
            });
            enumType = _enumType;
            return err;
        }

        /// <summary>
        /// Counts the definitions whose IsFormal is set; LocalParamDefCount counts the rest, so the
        /// two counts add up to the size of ParamDefs.
        /// </summary>
        int ICyAutoGdeSymbolDoc.FormalParamDefCount
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    ValleRixDocument<CySymbol> gdeDoc = GetGdeDocument();
                    CySymbol symbol = gdeDoc.Model;
                    int count = 0;
                    foreach(var index in symbol.ParamDefSet.ParamDefs)
                    {
                        if(index.IsFormal)
                        {
                            count++;
                        }
                    }
                    return count;
                });
            }
        }

        /// <summary>
        /// Wraps each formal definition in a CyAutoGdeParamDef that holds weak references to the
        /// symbol and the definition; a new list is built on each read.
        /// </summary>
        IEnumerable<ICyAutoGdeParamDef> ICyAutoGdeSymbolDoc.FormalParamDefs
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CySymbolDocument gdeDoc = GetSymbolDoc();
                    CySymbol symbol = gdeDoc.Model;
                    List<CyAutoGdeParamDef> list = new List<CyAutoGdeParamDef>();
                    foreach(var index in symbol.ParamDefSet.ParamDefs)
                    {
                        if(index.IsFormal)
                        {
                            list.Add(new CyAutoGdeParamDef(GetFramework(), symbol, index));
                        }
                    }
                    return list;
                });
            }
        }

        /// <summary>
        /// Creates a formal definition inside an edit copy of the parameter set, then commits that
        /// copy together with a copy of the types. If CyParamDef.Create fails, its CyErr is turned
        /// into a CyAutoErr and nothing is committed.
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.AddFormalParamDef(CyAutoGdeParamDefInfo info)
        {
            CyAutoErr err = SafeCall(() =>
            {
                CySymbolDocument doc = GetSymbolDoc();
                CySymbol symbol = doc.Model;
                CyParamDefSet paramDefs = symbol.ParamDefSet.CopyForEdit();
                // The first literal flag is true here and false in AddLocalParamDef. Visibility
                // and tab come from info here, while the local variant fixes them. For an Enum
                // type, info.EnumType supplies the type name.
                CyErr ret = CyParamDef.Create(paramDefs, info.ParamDefName,
                    CyAutoGdeParamDef.Convert(info.Type, info.EnumType, symbol),
                    info.DefaultExpression, info.DisplayOnHover, info.ReadOnly, info.Hardware,
                    info.VisibleExpr, true, false, false, false, false, info.CheckRange, info.Tab,
                    info.Category, info.Description, Convert(info.Validators));
                if(ret.IsNotOk)
                {
                    return CyAutoHost.CreateAutoErr(ret);
                }
                // The types copy is passed only because the update call takes both sets; the types
                // themselves do not change here.
                doc.UpdateParamDefsAndUndoStack(paramDefs, CreateTypesVectorCopy(symbol));
                return CyAutoErr.OK;
            });
            return err;
        }

        int ICyAutoGdeSymbolDoc.LocalParamDefCount
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    ValleRixDocument<CySymbol> gdeDoc = GetGdeDocument();
                    CySymbol symbol = gdeDoc.Model;
                    int count = 0;
                    foreach(var index in symbol.ParamDefSet.ParamDefs)
                    {
                        if(!index.IsFormal)
                        {
                            count++;
                        }
                    }
                    return count;
                });
            }
        }

        IEnumerable<ICyAutoGdeParamDef> ICyAutoGdeSymbolDoc.LocalParamDefs
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CySymbolDocument gdeDoc = GetSymbolDoc();
                    CySymbol symbol = gdeDoc.Model;
                    List<CyAutoGdeParamDef> list = new List<CyAutoGdeParamDef>();
                    foreach(var index in symbol.ParamDefSet.ParamDefs)
                    {
                        if(!index.IsFormal)
                        {
                            list.Add(new CyAutoGdeParamDef(GetFramework(), symbol, index));
                        }
                    }
                    return list;
                });
            }
        }

        /// <summary>
        /// Same as AddFormalParamDef, except that the definition is created with the first literal
        /// flag false, the default visibility expression for false, and the tab "Basic";
        /// info.VisibleExpr and info.Tab are not used.
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.AddLocalParamDef(CyAutoGdeParamDefInfo info)
        {
            CyAutoErr err = SafeCall(() =>
            {
                CySymbolDocument doc = GetSymbolDoc();
                CySymbol symbol = doc.Model;
                CyParamDefSet paramDefs = symbol.ParamDefSet.CopyForEdit();
                CyErr ret = CyParamDef.Create(paramDefs, info.ParamDefName,
                    CyAutoGdeParamDef.Convert(info.Type, info.EnumType, symbol),
                    info.DefaultExpression, info.DisplayOnHover, info.ReadOnly, info.Hardware,
                    CyParamDef.GetDefaultIsVisibleExpr(false), false, false, false, false, false, info.CheckRange,
                    "Basic", info.Category, info.Description, Convert(info.Validators));
                if(ret.IsNotOk)
                {
                    return CyAutoHost.CreateAutoErr(ret);
                }
                doc.UpdateParamDefsAndUndoStack(paramDefs, CreateTypesVectorCopy(symbol));
                return CyAutoErr.OK;
            });
            return err;
        }

        /// <summary>
        /// Removes a definition by its name (ParamDefName, the canonical name) from an edit copy of
        /// the parameter set and commits that copy along with a types copy. The commit runs
        /// whatever Remove did.
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.RemoveParamDef(ICyAutoGdeParamDef paramDef)
        {
            CyAutoErr err = SafeCall(() =>
            {
                CySymbolDocument doc = GetSymbolDoc();
                CySymbol symbol = doc.Model;
                CyParamDefSet paramDefs = symbol.ParamDefSet.CopyForEdit();
                paramDefs.Remove(paramDef.ParamDefName);
                doc.UpdateParamDefsAndUndoStack(paramDefs, CreateTypesVectorCopy(symbol));
                return CyAutoErr.OK;
            });
            return err;
        }

        #endregion

        #region ICyAutoGdeSymbolDoc - Catalog Members
        /// <summary>
        /// Reads the "Doc.CatalogPlacement" document property, which maps each catalog placement
        /// string to a dictionary of parameter name/value pairs. It returns one info object per
        /// placement.
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.GetCatalogPlacements(out List<CyAutoGdeSymbolCatalogPlacementInfo> info)
        {
            List<CyAutoGdeSymbolCatalogPlacementInfo> _info = null;
            CyAutoErr err = SafeCall(delegate()
            {
                CySymbolDocument doc = GetSymbolDoc();
                CySymbol sym = doc.Model;
                CyPlacementDocProp prop = (CyPlacementDocProp)sym.DocProps.Lookup("Doc.CatalogPlacement");
                _info = new List<CyAutoGdeSymbolCatalogPlacementInfo>();
                foreach(KeyValuePair<string, CyDictionary<string, string>> pair in prop.TypeSpecificValue)
                {
                    var pl = pair.Key;
                    // Copies each inner dictionary into a plain Dictionary, so changes the caller
                    // makes to the returned info do not reach the document property.
                    var val = new Dictionary<string, string>(pair.Value);
                    _info.Add(new CyAutoGdeSymbolCatalogPlacementInfo(pl, val));
                }
                return CyAutoErr.OK;
            });
            info = _info;
            return err;
        }

        /// <summary>
        /// Rebuilds the whole "Doc.CatalogPlacement" value from the list, so any placement not in
        /// info is dropped. It then commits the result through an exported property bag.
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.SetCatalogPlacements(List<CyAutoGdeSymbolCatalogPlacementInfo> info)
        {
            CyAutoErr err = SafeCall(delegate()
            {
                CySymbolDocument doc = GetSymbolDoc();
                CySymbol sym = doc.Model;
                var prop = new CyDictionary<string, CyDictionary<string, string>>();
                foreach(CyAutoGdeSymbolCatalogPlacementInfo index in info)
                {
                    var d = new CyDictionary<string, string>();
                    foreach(var pair in index.Parameters)
                    {
                        d.Add(pair.Key, pair.Value);
                    }
                    prop.Add(index.CatalogPlacement, d);
                }
                // Export brings along every other document property in the bag; setting just this
                // key and committing the bag changes only the catalog placements.
                CyPropBag bag = sym.DocProps.Export();
                bag.SetPropertyValue("Doc.CatalogPlacement", prop);
                doc.UpdateDocPropsAndUndoStack(bag);
                return CyAutoErr.OK;
            });
            return err;
        }

        /// <summary>
        /// Stores the expression string under "Doc.CatalogVisibilityExpression" using the same
        /// export, set and commit pattern; nothing here checks the expression.
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.SetCatalogVisibilityExpr(string expr)
        {
            CyAutoErr err = SafeCall(delegate()
            {
                CySymbolDocument doc = GetSymbolDoc();
                CySymbol sym = doc.Model;
                var bag = sym.DocProps.Export();
                bag.SetPropertyValue("Doc.CatalogVisibilityExpression", expr);
                doc.UpdateDocPropsAndUndoStack(bag);
                return CyAutoErr.OK;
            });
            return err;
        }

        /// <summary>
        /// The parameter is a bool even though it is named expr; it is stored as is under
        /// "Doc.SymbolVisibleInCatalog".
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.SetSymbolVisibleInCatalog(bool expr)
        {
            CyAutoErr err = SafeCall(delegate()
            {
                CySymbolDocument doc = GetSymbolDoc();
                CySymbol sym = doc.Model;
                CyPropBag bag = sym.DocProps.Export();
                bag.SetPropertyValue("Doc.SymbolVisibleInCatalog", expr);
                doc.UpdateDocPropsAndUndoStack(bag);
                return CyAutoErr.OK;
            });
            return err;
        }

        /// <summary>
        /// Converts the stored "Doc.CustomContextMenuItems" property into automation info objects.
        /// If Lookup returns null, the method still returns OK but infoList is null, so callers
        /// must handle null as well as an empty list.
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.GetCustomContextMenuItems(
            out List<CyAutoGdeCustomContextMenuInfo> infoList)
        {
            List<CyAutoGdeCustomContextMenuInfo> _infoList = null;
            CyAutoErr err = SafeCall(delegate()
            {
                CySymbolDocument gde = GetSymbolDoc();
                CySymbol symbol = gde.Model;
                CySymContextMenuDocProp prop = (CySymContextMenuDocProp)symbol.DocProps.Lookup(
                    "Doc.CustomContextMenuItems");
                if(null != prop)
                {
                    CySymContextMenuItems items = prop.TypeSpecificValue;
                    _infoList = items.Convert();
                }
                return CyAutoErr.OK;
            });
            infoList = _infoList;
            return err;
        }

        /// <summary>
        /// Replaces the whole set of custom context-menu items: it converts the automation infos to
        /// the internal form, wraps them in CySymContextMenuItems, and commits through an exported
        /// property bag.
        /// </summary>
        CyAutoErr ICyAutoGdeSymbolDoc.SetCustomContextMenuItems(List<CyAutoGdeCustomContextMenuInfo> items)
        {
            CyAutoErr err = SafeCall(delegate()
            {
                CySymbolDocument gde = GetSymbolDoc();
                CySymbol symbol = gde.Model;
                CyPropBag bag = symbol.DocProps.Export();
                bag.SetPropertyValue("Doc.CustomContextMenuItems",
                    new CySymContextMenuItems(CySymContextMenuItems.Convert(items)));
                gde.UpdateDocPropsAndUndoStack(bag);
                return CyAutoErr.OK;
            });
            return err;
        }
        #endregion

        /// <summary>
        /// Maps each automation validator's Expression and ErrorMessage onto a CyParamValidator;
        /// the Validators getter does the reverse mapping. A null argument makes the foreach throw.
        /// </summary>
        private static IEnumerable<CyParamValidator> Convert(IEnumerable<CyAutoGdeParamValidator> enumerable)
        {
            List<CyParamValidator> list = new List<CyParamValidator>();
            foreach(var index in enumerable)
            {
                list.Add(new CyParamValidator(index.Expression, index.ErrorMessage));
            }
            return list;
        }

        /// <summary>
        /// Deep-copies the symbol's UndoTypes vector: each set is rebuilt under symbol.CompName and
        /// its items are copied in, so changes to the result never touch the sets the model holds.
        /// Note that the read members enumerate symbol.Types, while this copy starts from
        /// UndoTypes.Vector.
        /// </summary>
        private static CyUndoVector<CySimpleEnumSet> CreateTypesVectorCopy(CySymbol symbol)
        {
            CyUndoVector<CySimpleEnumSet> types = new CyUndoVector<CySimpleEnumSet>();
            foreach(CySimpleEnumSet enumSet in symbol.UndoTypes.Vector)
            {
                var set = new CySimpleEnumSet(enumSet.Name, symbol.CompName);
                set.CopyItems(enumSet);
                types.Vector.Add(set);
            }
            return types;
        }

        /// <summary>
        /// Looks up the terminal by name, checks the value with
        /// CySymbolEditor.TerminalDefVerilogValueValidator, and then sets DefaultVlogValue directly
        /// on the terminal. Unlike the other edits, it makes no copy and calls no update method.
        /// </summary>
        public CyAutoErr ChangeTerminalDefVerilogValue(string terminalName, string defaultValue)
        {
            var err = SafeCall(() =>
            {
                CySymbolDocument doc = GetSymbolDoc();
                CySymbol sym = doc.Model;
                var terminal = sym.GetTerminal(terminalName);
                if(terminal == null)
                {
                    return new CyAutoErr("Cannot find terminal: " + terminalName);
                }
                string message;
                // On failure the validator's message is added to the returned error through the
                // format-style CyAutoErr constructor.
                if(!CySymbolEditor.TerminalDefVerilogValueValidator(defaultValue, out message))
                {
                    return new CyAutoErr(
                        "Invalid default Verilog value for terminal, {0}. {1}", terminalName, message);
                }
                terminal.DefaultVlogValue = defaultValue;
                return CyAutoErr.OK;
            });
            return err;
        }

        #region ICyAutoGdeEnumType Implementation

        /// <summary>
        /// Detached snapshot of one enum set. It can be marshalled by reference across application
        /// domains, and its values are copied in when it is built, so it does not track later
        /// edits.
        /// </summary>
        [Serializable]
        private class CyAutoGdeEnumType : MarshalByRefObject, ICyAutoGdeEnumType
        {
            /// <summary>
            /// Keyed by each value's IdName. Dictionary.Add throws on a repeated name, so a set
            /// with duplicate item names makes Create fail.
            /// </summary>
            private readonly Dictionary<string, CyAutoGdeEnumValue> m_values;

            /// <summary>
            /// For example, a set named Mode with items A=0 and B=1 yields TypeName "Mode" and two
            /// values keyed "A" and "B", each keeping its display name.
            /// </summary>
            public static CyAutoGdeEnumType Create(CySimpleEnumSet set)
            {
                List<CyAutoGdeEnumValue> values = new List<CyAutoGdeEnumValue>();
                foreach(CySimpleEnumItem item in set.Items)
                {
                    values.Add(new CyAutoGdeEnumValue(item.IdName, item.DisplayName, item.Value));
                }
                return new CyAutoGdeEnumType(set.Name, values);
            }

            public CyAutoGdeEnumType(string typeName, IEnumerable<CyAutoGdeEnumValue> values)
            {
                TypeName = typeName;
                m_values = new Dictionary<string, CyAutoGdeEnumValue>();
                foreach (CyAutoGdeEnumValue valueName in values)
                {
                    m_values.Add(valueName.Name, valueName);
                }
            }

            public override object InitializeLifetimeService()
            {
                return null; //force infinite life time
            }

            #region ICyAutoGdeEnumType Members

            public string TypeName { get; private set; }

            public int EnumValueCount
            {
                get
                {
                    return m_values.Count;
                }
            }

            /// <summary>
            /// Returns the dictionary's live value collection; Dictionary does not promise that it
            /// keeps the items' insertion order.
            /// </summary>
            public IEnumerable<ICyAutoGdeEnumValue> EnumValues
            {
                get
                {
                    return m_values.Values;
                }
            }

            /// <summary>
            /// Lookup uses the default case-sensitive string comparer. If the name is missing,
            /// enumValue is null and an error is returned instead of an exception.
            /// </summary>
            public CyAutoErr GetEnumValueByName(string enumValueName, out ICyAutoGdeEnumValue enumValue)
            {
                CyAutoGdeEnumValue val;
                if(m_values.TryGetValue(enumValueName, out val))
                {
                    enumValue = val;
                    return CyAutoErr.Ok;
                }
                enumValue = null;
                return new CyAutoErr("Enum value name not found: " + enumValueName);
            }

            #endregion
        }
        #endregion

        #region ICyAutoGdeEnumValue Implementation
        /// <summary>
        /// Immutable snapshot of one enum item: its id name, display text and integer value, copied
        /// when CyAutoGdeEnumType.Create runs.
        /// </summary>
        [Serializable]
        private class CyAutoGdeEnumValue : MarshalByRefObject, ICyAutoGdeEnumValue
        {
            public CyAutoGdeEnumValue(string name, string display, int value)
            {
                Name = name;
                Display = display;
                Value = value;
            }

            public override object InitializeLifetimeService()
            {
                return null; //force infinite life time
            }

            #region ICyAutoGdeEnumValue Members

            public string Name { get; private set; }

            public string Display { get; private set; }

            public int Value { get; private set; }

            #endregion
        }
        #endregion

        #region ICyAutoGdeParamDef Implementation
        /// <summary>
        /// Automation view of one parameter definition. It holds only weak references, so it does
        /// not keep the symbol or the definition alive, and every getter reads the current
        /// definition through SafeCallCustom.
        /// </summary>
        public class CyAutoGdeParamDef : CyAutoFwkBase, ICyAutoGdeParamDef
        {
            /// <summary>
            /// Resolved through Strong in GetSymbol; EnumType uses it to find the definition's enum
            /// set.
            /// </summary>
            private readonly WeakReference m_symbol;
            private readonly WeakReference m_paramDef;

            #region Construction
            public CyAutoGdeParamDef(NorleNoFramework fwk, CySymbol symbol, CyParamDef paramDef) : base(fwk)
            {
                m_symbol = new WeakReference(symbol);
                m_paramDef = new WeakReference(paramDef);
            }

            /// <summary>
            /// Strong resolves the weak reference and is given the message to use when the target
            /// no longer exists.
            /// </summary>
            protected CyParamDef GetParamDef()
            {
                return Strong<CyParamDef>(m_paramDef,
                    "Internal Error -- accessing PSoC Creator internals after application tear down");
            }

            protected CySymbol GetSymbol()
            {
                return Strong<CySymbol>(m_symbol,
                    "Internal Error -- accessing PSoC Creator internals after application tear down");
            }
            #endregion

            #region ICyAutoGdeParamDef Members

            /// <summary>
            /// Maps an expression type to the automation enum by testing the type's flags in a
            /// fixed order; the first flag that is true wins, so for example Int is tested before
            /// Int32. Any other type throws NotSupportedException.
            /// </summary>
            private static CyAutoGdeParamType Convert(CyExprType type)
            {
                if(type.IsBoolType) return CyAutoGdeParamType.Bool;
                if(type.IsEnumType) return CyAutoGdeParamType.Enum;
                if(type.IsErrorType) return CyAutoGdeParamType.Error;
                if(type.IsFloatType) return CyAutoGdeParamType.Float;
                if(type.IsInt8Type) return CyAutoGdeParamType.Int8;
                if(type.IsUInt8Type) return CyAutoGdeParamType.Uint8;
                if(type.IsInt16Type) return CyAutoGdeParamType.Int16;
                if(type.IsUInt16Type) return CyAutoGdeParamType.Uint16;
                if(type.IsIntType) return CyAutoGdeParamType.Int;
                if(type.IsInt32Type) return CyAutoGdeParamType.Int32;
                if(type.IsUInt32Type) return CyAutoGdeParamType.Uint32;
                if(type.IsStringType) return CyAutoGdeParamType.String;

                throw new NotSupportedException("Unsupported CyExprType: " + type);
            }

            /// <summary>
            /// Maps the automation type to the project's expression type through AggTypeMgr. For
            /// Enum, the type is taken from the value that GetEnumValueByName returns for the enum
            /// type's name, so enumType must not be null in that case.
            /// </summary>
            public static CyExprType Convert(CyAutoGdeParamType type, ICyAutoGdeEnumType enumType,
                                             CySymbol symbol)
            {
                CyExprTypeMgr mgr = symbol.Project.AggTypeMgr;
                CyExprEnumValue val;
                switch(type)
                {
                    case CyAutoGdeParamType.Int:
                        return mgr.IntType;

                    case CyAutoGdeParamType.Int8:
                        return mgr.Int8Type;

                    case CyAutoGdeParamType.Int16:
                        return mgr.Int16Type;

                    case CyAutoGdeParamType.Int32:
                        return mgr.Int32Type;

                    case CyAutoGdeParamType.Uint8:
                        return mgr.UInt8Type;

                    case CyAutoGdeParamType.Uint16:
                        return mgr.UInt16Type;

                    case CyAutoGdeParamType.Uint32:
                        return mgr.UInt32Type;

                    case CyAutoGdeParamType.Float:
                        return mgr.FloatType;

                    case CyAutoGdeParamType.String:
                        return mgr.StringType;

                    case CyAutoGdeParamType.Error:
                        return mgr.ErrorType;

                    case CyAutoGdeParamType.Enum:
                        val = mgr.GetEnumValueByName(enumType.TypeName);
                        return val.Type;

                    case CyAutoGdeParamType.Bool:
                        return mgr.BoolType;
                    default:
                        throw new NotSupportedException("Unsupported CyAutoGdeParamType: " + type);
                }
            }

            /// <summary>
            /// The canonical name is the key RemoveParamDef passes to the parameter set's Remove.
            /// </summary>
            public string ParamDefName
            {
                get
                {
                    return SafeCallCustom(() =>
                    {
                        CyParamDef param = GetParamDef();
                        return param.Name.CanonicalName;
                    });
                }
            }

            public CyAutoGdeParamType Type
            {
                get
                {
                    return SafeCallCustom(() =>
                    {
                        CyParamDef param = GetParamDef();
                        return Convert(param.ExprType);
                    });
                }
            }

            public bool ReadOnly
            {
                get
                {
                    return SafeCallCustom(() =>
                    {
                        CyParamDef param = GetParamDef();
                        return param.IsReadOnly;
                    });
                }
            }

            public bool Hardware
            {
                get
                {
                    return SafeCallCustom(() =>
                    {
                        CyParamDef param = GetParamDef();
                        return param.IsHardware;
                    });
                }
            }

            public string DefaultExpression
            {
                get
                {
                    return SafeCallCustom(() =>
                    {
                        CyParamDef param = GetParamDef();
                        return param.DefaultExpr;
                    });
                }
            }

            public string Category
            {
                get
                {
                    return SafeCallCustom(() =>
                    {
                        CyParamDef param = GetParamDef();
                        return param.CategoryName;
                    });
                }
            }

            public bool CheckRange
            {
                get
                {
                    return SafeCallCustom(() =>
                    {
                        CyParamDef param = GetParamDef();
                        return param.IsRangeCheck;
                    });
                }
            }

            public string Description
            {
                get
                {
                    return SafeCallCustom(() =>
                    {
                        CyParamDef param = GetParamDef();
                        return param.Description;
                    });
                }
            }

            public bool DisplayOnHover
            {
                get
                {
                    return SafeCallCustom(() =>
                    {
                        CyParamDef param = GetParamDef();
                        return param.IsDisplayOnHover;
                    });
                }
            }

            public string Tab
            {
                get
                {
                    return SafeCallCustom(() =>
                    {
                        CyParamDef param = GetParamDef();
                        return param.TabName;
                    });
                }
            }

            /// <summary>
            /// Builds a new list on each read, mapping Predicate to Expression and FailureMessage
            /// to ErrorMessage, which is the reverse of the Convert helper used when adding
            /// definitions.
            /// </summary>
            public IEnumerable<CyAutoGdeParamValidator> Validators
            {
                get
                {
                    return SafeCallCustom(delegate()
                    {
                        CyParamDef param = GetParamDef();
                        List<CyAutoGdeParamValidator> list = new List<CyAutoGdeParamValidator>();
                        foreach(var index in param.Validators)
                        {
                            list.Add(new CyAutoGdeParamValidator(index.Predicate, index.FailureMessage));
                        }
                        return list;
                    });
                }
            }

            /// <summary>
            /// Only a definition with a simple type name has an enum type. Its set is found on the
            /// symbol by that name and returned as a fresh snapshot; every other definition returns
            /// null.
            /// </summary>
            public ICyAutoGdeEnumType EnumType
            {
                get
                {
                    return SafeCallCustom(() =>
                    {
                        CyParamDef param = GetParamDef();
                        if(param.HasSimpleTypeName())
                        {
                            CySymbol sym = GetSymbol();
                            var set = sym.FindEnumSet(param.SimpleTypeName);
                            return CyAutoGdeEnumType.Create(set);
                        }
                        return null;
                    });
                }
            }

            /// <summary>
            /// Returns the definition's visibility expression string (IsVisibleExpr), the value
            /// that AddFormalParamDef sets from info.VisibleExpr.
            /// </summary>
            public string VisibleExpr
            {
                get
                {
                    return SafeCallCustom(() =>
                    {
                        CyParamDef param = GetParamDef();
                        return param.IsVisibleExpr;
                    });
                }
            }
            #endregion
        }
        #endregion
    }
}
