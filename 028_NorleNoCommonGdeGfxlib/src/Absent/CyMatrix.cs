using System;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// A GDI+ Matrix that can be archived. Callers change the live matrix in place
    /// (Matrix.Multiply), so the six elements are copied out just before a save and the matrix is
    /// rebuilt from them on first use after a load.
    /// </summary>
    [CyTypeMapper]
    [Guid("FBB33CEF-941C-4914-89E0-E1368409401B")]
    [CySerializable(Version = 1)]
    public class CyMatrix : IDisposable
    {
        private float[] m_elements;

        [CyNonSerializable]
        private Matrix m_matrix;

        [CyCustomDeserializationConstructorV2]
        private CyMatrix(CyArchiver ar)
        {
        }

        public CyMatrix()
        {
            m_matrix = new Matrix();
        }

        public CyMatrix(Matrix matrix)
        {
            m_matrix = matrix;
        }

        public CyMatrix(CyMatrix src)
        {
            m_matrix = src.Matrix.Clone();
        }

        public Matrix Matrix
        {
            get
            {
                if (m_matrix == null)
                {
                    float[] e = m_elements;
                    m_matrix = (e == null) ? new Matrix() : new Matrix(e[0], e[1], e[2], e[3], e[4], e[5]);
                }
                return m_matrix;
            }
            set { m_matrix = value; }
        }

        [CyOnBeforeSerializationV2]
        private void BeforeSerializeV2(CyArchiver ar)
        {
            m_elements = Matrix.Elements;
        }

        [CyOnDeserializationFixupV2]
        private void FixUpV2(CyInstanceDesc id, CyClassDesc cd)
        {
            m_matrix = null;
        }

        public void Dispose()
        {
            if (m_matrix != null)
            {
                m_matrix.Dispose();
                m_matrix = null;
            }
        }
    }
}
