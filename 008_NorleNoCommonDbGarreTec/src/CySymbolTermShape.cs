using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Framework;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Db.GarreTec.EditorSupport;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Terminal shape for the symbol editor: a short wire guide, a connection dot, an open square
    /// when unconnected, and a label placed beside the pin.
    /// </summary>
    [CyTypeMapper]
    [CySerializable(Version = 2)]
    [Guid("A65BA65D-7F7B-4c5a-BC47-C80BC0819F9A")]
    public class CySymbolTermShape : Common.Db.GarreTec.CyTermShape
    {
        #region Private Member Variables, etc.

        private const String m_showLabelInseName = "Show Label";

        private float Width
        {
            get
            {
				return 6;
            }
        }

        private bool m_showWireGuide = true;
        #endregion

        #region Public Methods
		
		/// <summary>
		/// The label's x is shifted away from the pin by Width (6), plus another 6 when the name is
		/// not kept near the terminal; for an output pin at x = 100 that gives 94 near or 88 far.
		/// </summary>
		public CySymbolTermShape(CyTermDir dir, CyTermType type, CyAttachedAnnotation ann, float x, float y, bool putTermNameNearTerminal): base(dir, type, ann, x, y)
        {
            // the default gfxlib terminal faces right so we'll flip it horizontal if the terminal direction is output
            if (dir == CyTermDir.OUTPUT)
            {
                // Output pins are flipped about the local origin, so the wire guide drawn toward
                // +x ends up pointing left.
                this.TransformMultiply(CyShape.GetMatrixFlipHorizontalAt(0, 0), MatrixOrder.Prepend);
            }

            // label
            if (ann != null)
            {
                StringFormat fmt = new StringFormat();	// that way horizontal alignment is determined here, vertical is up to the style file
                // Output labels align Far so their text ends at posX and grows away from the pin;
                // inputs and inout align Near and grow the other way.
                fmt.Alignment = this.GetDefaultAlignment(dir);
                fmt.LineAlignment = StringAlignment.Center;	// that way the vertical alignment is taken from the style

				float posX = x;

				switch (dir)
				{
					// Any direction not listed here leaves posX at x, so the label sits on the pin
					// itself.
					case CyTermDir.OUTPUT:	// left side pin
					{
						// Since the file we start with positions the annotation to the far right,
						// the location of the Peon terminal names is calculated by taking the
						// location of the terminal relative to the canvas minus the "width" of the shape
						// minus the length of the shape wire.
						if (putTermNameNearTerminal)
						{
							posX = x - Width;
						}
						else
						{
							// Since the file we start with positions the annotation to the far right,
							// the location of the Symbol terminal names is calculated by taking the
							// location of the terminal relative to the canvas minus the "width" of the shape
							// minus the length of the shape wire and the terminal shape itself.
							posX = x - 6 - Width;
						}
						break;
					}

					case CyTermDir.INPUT:	
					case CyTermDir.INOUT:	
					{
						if (putTermNameNearTerminal)
						{
							posX = x + Width;
						}
						else
						{
							posX = x + 6 + Width;
						}
						break;
					}
				}

                ann.StringFormat = fmt;
				ann.MoveTo(new PointF(posX, y));
            }
        }
		
		/// <summary>
		/// Must agree with the side chosen in the constructor, or a relaid label would overlap its
		/// pin.
		/// </summary>
		public override StringAlignment GetDefaultAlignment(CyTermDir direction)
        {
            if (direction != CyTermDir.OUTPUT)
            {
                return StringAlignment.Near;
            }
            else
            {
                return StringAlignment.Far;
            }
        }

        public override NorleNoFramework Framework
        {
            get
            {
                return base.Framework;
            }
            set
            {
                base.Framework = value;
            }
        }

        /// <summary>
        /// Show/hide label is enabled only while the shape is selected; editing the name needs an
        /// editor supporter that accepts this shape. Every other command is disabled.
        /// </summary>
        public override bool IsValid(CyCommandID commandId)
	    {
                if (commandId == CyWireShape.ShowHideLabelId)
                {
			        //we can show the label only if this shape is selected
                    if (Selected)
                    {
				        return true;
                    }
                }

                if (EditorSupporter == null)
                {
                    return false;
                }
                else if (commandId == EditTermNameId)
                {
                    return EditorSupporter.IsCommandValid(this);
                }
                
		        return false;
        }

		/// <summary>
		/// While the terminal is selected its label is disabled, so clicks go to the terminal and
		/// not to the label.
		/// </summary>
		public override void pvt_OnStatusChanged(CyStatusChangedEventArgs e)
		{
			if (e.ChangedStatus == CyStatus.CY_SELECTED_STATUS && Peon != null)
			{
				Peon.Enabled = !(Selected);
			}

			base.pvt_OnStatusChanged(e);
		}
        #endregion

        #region Protected Methods

		/// <summary>
		/// A connected terminal with its wire guide hidden cannot be hit, so clicks fall through to
		/// the wire on top of it.
		/// </summary>
		public override bool IsHitting(PointF pt_world)
		{
			if (!m_showWireGuide && IsConnected)
			{
				return false;
			}
			return base.IsHitting (pt_world);
		}

        /// <summary>
        /// The local box runs from x = -3 to 6 and is inflated to y = -3..3, so it covers the
        /// square at the origin and the 6-unit guide. It is mapped through the shape transform, so
        /// flipped pins get a box with negative width, which is made positive.
        /// </summary>
        public override RectangleF pvt_CalcEditBounds()
        {
            float inflationSize = 3;
            RectangleF local_bounds = new RectangleF(-inflationSize, 0, 9, 0);
            local_bounds.Inflate(0, Math.Max(inflationSize, 2));

            RectangleF xform_bounds = CyGfxMethods.ApplyTransform(MyTransform, local_bounds);
            xform_bounds = CyGfxMethods.MakeWidthHeightPositive(xform_bounds);

            // The cached edit bounds are what the highlight overlay fills.
            ActualEditBounds = xform_bounds;
            return xform_bounds;
        }

        // The user can drag the name around if the term shape is selected,
        // so we need to extend the shape's display bounds to include the 
        // name's display bounds
        public override RectangleF pvt_CalcDisplayBounds(CyStyle style)
        {
            RectangleF rect = pvt_CalcEditBounds();

            //peon added conditionally to make resizing work correctly when resizing a symbol
            rect.Inflate(OutlineSize, OutlineSize);
            // The label centre is added only while selected or active, so a symbol resize does not
            // count labels that are not being edited.
            if (Selected || Active)
            {
			    if (Peon != null)
			    {
				    rect = NorleNo.Common.Base.CyRectangleF.Union(rect, Peon.Center);
			    }
            }

            return rect;
        }

        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            // push the transform from this object onto the graphics engine
            GraphicsState state = e.Graphics.Save();
            Matrix myMatrix = e.Graphics.Transform;
            // Prepend applies the shape's own flip and position before the canvas transform, so
            // all coordinates below are local, with the pin at (0, 0).
            myMatrix.Multiply(MyTransform, MatrixOrder.Prepend);
            e.Graphics.Transform = myMatrix;

            // draw the wire guide
			float wire_length = 6;
            if (m_showWireGuide && style.Outline != null)
            {
			    e.Graphics.DrawLine(style.Outline, 0, 0, wire_length, 0);
            }

            // Styles can still be null before the first preferences pass; they are built here on
            // demand so the fills below never receive null.
            if (DotStyle == null || RectStyle == null)
            {
                SetupStyles();
            }
            
            // draw the connection dot
            if (IsDot1)
            {
				float dotOffset = -(DotSize / 2.0f);
                e.Graphics.FillEllipse(DotStyle.Fill,
										dotOffset, dotOffset,	//center the dot on the (0, 0) location
										DotSize, DotSize);
            }

			// draw the square at the end of an unconnected wire
			// this is purposely a different dimension as the display boundary but is
			// the connection point to place wires
            if (!IsConnected)
            {
                // 6 x 6 square centred on the pin; it is the wire drop target and differs from the
                // edit bounds on purpose.
                float rect_size = 6;
                e.Graphics.DrawRectangle(RectStyle.Outline, -rect_size/2, -rect_size/2,  rect_size, rect_size);
            }

            // pop off the transform we did at the beginning
            e.Graphics.Restore(state);

            // Draw the annotation on top of everything 
            // so that we're sure it's readable
            DrawAnnotation(e);
        }
        #endregion

        #region Overlay Methods
		public override bool pvt_DrawOverlayNeeded
		{
			get
			{
				// A highlight needs the overlay pass even when the base class does not.
				return (m_hasHighlight || base.pvt_DrawOverlayNeeded);
			}
		}

		public override void pvt_DrawOverlay(bool showShadowSelection, PaintEventArgs e)
		{
			base.pvt_DrawOverlay(showShadowSelection, e);

			// draw highlight fill if necessary
			if (m_hasHighlight)
			{
				// Half-transparent red over both the terminal and its label's edit bounds.
				using (Brush brush = new SolidBrush(Color.FromArgb(128, Color.Red)))
				{
					e.Graphics.FillRectangle(brush, ActualEditBounds);

					if (Peon != null)
					{
						e.Graphics.FillRectangle(brush, Peon.EditBounds);
					}
				}
			}
		}
		#endregion

        #region Protected Overrides
        private CySymbolTermShape(CyArchiver ar) : base(ar) {}

        /// <summary>
        /// Copies the wire guide flag, which the base clone does not know about.
        /// </summary>
        protected CySymbolTermShape(CySymbolTermShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
            m_showWireGuide = src.m_showWireGuide;
        }

        [CyClonerV2]
        private CySymbolTermShape Cloner(ICyCloneHelper helper)
        {
            CySymbolTermShape newObj = new CySymbolTermShape(this, helper);
            return newObj;
        }
        #endregion

        #region De-serialization
        [CyOnDeserializationFixup]
        public void DeserializeFixup(CyInstanceDesc id, CyClassDesc cd)
        {
            // Files saved before version 2 carry no styles, so the styles are rebuilt from
            // preferences.
            if (cd.Version < 2)
            {
                SetupStyles();
            }

            // Make sure the annotation bounds are unioned with the editBounds
            pvt_SetBoundsAndRefresh();
        }
        #endregion

        #region Styles

        /// <summary>
        /// Prefers the editor's preferences and falls back to the global ones when no editor is
        /// attached. Art supplies are used only when on a canvas, otherwise null is passed.
        /// </summary>
        public override void SetupStyles()
        {
            // get config
            ICyShapePreferences shapeConfig  = EditorSupporter != null ? EditorSupporter.ShapePreference : GarreTecShapePreferences.ShapePreference;
            CyArtSupplies artSupplies = IsOnCanvas ? Canvas.ArtSupplies : null;

            // A bus is a terminal whose full name is wider than one bit; it uses the bus wire size
            // and bus styles.
            bool isBusTerminal = (Terminal != null && Terminal.FullName != null && Terminal.FullName.Width > 1);

            // set global sizes( Outline, Dot, Rectangle )
            OutlineSize = isBusTerminal ? shapeConfig.WireBusSize : shapeConfig.WireSize;
            SetDotSize(shapeConfig.WireDotSize, false);
            SetRectStyle(shapeConfig.GetTerminalRectStyle(artSupplies), false);

            // set local styles( Outline, Dot, Rectangle )
            switch (TermType)
            {
                case CyTermType.ANALOG:
                    SetDotStyle(shapeConfig.GetAnalogDotStyle(artSupplies), false);
                    if (isBusTerminal)
                    {
                        SetAllStyles(shapeConfig.GetAnalogSymbolBusTerminalStyles(artSupplies));
                    }
                    else
                    {
                        SetAllStyles(shapeConfig.GetAnalogSymbolWireTerminalStyles(artSupplies));
                    }
                    break;

                case CyTermType.ANNOTATION:
                    SetDotStyle(shapeConfig.GetAnnotationDotStyle(artSupplies), false);
                    if (isBusTerminal)
                    {
                        SetAllStyles(shapeConfig.GetAnnotationSymbolBusTerminalStyles(artSupplies));
                    }
                    else
                    {
                        SetAllStyles(shapeConfig.GetAnnotationSymbolWireTerminalStyles(artSupplies));
                    }
                    break;

                case CyTermType.DIGITAL:
                    SetDotStyle(shapeConfig.GetDigitalDotStyle(artSupplies), false);
                    if (isBusTerminal)
                    {
                        SetAllStyles(shapeConfig.GetDigitalSymbolBusTerminalStyles(artSupplies));
                    }
                    else
                    {
                        SetAllStyles(shapeConfig.GetDigitalSymbolWireTerminalStyles(artSupplies));
                    }
                    break;
            }
        }
        #endregion

        #region Events

        public override void UpdateFromPreferences()
        {
            base.UpdateFromPreferences();

            SetupStyles();

            // Peon
            if (Annotation != null)
            {
                Annotation.UpdateFromPreferences();
            }
        }

        private void ShowHideLabelClicked(object sender, CyCommandClickedEventArgs e)
        {
            // Create an "undo" scope and inform the Peon is going to change
            if (EditorSupporter != null)
            {
                // The undo scope is disposed right after the modify is recorded, before the
                // visibility changes below.
                using (EditorSupporter.CreateUndoSessionScope())
                {
                    EditorSupporter.StartingUndoableModify(this.Peon);
                }
            }

            // Annotation is used without a null check here, so this assumes the label exists.
            ShowHidePeon(!Annotation.Visible);
        }

		#endregion

        public override GarreTecClipboardFormat RequiredFormat
        {
            get { return GarreTecClipboardFormat.SYMBOL; }
        }

        protected override void WriteDescriptionElements(System.Xml.XmlWriter writer)
        {
            base.WriteDescriptionElements(writer);

            // ShowLabel is written only when a label exists; ShowWireGuide is always written.
            if( Peon != null )
                CyDescriptionFileWriter.WriteElementWithValueAttribute(writer, "ShowLabel", CyDescriptionFileWriter.ConvertBool(Peon.Visible));

            CyDescriptionFileWriter.WriteElementWithValueAttribute(writer, "ShowWireGuide", CyDescriptionFileWriter.ConvertBool(m_showWireGuide));
        }

        #region Local Format Properties
    
        public override IEnumerable<CyPropDescriptor> LocalFormatDescriptors
        {
            get
            {
                // add base properties in first
                CyVector<CyPropDescriptor> properties = (CyVector<CyPropDescriptor>)base.LocalFormatDescriptors;

                // now add new properties
                if (Peon != null)
                {
                    // The show-label descriptor is looked up by the constant name
                    // m_showLabelInseName, which must match the lookups in the two methods below.
                    properties.Add(new CyPropDescriptor(GarreTecResource.ShowLabel, Peon.Visible, string.Empty, GarreTecResource.Terminal, m_showLabelInseName, false));
                }
                properties.Add(new CyPropDescriptor(GarreTecResource.ShowWireGuide, m_showWireGuide, string.Empty, GarreTecResource.Terminal, GarreTecResource.ShowWireGuide, false));               

                return properties;
            }
        }

	    /// <summary>
	    /// Reports a change if either property's value differs from its default, which
	    /// ShouldSerializeValue reports as true.
	    /// </summary>
	    public override bool HaveLocalFormatDescriptorsChanged(PropertyDescriptorCollection descriptors)
            {
	            bool haveChanged = false;
	
		        PropertyDescriptor propertyDescriptor = descriptors.Find(m_showLabelInseName, true);
		        if (propertyDescriptor != null )
                {
			        haveChanged |= propertyDescriptor.ShouldSerializeValue(null);
                }

		        propertyDescriptor = descriptors.Find(GarreTecResource.ShowWireGuide, true);
		        if (propertyDescriptor != null )
                {
			        haveChanged |= propertyDescriptor.ShouldSerializeValue(null);
                }

		        return (haveChanged);
	        }
	
	        /// <summary>
	        /// Each property is applied only when it was changed; absent descriptors are skipped. A
	        /// changed wire guide does not refresh the bounds here.
	        /// </summary>
	        public override void ApplyLocalFormatDescriptorsChanges(PropertyDescriptorCollection descriptors)
	        {	        	
                PropertyDescriptor propertyDescriptor = descriptors.Find(m_showLabelInseName, true);
                if ( propertyDescriptor != null && propertyDescriptor.ShouldSerializeValue (null) == true ) 
                {
                    ShowHidePeon((bool)propertyDescriptor.GetValue (null));
                }

			    propertyDescriptor = descriptors.Find(GarreTecResource.ShowWireGuide, true);
                if ( propertyDescriptor != null && propertyDescriptor.ShouldSerializeValue (null) == true ) 
                {
                    m_showWireGuide = (bool)propertyDescriptor.GetValue (null);
                }
	        }
        #endregion
	}
}
