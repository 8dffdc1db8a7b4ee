/*
 * Row header cells: a horizontal gradient background and a border. The inherited style combines
 * the cell's own style with the table's default row-header style and is cached until marked dirty.
 * Errors show only when the table's ShowRowErrors is set. The glyph subclass draws a status image
 * at the left, for the row being edited, holding the current cell or being a placeholder, and
 * shifts the remaining content right.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace NorleNo.Common.Base.Controls
{
	public class CyTableViewRowHeaderCell : CyTableViewHeaderCell
	{

		protected override void DrawBackground(Graphics g, Rectangle clipBounds, CyTableViewStyle style)
		{
			var paramBackColor = this.GetBackColor(style);
			// LinearGradientBrush cannot be built from a rectangle with zero width or height, so
			// empty cells are skipped.
			if (this.BoundsWidth > 0 && this.BoundsHeight > 0)
			{
				const float GRADIENT_ANGLE = 180;
				using (Brush br = new LinearGradientBrush(this.Bounds, paramBackColor, Color.White, GRADIENT_ANGLE))
				{
					g.FillRectangle(br, this.Bounds);
				}
			}
		}

		protected override void DrawBorder(Graphics g, Rectangle clipBounds, CyTableViewStyle style)
		{
			// Solid left and right lines, no top, and a bottom line in the style's border style.
			ControlPaint.DrawBorder(g,
				this.Bounds,
				style.BorderColor, 1, ButtonBorderStyle.Solid, style.BorderColor, 0, ButtonBorderStyle.None,
				style.BorderColor, 1, ButtonBorderStyle.Solid, style.BorderColor, 1, style.BorderStyle);
		}

		internal override CyTableViewBase.CyCoordinateSystem CoordinateSystem
		{
			get
			{
				if (this.OwningRow.Frozen)
				{
					return CyTableViewBase.CyCoordinateSystem.Client;
				}
				else
				{
					return CyTableViewBase.CyCoordinateSystem.HFrozen;
				}
			}
		}

		public override bool Frozen
		{
			get
			{
				return true;
			}
		}

		public override bool Displayed
		{
			get
			{
				return base.Displayed && OwningTable.ColumnHeadersVisible;
			}
		}

		
		private CyTableViewStyle m_inheritedStyleCache;

		public override CyTableViewStyle InheritedStyle
		{
			get
			{
				// Recomputed only while InheritedStyleDirty is set; without an owning table the
				// cell's own style is used alone.
				if (this.InheritedStyleDirty)
				{
					CyTableViewStyle inheritedStyle = this.Style;
					if (this.OwningTable != null)
					{
						inheritedStyle = CyTableViewElement.CombineStyles(inheritedStyle, this.OwningTable.DefaultRowHeadersStyle);
					}
					this.m_inheritedStyleCache = inheritedStyle;
					this.InheritedStyleDirty = false;
				}
				return this.m_inheritedStyleCache;
			}
		}

		protected internal override bool ShowErrors
		{
			get
			{
				// False when the cell has no owning table.
				return this.OwningTable != null && this.OwningTable.ShowRowErrors;
			}
		}		
	}

	public class CyTableViewRowGlyphHeaderCell : CyTableViewRowHeaderCell
	{
		private const int m_spaceBeforeGlyph = 5;
		/// <summary>
		/// Taken from the current-row image at construction and used to lay out every glyph.
		/// </summary>
		private readonly Size m_glyphSize;

		/// <summary>
		/// Loaded once per type and shared by every instance.
		/// </summary>
		private static Image m_rowContainsCurrentCellImage = CyCmBaseResources.RowSelectedImage;
		private static Image m_rowNewAndContainsCurrentCellImage = CyCmBaseResources.RowNewAndSelectedImage;
		private static Image m_rowNewImage = CyCmBaseResources.RowNewImage;
		private static Image m_rowEditImage = CyCmBaseResources.RowEditImage;
		public CyTableViewRowGlyphHeaderCell()
		{
			m_glyphSize = m_rowContainsCurrentCellImage.Size;  
		}
		protected override void DrawBorder(Graphics g, Rectangle clipBounds, CyTableViewStyle style)
		{
			ControlPaint.DrawBorder(g,
				this.Bounds,
				style.BorderColor, 1, ButtonBorderStyle.Solid, style.BorderColor, 0, ButtonBorderStyle.None,
				style.BorderColor, 1, ButtonBorderStyle.Solid, style.BorderColor, 1, style.BorderStyle);
		}

		protected override void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
		{
			Rectangle glyphBounds = this.CalcGlyphBounds(contentBounds);

			// Content starts at the glyph's right edge and loses only the glyph width; e.g.
			// content X 0, width 40 and a 9-wide glyph put the glyph at 5 to 14 and the rest at
			// 14, width 31.
			Rectangle regBounds = new Rectangle(glyphBounds.Right, contentBounds.Y, contentBounds.Width - glyphBounds.Width, contentBounds.Height);

			Image glyphImage = this.GetGlyph();
			if (glyphImage != null)
			{
				g.DrawImage(glyphImage, glyphBounds);
			}
			base.DrawContents(g, clipBounds, regBounds, style);
		}

		private Image GetGlyph()
		{
			var paramCurrentCell = this.OwningTable.CurrentCell;
			// In the row holding the current cell (unless AlwaysDisplayInactive), a dirty current
			// cell shows the edit image, else a placeholder shows new-and-current, else current.
			// Any other row shows the new image only if it is the placeholder.
			if (paramCurrentCell != null && paramCurrentCell.OwningRow == this.OwningRow && !AlwaysDisplayInactive)
			{
				if (this.OwningTable.IsCurrentCellDirty)
				{
					return m_rowEditImage;
				}
				else
				{
					if (this.OwningRow.IsPlaceholder)
					{
						return m_rowNewAndContainsCurrentCellImage;
					}
					else
					{
						return m_rowContainsCurrentCellImage;
					}
				}
			}
			else
			{
				if (this.OwningRow.IsPlaceholder)
				{
					return m_rowNewImage;
				}
				else
				{
					return null;
				}
			}
		}

		private Size GlyphSize
		{
			get
			{
				return m_glyphSize;
			}
		}

		private Rectangle CalcGlyphBounds(Rectangle contentBounds)
		{
			// Centred vertically with integer division; e.g. height 22 and a 16-high glyph place
			// it 3 pixels down.
			Rectangle glyphBounds = new Rectangle(contentBounds.Left + m_spaceBeforeGlyph, contentBounds.Y + ((contentBounds.Height - this.GlyphSize.Height) / 2), this.GlyphSize.Width, this.GlyphSize.Height);
			return glyphBounds;
		}

	
		public override Size GetPrefferedContentSize(Graphics g, int widthRestriction, int heightRestriction, CyTableViewStyle style)
		{
			Rectangle glyphBounds = this.CalcGlyphBounds(this.ContentBounds);

			int innerWidthRestriction = widthRestriction;
			// Glyph width and gap come off a real limit and are added back afterwards; -1 stays
			// unrestricted.
			if (innerWidthRestriction != -1)
			{
				innerWidthRestriction -= glyphBounds.Width;
				innerWidthRestriction -= m_spaceBeforeGlyph;
			}

			Size innerSize = base.GetPrefferedContentSize(g, innerWidthRestriction, heightRestriction, style);

			innerSize.Width += glyphBounds.Width;
			innerSize.Width += m_spaceBeforeGlyph;

			return innerSize;
		}
		
	}
}
