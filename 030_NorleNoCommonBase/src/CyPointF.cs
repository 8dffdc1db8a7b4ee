/*
 * Wraps a System.Drawing.PointF as a struct that the Cy archiving framework can serialize,
 * exposing its X and Y. Two hook sets carry the coordinates. The first writes X and Y as custom
 * fields px and py and reads them back in a fixup hook. The second copies them into m_serX and
 * m_serY around serialization, since m_point itself is excluded, and copies them back after
 * deserialization.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Drawing;

namespace NorleNo.Common.Base
{
    [CyTypeMapper]
    [Guid("1D7E76FE-A9C1-4949-A126-47F7D686B872")]
    [CySerializable(Version = 1)]
    [DebuggerDisplay("X={X}, Y={Y}")]
    public struct CyPointF
    {
        [CyNonSerializable]
        PointF m_point;
        // values carried through serialization - NaN outside of it
        float m_serX;
        float m_serY;

        public CyPointF(float x, float y)
        {
            m_point = new PointF(x, y);
            m_serX = m_serY = float.NaN;
        }

        public CyPointF(PointF point)
        {
            m_point = point;
            m_serX = m_serY = float.NaN;
        }

        public CyPointF(CyArchiver ar) : this(0.0f, 0.0f)
        {
            // Starts at the origin with the carry fields at NaN; the origin is replaced only when
            // a fixup hook assigns X and Y.
            m_serX = m_serY = float.NaN;
        }

        public PointF PointF
        {
            get { return m_point; }
            set { m_point = value; }
        }
        
        public float X
        {
            get { return m_point.X; }
            set { m_point.X = value; }
        }
        
        public float Y
        {
            get { return m_point.Y; }
            set { m_point.Y = value; }
        }

        [CyOnBeforeSerialization]
        void BeforeSerialize(CyInstanceDesc id, CyClassDesc cd)
        {
            id.SetCustomField(cd, "px", X);
            id.SetCustomField(cd, "py", Y);
        }

        [CyOnDeserializationFixup]
        void Fixup(CyInstanceDesc id, CyClassDesc cd)
        {
            // The stored values must be boxed floats for these unboxing casts to succeed;
            // BeforeSerialize writes them from the float properties.
            X = (float)id.GetCustomField(cd, "px");
            Y = (float)id.GetCustomField(cd, "py");
        }

        [CyOnBeforeSerializationV2]
        void BeforeSerializationHookV2(CyArchiver ar)
        {
            m_serX = X;
            m_serY = Y;
        }

        [CyOnAfterSerializationV2]
        void AfterSerializationHookV2(CyArchiver ar)
        {
            // Resetting to NaN means the carry fields hold real coordinates only while
            // serialization is in progress.
            m_serX = m_serY = float.NaN;
        }

        [CyOnDeserializationFixupV2]
        void DeserializationFixupV2(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            // overwrite the 'm_point'
            X = m_serX;
            Y = m_serY;
            m_serX = m_serY = float.NaN;
        }
    }
}
