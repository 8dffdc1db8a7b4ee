/*
 * Describes, as read-only members, how schematic drawing looks: fonts and colors for wires and
 * terminals, grid and canvas settings, and CyStyle objects for wires, buses, dots, terminals,
 * pages and sheet connectors. Most styles come from methods that take a CyArtSupplies argument,
 * while sizes, colors and flags are plain properties. Styles are split by signal kind into analog,
 * digital and annotation variants. A second interface exposes only a font and its color for text.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyShapePreferences
    {
        #region Font definitions

        Font WireFont { get; }
        Color WireFontColor { get; }

        #endregion

        #region Wire & bubble styles (+ net name styles)

        /// <summary>
        /// Getters that return arrays give several styles for one kind of item, while the dot-style
        /// getters each return a single CyStyle.
        /// </summary>
        CyStyle[] GetAttachedAnnotationStyles(CyArtSupplies supplies);

        float WireDotSize { get; }

        CyStyle[] GetAnalogBusStyles(CyArtSupplies supplies);
        CyStyle GetAnalogDotStyle(CyArtSupplies supplies);
        CyStyle[] GetAnalogWireStyles(CyArtSupplies supplies);

        CyStyle[] GetAnnotationBusStyles(CyArtSupplies supplies);
        CyStyle[] GetAnnotationWireStyles(CyArtSupplies supplies);
        CyStyle GetAnnotationDotStyle(CyArtSupplies supplies);

        CyStyle[] GetDigitalBusStyles(CyArtSupplies supplies);
        CyStyle[] GetDigitalWireStyles(CyArtSupplies supplies);
        CyStyle GetDigitalDotStyle(CyArtSupplies supplies);

        /// <summary>
        /// Two widths are kept: WireSize for single wires and WireBusSize for buses.
        /// </summary>
        float WireSize { get; }
        float WireBusSize { get; }

        #endregion

        #region Terminal styles

        CyStyle GetTerminalRectStyle(CyArtSupplies supplies);
        CyStyle GetTerminalXStyle(CyArtSupplies supplies);

        CyStyle[] GetAnalogSymbolWireTerminalStyles(CyArtSupplies supplies);
        CyStyle[] GetAnnotationSymbolWireTerminalStyles(CyArtSupplies supplies);
        CyStyle[] GetDigitalSymbolWireTerminalStyles(CyArtSupplies supplies);

        CyStyle[] GetAnalogSymbolBusTerminalStyles(CyArtSupplies supplies);
        CyStyle[] GetAnnotationSymbolBusTerminalStyles(CyArtSupplies supplies);
        CyStyle[] GetDigitalSymbolBusTerminalStyles(CyArtSupplies supplies);

        #endregion

        #region Terminal font

        //! Terminal Font and font color.
        Font TerminalFont { get; }
        Color TerminalFontColor { get; }

        #endregion

        #region Terminal flow arrow styles

        CyStyle GetWhiteTerminalArrowStyle(CyArtSupplies supplies);
        CyStyle GetBlackTerminalArrowStyle(CyArtSupplies supplies);

        #endregion

        #region Terminal styles (Schematic)

        CyStyle[] GetAnalogSchematicTerminalStyles(CyArtSupplies supplies);        
        CyStyle[] GetDigitalSchematicTerminalStyles(CyArtSupplies supplies);
        CyStyle[] GetAnnotationSchematicTerminalStyles(CyArtSupplies supplies);

        #endregion

        #region Page styles

        CyStyle[] GetPageStyles(CyArtSupplies supplies);

        #endregion

        #region Grid and Canvas styles

        Color CanvasBackColor { get; }

        /// <summary>
        /// This flag about where solder dots are shown sits with the canvas settings rather than
        /// with the dot styles.
        /// </summary>
        bool OnlyShowSolderDotsOnWires { get; }

        Color OwnerLineColor { get; }

        /// <summary>
        /// ShowGrid turns the grid on or off, while MajorGridColor, MinorGridColor and
        /// ShowGridAsLines set how the grid is drawn.
        /// </summary>
        bool ShowGrid { get; }
        Color MajorGridColor { get; }
        Color MinorGridColor { get; }
        bool ShowGridAsLines { get; }

        #endregion

        #region Sheet Connector styles and text fashion consultant

        CyStyle[] GetAnalogSheetConnStyles(CyArtSupplies supplies);      
        CyStyle[] GetAnnotationSheetConnStyles(CyArtSupplies supplies);      
        CyStyle[] GetDigitalSheetConnStyles(CyArtSupplies supplies);              

        #endregion
    }

    /// <summary>
    /// The Guid attribute gives this interface a fixed identifier, and CyTypeMapper marks it the
    /// same way as the other mapped types here.
    /// </summary>
    [Guid("22B0929F-9C7A-4eff-A1E1-FA96EAA965BA")]
    [CyTypeMapper]
    public interface ICyTextFashionConsultant
    {
        Font GetFont();
        Color GetFontColor();
    }
}
