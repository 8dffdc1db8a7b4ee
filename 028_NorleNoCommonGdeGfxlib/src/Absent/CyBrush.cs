/*
 * Wraps GDI+ brushes in archivable types that compare by what they paint. GetBrush turns a
 * SolidBrush into a CySolidBrush and a TextureBrush into a CyTextureBrush over a clone of it. The
 * protected EqualsImpl helpers compare texture and gradient brushes setting by setting, and
 * texture bitmaps pixel by pixel, for subclasses to use. CySolidBrush keeps only an ARGB integer
 * as its state and rebuilds its GDI+ brush on demand, so it can still paint after Dispose or
 * deserialization.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// Base of the archivable brushes (solid and texture). Brushes compare by value so that equal
    /// styles are shared by CyArtSupplies.
    /// </summary>
    [CyTypeMapper]
    [Guid("680895B0-4E77-4E5B-BA65-8337A1C7A231")]
    [CySerializable(Version = 1)]
    public abstract class CyBrush : IDisposable, ICloneable
    {
        /// <summary>Compares brushes by what they paint.</summary>
        public static class CyBrushEqualityComparer
        {
            /// <summary>Two solid brushes of one color paint alike; other brushes only when they are the same one.</summary>
            public static bool AreEquivalent(Brush a, Brush b)
            {
                // Both casts give null for a brush that isn't solid, so a mixed pair falls through
                // to the reference test below.
                SolidBrush solidA = a as SolidBrush, solidB = b as SolidBrush;
                if (solidA != null && solidB != null)
                {
                    // ToArgb ignores how the Color was made, so Color.Red and Color.FromArgb(255,
                    // 255, 0, 0) match here, though Color's own equality tells them apart.
                    return solidA.Color.ToArgb() == solidB.Color.ToArgb();
                }
                // Any other pair matches only when both are the same object; two nulls count as
                // equal.
                return ReferenceEquals(a, b);
            }
        }

        public abstract Brush Brush { get; }

        public abstract object Clone();

        public abstract bool Equals(CyBrush other);

        public override bool Equals(object obj)
        {
            // Any argument that isn't a CyBrush arrives at the typed overload as null, so every
            // override must accept null.
            return Equals(obj as CyBrush);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>Wraps a GDI+ brush in the matching archivable brush.</summary>
        public static CyBrush GetBrush(Brush brush)
        {
            SolidBrush solid = brush as SolidBrush;
            if (solid != null)
            {
                return new CySolidBrush(solid.Color);
            }
            TextureBrush texture = brush as TextureBrush;
            if (texture != null)
            {
                return new CyTextureBrush((TextureBrush)texture.Clone());
            }
            // Any other brush type, such as a LinearGradientBrush, is rejected; a null brush fails
            // on the GetType call instead.
            throw new ArgumentException("Unsupported brush type: " + brush.GetType().Name);
        }

        protected static bool EqualsImpl_TextureBrush(TextureBrush b1, TextureBrush b2)
        {
            if (b1 == null || b2 == null)
            {
                return ReferenceEquals(b1, b2);
            }
            // The cheap checks run first, so the pixel loop runs only for brushes that already
            // agree on wrap mode and transform.
            if (b1.WrapMode != b2.WrapMode || !ElementsEqual(b1.Transform, b2.Transform))
            {
                return false;
            }
            Bitmap i1 = b1.Image as Bitmap, i2 = b2.Image as Bitmap;
            if (i1 == null || i2 == null || i1.Size != i2.Size)
            {
                // Images that aren't bitmaps, or bitmaps of different sizes, can't be compared
                // pixel by pixel, so they match only when both brushes return the same Image
                // object.
                return ReferenceEquals(b1.Image, b2.Image);
            }
            // This costs width × height GetPixel calls on each bitmap, 4096 pairs for a 64×64
            // texture, and it stops at the first pixel that differs.
            for (int y = 0; y < i1.Height; y++)
            {
                for (int x = 0; x < i1.Width; x++)
                {
                    if (i1.GetPixel(x, y) != i2.GetPixel(x, y))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        protected static bool EqualsImpl_LinearGradientBrush(LinearGradientBrush b1, LinearGradientBrush b2)
        {
            if (b1 == null || b2 == null)
            {
                return ReferenceEquals(b1, b2);
            }
            // Only the two end colours are compared; any blend set on the brushes is not.
            return b1.Rectangle == b2.Rectangle && b1.WrapMode == b2.WrapMode &&
                b1.GammaCorrection == b2.GammaCorrection &&
                b1.LinearColors[0].ToArgb() == b2.LinearColors[0].ToArgb() &&
                b1.LinearColors[1].ToArgb() == b2.LinearColors[1].ToArgb() &&
                ElementsEqual(b1.Transform, b2.Transform);
        }

        /// <summary>
        /// The brush's interpolation colours, or null when it has none (the getter throws then).
        /// </summary>
        protected static ColorBlend GetColorBlend(LinearGradientBrush brush)
        {
            // Only ArgumentException is caught; any other exception from the getter still reaches
            // the caller.
            try
            {
                return brush.InterpolationColors;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        private static bool ElementsEqual(Matrix m1, Matrix m2)
        {
            // A GDI+ Matrix always yields six elements, so indexing e2 with e1's length stays in
            // range.
            float[] e1 = m1.Elements, e2 = m2.Elements;
            for (int i = 0; i < e1.Length; i++)
            {
                if (e1[i] != e2[i])
                {
                    return false;
                }
            }
            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose has already released the resources, so the finalizer doesn't need to run.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
        }
    }

    /// <summary>An archivable SolidBrush, stored as its ARGB value.</summary>
    [CyTypeMapper]
    [Guid("BE38FE55-A888-4F35-A91D-2176D823F9E3")]
    [CySerializable(Version = 1)]
    public class CySolidBrush : CyBrush
    {
        /// <summary>
        /// This integer is the brush's whole persisted state and the value that Equals and
        /// GetHashCode use.
        /// </summary>
        private int m_argb;

        /// <summary>
        /// The GDI+ brush is only a cache of m_argb, so it is kept out of the archive.
        /// </summary>
        [CyNonSerializable]
        private SolidBrush m_brush;

        /// <summary>
        /// Creates no GDI+ brush; the Brush getter builds one from m_argb on first read.
        /// </summary>
        [CyCustomDeserializationConstructorV2]
        private CySolidBrush(CyArchiver ar)
        {
        }

        public CySolidBrush(Color color)
        {
            m_argb = color.ToArgb();
            m_brush = new SolidBrush(color);
        }

        public override Brush Brush
        {
            get
            {
                // Also reached after Dispose has set the field to null, so a disposed CySolidBrush
                // still hands out a new brush.
                if (m_brush == null)
                {
                    m_brush = new SolidBrush(Color.FromArgb(m_argb));
                }
                return m_brush;
            }
        }

        /// <summary>
        /// Reads through Brush rather than m_argb, so reading Color creates the cached brush if
        /// there is none.
        /// </summary>
        public Color Color { get { return ((SolidBrush)Brush).Color; } }

        public override object Clone()
        {
            return new CySolidBrush(Color);
        }

        public override bool Equals(CyBrush other)
        {
            CySolidBrush solid = other as CySolidBrush;
            // A null argument or any other brush type gives false.
            return solid != null && solid.m_argb == m_argb;
        }

        public override int GetHashCode()
        {
            // Equal ARGB values give equal hashes, as Equals requires; opaque red, 0xFFFF0000,
            // hashes to -65536.
            return m_argb;
        }

        protected override void Dispose(bool wasUser)
        {
            // The GDI+ brush is freed only on an explicit Dispose; on the finalizer path no other
            // managed object is touched.
            if (wasUser && m_brush != null)
            {
                m_brush.Dispose();
                m_brush = null;
            }
            base.Dispose(wasUser);
        }
    }
}
