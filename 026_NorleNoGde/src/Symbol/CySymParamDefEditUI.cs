/*
 * Provides a modal dialog for editing a symbol's parameter definitions. Formal and local
 * definitions appear as rows in two table views on separate tabs, and each definition also has a
 * property bag shown in a property grid. Row edits, pastes and button actions write into one
 * shared CyParamDefSet and then call ValidateAllParams. That method checks every row, copies some
 * grid values into the definitions, evaluates defaults and refreshes error text and the
 * description box. When the dialog closes with OK, it validates once more and writes the remaining
 * changed grid properties back before the caller reads NewParamDefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

using ActiproSoftware.Drawing;
using ActiproSoftware.UIStudio.TabStrip;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Base.Expressions;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;
using NorleNo.Gde.Common.Properties;
using System.Drawing;

namespace NorleNo.Gde.Symbol
{
    /// <summary>
    /// symbol param def edit UI
    /// </summary>
    public class CySymParamDefEditUI : CyBigDialog, ICyTempTypesProvider
    {
        /// <summary>
        /// Names of the grid properties built in BuildPropBag. UpdateParameterDefs compares each
        /// descriptor's InsensitiveName against these constants, so a property's constant and its
        /// descriptor name must stay equal.
        /// </summary>
        private const string DisplayOnHover = @"DisplayOnHover";
        private const string ReadOnly = @"Read Only";
        private const string IsVisible = @"Visible";
        private const string Hardware = @"Hardware";
        private const string RangeCheck = @"Check Range";
        private const string Tab = @"Tab";
        private const string Category = @"Category";
        private const string Validators = @"Validators";
        private const string Description = @"Description";

        /// <summary>
        /// Custom clipboard format that holds serialized CyParamDef vectors, shared by the copy,
        /// paste and paste-enable logic.
        /// </summary>
        private const string m_paramsClipboardFormat = @"ParamsFormat";
        /// <summary>
        /// Positions of the copy, paste and delete items in m_cntxtMenu. The constructor inserts
        /// the items at these indexes, and the enable updaters and ProcessDialogKey read them back
        /// the same way.
        /// </summary>
        private const int m_copyMenuItemIndex = 0;
        private const int m_pasteMenuItemIndex = 1;
        private const int m_deleteMenuItemIndex = 2;
        
        /// <summary>
        /// C'tor
        /// </summary>
        public CySymParamDefEditUI(CySymbol symbol, NorleNoFramework framework)
            : base("GDE/Creating_Symbol_Parameters.htm")
        {
            // The designer controls (tab strip, property grid, description box) must exist before
            // the handlers and fonts below are attached.
            InitializeComponent();
            m_framework = framework;
            m_symbol = symbol;

            // Holds editable copies of the symbol's enum types. The types dialog replaces its
            // Vector, and both the type checks and the value extractor go through this same
            // container object.
            m_proposedTypes = new NorleNo.Common.Base.Containers.CyUndoVector<CySimpleEnumSet>();
            PopulateProposedTypes(symbol.Types);

            // Set to true by every edit path. OnFormClosed reads it to turn an unchanged OK into
            // Cancel.
            isUserChanged = false;
            // The dialog edits the set returned here, and NewParamDefs exposes that same set.
            m_paramDefs = symbol.ParamDefSet.CopyForEdit();
            m_typeMgr = symbol.Project.AggTypeMgr;
            m_docProps = symbol.DocProps;
            // One property bag per definition, keyed by the bag's LocalizedName. That name starts
            // as the canonical name, and lookups elsewhere use canonical names, so a rename must
            // re-key the entry.
            m_propBags = new CySortedDictionary<string, CyPropBag>();
            // Receives the proposed-types container so that enum lookups for value lists and
            // description text can see symbol-local enums.
            m_symParamValueExtr = new CyParamDefValueExtractor(symbol, m_proposedTypes);
            // The choices offered for the Tab property. New rows get "Basic".
            m_tabList = new List<string> { "Basic", "Advanced" };

            m_prop.PropertyValueChanged += new PropertyValueChangedEventHandler(m_prop_PropertyValueChanged);

            CyPropBag propBag;
            // Bags are built before the table views exist, so they are ready when the first row is
            // selected.
            foreach (var item in m_paramDefs.ParamDefs)
            {
                propBag = BuildPropBag(item);
                m_propBags.Add(propBag.LocalizedName, propBag);
            }

            // Both fonts derive from the description box's current selection font, keeping the
            // same face and size, and are used to draw the bold titles and the regular values.
            m_regularFont = new Font(m_paramDescBox.SelectionFont, FontStyle.Regular);
            m_boldFont = new Font(m_paramDescBox.SelectionFont, FontStyle.Bold);

            {
                TabStripPage formalsPage = new TabStripPage(@"Formals", @"Formals", -1);

                // The formals view. Its removal, change, row-add and member-list events all go to
                // the shared handlers with m_formalTV as target.
                m_formalTV = new CyParamDefTV(this);
                m_formalTV.Dock = DockStyle.Fill;
                m_formalTV.SetAvailableTypes(AvailableTypeNames);
                // The placeholder row the user types into is produced by the view's own creator.
                // UserAddedRow turns it into a real definition.
                m_formalTV.UserAddRowPlaceHolderCreator = m_formalTV.NewRowCreator;
                m_formalTV.ParamDefRemoved += new EventHandler<CyParamDefRemovedEventArgs>(m_formalTV_ParamDefRemoved);
                m_formalTV.ParamDefChanged += new EventHandler<CyParamDefChangedEventArgs>(m_formalTV_ParamDefChanged);
                m_formalTV.CurrentCellChanging += new EventHandler<CyTableViewCancelableEventArgs>(m_formalTV_CurrentCellChanging);                
                m_formalTV.MemberListDisplaying += new EventHandler<CyTableViewEnhancedTextCell.CyTVEnhancedTextCellEventArgs>(m_formalTV_MemberListDisplaying);
                m_formalTV.UserRowAddComplete += new EventHandler<CyParamDefChangedEventArgs>(m_formalTV_UserAddedRow);
                formalsPage.Controls.Add(m_formalTV);
                m_tabStrip.Pages.Add(formalsPage);
            }

            {
                TabStripPage localsPage = new TabStripPage(@"Locals", @"Locals", -1);

                // The locals view is wired the same way as the formals view, with the local
                // handlers.
                m_localTV = new CyParamDefTV(this);
                m_localTV.Dock = DockStyle.Fill;
                m_localTV.SetAvailableTypes(AvailableTypeNames);
                m_localTV.UserAddRowPlaceHolderCreator = m_localTV.NewRowCreator;
                m_localTV.ParamDefRemoved += new EventHandler<CyParamDefRemovedEventArgs>(m_localTV_ParamDefRemoved);
                m_localTV.ParamDefChanged += new EventHandler<CyParamDefChangedEventArgs>(m_localTV_ParamDefChanged);
                m_localTV.CurrentCellChanging += new EventHandler<CyTableViewCancelableEventArgs>(m_localTV_CurrentCellChanging);
                
                m_localTV.MemberListDisplaying += new EventHandler<CyTableViewEnhancedTextCell.CyTVEnhancedTextCellEventArgs>(m_localTV_MemberListDisplaying);
                m_localTV.UserRowAddComplete += new EventHandler<CyParamDefChangedEventArgs>(m_localTV_UserAddedRow);
                localsPage.Controls.Add(m_localTV);
                m_tabStrip.Pages.Add(localsPage);

                // Rows are filled only after both views exist, because PopulateTVs ends with
                // ValidateAllParams, which touches both views.
                PopulateTVs();

                // Each shortcut is shown on its menu item. Ctrl+C and Ctrl+V also get handled in
                // ProcessDialogKey, and Del is set only on the menu item.
                MenuItem item1 = new MenuItem(ValleRixResource.CopyParamDefsText, CopyParamsClicked);
                item1.Shortcut = Shortcut.CtrlC;
                item1.ShowShortcut = true;

                MenuItem item2 = new MenuItem(ValleRixResource.PasteParamDefsText, PasteParamsClicked);
                item2.Shortcut = Shortcut.CtrlV;
                item2.ShowShortcut = true;

                MenuItem item3 = new MenuItem(ValleRixResource.DeleteParamDefsText, DeleteParamsClicked);
                item3.Shortcut = Shortcut.Del;
                item3.ShowShortcut = true;

                // Items are inserted at the fixed index constants so that MenuItems[index] lookups
                // find the intended item.
                m_cntxtMenu = new ContextMenu();
                m_cntxtMenu.MenuItems.Add(m_copyMenuItemIndex, item1);
                m_cntxtMenu.MenuItems.Add(m_pasteMenuItemIndex, item2);
                m_cntxtMenu.MenuItems.Add(m_deleteMenuItemIndex, item3);

                // Switching tabs refreshes the grid and the description box for the newly shown
                // view.
                m_tabStrip.SelectionChanged += m_tabStrip_SelectionChanged;

                // Both helper buttons are hidden, so their click handlers run only if something
                // makes the buttons visible again.
                termModeButton.Visible = clockParamsButton.Visible = false;

                m_formalTV.ContextMenuRequested += HandleContextMenuRequested;
                m_localTV.ContextMenuRequested += HandleContextMenuRequested;
            }
        }

        /// <summary>
        /// Makes a new CySimpleEnumSet for each source type, named after that type and scoped to
        /// the symbol's CompName, and copies the items into it. Editing in the types dialog
        /// therefore works on these objects and not on src.
        /// </summary>
        private void PopulateProposedTypes(ICyEnumerable<CySimpleEnumSet> src)
        {
            foreach (var type in src)
            {
                CySimpleEnumSet targetEnumSet = new CySimpleEnumSet(type.Name, m_symbol.CompName);
                targetEnumSet.CopyItems(type);
                m_proposedTypes.Vector.Add(targetEnumSet);
            }
        }

        /// <summary>
        /// Detaches every handler attached in the constructor. Dispose calls this only when
        /// disposing is true.
        /// </summary>
        private void PerformDispose()
        {
            m_formalTV.ContextMenuRequested -= HandleContextMenuRequested;
            m_localTV.ContextMenuRequested -= HandleContextMenuRequested;

            m_prop.PropertyValueChanged -= new PropertyValueChangedEventHandler(m_prop_PropertyValueChanged);

            m_localTV.ParamDefChanged -= new EventHandler<CyParamDefChangedEventArgs>(m_localTV_ParamDefChanged);
            m_formalTV.ParamDefChanged -= new EventHandler<CyParamDefChangedEventArgs>(m_formalTV_ParamDefChanged);
            m_localTV.CurrentCellChanging -= new EventHandler<CyTableViewCancelableEventArgs>(m_localTV_CurrentCellChanging);
            m_formalTV.CurrentCellChanging -= new EventHandler<CyTableViewCancelableEventArgs>(m_formalTV_CurrentCellChanging);
            m_localTV.MemberListDisplaying -= new EventHandler<CyTableViewEnhancedTextCell.CyTVEnhancedTextCellEventArgs>(m_localTV_MemberListDisplaying);
            m_formalTV.MemberListDisplaying -= new EventHandler<CyTableViewEnhancedTextCell.CyTVEnhancedTextCellEventArgs>(m_formalTV_MemberListDisplaying);
            m_localTV.UserRowAddComplete -= new EventHandler<CyParamDefChangedEventArgs>(m_localTV_UserAddedRow);
            m_formalTV.UserRowAddComplete -= new EventHandler<CyParamDefChangedEventArgs>(m_formalTV_UserAddedRow);
            m_localTV.ParamDefRemoved -= new EventHandler<CyParamDefRemovedEventArgs>(m_localTV_ParamDefRemoved);
            m_formalTV.ParamDefRemoved -= new EventHandler<CyParamDefRemovedEventArgs>(m_formalTV_ParamDefRemoved);

            m_tabStrip.SelectionChanged -= m_tabStrip_SelectionChanged;
        }

        /// <summary>
        /// Recomputes all three item states for the visible view just before showing the menu at
        /// the mouse location, so the menu reflects the current selection, edit mode and clipboard.
        /// </summary>
        private void HandleContextMenuRequested(object sender, CyTableViewMouseEventArgs e)
        {
            CyParamDefTV tv = GetDisplayedTV();
            UpdateCopyParamDefEnabled(tv);
            UpdateDeleteParamDefEnabled(tv);
            UpdatePasteParamDefEnabled(tv);
            m_cntxtMenu.Show(tv, e.Location);
        }

        /// <summary>
        /// Copy and paste shortcuts are claimed only when the matching menu item would be enabled.
        /// Otherwise the key goes to the base class, so Ctrl+C and Ctrl+V still reach a cell that
        /// is being edited.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            CyParamDefTV tv;
            switch (keyData)
            {
                case Keys.Control | Keys.C:
                    tv = GetDisplayedTV();
                    UpdateCopyParamDefEnabled(tv);
                    if (m_cntxtMenu.MenuItems[m_copyMenuItemIndex].Enabled)
                    {
                        CopySelectedParams(tv);
                        return true;
                    }
                    break;
                case Keys.Control | Keys.V:
                    tv = GetDisplayedTV();
                    UpdatePasteParamDefEnabled(tv);
                    if (m_cntxtMenu.MenuItems[m_pasteMenuItemIndex].Enabled)
                    {
                        PasteParams(tv);
                        return true;
                    }
                    break;
            }

            return base.ProcessDialogKey(keyData);
        }
        
        /// <summary>
        /// Copy is enabled only when no cell is in edit mode and at least one definition is
        /// selected.
        /// </summary>
        private void UpdateCopyParamDefEnabled(CyParamDefTV tv)
        {
            CyVector<CyParamDef> selectedParamDefs = tv.GetSelectedParamDefs();
            bool copyEnabled = !tv.IsCurrentCellInEditMode && selectedParamDefs.Count > 0;
            m_cntxtMenu.MenuItems[m_copyMenuItemIndex].Enabled = copyEnabled;
        }

        /// <summary>
        /// Paste needs data in the custom format on the clipboard and no cell in edit mode.
        /// </summary>
        private void UpdatePasteParamDefEnabled(CyParamDefTV tv)
        {
            bool pasteEnabled = !tv.IsCurrentCellInEditMode && CyClipboard.ContainsData(m_paramsClipboardFormat);
            m_cntxtMenu.MenuItems[m_pasteMenuItemIndex].Enabled = pasteEnabled;
        }

        /// <summary>
        /// Delete is disabled when any selected definition is built in, when nothing is selected,
        /// or while a cell is being edited. For example, selecting two user rows plus one built-in
        /// row disables it.
        /// </summary>
        private void UpdateDeleteParamDefEnabled(CyParamDefTV tv)
        {
            CyVector<CyParamDef> selectedParamDefs = tv.GetSelectedParamDefs();
            bool deleteEnabled = true;
            foreach (CyParamDef paramDef in selectedParamDefs)
            {
                if (paramDef.IsBuiltin)
                {
                    deleteEnabled = false;
                    break;
                }
            }

            // An empty selection leaves deleteEnabled true after the loop, so this check forces it
            // to false in that case.
            deleteEnabled = !tv.IsCurrentCellInEditMode && selectedParamDefs.Count > 0 ? deleteEnabled : false;
            m_cntxtMenu.MenuItems[m_deleteMenuItemIndex].Enabled = deleteEnabled;
        }

        /// <summary>
        /// The locals view counts as displayed whenever it is visible, and the formals view is the
        /// fallback.
        /// </summary>
        private CyParamDefTV GetDisplayedTV()
        {
            if (m_localTV.Visible)
            {
                return m_localTV;
            }
            else
            {
                return m_formalTV;
            }
        }

        private void CopyParamsClicked(object sender, EventArgs e)
        {
            CyParamDefTV tv = GetDisplayedTV();
            CopySelectedParams(tv);
        }

        /// <summary>
        /// Serializes the selected definitions with CyArchiver into a memory stream, rewinds it,
        /// and puts the stream on the clipboard under the custom format for PasteParams to read.
        /// </summary>
        private void CopySelectedParams(CyParamDefTV tv)
        {
            CyVector<CyParamDef> selectedParamDefs = tv.GetSelectedParamDefs();

            //Copy to clipboard
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Position = 0;
                CyArchiver.CreateAndSerialize(ms, selectedParamDefs);
                ms.Position = 0;
                Clipboard.SetData(m_paramsClipboardFormat, ms);
            }
        }

        private void PasteParamsClicked(object sender, EventArgs e)
        {
            CyParamDefTV tv = GetDisplayedTV();
            PasteParams(tv);
        }

        /// <summary>
        /// Deserializes the clipboard vector and recreates each definition in the edited set under
        /// a free name. It adds each one to the view and builds its property bag, then runs
        /// validation once at the end, including when the vector is empty.
        /// </summary>
        private void PasteParams(CyParamDefTV tv)
        {
            if (CyClipboard.ContainsData(m_paramsClipboardFormat))
            {
                using (MemoryStream ms = (MemoryStream)Clipboard.GetData(m_paramsClipboardFormat))
                {
                    ms.Position = 0;
                    object content = CyArchiver.CreateAndDeserialize(ms);
                    CyVector<CyParamDef> selectedParamDefs = content as CyVector<CyParamDef>;
                    if (selectedParamDefs.Count > 0)
                    {
                        isUserChanged = true;
                        // The target view decides whether a pasted definition is formal. Pasting
                        // into locals forces the visibility expression to "false", while formals
                        // keep the copied one.
                        bool isFormal = tv == m_formalTV;
                        foreach (CyParamDef p in selectedParamDefs)
                        {
                            // Type references are rebound against this project's type manager
                            // before Create uses p.ExprType.
                            p.PostDeserializeFixup(m_typeMgr);
                            int paramNameExtender = 1;
                            // Removes one leading "CY_" (any case), because validation rejects
                            // that prefix on non-built-in names. CyBasic.StripCounterSuffix then
                            // gives the stem for numbering. With a stem of Width and Width already
                            // taken, the loop tries Width_1, then Width_2, and so on until
                            // ContainsParamDef is false.
                            string baseName = StripOffIllegalPrefix(p.CanonicalName);
                            string baseBaseName = CyBasic.StripCounterSuffix(baseName);
                            while (m_paramDefs.ContainsParamDef(baseName))
                            {
                                baseName = string.Format("{0}_{1}", baseBaseName, paramNameExtender);
                                paramNameExtender++;
                            }
                            // Pasted copies are created as not built in, with the flag arguments
                            // after isFormal reset to false. The remaining attributes, including
                            // tab, category, description and validators, come from the copied
                            // definition.
                            CyParamDef.Create(m_paramDefs, baseName, p.ExprType, p.DefaultExpr, p.IsDisplayOnHover, p.IsReadOnly, p.IsHardware, isFormal ? p.IsVisibleExpr : "false", isFormal, false, false, p.IsDisplayEvaluated, p.IsEvalOnCopy, p.IsRangeCheck, p.TabName, p.CategoryName, p.Description, p.Validators);
                            CyParamDef paramDef = m_paramDefs[baseName];
                            // The definition is added with the view's AddParamDef rather than
                            // through the row-add path, so UserAddedRow is not involved.
                            tv.AddParamDef(paramDef);

                            //Add param def to props
                            CyPropBag propBag = BuildPropBag(paramDef);
                            // The bag is keyed by its LocalizedName, and it must not already
                            // exist. The unique-name loop above gives that guarantee for the
                            // definition names.
                            m_propBags.Add(propBag.LocalizedName, propBag);
                        }
                    }
                }
                
                ValidateAllParams();
            }
        }

        private void DeleteParamsClicked(object sender, EventArgs e)
        {
            CyParamDefTV tv = GetDisplayedTV();
            // The view raises ParamDefRemoved for each deleted definition, and ParamDefRemoved
            // then drops it from the set and from the bags.
            tv.DeleteSelectedRows(true);
        }

        /// <summary>
        /// Compares the prefix case-insensitively and removes it once, so "cy_cy_x" becomes "cy_x".
        /// </summary>
        private string StripOffIllegalPrefix(string baseName)
        {
            const string cyPrefix = "CY_";
            if (baseName.StartsWith(cyPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return baseName.Remove(0, cyPrefix.Length);
            }
            return baseName;
        }

        /// <summary>
        /// Uses row -1 when the view has no current cell. UpdatePropGrid and SetDescBoxText treat
        /// that as no row, which clears the grid and leaves empty name, type and value lines.
        /// </summary>
        private void m_tabStrip_SelectionChanged(object sender, TabStripPageEventArgs e)
        {
            CyParamDefTV tv = GetDisplayedTV();

            if (tv.CurrentCell != null)
            {
                RowEntered(tv, tv.CurrentCell.OwningRow.Index);
            }
            else
            {
                RowEntered(tv, -1);
            }
        }

        /// <summary>
        /// Gets the set of new param defs
        /// </summary>
        public CyParamDefSet NewParamDefs { get { return m_paramDefs; } }
        /// <summary>
        /// The value extractor built from the symbol and the proposed types, for callers that need
        /// bool and enum value lists consistent with this dialog.
        /// </summary>
        public CyParamDefValueExtractor SymParamValueExtractor { get { return m_symParamValueExtr; } }

        /// <summary>
        /// Builds the grid properties for one definition, each starting from the definition's
        /// current value. Only Range Check and Visible are copied back during validation; the
        /// others are written back in UpdateParameterDefs on OK.
        /// </summary>
        private CyPropBag BuildPropBag(CyParamDef paramDef)
        {
            CyPropBag propBag = new CyPropBag(paramDef.CanonicalName);

            // Display on Hover
            CyPropDescriptor propDesc = new CyPropDescriptor(DisplayOnHover, false, "Should the parameter value be displayed in the tooltip on an instance?", null, DisplayOnHover);
            propDesc.SetValueFromString(paramDef.IsDisplayOnHover.ToString(), true);
            propBag.AddProp(propDesc);

            // Read Only
            propDesc = new CyPropDescriptor(ReadOnly, false, "Should the parameter value be read only in the instance parameter editor?", null, ReadOnly);
            propDesc.SetValueFromString(paramDef.IsReadOnly.ToString(), true);
            propBag.AddProp(propDesc);

            // Hardware
            propDesc = new CyPropDescriptor(Hardware, false, "Is the Parameter passed as Verilog DefParam?", null, Hardware);
            propDesc.SetValueFromString(paramDef.IsHardware.ToString(), true);
            propBag.AddProp(propDesc);

            // Visible Expression
            propDesc = new CyPropDescriptor(IsVisible, CyParamDef.GetDefaultIsVisibleExpr(paramDef.IsFormal), "Should the parameter be visible in the instance parameter editor?", null, new CyPropValidator(ValidateVisibleExpr), IsVisible);
            propDesc.SetValue(null, paramDef.IsVisibleExpr);
            if (!paramDef.IsFormal || paramDef.IsBuiltin)
            {
                propDesc.SetReadOnly(true);
            }
            propBag.AddProp(propDesc);

            // Range Check
            propDesc = new CyPropDescriptor(RangeCheck, true, "Should the parameter values be checked against their range of accepted values?", null, RangeCheck);
            propDesc.SetValueFromString(paramDef.IsRangeCheck.ToString(), true);
            propBag.AddProp(propDesc);

            // Tab Name
            propDesc = new CyPropDescriptor(Tab, @"Basic", "Parameter Tab", null, null, false, m_tabList.ToArray(), Tab);
            propDesc.SetValueFromString(paramDef.TabName, true);
            propDesc.SetReadOnly(!paramDef.IsFormal);
            propBag.AddProp(propDesc);

            // Category Name
            propDesc = new CyPropDescriptor(Category, @"Misc", "Parameter Category within a Tab", null, Category);
            propDesc.SetValueFromString(paramDef.CategoryName, true);
            propBag.AddProp(propDesc);

            // Description
            propDesc = new CyPropDescriptor(Description, @"Misc", @"Parameter Description", null, new CySymParamTextEdit(), null, Description);
            propDesc.SetValueFromString(paramDef.Description, true);
            propBag.AddProp(propDesc);

            // Validators
            // Validators are edited using an inline prop grid.
            // Review CySymParamVldEditProxy, CySymParamVldEditProxyTypeConverter for more info.
            ICyExprContext c = new CyParamDefUILocalChain(m_paramDefs, this);
            CySymParamVldEdit editUI = new CySymParamVldEdit(c);
            CySymParamVldEditProxy vldProxy = new CySymParamVldEditProxy(m_typeMgr, paramDef, m_docProps);
            propDesc = new CySymParamVldPropDesc(typeof(CySymParamVldEditProxy), Validators, null,
                @"Parameter Validators", null, editUI, new CySymParamVldEditProxyTypeConverter(), Validators);
            propDesc.SetValue(null, vldProxy);
            propBag.AddProp(propDesc);
           
            return propBag;
        }

        /// <summary>
        /// Evaluates the typed expression as a bool in the local chain over the edited set. Any
        /// error-typed result rejects the value and passes the evaluator's message back to the
        /// grid.
        /// </summary>
        private bool ValidateVisibleExpr(PropertyDescriptor pd, object value, out string msg)
        {
            ICyExprContext c = new CyParamDefUILocalChain(m_paramDefs, this);
            ICyExprEval eval = CyExprEval.Create(m_typeMgr);
            CyExprItem item = eval.Evaluate(m_typeMgr.BoolType, value.ToString(), c);
            if (item.ValueType.IsErrorType)
            {
                msg = item.GetValueAsError().Message;
                return false;
            }
            msg = string.Empty;
            return true;
        }

        /// <summary>
        /// Get a list of the available type names
        /// This is the set of enums in the symbol types or design types or built in types
        /// </summary>
        private IEnumerable<string> AvailableTypeNames
        {
            // Produced lazily, so each enumeration reflects the current proposed types and cache.
            // That is why the views call SetAvailableTypes again after the types dialog. The order
            // is symbol enums first, then design types other than this symbol's own CompName, then
            // built-in non-error types.
            get
            {
                foreach (CySimpleEnumSet type in m_proposedTypes.Vector)
                {
                    yield return type.Name;
                }
                IDralaLixTypeCache dtc = m_symbol.Project.DesignTypeCache;
                List<string> excludeNames = new List<string>();
                excludeNames.Add(m_symbol.CompName);
                var typeList = dtc.GetTypeList(excludeNames);
                foreach (var typeName in typeList)
                {
                    yield return typeName;
                }
                foreach (CyExprType type in m_typeMgr.Types)
                {
                    if (type.IsBuiltInType && !type.IsErrorType)
                    {
                        yield return type.Name;
                    }
                }
            }
        }

        /// <summary>
        /// The grid is cleared first, so an out-of-range index or the placeholder row leaves it
        /// empty. A row with a real definition shows its bag, and the grid is disabled when the
        /// definition is frozen.
        /// </summary>
        private void UpdatePropGrid(CyParamDefTV tv, int rowIndex)
        {
            m_prop.SelectedObject = null;
            if (0 <= rowIndex && rowIndex < tv.Rows.Count && !tv.Rows[rowIndex].IsPlaceholder)
            {
                string paramName = tv.GetAssociatedName(rowIndex);
                // Throws if no bag is keyed by the row's associated name, which is why renames
                // re-key m_propBags.
                m_prop.SelectedObject = m_propBags[paramName];
                m_prop.Enabled = !m_paramDefs[paramName].IsFrozenDefinition;
            }
        }

        /// <summary>
        /// Returns null for an empty name or a name not in the edited set. Callers such as
        /// MemberListDisplaying rely on that null.
        /// </summary>
        private CyParamDef GetParamDefFromRow(string name)
        {
            CyParamDef paramDef = null;
            if (name.Length > 0 && m_paramDefs.ContainsParamDef(name))
                paramDef = m_paramDefs[name];
            return paramDef;
        }

        private static string MissingTypeErrorMsg(string typeName)
        {
            return "Missing type: " + typeName;
        }

        /// <summary>
        /// Gets the list of proposed types
        /// </summary>
        public NorleNo.Common.Base.Containers.CyUndoVector<CySimpleEnumSet> ProposedTypes
        {
            get { return m_proposedTypes; }
        }

        /// <summary>
        /// The local and formal removal handlers differ only in which view they pass on.
        /// </summary>
        void m_localTV_ParamDefRemoved(object sender, CyParamDefRemovedEventArgs e)
        {
            ParamDefRemoved(m_localTV, e.ParamName);
        }

        void m_formalTV_ParamDefRemoved(object sender, CyParamDefRemovedEventArgs e)
        {
            ParamDefRemoved(m_formalTV, e.ParamName);
        }

        /// <summary>
        /// Dropping both the definition and its bag keeps the two collections in step, which
        /// UpdateParameterDefs and _validateTV depend on when they index one by the other's keys.
        /// </summary>
        private void ParamDefRemoved(CyParamDefTV tv, string paramDefName)
        {
            isUserChanged = true;
            m_paramDefs.Remove(paramDefName);
            m_propBags.Remove(paramDefName);

            ValidateAllParams();
        }

        void m_formalTV_UserAddedRow(object sender, CyParamDefChangedEventArgs e)
        {
            UserAddedRow(m_formalTV, true, e.RowIndex);
        }

        void m_localTV_UserAddedRow(object sender, CyParamDefChangedEventArgs e)
        {
            UserAddedRow(m_localTV, false, e.RowIndex);
        }

        /// <summary>
        /// Turns the placeholder the user started typing in into a real definition with a generated
        /// name, int type, default "0", tab Basic and category Misc. It then applies the cell being
        /// edited: column 0 is the name, column 1 the type, and any other column the value. The two
        /// untouched columns are refreshed from the new definition.
        /// </summary>
        private void UserAddedRow(CyParamDefTV tv, bool isFormal, int rowIndex)
        {
            isUserChanged = true;
            //Add it to our list
            string name = m_paramDefs.GenerateDefaultParamName();
            CyParamDef.Create(m_paramDefs, name, m_typeMgr.IntType, "0", false, false, false, CyParamDef.GetDefaultIsVisibleExpr(isFormal), isFormal, false, false, false, false, true, @"Basic", @"Misc", string.Empty, null);
            CyParamDef newDefault = m_paramDefs[name];

            //Add property bag
            CyPropBag propBag = BuildPropBag(newDefault);
            // The bag must exist before ParamDefChanged runs, because a name change re-keys it
            // from the old canonical name.
            m_propBags.Add(propBag.LocalizedName, propBag);

            //Add it to the TV
            tv.AddParamDefMapping(newDefault, rowIndex);
            
            if (tv.CurrentCell.ColumnIndex == 0)
            {
                ParamDefChanged(tv, rowIndex, ((ICyTableViewEditingCell) tv.CurrentCell).CellEditValue.ToString(), CyParamDefChangeType.NameChange);
                tv.UpdateParamDefType(rowIndex, newDefault);
                tv.UpdateParamDefValue(rowIndex, newDefault);
            }
            else if (tv.CurrentCell.ColumnIndex == 1)
            {
                ParamDefChanged(tv, rowIndex, ((ICyTableViewEditingCell) tv.CurrentCell).CellEditValue.ToString(), CyParamDefChangeType.TypeChange);
                tv.UpdateParamDefName(rowIndex, newDefault);
                tv.UpdateParamDefValue(rowIndex, newDefault);
            }
            else
            {
                ParamDefChanged(tv, rowIndex, ((ICyTableViewEditingCell) tv.CurrentCell).CellEditValue.ToString(), CyParamDefChangeType.ValueChange);
                tv.UpdateParamDefName(rowIndex, newDefault);
                tv.UpdateParamDefType(rowIndex, newDefault);
            }
            ValidateAllParams();

            // The grid and description are refreshed explicitly, because the user is still on the
            // same row and no row-entered event fires.
            UpdatePropGrid(tv, rowIndex);
            SetDescBoxText(tv, rowIndex);
        }

        void m_formalTV_ParamDefChanged(object sender, CyParamDefChangedEventArgs e)
        {
            ParamDefChanged(m_formalTV, e.RowIndex, e.NewValue, e.ChangeType);
        }

        void m_localTV_ParamDefChanged(object sender, CyParamDefChangedEventArgs e)
        {
            ParamDefChanged(m_localTV, e.RowIndex, e.NewValue, e.ChangeType);
        }

        /// <summary>
        /// Applies one cell edit to the definition behind the row, then revalidates everything so
        /// that error text and defaults stay current.
        /// </summary>
        private void ParamDefChanged(CyParamDefTV tv, int rowIndex, string newValue, CyParamDefChangeType changeType)
        {
            isUserChanged = true;
            string mapKeyCanonical = tv.GetAssociatedName(rowIndex);
            CyParamDef paramDef = GetParamDefFromRow(mapKeyCanonical);

            switch(changeType)
            {
                case CyParamDefChangeType.NameChange:
                    {
                        //We got a new given (what the user typed) name - set that, and the canonical name.
                        //When a user adds a new Datum definition, they are adding a symbol scope default.  That new variable needs to be list found by DIF file generation.
                        //It also needs to show up in the symbol, and go out to the include files.  
                        //Find by DIF file generation depends on the canonical name which is what we are setting.  The display of the symbol references is based on the given name.
                        //The rest are based on the canonical name.
                        string oldkey = paramDef.CanonicalName;
                        // Sets the user-given name, and the set may change the canonical name as
                        // well. Only on success is the bag moved from oldkey to the new canonical
                        // name and the row redrawn. On failure nothing is re-keyed, and validation
                        // reports the bad name typed in the row.
                        CyErr err = m_paramDefs.SetParamDefUserGivenName(paramDef.CanonicalName, newValue);
                        if (err.IsOk)
                        {
                            CyPropBag todo = m_propBags[oldkey];
                            todo.LocalizedName = paramDef.CanonicalName;
                            m_propBags.Remove(oldkey);
                            m_propBags.Add(paramDef.CanonicalName, todo);

                            tv.UpdateParamDef(rowIndex, paramDef);
                        }
                        break;
                    }
                    
                case CyParamDefChangeType.TypeChange:
                    {
                        // An empty type entry is ignored. An enum name is recorded as
                        // SimpleTypeName and stored with the int type underneath. Any other name
                        // clears SimpleTypeName and is passed as the expression type name.
                        if (!string.IsNullOrEmpty(newValue))
                        {
                            paramDef.SimpleTypeName = string.Empty;
                            string typeName = newValue;
                            if (IsKnownEnumSetName(typeName))
                            {
                                paramDef.SimpleTypeName = typeName;
                                typeName = m_typeMgr.IntType.Name;
                            }
                            m_paramDefs.SetParamDefTypeName(paramDef.CanonicalName, m_typeMgr, typeName);
                        }
                        break;
                    }
                                        
                case CyParamDefChangeType.ValueChange:
                    {
                        // The default expression is stored as typed. Evaluation and error
                        // reporting happen in the ValidateAllParams call below.
                        m_paramDefs.SetParamDefDefaultExpr(paramDef.CanonicalName, newValue);

                        break;
                    }
                    
            }
            
            ValidateAllParams();
        }

        /// <summary>
        /// Supplies ICyTempTypesProvider with the same proposed-types container that the dialog
        /// edits.
        /// </summary>
        public NorleNo.Common.Base.Containers.CyUndoVector<CySimpleEnumSet> GetTempTypes()
        {
            return ProposedTypes;
        }

        /// <summary>
        /// Set the paramDescBox text based on the param def
        /// </summary>
        /// <param name="tv">TableView</param>
        /// <param name="rowIndex">0 based index</param>
        private void SetDescBoxText(CyParamDefTV tv, int rowIndex)
        {
            // All four parts start empty, so a row index outside the view still prints the Name,
            // Type and Value titles with blank text.
            string paramName = string.Empty;
            string paramType = string.Empty;
            string paramValue = string.Empty;
            string paramErrorStr = string.Empty;
                        
            if (0 <= rowIndex && rowIndex < tv.Rows.Count)
            {
                paramName = tv.GetParamDefName(rowIndex);
                paramType = tv.GetParamDefType(rowIndex);
                
                // The value comes from the evaluated default-value collection, and it stays blank
                // when the lookup is missing or the result is an error type.
                CyExprItem paramValueItem = m_paramDefs.DefaultValueParams.Lookup(paramName, m_typeMgr);
                if (paramValueItem != null && paramValueItem.ValueType != null && paramValueItem.ValueType.IsErrorType == false)
                {
                    paramValue = paramValueItem.GetValueAsString();
                }
                
                paramErrorStr = tv.GetErrorText(rowIndex);

                // For enum-typed definitions, the evaluated number is shown as its enum string
                // when BackMap finds one. The existing comment covers why an unchanged result is
                // not assigned.
                if (paramName != "" && m_paramDefs[paramName] != null && m_paramDefs[paramName].HasSimpleTypeName())
                {
                    CySimpleEnumSet enumSet = this.m_symParamValueExtr.FindEnumSet(m_paramDefs[paramName].SimpleTypeName);
                    if (enumSet != null)
                    {
                        // If this value has already been converted (i.e. enumString) don't back map it again.
                        // Otherwise it may result in no string at all as no enum string for this value could be found.
                        string backMapStr = enumSet.BackMap(paramValue);
                        if (backMapStr != paramValue)
                        {
                            paramValue = backMapStr;
                        }
                        
                    }
                }
            }
            
            // The box is rebuilt from scratch each time. An Error line in red appears first, and
            // only when the row has error text.
            m_paramDescBox.Clear();
            
            if (!string.IsNullOrEmpty(paramErrorStr))
            {
                AddToDesc("Error", paramErrorStr.Trim(), Color.Red);
            }
            AddToDesc("Name", paramName, SystemColors.WindowText);
            AddToDesc("Type", paramType, SystemColors.WindowText);
            AddToDesc("Value", paramValue, SystemColors.WindowText);
        }
        
        /// <summary>
        /// Prefers the formals view when it is visible, and otherwise uses the locals view with its
        /// current row, or -1 if it has none.
        /// </summary>
        private void UpdateCurrentDescBoxText()
        {
            CyParamDefTV tv = m_formalTV.Visible ? m_formalTV : m_localTV;     
            int rowIndex = tv.CurrentCell != null ? tv.CurrentCell.OwningRow.Index : -1;
            SetDescBoxText(tv, rowIndex);
        }

        /// <summary>
        /// A newline goes in only when the box already has text, so the first entry starts on the
        /// first line. Each entry is a bold "Title: " in the window text colour followed by the
        /// text in the given colour and the regular font.
        /// </summary>
        private void AddToDesc(string title, string text, Color color)
        {
            if (!string.IsNullOrEmpty(m_paramDescBox.Text))
            {
                m_paramDescBox.AppendText(Environment.NewLine);
            }
            _addToDesc(title + @": ", SystemColors.WindowText, m_boldFont);
            _addToDesc(text, color, m_regularFont);
        }

        /// <summary>
        /// Setting colour and font on the empty selection before AppendText makes the appended run
        /// use them.
        /// </summary>
        private void _addToDesc(string text, Color color, Font font)
        {
            m_paramDescBox.SelectionColor = color;
            m_paramDescBox.SelectionFont = font;
            m_paramDescBox.AppendText(text);
        }

        /// <summary>
        /// Definitions whose simple type names no enum known to the dialog or the design get the
        /// error type, so that validation flags them. Each definition then goes to the formals or
        /// locals view according to IsFormal.
        /// </summary>
        private void PopulateTVs()
        {
            foreach (var paramDef in m_paramDefs.ParamDefs)
            {
                if (paramDef.HasSimpleTypeName() && !IsKnownEnumSetName(paramDef.SimpleTypeName))
                {
                    m_paramDefs.SetParamDefExprTypeOnly(paramDef.CanonicalName, m_typeMgr.ErrorType);
                }

                if (paramDef.IsFormal)
                {
                    m_formalTV.AddParamDef(paramDef);
                }
                else
                {
                    m_localTV.AddParamDef(paramDef);
                }
            }
            ValidateAllParams();
        }

        /// <summary>
        /// Any grid edit marks the dialog changed. Only Validators edits trigger revalidation at
        /// once; other grid values are read back during validation or on OK.
        /// </summary>
        void m_prop_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            isUserChanged = true;
            if (e.ChangedItem.PropertyDescriptor.Name == Validators)
            {
                ValidateAllParams();
            }
        }

        /// <summary>
        /// Runs the row refresh only when the current cell moves to a different row or there was no
        /// current cell, so moving between cells of one row does not reset the grid.
        /// </summary>
        void m_formalTV_CurrentCellChanging(object sender, CyTableViewCancelableEventArgs e)
        {
            if (m_formalTV.CurrentCell == null || e.Info.Row != m_formalTV.CurrentCell.OwningRow)
            {
                RowEntered(m_formalTV, e.Info.Row.Index);
            }
        }

        void m_localTV_CurrentCellChanging(object sender, CyTableViewCancelableEventArgs e)
        {
            if (m_localTV.CurrentCell == null || e.Info.Row != m_localTV.CurrentCell.OwningRow)
            {
                RowEntered(m_localTV, e.Info.Row.Index);
            }
        }

        /// <summary>
        /// Every row change goes through here, so the property grid and the description box always
        /// show the same row.
        /// </summary>
        private void RowEntered(CyParamDefTV tv, int rowIndex)
        {
            UpdatePropGrid(tv, rowIndex);

            //Update the param desc box
            SetDescBoxText(tv, rowIndex);
        }

        /// <summary>
        /// Opens the enum type editor on the proposed types. On OK it replaces the vector,
        /// revalidates, and pushes the new names into both views. The changed flag follows the
        /// editor's own IsUserChanged even when the editor is cancelled.
        /// </summary>
        private void typesButton_Click(object sender, EventArgs e)
        {
            CyExprTypeEditUi editExprTypes = new CyExprTypeEditUi(m_proposedTypes.Vector, false, m_symbol.CompName, @"understanding_norleno/framework/Enumeration_Type_Editor.htm");
            if( editExprTypes.ShowDialog() == DialogResult.OK )
            {
                m_proposedTypes.Vector = (CyVector<CySimpleEnumSet>)editExprTypes.UpdatedList;
                ValidateAllParams();
                m_formalTV.SetAvailableTypes(AvailableTypeNames);
                m_localTV.SetAvailableTypes(AvailableTypeNames);
            }
            if (editExprTypes.IsUserChanged)
            {
                isUserChanged = true;
            }
        }

        /// <summary>
        /// For each terminal, adds a formal int mode parameter on the Interconnect tab and a local
        /// bool visibility parameter whose default is the terminal's visibility expression, or
        /// "true" when that is empty. Names already present are skipped, so running it again adds
        /// nothing new.
        /// </summary>
        private void termModeButton_Click(object sender, EventArgs e)
        {
            CyExprType intType = m_typeMgr.GetExprType(@"int");
            CyExprType boolType = m_typeMgr.GetExprType(@"bool");
            foreach (var term in m_symbol.Terminals)
            {
                string paramName = CySymbolEditor.GetTermModeParamName(term);
                if (!m_paramDefs.ContainsParamDef(paramName))
                {
                    bool isFormal = true;
                    CyParamDef.Create(m_paramDefs, paramName, intType, @"0", false, false, false, CyParamDef.GetDefaultIsVisibleExpr(isFormal), isFormal, false, false, false, false, true, @"Interconnect", @"Misc", string.Format("Description for the {0} parameter", paramName), null);
                    m_formalTV.AddParamDef(m_paramDefs[paramName]);

                    //Add property bag
                    CyPropBag propBag = BuildPropBag(m_paramDefs[paramName]);
                    m_propBags.Add(propBag.LocalizedName, propBag);
                    isUserChanged = true;
                }

                paramName = CySymbolEditor.GetTermVisibilityParamName(term);
                string visExpr = term.Carton.VisibilityExpression;
                if (string.IsNullOrEmpty(visExpr))
                {
                    visExpr = @"true";
                }
                if (!m_paramDefs.ContainsParamDef(paramName))
                {
                    bool isFormal = false;
                    CyParamDef.Create(m_paramDefs, paramName, boolType, visExpr, false, false, false, CyParamDef.GetDefaultIsVisibleExpr(isFormal), isFormal, false, false, false, false, true, @"Basic", @"Misc", string.Format("The original visibility expression for the {0} terminal", term.BaseName), null);
                    m_localTV.AddParamDef(m_paramDefs[paramName]);
                
                    //Add property bag
                    CyPropBag propBag = BuildPropBag(m_paramDefs[paramName]);
                    m_propBags.Add(propBag.LocalizedName, propBag);
                    isUserChanged = true;
                }
            }
        }

        /// <summary>
        /// Adds the fourteen clock parameters listed below as formals on the Clock tab.
        /// TryAddClockParam skips any name already defined.
        /// </summary>
        private void clockParamsButton_Click(object sender, EventArgs e)
        {
            CyExprType uint8Type = m_typeMgr.GetExprType(@"uint8");
            CyExprType uint32Type = m_typeMgr.GetExprType(@"uint32");
            CyExprType floatType = m_typeMgr.GetExprType(@"float");
            CyExprType boolType = m_typeMgr.GetExprType(@"bool");
            CyExprType stringType = m_typeMgr.GetExprType(@"string");

            TryAddClockParam(@"CheckTolerance", boolType, @"true");
            TryAddClockParam(@"desired_freq", floatType, @"12");
            TryAddClockParam(@"desired_freq_unit", uint8Type, @"6");
            TryAddClockParam(@"divisor", uint32Type, @"1");
            TryAddClockParam(@"FractDividerDenominator", uint32Type, @"0");
            TryAddClockParam(@"FractDividerNumerator", uint32Type, @"0");
            TryAddClockParam(@"FractDividerUsed", boolType, @"false");
            TryAddClockParam(@"is_direct", boolType, @"false");
            TryAddClockParam(@"is_divider", boolType, @"false");
            TryAddClockParam(@"is_freq", boolType, @"true");
            TryAddClockParam(@"minus_tolerance", floatType, @"5");
            TryAddClockParam(@"plus_tolerance", floatType, @"5");
            TryAddClockParam(@"source_clock_id", stringType, @"");
            TryAddClockParam(@"source_clock_name", stringType, @"");
        }

        /// <summary>
        /// Creates one formal parameter with a description that points at the same-named internal
        /// clock parameter, adds it to the formals view and builds its bag. It does nothing when
        /// the name already exists.
        /// </summary>
        private void TryAddClockParam(string name, CyExprType type, string defaultExpr)
        {
            if (!m_paramDefs.ContainsParamDef(name))
            {
                bool isFormal = true;
                CyParamDef.Create(m_paramDefs, name, type, defaultExpr, false, false, false, CyParamDef.GetDefaultIsVisibleExpr(isFormal), isFormal, false, false, false, false, true, @"Clock", @"Misc", string.Format("Maps to the ${0} parameter in the internal cy_clock", name), null);
                m_formalTV.AddParamDef(m_paramDefs[name]);

                //Add property bag
                CyPropBag propBag = BuildPropBag(m_paramDefs[name]);
                m_propBags.Add(propBag.LocalizedName, propBag);
                isUserChanged = true;
            }
        }

        void m_formalTV_MemberListDisplaying(object sender, CyTableViewEnhancedTextCell.CyTVEnhancedTextCellEventArgs e)
        {
            MemberListDisplaying(m_formalTV, e);
        }

        void m_localTV_MemberListDisplaying(object sender, CyTableViewEnhancedTextCell.CyTVEnhancedTextCellEventArgs e)
        {
            MemberListDisplaying(m_localTV, e);
        }

        /// <summary>
        /// Supplies the bool and enum values for the row's definition as the member list. When the
        /// row has no definition, Handled stays false and the cell's own handling applies.
        /// </summary>
        private void MemberListDisplaying(CyParamDefTV tv, CyTableViewEnhancedTextCell.CyTVEnhancedTextCellEventArgs e)
        {
            string name = tv.GetAssociatedName(e.Cell.OwningRow.Index);
            CyParamDef pd = GetParamDefFromRow(name);
            if (pd != null)
            {
                e.MemberListData = m_symParamValueExtr.GetBoolAndEnumValues(pd);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Validate all parameters
        /// </summary>
        /// <returns>Err.Ok if all params valid, error otherwise</returns>
        private CyErr ValidateAllParams()
        {
            #region Determine Data Maps
            // Both views are always checked, even when the formals fail. Messages from both are
            // joined into one error.
            string errorString = string.Empty;
            bool errorsFound = false;

            CyErr err = _validateTV(m_formalTV);
            if (err.IsNotOk)
            {
                errorsFound = true;
                errorString += err.Message;
            }
            err = _validateTV(m_localTV);
            if (err.IsNotOk)
            {
                errorsFound = true;
                errorString += err.Message;
            }

            // The description box is refreshed after validation so it shows the new error text and
            // evaluated value.
            UpdateCurrentDescBoxText();
            #endregion

            if (errorsFound == false)
            {
                return CyErr.OK;
            }

            return new CyErr(errorString);
        }

        /// <summary>
        /// First checks each row's name, type and value, storing any message in the row's
        /// ErrorText. Only when every row of this view passes does it copy Range Check and Visible
        /// from the bags into all definitions, evaluate the defaults and add evaluation errors to
        /// the rows.
        /// </summary>
        private CyErr _validateTV(CyParamDefTV tv)
        {
            string errorStr = string.Empty;

            //Get default values for map
            //To do this we need to call checkparamvalue for each row, we cannot parcel it because the param
            //values will be evaluated only at instance creation, and param def values can refer to other param
            //def values.  We don't really need the 2nd pass here, because we are only creating a defaultValueParams
            //collection for use later (not for actually displaying it since m_defaultValueParams represents
            //values of a non symbol at the time the dialog is opened.)
            #region Validate Param Names, Types, and Values

            //The set of param int types to send in
            Dictionary<string, int> paramNames = new Dictionary<string, int>();


            CyErr err;
            CyParamDef paramDef;
            string paramName;
            // Rows with no associated name, such as the placeholder, are skipped.
            foreach(CyTableViewRow row in tv.Rows)
            {
                paramName = tv.GetAssociatedName(row.Index);
                if (!string.IsNullOrEmpty(paramName))
                {
                    paramDef = GetParamDefFromRow(paramName);

                    // paramNames collects names already seen in this view, so the duplicate check
                    // covers rows of the same view. Names held by definitions in the other view
                    // are caught by IsNameAvailable.
                    err = _validateSingleParam(paramDef, tv, row.Index, paramNames);

                    if (err.IsNotOk)
                    {
                        row.ErrorText = err.Message;
                        errorStr += "\n" + err.Message;
                        continue;
                    }
                    else
                    {
                        // A passing row has its text cleared here. SetErrorMessages may later
                        // append evaluation errors to it.
                        row.ErrorText = string.Empty;
                    }
                    
                }

            }


            #endregion

            #region Update Param Def Properties

            //Update param defs
            if (string.IsNullOrEmpty(errorStr))
            {
                // Loops over every definition in the set, not just this view's, so each bag must
                // be keyed by its definition's canonical name.
                foreach (var item in m_paramDefs.ParamDefs)
                {
                    CyPropBag propBag = m_propBags[item.CanonicalName];

                    CyPropDescriptor propDesc = propBag[RangeCheck];
                    string outString = default(string);
                    propDesc.GetValueAsString(ref outString);
                    // The grid stores booleans as the strings "True" or "False", as produced by
                    // bool.ToString in BuildPropBag.
                    if (outString == @"True")
                    {
                        m_paramDefs.SetParamDefIsRangeCheck(item.CanonicalName, true);
                    }
                    else
                    {
                        m_paramDefs.SetParamDefIsRangeCheck(item.CanonicalName, false);
                    }
                    
                    propDesc = propBag[IsVisible];
                    
                    propDesc.GetValueAsString(ref outString);
                    m_paramDefs.SetParamDefIsVisibleExpr(item.CanonicalName, outString);
                }

                ICyExprContext globalContext = new CyParamDefUILocalChain(m_paramDefs, this);
                ICyExprContext formalContext = new CyParamDefUIFormalChain(m_paramDefs, this);
                // Evaluates all default values with local and formal chains over the edited set,
                // bound to the symbol. The results feed SetDescBoxText, SetErrorMessages and the
                // enum back-mapping.
                m_paramDefs.DefaultValueParams.EvaluateParams(globalContext, formalContext, m_paramDefs, null, default(CyInstCustomizerProvider), new CySymExprEvalBindContext(m_symbol));
                SetErrorMessages(tv);
            }
            #endregion Update Param Def Properties

            if (string.IsNullOrEmpty(errorStr))
            {
                return CyErr.OK;
            }
            
            return new CyErr(errorStr);
        }

        /// <summary>
        /// Validates a single param
        /// </summary>
        /// <param name="paramDef">The parameter def - value will be set upon successful validation of name, type, and value</param>
        /// <param name="tv">Parameter table view</param>
        /// <param name="rowIndex">0 based row index in table view</param>
        /// <param name="paramNames">Param names</param>
        /// <returns>CyErr.Ok if the parameter was valid</returns>
        private CyErr _validateSingleParam(CyParamDef paramDef, CyParamDefTV tv, int rowIndex, IDictionary<string, int> paramNames)
        {
            // Later checks assign retValue again. A missing-type error replaces any name error
            // found earlier, and only one message is returned.
            CyErr retValue = CyErr.OK;

            //Check param name
            string paramName = tv.GetParamDefName(rowIndex);
            if (paramName == string.Empty)
            {
                retValue = new CyErr("Parameter name cannot be an empty string.");
                
            }
            else if (paramNames.ContainsKey(paramName))
            {
                retValue = new CyErr("The name '{0}' is already in use as a parameter name. Please enter a unique name.", paramName);

            }
            else
            {
                // IsNameAvailable is asked only when the typed name maps to a different definition
                // or to none, so a row that keeps its own name passes this step.
                if (paramDef != GetParamDefFromRow(paramName) && (retValue = m_paramDefs.IsNameAvailable(paramName)).IsNotOk)
                {
                    retValue = new CyErr(retValue.Message + " Please enter a valid unique name.");
                }
                else if (!paramDef.IsBuiltin && paramName.ToLower().StartsWith(@"cy_"))
                {
                    retValue = new CyErr("Parameter names cannot start with 'CY_'");
                }
            }

            // The name is recorded even when it failed a check, including the empty string, so a
            // later row with the same text is reported as a duplicate.
            paramNames[paramName] = rowIndex;

            //Check param type
            string paramType = tv.GetParamDefType(rowIndex);
            // A type passes when it is a known expression type name or an enum in the proposed set
            // or the design.
            if (!m_typeMgr.IsKnownTypeName(paramType) && !IsKnownEnumSetName(paramType))
            {
                retValue = new CyErr(MissingTypeErrorMsg(paramType));
            }

            //Set param value
            if (retValue.IsOk)
            {
                // Only fully valid rows copy the cell's value text into the definition's default
                // expression.
                m_paramDefs.SetParamDefDefaultExpr(paramDef.CanonicalName, tv.GetParamDefValue(rowIndex));
            }
            return retValue;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only OK is checked. A failed validation cancels the close and shows a message, so
            // the user stays in the dialog to fix errors.
            if (base.DialogResult == DialogResult.OK)
            {
                CyErr hasErrors = ValidateAllParams();
                
                if (hasErrors.IsOk)
                {
                    UpdateParameterDefs();
                }
                else
                {
                    e.Cancel = true;
                    sdb.InvalidParametersInDialog(CyApp.CurrentMsgMgr);
                }
            }

            base.OnFormClosing(e);
        }
        /// <summary>
        /// For each bag with changed values, writes each changed property back to its definition by
        /// matching the descriptor name against the constants. kvp.Key is used as the definition
        /// name, so bag keys must match canonical names.
        /// </summary>
        private void UpdateParameterDefs()
        {
            foreach (KeyValuePair<string, CyPropBag> kvp in m_propBags)
            {
                CyPropBag propBag = kvp.Value;
                CyParamDef paramDef = m_paramDefs[kvp.Key];
                if (propBag.HaveAnyValuesChanged())
                {
                    foreach (CyPropDescriptor propDesc in propBag.Properties)
                    {
                        if (propDesc.ValueChanged())
                        {
                            if (propDesc.InsensitiveName == DisplayOnHover)
                            {
                                string outString = default(string);
                                propDesc.GetValueAsString(ref outString);
                                if (outString == @"True")
                                {
                                    m_paramDefs.SetParamDefDisplayOnHover(paramDef.CanonicalName, true);
                                }
                                else
                                {
                                    m_paramDefs.SetParamDefDisplayOnHover(paramDef.CanonicalName, false);
                                }
                            }
                            else if (propDesc.InsensitiveName == ReadOnly)
                            {
                                string outString = default(string);
                                propDesc.GetValueAsString(ref outString);
                                if (outString == @"True")
                                {
                                    m_paramDefs.SetParamDefIsReadOnly(paramDef.CanonicalName, true);
                                }
                                else
                                {
                                    m_paramDefs.SetParamDefIsReadOnly(paramDef.CanonicalName, false);
                                }
                            }
                            else if (propDesc.InsensitiveName == Hardware)
                            {
                                string outString = default(string);
                                propDesc.GetValueAsString(ref outString);
                                if (outString == @"True")
                                {
                                    m_paramDefs.SetParamDefIsHardware(paramDef.CanonicalName, true);
                                }
                                else
                                {
                                    m_paramDefs.SetParamDefIsHardware(paramDef.CanonicalName, false);
                                }
                            }
                            else if (propDesc.InsensitiveName == IsVisible)
                            {
                                string outString = default(string);
                                propDesc.GetValueAsString(ref outString);
                                m_paramDefs.SetParamDefIsVisibleExpr(paramDef.CanonicalName, outString);
                            }
                            else if (propDesc.InsensitiveName == RangeCheck)
                            {
                                string outString = default(string);
                                propDesc.GetValueAsString(ref outString);
                                if (outString == @"True")
                                {
                                    m_paramDefs.SetParamDefIsRangeCheck(paramDef.CanonicalName, true);
                                }
                                else
                                {
                                    m_paramDefs.SetParamDefIsRangeCheck(paramDef.CanonicalName, false);
                                }
                            }
                            else if (propDesc.InsensitiveName == Tab)
                            {
                                string outString = default(string);
                                propDesc.GetValueAsString(ref outString);
                                m_paramDefs.SetParamDefTabName(paramDef.CanonicalName, outString);
                            }
                            else if (propDesc.InsensitiveName == Category)
                            {
                                string outString = default(string);
                                propDesc.GetValueAsString(ref outString);
                                m_paramDefs.SetParamDefCategoryName(paramDef.CanonicalName, outString);
                            }
                            else if (propDesc.InsensitiveName == Description)
                            {
                                string outString = default(string);
                                propDesc.GetValueAsString(ref outString);
                                m_paramDefs.SetParamDefDescription(paramDef.CanonicalName, outString);
                            }
                            else if (propDesc.InsensitiveName == Validators)
                            {
                                // Validators are handled separately since they are using an in-place prop grid
                                string outString = default(string);
                                // The Validators branch reads the value but writes nothing to the
                                // definition.
                                propDesc.GetValueAsString(ref outString);
                            }
                        }
                    }
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // OK with no recorded user change is reported as Cancel, so callers apply nothing when
            // nothing was edited.
            if (!isUserChanged && base.DialogResult == DialogResult.OK)
            {
                base.DialogResult = DialogResult.Cancel;
            }
            base.OnFormClosed(e);
        }

        /// <summary>
        /// The name must match an enum name exactly, using case-sensitive Equals. The dialog's
        /// proposed enums are checked first, then the design type cache.
        /// </summary>
        public bool IsKnownEnumSetName(string name)
        {
            bool retValue = false;

            //Check the set of enums being transformed right now.
            foreach (CySimpleEnumSet set in m_proposedTypes.Vector)
            {
                if (set.Name.Equals(name))
                {
                    retValue = true;
                    break;
                }
            }

            //Check the set of enums in the design.
            if (!retValue)
            {
                retValue = m_symbol.Project.DesignTypeCache.IsKnownEnum(name);
            }

            return retValue;
        }

        private void CheckParamValue(CyParamDef paramDef, string expr)
        {
            m_paramDefs.SetParamDefDefaultExpr(paramDef.CanonicalName, expr);
        }

        /// <summary>
        /// Appends each evaluation error for a row's definition to its ErrorText, one per line,
        /// after any text from the row checks. It also returns all errors joined with newlines.
        /// </summary>
        private string SetErrorMessages(CyParamDefTV tv)
        {
            string retValue = string.Empty;

            foreach (CyTableViewRow src in tv.Rows)
            {
                string paramName = tv.GetAssociatedName(src.Index);
                if (!string.IsNullOrEmpty(paramName))
                {
                    CyParamDef paramDef = GetParamDefFromRow(paramName);
                    StringBuilder errorStr = new StringBuilder();
                    // Assumes every named row has an entry in DefaultValueParams, which the
                    // EvaluateParams call just before this provides.
                    foreach (String errorItem in m_paramDefs.DefaultValueParams[paramDef.CanonicalName].Errors)
                    {
                        errorStr.AppendLine(errorItem);
                        retValue = retValue + "\n" + errorItem;
                    }

                    src.ErrorText += errorStr.ToString();
                }
            }

            return retValue;
        }
        #region IDisposable Members

        /// <summary>
        /// Handlers are detached only on explicit disposal, before the designer components are
        /// released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PerformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer visualStudio2005DocumentWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient1 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient2 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            this.m_cyOkButton = new NorleNo.Common.Base.Controls.CyOkButton();
            this.m_cyCancelButton = new NorleNo.Common.Base.Controls.CyCancelButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.typesButton = new NorleNo.Common.Base.Controls.CyButton();
            this.termModeButton = new NorleNo.Common.Base.Controls.CyButton();
            this.clockParamsButton = new NorleNo.Common.Base.Controls.CyButton();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.m_tabStrip = new NorleNo.Common.Base.Controls.CyTabStrip();
            this.m_paramDescBox = new System.Windows.Forms.RichTextBox();
            this.m_prop = new System.Windows.Forms.PropertyGrid();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_tabStrip)).BeginInit();
            this.SuspendLayout();
            // 
            // m_cyOkButton
            // 
            this.m_cyOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cyOkButton.AutoSize = true;
            this.m_cyOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_cyOkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_cyOkButton.Location = new System.Drawing.Point(564, 515);
            this.m_cyOkButton.Name = "m_cyOkButton";
            this.m_cyOkButton.Size = new System.Drawing.Size(100, 28);
            this.m_cyOkButton.TabIndex = 0;
            this.m_cyOkButton.Text = "OK";
            this.m_cyOkButton.UseVisualStyleBackColor = true;
            // 
            // m_cyCancelButton
            // 
            this.m_cyCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cyCancelButton.AutoSize = true;
            this.m_cyCancelButton.CausesValidation = false;
            this.m_cyCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cyCancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_cyCancelButton.Location = new System.Drawing.Point(670, 515);
            this.m_cyCancelButton.Name = "m_cyCancelButton";
            this.m_cyCancelButton.Size = new System.Drawing.Size(100, 28);
            this.m_cyCancelButton.TabIndex = 1;
            this.m_cyCancelButton.Text = "Cancel";
            this.m_cyCancelButton.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(12, 507);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(758, 2);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // typesButton
            // 
            this.typesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.typesButton.AutoSize = true;
            this.typesButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.typesButton.Location = new System.Drawing.Point(12, 515);
            this.typesButton.Name = "typesButton";
            this.typesButton.Size = new System.Drawing.Size(100, 28);
            this.typesButton.TabIndex = 3;
            this.typesButton.Text = "Types...";
            this.typesButton.UseVisualStyleBackColor = true;
            this.typesButton.Click += new System.EventHandler(this.typesButton_Click);
            // 
            // termModeButton
            // 
            this.termModeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.termModeButton.AutoSize = true;
            this.termModeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.termModeButton.Location = new System.Drawing.Point(118, 515);
            this.termModeButton.Name = "termModeButton";
            this.termModeButton.Size = new System.Drawing.Size(109, 28);
            this.termModeButton.TabIndex = 4;
            this.termModeButton.Text = "+ TermModes";
            this.termModeButton.UseVisualStyleBackColor = true;
            this.termModeButton.Click += new System.EventHandler(this.termModeButton_Click);
            // 
            // clockParamsButton
            // 
            this.clockParamsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.clockParamsButton.AutoSize = true;
            this.clockParamsButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.clockParamsButton.Location = new System.Drawing.Point(209, 515);
            this.clockParamsButton.Name = "clockParamsButton";
            this.clockParamsButton.Size = new System.Drawing.Size(120, 28);
            this.clockParamsButton.TabIndex = 5;
            this.clockParamsButton.Text = "+ Clock Params";
            this.clockParamsButton.UseVisualStyleBackColor = true;
            this.clockParamsButton.Click += new System.EventHandler(this.clockParamsButton_Click);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer3.Location = new System.Drawing.Point(12, 12);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.m_tabStrip);
            this.splitContainer3.Panel1.Controls.Add(this.m_paramDescBox);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.m_prop);
            this.splitContainer3.Size = new System.Drawing.Size(758, 489);
            this.splitContainer3.SplitterDistance = 510;
            this.splitContainer3.TabIndex = 4;
            // 
            // m_tabStrip
            // 
            this.m_tabStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tabStrip.Location = new System.Drawing.Point(0, 0);
            this.m_tabStrip.Name = "m_tabStrip";
            this.m_tabStrip.PageValidationEnabled = true;
            multiColorLinearGradient1.Angle = 90F;
            multiColorLinearGradient1.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(203)))), ((int)(((byte)(136)))));
            multiColorLinearGradient1.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(225)))), ((int)(((byte)(172))))), 0.5F)};
            multiColorLinearGradient1.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(222))))); 
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient1;
            multiColorLinearGradient2.Angle = 90F;
            multiColorLinearGradient2.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(223)))), ((int)(((byte)(154)))));
            multiColorLinearGradient2.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(177)))), ((int)(((byte)(109))))), 0.5F)};
            multiColorLinearGradient2.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(62)))));
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient2; 
            this.m_tabStrip.Renderer = visualStudio2005DocumentWindowTabStripRenderer1;
            this.m_tabStrip.Size = new System.Drawing.Size(506, 424);
            this.m_tabStrip.TabAlignment = ActiproSoftware.UIStudio.TabStrip.TabStripTabAlignment.Bottom;
            this.m_tabStrip.TabIndex = 3;
            this.m_tabStrip.TabOverflowStyle = ActiproSoftware.UIStudio.TabStrip.TabStripTabOverflowStyle.DropDownMenu;
            this.m_tabStrip.Text = "Param Tab Strip";
            // 
            // m_paramDescBox
            // 
            this.m_paramDescBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_paramDescBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_paramDescBox.Location = new System.Drawing.Point(0, 424);
            this.m_paramDescBox.Name = "m_paramDescBox";
            this.m_paramDescBox.ReadOnly = true;
            this.m_paramDescBox.Size = new System.Drawing.Size(506, 61);
            this.m_paramDescBox.TabIndex = 4;
            this.m_paramDescBox.Text = "";
            // 
            // m_prop
            // 
            this.m_prop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_prop.Location = new System.Drawing.Point(0, 0);
            this.m_prop.Name = "m_prop";
            this.m_prop.Size = new System.Drawing.Size(240, 485);
            this.m_prop.TabIndex = 1;
            // 
            // CySymParamDefEditUI
            // 
            this.AcceptButton = this.m_cyOkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cyCancelButton;
            this.ClientSize = new System.Drawing.Size(782, 555);
            this.Controls.Add(this.splitContainer3);
            this.Controls.Add(this.typesButton);
            this.Controls.Add(this.termModeButton);
            this.Controls.Add(this.clockParamsButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_cyCancelButton);
            this.Controls.Add(this.m_cyOkButton);
            this.MinimumSize = new System.Drawing.Size(353, 260);
            this.Name = "CySymParamDefEditUI";
            this.Text = "Parameters Definition";
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_tabStrip)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// The symbol being edited. It supplies the types, terminals, project caches and CompName
        /// used throughout the dialog.
        /// </summary>
        private CySymbol m_symbol;

        private bool isUserChanged;        
        private CyParamDefSet m_paramDefs;
        /// <summary>
        /// The project's aggregate type manager, used for type names, evaluation and rebinding
        /// pasted definitions.
        /// </summary>
        private CyExprTypeMgr m_typeMgr;
        private CyDocPropSet m_docProps;
        private NorleNo.Common.Base.Containers.CyUndoVector<CySimpleEnumSet> m_proposedTypes;

        /// <summary>
        /// Sorted map from canonical name to property bag. Every edit path that adds, removes or
        /// renames a definition updates it to match.
        /// </summary>
        private CySortedDictionary<string, CyPropBag> m_propBags;
        private List<string> m_tabList;

        private CyParamDefValueExtractor m_symParamValueExtr;

        /// <summary>
        /// Two views backed by the same set. A definition's IsFormal decides which view holds it.
        /// </summary>
        private CyParamDefTV m_formalTV;
        private CyParamDefTV m_localTV;
        private Font m_regularFont;
        private Font m_boldFont;

        /// <summary>
        /// Holds the copy, paste and delete items in the order given by the index constants. Its
        /// item states also decide whether the copy and paste shortcuts run.
        /// </summary>
        private ContextMenu m_cntxtMenu;
        private NorleNoFramework m_framework;

        private System.ComponentModel.IContainer components;
        private NorleNo.Common.Base.Controls.CyOkButton m_cyOkButton;
        private NorleNo.Common.Base.Controls.CyCancelButton m_cyCancelButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private NorleNo.Common.Base.Controls.CyButton typesButton;
        private NorleNo.Common.Base.Controls.CyButton termModeButton;
        private NorleNo.Common.Base.Controls.CyButton clockParamsButton;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private NorleNo.Common.Base.Controls.CyTabStrip m_tabStrip;
        private System.Windows.Forms.PropertyGrid m_prop;
        private System.Windows.Forms.RichTextBox m_paramDescBox;
    }
}
