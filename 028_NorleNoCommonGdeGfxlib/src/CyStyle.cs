#region using clauses

using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Common.Base;

#endregion

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    ///   Describes the complete appearance of a shape. This class is not meant to be
    ///   usable by itself. It has to be utilized by a class derived from <see cref = "CyShape" /> .
    /// </summary>
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("178D7013-62A3-489a-BE91-6C86B870ADEA")]
    [CySerializable(Version = 1)]
    public class CyStyle : IEquatable<CyStyle>
    {
        /// <summary>
        /// Not serialized; -1 means "not computed yet", so a loaded style computes the width again
        /// on first read. The pen is only assigned in constructors, so the cached value never needs
        /// resetting.
        /// </summary>
        [CyNonSerializable]
        private float m_outlineWidthCache = -1;

        private CyPen m_pen;

        private CyBrush m_brush;

        /// <summary>
        /// Not serialized. CyArtSupplies.RegisterStyle sets it, and CyArtSupplies re-registers
        /// every style when loading, which restores it.
        /// </summary>
        [CyNonSerializable]
        private CyArtSupplies m_parent;
        /// <summary>
        /// Gets the width of the pen outline expanded around the shape's path.
        /// 
        /// This width is calculated according to the value in <see cref="OutlineWidth" />
        /// and <see cref="System.Drawing.Drawing2D.PenAlignment" />.
        /// 
        /// Both straight line and curved segments are considered.
        /// </summary>
        /// <value>The width of the outline expanded.</value>
        public float EffectiveOutlineWidth
        {
            get
            {
                // The first read stores the result and later reads reuse it. For example, a
                // centered pen of width 6 caches 3.
                if (m_outlineWidthCache == -1)
                    m_outlineWidthCache = EffectiveOutlineWidthCalc();

                return m_outlineWidthCache;
            }
        }

        /// <summary>
        ///   Gets the width of the outline.
        /// </summary>
        /// <value>The width of the outline.</value>
        public float OutlineWidth
        {
            get
            {
                if (m_pen == null)
                    return 0;
                return m_pen.Width;
            }
        }

        /// <summary>
        ///   Gets the outline pen.
        /// </summary>
        /// <value>The outline pen.</value>
        public Pen Outline
        {
            get
            {
                if (m_pen != null)
                    return m_pen.Pen;
                return null;
            }
        }

        /// <summary>
        ///   Gets the fill brush.
        /// </summary>
        /// <value>The fill brush.</value>
        public Brush Fill
        {
            get
            {
                if (m_brush != null)
                    return m_brush.Brush;
                return null;
            }
        }

        /// <summary>
        ///   Gets or sets the repository this style is registered in.
        /// </summary>
        internal CyArtSupplies pvt_Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref = "CyStyle" /> class.
        /// </summary>
        /// <param name = "ar">The CyArchiver from which this <see cref = "CyStyle" /> is deserialized.</param>
        [CyCustomDeserializationConstructorV2]
        private CyStyle(CyArchiver ar)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref = "CyStyle" /> class.
        /// </summary>
        /// <param name = "outline">The outline.</param>
        /// <param name = "fill">The fill.</param>
        public CyStyle(CyPen outline, CyBrush fill)
            : this(outline, fill, true)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref = "CyStyle" /> class.
        /// </summary>
        /// <param name = "outline">The outline.</param>
        /// <param name = "fill">The fill.</param>
        /// <param name = "isDisposable">if set to <c>true</c> [is disposable].</param>
        public CyStyle(CyPen outline, CyBrush fill, bool isDisposable)
        {
            m_pen = outline;
            m_brush = fill;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyStyle"/> class.
        /// </summary>
        /// <param name="pen">The pen. It will be cloned before initializing. This pen object will not be disposed at any time, pen itself will disposed instead.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="isDisposable">if set to <c>true</c> [is disposable].</param>
        public CyStyle(Pen pen, Brush brush, bool isDisposable)
        {
            // The Pen is wrapped in a new CyPen. A null pen or brush leaves the style with no
            // outline or fill, so Outline and Fill return null and OutlineWidth returns 0.
            m_pen = pen == null ? null : new CyPen(pen);
            m_brush = brush == null ? null : CyBrush.GetBrush(brush);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyStyle"/> class.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="brush">The brush.</param>
        public CyStyle(Pen pen, Brush brush) : this(pen, brush, true){}

        /// <summary>
        /// Initializes a new instance of the <see cref="CyStyle"/> class. the pen and brush are cloned
        /// </summary>
        /// <param name="src">The source.</param>
        public CyStyle(CyStyle src)
        {
            // src must not be null. The brush is cloned and the pen is wrapped in a new CyPen, so
            // the copy shares neither wrapper with src. The repository parent is not copied, so
            // the copy starts unregistered.
            m_brush = src.m_brush == null ? null : (CyBrush)src.m_brush.Clone();
            m_pen = src.m_pen == null ? null : new CyPen(src.m_pen);
        }
        /// <summary>
        ///   Initializes a new instance of the <see cref = "CyStyle" /> class.
        /// </summary>
        public CyStyle()
        {
            m_brush = null;
            m_pen = null;
        }

        /// <summary>
        /// Cloners the specified helper.
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <returns></returns>
        [CyClonerV2]
        public CyStyle Cloner(ICyCloneHelper helper)
        {
            // Records the source-to-copy pair in the helper before returning, so the clone
            // operation can map this style to its copy.
            CyStyle clonedInstance = new CyStyle(this);
            helper.AddToMap(this,clonedInstance);
            return clonedInstance;
        }

        #region ICloneable Members

        /// <summary>
        ///   Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        ///   A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // Unlike the copy constructor, this clones the underlying GDI+ Pen before wrapping it.
            CyPen pen = m_pen == null ? null : new CyPen((Pen) m_pen.Pen.Clone());
            CyBrush brush = m_brush == null ? null : (CyBrush) m_brush.Clone();
            return new CyStyle(pen, brush);
        }
        #endregion

        #region object members
        /// <summary>
        /// XOR of the pen and brush hashes; a missing part contributes 0, so a style with neither
        /// hashes to 0. This must stay consistent with Equals, because CyArtSupplies keys a
        /// dictionary by styles.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = 0;

            if (m_pen != null)
            {
                hashcode = hashcode ^ m_pen.GetHashCode();
            }

            if (m_brush != null)
            {
                hashcode = hashcode ^ m_brush.GetHashCode();
            }

            return hashcode;
        }

        public override bool Equals(object obj)
        {
            CyStyle style = obj as CyStyle;
            if (style == null) return false;
            else return Equals(style);
        }

        #endregion

        #region IEquatable<CyStyle> Members

        public bool Equals(CyStyle style)
        {
            if (style == null) return false;

            // Compares by pen and brush value only; Object.Equals treats two nulls as equal. The
            // repository parent is ignored, so an unregistered style can equal a registered one,
            // which is how RegisterStyle finds duplicates.
            return
                Object.Equals(m_brush,style.m_brush) &&
                Object.Equals(m_pen, style.m_pen);
        }

        #endregion

        public class CyStyleEqualityComparer : IEqualityComparer<CyStyle>
        {
            #region IEqualityComparer<CyStyle> Members

            public bool Equals(CyStyle x, CyStyle y)
            {
                return AreEquivalent(x, y);
            }

            public int GetHashCode(CyStyle obj)
            {
                return obj.GetHashCode();
            }

            #endregion

            /// <summary>
            /// Two nulls are equivalent; a null and a non-null style are not.
            /// </summary>
            public static bool AreEquivalent(CyStyle s1, CyStyle s2)
            {
                if (s1 != null) return s1.Equals(s2);
                else if (s1 == null && s2 == null) return true;
                return false;
            }
        }

        /// <summary>
        /// Calculates the effective width of the outline pen.
        /// 
        /// This width is determined from the pen width and its <see cref="PenAlignment"/>:
        /// a centered pen extends half its width beyond the path, any other alignment its full width.
        /// </summary>
        /// <returns></returns>
        private float EffectiveOutlineWidthCalc()
        {
            // With no pen the outline adds nothing to the bounds.
            if (m_pen == null || m_pen.Pen == null)
                return 0;

            // A centered pen straddles the path, so only half its width lies outside: width 6
            // gives 3. Every other alignment, including unknown values, counts the full width.
            switch (m_pen.Alignment)
            {
                case PenAlignment.Center:
                    return m_pen.Width / 2.0f;
                case PenAlignment.Inset:
                case PenAlignment.Outset:
                case PenAlignment.Left:
                case PenAlignment.Right:
                    return m_pen.Width;
                default:
                    return m_pen.Width;
            }
        }

        
    }
}
