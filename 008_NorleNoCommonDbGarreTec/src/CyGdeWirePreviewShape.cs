/*
 * Adapts the graphics library's wire preview shape to the GarreTec editor as an ICyGdeShape,
 * without the format-editing interface the other wrappers carry. Its look depends on the terminal
 * type, the wide flag and the editor supporter. Setting any of the three reruns SetupAppearance,
 * which picks shape preferences and art supplies and applies the resulting wire styles. The
 * constructors do not call it, so the appearance stays as the base sets it until one of those
 * properties is assigned.
 */
namespace NorleNo.Common.Db.GarreTec
{

		[NorleNo.Common.Base.CySerializable(Version=1), System.Runtime.InteropServices.Guid("A891798B-E9C5-4918-AB50-42BE62535533"), NorleNo.Common.Base.CyTypeMapper]
	public class CyGdeWirePreviewShape : NorleNo.Common.GdeGfxlib.CyWirePreviewShape, ICyGdeShape, System.IDisposable, NorleNo.Common.Base.ICyPropEdit
	{
	    #region Fields

		/// <summary>
		/// Unlike the framework and supporter fields, this field and m_type carry no
		/// CyNonSerializable mark.
		/// </summary>
		private bool m_isWide;

		[NorleNo.Common.Base.CyNonSerializable]
		private NorleNo.Framework.NorleNoFramework m_framework;

		[NorleNo.Common.Base.CyNonSerializable]
		private IDrateZaupporter m_editorSupporter;

		/// <summary>
		/// Starts as DIGITAL, so a new preview is styled as a digital wire when SetupAppearance
		/// first runs.
		/// </summary>
		private CyTermType m_type = CyTermType.DIGITAL;

		#endregion

		#region Public Properties

		public CyTermType Type { get => m_type;
            set 
			{
				m_type = value;
				this.SetupAppearance();
			}
		}

		public bool IsWide { get => m_isWide; 
			set 
			{
				m_isWide = value;
				this.SetupAppearance(); 
			}
		}

		#endregion

	    protected CyGdeWirePreviewShape(NorleNo.Common.Base.CyArchiver ar) : base(ar)
		{
		}

		public CyGdeWirePreviewShape() : base()
		{
		}

		public CyGdeWirePreviewShape(System.Collections.Generic.List<System.Drawing.PointF> points) : base(points)
		{
		}

		public CyGdeWirePreviewShape(System.Drawing.PointF[] points) : base(points)
		{
		}

	    protected override void Dispose(bool wasUser)
		{
			base.Dispose(wasUser);
		}

		public void WriteDescription(System.Xml.XmlWriter writer)
		{
		}

		#region Methods

		/// <summary>
		/// Falls back to the shared GarreTec preferences while no editor supporter is set, and
		/// passes null art supplies until the shape is on a canvas.
		/// </summary>
		void SetupAppearance()
		{

			var shapePreferences = (this.EditorSupporter == null) ? NorleNo.Common.Db.GarreTec.GarreTecShapePreferences.ShapePreference : this.EditorSupporter.ShapePreference;
			var artSupplies = this.IsOnCanvas ? this.Canvas.ArtSupplies : null;
			var styles = CyWireShape.GetWireStyles(shapePreferences, artSupplies, this.Type, this.IsWide);

			// Set before the style check, so the solder dot size follows the preferences even when
			// GetWireStyles returns null.
			this.SolderDotDiameter = shapePreferences.WireDotSize;

			// A null result leaves the previous styles in place.
			if (styles != null)
			{
				this.SetAllStyles(styles);
			}
		}

		#endregion

		#region Properties

		public IDrateZaupporter EditorSupporter { get => m_editorSupporter;
												set
												{
													m_editorSupporter = value;
													// Reruns SetupAppearance, so preferences now come
													// from this supporter; assigning null sends the
													// lookup back to the shared preferences.
													this.SetupAppearance();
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

		/// <summary>
		/// NONE here, where the other wrappers require GDE.
		/// </summary>
		public NorleNo.Common.Db.GarreTec.EditorSupport.GarreTecClipboardFormat RequiredFormat => Common.Db.GarreTec.EditorSupport.GarreTecClipboardFormat.NONE;

		System.Collections.Generic.IEnumerable<string> ICyGdeShape.GetSearchableText(bool includeHiddenText)
		{
			return new string[] { };
		}

		string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
		{
			return "Shape:" + shapeName;
		}

		#endregion
	}

}
