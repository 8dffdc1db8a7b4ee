// Written from its callers (003's C# language): a font and colour setting.
using System.Drawing;

namespace NorleNo.Framework.FontColor
{
    /// <summary>Settings that the font and color options list (the debugger windows').</summary>
    public interface ICyFontColorSettings { }

    /// <summary>How the user wants one kind of text drawn: colours and font.</summary>
    public class CyFontColor
    {
        public CyFontColor(Color foreground, Color background, Font fontType)
        {
            Foreground = foreground;
            Background = background;
            FontType = fontType;
        }

        public Color Foreground { get; private set; }
        public Color Background { get; private set; }
        public Font FontType { get; private set; }
    }
}
