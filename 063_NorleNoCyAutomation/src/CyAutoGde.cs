// Written from their callers (026's schematic, symbol and catalog automation proxies, the GDE's
// automation manager): the automation side of a GDE document that scripts drive: a document's sheets,
// a schematic's instances and their parameters, a symbol's parameter definitions and enumeration
// types, the component catalog, and the base of every proxy, which turns a failure into an automation error.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NorleNo.CyAutomation
{
    /// <summary>The automation proxy of a sheet of a GDE document.</summary>
    public interface ICyAutoGdeSheet
    {
    }

    /// <summary>A sheet of a schematic: the instances placed on it.</summary>
    public interface ICyAutoGdeSchematicSheet : ICyAutoGdeSheet
    {
        IEnumerable<ICyAutoGdeInst> Instances { get; }
    }

    /// <summary>An open GDE document (schematic, symbol): its sheets.</summary>
    public interface ICyAutoGdeDoc : ICyAutoFwkDoc
    {
        IEnumerable<ICyAutoGdeSheet> Sheets { get; }
    }

    /// <summary>The GDE as automation drives it: the component catalog and the wait for the design's elaboration.</summary>
    public interface ICyAutoGdeMgr
    {
        ICyAutoGdeCatalog CompCatalog { get; }
        /// <summary>A token of the current state of the designs; WaitForUpdates waits until the design is elaborated past it.</summary>
        object AcquireUpdateToken();
        CyAutoErr WaitForUpdates(object token, int timeOutInMs);
    }

    /// <summary>The GDE's settings automation may change.</summary>
    public interface ICyAutoGdeSettings
    {
        bool ShowHiddenCatalogComponents { get; set; }
    }

    /// <summary>The application's settings, as the IDE's plug-ins register them.</summary>
    public interface ICyAutoAppSettings
    {
        ICyAutoGdeSettings GdeMgrSettings { get; }
    }

    public class CyAutoAppSettings : ICyAutoAppSettings
    {
        public ICyAutoGdeSettings GdeMgrSettings { get; private set; }

        public void RegisterGdeMgrSettings(ICyAutoGdeSettings settings)
        {
            GdeMgrSettings = settings;
        }
    }

    /// <summary>A folder of the component catalog (the catalog itself is the top one): its folders, components and macros by name.</summary>
    public interface ICyAutoGdeCatalogContainer
    {
        string Name { get; }
        int FolderCount { get; }
        IEnumerable<ICyAutoGdeCatalogFolder> Folders { get; }
        CyAutoErr GetFolder(string name, out ICyAutoGdeCatalogFolder folder);
        int ComponentCount { get; }
        IEnumerable<ICyAutoGdeCatalogEntry> Components { get; }
        CyAutoErr GetComponent(string name, out ICyAutoGdeCatalogEntry comp);
        int MacroCount { get; }
        IEnumerable<ICyAutoGdeCatalogEntry> Macros { get; }
        CyAutoErr GetMacro(string name, out ICyAutoGdeCatalogEntry macro);
    }

    public interface ICyAutoGdeCatalogFolder : ICyAutoGdeCatalogContainer
    {
    }

    public interface ICyAutoGdeCatalog : ICyAutoGdeCatalogContainer
    {
    }

    /// <summary>A component or macro of the catalog.</summary>
    public interface ICyAutoGdeCatalogEntry
    {
        string EntryName { get; }
        string DisplayName { get; }
        int MajorVersion { get; }
        int MinorVersion { get; }
        string FilePath { get; }
        CyAutoErr OpenDataSheet();
        CyAutoErr OpenCompWebPage();
        /// <summary>The example projects that use the component.</summary>
        CyAutoErr FindExamplePrjs(out string[] result);
    }

    /// <summary>An instance placed on a schematic.</summary>
    public interface ICyAutoGdeInst
    {
        string ComponentName { get; }
        string InstName { get; }
        string ToolTip { get; }
        string State { get; }
        ICyAutoGdeParams Params { get; }
        CyAutoErr FindExamplePrjs(out string[] result);
        /// <summary>Sets the parameters named to the expressions given, all at once.</summary>
        CyAutoErr Configure(IEnumerable<KeyValuePair<string, string>> paramValues);
        CyAutoErr LaunchTuner(out ICyAutoGdeTuner tuner);
    }

    /// <summary>A shape on a sheet: where it stands and its tags.</summary>
    public interface ICyAutoGdeShape
    {
        PointF Location { get; }
        RectangleF Bounds { get; }
        string ShapeName { get; }
        IEnumerable<string> Tags { get; }
    }

    /// <summary>A shape that holds terminals.</summary>
    public interface ICyAutoGdeTermHost
    {
    }

    /// <summary>An instance's parameters: expressions set one by one, then committed.</summary>
    public interface ICyAutoGdeParams
    {
        int ParamCount { get; }
        IEnumerable<ICyAutoGdeParam> Params { get; }
        CyAutoErr SetParamExpression(ICyAutoGdeParam param, string expression);
        CyAutoErr CommitParams();
    }

    /// <summary>A tuner started from an instance.</summary>
    public interface ICyAutoGdeTuner : ICyAutoGdeTunerBase
    {
    }

    /// <summary>The example projects of the installation.</summary>
    public interface ICyAutoPmExPrjBrowser
    {
        /// <summary>The example projects whose names hold one of the component's names.</summary>
        CyAutoErr FilterComponentBasedExamplePrjs(IEnumerable<string> nameVariations, out string[] result);
    }

    /// <summary>A symbol document: its parameter definitions, enumeration types, catalog placements and menu items.</summary>
    public interface ICyAutoGdeSymbolDoc : ICyAutoGdeDoc
    {
        int EnumTypeCount { get; }
        IEnumerable<ICyAutoGdeEnumType> EnumTypes { get; }
        CyAutoErr AddEnumType(string typeName, out ICyAutoGdeEnumType enumType);
        CyAutoErr RemoveEnumType(ICyAutoGdeEnumType enumType);
        CyAutoErr AddEnumValue(ICyAutoGdeEnumType enumType, string enumValueName, string enumDisplay, int enumValue);
        CyAutoErr RemoveEnumValue(ICyAutoGdeEnumType enumType, ICyAutoGdeEnumValue enumValue);
        int FormalParamDefCount { get; }
        IEnumerable<ICyAutoGdeParamDef> FormalParamDefs { get; }
        CyAutoErr AddFormalParamDef(CyAutoGdeParamDefInfo info);
        int LocalParamDefCount { get; }
        IEnumerable<ICyAutoGdeParamDef> LocalParamDefs { get; }
        CyAutoErr AddLocalParamDef(CyAutoGdeParamDefInfo info);
        CyAutoErr RemoveParamDef(ICyAutoGdeParamDef paramDef);
        CyAutoErr GetCatalogPlacements(out List<CyAutoGdeSymbolCatalogPlacementInfo> info);
        CyAutoErr SetCatalogPlacements(List<CyAutoGdeSymbolCatalogPlacementInfo> info);
        CyAutoErr SetCatalogVisibilityExpr(string expr);
        CyAutoErr SetSymbolVisibleInCatalog(bool expr);
        CyAutoErr GetCustomContextMenuItems(out List<CyAutoGdeCustomContextMenuInfo> infoList);
        CyAutoErr SetCustomContextMenuItems(List<CyAutoGdeCustomContextMenuInfo> items);
        CyAutoErr ChangeTerminalDefVerilogValue(string terminalName, string defaultValue);
    }

    public interface ICyAutoGdeEnumType
    {
        string TypeName { get; }
        int EnumValueCount { get; }
        IEnumerable<ICyAutoGdeEnumValue> EnumValues { get; }
        CyAutoErr GetEnumValueByName(string enumValueName, out ICyAutoGdeEnumValue enumValue);
    }

    public interface ICyAutoGdeEnumValue
    {
        string Name { get; }
        string Display { get; }
        int Value { get; }
    }

    /// <summary>The type of a parameter definition.</summary>
    public enum CyAutoGdeParamType
    {
        Bool,
        Enum,
        Error,
        Float,
        Int8,
        Uint8,
        Int16,
        Uint16,
        Int,
        Int32,
        Uint32,
        String,
    }

    /// <summary>A parameter definition of a symbol.</summary>
    public interface ICyAutoGdeParamDef
    {
        string ParamDefName { get; }
        CyAutoGdeParamType Type { get; }
        ICyAutoGdeEnumType EnumType { get; }
        string DefaultExpression { get; }
        bool ReadOnly { get; }
        bool Hardware { get; }
        bool DisplayOnHover { get; }
        bool CheckRange { get; }
        string Tab { get; }
        string Category { get; }
        string Description { get; }
        string VisibleExpr { get; }
        IEnumerable<CyAutoGdeParamValidator> Validators { get; }
    }

    /// <summary>What a new parameter definition is made of.</summary>
    [Serializable]
    public class CyAutoGdeParamDefInfo
    {
        public string ParamDefName { get; set; }
        public CyAutoGdeParamType Type { get; set; }
        public ICyAutoGdeEnumType EnumType { get; set; }
        public string DefaultExpression { get; set; }
        public bool DisplayOnHover { get; set; }
        public bool ReadOnly { get; set; }
        public bool Hardware { get; set; }
        public string VisibleExpr { get; set; } = "true";
        public bool CheckRange { get; set; }
        public string Tab { get; set; } = "Basic";
        public string Category { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public IEnumerable<CyAutoGdeParamValidator> Validators { get; set; } = new CyAutoGdeParamValidator[0];
    }

    /// <summary>A validator of a parameter: the expression that must hold and the message when it does not.</summary>
    [Serializable]
    public class CyAutoGdeParamValidator
    {
        public CyAutoGdeParamValidator(string expression, string errorMessage)
        {
            Expression = expression;
            ErrorMessage = errorMessage;
        }

        public string Expression { get; private set; }
        public string ErrorMessage { get; private set; }
    }

    /// <summary>Where the catalog places a symbol, with the parameters the placement sets.</summary>
    [Serializable]
    public class CyAutoGdeSymbolCatalogPlacementInfo
    {
        public CyAutoGdeSymbolCatalogPlacementInfo(string catalogPlacement, Dictionary<string, string> parameters)
        {
            CatalogPlacement = catalogPlacement;
            Parameters = parameters;
        }

        public string CatalogPlacement { get; private set; }
        public Dictionary<string, string> Parameters { get; private set; }
    }

    /// <summary>An item a symbol adds to its instances' right-click menu.</summary>
    [Serializable]
    public class CyAutoGdeCustomContextMenuInfo
    {
        public CyAutoGdeCustomContextMenuInfo(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    /// <summary>The automation proxy of an instance's parameter: its name, expression and value.</summary>
    public interface ICyAutoGdeParam
    {
        string ParamName { get; }
        string Expression { get; }
        CyAutoErr GetValue<T>(out T value);
    }

    /// <summary>The base of automation proxies: calls whose exceptions become automation errors, and weakly held targets.</summary>
    public abstract class CyAutoBase
    {
        /// <summary>The call's error; an exception it throws becomes the error.</summary>
        protected CyAutoErr SafeCall(Func<CyAutoErr> call)
        {
            try
            {
                return call();
            }
            catch (Exception e)
            {
                return new CyAutoErr(0, true, e, e.Message);
            }
        }

        /// <summary>The call's result; an exception it throws reaches the caller as an automation exception.</summary>
        protected T SafeCallCustom<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (CyAutoException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new CyAutoException(e.Message, e);
            }
        }

        /// <summary>The target the reference holds; the message as an automation exception when it is gone.</summary>
        protected static T Strong<T>(WeakReference reference, string goneMessage) where T : class
        {
            T target = reference.Target as T;
            if (target == null)
            {
                throw new CyAutoException(goneMessage, null);
            }
            return target;
        }
    }

    /// <summary>An automation call that failed.</summary>
    public class CyAutoException : Exception
    {
        public CyAutoException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
