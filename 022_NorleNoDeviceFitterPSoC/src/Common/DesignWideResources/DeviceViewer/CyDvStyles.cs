using System;
using System.Collections.Generic;
using System.Drawing;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    /// <summary>
    /// This class holds all the styles for coloring shapes, we should have consistant colors.
    /// </summary>
    internal static class CyDvStyles
    {
        /// <summary>
        /// A constant that significes the size of one "unit", an ffb/pin/etc is defined to be (3,3) of these units
        /// </summary>
        public const Single UNIT_SIZE = 3f;
        /// <summary>
        /// The size of in/out-jacks and wires by default.
        /// </summary>
        public const Single WIRE_SIZE = UNIT_SIZE;
        /// <summary>
        /// The size of in/out-jacks on switchboxes. Same as 0.5 * wire size
        /// </summary>
        public const Single SWITCH_SIZE = 1.5f;
        /// <summary>
        /// The border to draw in and out of the element bounds by so we stay in here, as in...
        /// Make sure all elements in the view are this far apart so they don't overlap.
        /// </summary>
        public const Single BLOCK_BORDER = 1.2f;

        /// <summary>
        /// Everything's filled with lines, and none of them are promoted so they are all drawn out together,
        /// and as expected, if any of them is set as not drawn, they're none of them drawn. the one defined
        /// here is for unused wires in CyDvGlobalWires
        /// </summary>
        internal const Single UNUSED_WIRE_SIZE = 0f;
        /// <summary>
        /// Everything's filled with lines, and none of them are promoted so they are all drawn out together,
        /// and as expected, if any of them is set as not drawn, they're none of them drawn. the one defined
        /// here is for used wires in CyDvGlobalWires
        /// </summary>
        internal const Single USED_WIRE_SIZE = 0.1f;
        /// <summary>
        /// Everything's filled with lines, and none of them are promoted so they are all drawn out together,
        /// and as expected, if any of them is set as not drawn, they're none of them drawn. the one defined
        /// here is for selected carriers in CyDvGlobalWires
        /// </summary>
        internal const Single SELECTED_WIRE_SIZE = 0.4f;
        /// <summary>
        /// Everything's filled with lines, and none of them are promoted so they are all drawn out together,
        /// and as expected, if any of them is set as not drawn, they're none of them drawn. the one defined
        /// here is for active carriers in CyDvGlobalWires
        /// </summary>
        internal const Single ACTIVE_WIRE_SIZE = 0.8f;

        /// <summary>
        /// The spacing of groups of blocks in the toolwindow
        /// </summary>
        public const Single SEC_SPACER = 90;
        /// <summary>
        /// The height of a PIn block, given how it is going to be spaced
        /// </summary>
        public const Single PIN_HEIGHT = 75f;
        /// <summary>
        /// The height of an FFB block, given how it is going to be spaced     
        /// </summary>
        public const Single FFB_HEIGHT = 120f;
        /// <summary>
        /// The height of a UDB, given how it is going to be spaced     
        /// </summary>
        public const Single UDB_HEIGHT = 180f;

        /// <summary>
        /// The spacing of blocks that are not terminal blocks; i.e. all but ports
        /// </summary>
        public const Single BLOCK_SPACING = 30f;
        /// <summary>
        /// The spacing of UDBs, which is larger to make room for CMODULE routing
        /// </summary>
        public const Single UDB_SPACING_HEIGHT = 90f;
        /// <summary>
        /// The length of the DSI bypass wire
        /// </summary>
        public const Single DSI_WIRE_LENGTH = 30f;

        private static readonly FontFamily FONT_FAMILY = FontFamily.GenericSansSerif;
        
        /// <summary>
        /// Detail text is set in one unit of height, so it scales with the same grid as the blocks.
        /// </summary>
        public static readonly Font BLOCK_DETAIL_FONT = new Font(FONT_FAMILY, UNIT_SIZE, FontStyle.Bold);
        /// <summary>
        /// A pen width of 0 draws one device pixel at any zoom in GDI+.
        /// </summary>
        public static readonly Pen BLOCK_DETAIL_PEN = new Pen(Color.Blue, 0);
        public static readonly Brush BLOCK_DETAIL_BRUSH = Brushes.Blue;
        /// <summary>
        /// Everything that is used: dark gray. When active: yellow. When selected: red.
        /// </summary>
        internal static CyStyle[] BLOCK_USED_STYLE = CreateAllStyles(Color.DarkGray, Color.Yellow, Color.Red, Brushes.Black, Brushes.SteelBlue);
        /// <summary>
        /// Everything that is unused: light gray. When active: yellow. When selected: red.
        /// </summary>
        internal static CyStyle[] BLOCK_UNUSED_STYLE = CreateAllStyles(Color.DarkGray, Color.Yellow, Color.Red, Brushes.LightGray, Brushes.White);

        /// <summary>
        /// Everything that is used: white. When active: yellow. When selected: red.
        /// </summary>
        internal static CyStyle[] SW_BOX_USED_STYLE = CreateAllStyles(Color.White, Color.Yellow, Color.Red, Brushes.White, Brushes.White);
        /// <summary>
        /// Everything that is unused: white. When active: yellow. When selected: red.
        /// </summary>
        internal static CyStyle[] SW_BOX_UNUSED_STYLE = CreateAllStyles(Color.White, Color.Yellow, Color.Red, Brushes.White, Brushes.White);

        /// <summary>
        /// CyDvPortNodeShape, CyDvLocationShape Elements' injack and outjack shapes
        /// </summary>
        internal static CyStyle[] JACK_STYLE = CreateAllStyles(Color.LawnGreen, Color.LightBlue, Color.Red, Brushes.LawnGreen, Brushes.LawnGreen);

        /// <summary>
        /// All the element 'connecting lines' that are unused
        /// </summary>
        internal static CyStyle UNUSED_ROUTE_STYLE = new CyStyle(new Pen(Color.LightGray, UNUSED_WIRE_SIZE), Brushes.LightGray);
        /// <summary>
        /// All the element 'connecting lines' that are used at least once
        /// </summary>
        internal static CyStyle USED_ROUTE_STYLE = new CyStyle(new Pen(Color.Black, USED_WIRE_SIZE), Brushes.Black);
        
        /// <summary>
        /// All the unused element 'detail lines', if any.
        /// </summary>
        internal static CyStyle UNUSED_DETAIL_STYLE = new CyStyle(new Pen(Color.DarkGray, UNUSED_WIRE_SIZE), Brushes.DarkGray);
        /// <summary>
        /// All the used element 'detail lines', if any.
        /// </summary>
        internal static CyStyle USED_DETAIL_STYLE = new CyStyle(new Pen(Color.White, UNUSED_WIRE_SIZE), Brushes.White);
        /// <summary>
        /// Text color for used shapes and wires
        /// </summary>
        internal static Color USED_TEXT_COLOR = Color.White;
        /// <summary>
        /// Text color for unused shapes and wires
        /// </summary>
        internal static Color UNUSED_TEXT_COLOR = Color.Black;        

    #region Style Helpers

        /// <summary>
        /// Sets the default style for 'normal' (at rest) items, 'hovering' (mouse-over) items,
        /// and 'selected' items to be the specified style.
        /// </summary>
        /// <param name="style">The new style set.</param>
        internal static CyStyle[] CreateAllStyles(CyStyle style)
        {
            // Five slots, one per enumShapeRenderStyle value that shapes look up;
            // CreateAllStyles(Color, ...) sizes its array the same way.
            CyStyle[] ret = new CyStyle[5];
            for (Int32 i = 0; i < ret.Length; i++)
            {
                ret[i] = style;
            }
            return ret;
        }
        /// <summary>
        /// Easy way to create styles with different colors/fills for all three render styles
        /// </summary>
        internal static CyStyle[] CreateAllStyles(Color normalColor, Color activeColor, Color selectedColor, Brush fill, Brush selectedFill)
        {
            // The five slots are indexed by the enumShapeRenderStyle values, so this array must be
            // as long as that enum has entries.
            CyStyle[] ret = new CyStyle[5];
            CyBrush brush = CyBrush.GetBrush(fill);
            CyBrush selected = CyBrush.GetBrush(selectedFill);
            // Every slot shares one brush apart from the selected slot, so only selection changes
            // the fill; hovering changes only the outline colour.
            CyStyle normal = new CyStyle(new CyPen(normalColor, BLOCK_BORDER), brush);
            for (Byte i = 0; i < ret.Length; i++)
            {
                if (i == (Byte)enumShapeRenderStyle.HoveringHighlight)
                {
                    ret[i] = new CyStyle(new CyPen(activeColor, BLOCK_BORDER), brush);
                }
                else if (i == (Byte)enumShapeRenderStyle.SelectedHighlight)
                {
                    ret[i] = new CyStyle(new CyPen(selectedColor, BLOCK_BORDER), selected);
                }
                else if (i == (Byte)enumShapeRenderStyle.StackedCard)
                {
                    // The stacked-card state keeps the fill but gets a transparent outline, so no
                    // border is drawn for it.
                    ret[i] = new CyStyle(new CyPen(Color.Transparent, BLOCK_BORDER), brush);
                }
                else
                {
                    // Any state with no case above, normal included, shares this one CyStyle
                    // instance.
                    ret[i] = normal;
                }
            }
            return ret;
        }
        /// <summary>
        /// Set all of the provided shapes' styles (all three, normal, hover, selected) 
        /// to these passed-in styles.
        /// </summary>
        /// <param name="styles">The styles to use.</param>
        /// <param name="dvShapes">The shapes to style.</param>
        internal static void SetObjectStyles(CyStyle[] styles, params CyShape[] dvShapes)
        {
            // Null entries are skipped so callers can pass arrays with unfilled slots.
            foreach (CyShape shape in dvShapes)
            {
                if (null != shape)
                    shape.SetAllStyles(styles);
            }
        }

        /// <summary>
        /// CreateAllStyles like function for CyVirtualShape
        /// </summary>
        /// <param name="style">Vritual Shape style.</param>
        /// <param name="dvShapes">list of NorleNo.Common.GdeGfxlib.CyVirtualShape to set CyStyle</param>
        internal static void SetObjectStyle(CyStyle style, IEnumerable<CyVirtualShape> dvShapes)
        {
            foreach (CyVirtualShape shape in dvShapes)
            {
                // Unlike SetObjectStyles, this has no null check, so a null entry throws.
                shape.Style = style;
            }
        }
    #endregion
    }
}
