// The hooks a component customizer implements (each optional; the host asks the customizer
// object, the class marked [CyCompDevCustomizer], for the interfaces it supports) and the
// argument objects the host passes to them.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NorleNo.Extensions.Common;

namespace NorleNo.Extensions.Gde
{
    /// <summary>
    /// How much of the parameter editor the host shows for a component.
    /// </summary>
    public enum CyCompDevParamEditorMode
    {
        COMPLETE,
        INSTANCEONLY,
        PICKLIST
    }

    /// <summary>
    /// Replaces the host's parameter dialog with the customizer's own editor.
    /// </summary>
    public interface ICyParamEditHook_v1
    {
        DialogResult EditParams(ICyInstEdit_v1 edit, ICyTerminalQuery_v1 termQuery, ICyExpressMgr_v1 mgr);
        bool EditParamsOnDrop { get; }
        CyCompDevParamEditorMode GetEditorMode();
    }

    /// <summary>
    /// Validates parameter values when they are committed.
    /// </summary>
    public interface ICyInstValidateHook_v1
    {
        void ValidateParams(ICyInstValidate_v1 instVal);
    }

    /// <summary>
    /// Rewrites the API files generated for an instance.
    /// </summary>
    public interface ICyAPICustomize_v1
    {
        IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery,
            IEnumerable<CyAPICustomizer> apis);
    }

    public interface ICyAPICustomizeArgs_v2
    {
        ICyInstQuery_v1 InstQuery { get; }
        ICyTerminalQuery_v1 TermQuery { get; }
        ICyAPIFitterQuery_v2 APIFitterQuery { get; }
    }

    public interface ICyAPICustomize_v2
    {
        IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyAPICustomizeArgs_v2 args, IEnumerable<CyAPICustomizer> apis);
    }

    /// <summary>
    /// Design-rule checks of one instance.
    /// </summary>
    public interface ICyDRCProviderArgs_v1
    {
        ICyInstQuery_v1 InstQueryV1 { get; }
        ICyTerminalQuery_v1 TermQueryV1 { get; }
    }

    public interface ICyDRCProvider_v1
    {
        IEnumerable<CyDRCInfo_v1> GetDRCs(ICyDRCProviderArgs_v1 args);
    }

    /// <summary>
    /// Extra items on an instance's context menu.
    /// </summary>
    public interface ICyContextMenuItemArgs_v1
    {
        ICyInstQuery_v1 InstQueryV1 { get; }
        ICyTerminalQuery_v1 TermQueryV1 { get; }
    }

    public interface ICyContextMenuItemProvider_v1
    {
        IEnumerable<CyContextMenuItem_v1> GetContextMenuItems(ICyContextMenuItemArgs_v1 args);
    }

    /// <summary>
    /// The tooltip shown over an instance.
    /// </summary>
    public interface ICyToolTipCustomize_v1
    {
        string CustomizeToolTip(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery);
    }

    /// <summary>
    /// Draws the shapes of an instance's symbol.
    /// </summary>
    public interface ICySymbolShapeEdit_v1
    {
    }

    public interface ICySymbolShapeEdit_v2
    {
        RectangleF GetShapeBounds(string tag);
        CyCustErr ShapesRemove(string tag);
        CyCustErr CreateAnnotation(IEnumerable<string> tags, string text, PointF location, Font font,
            StringFormat format, Color color, Color? backgroundColor = null, float angle = 0F);
        CyCustErr CreateLine(IEnumerable<string> tags, PointF start, PointF end, Color color, float width);
        CyCustErr CreatePolygon(IEnumerable<string> tags, Color? fillColor, Color? outlineColor, float outlineWidth,
            LineJoin lineJoin, IList<PointF> points);
        CyCustErr CreateRectangle(IEnumerable<string> tags, PointF location, float width, float height,
            Color? outlineColor, Color? fillColor, LineJoin? outlineLineJoin = null, float outlineWidth = 1F);
    }

    public interface ICyShapeCustomize_v1
    {
        CyCustErr CustomizeShapes(ICyInstQuery_v1 instQuery, ICySymbolShapeEdit_v1 shapeEdit, ICyTerminalEdit_v1 termEdit);
    }

    public interface ICyShapeCustomizeArgs_v1
    {
        ICyInstQuery_v1 InstQuery { get; }
        ICySymbolShapeEdit_v2 ShapeEdit { get; }
    }

    public interface ICyShapeCustomize_v2
    {
        CyCustErr CustomizeShapes(ICyShapeCustomizeArgs_v1 args);
    }

    /// <summary>
    /// Named bundles of values an instance offers to the rest of the design.
    /// </summary>
    public interface ICyProvidedBundleIDsArgs_v1
    {
        ICyInstQuery_v1 InstQuery_v1 { get; }
        ICyTerminalQuery_v1 TermQuery_v1 { get; }
    }

    public interface ICyProvidedBundleArgs_v1 : ICyProvidedBundleIDsArgs_v1
    {
        string BundleID { get; }
    }

    public interface ICyPropertyBundleProvider_v1
    {
        IEnumerable<string> GetProvidedBundleIDs(ICyProvidedBundleIDsArgs_v1 args);
        CyPropertyBundleData GetPropertyBundle(ICyProvidedBundleArgs_v1 args);
    }

    /// <summary>
    /// The prebuilt libraries an instance links, per build type.
    /// </summary>
    public interface ICyLibraryCustomizeArgs_v1
    {
        ICyInstQuery_v1 InstQuery { get; }
    }

    public interface ICyLibraryCustomize_v1
    {
        IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> CustomizeLibraryList(ICyLibraryCustomizeArgs_v1 args,
            IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> libs);
    }

    /// <summary>
    /// The prefix of the default name of a new instance.
    /// </summary>
    public interface ICyInstNameCustomizerArgs_v1
    {
        ICyInstQuery_v1 InstQuery { get; }
    }

    public interface ICyInstNameCustomizer_v1
    {
        CyCustErr GetDefaultInstNamePrefix(ICyInstNameCustomizerArgs_v1 args, out string instNamePrefix);
    }

    /// <summary>
    /// Functions a component adds to the parameter expression language.
    /// </summary>
    public delegate object CyExprEvalFuncEx(string exprFuncName, object[] args, ICyExprEvalArgs_v2 custArgs,
        ICyExprTypeConverter typeConverter);

    public interface ICyExprEvalArgs_v2
    {
        ICyInstQuery_v1 InstQuery { get; }
    }

    /// <summary>
    /// Converts expression values to plain types.
    /// </summary>
    public interface ICyExprTypeConverter
    {
        bool GetAsBool(object value);
        int GetAsInt(object value);
    }

    public interface ICyExprEval_v2
    {
        CyExprEvalFuncEx GetFunction(string exprFuncName);
    }

    /// <summary>
    /// Whether an instance exports its code for other projects, imports another project's, or
    /// neither.
    /// </summary>
    public enum CyCodeSharingMode_v1
    {
        NONE,
        NONE_SHARING = NONE,
        EXPORT,
        Exporting = EXPORT,
        IMPORT,
        Importing = IMPORT
    }

    /// <summary>
    /// Code shared between projects: the libraries, symbols and headers an exporting instance
    /// offers and the file an importing instance reads.
    /// </summary>
    public interface ILanmeFenCodeCustomizer_v1
    {
        CyCustErr GetCodeSharingMode(ICyInstQuery_v1 query, out CyCodeSharingMode_v1 mode);
        CyCustErr GetSharedLibraries(ICyInstQuery_v1 query, out IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> libraries);
        CyCustErr GetSharedSymbols(ICyInstQuery_v1 query, out IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> symbols);
        CyCustErr GetSharedHeaders(ICyInstQuery_v1 query, out IEnumerable<string> headers);
        CyCustErr GetImportedCSAFile(ICyInstQuery_v1 query, out string csaFile);
    }

    public interface ILanmeFenRenameCodeCustomizer_v1
    {
        CyCustErr GetRenameSymbols(ICyInstQuery_v1 query,
            out IEnumerable<KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>> renameSymbols);
    }
}
