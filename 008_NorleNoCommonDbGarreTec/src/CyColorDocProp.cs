/*
 * Holds a color document property as one packed ARGB integer. The value is filled from an
 * archiver, from a Color, or copied from another instance with or without a clone helper. The
 * typed setter raises changing and changed notifications only when the packed value differs.
 * Value, ExpressionValue and GetExpressionType expose the same color as a boxed Color, a raw
 * integer and the expression Int32 type.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common;

namespace NorleNo.Common.Db.GarreTec
{
    #region CyColorDocProp

    [Guid("9F0FDB2F-EF24-4ca4-99B8-9D63D287AC57")]
    [CySerializable(Version=1)]
    [CyTypeMapper]
    public class CyColorDocProp : CyDocProp
    {
        /// <summary>
        /// Alpha is the high byte, so opaque red is 0xFFFF0000, which is stored as -65536.
        /// </summary>
        private int m_colorARGB;


        /// <summary>
        /// For serialization.
        /// </summary>
        /// <param name="ar"></param>
        protected CyColorDocProp(CyArchiver ar)
            : base(ar)
        {
        }

        public CyColorDocProp(string name, string description, Color value, bool readOnly, string category)
            : base(name, description, readOnly, category)
        {
            this.m_colorARGB = value.ToArgb();
        }

        protected CyColorDocProp(CyColorDocProp src, ICyCloneHelper helper)
            : base(src, helper)
        {
            this.m_colorARGB = src.m_colorARGB;
        }

        [CyClonerV2]
        private CyColorDocProp Cloner(ICyCloneHelper helper)
        {
            CyColorDocProp retVal = new CyColorDocProp(this, helper);
            return retVal;
        }

        protected CyColorDocProp(CyColorDocProp src)
            : base(src)
        {
            this.m_colorARGB = src.m_colorARGB;
        }

        public Color TypeSpecificValue
        {
            // Rebuilds the color from the integer, so a named color such as Color.Red comes back
            // as an unnamed Color with the same ARGB.
            get { return Color.FromArgb(m_colorARGB); }
            set
            {
                int colorARGB = value.ToArgb();
                // Compares integers, so assigning a different Color object with the same ARGB
                // raises no events.
                if (this.m_colorARGB != colorARGB)
                {
                    OnPropertyChanging(EventArgs.Empty);

                    m_colorARGB = colorARGB;

                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        #region ICyDocProp Members

        public override UITypeEditor TypeEditor
        {
            get { return null; }
        }

        public override object Value
        {
            get { return TypeSpecificValue; }
            // A null or non-Color value throws here at the unboxing cast.
            set { TypeSpecificValue = (Color)value; }
        }

        public override object ExpressionValue
        {
            get { return m_colorARGB; }
        }

        public override CyExprType GetExpressionType(CyExprTypeMgr mgr)
        {
            return mgr.Int32Type;
        }

        public override ICyDocProp Clone()
        {
            return new CyColorDocProp(this);
        }

        #endregion

    }

    #endregion
}
