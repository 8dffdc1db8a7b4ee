/*
 * Adapts the graphics library's rounded-rectangle shape to the GarreTec editor as an ICyGdeShape
 * and ICyGdeFormatShape. Its constructors only forward geometry and corner radius to the base. Its
 * editor supporter is a plain stored value with no children to pass it to. Size and location
 * editing is delegated to CyGdeFormatShapeHelper.
 */
namespace NorleNo.Common.Db.GarreTec
{

	[NorleNo.Common.Base.CyTypeMapper]
		[NorleNo.Common.Base.CySerializable(Version=1), System.Runtime.InteropServices.Guid("988ddefb-9e9d-4588-8421-09b9189a1676")]
	public class CyGdeRoundRectShape : NorleNo.Common.GdeGfxlib.CyRoundRectShape, ICyGdeFormatShape, ICyGdeShape, System.IDisposable, NorleNo.Common.Base.ICyPropEdit
	{

		#region Fields

		/// <summary>
		/// Neither the archiver nor the clone constructor sets this, so it stays null until
		/// Framework is assigned.
		/// </summary>
		[NorleNo.Common.Base.CyNonSerializable]
		private NorleNo.Framework.NorleNoFramework m_framework;

		[NorleNo.Common.Base.CyNonSerializable]
		private IDrateZaupporter m_editorSupporter;

		#endregion

	    protected CyGdeRoundRectShape(NorleNo.Common.Base.CyArchiver ar) : base(ar)
		{
		}

		/// <summary>
		/// Each public constructor forwards its rectangle, location and size, or coordinates,
		/// together with the radius, to the matching base constructor.
		/// </summary>
		public CyGdeRoundRectShape(System.Drawing.RectangleF rect, float radius) : base(rect, radius)
		{
		}

		public CyGdeRoundRectShape(System.Drawing.PointF location, System.Drawing.SizeF size, float radius) : base(location, size, radius)
		{
		}

		public CyGdeRoundRectShape(System.Drawing.PointF location, float width, float height, float radius) : base(location, width, height, radius)
		{
		}

		public CyGdeRoundRectShape(float x, float y, float width, float height, float radius) : base(x, y, width, height, radius)
		{
		    
		}

		protected CyGdeRoundRectShape(CyGdeRoundRectShape src, NorleNo.Common.Base.ICyCloneHelper helper) : base(src, helper)
		{
		}

	    protected override void Dispose(bool wasUser)
		{
			base.Dispose(wasUser);
		}

		[NorleNo.Common.Base.CyClonerV2]
		private CyGdeRoundRectShape Cloner(NorleNo.Common.Base.ICyCloneHelper helper)
		{
			var retVal = new CyGdeRoundRectShape(this, helper);
			return retVal;
		}

		public void WriteDescription(System.Xml.XmlWriter writer)
		{
			// Written under the element name RoundedRectangle, with location and size taken from
			// EditBounds.
			CyDescriptionFileWriter.WriteDescription(writer, this, "RoundedRectangle", delegate
			{
				CyDescriptionFileWriter.WriteLocationElement(writer, this.EditBounds.Location);
				CyDescriptionFileWriter.WriteSizeElement(writer, this.EditBounds.Size);
			});
		}

		#region ICyGdeShape Members

		public IDrateZaupporter EditorSupporter { get => m_editorSupporter;
													set
													{
														// Only stored; nothing is refreshed when it changes.
														m_editorSupporter = value;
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

		public ActiproSoftware.UIStudio.Bar.BarCommandLink[] CommandLinks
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
		/// Yields Size, X and Y descriptors; a proposed size with a negative side, or 0 by 0, fails
		/// validation with a message.
		/// </summary>
		System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyPropDescriptor> ICyGdeFormatShape.FormatDescriptors => CyGdeFormatShapeHelper.FormatDescriptors(this, true, true);

		bool ICyGdeFormatShape.FormatDescriptorsChanged(System.ComponentModel.PropertyDescriptorCollection descriptors)
		{
			// True when any of Size, X or Y found in the collection reports ShouldSerializeValue,
			// that is, differs from its default.
			return CyGdeFormatShapeHelper.FormatDescriptorsChanged(descriptors);
		}

		void ICyGdeFormatShape.ApplyFormatDescriptorsChanges(System.ComponentModel.PropertyDescriptorCollection descriptors)
		{
			// Scales first, then moves once using whichever of X and Y changed; if only X changed
			// to 40, the shape moves to (40, current Y).
			CyGdeFormatShapeHelper.ApplyFormatDescriptorsChanges(this, descriptors);
		}

		System.Collections.Generic.IEnumerable<string> ICyGdeShape.GetSearchableText(bool includeHiddenText)
		{
			return new string[] { };
		}

		string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
		{
			// Shape name C1 yields Shape:C1.
			return "Shape:" + shapeName;
		}

		#endregion
	}

}
