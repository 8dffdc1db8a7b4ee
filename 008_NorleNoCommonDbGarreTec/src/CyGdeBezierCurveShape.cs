/*
 * Adapts the base Bezier curve shape for the GDE editor. The editor assigns the framework and
 * editor-support references, which are never serialized. Formatting relies only on the shared
 * descriptors from CyGdeFormatShapeHelper, with both helper flags false. The description file gets
 * a "BezierCurve" element holding its three points. The shape offers no searchable text, editable
 * properties or command links. Cloning runs through the private Cloner method marked with
 * CyClonerV2, which calls the copy constructor.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec.EditorSupport;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;


namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("8070CE7F-2199-4f67-909A-2B0D8EDA20B0")]
    public class CyGdeBezierCurveShape : CyBezierCurveShape, ICyGdeFormatShape, ICyGdeShape, ICyPropEdit
    {
        #region Constructors
        public CyGdeBezierCurveShape(PointF startPt, PointF point1, PointF endPt, bool gridded)
            : base(startPt, point1, endPt, gridded)
        {
        }

        /// <summary>
        /// Builds the shape from an archive; only the base class reads from it, since this class
        /// adds no serialized fields.
        /// </summary>
        protected CyGdeBezierCurveShape(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>
        /// The base copy constructor does the copying; the framework and editor-support fields are
        /// not copied, so a clone keeps both null until they are assigned again.
        /// </summary>
        public CyGdeBezierCurveShape(CyGdeBezierCurveShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
        }

        /// <summary>
        /// Dispose of any objects owned by this shape.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            base.Dispose(wasUser);
        }
        #endregion

        #region Clone Methods
        ///<summary>
        ///A private clone method by calling the CySerializer when cloning.
        ///</summary>
        [CyClonerV2]
        private CyGdeBezierCurveShape Cloner(ICyCloneHelper helper)
        {
            CyGdeBezierCurveShape cgbcs = new CyGdeBezierCurveShape(this, helper);
            return cgbcs;
        }
        #endregion

        #region Description File API
        /// <summary>
        /// See <see cref="CyShape.WriteDescription"/>
        /// </summary>
        public void WriteDescription(XmlWriter writer)
        {
            // The callback writes the child elements inside the "BezierCurve" element, in the
            // order start, middle, end.
            CyDescriptionFileWriter.WriteDescription(writer, this, "BezierCurve",
                () =>
                {
                    CyDescriptionFileWriter.WritePointElement(writer, "StartPoint", StartPoint);
                    CyDescriptionFileWriter.WritePointElement(writer, "MidPoint", MiddlePoint);
                    CyDescriptionFileWriter.WritePointElement(writer, "EndPoint", EndPoint);
                });
        }
        #endregion

        #region ICyGdeShape Members

        /// <summary>
        /// Null means the shape contributes no command links.
        /// </summary>
        ActiproSoftware.UIStudio.Bar.BarCommandLink[] ICyGdeShape.CommandLinks
        {
            get { return null; }
        }

        NorleNo.Framework.NorleNoFramework ICyGdeShape.Framework
        {
            get { return m_framework; }
            set { m_framework = value; }
        }

        IDrateZaupporter ICyGdeShape.EditorSupporter
        {
            get { return m_editorSupporter; }
            set { m_editorSupporter = value; }
        }

        /// <summary>
        /// Returns false, unlike the arc and polygon shapes, so the editor's fill-style handling is
        /// not reported for this curve; this matches the false flags passed to the format helper
        /// below.
        /// </summary>
        bool ICyGdeShape.EditorControlsFillStyle
        {
            get { return false; }
        }

        bool ICyGdeShape.EditorControlsLineStyle
        {
            get { return false; }
        }

        bool ICyGdeShape.IsBasicShape
        {
            get { return true; }
        }

        /// <summary>
        /// The shape holds no expressions, so there is nothing to evaluate against the model.
        /// </summary>
        void ICyGdeShape.Evaluate(CySsModel model)
        {
        }

        CyShape ICyGdeShape.Shape
        {
            get { return this; }
        }

        #endregion

        #region ICyGdeFormatShape Members

        public GarreTecClipboardFormat RequiredFormat
        {
            get { return GarreTecClipboardFormat.GDE; }
        }

        #endregion
        #region ICyPropEdit Members

        CyPropBag ICyPropEdit.Export()
        {
            return new CyPropBag();
        }

        void ICyPropEdit.Import(CyPropBag propBag)
        {
            //NO properties to import; therefore, there is nothing to take action on.
        }
        #endregion

        #region Members: Private
        ///<summary>
        ///A private reference to the S3 Document instance for this shape. This is useful if you
        ///need to reference any of the
        ///NorleNo.Framework/NorleNoFrameworkNorleNoProduct/NorleNoProduct
        ///members.
        ///</summary>
        [CyNonSerializable]
        private NorleNoFramework m_framework;
        /// <summary>
        /// Not serialized, so after loading this stays null until the editor assigns it through the
        /// explicit interface property.
        /// </summary>
        [CyNonSerializable]
        private IDrateZaupporter m_editorSupporter;
        #endregion

        #region ICyGdeFormatShape Members

        IEnumerable<CyPropDescriptor> ICyGdeFormatShape.FormatDescriptors
        {
            get
            {
                // Only the helper's shared descriptors are listed; the curve adds no descriptors
                // of its own for its points.
                List<CyPropDescriptor> props = new List<CyPropDescriptor>(CyGdeFormatShapeHelper.FormatDescriptors(this, false, false));
                return props;
            }
        }

        bool ICyGdeFormatShape.FormatDescriptorsChanged(PropertyDescriptorCollection descriptors)
        {
            // With no shape-specific descriptors, the helper alone decides whether anything
            // changed.
            return CyGdeFormatShapeHelper.FormatDescriptorsChanged(descriptors);
        }

        void ICyGdeFormatShape.ApplyFormatDescriptorsChanges(PropertyDescriptorCollection descriptors)
        {
            // No extra properties are applied before the helper, unlike the arc shape, which
            // applies its angles first.
            CyGdeFormatShapeHelper.ApplyFormatDescriptorsChanges(this, descriptors);
        }
        #endregion

        #region ICyGdeShape Members


        /// <summary>
        /// Returns an empty array whatever includeHiddenText is, so searches never match this
        /// shape.
        /// </summary>
        IEnumerable<string> ICyGdeShape.GetSearchableText(bool includeHiddenText)
        {
            return new string[0];
        }

        string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
        {
            // For example, a shape named "Curve1" yields "Shape:Curve1".
            return "Shape:" + shapeName;
        }

        #endregion
    }
}
