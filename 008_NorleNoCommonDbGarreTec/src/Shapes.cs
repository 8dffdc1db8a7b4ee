/*
 * Defines the shapes a drawing editor places on a page: a rectangle, a polyline, an ellipse and a
 * bitmap, each extending a library base shape and implementing ICyGdeFormatShape, plus a page
 * shape that implements only ICyGdeShape. Every class keeps framework and editor-supporter
 * references, exports an empty property bag, offers no command links, yields no searchable text
 * and names itself "Shape:" plus the shape name. Rectangle, ellipse and bitmap hand their
 * inspector format properties to CyGdeFormatShapeHelper. The polyline builds its own point-list
 * descriptor, and its nested types copy, show, edit, validate and compare the point lists. The
 * order of use is: FormatDescriptors yields the descriptor, the inspector edits it,
 * FormatDescriptorsChanged reports a change, and ApplyFormatDescriptorsChanges writes the points
 * back.
 */
using System.Runtime.InteropServices;
using System.Xml;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec.EditorSupport;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Rectangle shape for the editor, marked for serialization at version 1 and for type mapping,
    /// with a fixed Guid identity.
    /// </summary>
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    [Guid("30D7DA91-C99F-45f6-AD62-B9865E123BA4")]
    public class CyGdeRectangleShape : CyRectangleShape, ICyGdeFormatShape
    {
        #region constructors

        /// <summary>
        /// Constructor used when reading from an archive; it passes the archiver to the base shape
        /// and reads nothing itself, since the two fields of this class are marked
        /// non-serializable.
        /// </summary>
        protected CyGdeRectangleShape(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>
        /// The public constructors only forward the geometry to the base rectangle; none of them
        /// sets the framework or the editor supporter.
        /// </summary>
        public CyGdeRectangleShape(RectangleF rect) : base(rect)
        {
        }

        public CyGdeRectangleShape(PointF location, SizeF size)
            : base(location, size)
        {
        }

        public CyGdeRectangleShape(
            PointF location, float width, float height)
            : base(location, width, height)
        {
        }

        public CyGdeRectangleShape(
            float x, float y, float width, float height)
            : base(x, y, width, height)
        {
        }

        /// <summary>
        /// Copy constructor used by Cloner; it copies nothing beyond what the base copies, so the
        /// framework and editor-supporter fields are not carried over by this code.
        /// </summary>
        protected CyGdeRectangleShape(
            CyGdeRectangleShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
        }

        /// <summary>
        /// Private cloning hook tagged CyClonerV2; it builds the copy through the protected copy
        /// constructor and passes the helper through unchanged.
        /// </summary>
        [CyClonerV2()]
        private CyGdeRectangleShape Cloner(ICyCloneHelper helper)
        {
            CyGdeRectangleShape shape = new CyGdeRectangleShape(
                this, helper);
            return shape;
        }

        #endregion

        /// <summary>
        /// Adds nothing to disposal; it forwards the flag to the base.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            base.Dispose(wasUser);
        }

        /// <summary>
        /// Writes this shape to a description XML as a "Rectangle" entry; the lambda supplies the
        /// child elements, first the location and then the size, both read from EditBounds.
        /// </summary>
        public void WriteDescription(XmlWriter writer)
        {
            CyDescriptionFileWriter.WriteDescription(writer, this, 
                "Rectangle", () =>
                    {
                        CyDescriptionFileWriter.WriteLocationElement(writer, EditBounds.Location);
                        CyDescriptionFileWriter.WriteSizeElement(writer, EditBounds.Size);
                    });
        }

        #region ICyGdeShape derived

        #region ICyGdeShape Members

        /// <summary>
        /// Runtime references held for whoever owns the shape; the attribute keeps them out of the
        /// archive, so after reading from an archive both stay unset until assigned again.
        /// </summary>
        [CyNonSerializable()]
        NorleNoFramework m_framework;
        [CyNonSerializable()]
        IDrateZaupporter m_editorSupporter;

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

        /// <summary>
        /// Each call returns a new, empty bag, and Import ignores what it is given, so no extra
        /// properties travel through export and import for this shape.
        /// </summary>
        public CyPropBag Export()
        {
            return new CyPropBag();
        }

        public void Import(CyPropBag propBag)
        {
        }

        /// <summary>
        /// Callers receive null here, not an empty array, so code that reads the links must allow
        /// for null.
        /// </summary>
        public BarCommandLink[] CommandLinks
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region ICyGdeShape Members

        public NorleNoFramework Framework
        {
            get
            {
                return m_framework;
            }
            set
            {
                m_framework = value;
            }
        }

        /// <summary>
        /// Evaluating against a model has no effect on this shape.
        /// </summary>
        public void Evaluate(CySsModel model)
        {
        }
        #endregion

        #endregion

        #region ICyPropEdit Members

        /// <summary>
        /// Returns the object itself, so property editing works directly on this instance.
        /// </summary>
        public CyShape Shape
        {
            get
            {
                return this;
            }
        }

        public bool IsBasicShape
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The editor controls both fill style and line style for rectangles; the polyline turns
        /// fill off and the bitmap turns both off.
        /// </summary>
        public bool EditorControlsFillStyle
        {
            get
            {
                return true;
            }
        }

        public bool EditorControlsLineStyle
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Rectangles, ellipses, polylines and bitmaps all ask for the GDE clipboard format; only
        /// the page shape returns NONE.
        /// </summary>
        public GarreTecClipboardFormat RequiredFormat
        {
            get
            {
                return GarreTecClipboardFormat.GDE;
            }
        }

        #endregion

        #region ICyGdeFormatShape Members

        /// <summary>
        /// The shared helper builds the descriptors for this shape, called with both flags set to
        /// true.
        /// </summary>
        IEnumerable<CyPropDescriptor> ICyGdeFormatShape.FormatDescriptors
        {
            get
            {
                return CyGdeFormatShapeHelper.FormatDescriptors(
                    this, true, true);
            }
        }

        /// <summary>
        /// Whether the user changed anything is decided entirely by the shared helper from the
        /// descriptor collection.
        /// </summary>
        bool ICyGdeFormatShape.FormatDescriptorsChanged(
            PropertyDescriptorCollection descriptors)
        {
            return CyGdeFormatShapeHelper.FormatDescriptorsChanged(descriptors);
        }

        /// <summary>
        /// The shared helper writes the changed descriptor values back onto this shape.
        /// </summary>
        void ICyGdeFormatShape.ApplyFormatDescriptorsChanges(
            PropertyDescriptorCollection descriptors)
        {
            CyGdeFormatShapeHelper.ApplyFormatDescriptorsChanges(
                this, descriptors);
        }
        #endregion

        #region ICyGdeShape Members

        /// <summary>
        /// Returns an empty array, whatever includeHiddenText is, so search finds no text in this
        /// shape.
        /// </summary>
        IEnumerable<string> ICyGdeShape.GetSearchableText(
            bool includeHiddenText)
        {
            return new string[] { };
        }

        /// <summary>
        /// For example, a shape name of "Box1" gives "Shape:Box1".
        /// </summary>
        string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
        {
            return "Shape:" + shapeName;
        }

        #endregion
    }


    /// <summary>
    /// Polyline shape: an open line through an ordered list of points, with serialization, type
    /// mapping and Guid attributes like the rectangle's.
    /// </summary>
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    [Guid("41FAA9DE-C780-4e58-9550-70262CECA009")]
    public class CyGdePolylineShape : CyPolylineShape, ICyGdeFormatShape
    {
        #region constructors

        protected CyGdePolylineShape(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>
        /// Accepts any number of points, including none; this constructor does no checking, and the
        /// two-point rules are enforced only in the inspector's collection editor.
        /// </summary>
        public CyGdePolylineShape(params PointF[] points)
            : base(points)
        {
        }

        /// <summary>
        /// Copy constructor for Cloner; like the rectangle's, it copies nothing beyond the base.
        /// </summary>
        protected CyGdePolylineShape(
            CyGdePolylineShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
        }

        /// <summary>
        /// Cloning hook; the copy is built through the protected copy constructor.
        /// </summary>
        [CyClonerV2()]
        private CyGdePolylineShape Cloner(ICyCloneHelper helper)
        {
            CyGdePolylineShape shape = new CyGdePolylineShape(
                this, helper);
            return shape;
        }

        #endregion

        protected override void Dispose(bool wasUser)
        {
            base.Dispose(wasUser);
        }

        /// <summary>
        /// Writes a "Line" entry with one "Point" element per point, in the same order as Points.
        /// </summary>
        public void WriteDescription(XmlWriter writer)
        {
            CyDescriptionFileWriter.WriteDescription(writer, this, "Line", () =>
                {
                    foreach (PointF pt in Points)
                        CyDescriptionFileWriter.WritePointElement(writer, "Point", pt);
                });
        }

        #region ICyGdeShape derived

        #region ICyGdeShape Members

        /// <summary>
        /// Non-serialized runtime references, the same as on the rectangle.
        /// </summary>
        [CyNonSerializable()]
        NorleNoFramework m_framework;
        [CyNonSerializable()]
        IDrateZaupporter m_editorSupporter;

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

        /// <summary>
        /// Export returns a new empty bag each call and Import ignores its argument.
        /// </summary>
        public CyPropBag Export()
        {
            return new CyPropBag();
        }

        public void Import(CyPropBag propBag)
        {
        }

        /// <summary>
        /// No command links; the value is null.
        /// </summary>
        public BarCommandLink[] CommandLinks
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region ICyGdeShape Members

        /// <summary>
        /// Framework is kept only in memory, like EditorSupporter.
        /// </summary>
        public NorleNoFramework Framework
        {
            get
            {
                return m_framework;
            }
            set
            {
                m_framework = value;
            }
        }

        /// <summary>
        /// Evaluate does nothing for a line.
        /// </summary>
        public void Evaluate(CySsModel model)
        {
        }
        #endregion

        #endregion

        #region ICyPropEdit Members

        /// <summary>
        /// The shape handed to property editing is this instance.
        /// </summary>
        public CyShape Shape
        {
            get
            {
                return this;
            }
        }

        public bool IsBasicShape
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A line has no interior, so only the line style is left to the editor.
        /// </summary>
        public bool EditorControlsFillStyle
        {
            get
            {
                return false;
            }
        }

        public bool EditorControlsLineStyle
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Uses the GDE clipboard format, as the other drawable shapes do.
        /// </summary>
        public GarreTecClipboardFormat RequiredFormat
        {
            get
            {
                return GarreTecClipboardFormat.GDE;
            }
        }

        #endregion

        #region ICyGdeFormatShape Members

        /// <summary>
        /// One constant names the descriptor when it is built and when it is looked up in the two
        /// methods below, so both always search for the name they created.
        /// </summary>
        private const string m_pointsInseName = "Points";

        /// <summary>
        /// An iterator, so the body runs again on each enumeration and every run builds a new
        /// descriptor from the current Points; the sequence holds just one descriptor.
        /// </summary>
        IEnumerable<CyPropDescriptor> ICyGdeFormatShape.FormatDescriptors
        {
            get
            {
                // Declare a collection property for the points of the line.
                CyPointListPropDescriptor pointsDescr = new CyPointListPropDescriptor(
                    m_pointsInseName,
                    Convert(Points),
                    "The points that make up the line.",
                    "Basic",
                    m_pointsInseName);

                // We must set the value of the CyPropDescriptor explicitly.
                pointsDescr.SetValue(pointsDescr, Convert(Points));

                // As our collection consists of our own custom class which does not override
                // the equality operator == we need to provide an efficient comparer that allows
                // for comparing our collection.
                pointsDescr.EqualityComparer = new CyPointFCollectionEqualityComparer();

                // The single Points descriptor, with its value set and its list comparer attached.
                yield return pointsDescr;
            }
        }

        // The following two static methods are just utility helpers for conversion between 
        // PointF values and our CyPointF class defined below.
        private static List<CyPointF> Convert(PointF[] points)
        {
            // Wraps each PointF in a CyPointF whose stored default equals its value, so a freshly
            // converted point reports no change; an empty array gives an empty list.
            List<CyPointF> p = new List<CyPointF>();
            for (int i = 0; i < points.Length; i++)
            {
                p.Add(new CyPointF(points[i]));
            }
            return p;
        }

        /// <summary>
        /// Copies X and Y back into plain PointF values and drops the stored defaults; for example,
        /// a list holding (1,2) and (3,4) becomes a two-element array with the same coordinates in
        /// the same order.
        /// </summary>
        private static PointF[] Convert(List<CyPointF> points)
        {
            PointF[] p = new PointF[points.Count];
            for (int i = 0; i < p.Length; i++)
            {
                p[i] = new PointF(points[i].X, points[i].Y);
            }
            return p;
        }

        // The method that implements the logic if the FormatDescriptors have 
        // been changed by the user.
        bool ICyGdeFormatShape.FormatDescriptorsChanged(
            PropertyDescriptorCollection descriptors)
        {
            // Stays false when the collection has no descriptor named Points.
            bool bDescriptorChanged = false;

            // Check the Points property.
            PropertyDescriptor pointDescriptor = descriptors.Find(m_pointsInseName, true);
            if (pointDescriptor != null)
            {
                // The descriptor's ShouldSerializeValue result, asked with a null component, is
                // taken as the changed flag for the points.
                bDescriptorChanged |= pointDescriptor.ShouldSerializeValue(null);
            }

            return bDescriptorChanged;
        }

        // The method that implements the logic to respond to the changes
        // made by the user.
        void ICyGdeFormatShape.ApplyFormatDescriptorsChanges(
            PropertyDescriptorCollection descriptors)
        {
            // The same lookup and the same ShouldSerializeValue test as FormatDescriptorsChanged,
            // so the points are applied only when that method would report a change.
            PropertyDescriptor pointDescriptor = descriptors.Find(m_pointsInseName, true);
            if (pointDescriptor != null && pointDescriptor.ShouldSerializeValue(null))
            {
                // The value is cast straight to List<CyPointF>, so the descriptor found under this
                // name must hold that type, as the one built in FormatDescriptors does.
                var p = (List<CyPointF>)( pointDescriptor.GetValue(null));
                // The whole point array is replaced in one assignment rather than edited point by
                // point.
                this.Points = Convert(p);
            }
        }

        // The custom class that we use to pass to and from the inspector for points.
        // The class overrides the Equals method.
        private class CyPointF : IEquatable<CyPointF>
        {
            /// <summary>
            /// The coordinates given at construction, kept so that ShouldSerializeX and
            /// ShouldSerializeY can tell whether X or Y has been edited since.
            /// </summary>
            float m_defaultX;
            float m_defaultY;

            /// <summary>
            /// Creating a point with no arguments gives (0,0), with (0,0) as its defaults too.
            /// </summary>
            public CyPointF()
                : this(0, 0)
            {
            }

            public CyPointF(PointF pt)
                : this(pt.X, pt.Y)
            {
            }

            /// <summary>
            /// The value and the default start out equal, so a new point counts as unchanged until
            /// X or Y is assigned.
            /// </summary>
            public CyPointF(float x, float y)
            {
                this.X = x;
                this.Y = y;

                this.m_defaultX = x;
                this.m_defaultY = y;
            }

            public float X { get; set; }
            public float Y { get; set; }

            /// <summary>
            /// Formats through PointF, giving text such as "{X=1, Y=2}", with the numbers written
            /// in the current culture.
            /// </summary>
            public override string ToString()
            {
                PointF p = new PointF(this.X, this.Y);
                return p.ToString();
            }

            /// <summary>
            /// Copies only the current X and Y, so the clone's defaults become those current
            /// values; a point made at (1,1) and moved to (2,1) reports a changed X, but its clone
            /// does not.
            /// </summary>
            public CyPointF Clone()
            {
                return new CyPointF(this.X, this.Y);
            }

            // These two helpers implement the on-demand serialization mechanism 
            // provided by .NET as alternative to relying on attributes
            // https://msdn.microsoft.com/en-us/library/53b8022e.aspx
            // "Programmatic persistence for members."
            bool ShouldSerializeX()
            {
                // Don't serialize the value if it is the same as the default value.
                return X != m_defaultX;
            }

            /// <summary>
            /// Same rule as for X: a point made at (3,4) whose Y is then set to 5 reports true.
            /// </summary>
            bool ShouldSerializeY()
            {
                // Don't serialize the value if it is the same as the default value.
                return Y != m_defaultY;
            }

            /// <summary>
            /// Exact float comparison of X and Y only; the stored defaults play no part, and a null
            /// argument gives false.
            /// </summary>
            public bool Equals(CyPointF other)
            {
                if (other is null)
                {
                    return false;
                }

                return this.X == other.X && this.Y == other.Y;
            }

            /// <summary>
            /// Anything that is not a CyPointF becomes null through the as-cast and so compares as
            /// unequal.
            /// </summary>
            public override bool Equals(object obj)
            {
                CyPointF p = obj as CyPointF;
                return this.Equals(p);
            }

            /// <summary>
            /// Built only from X and Y, matching Equals, so equal points give equal hash codes.
            /// </summary>
            public override int GetHashCode()
            {
                return this.X.GetHashCode() ^ this.Y.GetHashCode();
            }
        }

        #region Converter that shows a point collection in the inspector
        /// <summary>
        /// Makes the inspector row show the fixed text "Edit points..." instead of the list
        /// contents; conversions to any other type go to the base CollectionConverter.
        /// </summary>
        class CyPointFCollectionConverter : CollectionConverter
        {
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return "Edit points...";
                }
                else
                {
                    return base.ConvertTo(context, culture, value, destinationType);
                }
            }
        }
        #endregion

        #region Collection editor for the points of a line
        /// <summary>
        /// Dialog editor for the point list: it edits a copy, checks the points when the user
        /// presses OK, and hands back the untouched input when the dialog ends any other way.
        /// </summary>
        class CyPointFCollectionEditor : CollectionEditor
        {
            /// <summary>
            /// m_dialogResult is filled in when the form closes and read after the base dialog
            /// returns; m_editValue holds the working copy only while EditValue runs, so that the
            /// closing handler can restore it.
            /// </summary>
            DialogResult m_dialogResult;
            object m_editValue;

            public CyPointFCollectionEditor()
                : base(typeof(List<CyPointF>))
            {
            }

            /// <summary>
            /// The incoming value must be a List&lt;CyPointF&gt;, and each point is cloned, so
            /// nothing done in the dialog touches the caller's list until the result is returned.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
            {
                // Create a copy of the list.
                List<CyPointF> p = new List<CyPointF>();
                var list = (List<CyPointF>)value;
                foreach (CyPointF _p in list)
                {
                    p.Add(_p.Clone());
                }

                // Saved before the dialog opens, because form_FormClosing reads it while the
                // dialog is still shown.
                m_editValue = p;
                {
                    // The base call shows the dialog and returns only after it has closed, by
                    // which time form_FormClosed has recorded the dialog result.
                    object ret = base.EditValue(context, provider, p);
                    m_editValue = null;

                    // If the user canceled editing just return the original value
                    // thus the inspector won't mark the row as changed.
                    if (m_dialogResult != DialogResult.OK)
                        return value;

                    // On OK the edited list from the base editor is returned, which the inspector
                    // can then compare against the old value.
                    return ret;
                }
            }

            /// <summary>
            /// Builds the standard collection form, gives it the "Edit Line Points" title and
            /// attaches both close handlers before returning it.
            /// </summary>
            protected override CollectionForm CreateCollectionForm()
            {
                CollectionForm collectionForm = base.CreateCollectionForm();
                collectionForm.Text = "Edit Line Points";

                // Hook up event handlers to validate the input.
                collectionForm.FormClosed += new FormClosedEventHandler(form_FormClosed);
                // FormClosing fires before FormClosed, so validation can still cancel the close;
                // FormClosed then records only a close that actually happened.
                collectionForm.FormClosing += new FormClosingEventHandler(form_FormClosing);
                return collectionForm;
            }

            /// <summary>
            /// This method is called when the collection editor is closing.
            /// In here we want to validate the points entered by the user.
            /// </summary>
            void form_FormClosing(object sender, FormClosingEventArgs e)
            {
                // The sender is the form built in CreateCollectionForm.
                CollectionForm collectionForm = sender as CollectionForm;

                // Only an OK close is checked; a cancelled dialog closes with no validation at
                // all.
                if (collectionForm.DialogResult == DialogResult.OK)
                {
                    string msg;
                    // When the points fail, three steps follow: the edit value is reset, the close
                    // is cancelled, and msg is shown through the current message manager.
                    if (!PointsPropValidator(collectionForm.EditValue, out msg))
                    {
                        // Restore the value to the original.
                        collectionForm.EditValue = m_editValue;
                        
                        // Keep the dialog open so the user can correct the points.
                        e.Cancel = true;

                        // Show an error
                        sdb.InvalidLineShapePoints(CyApp.CurrentMsgMgr, msg);
                    }
                }
            }

            /// <summary>
            /// Records how the dialog ended, for EditValue to read once the base call returns.
            /// </summary>
            void form_FormClosed(object sender, FormClosedEventArgs e)
            {
                CollectionForm collectionForm = sender as CollectionForm;
                m_dialogResult = collectionForm.DialogResult;
            }

            /// <summary>
            /// Checks the list against the two rules and returns the reason in msg; for example,
            /// [(0,0)] fails the count rule, [(1,1),(1,1),(1,1)] fails the location rule, and
            /// [(1,1),(1,1),(2,1)] passes.
            /// </summary>
            bool PointsPropValidator(object value, out string msg)
            {
                var points = (List<CyPointF>)value;
                
                // A line cannot contain less than two points.
                if (points.Count < 2)
                {
                    msg = "A line must contain at least two points.";
                    return false;
                }

                // At least two points located at the same location do not form a line.
                bool atLeastTwoDifferent = false;
                // Only neighbouring points are compared, but if any two points in the list differ
                // then some neighbouring pair must differ, so this finds out whether all points
                // are equal; the loop stops at the first difference.
                for (int i = 0; i < points.Count - 1; i++)
                {
                    if (points[i].X != points[i + 1].X ||
                        points[i].Y != points[i + 1].Y)
                    {
                        atLeastTwoDifferent = true;
                        break;
                    }
                }

                if (!atLeastTwoDifferent)
                {
                    msg = "A line must contain at least two points that differ in location.";
                    return false;
                }

                // On success msg carries the message of CyErr.Ok, so the out value is always set.
                msg = CyErr.Ok.Message;
                return true;
            }
        }
        #endregion

        /// <summary>
        /// Descriptor typed as List&lt;CyPointF&gt; that passes a new collection editor and a new
        /// "Edit points..." converter to the base, with insenName as its final argument.
        /// </summary>
        class CyPointListPropDescriptor : CyPropDescriptor
        {
            public CyPointListPropDescriptor(string name,
                List<CyPointF> defValue,
                string descr,
                string category,
                string insenName) :
                base(typeof(List<CyPointF>), name, defValue, descr,
                category, new CyPointFCollectionEditor(), new CyPointFCollectionConverter(),
                insenName)
            {
            }

            /// <summary>
            /// Returns a copy of the stored points so that editing in the inspector
            /// does not change the stored value directly.
            /// </summary>
            public override object GetValue(object component)
            {
                // m_value comes from the base descriptor and is cast to List<CyPointF>.
                List<CyPointF> p = ((List<CyPointF>)m_value);
                List<CyPointF> pNew = new List<CyPointF>(p.Count);

                // Each point is cloned into a list sized in advance, so a caller that changes the
                // returned list or its points leaves the stored value as it was.
                for (int i = 0; i < p.Count; i++)
                {
                    pNew.Add(p[i].Clone());
                }
                return pNew;
            }
        }

        /// <summary>
        /// Compares point lists by their contents, as the descriptor's EqualityComparer, because
        /// CyPointF lists would otherwise be compared as objects.
        /// </summary>
        class CyPointFCollectionEqualityComparer : IEqualityComparer
        {
            bool IEqualityComparer.Equals(object x, object y)
            {
                // Anything that is not a List<CyPointF> becomes null here, so two non-list values
                // count as equal and a list never equals a non-list.
                var pts0 = x as List<CyPointF>;
                var pts1 = y as List<CyPointF>;

                if (pts0 == null && pts1 == null)
                {
                    // Both null.
                    return true;
                }
                else if (pts0 == null || pts1 == null)
                {
                    // One of the lists is null, the other is not.
                    return false;
                }

                // Lists of different lengths are unequal without looking at any points.
                if (pts0.Count != pts1.Count)
                {
                    return false;
                }

                // Compared point by point in order, so a reversed list such as [(1,1),(2,2)]
                // against [(2,2),(1,1)] is unequal.
                for (int i = 0; i < pts0.Count; i++)
                {
                    if (pts0[i].X != pts1[i].X ||
                        pts0[i].Y != pts1[i].Y)
                    {
                        return false;
                    }
                }
                return true;
            }

            int IEqualityComparer.GetHashCode(object obj)
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion

        #region ICyGdeShape Members

        /// <summary>
        /// No searchable text for a line.
        /// </summary>
        IEnumerable<string> ICyGdeShape.GetSearchableText(
            bool includeHiddenText)
        {
            return new string[] { };
        }

        /// <summary>
        /// Gives "Shape:" followed by the name given.
        /// </summary>
        string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
        {
            return "Shape:" + shapeName;
        }

        #endregion
    }
    #region CyGdeEllipseShape class

    /// <summary>
    /// Ellipse shape, with serialization, type mapping and Guid attributes like the rectangle's.
    /// </summary>
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    [Guid("9DE801BC-99D0-4c45-ACC8-175FB5A1E319")]
    public class CyGdeEllipseShape : CyEllipseShape, ICyGdeFormatShape
    {
        #region constructors

        /// <summary>
        /// Reads from an archive through the base only; the two fields of this class are
        /// non-serializable.
        /// </summary>
        protected CyGdeEllipseShape(CyArchiver ar)
            : base(ar)
        {
        }

        public CyGdeEllipseShape(RectangleF rect) : base(rect)
        {
        }

        /// <summary>
        /// The center, width and height are passed to the base unchanged.
        /// </summary>
        public CyGdeEllipseShape(PointF center, float width, float height)
            : base(center, width, height)
        {
        }

        /// <summary>
        /// Copy constructor for Cloner; it copies nothing beyond the base.
        /// </summary>
        protected CyGdeEllipseShape(
            CyGdeEllipseShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
        }

        /// <summary>
        /// Cloning hook that builds the copy through the copy constructor.
        /// </summary>
        [CyClonerV2()]
        private CyGdeEllipseShape Cloner(ICyCloneHelper helper)
        {
            CyGdeEllipseShape shape = new CyGdeEllipseShape(
                this, helper);
            return shape;
        }

        #endregion

        protected override void Dispose(bool wasUser)
        {
            base.Dispose(wasUser);
        }

        /// <summary>
        /// Writes an "Ellipse" entry whose location and size come from EditBounds, that is, from
        /// the shape's bounds and not from its center.
        /// </summary>
        public void WriteDescription(XmlWriter writer)
        {
            CyDescriptionFileWriter.WriteDescription(writer, this, "Ellipse", () =>
                {
                    CyDescriptionFileWriter.WriteLocationElement(writer, EditBounds.Location);
                    CyDescriptionFileWriter.WriteSizeElement(writer, EditBounds.Size);

                });
        }

        #region ICyGdeShape derived

        #region ICyGdeShape Members

        /// <summary>
        /// Runtime-only references, excluded from the archive.
        /// </summary>
        [CyNonSerializable()]
        NorleNoFramework m_framework;
        [CyNonSerializable()]
        IDrateZaupporter m_editorSupporter;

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

        /// <summary>
        /// Export returns a new empty bag each call and Import ignores its argument.
        /// </summary>
        public CyPropBag Export()
        {
            return new CyPropBag();
        }

        public void Import(CyPropBag propBag)
        {
        }

        /// <summary>
        /// No command links; the value is null.
        /// </summary>
        public BarCommandLink[] CommandLinks
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region ICyGdeShape Members

        public NorleNoFramework Framework
        {
            get
            {
                return m_framework;
            }
            set
            {
                m_framework = value;
            }
        }

        /// <summary>
        /// Evaluate does nothing for an ellipse.
        /// </summary>
        public void Evaluate(CySsModel model)
        {
        }
        #endregion

        #endregion

        #region ICyPropEdit Members

        /// <summary>
        /// Property editing works on this instance.
        /// </summary>
        public CyShape Shape
        {
            get
            {
                return this;
            }
        }

        public bool IsBasicShape
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Like the rectangle, the ellipse lets the editor control both fill and line style.
        /// </summary>
        public bool EditorControlsFillStyle
        {
            get
            {
                return true;
            }
        }

        public bool EditorControlsLineStyle
        {
            get
            {
                return true;
            }
        }

        public GarreTecClipboardFormat RequiredFormat
        {
            get
            {
                return GarreTecClipboardFormat.GDE;
            }
        }

        #endregion

        #region ICyGdeFormatShape Members

        /// <summary>
        /// The shared helper builds the descriptors, with both flags set to true as for the
        /// rectangle.
        /// </summary>
        IEnumerable<CyPropDescriptor> ICyGdeFormatShape.FormatDescriptors
        {
            get
            {
                return CyGdeFormatShapeHelper.FormatDescriptors(
                    this, true, true);
            }
        }

        /// <summary>
        /// Change detection is left to the shared helper.
        /// </summary>
        bool ICyGdeFormatShape.FormatDescriptorsChanged(
            PropertyDescriptorCollection descriptors)
        {
            return CyGdeFormatShapeHelper.FormatDescriptorsChanged(descriptors);
        }

        /// <summary>
        /// The shared helper applies the changes to this ellipse.
        /// </summary>
        void ICyGdeFormatShape.ApplyFormatDescriptorsChanges(
            PropertyDescriptorCollection descriptors)
        {
            CyGdeFormatShapeHelper.ApplyFormatDescriptorsChanges(
                this, descriptors);
        }
        #endregion

        #region ICyGdeShape Members

        /// <summary>
        /// No searchable text for an ellipse.
        /// </summary>
        IEnumerable<string> ICyGdeShape.GetSearchableText(
            bool includeHiddenText)
        {
            return new string[] { };
        }

        string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
        {
            return "Shape:" + shapeName;
        }

        #endregion
    }

    #endregion

    #region CyGdeBitmapShape class

    /// <summary>
    /// Bitmap shape that shows an image, with serialization, type mapping and Guid attributes like
    /// the other drawable shapes.
    /// </summary>
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    [Guid("DC1E000F-EDD5-44ca-82D8-0488B1B1ABEE")]
    public class CyGdeBitmapShape : CyBitmapShape, ICyGdeFormatShape
    {
        #region constructors

        protected CyGdeBitmapShape(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// The two public constructors take the image together with either a location or full
        /// bounds, and pass both to the base.
        /// </summary>
        public CyGdeBitmapShape(Image image, PointF loc)
            : base(image, loc)
        {
        }

        public CyGdeBitmapShape(Image image, RectangleF bounds)
            : base(image, bounds)
        {
        }

        protected CyGdeBitmapShape(
            CyGdeBitmapShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
        }

        /// <summary>
        /// Cloning hook that builds the copy through the copy constructor.
        /// </summary>
        [CyClonerV2()]
        private CyGdeBitmapShape Cloner(ICyCloneHelper helper)
        {
            CyGdeBitmapShape shape = new CyGdeBitmapShape(
                this, helper);
            return shape;
        }

        #endregion

        protected override void Dispose(bool wasUser)
        {
            base.Dispose(wasUser);
        }

        /// <summary>
        /// Writes an "Image" entry with location, size and an "ImageChecksum" element holding the
        /// value of ComputeImageChecksum, so the description shows the image content without
        /// containing it.
        /// </summary>
        public void WriteDescription(XmlWriter writer)
        {
            CyDescriptionFileWriter.WriteDescription(writer, this, "Image", () =>
                {
                    CyDescriptionFileWriter.WriteLocationElement(writer, EditBounds.Location);
                    CyDescriptionFileWriter.WriteSizeElement(writer, EditBounds.Size);
                    CyDescriptionFileWriter.WriteElementWithValueAttribute(writer, "ImageChecksum", ComputeImageChecksum());
                });
        }

        #region ICyGdeShape derived

        #region ICyGdeShape Members

        /// <summary>
        /// Runtime-only references, excluded from the archive.
        /// </summary>
        [CyNonSerializable()]
        NorleNoFramework m_framework;
        [CyNonSerializable()]
        IDrateZaupporter m_editorSupporter;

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

        /// <summary>
        /// Export returns a new empty bag each call and Import ignores its argument.
        /// </summary>
        public CyPropBag Export()
        {
            return new CyPropBag();
        }

        public void Import(CyPropBag propBag)
        {
        }

        public BarCommandLink[] CommandLinks
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region ICyGdeShape Members

        public NorleNoFramework Framework
        {
            get
            {
                return m_framework;
            }
            set
            {
                m_framework = value;
            }
        }

        /// <summary>
        /// Evaluate does nothing for a bitmap.
        /// </summary>
        public void Evaluate(CySsModel model)
        {
        }
        #endregion

        #endregion

        #region ICyPropEdit Members

        public CyShape Shape
        {
            get
            {
                return this;
            }
        }

        public bool IsBasicShape
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The editor controls neither fill nor line style for images; together with the line-style
        /// flag below, this is the only drawable shape with both turned off.
        /// </summary>
        public bool EditorControlsFillStyle
        {
            get
            {
                return false;
            }
        }

        public bool EditorControlsLineStyle
        {
            get
            {
                return false;
            }
        }

        public GarreTecClipboardFormat RequiredFormat
        {
            get
            {
                return GarreTecClipboardFormat.GDE;
            }
        }

        #endregion

        #region ICyGdeFormatShape Members

        /// <summary>
        /// Descriptors come from the shared helper even though both style flags are off.
        /// </summary>
        IEnumerable<CyPropDescriptor> ICyGdeFormatShape.FormatDescriptors
        {
            get
            {
                return CyGdeFormatShapeHelper.FormatDescriptors(
                    this, true, true);
            }
        }

        bool ICyGdeFormatShape.FormatDescriptorsChanged(
            PropertyDescriptorCollection descriptors)
        {
            return CyGdeFormatShapeHelper.FormatDescriptorsChanged(descriptors);
        }

        void ICyGdeFormatShape.ApplyFormatDescriptorsChanges(
            PropertyDescriptorCollection descriptors)
        {
            CyGdeFormatShapeHelper.ApplyFormatDescriptorsChanges(
                this, descriptors);
        }
        #endregion

        #region ICyGdeShape Members

        /// <summary>
        /// No searchable text for an image.
        /// </summary>
        IEnumerable<string> ICyGdeShape.GetSearchableText(
            bool includeHiddenText)
        {
            return new string[] { };
        }

        string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
        {
            return "Shape:" + shapeName;
        }

        #endregion
    }

    #endregion

    #region CyGdePageShape class

    /// <summary>
    /// Page shape, the drawing area that holds the other shapes; unlike them it has no
    /// CySerializable attribute and implements ICyGdeShape rather than ICyGdeFormatShape, so it
    /// offers no format descriptors.
    /// </summary>
    [Guid("9FA30016-D242-4b00-B83B-19259768DB76")]
    [CyTypeMapper]
    public class CyGdePageShape : CyPageShape, ICyGdeShape
    {
        /// <summary>
        /// Gives the page a default grid made from the values 6, 6 and 3, with the major spacing
        /// then set to 6; UpdateFromPreferences later changes only the grid's colours, visibility
        /// and line mode, so this spacing stays.
        /// </summary>
        public CyGdePageShape(
            RectangleF rect, 
            RectangleF margin)
            : base(rect, margin)
        {
            // Set up the default grid of the page.
            CyGrid grid = new CyGrid(6, 6, 3);
            grid.MajorSpacing = 6;
            this.SetGrid(grid);
        }

        protected override void Dispose(bool wasUser)
        {
            base.Dispose(wasUser);
        }

        /// <summary>
        /// The page writes nothing to the description XML.
        /// </summary>
        public void WriteDescription(XmlWriter writer)
        {
        }

        #region ICyGdeShape derived

        #region ICyGdeShape Members

        /// <summary>
        /// The same framework and editor-supporter references as on the other shapes, though
        /// without the non-serializable attribute.
        /// </summary>
        NorleNoFramework m_framework;
        IDrateZaupporter m_editorSupporter;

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

        public CyPropBag Export()
        {
            return new CyPropBag();
        }

        public void Import(CyPropBag propBag)
        {
        }

        /// <summary>
        /// No command links; the value is null.
        /// </summary>
        public BarCommandLink[] CommandLinks
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region ICyGdeShape Members

        public NorleNoFramework Framework
        {
            get
            {
                return m_framework;
            }
            set
            {
                m_framework = value;
            }
        }

        public void Evaluate(CySsModel model)
        {
        }
        #endregion

        #endregion

        #region ICyPropEdit Members

        public CyShape Shape
        {
            get
            {
                return this;
            }
        }

        public bool IsBasicShape
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The editor controls neither fill nor line style on the page.
        /// </summary>
        public bool EditorControlsFillStyle
        {
            get
            {
                return false;
            }
        }

        public bool EditorControlsLineStyle
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// NONE, so the page asks for no clipboard format, unlike the drawable shapes.
        /// </summary>
        public GarreTecClipboardFormat RequiredFormat
        {
            get
            {
                return GarreTecClipboardFormat.NONE;
            }
        }

        #endregion

        #region CyGdePageShape implementation

        /// <summary>
        /// The base update runs first, and then this method takes grid settings and page styles
        /// from the shape preferences.
        /// </summary>
        public override void UpdateFromPreferences()
        {
            base.UpdateFromPreferences();

            // Uses the editor supporter's preferences when one is set and the global GarreTec
            // preferences otherwise, so EditorSupporter must be assigned before this call for its
            // preferences to apply.
            ICyShapePreferences prefs = 
                (EditorSupporter != null) ? 
                    EditorSupporter.ShapePreference : GarreTecShapePreferences.ShapePreference;

            // Art supplies come from the canvas only while the page is on one; otherwise null is
            // passed to GetPageStyles.
            CyArtSupplies artSupplies = IsOnCanvas ? Canvas.ArtSupplies : null;

            // The grid is read, given its colours, visibility and line mode from the preferences,
            // and handed back to SetGrid, while its spacing is left as it was.
            CyGrid g = this.Grid;
            g.MajorPenColor = prefs.MajorGridColor;
            g.MinorPenColor = prefs.MinorGridColor;
            g.Visible = prefs.ShowGrid;
            g.Lines = prefs.ShowGridAsLines;
            this.SetGrid(g);

            // Every page style is replaced at once by the set the preferences build for these art
            // supplies.
            this.SetAllStyles(prefs.GetPageStyles(artSupplies));
        }

        #endregion

        #region ICyGdeShape Members

        /// <summary>
        /// No searchable text for the page.
        /// </summary>
        IEnumerable<string> ICyGdeShape.GetSearchableText(
            bool includeHiddenText)
        {
            return new string[] { };
        }

        /// <summary>
        /// The page is named like any other shape, for example "Shape:Page1".
        /// </summary>
        string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
        {
            return "Shape:" + shapeName;
        }

        #endregion
    }

    #endregion
}
