// Written from their callers in the GDE editor (026): the symbol document (.cysym), its editor and
// the factory the GDE plug-in registers for symbol files.
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using NorleNo.Gde.Common;
using NorleNo.Gde.Schematic;

namespace NorleNo.Gde.Symbol
{
    /// <summary>The editor of a symbol's sheet; its canvas menu opens the symbol's parameter definitions.</summary>
    public class CySymbolEditor : ValleRixEditor<ValleRixDocument<CySymbol>, CySymbol>
    {
        public static readonly CyCommandID SymbolParamsId = CyCommandID.ObtainID("Symbol", "Symbol Parameters");

        public CySymbolEditor(NorleNoFramework framework, CySheet sheet, ValleRixDocument<CySymbol> parent)
            : base(framework, sheet, parent, false, "GDE/Symbol_Editor.htm")
        {
            CyButtonCommand.Obtain(framework, SymbolParamsId, "Symbol Parameters...");
            Framework.RegisterCommandHandler(SymbolParamsId, this, (s, e) => EditSymbolParams());
        }

        /// <summary>The parameter that sets the terminal's mode.</summary>
        /// <summary>Whether the text is a terminal's default Verilog value: empty, a number, or a sized or based constant (1'b0, 4'hF); else why not.</summary>
        public static bool TerminalDefVerilogValueValidator(string value, out string message)
        {
            bool ok = string.IsNullOrEmpty(value) || System.Text.RegularExpressions.Regex.IsMatch(value.Trim(),
                "^([0-9]+|[0-9]*'[sS]?([bB][01xXzZ_]+|[oO][0-7xXzZ_]+|[dD][0-9_]+|[hH][0-9a-fA-FxXzZ_]+))$");
            message = ok ? null : string.Format("'{0}' is not a Verilog constant (e.g. 1'b0).", value);
            return ok;
        }

        public static string GetTermModeParamName(CySymbolTerminal term)
        {
            return "TermMode_" + term.BaseName;
        }

        /// <summary>The parameter that keeps the terminal's visibility expression.</summary>
        public static string GetTermVisibilityParamName(CySymbolTerminal term)
        {
            return "TermVisibility_" + term.BaseName;
        }

        protected override bool IsValid(CyCommandID commandId)
        {
            return commandId == SymbolParamsId || base.IsValid(commandId);
        }

        protected override void GetEditorSpecifiedPopupMenu(ref CyPopupMenu popupMenu)
        {
            popupMenu.CommandLinks.Add(((CyButtonCommand)Framework.GetCommand(SymbolParamsId)).CreateCommandLink(true));
        }

        /// <summary>
        /// Opens the parameter definitions dialog; on OK with changes the symbol takes the edited
        /// definitions and types (the document is then modified).
        /// </summary>
        public void EditSymbolParams()
        {
            using (var dialog = new CySymParamDefEditUI(Model, Framework))
            {
                if (dialog.ShowDialog(DisplayControl.FindForm()) == DialogResult.OK)
                {
                    Model.ParamDefSet = dialog.NewParamDefs;
                    Model.UndoTypes = dialog.ProposedTypes;
                    Model.SetIsModifiedState(true);
                }
            }
        }
    }

    /// <summary>An open symbol file: one sheet, edited by a CySymbolEditor.</summary>
    public class CySymbolDocument : ValleRixDocument<CySymbol>
    {
        public CySymbolDocument(NorleNoFramework framework)
            : base(framework, "Symbol", ".cysym", "Symbols (*.cysym)|*.cysym", GarreTecShapePreferences.ShapePreference)
        {
        }

        protected override IValleRixSheetEditor CreateSheetEditor(CySheet sheet, CySymbol model)
        {
            return new CySymbolEditor(Framework, sheet, this);
        }

        protected override void DestroySheetEditor(IValleRixSheetEditor editor)
        {
            editor.Dispose();
        }

        protected override ICyAutoFwkDoc CreateAutomationProxy()
        {
            return new CyAutoGdeSymbolDoc(Framework, this);
        }
    }

    /// <summary>The factory of symbol documents (.cysym), registered with the framework's document manager.</summary>
    public class CySymbolEditorFactory : ValleRixDocumentFactory<CySymbol>
    {
        public CySymbolEditorFactory(NorleNoFramework framework) : base(framework)
        {
        }

        protected override string Mode { get { return "Symbol"; } }
        protected override bool SupportsFindReplace { get { return false; } }
        protected override string FileTypeHandled { get { return "Symbol"; } }
        protected override ICollection<string> Extensions { get { return new[] { ".cysym" }; } }
        protected override bool MustBeInPrjToOpen { get { return false; } }

        protected override ValleRixDocument<CySymbol> CreateDocument(CySymbol model, string fileName, string canonicalName)
        {
            var doc = new CySymbolDocument(Framework);
            doc.Load(model);
            doc.TabText = System.IO.Path.GetFileName(fileName);
            return doc;
        }

        protected override CyRsltOrErr<CySymbol> CreateNewModel(string fileName, string canonicalName)
        {
            string blockName;
            var project = CySchematicEditorFactory.GetProject(canonicalName, out blockName);
            return new CyRsltOrErr<CySymbol>(new CySymbol(blockName, project, canonicalName));
        }

        /// <summary>The symbol of the file, in the project of its folder.</summary>
        public override CyRsltOrErr<CySymbol> LoadExistingModel(string canonicalName)
        {
            CyRsltOrErr<CySymbol> result = LoadExistingModel<CySymbol>(canonicalName);
            if (result.IsOk)
            {
                string blockName;
                result.Value.Project = CySchematicEditorFactory.GetProject(canonicalName, out blockName);
                CyErr err = result.Value.PostDeserializeFixup(canonicalName, new CySymExprEvalBindContext(result.Value), null);
                if (err.IsNotOk)
                {
                    return new CyRsltOrErr<CySymbol>(err);
                }
                result.Value.SetIsModifiedState(false);
            }
            return result;
        }
    }
}
