using System.Drawing;

using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// This derived class of the S3Db base clas "GarreTecShapePreferences" contains various
    /// user specified data items related to the current architectural diagram. Most of these items
    /// apply to the GDE underlying the chip editor (pin cloud sketch editor). However, a 
    /// few items are also associated with the schematic diagram editor.
    /// 
    /// If wish to use the default styles/data items and not have to explicity setup these user
    /// specified settings, one would not instantiate this class.
    /// </summary>
    public class CyArchPreferences : GarreTecShapePreferences, System.IDisposable
    {
        /// <summary>
        /// The model may be null; every setting getter then falls back to the base class default.
        /// </summary>
        public CyArchPreferences(CySsModel model)
        {
            m_model = model;
        }

        /// <summary>
        /// Returns true only when the model exists and holds a property of this name. The value is
        /// cast directly to T, so a property stored under another type throws InvalidCastException
        /// rather than falling back to the default.
        /// </summary>
        private bool TryGetValueFromDocProp<T>(string docPropName, out T value)
        {
            if (m_model != null)
            {
                ICyDocProp docProp = m_model.DocProps.Lookup(docPropName);
                if (docProp != null)
                {
                    // An unboxing cast needs the exact stored type: a property holding a double
                    // cannot be read as float, for example.
                    value = (T)docProp.Value;
                    return true;
                }
            }
            // On a miss the out value is default(T), such as null, Color.Empty, 0 or false, so
            // callers must check the return value before using it.
            value = default(T);
            return false;
        }

        /// <summary>
        /// Each getter below looks up the document property by the same name as the setting and
        /// uses the base class value only when that property is absent.
        /// </summary>
        public override Font WireFont
        {
            get
            {
                Font wireFont;
                // A property that is present but holds null is returned as a null Font; it does
                // not fall back to base.WireFont.
                if (TryGetValueFromDocProp("WireFont", out wireFont))
                    return wireFont;

                return base.WireFont;
            }
        }

        public override Color WireFontColor 
        {
            get
            {
                Color wireFontColor;
                if (TryGetValueFromDocProp("WireFontColor", out wireFontColor))
                    return wireFontColor;
                
                return base.WireFontColor;
            }
        }

        /// <summary>
        /// Gets the size of wire dots.
        /// </summary>
        public override float WireDotSize
        {
            get
            {
                float wireDotSize;
                if (TryGetValueFromDocProp("WireDotSize", out wireDotSize))
                    return wireDotSize;

                return base.WireDotSize;
            }
        }

        /// <summary>
        /// Gets the width of regular wires.
        /// </summary>
        public override float WireSize
        {
            get
            {
                float wireSize;
                if (TryGetValueFromDocProp("WireSize", out wireSize))
                    return wireSize;

                return base.WireSize;
            }
        }

        /// <summary>
        /// Gets the width of bus wires.
        /// </summary>
        public override float WireBusSize
        {
            get
            {
                float wireBusSize;
                if (TryGetValueFromDocProp("WireBusSize", out wireBusSize))
                    return wireBusSize;

                return base.WireBusSize;
            }
        }

        /// <summary>
        /// Gets the font of the text string that shows a termal name.
        /// </summary>
        public override Font TerminalFont
        {
            get
            {
                Font terminalFont;
                // As with WireFont, a property holding null yields a null Font here.
                if (TryGetValueFromDocProp("TerminalFont", out terminalFont))
                    return terminalFont;
                return base.TerminalFont;
            }
        }

        /// <summary>
        /// Gets the back color of the canvas on the chip pinouts page.
        /// </summary>
        public override Color CanvasBackColor
        {
            get
            {
                Color canvasBackColor;
                if (TryGetValueFromDocProp("CanvasBackColor", out canvasBackColor))
                    return canvasBackColor;
                return base.CanvasBackColor;
            }
        }

        /// <summary>
        /// Gets the flag that determines whether or not to only show solder dots on wires.
        /// </summary>
        public override bool OnlyShowSolderDotsOnWires 
        {
            get
            {
                bool onlyShowSolderDotsOnWires;
                if (TryGetValueFromDocProp("OnlyShowSolderDotsOnWires", out onlyShowSolderDotsOnWires))
                    return onlyShowSolderDotsOnWires;

                return base.OnlyShowSolderDotsOnWires;
            }
        }

        /// <summary>
        /// Gets the line color of owner lines (wires that connect components/terminals
        /// together).
        /// </summary>
        public override Color OwnerLineColor 
        {
            get
            {
                Color ownerLineColor;
                if (TryGetValueFromDocProp("OwnerLineColor", out ownerLineColor))
                    return ownerLineColor;
                return base.OwnerLineColor;
            }
        }

        /// <summary>
        /// Gets the flag that determines whether or not the grid on the
        /// grid editor (pin cloud sketch) page is visible.
        /// </summary>
        public override bool ShowGrid 
        {
            get
            {
                bool showGrid;
                if (TryGetValueFromDocProp("ShowGrid", out showGrid))
                    return showGrid;

                return base.ShowGrid;
            }
        }

        /// <summary>
        /// Gets the color of the major grid lines of the grid editor
        /// (pin cloud sketch) page.
        /// </summary>
        public override Color MajorGridColor 
        { 
            get
            {
                Color majorGridColor;
                if (TryGetValueFromDocProp("MajorGridColor", out majorGridColor))
                    return majorGridColor;

                return base.MajorGridColor;
            }
        }

        /// <summary>
        /// Gets the color of the minor grid lines of the grid editor
        /// (pin cloud sketch) page.
        /// </summary>
        public override Color MinorGridColor 
        {
            get
            {
                Color minorGridColor;
                if (TryGetValueFromDocProp("MinorGridColor", out minorGridColor))
                    return minorGridColor;

                return base.MinorGridColor;
            }
        }

        /// <summary>
        /// Gets the flag that determines whether or not the major lines of the
        /// grid editor (pin cloud sketch) grid are plotted with lines instead of
        /// individual dots.
        /// </summary>
        public override bool ShowGridAsLines 
        { 
            get
            {
                bool showGridAsLines;
                if (TryGetValueFromDocProp("ShowGridAsLines", out showGridAsLines))
                    return showGridAsLines;

                return base.ShowGridAsLines;
            } 
        }

        /// <summary>
        /// Initialize a S3Db shape style object that is to be used when drawing pin graphics
        /// without text, such as MLP package pins.
        /// </summary>
        protected override CyStyle CreateTerminalRectStyle()
        {
            // This style uses the WireSize getter for its pen width, so a document WireSize
            // property also changes the width of terminal rectangles.
            Color terminalConnectColor;
            if (TryGetValueFromDocProp("TerminalConnectColor", out terminalConnectColor))
                return new CyStyle(new CyPen(terminalConnectColor, WireSize), (CyBrush)null);

            return base.CreateTerminalRectStyle();
        }

        /// <summary>The preferences let go of the model: its document properties are no longer read, the defaults apply.</summary>
        public void Dispose()
        {
            m_model = null;
        }

        private CySsModel m_model;
    }
}
