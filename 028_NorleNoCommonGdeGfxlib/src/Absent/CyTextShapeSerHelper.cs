using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// What a text or labelled shape saves of its font besides the size: the family name, the
    /// style and the string format (neither FontFamily nor StringFormat can be archived).
    /// </summary>
    [CyTypeMapper]
    [Guid("5A7D6BC2-7C4C-474E-B986-569FD5647190")]
    [CySerializable(Version = 1)]
    public class CyTextShapeSerHelper
    {
        internal readonly string m_familyName;
        internal readonly FontStyle m_style;
        internal readonly CyStringFormatSerData m_format;

        [CyCustomDeserializationConstructorV2]
        private CyTextShapeSerHelper(CyArchiver ar)
        {
        }

        public CyTextShapeSerHelper(string familyName, FontStyle style, StringFormat format)
        {
            m_familyName = familyName;
            m_style = style;
            m_format = new CyStringFormatSerData(format);
        }
    }

    /// <summary>The archivable settings of a StringFormat.</summary>
    [CyTypeMapper]
    [Guid("303F7A02-A3B2-4F4F-AED6-008DFBAD1DD2")]
    [CySerializable(Version = 1)]
    public class CyStringFormatSerData
    {
        private readonly StringAlignment m_alignment;
        private readonly StringAlignment m_lineAlignment;
        private readonly StringFormatFlags m_flags;
        private readonly HotkeyPrefix m_hotkeyPrefix;
        private readonly StringTrimming m_trimming;

        [CyCustomDeserializationConstructorV2]
        private CyStringFormatSerData(CyArchiver ar)
        {
        }

        public CyStringFormatSerData(StringFormat format)
        {
            m_alignment = format.Alignment;
            m_lineAlignment = format.LineAlignment;
            m_flags = format.FormatFlags;
            m_hotkeyPrefix = format.HotkeyPrefix;
            m_trimming = format.Trimming;
        }

        public StringFormat GetFormat()
        {
            StringFormat format = new StringFormat(m_flags);
            format.Alignment = m_alignment;
            format.LineAlignment = m_lineAlignment;
            format.HotkeyPrefix = m_hotkeyPrefix;
            format.Trimming = m_trimming;
            return format;
        }
    }
}
