/*
 * Makes an annotation text shape that stays readable under flips and quarter turns, offers
 * alignment and hyperlink settings to a property editor, and follows a link when clicked. When
 * m_ensureReadable is set, each flip or exact 90-degree rotation first records the current
 * alignments. It then moves or flips the shape, swaps Near and Far on the affected alignment or
 * toggles the vertical direction flag, and assigns a new StringFormat only if something changed.
 * EditText holds the raw text and DisplayText the evaluated one, while
 * DisplayUnevaluatedExpression chooses which of them is shown. URI, the hover color and the cached
 * hover style together drive the tooltip, the current draw style and the click handling, all of
 * which need a Carton on the background layer. WriteDescription writes the shape's location, text
 * and link as XML.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec.EditorSupport;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;

#endregion

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Version 2 here is the value DeserializationFixup compares against when an annotation is
    /// loaded.
    /// </summary>
    [CyTypeMapper]
    [Guid("F636EAA6-F42B-4266-8AF0-282CF74BD484")]
    [CySerializable(Version = 2)]
    public class CyAnnotation : CyTextShape, ICyGdeTextShape, ICyGdeFormatShape, ICyGdeShape, ICyPropEdit, ICyGdeShapeWithToolTip
    {
        #region Constants

        /// <summary>
        /// pvt_Draw returns without drawing if the application's command line contains this
        /// argument.
        /// </summary>
        public const string NO_TEXT = "-.notext";

        /// <summary>
        /// Passed as the last argument when FormatDescriptors builds the alignment, URL and hover
        /// color descriptors.
        /// </summary>
        private const string m_alignmentInseName = "Alignment";
        private const string m_uriInseName = "URL";
        private const string m_uriHoverColorInseName = "Hover Color";

        #endregion

        #region Fields

        /// <summary>
        /// When true, the DisplayText setter shows the raw EditText wrapped in angle brackets
        /// instead of the evaluated text.
        /// </summary>
        [CyNonSerializable] private bool m_displayUnevaluatedExpression;
        /// <summary>
        /// Holds the hover color as an ARGB integer; LinkHoverColor converts it to and from Color.
        /// </summary>
        private int m_linkHoverColor = Color.Purple.ToArgb();
        [CyNonSerializable] private ICyAnnotationEditor m_customEditor;

        private string m_uri = String.Empty;
        /// <summary>
        /// Raw text as entered, returned by EditText; WriteDescription also emits it as an
        /// Expression element when it differs from DisplayText.
        /// </summary>
        private string m_rawText;
        /// <summary>
        /// Last value passed to the DisplayText setter, kept so that toggling
        /// DisplayUnevaluatedExpression can show the evaluated text again.
        /// </summary>
        [CyNonSerializable] private string m_evaluatedText = String.Empty;
        /// <summary>
        /// Built lazily by GetLinkHoverStyle and cleared by the LinkHoverColor setter, so a changed
        /// color produces a fresh style.
        /// </summary>
        [CyNonSerializable] private CyStyle m_linkHoverStyle;
        // Flag to ensure text readability by changing string format 
        // in addition to scale and rotation properties for text
        protected bool m_ensureReadable;
        /// <summary>
        /// Used on click to navigate to a document location; when null, a click falls back to
        /// opening the evaluated URI in the browser.
        /// </summary>
        [CyNonSerializable] private NorleNoFramework m_framework;

        /// <summary>
        /// When set and its AllowHyperLinkEditing is true, the hyperlink descriptors and the XML
        /// Hyperlink element are produced.
        /// </summary>
        [CyNonSerializable] private IDrateZaupporter m_editorSupporter;

        #endregion

        #region Constructors

        /// <summary>
        /// Archive constructor; it assigns no fields itself, and DeserializationFixup sets the
        /// readability flag for shapes stored below version 2.
        /// </summary>
        protected CyAnnotation(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Places the text at the origin in a 12-point generic monospace regular font with the
        /// default string format.
        /// </summary>
        public CyAnnotation(string editText)
            : this(editText, new PointF(), 12, FontFamily.GenericMonospace, FontStyle.Regular, StringFormat.GenericDefault)
        {
        }

        public CyAnnotation(string editText, PointF location, float size, FontFamily family, FontStyle style, StringFormat format)
            : base(editText, location, size, family, style, format)
        {
            // New annotations start with readability handling switched on; only the archive
            // constructor leaves it to the loaded data.
            m_ensureReadable = true;
            m_rawText = editText;
        }

        public CyAnnotation(string editText, PointF location, Font font, StringFormat format)
            : this(editText, location, font.Size, font.FontFamily, font.Style, format)
        {
        }

        public CyAnnotation(string editText, RectangleF bounds, Font font, StringFormat format)
            : this(editText, bounds, font.Size, font.FontFamily, font.Style, format)
        {
        }

        public CyAnnotation(string editText, RectangleF bounds, float size, FontFamily family, FontStyle style, StringFormat format)
            : base(editText, bounds, size, family, style, format)
        {
            m_ensureReadable = true;
            m_rawText = editText;
        }

        /// <summary>
        /// Copies the raw text, URI, hover color and readability flag; the evaluated text, display
        /// mode, hover style cache, framework, editor supporter and custom editor are not copied
        /// and start at their defaults.
        /// </summary>
        protected CyAnnotation(CyAnnotation src, ICyCloneHelper helper) : base(src, helper)
        {
            m_rawText = src.m_rawText;
            m_uri = src.m_uri;
            m_linkHoverColor = src.m_linkHoverColor;
            m_ensureReadable = src.m_ensureReadable;
        }

        /// <summary>
        /// Clone entry point that delegates to the copy constructor above.
        /// </summary>
        [CyClonerV2]
        private CyAnnotation Cloner(ICyCloneHelper helper)
        {
            var clone = new CyAnnotation(this, helper);
            return clone;
        }

        #endregion
    
        #region Methods

        protected override void Dispose(bool wasUser)
        {
            base.Dispose(wasUser);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads and writes m_rawText directly; setting it raises the shape-changed notification,
        /// but evaluation is left to other code.
        /// </summary>
        public override string EditText
        {
            get { return m_rawText; }
            protected set
            {
                m_rawText = value;
                pvt_OnShapeChanged();
            }
        }

        /// <summary>
        /// The getter returns whatever the base holds, which is either the evaluated text or the
        /// bracketed raw text chosen by the setter.
        /// </summary>
        public override string DisplayText
        {
            get
            {
                return base.DisplayText;
            }
            protected set
            {
                // Stored before the branch so the evaluated value survives while the raw
                // expression is on display; with EditText "=A1" evaluated to "5", the shape shows
                // "5", or "<=A1>" when the flag is set.
                m_evaluatedText = value;

                if (DisplayUnevaluatedExpression)
                {
                    base.DisplayText = string.Format("<{0}>", EditText);
                }
                else
                {
                    base.DisplayText = value;
                }
            }
        }

        public bool DisplayUnevaluatedExpression
        {
            get
            {
                return m_displayUnevaluatedExpression;
            }
            set
            {
                // Only a real change re-runs the DisplayText setter with the stored evaluated
                // text, which switches what is shown.
                if (m_displayUnevaluatedExpression != value)
                {
                    m_displayUnevaluatedExpression = value;
                    DisplayText = m_evaluatedText;
                }
            }
        }

        /// <summary>
        /// Null when Tag is not a CyCarton, which makes HasActiveUri false and disables all link
        /// behavior.
        /// </summary>
        public CyCarton Carton
        {
            get
            {
                return Tag as CyCarton;
            }
        }

        public bool MakeTextReadable
        {
            get
            {
                return m_ensureReadable;
            }
            set
            {
                m_ensureReadable = value;
            }
        }

        public ICyAnnotationEditor CustomEditor
        {
            get { return m_customEditor;}
            set { m_customEditor = value; }
        }

        #endregion

        #region Flipping support

        /// <summary>
        /// Mirrors the position but keeps the glyphs readable by reversing an alignment instead of
        /// mirroring the text.
        /// </summary>
        public override void pvt_SingleFlipHorizontalAt(PointF pt)
        {
            // Keep original text direction
            if (m_ensureReadable)
            {
                StringAlignment lineAlignment = StringFormat.LineAlignment;
                StringAlignment horizAlignment = StringFormat.Alignment;

                if (IsBoxBasedText)
                {
                    // Two reflections about parallel axes add up to a translation, so flipping at
                    // pt and then about the box's own center moves the box without mirroring it.
                    base.pvt_SingleFlipHorizontalAt(pt);
                    FlipBoxHorizontal();

                    // For a box turned by 90 degrees, the text's horizontal axis lies along the
                    // line-alignment direction, so the other alignment is reversed.
                    if (IsBoxVertical())
                        lineAlignment = FlipVerticalAlignment(lineAlignment);
                    else
                        horizAlignment = FlipHorizontalAlignment(horizAlignment);
                }
                else
                {
                    // Point-based text is only moved: its anchor goes through the flip matrix, and
                    // the shape shifts by the difference.
                    using (Matrix m = GetMatrixFlipHorizontalAt(pt))
                    {
                        PointF newLoc = CyGfxMethods.ApplyTransform(m, Location);
                        pvt_SinglePointBasedMoveTo(newLoc);
                    }

                    // Horizontal text reverses Alignment and vertical text reverses LineAlignment,
                    // so the text hugs the mirrored side; Near becomes Far, for example.
                    if ((StringFormat.FormatFlags & StringFormatFlags.DirectionVertical) == 0)
                        horizAlignment = FlipHorizontalAlignment(horizAlignment);
                    else
                        lineAlignment = FlipVerticalAlignment(lineAlignment);
                }

                // Copies the current format so the other flags and settings are kept, and assigns
                // it only when an alignment actually changed.
                if (StringFormat.LineAlignment != lineAlignment ||
                    StringFormat.Alignment != horizAlignment)
                {
                    StringFormat newFmt = new StringFormat(StringFormat);
                    newFmt.LineAlignment = lineAlignment;
                    newFmt.Alignment = horizAlignment;
                    StringFormat = newFmt;
                }
            }
            else
            {
                // Without readability handling, the text is mirrored like any other shape.
                base.pvt_SingleFlipHorizontalAt(pt);
            }
        }

        /// <summary>
        /// Vertical counterpart of the horizontal flip: the position is mirrored about pt while an
        /// alignment is reversed to keep the text upright.
        /// </summary>
        public override void pvt_SingleFlipVerticalAt(PointF pt)
        {
            // Keep original text direction
            if (m_ensureReadable)
            {
                StringAlignment lineAlignment = StringFormat.LineAlignment;
                StringAlignment horizAlignment = StringFormat.Alignment;

                if (IsBoxBasedText)
                {
                    base.pvt_SingleFlipVerticalAt(pt);
                    FlipBoxVertical();

                    // A quarter-turned box has its line direction vertical, so a vertical flip
                    // reverses Alignment there and LineAlignment otherwise.
                    if (IsBoxVertical())
                        horizAlignment = FlipHorizontalAlignment(horizAlignment);
                    else
                        lineAlignment = FlipVerticalAlignment(lineAlignment);
                }
                else
                {
                    using (Matrix m = GetMatrixFlipVerticalAt(pt))
                    {
                        PointF newLoc = CyGfxMethods.ApplyTransform(m, Location);
                        pvt_SinglePointBasedMoveTo(newLoc);
                    }

                    // Horizontal text reverses LineAlignment on a vertical flip, and vertical text
                    // reverses Alignment.
                    if ((StringFormat.FormatFlags & StringFormatFlags.DirectionVertical) == 0)                    
                        lineAlignment = FlipVerticalAlignment(lineAlignment);
                    else
                        horizAlignment = FlipHorizontalAlignment(horizAlignment);
                }

                if (StringFormat.LineAlignment != lineAlignment ||
                        StringFormat.Alignment != horizAlignment)
                {
                    StringFormat newFmt = new StringFormat(StringFormat);       
                    newFmt.LineAlignment = lineAlignment;
                    newFmt.Alignment = horizAlignment;
                    StringFormat = newFmt;
                }
            }
            else
            {
                base.pvt_SingleFlipVerticalAt(pt);
            }
        }

        #endregion

        #region Singe rotation support

        /// <summary>
        /// Exact multiples of 90 are split into quarter turns: -180 gives two counter-clockwise
        /// steps and 360 gives four; 45 goes to the base, and 0 runs no step and no base call.
        /// </summary>
        public override void pvt_SingleRotateAt(float degrees, PointF center)
        {
            // If rotation is sightly less or more that 90 degree
            // then just rotate, otherwise change format string too.
            if (m_ensureReadable && degrees % 90 == 0)
            {
                bool clockwise = degrees > 0;
                // The cast applies to degrees before the division, so -270 becomes 3 steps.
                int rotationCountBy90 = Math.Abs((int) degrees/90);

                for (int i = 0; i < rotationCountBy90; i++)
                {
                    _singleRotate90At(clockwise, center);
                }
            }
            else
            {
                base.pvt_SingleRotateAt(degrees, center);
            }
        }

        /// <summary>
        /// Performs one quarter turn about center and adjusts the alignment and direction so the
        /// text reads normally afterwards.
        /// </summary>
        private void _singleRotate90At(bool clockwise, PointF center)
        {
            int degrees = clockwise ? 90 : -90;

            StringAlignment lineAlignment = StringFormat.LineAlignment;
            StringAlignment horizAlignment = StringFormat.Alignment;

            // Suspends bounds updates and refreshes across the intermediate moves and format
            // changes, and resumes them once the turn is complete.
            SuspendSetBoundsAndRefresh = true;

            // A double flip about the edit center is a 180-degree turn in place; it is applied
            // with both alignments reversed when a clockwise turn leaves the box vertical or a
            // counter-clockwise turn leaves it not vertical.
            if (IsBoxBasedText)
            {
                base.pvt_SingleRotateAt(degrees, center);
                RectangleF editBounds = pvt_CalcEditBounds();
                PointF editCenter = editBounds.Center();

                if (IsBoxVertical())
                {
                    if (clockwise)
                    {
                        FlipBoxVertical(editCenter);
                        lineAlignment = FlipVerticalAlignment(lineAlignment);
                        FlipBoxHorizontal(editCenter);
                        horizAlignment = FlipHorizontalAlignment(horizAlignment);
                    }
                }
                else if (!clockwise)
                {
                    FlipBoxVertical(editCenter);
                    lineAlignment = FlipVerticalAlignment(lineAlignment);
                    FlipBoxHorizontal(editCenter);
                    horizAlignment = FlipHorizontalAlignment(horizAlignment);
                }

                if (StringFormat.LineAlignment != lineAlignment ||
                        StringFormat.Alignment != horizAlignment)
                {
                    StringFormat newFmt = new StringFormat(StringFormat);
                    newFmt.LineAlignment = lineAlignment;
                    newFmt.Alignment = horizAlignment;
                    StringFormat = newFmt;
                }
            }
            else
            {
                // Point-based text moves its anchor through the rotation and then toggles the
                // vertical direction flag instead of rotating the glyphs.
                using (Matrix m = GetMatrixRotateAt(degrees, center))
                {
                    PointF newLoc = CyGfxMethods.ApplyTransform(m, Location);
                    pvt_SinglePointBasedMoveTo(newLoc);
                }

                {
                    StringFormatFlags newFlags = StringFormat.FormatFlags;

                    // Horizontal text becomes vertical; a clockwise turn reverses LineAlignment
                    // and a counter-clockwise turn reverses Alignment.
                    if ((newFlags & StringFormatFlags.DirectionVertical) == 0)
                    {
                        newFlags |= StringFormatFlags.DirectionVertical;

                        if (clockwise)
                            lineAlignment = FlipVerticalAlignment(lineAlignment);
                        else
                            horizAlignment = FlipHorizontalAlignment(horizAlignment);
                    }
                    else
                    {
                        // Vertical text becomes horizontal again, with the opposite alignment
                        // choice for each direction.
                        newFlags &= ~StringFormatFlags.DirectionVertical;
                        if (clockwise)
                            horizAlignment = FlipHorizontalAlignment(horizAlignment);
                        else
                            lineAlignment = FlipVerticalAlignment(lineAlignment);
                    }

                    // The flags are part of the change test because the direction toggle alone
                    // changes the format.
                    if (StringFormat.LineAlignment != lineAlignment ||
                        StringFormat.Alignment != horizAlignment ||
                        StringFormat.FormatFlags != newFlags)
                    {
                        StringFormat newFmt = new StringFormat(StringFormat);
                        newFmt.LineAlignment = lineAlignment;
                        newFmt.Alignment = horizAlignment;
                        newFmt.FormatFlags = newFlags;
                        StringFormat = newFmt;
                    }
                }
            }

            SuspendSetBoundsAndRefresh = false;
        }

        #endregion

        #region ICyShape Members

        // DrawText overriden to support text invertion when text is written
        // vertically
        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            // Hidden shapes and runs with the NO_TEXT argument draw nothing, including any
            // base-class decoration.
            if (!Visible || CyApp.Current.ContainsCommandLineArg(NO_TEXT))
                return;


            // Non-box based text strings with vertical flag is drawed in reversed 
            // order by default GDI+ functions, so flip it upside down for proper 
            // out of the text.
            if (m_ensureReadable && !IsBoxBasedText && (StringFormat.FormatFlags & StringFormatFlags.DirectionVertical) > 0)
            {
                // Saves the graphics state, prepends a 180-degree turn about the edit center and
                // restores the state afterwards, so the turn affects only this text.
                GraphicsState state = e.Graphics.Save();
                Matrix m = e.Graphics.Transform;
                m.Multiply(GetMatrixRotateAt(180, EditBounds.Center()), MatrixOrder.Prepend);
                e.Graphics.Transform = m;
                base.pvt_Draw(e, style);
                e.Graphics.Restore(state);
            }
            else
            {
                base.pvt_Draw(e, style);
            }
        }

        // Moves the shape to new location. First calculates difference between the
        // given point and its current location. Then moves it.
        protected void pvt_SinglePointBasedMoveTo(PointF value)
        {
            // With Location at (10,20) and a target of (30,5), the shape moves by (20,-15).
            PointF offset = CyShape.PointSubtract(value, Location);
            pvt_SingleMoveBy(offset.X, offset.Y);
        }

        #endregion

        #region Box based text support

        /// <summary>
        /// Swaps Near and Far; Center and any other value come back unchanged.
        /// </summary>
        private StringAlignment FlipHorizontalAlignment(StringAlignment alignment)
        {
            switch (alignment)
            {
                case StringAlignment.Center:
                    return alignment;
                case StringAlignment.Far:
                    return StringAlignment.Near;
                case StringAlignment.Near:
                    return StringAlignment.Far;
                default:
                    return alignment;
            }

        }

        /// <summary>
        /// Same mapping as FlipHorizontalAlignment, used by callers for LineAlignment.
        /// </summary>
        private StringAlignment FlipVerticalAlignment(StringAlignment lineAlignment)
        {
            switch (lineAlignment)
            {
                case StringAlignment.Center:
                    return lineAlignment;
                case StringAlignment.Far:
                    return StringAlignment.Near;
                case StringAlignment.Near:
                    return StringAlignment.Far;
                default:
                    return lineAlignment;
            }
        }

        /// <summary>
        /// Flips in place about the current edit-bounds center.
        /// </summary>
        private void FlipBoxHorizontal()
        {
            FlipBoxHorizontal(EditBounds.Center());
        }

        private void FlipBoxHorizontal(PointF center)
        {
            base.pvt_SingleFlipHorizontalAt(center);
        }

        private void FlipBoxVertical()
        {
            FlipBoxVertical(EditBounds.Center());
        }

        private void FlipBoxVertical(PointF center)
        {
            base.pvt_SingleFlipVerticalAt(center);
        }

        /// <summary>
        /// True only when the first four transform elements exactly equal a pure +90 or -90 degree
        /// rotation; scaling, any other angle or rounding error gives false, and the offsets are
        /// ignored.
        /// </summary>
        private bool IsBoxVertical()
        {
            var match1 = new[]
            {
                    0f, 1f,
                    -1f, 0f,
                };
            var match2 = new[]
            {
                    0f, -1f,
                    1f, 0f,
                };
            var source = Transform.Elements;

            return _matrixMatch(match1, source) || _matrixMatch(match2, source);
        }

        /// <summary>
        /// Uses exact float equality over target's length; a source shorter than target never
        /// matches.
        /// </summary>
        private bool _matrixMatch(float[] target, float[] source)
        {
            bool match = true;
            if (source.Length < target.Length)
                return false;
            for (int index = 0; index < target.Length; index++)
            {
                if (target[index] != source[index])
                    match = false;
            }
            return match;
        }
        #endregion

        #region ICyGdeShape Members

        public IDrateZaupporter EditorSupporter
        {
            get
            {
                return m_editorSupporter;
            }
            set
            {
                m_editorSupporter = value;
            }
        }

        // Not relevant since 'Annotation' is visible as read only XML text, not RalvoLinIndepProps leaves
        public CyPropBag Export()
        {
            // Unnecessary to deliver export info for third party format, because can't envision something
            // but a png, jpeg, gif, bitmap export to docs.
            return new CyPropBag();
        }

        /// <summary>
        /// The bag is accepted and ignored.
        /// </summary>
        public void Import(CyPropBag propBag)
        {
            // Unnecessary to import for third party format, because can't envision something
            // but a png, jpeg, gif import from docs.
        }

        /// <summary>
        /// Returns null, not an empty array, so callers must check for null.
        /// </summary>
        public virtual BarCommandLink[] CommandLinks
        {
            get { return null; }
        }

        public virtual NorleNoFramework Framework
        {
            get { return m_framework; }
            set { m_framework = value; }
        }

        /// <summary>
        /// Passes this shape to the model, which does the evaluation.
        /// </summary>
        public void Evaluate(CySsModel model)
        {                                    
            model.Evaluate(this);
        }

        public CyShape Shape
        {
            get { return this; }
        }

        public virtual bool IsBasicShape
        {
            get { return true; }
        }

        public bool EditorControlsFillStyle
        {
            get { return false; }
        }

        public bool EditorControlsLineStyle
        {
            get { return false; }
        }

        public GarreTecClipboardFormat RequiredFormat
        {
            get { return GarreTecClipboardFormat.GDE; }
        }

        #endregion

        #region ICyGdeFormatShape Members

        /// <summary>
        /// Returns the helper's descriptors plus an alignment entry, and the URL and hover color
        /// entries only when the editor supporter allows hyperlink editing.
        /// </summary>
        public virtual IEnumerable<CyPropDescriptor> FormatDescriptors
        {
            get
            {
                // Arrange for the return of a new list of CyPropDescriptor instances each time it's invoked. Don't just hand back a reference to
                // a collection that the shape already implements as a member, since callers may alter the returned collection and then
                // forward it to shape::SetFormatDescriptors(). That would trash the shape settings when the altered collection is
                // applied to the shape regardless that the shape already has representative settings.
                List<CyPropDescriptor> descs = new List<CyPropDescriptor>(CyGdeFormatShapeHelper.FormatDescriptors(this, IsBoxBasedText, true));

                // Alignment Far with LineAlignment Near, for example, maps to TopRight.
                ContentAlignment contentAlign = GetContentAlignment(StringFormat);
                CyPropDescriptor contentAlignmentDesc = new CyPropDescriptor(
                    GarreTecResource.Alignment, contentAlign, string.Empty, GarreTecResource.FormatText, new ContentAlignmentEditor(), 
                        null, m_alignmentInseName);
                descs.Add(contentAlignmentDesc);

                // hyperlink properties
                if(EditorSupporter != null && EditorSupporter.AllowHyperLinkEditing)
                {
                    CyPropDescriptor uriDesc = new CyPropDescriptor(GarreTecResource.Url, URI, GarreTecResource.UriDesc,
                        GarreTecResource.FormatLink, m_uriInseName);
                    descs.Add(uriDesc);

                    // A new brush wraps the current hover color on every call.
                    CySolidBrushPropertyDescriptor linkHoverColorDesc = new CySolidBrushPropertyDescriptor(new SolidBrush(LinkHoverColor),
                        GarreTecResource.HoverColor, GarreTecResource.FormatLink, GarreTecResource.UriHoverColorDesc, m_uriHoverColorInseName);
                    descs.Add(linkHoverColorDesc);
                }

                return descs;
            }
        }

        /// <summary>
        /// Alignment picks the column (Near is Left, then Center, Far is Right) and LineAlignment
        /// picks the row (Near is Top, Center is Middle, Far is Bottom).
        /// </summary>
        public static ContentAlignment GetContentAlignment(StringFormat fmt)
        {
            switch (fmt.Alignment)
            {
                case StringAlignment.Center:
                    switch (fmt.LineAlignment)
                    {
                        case StringAlignment.Center:
                            return ContentAlignment.MiddleCenter;

                        case StringAlignment.Far:
                            return ContentAlignment.BottomCenter;

                        case StringAlignment.Near:
                            return ContentAlignment.TopCenter;
                    }
                    break;

                case StringAlignment.Far:
                    switch (fmt.LineAlignment)
                    {
                        case StringAlignment.Center:
                            return ContentAlignment.MiddleRight;

                        case StringAlignment.Far:
                            return ContentAlignment.BottomRight;

                        case StringAlignment.Near:
                            return ContentAlignment.TopRight;
                    }
                    break;

                case StringAlignment.Near:
                    switch (fmt.LineAlignment)
                    {
                        case StringAlignment.Center:
                            return ContentAlignment.MiddleLeft;

                        case StringAlignment.Far:
                            return ContentAlignment.BottomLeft;

                        case StringAlignment.Near:
                            return ContentAlignment.TopLeft;
                    }
                    break;
            }

            // Reached only when either value is outside the three StringAlignment members.
            return default(ContentAlignment);
        }

        /// <summary>
        /// Inverse of the column choice in GetContentAlignment; unknown values give Near.
        /// </summary>
        private StringAlignment GetAlignment(ContentAlignment align)
        {
            switch (align)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    return StringAlignment.Center;

                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    return StringAlignment.Near;

                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    return StringAlignment.Far;
                default:
                    return StringAlignment.Near;
            }
        }

        /// <summary>
        /// Inverse of the row choice in GetContentAlignment; unknown values give Near.
        /// </summary>
        private StringAlignment GetLineAlignment(ContentAlignment align)
        {
            switch (align)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    return StringAlignment.Center;

                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    return StringAlignment.Far;

                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    return StringAlignment.Near;

                default:
                    return StringAlignment.Near;
            }

        }

        /// <summary>
        /// Looks up the alignment, URL and hover color entries by name, ignoring case, and treats
        /// ShouldSerializeValue as the changed test; the first change found returns true, and
        /// otherwise the shared helper decides.
        /// </summary>
        public virtual bool FormatDescriptorsChanged(PropertyDescriptorCollection descriptors)
        {
            string[] encodingNames = new[]
            {
                GarreTecResource.Alignment, GarreTecResource.Url, GarreTecResource.HoverColor
            };
            bool encodingSpecificChanges = false;
            foreach (string name in encodingNames)
            {
                PropertyDescriptor desc = descriptors.Find(name, true);
                if (desc != null)
                    encodingSpecificChanges |= desc.ShouldSerializeValue(null);
                if (encodingSpecificChanges)
                    return true;
            } 
            return CyGdeFormatShapeHelper.FormatDescriptorsChanged(descriptors);
        }

        /// <summary>
        /// Applies each of the three entries only when it reports a change, then lets the shared
        /// helper apply the remaining common settings.
        /// </summary>
        public virtual void ApplyFormatDescriptorsChanges(PropertyDescriptorCollection descriptors)
        {
            // modify string format alignments only if the property browser settings differ from the 
            // current value.
            PropertyDescriptor desc = descriptors.Find(GarreTecResource.Alignment, true);
            if (desc != null && desc.ShouldSerializeValue(null))
            {
                StringFormat newFmt = new StringFormat(StringFormat);
                // The chosen ContentAlignment is split back into a column for Alignment and a row
                // for LineAlignment, for example BottomLeft becomes Near and Far.
                ContentAlignment val = (ContentAlignment)desc.GetValue(null);
                newFmt.Alignment = GetAlignment(val);
                newFmt.LineAlignment = GetLineAlignment(val);
                StringFormat = newFmt; 
            }

            desc = descriptors.Find(GarreTecResource.Url, true);
            if(desc != null && desc.ShouldSerializeValue(null))
            {
                URI = (string)desc.GetValue(null);
            }

            desc = descriptors.Find(GarreTecResource.HoverColor, true);
            if (desc != null && desc.ShouldSerializeValue(null))
            {
                SolidBrush val = (SolidBrush)desc.GetValue(null);
                LinkHoverColor = val.Color;
            }

            CyGdeFormatShapeHelper.ApplyFormatDescriptorsChanges(this, descriptors);
        }
        #endregion

        #region ICyGdeShapeWithToolTip members

        /// <summary>
        /// HasActiveUri guarantees a Carton, so the URI can be evaluated through its model; a
        /// parsable document location gets a go-to message, anything else shows the evaluated URI,
        /// and no active link clears the tooltip.
        /// </summary>
        public void UpdateToolTipText()
        {
            if (HasActiveUri)
            {
                string uri = Carton.SsModel.Evaluate(URI);
                CyDocLoc loc = CyDocLoc.FromUri(uri);
                if(loc != null)
                {
                    ToolTipText = "Click to go to " + loc.HumanReadable;
                }
                else
                {
                    ToolTipText = "Click to follow link: " + uri;
                }
            }
            else
            {
                ToolTipText = String.Empty;
            }
        }

        /// <summary>
        /// The uri to follow when this annotation is clicked. The framework can handle
        /// doc loc uri schemes as an argument to CyDocLoc.FromUri.  
        /// This will make the shape active logically underlined when the cursor enters its bounds.
        /// </summary>
        public string URI
        {
            // Setting a non-empty value makes the background interactive, and null or empty turns
            // it off; the shape is then redrawn.
            get { return m_uri; }
            set
            {
                m_uri = value;
                BackgroundInteractive = !String.IsNullOrEmpty(m_uri);
                Refresh();
            }
        }

        /// <summary>
        /// The setter drops the cached hover style so the next draw builds one with the new color.
        /// </summary>
        public Color LinkHoverColor
        {
            get { return Color.FromArgb(m_linkHoverColor); }
            set
            {
                m_linkHoverColor = value.ToArgb();
                m_linkHoverStyle = null;
                Refresh();
            }
        }

        /// <summary>
        /// Builds the style once from the hover color brush and reuses it until LinkHoverColor
        /// changes.
        /// </summary>
        private CyStyle GetLinkHoverStyle()
        {
            if (m_linkHoverStyle == null)
            {
                SolidBrush sb = new SolidBrush(LinkHoverColor);
                m_linkHoverStyle = new CyStyle(null, sb);
            }
            return m_linkHoverStyle;
        }

        /// <summary>
        /// Repaints the shape's refresh bounds only when GetReadyToRefresh allows it.
        /// </summary>
        private void Refresh()
        {
            if (GetReadyToRefresh())
                pvt_Refresh(GetBoundsToRefresh());
        }

        /// <summary>
        /// The hover style is used only while the shape is active and has an active link; otherwise
        /// the base style applies.
        /// </summary>
        protected override CyStyle GetCurrentStyle()
        {
            if (Active && HasActiveUri)
                return GetLinkHoverStyle();
            else
                return base.GetCurrentStyle();
        }

        /// <summary>
        /// Requires a non-empty URI, a CyCarton tag, and that carton lying on the background layer.
        /// </summary>
        public bool HasActiveUri
        {
            get { return !String.IsNullOrEmpty(URI) && Carton != null && Carton.Layer == GarreTecLayers.Background; }
        }

        /// <summary>
        /// A left click on an active link evaluates the URI; a document location with a framework
        /// present is opened in place, and anything else is opened in the browser with failures
        /// reported through the message manager. The base handler runs in every case.
        /// </summary>
        public override void pvt_OnMouseClick(MouseEventArgs e)
        {            
            if (e.Button == MouseButtons.Left && HasActiveUri)
            {
                string uri = Carton.SsModel.Evaluate(URI);
                CyDocLoc loc = CyDocLoc.FromUri(uri);
                if (loc != null && m_framework != null)
                {
                    m_framework.DocLocMgr.GoTo(loc);
                }
                else
                {
                    CyErr err = CyWinShell.OpenUrlInDefaultBrowser(uri);
                    if (err.IsNotOk)
                        bse.CannotOpenWebpage(CyApp.CurrentMsgMgr, uri, err.Message);
                }
            }
            base.pvt_OnMouseClick(e);
        }

        #endregion

        #region ICyGdeTextShape Members

        public virtual bool EditorControlsFontStyle
        {
            get { return true; }
        }

        public virtual bool EditorControlsFontAlignment
        {
            get { return true; }
        }

        public CyTextShape TextShape
        {
            get { return this; }
        }

        #endregion

        /// <summary>
        /// Shapes stored below version 2 are made readable; version 2 and later keep the loaded
        /// value.
        /// </summary>
        [CyOnDeserializationFixup]
        private void DeserializationFixup(CyInstanceDesc id, CyClassDesc cd)
        {
            // BWC: shapes saved by versions prior to 2 did not store the readability flag, so
            // ensure that old shape annotations keep their text readable when loaded.
            if (cd.Version < 2)
            {
                MakeTextReadable = true; 
            }
        }

		#region ICyGdeShape Members

		/// <summary>
		/// DisplayText is always included; EditText is added only when hidden text is requested and
		/// it differs, so "5" from "=A1" yields "5", or "5" and "=A1".
		/// </summary>
		IEnumerable<string> ICyGdeShape.GetSearchableText(bool includeHiddenText)
		{
			var searchableText = new List<string>();

			searchableText.Add(DisplayText);
			if (includeHiddenText && (!String.Equals(DisplayText, EditText)))
				searchableText.Add(EditText);

			return searchableText;
		}

		/// <summary>
		/// Prefixes the given shape name, so "Note1" becomes "TextShape:Note1".
		/// </summary>
		string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
		{
			return "TextShape:" + shapeName;
		}

		#endregion

        // NOTE: This document type is public. Changing the description file format or semantics in any way could break third party tools
        #region ICyS3DocumentSource Members

        public void WriteDescription(XmlWriter writer)
        {
            // Writes an Annotation element with the location, the size only for box-based text,
            // the display text, the raw expression only when it differs, and a Hyperlink element
            // only when hyperlink editing is allowed.
            CyDescriptionFileWriter.WriteDescription(writer, this, "Annotation", () =>
                {
                    CyDescriptionFileWriter.WriteLocationElement(writer, EditBounds.Location);

                    if (IsBoxBasedText)
                    {
                        CyDescriptionFileWriter.WriteSizeElement(writer, EditBounds.Size);
                    }

                    CyDescriptionFileWriter.WriteElementStringOrCData(writer, "Text", DisplayText);

                    if (m_rawText != DisplayText)
                    {
                        CyDescriptionFileWriter.WriteElementStringOrCData(writer, "Expression", m_rawText);
                    }

                    if (EditorSupporter != null && EditorSupporter.AllowHyperLinkEditing)
                    {
                        writer.WriteStartElement("Hyperlink");
                        writer.WriteAttributeString("url", URI); // XML encoding done internally (NOT double encoded)
                        writer.WriteAttributeString("linkHoverColor", CyDescriptionFileWriter.ConvertColor(LinkHoverColor));
                        writer.WriteEndElement();
                    }
                });

        }

        /// <summary>
        /// Explicit interface property that forwards to the class's own FontSettings.
        /// </summary>
        Font ICyGdeTextShape.FontSettings
        {
            get { return FontSettings; }
            set { FontSettings = value; }
        }

        #endregion
    }
}
