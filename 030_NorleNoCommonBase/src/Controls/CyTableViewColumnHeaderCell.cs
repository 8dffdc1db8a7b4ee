/*
 * Draws and measures column header cells. The base cell fills a vertical gradient, and when its
 * column is the table's sorted column it draws an ascending or descending image at the right edge.
 * It narrows the content bounds by that image's width so text stays clear of it. Its inherited
 * style combines its own style with the table's default column-header style and is cached until
 * marked dirty. The split subclass reserves a drop-down strip at the content's right, tracks
 * whether the mouse is over it and opens its menu there on a left click; clicks outside that strip
 * still count as sort clicks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace NorleNo.Common.Base.Controls
{
	public class CyTableViewColumnHeaderCell : CyTableViewHeaderCell
	{

		public CyTableViewColumnHeaderCell() : this(string.Empty)
		{
		}

		public CyTableViewColumnHeaderCell(string text)
		{
			this.Text = text;
		}

		public Rectangle SortGlyphBounds { get; set; }

		public override bool Frozen
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Hidden also while the table hides column headers; OwningTable is used unchecked.
		/// </summary>
		public override bool Displayed
		{
			get
			{
				return base.Displayed && OwningTable.ColumnHeadersVisible;
			}
		}

		protected virtual void DrawSortGlyph(Graphics g, Rectangle clipBounds, Rectangle glyphBounds, Image glyphImage)
		{
			g.DrawImageUnscaledAndClipped(glyphImage, glyphBounds);
		}

		protected override void DrawBackground(Graphics g, Rectangle clipBounds, CyTableViewStyle style)
		{
			var paramBackColor = this.GetBackColor(style);
			// LinearGradientBrush cannot be built from a rectangle with zero width or height, so
			// empty cells are skipped.
			if (this.BoundsWidth > 0 && this.BoundsHeight > 0)
			{
				const float GRADIENT_ANGLE = -90;
				using (Brush br = new LinearGradientBrush(this.Bounds, paramBackColor, Color.White, GRADIENT_ANGLE))
				{
					g.FillRectangle(br, this.Bounds);
				}
			}
		}

		/// <summary>
		/// Loaded once per type and shared by every instance.
		/// </summary>
		private static readonly Image m_ascendingImage = CyCmBaseResources.AscendingImage;
		private static readonly Image m_descendingImage = CyCmBaseResources.DescendingImage;


		protected override void DrawBorder(Graphics g, Rectangle clipBounds, CyTableViewStyle style)
		{
			// Sides in left, top, right, bottom order: no left line, a solid top and bottom, and a
			// right line in the style's border style.
			ControlPaint.DrawBorder(
				g,
				this.Bounds,
				style.BorderColor, 0, ButtonBorderStyle.None, style.BorderColor, 1, ButtonBorderStyle.Solid, style.BorderColor, 1, style.BorderStyle, style.BorderColor, 1, ButtonBorderStyle.Solid);
		}

		/// <summary>
		/// Routes through a virtual hook so subclasses can reshape the content area before it is
		/// stored.
		/// </summary>
		protected internal override void SetContentBounds(int x, int y, int width, int height)
		{
			var paramResult = this._setContentBounds(x, y, width, height);
			base.SetContentBounds(paramResult.X, paramResult.Y, paramResult.Width, paramResult.Height);
		}

		protected virtual Rectangle _setContentBounds(int x, int y, int width, int height)
		{
			// When a glyph shows, content narrows by its width, e.g. 100 wide with an 8-wide glyph
			// leaves 92. Without one, SortGlyphBounds becomes a zero-size rectangle at the right
			// edge.
			Image sortGlyph = this.GetSortGlyph(this.SortGlyphDirection);
			if (sortGlyph != null)
			{
				this.SortGlyphBounds = this.CalcSortGlyphBounds(sortGlyph.Size);
				return new Rectangle(x, y, width - sortGlyph.Width, height);
			}
			this.SortGlyphBounds = this.CalcSortGlyphBounds(Size.Empty);
			return new Rectangle(x, y, width, height);
		}

		protected override void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
		{
			// Text is drawn first and the glyph after it; glyph bounds are recomputed from the
			// current Bounds, not read from SortGlyphBounds.
			base.DrawContents(g, clipBounds, contentBounds, style);
			Image sortGlyph = this.GetSortGlyph(this.SortGlyphDirection);
			if (sortGlyph != null)
			{
				Rectangle sortGlyphBounds = this.CalcSortGlyphBounds(sortGlyph.Size);
				this.DrawSortGlyph(g, clipBounds, sortGlyphBounds, sortGlyph);
			}
		}

		internal override CyTableViewBase.CyCoordinateSystem CoordinateSystem
		{
			get
			{
				if (this.OwningTable.Columns[this.ColumnIndex].Frozen)
				{
					return CyTableViewBase.CyCoordinateSystem.Client;
				}
				else
				{
					return CyTableViewBase.CyCoordinateSystem.VFrozen;
				}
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
						inheritedStyle = CyTableViewElement.CombineStyles(inheritedStyle, this.OwningTable.DefaultColumnHeadersStyle);
					}
					this.m_inheritedStyleCache = inheritedStyle;
					this.InheritedStyleDirty = false;
				}
				return this.m_inheritedStyleCache;
			}
		}

		public CyTableViewSortDirection SortGlyphDirection
		{
			// Only the column the table sorts by reports the table's SortOrder; every other
			// column, and a cell without a table, reports None.
			get
			{
				if (this.OwningTable != null)
				{
					if (this.OwningTable.SortedColumn != null && this.OwningTable.SortedColumn.Index == this.ColumnIndex)
					{
						return this.OwningTable.SortOrder;
					}
				}
				return CyTableViewSortDirection.None;
			}
		}

		/// <summary>
		/// Null for None and any unlisted value, which callers treat as no glyph.
		/// </summary>
		protected virtual Image GetSortGlyph(CyTableViewSortDirection direction)
		{
			switch (direction)
			{
				case CyTableViewSortDirection.None:
					return null;
				case CyTableViewSortDirection.Ascending:
					return m_ascendingImage;
				case CyTableViewSortDirection.Descending:
					return m_descendingImage;
			}
			return null;
		}

		public override Size GetPrefferedContentSize(Graphics g, int widthRestriction, int heightRestriction, CyTableViewStyle style)
		{
			// -1 means unrestricted and becomes int.MaxValue.
			var maxWidth = (widthRestriction == -1) ? int.MaxValue : widthRestriction;
			var maxHeight = (heightRestriction == -1) ? int.MaxValue : heightRestriction;
			Size maxSize = new Size(maxWidth, maxHeight);
			Rectangle contentBounds = this.ContentBounds;
			Rectangle layoutRect = new Rectangle(contentBounds.Location, maxSize);
			Size textSize = CyTableViewTextCell.CyTextInfo.CalculatePreferredSize(g, this.Text, style, layoutRect);
			Image sortGlyph = this.GetSortGlyph(this.SortGlyphDirection);
			if (sortGlyph != null)
			{
				textSize.Width += sortGlyph.Width;
			}
			// Height uses SortGlyphBounds as last stored by SetContentBounds, not the current
			// glyph.
			textSize.Height = Math.Max(textSize.Height, this.SortGlyphBounds.Height);
			return textSize;
		}

		protected virtual Rectangle CalcSortGlyphBounds(Size sortGlyphSize)
		{
			Rectangle sortGlyphBounds;
			Rectangle bounds = this.Bounds;
			// Right-aligned at the cell's right edge, then centred against a rectangle of the same
			// X and width but full cell height, so only its vertical position can change.
			sortGlyphBounds = new Rectangle(bounds.Right - sortGlyphSize.Width, this.Bounds.Top, sortGlyphSize.Width, sortGlyphSize.Height);
			sortGlyphBounds = CyBasic.CenterRectOnRect(sortGlyphBounds, new Rectangle(sortGlyphBounds.X, sortGlyphBounds.Y, sortGlyphBounds.Width, this.Bounds.Height));
			return sortGlyphBounds;
		}

	}

	public class CyTableViewSplitColumnHeaderCell : CyTableViewColumnHeaderCell
	{
		/// <summary>
		/// The drop-down strip is 10 pixels wide and its arrow 5 by 5.
		/// </summary>
		private const int SplitWidth = 10;
		private const int SplitArrowSize = 5;

		/// <summary>
		/// Whether the mouse is over the split strip; a change triggers a repaint, and a click
		/// opens the menu only while it is set.
		/// </summary>
		private bool m_hot;
		private ContextMenuStrip m_menuStrip;
		public CyTableViewSplitColumnHeaderCell()
		{
			m_menuStrip = new ContextMenuStrip();
			m_menuStrip.Renderer = new ToolStripSystemRenderer();
			this.DropDownEnabled = true;
		}

		public bool DropDownEnabled { get; set; }

		public ToolStripItemCollection Items
		{
			get
			{
				return m_menuStrip.Items;
			}
		}

		public void CloseMenu()
		{
			m_menuStrip.Close();
		}

		private Rectangle CalcSplitBounds(Rectangle contentBounds)
		{
			Rectangle rect;

			// Empty when the drop-down is disabled or the menu has no items, which turns off the
			// strip everywhere.
			if (this.DropDownEnabled && this.Items.Count > 0)
			{
				rect = new Rectangle(contentBounds.Right - SplitWidth, contentBounds.Y, SplitWidth, contentBounds.Height);
			}
			else
			{
				rect = Rectangle.Empty;
			}

			return rect;
		}

		private Rectangle CalcSplitHitBounds(Rectangle contentBounds)
		{
			Rectangle rect;

			if (this.DropDownEnabled && this.Items.Count > 0)
			{
				// Same left edge as the drawn strip but reaching the cell's outer right edge; e.g.
				// content right 95 and cell right 100 give a hit strip from 85 to 100.
				rect = new Rectangle(contentBounds.Right - SplitWidth, contentBounds.Y, this.Bounds.Right - (contentBounds.Right - SplitWidth), contentBounds.Height);
			}
			else
			{
				rect = Rectangle.Empty;
			}

			return rect;
		}

		protected override void OnMouseMove(CyTableViewMouseEventArgs e)
		{
			// The client point is converted into this cell's coordinate system before testing
			// against its bounds.
			Point p = this.OwningTable.PointFromClient(e.Location, this.CoordinateSystem);
			Rectangle splitBounds = this.CalcSplitHitBounds(this.ContentBounds);
			bool hot = splitBounds.Contains(p);
			if (hot != m_hot)
			{
				m_hot = hot;
				this.OwningTable.Invalidate(this);
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseClick(CyTableViewMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && m_hot && this.DropDownEnabled && this.Items.Count > 0)
			{
				// The menu opens below the cell's bottom-left corner, in the table control's
				// coordinates.
				var p = new Point(this.Bounds.Left, this.Bounds.Bottom);
				m_menuStrip.Show(this.OwningTable, p);
			}
			base.OnMouseClick(e);
		}

		protected override void OnMouseLeave()
		{
			if (m_hot)
			{
				m_hot = false;
				this.OwningTable.Invalidate(this);
			}
			base.OnMouseLeave();
		}

		protected override void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
		{
			if (this.DropDownEnabled && this.Items.Count > 0)
			{
				Rectangle splitBounds = this.CalcSplitBounds(contentBounds);
				Rectangle splitArrowBounds = CyBasic.CenterRectOnRect(new Rectangle(0, 0, SplitArrowSize, SplitArrowSize), splitBounds);
				Rectangle innerBounds = new Rectangle(contentBounds.X, contentBounds.Y, contentBounds.Width - splitBounds.Width, contentBounds.Height);
				
				Rectangle splitLineBounds = new Rectangle(splitBounds.X, splitBounds.Y + 3, splitBounds.Width, splitBounds.Height - 6);

				ControlPaint.DrawBorder(
					g,
					splitLineBounds, style.BorderColor, 1, ButtonBorderStyle.Solid, style.BorderColor, 0, ButtonBorderStyle.None,
					style.BorderColor, 0, ButtonBorderStyle.None, style.BorderColor, 0, ButtonBorderStyle.None
				);

				this.DrawDownArrow(g, splitArrowBounds);

				// The remaining content, including text and any sort glyph, is drawn left of the
				// strip.
				base.DrawContents(g, clipBounds, innerBounds, style);
			}
			else
			{
				base.DrawContents(g, clipBounds, contentBounds, style);
			}
		}

		private void DrawDownArrow(Graphics g, Rectangle bounds)
		{
			// Downward triangle: top-left, top-right, bottom centre, with the start repeated to
			// close it.
			g.FillPolygon(Brushes.Black, new Point[] {
				bounds.Location,
				new Point(bounds.Right, bounds.Top),
				new Point(bounds.Left + (bounds.Width / 2), bounds.Bottom),
				bounds.Location,
			});
		}

		public override Size GetPrefferedContentSize(Graphics g, int widthRestriction, int heightRestriction, CyTableViewStyle style)
		{
			Rectangle splitBounds = this.CalcSplitBounds(this.ContentBounds);
			int innerWidthRestriction = widthRestriction;
			// The split width is subtracted from a real limit and added back afterwards; -1 stays
			// unrestricted.
			if (innerWidthRestriction != -1)
			{
				innerWidthRestriction -= splitBounds.Width;
			}
			Size innerSize = base.GetPrefferedContentSize(g, innerWidthRestriction, heightRestriction, style);

			innerSize.Width += splitBounds.Width;
			return innerSize;
		}

		protected internal override bool ClickHereCausesSort(Point clientPt)
		{
			// Clicks inside the split hit strip open the menu rather than sorting.
			Rectangle splitBounds = this.CalcSplitHitBounds(this.ContentBounds);
			Rectangle innerBounds = this.ClientBounds();
			innerBounds.Width -= splitBounds.Width;
			return innerBounds.Contains(clientPt);
		}
	}
}
