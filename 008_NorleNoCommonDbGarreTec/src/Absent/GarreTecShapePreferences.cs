// Written from its callers (absent from the first commit): the drawing preferences of the shapes,
// read from the user's GarreTecSettings. CyArchPreferences overrides them from a document.
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Db.GarreTec.Properties;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Implements ICyShapePreferences by reading each value from GarreTecSettings at the time of
    /// the call, with no copy kept here. The properties and CreateTerminalRectStyle are virtual so
    /// a subclass can replace single values. The style getters never use the CyArtSupplies they are
    /// given.
    /// </summary>
    public class GarreTecShapePreferences : ICyShapePreferences
    {
        /// <summary>
        /// Stays null until the first read of ShapePreference, which then keeps the one shared
        /// instance.
        /// </summary>
        private static GarreTecShapePreferences s_shapePreference;

        /// <summary>The preferences shapes use when no editor gives them its own.</summary>
        public static ICyShapePreferences ShapePreference
        {
            get
            {
                // On the first read this builds the instance; every later read returns that same
                // object.
                if (s_shapePreference == null)
                {
                    s_shapePreference = new GarreTecShapePreferences();
                }
                return s_shapePreference;
            }
        }

        /// <summary>
        /// Not stored in a field: each preference read calls CyApp.AquireSettings again. The values
        /// therefore come from whatever settings object it returns at that moment.
        /// </summary>
        private static GarreTecSettings Settings
        {
            get { return CyApp.AquireSettings<GarreTecSettings>(); }
        }

        /// <summary>
        /// Each plain preference passes straight through to the settings property of the same name.
        /// </summary>
        public virtual Font WireFont { get { return Settings.WireFont; } }
        public virtual Color WireFontColor { get { return Settings.WireFontColor; } }
        public virtual float WireDotSize { get { return Settings.WireDotSize; } }
        /// <summary>
        /// WireSize is the pen width for single wires, terminals and sheet connectors below.
        /// WireBusSize is the pen width for buses and bus terminals.
        /// </summary>
        public virtual float WireSize { get { return Settings.WireSize; } }
        public virtual float WireBusSize { get { return Settings.WireBusSize; } }
        public virtual Font TerminalFont { get { return Settings.TerminalFont; } }
        public virtual Color TerminalFontColor { get { return Settings.TerminalFontColor; } }
        public virtual Color CanvasBackColor { get { return Settings.CanvasBackColor; } }
        public virtual bool OnlyShowSolderDotsOnWires { get { return Settings.OnlyShowSolderDotsOnWires; } }
        public virtual Color OwnerLineColor { get { return Settings.OwnerLineColor; } }
        public virtual bool ShowGrid { get { return Settings.ShowGrid; } }
        public virtual Color MajorGridColor { get { return Settings.MajorGridColor; } }
        public virtual Color MinorGridColor { get { return Settings.MinorGridColor; } }
        public virtual bool ShowGridAsLines { get { return Settings.ShowGridAsLines; } }

        /// <summary>Outline styles in one color: normal, selected (wider) and active.</summary>
        private static CyStyle[] LineStyles(Color color, float width)
        {
            // In the order CyShape.SetAllStyles takes them: active, disabled, editing, normal, selected.
            return new[]
            {
                new CyStyle(new CyPen(color, width), (CyBrush)null),
                new CyStyle(new CyPen(Color.Gray, width), (CyBrush)null),
                new CyStyle(new CyPen(Color.DarkBlue, width), (CyBrush)null),
                new CyStyle(new CyPen(color, width), (CyBrush)null),
                new CyStyle(new CyPen(Color.Blue, width), (CyBrush)null),
            };
        }

        /// <summary>
        /// A fill-only style with no pen and a solid brush, used by the three dot-style getters for
        /// solder dots.
        /// </summary>
        private static CyStyle DotStyle(Color color)
        {
            return new CyStyle((CyPen)null, new CySolidBrush(color));
        }

        /// <summary>
        /// Attached annotations take the wire font color at a fixed width of 1, whatever WireSize
        /// is.
        /// </summary>
        public CyStyle[] GetAttachedAnnotationStyles(CyArtSupplies supplies) { return LineStyles(WireFontColor, 1f); }
        /// <summary>
        /// Each wire kind (analog, annotation, digital) maps to its own settings color. The bus
        /// getters use WireBusSize and the wire getters use WireSize. Every call builds new CyStyle
        /// objects.
        /// </summary>
        public CyStyle[] GetAnalogBusStyles(CyArtSupplies supplies) { return LineStyles(Settings.AnalogWireColor, WireBusSize); }
        public CyStyle GetAnalogDotStyle(CyArtSupplies supplies) { return DotStyle(Settings.AnalogWireColor); }
        public CyStyle[] GetAnalogWireStyles(CyArtSupplies supplies) { return LineStyles(Settings.AnalogWireColor, WireSize); }
        public CyStyle[] GetAnnotationBusStyles(CyArtSupplies supplies) { return LineStyles(Settings.AnnotationWireColor, WireBusSize); }
        public CyStyle[] GetAnnotationWireStyles(CyArtSupplies supplies) { return LineStyles(Settings.AnnotationWireColor, WireSize); }
        public CyStyle GetAnnotationDotStyle(CyArtSupplies supplies) { return DotStyle(Settings.AnnotationWireColor); }
        public CyStyle[] GetDigitalBusStyles(CyArtSupplies supplies) { return LineStyles(Settings.DigitalWireColor, WireBusSize); }
        public CyStyle[] GetDigitalWireStyles(CyArtSupplies supplies) { return LineStyles(Settings.DigitalWireColor, WireSize); }
        public CyStyle GetDigitalDotStyle(CyArtSupplies supplies) { return DotStyle(Settings.DigitalWireColor); }

        /// <summary>
        /// Goes through the virtual CreateTerminalRectStyle so a subclass can change this one style
        /// alone.
        /// </summary>
        public CyStyle GetTerminalRectStyle(CyArtSupplies supplies) { return CreateTerminalRectStyle(); }

        /// <summary>The outline of a terminal's contact rectangle.</summary>
        protected virtual CyStyle CreateTerminalRectStyle()
        {
            // An outline in the terminal-connect color at the wire width, with no fill.
            return new CyStyle(new CyPen(Settings.TerminalConnectColor, WireSize), (CyBrush)null);
        }

        /// <summary>
        /// The X mark uses the terminal-contact color at a fixed width of 1, independent of
        /// WireSize.
        /// </summary>
        public CyStyle GetTerminalXStyle(CyArtSupplies supplies) { return new CyStyle(new CyPen(Settings.TerminalContactColor, 1f), (CyBrush)null); }
        /// <summary>
        /// Symbol terminals read their own per-kind colors from the settings instead of the wire
        /// colors.
        /// </summary>
        public CyStyle[] GetAnalogSymbolWireTerminalStyles(CyArtSupplies supplies) { return LineStyles(Settings.SymbolAnalogTerminalColor, WireSize); }
        public CyStyle[] GetAnnotationSymbolWireTerminalStyles(CyArtSupplies supplies) { return LineStyles(Settings.SymbolAnnotationTerminalColor, WireSize); }
        public CyStyle[] GetDigitalSymbolWireTerminalStyles(CyArtSupplies supplies) { return LineStyles(Settings.SymbolDigitalTerminalColor, WireSize); }
        public CyStyle[] GetAnalogSymbolBusTerminalStyles(CyArtSupplies supplies) { return LineStyles(Settings.SymbolAnalogTerminalColor, WireBusSize); }
        public CyStyle[] GetAnnotationSymbolBusTerminalStyles(CyArtSupplies supplies) { return LineStyles(Settings.SymbolAnnotationTerminalColor, WireBusSize); }
        public CyStyle[] GetDigitalSymbolBusTerminalStyles(CyArtSupplies supplies) { return LineStyles(Settings.SymbolDigitalTerminalColor, WireBusSize); }
        /// <summary>
        /// Both arrow styles have a fixed black outline and read no settings. Only the fill
        /// differs: white here, black on the next line.
        /// </summary>
        public CyStyle GetWhiteTerminalArrowStyle(CyArtSupplies supplies) { return new CyStyle(new CyPen(Color.Black, 1f), new CySolidBrush(Color.White)); }
        public CyStyle GetBlackTerminalArrowStyle(CyArtSupplies supplies) { return new CyStyle(new CyPen(Color.Black, 1f), new CySolidBrush(Color.Black)); }
        /// <summary>
        /// Schematic terminals have no bus variant; all three kinds use WireSize.
        /// </summary>
        public CyStyle[] GetAnalogSchematicTerminalStyles(CyArtSupplies supplies) { return LineStyles(Settings.SchematicAnalogTerminalColor, WireSize); }
        public CyStyle[] GetDigitalSchematicTerminalStyles(CyArtSupplies supplies) { return LineStyles(Settings.SchematicDigitalTerminalColor, WireSize); }
        public CyStyle[] GetAnnotationSchematicTerminalStyles(CyArtSupplies supplies) { return LineStyles(Settings.SchematicAnnotationTerminalColor, WireSize); }
        /// <summary>
        /// The page uses black at width 1 as its base color. The other entries of the array still
        /// take the fixed colors set in LineStyles.
        /// </summary>
        public CyStyle[] GetPageStyles(CyArtSupplies supplies) { return LineStyles(Color.Black, 1f); }
        /// <summary>
        /// Sheet connectors reuse the wire colors, not the terminal colors, at WireSize.
        /// </summary>
        public CyStyle[] GetAnalogSheetConnStyles(CyArtSupplies supplies) { return LineStyles(Settings.AnalogWireColor, WireSize); }
        public CyStyle[] GetAnnotationSheetConnStyles(CyArtSupplies supplies) { return LineStyles(Settings.AnnotationWireColor, WireSize); }
        public CyStyle[] GetDigitalSheetConnStyles(CyArtSupplies supplies) { return LineStyles(Settings.DigitalWireColor, WireSize); }
    }
}
