// Written from its callers (absent from the first commit): the shapes of an instance's symbol
// while its component's shape customizer (ICyShapeCustomize_v1/_v2) draws them, and the
// instance's call of that customizer when it is placed and when its parameters change.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// The parts of an instance's symbol, each with its tags, at the symbol's origin: at first the
    /// plain symbol (the instance's name above a header that holds the component's name, the
    /// title, over the body). A customizer looks parts up and removes them by tag and adds its own.
    /// </summary>
    public class CySymbolShapeEdit : ICySymbolShapeEdit_v1, ICySymbolShapeEdit_v2
    {
        private readonly List<KeyValuePair<CyShape, string[]>> m_parts = new List<KeyValuePair<CyShape, string[]>>();

        public CySymbolShapeEdit(string instName, string compName, float height)
        {
            Font font = new Font(FontFamily.GenericSansSerif, 10);
            CreateAnnotation(new string[0], instName, new PointF(0, -18), font, new StringFormat(), Color.Black);
            CreateRectangle(new[] { CyInstShape.HeaderTag }, new PointF(0, 0), 120, 18, Color.Black, Color.White);
            CreateAnnotation(new[] { CyInstShape.TitleTag }, compName, new PointF(6, 1), font, new StringFormat(), Color.Black);
            CreateRectangle(new[] { CyInstShape.BodyTag }, new PointF(0, 18), 120, height - 18, Color.Black, Color.White);
        }

        /// <summary>The parts, in the order they are drawn.</summary>
        public List<CyShape> Parts
        {
            get { return m_parts.ConvertAll(p => p.Key); }
        }

        private CyCustErr Add(IEnumerable<string> tags, CyShape shape, CyStyle style)
        {
            shape.SetAllStyles(style, style, style, style, style, true);
            m_parts.Add(new KeyValuePair<CyShape, string[]>(shape, new List<string>(tags).ToArray()));
            return CyCustErr.Ok;
        }

        private static CyStyle Style(Color? outline, float width, Color? fill)
        {
            return new CyStyle(outline.HasValue ? new CyPen(outline.Value, width) : null,
                fill.HasValue ? new CySolidBrush(fill.Value) : null);
        }

        /// <summary>The bounds of the parts with the tag; empty when none has it.</summary>
        public RectangleF GetShapeBounds(string tag)
        {
            RectangleF bounds = RectangleF.Empty;
            foreach (KeyValuePair<CyShape, string[]> part in m_parts)
            {
                if (Array.IndexOf(part.Value, tag) >= 0)
                {
                    bounds = bounds.IsEmpty ? part.Key.EditBounds : RectangleF.Union(bounds, part.Key.EditBounds);
                }
            }
            return bounds;
        }

        public CyCustErr ShapesRemove(string tag)
        {
            m_parts.RemoveAll(p => Array.IndexOf(p.Value, tag) >= 0);
            return CyCustErr.Ok;
        }

        /// <summary>A text at the location (rotated about it by the angle), over its background's box where it has one.</summary>
        public CyCustErr CreateAnnotation(IEnumerable<string> tags, string text, PointF location, Font font,
            StringFormat format, Color color, Color? backgroundColor = null, float angle = 0F)
        {
            var annotation = new CyAnnotation(text, location, font, (StringFormat)format.Clone());
            if (angle != 0F)
            {
                annotation.RotateAt(angle, location);
            }
            if (backgroundColor.HasValue)
            {
                var box = new CyGdeRectangleShape(annotation.EditBounds);
                Add(tags, box, Style(null, 0, backgroundColor));
            }
            return Add(tags, annotation, Style(null, 0, color));
        }

        public CyCustErr CreateLine(IEnumerable<string> tags, PointF start, PointF end, Color color, float width)
        {
            return Add(tags, new CyGdePolylineShape(start, end), Style(color, width, null));
        }

        public CyCustErr CreatePolygon(IEnumerable<string> tags, Color? fillColor, Color? outlineColor, float outlineWidth,
            LineJoin lineJoin, IList<PointF> points)
        {
            CyStyle style = Style(outlineColor, outlineWidth, fillColor);
            if (style.Outline != null)
            {
                style.Outline.LineJoin = lineJoin;
            }
            return Add(tags, new CyGdePolygonShape(new List<PointF>(points).ToArray()), style);
        }

        public CyCustErr CreateRectangle(IEnumerable<string> tags, PointF location, float width, float height,
            Color? outlineColor, Color? fillColor, LineJoin? outlineLineJoin = null, float outlineWidth = 1F)
        {
            CyStyle style = Style(outlineColor, outlineWidth, fillColor);
            if (style.Outline != null && outlineLineJoin.HasValue)
            {
                style.Outline.LineJoin = outlineLineJoin.Value;
            }
            return Add(tags, new CyGdeRectangleShape(new RectangleF(location, new SizeF(width, height))), style);
        }
    }

    public partial class CyInst
    {
        /// <summary>
        /// The instance's shape drawn again by its component's shape customizer, from the plain
        /// symbol; the shape stays as it is where the component has none or the customizer fails.
        /// </summary>
        public void CustomizeShapes(CyInstBindContext bindContext)
        {
            CyInstCustomizerProvider provider = GetProvider(bindContext);
            ICyShapeCustomize_v2 v2 = provider.GetShapeCustomize_v2(bindContext, this);
            ICyShapeCustomize_v1 v1 = provider.GetShapeCustomize_v1(bindContext, this);
            if (v1 == null && v2 == null)
            {
                return;
            }
            var edit = new CySymbolShapeEdit(GetUserGivenName(), ComponentName, Shape.BoxHeight);
            try
            {
                CyCustErr err;
                using (CyInstMgr mgr = new CyInstMgr(this, bindContext) { ShapeEdit = edit })
                {
                    err = v2 != null ? v2.CustomizeShapes(mgr) : v1.CustomizeShapes(mgr, edit, mgr);
                }
                if (err.IsOk)
                {
                    Shape.ReplaceParts(edit.Parts);
                }
                else
                {
                    sdb.CustomizerBug(CyApp.CurrentMsgMgr, ComponentName, "CustomizeShapes", err.Message);
                }
            }
            catch (Exception e)
            {
                sdb.CustomizerBug(CyApp.CurrentMsgMgr, ComponentName, "CustomizeShapes", e.ToString());
            }
        }
    }
}
