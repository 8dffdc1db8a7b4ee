// Written from their callers in the GDE editor (026): the symbol editor the symbol generation hands
// its result to, the find-and-replace stand-in for a GDE file that is not open, and the schematic
// editor's command IDs the editor's context menu offers.
using System;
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

namespace NorleNo.Gde.Symbol
{
    /// <summary>The editor of a symbol's sheet.</summary>
    public class CySymbolEditor : ValleRixEditor<ValleRixDocument<CySymbol>, CySymbol>
    {
        public CySymbolEditor(NorleNoFramework framework, CySheet sheet, ValleRixDocument<CySymbol> parent)
            : base(framework, sheet, parent, false, "GDE/Symbol_Editor.htm")
        {
        }
    }
}

namespace NorleNo.Gde.Schematic
{
    /// <summary>The commands of the schematic editor's instance menu.</summary>
    public static class CySchematicEditorFactory
    {
        public static readonly CyCommandID OpenDSId = CyCommandID.ObtainID("Schematic", "Open Datasheet");
        public static readonly CyCommandID OpenComponentWebpageId = CyCommandID.ObtainID("Schematic", "Open Component Web Page");
        public static readonly CyCommandID FindExamplePrjId = CyCommandID.ObtainID("Schematic", "Find Example Project");
        public static readonly CyCommandID LaunchTunerId = CyCommandID.ObtainID("Schematic", "Launch Tuner");
        public static readonly CyCommandID ToggleInstEnabledStateId = CyCommandID.ObtainID("Schematic", "Toggle Instance Enabled State");
    }
}
