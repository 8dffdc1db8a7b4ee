/*
 * Wraps GDI+ texture and linear-gradient brushes as CyBrush objects so the CyArchiver serializer
 * can store, clone, compare and dispose them. The real brush sits in a field the archiver skips,
 * and hook methods rebuild it. In the V1 path, a before-serialization hook writes named custom
 * fields on the instance descriptor, and a fixup reads the same names back. In the V2 path, a hook
 * fills a nested SerData snapshot just before writing and clears it afterwards; the V2 fixup
 * rebuilds the brush from that snapshot and drops it. Colors travel as ARGB ints, images as BMP
 * bytes and transforms as six-float matrices.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib {
    #region CyTextureBrush
    // This is a CyBrush implementation for TextureBrush
    [Guid("208C0A9A-4CB9-4687-A3FB-252CC07F3557")]
    [CySerializable(Version=1, IsCapped=true)]
    [CyTypeMapper]
    public class CyTextureBrush : CyBrush {
        /// <summary>
        /// The archiver skips this field; the fixup hooks rebuild it from stored data. After the
        /// archiver-only constructor it stays null until one of those hooks runs.
        /// </summary>
        [CyNonSerializable]
        private TextureBrush m_brush;
        public override Brush Brush {
            get { return m_brush; }
        }
        // this constructor is ONLY for the serializer
        private CyTextureBrush(CyArchiver ar) {
        }
        /// <summary>
        /// Keeps the caller's brush reference rather than a copy. From then on this wrapper
        /// disposes it in Dispose(true).
        /// </summary>
        public CyTextureBrush(TextureBrush tb) {
            m_brush = tb;
        }

        /// <summary>
        /// This and the following constructors pass their arguments straight to the matching
        /// TextureBrush constructor. A dstRect picks the part of the image used as the tile, and a
        /// wrapMode sets how tiles repeat.
        /// </summary>
        public CyTextureBrush(Image bitmap) {
            m_brush = new TextureBrush(bitmap);
        }

        public CyTextureBrush(Image image, Rectangle dstRect) {
            m_brush = new TextureBrush(image, dstRect);
        }

        public CyTextureBrush(Image image, RectangleF dstRect) {
            m_brush = new TextureBrush(image, dstRect);
        }

        public CyTextureBrush(Image image, WrapMode wrapMode) {
            m_brush = new TextureBrush(image, wrapMode);
        }

        public CyTextureBrush(Image image, Rectangle dstRect, ImageAttributes imageAttr) {
            m_brush = new TextureBrush(image, dstRect, imageAttr);
        }

        public CyTextureBrush(Image image, RectangleF dstRect, ImageAttributes imageAttr) {
            m_brush = new TextureBrush(image, dstRect, imageAttr);
        }

        public CyTextureBrush(Image image, WrapMode wrapMode, Rectangle dstRect) {
            m_brush = new TextureBrush(image, wrapMode, dstRect);
        }

        public CyTextureBrush(Image image, WrapMode wrapMode, RectangleF dstRect) {
            m_brush = new TextureBrush(image, wrapMode, dstRect);
        }
        /// <summary>
        /// Clones the inner GDI+ brush, so the copy holds its own brush and disposing either
        /// wrapper leaves the other usable.
        /// </summary>
        public override object Clone() {
            var clone = new CyTextureBrush((TextureBrush)m_brush.Clone());
            return clone;
        }

        /// <summary>
        /// V2 snapshot of a texture brush: the image encoded as BMP bytes, the wrap mode, and the
        /// transform held as a CyMatrix. It exists only between the V2 before-serialization hook
        /// and the after-serialization or fixup hook.
        /// </summary>
        [Guid("7237CBCD-9806-46a4-8E84-9B1C0B8728F2")]
        [CySerializable(Version=1)]
        [CyTypeMapper]
        private class SerData {
            internal readonly byte[] m_bitmap;
            internal readonly WrapMode m_wrapMode;
            internal readonly CyMatrix m_transformElements;
            public SerData(byte[] bitmap, WrapMode wrapMode, Matrix transform) {
                m_bitmap = bitmap;
                m_wrapMode = wrapMode;
                m_transformElements = new CyMatrix(transform);
            }

            private SerData(CyArchiver ar) {
            }
        }

        // V2 of serialization
        private SerData m_serData;

        /// <summary>
        /// m_serData is the only brush state not marked non-serializable. It must therefore be
        /// filled here, before the archiver reads the fields.
        /// </summary>
        [CyOnBeforeSerializationV2]
        private void BeforeSerializationHookV2(CyArchiver ar) {
            m_serData = new SerData(GetBitmapBytes(), m_brush.WrapMode, m_brush.Transform);
        }
        /// <summary>
        /// Drops the snapshot once writing is done, so the encoded image bytes are not held for the
        /// life of the brush.
        /// </summary>
        [CyOnAfterSerializationV2]
        private void AfterSerializationHookV2(CyArchiver ar) {
            m_serData = null;
        }
        /// <summary>
        /// Runs after the archiver has restored m_serData, so the snapshot is already set when this
        /// reads it.
        /// </summary>
        [CyOnDeserializationFixupV2]
        private void DeserializationFixupV2(CyInstanceDesc inst, CyClassDesc oldCD) {
            // The stream is not disposed, because a Bitmap built from a stream needs that stream
            // for as long as the bitmap lives.
            var ms = new MemoryStream(m_serData.m_bitmap);
            // The wrap mode goes into the constructor, and the transform is set afterwards on the
            // new brush.
            m_brush = new TextureBrush(new Bitmap(ms), m_serData.m_wrapMode);
            m_brush.Transform = m_serData.m_transformElements.Matrix;
            m_serData = null;
        }

        // V1 of serialization
        [CyOnBeforeSerialization]
        private void BeforeSerialize(CyInstanceDesc id, CyClassDesc cd) {
            // Writes three custom fields. FixUp reads them back by exactly these key strings, so
            // renaming a key stops archives already written with the old name from loading.
            byte[] bitmap = GetBitmapBytes();
            id.SetCustomField(cd, "cytexturebrush_bitmap", bitmap);
            id.SetCustomField(cd, "cytexturebrush_wrapmode", m_brush.WrapMode);
            // Elements holds six floats in the order m11, m12, m21, m22, dx, dy. This is the same
            // order the Matrix constructor in FixUp takes them.
            id.SetCustomField(cd, "cytexturebrush_transform", m_brush.Transform.Elements);
        }
        /// <summary>
        /// Shared by the V1 and V2 writers. Both paths therefore store the image in the same BMP
        /// encoding.
        /// </summary>
        private byte[] GetBitmapBytes() {
            byte[] bitmap;
        	using (var ms = new MemoryStream()) {
                m_brush.Image.Save(ms, ImageFormat.Bmp);
                bitmap = ms.ToArray();
            }
            return bitmap;
        }

        [CyOnDeserializationFixup]
        private void FixUp(CyInstanceDesc id, CyClassDesc cd) {
            // The stream stays open for the same reason as in the V2 fixup.
            var ms = new MemoryStream((byte[])id.GetCustomField(cd, "cytexturebrush_bitmap"));
            m_brush = new TextureBrush(new Bitmap(ms), (WrapMode)id.GetCustomField(cd, "cytexturebrush_wrapmode"));
            float[] array = (float[])id.GetCustomField(cd, "cytexturebrush_transform");
            // For example, an identity transform is stored as {1, 0, 0, 1, 0, 0} and rebuilt here
            // into an identity matrix.
            m_brush.Transform = new Matrix(array[0], array[1], array[2], array[3], array[4], array[5]);
        }
        /// <summary>
        /// A null argument or another CyBrush subclass makes the as-cast yield null, so both return
        /// false before any brush comparison.
        /// </summary>
        public override bool Equals(CyBrush other) {
            var cyBrush = other as CyTextureBrush;
            if (cyBrush == null) {
                return false;
            }
            return Equals(m_brush, cyBrush.m_brush);
        }
        /// <summary>
        /// Both arguments are cast to TextureBrush; anything else becomes null. The result then
        /// depends only on what EqualsImpl_TextureBrush returns for the pair.
        /// </summary>
        public static bool Equals(Brush b1, Brush b2) {
            TextureBrush brush = b1 as TextureBrush;
            TextureBrush brush2 = b2 as TextureBrush;
            return EqualsImpl_TextureBrush(brush, brush2);
        }
        /// <summary>
        /// Only the image's physical size and the wrap mode feed the hash. For example, two
        /// different 16x16 images both tiled with WrapMode.Tile get the same hash, and Equals must
        /// separate them.
        /// </summary>
        public override int GetHashCode() {
            return ((int)m_brush.Image.PhysicalDimension.GetHashCode()) ^ ((int)m_brush.WrapMode.GetHashCode());
        }

        /// <summary>
        /// The inner brush is disposed only on an explicit Dispose (wasUser true). The base class
        /// is always called afterwards.
        /// </summary>
        protected override void Dispose(bool wasUser) {
            if (wasUser && m_brush != null) {
                m_brush.Dispose();
            }
            base.Dispose(wasUser);
        }
    }
    #endregion
    #region CyLinearGradientBrush
    // This is a CyBrush implementation for LinearGradientBrush
    [Obsolete("No longer supported", true)]
    [Guid("955068EE-96C0-4c42-B04C-52A56C618DE0")]
    [CySerializable(Version=1, IsCapped=true)]
    [CyTypeMapper]
    public class CyLinearGradientBrush : CyBrush {
        [CyNonSerializable]
        private LinearGradientBrush m_brush;
        public override Brush Brush {
            get { return m_brush; }
        }
        // this constructor is ONLY for the serializer
        private CyLinearGradientBrush(CyArchiver ar) {
        }
        /// <summary>
        /// Like every constructor in this obsolete-as-error class, this one is private, so outside
        /// code cannot create instances. Clone uses this one to wrap a cloned brush.
        /// </summary>
        private CyLinearGradientBrush(LinearGradientBrush brush) {
            m_brush = brush;
        }

        /// <summary>
        /// The remaining constructors forward to LinearGradientBrush overloads. These take either
        /// two end points, or a rectangle with an angle or gradient mode. With isAngleScalable, the
        /// angle also follows the brush transform.
        /// </summary>
        private CyLinearGradientBrush(Point point1, Point point2, Color color1, Color color2) {
            m_brush = new LinearGradientBrush(point1, point2, color1, color2);
        }

        private CyLinearGradientBrush(PointF point1, PointF point2, Color color1, Color color2) {
            m_brush = new LinearGradientBrush(point1, point2, color1, color2);
        }

        private CyLinearGradientBrush(Rectangle rect, Color color1, Color color2, float angle) {
            m_brush = new LinearGradientBrush(rect, color1, color2, angle);
        }

        private CyLinearGradientBrush(Rectangle rect, Color color1, Color color2, LinearGradientMode linearGradientMode) {
            m_brush = new LinearGradientBrush(rect, color1, color2, linearGradientMode);
        }

        private CyLinearGradientBrush(RectangleF rect, Color color1, Color color2, float angle) {
            m_brush = new LinearGradientBrush(rect, color1, color2, angle);
        }

        private CyLinearGradientBrush(RectangleF rect, Color color1, Color color2, LinearGradientMode linearGradientMode) {
            m_brush = new LinearGradientBrush(rect, color1, color2, linearGradientMode);
        }

        private CyLinearGradientBrush(Rectangle rect, Color color1, Color color2, float angle, bool isAngleScalable) {
            m_brush = new LinearGradientBrush(rect, color1, color2, angle, isAngleScalable);
        }

        private CyLinearGradientBrush(RectangleF rect, Color color1, Color color2, float angle, bool isAngleScalable) {
            m_brush = new LinearGradientBrush(rect, color1, color2, angle, isAngleScalable);
        }
        /// <summary>
        /// Clones the inner brush so each wrapper owns and disposes its own GDI+ object.
        /// </summary>
        public override object Clone() {
            var clone = new CyLinearGradientBrush((LinearGradientBrush)m_brush.Clone());
            return clone;
        }
        /// <summary>
        /// V2 snapshot of a gradient brush: end colors, bounding rectangle, blend, gamma flag,
        /// optional interpolation colors, transform and wrap mode. Every color is stored as an ARGB
        /// int.
        /// </summary>
        [Guid("04A52EFE-427D-4014-AC29-C4DD50088087")]
        [CySerializable(Version = 1)]
        [CyTypeMapper]
        private class SerData {
            private readonly int[] m_lineColors;
            private CyRectangleF m_rectangle;
            private readonly float[] m_blendFactors;
            private readonly float[] m_blendPositions;
            private readonly bool m_gammaCorrection;
            private readonly SerDataIpColors m_ipColors;
            private readonly CyMatrix m_transformElements;
            private readonly WrapMode m_wrapMode;
            public SerData(LinearGradientBrush brush) {
                m_lineColors = new int[brush.LinearColors.Length];
                for (int i = 0; i < m_lineColors.Length; ++i) {
                    // Each color becomes one signed int; for example, opaque red is stored as
                    // -65536.
                    m_lineColors[i] = brush.LinearColors[i].ToArgb();
                }
                m_rectangle = new CyRectangleF(brush.Rectangle);
                m_blendFactors = brush.Blend.Factors;
                m_blendPositions = brush.Blend.Positions;
                m_gammaCorrection = brush.GammaCorrection;
                // A null result from GetColorBlend leaves m_ipColors null, and GetBrush then sets
                // no interpolation colors.
                ColorBlend colorBlend = GetColorBlend(brush);
                if (colorBlend != null) {
                    int[] colors = new int[colorBlend.Colors.Length];
                    for (int i = 0; i < colors.Length; ++i) {
                        colors[i] = colorBlend.Colors[i].ToArgb();
                    }
                    m_ipColors = new SerDataIpColors(colors, colorBlend.Positions);
                } else {
                    m_ipColors = null;
                }
                m_transformElements = new CyMatrix(brush.Transform);
                m_wrapMode = brush.WrapMode;
            }

            private SerData(CyArchiver ar) {
            }
            /// <summary>
            /// Rebuilds the brush from the rectangle's top-left and bottom-right corners. For
            /// example, a rectangle at (10, 20) of size 100x50 gives points (10, 20) and (110, 70).
            /// </summary>
            public LinearGradientBrush GetBrush() {
                Color[] lineColors = new Color[m_lineColors.Length];
                for (int i = 0; i < m_lineColors.Length; ++i) {
                    lineColors[i] = Color.FromArgb(m_lineColors[i]);
                }
                RectangleF rectangle = m_rectangle.RectangleF;
                // Only the first two stored colors are used; LinearColors on a GDI+ linear
                // gradient brush holds the start and end colors.
                LinearGradientBrush brush = new LinearGradientBrush(rectangle.Location, new PointF(rectangle.Right, rectangle.Bottom), lineColors[0], lineColors[1]);
                Blend blend = new Blend();
                blend.Factors = m_blendFactors;
                blend.Positions = m_blendPositions;
                brush.Blend = blend;
                brush.GammaCorrection = m_gammaCorrection;
                // Interpolation colors are applied after the blend, and only if the snapshot
                // captured them.
                if (m_ipColors != null) {
                    int[] ipColors = m_ipColors.m_colors;
                    lineColors = new Color[ipColors.Length];
                    for (int i = 0; i < lineColors.Length; ++i) {
                        lineColors[i] = Color.FromArgb(ipColors[i]);
                    }
                    ColorBlend colorBlend = new ColorBlend();
                    colorBlend.Colors = lineColors;
                    colorBlend.Positions = m_ipColors.m_positions;
                    brush.InterpolationColors = colorBlend;
                }
                brush.Transform = m_transformElements.Matrix;
                brush.WrapMode = m_wrapMode;
                return brush;
            }
        }
        /// <summary>
        /// Holds a ColorBlend as parallel arrays of ARGB colors and positions, where each position
        /// belongs to the color at the same index.
        /// </summary>
        [Guid("B4758034-FE0F-4017-B44D-530FA23B710C")]
        [CySerializable(Version=1)]
        [CyTypeMapper]
        private class SerDataIpColors {
            internal readonly int[] m_colors;
            internal readonly float[] m_positions;
            public SerDataIpColors(int[] colors, float[] positions) {
                m_colors = colors;
                m_positions = positions;
            }
            private SerDataIpColors(CyArchiver ar) {
            }
        }

        // V2 of serialization
        private SerData m_serData;

        /// <summary>
        /// Same life cycle as the texture brush. The snapshot is built before writing, cleared
        /// after, and turned back into a brush by the fixup.
        /// </summary>
        [CyOnBeforeSerializationV2]
        private void BeforeSerializationHookV2(CyArchiver ar) {
            m_serData = new SerData(m_brush);
        }
        [CyOnAfterSerializationV2]
        private void AfterSerializationHookV2(CyArchiver ar) {
            m_serData = null;
        }
        [CyOnDeserializationFixupV2]
        private void DeserializationFixupV2(CyInstanceDesc inst, CyClassDesc oldCD) {
            m_brush = m_serData.GetBrush();
            m_serData = null;
        }

        // V1 of serialization
        [CyOnBeforeSerialization]
        private void BeforeSerialize(CyInstanceDesc id, CyClassDesc cd) {
            // V1 writes each property under a "cylgb_" key. FixUp reads back exactly these
            // spellings, so every key must match on both sides.
            int[] linearColors = new int[m_brush.LinearColors.Length];
            for (int i = 0; i < linearColors.Length; ++i) {
                linearColors[i] = m_brush.LinearColors[i].ToArgb();
            }
            id.SetCustomField(cd, "cylgb_linearcolors", linearColors);
            RectangleF rectangle = m_brush.Rectangle;
            // The rectangle is stored as X, Y, Width, Height, the order FixUp uses to rebuild it.
            float[] rtmp = { rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height };
            id.SetCustomField(cd, "cylgb_rectanlge", rtmp);
            id.SetCustomField(cd, "cylgb_blend_factors", m_brush.Blend.Factors);
            id.SetCustomField(cd, "cylgb_blend_positions", m_brush.Blend.Positions);
            id.SetCustomField(cd, "cylgb_gammacorrection", m_brush.GammaCorrection);
            // Reading InterpolationColors can throw ArgumentException. The catch then records the
            // null flag as true, so FixUp never looks for the color or position fields.
            try {
                id.SetCustomField(cd, "cylgb_interpolationcolors_null", m_brush.InterpolationColors == null);
                if (m_brush.InterpolationColors != null) {
                    int[] colors = new int[m_brush.InterpolationColors.Colors.Length];
                    for (int i = 0; i < colors.Length; ++i) {
                        colors[i] = m_brush.InterpolationColors.Colors[i].ToArgb();
                    }
                    id.SetCustomField(cd, "cylgb_interpolationcolors_colors", colors);
                    id.SetCustomField(cd, "cylgb_interpolationcolors_positions", m_brush.InterpolationColors.Positions);
                }
            } catch (ArgumentException) {
                id.SetCustomField(cd, "cylgb_interpolationcolors_null", true);
            }
            id.SetCustomField(cd, "cylgb_transform", m_brush.Transform.Elements);
            id.SetCustomField(cd, "cylgb_wrapmode", m_brush.WrapMode);
        }
        [CyOnDeserializationFixup]
        private void FixUp(CyInstanceDesc id, CyClassDesc cd) {
            // Rebuilds the brush the same way GetBrush does: two corner points, then blend, gamma,
            // optional interpolation colors, transform and wrap mode.
            var lcolors = (int[])id.GetCustomField(cd, "cylgb_linearcolors");
            var colors = new Color[lcolors.Length];
            for (int i = 0; i < colors.Length; ++i) {
                colors[i] = Color.FromArgb(lcolors[i]);
            }
            var rect = (float[])id.GetCustomField(cd, "cylgb_rectanlge");
            var rectangle = new RectangleF(rect[0], rect[1], rect[2], rect[3]);
            m_brush = new LinearGradientBrush(rectangle.Location, new PointF(rectangle.Right, rectangle.Bottom), colors[0], colors[1]);
            var blend = new Blend();
            blend.Factors = (float[])id.GetCustomField(cd, "cylgb_blend_factors");
            blend.Positions = (float[])id.GetCustomField(cd, "cylgb_blend_positions");
            m_brush.Blend = blend;
            m_brush.GammaCorrection = (bool)id.GetCustomField(cd, "cylgb_gammacorrection");
            // The interpolation fields are read only when the flag is false, because
            // BeforeSerialize writes them only in that case.
            bool iCNull = (bool)id.GetCustomField(cd, "cylgb_interpolationcolors_null");
            if (!iCNull) {
                lcolors = (int[])id.GetCustomField(cd, "cylgb_interpolationcolors_colors");
                colors = new Color[lcolors.Length];
                for (int i = 0; i < colors.Length; ++i) {
                    colors[i] = Color.FromArgb(lcolors[i]);
                }
                var colorBlend = new ColorBlend();
                colorBlend.Colors = colors;
                colorBlend.Positions = (float[])id.GetCustomField(cd, "cylgb_interpolationcolors_positions");
                m_brush.InterpolationColors = colorBlend;
            }
            float[] array = (float[])id.GetCustomField(cd, "cylgb_transform");
            m_brush.Transform = new Matrix(array[0], array[1], array[2], array[3], array[4], array[5]);
            m_brush.WrapMode = (WrapMode)id.GetCustomField(cd, "cylgb_wrapmode");
        }

        /// <summary>
        /// A null argument or another CyBrush subclass returns false before the brushes are
        /// compared.
        /// </summary>
        public override bool Equals(CyBrush other) {
            if (other == null) {
                return false;
            }
            var cyBrush = other as CyLinearGradientBrush;
            if (cyBrush == null) {
                return false;
            }
            return Equals(m_brush, cyBrush.m_brush);
        }
        public static bool Equals(Brush b1, Brush b2) {
            LinearGradientBrush brush = b1 as LinearGradientBrush;
            LinearGradientBrush brush2 = b2 as LinearGradientBrush;
            return EqualsImpl_LinearGradientBrush(brush, brush2);
        }
        /// <summary>
        /// XORs the hashes of the blend, the interpolation colors, the linear colors and the
        /// rectangle. Equal colors cancel out; for example, two identical interpolation colors add
        /// nothing to the hash.
        /// </summary>
        public override int GetHashCode() {
            int code = 0;
            code ^= m_brush.Blend.GetHashCode();
            ColorBlend colorBlend = GetColorBlend(m_brush);
            if (colorBlend != null) {
                foreach (Color c in colorBlend.Colors) {
                    code ^= c.GetHashCode();
                }
            }
            foreach (Color c in m_brush.LinearColors) {
                code ^= c.GetHashCode();
            }
            code ^= m_brush.Rectangle.GetHashCode();
            return code;
        }
        /// <summary>
        /// The inner brush is released only on an explicit Dispose; base.Dispose always runs
        /// afterwards.
        /// </summary>
        protected override void Dispose(bool wasUser) {
            if (wasUser && m_brush != null) {
                m_brush.Dispose();
            }
            base.Dispose(wasUser);
        }
    }
    #endregion
}
