using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// A repository that keeps one shared instance for each distinct style, where equality is
    /// CyStyle.Equals on pen and brush.
    /// </summary>
    [System.Runtime.InteropServices.Guid("3B86FA3C-8846-4bff-B3F9-1831F735B142")]
    [CyTypeMapper]
    [CySerializable(Version=1)]
    public class CyArtSupplies : IDisposable
    {
        /// <summary>
        /// Each key maps to itself, so a lookup with an equal style yields the stored instance. Not
        /// serialized directly; it is rebuilt from a style array on load.
        /// </summary>
        [CyNonSerializable]
        private Dictionary<CyStyle, CyStyle> m_styles = new Dictionary<CyStyle, CyStyle>();

        /// <summary>
        /// Gets the number of styles contained in this repository.
        /// </summary>
        /// <value>The count.</value>
        public int Count { get { return m_styles.Count; } }

        /// <summary>
        /// Registers the style.
        /// </summary>
        /// <param name="outline">The outline.</param>
        /// <param name="fill">The fill.</param>
        /// <returns></returns>
        public CyStyle RegisterStyle(CyPen outline, CyBrush fill)
        {
            return RegisterStyle(new CyStyle(outline, fill));
        }

        /// <summary>
        /// Registers the style.
        /// 
        /// If an equivalent style is already registered, the ALREADY registered instance is returned.
        /// If the style is already registered to this repository, it is returned without modifications.
        /// Otherwise, the style is registered and returned.
        /// </summary>
        /// <param name="style">The style.</param>
        /// <returns></returns>
        public CyStyle RegisterStyle(CyStyle style)
        {
            // Null passes straight through. A style already owned by this repository is returned
            // without a lookup.
            if(style == null || ReferenceEquals(style.pvt_Parent, this))
                return style;
            CyStyle tmp;

            // An equal style registered earlier wins. The argument is then left untouched, with
            // its parent unchanged, and the caller should use the returned instance.
            if (m_styles.TryGetValue(style, out tmp))
                return tmp;

            // The parent is set before adding. A style owned by another repository is re-parented
            // here when no equal style exists.
            style.pvt_Parent = this;
            m_styles.Add(style,style);
            return style;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref = "CyArtSupplies" /> class.
        /// </summary>
        /// <param name = "ar">The archiver from which the instance is deserialized.</param>
        [CyCustomDeserializationConstructorV2]
        private CyArtSupplies(CyArchiver ar)
        {
        }

        public CyArtSupplies()
        {
        }

        #region Serialization Helpers

        /// <summary>
        /// This is used for serialization v2
        /// </summary>
        private CyStyle[] m_serData;

        #region Serialization v2a

        /// <summary>
        /// Befores the serialize.
        /// </summary>
        /// <param name="ar">The ar.</param>
        [CyOnBeforeSerializationV2]
        private void BeforeSerializeV2(CyArchiver ar)
        {
            // Snapshots the values into m_serData, which is saved in place of the dictionary.
            // AfterSerializeV2 drops the snapshot again.
            CyStyle[] styles = new CyStyle[m_styles.Count];
            int i = 0;
            foreach (CyStyle style in m_styles.Values)
            {
                styles[i] = style;
                ++i;
            }

            m_serData = styles;
        }

        /// <summary>
        /// Afters the serialize.
        /// </summary>
        /// <param name="ar">The ar.</param>
        [CyOnAfterSerializationV2]
        private void AfterSerializeV2(CyArchiver ar)
        {
            m_serData = null;
        }

        /// <summary>
        /// Fixups the v2.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="cd">The cd.</param>
        [CyOnDeserializationFixupV2]
        private void FixUpV2(CyInstanceDesc id, CyClassDesc cd)
        {
            // Rebuilds the dictionary from the saved array, then releases the array.
            FixUp(m_serData);
            m_serData = null;
        }
        #endregion

        #region Serialization v1
        /// <summary>
        /// Befores the serialize.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="cd">The cd.</param>
        [CyOnBeforeSerialization]
        private void BeforeSerialize(CyInstanceDesc id, CyClassDesc cd)
        {
            CyStyle[] styles = new CyStyle[m_styles.Count];
            int i = 0;
            foreach (CyStyle style in m_styles.Values)
            {
                styles[i] = style;
                ++i;
            }

            // The field name must match the one read back in the v1 FixUp.
            id.SetCustomField(cd, "cyartsupplies_list", styles);
        }

        /// <summary>
        /// Fixups the v1.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="cd">The cd.</param>
        [CyOnDeserializationFixup]
        private void FixUp(CyInstanceDesc id, CyClassDesc cd)
        {
            CyStyle[] styles = (CyStyle[])id.GetCustomField(cd, "cyartsupplies_list");
            FixUp(styles);
        }
        #endregion

        private void FixUp(CyStyle[] styles)
        {
            // The capacity is sized to the array. Duplicates in the array collapse to the first
            // one, and each kept style gets this repository as its parent again.
            m_styles = new Dictionary<CyStyle, CyStyle>(styles.Length);

            foreach (CyStyle style in styles)
            {
                RegisterStyle(style);
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="wasUser">if set to <c>true</c> [was user].</param>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // Only drops the dictionary; the styles themselves are not disposed. Count and
                // RegisterStyle cannot be used afterwards.
                m_styles = null;
            }


        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(false) does nothing, so the finalizer releases nothing.
        /// </summary>
        ~CyArtSupplies()
        {
            Dispose(false);
        }

        #endregion
    }
}
