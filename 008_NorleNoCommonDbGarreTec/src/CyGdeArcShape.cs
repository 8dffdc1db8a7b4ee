using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Xml;

using ActiproSoftware.UIStudio.Bar;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec.EditorSupport;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;

namespace NorleNo.Common.Db.GarreTec
{

	///<summary>
	///This class stores an ellipsoidal from the Graphics Drawing Editor (GDE) component of the
	///chip editor/pin cloud sketch editor. One of these objects is created when a users
	///clicks on the Shapes Toolbar on the pin cloud sketch editor window and drags 
	///the mouse to draw an ellipsoidal shape. Normally, the shape is a circle, but if
	///the user presses the Shift key, he/she can get a truncated circle, called a
	///&quot;pie.&quot; This class handles both cirle shapes and "pie" shapes.
	///</summary>
    [CySerializable(Version=1)]
    [Guid("73CCBE6A-AA96-43ea-BE4E-E88A1C66BC95")]
    [CyTypeMapper]
	public class CyGdeArcShape : CyArcShape, ICyGdeFormatShape, ICyGdeShape, ICyPropEdit
	{
        #region Constructors
        protected CyGdeArcShape(CyArchiver ar) : base(ar) 
        {
        }

        public CyGdeArcShape(RectangleF ellipseBounds, float startAngle, float sweepAngle)
            : base(ellipseBounds, startAngle, sweepAngle)
		{
        }

        public CyGdeArcShape(PointF center, float width, float height, float startAngle, float sweepAngle)
            : base(center, width, height, startAngle, sweepAngle)
		{
        }

        protected CyGdeArcShape(CyGdeArcShape src, ICyCloneHelper helper)
            : base(src, helper)
		{
        }
		#endregion

        #region Clone Methods
        ///<summary>
        ///A private clone method that is called by the CySerializer when cloning a CyArcShape.
        ///</summary>
        [CyClonerV2]
        private CyGdeArcShape Cloner(ICyCloneHelper helper)
        {
            var cgas = new CyGdeArcShape(this, helper);
            return cgas;
        }
        #endregion

		/// <summary>
		/// Dispose of any objects owned by this shape.
		/// </summary>
		protected override void Dispose(bool wasUser)
		{
			base.Dispose (wasUser);
		}

        #region Description File API
        /// <summary>
        /// See <see cref="CyShape.WriteDescription"/>
        /// </summary>
        public void WriteDescription(XmlWriter writer)
        {
            CyDescriptionFileWriter.WriteDescription(writer, this, "Arc",
                () =>
                {
                    CyDescriptionFileWriter.WriteLocationElement(writer, EditBounds.Location);
                    CyDescriptionFileWriter.WriteSizeElement(writer, EditBounds.Size);

                    writer.WriteStartElement("Angles");
                    // The angles are written with the current culture's number format, so the
                    // decimal separator depends on locale.
                    writer.WriteAttributeString("start", StartAngle.ToString());
                    writer.WriteAttributeString("sweep", SweepAngle.ToString());
                    writer.WriteEndElement();
                });
        }


