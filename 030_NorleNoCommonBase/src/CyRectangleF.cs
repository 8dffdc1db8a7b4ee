/*
 * Wraps a RectangleF in a struct the custom archiver can save, plus static helpers for anchor
 * points of any rectangle. The rectangle field itself is excluded from serialization, so its
 * values travel only through hooks: the older path writes and reads four named custom fields,
 * while the V2 path copies them into a nested SerData object before saving, drops it afterwards,
 * and copies them back from the loaded SerData during fixup.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Base {
    [Guid("ED62428C-CEB0-4f3d-B154-80F0CF456206")]
    [CySerializable(Version = 1u)]
    [CyTypeMapperAttribute]
    public struct CyRectangleF {
        public static CyRectangleF Empty {
            get { return m_empty; }
        }

        public PointF Center {
            get { return GetCenterCenter(m_rectangle); }
        }

        /// <summary>
        /// Midpoint of the rectangle: X 10, Y 20, width 100, height 40 gives (60, 40).
        /// </summary>
        public static PointF GetCenterCenter(RectangleF rect) {
            return new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
        }

        public static PointF GetRightCenter(RectangleF rect) {
            return new PointF(rect.Right, rect.Y + rect.Height / 2f);
        }

        public static PointF GetLeftCenter(RectangleF rect) {
            return new PointF(rect.Left, rect.Y + rect.Height / 2f);
        }

        public static PointF GetCenterTop(RectangleF rect) {
            return new PointF(rect.X + rect.Width / 2f, rect.Top);
        }

        public static PointF GetCenterBottom(RectangleF rect) {
            return new PointF(rect.X + rect.Width / 2f, rect.Bottom);
        }

        /// <summary>
        /// Unions with a zero-size rectangle at the point, growing rect just enough to contain it:
        /// (0,0,10,10) with point (20,5) gives (0,0,20,10).
        /// </summary>
        public static RectangleF Union(RectangleF rect, PointF point) {
            return System.Drawing.RectangleF.Union(rect, new System.Drawing.RectangleF(point, SizeF.Empty));
        }

        public CyRectangleF(System.Drawing.RectangleF rectangle) {
            m_rectangle = rectangle;
            m_serData = null;
        }

        public CyRectangleF(PointF center, float width, float height) {
            // Offsets by half the size so center lies in the middle: center (50,50), width 20,
            // height 10 gives X 40, Y 45.
            m_rectangle = new System.Drawing.RectangleF(center.X - width / 2f, center.Y - height / 2f, width, height);
            m_serData = null;
        }

        /// <summary>
        /// The archiver argument is unused; the struct starts as an empty rectangle with no
        /// SerData.
        /// </summary>
        public CyRectangleF(CyArchiver ar) : this(System.Drawing.RectangleF.Empty) { }

        public System.Drawing.RectangleF RectangleF {
            get { return m_rectangle; }
            set { m_rectangle = value; }
        }

        /// <summary>
        /// These field names must match the ones Fixup reads back, which casts each stored value to
        /// float.
        /// </summary>
        [CyOnBeforeSerialization]
        private void BeforeSerialize(CyInstanceDesc id, CyClassDesc cd) {
            id.SetCustomField(cd, "px", m_rectangle.X);
            id.SetCustomField(cd, "py", m_rectangle.Y);
            id.SetCustomField(cd, "width", m_rectangle.Width);
            id.SetCustomField(cd, "height", m_rectangle.Height);
        }

        [CyOnDeserializationFixup]
        private void Fixup(CyInstanceDesc id, CyClassDesc cd) {
            m_rectangle.X = (float)id.GetCustomField(cd, "px");
            m_rectangle.Y = (float)id.GetCustomField(cd, "py");
            m_rectangle.Width = (float)id.GetCustomField(cd, "width");
            m_rectangle.Height = (float)id.GetCustomField(cd, "height");
        }

        [CyOnBeforeSerializationV2]
        private void BeforeSerializationHookV2(CyArchiver ar) {
            m_serData = new SerData(m_rectangle);
        }

        [CyOnAfterSerializationV2]
        private void AfterSerializationHookV2(CyArchiver ar) {
            m_serData = null;
        }

        /// <summary>
        /// Relies on m_serData having been loaded; if it is null the field reads throw. Clearing it
        /// afterwards keeps the holder from lingering.
        /// </summary>
        [CyOnDeserializationFixupV2]
        private void DeserializationFixupV2(CyInstanceDesc inst, CyClassDesc oldCD) {
            m_rectangle.X = m_serData.m_x;
            m_rectangle.Y = m_serData.m_y;
            m_rectangle.Width = m_serData.m_w;
            m_rectangle.Height = m_serData.m_h;
            m_serData = null;
        }

        [CyNonSerializable]
        private System.Drawing.RectangleF m_rectangle;
        /// <summary>
        /// Holds a value only between the two V2 save hooks, and on load until
        /// DeserializationFixupV2 clears it.
        /// </summary>
        [CyArchiverStructMemberRefOk]
        private SerData m_serData;

        private static CyRectangleF m_empty = new CyRectangleF(System.Drawing.RectangleF.Empty);

        [CySerializable(Version = 1u)]
        [Guid("B81C2C7C-BBFB-420a-8859-B57E46EE403D")]
        [CyTypeMapperAttribute]
        private class SerData {
            public SerData(System.Drawing.RectangleF rect) {
                m_x = rect.X;
                m_y = rect.Y;
                m_w = rect.Width;
                m_h = rect.Height;
            }

            /// <summary>
            /// Leaves all four fields at zero.
            /// </summary>
            private SerData(CyArchiver ar) { }

            internal float m_x;
            internal float m_y;
            internal float m_w;
            internal float m_h;
        }
    }
}
