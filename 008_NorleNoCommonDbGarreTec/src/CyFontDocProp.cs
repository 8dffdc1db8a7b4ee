/*
 * Holds a font document property as its family name, size and style rather than as a Font object.
 * These are filled from an archiver, from a Font, or copied from another instance with or without
 * a clone helper. Reading the typed value builds a new Font from those three parts, and the setter
 * raises changing and changed notifications only when one of them differs. Value carries the Font
 * itself, while ExpressionValue gives that Font's text form, matching the expression string type.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common;

namespace NorleNo.Common.Db.GarreTec
{
    #region CyFontDocProp

    [Guid("C2CEADF3-2E28-4516-9063-E76390BD3829")]
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    public class CyFontDocProp : CyDocProp
    {
        private string m_familyName;
        private float m_emSize;
        private FontStyle m_fontStyle;

        /// <summary>
        /// For serialization.
        /// </summary>
        /// <param name="ar"></param>
        protected CyFontDocProp(CyArchiver ar)
            : base(ar)
        {
        }

        public CyFontDocProp(string name, string description, Font value, bool readOnly, string category)
            : base(name, description, readOnly, category)
        {
            this.m_familyName = value.FontFamily.Name;
            this.m_emSize = value.Size;
            this.m_fontStyle = value.Style;
        }

        protected CyFontDocProp(CyFontDocProp src, ICyCloneHelper helper)
            : base(src, helper)
        {
            this.m_familyName = src.m_familyName;
            this.m_emSize = src.m_emSize;
            this.m_fontStyle = src.m_fontStyle;
        }

        [CyClonerV2]
        private CyFontDocProp Cloner(ICyCloneHelper helper)
        {
            CyFontDocProp retVal = new CyFontDocProp(this, helper);
            return retVal;
        }

        protected CyFontDocProp(CyFontDocProp src)
            : base(src)
        {
            this.m_familyName = src.m_familyName;
            this.m_emSize = src.m_emSize;
            this.m_fontStyle = src.m_fontStyle;
        }

        public Font TypeSpecificValue
        {
            // Each read creates a separate Font instance, and the stored fields are never shared
            // with the caller.
            get { return new Font(m_familyName, m_emSize, m_fontStyle); }
            set
            {
                string familyName = value.FontFamily.Name;
                float emSize = value.Size;
                FontStyle fontStyle = value.Style;
                // Change is judged on the three stored parts only. Size is compared exactly as a
                // float, so 10f and 10.0001f count as different.
                if (familyName != m_familyName
                    || emSize != m_emSize
                    || fontStyle != m_fontStyle)
                {
                    OnPropertyChanging(EventArgs.Empty);

                    m_familyName = familyName;
                    m_emSize = emSize;
                    m_fontStyle = fontStyle;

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
            // A non-Font value fails at the cast, while null passes the cast and throws in the
            // setter when its family is read.
            set { TypeSpecificValue = (Font)value; }
        }

        public override object ExpressionValue
        {
            // Builds a fresh Font just to produce its ToString text.
            get { return TypeSpecificValue.ToString(); }
        }

        public override CyExprType GetExpressionType(CyExprTypeMgr mgr)
        {
            return mgr.StringType;
        }

        public override ICyDocProp Clone()
        {
            return new CyFontDocProp(this);
        }

        #endregion

    }

    #endregion

}
