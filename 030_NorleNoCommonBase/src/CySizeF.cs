/*
 * Wraps a SizeF so the custom archiver can save it, either through named width and height custom
 * fields or through two staging floats that the V2 hooks fill before saving and copy back into the
 * size on load. NaN in the staging floats marks that no V2 save or load is in progress.
 */
using System.Runtime.InteropServices;

namespace NorleNo.Common.Base {
    [Guid("60537745-E0E0-4ec4-86D3-773352E4E2F2")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1u)]
    public struct CySizeF {
        public CySizeF(System.Drawing.SizeF size) {
            m_size = size;
            m_serWidth = m_serHeight = float.NaN;
        }

        public CySizeF(CyArchiver ar) : this(System.Drawing.SizeF.Empty) { }

        public System.Drawing.SizeF SizeF {
            get { return m_size; }
            set { m_size = value; }
        }

        [CyOnBeforeSerializationV2]
        private void BeforeSerializeV2(CyArchiver ar) {
            m_serWidth = m_size.Width;
            m_serHeight = m_size.Height;
        }

        [CyOnAfterSerializationV2]
        private void AfterSerializeV2(CyArchiver ar) {
            m_serWidth = m_serHeight = float.NaN;
        }

        /// <summary>
        /// Copies the loaded staging values into the size, then resets them to NaN.
        /// </summary>
        [CyOnDeserializationFixupV2]
        private void FixupV2(CyInstanceDesc id, CyClassDesc cd) {
            m_size.Width = m_serWidth;
            m_size.Height = m_serHeight;
            m_serWidth = m_serHeight = float.NaN;
        }

        [CyOnBeforeSerialization]
        private void BeforeSerialize(CyInstanceDesc id, CyClassDesc cd) {
            id.SetCustomField(cd, "width", m_size.Width);
            id.SetCustomField(cd, "height", m_size.Height);
        }

        [CyOnDeserializationFixup]
        private void Fixup(CyInstanceDesc id, CyClassDesc cd) {
            m_size.Width = (float)id.GetCustomField(cd, "width");
            m_size.Height = (float)id.GetCustomField(cd, "height");
        }

        /// <summary>
        /// Excluded from serialization; only the hooks carry its width and height.
        /// </summary>
        [CyNonSerializable]
        private System.Drawing.SizeF m_size;
        private float m_serWidth;
        private float m_serHeight;
    }
}