        /// <summary>
        /// An undo record is taken before the base class applies the new angles, so that undo
        /// restores the old arc. When no supporter is attached, the edit is made with no undo
        /// record.
        /// </summary>
        protected override void CommitEditArc(float startAngle, float sweepAngle)
        {
            if (EditorSupporter != null)
            {
                using (EditorSupporter.CreateUndoSessionScope())
                {
                    EditorSupporter.StartingUndoableModify(this);
                    EditorSupporter.FinishedUndoableModify();
                }
            }
            base.CommitEditArc(startAngle, sweepAngle);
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

        private const string m_startAngleInseName = "Start Angle";
        private const string m_sweepAngleInseName = "Sweep Angle";

        [CyNonSerializable] private IDrateZaupporter m_editorSupporter;
        #endregion

        #region ICyPropEdit members
        /// <summary>
		/// This function exports the values that the user can edit in a shape's properties dialog.
		/// The values are stored in a CyPropBag object for that shape.
		/// </summary>
		/// <returns>If the function succeeds, the return value is a CyPropBag.</returns>
		public CyPropBag Export()
		{
			CyPropBag propBag = new CyPropBag();
			return propBag;
		}

		/// <summary>
		/// This function imports values set by a user into the shape's properties dialog, and then
		/// sets them on the shape.
		/// </summary>
		/// <param name="propBag">The property bag with values that need to be imported</param>
		public void Import(CyPropBag propBag)
		{
			//NO properties to import; therefore, there is nothing to take action on.
		}

		public BarCommandLink[] CommandLinks
		{
			get { return null; }
		}
        #endregion

        #region ICyGdeShape members
        public NorleNoFramework Framework
        {
            get { return m_framework; }
            set { m_framework = value; }
        }
        public void Evaluate(CySsModel model)
        {
            // No need to evaluate any expression for this object.
        }

        public CyShape Shape
        {
            get { return this; }
        }

        /// <summary>
        /// Is this a shape implemented by us or are we a custom shape?
        /// </summary>
        public bool IsBasicShape
        {
            get { return true; }
        }

        public bool EditorControlsFillStyle
        {
            get { return true; }
        }

        public bool EditorControlsLineStyle
        {
            get { return true; }
        }

        public IDrateZaupporter EditorSupporter
        {
            get { return m_editorSupporter; }
            set { m_editorSupporter = value; }
        }

        #endregion

        #region ICyGdeFormatShape Members
        public GarreTecClipboardFormat RequiredFormat
        {
            get { return GarreTecClipboardFormat.GDE; }
        }

        IEnumerable<CyPropDescriptor> ICyGdeFormatShape.FormatDescriptors
        {
            get
            {
                // Both flags are true here, the same as for the polygon. The two angle descriptors
                // are added after the shared ones.
                List<CyPropDescriptor> props = new List<CyPropDescriptor>(CyGdeFormatShapeHelper.FormatDescriptors(this, true, true));
                CyPropDescriptor startAngle = new CyPropDescriptor(m_startAngleInseName, StartAngle, "The starting angle of the arc, measured in degrees clockwise from the x-axis.", "Basic", m_startAngleInseName);
                props.Add(startAngle);
                CyPropDescriptor sweepAngle = new CyPropDescriptor(m_sweepAngleInseName, SweepAngle, "The angle between the starting angle and the end of the arc.", "Basic", m_sweepAngleInseName);
                props.Add(sweepAngle);

                return props;
            }
        }

        bool ICyGdeFormatShape.FormatDescriptorsChanged(PropertyDescriptorCollection descriptors)
        {
            // If these two properties have changed from their old value, then we need to apply
            // the changes. If they don't return false, then we could get an instance where only
            // these two properties changed and we didn't apply the changes and everything freaks out.
            bool changed = false;
            PropertyDescriptor startAngle = descriptors.Find(m_startAngleInseName, true);
            if(startAngle != null)
            {
                // ShouldSerializeValue is used as the "changed by the user" test. Either angle
                // changing forces a true result, because the shared helper does not look at these
                // two custom descriptors.
                changed |= startAngle.ShouldSerializeValue(null);
            }
            // The variable is reused here for the sweep descriptor.
            startAngle = descriptors.Find(m_sweepAngleInseName, true);
            if (startAngle != null)
            {
                changed |= startAngle.ShouldSerializeValue(null);
            }

            if (changed) return true;

            return CyGdeFormatShapeHelper.FormatDescriptorsChanged(descriptors);
        }

        void ICyGdeFormatShape.ApplyFormatDescriptorsChanges(PropertyDescriptorCollection descriptors)
        {
            // The angles are set before the shared helper applies the fill and line settings. A
            // descriptor that is missing or unchanged leaves its angle as it was.
            PropertyDescriptor startAngle = descriptors.Find(m_startAngleInseName, true);
            if(startAngle != null && startAngle.ShouldSerializeValue(null))
            {
                StartAngle = (float)startAngle.GetValue(null);
            }
            startAngle = descriptors.Find(m_sweepAngleInseName, true);
            if (startAngle != null && startAngle.ShouldSerializeValue(null))
            {
                SweepAngle = (float)startAngle.GetValue(null);
            }

            CyGdeFormatShapeHelper.ApplyFormatDescriptorsChanges(this, descriptors);
        }
        #endregion

        #region ICyGdeShape Members


        IEnumerable<string> ICyGdeShape.GetSearchableText(bool includeHiddenText)
        {
            return new string[0];
        }

        string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
        {
            return "Shape:" + shapeName;
        }

        #endregion
    }
}
