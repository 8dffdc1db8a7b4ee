/*
 * Wraps a GDI+ Pen so it can be archived and compared by value. Before a save, the live pen's
 * colour, width, alignment and dash style are copied into plain fields. After a load, the Pen
 * getter rebuilds the pen from those fields the first time it is read. Equals and GetHashCode both
 * read through that getter.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// A GDI+ Pen that can be archived and compared by value (colour, width, alignment, dash
    /// style), so CyArtSupplies can share one style among equal pens.
    /// </summary>
    [CyTypeMapper]
    [Guid("55835057-57A3-47AA-9045-ECC56A5B2CA7")]
    [CySerializable(Version = 1)]
    public class CyPen : IDisposable
    {
        /// <summary>
        /// Written only by BeforeSerializeV2 and read only when the Pen getter rebuilds the pen, so
        /// between saves they may not match the live pen.
        /// </summary>
        private int m_argb;
        private float m_width;
        private PenAlignment m_alignment;
        private DashStyle m_dashStyle;

        [CyNonSerializable]
        private Pen m_pen;

        /// <summary>
        /// Leaves m_pen null, so the first read of Pen builds it from the restored fields.
        /// </summary>
        [CyCustomDeserializationConstructorV2]
        private CyPen(CyArchiver ar)
        {
        }

        public CyPen(Color color) : this(color, 1f)
        {
        }

        public CyPen(Color color, float width)
        {
            m_pen = new Pen(color, width);
        }

        /// <summary>Wraps the given pen; the caller passes a clone when it keeps its own.</summary>
        public CyPen(Pen pen)
        {
            m_pen = pen;
        }

        public CyPen(CyPen src) : this((Pen)src.Pen.Clone())
        {
        }

        public Pen Pen
        {
            get
            {
                if (m_pen == null)
                {
                    m_pen = new Pen(Color.FromArgb(m_argb), m_width);
                    m_pen.Alignment = m_alignment;
                    m_pen.DashStyle = m_dashStyle;
                }
                return m_pen;
            }
        }

        public float Width { get { return Pen.Width; } }

        public Color Color { get { return Pen.Color; } }

        public PenAlignment Alignment { get { return Pen.Alignment; } }

        [CyOnBeforeSerializationV2]
        private void BeforeSerializeV2(CyArchiver ar)
        {
            m_argb = Pen.Color.ToArgb();
            m_width = Pen.Width;
            m_alignment = Pen.Alignment;
            m_dashStyle = Pen.DashStyle;
        }

        public override bool Equals(object obj)
        {
            CyPen other = obj as CyPen;
            if (other == null)
            {
                return false;
            }
            Pen a = Pen, b = other.Pen;
            // Colours are compared by ARGB value, not with Color.Equals, so a named colour and an
            // unnamed colour with the same value count as equal.
            return a.Color.ToArgb() == b.Color.ToArgb() && a.Width == b.Width &&
                a.Alignment == b.Alignment && a.DashStyle == b.DashStyle;
        }

        public override int GetHashCode()
        {
            // Alignment is left out, but equal pens still hash alike because they agree on every
            // term used. Example: DashStyle.Dash (1) shifted by 8 gives 256.
            return Pen.Color.ToArgb() ^ Pen.Width.GetHashCode() ^ ((int)Pen.DashStyle << 8);
        }

        public void Dispose()
        {
            if (m_pen != null)
            {
                m_pen.Dispose();
            }
        }
    }
}
