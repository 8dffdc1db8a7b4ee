/*
 * Wraps the graphics library's composite shape so it can sit in a GarreTec editor document as an
 * ICyGdeShape and ICyGdeFormatShape. The editor supporter is pushed down to the children in two
 * places: when the property is assigned and when shapes are added later. Either way, every child
 * ends up with the composite's current value. Size and location editing goes through
 * CyGdeFormatShapeHelper, and searchable text is gathered from visible children and de-duplicated.
 */
namespace NorleNo.Common.Db.GarreTec
{

	[NorleNo.Common.Base.CyTypeMapper]
		[NorleNo.Common.Base.CySerializable(Version=1), System.Diagnostics.DebuggerDisplay(""), System.Runtime.InteropServices.Guid("8DE24A83-118F-4750-A410-0FD13C04C05B")]
	public class CyGdeCompositeShape : NorleNo.Common.GdeGfxlib.CyCompositeShape, ICyGdeFormatShape, ICyGdeShape, System.IDisposable, NorleNo.Common.Base.ICyPropEdit
	{

		#region Fields

		/// <summary>
		/// Marked CyNonSerializable, and neither the archiver nor the clone constructor assigns it,
		/// so it stays null on those instances until Framework is set.
		/// </summary>
		[NorleNo.Common.Base.CyNonSerializable]
		private NorleNo.Framework.NorleNoFramework m_framework;

		[NorleNo.Common.Base.CyNonSerializable]
		private IDrateZaupporter m_editorSupporter;

		#endregion

	    public CyGdeCompositeShape() : base()
		{
		}

		protected CyGdeCompositeShape(NorleNo.Common.Base.CyArchiver ar) : base(ar)
		{
		}

		public CyGdeCompositeShape(NorleNo.Common.GdeGfxlib.CyShape[] shapes) : base(shapes)
		{
		}

		protected CyGdeCompositeShape(CyGdeCompositeShape src, NorleNo.Common.Base.ICyCloneHelper helper) : base(src, helper)
		{
		}

	    protected override void Dispose(bool wasUser)
		{
			base.Dispose(wasUser);
		}

		public void WriteDescription(System.Xml.XmlWriter writer)
		{
			// Written under the element name GroupedShape, with location and size both read from
			// EditBounds.
			CyDescriptionFileWriter.WriteDescription(writer, this, "GroupedShape", delegate
			{
				CyDescriptionFileWriter.WriteLocationElement(writer, this.EditBounds.Location);
				CyDescriptionFileWriter.WriteSizeElement(writer, this.EditBounds.Size);
			});
		}

		public sealed override void Add(params NorleNo.Common.GdeGfxlib.CyShape[] shapes)
		{
			// The base adds the shapes before this loop runs, so a shape that is not an
			// ICyGdeShape throws InvalidCastException only after base.Add has run.
			base.Add(shapes);
			ICyGdeShape tmpThis = this;
			ICyGdeShape iGdeShape;
			foreach (var s in shapes)
			{
				iGdeShape = (ICyGdeShape)s;
				iGdeShape.EditorSupporter = tmpThis.EditorSupporter;
			}
		}

		[NorleNo.Common.Base.CyClonerV2]
		private CyGdeCompositeShape Cloner(NorleNo.Common.Base.ICyCloneHelper helper)
		{
			var retVal = new CyGdeCompositeShape(this, helper);
			return retVal;
		}

		/// <summary>
		/// Update anything this is displaying by using the visual preferences.
		/// </summary>
		/// <remarks>
		/// The colors, fonts, art styles, etc, etc, etc. use the new Editor's preferences.
		/// </remarks>
		public override void UpdateFromPreferences()
		{
			// Does not call the base implementation; the refresh is handed entirely to the
			// children.
			foreach (var shape in this.Shapes)
			{
				shape.UpdateFromPreferences();
			}
		}

		#region ICyGdeShape Members

		public virtual IDrateZaupporter EditorSupporter { get => m_editorSupporter;
													set
													{
														// Stored before the loop so that existing children
														// and any shapes added later through Add get the
														// same value.
														m_editorSupporter = value;
														foreach (var shape in this.Shapes)
														{
															((ICyGdeShape)shape).EditorSupporter = m_editorSupporter;
														}
													}
		}

		#endregion

		#region ICyPropEdit Members

		public NorleNo.Common.Base.CyPropBag Export()
		{
			return new NorleNo.Common.Base.CyPropBag();
		}

		public void Import(NorleNo.Common.Base.CyPropBag propBag)
		{
		    
		}

		#endregion

		#region Additional ICyGdeShape Members

        public virtual ActiproSoftware.UIStudio.Bar.BarCommandLink[] CommandLinks
        {
			get { return null; }
		}

		public NorleNo.Framework.NorleNoFramework Framework { get => m_framework;
													set
													{
														m_framework = value;
													}
		}

	    public void Evaluate(CySsModel model)
		{
		}

        public NorleNo.Common.GdeGfxlib.CyShape Shape
        {
			get { return this; }
		}

	    public bool IsBasicShape => true;

	    public bool EditorControlsFillStyle => false;

	    public bool EditorControlsLineStyle => false;

	    public NorleNo.Common.Db.GarreTec.EditorSupport.GarreTecClipboardFormat RequiredFormat => Common.Db.GarreTec.EditorSupport.GarreTecClipboardFormat.GDE;

	    /// <summary>
	    /// Yields Size, X and Y descriptors in the Basic category; the Size validator rejects a
	    /// negative side and a 0 by 0 size.
	    /// </summary>
	    System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyPropDescriptor> ICyGdeFormatShape.FormatDescriptors => CyGdeFormatShapeHelper.FormatDescriptors(this, true, true);

	    bool ICyGdeFormatShape.FormatDescriptorsChanged(System.ComponentModel.PropertyDescriptorCollection descriptors)
		{
			return CyGdeFormatShapeHelper.FormatDescriptorsChanged(descriptors);
		}

	    void ICyGdeFormatShape.ApplyFormatDescriptorsChanges(System.ComponentModel.PropertyDescriptorCollection descriptors)
		{
			CyGdeFormatShapeHelper.ApplyFormatDescriptorsChanges(this, descriptors);
		}

		System.Collections.Generic.IEnumerable<string> ICyGdeShape.GetSearchableText(bool includeHiddenText)
		{
			// Used as a set: if two children both report R1, the key is written twice but returned
			// once.
			var retVal = new System.Collections.Generic.Dictionary<string, string>();
			this.Apply(delegate(NorleNo.Common.GdeGfxlib.CyShape subShape)
			{
				// The object casts force reference equality, which excludes the composite itself
				// if Apply visits it; otherwise this method would call itself without end. Hidden
				// children are skipped, and each child is asked with false whatever the caller
				// passed.
				if ((object)subShape != (object)this && subShape.Visible)
				{
					var sub = subShape as ICyGdeShape;
					if (sub != null)
					{
						foreach (var t in sub.GetSearchableText(false))
						{
							retVal[t] = null;
						}
					}
				}
			});
			return retVal.Keys;
		}

		string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
		{
			// Shape name U3 gives Shape:U3; a null name gives just Shape:.
			return "Shape:" + shapeName;
		}

		#endregion
	}

}
