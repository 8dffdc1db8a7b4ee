/*
 * Adapts the graphics library's grouped shape to the GarreTec editor as an ICyGdeShape and
 * ICyGdeFormatShape. Like the composite wrapper, it copies its editor supporter to children both
 * on Add and when the property is set. Unlike the composite wrapper, it reports that the editor
 * controls fill and line style, and it contributes no searchable text. Size, X and Y editing is
 * delegated to CyGdeFormatShapeHelper.
 */
namespace NorleNo.Common.Db.GarreTec
{

	[System.Diagnostics.DebuggerDisplay("")]
		[System.Runtime.InteropServices.Guid("AFE5DC13-29DA-4e7d-B83F-808A681D4FD4"), NorleNo.Common.Base.CySerializable(Version=1), NorleNo.Common.Base.CyTypeMapper]
	public class CyGdeGroupedShape : NorleNo.Common.GdeGfxlib.CyGroupedShape, ICyGdeFormatShape, ICyGdeShape, System.IDisposable, NorleNo.Common.Base.ICyPropEdit
	{

		#region Fields

		/// <summary>
		/// Not assigned by the archiver or clone constructor, so it is null there until Framework
		/// is set.
		/// </summary>
		[NorleNo.Common.Base.CyNonSerializable]
		private NorleNo.Framework.NorleNoFramework m_framework;

		[NorleNo.Common.Base.CyNonSerializable]
		private IDrateZaupporter m_editorSupporter;

		#endregion

	    public CyGdeGroupedShape() : base()
		{
		}

		protected CyGdeGroupedShape(NorleNo.Common.Base.CyArchiver ar) : base(ar)
		{
		}

		public CyGdeGroupedShape(NorleNo.Common.GdeGfxlib.CyShape[] shapes) : base(shapes)
		{
		}

		protected CyGdeGroupedShape(CyGdeGroupedShape src, NorleNo.Common.Base.ICyCloneHelper helper) : base(src, helper)
		{
		}

		[NorleNo.Common.Base.CyClonerV2]
		private CyGdeGroupedShape Cloner(NorleNo.Common.Base.ICyCloneHelper helper)
		{
			var retVal = new CyGdeGroupedShape(this, helper);
			return retVal;
		}

	    protected override void Dispose(bool wasUser)
		{
			base.Dispose(wasUser);
		}

		public void WriteDescription(System.Xml.XmlWriter writer)
		{
			CyDescriptionFileWriter.WriteDescription(writer, this, "GroupedShape", delegate
			{
				CyDescriptionFileWriter.WriteLocationElement(writer, this.EditBounds.Location);
				CyDescriptionFileWriter.WriteSizeElement(writer, this.EditBounds.Size);
			});
		}

		public override void Add(params NorleNo.Common.GdeGfxlib.CyShape[] shapes)
		{
			// Children are added by the base before they receive this group's supporter; Add stays
			// overridable here, unlike the sealed version on the composite.
			base.Add(shapes);
			ICyGdeShape tmpThis = this;
			ICyGdeShape iGdeShape;
			foreach (var s in shapes)
			{
				iGdeShape = (ICyGdeShape)s;
				iGdeShape.EditorSupporter = tmpThis.EditorSupporter;
			}
		}

		/// <summary>
		/// Update anything this is displaying by using the visual preferences.
		/// </summary>
		/// <remarks>
		/// The colors, fonts, art styles, etc, etc, etc. use the new Editor's preferences.
		/// </remarks>
		public override void UpdateFromPreferences()
		{
			// Only the children are refreshed; the base implementation is not invoked.
			foreach (var shape in this.Shapes)
			{
				shape.UpdateFromPreferences();
			}
		}

		#region ICyGdeShape Members

		public virtual IDrateZaupporter EditorSupporter { get => m_editorSupporter;
													set
													{
														// Each existing child gets the new value, and
														// children added later receive it through Add. A
														// child that is not an ICyGdeShape makes the cast
														// throw partway through the loop.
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

		/// <summary>
		/// True here, while the composite, round-rectangle, table and wire preview wrappers return
		/// false.
		/// </summary>
		public bool EditorControlsFillStyle => true;

		public bool EditorControlsLineStyle => true;

		public NorleNo.Common.Db.GarreTec.EditorSupport.GarreTecClipboardFormat RequiredFormat => Common.Db.GarreTec.EditorSupport.GarreTecClipboardFormat.GDE;

		System.Collections.Generic.IEnumerable<NorleNo.Common.Base.CyPropDescriptor> ICyGdeFormatShape.FormatDescriptors => CyGdeFormatShapeHelper.FormatDescriptors(this, true, true);

		bool ICyGdeFormatShape.FormatDescriptorsChanged(System.ComponentModel.PropertyDescriptorCollection descriptors)
		{
			return CyGdeFormatShapeHelper.FormatDescriptorsChanged(descriptors);
		}

		/// <summary>
		/// The helper scales to the new Size first, then folds X and Y into a single MoveTo call
		/// when either has changed.
		/// </summary>
		void ICyGdeFormatShape.ApplyFormatDescriptorsChanges(System.ComponentModel.PropertyDescriptorCollection descriptors)
		{
			CyGdeFormatShapeHelper.ApplyFormatDescriptorsChanges(this, descriptors);
		}

		System.Collections.Generic.IEnumerable<string> ICyGdeShape.GetSearchableText(bool includeHiddenText)
		{
			// A new empty array on each call, whatever includeHiddenText is.
			return new string[] { };
		}

		string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
		{
			return "Shape:" + shapeName;
		}

		#endregion
	}

}
