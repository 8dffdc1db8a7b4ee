/*
 * Corner cell where row and column headers meet: it starts with a light-gray, solid-bordered
 * style, fills a diagonal gradient from white toward its back color and draws all four border
 * sides. It is frozen, uses client coordinates, and inherits the table's DefaultCellStyle through
 * a cache kept until marked dirty.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;


namespace NorleNo.Common.Base.Controls
{
	public class CyTableViewTopLeftHeaderCell : CyTableViewHeaderCell
	{
		public CyTableViewTopLeftHeaderCell()
		{
			// The cell's own style; InheritedStyle combines it with the table's DefaultCellStyle.
			this.Style = new CyTableViewStyle();
			this.Style.BackColor = Color.LightGray;
			this.Style.BorderStyle = ButtonBorderStyle.Solid;
			this.Style.BorderColor = Color.LightGray;
			this.Style.ShowDisabledOnReadonly = false;
		}

		protected override void DrawBackground(Graphics g, Rectangle clipBounds, CyTableViewStyle style)
		{
			Color BackColor = this.GetBackColor(style);
			// The gradient ends half a cell beyond the bottom-right corner, so the corner itself
			// is only two-thirds of the way to the back color.
			using (var br = new LinearGradientBrush(this.Bounds.Location, new PointF(this.Bounds.Right + this.Bounds.Width / 2f, this.Bounds.Bottom + this.Bounds.Height / 2f), Color.White, BackColor) { })
			{
				g.FillRectangle(br, this.Bounds);
			}
		}

		protected override void DrawBorder(Graphics g, Rectangle clipBounds, CyTableViewStyle style)
		{
			// All four sides one pixel wide in the style's border color and border style.
			ControlPaint.DrawBorder(g,
				this.Bounds,
				style.BorderColor, 1, style.BorderStyle, style.BorderColor, 1, style.BorderStyle,
				style.BorderColor, 1, style.BorderStyle, style.BorderColor, 1, style.BorderStyle);
		}

		internal override CyTableViewBase.CyCoordinateSystem CoordinateSystem
		{
			get
			{
				return CyTableViewBase.CyCoordinateSystem.Client;
			}
		}

		public override bool Frozen
		{
			get
			{
				return true;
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
						inheritedStyle = CyTableViewElement.CombineStyles(inheritedStyle, this.OwningTable.DefaultCellStyle);
					}
					this.m_inheritedStyleCache = inheritedStyle;
					this.InheritedStyleDirty = false;
				}
				return this.m_inheritedStyleCache;
			}
		}
		
	}


}
