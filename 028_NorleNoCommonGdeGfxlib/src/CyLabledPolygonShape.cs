/*
 * Draws a text label over a polygon shape and keeps the label lined up with the polygon as it is
 * flipped, rotated, moved or scaled. The label is laid out once, in a rectangle copied from
 * EditBounds at construction. Each later geometric operation is appended to a label matrix, which
 * pvt_Draw puts in front of the view transform. Font family, string format and style are not
 * archived directly. Two sets of serialization hooks rebuild them, one through a helper object and
 * one through named custom fields, and both recreate the Font afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using NorleNo.Common.Base;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace NorleNo.Common.GdeGfxlib {
	[CySerializable(Version = 1), Guid("3FD576BB-DC99-4af1-8569-1ACD174BFEF9"), CyTypeMapper]
	public class CyLabledPolygonShape : CyPolygonShape {
		#region Construction
		/// <summary>
		/// Archive constructor: the family, format, style and font stay unset here until one of the
		/// deserialization fixups below rebuilds them.
		/// </summary>
		protected CyLabledPolygonShape(CyArchiver ar)
			: base(ar) {
		}


		public CyLabledPolygonShape(PointF[] points, string text, float emSize, FontFamily family, StringFormat format,
			FontStyle style)
			: base(points) {
			CommonInit(text, emSize, family, format, style);
		}

		/// <summary>
		/// Runs after the base constructor, so EditBounds already covers the polygon points; the
		/// label rectangle is copied from it and stays fixed, and later changes go into the label
		/// matrix instead.
		/// </summary>
		private void CommonInit(string text, float emSize, FontFamily family,
			StringFormat format, FontStyle style) {
			m_labelText = text;
			m_emSize = emSize;
			m_family = family;
			m_format = format;
			m_style = style;
			m_font = new Font(m_family, m_emSize, m_style);
			m_textTransform = new CyMatrix();
			m_creationBounds = new CyRectangleF(EditBounds);
		}
		#endregion

		#region Properties
		public Color LabelColor {
			get {
				return m_labelColor;
			}
			set {
				m_labelColor = value;
				// Asks for a repaint so the new color shows, passing the identity matrix.
				pvt_Refresh(CyGfxMethods.IdentityMatrix);
			}
		}

		public Font LabelFont {
			get {
				return m_font;
			}
		}

		private Matrix Transform {
			get {
				return m_textTransform.Matrix;
			}
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Append makes this flip act after every operation already in Transform, so operations add
		/// up in the order they were applied; a move by (5, 0) followed by this flip mirrors the
		/// text that was already shifted.
		/// </summary>
		public override void pvt_SingleFlipHorizontalAt(PointF pt) {
			Matrix m = GetMatrixFlipHorizontalAt(pt);
			Transform.Multiply(m, MatrixOrder.Append);
			base.pvt_SingleFlipHorizontalAt(pt);
		}
		public override void pvt_SingleFlipVerticalAt(PointF pt) {
			Matrix m = GetMatrixFlipVerticalAt(pt);
			Transform.Multiply(m, MatrixOrder.Append);
			base.pvt_SingleFlipVerticalAt(pt);
		}
		public override void pvt_SingleRotateAt(float degrees, PointF center) {
			Matrix m = GetMatrixRotateAt(degrees, center);
			Transform.Multiply(m, MatrixOrder.Append);
			base.pvt_SingleRotateAt(degrees, center);
		}
		public override void pvt_SingleMoveBy(float deltaX, float deltaY) {
			Matrix m = GetMatrixMoveBy(deltaX, deltaY);
			Transform.Multiply(m, MatrixOrder.Append);
			base.pvt_SingleMoveBy(deltaX, deltaY);
		}
		public override void pvt_SingleScaleAt(float scaleX, float scaleY, PointF center) {
			Matrix m = GetMatrixScaleAt(scaleX, scaleY, center);
			Transform.Multiply(m, MatrixOrder.Append);
			base.pvt_SingleScaleAt(scaleX, scaleY, center);
		}
		/// <summary>
		/// The outline is drawn first, so the label appears on top of it.
		/// </summary>
		public override void pvt_Draw(PaintEventArgs e, CyStyle style) {
			base.pvt_Draw(e, style);
			if (Visible) {
				GraphicsState state = e.Graphics.Save();
				// Graphics.Transform returns a copy, so the combined matrix has to be assigned
				// back. Prepend sends label coordinates through the label matrix first and the
				// view transform second: with a label move of (10, 0) and a view scale of 2, the
				// point (0, 0) ends at (20, 0).
				Matrix m = e.Graphics.Transform;
				m.Multiply(Transform, MatrixOrder.Prepend);
				e.Graphics.Transform = m;

				using (SolidBrush brush = new SolidBrush(LabelColor)) {
					e.Graphics.DrawString(m_labelText, m_font, brush, m_creationBounds.RectangleF, m_format);
				}
				// Restoring the saved state stops the label matrix from affecting anything drawn
				// after this shape.
				e.Graphics.Restore(state);
			}
		}
		#endregion

		#region Serialization
		[CyOnBeforeSerializationV2]
		private void BeforeSerializeV2(CyArchiver ar) {
			// The helper carries the family name, style and format through a V2 write in place of
			// the fields marked CyNonSerializable, and it is cleared again once writing ends.
			m_serData = new CyTextShapeSerHelper(m_family.Name, m_style, m_format);
		}


		[CyOnAfterSerializationV2]
		private void AfterSerializeV2(CyArchiver ar) {
			m_serData = null;
		}


		[CyOnDeserializationFixupV2]
		private void DeserializeFixupV2(CyInstanceDesc id, CyClassDesc cd) {
			// m_emSize is archived directly, so the font can be recreated as soon as the family
			// and style are restored from the helper.
			TryCreateFotFamily(m_serData.m_familyName);

			m_style = m_serData.m_style;
			m_format = m_serData.m_format.GetFormat();
			m_font = new Font(m_family, m_emSize, m_style);
			
			m_serData = null;
		}


		[CyOnBeforeSerialization]
		private void BeforeSerialize(CyInstanceDesc id, CyClassDesc cd) {
			// Enums are stored as name strings, so flag combinations survive as comma lists; Bold
			// plus Italic is written as "Bold, Italic", and Enum.Parse in DeserializeFixup turns
			// it back into both flags.
			id.SetCustomField(cd, "family_data", (object)m_family.Name.ToCharArray());
			id.SetCustomField(cd, "format_data_alignment",
				(object)m_format.Alignment.ToString());
			id.SetCustomField(cd, "format_data_flags",
				(object)m_format.FormatFlags.ToString());
			id.SetCustomField(cd, "format_data_hotkey",
				(object)m_format.HotkeyPrefix.ToString());
			id.SetCustomField(cd, "format_data_lineAlign",
				(object)m_format.LineAlignment.ToString());
			id.SetCustomField(cd, "format_data_trimming",
				(object)m_format.Trimming.ToString());
			id.SetCustomField(cd, "font_style", (object)m_style.ToString());
		}


		[CyOnDeserializationFixup]
		private void DeserializeFixup(CyInstanceDesc id, CyClassDesc cd) {
			string tempData =
				new string((char[])id.GetCustomField(cd, "family_data"));

			TryCreateFotFamily(tempData);
			// A new StringFormat starts with default settings, and each stored property below
			// overwrites one of them; a name that does not parse makes Enum.Parse throw.
			m_format = new StringFormat();
			string tempFormatData = (string)id.GetCustomField(cd,
				"format_data_alignment");
			m_format.Alignment = (StringAlignment)Enum.Parse(typeof(StringAlignment),
				tempFormatData);

			tempFormatData = (string)id.GetCustomField(cd,
				"format_data_flags");
			m_format.FormatFlags = (StringFormatFlags)Enum.Parse(
				typeof(StringFormatFlags), tempFormatData);

			tempFormatData = (string)id.GetCustomField(cd,
				"format_data_hotkey");
			m_format.HotkeyPrefix = (System.Drawing.Text.HotkeyPrefix)Enum.Parse(
				typeof(System.Drawing.Text.HotkeyPrefix), tempFormatData);

			tempFormatData = (string)id.GetCustomField(cd,
				"format_data_lineAlign");
			m_format.LineAlignment = (StringAlignment)Enum.Parse(
				typeof(StringAlignment), tempFormatData);

			tempFormatData = (string)id.GetCustomField(cd,
				"format_data_trimming");
			m_format.Trimming = (StringTrimming)Enum.Parse(typeof(StringTrimming),
				tempFormatData);


			tempFormatData = (string)id.GetCustomField(cd, "font_style");
			m_style = (FontStyle)Enum.Parse(typeof(FontStyle), tempFormatData);
			
			m_font = new Font(m_family, m_emSize, m_style);
		}


		/// <summary>
		/// Trys to parse family to get rid of likely "Excepion was thrown: " getting deserialized.
		/// </summary>
		private void TryCreateFotFamily(string requiredFontFamily) {
			// The FontFamily constructor throws when the named family is not available. In that
			// case the requested name goes to SubstitutedFonts, the generic sans serif family is
			// used instead, and its name goes to ReplaceFont.
			try {
				m_family = new FontFamily(requiredFontFamily);
			} catch {
				SubstitutedFonts = requiredFontFamily;
				m_family = new FontFamily(FontFamily.GenericSansSerif.Name);
				ReplaceFont = m_family.Name;
			}
		}
		#endregion
		#region Fields
		private string m_labelText;
		private float m_emSize;
		/// <summary>
		/// Holds every flip, rotation, move and scale applied to the label since construction.
		/// </summary>
		private CyMatrix m_textTransform;
		private CyRectangleF m_creationBounds;

		/// <summary>
		/// These four are not archived and are rebuilt by the deserialization fixups.
		/// </summary>
		[CyNonSerializable] private FontFamily m_family;
		[CyNonSerializable] private StringFormat m_format;
		[CyNonSerializable] private FontStyle m_style;
		[CyNonSerializable] private Font m_font;
		/// <summary>
		/// Holds data only during a V2 write, or between reading and fixup.
		/// </summary>
		private CyTextShapeSerHelper m_serData;
		[CyNonSerializable]
		private Color m_labelColor = Color.Black;
		#endregion
	}
}
