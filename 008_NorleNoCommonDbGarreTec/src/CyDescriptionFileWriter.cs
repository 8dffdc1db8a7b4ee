using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security;
using System.Text.RegularExpressions;
using System.Xml;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Library;
using System.ComponentModel;
namespace NorleNo.Common.Db.GarreTec
{
    public static class CyDescriptionFileWriter
    {
        private static readonly Lazy<Regex> CDATA_REGEX = new Lazy<Regex>(
            () => new Regex("\\<\\!\\[CDATA\\[|\\]\\]\\>", RegexOptions.Compiled));

        #region Dump Static Methods

        // Write in-depth description about common properties of a shape
        public static void WriteDescription(XmlWriter writer, ICyGdeShape gdeShape, string shapeElement,
            Action addShapeSpecificAttributesAndElements)
        {
            // Each cast below yields null when the shape lacks that role; every later use checks
            // for null first.
            var shape = gdeShape.Shape;
            var bossPlaceholder = gdeShape as ICyBossShape;
            var gdeTextShapeWithFont = gdeShape as ICyGdeTextShape;

            var carton = shape.Tag as CyCarton;
            var ssModel = carton != null ? carton.SsModel : null;
            // A carton whose GdeShape is some other object is dropped, but ssModel was read before
            // this, so model-driven properties that need no carton are still written.
            if ((carton != null) && (carton.GdeShape != gdeShape))
            {
                //dot not use shape ins Edit
                carton = null;
            }

            writer.WriteStartElement(shapeElement);

            // Only a top-level shape gets a name and z-order; nested shapes take their position
            // from their place in the SubShapes element.
            if (gdeShape.Shape.Parent == null)
            {
                if (carton != null)
                    writer.WriteAttributeString("shapeName", carton.ShapeName);
                writer.WriteAttributeString("zorder", shape.Zorder.ToString());
            }

            // Let the caller add additional attributes and elements before we begin writing child shapes which will appear as "html"-style child elements.
            if (addShapeSpecificAttributesAndElements != null)
                addShapeSpecificAttributesAndElements();

            // Write the styles first in order for those to be valid they must appear after any attributes that the caller
            // may have associated with the element, so place these elements second just after the shape element opens.
            if (gdeShape.EditorControlsLineStyle)
                WriteOutlineElement(writer, shape);

            // A fill element is also written when only the font style is editor-controlled, since
            // text colour is stored in the fill.
            if (gdeShape.EditorControlsFillStyle || ((gdeTextShapeWithFont != null) && gdeTextShapeWithFont.EditorControlsFontStyle))
                WriteFillElement(writer, shape);

            if (gdeTextShapeWithFont != null)
            {
                var textShape = gdeTextShapeWithFont.TextShape;

                if (gdeTextShapeWithFont.EditorControlsFontStyle)
                {
                    WriteElementWithValueAttribute(writer, "Font", Convert(textShape.FontSettings));
                }

                if (gdeTextShapeWithFont.EditorControlsFontAlignment)
                {
                    var contentAlignment = CyAnnotation.GetContentAlignment(textShape.StringFormat);

                    WriteElementWithValueAttribute(writer, "TextAlignment", contentAlignment.ToString());
                }
            }

            var termShape = gdeShape as CyTermShape;

            //look for expressions
            foreach (CySsModel.CyShapeFormatProperty e in
                Enum.GetValues(typeof(CySsModel.CyShapeFormatProperty)))
            {
                switch (e)
                {
                    case CySsModel.CyShapeFormatProperty.VISIBILITY_EXPR:
                        if (carton != null && ssModel != null &&
                            ssModel.SupportsShapeFormatProperty(gdeShape, CySsModel.CyShapeFormatProperty.VISIBILITY_EXPR))
                        {
                            WriteElementStringOrCData(writer, "VisibilityExpression", carton.VisibilityExpression);
                        }
                        break;
                    case CySsModel.CyShapeFormatProperty.SHAPE_TAGS:
                        if (carton != null && ssModel != null &&
                            ssModel.SupportsShapeFormatProperty(gdeShape, CySsModel.CyShapeFormatProperty.SHAPE_TAGS))
                        {
                            WriteElementStringOrCData(writer, "ShapeTags", carton.ShapeTagsAsString);
                        }
                        break;
                    case CySsModel.CyShapeFormatProperty.REQUIRES_CONNECTION:
                        // Terminal properties need only the model and a terminal shape, not a
                        // matching carton.
                        if (ssModel != null &&
                            ssModel.SupportsShapeFormatProperty(gdeShape, CySsModel.CyShapeFormatProperty.REQUIRES_CONNECTION) &&
                            termShape != null)
                        {
                            WriteElementStringOrCData(writer, "MustConnectionIfVisible",
                                ConvertBool(termShape.Terminal.RequireConnectionIfVisible));
                        }
                        break;
                    case CySsModel.CyShapeFormatProperty.IS_BURIED_PIN:
                        if (ssModel != null &&
                            ssModel.SupportsShapeFormatProperty(gdeShape, CySsModel.CyShapeFormatProperty.IS_BURIED_PIN) &&
                            termShape != null)
                        {
                            WriteElementStringOrCData(writer, "IsBuriedPin",
                                ConvertBool(termShape.Terminal.IsBuriedPin));
                        }
                        break;

                    case CySsModel.CyShapeFormatProperty.DEFAULT_VERILOG_VALUE:
                        if (ssModel != null &&
                            ssModel.SupportsShapeFormatProperty(gdeShape, CySsModel.CyShapeFormatProperty.DEFAULT_VERILOG_VALUE) &&
                            termShape != null)
                        {
                            WriteElementStringOrCData(writer, "DefaultExpression",
                                termShape.Terminal.DefaultVlogValue);
                        }
                        break;
                }
            }

            // Write the peon's if any into the parent shape description.
            if (bossPlaceholder != null)
            {
                var t = bossPlaceholder.Peon as ICyGdeShape;
                if (t != null && t.Shape.Visible) t.WriteDescription(writer);
            }

            bool startedSubShapesElement = false;

            // Write the rest of the children of this shape into a SubShapes element, except for the shape itself of course.
            gdeShape.Shape.Apply(delegate(CyShape subShape)
            {
                if ((subShape != shape) && subShape.Visible)
                {
                    var subGdeShape = subShape as ICyGdeShape;

                    if (subGdeShape != null)
                    {
                        if (!startedSubShapesElement)
                        {
                            startedSubShapesElement = true;
                            writer.WriteStartElement("SubShapes");
                        }

                        subGdeShape.WriteDescription(writer);
                    }
                }
            });

            // Closes SubShapes only if it was opened, keeping start and end elements balanced
            // before the shape element itself is closed.
            if (startedSubShapesElement)
            {
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        public static string ConvertBool(bool value)
        {
            // Gives "true" or "false" rather than .NET's "True" or "False".
            return value.ToString().ToLowerInvariant();
        }

        // Convert Color to description Color ("r,g,b")
        public static string ConvertColor(Color value)
        {
            return Convert(value);
        }

        // Convert obj to description string
        private static string Convert(object obj)
        {
            // A null object becomes an empty string. Otherwise the type's TypeConverter is used
            // when it can produce a string, and ToString is the fallback.
            var str = String.Empty;

            if (obj == null) return str;

            var con = TypeDescriptor.GetConverter(obj);

            if (con.CanConvertTo(typeof(String)))
                str = con.ConvertToString(obj);
            else
                str = obj.ToString();

            return str;
        }

        // Check Pen type of shape and write description
        private static void WriteOutlineElement(XmlWriter writer, CyShape shape)
        {
            var pen = shape.StyleNormal.Outline;
            if (pen == null)
            {
                // Writes an empty marker element and returns, so no Outline element follows it.
                writer.WriteElementString("NoOutline", null); return;
            }
            writer.WriteStartElement("Outline");

            writer.WriteAttributeString("dashStyle", pen.DashStyle.ToString());
            writer.WriteAttributeString("startCap", pen.StartCap.ToString());
            writer.WriteAttributeString("endCap", pen.EndCap.ToString());
            writer.WriteAttributeString("lineJoin", pen.LineJoin.ToString());
            // Numbers here and in the size and point writers use the current culture, so a
            // comma-decimal locale writes e.g. "1,5" rather than "1.5".
            writer.WriteAttributeString("weight", pen.Width.ToString());

            WriteBrushElement(writer, pen.Brush);

            writer.WriteEndElement();
        }

        // Check Brush type of shape and write description
        private static void WriteFillElement(XmlWriter writer, CyShape shape)
        {
            Brush brush = shape.StyleNormal.Fill;
            if (brush == null)
            {
                writer.WriteElementString("NoFill", null); return;
            }
            writer.WriteStartElement("Fill");

            WriteBrushElement(writer, brush);

            writer.WriteEndElement();
        }

        private static void WriteBrushElement(XmlWriter writer, Brush brush)
        {
            // Only solid and hatch brushes are written; for any other brush type the enclosing
            // Outline or Fill element is left empty.
            if (brush is SolidBrush)
            {
                SolidBrush sb = (SolidBrush)brush;
                writer.WriteStartElement("SolidBrush");
                writer.WriteAttributeString("color", Convert(sb.Color));
                writer.WriteEndElement();
            }
            else if (brush is HatchBrush)
            {
                HatchBrush sb = (HatchBrush)brush;
                writer.WriteStartElement("HatchBrush");

                writer.WriteAttributeString("backColor", Convert(sb.BackgroundColor));
                writer.WriteAttributeString("foreColor", Convert(sb.ForegroundColor));
                writer.WriteAttributeString("style", sb.HatchStyle.ToString());

                writer.WriteEndElement();
            }
        }

        // Write Location of shape
        public static void WriteLocationElement(XmlWriter writer, PointF location)
        {
            WritePointElement(writer, "Location", location);
        }

        // Write Size of shape
        public static void WriteSizeElement(XmlWriter writer, SizeF size)
        {
            writer.WriteStartElement("Size");
            writer.WriteAttributeString("width", size.Width.ToString());
            writer.WriteAttributeString("height", size.Height.ToString());
            writer.WriteEndElement();
        }

        // Write point element of shape
        public static void WritePointElement(XmlWriter writer, string elementName, PointF pt)
        {
            writer.WriteStartElement(elementName);
            writer.WriteAttributeString("x", pt.X.ToString());
            writer.WriteAttributeString("y", pt.Y.ToString());
            writer.WriteEndElement();
        }

        // Write the element attribute "value"
        public static void WriteElementWithValueAttribute(XmlWriter writer, string elementName, string attributeValue)
        {
            writer.WriteStartElement(elementName);
            writer.WriteAttributeString("value", attributeValue);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Write the element with the text as its contents, wrapped in a CDATA section if it is non-null but would
        /// otherwise be affected by an XML escape operation. A null or empty text leaves the element empty.
        /// </summary>
        public static void WriteElementStringOrCData(XmlWriter writer, string elementName, string text)
        {
            writer.WriteStartElement(elementName);

            WriteStringOrCData(writer, text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Write text as the contents of an xml element, wrapped in a CDATA section if it is non-null but would otherwise be affected by an XML escape operation.
        /// </summary>
        public static void WriteStringOrCData(XmlWriter writer, string text)
        {
            //To avoid writing empty tags, check if string is empty/null
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // SecurityElement.Escape changes the text only when it holds an XML special character
            // such as <, >, &, quote or apostrophe, so inequality means the text needs escaping.
            var escaped = SecurityElement.Escape(text);

            // CDATA is used only when the text contains neither "<![CDATA[" nor "]]>", because
            // "]]>" would end the section early. Such text is written with normal escaping
            // instead.
            if ((escaped != text) && !CDATA_REGEX.Value.IsMatch(text))
            {
                writer.WriteCData(text);
            }
            else
            {
                writer.WriteString(text);
            }
        }

        #endregion
    }
}
