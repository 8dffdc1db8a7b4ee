// Written from their callers in the GDE editor (026): the find-and-replace stand-in for a GDE file that is not open, and the schematic
// editor's command IDs the editor's context menu offers.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.CyAutomation;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Framework;
using NorleNo.Framework.FindReplace;
using NorleNo.Gde.Common;

namespace NorleNo.Gde.Common
{
    /// <summary>Find and replace in a GDE file that no editor has open.</summary>
    public class CyFindReplaceGdeProxy : ICyFindReplaceDoc
    {
        public CyFindReplaceGdeProxy(string canonicalFileName, NorleNoFramework framework)
        {
            CanonicalFileName = canonicalFileName;
            Framework = framework;
        }

        public string CanonicalFileName { get; private set; }
        public NorleNoFramework Framework { get; private set; }
    }
}

namespace NorleNo.Gde.Schematic
{
    /// <summary>
    /// The factory of schematic documents (.cysch), which the GDE plug-in registers with the
    /// framework's document manager (File > New, File > Open), with the commands of the schematic
    /// editor's instance menu. A schematic outside any open project belongs to a project of its folder.
    /// </summary>
    public class CySchematicEditorFactory : ValleRixDocumentFactory<CySchematic>
    {
        public static readonly CyCommandID OpenDSId = CyCommandID.ObtainID("Schematic", "Open Datasheet");
        public static readonly CyCommandID OpenComponentWebpageId = CyCommandID.ObtainID("Schematic", "Open Component Web Page");
        public static readonly CyCommandID FindExamplePrjId = CyCommandID.ObtainID("Schematic", "Find Example Project");
        public static readonly CyCommandID LaunchTunerId = CyCommandID.ObtainID("Schematic", "Launch Tuner");
        public static readonly CyCommandID ToggleInstEnabledStateId = CyCommandID.ObtainID("Schematic", "Toggle Instance Enabled State");

        /// <summary>Makes the commands of the instance menu that the editor takes from the framework.</summary>
        public CySchematicEditorFactory(NorleNoFramework framework) : base(framework)
        {
            CyButtonCommand.Obtain(framework, ToggleInstEnabledStateId, "Disable");
        }

        protected override string Mode { get { return "Schematic"; } }
        protected override bool SupportsFindReplace { get { return false; } }
        protected override string FileTypeHandled { get { return "Schematic"; } }
        protected override ICollection<string> Extensions { get { return new[] { ".cysch" }; } }
        protected override bool MustBeInPrjToOpen { get { return false; } }

        protected override ValleRixDocument<CySchematic> CreateDocument(CySchematic model, string fileName, string canonicalName)
        {
            var doc = new CySchematicDocument(Framework, Mode, ".cysch", "Schematics (*.cysch)|*.cysch");
            doc.Load(model);
            doc.TabText = System.IO.Path.GetFileName(fileName);
            return doc;
        }

        protected override CyRsltOrErr<CySchematic> CreateNewModel(string fileName, string canonicalName)
        {
            string blockName;
            ICyComponentManager project = GetProject(canonicalName, out blockName);
            return new CyRsltOrErr<CySchematic>(new CySchematic(blockName, project, canonicalName));
        }

        /// <summary>The schematic of the file, in its project, its instances bound to their library components again.</summary>
        public override CyRsltOrErr<CySchematic> LoadExistingModel(string canonicalName)
        {
            CyRsltOrErr<CySchematic> result = LoadExistingModel<CySchematic>(canonicalName);
            if (result.IsOk)
            {
                string blockName;
                CySchematic model = result.Value;
                model.Project = GetProject(canonicalName, out blockName);
                foreach (CyInst inst in model.Insts)
                {
                    CyComponentMaster master = model.Project.Library.GetComponentMaster(inst.ComponentName, model.ComponentSelector);
                    if (master != null)
                    {
                        inst.SharedMaster = CyInst.CreateSymbol(master, model.Project);
                    }
                }
                model.SetIsModifiedState(false);
            }
            return result;
        }

        internal static ICyComponentManager GetProject(string canonicalName, out string blockName)
        {
            ICyComponentManager project;
            if (LanlaToPrjFactory.GetAppPlugin() != null && GetPrjDataToCreateNewModelFrom(canonicalName, out blockName, out project).IsOk && project != null)
            {
                return project;
            }
            blockName = System.IO.Path.GetFileNameWithoutExtension(canonicalName);
            return new LanlaToProject(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(canonicalName) ?? string.Empty, blockName + ".cyprj"));
        }
    }

    /// <summary>The automation proxy of an open schematic: its sheets (each an ICyAutoGdeSchematicSheet).</summary>
    public class CyAutoGdeSchematicDoc : CyAutoGdeDoc<CySchematic>
    {
        public CyAutoGdeSchematicDoc(NorleNoFramework framework, CySchematicDocument doc) : base(framework, doc)
        {
        }
    }

    /// <summary>The automation proxy of a schematic's sheet: the instances placed on it.</summary>
    public class CyAutoGdeSchematicSheet : CyAutoFwkBase, ICyAutoGdeSchematicSheet
    {
        public CyAutoGdeSchematicSheet(NorleNoFramework framework, CySheet sheet, CySchematicEditor editor) : base(framework)
        {
            Sheet = sheet;
            Editor = editor;
        }

        public CySheet Sheet { get; private set; }
        public CySchematicEditor Editor { get; private set; }

        public IEnumerable<ICyAutoGdeInst> Instances
        {
            get
            {
                return SafeCallCustom(() => Editor.Schematic.Insts.Where(i => i.Carton != null && i.Carton.Sheet == Sheet)
                    .Select(i => (ICyAutoGdeInst)new CyAutoGdeInst(i, GetFramework())).ToList());
            }
        }
    }
}
