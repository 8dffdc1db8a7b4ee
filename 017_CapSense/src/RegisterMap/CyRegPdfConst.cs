/*
 * Holds the layout constants for PDF output built with MigraDocCore: font names and sizes,
 * paragraph spacing, and the indents and tab stops for the table of contents, headers, footers,
 * bullet lists and tables. Lengths are strings with a "cm" unit, and sizes and spacings are plain
 * numbers.
 */
namespace CapSense.RegisterMap
{
    public static class CyRegPdfConst
    {
        #region Fields
        public const string PARAGRAPH_SPACER = "0.5cm";
        public const int DOUBLE_ROUNDING_DIGIT_LENGTH = 3;

        public const string NORMAL_TEXT_FONT_NAME = "Arial";
        public const string TITLE_PAGE_FONT_NAME = "Arial";

        public const int TITLE_PAGE_LARGE_FONT_SIZE = 20;
        public const int TITLE_PAGE_SMALL_FONT_SIZE = 10;
        public const int TITLE_PAGE_ADDR_LINE_FONT_SIZE = 11;
        public const int TITLE_PAGE_DOCINFO_LINE_FONT_SIZE = 12;
        /// <summary>
        /// Headings shrink by level: chapter 14, section 12 and subsection 10, which equals the
        /// normal text size.
        /// </summary>
        public const int CHAPTER_HEADING_FONT_SIZE = 14; // chapter heading is directly under TOC
        public const int SECTION_HEADING_FONT_SIZE = 12; // section heading is [2.1] directly under chapter heading
        public const int SUBSECTION_HEADING_FONT_SIZE = 10; // subsection heading is sub of [2.1]
        public const int NORMAL_TEXT_FONT_SIZE = 10;
        public const int COPYRIGHTS_PAGE_FONT_SIZE = 9;
        public const int COPYRIGHTS_PAGE_PARA_SPACE_BEFORE = 5;
        public const int COPYRIGHTS_PAGE_PARA_SPACE_AFTER = 5;
        
        public const int TOC_HEADING_FONT_SIZE = 14;
        public const int TOC_HEADING_SPACE_AFTER = 24;
        /// <summary>
        /// The contents indents step by 0.4cm per level: 0.4, 0.8 and 1.2cm.
        /// </summary>
        public const string TOC_LEVEL1_INDENT = "0.4cm";
        public const string TOC_LEVEL2_INDENT = "0.8cm";
        public const string TOC_LEVEL3_INDENT = "1.2cm";
        /// <summary>
        /// This matches HEADER_FOOTER_RIGHTMOST_TAB_STOP, and the header and footer middle stop of
        /// 8.0cm is half of it.
        /// </summary>
        public const string TOC_RIGHTMOST_TAB_STOP = "16.0cm";

        public const string HEADER_FOOTER_MIDDLE_TAB_STOP = "8.0cm";
        public const string HEADER_FOOTER_RIGHTMOST_TAB_STOP = "16.0cm";
        
        /// <summary>
        /// Bullet indents step by 0.5cm per level.
        /// </summary>
        public const string BULLET_LIST_LEVEL1_INDENT = "1.0cm";
        public const string BULLET_LIST_LEVEL2_INDENT = "1.5cm";
        public const string BULLET_LIST_LEVEL3_INDENT = "2.0cm";
        /// <summary>
        /// This indent is negative, so a paragraph's first line starts to the left of its indent.
        /// With the level-1 indent of 1.0cm, the first line starts at 0.5cm.
        /// </summary>
        public const string BULLET_LIST_FIRST_LINE_INDENT = "-0.5cm";

        public const int PARAGRAPH_MEDIUM_SPACING = 6;
        public const int PARAGRAPH_SMALL_SPACING = 3;
        public const int PARAGRAPH_VERY_SMALL_SPACING = 2;
        public const int PARAGRAPH_UNDERSCORE_SPACING = 1;

        public const double TABLE_BORDER_WIDTH = 0.5;
        /// <summary>
        /// This is static rather than const because a C# const can only hold a built-in type or
        /// string, not a Color.
        /// </summary>
        public static MigraDocCore.DocumentObjectModel.Color TABLE_COLUMN_HEADER_BACKGROUND = MigraDocCore.DocumentObjectModel.Colors.LightGray;
        #endregion
    }
}
