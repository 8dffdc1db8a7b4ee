/*
 * Adapts the graphics library's table shape to the GarreTec editor as an ICyGdeShape and
 * ICyGdeFormatShape. Its main work is the description output: the table's bounds, then a Cells
 * element with the text of each occupied cell. Preferences are refreshed by visiting the child
 * shapes, but the editor supporter is only stored and is not handed to them. Size and location
 * editing is delegated to CyGdeFormatShapeHelper.
 */
namespace NorleNo.Common.Db.GarreTec
{

	[System.Diagnostics.DebuggerDisplay("")]
		[System.Runtime.InteropServices.Guid("61FE9042-FCAA-4121-A876-8AF5B180836F"), NorleNo.Common.Base.CySerializable(Version=1), NorleNo.Common.Base.CyTypeMapper]
	public class CyGdeTableShape : NorleNo.Common.GdeGfxlib.CyTableShape, ICyGdeFormatShape, ICyGdeShape, System.IDisposable, NorleNo.Common.Base.ICyPropEdit
	{

		#region Fields

		/// <summary>
		/// Not assigned by any constructor here, so it is null until Framework is set.
		/// </summary>
		[NorleNo.Common.Base.CyNonSerializable]
		private NorleNo.Framework.NorleNoFramework m_framework;

		[NorleNo.Common.Base.CyNonSerializable]
		private IDrateZaupporter m_editorSupporter;

		#endregion

	    protected CyGdeTableShape(NorleNo.Common.Base.CyArchiver ar) : base(ar)
		{
		}

		/// <summary>
		/// Packs x and y into a PointF and chains to the location constructor.
		/// </summary>
		public CyGdeTableShape(float x, float y, System.Collections.Generic.IEnumerable<NorleNo.Common.GdeGfxlib.CyTableShape.CyTableShapeColumnInfo> columns, System.Collections.Generic.IEnumerable<NorleNo.Common.GdeGfxlib.CyTableShape.CyTableShapeRowInfo> rows, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, NorleNo.Common.GdeGfxlib.CyTableShape.CyTableShapeCell>> cells) : this(new System.Drawing.PointF(x, y), columns, rows, cells)
		{
		    
		}

		/// <summary>
		/// Passes the location, the column and row info and the nested cell dictionary straight to
		/// the base.
		/// </summary>
		public CyGdeTableShape(System.Drawing.PointF location, System.Collections.Generic.IEnumerable<NorleNo.Common.GdeGfxlib.CyTableShape.CyTableShapeColumnInfo> columns, System.Collections.Generic.IEnumerable<NorleNo.Common.GdeGfxlib.CyTableShape.CyTableShapeRowInfo> rows, System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, NorleNo.Common.GdeGfxlib.CyTableShape.CyTableShapeCell>> cells) : base(location, columns, rows, cells)
		{
		}

		protected CyGdeTableShape(CyGdeTableShape src, NorleNo.Common.Base.ICyCloneHelper helper) : base(src, helper)
		{
		}

		[NorleNo.Common.Base.CyClonerV2]
		private CyGdeTableShape Cloner(NorleNo.Common.Base.ICyCloneHelper helper)
		{
			var retVal = new CyGdeTableShape(this, helper);
			return retVal;
		}

	    protected override void Dispose(bool wasUser)
		{
			base.Dispose(wasUser);
		}

		public void WriteDescription(System.Xml.XmlWriter writer)
		{
			CyDescriptionFileWriter.WriteDescription(writer, this, "TableShape", delegate
			{
				CyDescriptionFileWriter.WriteLocationElement(writer, this.EditBounds.Location);
				CyDescriptionFileWriter.WriteSizeElement(writer, this.EditBounds.Size);
				writer.WriteStartElement("Cells");
				// The counts are written as attributes before any Cell, so the grid size is
				// recorded even when most positions are empty.
				writer.WriteAttributeString("rowCount", this.RowCount.ToString());
				writer.WriteAttributeString("columnCount", this.ColumnCount.ToString());
				int r, c;
				NorleNo.Common.GdeGfxlib.CyTableShape.CyCellShape cell;
				// Rows form the outer loop, so cells come out in row-major order. In a 2 by 3
				// table with only row 1, column 0 filled, the output is rowCount 2, columnCount 3
				// and a single Cell.
				for (r = 0; r < this.RowCount; r++)
				{
					for (c = 0; c < this.ColumnCount; c++)
					{
						// GetCell takes the column first and the row second, the reverse of the
						// loop nesting.
						cell = this.GetCell(c, r);
						// Empty positions, where GetCell returns null, produce no element.
						if (cell != null)
						{
							writer.WriteStartElement("Cell");
							// Row and column come from the cell itself, not from the loop
							// counters.
							writer.WriteAttributeString("row", cell.Row.ToString());
							writer.WriteAttributeString("column", cell.Column.ToString());
							writer.WriteAttributeString("text", cell.Text);
							writer.WriteEndElement();
						}
					}
				}
				writer.WriteEndElement();
			});
		}

		/// <summary>
		/// Update anything this is displaying by using the visual preferences.
		/// </summary>
		/// <remarks>
		/// The colors, fonts, art styles, etc, etc, etc. use the new Editor's preferences.
		/// </remarks>
		public override void UpdateFromPreferences()
		{
			// The base implementation is not called; each child shape refreshes itself.
			foreach (var shape in this.Shapes)
			{
				shape.UpdateFromPreferences();
			}
		}

		#region ICyGdeShape Members

		public virtual IDrateZaupporter EditorSupporter { get => m_editorSupporter;
													set
													{
														// Unlike the composite and grouped wrappers, the
														// value is not copied to child shapes.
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
		/// Descriptors for Size, X and Y, with Size checked against a negative side and a 0 by 0
		/// size.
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
			// Cell text is not reported here; it appears only in the description output.
			return new string[] { };
		}

		string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
		{
			return "Shape:" + shapeName;
		}

		#endregion
	}

}
